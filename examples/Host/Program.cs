using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Windows;
using IntexComponents;
using WPFExcelReport;

namespace Host
{
    /// <summary>
    /// Does the report shell's part: builds the parameters that SetUp reads and shows the document.
    /// Usage: Host.exe DATABASE.sqlite
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            dicParamater["OracleDB"] = new OracleConnection();
            dicParamater["proxy"] = new IntexReptServBLClient(args[0]);
            dicParamater["Company"] = "ZENVAREL";
            dicParamater["ExcelFile"] = @"ZENVAREL\ZENVARELStandard.xls";
            WS22FDISM document = new WS22FDISM();
            document.SetUp(dicParamater);
            new Application().Run(new Window { Title = document.Title, Content = document });
        }
    }
}
