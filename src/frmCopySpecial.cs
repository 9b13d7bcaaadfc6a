/*
 * Dialog that copies a clsDataGridView to the clipboard as HTML or as fixed-width text. It opens
 * with the options saved in clsAppSettings and writes them back when OK is pressed. DataGrid must
 * be set before OK is clicked, because btnOK_Click formats through it.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace iValidator.Core
{
    public partial class frmCopySpecial : Form
    {
        public frmCopySpecial()
        {
            InitializeComponent();
            // The dialog opens showing the saved Copy Special options.
            rbHTML.Checked = clsAppSettings.Application_CopySpecialFormat == "HTML";
            // Any saved format other than "HTML" selects fixed width, so exactly one radio button
            // starts checked.
            rbFixedWidth.Checked = !rbHTML.Checked;
            // NumericUpDown.Value throws if the saved wrap length falls outside the designer's
            // range of 1 to 1000.
            nudWrapLength.Value = clsAppSettings.Application_CopySpecialFixedWidthWrapLength;
            chkWrapColumnText.Checked = clsAppSettings.Application_CopySpecialFixedWidthIsWrapColumnText;
            chkColumnDividers.Checked = clsAppSettings.Application_CopySpecialFixedWidthIsColumnDividers;
            chkRowDividers.Checked = clsAppSettings.Application_CopySpecialFixedWidthIsRowDividers;
            chkRowNumbers.Checked = clsAppSettings.Application_CopySpecialFixedWidthIsRowNumbers;
        }

        /// <summary>
        /// The grid whose selection is copied.
        /// </summary>
        public clsDataGridView DataGrid { get; set; }

        #region Event Handlers

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The options are saved together in one transaction.
            clsAppSettings.IsImmediateExecute = false;
            clsAppSettings.Application_CopySpecialFormat = rbHTML.Checked ? "HTML" : "FixedWidth";
            clsAppSettings.Application_CopySpecialFixedWidthWrapLength = nudWrapLength.Value;
            clsAppSettings.Application_CopySpecialFixedWidthIsWrapColumnText = chkWrapColumnText.Checked;
            clsAppSettings.Application_CopySpecialFixedWidthIsColumnDividers = chkColumnDividers.Checked;
            clsAppSettings.Application_CopySpecialFixedWidthIsRowDividers = chkRowDividers.Checked;
            clsAppSettings.Application_CopySpecialFixedWidthIsRowNumbers = chkRowNumbers.Checked;
            // Setting IsImmediateExecute back to true commits the queued values;
            // SettingsQueuedUntilImmediateExecute shows that reads return the old value until
            // then.
            clsAppSettings.IsImmediateExecute = true;

            StringBuilder sb;
            if (rbHTML.Checked)
            {
                // The grid tests show that true yields inline-styled cells and that the number
                // becomes the font size in pt.
                sb = DataGrid.usrDataTableToHTML(true, 8);
            }
            else
            {
                // A wrap length of 0 means no wrapping.
                sb = DataGrid.usrDataTableToString(chkWrapColumnText.Checked ? (int)nudWrapLength.Value : 0,
                                                   chkColumnDividers.Checked, chkRowDividers.Checked, chkRowNumbers.Checked);
            }
            // Only a plain string goes on the clipboard, so even the HTML choice pastes as markup
            // text.
            Clipboard.SetDataObject(sb.ToString());
            DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
