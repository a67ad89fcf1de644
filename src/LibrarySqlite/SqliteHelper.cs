using System.Data;
using System.Data.SQLite;

namespace LibrarySqlite
{
    /// <summary>
    /// SQLite数据库操作类: each call opens its own connection on the file given to the constructor.
    /// </summary>
    public class SqliteHelper
    {
        private string _connectionString;

        public SqliteHelper(string path)
        {
            _connectionString = "Data Source=" + path;
        }

        /// <summary>
        /// 创建空数据库文件
        /// </summary>
        public static void CreateDB(string path)
        {
            SQLiteConnection.CreateFile(path);
        }

        /// <summary>
        /// Returns the rows changed, or -1 when the statement fails, e.g. a CREATE TABLE for a
        /// table that exists.
        /// </summary>
        public int ExecuteNonQuery(string sql, SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            using (SQLiteCommand command = CreateCommand(connection, sql, parameters))
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SQLiteException)
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Closing the reader closes its connection.
        /// </summary>
        public SQLiteDataReader ExecuteReader(string sql, SQLiteParameter[] parameters)
        {
            SQLiteConnection connection = new SQLiteConnection(_connectionString);
            try
            {
                return CreateCommand(connection, sql, parameters).ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Close();
                throw;
            }
        }

        public object ExecuteScalar(string sql)
        {
            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            using (SQLiteCommand command = CreateCommand(connection, sql, null))
            {
                return command.ExecuteScalar();
            }
        }

        private static SQLiteCommand CreateCommand(SQLiteConnection connection, string sql, SQLiteParameter[] parameters)
        {
            connection.Open();
            SQLiteCommand command = new SQLiteCommand(sql, connection);
            if (parameters != null)
                command.Parameters.AddRange(parameters);
            return command;
        }
    }
}
