namespace iValidator.Core
{
    partial class frmCopySpecial
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.rbHTML = new System.Windows.Forms.RadioButton();
            this.rbFixedWidth = new System.Windows.Forms.RadioButton();
            this.chkWrapColumnText = new System.Windows.Forms.CheckBox();
            this.nudWrapLength = new System.Windows.Forms.NumericUpDown();
            this.chkColumnDividers = new System.Windows.Forms.CheckBox();
            this.chkRowDividers = new System.Windows.Forms.CheckBox();
            this.chkRowNumbers = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudWrapLength)).BeginInit();
            this.SuspendLayout();
            // 
            // rbHTML
            // 
            this.rbHTML.AutoSize = true;
            this.rbHTML.Location = new System.Drawing.Point(12, 12);
            this.rbHTML.Name = "rbHTML";
            this.rbHTML.Size = new System.Drawing.Size(55, 17);
            this.rbHTML.TabIndex = 0;
            this.rbHTML.Text = "&HTML";
            this.rbHTML.UseVisualStyleBackColor = true;
            // 
            // rbFixedWidth
            // 
            this.rbFixedWidth.AutoSize = true;
            this.rbFixedWidth.Location = new System.Drawing.Point(12, 35);
            this.rbFixedWidth.Name = "rbFixedWidth";
            this.rbFixedWidth.Size = new System.Drawing.Size(104, 17);
            this.rbFixedWidth.TabIndex = 1;
            this.rbFixedWidth.Text = "&Fixed Width Text";
            this.rbFixedWidth.UseVisualStyleBackColor = true;
            // 
            // chkWrapColumnText
            // 
            this.chkWrapColumnText.AutoSize = true;
            this.chkWrapColumnText.Location = new System.Drawing.Point(32, 60);
            this.chkWrapColumnText.Name = "chkWrapColumnText";
            this.chkWrapColumnText.Size = new System.Drawing.Size(126, 17);
            this.chkWrapColumnText.TabIndex = 2;
            this.chkWrapColumnText.Text = "&Wrap Column Text At";
            this.chkWrapColumnText.UseVisualStyleBackColor = true;
            // 
            // nudWrapLength
            // 
            this.nudWrapLength.Location = new System.Drawing.Point(170, 58);
            this.nudWrapLength.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudWrapLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudWrapLength.Name = "nudWrapLength";
            this.nudWrapLength.Size = new System.Drawing.Size(60, 20);
            this.nudWrapLength.TabIndex = 3;
            this.nudWrapLength.Value = new decimal(new int[] { 40, 0, 0, 0 });
            // 
            // chkColumnDividers
            // 
            this.chkColumnDividers.AutoSize = true;
            this.chkColumnDividers.Location = new System.Drawing.Point(32, 84);
            this.chkColumnDividers.Name = "chkColumnDividers";
            this.chkColumnDividers.Size = new System.Drawing.Size(101, 17);
            this.chkColumnDividers.TabIndex = 4;
            this.chkColumnDividers.Text = "&Column Dividers";
            this.chkColumnDividers.UseVisualStyleBackColor = true;
            // 
            // chkRowDividers
            // 
            this.chkRowDividers.AutoSize = true;
            this.chkRowDividers.Location = new System.Drawing.Point(32, 107);
            this.chkRowDividers.Name = "chkRowDividers";
            this.chkRowDividers.Size = new System.Drawing.Size(88, 17);
            this.chkRowDividers.TabIndex = 5;
            this.chkRowDividers.Text = "&Row Dividers";
            this.chkRowDividers.UseVisualStyleBackColor = true;
            // 
            // chkRowNumbers
            // 
            this.chkRowNumbers.AutoSize = true;
            this.chkRowNumbers.Location = new System.Drawing.Point(32, 130);
            this.chkRowNumbers.Name = "chkRowNumbers";
            this.chkRowNumbers.Size = new System.Drawing.Size(92, 17);
            this.chkRowNumbers.TabIndex = 6;
            this.chkRowNumbers.Text = "Row &Numbers";
            this.chkRowNumbers.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(70, 160);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(86, 24);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(162, 160);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 24);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmCopySpecial
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(254, 190);
            this.Controls.Add(this.rbHTML);
            this.Controls.Add(this.rbFixedWidth);
            this.Controls.Add(this.chkWrapColumnText);
            this.Controls.Add(this.nudWrapLength);
            this.Controls.Add(this.chkColumnDividers);
            this.Controls.Add(this.chkRowDividers);
            this.Controls.Add(this.chkRowNumbers);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCopySpecial";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Copy Special";
            ((System.ComponentModel.ISupportInitialize)(this.nudWrapLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbHTML;
        private System.Windows.Forms.RadioButton rbFixedWidth;
        private System.Windows.Forms.CheckBox chkWrapColumnText;
        private System.Windows.Forms.NumericUpDown nudWrapLength;
        private System.Windows.Forms.CheckBox chkColumnDividers;
        private System.Windows.Forms.CheckBox chkRowDividers;
        private System.Windows.Forms.CheckBox chkRowNumbers;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
