/*
 * Wraps one transformation element of a mapping, or a shortcut to one held in a repository folder.
 * A shortcut is resolved by BaseObject through the repository's folder and transformation
 * dictionaries. Type2, the HTML summaries and the router and union listings then read that
 * resolved target. Ports, groups and normalizer source fields are parsed lazily from child
 * elements into cached dictionaries that the summaries consume. Type strings are mapped to an
 * enum, abbreviations, export names and icon keys. Validate applies attribute rules chosen by
 * shortcut status, element name and Type2.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using iValidator.Core.Rules;

namespace iValidator.Core.Informatica
{
    public class clsInfTransformation : clsInfObjectBase
    {
        #region Constructor

        public clsInfTransformation(XmlNode xnd, clsInfObjectBase parent)
            : base(xnd, parent)
        {
        }

        #endregion

        #region Props

        public string Type
        {
            // Reads the TYPE attribute directly and requires it to exist. For a shortcut,
            // TransformationType and TypeAbbreviation read OBJECTSUBTYPE instead, and Type2
            // follows BaseObject.
            get { return XmlNode.SelectSingleNode("@TYPE").Value; }
        }

        public string TemplateName
        {
            get { return clsUtility.GetXMLAttribute(XmlNode, "@TEMPLATENAME"); }
        }

        /// <summary>
        /// Returns the TemplateName if Type is "Custom Transformation" - this allows for easier rules that do not differentiate between
        /// Standard and Custom Transformations.
        /// </summary>
        public string Type2
        {
            get
            {
                // Makes custom transformations such as "Union Transformation" match rules and
                // summaries by template name, as if they were standard types. A shortcut has no
                // TYPE of its own, so it takes the type of what it points to.
                if (IsShortCut) return ((clsInfTransformation)BaseObject).Type2;
                // Example: TYPE "Custom Transformation" with TEMPLATENAME "Union Transformation"
                // yields "Union Transformation". TYPE "Filter" yields "Filter" unchanged.
                if (Type.Equals("Custom Transformation")) return TemplateName;
                return Type;
            }
        }

        public string ShortcutObjectSubType
        {
            // Requires an OBJECTSUBTYPE attribute. TransformationType and TypeAbbreviation use it
            // in place of TYPE for shortcuts, so it is matched against the same type strings.
            get { return XmlNode.SelectSingleNode("@OBJECTSUBTYPE").Value; }
        }

        public TransformationTypeEnum TransformationType
        {
            get
            {
                string t;

                if (IsShortCut)
                {
                    t = ShortcutObjectSubType;
                }
                else
                {
                    t = Type;
                }

                // Matching is exact and case-sensitive, and any string not listed maps to Unknown.
                // IconKey turns Unknown into the Unknown icon, and ObjectSummary gives it no
                // type-specific section.
                switch (t)
                {
                    case "Aggregator":
                        return TransformationTypeEnum.Aggregator;
                    case "Application Source Qualifier":
                        return TransformationTypeEnum.ApplicationSourceQualifier;
                    case "App Multi-Group Source Qualifier":
                        return TransformationTypeEnum.AppMultiGroupSourceQualifier;
                    case "Expression":
                        return TransformationTypeEnum.Expression;
                    case "Custom Transformation":
                        return TransformationTypeEnum.CustomTransformation;
                    case "Filter":
                        return TransformationTypeEnum.Filter;
                    case "Input Transformation":
                        return TransformationTypeEnum.InputTransformation;
                    case "Joiner":
                        return TransformationTypeEnum.Joiner;
                    case "Lookup Procedure":
                        return TransformationTypeEnum.LookupProcedure;
                    case "Mapplet":
                        return TransformationTypeEnum.Mapplet;
                    case "Normalizer":
                        return TransformationTypeEnum.Normalizer;
                    case "Output Transformation":
                        return TransformationTypeEnum.OutputTransformation;
                    case "Rank":
                        return TransformationTypeEnum.Rank;
                    case "Router":
                        return TransformationTypeEnum.Router;
                    case "Sequence":
                        return TransformationTypeEnum.Sequence;
                    case "Sorter":
                        return TransformationTypeEnum.Sorter;
                    case "Source Definition":
                        return TransformationTypeEnum.SourceDefinition;
                    case "Source Qualifier":
                        return TransformationTypeEnum.SourceQualifier;
                    case "Stored Procedure":
                        return TransformationTypeEnum.StoredProcedure;
                    case "Target Definition":
                        return TransformationTypeEnum.TargetDefinition;
                    case "Update Strategy":
                        return TransformationTypeEnum.UpdateStrategy;
                    default:
                        return TransformationTypeEnum.Unknown;
                }
            }
        }

        public string TypeAbbreviation
        {
            get
            {
                string t;

                if (IsShortCut)
                {
                    t = ShortcutObjectSubType;
                }
                else
                {
                    t = Type;
                }

                // Uses the same source string as TransformationType but yields a short prefix.
                // Application, multi-group and plain source qualifiers all share "sq". Any string
                // not listed gives an empty string.
                switch (t)
                {
                    case "Aggregator":
                        return "agg";
                    case "Application Source Qualifier":
                        return "sq";
                    case "App Multi-Group Source Qualifier":
                        return "sq";
                    case "Expression":
                        return "exp";
                    case "Custom Transformation":
                        return "cust";
                    case "Filter":
                        return "fil";
                    case "Input Transformation":
                        return "in";
                    case "Joiner":
                        return "jnr";
                    case "Lookup Procedure":
                        return "lkp";
                    case "Mapplet":
                        return "mplt";
                    case "Normalizer":
                        return "nrm";
                    case "Output Transformation":
                        return "out";
                    case "Router":
                        return "rtr";
                    case "Sequence":
                        return "seq";
                    case "Sorter":
                        return "srt";
                    case "Source Definition":
                        return "src";
                    case "Source Qualifier":
                        return "sq";
                    case "Stored Procedure":
                        return "sp";
                    case "Target Definition":
                        return "tgt";
                    case "Update Strategy":
                        return "upd";
                    default:
                        return "";
                }
            }
        }

        public string TypeExportString
        {
            get
            {
                // Switches on Type only. Each result is the type string lowercased with spaces
                // replaced by underscores. Example: "Update Strategy" becomes "update_strategy",
                // and "App Multi-Group Source Qualifier" keeps its hyphen.
                switch (Type)
                {
                    case "Aggregator":
                        return "aggregator";
                    case "Application Source Qualifier":
                        return "application_source_qualifier";
                    case "App Multi-Group Source Qualifier":
                        return "app_multi-group_source_qualifier";
                    case "Custom Transformation":
                        return "custom_transformation";
                    case "Expression":
                        return "expression";
                    case "Filter":
                        return "filter";
                    case "Input Transformation":
                        return "input_transformation";
                    case "Joiner":
                        return "joiner";
                    case "Lookup Procedure":
                        return "lookup_procedure";
                    case "Mapplet":
                        return "mapplet";
                    case "Normalizer":
                        return "normalizer";
                    case "Output Transformation":
                        return "output_transformation";
                    case "Router":
                        return "router";
                    case "Sequence":
                        return "sequence";
                    case "Sorter":
                        return "sorter";
                    case "Source Qualifier":
                        return "source_qualifier";
                    case "Stored Procedure":
                        return "stored_procedure";
                    case "Update Strategy":
                        return "update_strategy";
                    default:
                        return string.Format("NOT YET IMPLEMENTED - {0}", Type);
                }
            }
        }

        public bool IsReusable
        {
            // Requires a REUSABLE attribute, and only the exact string "YES" counts as reusable.
            get { return XmlNode.SelectSingleNode("@REUSABLE").Value.Equals("YES"); }
        }

        /// <summary>
        /// Returns null when there is no parent. Otherwise the grandparent must be a
        /// clsInfRepository or the cast throws InvalidCastException. BaseObject reaches this only
        /// for shortcuts.
        /// </summary>
        private clsInfRepository Repository
        {
            get
            {
                if (Parent == null)
                {
                    return null;
                }
                return (clsInfRepository)Parent.Parent;
            }
        }

        #region BaseObject

        private clsInfTransformation _base;

        public override clsInfObjectBase BaseObject
        {
            get
            {
                // A non-shortcut is its own base, so callers can read BaseObject without first
                // checking IsShortCut.
                if (!IsShortCut) return this;

                if (_base == null)
                {
                    // Looks up the FOLDERNAME folder and then the REFOBJECTNAME transformation,
                    // both uppercased. The match is cached in _base, so later reads skip the
                    // lookup.
                    _base = Repository.Folders[XmlNode.SelectSingleNode("@FOLDERNAME").Value.ToUpper()].Transformations[XmlNode.SelectSingleNode("@REFOBJECTNAME").Value.ToUpper()];
                }

                return _base;
            }
        }

        #endregion

        /// <summary>
        /// Port cache built once from TRANSFORMFIELD children, with this transformation as each
        /// field's owner. Entries are keyed by clsInfField.Key, and a duplicate key makes Add
        /// throw.
        /// </summary>
        private Dictionary<string, clsInfField> _transformFields;

        public Dictionary<string, clsInfField> TransformFields
        {
            get
            {
                if (_transformFields == null)
                {
                    _transformFields = new Dictionary<string, clsInfField>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("TRANSFORMFIELD"))
                    {
                        clsInfField tf = new clsInfField(xnd, this);
                        _transformFields.Add(tf.Key, tf);
                    }
                }
                return _transformFields;
            }
        }

        /// <summary>
        /// Group cache built once from GROUP children and keyed by the group's Key. The router and
        /// union branches of both summaries iterate it.
        /// </summary>
        private Dictionary<string, clsInfTransformationGroup> _transformGroups;

        public Dictionary<string, clsInfTransformationGroup> TransformGroups
        {
            get
            {
                if (_transformGroups == null)
                {
                    _transformGroups = new Dictionary<string, clsInfTransformationGroup>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("GROUP"))
                    {
                        clsInfTransformationGroup tg = new clsInfTransformationGroup(xnd);
                        _transformGroups.Add(tg.Key, tg);
                    }
                }
                return _transformGroups;
            }
        }

        /// <summary>
        /// Built once from SOURCEFIELD children, the same way as TransformFields and with this
        /// transformation as owner. A duplicate key makes Add throw.
        /// </summary>
        private Dictionary<string, clsInfField> _normalizerSourceFields;

        public Dictionary<string, clsInfField> NormalizerSourceFields
        {
            get
            {
                if (_normalizerSourceFields == null)
                {
                    _normalizerSourceFields = new Dictionary<string, clsInfField>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("SOURCEFIELD"))
                    {
                        clsInfField tf = new clsInfField(xnd, this);
                        _normalizerSourceFields.Add(tf.Key, tf);
                    }
                }
                return _normalizerSourceFields;
            }
        }

        /// <summary>
        /// Not cached: a fresh list is built from the TABLEATTRIBUTE children on every read. It
        /// keeps document order and any duplicates.
        /// </summary>
        public List<clsInfProperty> Properties
        {
            get
            {
                var lp = new List<clsInfProperty>();

                foreach (XmlNode xndp in XmlNode.SelectNodes("TABLEATTRIBUTE"))
                {
                    lp.Add(new clsInfProperty(xndp));

                }

                return lp;

            }
        }

        public override string ObjectSummary
        {
            get
            {
                var sbpSummary = new StringBuilder();

                // Starts with the TABLEATTRIBUTE lines categorised by the raw Type, then appends a
                // section that depends on the type. Types without a case below get the attribute
                // lines only.
                sbpSummary.Append(clsSummary.GetAttributes(XmlNode.SelectNodes("TABLEATTRIBUTE"), Type));

                switch (TransformationType)
                {
                    case TransformationTypeEnum.Aggregator:
                        sbpSummary.Append("\n\nGroup By:");
                        foreach (clsInfField f in TransformFields.Values)
                        {
                            // Only ports whose ExpressionType is exactly GROUPBY are listed. The
                            // heading is written even when no port qualifies.
                            if (f.ExpressionType.Equals("GROUPBY"))
                            {
                                sbpSummary.Append(string.Format("\n  {0}", f.Name));
                            }
                        }
                        break;

                    case TransformationTypeEnum.Router:
                        foreach (clsInfTransformationGroup g in TransformGroups.Values)
                        {
                            // INPUT and OUTPUT/DEFAULT groups are skipped, and each remaining
                            // group is printed with its expression. ExpressionDisplay receives the
                            // total group count, including the skipped groups.
                            if (!g.Type.Equals("INPUT") && !g.Type.Equals("OUTPUT/DEFAULT"))
                            {
                                sbpSummary.Append(string.Format("\n\nGroup: {0}\n{1}", g.Name, g.ExpressionDisplay(TransformGroups.Count)));
                            }
                        }
                        break;

                    case TransformationTypeEnum.Sorter:
                        sbpSummary.Append("\n\nSort By:");
                        foreach (clsInfField f in TransformFields.Values)
                        {
                            if (f.IsSortKey)
                            {
                                // Each sort key is printed with its direction in brackets, in the
                                // dictionary's enumeration order.
                                sbpSummary.Append(string.Format("\n  {0} ({1})", f.Name, f.SortDirection));
                            }
                        }
                        break;

                    case TransformationTypeEnum.CustomTransformation:
                        // Only a union among the custom transformations gets a section here,
                        // listing every group whose Type is not OUTPUT.
                        if (Type2.Equals("Union Transformation"))
                        {
                            foreach (clsInfTransformationGroup g in TransformGroups.Values)
                            {
                                if (!g.Type.Equals("OUTPUT"))
                                {
                                    sbpSummary.Append(string.Format("\nGroup: {0}", g.Name));
                                }
                            }
                        }
                        break;
                }

                // Strips leading newlines so the text does not open with blank lines. Example: an
                // empty attribute section followed by "\n\nGroup By:" becomes "Group By:".
                return sbpSummary.ToString().TrimStart('\n');
            }
        }

        public string ObjectSummaryPropertiesAsHTML
        {
            get
            {
                var sbpHTML = new StringBuilder();

                var sbpProperties = new StringBuilder();

                // All content comes from the base object, so a shortcut lists its target's
                // properties and groups.
                clsInfTransformation tBase = (clsInfTransformation)BaseObject;

                foreach (XmlNode xnd in tBase.XmlNode.SelectNodes("TABLEATTRIBUTE"))
                {
                    string name = xnd.SelectSingleNode("@NAME").Value;
                    // Example: the value A = 1 AND B = 2 gets a line break inserted before AND, so
                    // the second condition starts on its own line. Only uppercase AND with spaces
                    // on both sides is split.
                    string value = xnd.SelectSingleNode("@VALUE").Value.Replace(" AND ", "\n AND ");
                    // A property is shown only when its value is non-empty and
                    // clsSummary.SummaryRules contains the key TYPE.NAME, both parts uppercased.
                    // Example: property Tracing Level on an Expression is looked up as
                    // EXPRESSION.TRACING LEVEL.
                    string lookupkey = string.Format("{0}.{1}", tBase.Type.ToUpper(), name.ToUpper());
                    if (value.Length > 0 && clsSummary.SummaryRules.ContainsKey(lookupkey))
                    {
                        sbpProperties.Append(string.Format("<tr><td>{0}</td><td>{1}</tr>\n", clsUtility.EncodeAsHTML(name), clsUtility.EncodeAsHTML(value)));
                    }
                }

                if (sbpProperties.Length > 0)
                {
                    sbpHTML.Append(string.Format("<table>\n<tr><th>properties</th><th>&nbsp;</th></tr>\n{0}\n</table>\n<br>\n", sbpProperties));
                }

                // Routers list their user groups with expressions, skipping INPUT and
                // OUTPUT/DEFAULT as ObjectSummary does. Unions get a single-column table of group
                // names.
                if (tBase.TransformationType == TransformationTypeEnum.Router)
                {
                    sbpHTML.Append("<table><tr><th>router groups</th><th>&nbsp;</th></tr>\n");
                    foreach (clsInfTransformationGroup group in tBase.TransformGroups.Values)
                    {
                        if (!group.Type.Equals("INPUT") && !group.Type.Equals("OUTPUT/DEFAULT"))
                        {
                            sbpHTML.Append(string.Format("<tr><td>{0}</td><td>{1}</td></tr>\n", clsUtility.EncodeAsHTML(group.Name), clsUtility.EncodeAsHTML(group.Expression)));
                        }
                    }
                    sbpHTML.Append("</table>\n<br>\n");
                }
                else if (tBase.TransformationType == TransformationTypeEnum.CustomTransformation && tBase.Type2.Equals("Union Transformation"))
                {
                    sbpHTML.Append("<table><tr><th>union groups</th></tr>\n");
                    foreach (clsInfTransformationGroup group in tBase.TransformGroups.Values)
                    {
                        if (!group.Name.Equals("OUTPUT"))
                        {
                            sbpHTML.Append(string.Format("<tr><td>{0}</td></tr>\n", clsUtility.EncodeAsHTML(group.Name), clsUtility.EncodeAsHTML(group.Expression)));
                        }
                    }
                    sbpHTML.Append("</table>\n<br>\n");
                }

                return sbpHTML.ToString();
            }
        }

        public override string ObjectSummaryAsHTML
        {
            get
            {
                var sbpResults = new StringBuilder();

                // A shortcut first prints its own name and description. The base's reusable header
                // follows, so a shortcut to a reusable transformation shows both blocks.
                if (IsShortCut)
                {
                    sbpResults.Append(string.Format("<strong>{0}</strong>&nbsp;(shortcut)<br><br>\n", clsUtility.EncodeAsHTML(Name)));

                    if (Description.Length > 0)
                    {
                        sbpResults.Append(string.Format("{0}<br><br>\n", clsUtility.EncodeAsHTML(Description)));
                    }
                }

                clsInfTransformation tBase = (clsInfTransformation)BaseObject;
                // For a non-shortcut, BaseObject is this object itself. So a reusable
                // transformation shows its own header here, and a non-reusable, non-shortcut one
                // returns an empty string.
                if (tBase.IsReusable)
                {
                    // The heading joins the base's parent name and the base's name with a dot.
                    sbpResults.Append(string.Format("<strong>{0}.{1}</strong>&nbsp;(reusable)<br><br>\n", clsUtility.EncodeAsHTML(tBase.Parent.Name), clsUtility.EncodeAsHTML(tBase.Name)));
                    if (tBase.Description.Length > 0)
                    {
                        sbpResults.Append(string.Format("{0}<br><br>\n", clsUtility.EncodeAsHTML(tBase.Description)));
                    }
                }

                return sbpResults.ToString();
            }
        }

        /// <summary>
        /// Maps an exact port-type string to a display class. INPUT/OUTPUT, INPUT/OUTPUT/MASTER and
        /// any unlisted string give "none". LOOKUP and LOCAL VARIABLE give "variable", while
        /// LOOKUP/OUTPUT and the other output forms give "output".
        /// </summary>
        private string PortTypeClass(string porttype)
        {
            switch (porttype)
            {
                case "INPUT":
                    return "input";
                case "OUTPUT":
                    return "output";
                case "INPUT/OUTPUT":
                    return "none";
                case "INPUT/OUTPUT/MASTER":
                    return "none";
                case "LOOKUP":
                    return "variable";
                case "LOOKUP/OUTPUT":
                    return "output";
                case "LOOKUP/RETURN/OUTPUT":
                    return "output";
                case "RETURN/OUTPUT":
                    return "output";
                case "LOCAL VARIABLE":
                    return "variable";
                case "GENERATED KEY/OUTPUT":
                    return "output";
                default:
                    return "none";
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.Transformation; }
        }

        #endregion

        public override void Validate()
        {
            Results.Clear();

            // Shortcuts are checked only against rules whose object type is "shortcut", whatever
            // they point to. No missing-rule warning is raised for them.
            if (IsShortCut)
            {
                foreach (clsAttributeRule attrRule in clsApp.Rules3.AttributeRules)
                {
                    if (attrRule.ObjectType.ToLower() == "shortcut")
                    {
                        foreach (clsResult r in attrRule.ApplyRule("clsInfTransformation.Validate:Shortcut", XmlNode))
                        {
                            Results.Add(r);
                        }
                    }
                }
            }
            else
            {
                // Records whether any rule matched, so that a type with no rules at all is
                // reported as a warning instead of passing without results.
                bool foundRule = false;

                foreach (clsAttributeRule attrRule in clsApp.Rules3.AttributeRules)
                {
                    // A rule's object type is compared with the XML element name, ignoring case.
                    // An empty sub-type applies to every transformation of that element.
                    if (attrRule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                    {
                        // the first expression checks Type2 specific rules (that is - Union Transformation, and so forth) - the second checks default rules
                        if (attrRule.ObjectSubType.ToLower() == Type2.ToLower() || attrRule.ObjectSubType.ToLower() == string.Empty)
                        {
                            foundRule = true;

                            foreach (clsResult r in attrRule.ApplyRule("clsInfTransformation.Validate:Non-Shortcut", XmlNode))
                            {
                                Results.Add(r);
                            }
                        }
                    }
                }

                // The warning names Type2, so a custom transformation is reported by its template
                // name.
                if (!foundRule)
                {
                    Results.Add(new clsResult(RuleLevelEnum.Warn, string.Format("Debug - No rules defined for {0} - Please forward details to Robin", Type2)));
                }
            }
        }

        public override string IconKey
        {
            get
            {
                string suffix;

                // TransformationType reads OBJECTSUBTYPE for shortcuts, so a shortcut gets its
                // target's icon with a Shortcut suffix. Enum values without a case of their own,
                // such as Mapplet and Rank, fall to Unknown.
                switch (TransformationType)
                {
                    case TransformationTypeEnum.Aggregator:
                        suffix = "Aggregator";
                        break;
                    case TransformationTypeEnum.ApplicationSourceQualifier:
                        suffix = "SourceQualifierApp";
                        break;
                    case TransformationTypeEnum.CustomTransformation:

                        // Custom transformations choose their icon by Type2, compared
                        // case-sensitively. Templates other than these two give Unknown.
                        if (Type2.Equals("Union Transformation"))
                        {
                            suffix = "Union";
                        }
                        else if (Type2.Equals("XML PARSER"))
                        {
                            suffix = "MidstreamXMLParser";
                        }
                        else
                        {
                            suffix = "Unknown";
                        }
                        break;
                    case TransformationTypeEnum.Expression:
                        suffix = "Expression";
                        break;
                    case TransformationTypeEnum.Filter:
                        suffix = "Filter";
                        break;
                    case TransformationTypeEnum.InputTransformation:
                        suffix = "Input";
                        break;
                    case TransformationTypeEnum.Joiner:
                        suffix = "Joiner";
                        break;
                    case TransformationTypeEnum.LookupProcedure:
                        suffix = "Lookup";
                        break;
                    case TransformationTypeEnum.Normalizer:
                        suffix = "Normalizer";
                        break;
                    case TransformationTypeEnum.OutputTransformation:
                        suffix = "Output";
                        break;
                    case TransformationTypeEnum.Router:
                        suffix = "Router";
                        break;
                    case TransformationTypeEnum.Sequence:
                        suffix = "SequenceGenerator";
                        break;
                    case TransformationTypeEnum.Sorter:
                        suffix = "Sorter";
                        break;
                    case TransformationTypeEnum.SourceQualifier:
                        suffix = "SourceQualifier";
                        break;
                    case TransformationTypeEnum.StoredProcedure:
                        suffix = "StoredProcedure";
                        break;
                    case TransformationTypeEnum.UpdateStrategy:
                        suffix = "UpdateStrategy";
                        break;
                    default:
                        suffix = "Unknown";
                        break;
                }

                // Example: a shortcut to a Filter gives TransFilterShortcut, and a Filter itself
                // gives TransFilter.
                if (IsShortCut)
                {
                    return string.Format("Trans{0}Shortcut", suffix);
                }
                return string.Format("Trans{0}", suffix);
            }
        }
    }

}
