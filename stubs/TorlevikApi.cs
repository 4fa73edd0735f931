// Stand-in for the host's data and helper API (TorlevikApi). The host's SQL Server database is
// replaced by a SQLite file (Globals.RepData) reached through Mono.Data.Sqlite; the T-SQL forms the
// callers use are turned into SQLite ones. Calls that take a System.Data.SqlClient connection go to
// a real SQL Server named by the setting TORLEVIK_SQLSERVER (an environment variable holding a
// connection string); without it they give no connection and say so.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using TorlevikUi;

namespace TorlevikApi
{
    /// <summary>
    /// Keeps the host API's signatures over two back ends. A call that takes repData opens a new
    /// SQLite connection for that call only. The first such call registers getdate and len, and
    /// each connection gets a temporary SYSTABLECOLUMN view of every table's columns. The statement
    /// then runs after ToSqlite rewrites it, and enum parameter values are passed as their
    /// underlying numbers. A call that takes a SqlConnection goes to SQL Server and shows NoServer
    /// when that connection is null. Zselect, SqlExec and BulkDataTable show failures through
    /// Dialogs.Stop and return null or false instead of throwing.
    /// </summary>
    public enum IifLangueEnum { NoRecordFound }

    /// <summary>A named query parameter.</summary>
    public class TorlevikSqlParam
    {
        public string Name;
        public object Value;
        public SqlDbType? Type;

        public TorlevikSqlParam(string name, object value, SqlDbType type) : this(name, value) { Type = type; }

