/*
 * Lets a user choose an article prefix and a date range, loads the matching order rows from Oracle
 * into the window's shared dataset, and exports those rows to an Excel sheet. SetUp must run
 * first. It takes the connection and service client from the parameter dictionary and builds the
 * query object and the one-row filter. The date pickers store text dates in fields. The query
 * button copies those dates and the article text into the filter row, and the report button hands
 * the loaded dataset to the report writer.
 */
using System.Data.OleDb;//oledb库
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using ReflectionStudio.Core.Events;
using System.Windows.Controls.Primitives;
using Labs.Filtering;
using ReflectionStudio.Core.Database;
using ReflectionStudio.Core.Helpers;
using ReflectionStudio.Components.UserControls;
using IntexComponents;
using System.Windows.Threading;
using System.Management;
using System.Data;
using System.Data.OracleClient;

namespace WPFExcelReport
{
    /// <summary>
    /// WS22FDISM.xaml 的交互逻辑
    /// </summary>
    public partial class WS22FDISM : DocumentBase
    {
        // 定义数据集,用于检索物理数据库的信息
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;

        private Dictionary<string, object> dicParamater;

        private WS22FDISMData m_Data = null;
        private WS22FDISMData m_DataX = null;
        public DataSet setResult;
        // 报表生成,将设置界面变量传递给报表
        private DataRow dwUI = null;
        private WS22FDISMReport m_rpt = null;
        private bool flagRegenerateLastMonthData = false;

        /// <summary>
        /// Looks up the dataset declared as a resource. TryFindResource gives null when the key is
        /// absent, so the getter then returns null and callers such as SetUp would throw on it.
        /// </summary>
        public INTEXDataSet setUI
        {
            get { return (INTEXDataSet)TryFindResource("iNTEXDataSet"); }
        }


        private int ThreadCount = 0;    //线程的总数　
        /// <summary>
        /// Reset to zero at the start of every query.
        /// </summary>
        private int finishedcount = 0;   //完成的总数
        private int totalrecord = 0;
        public OracleCommand orlReadCommand = new OracleCommand();
        private ExcelX.ExcelLib.ExcelAgent m_exAgent = null;
        private DataSet setANINFOR = new DataSet();
        private DataTable tableUI = null;
        /// <summary>
        /// Text dates set by the two date pickers. They stay empty until a picker changes, and the
        /// query then falls back to fixed bounds.
        /// </summary>
        private String frominspectiondate = "";
        private String endinspectiondate = "";
        private String LASTINVDATE = "";
        private DatePicker dateChooser;

        public WS22FDISM()
        {
            InitializeComponent();
            this.Name = "品种纬密";
            this.Title = "品种纬密";
        }


        /// <summary>
        /// 用户界面初始化的SetUp()函数
        /// </summary>
        /// <param name="dicParamater"></param>
        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            try
            {
                base.SetUp(dicParamater);
                InitializeComponent();

                // The dictionary must hold OracleDB and proxy entries. A missing key throws, which
                // is caught below and only logged, leaving the window without a connection or
                // query object.
                this.dicParamater = dicParamater;
                this.OracleDB = (OracleConnection)dicParamater["OracleDB"];
                this.proxy = (IntexReptServBLClient)dicParamater["proxy"];
                this.orlReadCommand = OracleDB.CreateCommand();
                this.orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";
                // m_Data serves the on-screen query, while GenerateReport builds a separate data
                // object for the Excel export.
                this.m_Data = new WS22FDISMData();
                this.m_Data.OracleDB = this.OracleDB;
                this.m_Data.proxy = this.proxy;

                // Single-row filter table whose column names are the ones GetRawData reads back,
                // so renaming a column here needs the same change there.
                tableUI = new DataTable("TableUI");
                tableUI.Columns.Add("ARTICLE", typeof(string));
                tableUI.Columns.Add("FDATE", typeof(string));
                tableUI.Columns.Add("EDATE", typeof(string));
                // dwUI is a detached row: it is never added to tableUI and only carries the filter
                // values to the query.
                dwUI = tableUI.NewRow();
                // Removes all tables from the shared dataset so the merge in btnQuery_Click
                // rebuilds them from query results.
                this.setUI.Tables.Clear();
                this.flagRegenerateLastMonthData = false;
            }
            catch (Exception c)
            {

                Tracer.Error(c.StackTrace, c);
            }
        }

