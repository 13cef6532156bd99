/*
 * Writes the query result into a new sheet of an Excel workbook opened from a template, one record
 * per row. The constructor fixes the column order. WriteExcelReport opens the template, creates a
 * dated target sheet, calls FillInExcelData starting at position 3, and then hands off to the base
 * class to finish. The Excel agent and source dataset are not created here; the window assigns
 * both before WriteExcelReport is called.
 */
using System;
using ReflectionStudio.Core.Events;
using System.Data;
using System.Data.OleDb;//oledb库
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using ReflectionStudio.Core.Database;
using System.Windows.Controls.Primitives;
using Labs.Filtering;
using ExcelAgent;
using ReflectionStudio.Core.Helpers;
using ReflectionStudio.Components.UserControls;
using IntexComponents;
using System.Windows.Threading;
using System.Management;


namespace WPFExcelReport
{
    public class WS22FDISMReport : BaseReport
    {
        private string strCompany = "ZENVAREL";
        private string strExcelFile = "";
        private string sheetName = "";
        string Standard = "WS22FDISM";
        private string filePath = @"C:\intex.w\Report\ZENVAREL\ZENVARELStandard.xls";
        public WS22FDISMReport()
        {

        }
        /// <summary>
        /// Create Report Dataset,Key,Value
        /// Excel File Name,SheetName,Data,
        /// 
        /// </summary>
        /// <param name="dicParamater"></param>
        public WS22FDISMReport(Dictionary<string, object> dicParamater)
            : base(dicParamater)
        {
            // Company and ExcelFile must be present in the dictionary or the constructor throws.
            // The ExcelFile value is overwritten on the next line, and WriteExcelReport sets the
            // template path again.
            this.strCompany = dicParamater["Company"].ToString().Trim();
            this.strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
            this.strExcelFile = @"ZENVAREL\ZENVARELStandard.xls";
            // The order of these names is the order of the Excel columns: WAKUNDNR goes to the
            // first column position and FDDIS to the sixth.
            columns.Add("WAKUNDNR");
            columns.Add("ORDERNO");
            columns.Add("ABPNEUDAT");
            columns.Add("ARTICLE");
            columns.Add("FDISM");
            columns.Add("FDDIS");

        }
        /// <summary>
        /// 填充excel数据
        /// </summary>
        /// <param name="columns">列对应名称</param>
        public void FillInExcelData(ArrayList columns, DataSet setSource, int xStart = 2, int yStart = 1)
        {
            try
            {

                // x advances once per data row and y once per column. With xStart 3, the first
                // record fills x=3, y=1 to 6, and the second record fills x=4.
                int x = xStart;
                int y = yStart;
                // A missing WS22FDISM table makes tblUI null. The loop then throws, and the error
                // is only logged, leaving the sheet unfilled.
                DataTable tblUI = setSource.Tables["WS22FDISM"];

                foreach (DataRow dw in tblUI.Rows)
                {
                    y = yStart;
                    foreach (string columnname in columns)
                    {
                        // Null fields become empty text, because DBNull.ToString returns an empty
                        // string.
                        exAgent.SetCellValue(x, y, dw[columnname].ToString(), false);
                        y++;
                    }
                    x++;
                }

                
            }
            catch (Exception c)
            {
                Tracer.Error(c.StackTrace, c);
            }
        }
        /// <summary>
        /// 隐藏EXECL中的空白行
        /// </summary>
        private void HideNullRows()
        {
            int hiddenRowCount, startLocation, TotalLoop, AREA, X, Y;
            try
            {
                hiddenRowCount = 0;
                startLocation = 1;
                X = 1;
                object value = exAgent.GetCellValue(1, 1);

                // Checks positions 5 through 26, which is 22 rows, reading the range bounded by i,
                // i, 6 and 7 for each. A row whose trimmed text is exactly 0 is hidden and
                // counted.
                startLocation = 5;
                TotalLoop = 26;
                AREA = 6;
                Y = 7;
                for (int i = startLocation; i <= TotalLoop; i++)
                {
                    value = exAgent.GetRangeValue(i, i, AREA, Y).Trim();
                    if ((string)value == "0")
                    {
                        hiddenRowCount++;
                        exAgent.HideRows(i, AREA, i, Y);
                    }
                }
                
            }
            catch (Exception c)
            {
                Tracer.Error(c.StackTrace, c);
            }
        }


        public override void WriteExcelReport(String fileType)
        {
            String fileName = "";
            strExcelFile = @"ZENVAREL\ZENVARELInventory.xls";
            String filepath = @"C:\intex.w\Report\" + strExcelFile;


            exAgent.Open(filepath);
            exAgent.Company = strCompany;
            exAgent.strExcelFile = strExcelFile;
            // The yyyyMMdd date stamp goes into the workbook file name. The short time has its
            // colons stripped, so 14:05 becomes 1405, and is passed with it to CreateNewSheet.
            string date = DateTime.Now.ToString("yyyyMMdd");
            fileName = "Warehouse\\品种密度" + date + ".xls";
            string time = DateTime.Now.ToShortTimeString().Replace(":", "");
            exAgent.CreateNewSheet(fileName, Standard, time, "", "");// 如果NEWFILE 为真那么就强行打开新的excel文做为目标文件
            // Data starts at x=3 rather than the default 2. base.WriteExcelReport runs last, so it
            // works on the already filled sheet.
            FillInExcelData(this.columns, this.dsSource, 3);
            base.WriteExcelReport(fileType);
        }

    }
}
