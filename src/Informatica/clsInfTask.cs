/*
 * Wraps one task element of an export and reads every value straight from its XML node on demand,
 * caching nothing. Its ATTRIBUTE children become the Properties dictionary, which the HTML summary
 * walks row by row. The plain-text summary does not use that dictionary: it hands the same
 * ATTRIBUTE nodes to clsSummary.GetAttributes under the "Task" category. A task whose TYPE is
 * "start", in any letter case, produces no plain-text summary at all.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using iValidator.Core.Rules;

namespace iValidator.Core.Informatica
{
    public class clsInfTask : clsInfObjectBase
    {
        #region Constructor

        public clsInfTask(XmlNode xnd)
            : base(xnd)
        {
        }

        #endregion

        public bool IsReusable
        {
            // Requires a REUSABLE attribute on the node. The comparison is case-sensitive, so only
            // the exact string "YES" counts as reusable.
            get { return XmlNode.SelectSingleNode("@REUSABLE").Value.Equals("YES"); }
        }

        public string Type
        {
            get { return XmlNode.SelectSingleNode("@TYPE").Value; }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.Task; }
        }

        public Dictionary<string, clsInfProperty> Properties
        {
            get
            {
                // Rebuilt from the XML on every read. Keys are lowercased, so two ATTRIBUTE
                // entries whose keys differ only in case make Add throw an ArgumentException.
                Dictionary<string, clsInfProperty> d = new Dictionary<string, clsInfProperty>();
                foreach (XmlNode xndSession in XmlNode.SelectNodes("ATTRIBUTE"))
                {
                    clsInfProperty pot = new clsInfProperty(xndSession);
                    d.Add(pot.Key.ToLower(), pot);
                }
                return d;
            }
        }

        public override string ObjectSummaryAsHTML
        {
            get
            {
                StringBuilder sbpHTML = new StringBuilder();

                sbpHTML.Append(string.Format("<strong>{0}</strong>&nbsp;({1})<br>", clsUtility.EncodeAsHTML(Name), (IsReusable ? "reusable" : "non-reusable")));

                if (Description.Length > 0)
                {
                    sbpHTML.Append("<br><font color='purple'><strong>task description</strong></font><br>\n");
                    sbpHTML.Append(clsUtility.EncodeAsHTML(Description));
                    sbpHTML.Append("<br>");
                }

                var sbpProperties = new StringBuilder();
                foreach (clsInfProperty p in Properties.Values)
                {
                    sbpProperties.Append(string.Format("<tr><td>{0}</td><td><font color='green'>{1}</font></td></tr>\n", clsUtility.EncodeAsHTML(p.Name), clsUtility.EncodeAsHTML(p.Value)));
                }

                // The properties heading and table appear only when at least one ATTRIBUTE row was
                // written above.
                if (sbpProperties.Length > 0)
                {
                    sbpHTML.Append("<br><font color='purple'><strong>task properties</strong></font><br>\n");
                    sbpHTML.Append(string.Format("<table>\n<tr><th>name</th><th>value</th></tr>\n{0}\n</table>\n<br>\n", sbpProperties));
                }

                return sbpHTML.ToString();
            }
        }

        public override string ObjectSummary
        {
            get
            {
                // Case-insensitive, so a TYPE of "Start" or "START" also returns an empty string
                // and the task drops out of the text report.
                if (Type.ToLower().Equals("start")) return string.Empty;

                var sbpSummary = new StringBuilder();

                sbpSummary.Append("\n\n");
                sbpSummary.Append(new string('*', 30));
                sbpSummary.Append(string.Format("\nTask Name: {0}", Name));

                if (Description.Length > 0)
                {
                    sbpSummary.Append("\n\n");
                    sbpSummary.Append(Description);
                }

                // An empty string from GetAttributes suppresses the TASK PROPERTIES heading
                // entirely.
                string result = clsSummary.GetAttributes(XmlNode.SelectNodes("ATTRIBUTE"), "Task");
                if (result.Length > 0)
                {
                    sbpSummary.Append("\n\nTASK PROPERTIES");
                    sbpSummary.Append(result);
                }


                return sbpSummary.ToString();
            }
        }
    }
}
