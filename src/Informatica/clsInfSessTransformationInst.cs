/*
 * Wraps one SESSTRANSFORMATIONINST XML element of a session and reads its attributes straight from
 * the node on every access. Its ATTRIBUTE children become a property dictionary that feeds the
 * override test, the plain-text summary and the mapping description. The matching SESSIONEXTENSION
 * sibling is found by the same SINSTANCENAME under the shared parent node. It is looked up once,
 * cached, and folded into the summary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace iValidator.Core.Informatica
{
    public class clsInfSessTransformationInst : clsInfObjectBase
    {
        #region private

        private clsInfSessionExtension _sessionExtension;
        /// <summary>
        /// Set before the lookup so that a missing extension is searched for only once;
        /// _sessionExtension then stays null on every later read.
        /// </summary>
        private bool _isSessionExtensionResolved;

        #endregion

        #region constructor

        public clsInfSessTransformationInst(XmlNode xnd) : base(xnd)
        {
        }

        #endregion

        #region properties

        public override string Name { get { return SInstanceName; } }
        /// <summary>
        /// Joins type and instance name and uppercases them, so type "Source Qualifier" with
        /// instance "SQ_Orders" gives "SOURCE QUALIFIER.SQ_ORDERS".
        /// </summary>
        public override string Key { get { return String.Format("{0}.{1}", TransformationType, SInstanceName).ToUpper(); }}
        public String SInstanceName { get { return clsUtility.GetXMLAttribute(XmlNode, "@SINSTANCENAME"); } }
        public String TransformationName { get { return clsUtility.GetXMLAttribute(XmlNode, "@TRANSFORMATIONNAME"); } }
        public String TransformationType { get { return clsUtility.GetXMLAttribute(XmlNode, "@TRANSFORMATIONTYPE"); } }

        public override ObjectTypeEnum ObjectType { get { return ObjectTypeEnum.SessTransformationInst; } }

        public Dictionary<String, clsInfProperty> Properties
        {
            get
            {
                // A new dictionary is parsed from the node on each read, so IsPropertyOverride and
                // ObjectSummary reparse every time they touch Properties; Dictionary.Add throws if
                // two ATTRIBUTE nodes yield the same key.
                Dictionary<String, clsInfProperty> dct = new Dictionary<string, clsInfProperty>();
                foreach (XmlNode xnd in XmlNode.SelectNodes("ATTRIBUTE"))
                {
                    clsInfProperty property = new clsInfProperty(xnd);
                    dct.Add(property.Key, property);
                }
                return dct;
            }
        }

        /// <summary>
        /// An instance counts as an override when it has at least one ATTRIBUTE other than
        /// Connection Information.
        /// </summary>
        public bool IsPropertyOverride
        {
            get
            {
                return Properties.Count > (Properties.ContainsKey("CONNECTION INFORMATION") ? 1 : 0);
            }
        }

        public override string ObjectSummary
        {
            get {
                StringBuilder sb = new StringBuilder();

                sb.Append("\n");
                sb.Append(new String('-', 40));
                sb.Append(String.Format("\n({0}) {1}", TransformationType.ToLower(), SInstanceName));

                if (IsPropertyOverride)
                {
                    foreach (clsInfProperty prop in Properties.Values)
                        if (prop.Name != "Connection Information")
                        {
                            // Newlines become spaces and carriage returns are dropped so each
                            // property stays on one summary line; a 50-character value is then cut
                            // to its first 40 characters followed by " ...".
                            string val = prop.Value.Replace('\n', ' ').Replace("\r", string.Empty);
                            if (val.Length > 40) val = val.Substring(0, 40) + " ...";
                            sb.Append(String.Format("\n    {0} = {1}", prop.Name.ToLower(), val));
                        }
                }

                if (SessionExtension != null)
                    sb.Append(SessionExtension.ObjectSummary);

                return sb.ToString(); 
            }
        }

        public clsInfSessionExtension SessionExtension 
        { 
            get
            {
                if (!_isSessionExtensionResolved)
                {
                    _isSessionExtensionResolved = true;
                    // Searches only siblings of this element, matching on the instance name; when
                    // none matches, the cached extension stays null.
                    XmlNode xnd = XmlNode.ParentNode.SelectSingleNode(String.Format("SESSIONEXTENSION[@SINSTANCENAME='{0}']", SInstanceName));
                    if (xnd!=null)
                        _sessionExtension = new clsInfSessionExtension(xnd);
                }
                return _sessionExtension;
            }
        }

        public String MappingDescription
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                foreach (clsInfProperty prop in Properties.Values)
                {
                    // Properties with an empty value are skipped, and each other one contributes
                    // one line; TrimEnd removes the trailing newline.
                    if (prop.Value.Length > 0)
                       sb.Append(String.Format("{0}\n", prop.MappingDescription));
                }

                return sb.ToString().TrimEnd();
            }
        }

        public bool IsPartitioned {

            get
            {
                // Only direct PARTITION children count; one is enough to mark the instance as
                // partitioned.
                return (XmlNode.SelectNodes("PARTITION").Count>0);
            }
        }
        #endregion
    }
}
