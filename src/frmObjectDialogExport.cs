/*
 * A modal dialog that exports repository objects to XML files by running the external repository
 * command-line tool as a child process. When the form is first shown, it connects to the
 * repository. It then exports either a whole folder or each listed item into a subfolder for its
 * type, recording success per item and keeping running success and failure counts. All work runs
 * synchronously on the UI thread. usrUpdateOutput logs each step and pumps messages so that the
 * log repaints and clicks are handled between steps. The close button's caption doubles as state:
 * Cancel while running, Canceling after a click (which the export loop polls), and Close
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace iValidator.Core
{
    /// <summary>
    /// 
    /// </summary>
    public class frmObjectDialogExport : Form
    {
        #region Instance Variables

        /// <summary>
        /// These button captions are also the dialog's state. usrIsCanceled and the click handler
        /// compare against these exact strings.
        /// </summary>
        private const string _BTN_CLOSE_CLOSE    = "Close";
        private const string _BTN_CLOSE_CANCEL   = "Cancel";
        private const string _BTN_CLOSE_CANCELING = "Canceling";


        /// <summary>
        /// Set by the caller. This dialog sets IsConnectError, replaces Items for a folder export,
        /// and fills each item's ExportFile and IsExportSuccess, so the caller can read the results
        /// after closing.
        /// </summary>
        private clsExportInfo     _usrExportInfo;     // Passed from calling form
        private clsRepositoryInfo _usrRepositoryInfo; // Passed from calling form

        /// <summary>
        /// Reset on each Shown. The finally block reports them, and the close click returns OK when
        /// _successCount is above zero.
        /// </summary>
        private int _successCount;
        private int _failureCount;

        #endregion Instance Variables

        /// <summary>
        /// 
        /// </summary>
        public frmObjectDialogExport(clsExportInfo       usrExportInfo,
                                    clsRepositoryInfo   usrRepositoryInfo)
        {
            InitializeComponent();

            _usrExportInfo      = usrExportInfo;
            _usrRepositoryInfo  = usrRepositoryInfo;
            
            // The error label stays hidden until a step fails.
            lblErrors.Visible  = false;
            lblErrors.Text     = string.Empty;

        }

        /// <summary>
        /// 
        /// </summary>
        private void Handle_tmrCancel_Tick(object sender, EventArgs e)
        {
            // Processes all Windows messages currently in the message queue
            Application.DoEvents();
        }
        /// <summary>
        /// 
        /// </summary>
        private void usrUpdateOutput(string output, bool  isDivider)
        {
            rtbOutput.AppendText(output);

            if (isDivider)
            {
                // The divider is 80 dashes ending in a newline, written after the text.
                rtbOutput.AppendText(string.Format("{0}\n", new string('-', 80)));
            }

			// Refresh to the end
			rtbOutput.SelectionStart  = rtbOutput.Text.Length;
			// Moving the caret to the end and scrolling to it keeps the newest output in view.
			rtbOutput.SelectionLength = 0;
            rtbOutput.ScrollToCaret();

            // Pumps pending messages so the new text paints and a Cancel click is processed while
            // the export keeps running.
            Application.DoEvents();
        }

        /// <summary>
        /// 
        /// </summary>
        private bool usrIsCanceled
        {
            get
            {
                // Cancellation is only this caption check, so it takes effect only where the
                // export code polls it, between child-process runs.
                return btnClose.Text == _BTN_CLOSE_CANCELING;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        private void Handle_frmObjectDialogExport_Shown(object sender, EventArgs e)
        {
            _successCount = 0;
            _failureCount = 0;

            try
            {
                Cursor    = Cursors.WaitCursor;
                Text      = "Exporting ...";

                // With this caption, the next click becomes a cancel request instead of a close.
                btnClose.Text  = _BTN_CLOSE_CANCEL;

                lblStatus.Text = string.Empty;
                #region see http://msdn.microsoft.com/en-us/library/ezz3ksy7(v=vs.80).aspx
                pbStatus.Value     = 0;
                pbStatus.Minimum   = 0;

                // Maximum counts the progress steps. The connect step advances the bar once, and
                // then either the folder step or each listed item advances it once.
                if (_usrExportInfo.IsExportEntireFolder)
                {
                    // Establish Connection, Validate Output Folder, Create Output Folder if necessary
                    pbStatus.Maximum = 3;
                }
                else
                {
                    // Establish Connection, Validate Output Folder, Create Elements Folder when necessary, Export Elements
                    pbStatus.Maximum = (_usrExportInfo.Items.Count + 2);
                }
                pbStatus.Visible = true;
                #endregion

                Application.DoEvents();

                usrUpdateOutput(string.Format("validating output folder: {0}\n\n", _usrExportInfo.ExportPath), false);

                // Creates the root output folder, including any missing parent folders.
                if (!Directory.Exists(_usrExportInfo.ExportPath))
                {
                    Directory.CreateDirectory(_usrExportInfo.ExportPath);
                }


                // The domains file path is set as a process environment variable before any child
                // process starts, so every tool run inherits it.
                usrUpdateOutput(string.Format("setting INFA_DOMAINS_FILE: {0}\n\n", 
                                                          _usrRepositoryInfo.InfaDomainsFile), false);
                // HACK - pmrep's "-X" option does not work in all environments
                Environment.SetEnvironmentVariable("INFA_DOMAINS_FILE", _usrRepositoryInfo.InfaDomainsFile);


                // SEE: pmrep GUIDE  This command executes only if the security module is configured to 
                // use native authentication, an LDAP server or Kerberos. If you do not provide a 
                // security domain, the Integration Service logs in to the repository with the credentials 
                // you provide from the native security domain.

                string connectArguments = string.Empty;

                // This first string masks the password with asterisks and is only logged. Quotes
                // in the security domain and user id are doubled, so ab"c is passed as "ab""c".
                // The security domain is added only when it is non-empty and not "native" in any
                // case.
                if (_usrRepositoryInfo.SecurityDomain.Length > 0 &&
                    _usrRepositoryInfo.SecurityDomain.ToLower() != "native")
                {
                    // without password - used in display only
                    connectArguments = string.Format(
                        "connect -r \"{0}\" -d \"{1}\" -s \"{2}\" -n \"{3}\" -x \"{4}\"",
                        _usrRepositoryInfo.RepositoryService,
                        _usrRepositoryInfo.Domain,
                        _usrRepositoryInfo.SecurityDomain.Replace("\"", "\"\""),
                        _usrRepositoryInfo.UserId.Replace("\"", "\"\""),
                        "********");
                }
                else
                {
                    // without password - used in display only
                    connectArguments = string.Format(
                        "connect -r \"{0}\" -d \"{1}\" -n \"{2}\" -x \"{3}\"",
                        _usrRepositoryInfo.RepositoryService,
                        _usrRepositoryInfo.Domain,
                        _usrRepositoryInfo.UserId.Replace("\"", "\"\""),
                        "********");
                }

                lblStatus.Text = "connecting to repository ...";
                pbStatus.Value++;

                usrUpdateOutput(string.Format("connecting to repository: {0}\n\n",
                                              connectArguments), false);

                // The same layout with the real password, also with doubled quotes. This string is
                // what actually runs and is never written to the output.
                if (_usrRepositoryInfo.SecurityDomain.Length > 0 &&
                    _usrRepositoryInfo.SecurityDomain.ToLower() != "native")
                {
                    connectArguments = string.Format(
                        "connect -r \"{0}\" -d \"{1}\" -s \"{2}\" -n \"{3}\" -x \"{4}\"",
                        _usrRepositoryInfo.RepositoryService,
                        _usrRepositoryInfo.Domain,
                        _usrRepositoryInfo.SecurityDomain.Replace("\"", "\"\""),
                        _usrRepositoryInfo.UserId.Replace("\"", "\"\""),
                        _usrRepositoryInfo.Password.Replace("\"", "\"\""));
                }
                else
                {
                    connectArguments = string.Format(
                        "connect -r \"{0}\" -d \"{1}\" -n \"{2}\" -x \"{3}\"",
                        _usrRepositoryInfo.RepositoryService,
                        _usrRepositoryInfo.Domain,
                        _usrRepositoryInfo.UserId.Replace("\"", "\"\""),
                        _usrRepositoryInfo.Password.Replace("\"", "\"\""));
                }

                string   cmdlet     = string.Empty;
                string   data       = string.Empty;
                int      exitCode   = Int32.MaxValue;
                // One Process object is reused for every run; only StartInfo.Arguments changes
                // between runs.
                Process  p          = new Process();

                p.StartInfo.UseShellExecute       = false;
                p.StartInfo.RedirectStandardOutput= true;
                p.StartInfo.CreateNoWindow        = true;
                p.StartInfo.FileName              = _usrRepositoryInfo.PmRepExe;
                p.StartInfo.Arguments             = connectArguments;

                p.Start();
                // Reading all standard output before WaitForExit keeps the child from blocking on
                // a full output pipe.
                data     = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                exitCode = p.ExitCode;


                usrUpdateOutput(string.Format("{0}\n", usrStripLegalese(data)), true);

                // A nonzero exit code stops the export. The finally block still runs and shows the
                // connection error unless failures were counted.
                if (exitCode != 0)
                {
                    _usrExportInfo.IsConnectError = true;
                    return;
                }
                // A Cancel pressed during the connect step stops the dialog before any export
                // starts.
                if (usrIsCanceled)
                {
                    return;
                }


                
                cmdlet                        = string.Empty;
                // ExportPath\RepositoryService; every export file is written beneath it.
                string repositoryExportPath   = string.Format("{0}\\{1}", _usrExportInfo.ExportPath, _usrRepositoryInfo.RepositoryService);
                string exportObjectType       = string.Empty;
                string exportPath             = string.Empty;
                string exportArgumentType     = string.Empty;
                int    itemCounter            = 0;

                if (_usrExportInfo.IsExportEntireFolder)
                {
                    Text = string.Format("Exporting folder {0} ...", _usrExportInfo.ExportEntireFolderName);
                    lblStatus.Text = string.Format("exporting folder {0} ...", _usrExportInfo.ExportEntireFolderName);
                    pbStatus.Value++;


                    usrUpdateOutput(string.Format("exporting folder {0}\n\n", _usrExportInfo.ExportEntireFolderName), false);

                    exportPath = string.Format("{0}\\{1}", repositoryExportPath, _usrExportInfo.ExportEntireFolderName);

                    if (!Directory.Exists(exportPath))
                    {
                        Directory.CreateDirectory(exportPath);
                    }

                    clsExportItem i = new clsExportItem(_usrExportInfo.ExportEntireFolderName, "folder", _usrExportInfo.ExportEntireFolderName);
                    // The file name joins the repository service, the folder name and a local
                    // timestamp in yyyyMMdd_HHmmss format, e.g. REP_FolderA_<timestamp>.xml inside
                    // ExportPath\REP\FolderA.
                    i.ExportFile    = string.Format("{0}\\{1}_{2}_{3}.xml",
                                                    exportPath,
                                                    _usrRepositoryInfo.RepositoryService,
                                                    _usrExportInfo.ExportEntireFolderName,
                                                    DateTime.Now.ToString("yyyyMMdd_HHmmss"));

                    // Items is replaced by the single folder item, so afterwards the caller sees
                    // one entry carrying the folder's result.
                    _usrExportInfo.Items.Clear();
                    _usrExportInfo.Items.Add(i);

                    // Quotes in the folder name are doubled; the export file path is inserted as
                    // it is.
                    cmdlet = string.Format("objectexport -f \"{0}\" -u \"{1}\"", i.ObjectFolder.Replace("\"", "\"\""), i.ExportFile);
                    usrUpdateOutput(string.Format("command: {0}\n\n", cmdlet), false);

                    p.StartInfo.Arguments = cmdlet;

                    p.Start();
                    data     = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    exitCode = p.ExitCode;

                    i.IsExportSuccess = (exitCode == 0);
                    if (i.IsExportSuccess)
                    {
                        _successCount++;
                    }
                    else
                    {
                        _failureCount++;
                    }

                    usrUpdateOutput(string.Format("{0}\n", usrStripLegalese(data)), true);
                }
                else
                {
                    // Selected List of Objects
                    
                    foreach (clsExportItem i in _usrExportInfo.Items)
                    {
                        // Checked before each item, so a cancel takes effect only after the
                        // current export finishes.
                        if (usrIsCanceled)
                        {
                            return;
                        }
                        
                        // The pre-increment makes the counter 1-based, so the first item shows
                        // "Exporting 1 of N objects".
                        this.Text = string.Format("Exporting {0} of {1} objects ...", ++itemCounter, _usrExportInfo.Items.Count);
                        
                        lblStatus.Text = string.Format("exporting {0} ...", i.ObjectName);
                        pbStatus.Value++;

                        usrUpdateOutput(string.Format("exporting object: {0}.{1}.{2}\n\n", i.ObjectFolder, i.ObjectType, i.ObjectName), false);

                        // Cleared for each item so that an unmatched type is detected below.
                        // exportPath keeps its previous value in that case but is not used.
                        exportObjectType  = string.Empty;
                        // Type names must match exactly and are case-sensitive. Only the
                        // transformation and task checks match by prefix.
                        if (i.ObjectType.Equals("source"))
                        {
                            exportObjectType    = "source";
                            exportArgumentType  = "-t \"source\"";
                            exportPath          = string.Format("{0}\\{1}\\Sources", repositoryExportPath, i.ObjectFolder);
                            i.ExportFile        = string.Format("{0}\\{1}.xml", exportPath, i.ObjectName);
                        }
                        else if (i.ObjectType.Equals("target"))
                        {
                            exportObjectType    = "target";
                            exportArgumentType  = string.Empty;
                            exportPath          = string.Format("{0}\\{1}\\Targets", repositoryExportPath, i.ObjectFolder);
                            i.ExportFile        = string.Format("{0}\\{1}.xml", exportPath, i.ObjectName);
                        }
                        else if (i.ObjectType.Equals("udf"))
                        {
                            exportObjectType    = "user defined function";
                            exportArgumentType  = string.Empty;
                            exportPath          = string.Format("{0}\\{1}\\UDFs", repositoryExportPath, i.ObjectFolder);
                            i.ExportFile        = string.Format("{0}\\{1}.xml", exportPath, i.ObjectName);
                        }
                        else if (i.ObjectType.StartsWith("transform"))
                        {
                            // The subtype is the text after the first dot, with spaces turned into
                            // underscores: "transform.abc def" gives -t "abc_def". With no dot,
                            // IndexOf returns -1 and the whole type string is used.
                            exportObjectType    = "transformation";
                            exportArgumentType  = string.Format("-t \"{0}\"",
                                                                i.ObjectType.Substring(i.ObjectType.IndexOf('.') + 1).Replace(" ", "_"));
                            exportPath          = string.Format("{0}\\{1}\\Transformations", repositoryExportPath, i.ObjectFolder);
                            i.ExportFile        = string.Format("{0}\\{1}.xml", exportPath, i.ObjectName);
                        }
                        else if (i.ObjectType.Equals("mapplet"))
                        {
                            exportObjectType    = "mapplet";
                            exportArgumentType  = string.Empty;
                            exportPath          = string.Format("{0}\\{1}\\Mapplets", repositoryExportPath, i.ObjectFolder);
                            i.ExportFile        = string.Format("{0}\\{1}.xml", exportPath, i.ObjectName);
                        }
                        else if (i.ObjectType.Equals("mapping"))
                        {
                            exportObjectType    = "mapping";
                            exportArgumentType  = string.Empty;
                            exportPath          = string.Format("{0}\\{1}\\Mappings", repositoryExportPath, i.ObjectFolder);
                            i.ExportFile        = string.Format("{0}\\{1}.xml", exportPath, i.ObjectName);
                        }
                        else if (i.ObjectType.Equals("session"))
                        {
                            exportObjectType    = "session";
                            exportArgumentType  = string.Empty;
                            exportPath          = string.Format("{0}\\{1}\\Sessions", repositoryExportPath, i.ObjectFolder);
                            i.ExportFile        = string.Format("{0}\\{1}.xml", exportPath, i.ObjectName);
                        }
                        else if (i.ObjectType.Equals("workflow"))
                        {
                            exportObjectType    = "workflow";
                            exportArgumentType  = string.Empty;
                            exportPath          = string.Format("{0}\\{1}\\Workflows", repositoryExportPath, i.ObjectFolder);
                            i.ExportFile        = string.Format("{0}\\{1}.xml", exportPath, i.ObjectName);
                        }
                        else if (i.ObjectType.StartsWith("task"))
                        {
                            exportObjectType    = "task";
                            exportArgumentType  = string.Format("-t \"{0}\"",
                                                                i.ObjectType.Substring(i.ObjectType.IndexOf('.') + 1).Replace(" ", "_"));
                            exportPath          = string.Format("{0}\\{1}\\Tasks", repositoryExportPath, i.ObjectFolder);
                            i.ExportFile        = string.Format("{0}\\{1}.xml", exportPath, i.ObjectName);
                        }

                        // An unmatched type counts as a failure and skips both folder creation and
                        // the tool run.
                        if (exportObjectType.Length == 0)
                        {
                            usrUpdateOutput(string.Format("Unanticipated Object Type: {0}\n\n",
                                                          i.ObjectType), true);
                            _failureCount++;
                            continue;
                        }

                        if (!Directory.Exists(exportPath))
                        {
                            Directory.CreateDirectory(exportPath);
                        }

                        // Quotes in the folder and object name are doubled. The type word and the
                        // optional -t argument come from the mapping above.
                        cmdlet = string.Format("objectexport -b -r -s -m -f \"{0}\" -n \"{1}\" -o \"{2}\" {3} -u \"{4}\"",
                            i.ObjectFolder.Replace("\"", "\"\""),
                            i.ObjectName.Replace("\"", "\"\""),
                            exportObjectType,
                            exportArgumentType,
                            i.ExportFile);
                        
                        usrUpdateOutput(string.Format("command: {0}\n\n", cmdlet), false);

                        p.StartInfo.Arguments = cmdlet;

                        p.Start();
                        data     = p.StandardOutput.ReadToEnd();
                        p.WaitForExit();
                        exitCode = p.ExitCode;

                        // An item counts as a success only when the exit code is exactly 0.
                        i.IsExportSuccess = (exitCode == 0);
                        if (i.IsExportSuccess)
                        {
                            _successCount++;
                        }
                        else
                        {
                            _failureCount++;
                        }

                        usrUpdateOutput(string.Format("{0}\n", usrStripLegalese(data)), true);
                    }
                }

                // Reached only when no exception occurred and neither a connect failure nor a
                // cancel returned early.
                Text = "Export - COMPLETE";
            }
            catch (Exception x)
            {
                // Any exception, such as a failure to create a folder or start the tool, is logged
                // in full and flagged. The finally block still writes the summary.
                usrUpdateOutput(x.ToString(), false);
                
                Text          = "Export - ERROR";
                lblErrors.Visible = true;
                lblErrors.Text    = "Export Errors";

            }
            finally
            {
				Cursor          = Cursors.Default;
                lblStatus.Text  = string.Empty;
                
                pbStatus.Visible= false;
                string msg      = string.Empty;

				// Must be checked before the caption is reset to Close below, because that reset
				// clears the canceled state.
				if (usrIsCanceled)
				{
					msg = string.Format("Export Canceled: {0} successes / {1} failures\n", _successCount, _failureCount);
				}
				else
				{
					msg = string.Format("Export Complete: {0} successes / {1} failures\n", _successCount, _failureCount);
				}

                usrUpdateOutput(msg, true);
                lblStatus.Text  = msg;
                btnClose.Text   = _BTN_CLOSE_CLOSE;

                // The failure count takes precedence over a connection error. If neither applies,
                // the label keeps any text the catch block set.
                if (_failureCount > 0)
                {
                    lblErrors.Visible  = true;
                    lblErrors.Text     = string.Format("{0} Export Failures", _failureCount);
                }
                else if (_usrExportInfo.IsConnectError)
                {
                    lblErrors.Visible  = true;
                    lblErrors.Text     = "Repository Connection Error";
                }

                // Places the auto-sized label 6 pixels to the left of the button, never past the
                // form's left edge.
                lblErrors.Left = Math.Max(0, btnClose.Left - lblErrors.Width - 6);
            }
        }


        /// <summary>
        /// 
        /// </summary>
        private string usrStripLegalese(string output)
        {
            StringBuilder sb = new StringBuilder();
            string        line;

            StringReader reader = new StringReader(output);

            try
            {

                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length > 0 &&
                       !line.StartsWith("Copyright (c)") &&
                       !line.StartsWith("All Rights")    &&
                       !line.StartsWith("This Software") &&
                       !line.StartsWith("Invoked at"))
                    {
                        sb.Append(line);
                        sb.Append("\n");
                    }
                }

                return sb.ToString();
            }
            finally
            {
                // The return value is already computed, and the reader is disposed before the
                // method returns it.
                if (reader != null)
                {
                    reader.Dispose();
                }
            }

        }



        /// <summary>
        /// 
        /// </summary>
        private void Handle_btnClose_Click(object sender, EventArgs e)
        {
            // Clicks are ignored while a cancel is pending, so repeated clicks cannot close the
            // dialog mid-export.
            if (btnClose.Text == _BTN_CLOSE_CANCELING)
            {
                return;
            }
            // While Canceling: cannot logically close
            

			// Button text will change from "Cancel" to "Canceling"
            if (btnClose.Text == _BTN_CLOSE_CANCEL)
			{
				// Only the caption changes here; the running export notices it at its next
				// usrIsCanceled check.
				btnClose.Text  = _BTN_CLOSE_CANCELING;
                Application.DoEvents();
				return;
            }
			// It is not currently exporting, if there were any successes, 
			// return OK to refresh object list.
			if (_successCount > 0)
			{
				// Setting DialogResult closes the modal dialog. OK means at least one object was
				// exported.
				this.DialogResult = DialogResult.OK;
			} 
			else
			{
				this.DialogResult = DialogResult.Cancel;
			}
            

        }





        /// <summary>
        /// 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, if one was created, before the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region CUSTOM INITIALIZATION

        private IContainer components;
        private RichTextBox rtbOutput;
        private Button btnClose;
        private ProgressBar pbStatus;
        private Label lblStatus;
        private Label lblErrors;

        /// <summary>
        /// Builds the layout. ControlBox is false, so btnClose is the only way to close the dialog,
        /// and it is also the AcceptButton so Enter triggers it. Handling Shown starts the export
        /// when the dialog first appears.
        /// </summary>
        private void InitializeComponent()
        {
			this.rtbOutput = new System.Windows.Forms.RichTextBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.pbStatus = new System.Windows.Forms.ProgressBar();
			this.lblStatus = new System.Windows.Forms.Label();
			this.lblErrors = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// rtbOutput
			// 
			this.rtbOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rtbOutput.Location = new System.Drawing.Point(3, 3);
			this.rtbOutput.Name = "rtbOutput";
			this.rtbOutput.ReadOnly = true;
			this.rtbOutput.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.rtbOutput.ShowSelectionMargin = true;
			this.rtbOutput.Size = new System.Drawing.Size(592, 368);
			this.rtbOutput.TabIndex = 1;
			this.rtbOutput.Text = "";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(509, 391);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(87, 23);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "&Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.Handle_btnClose_Click);
			// 
			// pbStatus
			// 
			this.pbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pbStatus.Location = new System.Drawing.Point(5, 393);
			this.pbStatus.Name = "pbStatus";
			this.pbStatus.Size = new System.Drawing.Size(199, 18);
			this.pbStatus.TabIndex = 2;
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblStatus.AutoSize = true;
			this.lblStatus.Location = new System.Drawing.Point(2, 374);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(61, 13);
			this.lblStatus.TabIndex = 3;
			this.lblStatus.Text = "<Status>";
			// 
			// lblErrors
			// 
			this.lblErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblErrors.AutoSize = true;
			this.lblErrors.ForeColor = System.Drawing.Color.Red;
			this.lblErrors.Location = new System.Drawing.Point(430, 396);
			this.lblErrors.Name = "lblErrors";
			this.lblErrors.Size = new System.Drawing.Size(73, 13);
			this.lblErrors.TabIndex = 4;
			this.lblErrors.Text = "<lblErrors>";
			this.lblErrors.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// frmObjectDialogExport
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(598, 416);
			this.ControlBox = false;
			this.Controls.Add(this.lblErrors);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.pbStatus);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.rtbOutput);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmObjectDialogExport";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export";
			this.Shown += new System.EventHandler(this.Handle_frmObjectDialogExport_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

        #endregion CUSTOM INITIALIZATION


    }
}
