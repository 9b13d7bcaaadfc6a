using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;

namespace iValidator.Core.Rules
{
    /// <summary>
    /// This class provides shared attribute and rule checking methods.
    /// </summary>
    public class clsSummary
    {
        /// <summary>
        /// Summary rules (OBJECTTYPE.ATTRIBUTE|@ATTRIBUTE)
        /// </summary>
        public static Dictionary<string, string> SummaryRules = new Dictionary<string, string>();

        /// <summary>
        /// Get attributes corresponding to the summary rules that exist.
        /// attributes are represented as {name / value} pairs indexed by name.value.
        /// </summary>
        public static string GetAttributes(XmlNodeList xnl, string objectType)
        {
            StringBuilder sb        = new StringBuilder();
            string        name      = string.Empty;
            string        value     = string.Empty;

            foreach (XmlNode xn in xnl)
            {
                // Each node must carry @NAME and @VALUE. A missing one causes a
                // NullReferenceException.
                name       = xn.SelectSingleNode("@NAME").Value;
                // Every " AND " starts a new line in the summary. An empty value stays empty and
                // is skipped below.
                value      = xn.SelectSingleNode("@VALUE").Value.Replace(" AND ", "\n AND ");
                
                // Rule keys must be stored in upper case: objectType "mapping" with NAME "Sql
                // Query" looks up "MAPPING.SQL QUERY".
                string  key = string.Format("{0}.{1}", objectType.ToUpper(), name.ToUpper());

                name        = name.ToLower();

                // if there is a SUMMARIZATION RULE that matches this attribute and there is an ACTUAL VALUE
                if (value.Length > 0 && SummaryRules.ContainsKey(key))
                {
                    // "value" and "exists" are matched in any case. Any other rule text is a regex
                    // of expected values, and only values that do not match it are listed.
                    if (SummaryRules[key].ToLower().Equals("value"))
                    {
                        // if this is a GENERAL rule
                        sb.Append(string.Format("\n    {0} = {1}", name, value));
                    }
                    else if (SummaryRules[key].ToLower().Equals("exists"))
                    {
                        // if this is an EXISTENCE rule
                        sb.Append(string.Format("\n    {0} = {1}", name, "*EXISTS*"));
                    }
                    else if (value.Length > 0 && ! new Regex(SummaryRules[key]).Match(value).Success)
                    {
                        // if this is a REGULAR EXPRESSION rule            
                        sb.Append(string.Format("\n    {0} = {1}", name, value));
                    }
                }
            }

            // Returns an empty string when no attribute matched a rule. Otherwise every entry
            // starts with a newline and four spaces.
            return sb.ToString();
        }


        /// <summary>
        /// Get attributes corresponding to the summary rules that exist.
        /// attributes are represented as {name / value} pairs indexed by name.value.
        /// </summary>
        public static string GetAttributes2(XmlNode xnd, string objectType)
        {
            StringBuilder sb        = new StringBuilder();
            string        name      = string.Empty;
            string        value     = string.Empty;

            foreach (XmlAttribute xat in xnd.Attributes)
            {
                name       = xat.Name;
                value      = xat.Value;
                
                // The "@" separates XML-attribute rules from element rules: objectType "session"
                // with attribute SOME_FLAG looks up "SESSION.@SOME_FLAG" and is shown as "some
                // flag".
                string  key = string.Format("{0}.@{1}", objectType.ToUpper(), name.ToUpper());

                name        = name.Replace('_', ' ').ToLower();

                // if there is a SUMMARIZATION RULE that matches this attribute and there is an ACTUAL VALUE
                if (value.Length > 0 && SummaryRules.ContainsKey(key))
                {
                    if (SummaryRules[key].ToLower().Equals("value"))
                    {
                        // if this is a GENERAL rule
                        sb.Append(string.Format("\n    {0} = {1}", name, value));
                    }
                    else if (SummaryRules[key].ToLower().Equals("exists"))
                    {
                        // if this is an EXISTENCE rule
                        sb.Append(string.Format("\n    {0} = {1}", name, "*EXISTS*"));
                    }
                    else if (value.Length > 0 && ! new Regex(SummaryRules[key]).Match(value).Success)
                    {
                        // if this is a REGULAR EXPRESSION rule            
                        sb.Append(string.Format("\n    {0} = {1}", name, value));
                    }
                }
            }

            return sb.ToString();

        }
    }
}
