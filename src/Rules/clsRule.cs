/*
 * Checks one XML-defined attribute rule against nodes of a document and returns a list of
 * messages, each tagged with a level. The clsAttributeRule constructor reads the rule element's
 * type, path, value, level and msg. It strips the "not:" and "i:" prefixes from the value and
 * compiles the value's regular expression up front, unless the value is empty or contains "{{"
 * macros. ApplyRule selects nodes with the rule's XPath, relative to a node the caller supplies,
 * and then either runs an existence test or matches each node's value against the pattern. Each
 * failure becomes a clsResult holding the rule's RuleLevelEnum and a message, with "{{path}}"
 * macros filled in from the matched node's parent.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;

namespace iValidator.Core.Rules
{
    /// <summary>
    /// 
    /// </summary>
    public class clsResult
    {
        #region Instance Variables
        /// <summary>
        /// clsResult holds one finding, its severity and its text. Both are set only in the
        /// constructor and exposed read-only.
        /// </summary>
        private RuleLevelEnum _level;
        private string        _result;
        #endregion

        /// <summary>
        /// 
        /// </summary>
        public clsResult(RuleLevelEnum level, string result)
        {
            _level  = level;
            _result = result;
        }

        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public RuleLevelEnum Level
        {
            get
            {
                return _level;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Result
        {
            get
            {
                return _result;
            }
        }
        #endregion
    }


    /// <summary>
    /// 
    /// </summary>
    public class clsAttributeRule
    {
        #region Instance Variables

        /// <summary>
        /// The rule element itself, kept for ToString and for error reports that show the opening
        /// tag of its parent.
        /// </summary>
        private XmlNode         _xndRule;
        /// <summary>
        /// Set by a "not:" prefix. A pattern match then counts as the failure instead of the
        /// success.
        /// </summary>
        private bool            _isNegated;
        private bool            _isIgnoreCase;
        /// <summary>
        /// Computed from the raw value before any prefix is stripped, so a value of "not:" alone is
        /// not treated as empty.
        /// </summary>
        private bool            _isEmptyValue;
        private bool            _isMacroValue;
        private bool            _isMacroMsg;
        private bool            _isMsgDefined;
        /// <summary>
        /// True for "{EXISTS}" or "{!EXISTS}" in any letter case; _shouldExist says which of the
        /// two it is.
        /// </summary>
        private bool            _isExistenceTest;
        private bool            _shouldExist;
        /// <summary>
        /// Compiled in the constructor, or rebuilt for every node in ApplyRule when the value has
        /// macros. In that case the field holds the last pattern built.
        /// </summary>
        private Regex           _regexValue;
        // macros have one space between curly brackets and object path within.
        // example: [onfailure="{{../onFailureErrorWorkflow}}"]
        private char[]          _macroTrimChars;
        /// <summary>
        /// The lazy quantifier makes "{{a}} x {{b}}" yield two macros rather than one span from the
        /// first "{{" to the last "}}".
        /// </summary>
        private Regex           _macroRegex;

        /// <summary>
        /// The parent element's "type" attribute, trimmed and upper-cased.
        /// </summary>
        private string          _objectType;
        private string          _objectSubType;
        private string          _path;
        private string          _value;
        private string          _level;
        private string          _msg;
        #endregion

        /// <summary>
        /// 
        /// </summary>
        public clsAttributeRule(XmlNode xnd)
        {
            _xndRule         = xnd;
            // The parent's type and the rule's path, value and level attributes are required.
            // SelectSingleNode returns null for a missing attribute, so .Value throws and the rule
            // does not load.
            _objectType      = xnd.SelectSingleNode("../@type").Value.Trim().ToUpper();
            _path            = xnd.SelectSingleNode("@path").Value;
            _value           = xnd.SelectSingleNode("@value").Value;
            _level           = xnd.SelectSingleNode("@level").Value;
            _objectSubType   = clsUtility.GetXMLAttribute(xnd, "../@subtype");
            _msg             = clsUtility.GetXMLAttribute(xnd, "@msg");

            // The keywords are compared upper-cased, so "{exists}" also counts as an existence
            // test.
            _isExistenceTest = (_value.ToUpper() == "{EXISTS}" ||
                                _value.ToUpper() == "{!EXISTS}");
            _shouldExist     = (_value.ToUpper() == "{EXISTS}");

            _isEmptyValue    = _value.Length == 0;
            // Any "{{" marks a macro value. Such values are not compiled here because the pattern
            // depends on each matched node.
            _isMacroValue    = _value.Contains("{{");
            _isMacroMsg      = _msg.Contains("{{");

            _isMsgDefined    = _msg.Length > 0;

            // Existence rules have no fallback text, unlike pattern failures, which get a
            // generated message.
            if (_isExistenceTest && !_isMsgDefined)
            {
                throw new Exception(string.Format("A message is required for existence rules: {0}", ToString()));
            }

            // The macro pattern and trim characters are created only here, and ApplyRule reads
            // them only on its macro paths.
            if (_isMacroValue || _isMacroMsg)
            {
                _macroRegex     = new Regex(@"\{\{.+?\}\}");
                _macroTrimChars = new char[] {'{', '}', ' '};   
                // macros have one space between curly brackets and object path within.
                // example: [onfailure="{{../onFailureErrorWorkflow}}"]
            }

            // Prefix order matters: "not:i:abc" gives a negated, case-insensitive "abc", while
            // "i:not:abc" gives a case-insensitive pattern "not:abc".
            if (_value.StartsWith("not:"))
            {
                _isNegated  = true;
                _value      = _value.Substring(4).Trim();
            }

            if (_value.StartsWith("i:"))
            {
                _isIgnoreCase = true;
                _value        = _value.Substring(2).Trim();
            }

            // The prefixes are already stripped at this point, so the compiled pattern sees only
            // the expression itself.
            if (!_isEmptyValue && !_isMacroValue)
            {            
                if (_isIgnoreCase)
                {
                    _regexValue = new Regex(_value, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                }
                else
                {
                    _regexValue = new Regex(_value);
                }
            }
        }


        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public string ObjectType
        {
            get
            {
                return _objectType;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string ObjectSubType
        {
            get
            {
                return _objectSubType;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Path
        {
            get
            {
                return _path;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Value
        {
            get 
            {
                return _value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public RuleLevelEnum Level
        {
            get
            {
                // The comparison is exact and case-sensitive: "warn" maps to Warn, but "Warn"
                // falls through to Error.
                switch (_level)
                {
                    case "none":
                        return RuleLevelEnum.None;

                    case "info":
                        return RuleLevelEnum.Info;

                    case "warn":
                        return RuleLevelEnum.Warn;

                    default:    // "error" or other unexpected values
                        return RuleLevelEnum.Error;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Message
        {
            get
            {
                return _msg;
            }
        }
        #endregion Properties        

        /// <summary>
        /// 
        /// </summary>
        public List<clsResult> ApplyRule(string        context,
                                         XmlNode       xnd)
        {
            List<clsResult> results = new List<clsResult>();

            try
            {

            // Path is evaluated relative to xnd. An invalid XPath throws and ends up in the catch
            // block's Error result.
            XmlNodeList    xnl     = xnd.SelectNodes(Path);

            // When no node matches, only "{EXISTS}" reports a failure. "{!EXISTS}" and value rules
            // pass silently.
            if (xnl.Count == 0)
            {
                if (_isExistenceTest && _shouldExist)
                {
                    results.Add(new clsResult(Level, Message));
                }
            }
            else
            {
                foreach (XmlNode xn in xnl)
                {
                    if (_isExistenceTest)
                    {
                        // 1) {EXISTS} and !xn.Exists
                        // We should not find objects that do not exist
                        if (!_shouldExist)
                        {
                            // Does not exist, but shouldn't
                            string msg = Message;

                            // A macro such as "{{ @NAME }}" is trimmed to "@NAME" and selected on
                            // the parent of the matched node. Replace swaps every copy of that
                            // macro text, and the loop rescans from the start until no macro is
                            // left.
                            if (_isMsgDefined && _isMacroMsg)
                            {
                                XmlNode xndContext  = xn.SelectSingleNode("..");
                                Match   mMsg        = _macroRegex.Match(msg);

                                while (mMsg.Success)
                                {
                                    // A macro path that selects nothing returns null here, so the
                                    // call throws and the rule yields the catch block's Error
                                    // result.
                                    msg     = msg.Replace(mMsg.Value, xndContext.SelectSingleNode(mMsg.Value.Trim(_macroTrimChars)).Value);
                                    mMsg    = _macroRegex.Match(msg);
                                }
                            }

                            results.Add(new clsResult(Level, msg));
                        }

                        // 2) {EXISTS} and xn.Exists is an implicit result of the xpath query
                        // All of the results of success are implicitly the result here
                        // as the query was successfully made.  No action is needed on the result.
                    }
                    else
                    {
                        // 3) Ordinary testing of a constant regex value vs a value

                        XmlNode xndContext = xn.SelectSingleNode("..");

                        // just prior to test, macros need to be replaced with
                        // either CONSTANT values or UNMODIFIED values.
                        if (!_isEmptyValue && _isMacroValue)
                        {
                            // Values put into the pattern are passed through Regex.Escape so they
                            // match literally: a parent value "a.b" becomes "a\.b". Message macros
                            // are not escaped.
                            string macroValue   = _value;
                            Match  mMsg         = _macroRegex.Match(macroValue);

                            while (mMsg.Success)
                            {
                                macroValue      = macroValue.Replace(mMsg.Value, Regex.Escape(xndContext.SelectSingleNode(mMsg.Value.Trim(_macroTrimChars)).Value));
                                mMsg            = _macroRegex.Match(macroValue);
                            }

                            // The per-node pattern gets the same case option the constructor would
                            // have applied.
                            if (_isIgnoreCase)
                            {
                                _regexValue = new Regex(macroValue, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                            }
                            else
                            {
                                _regexValue = new Regex(macroValue);
                            }
                        }


                        // value="" and xn.value=="" NOOP
                        if (_isEmptyValue && xn.Value.Length == 0)
                        {
                            // An empty rule value together with an empty node value passes.
                            continue;
                        }


                        // value="" and xn.value!=""  OR  value != "" and NOT xml.value.match(value)   SPECIAL PROCESSING
                        // With NOT, a match of the value is the failure
                        if (_isEmptyValue ||
                            !_isNegated && !_regexValue.Match(xn.Value).Success ||
                             _isNegated &&  _regexValue.Match(xn.Value).Success)
                        {
                            // Reached when the rule value is empty but the node value is not, when
                            // a plain pattern fails to match, or when a negated pattern does
                            // match.
                            if (_isMsgDefined)
                            {
                                // xn.value("" or "SOMETHING") != (rule.value)
                                // (!_isEmptyValue or _isIgnoreCase) => rule value that does not match
                                string msg = Message;

                                // Expanded the same way as in the existence branch, against the
                                // matched node's parent.
                                if (_isMacroMsg)
                                {
                                    // macro replacement required
                                    Match mMsg = _macroRegex.Match(msg);
                                    while (mMsg.Success)
                                    {
                                        msg     = msg.Replace(mMsg.Value, xndContext.SelectSingleNode(mMsg.Value.Trim(_macroTrimChars)).Value);
                                        mMsg    = _macroRegex.Match(msg);
                                    }
                                }

                                results.Add(new clsResult(Level, msg));
                            }
                            else if (xndContext.Name == "TABLEATTRIBUTE" || xndContext.Name == "ATTRIBUTE")
                            {
                                // With no msg, TABLEATTRIBUTE and ATTRIBUTE parents are reported
                                // by their @NAME attribute. An empty rule value shows "<EXISTS>"
                                // and "<NOT SET>" in place of the node value and the pattern.
                                results.Add(new clsResult(Level, string.Format(
                                    "{0} = '{1}' is not equal to rule: '{2}'",
                                    xndContext.SelectSingleNode("@NAME").Value,
                                    this.Value.Equals(string.Empty) ? "<EXISTS>"  : xn.Value,
                                    this.Value.Equals(string.Empty) ? "<NOT SET>" : _regexValue.ToString()
                                    )));
                            }
                            else
                            {
                                // generic XML
                                results.Add(new clsResult(Level, string.Format(
                                    "{0} = '{1}' is not equal to rule: '{2}'",
                                    xn.Name,
                                    this.Value.Equals(string.Empty) ? "<EXISTS>"  : xn.Value,
                                    this.Value.Equals(string.Empty) ? "<NOT SET>" : _regexValue.ToString()
                                    )));
                            }
                        }
                        else
                        {
                            // do nothing, this is a successful rule scenario
                            continue;
                        }
                    }
                }
            }

            }catch(Exception x)
            {
                // Any exception becomes one Error result, and results added before the failure
                // stay in the list. The text holds the stack trace, the caller's context, the
                // opening tag of the rule's parent up to its first '>', the rule XML, the message
                // and the checked node's opening tag.
                string ctx = _xndRule.SelectSingleNode("..").OuterXml;
                results.Add(new clsResult(RuleLevelEnum.Error, string.Format("ApplyRule Error (Please forward to Jordan)\n\nlocation: {0}\n\ncontext: {1}\n\nrule: {2}{3}\n\nerror: {4}\n\nnode:{5}",
                    x.StackTrace, context, ctx.Substring(0,ctx.IndexOf('>') + 1), _xndRule.OuterXml, x.Message, xnd.OuterXml.Substring(0, xnd.OuterXml.IndexOf('>') + 1))));
            }

            return results;
        }

        /// <summary>
        /// 
        /// </summary>
        public override string ToString() 
        {
            // The rule's XML serves as its identity in messages, including the constructor's
            // missing-message error.
            return _xndRule.OuterXml;
        }
    }
}
