/*
 * Static helpers for a WinForms validator: Win32 redraw locking, turning an XML element into a
 * DataSet of attribute tables, fixed-width text wrapping and GDI+ text measuring, reducing rule
 * results to one level, reading trimmed XPath values, combo-box history, checking an export file's
 * header, stripping expression comments before a whole-word field search, and sorted tree-node
 * insertion. The methods share no state and can be called independently. The exceptions are that
 * LockWindowUpdate needs a matching UnlockWindowUpdate, and DetermineResult also reads reporting
 * switches on clsApp.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Data;
using iValidator.Core.Rules;

namespace iValidator.Core
{
    public static class clsUtility
    {
        /// <summary>
        /// Win32 LockWindowUpdate stops drawing of the given window until it is called again with a
        /// zero handle; only one window can be locked at a time.
        /// </summary>
        [DllImport("user32")]
        private static extern int LockWindowUpdate(IntPtr hwndLock);

        public static void LockWindowUpdate(Control ctl)
        {
            // Reading Handle creates the control's window if it does not exist yet; the native
            // return value is ignored.
            LockWindowUpdate(ctl.Handle);
        }

        public static void UnlockWindowUpdate()
        {
            LockWindowUpdate(IntPtr.Zero);
        }

        /// <summary>
        /// Returns one table named after the element, holding a Name/Value row per attribute of the
        /// element itself, and then one table per distinct child tag name except CONNECTOR and
        /// ERPINFO.
        /// </summary>
        public static DataSet BuildDetail(XmlNode xndElement)
        {
            DataTable dtbDetail = null;
            DataRow drwDetail = null;

            DataSet dstDetail = new DataSet();

            dtbDetail = new DataTable(xndElement.Name);
            dstDetail.Tables.Add(dtbDetail);

            dtbDetail.Columns.Add(new DataColumn("Name"));
            dtbDetail.Columns.Add(new DataColumn("Value"));

            foreach (XmlAttribute attribute in xndElement.Attributes)
            {
                drwDetail = dtbDetail.NewRow();

                drwDetail[0] = attribute.Name;
                drwDetail[1] = attribute.Value;

                dtbDetail.Rows.Add(drwDetail);
            }

            //build common columns of child
            var prefixedCols = new System.Collections.Specialized.StringCollection();
            prefixedCols.Add("FIELDNUMBER");
            prefixedCols.Add("NAME");
            prefixedCols.Add("PORTTYPE");
            prefixedCols.Add("DATATYPE");
            prefixedCols.Add("PRECISION");
            prefixedCols.Add("SCALE");
            prefixedCols.Add("EXPRESSION");

            //build collection of child tags
            var childTags = new System.Collections.Specialized.StringCollection();

            // Distinct names are kept in order of first appearance, so the child tables follow the
            // document order of each tag's first occurrence.
            foreach (XmlNode xnd in xndElement.ChildNodes)
            {
                if (!childTags.Contains(xnd.Name))
                {
                    childTags.Add(xnd.Name);
                }
            }


            foreach (string name in childTags)
            {
                if (name != "CONNECTOR" && 
                    name != "ERPINFO")
                {
                    dtbDetail = new DataTable(name);
                    dstDetail.Tables.Add(dtbDetail);

                    var cols = new System.Collections.Specialized.StringCollection();

                    //build column collection
                    foreach (XmlNode cnd in xndElement.SelectNodes(name))
                    {
                        foreach (XmlAttribute attr in cnd.Attributes)
                        {
                            if (!cols.Contains(attr.Name))
                            {
                                cols.Add(attr.Name);
                            }
                        }
                    }

                    //add columns
                    bool addCounter = (name == "TRANSFORMFIELD");
                    // Only TRANSFORMFIELD tables get a leading "#" column, filled with a 1-based
                    // running row number.
                    if (addCounter)
                    {
                        dtbDetail.Columns.Add("#");
                    }

                    //put common cols at the beginning of table
                    foreach (string col in prefixedCols)
                    {
                        if (cols.Contains(col))
                        {
                            cols.Remove(col);
                            dtbDetail.Columns.Add(col);
                        }
                    }

                    //add remaining columns
                    foreach (string col in cols)
                    {
                        dtbDetail.Columns.Add(col);
                    }

                    //add data
                    int count = 0;
                    foreach (XmlNode xnd in xndElement.SelectNodes(name))
                    {
                        drwDetail = dtbDetail.NewRow();

                        if (addCounter)
                        {
                            drwDetail["#"] = ++count;
                        }

                        foreach (XmlAttribute attribute in xnd.Attributes)
                        {
                            // Every attribute has a column because the columns were built from the
                            // same nodes; a child lacking an attribute leaves DBNull in that cell.
                            drwDetail[attribute.Name] = attribute.Value;
                        }

                        dtbDetail.Rows.Add(drwDetail);
                    }
                }
            }

            return dstDetail;
        }

        /// <summary>
        /// Cuts the text, with trailing whitespace trimmed, into chunks of MaxLineLength characters
        /// joined by a newline plus two spaces, so continuation lines are indented. For example,
        /// "abcdefg" with 3 gives "abc\n  def\n  g". MaxLineLength must be greater than zero for
        /// the loop to advance.
        /// </summary>
        public static string WrapLine(string Text, int MaxLineLength)
        {
            StringBuilder sbRet = new StringBuilder();
            string text = Text.TrimEnd();
            if (text.Length > 0)
            {
                int len = text.Length;
                for (int i = 0; i < len; i += MaxLineLength)
                {
                    // Both branches add the same separator; the test only chooses between a full
                    // chunk and the shorter remainder.
                    if (len - i >= MaxLineLength)
                    {
                        sbRet.Append(text.Substring(i, MaxLineLength));
                        sbRet.Append("\n  ");
                    }
                    else
                    {
                        sbRet.Append(text.Substring(i));
                        sbRet.Append("\n  ");
                    }
                }
            }
            // The final TrimEnd removes the separator after the last chunk; empty or blank input
            // yields an empty string.
            return sbRet.ToString().TrimEnd();
        }

        /// <summary>
        /// Wraps each source line on its own, so existing line breaks are kept and blank lines stay
        /// as empty lines.
        /// </summary>
        public static string WrapText(string Text, int MaxLineLength)
        {
            // Carriage returns are removed first, so CRLF and LF input both split on '\n' alone.
            string[] trows = Text.Replace("\r", string.Empty).Split('\n');
         StringBuilder sbRet = new StringBuilder();
         foreach (string trow in trows)
         {
             string text = trow.TrimEnd();
             if (text.Length == 0)
             {
                 sbRet.Append("\n");
             }
             else
             {
                 int len = text.Length;
                 for (int i = 0; i < len; i += MaxLineLength)
                 {
                     if (len - i >= MaxLineLength)
                     {
                         sbRet.Append(text.Substring(i, MaxLineLength));
                         sbRet.Append("\n");
                     }
                     else
                     {
                         sbRet.Append(text.Substring(i));
                         sbRet.Append("\n");
                     }
                 }
             }
         }
         // Trailing blank lines are lost here. For example, "abcde\n\nxy" with 2 gives
         // "ab\ncd\ne\n\nxy".
         return sbRet.ToString().TrimEnd();
      }

        /// <summary>
        /// The 1x1 bitmap only supplies a Graphics object to measure with. The width is truncated
        /// to an int, and whitespace-only text returns 0 without measuring.
        /// </summary>
        public static int MeasureStringLength(string text, Font font)
        {
            int width = 0;

            if (text.Trim().Length > 0)
            {
                using (Bitmap bmp = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (Graphics gph = Graphics.FromImage(bmp))
                    {
                        width = (int)gph.MeasureString(text, font).Width;
                    }
                }
            }

            return width;
        }

        /// <summary>
        /// Works the same way as MeasureStringLength, but returns the truncated height of the
        /// measured layout box.
        /// </summary>
        public static int MeasureStringHeight(string text, Font font)
        {
            int height = 0;

            if (text.Trim().Length > 0)
            {
                using (Bitmap bmp = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (Graphics gph = Graphics.FromImage(bmp))
                    {
                        height = (int)gph.MeasureString(text, font).Height;
                    }
                }
            }

            return height;
        }

        /// <summary>
        /// Returns the most severe level that is present and also enabled for reporting. A level
        /// that is disabled falls through to lower ones: errors plus infos, with error reporting
        /// off and info reporting on, give Info. An empty list gives None.
        /// </summary>
        public static RuleLevelEnum DetermineResult(this List<clsResult> results)
        {
            bool hasError = false;
            bool hasWarn = false;
            bool hasInfo = false;

            foreach (clsResult result in results)
            {
                if (result.Level == RuleLevelEnum.Error)
                {
                    hasError = true;
                }
                else if (result.Level == RuleLevelEnum.Warn)
                {
                    hasWarn = true;
                }
                else if (result.Level == RuleLevelEnum.Info)
                {
                    hasInfo = true;
                }
            }

            if (hasError && clsApp.IsReportResultError)
            {
                return RuleLevelEnum.Error;
            }
            else if (hasWarn && clsApp.IsReportResultWarn)
            {
                return RuleLevelEnum.Warn;
            }
            else if (hasInfo && clsApp.IsReportResultInfo)
            {
                return RuleLevelEnum.Info;
            }
            else
            {
                return RuleLevelEnum.None;
            }
        }

        public static string EncodeAsHTML(this string text)
        {
            // Encoding comes first so the inserted <br> tags are not escaped. Dropping '\r'
            // afterwards makes CRLF produce a single <br>.
            return System.Web.HttpUtility.HtmlEncode(text).Replace("\n", "<br>").Replace("\r", string.Empty);
        }

        public static string GetXMLAttribute(XmlNode xnd, string attribute)
        {
            if (xnd.SelectSingleNode(attribute) == null)
            {
                return string.Empty;
            }
            else
            {
               return xnd.SelectSingleNode(attribute).Value.Trim();
            }
        }

        /// <summary>
        /// Same as the overload above, but a missing node returns defaultValue untrimmed instead of
        /// an empty string.
        /// </summary>
        public static string GetXMLAttribute(XmlNode xnd, string attribute, string defaultValue)
        {
            if (xnd.SelectSingleNode(attribute) == null)
            {
                return defaultValue;
            }
            else
            {
                return xnd.SelectSingleNode(attribute).Value.Trim();
            }
        }

        /// <summary>
        /// Keeps a most-recent-first history: the trimmed item moves to the top and is selected,
        /// and blank items are ignored. The list has no length limit.
        /// </summary>
        public static void UpdateCboHistory(ComboBox cbo, string item)
        {
            item = item.Trim();

            if (item.Length == 0)
            {
                return;
            }

            // Walks backwards so RemoveAt does not shift unvisited items. The match is
            // case-sensitive, so "abc" and "ABC" stay separate entries.
            for (int i = cbo.Items.Count - 1; i >= 0; i--)
            {
                if (cbo.Items[i].ToString().Equals(item))
                {
                    cbo.Items.RemoveAt(i);
                }
            }

            cbo.Items.Insert(0, item);
            cbo.SelectedIndex = 0;
        }

        /// <summary>
        /// Reads the first 250 characters and requires line one to start with an XML declaration
        /// and line two with the expected DOCTYPE. Files shorter than 250 bytes are rejected before
        /// they are opened.
        /// </summary>
        public static bool IsInformaticaExportFile(string strFile)
        {
            BinaryReader brd = null;
            char[] buf;

            FileInfo fle = new FileInfo(strFile);

            if (fle.Length < 250)
            {
                return false;
            }

            try
            {
                brd = new BinaryReader(new FileStream(fle.FullName, FileMode.Open, FileAccess.Read));
                buf = brd.ReadChars(250);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // If opening the file failed, brd is still null; the empty catch swallows the
                // error from Close so the original exception propagates.
                try
                {
                    brd.Close();
                }
                catch { }
            }

            // StringReader.ReadLine splits on \r, \n or \r\n, so either line-ending style passes
            // the header check.
            using (StringReader srd = new StringReader(new string(buf)))
            {
                string row = srd.ReadLine();

                if (row == null)
                {
                    return false;
                }

                if (!row.StartsWith("<?xml"))
                {
                    return false;
                }

                row = srd.ReadLine();

                if (row == null)
                {
                    return false;
                }

                if (!row.StartsWith("<!DOCTYPE POWERMART"))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Cuts each line at the earlier of "//" and "--". A line that starts with a marker is
        /// dropped entirely, while every other line keeps a trailing "\n". For example, "a + b --
        /// sum" becomes "a + b \n".
        /// </summary>
        public static string StripComments(string expression)
        {
            StringBuilder sb = new StringBuilder();

            using (StringReader srd = new StringReader(expression))
            {
                while (true)
                {
                    string row = srd.ReadLine();

                    if (row == null) break;

                    int commentSlash = row.IndexOf("//");
                    int commentDash = row.IndexOf("--");

                    int pos = -1;

                    if (commentSlash >= 0 && commentDash >= 0)
                    {
                        pos = Math.Min(commentSlash, commentDash);
                    }
                    else if (commentSlash >= 0)
                    {
                        pos = commentSlash;
                    }
                    else if (commentDash >= 0)
                    {
                        pos = commentDash;
                    }
                    else
                    {
                        pos = -1;
                    }

                    if (pos < 0)
                    {
                        sb.Append(row);
                        sb.Append("\n");
                    }
                    else if (pos == 0)
                    {
                        // do nothing
                    }
                    else
                    {
                        sb.Append(row.Substring(0, pos));
                        sb.Append("\n");
                    }
                }
            }

            return sb.ToString();
        }

        public static bool IsFieldReferencedInExpression(string expression, string refFieldName)
        {
            // The \b boundaries make this a case-insensitive whole-word search over comment-free
            // text. "PRICE" matches "price * 2" but not "UNIT_PRICE", because underscore counts as
            // a word character.
            Regex reg = new Regex(string.Format("\\b{0}\\b", refFieldName), RegexOptions.IgnoreCase);
            return reg.Match(StripComments(expression)).Success;
        }

        /// <summary>
        /// Copies in 8 KB chunks until Read returns 0, starting at each stream's current position;
        /// neither stream is flushed or closed here.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] bte = new byte[8192];
            int cnt;
            while ((cnt = input.Read(bte, 0, bte.Length)) > 0)
            {
                output.Write(bte, 0, cnt);
            }
        }

        /// <summary>
        /// Changes the bitmap in place and returns the same instance. Each visible pixel becomes
        /// the average of R, G and B; for example, (255,0,0) becomes 85,85,85.
        /// </summary>
        public static Bitmap GrayScaleBitmap(Bitmap bmp)
        {
            for (int j = 0; j < bmp.Height; j++)
            {
                for (int i = 0; i < bmp.Width; i++)
                {
                    Color origPixel = bmp.GetPixel(i, j);
                    if (origPixel.A > 0)
                    {
                        // FromArgb with three components sets alpha to 255, so partly transparent
                        // pixels turn opaque; fully transparent ones are left as they are.
                        bmp.SetPixel(i, j, Color.FromArgb((origPixel.R + origPixel.G + origPixel.B) / 3,
                                                             (origPixel.R + origPixel.G + origPixel.B) / 3,
                                                             (origPixel.R + origPixel.G + origPixel.B) / 3));
                    }
                }
            }

            return bmp;
        }

        /// <summary>
        /// Inserts before the first node whose text compares greater than or equal, so a new node
        /// goes ahead of equal texts, and appends when none qualifies. CompareTo is
        /// culture-sensitive, and order is kept only if the collection is already sorted.
        /// </summary>
        public static void InsertSortedNode(TreeNodeCollection nodes, TreeNode tndNew)
        {
            bool Inserted = false;

            if (nodes.Count == 0)
            {
                Inserted = true;
                nodes.Add(tndNew);
            }
            else
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    if (tndNew.Text.CompareTo(nodes[i].Text) <= 0)
                    {
                        Inserted = true;
                        nodes.Insert(i, tndNew);
                        break;
                    }
                }
            }

            if (!Inserted)
            {
                nodes.Add(tndNew);
            }
        }

        /// <summary>
        /// Uses the same placement rule as InsertSortedNode, but creates the node from key and text
        /// and returns it so the caller can fill it in.
        /// </summary>
        public static TreeNode InsertSortedNode2(TreeNodeCollection nodes, string key, string text)
        {
            bool Inserted = false;

            TreeNode tnd = null;

            if (nodes.Count == 0)
            {
                Inserted = true;
                tnd = nodes.Add(key, text);
            }
            else
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    if (text.CompareTo(nodes[i].Text) <= 0)
                    {
                        Inserted = true;
                        tnd = nodes.Insert(i, key, text);
                        break;
                    }
                }
            }

            if (!Inserted)
            {
                tnd = nodes.Add(key, text);
            }

            return tnd;
        }
    }
}
