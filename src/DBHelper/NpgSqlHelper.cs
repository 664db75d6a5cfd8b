using System.Data;
using Npgsql;

namespace DBHelper
{
    /// <summary>
    /// Runs commands against PostgreSQL through Npgsql.
    /// </summary>
    public static class NpgSqlHelper
    {
        // Opens a connection, runs the command with its parameters and returns the reader;
        // closing the reader closes the connection.
        public static NpgsqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params NpgsqlParameter[] commandParameters)
        {
            NpgsqlConnection connection = new NpgsqlConnection(connectionString);
            try
            {
                connection.Open();
                NpgsqlCommand command = new NpgsqlCommand(commandText, connection);
                command.CommandType = commandType;
                command.Parameters.AddRange(commandParameters);
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Close();
                throw;
            }
        }
    }
}
