using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace iValidator.Core.Informatica
{
	/// <summary>
	/// A NAME/VALUE attribute pair, optionally scoped to a partition.
	/// </summary>
	public class clsInfProperty
    {
        private string _name;
        private string _value;
        private string _partitionName;

        public clsInfProperty(XmlNode xnd)
		{
            // Throws if NAME or VALUE is missing; the partition name goes through the helper,
            // which is presumably lenient.
            _name = xnd.SelectSingleNode("@NAME").Value;
            _value = xnd.SelectSingleNode("@VALUE").Value;
            _partitionName = clsUtility.GetXMLAttribute(xnd, "@PARTITIONNAME");
		}

        public clsInfProperty(string Name, string Value)
        {
            _name = Name;
            _value = Value;
            _partitionName = string.Empty;
        }

        /// <summary>
        /// partitionname.propertyname (if partitionname is not blank)
        /// name (if partitionname is blank)
        /// </summary>
        public string Key
        {
            get 
            {
                // Example: partition "p1" and name "Sql" give "P1.SQL"; with no partition the key
                // is just "SQL".
                if (this.PartitionName.Length == 0)
                    return this.Name.ToUpper();
                else
                    return string.Format("{0}.{1}", this.PartitionName.ToUpper(), this.Name.ToUpper()); 
            }
        }

        /// <summary>
        /// property name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// property partition name
        /// </summary>
        public string PartitionName
        {
            get { return _partitionName; }
        }

        /// <summary>
        /// property value
        /// </summary>
        public string Value
        {
            get { return _value; }
        }

        /// <summary>
        /// concatenation of partition name, property name, and a 256 character stub of the value
        /// </summary>
        public string MappingDescription
        {
            get
            {
                // -- string buffer
                StringBuilder sb = new StringBuilder();

                // -- partition name
                if (this.PartitionName.Length > 0)
                {
                    sb.Append(this.PartitionName);
                    sb.Append(".");
                }

                // -- name
                sb.Append(this.Name);

                // -- value stub
                sb.Append(" = ");
                // Values up to 256 characters are shown in full; longer ones are cut to 256 and
                // followed by " ...".
                if (_value.Length <= 256)
                    sb.Append(this.Value);
                else
                {
                    sb.Append(this.Value.Substring(0, 256));
                    sb.Append(" ...");
                } 
                return sb.ToString();
            }
        }

    }
}