        /// <summary>
        /// 主页面中，查询品种纬密记录
        /// </summary>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                finishedcount = 0;
                // Clearing and accepting changes empties the previous result, so the merge below
                // does not mix old and new rows.
                this.setUI.Clear();
                this.setUI.AcceptChanges();
                String lfrominspectiondate = frominspectiondate;
                String lendinspectiondate = endinspectiondate;
                // An unset picker widens the range. With both pickers empty, the filter runs from
                // 20000101 to 29990101.
                if (lfrominspectiondate == "")
                { lfrominspectiondate = "20000101"; }
                if (lendinspectiondate == "")
                { lendinspectiondate = "29990101"; }
                this.dwUI["FDATE"] = lfrominspectiondate;
                this.dwUI["EDATE"] = lendinspectiondate;
                this.dwUI["ARTICLE"] = ARTICLE.Text.Trim();

                using (LongOperation lo = new LongOperation(this, "读取符合条件的记录"))
                {
                    // BuildGBBEW logs and swallows its own errors, so a failed query comes back as
                    // an empty dataset rather than reaching the catch here.
                    this.setResult = this.m_Data.BuildGBBEW(this.dwUI);
                    this.setUI.Merge(this.setResult);
                    // Binds the grid to the table that GetRawData renamed to WS22FDISM.
                    MasterDg.DataContext = this.setUI.Tables["WS22FDISM"];
                }
            }
            catch (Exception c)
            {
                Tracer.Error(c.StackTrace, c);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                dateChooser = (DatePicker)this.FindName("DateChooser");
                // Replaces the filter row with a fresh one from tableUI, which relies on SetUp
                // having created tableUI first.
                dwUI = tableUI.NewRow();
                if (this.setUI != null)
                { }
            }
            catch (Exception ce)
            {
                Tracer.Error(ce.StackTrace, ce);
            }
        }

        public void ItemsControls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataRowView dw = null;

            try
            {
                ItemsControl c = sender as ItemsControl;

                System.ComponentModel.ICollectionView icv;
                icv = CollectionViewSource.GetDefaultView(c.ItemsSource);


                // Only the first newly selected item is taken, and the cast yields null if that
                // item is not a DataRowView.
                if (e.AddedItems.Count > 0)
                {

                    dw = e.AddedItems[0] as DataRowView;
                }

            }
            catch (Exception c)
            {
                Tracer.Error(c.StackTrace, c);
            }
        }

        // 生成报表按钮
        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String PrintType = "JustExcel";
                GenerateReport(PrintType);
            }
            catch (Exception c)
            {
                Tracer.Error(c.StackTrace, c);
            }
        }

        /// <summary>
        /// Reports whatever is currently loaded in setUI, so a query should run first. Without one,
        /// the report writer gets no WS22FDISM rows.
        /// </summary>
        public void GenerateReport(String PrintType)
        {
            using (LongOperation lo = new LongOperation(this, "读取符合条件的记录"))
            {
                // The data object built from the parameter dictionary supplies the Excel agent.
                // The Excel application stays hidden while writing, and the report is given that
                // same agent.
                this.m_DataX = new WS22FDISMData(dicParamater);
                this.m_DataX.exAgent._app.Visible = false;
                this.m_DataX.OracleDB = this.OracleDB;
                this.m_DataX.proxy = this.proxy;
                m_rpt = new WS22FDISMReport(dicParamater);
                m_rpt.dsSource = this.setUI;
                m_rpt.PrintType = PrintType;
                m_rpt.exAgent = this.m_DataX.exAgent;
                m_rpt.WriteExcelReport("EXCEL");
            }
        }

        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox ARTICLEtxt = sender as TextBox;
        }

        private void FROM_INSPECTION_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.frominspectiondate = "";
                // The field is cleared first so that, if GetDate throws, the old date is not kept
                // and the query falls back to its default lower bound.
                this.frominspectiondate = m_Data.GetDate(sender);

            }
            catch (Exception c)
            {
                Tracer.Error(c.StackTrace, c);
            }
        }

        private void END_INSPECTION_DATE_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.endinspectiondate = "";
                // Same as the start date: a failure leaves the field empty, so the upper default
                // applies.
                this.endinspectiondate = m_Data.GetDate(sender);
            }
            catch (Exception c)
            {
                Tracer.Error(c.StackTrace, c);
            }
        }

        private void btnRegenerateLastInv_Click(object sender, RoutedEventArgs e)
        {
            // The flag is true only while btnQuery_Click runs and is reset right after. Passing
            // null sender and args works because btnQuery_Click does not read them.
            flagRegenerateLastMonthData = true;
            btnQuery_Click(null, null);
            flagRegenerateLastMonthData = false;

        }

    }
}
