// Stand-in for the report server's client, which runs SQL on the ERP's Oracle database:
// this one runs the SQL, unchanged, on a SQLite file of this machine.
using System;
using System.Data;
using System.Globalization;
using Mono.Data.Sqlite;

namespace IntexComponents
{
    public class IntexReptServBLClient
    {
        private string m_ConnectionString;

        public IntexReptServBLClient(string databaseFile)
        {
            SqliteFunction.RegisterFunction(typeof(ToNumber));
            m_ConnectionString = "Data Source=" + databaseFile;
            using (SqliteConnection conn = Open())
            using (SqliteCommand comm = conn.CreateCommand())
            {
                comm.CommandText = "CREATE TABLE IF NOT EXISTS WASTAMM (WAMANDANT TEXT, WAKUNDNR TEXT, WAART TEXT, WAVAR TEXT, WARFDDIS TEXT);"
                                 + "CREATE TABLE IF NOT EXISTS ABPOS (ABPMANDANT TEXT, ABPKUNDNR TEXT, ABPART TEXT, ABPVAR TEXT, ABPAUFART TEXT,"
                                 + " ABPAUFKRS TEXT, ABPAUFLFD TEXT, ABPAUFPOS TEXT, ABPNEUDAT TEXT);"
                                 + "CREATE TABLE IF NOT EXISTS WTGEW (WTGMANDANT TEXT, WTGKUNDNR TEXT, WTGART TEXT, WTGVAR TEXT, WTGFDISM TEXT);";
                comm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the query and returns its rows in the data set's first table.
        /// </summary>
        public DataSet ExecuteQuery(string sql)
        {
            DataSet setResult = new DataSet();
            using (SqliteConnection conn = Open())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(sql, conn))
            {
                adapter.Fill(setResult);
            }
            return setResult;
        }

        private SqliteConnection Open()
        {
            SqliteConnection conn = new SqliteConnection(m_ConnectionString);
            conn.Open();
            using (SqliteCommand comm = conn.CreateCommand())
            {
                // Oracle's LIKE tells upper from lower case
                comm.CommandText = "PRAGMA case_sensitive_like = ON";
                comm.ExecuteNonQuery();
            }
            return conn;
        }

        /// <summary>
        /// Oracle's TO_NUMBER(text): a whole number stays an integer.
        /// </summary>
        [SqliteFunction(Name = "TO_NUMBER", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class ToNumber : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull)
                {
                    return DBNull.Value;
                }
                string text = Convert.ToString(args[0], CultureInfo.InvariantCulture).Trim();
                long whole;
                if (long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
                {
                    return whole;
                }
                return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
        }
    }
}
