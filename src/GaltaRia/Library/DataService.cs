using System;
using System.Data;
using System.Linq;
using MySqlConnector;

namespace GaltaRia.Library
{
    public class DataService
    {
        /// <summary>
        /// The tests connect with this same string, so they empty and refill whichever database it
        /// points at. The GALTARIA_DB environment variable overrides the built-in local default.
        /// </summary>
        internal static string connectionString = Environment.GetEnvironmentVariable("GALTARIA_DB") ?? "Server=localhost;Database=galtaria;User ID=galtaria;Password=galtaria";

        /*
         * Name :OpenCommand
         * Description:To open the connection and CALL spName with the values in order
         * Arguments:objConnection,spName,values
         * Return:MySqlCommand
         */
        static MySqlCommand OpenCommand(MySqlConnection objConnection, string spName, object[] values)
        {
            // Only the values are bound; spName goes into the SQL text as given. Values must
            // follow the procedure's parameter order. For example, two values give "CALL name(@p0,
            // @p1)", and none gives "CALL name()".
            MySqlCommand objCommand = new MySqlCommand("CALL " + spName + "(" + string.Join(", ", values.Select((value, i) => "@p" + i)) + ")", objConnection);
            for (int i = 0; i < values.Length; i++)
            {
                objCommand.Parameters.AddWithValue("@p" + i, values[i]);
            }
            // The command does not own the connection, so the caller's using block closes it.
            objConnection.Open();
            return objCommand;
        }

        /*
         * Name :ExecuteDataSetSp
         * Description:To get every result set
         * Arguments:spName,values
         * Return:DataSet
         */
        public DataSet ExecuteDataSetSp(string spName, params object[] values)
        {
            using (MySqlConnection objConnection = new MySqlConnection(connectionString))
            {
                DataSet ds = new DataSet();
                // The adapter leaves the already-open connection as it found it. Each result set
                // becomes its own table, in order.
                new MySqlDataAdapter(OpenCommand(objConnection, spName, values)).Fill(ds);
                return ds;
            }
        }

        /*
         * Name :ExecuteScalarSp
         * Description:To get the first column of the first row
         * Arguments:spName,values
         * Return:object, null when there is no row
         */
        public object ExecuteScalarSp(string spName, params object[] values)
        {
            using (MySqlConnection objConnection = new MySqlConnection(connectionString))
            {
                // Returns null when there is no row, and DBNull when the first column is NULL.
                return OpenCommand(objConnection, spName, values).ExecuteScalar();
            }
        }

        /*
         * Name :ExecuteNonQuerySp
         * Description:To run a stored procedure
         * Arguments:spName,values
         * Return:object: the number of rows affected
         */
        public object ExecuteNonQuerySp(string spName, params object[] values)
        {
            using (MySqlConnection objConnection = new MySqlConnection(connectionString))
            {
                return OpenCommand(objConnection, spName, values).ExecuteNonQuery();
            }
        }
    }
}
