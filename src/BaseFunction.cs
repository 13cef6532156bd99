/*
 * Shares report plumbing: the Oracle connection, the report-server client and an Excel agent. It
 * runs a command's SQL through that client and turns a date picker's choice into yyyyMMdd text.
 * Callers set OracleDB and proxy after construction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Controls;
using IntexComponents;

namespace ExcelAgent
{
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public ExcelX.ExcelLib.ExcelAgent exAgent;
        public string ABPOS = "ABPOS";

        public BaseFunction()
        {
        }

        public BaseFunction(Dictionary<string, object> dicParamater)
        {
            // Only the Excel agent is created, and the parameters are not read, so proxy stays
            // null until a caller assigns it.
            exAgent = new ExcelX.ExcelLib.ExcelAgent();
        }

        /// <summary>
        /// 通过报表服务器执行命令的SQL,返回结果
        /// </summary>
        public DataSet Connect2Proxy(OracleCommand comm)
        {
            // Only the command's text reaches the proxy; the command's connection and parameters
            // are not used.
            return proxy.ExecuteQuery(comm.CommandText);
        }

        /// <summary>
        /// 日期控件的日期,格式yyyyMMdd;未选日期时为空
        /// </summary>
        public string GetDate(object sender)
        {
            DateTime? date = ((DatePicker)sender).SelectedDate;
            return date == null ? "" : date.Value.ToString("yyyyMMdd");
        }
    }
}
