/*
 * Tests the WS22FDISM query and report. Query seeds a temporary SQLite file through the
 * report-server client, which creates the WASTAMM, ABPOS and WTGEW tables. It fills one UI row
 * with an article prefix and a date range and returns the data set from WS22FDISMData.BuildGBBEW.
 * The report test skips the database. It gives WS22FDISMReport a prepared data set and the data
 * object's Excel agent, then reads back the file that Save writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using IntexComponents;
using Mono.Data.Sqlite;
using WPFExcelReport;
using Xunit;

namespace WS22FDISM.Tests
{
    public class WS22FDISMTests
    {
        // the query's data set, joined as WS22FDISM.SetUp and btnQuery_Click join it
        private static DataSet Query(string article, string fdate, string edate)
        {
            // Each call gets its own empty temporary file, so the seeded rows never mix between
            // tests.
            string file = Path.GetTempFileName();
            IntexReptServBLClient proxy = new IntexReptServBLClient(file);
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + file))
            using (SqliteCommand comm = conn.CreateCommand())
            {
                conn.Open();
                // The ABPOS rows cover four cases against the date range. Ordering 20261101 to
                // 20261231 with prefix AB should keep K1 (variant '01 ' with a trailing space) and
                // W7 (order type ZZ). It should drop K2, dated 2025, and K3, whose article XY12
                // does not match AB.
                comm.CommandText =
                    "INSERT INTO WASTAMM VALUES ('00','00000000','AB12','01','0150'),('00','00000000','XY12','01','0100');"
                  + "INSERT INTO WTGEW VALUES ('00','00000000','AB12','01','0250'),('00','00000000','XY12','01','0300');"
                  + "INSERT INTO ABPOS VALUES ('00','00000000','AB12','01 ','DI','K1','0012','003','20261201'),"
                  + "('00','00000000','AB12','01','ZZ','W7','0005','010','20261115'),"
                  + "('00','00000000','AB12','01','DI','K2','0001','001','20250101'),"
                  + "('00','00000000','XY12','01','DI','K3','0001','001','20261201');";
                comm.ExecuteNonQuery();
            }
            DataTable tableUI = new DataTable("TableUI");
            tableUI.Columns.Add("ARTICLE", typeof(string));
            tableUI.Columns.Add("FDATE", typeof(string));
            tableUI.Columns.Add("EDATE", typeof(string));
            // The row is never added to its table; it serves only as a carrier of the three fields
            // that BuildGBBEW reads.
            DataRow dwUI = tableUI.NewRow();
            dwUI["FDATE"] = fdate;
            dwUI["EDATE"] = edate;
            dwUI["ARTICLE"] = article;
            WS22FDISMData data = new WS22FDISMData();
            data.OracleDB = new OracleConnection();
            data.proxy = proxy;
            return data.BuildGBBEW(dwUI);
        }

        [Fact]
        public void QueryListsOrderPositionsOfArticleInDateRange()
        {
            DataTable table = Query("AB", "20261101", "20261231").Tables["WS22FDISM"];
            // Sorting by ORDERNO fixes the row order, so K1-12-3 comes before W7-5-10 whatever
            // order the query returns.
            table.DefaultView.Sort = "ORDERNO";
            Assert.Equal(2, table.Rows.Count);
            DataRowView first = table.DefaultView[0];
            // K1 with '0012' and '003' becomes K1-12-3, so the numeric parts lose their leading
            // zeros.
            Assert.Equal("K1-12-3", first["ORDERNO"]);
            Assert.Equal("AB12-01", first["ARTICLE"]);
            Assert.Equal("20261201", first["ABPNEUDAT"]);
            Assert.Equal("00000000", first["WAKUNDNR"]);
            // WTGFDISM '0250' is expected as 2.5 and WASTAMM's '0150' as 1.5, so both densities
            // are read as the stored number divided by 100.
            Assert.Equal(2.5, Convert.ToDouble(first["FDISM"]), 6);
            Assert.Equal(1.5, Convert.ToDouble(first["FDDIS"]), 6);
            Assert.Equal("W7-5-10", table.DefaultView[1]["ORDERNO"]);
        }

        [Fact]
        public void QueryWithApostropheInArticleRunsAndFindsNothing()
        {
            // The apostrophe must not break the SQL. The query has to run and find no article.
            DataSet set = Query("AB'12", "20000101", "29990101");
            Assert.Empty(set.Tables["WS22FDISM"].Rows);
        }

        [Fact]
        public void ReportWritesRowsFromRowThreeAndShowsExcel()
        {
            // Save writes relative to the working directory, so a fresh folder keeps this run's
            // file apart from others.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            DataSet setUI = new DataSet();
            DataTable table = setUI.Tables.Add("WS22FDISM");
            foreach (string column in new[] { "ARTICLE", "FDDIS", "FDISM", "ORDERNO", "ABPNEUDAT", "WAKUNDNR" })
            {
                table.Columns.Add(column);
            }
            table.Rows.Add("AB12-01", "1.5", "2.5", "K1-12-3", "20261201", "00000000");
            table.Rows.Add("CD34-02", "1.2", "3.1", "W7-5-10", "20261115", "00000001");
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            dicParamater["Company"] = "ZENVAREL";
            dicParamater["ExcelFile"] = "";

            WS22FDISMData dataX = new WS22FDISMData(dicParamater);
            // Starting hidden lets the final assertion prove that WriteExcelReport made Excel
            // visible.
            dataX.exAgent._app.Visible = false;
            WS22FDISMReport rpt = new WS22FDISMReport(dicParamater);
            rpt.dsSource = setUI;
            rpt.PrintType = "JustExcel";
            rpt.exAgent = dataX.exAgent;
            rpt.WriteExcelReport("EXCEL");

            string[] lines = File.ReadAllLines(Assert.Single(Directory.GetFiles(Path.Combine(folder, "Warehouse"), "品种密度*.xls")));
            // The first two lines are empty because data starts at row three. Each row gives
            // customer, order, date, article, FDISM and then FDDIS, tab-separated.
            Assert.Equal(new[] { "", "", "00000000\tK1-12-3\t20261201\tAB12-01\t2.5\t1.5", "00000001\tW7-5-10\t20261115\tCD34-02\t3.1\t1.2" }, lines);
            Assert.True(dataX.exAgent._app.Visible);
        }
    }
}
