/*
 * Represents a task placed inside a workflow and links it back to the task or session definition
 * it runs. The instance's parent is the workflow, and the workflow's parent is the folder.
 * AssociatedObject follows that chain and uses REUSABLE and TASKTYPE to pick the folder's or the
 * workflow's dictionaries. The instance's own overrides (its ATTRIBUTE, SESSIONEXTENSION and
 * CONFIGREFERENCE children) are parsed lazily into cached dictionaries. Both summaries, Validate
 * and ExtendedResult read those caches. Validate fills Results from the global rule set.
 * ExtendedResult then folds in the resolved definition's level, for non-reusable instances only.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using iValidator.Core.Rules;

namespace iValidator.Core.Informatica
{
    public class clsInfTaskInstance : clsInfObjectBase
    {
        #region Constructor

        public clsInfTaskInstance(XmlNode xnd, clsInfObjectBase parent)
            : base(xnd, parent)
        {
        }

        #endregion

        #region Props

        public bool IsReusable
        {
            // Reads the attribute through clsUtility.GetXMLAttribute, and only the exact string
            // "YES" yields true.
            get { return clsUtility.GetXMLAttribute(XmlNode, "@REUSABLE").Equals("YES"); }
        }

        /// <summary>
        /// Indicates whether the Workflow Manager runs this task when you run the workflow. 
        /// This is always YES for non-reusable tasks which are always enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return clsUtility.GetXMLAttribute(XmlNode, "@ISENABLED").Equals("YES"); }
        }

        public string TaskType
        {
            get { return clsUtility.GetXMLAttribute(XmlNode, "@TASKTYPE"); }
        }

        public string TaskName
        {
            get { return clsUtility.GetXMLAttribute(XmlNode, "@TASKNAME"); }
        }

        public string FailParentIfInstanceDidNotRun
        {
            get { return clsUtility.GetXMLAttribute(XmlNode, "@FAIL_PARENT_IF_INSTANCE_DID_NOT_RUN"); }
        }

        public string FailParentIfInstanceFails
        {
            get { return clsUtility.GetXMLAttribute(XmlNode, "@FAIL_PARENT_IF_INSTANCE_FAILS"); }
        }

        public string TaskTypeDotName
        {
            // Example: a TaskType of "Session" and a Name of "s_load" give "Session.s_load".
            get { return string.Format("{0}.{1}", TaskType, Name); }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.TaskInstance; }
        }

        #endregion

        public clsInfWorkflow Workflow
        {
            // Casts the parent, so an instance built with a parent that is not a clsInfWorkflow
            // throws InvalidCastException here. Folder relies on the same two-level chain, one
            // step further up.
            get { return (clsInfWorkflow)Parent; }
        }

        public clsInfFolder Folder
        {
            get { return (clsInfFolder)Parent.Parent; }
        }

        /// <summary>
        /// Holds the resolved definition. AssociatedObject, both summaries, IconKey, ExtendedResult
        /// and ExtendedResultsAsHTML all read it through the property.
        /// </summary>
        private clsInfObjectBase _associatedObject;
        public clsInfObjectBase AssociatedObject
        {
            get
            {
                // Cached only once resolved; when no match is found (for example a worklet, which
                // is not read) it stays null, and the lookup runs again on every read.
                if (_associatedObject == null)
                {
                    // TaskType is compared case-sensitively with "Session", and every other type
                    // is looked up among the plain tasks. All four lookups use TaskName
                    // uppercased, so they only find entries stored under upper-case keys.
                    if (TaskType.Equals("Session"))
                    {
                        if (IsReusable)
                        {
                            if (Folder.Sessions.ContainsKey(TaskName.ToUpper()))
                            {
                                // A reusable session is not returned as the folder's shared
                                // object. A new clsInfSession is built from that session's XML
                                // node and parent, with this instance passed as the third
                                // argument.
                                _associatedObject = new clsInfSession(Folder.Sessions[TaskName.ToUpper()].XmlNode, Folder.Sessions[TaskName.ToUpper()].Parent, this);
                            }
                        }
                        else
                        {
                            if (Workflow.Sessions.ContainsKey(TaskName.ToUpper()))
                            {
                                // Non-reusable sessions and tasks are defined inside the workflow
                                // itself, so the workflow's dictionary entry is returned as it is.
                                _associatedObject = Workflow.Sessions[TaskName.ToUpper()];
                            }
                        }
                    }
                    else
                    {
                        if (IsReusable)
                        {
                            if (Folder.Tasks.ContainsKey(TaskName.ToUpper()))
                            {
                                _associatedObject = Folder.Tasks[TaskName.ToUpper()];
                            }
                        }
                        else
                        {
                            if (Workflow.Tasks.ContainsKey(TaskName.ToUpper()))
                            {
                                _associatedObject = Workflow.Tasks[TaskName.ToUpper()];
                            }
                        }
                    }
                }

                return _associatedObject;
            }
        }

        /// <summary>
        /// Built once, on first read, from SESSIONEXTENSION children and then reused. Entries are
        /// keyed by clsInfSessionExtension.Key, and a duplicate key makes Add throw.
        /// </summary>
        private Dictionary<string, clsInfSessionExtension> _sessionExtensionOverrides;
        public Dictionary<string, clsInfSessionExtension> SessionExtensionOverrides
        {
            get
            {
                if (_sessionExtensionOverrides == null)
                {
                    _sessionExtensionOverrides = new Dictionary<string, clsInfSessionExtension>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("SESSIONEXTENSION"))
                    {
                        clsInfSessionExtension see = new clsInfSessionExtension(xnd);
                        _sessionExtensionOverrides.Add(see.Key, see);
                    }
                }
                return _sessionExtensionOverrides;
            }
        }

        /// <summary>
        /// Built once from ATTRIBUTE children. Keys keep their original case, unlike
        /// clsInfTask.Properties, so keys differing only in case coexist, while exact duplicates
        /// make Add throw.
        /// </summary>
        private Dictionary<string, clsInfProperty> _propertyOverrides;
        public Dictionary<string, clsInfProperty> PropertyOverrides
        {
            get
            {
                if (_propertyOverrides == null)
                {
                    _propertyOverrides = new Dictionary<string, clsInfProperty>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("ATTRIBUTE"))
                    {
                        clsInfProperty pot = new clsInfProperty(xnd);
                        _propertyOverrides.Add(pot.Key, pot);
                    }
                }
                return _propertyOverrides;
            }
        }

        /// <summary>
        /// Built once from CONFIGREFERENCE children and keyed by clsInfConfigReference.Key. A
        /// duplicate key makes Add throw.
        /// </summary>
        private Dictionary<string, clsInfConfigReference> _configReferenceOverrides;

        public Dictionary<string, clsInfConfigReference> ConfigReferenceOverrides
        {
            get
            {
                if (_configReferenceOverrides == null)
                {
                    _configReferenceOverrides = new Dictionary<string, clsInfConfigReference>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("CONFIGREFERENCE"))
                    {
                        clsInfConfigReference configReference = new clsInfConfigReference(xnd);
                        _configReferenceOverrides.Add(configReference.Key, configReference);
                    }
                }
                return _configReferenceOverrides;
            }
        }

        public override string ObjectSummaryAsHTML
        {
            get
            {
                // Only reusable instances get a header with their own name, description and
                // session-extension overrides. A non-reusable instance shows nothing but its
                // definition's HTML.
                StringBuilder sbp = new StringBuilder();

                if (IsReusable)
                {
                    sbp.Append(string.Format("<strong>{0}</strong>&nbsp;(reusable)<br>", clsUtility.EncodeAsHTML(Name)));

                    if (Description.Length > 0)
                    {
                        sbp.Append("<br><font color='purple'><strong>description</strong></font><br>\n");
                        sbp.Append(clsUtility.EncodeAsHTML(Description));
                        sbp.Append("<br>");
                    }

                    StringBuilder sbpOverrides = new StringBuilder();
                    foreach (clsInfSessionExtension extension in SessionExtensionOverrides.Values)
                    {
                        foreach (clsInfProperty p in extension.Properties.Values)
                        {
                            // Each row is labelled with the extension's SInstanceName and the
                            // property name. Example: SInstanceName SQ_A and property X give the
                            // label SQ_A.X.
                            sbpOverrides.Append(string.Format("<tr><td>{0}.{1}</td><td><font color='green'>{2}</font></td></tr>\n", clsUtility.EncodeAsHTML(extension.SInstanceName), clsUtility.EncodeAsHTML(p.Name), clsUtility.EncodeAsHTML(p.Value)));
                        }
                    }

                    if (sbpOverrides.Length > 0)
                    {
                        sbp.Append("<br><font color='purple'><strong>overrides</strong></font><br>\n");
                        sbp.Append(string.Format("<table>\n<tr><th>name</th><th>value</th></tr>\n{0}\n</table>\n<br>\n", sbpOverrides));
                    }
                    // The horizontal rule separates the instance's own section from the definition
                    // summary appended after it.
                    sbp.Append("<hr>");
                }

                // An unresolved AssociatedObject adds nothing.
                if (this.AssociatedObject != null) sbp.Append(this.AssociatedObject.ObjectSummaryAsHTML);

                return sbp.ToString();
            }
        }

        public override string ObjectSummary
        {
            get
            {

                var sbpSummary = new StringBuilder();

                // Unlike clsInfTask.ObjectSummary, nothing here returns early, so every instance,
                // start tasks included, produces a summary.
                sbpSummary.Append(string.Format("Task Instance Name: {0}", Name));

                if (Description.Length > 0)
                {
                    sbpSummary.Append("\n\n");
                    sbpSummary.Append(Description);
                }

                // GetAttributes2 receives the whole instance node rather than its ATTRIBUTE list.
                // The Settings heading appears only when it returns text.
                string result = clsSummary.GetAttributes2(XmlNode, "TaskInstance");
                if (result.Length > 0)
                {
                    sbpSummary.Append("\n\nSettings");
                    sbpSummary.Append(result);
                }

                // PropertyOverrides only decides whether the section appears at all. The text
                // comes from the raw ATTRIBUTE nodes, categorised as "Session" when TaskType is
                // "session" in any case, and as "Task" otherwise.
                if (PropertyOverrides.Count > 0)
                {
                    sbpSummary.Append("\n\nPROPERTY OVERRIDES");

                    if (TaskType.ToLower() == "session")
                    {
                        sbpSummary.Append(clsSummary.GetAttributes(XmlNode.SelectNodes("ATTRIBUTE"), "Session"));
                    }
                    else
                    {
                        sbpSummary.Append(clsSummary.GetAttributes(XmlNode.SelectNodes("ATTRIBUTE"), "Task"));
                    }

                }
                if (ConfigReferenceOverrides.Count > 0)
                {
                    sbpSummary.Append("\n\nCONFIG REFERENCE OVERRIDES");
                    // Each config reference contributes its own ATTRIBUTE children under the
                    // ConfigReference category, one after another in dictionary order.
                    foreach (clsInfConfigReference configReference in ConfigReferenceOverrides.Values)
                    {
                        sbpSummary.Append(clsSummary.GetAttributes(configReference.XmlNode.SelectNodes("ATTRIBUTE"),
                                                                   "ConfigReference"));
                    }
                }

                if (SessionExtensionOverrides.Count > 0)
                {
                    sbpSummary.Append("\n\nSESSION EXTENSION OVERRIDES");
                    // Three passes order the extensions by Type, with case ignored: readers first,
                    // then every type that is neither reader nor writer, then writers. Within each
                    // pass the dictionary's enumeration order is kept.
                    foreach (clsInfSessionExtension see in SessionExtensionOverrides.Values)
                    {
                        if (see.Type.ToLower().Equals("reader"))
                        {
                            sbpSummary.Append(see.ObjectSummary);
                        }
                    }
                    foreach (clsInfSessionExtension see in SessionExtensionOverrides.Values)
                    {
                        if (!see.Type.ToLower().Equals("reader") && !see.Type.ToLower().Equals("writer"))
                        {
                            sbpSummary.Append(see.ObjectSummary);
                        }
                    }
                    foreach (clsInfSessionExtension see in SessionExtensionOverrides.Values)
                    {
                        if (see.Type.ToLower().Equals("writer"))
                        {
                            sbpSummary.Append(see.ObjectSummary);
                        }
                    }
                }

                // Ends with the summary of the referenced definition, when it was resolved.
                if (AssociatedObject != null) sbpSummary.Append(AssociatedObject.BaseObject.ObjectSummary);

                return sbpSummary.ToString();
            }
        }

        public override string IconKey
        {
            get
            {
                // Only a session instance with a resolved definition gets a session icon. The cast
                // requires that definition to be a clsInfSession. Everything else falls back to
                // the base class's key.
                if (TaskType == "Session" && AssociatedObject != null)
                {

                    if (((clsInfSession)AssociatedObject).IsReusable) return "SessionReusable";
                    return "Session";

                }

                return base.IconKey;
            }
        }

        public override void Validate()
        {
            // Clearing first makes a repeated call replace the previous results instead of adding
            // to them.
            Results.Clear();

            foreach (clsAttributeRule attrRule in clsApp.Rules3.AttributeRules)
            {
                // A rule's object type is compared with the XML element name, ignoring case. Its
                // sub-type must then equal TaskType, also ignoring case, or be "all".
                if (attrRule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                {
                    if (attrRule.ObjectSubType.ToLower() == TaskType.ToLower() || attrRule.ObjectSubType.ToLower() == "all")
                    {
                        foreach (clsResult r in attrRule.ApplyRule("clsInfTaskInstance.Validate", XmlNode))
                        {
                            Results.Add(r);
                        }
                    }
                }
            }

            foreach (clsCustomRule customRule in clsApp.Rules3.CustomRules)
            {
                if (customRule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                {
                    // no_overrides is the only custom rule handled. It adds one result, at the
                    // rule's level, for each property override, each session-extension property
                    // and each config-reference property. Example: two ATTRIBUTE overrides plus
                    // one extension with three properties give five results.
                    if (customRule.Name == "no_overrides")
                    {
                        // pot = 'property override'
                        foreach (clsInfProperty pot in PropertyOverrides.Values)
                        {
                            Results.Add(new clsResult(customRule.Level, string.Format("Property Override: {0} = '{1}'", pot.Name, pot.Value)));
                        }

                        // see = 'session extension override'
                        foreach (clsInfSessionExtension see in SessionExtensionOverrides.Values)
                        {
                            // pi = 'property override instance'
                            foreach (clsInfProperty pi in see.Properties.Values)
                            {
                                Results.Add(new clsResult(customRule.Level, string.Format("Session Extension Override: {0}.{1} = '{2}'", see.SInstanceName, pi.Name, pi.Value)));
                            }
                        }

                        // configReferenceOverride
                        foreach (clsInfConfigReference configReferenceOverride in ConfigReferenceOverrides.Values)
                        {
                            foreach (clsInfProperty pi in configReferenceOverride.Properties.Values)
                            {
                                Results.Add(new clsResult(customRule.Level, string.Format("Config Reference override: {0}.{1} = '{2}'", configReferenceOverride.RefObjectName, pi.Name,pi.Value)));
                            }
                        }

                    }
                    else
                    {
                        // show error - we don't know how to apply this rule.
                        Results.Add(new clsResult(RuleLevelEnum.Error, string.Format("Unanticipated Custom Rule: {0}", customRule.Name)));
                    }
                }
            }
        }

        public override RuleLevelEnum ExtendedResult
        {
            get
            {
                // Results is copied into a new list, so appending the definition's level never
                // changes Results itself.
                var r = new List<clsResult>();

                foreach (clsResult r1 in Results)
                {
                    r.Add(r1);
                }

                // Only non-reusable instances take in their definition's level. A None level is
                // skipped because it adds nothing to the outcome, so a reusable definition is
                // judged on its own. An unresolved definition adds nothing.
                if ((!IsReusable) && (AssociatedObject != null) && (AssociatedObject.BaseObject.ExtendedResult != RuleLevelEnum.None))
                {
                    // The definition's level enters as a result with empty text.
                    // clsUtility.DetermineResult then derives the combined level from the whole
                    // list.
                    r.Add(new clsResult(AssociatedObject.BaseObject.ExtendedResult, ""));
                }

                return clsUtility.DetermineResult(r);
            }
        }

        public override string ExtendedResultsAsHTML()
        {
            StringBuilder sbpResults = new StringBuilder();

            // The definition's HTML is appended under exactly the condition ExtendedResult uses to
            // fold in its level.
            sbpResults.Append(ResultsAsHTML());

            if ((!IsReusable) && (AssociatedObject != null) && (AssociatedObject.BaseObject.ExtendedResult != RuleLevelEnum.None))
            {
                sbpResults.Append("<br>");
                sbpResults.Append(AssociatedObject.BaseObject.ExtendedResultsAsHTML());
            }

            return sbpResults.ToString();
        }
    }
}
