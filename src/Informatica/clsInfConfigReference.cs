/*
 * Wraps a CONFIGREFERENCE element, which names a CONFIG in the same folder through REFOBJECTNAME
 * and carries its own ATTRIBUTE children as overrides. Config finds the referenced CONFIG by
 * climbing parent nodes to the enclosing FOLDER, and it repeats that search and builds a new
 * wrapper on every read. The HTML summary shows the overrides first and the referenced config's
 * settings second. MappingDescription reverses that order and skips empty values, while
 * ObjectSummary lists only the overrides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace iValidator.Core.Informatica
{
    /// <summary>
    /// CONFIGREFERENCE
    /// </summary>
    public class clsInfConfigReference : clsInfObjectBase
    {
        public clsInfConfigReference(XmlNode xnd)
            : base(xnd)
        {
        }

        /// <summary>
        /// Override Property: Name
        /// </summary>
        public override string Name
        {
            // A reference has no name of its own, so it is identified by Key, which returns
            // RefObjectName.
            get { return String.Empty; }
        }

        /// <summary>
        /// Property: RefObjectName
        /// </summary>
        public string RefObjectName
        {
            // REFOBJECTNAME must be present, or reading Value on the null result throws; this also
            // breaks Key, Config and both summaries.
            get { return this.XmlNode.SelectSingleNode("@REFOBJECTNAME").Value; }
        }

        /// <summary>
        /// Override Property: Key
        /// </summary>
        public override string Key
        {
            // Because Key is the referenced name, a collection keyed by Key holds at most one
            // reference per referenced CONFIG.
            get { return this.RefObjectName; }
        }

        /// <summary>
        /// Property: Type
        /// </summary>
        public string Type
        {
            get { return this.XmlNode.SelectSingleNode("@TYPE").Value; }
        }

        /// <summary>
        /// Override Property: ObjectType
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.ConfigReference; }
        }

        /// <summary>
        /// Property: Properties
        /// </summary>
        public Dictionary<string, clsInfProperty> Properties
        {
            get
            {
                // Same construction as in the config wrapper: rebuilt on each read, keyed by the
                // lowercased key, and throwing on keys that collide after lowercasing.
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
        /// Property: Config
        /// </summary>
        public clsInfConfig Config
        {
            get
            {
                //climb to folder
                XmlNode xndParent = this.XmlNode.ParentNode;
                // The reference must sit somewhere under a FOLDER element. Past the document node,
                // ParentNode is null, and the next Name check would throw.
                while (xndParent.Name != "FOLDER")
                {
                    xndParent = xndParent.ParentNode;
                }
                // Selects the folder's direct CONFIG child whose NAME equals RefObjectName,
                // comparing exactly and case-sensitively.
                return new clsInfConfig(xndParent.SelectSingleNode(string.Format("CONFIG[@NAME='{0}']", this.RefObjectName)));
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
                // RefObjectName is HTML-encoded here, while Type is inserted as read.
                sb.Append(string.Format("<strong>{0}</strong>&nbsp;({1})<br>"
                    , clsUtility.EncodeAsHTML(this.RefObjectName)
                    , this.Type
                    ));
                StringBuilder sbPropertyRows = new StringBuilder();

                foreach (clsInfProperty prop in this.Properties.Values)
                {
                    sbPropertyRows.Append(string.Format("<tr><td>{0}</td><td><font color='green'>{1}</font></td></tr>\n"
                        , clsUtility.EncodeAsHTML(prop.Name)
                        , clsUtility.EncodeAsHTML(prop.Value)
                        ));
                }
                // The overrides section appears only when the reference has at least one ATTRIBUTE
                // child.
                if (sbPropertyRows.Length > 0)
                {
                    sb.Append("<br><font color='purple'><strong>configuration overrides</strong></font><br>\n");
                    sb.Append(string.Format("<table>\n<tr><th>name</th><th>value</th></tr>\n{0}\n</table>\n<br>\n", sbPropertyRows));
                }
                // The settings heading and table are always written. If the referenced config has
                // no properties, the table holds only its header row.
                sb.Append("<br><font color='purple'><strong>configuration settings</strong></font><br>\n");

                // A fresh builder keeps the override rows out of the settings table. Reading
                // this.Config here runs the folder search again.
                sbPropertyRows = new StringBuilder();
                foreach (clsInfProperty prop in this.Config.Properties.Values)
                {
                    sbPropertyRows.Append(string.Format("<tr><td>{0}</td><td><font color='green'>{1}</font></td></tr>\n"
                        , clsUtility.EncodeAsHTML(prop.Name)
                        , clsUtility.EncodeAsHTML(prop.Value)
                        ));
                }
                sb.Append(string.Format("<table>\n<tr><th>name</th><th>value</th></tr>\n{0}\n</table>\n<br>\n", sbPropertyRows));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Override Property: ObjectSummary
        /// </summary>
        public override string ObjectSummary
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Only overrides are listed, each on a new line indented by four spaces, for
                // example "\n    name = value". With no overrides the result is an empty string.
                foreach (clsInfProperty itm in this.Properties.Values)
                {
                    sb.Append(string.Format("\n    {0} = {1}", itm.Name, itm.Value));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Property: MappingDescription
        /// </summary>
        public string MappingDescription
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // The output starts with the referenced name, followed by a blank line and the
                // PROPERTIES block.
                sb.Append(string.Format("{0}\n", this.RefObjectName));

                sb.Append("\n");
                sb.Append("PROPERTIES\n");
                // Settings from the referenced config whose Value is empty are left out, and each
                // remaining one contributes its own MappingDescription line.
                foreach (clsInfProperty prop in this.Config.Properties.Values)
                {
                    if (prop.Value.Length > 0)
                    {
                        sb.Append(string.Format("{0}\n", prop.MappingDescription));
                    }
                }

                // The OVERRIDES header is written whenever any override exists, even if every
                // override value is empty and no lines follow it.
                if (this.Properties.Count > 0)
                {
                    sb.Append("\n");
                    sb.Append("OVERRIDES\n");
                    foreach (clsInfProperty prop in this.Properties.Values)
                    {
                        if (prop.Value.Length > 0)
                        {
                            sb.Append(string.Format("{0}\n", prop.MappingDescription));
                        }
                    }
                }

                return sb.ToString();
            }
        }
    }
}
