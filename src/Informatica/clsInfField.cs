/*
 * Wraps a field element, treating SOURCEFIELD and TARGETFIELD nodes specially and reading PORTTYPE
 * for every other element. The input and output flags are computed once at construction from
 * PortType, while every other property queries the XML node again on each read. Several optional
 * attributes return an empty string when absent, so callers can test Length or Equals without null
 * checks. FullDataType and FullName build display text from the raw attributes.
 */
using System;
using System.Linq;
using System.Xml;

namespace iValidator.Core.Informatica
{
    /// <summary>
    /// FIELD
    /// </summary>
    public class clsInfField: clsInfObjectBase
    {
        /// <summary>
        /// Set only by Initialize during construction and never refreshed, so they reflect PortType
        /// as it was when the wrapper was created.
        /// </summary>
        private bool _isPortTypeInput;
        private bool _isPortTypeOutput;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xnd"></param>
        public clsInfField(XmlNode xnd) : base(xnd, null) { this.Initialize(); }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xnd"></param>
        /// <param name="parent"></param>
        public clsInfField(XmlNode xnd, clsInfObjectBase parent) : base(xnd, parent) { this.Initialize(); }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {
            // These are substring tests, so "INPUT/OUTPUT" sets both flags, and the synthetic
            // SOURCE and TARGET port types set neither. Any other element without PORTTYPE makes
            // the constructor throw.
            _isPortTypeInput = this.PortType.Contains("INPUT");
            _isPortTypeOutput = this.PortType.Contains("OUTPUT");
        }

        /// <summary>
        /// Property: DataType
        /// </summary>
        public string DataType
        {
            get { return this.XmlNode.SelectSingleNode("@DATATYPE").Value; }
        }

        /// <summary>
        /// Property: Precision
        /// </summary>
        public string Precision
        {
            get { return this.XmlNode.SelectSingleNode("@PRECISION").Value; }
        }

        /// <summary>
        /// Property: Scale
        /// </summary>
        public string Scale
        {
            get { return this.XmlNode.SelectSingleNode("@SCALE").Value; }
        }

        /// <summary>
        /// Property: FullDataType
        /// </summary>
        public string FullDataType
        {
            get
            {
                string strReturn = string.Empty;
                // SCALE decides the shape. DATATYPE "decimal", PRECISION "10" and SCALE "2" give
                // "decimal (10.2)", while an empty SCALE gives "decimal (10)". DATATYPE, PRECISION
                // and SCALE must all be present.
                if (this.Scale.Length > 0)
                {
                    strReturn = string.Format("{0} ({1}.{2})", this.DataType, this.Precision, this.Scale);
                }
                else
                {
                    strReturn = string.Format("{0} ({1})", this.DataType, this.Precision);
                }
                return strReturn;
            }
        }

        /// <summary>
        /// Property: FullDataTypeAsHTML
        /// </summary>
        public string FullDataTypeAsHTML
        {
            get
            {
                string strReturn = string.Empty;
                if (this.Scale.Length > 0)
                {
                    // Same rule as FullDataType, but the non-breaking space keeps the type and
                    // precision on one line in HTML.
                    strReturn = string.Format("{0}&nbsp;({1}.{2})", this.DataType, this.Precision, this.Scale);
                }
                else
                {
                    strReturn = string.Format("{0}&nbsp;({1})", this.DataType, this.Precision);
                }
                return strReturn;
            }
        }


        /// <summary>
        /// Property: IsPortTypeInput
        /// </summary>
        public bool IsPortTypeInput
        {
            get { return _isPortTypeInput; }
        }

        /// <summary>
        /// Property: IsPortTypeOutput
        /// </summary>
        public bool IsPortTypeOutput
        {
            get { return _isPortTypeOutput; }
        }

        /// <summary>
        /// Property: PortType
        /// </summary>
        public string PortType
        {
            get
            {
                // The element name is checked first, so SOURCEFIELD and TARGETFIELD elements never
                // read PORTTYPE.
                if (this.XmlNode.Name.Equals("SOURCEFIELD"))
                {
                    return "SOURCE";
                }
                else if (this.XmlNode.Name.Equals("TARGETFIELD"))
                {
                    return "TARGET";
                }
                else
                {
                    return this.XmlNode.SelectSingleNode("@PORTTYPE").Value;
                }
            }
        }


