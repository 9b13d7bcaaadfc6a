/*
 * Runs a modal dialog for browsing a repository's folders and choosing objects to export. Picking
 * a repository in the combo calls Reload, which seeds the tree with one root node holding an empty
 * placeholder child and then expands it. That expansion queries the folder list, and selecting a
 * folder queries its objects into the grid built in code. Export checks the selection, output
 * folder and credentials, builds an export description and runs a second modal dialog with it.
 * Only when that dialog returns OK does this form close with OK and expose the description through
 * usrExportInfo. Node Tags carry state between handlers: "repository" for the root and "folder.42"
 * style text for folders.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing;

namespace iValidator.Core
{

    public partial class frmObjectDialog : Form
    {
        /// <summary>
        /// Never assigned, so it keeps its default of 0, which is the type column of the grid's
        /// table.
        /// </summary>
        private int _COL_TYPE;
        /// <summary>
        /// After sort_order is dropped, query rows and dtObjects share the column order type,
        /// valid, name, last saved, so index 2 is the name in both.
        /// </summary>
        private int _COL_NAME = 2;
        /// <summary>
        /// Set only by Reload; export treats null as "no repository chosen", and both queries read
        /// DbSchema and DbConnection from it.
        /// </summary>
        private clsRepositoryInfo _selectedRepository;
        private clsDataGridView _dgvDetail;
        /// <summary>
        /// Replaced on every export attempt that passes validation; the caller reads it through
        /// usrExportInfo after an OK result.
        /// </summary>
        private clsExportInfo _usrExportInfo;

        /// <summary>
        /// isMultiSelect is passed straight to the detail grid. No repository is selected here, so
        /// the tree stays empty until the user picks one.
        /// </summary>
        public frmObjectDialog(bool isMultiSelect)
        {
            InitializeComponent();

            clsRepositoryInfo repositoryInfo = new clsRepositoryInfo();

            repositoryInfo.Name = "BIDW Informatica (d) Dvlp 10.5.2";
            repositoryInfo.DbConnection = "Integrated Security=SSPI;Persist Security Info=False;Data Source=repodb-dvlp.example\\dvlp1;Initial Catalog=Informatica_Rep_Dvlp";
            repositoryInfo.DbSchema = "rep";
            repositoryInfo.PmRepExe = @"C:\Informatica\10.5.2\clients\PowerCenterClient\client\bin\PmRep.exe";
            repositoryInfo.Domain = "DOM_Informatica_Dvlp";
            repositoryInfo.RepositoryService = "RS_Informatica_BIDW_Dvlp_10_5_2";
            repositoryInfo.InfaDomainsFile = @"C:\Informatica\10.5.2\clients\PowerCenterClient\domains.infa";
            repositoryInfo.DefaultSecurityDomain = @"BELRALIO.COM";

            // The combo holds the repository objects themselves, which is why Reload can cast
            // SelectedItem back to clsRepositoryInfo.
            cboNavigatorRepository.Items.Add(repositoryInfo);

            repositoryInfo = new clsRepositoryInfo();

            repositoryInfo.Name = "BIDW Informatica (m) Demo 10.5.2";
            repositoryInfo.DbConnection = "Integrated Security=SSPI;Persist Security Info=False;Data Source=repodb-demo.example\\demo1;Initial Catalog=Informatica_Rep_Demo";
            repositoryInfo.DbSchema = "rep";
            repositoryInfo.PmRepExe = @"C:\Informatica\10.5.2\clients\PowerCenterClient\client\bin\PmRep.exe";
            repositoryInfo.Domain = "DOM_Informatica_Demo";
            repositoryInfo.RepositoryService = "RS_Informatica_BIDW_Demo_10_5_2";
            repositoryInfo.InfaDomainsFile = @"C:\Informatica\10.5.2\clients\PowerCenterClient\domains.infa";
            repositoryInfo.DefaultSecurityDomain = @"BELRALIO.COM";

            cboNavigatorRepository.Items.Add(repositoryInfo);

            repositoryInfo = new clsRepositoryInfo();

            repositoryInfo.Name = "BIDW Informatica (p) Prod 10.5.2";
            repositoryInfo.DbConnection = "Integrated Security=SSPI;Persist Security Info=False;Data Source=repodb-prod.example\\prod1;Initial Catalog=Informatica_Rep_Prod";
            repositoryInfo.DbSchema = "rep";
            repositoryInfo.PmRepExe = @"C:\Informatica\10.5.2\clients\PowerCenterClient\client\bin\PmRep.exe";
            repositoryInfo.Domain = "DOM_Informatica_Prod";
            repositoryInfo.RepositoryService = "RS_Informatica_BIDW_Prod_10_5_2";
            repositoryInfo.InfaDomainsFile = @"C:\Informatica\10.5.2\clients\PowerCenterClient\domains.infa";
            repositoryInfo.DefaultSecurityDomain = @"BELRALIO.COM";

            cboNavigatorRepository.Items.Add(repositoryInfo);

            _dgvDetail = new clsDataGridView();
            _dgvDetail.usrIsFullRowSelectModeOnly = true;
            _dgvDetail.usrIsMultiSelect = isMultiSelect;
            // WinForms docks controls in reverse z-order, so bringing the Fill grid to the front
            // lets it take only the space left below pnlDetailTop.
            pnlDetail.Controls.Add(_dgvDetail);
            _dgvDetail.Dock = DockStyle.Fill;
            _dgvDetail.BringToFront();
            // A double-click on the grid runs the same path as the Export button, including all of
            // its checks.
            _dgvDetail.DoubleClick += new EventHandler(Handle_dgvDetail_DoubleClick);

            txtControlOutputFolder.Text = clsAppSettings.Application_ExportFolder;
            // An empty folder label is the "no folder selected" signal that export checks.
            lblDetailSelectedFolder.Text = string.Empty;

        }

        private void Handle_btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.Cancel;
        }

        private void Handle_frmObjectDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user-initiated closes are turned into Cancel, so an OK set by export is kept
            // when the form closes for that reason.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void Handle_cboNavigatorRepository_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing repository rebuilds the tree; the null arguments are unused by Reload.
            Handle_btnReload_Click(null, null);
        }

        private void Handle_btnReload_Click(object sender, EventArgs e)
        {

            // The tree, grid, folder label and credential fields are cleared first, so an empty
            // combo selection leaves a blank dialog.
            tvwNavigator.Nodes.Clear();

            _dgvDetail.DataSource = null;

            lblDetailSelectedFolder.Text = string.Empty;

            txtControlUserID.Text = string.Empty;

            txtControlPassword.Text = string.Empty;

            if (cboNavigatorRepository.SelectedItem == null)
            {
                return;
            }

            _selectedRepository = ((clsRepositoryInfo)cboNavigatorRepository.SelectedItem);

            // The repository's saved security domain wins, and the default is used only when the
            // saved one is empty.
            cboControlUserSecurityDomain.Text = _selectedRepository.SecurityDomain;
            if (cboControlUserSecurityDomain.Text.Length == 0)
                cboControlUserSecurityDomain.Text = _selectedRepository.DefaultSecurityDomain;

            // Credentials come back from whatever export last stored on this repository object.
            txtControlUserID.Text = _selectedRepository.UserId;
            txtControlPassword.Text = _selectedRepository.Password;

            TreeNode repositoryNode = tvwNavigator.Nodes.Add(_selectedRepository.Name);
            repositoryNode.Tag = "repository";
            // The empty child makes the root expandable; AfterExpand uses its empty text to tell
            // that folders have not been loaded yet.
            repositoryNode.Nodes.Add(string.Empty);

            // Expanding raises AfterExpand at once, so folders load during Reload rather than
            // waiting for a click.
            repositoryNode.Expand();

        }

        private void Handle_tvwObjects_AfterExpand(object sender, TreeViewEventArgs e)
        {

            // Only the root node loads children; folder nodes never get any, so their expand
            // events stop here.
            if (!e.Node.Tag.ToString().Equals("repository"))
            {
                return;
            }

            // A first child with text means folders are already loaded. That makes this a one-time
            // load until Reload rebuilds the root.
            if (!e.Node.FirstNode.Text.Equals(string.Empty))
            {
                return;
            }

            // The placeholder is removed before querying. If the query fails, the root is left
            // with no children and Reload is the way to retry.
            e.Node.FirstNode.Remove();

            string nodeText = e.Node.Text;

            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The "(loading ...)" suffix and DoEvents let the tree repaint before the blocking
                // query runs; the finally block puts back the saved text.
                e.Node.Text = string.Format("{0} (loading ...)", e.Node.Text);
                Application.DoEvents();

                DataTable dtFolders;

                // Only folder name and id are read, sorted by name, so the tree lists folders
                // alphabetically.
                StringBuilder sqlFolder = new StringBuilder();
                sqlFolder.Append(" SELECT subj_name, subj_id");
                sqlFolder.Append(string.Format(" FROM {0}.opb_subject", _selectedRepository.DbSchema));
                sqlFolder.Append(" ORDER BY subj_name");

                dtFolders = clsDb.GetDataTable(_selectedRepository.DbConnection, sqlFolder.ToString());

                // A blank or whitespace filter adds every folder.
                if (cboNavigationFilter.Text.Trim().Length == 0)
                {
                    foreach (DataRow drFolder in dtFolders.Rows)
                    {
                        TreeNode objectFolder = e.Node.Nodes.Add(drFolder[0].ToString());
                        // The id is kept in the Tag, for example "folder.42", for AfterSelect to
                        // pull back out.
                        objectFolder.Tag = string.Format("folder.{0}", drFolder[1]);
                    }
                }
                else
                {
                    // Here the filter text goes to the history helper before the pattern is
                    // parsed, unlike the detail filter.
                    clsUtility.UpdateCboHistory(cboNavigationFilter, cboNavigationFilter.Text);

                    // The filter is a case-insensitive, unanchored regular expression: "stg"
                    // matches "Load_STG_Sales". An invalid pattern throws and is reported by the
                    // catch.
                    Regex reFilter = new Regex(cboNavigationFilter.Text.Trim(), RegexOptions.IgnoreCase);

                    foreach (DataRow drFolder in dtFolders.Rows)
                    {
                        string folderName = drFolder[0].ToString();
                        if (reFilter.Match(folderName).Success)
                        {
                            TreeNode objectFolder = e.Node.Nodes.Add(drFolder[0].ToString());
                            objectFolder.Tag = string.Format("folder.{0}", drFolder[1]);
                        }
                    }
                }

            }
            catch (Exception xcp)
            {
                // Load errors go to the shared error handler, and the finally block still restores
                // the node text and cursor.
                clsApp.HandleError("Error Retrieving Repository Folders", xcp, this);
            }
            finally
            {
                e.Node.Text = nodeText;
                this.Cursor = Cursors.Default;
            }
        }

        private void Handle_btnDetailFilter_Click(object sender, EventArgs e)
        {
            // Re-runs selection on the current node so a changed detail filter takes effect; with
            // no node selected the handler gets null and clears the grid.
            Handle_tvwObjects_AfterSelect(null, new TreeViewEventArgs(tvwNavigator.SelectedNode));
        }

        private void Handle_tvwObjects_AfterSelect(object sender, TreeViewEventArgs e)
        {

            // Any node that is not a folder, including the repository root, clears the grid and
            // the folder label.
            if (e.Node == null || !e.Node.Tag.ToString().StartsWith("folder"))
            {
                _dgvDetail.DataSource = null;
                lblDetailSelectedFolder.Text = string.Empty;
                return;
            }

            try
            {
                // FullPath joins parent and node text, for example the repository name and folder
                // name joined by the tree's path separator; export uses it only to test for
                // emptiness.
                lblDetailSelectedFolder.Text = e.Node.FullPath;
                this.Cursor = Cursors.WaitCursor;
                e.Node.Text = string.Format("{0} (loading ...)", e.Node.Text);
                Application.DoEvents();

                // Takes everything after the first dot of the Tag, so "folder.42" gives "42". That
                // text is spliced into the query below.
                string subject_id = e.Node.Tag.ToString().Substring(e.Node.Tag.ToString().IndexOf('.') + 1);

                // The grid table has the same four columns, in order, as the query rows keep after
                // sort_order is removed, because rows are copied by position.
                DataTable dtObjects = new DataTable();
                dtObjects.Columns.Add("type");
                dtObjects.Columns.Add("valid");
                dtObjects.Columns.Add("name");
                dtObjects.Columns.Add("last saved");

                // Nine union blocks each tag their rows with a sort_order from 0 to 8, so object
                // kinds list in a fixed order. Block filters split shared tables: WIDGET_TYPE 44
                // rows go only to block 4, and TASK_TYPE 68 and 71 are excluded from block 7
                // because blocks 6 and 8 list them.
                StringBuilder sqlObjects = new StringBuilder();
                sqlObjects.Append("select\n");
                sqlObjects.Append("  0 as sort_order\n");
                sqlObjects.Append("  ,'source' as object_type\n");
                sqlObjects.Append("  ,'-' as IS_VALID\n");
                sqlObjects.Append("  ,b.DBDNAM + '.' + a.SOURCE_NAME as SRC_NAME\n");
                sqlObjects.Append("  ,a.LAST_SAVED\n");
                sqlObjects.Append("from {schema}.OPB_SRC a\n");
                sqlObjects.Append("  inner join {schema}.OPB_DBD b on a.SUBJ_ID = b.SUBJ_ID and a.DBDID = b.DBDID\n");
                sqlObjects.Append("  where a.SUBJ_ID = {subject}\n");
                sqlObjects.Append("  \n");
                sqlObjects.Append("union all\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("select\n");
                sqlObjects.Append("  1 as sort_order\n");
                sqlObjects.Append("  ,  'target' as object_type\n");
                sqlObjects.Append("  ,'-' as IS_VALID\n");
                sqlObjects.Append("  ,TARGET_NAME\n");
                sqlObjects.Append("  ,LAST_SAVED\n");
                sqlObjects.Append("from {schema}.OPB_TARG\n");
                sqlObjects.Append("  where SUBJ_ID = {subject}\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("union all\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("select\n");
                sqlObjects.Append("  2 as sort_order\n");
                sqlObjects.Append("  ,  'udf' as object_type\n");
                sqlObjects.Append("  ,'-' as IS_VALID\n");
                sqlObjects.Append("  ,MACRO_NAME\n");
                sqlObjects.Append("  ,LAST_SAVED\n");
                sqlObjects.Append("from {schema}.OPB_MACRO\n");
                sqlObjects.Append("where MACRO_TYPE = 1\n");
                sqlObjects.Append("  and SUBJECT_ID = {subject}\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("union all\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("select\n");
                sqlObjects.Append("  3 as sort_order\n");
                sqlObjects.Append("  ,  'transform.' + b.OBJECT_TYPE_NAME\n");
                sqlObjects.Append("  ,'-' as IS_VALID\n");
                sqlObjects.Append("  ,a.WIDGET_NAME\n");
                sqlObjects.Append("  ,a.LAST_SAVED\n");
                sqlObjects.Append("from {schema}.OPB_WIDGET a\n");
                sqlObjects.Append("     inner join {schema}.OPB_OBJECT_TYPE b on a.WIDGET_TYPE = b.OBJECT_TYPE_ID\n");
                sqlObjects.Append("where a.WIDGET_TYPE != 44\n");
                sqlObjects.Append("  and a.IS_VISIBLE = 1\n");
                sqlObjects.Append("  and a.IS_REUSABLE = 1\n");
                sqlObjects.Append("  and a.SUBJECT_ID = {subject}\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("union all\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("select\n");
                sqlObjects.Append("  4 as sort_order\n");
                sqlObjects.Append("  ,  'mapplet'\n");
                sqlObjects.Append("  ,'-' as IS_VALID\n");
                sqlObjects.Append("  ,WIDGET_NAME\n");
                sqlObjects.Append("  ,LAST_SAVED\n");
                sqlObjects.Append("from {schema}.OPB_WIDGET\n");
                sqlObjects.Append("where WIDGET_TYPE = 44\n");
                sqlObjects.Append("  and IS_VISIBLE = 1\n");
                sqlObjects.Append("  and IS_REUSABLE = 1\n");
                sqlObjects.Append("  and SUBJECT_ID = {subject}\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("union all\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("select\n");
                sqlObjects.Append("  5 as sort_order\n");
                sqlObjects.Append("  ,   'mapping' as object_type\n");
                // Mapping, session, task and workflow rows map IS_VALID 0 to "INVALID" and every
                // other value to "valid"; the other kinds always show "-".
                sqlObjects.Append("  ,case when IS_VALID = 0 then 'INVALID' else 'valid' end as IS_VALID\n");
                sqlObjects.Append("  ,MAPPING_NAME\n");
                sqlObjects.Append("  ,LAST_SAVED\n");
                sqlObjects.Append("from {schema}.OPB_MAPPING\n");
                sqlObjects.Append("where REF_WIDGET_ID = 0\n");
                sqlObjects.Append("  and IS_VISIBLE = 1\n");
                sqlObjects.Append("  and SUBJECT_ID = {subject}\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("union all\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("select\n");
                sqlObjects.Append("  6 as sort_order\n");
                sqlObjects.Append("  ,   'session' as object_type\n");
                sqlObjects.Append("  ,case when IS_VALID = 0 then 'INVALID' else 'valid' end as IS_VALID\n");
                sqlObjects.Append("  ,TASK_NAME\n");
                sqlObjects.Append("  ,LAST_SAVED\n");
                sqlObjects.Append("from {schema}.OPB_TASK\n");
                sqlObjects.Append("where TASK_TYPE = 68\n");
                sqlObjects.Append("  and IS_REUSABLE = 1\n");
                sqlObjects.Append("  and SUBJECT_ID = {subject}\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("union all\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("select\n");
                sqlObjects.Append("  7 as sort_order\n");
                sqlObjects.Append("  ,   'task.' + b.OBJECT_TYPE_NAME as object_type\n");
                sqlObjects.Append("  ,case when a.IS_VALID = 0 then 'INVALID' else 'valid' end as IS_VALID\n");
                sqlObjects.Append("  ,a.TASK_NAME\n");
                sqlObjects.Append("  ,a.LAST_SAVED\n");
                sqlObjects.Append("from {schema}.OPB_TASK a\n");
                sqlObjects.Append("     inner join {schema}.OPB_OBJECT_TYPE b on a.TASK_TYPE = b.OBJECT_TYPE_ID\n");
                sqlObjects.Append("where a.TASK_TYPE not in (68,71)\n");
                sqlObjects.Append("  and a.IS_REUSABLE = 1\n");
                sqlObjects.Append("  and a.SUBJECT_ID = {subject}\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("union all\n");
                sqlObjects.Append("\n");
                sqlObjects.Append("select\n");
                sqlObjects.Append("  8 as sort_order\n");
                sqlObjects.Append("  ,   'workflow' as object_type\n");
                sqlObjects.Append("  ,case when IS_VALID = 0 then 'INVALID' else 'valid' end as IS_VALID\n");
                sqlObjects.Append("  ,TASK_NAME\n");
                sqlObjects.Append("  ,LAST_SAVED\n");
                sqlObjects.Append("from {schema}.OPB_TASK\n");
                sqlObjects.Append("where TASK_TYPE = 71\n");
                sqlObjects.Append("  and IS_REUSABLE = 1\n");
                sqlObjects.Append("  and SUBJECT_ID = {subject}\n");
                sqlObjects.Append("\n");
                // Sorts by sort_order, then by the name column (the fourth selected column), so
                // names are alphabetical within each kind.
                sqlObjects.Append("order by 1,4\n");

                // Both placeholders are replaced everywhere in the text, schema from the
                // repository and subject from the node Tag.
                sqlObjects = sqlObjects.Replace("{schema}", _selectedRepository.DbSchema);
                sqlObjects = sqlObjects.Replace("{subject}", subject_id);

                DataTable dtObjectsAll = clsDb.GetDataTable(_selectedRepository.DbConnection, sqlObjects.ToString());
                // Drops sort_order once ordering is done, so each ItemArray has exactly the four
                // values dtObjects expects.
                dtObjectsAll.Columns.RemoveAt(0);

                if (cboDetailFilter.Text.Trim().Length == 0)
                {
                    foreach (DataRow drObjects in dtObjectsAll.Rows)
                    {
                        dtObjects.Rows.Add(drObjects.ItemArray);
                    }
                }
                else
                {
                    // The pattern is parsed before the history update, so an invalid pattern
                    // throws straight into the catch without being recorded.
                    Regex reFilter = new Regex(cboDetailFilter.Text.Trim(), RegexOptions.IgnoreCase);
                    clsUtility.UpdateCboHistory(cboDetailFilter, cboDetailFilter.Text);

                    foreach (DataRow drObjects in dtObjectsAll.Rows)
                    {
                        // The name column lines up with the grid's once sort_order has been removed.
                        string objectName = drObjects[_COL_NAME].ToString();
                        if (reFilter.Match(objectName).Success)
                        {
                            dtObjects.Rows.Add(drObjects.ItemArray);
                        }
                    }
                }

                // Rows are loaded only after filtering, so the grid never shows a partial list.
                _dgvDetail.usrLoadDataTable(dtObjects);

            }
            catch (Exception xcp)
            {
                // The previous folder's rows must not stay under the new folder's label.
                _dgvDetail.DataSource = null;
                lblDetailSelectedFolder.Text = string.Empty;
                MessageBox.Show(this, xcp.Message, "Error Retrieving Folder Detail");
            }
            finally
            {
                // Cuts the text at the last "(", so "Sales (old) (loading ...)" goes back to
                // "Sales (old)" and a name's own parentheses survive.
                e.Node.Text = e.Node.Text.Substring(0, e.Node.Text.LastIndexOf('(')).Trim();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Each check shows a message and returns, so one failing condition is reported at a time,
        /// in the order shown.
        /// </summary>
        private void Handle_btnOpen_Click(object sender, EventArgs e)
        {

            if (_selectedRepository == null)
            {
                MessageBox.Show(this, "No Repository Selected");
                return;
            }

            if (lblDetailSelectedFolder.Text == string.Empty)
            {
                MessageBox.Show(this, "No Folder Selected");
                return;
            }

            // With Export Entire Folder checked, an empty grid selection is allowed.
            if (_dgvDetail.SelectedRows.Count == 0 && !chkControlExportEntireFolder.Checked)
            {
                MessageBox.Show(this, "No Objects Selected For Export");
                return;
            }

            if (txtControlOutputFolder.Text.Length == 0)
            {
                MessageBox.Show(this, "Export Folder Not Set");
                // A missing output folder opens the folder browser, but the user still has to
                // press Export again.
                Handle_btnControlOutputFolder_Click(null, null);
                return;
            }

            if (txtControlUserID.Text.Length == 0)
            {
                MessageBox.Show(this, "User ID Not Set");
                txtControlUserID.Focus();
                return;
            }

            if (txtControlPassword.Text.Length == 0)
            {
                MessageBox.Show(this, "User Password Not Set");
                txtControlPassword.Focus();
                return;
            }

            // Trimmed values are stored on the repository before the export dialog receives it, so
            // Reload shows them again later.
            _selectedRepository.SecurityDomain = cboControlUserSecurityDomain.Text.Trim();
            _selectedRepository.UserId = txtControlUserID.Text.Trim();
            _selectedRepository.Password = txtControlPassword.Text.Trim();

            _usrExportInfo = new clsExportInfo();

            _usrExportInfo.ExportPath = txtControlOutputFolder.Text;

            if (chkControlExportEntireFolder.Checked)
            {
                _usrExportInfo.IsExportEntireFolder = true;
                // The folder is named by the selected node's text, which has its loading suffix
                // removed by then.
                _usrExportInfo.ExportEntireFolderName = tvwNavigator.SelectedNode.Text;
            }
            else
            {
                // One export item per selected grid row, built from the folder name plus the row's
                // type and name cells.
                foreach (DataGridViewRow dgvRow in _dgvDetail.SelectedRows)
                {
                    _usrExportInfo.Items.Add(new clsExportItem(tvwNavigator.SelectedNode.Text,
                                                               dgvRow.Cells[this._COL_TYPE].Value.ToString(),
                                                               dgvRow.Cells[_COL_NAME].Value.ToString()));

                }
            }

            // If the export dialog returns anything but OK, this form stays open and the user can
            // change the selection and try again.
            using (frmObjectDialogExport frmExport = new frmObjectDialogExport(_usrExportInfo, _selectedRepository))
            {

                if (frmExport.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
            }

            // Closing with OK tells the caller that usrExportInfo describes a completed export.
            this.DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Null until an export attempt passes validation; read it after ShowDialog returns OK.
        /// </summary>
        public clsExportInfo usrExportInfo
        {
            get { return _usrExportInfo; }
        }

        private void Handle_btnControlOutputFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog diaPath = new FolderBrowserDialog())
            {
                // The browser starts at the saved export folder. On OK both the text box and the
                // saved setting are updated, so later dialogs open at the new folder.
                diaPath.SelectedPath = clsAppSettings.Application_ExportFolder;
                if (diaPath.ShowDialog(this) == DialogResult.OK)
                {
                    txtControlOutputFolder.Text = diaPath.SelectedPath;
                    clsAppSettings.Application_ExportFolder = diaPath.SelectedPath;
                }
            }
        }

        private void Handle_dgvDetail_DoubleClick(object sender, EventArgs e)
        {
            Handle_btnOpen_Click(null, null);
        }

        private void Handle_chkControlExportEntireFolder_CheckedChanged(object sender, EventArgs e)
        {
            // Exporting the whole folder makes row selection irrelevant, so the grid is disabled
            // and its text grayed, and restored when the box is cleared.
            _dgvDetail.Enabled = !chkControlExportEntireFolder.Checked;
            if (_dgvDetail.Enabled)
            {
                _dgvDetail.ForeColor = SystemColors.ControlText;
            }
            else
            {
                _dgvDetail.ForeColor = SystemColors.GrayText;
            }


        }


    }

}
