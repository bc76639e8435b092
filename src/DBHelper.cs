// MariaDB stands in for SQL Server, which can't be had here: the data layer builds SQL Server's
// SqlParameter, and this class hands each one's name and value to MySqlConnector.
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using MySqlConnector;

namespace OKPlatform
{
    /// <summary>
    /// Runs SQL text and stored procedures. A null or empty conn means the connection string in
    /// Web.config. Errors propagate to the caller.
    /// </summary>
    public static class DBHelper
    {
        /// <summary>
        /// Every public method resolves its connection string here; the Web.config entry is looked
        /// up by the name "okmall", and if that entry is absent the indexer gives null and reading
        /// ConnectionString throws.
        /// </summary>
        private static string ConnectionString(string conn)
        {
            return string.IsNullOrEmpty(conn) ? ConfigurationManager.ConnectionStrings["okmall"].ConnectionString : conn;
        }

        public static DataTable GetDataTable(string conn, string sql)
        {
            DataTable dt = new DataTable();
            // The connection is never opened by hand: Fill opens the connection the adapter builds
            // from this string and closes it again afterwards.
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(sql, ConnectionString(conn)))
            {
                adapter.Fill(dt);
            }
            return dt;
        }

        public static int ExecuteNonQuery(string conn, string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString(conn)))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                // Gives the number of rows the server reports as affected.
                return command.ExecuteNonQuery();
            }
        }

        public static DataSet ExecuteSP(string conn, string tableName, string procName, SqlParameter[] paras)
        {
            DataSet ds = new DataSet();
            using (MySqlConnection connection = new MySqlConnection(ConnectionString(conn)))
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(ProcedureCommand(connection, procName, paras)))
            {
                // Without a name, Fill names the first result table "Table" (then "Table1" and
                // on); with one, the first is tableName and further result sets get tableName1 and
                // on.
                if (string.IsNullOrEmpty(tableName))
                {
                    adapter.Fill(ds);
                }
                else
                {
                    adapter.Fill(ds, tableName);
                }
            }
            return ds;
        }

        public static int ExecuteSPNoQuery(string conn, string procName, SqlParameter[] paras)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString(conn)))
            using (MySqlCommand command = ProcedureCommand(connection, procName, paras))
            {
                // ExecuteNonQuery needs an open connection, unlike the Fill paths above.
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        private static MySqlCommand ProcedureCommand(MySqlConnection connection, string procName, SqlParameter[] paras)
        {
            MySqlCommand command = new MySqlCommand(procName, connection);
            command.CommandType = CommandType.StoredProcedure;
            // paras must not be null, since foreach would throw; an empty array calls the
            // procedure with no arguments.
            foreach (SqlParameter para in paras)
            {
                // Only name and value are carried over, so each SqlParameter's type, size and
                // direction are dropped; a null Value is sent as SQL NULL through DBNull.Value.
                command.Parameters.AddWithValue(para.ParameterName, para.Value ?? DBNull.Value);
            }
            return command;
        }
    }
}
