/*
 * A read-only DataGridView that binds a DataTable and sizes its columns and rows to their content
 * within caps. It lets the user select whole columns, whole rows or single cells by clicking
 * headers, clicking cells or pressing Shift+Space and Ctrl+Space. The selection can then be
 * exported: Ctrl+C puts tab-delimited text on the clipboard, Ctrl+Shift+C opens a copy dialog that
 * is handed this grid, and Shift+F2 shows one cell in a zoom dialog. The HTML and fixed-width text
 * converters both reduce the selected cells to the bounding block of rows and display positions,
 * then map display positions back to column indexes so output follows on-screen column order.
 * Full-row mode, held in one flag, sets full-row selection and makes the header, cell and
 * Space-key handlers leave the selection mode alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace iValidator.Core
{
    /// <summary>
    /// Cells stay read-only and rows cannot be added or deleted; selection changes come from the
    /// handlers below, which switch SelectionMode on demand.
    /// </summary>
    public class clsDataGridView : DataGridView
    {
        /// <summary>
        /// True puts the grid into full-row selection; the mouse handlers and the Space shortcuts
        /// check it and return early, so they never switch SelectionMode away from FullRowSelect.
        /// </summary>
        private bool _isFullRowSelectModeOnly;
        #region Constructors

        public clsDataGridView()
            : base()
        {
            //Set properties so that no cells can be edited at all

            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = false;

            // Wrapping lets AutoResizeRows in usrLoadDataTable make rows taller for long text
            // instead of cutting it off at the column edge.
            DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            DefaultCellStyle.Font = new Font("Verdana", 8);

            //Set height of cells to about the height of text in the rich text box.
            int h = clsUtility.MeasureStringHeight("A", this.DefaultCellStyle.Font);
            // Header height, row header width and default row height all become one text line plus
            // 5 pixels; for example a measured height of 13 gives 18. Rows can still grow later,
            // because usrLoadDataTable auto-sizes them to their wrapped content.
            this.ColumnHeadersHeight = h + 5;
            this.RowHeadersWidth = h + 5;
            this.RowTemplate.Height = h + 5;

            // With every cell read-only, clicks and key presses select cells rather than start
            // editing them.
            this.ReadOnly = true;

            //Handle the mouse click events.
            this.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(Handle_DataGridView_ColumnHeaderMouseClick);
            this.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(Handle_DataGridView_RowHeaderMouseClick);
            this.CellMouseClick += new DataGridViewCellMouseEventHandler(Handle_DataGridView_CellMouseClick);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Setting true switches SelectionMode to FullRowSelect at once. Setting false only clears
        /// the flag and leaves the current mode as it is, so the grid stays in full-row selection
        /// until a click or shortcut changes it.
        /// </summary>
        public bool usrIsFullRowSelectModeOnly
        {
            get { return _isFullRowSelectModeOnly; }
            set
            {
                _isFullRowSelectModeOnly = value;
                if (_isFullRowSelectModeOnly)
                {
                    this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                }
            }
        }
        /// <summary>
        /// Passes straight through to the grid's MultiSelect property and keeps no state of its
        /// own.
        /// </summary>
        public bool usrIsMultiSelect
        {
            get { return this.MultiSelect; }
            set { this.MultiSelect = value; }
        }
        #endregion

        #region Load Table Method

        /// <summary>
        /// Binds the table, then sizes it in a fixed order. Columns are first fitted to their text
        /// by usrSetColumnWidths, then made non-sortable and capped at 500 pixels. Only after that
        /// are rows auto-sized, because row height depends on the final wrapping width. Rows are
        /// finally capped at 200 pixels; for example, a 640-pixel column is cut to 500 and its
        /// cells wrap onto more lines.
        /// </summary>
        public void usrLoadDataTable(DataTable dt)
        {
            int i;

            this.DataSource = dt;
            usrSetColumnWidths();
            for (i = 0; i < this.ColumnCount; i++)
            {
                // Making every column NotSortable is what lets
                // Handle_DataGridView_ColumnHeaderMouseClick treat a header click as column
                // selection, since that handler ignores sortable columns.
                this.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                if (this.Columns[i].Width > 500)
                {
                    this.Columns[i].Width = 500;
                }

            }
            // AllCells measures every cell in every row using the wrapping style set in the
            // constructor. The loop that follows then trims any row taller than 200 pixels, such
            // as one holding a long paragraph.
            this.AutoResizeRows(DataGridViewAutoSizeRowsMode.AllCells);
            for (i = 0; i < this.RowCount; i++)
            {
                if (this.Rows[i].Height > 200)
                {
                    this.Rows[i].Height = 200;
                }
            }


        }
        #endregion

        #region Column Width Method

        /// <summary>
        /// Set column widths to be the maximum length of text in each column.
        /// </summary>
        public void usrSetColumnWidths()
        {
            // For each column, the width starts from the header text measured in the grid's Font
            // and grows to the widest cell value, measured in the cell font with trailing
            // whitespace removed. 16 pixels are then added as padding; for example, a 40-pixel
            // header and a widest cell of 92 pixels give 108. maxLen is reset per column, so one
            // column's width never carries over to the next.
            int maxLen = 0, rowLen;

            for (int column = 0; column < this.ColumnCount; column++)
            {
                maxLen = clsUtility.MeasureStringLength(this.Columns[column].HeaderText, this.Font);
                for (int i = 0; i < this.RowCount; i++)
                {
                    rowLen = clsUtility.MeasureStringLength(this[column, i].Value.ToString().TrimEnd(), this.DefaultCellStyle.Font);
                    if (rowLen > maxLen)
                    {
                        maxLen = rowLen;
                    }
                }
                // The width is assigned even when it shrinks the column, and it may exceed 500
                // here; usrLoadDataTable applies that cap afterwards.
                this.Columns[column].Width = maxLen + 16;
            }

        }
        #endregion

        #region Check for Empty Grid Method

        /// <summary>
        /// Checks to see if the DataGridView contains an actual data set.
        /// </summary>
        /// <returns>True if grid contains no cell data.</returns>
        private bool usrIsEmpty
        {
            // The grid counts as empty when nothing is bound or the bound source yields no rows or
            // no columns; both converters return an empty StringBuilder in that case.
            get
            {
                if (this.DataSource == null)
                {
                    return true;
                }
                if (this.RowCount == 0)
                {
                    return true;
                }
                if (this.ColumnCount == 0)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region Keyboard Event Handlers

        /// <summary>
        /// Overrides the default Control.PreProcessMessage method to trap
        /// Shift+Space (column select), Control+Space (row select),
        /// Control+C (copy to clipboard), Control+Shift+C (copy special).
        /// 
        /// Control+C and Control+Shift+C are trapped here instead of in the
        /// KeyDown event handler, because contents of the clipboard are as
        /// desired only when trapping here.
        /// </summary>
        /// <param name="msg">Windows message being preprocessed.</param>
        /// <returns>True if we trap the keystrokes.</returns>
        public override bool PreProcessMessage(ref System.Windows.Forms.Message msg)
        {
            // Only key-down messages (0x100, WM_KEYDOWN) are examined; everything else, including
            // key-up, goes to the base handling untouched.
            if (msg.Msg != 0x100)
            {
                return base.PreProcessMessage(ref msg);
            }
            // For a key-down message, WParam holds the virtual-key code, so it casts straight to
            // Keys. Modifiers are not part of it and are read from Control.ModifierKeys instead.
            System.Windows.Forms.Keys keyPressed = (System.Windows.Forms.Keys)msg.WParam.ToInt32();
            bool shiftPressed = (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift;
            bool controlPressed = (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control;

            // Shift+Space selects the current cell's whole column, switching to ColumnHeaderSelect
            // first because a column's Selected needs a column selection mode. It is skipped in
            // full-row mode or when there is no current cell. If Ctrl is held as well, this branch
            // wins over Ctrl+Space because it is tested first.
            if (!usrIsFullRowSelectModeOnly && this.CurrentCell != null && shiftPressed && keyPressed == System.Windows.Forms.Keys.Space)
            {
                if (this.SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect)
                {
                    this.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
                }
                this.Columns[this.CurrentCell.ColumnIndex].Selected = true;
                return true;
            }

            // Ctrl+Space does the same for the current cell's row, switching to RowHeaderSelect
            // first.
            if (!usrIsFullRowSelectModeOnly && this.CurrentCell != null && controlPressed && keyPressed == System.Windows.Forms.Keys.Space)
            {
                if (this.SelectionMode != DataGridViewSelectionMode.RowHeaderSelect)
                {
                    this.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                }
                this.Rows[this.CurrentCell.RowIndex].Selected = true;
                return true;
            }

            // Ctrl+Shift+C must be tested before plain Ctrl+C, whose check also matches when Shift
            // is held and would otherwise always win. Returning true marks the key as handled, so
            // the grid's own processing of it does not run.
            if (controlPressed && shiftPressed && keyPressed == System.Windows.Forms.Keys.C)
            {
                this.usrShowCopySpecial();
                return true;
            }

            if (controlPressed && keyPressed == System.Windows.Forms.Keys.C)
            {
                this.usrCopySelectionToClipboard();
                return true;
            }
            // Shift+F2 opens the zoom dialog. usrShowZoom does nothing unless exactly one cell is
            // selected, but the key is consumed either way.
            if (keyPressed == Keys.F2 && shiftPressed)
            {
                this.usrShowZoom();
                return true;
            }

            return base.PreProcessMessage(ref msg);
        }

        #endregion

        #region Copy Methods

        /// <summary>
        /// Copies the selected cells to the clipboard as tab-delimited text.
        /// </summary>
        public void usrCopySelectionToClipboard()
        {
            #region Set Variables

            // Copies the bounding rectangle of the selection rather than only the selected cells:
            // every row from the lowest to the highest selected row index, and every visible
            // column in the range between. Unselected cells inside that block are therefore
            // included. Nothing is copied when no data is bound or nothing is selected.
            int minRowIndex, maxRowIndex;
            int minColIndex, maxColIndex;
            StringBuilder sb;
            // Values containing a CR or LF are quoted below, so pasted text keeps a multi-line
            // value inside one cell instead of starting a new row.
            char[] charsToQuote = { '\r', '\n' };


            if (this.DataSource == null)
            {
                return;
            }
            if (this.SelectedCells.Count == 0)
            {
                return;
            }
            #endregion

            #region Get extremes of coordinates in grid of selected cells.
            //Get extremes of coordinates in grid of selected cells.
            minRowIndex = this.SelectedCells[0].RowIndex;
            // The first selected cell seeds both minimum and maximum, which is why the else-if
            // below is enough: one value cannot be below the minimum and above the maximum at
            // once.
            maxRowIndex = this.SelectedCells[0].RowIndex;
            minColIndex = this.SelectedCells[0].OwningColumn.DisplayIndex;
            maxColIndex = this.SelectedCells[0].OwningColumn.DisplayIndex;
            foreach (DataGridViewCell cell in this.SelectedCells)
            {
                if (cell.RowIndex < minRowIndex)
                {
                    minRowIndex = cell.RowIndex;
                }
                else
                if (cell.RowIndex > maxRowIndex)
                {
                    maxRowIndex = cell.RowIndex;
                }
                if (cell.OwningColumn.DisplayIndex < minColIndex)
                {
                    minColIndex = cell.OwningColumn.DisplayIndex;
                }
                else
                if (cell.OwningColumn.DisplayIndex > maxColIndex)
                {
                    maxColIndex = cell.OwningColumn.DisplayIndex;
                }
            }
            #endregion

            #region Copy to Clipboard

            // Populate a StringBuilder with the tab-delimited text of
            // the cells in the range determined above.  There might be a quicker
            // way to do this, but this guarantees that columns will be in order.
            sb = new StringBuilder();
            for (int i = minRowIndex; i <= maxRowIndex; i++) // For each row...
            {
                for (int j = minColIndex; j <= maxColIndex; j++) // for each column...
                {
                    if (this.Columns[j].Visible)
                    {
                        // Plain values only have tabs replaced by four spaces, so a tab inside a
                        // value cannot split it into two columns. A value with a line break is
                        // wrapped in double quotes, with inner quotes doubled and each CRLF
                        // reduced to LF. For example, a"b followed by CRLF and c becomes "a""b,
                        // then LF, then c", closing the quote.
                        if (this[j, i].FormattedValue.ToString().IndexOfAny(charsToQuote) < 0)
                        {
                            sb.Append(this[j, i].FormattedValue.ToString().Replace("\t", "    "));
                        }
                        else
                        {
                            sb.Append('"');
                            sb.Append(this[j, i].FormattedValue.ToString().Replace("\"", "\"\"").Replace("\t", "    ").Replace("\r\n", "\n"));
                            sb.Append('"');
                        }
                        // Tabs go only between columns, so a row with three visible columns yields
                        // two tabs, and each row ends with CRLF.
                        if (j < maxColIndex)
                        {
                            sb.Append('\t');
                        }
                    }
                }
                sb.Append("\r\n");
            }
            // Replaces whatever the clipboard held with the built text.
            Clipboard.SetDataObject(sb.ToString());

            #endregion

        }
        /// <summary>
        /// Displays a CopySpecial dialog to allow user to select format in which to copy the results.
        /// </summary>
        public void usrShowCopySpecial()
        {
            // Without a bound source there is nothing to offer, so no dialog opens. Otherwise the
            // dialog receives this grid and is shown modally with the containing form as owner,
            // and the using block disposes it once ShowDialog returns.
            if (this.DataSource == null)
            {
                return;
            }
            using (frmCopySpecial f = new frmCopySpecial())
            {
                f.DataGrid = this;

                f.ShowDialog(FindForm());
            }
        }
        #endregion

        #region Conversion Methods

        #region Convert to string as in an html table

        /// <summary>
        /// Builds a string as displayed in a web page as a table.
        /// </summary>
        /// <param name="blnIsEmbedHtmlStyles">True to embed html styles, false otherwise.</param>
        /// <param name="fontSize">The font size to use if embedding styles.</param>
        /// <returns>StringBuilder containing the datatable formatted as an html table.</returns>
        public StringBuilder usrDataTableToHTML(bool blnIsEmbedHtmlStyles, decimal fontSize)
        {
            // Renders the bounding block of selected rows and display positions as an HTML table,
            // with one header row of column titles and one table row per grid row; hidden columns
            // are skipped. Returns an empty builder when the grid is empty or nothing is selected.
            StringBuilder htmlSB = new StringBuilder();
            if (usrIsEmpty)
            {
                return new StringBuilder();
            }
            if (this.SelectedCells.Count == 0)
            {
                return new StringBuilder();
            }
            string cellValue;
            int nRow, nColumn;

            // Maps a display position to a column index, so the loops below walk minColIndex to
            // maxColIndex in on-screen order even after columns have been reordered.
            int[] displayIndexToColIndex = usrGetColumnIndexesInDisplayIndexOrder();

            int minRowIndex = this.SelectedCells[0].RowIndex;
            int maxRowIndex = this.SelectedCells[0].RowIndex;
            // The column bounds are display indexes, not column indexes; each is later turned back
            // into a column through displayIndexToColIndex.
            int minColIndex = Columns[this.SelectedCells[0].ColumnIndex].DisplayIndex;
            int maxColIndex = Columns[this.SelectedCells[0].ColumnIndex].DisplayIndex;
            foreach (DataGridViewCell cell in this.SelectedCells)
            {
                if (cell.RowIndex < minRowIndex)
                {
                    minRowIndex = cell.RowIndex;
                }
                else if (cell.RowIndex > maxRowIndex)
                {
                    maxRowIndex = cell.RowIndex;
                }
                if (Columns[cell.ColumnIndex].DisplayIndex < minColIndex)
                {
                    minColIndex = Columns[cell.ColumnIndex].DisplayIndex;
                }
                else if (Columns[cell.ColumnIndex].DisplayIndex > maxColIndex)
                {
                    maxColIndex = Columns[cell.ColumnIndex].DisplayIndex;
                }
            }

            try
            {
                bool[] isRightAligned = new bool[maxColIndex - minColIndex + 1];
                
                for (int i = minColIndex; i <= maxColIndex; i++)
                {
                    if (this.Columns[displayIndexToColIndex[i]].Visible)
                    {
                        isRightAligned[i - minColIndex] = usrIsNumericDataType(this.Columns[displayIndexToColIndex[i]].ValueType);
                    }
                }
                // Both branches format fontSize with the invariant culture, so the style always
                // uses a point as decimal separator; for example, 8.5pt rather than 8,5pt under a
                // comma culture.
                htmlSB.Append("<html><head>\n");
                // With embedded styles every element carries inline style attributes.
                if (blnIsEmbedHtmlStyles)
                {
                    //No <style> head
                    htmlSB.Append("<body><table cellpadding='2' style='font-family:arial; font-size:" + fontSize.ToString(System.Globalization.CultureInfo.InvariantCulture) + "pt; border-style:solid; border-width:1px; border-collapse:collapse;'>\n");
                }
                else
                {
                    //Generate <style>
                    htmlSB.Append("<style type='text/css'>\n");
                    // The stylesheet is wrapped in an HTML comment, so a reader that does not
                    // understand style blocks ignores it instead of printing it.
                    htmlSB.Append("<!--\n");
                    htmlSB.Append("table {font-family:arial; font-size:" + fontSize.ToString(System.Globalization.CultureInfo.InvariantCulture) + "pt; border-style:solid; border-width:1px; border-collapse:collapse;}\n");
                    htmlSB.Append("td {border-style:solid; border-width: 1px;}\n");
                    htmlSB.Append("th {border-style:solid; border-width:1px; background-color:#FFFFCC;}\n");
                    htmlSB.Append("-->\n");
                    htmlSB.Append("</style></head>\n");
                    htmlSB.Append("<body><table cellpadding='2'>\n");
                }
                // Each visible column gets one col element: right-aligned for numeric value types,
                // left-aligned for all others.
                for (int j = minColIndex; j <= maxColIndex; j++)
                {
                    if (this.Columns[displayIndexToColIndex[j]].Visible)
                    {
                        if (usrIsNumericDataType(this.Columns[displayIndexToColIndex[j]].ValueType))
                        {
                            htmlSB.Append("<col align='right'>");
                        }
                        else
                        {
                            htmlSB.Append("<col align='left'>");
                        }
                    }
                }
                htmlSB.Append("\n");

                // Write column headers.
                htmlSB.Append("<tr>");
                
                for (int i = minColIndex; i <= maxColIndex; i++)
                {
                    if (this.Columns[displayIndexToColIndex[i]].Visible)
                    {
                        // Line breaks in a header become spaces. Then & and < are escaped, &
                        // first, so the newly written &lt; is not escaped a second time.
                        cellValue = this.Columns[displayIndexToColIndex[i]].HeaderText.Replace('\n', ' ');
                        if (blnIsEmbedHtmlStyles)
                        {
                            htmlSB.Append("<th style='border-style:solid; border-width:1px; background-color:#FFFFCC;'>");
                        }
                        else
                        {
                            htmlSB.Append("<th>");
                        }
                        htmlSB.Append(cellValue.Replace("&", "&amp;").Replace("<", "&lt;"));
                        htmlSB.Append("</th>");
                    }
                }
                htmlSB.Append("</tr>\n");

                // Write rows.
                for (nRow = minRowIndex; nRow <= maxRowIndex; nRow++)
                {
                    htmlSB.Append("<tr>");
                    for (int j = minColIndex; j <= maxColIndex; j++)
                    {
                        if (this.Columns[displayIndexToColIndex[j]].Visible)
                        {
                            // InheritedStyle gives the back colour the cell actually shows,
                            // including row, column and default styles. It is written as six hex
                            // digits with each channel padded to two; for example, RGB 255, 204, 0
                            // gives #FFCC00, and a channel of 10 gives 0A, not A.
                            Color cellColour = this.Rows[nRow].Cells[displayIndexToColIndex[j]].InheritedStyle.BackColor;
                            string colourRGB;
                            if (cellColour.IsEmpty)
                            {
                                colourRGB = string.Empty;
                            }
                            else
                            {
                                colourRGB = String.Format(" style='background-color:#{0}{1}{2};'", cellColour.R.ToString("X").PadLeft(2, '0'), cellColour.G.ToString("X").PadLeft(2, '0'), cellColour.B.ToString("X").PadLeft(2, '0'));
                            }
                            // In embedded mode each cell gets the fixed border style and colourRGB
                            // is not used, so cell colours appear only in stylesheet mode.
                            if (blnIsEmbedHtmlStyles)
                            {
                                htmlSB.Append("<td style='border-style:solid; border-width: 1px;'>");
                            }
                            else
                            {
                                htmlSB.Append(String.Format("<td{0}>", colourRGB));
                            }
                            // "&" is replaced before "<" so the "&" of "&lt;" is not escaped
                            // again. CRLF is replaced before lone CR and LF so that one line break
                            // yields one <br>, not two.
                            htmlSB.Append(this.Rows[nRow].Cells[displayIndexToColIndex[j]].FormattedValue.ToString().TrimEnd().Replace("&", "&amp;")
                                .Replace("<", "&lt;").Replace("\r\n", "<br>").Replace("\r", "<br>").Replace("\n", "<br>").Replace("\t", " ").Trim());
                            htmlSB.Append("</td>");
                        }
                    }
                    htmlSB.Append("</tr>\n");
                }
                htmlSB.Append("</table></body></html>");

                return htmlSB;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Convert to string as text table

        /// <summary>
        /// Accepts a DataTable and returns a string representation of it, using specified custom options.
        /// </summary>
        /// <param name="maxColWidth">The maximum column width in characters; 0 = no wrapping.</param>
        /// <param name="isColDividers">Include individual column dividers</param>
        /// <param name="isRowDividers">Include individual row dividers</param>
        /// <returns>StringBuilder containing converted datatable.</returns>
        /// <param name="isRowNumbers">Include row numbers</param>
        public StringBuilder usrDataTableToString(int maxColWidth, bool isColDividers, bool isRowDividers, bool isRowNumbers)
        {

            // Produces a fixed-width text table of the selection's bounding block, in display
            // order and skipping hidden columns. Each column is as wide as its longest header or
            // trimmed cell value, capped at maxColWidth when that is positive. Values longer than
            // the cap are cut across several lines, while a cap of 0 keeps every value on one
            // line. A negative cap throws before anything else is checked, and an empty grid or
            // empty selection returns an empty builder.
            StringBuilder sbTxtGrid = new StringBuilder();
            StringBuilder sbTopRow = new StringBuilder();
            int length;
            string cellValue;
            StringBuilder[] row;
            // Without column dividers the separator is a single space, so columns still stay
            // apart.
            string colDivider = " ";
            string rowLeftMargin = string.Empty;
            string RowDataLeftMargin = string.Empty;

            if (isColDividers)
            {
                colDivider = "|";
            }
            if (maxColWidth < 0)
            {
                throw new Exception(string.Format("Invalid Column Width ({0})", maxColWidth));
            }
            if (usrIsEmpty)
            {
                return new StringBuilder();
            }
            if (this.SelectedCells.Count == 0)
            {
                return new StringBuilder();
            }

            int[] displayIndexToColIndex = usrGetColumnIndexesInDisplayIndexOrder();
            if (isRowNumbers)
            {
                // Sized from the total row count, not the selection. With 120 rows, rowLeftMargin
                // is the format string "000 " and RowDataLeftMargin is four spaces, so row 7 is
                // written as "007 " and header and divider lines are indented to match.
                rowLeftMargin = new string('0', this.Rows.Count.ToString().Length) + " ";
                RowDataLeftMargin = "".PadRight(this.Rows.Count.ToString().Length + 1);
            }

            //Get extremes of coordinates in grid of selected cells.
            int minRowIndex = this.SelectedCells[0].RowIndex;
            int maxRowIndex = this.SelectedCells[0].RowIndex;
            int minColIndex = Columns[this.SelectedCells[0].ColumnIndex].DisplayIndex;
            int maxColIndex = Columns[this.SelectedCells[0].ColumnIndex].DisplayIndex;
            foreach (DataGridViewCell cell in this.SelectedCells)
            {
                if (cell.RowIndex < minRowIndex)
                {
                    minRowIndex = cell.RowIndex;
                }
                else if (cell.RowIndex > maxRowIndex)
                {
                    maxRowIndex = cell.RowIndex;
                }
                if (Columns[cell.ColumnIndex].DisplayIndex < minColIndex)
                {
                    minColIndex = Columns[cell.ColumnIndex].DisplayIndex;
                }
                else if (Columns[cell.ColumnIndex].DisplayIndex > maxColIndex)
                {
                    maxColIndex = Columns[cell.ColumnIndex].DisplayIndex;
                }
            }
            #region Calculate Column Widths
            try
            {
                // Widths start at 0 and hidden columns keep 0, which the wrapping code relies on
                // when it searches back for the previous column's width. Example with maxColWidth
                // 10: a header Name (4 characters) and values of 7 and 23 characters give a width
                // of 10; with maxColWidth 0 the same column is 23 wide.
                int[] colWidth = new int[maxColIndex - minColIndex + 1];
                for (int i = minColIndex; i <= maxColIndex; i++)
                {
                    if (this.Columns[displayIndexToColIndex[i]].Visible)
                    {
                        length = this.Columns[displayIndexToColIndex[i]].HeaderText.Length;
                        if (length > colWidth[i - minColIndex])
                        {
                            if (maxColWidth == 0)
                            {
                                colWidth[i - minColIndex] = length;
                            }
                            else if (length > maxColWidth)
                            {
                                colWidth[i - minColIndex] = maxColWidth;
                            }
                            else
                            {
                                colWidth[i - minColIndex] = length;
                            }
                        }
                        for (int nRow = minRowIndex; nRow <= maxRowIndex; nRow++)
                        {
                            length = this.Rows[nRow].Cells[displayIndexToColIndex[i]].FormattedValue.ToString().Trim().Length;
                            if (length > colWidth[i - minColIndex])
                            {
                                if (maxColWidth == 0)
                                    colWidth[i - minColIndex] = length;
                                else if (length > maxColWidth)
                                {
                                    colWidth[i - minColIndex] = maxColWidth;
                                }
                                else
                                {
                                    colWidth[i - minColIndex] = length;
                                }

                            }
                        }
                    }
                }
                #endregion



                #region Prepare Dividers
                // sbTopRow is built once and reused as the line under the headers and, when
                // isRowDividers is set, after each row. With dividers and widths 3 and 5 it reads
                // +---+-----+; without dividers it reads --- ----- with a trailing space, and it
                // is not written above the headers.
                sbTopRow.Append(RowDataLeftMargin);
                if (isColDividers)
                {
                    sbTopRow.Append("+");
                }
                for (int i = minColIndex; i <= maxColIndex; i++)
                {
                    if (this.Columns[displayIndexToColIndex[i]].Visible)
                    {
                        sbTopRow.Append(new string('-', colWidth[i - minColIndex]));
                        if (isColDividers)
                        {
                            sbTopRow.Append("+");
                        }
                        else
                        {
                            sbTopRow.Append(" ");
                        }
                    }
                }
                sbTopRow.Append(Environment.NewLine);
                if (isColDividers)
                {
                    sbTxtGrid.Append(sbTopRow.ToString());
                }
                #endregion

                #region Write Column Headers
                sbTxtGrid.Append(RowDataLeftMargin);
                if (isColDividers)
                {
                    sbTxtGrid.Append(colDivider);
                }
                for (int i = minColIndex; i <= maxColIndex; i++)
                {
                    if (this.Columns[displayIndexToColIndex[i]].Visible)
                    {
                        cellValue = this.Columns[displayIndexToColIndex[i]].HeaderText.Replace('\n', ' ');
                        // Headers longer than the column width, which can happen only when a cap
                        // applies, are truncated rather than wrapped.
                        if (cellValue.Length > colWidth[i - minColIndex])
                        {
                            cellValue = cellValue.Substring(0, colWidth[i - minColIndex]);
                        }
                        sbTxtGrid.Append(cellValue.PadRight(colWidth[i - minColIndex]));
                        sbTxtGrid.Append(colDivider);
                    }
                }
                sbTxtGrid.Append(Environment.NewLine);
                sbTxtGrid.Append(sbTopRow.ToString());
                #endregion

                #region Write Row Data without Wrapping
                // With no cap every value fits its column, so each grid row becomes one line: line
                // breaks and tabs inside a value turn into spaces, and the value is padded to the
                // column width.
                if (maxColWidth == 0)
                {
                    for (int nRow = minRowIndex; nRow <= maxRowIndex; nRow++)
                    {
                        // Row Number
                        if (isRowNumbers)
                        {
                            // The margin string works as a custom numeric format: its zeros pad
                            // the row number and its trailing space separates the number from the
                            // data.
                            sbTxtGrid.Append((nRow + 1).ToString(rowLeftMargin));
                        }
                        // Col Divider
                        if (isColDividers)
                        {
                            sbTxtGrid.Append(colDivider);
                        }

                        for (int i = minColIndex; i <= maxColIndex; i++)
                        {
                            if (this.Columns[displayIndexToColIndex[i]].Visible)
                            {
                                cellValue = this.Rows[nRow].Cells[displayIndexToColIndex[i]].FormattedValue.ToString()
                                    .Replace(Environment.NewLine, " ")
                                    .Replace("\r", " ")
                                    .Replace("\n", " ")
                                    .Replace("\t", " ").Trim();
                                sbTxtGrid.Append(cellValue.PadRight(colWidth[i - minColIndex]));
                                sbTxtGrid.Append(colDivider);
                            }
                        }
                        sbTxtGrid.Append(Environment.NewLine);
                        if (isRowDividers)
                        {
                            sbTxtGrid.Append(sbTopRow.ToString());
                        }
                    }
                }
                #endregion

                #region Write Row Data with Wrapping
                else
                {
                    for (int nRow = minRowIndex; nRow <= maxRowIndex; nRow++)
                    {
                        // Each grid row can become several text lines: row[0] is its first line,
                        // and the array grows as long values need more. rowRightMargin
                        // accumulates, column by column, the blank text that a later line must
                        // start with to line up under the current column.
                        row = new StringBuilder[] { new StringBuilder() };
                        int lastLine;

                        StringBuilder rowRightMargin = new StringBuilder();
                        // Row Number
                        if (isRowNumbers)
                        {
                            // The row number goes straight to the output ahead of row[0], while
                            // continuation lines get blanks of the same width through
                            // rowRightMargin.
                            sbTxtGrid.Append((nRow + 1).ToString(rowLeftMargin));
                            rowRightMargin.Append(RowDataLeftMargin);
                        }
                        // Col Divider
                        if (isColDividers)
                        {
                            row[0].Append(colDivider);
                            rowRightMargin.Append(colDivider);
                        }
                        for (int i = minColIndex; i <= maxColIndex; i++)
                        {
                            if (this.Columns[displayIndexToColIndex[i]].Visible)
                            {
                                // Blank space between cells
                                if (i > minColIndex)
                                {
                                    // Adds the blank width of the nearest earlier column with a
                                    // non-zero width, which skips hidden columns. It is appended
                                    // before this column's value is processed, so lines created
                                    // for this column are indented past all earlier columns.
                                    for (int j = i - 1; j >= minColIndex; j--)
                                    {
                                        if (colWidth[j - minColIndex] > 0)
                                        {
                                            rowRightMargin.Append(new string(' ', colWidth[j - minColIndex]));
                                            rowRightMargin.Append(colDivider);
                                            break;
                                        }
                                    }
                                }
                                cellValue = this.Rows[nRow].Cells[displayIndexToColIndex[i]].FormattedValue.ToString()
                                    .Replace(Environment.NewLine, " ")
                                    .Replace("\r", " ")
                                    .Replace("\n", " ")
                                    .Replace("\t", " ").Trim();
                                // Values shorter than the cap take one line. Lines already opened
                                // by earlier columns get blanks of this column's width, so every
                                // line keeps the same columns.
                                if (cellValue.Length < maxColWidth)
                                {
                                    row[0].Append(cellValue.PadRight(colWidth[i - minColIndex]));
                                    row[0].Append(colDivider);
                                    for (int j = 1; j <= row.Length - 1; j++)
                                    {
                                        row[j].Append(" ".PadRight(colWidth[i - minColIndex]));
                                        row[j].Append(colDivider);
                                    }
                                }
                                else
                                {
                                    lastLine = 0;
                                    for (int j = 1; j <= cellValue.Length / maxColWidth; j++)
                                    {
                                        lastLine++;
                                        if (row.Length < lastLine)
                                        {
                                            // A line created here starts with rowRightMargin, so
                                            // earlier columns appear blank on it; later columns
                                            // then append to it in turn.
                                            Array.Resize<StringBuilder>(ref row, lastLine);
                                            row[lastLine - 1] = new StringBuilder();
                                            row[lastLine - 1].Append(rowRightMargin.ToString());
                                        }
                                        row[lastLine - 1].Append(cellValue.Substring((lastLine - 1) * maxColWidth, maxColWidth));
                                        row[lastLine - 1].Append(colDivider);
                                    }
                                    if (cellValue.Length % maxColWidth > 0)
                                    {
                                        lastLine++;
                                        if (row.Length < lastLine)
                                        {
                                            Array.Resize<StringBuilder>(ref row, lastLine);
                                            row[lastLine - 1] = new StringBuilder();
                                            row[lastLine - 1].Append(rowRightMargin.ToString());
                                        }
                                        row[lastLine - 1].Append(cellValue.Substring((lastLine - 1) * maxColWidth).PadRight(colWidth[i - minColIndex]));
                                        row[lastLine - 1].Append(colDivider);
                                    }
                                    // Lines opened by an earlier, longer value but not reached by
                                    // this one are filled with blanks for this column.
                                    for (int j = lastLine; j <= row.Length - 1; j++)
                                    {
                                        row[j].Append(new string(' ', colWidth[i - minColIndex]));
                                        row[j].Append(colDivider);
                                    }
                                }
                            }
                        }
                        for (int i = 0; i <= row.Length - 1; i++)
                        {
                            sbTxtGrid.Append(row[i].ToString());
                            sbTxtGrid.Append(Environment.NewLine);
                        }
                        if (isRowDividers)
                        {
                            sbTxtGrid.Append(sbTopRow.ToString());

                        }
                    }
                }
                #endregion

                return sbTxtGrid;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets column indexes as they were at load time sorted by column display order.
        /// </summary>
        /// <returns></returns>
        private int[] usrGetColumnIndexesInDisplayIndexOrder()
        {
            // Builds a lookup from display position to column index; for example, columns 0, 1 and
            // 2 shown at positions 2, 0 and 1 give [1, 2, 0]. The SortedDictionary keys are
            // display indexes, which the grid keeps unique, so each column gets its own slot in
            // the result.
            SortedDictionary<int, int> sorted = new SortedDictionary<int, int>();
            for (int i = 0; i < this.ColumnCount; i++)
            {
                sorted.Add(this.Columns[i].DisplayIndex, this.Columns[i].Index);
            }
            int[] result = new int[this.ColumnCount];
            foreach (KeyValuePair<int, int> entry in sorted)
            {
                result[entry.Key] = entry.Value;
            }
            return result;
        }
        /// <summary>
        /// Tests to see if the column's value type is numeric.
        /// </summary>
        /// <param name="type">A System.Type representing a datatype to save.</param>
        /// <returns>A boolean indicating if the datatype is numeric.</returns>
        private bool usrIsNumericDataType(Type type)
        {
            // Type.ToString gives the full type name, so dropping the first seven characters
            // removes the "System." prefix: System.Int32 becomes int32. Only the listed decimal,
            // floating-point and 16-, 32- and 64-bit integer types count as numeric; types such as
            // String or DateTime return false.
            switch (type.ToString().Substring(7).ToLower())
            {
                case "decimal":
                case "double":
                case "single":
                case "uint16":
                case "uint32":
                case "uint64":
                case "int16":
                case "int32":
                case "int64":
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Gets the current cell's value and displays it in a zoom dialog.
        /// </summary>
        public void usrShowZoom()
        {
            // Zoom opens only when exactly one cell is selected; with none or several, nothing
            // happens. It shows the cell's raw Value as text, not the formatted text seen in the
            // grid, in a modal dialog owned by the containing form.
            if (this.SelectedCells.Count == 1)
            {
                using (frmZoom f = new frmZoom(this.SelectedCells[0].Value.ToString()))
                {
                    f.ShowDialog(this.FindForm());
                }
            }
        }
        #endregion


        #endregion

        #region Event Handlers

        /// <summary>
        /// Selects the clicked column when its header is clicked and the column is not sortable.
        /// </summary>
        private void Handle_DataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a left click on a non-sortable column selects that column. Sortable columns
            // keep their normal header behaviour, and full-row mode is left untouched.
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            if (Columns[e.ColumnIndex].SortMode != DataGridViewColumnSortMode.NotSortable)
            {
                return;
            }
            if (_isFullRowSelectModeOnly)
            {
                return;
            }

            // SelectionMode switches to ColumnHeaderSelect before the column is marked selected,
            // because a column's Selected can only be set in a column selection mode.
            if (this.SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect)
            {
                this.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            }
            Columns[e.ColumnIndex].Selected = true;
            // Moves the current cell into the clicked column while keeping its row; a table with
            // no rows has no current cell to move.
            if (CurrentCell != null)
            {
                CurrentCell = this[e.ColumnIndex, CurrentCell.RowIndex];
            }

        }

        /// <summary>
        /// A left click on a row header selects that row, switching to RowHeaderSelect when needed,
        /// then moves the current cell to the clicked row while keeping its column. The click is
        /// ignored in full-row mode.
        /// </summary>
        private void Handle_DataGridView_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            if (this._isFullRowSelectModeOnly)
            {
                return;
            }
            if (this.SelectionMode != DataGridViewSelectionMode.RowHeaderSelect)
            {
                this.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            }
            this.Rows[e.RowIndex].Selected = true;
            CurrentCell = this[CurrentCell.ColumnIndex, e.RowIndex];
        }

        /// <summary>
        /// A left click on a data cell returns the grid to cell-by-cell selection. Negative indexes
        /// mean the click landed on a header, so it is left alone. After the mode switch, the
        /// current cell is marked selected again.
        /// </summary>
        private void Handle_DataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            if (_isFullRowSelectModeOnly)
            {
                return;
            }

            if (e.RowIndex < 0)
            {
                return;
            }
            if (e.ColumnIndex < 0)
            {
                return;
            }

            if (this.SelectionMode != DataGridViewSelectionMode.CellSelect)
            {
                this.SelectionMode = DataGridViewSelectionMode.CellSelect;
            }
            this.CurrentCell.Selected = true;
        }
        #endregion
    }
}
