/*
 * Loads a rules XML file and builds the rule collections from it. For each rules/object element,
 * the file constructor creates a clsAttributeRule for every "attribute" child and a clsCustomRule
 * for every "custom" child. It then collects datatype aliases into a map from name1 to name2, and
 * conversions as "type1.type2" strings. The parameterless constructor leaves every list empty and
 * loads no file.
 */
using System.Collections.Generic;
using System.Xml;

namespace iValidator.Core.Rules
{
    /// <summary>
    /// 
    /// </summary>
    public class clsRules3
    {
        #region Instance Variables
        private string                  _file;
        private XmlDocument             _xdoc;

        /// <summary>
        /// Filled in document order: objects in file order, and rules in element order within each
        /// object.
        /// </summary>
        private List<clsAttributeRule>  _attributeRules   = new List<clsAttributeRule>();
        private List<clsCustomRule>     _customRules      = new List<clsCustomRule>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated name1, so a file with duplicate
        /// aliases fails to load.
        /// </summary>
        private Dictionary<string, string>  _datatypeAliases    = new Dictionary<string, string>();
        private List<string>            _datatypeConversions      = new List<string>();
        #endregion

        /// <summary>
        /// 
        /// </summary>
        public clsRules3()
        { }

        /// <summary>
        /// 
        /// </summary>
        public clsRules3(string file)
        {
            _file = file;
            
            _xdoc = new XmlDocument();
            // Load throws on a missing file or malformed XML. Exceptions from rule constructors
            // also propagate, so no partly built instance is returned.
            _xdoc.Load(_file);

            foreach (XmlNode xndObject in _xdoc.SelectNodes("./rules/object"))
            {
                foreach (XmlNode xndObjectChild in xndObject.ChildNodes)
                {
                    // Only element children count, so comments and whitespace between rule
                    // elements are skipped.
                    if (xndObjectChild.NodeType == XmlNodeType.Element &&
                        xndObjectChild.Name == "attribute")
                    {
                        AttributeRules.Add(new clsAttributeRule(xndObjectChild));
                    }
                }

                foreach (XmlNode xndObjectChild in xndObject.ChildNodes)
                {
                    if (xndObjectChild.NodeType == XmlNodeType.Element &&
                        xndObjectChild.Name == "custom")
                    {
                        CustomRules.Add(new clsCustomRule(xndObjectChild));
                    }
                }
            }

            foreach (XmlNode xndDatatypeAlias in _xdoc.SelectNodes("./rules/datatypes/aliases/alias"))
            {
                _datatypeAliases.Add(xndDatatypeAlias.SelectSingleNode("@name1").Value,
                                     xndDatatypeAlias.SelectSingleNode("@name2").Value);
            }

            foreach (XmlNode xndDatatypeConversion in _xdoc.SelectNodes("./rules/datatypes/conversions/conversion"))
            {
                // Joined with a dot: type1="A" and type2="B" give "A.B", so any lookup must build
                // the same form.
                _datatypeConversions.Add(string.Format("{0}.{1}",
                                        xndDatatypeConversion.SelectSingleNode("@type1").Value,
                                        xndDatatypeConversion.SelectSingleNode("@type2").Value));
            }
        }


        #region "Properties"

        /// <summary>
        /// 
        /// </summary>
        public List<clsAttributeRule> AttributeRules
        {
            get
            {
                return _attributeRules;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public List<clsCustomRule> CustomRules
        {
            get
            {
                return _customRules;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public Dictionary<string, string> DatatypeAliases
        {
            get
            {
                return _datatypeAliases;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public List<string> DatatypeConversions
        {
            get
            {
                return _datatypeConversions;
            }
        }


        #endregion
    }
}
