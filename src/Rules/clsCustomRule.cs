/*
 * Reads one custom rule from a rule XML element. The object type and subtype come from the parent
 * element, and the name, level and value come from the element itself, all read once in the
 * constructor. Level turns the stored level text into a RuleLevelEnum value on each read.
 */
using System;
using System.Xml;

namespace iValidator.Core.Rules
{
    /// <summary>
    /// CustomRule
    /// </summary>
    public class clsCustomRule
    {
        private string _objectType;
        private string _objectSubType;
        private string _name;
        private string _value;
        private string _level;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xnd"></param>
        public clsCustomRule(XmlNode xnd)
        {
            // The type is trimmed and uppercased, so " source " becomes "SOURCE". The parent's
            // type and the element's name and level must exist or the constructor throws, while
            // subtype and value are read through GetXMLAttribute.
            _objectType = xnd.SelectSingleNode("../@type").Value.Trim().ToUpper();
            _objectSubType = clsUtility.GetXMLAttribute(xnd, "../@subtype");
            _name = xnd.SelectSingleNode("@name").Value;
            _level = xnd.SelectSingleNode("@level").Value;
            _value = clsUtility.GetXMLAttribute(xnd, "@value");
        }

        /// <summary>
        /// Property: ObjectType
        /// </summary>
        public string ObjectType
        {
            get { return _objectType; }
        }

        /// <summary>
        /// Property: ObjectSubType
        /// </summary>
        public string ObjectSubType
        {
            get { return _objectSubType; }
        }

        /// <summary>
        /// Property: Name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Property: Value
        /// </summary>
        public string Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Property: Level
        /// </summary>
        public RuleLevelEnum Level
        {
            get
            {
                // Matching is exact and case-sensitive on the lowercase words "none", "info" and
                // "warn". Any other text, such as "Warn" or "error", maps to Error.
                switch (_level)
                {
                    case "none":
                        {
                            return RuleLevelEnum.None;
                        }
                    case "info":
                        {
                            return RuleLevelEnum.Info;
                        }
                    case "warn":
                        {
                            return RuleLevelEnum.Warn;
                        }
                    default:
                        {
                            return RuleLevelEnum.Error;
                        }
                }
            }
        }
    }
}
