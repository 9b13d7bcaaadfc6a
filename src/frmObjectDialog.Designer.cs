namespace iValidator.Core
{
    partial class frmObjectDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlControl;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.TreeView tvwNavigator;
        private System.Windows.Forms.Button btnReload;
        private System.Windows.Forms.Panel pnlNavigator;
        private System.Windows.Forms.Panel pnlNavigatorTop;
        private System.Windows.Forms.ComboBox cboNavigatorRepository;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel pnlDetail;
        private System.Windows.Forms.Panel pnlDetailTop;
        private System.Windows.Forms.Label lblControlOutputFolder;
        private System.Windows.Forms.TextBox txtControlOutputFolder;
        private System.Windows.Forms.CheckBox chkControlExportToSingleFile;
        private System.Windows.Forms.Label lblNavigatorFilter;
        private System.Windows.Forms.Label lblDetailSelectedFolder;
        private System.Windows.Forms.Button btnControlOutputFolder;
        private System.Windows.Forms.ToolTip tipForm;
        private System.Windows.Forms.Label lblControlPassword;
        private System.Windows.Forms.Label lblControlUserID;
        private System.Windows.Forms.TextBox txtControlPassword;
        private System.Windows.Forms.TextBox txtControlUserID;
        private System.Windows.Forms.Label lblDetailFilter;
        private System.Windows.Forms.ComboBox cboNavigationFilter;
        private System.Windows.Forms.ComboBox cboDetailFilter;
        private System.Windows.Forms.Button btnDetailFilter;
        private System.Windows.Forms.CheckBox chkControlExportEntireFolder;
        private System.Windows.Forms.Label lblControlUserSecurityDomain;
        private System.Windows.Forms.ComboBox cboControlUserSecurityDomain;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlControl = new System.Windows.Forms.Panel();
            this.txtControlPassword = new System.Windows.Forms.TextBox();
            this.txtControlUserID = new System.Windows.Forms.TextBox();
            this.lblControlPassword = new System.Windows.Forms.Label();
            this.lblControlUserID = new System.Windows.Forms.Label();
            this.btnControlOutputFolder = new System.Windows.Forms.Button();
            this.txtControlOutputFolder = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.lblControlOutputFolder = new System.Windows.Forms.Label();
            this.chkControlExportToSingleFile = new System.Windows.Forms.CheckBox();
            this.tvwNavigator = new System.Windows.Forms.TreeView();
            this.pnlNavigator = new System.Windows.Forms.Panel();
            this.pnlNavigatorTop = new System.Windows.Forms.Panel();
            this.cboNavigationFilter = new System.Windows.Forms.ComboBox();
            this.cboNavigatorRepository = new System.Windows.Forms.ComboBox();
            this.btnReload = new System.Windows.Forms.Button();
            this.lblNavigatorFilter = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.pnlDetailTop = new System.Windows.Forms.Panel();
            this.chkControlExportEntireFolder = new System.Windows.Forms.CheckBox();
            this.cboDetailFilter = new System.Windows.Forms.ComboBox();
            this.btnDetailFilter = new System.Windows.Forms.Button();
            this.lblDetailFilter = new System.Windows.Forms.Label();
            this.lblDetailSelectedFolder = new System.Windows.Forms.Label();
            this.tipForm = new System.Windows.Forms.ToolTip(this.components);
            this.lblControlUserSecurityDomain = new System.Windows.Forms.Label();
            this.cboControlUserSecurityDomain = new System.Windows.Forms.ComboBox();
            this.pnlControl.SuspendLayout();
            this.pnlNavigator.SuspendLayout();
            this.pnlNavigatorTop.SuspendLayout();
            this.pnlDetail.SuspendLayout();
            this.pnlDetailTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlControl
            // 
            this.pnlControl.BackColor = System.Drawing.Color.Transparent;
            this.pnlControl.Controls.Add(this.cboControlUserSecurityDomain);
            this.pnlControl.Controls.Add(this.lblControlUserSecurityDomain);
            this.pnlControl.Controls.Add(this.txtControlPassword);
            this.pnlControl.Controls.Add(this.txtControlUserID);
            this.pnlControl.Controls.Add(this.lblControlPassword);
            this.pnlControl.Controls.Add(this.lblControlUserID);
            this.pnlControl.Controls.Add(this.btnControlOutputFolder);
            this.pnlControl.Controls.Add(this.txtControlOutputFolder);
            this.pnlControl.Controls.Add(this.btnCancel);
            this.pnlControl.Controls.Add(this.btnExport);
            this.pnlControl.Controls.Add(this.lblControlOutputFolder);
            this.pnlControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlControl.Location = new System.Drawing.Point(0, 574);
            this.pnlControl.Name = "pnlControl";
            this.pnlControl.Size = new System.Drawing.Size(937, 92);
            this.pnlControl.TabIndex = 2;
            // 
            // txtControlPassword
            // 
            this.txtControlPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtControlPassword.Location = new System.Drawing.Point(649, 36);
            this.txtControlPassword.Name = "txtControlPassword";
            this.txtControlPassword.PasswordChar = '*';
            this.txtControlPassword.Size = new System.Drawing.Size(178, 21);
            this.txtControlPassword.TabIndex = 7;
            // 
            // txtControlUserID
            // 
            this.txtControlUserID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtControlUserID.Location = new System.Drawing.Point(649, 9);
            this.txtControlUserID.Name = "txtControlUserID";
            this.txtControlUserID.Size = new System.Drawing.Size(178, 21);
            this.txtControlUserID.TabIndex = 5;
            // 
            // lblControlPassword
            // 
            this.lblControlPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblControlPassword.AutoSize = true;
            this.lblControlPassword.Location = new System.Drawing.Point(580, 39);
            this.lblControlPassword.Name = "lblControlPassword";
            this.lblControlPassword.Size = new System.Drawing.Size(61, 13);
            this.lblControlPassword.TabIndex = 6;
            this.lblControlPassword.Text = "Password";
            // 
            // lblControlUserID
            // 
            this.lblControlUserID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblControlUserID.AutoSize = true;
            this.lblControlUserID.Location = new System.Drawing.Point(590, 12);
            this.lblControlUserID.Name = "lblControlUserID";
            this.lblControlUserID.Size = new System.Drawing.Size(51, 13);
            this.lblControlUserID.TabIndex = 4;
            this.lblControlUserID.Text = "User ID";
            // 
            // btnControlOutputFolder
            // 
            this.btnControlOutputFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnControlOutputFolder.Image = global::iValidator.Core.Properties.Resources.IconAppEllipsis;
            this.btnControlOutputFolder.Location = new System.Drawing.Point(511, 8);
            this.btnControlOutputFolder.Name = "btnControlOutputFolder";
            this.btnControlOutputFolder.Size = new System.Drawing.Size(21, 21);
            this.btnControlOutputFolder.TabIndex = 3;
            this.btnControlOutputFolder.UseVisualStyleBackColor = true;
            this.btnControlOutputFolder.Click += new System.EventHandler(this.Handle_btnControlOutputFolder_Click);
            // 
            // txtControlOutputFolder
            // 
            this.txtControlOutputFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtControlOutputFolder.Location = new System.Drawing.Point(48, 7);
            this.txtControlOutputFolder.Multiline = true;
            this.txtControlOutputFolder.Name = "txtControlOutputFolder";
            this.txtControlOutputFolder.ReadOnly = true;
            this.txtControlOutputFolder.Size = new System.Drawing.Size(457, 79);
            this.txtControlOutputFolder.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(838, 36);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.Handle_btnCancel_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(838, 7);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(87, 23);
            this.btnExport.TabIndex = 10;
            this.btnExport.Text = "&Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.Handle_btnOpen_Click);
            // 
            // lblControlOutputFolder
            // 
            this.lblControlOutputFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblControlOutputFolder.AutoSize = true;
            this.lblControlOutputFolder.Location = new System.Drawing.Point(3, 7);
            this.lblControlOutputFolder.Name = "lblControlOutputFolder";
            this.lblControlOutputFolder.Size = new System.Drawing.Size(44, 26);
            this.lblControlOutputFolder.TabIndex = 1;
            this.lblControlOutputFolder.Text = "Export\r\nFolder";
            // 
            // chkControlExportToSingleFile
            // 
            this.chkControlExportToSingleFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkControlExportToSingleFile.AutoSize = true;
            this.chkControlExportToSingleFile.Enabled = false;
            this.chkControlExportToSingleFile.ForeColor = System.Drawing.SystemColors.GrayText;
            this.chkControlExportToSingleFile.Location = new System.Drawing.Point(456, 24);
            this.chkControlExportToSingleFile.Name = "chkControlExportToSingleFile";
            this.chkControlExportToSingleFile.Size = new System.Drawing.Size(85, 30);
            this.chkControlExportToSingleFile.TabIndex = 3;
            this.chkControlExportToSingleFile.Text = "Export To \r\nSingle File";
            this.chkControlExportToSingleFile.UseVisualStyleBackColor = true;
            // 
            // tvwNavigator
            // 
            this.tvwNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwNavigator.HideSelection = false;
            this.tvwNavigator.Location = new System.Drawing.Point(0, 59);
            this.tvwNavigator.Name = "tvwNavigator";
            this.tvwNavigator.Size = new System.Drawing.Size(305, 515);
            this.tvwNavigator.TabIndex = 1;
            this.tvwNavigator.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.Handle_tvwObjects_AfterExpand);
            this.tvwNavigator.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.Handle_tvwObjects_AfterSelect);
            // 
            // pnlNavigator
            // 
            this.pnlNavigator.Controls.Add(this.tvwNavigator);
            this.pnlNavigator.Controls.Add(this.pnlNavigatorTop);
            this.pnlNavigator.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlNavigator.Location = new System.Drawing.Point(0, 0);
            this.pnlNavigator.Name = "pnlNavigator";
            this.pnlNavigator.Size = new System.Drawing.Size(305, 574);
            this.pnlNavigator.TabIndex = 0;
            // 
            // pnlNavigatorTop
            // 
            this.pnlNavigatorTop.Controls.Add(this.cboNavigationFilter);
            this.pnlNavigatorTop.Controls.Add(this.cboNavigatorRepository);
            this.pnlNavigatorTop.Controls.Add(this.btnReload);
            this.pnlNavigatorTop.Controls.Add(this.lblNavigatorFilter);
            this.pnlNavigatorTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlNavigatorTop.Location = new System.Drawing.Point(0, 0);
            this.pnlNavigatorTop.Name = "pnlNavigatorTop";
            this.pnlNavigatorTop.Size = new System.Drawing.Size(305, 59);
            this.pnlNavigatorTop.TabIndex = 0;
            // 
            // cboNavigationFilter
            // 
            this.cboNavigationFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboNavigationFilter.FormattingEnabled = true;
            this.cboNavigationFilter.Location = new System.Drawing.Point(39, 30);
            this.cboNavigationFilter.Name = "cboNavigationFilter";
            this.cboNavigationFilter.Size = new System.Drawing.Size(238, 21);
            this.cboNavigationFilter.TabIndex = 2;
            // 
            // cboNavigatorRepository
            // 
            this.cboNavigatorRepository.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboNavigatorRepository.FormattingEnabled = true;
            this.cboNavigatorRepository.Location = new System.Drawing.Point(3, 3);
            this.cboNavigatorRepository.Name = "cboNavigatorRepository";
            this.cboNavigatorRepository.Size = new System.Drawing.Size(302, 21);
            this.cboNavigatorRepository.TabIndex = 0;
            this.tipForm.SetToolTip(this.cboNavigatorRepository, "Available Repositories");
            this.cboNavigatorRepository.SelectedIndexChanged += new System.EventHandler(this.Handle_cboNavigatorRepository_SelectedIndexChanged);
            // 
            // btnReload
            // 
            this.btnReload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReload.Image = global::iValidator.Core.Properties.Resources.IconAppRefresh;
            this.btnReload.Location = new System.Drawing.Point(279, 29);
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(26, 23);
            this.btnReload.TabIndex = 3;
            this.btnReload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tipForm.SetToolTip(this.btnReload, "Reload Folders");
            this.btnReload.UseVisualStyleBackColor = true;
            this.btnReload.Click += new System.EventHandler(this.Handle_btnReload_Click);
            // 
            // lblNavigatorFilter
            // 
            this.lblNavigatorFilter.AutoSize = true;
            this.lblNavigatorFilter.Location = new System.Drawing.Point(0, 34);
            this.lblNavigatorFilter.Name = "lblNavigatorFilter";
            this.lblNavigatorFilter.Size = new System.Drawing.Size(35, 13);
            this.lblNavigatorFilter.TabIndex = 1;
            this.lblNavigatorFilter.Text = "Filter";
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(305, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(7, 574);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // pnlDetail
            // 
            this.pnlDetail.Controls.Add(this.pnlDetailTop);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(312, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(625, 574);
            this.pnlDetail.TabIndex = 1;
            // 
            // pnlDetailTop
            // 
            this.pnlDetailTop.Controls.Add(this.chkControlExportEntireFolder);
            this.pnlDetailTop.Controls.Add(this.cboDetailFilter);
            this.pnlDetailTop.Controls.Add(this.btnDetailFilter);
            this.pnlDetailTop.Controls.Add(this.lblDetailFilter);
            this.pnlDetailTop.Controls.Add(this.lblDetailSelectedFolder);
            this.pnlDetailTop.Controls.Add(this.chkControlExportToSingleFile);
            this.pnlDetailTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDetailTop.Location = new System.Drawing.Point(0, 0);
            this.pnlDetailTop.Name = "pnlDetailTop";
            this.pnlDetailTop.Size = new System.Drawing.Size(625, 59);
            this.pnlDetailTop.TabIndex = 0;
            // 
            // chkControlExportEntireFolder
            // 
            this.chkControlExportEntireFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkControlExportEntireFolder.AutoSize = true;
            this.chkControlExportEntireFolder.Location = new System.Drawing.Point(352, 25);
            this.chkControlExportEntireFolder.Name = "chkControlExportEntireFolder";
            this.chkControlExportEntireFolder.Size = new System.Drawing.Size(98, 30);
            this.chkControlExportEntireFolder.TabIndex = 4;
            this.chkControlExportEntireFolder.Text = "Export \r\nEntire Folder";
            this.chkControlExportEntireFolder.UseVisualStyleBackColor = true;
            this.chkControlExportEntireFolder.CheckedChanged += new System.EventHandler(this.Handle_chkControlExportEntireFolder_CheckedChanged);
            // 
            // cboDetailFilter
            // 
            this.cboDetailFilter.FormattingEnabled = true;
            this.cboDetailFilter.Location = new System.Drawing.Point(50, 29);
            this.cboDetailFilter.Name = "cboDetailFilter";
            this.cboDetailFilter.Size = new System.Drawing.Size(238, 21);
            this.cboDetailFilter.TabIndex = 2;
            // 
            // btnDetailFilter
            // 
            this.btnDetailFilter.Image = global::iValidator.Core.Properties.Resources.IconAppRefresh;
            this.btnDetailFilter.Location = new System.Drawing.Point(290, 28);
            this.btnDetailFilter.Name = "btnDetailFilter";
            this.btnDetailFilter.Size = new System.Drawing.Size(26, 23);
            this.btnDetailFilter.TabIndex = 3;
            this.btnDetailFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tipForm.SetToolTip(this.btnDetailFilter, "Reload Folders");
            this.btnDetailFilter.UseVisualStyleBackColor = true;
            this.btnDetailFilter.Click += new System.EventHandler(this.Handle_btnDetailFilter_Click);
            // 
            // lblDetailFilter
            // 
            this.lblDetailFilter.AutoSize = true;
            this.lblDetailFilter.Location = new System.Drawing.Point(9, 34);
            this.lblDetailFilter.Name = "lblDetailFilter";
            this.lblDetailFilter.Size = new System.Drawing.Size(35, 13);
            this.lblDetailFilter.TabIndex = 1;
            this.lblDetailFilter.Text = "Filter";
            // 
            // lblDetailSelectedFolder
            // 
            this.lblDetailSelectedFolder.AutoSize = true;
            this.lblDetailSelectedFolder.Location = new System.Drawing.Point(6, 6);
            this.lblDetailSelectedFolder.Name = "lblDetailSelectedFolder";
            this.lblDetailSelectedFolder.Size = new System.Drawing.Size(113, 13);
            this.lblDetailSelectedFolder.TabIndex = 0;
            this.lblDetailSelectedFolder.Text = "<Selected Folder>";
            // 
            // lblControlUserSecurityDomain
            // 
            this.lblControlUserSecurityDomain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblControlUserSecurityDomain.AutoSize = true;
            this.lblControlUserSecurityDomain.Location = new System.Drawing.Point(539, 66);
            this.lblControlUserSecurityDomain.Name = "lblControlUserSecurityDomain";
            this.lblControlUserSecurityDomain.Size = new System.Drawing.Size(102, 13);
            this.lblControlUserSecurityDomain.TabIndex = 8;
            this.lblControlUserSecurityDomain.Text = "Security Domain";
            // 
            // cboControlUserSecurityDomain
            // 
            this.cboControlUserSecurityDomain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cboControlUserSecurityDomain.FormattingEnabled = true;
            this.cboControlUserSecurityDomain.Items.AddRange(new object[] {
            "BELRALIO.COM",
            "Native"});
            this.cboControlUserSecurityDomain.Location = new System.Drawing.Point(649, 63);
            this.cboControlUserSecurityDomain.Name = "cboControlUserSecurityDomain";
            this.cboControlUserSecurityDomain.Size = new System.Drawing.Size(178, 21);
            this.cboControlUserSecurityDomain.TabIndex = 9;
            // 
            // frmObjectDialog
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(937, 666);
            this.ControlBox = false;
            this.Controls.Add(this.pnlDetail);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.pnlNavigator);
            this.Controls.Add(this.pnlControl);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimizeBox = false;
            this.Name = "frmObjectDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export From Informatica";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Handle_frmObjectDialog_FormClosing);
            this.pnlControl.ResumeLayout(false);
            this.pnlControl.PerformLayout();
            this.pnlNavigator.ResumeLayout(false);
            this.pnlNavigatorTop.ResumeLayout(false);
            this.pnlNavigatorTop.PerformLayout();
            this.pnlDetail.ResumeLayout(false);
            this.pnlDetailTop.ResumeLayout(false);
            this.pnlDetailTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
