/*
 * Wraps a CONNECTIONREFERENCE element, reading its connection type, name and variable through
 * clsUtility.GetXMLAttribute and folding them into a one-line summary.
 */
using System;
using System.Xml;

namespace iValidator.Core.Informatica
{
    /// <summary>
    /// CONNECTIONREFERENCE
    /// </summary>
    public class clsInfConnectionReference : clsInfObjectBase
    {
        public clsInfConnectionReference(XmlNode xnd): base(xnd)
        {
        }

        /// <summary>
        /// Property: ConnectionType
        /// </summary>
        public string ConnectionType
        {
            get { return clsUtility.GetXMLAttribute(this.XmlNode, "@CONNECTIONTYPE"); }
        }

        /// <summary>
        /// Property: ConnectionName
        /// </summary>
        public string ConnectionName
        {
            get { return clsUtility.GetXMLAttribute(this.XmlNode, "@CONNECTIONNAME"); }
        }

        /// <summary>
        /// Property: Variable
        /// </summary>
        public string Variable
        {
            get { return clsUtility.GetXMLAttribute(this.XmlNode, "@VARIABLE"); }
        }

        /// <summary>
        /// Override Property: ObjectSummary
        /// </summary>
        public override string ObjectSummary
        {
            // Name and Variable are joined with no separator. For example, type "Relational", name
            // "DW" and an empty variable give "relational = DW"; only the type is lowercased.
            get { return string.Format("{0} = {1}{2}", this.ConnectionType.ToLower(), this.ConnectionName, this.Variable); }
        }


    }
}
