/*
 * Persists user settings as key/text-value rows in a SQLite database in the application data
 * folder and exposes them as typed static properties. Initialize builds the shared connection and
 * command and must run before any property that touches the store, since every read and write goes
 * through them. Writes become SQL statements placed in a queue; with IsImmediateExecute on, each
 * is flushed at once, otherwise they wait until the flag is set back to true and then run in one
 * transaction. Each operation opens the connection and closes it again when done.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Collections.Specialized;


namespace iValidator.Core
{
	public class clsAppSettings
	{
		/// <summary>
		/// The path comes from Application_DataFolder, which always ends in a backslash, so the
		/// file name can be appended directly; changing that folder later doesn't move the
		/// already-built connection.
		/// </summary>
		public static void Initialize()
		{
			_settingsCon = new SQLiteConnection(string.Format("Data Source=\"{0}iValidator2_Settings.db\"",Application_DataFolder));
			_settingsCmd = _settingsCon.CreateCommand();

			try
			{
				_settingsCon.Open();
				_settingsCmd.CommandText = "create table if not exists settings_tb (key_tx text, value_tx text)";
				_settingsCmd.ExecuteNonQuery();
				// The unique index on key_tx is what makes SetValue's insert or replace overwrite
				// an existing key instead of adding a second row.
				_settingsCmd.CommandText = "create unique index if not exists settings_ix01 on settings_tb (key_tx)";
				_settingsCmd.ExecuteNonQuery();
			}
			catch
			{
				throw ;
			}
			finally
			{
				if (_settingsCon.State == ConnectionState.Open) _settingsCon.Close();
			}
		}

		#region Application Settings
		//		PRIVATE STATIC ASSOCIATION SECTION		//
		private static bool _isImmediateExecute = true;
		/// <summary>
		/// Turning this off lets callers batch several writes; turning it back on flushes
		/// everything queued. Example: set false, write Width and Height, set true, and both
		/// statements run in one transaction.
		/// </summary>
		public static bool IsImmediateExecute
		{
			get	{ return _isImmediateExecute;}
			set	
			{ 
				_isImmediateExecute = value;
				if (_isImmediateExecute)
				{
					ExecuteSettingSQL();
				}
			}
		}

		private static IDbConnection _settingsCon;
		private static IDbCommand _settingsCmd;
		/// <summary>
		/// Pending SQL statements, in the order the writes were made.
		/// </summary>
		private static StringCollection _sqlStatements = new StringCollection();

		#region SQL Utilities
		private static void ExecuteSettingSQL()
		{
			// With nothing queued the connection is never opened.
			if (_sqlStatements.Count == 0) return;
			IDbTransaction ta = null;
			try
			{
				_settingsCon.Open();
				ta = _settingsCon.BeginTransaction();
				// Statements run in queue order, so a later write to the same key wins.
				foreach (string sql in _sqlStatements)
				{
					_settingsCmd.CommandText = sql;
					_settingsCmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The queue is emptied in the finally block, so no statement is run a second time
				// on the next flush.
				_sqlStatements.Clear();
				if (ta != null) ta.Commit();
				if (_settingsCon.State == ConnectionState.Open) _settingsCon.Close();
			}
		}
		#endregion SQL Utilities

		#region DataTable Utilities
		/// <summary>
		/// Fills a DataSet from the settings connection and returns its first table, closing the
		/// connection only if this method opened it.
		/// </summary>
		private static DataTable GetDataTable(string sql)
		{
			bool isOpenConnection = false; 
			DataSet ds = new DataSet();

			try
			{
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(sql, (SQLiteConnection)_settingsCon))
				{ 
					_settingsCon.Open();
					isOpenConnection = true;

					da.Fill(ds);

					return ds.Tables[0];
				}
			}
			catch
			{
				throw ;
			}
			finally
			{
				if (isOpenConnection) _settingsCon.Close();
			}
		}
		#endregion DataTable Utilities

		#region Create, Get and Set Settings
		private static void SetValue(string key, string value)
		{
			// Single quotes are doubled so the text stays inside its SQL literal; a value of it's
			// becomes 'it''s'.
			_sqlStatements.Add(string.Format("insert or replace into settings_tb values ('{0}','{1}')", key.Replace("'","''"), value.Replace("'","''")));
			// With immediate execution off, the statement just waits in the queue.
			if (IsImmediateExecute) ExecuteSettingSQL();
		}

		/// <summary>
		/// The typed setters store ToString() text, which follows the current culture; the matching
		/// getters parse with the same culture, so values round-trip as long as it doesn't change.
		/// </summary>
		private static void SetValueBoolean(string key, bool value)
		{
			SetValue(key,value.ToString());
		}

		private static void SetValueDateTime(string key, DateTime value)
		{
			SetValue(key,value.ToString());
		}
		private static void SetValueDecimal(string key, decimal value)
		{
			SetValue(key,value.ToString());
		}

		private static void SetValueFloat(string key, float value)
		{
			SetValue(key,value.ToString());
		}

		private static void SetValueInteger(string key, int value)
		{
			SetValue(key,value.ToString());
		}

		/// <summary>
		/// Returns the trimmed stored text, or defaultValue when the key has no row or its stored
		/// text is empty or whitespace.
		/// </summary>
		private static string GetValue(string key, string defaultValue)
		{
			try
			{
				_settingsCon.Open();
				_settingsCmd.CommandText = "select value_tx from settings_tb where key_tx = '" + key.Replace("'","''") + "'";
				// ExecuteScalar yields the first column of the first row, or null when no row
				// matches the key.
				object o = _settingsCmd.ExecuteScalar();
				if (o != null)
				{
					string x = o.ToString().Trim();
					if (x.Length > 0)
					{
						return x;
					}
				}
				return defaultValue;
			}
			finally
			{
				if (_settingsCon.State == ConnectionState.Open) _settingsCon.Close();
			}
		}
		/// <summary>
		/// Each typed getter passes its default as text, so a missing key parses back to the
		/// default; stored text that fails to parse also yields the default, e.g. abc under
		/// frmSelectInstancePorts_Width gives 650.
		/// </summary>
		private static double GetValueDouble(string key, double defaultValue)
		{
			double result;

			return (double.TryParse(GetValue(key,defaultValue.ToString()),out result) ? result : defaultValue);
		}
		private static int GetValueInteger(string key, int defaultValue)
		{
			int result;

			return (int.TryParse(GetValue(key,defaultValue.ToString()),out result) ? result : defaultValue);
		}
		private static DateTime GetValueDateTime(string key, DateTime defaultValue)
		{
			DateTime result;

			return (DateTime.TryParse(GetValue(key,defaultValue.ToString()),out result) ? result : defaultValue);
		}
		private static bool GetValueBoolean(string key, bool defaultValue)
		{
			bool result;

			return (bool.TryParse(GetValue(key,defaultValue.ToString()), out result) ? result : defaultValue);
		}
		private static decimal GetValueDecimal(string key, decimal defaultValue)
		{
			decimal result;

			return (decimal.TryParse(GetValue(key,defaultValue.ToString()), out result) ? result : defaultValue);
		}
		private static float GetValueFloat(string key, float defaultValue)
		{
			float result;

			return (float.TryParse(GetValue(key,defaultValue.ToString()), out result) ? result : defaultValue);
		}
		#endregion Create, Get and Set Settings
		#endregion Application Settings

		#region Main Form
		public static bool Application_ShowAboutFormAtStartup 
		{
			get{return GetValueBoolean("Application_ShowAboutFormAtStartup", true);}
			set{SetValueBoolean("Application_ShowAboutFormAtStartup", value);}
		}

		public static string Application_ExecutableTimestamp 
		{
			get{return GetValue("Application_ExecutableTimestamp", string.Empty);}
			set{SetValue("Application_ExecutableTimestamp", value);}
		}

		private static string _applicationDataFolder = String.Empty;
		/// <summary>
		/// Ends in a backslash, which the settings database path relies on when appending its file
		/// name.
		/// </summary>
		private static string _applicationDataFolderDefault = string.Format("{0}\\iValidator2\\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
		public static string Application_DataFolder
		{
			// Falls back to the default when no folder was set, and recreates the folder on every
			// read if it has gone missing.
			get
			{
				if (_applicationDataFolder == String.Empty) {
					_applicationDataFolder = _applicationDataFolderDefault;
				}

				if (!Directory.Exists( _applicationDataFolder )) 
				{
					Directory.CreateDirectory( _applicationDataFolder );
				}
				return _applicationDataFolder;
			}
			set
			{
				try
				{
					_applicationDataFolder = value;
					// Normalize to a trailing backslash, e.g. D:\Data becomes D:\Data\, so file
					// names can be appended.
					if ( ! _applicationDataFolder.EndsWith( "\\" ) ) 
					{
						_applicationDataFolder = _applicationDataFolder + "\\";
					}
					
					if ( ! Directory.Exists( _applicationDataFolder ) )
					{
						Directory.CreateDirectory( _applicationDataFolder );
					}
				}
				catch (Exception exc)
				{
					// Any failure, such as a path that can't be created, warns the user through
					// clsApp and reverts to the default folder.
					clsApp.MsgBoxWarnOK("Error setting Application data folder:\n\n\t" + value + "\n\n" + exc.Message + "\n\nSetting Application data path to default value of:\n\n\t" + _applicationDataFolderDefault, clsApp.AppForm);
					_applicationDataFolder = _applicationDataFolderDefault;
					if ( ! Directory.Exists( _applicationDataFolder ) )
					{
						Directory.CreateDirectory( _applicationDataFolder );
					}
				}
			}
		}

		public static string Application_ExportFolder 
		{
			get{return GetValue("Application_ExportFolder", string.Empty);}
			set{SetValue("Application_ExportFolder", value);}
		}

		public static string Application_DiagramFolder 
		{
			get{return GetValue("Application_DiagramFolder", string.Empty);}
			set{SetValue("Application_DiagramFolder", value);}
		}

		public static string Application_OpenFileFolder
		{
			get{return GetValue("Application_OpenFileFolder", string.Empty);}
			set{SetValue("Application_OpenFileFolder", value);}
		}

		public static string Application_SelectionFolder 
		{
			get{return GetValue("Application_SelectionFolder", string.Empty);}
			set{SetValue("Application_SelectionFolder", value);}
		}

		public static string Application_LastSaveFileFolder 
		{
			get{return GetValue("Application_LastSaveFileFolder", string.Empty);}
			set{SetValue("Application_LastSaveFileFolder", value);}
		}
		public static string Application_OpenFolderHistory 
		{
			get{return GetValue("Application_OpenFolderHistory", string.Empty);}
			set{SetValue("Application_OpenFolderHistory", value);}
		}

		public static string Application_OpenFolderLastSelectionPath
		{
			get{return GetValue("Application_OpenFolderLastSelectionPath", string.Empty);}
			set{SetValue("Application_OpenFolderLastSelectionPath", value);}
		}

		/// <summary>
		/// The diagram colors are plain fields set at startup; unlike the properties, they are not
		/// read from or written to the settings database.
		/// </summary>
		public static Color Application_DiagramSourceColor = Color.Honeydew;
		public static Color Application_DiagramTransformationColor = Color.LightCyan;
		public static Color Application_DiagramSessionColor = Color.LightCyan;
		public static Color Application_DiagramMappletColor = Color.Lavender;
		public static Color Application_DiagramTaskColor = Color.Lavender;
		public static Color Application_DiagramTargetColor = Color.Moccasin;
		public static Color Application_DiagramDisconnectedLookupColor = Color.LemonChiffon;
		public static Color Application_DiagramDisconnectedStoredProcedureColor = Color.AntiqueWhite;
		public static Color Application_DiagramUserDefinedFunctionColor = Color.Lavender;
		public static Color Application_DiagramMappingVariableColor = Color.AliceBlue;

		public static string Application_CopySpecialFormat 
		{
			// Defaults apply whenever the key is absent, e.g. HTML here and 40 for the wrap length
			// below.
			get{return GetValue("Application_CopySpecialFormat", "HTML");}
			set{SetValue("Application_CopySpecialFormat", value);}
		}

		public static decimal Application_CopySpecialFixedWidthWrapLength 
		{
			get{return GetValueDecimal("Application_CopySpecialFixedWidthWrapLength", 40);}
			set{SetValueDecimal("Application_CopySpecialFixedWidthWrapLength", value);}
		}

		public static bool Application_CopySpecialFixedWidthIsWrapColumnText 
		{
			get{return GetValueBoolean("Application_CopySpecialFixedWidthIsWrapColumnText", false);}
			set{SetValueBoolean("Application_CopySpecialFixedWidthIsWrapColumnText", value);}
		}

		public static bool Application_CopySpecialFixedWidthIsColumnDividers 
		{
			get{return GetValueBoolean("Application_CopySpecialFixedWidthIsColumnDividers", false);}
			set{SetValueBoolean("Application_CopySpecialFixedWidthIsColumnDividers", value);}
		}

		public static bool Application_CopySpecialFixedWidthIsRowDividers 
		{
			get{return GetValueBoolean("Application_CopySpecialFixedWidthIsRowDividers", false);}
			set{SetValueBoolean("Application_CopySpecialFixedWidthIsRowDividers", value);}
		}

		public static bool Application_CopySpecialFixedWidthIsRowNumbers 
		{
			get{return GetValueBoolean("Application_CopySpecialFixedWidthIsRowNumbers", false);}
			set{SetValueBoolean("Application_CopySpecialFixedWidthIsRowNumbers", value);}
		}

		#endregion Main Form

		#region Popped up Forms

		//
		//	frmSelectInstancePorts Settings
		//
		public static int Form_frmSelectInstancePorts_Width
		{
			// Keys for these form sizes drop the Form_ prefix the property names carry; defaults
			// are 650 by 600 with a 350-wide left panel.
			get{return GetValueInteger("frmSelectInstancePorts_Width", 650);}
			set{SetValueInteger("frmSelectInstancePorts_Width", value);}
		}
		public static int Form_frmSelectInstancePorts_Height
		{
			get{return GetValueInteger("frmSelectInstancePorts_Height", 600);}
			set{SetValueInteger("frmSelectInstancePorts_Height", value);}
		}
		public static int Form_frmSelectInstancePorts_pnlLeft_Width
		{
			get{return GetValueInteger("frmSelectInstancePorts_pnlLeft_Width", 350);}
			set{SetValueInteger("frmSelectInstancePorts_pnlLeft_Width", value);}
		}

		#endregion Popped up Forms
	}
}
