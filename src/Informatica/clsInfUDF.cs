/*
 * Wraps a user-defined function element, reading its macro type and expression straight from the
 * XML attributes on each access and adding them to the base object's HTML summary.
 */
using System.Text;
using System.Xml;


namespace iValidator.Core.Informatica
{
    public class clsInfUDF : clsInfObjectBase
    {
        public clsInfUDF(XmlNode xnd): base(xnd) { }
        #region     ---------- public fields and properties           ----------
        #region     properties
        /// <summary>
        /// Both attributes must be present: SelectSingleNode returns null for a missing one, and
        /// reading Value then throws.
        /// </summary>
        public string MacroType { get { return XmlNode.SelectSingleNode("@MACROTYPE").Value; } }
        public string Expression { get { return XmlNode.SelectSingleNode("@EXPRESSION").Value; } }
        public override ObjectTypeEnum ObjectType { get { return ObjectTypeEnum.UserDefinedFunction; } }
        /// <summary>
        /// Appends the base summary first, then a two-row table whose values pass through
        /// EncodeAsHTML; the macro type is shown under the label scope.
        /// </summary>
        public override string ObjectSummaryAsHTML
        {
            get
            {
                var html = new StringBuilder();
                html.Append(base.ObjectSummaryAsHTML);
                html.Append("<table><tr><th>property</th><th>value</th></tr>\n");
                html.Append(string.Format("<tr><td>scope</td><td>{0}</td></tr>\n", clsUtility.EncodeAsHTML(this.MacroType)));
                html.Append(string.Format("<tr><td>expression</td><td>{0}</td></tr>\n", clsUtility.EncodeAsHTML(this.Expression)));
                html.Append("</table>\n<br>\n");
                return html.ToString();
            }
        }
        #endregion  ---------- properties           ----------
        #endregion  ---------- public fields and properties           ----------
    }
}