        public TorlevikSqlParam(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>A connection to the SQL Server named by TORLEVIK_SQLSERVER; Connection is null when none answers.</summary>
    public class TorlevikSqlConnection : IDisposable
    {
        public SqlConnection Connection;
        public string LastError = "";

        public TorlevikSqlConnection(string repData) : this(repData, false) { }

        /// <summary>Opens the connection; with reportError, a failure is also shown.</summary>
        public TorlevikSqlConnection(string repData, bool reportError)
        {
            string connectionString = Environment.GetEnvironmentVariable("TORLEVIK_SQLSERVER");
            if (string.IsNullOrEmpty(connectionString))
                LastError = NoServer;
            else
                try
                {
                    Connection = new SqlConnection(connectionString);
                    Connection.Open();
                }
                catch (Exception ex)
                {
                    LastError = ex.Message;
                    Connection = null;
                }
            if (reportError && Connection == null) Dialogs.Stop(LastError);
        }

        internal const string NoServer = "No SQL Server connection: the setting TORLEVIK_SQLSERVER names no server.";

        public void Dispose()
        {
            if (Connection != null) Connection.Dispose();
            Connection = null;
        }
    }

    public static class xFunctions
    {
        /// <summary>Value of a field of the first row whose key field equals the key; "" when none.</summary>
        public static string xLookUpString(string table, string field, string key, string keyField)
        {
            var ds = Api.Zselect(Globals.RepData, string.Format("select [{0}] from [{1}] where [{2}] = @key", field, table, keyField), new TorlevikSqlParam("key", key));
            return ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 ? "" : Convert.ToString(ds.Tables[0].Rows[0][0]);
        }
    }

    public static class Api
    {
        public enum SqlFilePathRoots { TorlevikBundles }

        #region SQLite replacement of the database

        [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        private class GetDateFunction : SqliteFunction
        {
            public override object Invoke(object[] args) { return DateTime.Now; }
        }

        [SqliteFunction(Name = "len", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class LenFunction : SqliteFunction
        {
            public override object Invoke(object[] args) { return args[0] == null || args[0] is DBNull ? (object)DBNull.Value : Convert.ToString(args[0]).TrimEnd().Length; }
        }

        private static bool functionsRegistered;

        private static SqliteConnection OpenSqlite(string repData)
        {
            if (!functionsRegistered)
            {
                SqliteFunction.RegisterFunction(typeof(GetDateFunction));
                SqliteFunction.RegisterFunction(typeof(LenFunction));
                functionsRegistered = true;
            }
            var connection = new SqliteConnection("Data Source=" + repData + ";Version=3;");
            connection.Open();
            using (var command = new SqliteCommand(@"CREATE TEMP VIEW IF NOT EXISTS SYSTABLECOLUMN AS
SELECT m.name AS TABLE_NAME, p.name AS NAME, p.type AS TYPE FROM sqlite_master m, pragma_table_xinfo(m.name) p WHERE m.type = 'table'", connection))
                command.ExecuteNonQuery();
            return connection;
        }

        /// <summary>Turns the T-SQL forms that the callers use into SQLite ones.</summary>
        internal static string ToSqlite(string sql)
        {
            // The rewrites run in order, and the last one turns COL_LENGTH into a read of the
            // number in the declared type. A column declared nchar(10) gives 10 here, while SQL
            // Server's COL_LENGTH counts bytes and gives 20.
            sql = Regex.Replace(sql, @"\s+WITH\s*\(\s*ROWLOCK\s*\)", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\[(PUB|INF)\]\.", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bN'", "'");
            // COL_LENGTH('table', 'column'): the size declared as char(n)
            return Regex.Replace(sql, @"\bCOL_LENGTH\s*\(\s*'(\w+)'\s*,\s*'(\w+)'\s*\)",
                "(select cast(substr(type, instr(type, '(') + 1) as int) from pragma_table_info('$1') where name = '$2' collate nocase)", RegexOptions.IgnoreCase);
        }

        private static SqliteCommand ToSqliteCommand(string sql, IEnumerable<KeyValuePair<string, object>> parameters, SqliteConnection connection)
        {
            var command = new SqliteCommand(ToSqlite(sql), connection);
            foreach (var p in parameters)
            {
                object value = p.Value ?? DBNull.Value;
                if (value is Enum) value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
                command.Parameters.Add(new SqliteParameter("@" + p.Key.TrimStart('@'), value));
            }
            return command;
        }

        private static IEnumerable<KeyValuePair<string, object>> Pairs(SqlCommand command)
        {
            return command.Parameters.Cast<SqlParameter>().Select(p => new KeyValuePair<string, object>(p.ParameterName, p.Value));
        }

        /// <summary>Runs a query on the database; one DataTable per result set, null on error.</summary>
        public static DataSet Zselect(string repData, string sql, params TorlevikSqlParam[] parameters)
        {
            try
            {
                using (var connection = OpenSqlite(repData))
                using (var command = ToSqliteCommand(sql, parameters.Select(p => new KeyValuePair<string, object>(p.Name, p.Value)), connection))
                using (var adapter = new SqliteDataAdapter(command))
                {
                    var ds = new DataSet();
                    adapter.Fill(ds);
                    return ds;
                }
            }
            catch (Exception ex)
            {
                Dialogs.Stop(ex.Message);
                return null;
            }
        }

        /// <summary>Runs a statement on the database; false on error.</summary>
        public static bool SqlExec(string repData, SqlCommand sqlCommand)
        {
            try
            {
                using (var connection = OpenSqlite(repData))
                using (var command = ToSqliteCommand(sqlCommand.CommandText, Pairs(sqlCommand), connection))
                    command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Dialogs.Stop(ex.Message);
                return false;
            }
        }

        public static bool ZtableExists(string name)
        {
            var ds = Zselect(Globals.RepData, "select count(*) from sqlite_master where type = 'table' and name = @name collate nocase", new TorlevikSqlParam("name", name));
            return ds != null && Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0;
        }

        #endregion

        #region SQL Server calls

        private static bool HasConnection(SqlConnection connection)
        {
            if (connection != null) return true;
            Dialogs.Stop(TorlevikSqlConnection.NoServer);
            return false;
        }

        public static DataSet Zselect(SqlConnection connection, SqlCommand command)
        {
            return Zselect(connection, command, new List<TorlevikSqlParam>());
        }

        public static DataSet Zselect(SqlConnection connection, SqlCommand command, List<TorlevikSqlParam> parameters)
        {
            if (!HasConnection(connection)) return null;
            try
            {
                command.Connection = connection;
                foreach (var p in parameters)
                {
                    var parameter = command.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
                    if (p.Type.HasValue) parameter.SqlDbType = p.Type.Value;
                }
                var ds = new DataSet();
                using (var adapter = new SqlDataAdapter(command))
                    adapter.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                Dialogs.Stop(ex.Message);
                return null;
            }
        }

        public static bool SqlExec(SqlCommand command)
        {
            if (!HasConnection(command.Connection)) return false;
            try
            {
                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Dialogs.Stop(ex.Message);
                return false;
            }
        }

        /// <summary>Creates the host's session parameters on a connection; nothing without one.</summary>
        public static void CreateSqlTmpParam(SqlConnection connection)
        {
            if (connection == null) return;
            using (var command = new SqlCommand("if object_id('tempdb..#TMP_PARAM') is null create table #TMP_PARAM (NAME varchar(50), VALUE varchar(max))", connection))
                command.ExecuteNonQuery();
        }

        /// <summary>Replaces the destination table's rows by the table's rows, inside the transaction.</summary>
        public static bool BulkDataTable(DataTable table, string destination, SqlConnection connection, SqlTransaction transaction, string caption)
        {
            if (!HasConnection(connection)) return false;
            try
            {
                using (var delete = new SqlCommand("DELETE FROM [PUB].[" + destination + "]", connection, transaction))
                    delete.ExecuteNonQuery();
                using (var bulk = new SqlBulkCopy(connection, SqlBulkCopyOptions.Default, transaction) { DestinationTableName = "[PUB].[" + destination + "]" })
                {
                    foreach (DataColumn column in table.Columns) bulk.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                    bulk.WriteToServer(table);
                }
                return true;
            }
            catch (Exception ex)
            {
                Dialogs.Stop(caption + ": " + ex.Message);
                return false;
            }
        }

        public static void SafeCommit(SqlTransaction transaction)
        {
            try { transaction.Commit(); } catch (Exception ex) { Dialogs.Stop(ex.Message); }
        }

        public static void SafeRollback(SqlTransaction transaction)
        {
            try { transaction.Rollback(); } catch { }
        }

        #endregion

        #region Helpers

        public static void TrimEndDataSet(DataSet ds)
        {
            foreach (DataTable table in ds.Tables)
                foreach (DataColumn column in table.Columns.Cast<DataColumn>().Where(c => c.DataType == typeof(string)))
                {
                    bool readOnly = column.ReadOnly;
                    column.ReadOnly = false;
                    foreach (DataRow row in table.Rows)
                        if (row[column] is string) row[column] = ((string)row[column]).TrimEnd();
                    column.ReadOnly = readOnly;
                }
        }

        public static string UnquoteSql(string text)
        {
            return (text ?? "").Replace("'", "''");
        }

        private static readonly Dictionary<int, string[]> texts = new Dictionary<int, string[]>
        {
            { 1, new[] { "Annuler", "Cancel", "Annuleren" } },
            { 2, new[] { "Enregistrer", "Save", "Opslaan" } },
            { 3, new[] { "Ne pas enregistrer", "Don't save", "Niet opslaan" } },
            { 7, new[] { "Aucun enregistrement", "No record", "Geen record" } },
            { 8, new[] { "Les modifications seront perdues. Quitter quand même ?", "The changes will be lost. Quit anyway?", "De wijzigingen gaan verloren. Toch afsluiten?" } },
            { 9, new[] { " a été modifié. Enregistrer ?", " has been modified. Save it?", " is gewijzigd. Opslaan?" } },
        };

        /// <summary>One of the host's standard texts in the current language.</summary>
        public static string Iif_langue(LangueEnum langue, int number)
        {
            string[] t = texts[number];
            return _Divers.Iif_langue(langue, t[0], t[1], t[2]);
        }

        public static string Iif_langue(LangueEnum langue, IifLangueEnum text)
        {
            return Iif_langue(langue, 7);
        }

        public static string Replicate(string text, int count)
        {
            return string.Concat(Enumerable.Repeat(text, count));
        }

        public static void StrToFile(string text, string fileName)
        {
            File.WriteAllText(fileName, text);
        }

        public static string FileToStr(string fileName)
        {
            return File.Exists(fileName) ? File.ReadAllText(fileName) : "";
        }

        public static string JustStem(string fileName)
        {
            return string.IsNullOrEmpty(fileName) ? "" : Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>The text between the first begin mark and the end mark that follows it; "" when either is missing.</summary>
        public static string StrExtract(string text, string begin, string end)
        {
            int start = text.IndexOf(begin, StringComparison.Ordinal);
            if (start < 0) return "";
            start += begin.Length;
            int stop = text.IndexOf(end, start, StringComparison.Ordinal);
            return stop < 0 ? "" : text.Substring(start, stop - start);
        }

        public static string Xsha1(string text)
        {
            using (var sha = SHA1.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
        }

        public static string TmpFilename()
        {
            return TmpFilename("tmp");
        }

        public static string TmpFilename(string prefix)
        {
            return Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N") + ".tmp");
        }

        public static bool FileExists(string fileName)
        {
            return File.Exists(fileName);
        }

        public static bool FileDelete(string fileName)
        {
            try
            {
                File.Delete(fileName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>The path with a trailing folder separator.</summary>
        public static string AddBS(string path)
        {
            return path.EndsWith("\\") || path.EndsWith("/") ? path : path + Path.DirectorySeparatorChar;
        }

        public static string Left(string text, int length)
        {
            return text.Substring(0, Math.Max(0, Math.Min(length, text.Length)));
        }

        public static string Right(string text, int length)
        {
            return text.Substring(text.Length - Math.Max(0, Math.Min(length, text.Length)));
        }

        public static string NewId()
        {
            return Guid.NewGuid().ToString("N").ToUpper();
        }

        public static int ConvertToInt32(object value)
        {
            return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
        }

        /// <summary>Sets every field of the row to the empty value of its type.</summary>
        public static void DataRowResetContent(DataRow row)
        {
            foreach (DataColumn column in row.Table.Columns)
            {
                Type type = column.DataType;
                if (type == typeof(string)) row[column] = "";
                else if (type == typeof(bool)) row[column] = false;
                else if (type.IsPrimitive || type == typeof(decimal)) row[column] = Convert.ChangeType(0, type);
                else row[column] = DBNull.Value;
            }
        }

        /// <summary>Index in the bound DataTable of the grid's current row, whatever the grid's sort.</summary>
        public static int DataGridViewCurrentRowToDataTableRowIndex(DataGridView grid)
        {
            var view = (DataRowView)grid.CurrentRow.DataBoundItem;
            return view.Row.Table.Rows.IndexOf(view.Row);
        }

        /// <summary>A date as DataTable.Select compares it.</summary>
        public static string DateTimeSelectString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
