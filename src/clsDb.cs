/*
 * SQL Server helpers: a one-shot query that returns a DataTable over its own connection, one
 * shared connection opened and closed explicitly, and a formatter for SQL literals.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace iValidator.Core
{
	public static class clsDb
	{
		#region DataTable Utilities
		public static DataTable GetDataTable(string connectionString, string sql)
		{
			DataSet ds = null;
			SqlConnection con = null;
			bool isOpenConnection = false; 

			try
			{
				con = new SqlConnection(connectionString);
				using (SqlDataAdapter da = new SqlDataAdapter(sql, con))
				{ 
					con.Open();
					isOpenConnection = true;

					ds = new DataSet();
					da.Fill(ds);

					// Closing here and clearing the flag keeps finally from closing again; it only
					// closes when Fill throws.
					con.Close();
					isOpenConnection = false;
				}

				return ds.Tables[0];
			}
			catch
			{
				throw ;
			}
			finally
			{
				if (isOpenConnection) con.Close();
			}
		}
		#endregion DataTable Utilities

		private static SqlConnection _con;
		private static bool _isOpenConnection = false;

		public static void OpenConnection(string connectionString)
		{
			if (_isOpenConnection || (_con != null && _con.State != ConnectionState.Closed)) {CloseConnection();}
			_con = new SqlConnection(connectionString);
			_con.Open();
			_isOpenConnection = true;
		}

		/// <summary>
		/// Requires a prior OpenConnection, because _con is null until then.
		/// </summary>
		public static void CloseConnection()
		{
			_con.Close();
			_isOpenConnection = false;
		}

		#region SQL Utilities

		#region Delimit Value
		public static string DelimitValue(string value)
		{
			// Blank input becomes unquoted null; otherwise the value is trimmed, quotes doubled
			// and wrapped: " it's " gives 'it''s'.
			if (value.Trim().Length == 0) return "null";
			return string.Format("'{0}'", value.Trim().Replace("'", "''")) ;
		}
		#endregion Delimit Value

		#endregion SQL Utilities

	}
}
