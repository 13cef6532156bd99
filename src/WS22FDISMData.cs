/*
 * Builds the dataset behind the window's grid and report by running one Oracle query through the
 * inherited Connect2Proxy. BuildGBBEW is the entry point: it raises start and finish status
 * messages around GetRawData. GetRawData reads the article, start date and end date from the
 * filter row, builds the SQL text, and renames the returned table to WS22FDISM so the grid and the
 * report can find it.
 */
using System;
using ReflectionStudio.Core.Events;
using System.Data;
using System.Data.OleDb;//oledb库
using System.Data.OracleClient;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Collections.Generic;
using ReflectionStudio.Core.Database;
using WPFExcelReport;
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
    public class WS22FDISMData : BaseFunction
    {

        public WS22FDISMData()
            : base()
        {

        }

        public WS22FDISMData(Dictionary<string, object> DicGlobalPara)
            : base(DicGlobalPara)
        {

        }

        public DataSet GetRawData(DataRow dwABPOS)
        {
            DataSet setResult = new DataSet();
            DataSet setT1 = new DataSet();

            DataTable dt = null;
            // Single quotes are doubled so each value can sit inside a quoted SQL literal. The row
            // must have ARTICLE, FDATE and EDATE columns.
            String article = dwABPOS["ARTICLE"].ToString().Trim().Replace("'", "''");
            String fdate = dwABPOS["FDATE"].ToString().Trim().Replace("'", "''");
            String edate = dwABPOS["EDATE"].ToString().Trim().Replace("'", "''");


            try
            {
                OracleCommand comm = this.OracleDB.CreateCommand();                
                // Joins the three tables on their shared key columns. It keeps rows whose date
                // lies in the inclusive FDATE to EDATE range and whose trimmed article-variant
                // text starts with ARTICLE; an empty ARTICLE matches all such rows. Both numeric
                // fields are scaled by 0.01, so 2350 becomes 23.5. ORDERNO uses TO_NUMBER, so
                // leading zeros drop out (000123 becomes 123). DISTINCT removes repeated rows.
                comm.CommandText = " SELECT DISTINCT B.WAKUNDNR,TRIM(B.WAART)||'-'||TRIM(B.WAVAR) AS ARTICLE,TO_NUMBER(B.WARFDDIS)*0.01 AS FDDIS, "
                                 + " TO_NUMBER(C.WTGFDISM)*0.01 AS FDISM,A.ABPNEUDAT, "
                                 + " A.ABPAUFKRS||'-'||TO_NUMBER(A.ABPAUFLFD)||'-'||TO_NUMBER(A.ABPAUFPOS)AS ORDERNO "
                                 + " FROM WASTAMM B,ABPOS A,WTGEW C "
                                 + " WHERE B.WAMANDANT = A.ABPMANDANT  "
                                 + " AND B.WAKUNDNR = A.ABPKUNDNR AND B.WAART = A.ABPART AND B.WAVAR = TRIM(A.ABPVAR)  "
                                 + " AND B.WAMANDANT = C.WTGMANDANT AND B.WAKUNDNR = C.WTGKUNDNR AND B.WAART = C.WTGART "
                                 + " AND B.WAVAR = C.WTGVAR AND B.WAMANDANT ='00' AND B.WAKUNDNR = '00000000' "
                                 + " AND (A.ABPAUFART = 'DI' OR A.ABPAUFKRS LIKE 'W%') "
                                 + " AND A.ABPNEUDAT >= '" + fdate + "' AND A.ABPNEUDAT <= '" + edate + "'"
                                 + " AND TRIM(B.WAART)||'-'||TRIM(B.WAVAR) LIKE '" + article + "%' "
                                 + " ";
                setT1 = Connect2Proxy(comm);
                // When no table comes back, nothing is renamed and the result holds no WS22FDISM
                // table.
                if (setT1.Tables.Count > 0)
                {
                    dt = setT1.Tables[0];
                    dt.TableName = "WS22FDISM";
                }
                setResult.Merge(setT1);

            }
            catch (Exception ce)
            {
                Tracer.Error(ce.StackTrace, ce);
                // Rethrows after logging, so BuildGBBEW decides how the failure is handled.
                throw;
            }
            return setResult;

        }
        /// <summary>
        /// 生成品种纬密基础数据
        /// </summary>
        /// <returns></returns>
        public DataSet BuildGBBEW(DataRow dwUI)
        {
            DataSet setResult = new DataSet();
            DataSet setQ2 = new DataSet();

            try
            {
                //动态构造SQL

                EventDispatcher.Instance.RaiseStatus("查询开始", StatusEventType.Learning);
                setQ2 = GetRawData(dwUI);
                setResult.Merge(setQ2);


                EventDispatcher.Instance.RaiseStatus("查询完成", StatusEventType.Successful);
                return setResult;
            }
            catch (Exception ce)
            {
                // The error is logged, not rethrown, so the caller receives an empty dataset.
                Tracer.Error(ABPOS + ce.StackTrace, ce);
            }

            return setResult;

        }

    }
}
