// Stand-in for the agent over Microsoft Excel, which can't run here: the cells are kept in memory,
// and Save writes them as tab-separated rows to the file named in CreateNewSheet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ExcelX.ExcelLib
{
    public class ExcelApplication
    {
        public bool Visible;
    }

    public class ExcelAgent
    {
        public ExcelApplication _app = new ExcelApplication();
        public string Company;
        public string strExcelFile;
        private string m_FileName;
        private Dictionary<int, Dictionary<int, string>> m_Cells = new Dictionary<int, Dictionary<int, string>>();
        private HashSet<int> m_HiddenRows = new HashSet<int>();

        public void Open(string fileName)
        {
            m_Cells.Clear();
            m_HiddenRows.Clear();
        }

        public void CreateNewSheet(string fileName, string sheetName, string time, string arg1, string arg2)
        {
            m_FileName = fileName;
        }

        public void SetCellValue(int row, int col, string value, bool bold)
        {
            if (!m_Cells.ContainsKey(row))
            {
                m_Cells[row] = new Dictionary<int, string>();
            }
            m_Cells[row][col] = value;
        }

        public object GetCellValue(int row, int col)
        {
            string value = null;
            if (m_Cells.ContainsKey(row))
            {
                m_Cells[row].TryGetValue(col, out value);
            }
            return value;
        }

        /// <summary>
        /// The sum of the numbers in the range, as Excel's SUM gives it.
        /// </summary>
        public string GetRangeValue(int row1, int row2, int col1, int col2)
        {
            double sum = 0;
            for (int row = row1; row <= row2; row++)
            {
                for (int col = col1; col <= col2; col++)
                {
                    double number;
                    // Cells holding numeric text are summed here, unlike Excel's SUM over a range,
                    // which skips text cells.
                    if (double.TryParse(GetCellValue(row, col) as string, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    {
                        sum += number;
                    }
                }
            }
            return sum.ToString(CultureInfo.InvariantCulture);
        }

        public void HideRows(int row1, int col1, int row2, int col2)
        {
            for (int row = row1; row <= row2; row++)
            {
                m_HiddenRows.Add(row);
            }
        }

        /// <summary>
        /// Writes the visible rows, tab-separated, to the new sheet's file, relative to the working directory.
        /// </summary>
        public void Save()
        {
            string path = m_FileName.Replace('\\', Path.DirectorySeparatorChar);
            string folder = Path.GetDirectoryName(path);
            if (folder != "")
            {
                Directory.CreateDirectory(folder);
            }
            int lastRow = m_Cells.Count == 0 ? 0 : m_Cells.Keys.Max();
            StringBuilder text = new StringBuilder();
            for (int row = 1; row <= lastRow; row++)
            {
                // Hidden rows are left out of the written text. An Excel workbook keeps hidden
                // rows in the saved file and only hides them.
                if (m_HiddenRows.Contains(row))
                {
                    continue;
                }
                if (m_Cells.ContainsKey(row))
                {
                    int lastCol = m_Cells[row].Keys.Max();
                    text.Append(string.Join("\t", Enumerable.Range(1, lastCol).Select(col => (string)GetCellValue(row, col) ?? "")));
                }
                text.AppendLine();
            }
            File.WriteAllText(path, text.ToString(), Encoding.UTF8);
        }
    }
}
