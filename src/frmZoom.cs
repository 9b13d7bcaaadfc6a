/*
 * A modal, read-only viewer for text passed to its constructor; the check box toggles word wrap,
 * and Close ends the dialog.
 */
using System;
using System.Windows.Forms;

namespace iValidator.Core
{
    public partial class frmZoom : Form
    {
        // Empty constructor so that the designer can display this Form.
        public frmZoom()
        {
            InitializeComponent();
        }
        public frmZoom(string text)
        {
            InitializeComponent();
            this.rtbText.Text = text;
        }

        #region Event Handlers

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog and returns OK to the ShowDialog
            // caller.
            DialogResult = DialogResult.OK;
        }

        private void chkWrapText_CheckedChanged(object sender, EventArgs e)
        {
            this.rtbText.WordWrap = this.chkWrapText.Checked;
        }
        #endregion
    }
}
