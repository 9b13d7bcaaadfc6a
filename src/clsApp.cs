/*
 * Static application-wide helpers: message-box wrappers that share one title and owner form, an
 * error dialog that temporarily drops the wait cursor, lazily created data and per-process temp
 * folders under the roaming application-data folder, and settable globals for the main form,
 * title, rule set and result-reporting flags. The dialog helpers read AppTitle, and the Yes/No
 * ones also read AppForm, so these need to be assigned before those helpers run.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace iValidator.Core
{
	public class clsApp
	{
		#region Application MessageBox Utilities
		
		public static void MsgBoxWarnOK(string message, Form frm)
		{
			MessageBox.Show(frm, message, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}
		public static void MsgBoxErrorOK(string message, Form frm)
		{
			MessageBox.Show(frm, message, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
		}
		public static void MsgBoxInfoOK(string message, Form frm)
		{
			MessageBox.Show(frm, message, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
		}
		/// <summary>
		/// Unlike the OK variants, the Yes/No dialogs take no form argument and are owned by
		/// AppForm; the caller picks which button Enter selects.
		/// </summary>
		public static DialogResult MsgBoxWarnYesNo(string message, MessageBoxDefaultButton defaultButton)
		{
			return MessageBox.Show(AppForm, message, AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, defaultButton);
		}
		public static DialogResult MsgBoxQuestionYesNo(string message, MessageBoxDefaultButton defaultButton)
		{
			return MessageBox.Show(AppForm, message, AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
		}

		#endregion Application MessageBox Utilities

		#region Application Error Handler

		/// <summary>
		/// Shows context and ex.Message separated by a blank line, titled with AppTitle plus "
		/// Error", and leaves the form's cursor as it found it.
		/// </summary>
		public static void HandleError(string context, Exception ex, Form frm)
		{
			// Remember whether a long operation had the wait cursor up, so it can be put back once
			// the user dismisses the dialog.
			bool isWait = (frm.Cursor == Cursors.WaitCursor);

			frm.Cursor = Cursors.Default;
			// Pump messages so the cursor change is applied before the modal dialog blocks.
			Application.DoEvents();
			MessageBox.Show(
				frm, 
				String.Format("{0}\n\n{1}", context, ex.Message),
				String.Format("{0} Error", clsApp.AppTitle),
				MessageBoxButtons.OK, 
				MessageBoxIcon.Warning, 
				MessageBoxDefaultButton.Button1);
			if (isWait)
			{
				frm.Cursor = Cursors.WaitCursor;
			}
			Application.DoEvents();
		}
		#endregion Application Error Handler

		#region Application Data
		/// <summary>
		/// Empty means not yet created; the first read builds a name with a new GUID, so each
		/// process gets its own temp folder and later reads return the same path.
		/// </summary>
		private static string _appTempFolder = String.Empty;
		public static string AppTempFolder
		{
			get
			{
				if (_appTempFolder.Equals(String.Empty))
				{
					_appTempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), String.Format("iValidator2\\temp.{0}", Guid.NewGuid().ToString()));
					if (!Directory.Exists( _appTempFolder )) 
					{
						Directory.CreateDirectory( _appTempFolder );
					}
				}
				return _appTempFolder;
			}
		}
		private static string _appDataFolder = String.Empty;
		public static string AppDataFolder
		{
			get
			{
				if (_appDataFolder.Equals(String.Empty))
				{
					_appDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "iValidator2");
					if (!Directory.Exists( _appDataFolder )) 
					{
						Directory.CreateDirectory( _appDataFolder );
					}
				}
				return _appDataFolder;
			}
		}
		#endregion Application Data

		#region Global Properties
		private static Form _frmApp;
		public static Form AppForm
		{
			get
			{
				return _frmApp;
            }
			set
			{
                _frmApp = value;
            }
        }
		private static string _appTitle;
		public static string AppTitle
		{
			get
			{
				return _appTitle;
            }
			set
			{
				_appTitle = value;
            }
        }

		private static iValidator.Core.Rules.clsRules3 _rules3;

		public static iValidator.Core.Rules.clsRules3 Rules3
		{
			get { return _rules3; }
			set { _rules3 = value; }
		}

		/// <summary>
		/// The three reporting flags start enabled and are plain in-memory globals; nothing here
		/// persists them.
		/// </summary>
		private static bool _isReportResultInfo = true;
		public static bool IsReportResultInfo
		{
			get { return _isReportResultInfo; }
			set { _isReportResultInfo = value; }
		}

		private static bool _isReportResultWarn = true;
		public static bool IsReportResultWarn
		{
			get { return _isReportResultWarn; }
			set { _isReportResultWarn = value; }
		}

		private static bool _isReportResultError = true;
		public static bool IsReportResultError
		{
			get { return _isReportResultError; }
			set { _isReportResultError = value; }
		}
		#endregion Global Properties
	}
}
