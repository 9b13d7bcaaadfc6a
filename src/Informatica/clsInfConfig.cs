/*
 * Wraps a CONFIG element of the export and reads its ISDEFAULT attribute and its ATTRIBUTE
 * children each time they are asked for, with nothing cached. ObjectSummaryAsHTML joins the
 * encoded name, the lowercased default flag and a name/value table built from Properties into one
 * HTML fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace iValidator.Core.Informatica
{
    /// <summary>
    /// CONFIG
    /// </summary>
    public class clsInfConfig : clsInfObjectBase
    {
        public clsInfConfig(XmlNode xnd)
            : base(xnd)
        {
        }

        /// <summary>
        /// Override Property: ObjectType
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.Config; }
        }

        /// <summary>
        /// Property: IsDefault
        /// </summary>
        public string IsDefault
        {
            // The ISDEFAULT attribute must be present, because SelectSingleNode yields null for a
            // missing attribute and reading Value on null throws.
            get { return this.XmlNode.SelectSingleNode("@ISDEFAULT").Value; }
        }

        /// <summary>
        /// Property: Properties
        /// </summary>
        public Dictionary<string, clsInfProperty> Properties
        {
            get
            {
                // A new dictionary is built on every read, keyed by the lowercased property key.
                // Two ATTRIBUTE children whose keys match when lowercased make Dictionary.Add
                // throw an ArgumentException.
                Dictionary<string, clsInfProperty> properties = new Dictionary<string, clsInfProperty>();
                foreach (XmlNode xnd in this.XmlNode.SelectNodes(@"ATTRIBUTE"))
                {
                    clsInfProperty prop = new clsInfProperty(xnd);
                    properties.Add(prop.Key.ToLower(), prop);
                }
                return properties;
            }
        }

        /// <summary>
        /// Override Property: ObjectSummaryAsHTML
        /// </summary>
        public override string ObjectSummaryAsHTML
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Name goes through EncodeAsHTML, but IsDefault is only lowercased before it is
                // inserted.
                sb.Append(string.Format("<strong>{0}</strong>&nbsp;(default&nbsp;=&nbsp;{1})<br>"
                    , clsUtility.EncodeAsHTML(this.Name)
                    , this.IsDefault.ToLower()
                    ));
                StringBuilder sbPropertyRows = new StringBuilder();
                foreach (clsInfProperty prop in this.Properties.Values)
                {
                    sbPropertyRows.Append(string.Format("<tr><td>{0}</td><td><font color='green'>{1}</font></td></tr>\n"
                        , clsUtility.EncodeAsHTML(prop.Name)
                        , clsUtility.EncodeAsHTML(prop.Value)
                        ));
                }
                // The heading and table are added only when at least one row was produced. A
                // CONFIG with no ATTRIBUTE children therefore renders as just its name line.
                if (sbPropertyRows.Length > 0)
                {
                    sb.Append("<br><font color='purple'><strong>config properties</strong></font><br>\n");
                    sb.Append(string.Format("<table>\n<tr><th>name</th><th>value</th></tr>\n{0}\n</table>\n<br>\n", sbPropertyRows));
                }
                return sb.ToString();
            }
        }             
    }
}
