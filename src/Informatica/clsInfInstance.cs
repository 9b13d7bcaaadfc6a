/*
 * Wraps one instance element from a mapping's XML and reads its attributes on demand: type, names,
 * reuse flag and override properties. AssociatedObject resolves the instance to the definition it
 * points at, looking in the owning mapping for local transformations and in the owning folder for
 * reusable transformations, sources, targets and mapplets. Fields, the text and HTML summaries,
 * the icon key, the port table and validation all go through that lookup. The parent chain is
 * expected to be mapping, then folder, then repository. Validate fills Results from attribute and
 * custom rules, which ExtendedResult and ExtendedResultsAsHTML merge with the base object's
 * results for local instances.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using iValidator.Core.Rules;

#endregion

namespace iValidator.Core.Informatica
{
    /// <summary>
    /// acts as a wrapper for XMLInstance object, read-only
    /// </summary>
    public class clsInfInstance : clsInfObjectBase
    {
        #region members

        /// <summary>
        /// Lazily built cache behind Fields. It stays null until the first read, and after that it
        /// is reused for the life of the object.
        /// </summary>
        private Dictionary<string, clsInfField> _fields;

        #endregion

        #region constructors

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="xnd"></param>
        /// <param name="parent"></param>
        public clsInfInstance(XmlNode xnd, clsInfObjectBase parent) : base(xnd, parent) {}

        #endregion

        #region overrides and readonly instance properties

        /// <summary>
        /// Uppercased "type.name" pair. For example, TRANSFORMATION_TYPE "Expression" and Name
        /// "exp_Calc" give "EXPRESSION.EXP_CALC", so keys compare without regard to the case used
        /// in the XML.
        /// </summary>
        public override string Key
        {
            get { return string.Format("{0}.{1}", TransformationTypeAsString, Name).ToUpper(); }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.Instance; }
        }

        /// <summary>
        /// Returns an empty string when the DBDNAME attribute is absent. TransformationName relies
        /// on that to decide whether to add a prefix.
        /// </summary>
        private string DbdName
        {
            get
            {
                if (XmlNode.SelectSingleNode("@DBDNAME") == null)
                    return string.Empty;
                return XmlNode.SelectSingleNode("@DBDNAME").Value;
            }
        }

        /// <summary>
        /// Same composition as Key but keeps the original casing, so "Expression.exp_Calc" stays as
        /// written.
        /// </summary>
        public string TransformationTypeDotName
        {
            get { return string.Format("{0}.{1}", TransformationTypeAsString, Name); }
        }

        /// <summary>
        /// A missing REUSABLE attribute counts as reusable. Instances without the attribute, such
        /// as many sources and targets, therefore take the reusable branches in the summaries and
        /// the icon key.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                if (XmlNode.SelectSingleNode("@REUSABLE") == null)
                    return true;
                // Exact, case-sensitive comparison, so "NO", "yes" or any other value gives false.
                return XmlNode.SelectSingleNode("@REUSABLE").Value.Equals("YES");
            }
        }

        /// <summary>
        /// as string source/target/etc
        /// </summary>
        private string TypeAsString
        {
            // Requires the TYPE attribute on the node, because SelectSingleNode is dereferenced
            // without a null check.
            get { return XmlNode.SelectSingleNode("@TYPE").Value; }
        }

        /// <summary>
        /// get the instance type enum
        /// </summary>
        public InfInstanceTypeEnum Type
        {
            get
            {
                // Matches the raw attribute exactly and case-sensitively. Any value not listed
                // here, including a lowercase variant, maps to Unknown, and AssociatedObject then
                // returns null for it.
                switch (TypeAsString)
                {
                    case "SOURCE":
                        return InfInstanceTypeEnum.Source;
                    case "TARGET":
                        return InfInstanceTypeEnum.Target;
                    case "TRANSFORMATION":
                        return InfInstanceTypeEnum.Transformation;
                    case "MAPPLET":
                        return InfInstanceTypeEnum.Mapplet;
                    default:
                        return InfInstanceTypeEnum.Unknown;
                }
            }
        }

        /// <summary>
        /// as string: sorter, expression, etc
        /// </summary>
        public string TransformationTypeAsString
        {
            // Requires the TRANSFORMATION_TYPE attribute. TransformationType, TypeAbbreviation,
            // Key and the summaries all read this string.
            get { return XmlNode.SelectSingleNode("@TRANSFORMATION_TYPE").Value; }
        }

        /// <summary>
        /// transformation type as enum object
        /// </summary>
        public TransformationTypeEnum TransformationType
        {
            get
            {
                // The labels must match the XML text exactly, including spaces and hyphens. "App
                // Multi-Group Source Qualifier" is an example of a label that has to match
                // character for character.
                switch (TransformationTypeAsString)
                {
                    case "Aggregator":
                        return TransformationTypeEnum.Aggregator;
                    case "Application Source Qualifier":
                        return TransformationTypeEnum.ApplicationSourceQualifier;
                    case "App Multi-Group Source Qualifier":
                        return TransformationTypeEnum.AppMultiGroupSourceQualifier;
                    case "Custom Transformation":
                        return TransformationTypeEnum.CustomTransformation;
                    case "Expression":
                        return TransformationTypeEnum.Expression;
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

        /// <summary>
        /// returns "lkp" for a lookup, etc.
        /// </summary>
        public string TypeAbbreviation
        {
            get
            {
                // All three source qualifier labels share "sq". Rank has no case here, so it
                // returns an empty string, as any unlisted label does.
                switch (TransformationTypeAsString)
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

        /// <summary>
        /// transformation name as used by informatica, which prefixes the dbd for instances, grr!
        /// </summary>
        public string TransformationName
        {
            get
            {
                // When a DBD name is present it is prefixed. For example, DBDNAME "ORA" and
                // TRANSFORMATION_NAME "CUSTOMERS" give "ORA.CUSTOMERS", which is the form
                // AssociatedObject uppercases and looks up in the folder dictionaries.
                if (DbdName.Length == 0)
                    return XmlNode.SelectSingleNode("@TRANSFORMATION_NAME").Value;
                return string.Format("{0}.{1}", DbdName, XmlNode.SelectSingleNode("@TRANSFORMATION_NAME").Value);
            }
        }

        /// <summary>
        /// easy way to get this!
        /// </summary>
        public clsInfRepository Repository
        {
            // Assumes the parent chain instance, mapping, folder, repository. A different
            // hierarchy makes these casts throw InvalidCastException.
            get { return (clsInfRepository) Parent.Parent.Parent; }
        }

        /// <summary>
        /// easy way to get to!
        /// </summary>
        public clsInfFolder Folder
        {
            // Two levels up from the instance. Validate reaches the same folder through
            // Mapping.Folder instead.
            get { return (clsInfFolder) Parent.Parent; }
        }

        /// <summary>
        /// easy way to get to
        /// </summary>
        public clsInfMapping Mapping
        {
            get { return (clsInfMapping) Parent; }
        }

        /// <summary>
        /// get the base object that this object refers to
        /// </summary>
        public clsInfObjectBase AssociatedObject
        {
            get
            {
                // The branch is chosen by instance type and reusability. Non-reusable
                // transformations are defined inside the mapping, while reusable ones, sources,
                // targets and mapplets are defined at folder level.
                if (Type == InfInstanceTypeEnum.Transformation && !IsReusable)
                {
                    // Dictionary keys are the uppercased transformation names, so the name is
                    // uppercased before both the ContainsKey check and the indexer.
                    if (Mapping.Transformations.ContainsKey(TransformationName.ToUpper()))
                        return Mapping.Transformations[TransformationName.ToUpper()];
                }
                else if (Type == InfInstanceTypeEnum.Transformation && IsReusable)
                {
                    if (Folder.Transformations.ContainsKey(TransformationName.ToUpper()))
                        return Folder.Transformations[TransformationName.ToUpper()];
                }
                else if (Type == InfInstanceTypeEnum.Source)
                {
                    if (Folder.Sources.ContainsKey(TransformationName.ToUpper()))
                        return Folder.Sources[TransformationName.ToUpper()];
                }
                else if (Type == InfInstanceTypeEnum.Target)
                {
                    if (Folder.Targets.ContainsKey(TransformationName.ToUpper()))
                        return Folder.Targets[TransformationName.ToUpper()];
                }
                else if (Type == InfInstanceTypeEnum.Mapplet)
                {
                    if (Folder.Mapplets.ContainsKey(TransformationName.ToUpper()))
                        return Folder.Mapplets[TransformationName.ToUpper()];
                }
                // Reached when the name is not found or the type is Unknown. Callers that
                // dereference AssociatedObject need a non-null result here.
                return null;
            }
        }

        /// <summary>
        /// get all of the fields associated with this ojbect, source, target or transformation
        /// </summary>
        public Dictionary<string, clsInfField> Fields
        {
            get
            {
                // Built only on the first read. Later changes to the underlying definitions are
                // not reflected until a new instance object is created.
                if (_fields == null)
                {
                    _fields = new Dictionary<string, clsInfField>();
                    /// if this instance references a mapping then, this is a special case, we need to get fields from inside the mapping, specifically mapplet transformation instances' fields
                    if (AssociatedObject.BaseObject is clsInfMapping)
                    {
                        // When the base object is a mapping, only the fields of its
                        // transformations whose type is Mapplet are collected; all other
                        // transformations inside it are skipped.
                        foreach (var transformation in ((clsInfMapping) AssociatedObject.BaseObject).Transformations.Values)
                        {
                            if (transformation.TransformationType == TransformationTypeEnum.Mapplet)
                            {
                                foreach (var field in transformation.TransformFields.Values)
                                {
                                    // Dictionary.Add throws ArgumentException if two collected
                                    // fields share a Key, so keys must be unique across every
                                    // gathered transformation.
                                    _fields.Add(field.Key, field);
                                }
                            }
                        }
                    }
                        /// for sources,targets,transformations are where fields are cached
                        /// 
                        /// when we refer to a source, we have to get to the source'sfields
                    else if (AssociatedObject.BaseObject is clsInfSource)
                    {
                        // Each branch copies the cached field dictionary of the base definition
                        // under the same keys. If the base object matches none of the four types,
                        // the dictionary stays empty.
                        foreach (var field in ((clsInfSource) AssociatedObject.BaseObject).SourceFields.Values)
                        {
                            _fields.Add(field.Key, field);
                        }
                    }
                        /// when we refer to a target, we have to get to the target's fields
                    else if (AssociatedObject.BaseObject is clsInfTarget)
                    {
                        foreach (var field in ((clsInfTarget) AssociatedObject.BaseObject).TargetFields.Values)
                        {
                            _fields.Add(field.Key, field);
                        }
                    }
                        /// when we refer to a transformation, we have to get to the transformation's fields
                    else if (AssociatedObject.BaseObject is clsInfTransformation)
                    {
                        foreach (var field in ((clsInfTransformation) AssociatedObject.BaseObject).TransformFields.Values)
                        {
                            _fields.Add(field.Key, field);
                        }
                    }
                }

                // Returns the same dictionary instance on every call, so callers that modify it
                // change the cache.
                return _fields;
            }
        }

        /// <summary>
        /// get the descriptions from the instance and the things that it refers to
        /// </summary>
        public string MappingDescription
        {
            get
            {
                string line;
                // Builds a plain-text description from the instance's own summary, followed by the
                // base definition's summary when that one is not empty.
                var tooltip = new StringBuilder();
                /// my instance data
                line = ObjectSummary;
                if (line.Length > 0)
                {
                    tooltip.Append(line);
                }
                /// either a source/target/trans format object
                line = AssociatedObject.BaseObject.ObjectSummary;
                // The 40-dash separator is added only in front of a non-empty base summary. If the
                // instance summary is empty, the result starts with a newline.
                if (line.Length > 0)
                {
                    tooltip.Append("\n");
                    tooltip.Append(new string('-', 40));
                    tooltip.Append("\n");
                    tooltip.Append(line);
                }
                return tooltip.ToString();
            }
        }

        public override string ObjectSummaryAsHTML
        {
            get
            {
                // Three layouts are possible: a reusable instance of a shortcut (instance,
                // shortcut, base object), a reusable instance (instance, reusable object), or a
                // local instance (instance only). The overrides table follows in every case.
                var instanceDescriptions = new StringBuilder();
                /// this instance is reusable and a shortcut but there are other reusable objects in between this instance and the object it actually refers to
                if (IsReusable && AssociatedObject.IsShortCut)
                {
                    // For example, "<strong>lkp_Cust</strong> (lookup procedure transformation
                    // shortcut instance)<br>", built from the lowercased transformation type and
                    // instance type.
                    instanceDescriptions.Append(string.Format("<strong>{0}</strong> ({1} {2} shortcut instance)<br>", Name.EncodeAsHTML(), TransformationTypeAsString.ToLower(), TypeAsString.ToLower()));
                    /// append instance description
                    if (Description != AssociatedObject.Description)
                    {
                        if (Description.Length > 0)
                        {
                            instanceDescriptions.Append(Description.EncodeAsHTML());
                            instanceDescriptions.Append("<br><br>");
                        }
                    }
                    // The shortcut line uses the object type enum name in lowercase rather than
                    // the XML attributes.
                    instanceDescriptions.Append(string.Format("<strong>{0}</strong> ({1} shortcut)<br>", AssociatedObject.Name.EncodeAsHTML(), AssociatedObject.ObjectType.ToString().ToLower()));
                    /// append instance -> mapping shortcut description
                    if (AssociatedObject.Description != AssociatedObject.BaseObject.Description)
                    {
                        if (AssociatedObject.Description.Length > 0)
                        {
                            instanceDescriptions.Append(AssociatedObject.Description.EncodeAsHTML());
                            instanceDescriptions.Append("<br><br>");
                        }
                    }
                    // The base object is qualified by its parent's name, giving "parent.name" for
                    // the definition the shortcut finally resolves to.
                    instanceDescriptions.Append(string.Format("<strong>{0}.{1}</strong> (referenced {2})<br>", AssociatedObject.BaseObject.Parent.Name.EncodeAsHTML(), AssociatedObject.BaseObject.Name.EncodeAsHTML(), AssociatedObject.BaseObject.ObjectType.ToString().ToLower().EncodeAsHTML()));
                    if (AssociatedObject.BaseObject.Description.Length > 0)
                    {
                        instanceDescriptions.Append(AssociatedObject.BaseObject.Description.EncodeAsHTML());
                        instanceDescriptions.Append("<br><br>");
                    }
                }
                    /// this instance is reusable but does not refer to a base object further, does not refer to a shortcut
                else if (IsReusable)
                {
                    // Reusable, non-shortcut case. The reusable object's own description is always
                    // appended when non-empty, but the instance description only when it differs.
                    instanceDescriptions.Append(string.Format("<strong>{0}</strong> (reusable {1} {2} instance)<br>", Name.EncodeAsHTML(), TransformationTypeAsString.ToLower(), TypeAsString.ToLower()));
                    if (Description != AssociatedObject.Description)
                    {
                        if (Description.Length > 0)
                        {
                            instanceDescriptions.Append(Description.EncodeAsHTML());
                            instanceDescriptions.Append("<br><br>");
                        }
                    }
                    instanceDescriptions.Append(string.Format("<strong>{0}</strong> (reusable {1})<br>", AssociatedObject.Name.EncodeAsHTML(), AssociatedObject.ObjectType.ToString().ToLower()));
                    if (AssociatedObject.Description.Length > 0)
                    {
                        instanceDescriptions.Append(AssociatedObject.Description.EncodeAsHTML());
                        instanceDescriptions.Append("<br><br>");
                    }
                }
                    /// local transformations do not have an added descriptions
                else
                {
                    // A local instance has no separate definition to describe, so only its own
                    // name, types and description appear.
                    instanceDescriptions.Append(string.Format("<strong>{0}</strong> ({1} {2} local instance)<br>", Name.EncodeAsHTML(), TransformationTypeAsString.ToLower(), TypeAsString.ToLower()));
                    if (Description.Length > 0)
                    {
                        instanceDescriptions.Append(Description.EncodeAsHTML());
                        instanceDescriptions.Append("<br>");
                    }
                }
                // Adds a blank line before the overrides table. In the local branch it follows the
                // single <br> appended after the description.
                instanceDescriptions.Append("<br>");
                /// tooltip parameter overrides
                /// add them
                var instanceOverrides = new StringBuilder();
                // Properties parses the XML again on each access. Every TABLEATTRIBUTE child
                // becomes one name and value row.
                foreach (var property in Properties)
                {
                    instanceOverrides.Append(string.Format("<tr><td>{0}</td><td>{1}</tr>\n", property.Name.EncodeAsHTML(), property.Value.EncodeAsHTML()));
                }
                // The table, including its header row, is emitted only when at least one override
                // row was built.
                if (instanceOverrides.Length > 0)
                {
                    instanceDescriptions.Append(string.Format("<table>\n<tr><th>instance overrides</th><th>&nbsp;</th></tr>\n{0}\n</table>\n<br>\n", instanceOverrides));
                }
                return instanceDescriptions.ToString();
            }
        }

        public override string ObjectSummary
        {
            get
            {
                // Plain-text counterpart of ObjectSummaryAsHTML with the same three branches. A
                // rule of 40 dots introduces each description, and a rule of 40 dashes separates
                // the levels.
                var instanceDescriptions = new StringBuilder();
                /// this instance is reusable and a shortcut but there are other reusable objects in between this instance and the object it actually refers to
                if (IsReusable && AssociatedObject.IsShortCut)
                {
                    // For example, "lkp_Cust(lookup procedure transformation shortcut instance)".
                    // Unlike the other branches, this format has no space before the parenthesis.
                    instanceDescriptions.Append(string.Format("{0}({1} {2} shortcut instance)\n", Name, TransformationTypeAsString.ToLower(), TypeAsString.ToLower()));

                    /// append instance description
                    if (Description != AssociatedObject.Description)
                    {
                        if (Description.Length > 0)
                        {
                            instanceDescriptions.Append(new string('.', 40));
                            instanceDescriptions.Append("\n");
                            instanceDescriptions.Append(Description);
                            instanceDescriptions.Append("\n");
                        }
                    }
                    instanceDescriptions.Append(new string('-', 40));
                    instanceDescriptions.Append("\n");
                    instanceDescriptions.Append(string.Format("{0}({1} shortcut)\n", AssociatedObject.Name, AssociatedObject.ObjectType.ToString().ToLower()));

                    /// append instance -> mapping shortcut description
                    if (AssociatedObject.Description != AssociatedObject.BaseObject.Description)
                    {
                        if (AssociatedObject.Description.Length > 0)
                        {
                            instanceDescriptions.Append(new string('.', 40));
                            instanceDescriptions.Append("\n");
                            instanceDescriptions.Append(AssociatedObject.Description);
                            instanceDescriptions.Append("\n");
                        }
                    }
                    instanceDescriptions.Append(new string('-', 40));
                    instanceDescriptions.Append("\n");
                    // Last level of the shortcut chain: the definition's parent name and its own
                    // name, joined by a dot.
                    instanceDescriptions.Append(string.Format("{0}.{1} (referenced {2})\n", AssociatedObject.BaseObject.Parent.Name, AssociatedObject.BaseObject.Name, AssociatedObject.BaseObject.ObjectType.ToString().ToLower()));

                    if (AssociatedObject.BaseObject.Description.Length > 0)
                    {
                        instanceDescriptions.Append(new string('.', 40));
                        instanceDescriptions.Append("\n");
                        instanceDescriptions.Append(AssociatedObject.BaseObject.Description);
                        instanceDescriptions.Append("\n");
                    }
                }
                    /// this instance is reusable but does not refer to a base object further, does not refer to a shortcut
                else if (IsReusable)
                {
                    instanceDescriptions.Append(string.Format("{0} (reusable {1} {2} instance)\n", Name, TransformationTypeAsString.ToLower(), TypeAsString.ToLower()));

                    if (Description != AssociatedObject.Description)
                    {
                        if (Description.Length > 0)
                        {
                            instanceDescriptions.Append(new string('.', 40));
                            instanceDescriptions.Append("\n");
                            instanceDescriptions.Append(Description);
                            instanceDescriptions.Append("\n");
                        }
                    }
                    instanceDescriptions.Append(new string('-', 40));
                    instanceDescriptions.Append("\n");
                    instanceDescriptions.Append(string.Format("{0} (reusable {1})\n", AssociatedObject.Name, AssociatedObject.ObjectType.ToString().ToLower()));

                    if (AssociatedObject.Description.Length > 0)
                    {
                        instanceDescriptions.Append(new string('.', 40));
                        instanceDescriptions.Append("\n");
                        instanceDescriptions.Append(AssociatedObject.Description);
                        instanceDescriptions.Append("\n");
                    }
                }
                    /// local transformations do not have an added descriptions
                else
                {
                    instanceDescriptions.Append(string.Format("{0} ({1} {2} local instance)\n", Name, TransformationTypeAsString.ToLower(), TypeAsString.ToLower()));
                    // Local instances list only their own description, under a dotted rule.
                    if (Description.Length > 0)
                    {
                        instanceDescriptions.Append(new string('.', 40));
                        instanceDescriptions.Append("\n");
                        instanceDescriptions.Append(Description);
                        instanceDescriptions.Append("\n");
                    }
                }
                /// tooltip parameter overrides
                if (Properties.Count > 0)
                {
                    instanceDescriptions.Append(new string('-', 40));
                    instanceDescriptions.Append("\n");
                    instanceDescriptions.Append("!!! INSTANCE OVERRIDES !!!\n");
                    /// add them
                    foreach (var property in Properties)
                    {
                        instanceDescriptions.Append(string.Format("{0} = {1}\n", property.Name, property.Value));
                    }
                }
                // TrimEnd removes the trailing newline left by the last appended line, so
                // MappingDescription can join summaries without blank gaps.
                return instanceDescriptions.ToString().TrimEnd();
            }
        }

        /// <summary>
        /// wrapper for parameter overrides/mapping variable overrides where they exist
        /// </summary>
        public List<clsInfProperty> Properties
        {
            get
            {
                // A new list is built on every read and nothing is cached, so repeated reads cost
                // one XPath query each.
                var properties = new List<clsInfProperty>();
                // The relative XPath selects only direct TABLEATTRIBUTE children of this instance
                // element; deeper descendants are not included.
                foreach (XmlNode xnd in XmlNode.SelectNodes("TABLEATTRIBUTE"))
                {
                    properties.Add(new clsInfProperty(xnd));
                }
                return properties;
            }
        }

        /// <summary>
        /// for loading pictures and showing if adding to mapping dialog
        /// </summary>
        /// <returns></returns>
        public bool IsDisconnected
        {
            get
            {
                // Compares connector instance names to Name with ordinal, case-sensitive Equals.
                // It returns false on the first connector that touches this instance in either
                // direction, and true when there are no connectors or none match.
                foreach (clsInfConnector connector in Mapping.Connectors)
                {
                    /// is the object receiving data
                    if (connector.ToInstance.Equals(Name))
                    {
                        return false;
                    }
                    /// is the object sending data
                    if (connector.FromInstance.Equals(Name))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public override void Validate()
        {
            // Clearing first keeps repeated Validate calls from piling up duplicate results.
            Results.Clear();
            /// apply standard attribute rules
            foreach (var rule in clsApp.Rules3.AttributeRules)
            {
                // Attribute rules apply when their ObjectType equals the XML element name,
                // ignoring case. Matching rules run against this instance's node, and their
                // results are copied into Results.
                if (rule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                {
                    foreach (var result in rule.ApplyRule("clsInfInstance.Validate", XmlNode))
                    {
                        Results.Add(result);
                    }
                }
            }
            /// apply custom rules
            foreach (var rule in clsApp.Rules3.CustomRules)
            {
                if (rule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                {
                    // Custom rules are dispatched by name. Any name without a case below adds an
                    // Error result instead of being ignored.
                    switch (rule.Name)
                    {
                        // Applies to source instances outside folders whose name starts with "DM":
                        // if the resolved object is not a shortcut, a result is added. Target
                        // instances are checked the same way in the next case.
                        case "shortcut_non_dm_sources":
                            /// must be a shortcut if it is a source and the mapping isnt in the DM folder
                            if (!Mapping.Folder.Name.StartsWith("DM") && Type == InfInstanceTypeEnum.Source && !this.AssociatedObject.IsShortCut)
                            {
                                Results.Add(new clsResult(rule.Level, "source is not a shortcut"));
                            }
                            break;
                        case "shortcut_non_dm_targets":
                            /// must be a shortcut if it is a target and the mapping isnt in the DM folder
                            if (!Mapping.Folder.Name.StartsWith("DM") && Type == InfInstanceTypeEnum.Target && !this.AssociatedObject.IsShortCut)
                            {
                                Results.Add(new clsResult(rule.Level, "target is not a shortcut"));
                            }
                            break;
                        case "unconnected_input":
                            /// is an input port that is not connected
                            if (TransformationTypeAsString == rule.Value && !IsDisconnected)
                            {
                                // Runs only when the transformation type equals the rule's Value
                                // and the instance has at least one connector. An instance with no
                                // connectors at all is skipped rather than reported port by port.
                                // The cast requires the base object to be a transformation.
                                foreach (clsInfField f in ((clsInfTransformation)this.AssociatedObject.BaseObject).TransformFields.Values)
                                {
                                    // The connector key is "type.instance.field" with its original
                                    // casing. For example, "Expression.exp_Calc.IN_ID" must be
                                    // present in ConnectorsToKeys for the input port IN_ID to
                                    // count as connected.
                                    if (f.IsPortTypeInput && !Mapping.ConnectorsToKeys.Contains(string.Format("{0}.{1}.{2}", TransformationTypeAsString, Name, f.Name)))
                                    {
                                        Results.Add(new clsResult(rule.Level, string.Format("Unconnected Input Port: {0}", f.Name)));
                                    }
                                }
                            }
                            break;
                        case "unconnected_output":
                            /// is an output port that is not connected
                            if (TransformationTypeAsString == rule.Value && !IsDisconnected)
                            {
                                foreach (clsInfField f in ((clsInfTransformation)this.AssociatedObject.BaseObject).TransformFields.Values)
                                {
                                    // Mirror of the input check. Output ports are looked up in
                                    // ConnectorsFromKeys using the same "type.instance.field" key.
                                    if (f.IsPortTypeOutput && !Mapping.ConnectorsFromKeys.Contains(string.Format("{0}.{1}.{2}", TransformationTypeAsString, Name, f.Name)))
                                    {
                                        Results.Add(new clsResult(rule.Level, string.Format("Unconnected Output Port: {0}", f.Name)));
                                    }
                                }
                            }
                            break;
                        case "no_overrides":
                            // Each override property produces its own result, carrying the name
                            // and the quoted value.
                            foreach (clsInfProperty property in Properties)
                            {
                                Results.Add(new clsResult(rule.Level, string.Format("Instance Override: {0} = '{1}'", property.Name, property.Value)));
                            }
                            break;
                        default:
                            // Uses Error level regardless of the rule's configured level.
                            Results.Add(new clsResult(RuleLevelEnum.Error, string.Format("Unanticipated Custom Rule: {0}", rule.Name)));
                            break;
                    }
                }
            }
        }

        public override RuleLevelEnum ExtendedResult
        {
            get
            {
                // Starts with this instance's own results. Local, non-shortcut instances also pull
                // in their base definition's results, because that definition exists only for this
                // mapping.
                var results = new List<clsResult>();
                /// current objects rules results
                foreach (var rule in Results)
                {
                    results.Add(rule);
                }
                /// if instance, and ref to a base object other than a shortcut, grab these results as well
                if (!IsReusable && !AssociatedObject.IsShortCut)
                {
                    foreach (var rule in AssociatedObject.BaseObject.Results)
                    {
                        results.Add(rule);
                    }
                }
                // DetermineResult reduces the combined list to the single level reported for the
                // instance.
                return results.DetermineResult();
            }
        }

        public override string ExtendedResultsAsHTML()
        {
            var html = new StringBuilder();
            // The instance's own results are shown only when IsReportResults is set.
            if (IsReportResults)
            {
                html.Append("<br>");
                html.Append(ResultsAsHTML());
            }
            // Uses the same local, non-shortcut condition as ExtendedResult, plus the base
            // object's own IsReportResults flag.
            if (!IsReusable && !AssociatedObject.IsShortCut && AssociatedObject.BaseObject.IsReportResults)
            {
                html.Append("<br>");
                html.Append(AssociatedObject.BaseObject.ResultsAsHTML());
            }
            return html.ToString();
        }

        public override string IconKey
        {
            get
            {
                // Built in two steps: a base name from the instance type (prefixed "Trans" for
                // transformations), then a "Shortcut" or "Reusable" suffix. For example, a
                // reusable lookup that is not a shortcut gives "TransLookupReusable", and a
                // shortcut source gives "SourceShortcut".
                string suffix;
                if (Type == InfInstanceTypeEnum.Source)
                {
                    suffix = "Source";
                }
                else if (Type == InfInstanceTypeEnum.Target)
                {
                    suffix = "Target";
                }
                else if (Type == InfInstanceTypeEnum.Mapplet)
                {
                    suffix = "Mapplet";
                }
                else if (Type == InfInstanceTypeEnum.Transformation)
                {
                    switch (TransformationType)
                    {
                        case TransformationTypeEnum.Aggregator:
                            suffix = "Aggregator";
                            break;
                        case TransformationTypeEnum.ApplicationSourceQualifier:
                            suffix = "SourceQualifierApp";
                            break;
                        case TransformationTypeEnum.CustomTransformation:
                            // Custom transformations are told apart by the base transformation's
                            // Type2 value: "Union Transformation" and "XML PARSER" have their own
                            // icons, and anything else becomes "Unknown".
                            if (((clsInfTransformation)this.AssociatedObject.BaseObject).Type2.Equals("Union Transformation"))
                            { suffix = "Union"; }
                            else if (((clsInfTransformation)this.AssociatedObject.BaseObject).Type2.Equals("XML PARSER"))
                            { suffix = "MidStreamXMLParser"; }
                            else
                            { suffix = "Unknown"; }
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
                        // Enum values without a case here, such as Rank, Mapplet and the
                        // definition types, fall through to "Unknown" and so become
                        // "TransUnknown".
                        default:
                            suffix = "Unknown";
                            break;
                    }
                    // The "Trans" prefix is applied only to transformation instances, after the
                    // switch has chosen the base name.
                    suffix = string.Format("Trans{0}", suffix);
                }
                else
                {
                    suffix = "Unknown";
                }
                // Shortcut takes precedence over reusable. Because a missing REUSABLE attribute
                // counts as reusable, a non-shortcut source without that attribute gets
                // "SourceReusable".
                if (AssociatedObject.IsShortCut)
                {
                    suffix = string.Format("{0}Shortcut", suffix);
                }
                else if (IsReusable)
                {
                    suffix = string.Format("{0}Reusable", suffix);
                }
                return suffix;
            }
        }

        /// <summary>
        /// generates formatted data table for use on instance mapping display
        /// </summary>
        public DataTable InstanceConnectionsAsDataTable()
        {
            // One entry per field of this instance, keyed by the field's Name. The mapping's
            // connectors then fill in the incoming and outgoing ends of each entry.
            var details = new Dictionary<string, clsInstanceFieldConnection>();
            /// create collection
            foreach (var f in Fields.Values)
            {
                var d = new clsInstanceFieldConnection();
                d.instanceField = f;
                // Keyed by Name rather than Key, so the connector field names used as indexers
                // below must match with the same casing. A missing name throws
                // KeyNotFoundException.
                details.Add(f.Name, d);
            }
            /// fill in collection details
            foreach (var connector in Mapping.Connectors)
            {
                /// this is a target field for a source
                if (connector.ToInstance.Equals(Name))
                {
                    // When several connectors feed the same field, each one overwrites the
                    // incoming source, so the last connector wins.
                    details[connector.ToField].SourceInstanceName = connector.FromInstance;
                    // The other instance's Fields dictionary is keyed by field Key, so the
                    // connector field name is uppercased to match it.
                    details[connector.ToField].sourceField = Mapping.Instances[connector.FromInstanceKey].Fields[connector.FromField.ToUpper()];
                }
                /// this is a source field with a target
                if (connector.FromInstance.Equals(Name))
                {
                    details[connector.FromField].TargetInstanceName = connector.ToInstance;
                    // Outgoing links accumulate, because one output port can feed many targets.
                    // TargetInstanceName holds the last target instance seen.
                    details[connector.FromField].targetFields.Add(Mapping.Instances[connector.ToInstanceKey].Fields[connector.ToField.ToUpper()]);
                }
            }
            /// build display datatable
            var dt = new DataTable();
            // Four display columns: incoming source, port type, a multi-line port description, and
            // outgoing targets.
            dt.Columns.Add("incoming");
            dt.Columns.Add("porttype");
            dt.Columns.Add("port");
            dt.Columns.Add("outgoing");
            foreach (var idf in details.Values)
            {
                var row = dt.NewRow();
                row["incoming"] = idf.SourceFieldDisplay;
                row["porttype"] = idf.instanceField.PortType;
                var port = new StringBuilder();
                // The port cell starts as name, full data type and port type on separate lines.
                // Type-specific markers and the expression are appended after that.
                port.Append(string.Format("{0}\n{1}\n{2}", idf.instanceField.Name, idf.instanceField.FullDataType, idf.instanceField.PortType));
                switch (TransformationType)
                {
                    case TransformationTypeEnum.Aggregator:
                        if (idf.instanceField.IsGroupBy)
                        {
                            port.Append("\n(group by)");
                        }
                        break;
                    case TransformationTypeEnum.Sorter:
                        if (idf.instanceField.IsSortKey)
                        {
                            // Sort direction is lowercased, so a sort key with direction
                            // "ASCENDING" shows as "(sort ascending)".
                            port.Append(string.Format("\n(sort {0})", idf.instanceField.SortDirection.ToLower()));
                        }
                        break;
                    case TransformationTypeEnum.Router:
                        // Router ports always show their group name in parentheses, even when it
                        // is empty.
                        port.Append(string.Format("\n({0})", idf.instanceField.Group));
                        break;
                }
                // A trimmed expression is added after a blank line, and only when it is non-empty.
                if (idf.instanceField.Expression.Trim().Length > 0)
                {
                    port.Append("\n\n");
                    port.Append(idf.instanceField.Expression.Trim());
                }
                row["port"] = port.ToString();
                row["outgoing"] = idf.TargetFieldsDisplay;
                dt.Rows.Add(row);

            }

            return dt;
        }

        /// <summary>
        /// Maps a port type string to one of four class names: input, output, variable or none.
        /// Combined input/output types and unlisted values get "none", pure lookup ports count as
        /// variables, and lookup or return outputs count as outputs.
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

        #endregion
    }
}
