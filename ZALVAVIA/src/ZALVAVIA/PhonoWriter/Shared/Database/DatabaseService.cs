using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace ZALVAVIA.PhonoWriter.Shared.Database
{
    /// <summary>
    /// The connection to the user database. Predictions read it from worker threads while the
    /// interface writes it, so every command runs under one lock.
    /// </summary>
    public class DatabaseService
    {
        private readonly object _lock = new object();
        private SqliteConnection _connection;

        public DatabaseService(string path)
        {
            _connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
            _connection.Open();
        }

        public void CloseConnection()
        {
            lock (_lock)
            {
                _connection.Close();
            }
        }

        /// <summary>
        /// Runs a statement whose values are given as @p0, @p1… and returns the rows it changed.
        /// </summary>
        internal int Execute(string sql, params object[] values)
        {
            lock (_lock)
            {
                using (SqliteCommand command = CreateCommand(sql, values))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Runs an INSERT and returns the row id it gave.
        /// </summary>
        internal int Insert(string sql, params object[] values)
        {
            lock (_lock)
            {
                using (SqliteCommand command = CreateCommand(sql + "; SELECT last_insert_rowid();", values))
                {
                    return Convert.ToInt32(command.ExecuteScalar());
                }
            }
        }

        internal List<T> Query<T>(string sql, Func<SqliteDataReader, T> read, params object[] values)
        {
            List<T> rows = new List<T>();

            lock (_lock)
            {
                using (SqliteCommand command = CreateCommand(sql, values))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(read(reader));
                    }
                }
            }

            return rows;
        }

        /// <summary>
        /// Runs the work in one transaction, so that many writes are stored at once.
        /// </summary>
        internal void InTransaction(Action work)
        {
            lock (_lock)
            {
                Execute("BEGIN");
                try
                {
                    work();
                    Execute("COMMIT");
                }
                catch
                {
                    Execute("ROLLBACK");
                    throw;
                }
            }
        }

        private SqliteCommand CreateCommand(string sql, object[] values)
        {
            SqliteCommand command = _connection.CreateCommand();
            command.CommandText = sql;

            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }

            return command;
        }
    }
}
