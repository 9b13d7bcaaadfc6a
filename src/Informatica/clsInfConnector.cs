/*
 * Wraps a CONNECTOR element that links one field of a source instance to one field of a target
 * instance. It exposes the raw FROM and TO attributes and builds an uppercase TYPE.INSTANCE key
 * for each end, so connectors can be matched against instances.
 */
using System;
using System.Xml;

namespace iValidator.Core.Informatica
{
    /// <summary>
    /// CONNECTOR
    /// </summary>
    public class clsInfConnector: clsInfObjectBase
    {
        public clsInfConnector(XmlNode xnd)
            : base(xnd)
        {
        }

        /// <summary>
        /// Property: FromInstanceKey
        /// </summary>
        public string FromInstanceKey
        {
            // The type and instance are joined with a dot and the whole string is uppercased. For
            // example, type "Source Qualifier" with instance "SQ_Orders" gives "SOURCE
            // QUALIFIER.SQ_ORDERS".
            get { return string.Format("{0}.{1}", this.FromInstanceType, this.FromInstance).ToUpper(); }
        }

        /// <summary>
        /// Property: FromInstance
        /// </summary>
        public string FromInstance
        {
            // Each attribute reader in this class needs its attribute present, since a missing one
            // makes SelectSingleNode return null and Value throw.
            get { return this.XmlNode.SelectSingleNode("@FROMINSTANCE").Value; }
        }

        /// <summary>
        /// Property: FromInstanceType
        /// </summary>
        public string FromInstanceType
        {
            get { return this.XmlNode.SelectSingleNode("@FROMINSTANCETYPE").Value; }
        }

        /// <summary>
        /// Property: FromField
        /// </summary>
        public string FromField
        {
            get { return this.XmlNode.SelectSingleNode("@FROMFIELD").Value; }
        }

        /// <summary>
        /// Property: ToInstanceKey
        /// </summary>
        public string ToInstanceKey
        {
            // Each part is uppercased separately, which gives the same form as FromInstanceKey, so
            // a TO key can be compared directly with a FROM key.
            get { return string.Format("{0}.{1}", this.ToInstanceType.ToUpper(), this.ToInstance.ToUpper()); }
        }

        /// <summary>
        /// Property: ToInstance
        /// </summary>
        public string ToInstance
        {
            get { return this.XmlNode.SelectSingleNode("@TOINSTANCE").Value; }
        }

        /// <summary>
        /// Property: ToInstanceType
        /// </summary>
        public string ToInstanceType
        {
            get { return this.XmlNode.SelectSingleNode("@TOINSTANCETYPE").Value; }
        }

        /// <summary>
        /// Property: ToField
        /// </summary>
        public string ToField
        {
            get { return this.XmlNode.SelectSingleNode("@TOFIELD").Value; }
        }

        /// <summary>
        /// Override Property: ObjectType
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.Connector; }
        }
    }
}
