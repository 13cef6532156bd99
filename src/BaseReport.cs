/*
 * Saves the Excel agent's workbook and shows Excel when the print type is JustExcel. Callers must
 * assign exAgent before WriteExcelReport, since neither constructor sets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ReflectionStudio.Core.Events;

namespace ExcelAgent
{
    public class BaseReport
    {
        public ArrayList columns = new ArrayList();
        public ExcelX.ExcelLib.ExcelAgent exAgent;
        public DataSet dsSource;
        public string PrintType;

        public BaseReport()
        {
        }

        public BaseReport(Dictionary<string, object> dicParamater)
        {
        }

        /// <summary>
        /// 保存报表;JustExcel时打开Excel显示
        /// </summary>
        public virtual void WriteExcelReport(string fileType)
        {
            try
            {
                exAgent.Save();
                // Any other print type, null included, only saves; the fileType argument is not
                // read.
                if (PrintType == "JustExcel")
                {
                    exAgent._app.Visible = true;
                }
            }
            catch (Exception c)
            {
                // Failures go to the trace and are not rethrown, so the caller is not told that
                // saving failed.
                Tracer.Error(c.StackTrace, c);
            }
        }
    }
}