        /// <summary>
        /// Property: RefField
        /// </summary>
        public string RefField
        {
            get { return clsUtility.GetXMLAttribute(this.XmlNode, "@REF_FIELD"); }
        }

        /// <summary>
        /// Property: RefSourceField
        /// </summary>
        public string RefSourceField
        {
            get { return clsUtility.GetXMLAttribute(this.XmlNode, "@REF_SOURCE_FIELD"); }
        }

        /// <summary>
        /// Property: DiagramExpression
        /// </summary>
        public string DiagramExpression
        {
            // Diagrams show the same filtered text as Expression, so pass-through ports also
            // appear without an expression there.
            get { return this.Expression; }
        }


        /// <summary>
        /// Property: Expression
        /// </summary>
        public string Expression
        {
            get {
                XmlNode xndExpression = this.XmlNode.SelectSingleNode("@EXPRESSION");
                // A field with no EXPRESSION attribute reports an empty expression instead of
                // throwing.
                if (xndExpression == null) return string.Empty;
                // A pass-through port, such as an INPUT/OUTPUT port CUST_ID whose expression is
                // exactly "CUST_ID", reports an empty expression. The comparison is
                // case-sensitive, so "cust_id" would still be returned.
                if (this.PortType.Equals("INPUT/OUTPUT") && xndExpression.Value.Equals(this.Name)) return string.Empty;
                return xndExpression.Value;
            }
        }

        /// <summary>
        /// Property: ExpressionType
        /// </summary>
        public string ExpressionType
        {
            get
            {
                if (this.XmlNode.SelectSingleNode("@EXPRESSIONTYPE") == null) return string.Empty;
                return this.XmlNode.SelectSingleNode("@EXPRESSIONTYPE").Value;
            }
        }

        /// <summary>
        /// Property: IsGroupBy
        /// </summary>
        public bool IsGroupBy
        {
            get
            {
                // An exact, case-sensitive match against "GROUPBY". A missing attribute gives an
                // empty ExpressionType and so false.
                return this.ExpressionType.Equals("GROUPBY");
            }
        }

        /// <summary>
        /// Property: IsSortKey
        /// </summary>
        public bool IsSortKey
        {
            get {
                if (this.XmlNode.SelectSingleNode("@ISSORTKEY") == null) return false;
                // Only the exact text "YES" counts; a missing attribute or any other value gives
                // false.
                return this.XmlNode.SelectSingleNode("@ISSORTKEY").Value.Equals("YES");
            }
        }

        /// <summary>
        /// Property: SortDirection
        /// </summary>
        public string SortDirection
        {
            get
            {
                if (this.XmlNode.SelectSingleNode("@SORTDIRECTION") == null) return string.Empty;
                return this.XmlNode.SelectSingleNode("@SORTDIRECTION").Value;
            }
        }

        /// <summary>
        /// Property: Occurs
        /// </summary>
        public string Occurs
        {
            get
            {
                if (this.XmlNode.SelectSingleNode("@OCCURS") == null) return string.Empty;
                return this.XmlNode.SelectSingleNode("@OCCURS").Value;
            }
        }

        /// <summary>
        /// Property: Group
        /// </summary>
        public string Group
        {
            get
            {
                return clsUtility.GetXMLAttribute(this.XmlNode, "@GROUP");
            }
        }

        /// <summary>
        /// Property: OutputGroup
        /// </summary>
        public string OutputGroup
        {
            get
            {
                return clsUtility.GetXMLAttribute(this.XmlNode, "@OUTPUTGROUP");
            }
        }

        /// <summary>
        /// Property: FullName
        /// </summary>
        public string FullName
        {
            get
            {
                // The group and name are joined by a dot and leading dots are trimmed. An empty
                // group with name "ID" gives ".ID", which becomes "ID", while group "G1" gives
                // "G1.ID".
                return string.Format("{0}.{1}", this.Group, this.Name).TrimStart(new char[]{'.'});
            }
        }

    }
}
