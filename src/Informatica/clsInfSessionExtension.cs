/*
 * Wraps a SESSIONEXTENSION element that carries the settings of one transformation instance in a
 * session. It exposes the element's XML attributes, its CONNECTIONREFERENCE children and its
 * ATTRIBUTE children as properties keyed in lowercase. It finds its paired SESSTRANSFORMATIONINST
 * sibling by instance name in order to choose an icon.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace iValidator.Core.Informatica
{
    public class clsInfSessionExtension : clsInfObjectBase
    {
        #region constructor

        public clsInfSessionExtension(XmlNode xnd)
            : base(xnd)
        {
        }

        #endregion

        #region properties

        public override string Name { get { return SInstanceName; } }
        public override string Key { get { return String.Format("{0}.{1}", TransformationType, SInstanceName).ToUpper(); } }
        public String DSQInstName { get { return clsUtility.GetXMLAttribute(XmlNode, "@DSQINSTNAME"); } }
        public String DSQInstType { get { return clsUtility.GetXMLAttribute(XmlNode, "@DSQINSTTYPE"); } }
        public String SInstanceName { get { return clsUtility.GetXMLAttribute(XmlNode, "@SINSTANCENAME"); } }
        public String Type { get { return clsUtility.GetXMLAttribute(XmlNode, "@TYPE"); } }
        public String SubType { get { return clsUtility.GetXMLAttribute(XmlNode, "@SUBTYPE"); } }
        public String TransformationType { get { return clsUtility.GetXMLAttribute(XmlNode, "@TRANSFORMATIONTYPE"); } }
        public clsInfSessTransformationInst SessionTransformInstance 
        { 
            get
            {
                // Builds a new instance object on each read, from the sibling that has the same
                // SINSTANCENAME.
                return new clsInfSessTransformationInst(XmlNode.SelectSingleNode(String.Format("../SESSTRANSFORMATIONINST[@SINSTANCENAME='{0}']", SInstanceName)));
            }
        }

        public List<clsInfConnectionReference> ConnectionReferences
        {
            get
            {
                List<clsInfConnectionReference> list = new List<clsInfConnectionReference>();
                // Reads only direct CONNECTIONREFERENCE children, in document order, into a fresh
                // list on each read.
                foreach (XmlNode xnd in XmlNode.SelectNodes("CONNECTIONREFERENCE"))
                    list.Add(new clsInfConnectionReference(xnd));
                return list;
            }
        }

        public Dictionary<String, clsInfProperty> Properties
        {
            get
            {
                Dictionary<String, clsInfProperty> dct = new Dictionary<string, clsInfProperty>();
                foreach (XmlNode xnd in XmlNode.SelectNodes("ATTRIBUTE"))
                {
                    clsInfProperty property = new clsInfProperty(xnd);
                    // Keys are lowercased so callers can look up names like "target load type"
                    // without knowing the original case; Add throws when two attributes differ
                    // only in case.
                    dct.Add(property.Key.ToLower(), property);
                }
                return dct;
            }
        }

        public override string ObjectSummary
        {
            get 
            {
                StringBuilder sb = new StringBuilder();

                // Each connection reference goes on its own indented line, ahead of the attribute
                // summary.
                foreach (clsInfConnectionReference conn in ConnectionReferences)
                    sb.Append(String.Format("\n    {0}", conn.ObjectSummary));

                sb.Append(Rules.clsSummary.GetAttributes(XmlNode.SelectNodes("ATTRIBUTE"), "SessionExtension"));
                return sb.ToString();
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.SessionExtension; }
        }

        public override string IconKey
        {
            get {
                // Matches the paired instance's type exactly and case-sensitively; both source
                // kinds share the "Source" icon, and unlisted types get "Unknown".
                switch (SessionTransformInstance.TransformationType)
                {
                    case "App Multi-Group Source Qualifier": return "Source";
                    case "Lookup Procedure": return "TransLookup";
                    case "Source Definition": return "Source";
                    case "Source Qualifier": return "TransSourceQualifier";
                    case "Stored Procedure": return "TransStoredProcedure";
                    case "Target Definition": return "Target";
                    default: return "Unknown";
                }
            }
        }

        #endregion
    }
}
