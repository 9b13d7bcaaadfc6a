/*
 * Tests of clsDataGridView's fixed-width text, HTML, clipboard and zoom output. They use the grid
 * from TestHost.WithGrid, which has ID, TEXT and NOTE columns and two rows: one holds a
 * twelve-letter word, the other a line break and HTML-special characters.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace iValidator.Core.Tests
{
    public class GridTests
    {
        public GridTests()
        {
            TestHost.Init();
        }

        [Fact]
        public void FixedWidthTextWrapsWithDividersAndRowNumbers()
        {
            TestHost.WithGrid(grid =>
            {
                // With width 5, abcdefghijkl splits into abcde, fghij and kl. line1\nline2 becomes
                // line1 line2, which splits into line1, " line" and 2. Row numbers get a
                // two-character margin, and each column is as wide as its widest piece, so ID is 2
                // wide.
                string expected = string.Join(Environment.NewLine, new[] {
                    "  +--+-----+-----+",
                    "  |ID|TEXT |NOTE |",
                    "  +--+-----+-----+",
                    "1 |1 |abcde|x    |",
                    "  |  |fghij|     |",
                    "  |  |kl   |     |",
                    "  +--+-----+-----+",
                    "2 |22|line1|a<b&c|",
                    "  |  | line|     |",
                    "  |  |2    |     |",
                    "  +--+-----+-----+",
                    "" });
                Assert.Equal(expected, grid.usrDataTableToString(5, true, true, true).ToString());
            });
        }

        [Fact]
        public void HtmlTable()
        {
            TestHost.WithGrid(grid =>
            {
                // With true each cell carries its own inline style, and 9 becomes the 9pt font
                // size.
                string th = "<th style='border-style:solid; border-width:1px; background-color:#FFFFCC;'>";
                string td = "<td style='border-style:solid; border-width: 1px;'>";
                // ID is aligned right and text columns left; newlines become <br>, and < and & are
                // escaped.
                Assert.Equal("<html><head>\n<body><table cellpadding='2' style='font-family:arial; font-size:9pt; border-style:solid; border-width:1px; border-collapse:collapse;'>\n" +
                    "<col align='right'><col align='left'><col align='left'>\n" +
                    "<tr>" + th + "ID</th>" + th + "TEXT</th>" + th + "NOTE</th></tr>\n" +
                    "<tr>" + td + "1</td>" + td + "abcdefghijkl</td>" + td + "x</td></tr>\n" +
                    "<tr>" + td + "22</td>" + td + "line1<br>line2</td>" + td + "a&lt;b&amp;c</td></tr>\n" +
                    "</table></body></html>", grid.usrDataTableToHTML(true, 9).ToString());

                // With false a style block in the head replaces the inline styles, and 10 becomes
                // 10pt.
                string styled = grid.usrDataTableToHTML(false, 10).ToString();
                Assert.Contains("<style type='text/css'>\n<!--\ntable {font-family:arial; font-size:10pt;", styled);
                Assert.Contains("<col align='right'><col align='left'><col align='left'>\n<tr><th>ID</th><th>TEXT</th><th>NOTE</th></tr>", styled);
                Assert.Contains(">line1<br>line2</td>", styled);
            });
        }

        [Fact]
        public void CopyAndZoom()
        {
            TestHost.WithGrid(grid =>
            {
                grid.usrCopySelectionToClipboard();
                // The copy separates cells with tabs and ends rows with CRLF; the multi-line cell
                // is wrapped in double quotes.
                Assert.Equal("1\tabcdefghijkl\tx\r\n22\t\"line1\nline2\"\ta<b&c\r\n", Clipboard.GetText());

                string zoomed = null;
                grid.ClearSelection();
                // The indexer takes the column first, so this is TEXT in row 1, the multi-line
                // cell; the zoom window shows its raw text.
                grid[1, 1].Selected = true;
                TestHost.OnDialog<frmZoom>(f =>
                {
                    zoomed = TestHost.Find<RichTextBox>(f, "rtbText").Text;
                    TestHost.Find<Button>(f, "btnClose").PerformClick();
                });
                grid.usrShowZoom();
                Assert.Equal("line1\nline2", zoomed);

                // A header click on a table with columns and no rows selects the column.
                grid.usrLoadDataTable(((DataTable)grid.DataSource).Clone());
                // The handler is protected, so reflection raises a left click on column 1's
                // header, which has row index -1.
                typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid,
                    new object[] { new DataGridViewCellMouseEventArgs(1, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
                Assert.True(grid.Columns[1].Selected);
            });
        }
    }
}
