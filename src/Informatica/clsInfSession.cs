/*
 * Wraps one SESSION element and derives its folder, mapping, config reference, attribute
 * properties and transformation instances from the XML tree around it. Whether the session is
 * reusable decides how far up the tree its folder and mapping sit: one level for a reusable
 * session and two for a non-reusable one. Each transformation instance pairs itself with its
 * session extension. The HTML and text summaries walk those pairs and sort them by a numeric group
 * prefix, so that sources, qualifiers, targets and lookups appear in a fixed order. Validate
 * applies the application's attribute rules to the session node, its config node and every
 * connection reference of its extensions, and collects the outcomes in Results.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace iValidator.Core.Informatica
{
    public class clsInfSession : clsInfObjectBase
    {
        /// <summary>
        /// Kept exactly as passed to the constructor; the session never looks it up itself.
        /// </summary>
        clsInfTaskInstance _taskInstance;
        public clsInfMapping _mapping;

        public clsInfSession(XmlNode xnd, clsInfObjectBase parent, clsInfTaskInstance taskInstance)
            : base(xnd, parent)
        {
            _taskInstance = taskInstance;
        }

        #region properties

        /// <summary>
        /// Compares case-sensitively with "YES", so any other value, including "yes" or an empty
        /// one, reads as false.
        /// </summary>
        public bool IsValid { get { return (clsUtility.GetXMLAttribute(XmlNode, "@ISVALID").Equals("YES")); } }
        public bool IsReusable { get { return (clsUtility.GetXMLAttribute(XmlNode, "@REUSABLE").Equals("YES")); } }

        public clsInfFolder Folder
        {
            get
            {
                // A reusable session sits directly in its folder, while a non-reusable one sits
                // one level deeper, so its folder is the grandparent; the cast requires that
                // ancestor to be a clsInfFolder.
                if (IsReusable)
                    return (clsInfFolder)Parent;
                else
                    return (clsInfFolder)Parent.Parent;
            }
        }

        public clsInfTaskInstance TaskInstance { get { return _taskInstance; } }

        public string MappingName { get { return clsUtility.GetXMLAttribute(XmlNode, "@MAPPINGNAME"); } }

        public clsInfMapping Mapping
        {
            get
            {
                // Only a found mapping is cached; when no node matches, each later read searches
                // again and returns null.
                if (_mapping == null)
                {
                    XmlNode xndMapping = null;
                    // The relative paths mirror Folder: the mapping is a sibling of a reusable
                    // session and a sibling of a non-reusable session's parent.
                    if (IsReusable)
                        xndMapping = XmlNode.SelectSingleNode(String.Format("../MAPPING[@NAME='{0}']", MappingName));
                    else
                        xndMapping = XmlNode.SelectSingleNode(String.Format("../../MAPPING[@NAME='{0}']", MappingName));
                    if (xndMapping != null)
                    {
                        _mapping = new clsInfMapping(xndMapping, Folder);
                        // Gives the mapping a back-reference to the session that resolved it.
                        _mapping.Session = this;
                    }
                }
                return _mapping;
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.Session; }
        }

        public clsInfConfigReference ConfigReference
        {
            get
            {
                // A new wrapper is built on every read, so Validate and ObjectSummary each reparse
                // the CONFIGREFERENCE child, and Validate does so more than once.
                return new clsInfConfigReference(XmlNode.SelectSingleNode("CONFIGREFERENCE"));
            }
        }

        public Dictionary<String, clsInfProperty> Properties
        {
            get
            {
                Dictionary<String, clsInfProperty> dct = new Dictionary<String, clsInfProperty>();
                foreach (XmlNode xnd in XmlNode.SelectNodes("ATTRIBUTE"))
                {
                    clsInfProperty property = new clsInfProperty(xnd);
                    dct.Add(property.Key, property);
                }
                return dct;
            }
        }

        public Dictionary<String, clsInfSessTransformationInst> SessTransformationInsts
        {
            get
            {
                // Keys come from clsInfSessTransformationInst.Key, the uppercased type and
                // instance name; two instances whose type and name match when case is ignored make
                // Add throw.
                Dictionary<String, clsInfSessTransformationInst> dct = new Dictionary<String, clsInfSessTransformationInst>();
                foreach (XmlNode xnd in XmlNode.SelectNodes("SESSTRANSFORMATIONINST"))
                {
                    clsInfSessTransformationInst tInstance = new clsInfSessTransformationInst(xnd);
                    dct.Add(tInstance.Key, tInstance);
                }
                return dct;
            }
        }
        /// <summary>
        /// Builds the HTML block: a heading with name, reusability and mapping, an optional
        /// description, then one table row per transformation instance, made of a type cell, a
        /// summary cell and a detail cell assembled from up to five sections.
        /// </summary>
        public override string ObjectSummaryAsHTML
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(String.Format("<strong>{0}</strong>&nbsp;({1})<br>", 
                    clsUtility.EncodeAsHTML(Name),
                    IsReusable ? "reusable" : "non-reusable"));

                sb.Append(String.Format("(mapping = {0})<br>", 
                    clsUtility.EncodeAsHTML(MappingName)));

                // The description section and its heading appear only when the description is
                // non-empty.
                if (Description.Length>0)
                {
                    sb.Append("<br><font color='purple'><strong>session description</strong></font><br>\n");
                    sb.Append(clsUtility.EncodeAsHTML(Description));
                    sb.Append("<br>");
                }

                // Keyed by "group.type.name" so that rows come out grouped. The key cannot
                // collide, because the instance dictionary already rejects two instances with the
                // same type and name ignoring case, and the group digit follows from the type.
                SortedList<String, String> sorted = new SortedList<string, string>();

                foreach (clsInfSessTransformationInst tInst in SessTransformationInsts.Values)
                {
                    //--------------------------------------------
                    // Add-On Widget Details
                    //--------------------------------------------
                    StringBuilder detailPart = new StringBuilder();

                    //--------------------------------------------
                    // Transformation Details
                    //--------------------------------------------
                    StringBuilder transPart = new StringBuilder();

                    // Dots in the instance name become line breaks so that a dotted name stacks
                    // inside the summary cell.
                    transPart.Append(clsUtility.EncodeAsHTML(tInst.SInstanceName).Replace(".", "<br>"));
                    transPart.Append("<br>");

                    if (tInst.SessionExtension != null)
                    {
                        transPart.Append(String.Format("{0}<br>", tInst.SessionExtension.Name));

                        //-------------------------------------------
                        // Load Type
                        //-------------------------------------------
                        if (tInst.SessionExtension.Properties.ContainsKey("target load type"))
                            transPart.Append(String.Format("{0} Load<br>", tInst.SessionExtension.Properties["target load type"].Value));

                        //-------------------------------------------
                        // Truncate Type
                        //-------------------------------------------
                        if (tInst.SessionExtension.Properties.ContainsKey("truncate target table option"))
                            transPart.Append(tInst.SessionExtension.Properties["truncate target table option"].Value.Equals("YES") ? "Truncate<br>" : "Append<br>");

                        //-------------------------------------------
                        // Connection
                        //-------------------------------------------
                        foreach (clsInfConnectionReference cref in tInst.SessionExtension.ConnectionReferences)
                        {
                            // A connection reference may carry a name, a variable, both or
                            // neither, and each non-empty one gets its own line.
                            if (cref.ConnectionName.Length>0)
                                transPart.Append(String.Format("{0}<br>", cref.ConnectionName));

                            if (cref.Variable.Length>0)
                                transPart.Append(String.Format("{0}<br>", cref.Variable));
                        }

                    }

                    // Every section starts from an empty builder.
                    StringBuilder attribs;

                    //-------------------------------------------
                    // Properties
                    //-------------------------------------------
                    attribs = new StringBuilder();

                    // First detail section: the instance's own ATTRIBUTE properties, with the
                    // spaces in keys made non-breaking so each key stays on one line.
                    foreach (clsInfProperty prop in tInst.Properties.Values)
                        attribs.Append(String.Format("{0}&nbsp;=&nbsp;<font color='green'>{1}</font><br>",
                            prop.Key.Replace(" ", "&nbsp;"), clsUtility.EncodeAsHTML(prop.Value)));

                    if (attribs.Length > 0)
                        detailPart.Append(attribs);

                    //-------------------------------------------
                    // Session Extension Node Properties
                    //-------------------------------------------

                    attribs = new StringBuilder();

                    // Second section: the attributes of every child element other than ATTRIBUTE
                    // and PARTITION, each prefixed by its element name, so a child "X" with
                    // attribute "A" shows as "X.A".
                    foreach (XmlNode xnd in tInst.XmlNode.ChildNodes)
                    {
                        if (xnd.Name != "ATTRIBUTE" && xnd.Name != "PARTITION")
                        {
                            foreach (XmlAttribute att in xnd.Attributes)
                                attribs.Append(String.Format("{0}.{1}&nbsp;=&nbsp;<font color='green'>{2}</font><br>",
                                    xnd.Name, att.Name.Replace(" ", "&nbsp;"), clsUtility.EncodeAsHTML(att.Value)));
                        }
                    }

                    // A blank line separates sections only when text already precedes and the new
                    // section is non-empty, so an empty section leaves no gap.
                    if (detailPart.Length>0 && attribs.Length>0)
                        detailPart.Append("<br>");

                    if (attribs.Length > 0)
                        detailPart.Append(attribs);

                    if (tInst.SessionExtension != null)
                    {
                        //-------------------------------------------
                        // Session Extension Attributes
                        //-------------------------------------------
                        attribs = new StringBuilder();

                        // Third section: the extension element's own XML attributes; their heading
                        // is shown only when earlier detail exists.
                        foreach (XmlAttribute att in tInst.SessionExtension.XmlNode.Attributes)
                            attribs.Append(String.Format("{0}&nbsp;=&nbsp;<font color='green'>{1}</font><br>",
                                att.Name.Replace(" ", "&nbsp;"), clsUtility.EncodeAsHTML(att.Value)));

                        if (detailPart.Length > 0 && attribs.Length > 0)
                            detailPart.Append("<br><u>session extension attributes</u><br>");

                        if (attribs.Length > 0)
                            detailPart.Append(attribs);

                        //-------------------------------------------
                        // Session Extension Properties
                        //-------------------------------------------
                        attribs = new StringBuilder();

                        // Fourth section: the extension's ATTRIBUTE properties, again headed only
                        // when they follow earlier detail.
                        foreach (clsInfProperty prop in tInst.SessionExtension.Properties.Values)
                            attribs.Append(String.Format("{0}&nbsp;=&nbsp;<font color='green'>{1}</font><br>",
                                prop.Key.Replace(" ", "&nbsp;"), clsUtility.EncodeAsHTML(prop.Value)));

                        if (detailPart.Length > 0 && attribs.Length > 0)
                            detailPart.Append("<br><u>session extension properties</u><br>");

                        if (attribs.Length > 0)
                            detailPart.Append(attribs);

                        //-------------------------------------------
                        // Session Extension Node Properties
                        //-------------------------------------------

                        attribs = new StringBuilder();

                        // Fifth section: the attributes of the extension's child elements other
                        // than ATTRIBUTE, which includes its CONNECTIONREFERENCE children.
                        foreach (XmlNode xnd in tInst.SessionExtension.XmlNode.ChildNodes)
                        {
                            if (xnd.Name != "ATTRIBUTE")
                            {
                                foreach (XmlAttribute att in xnd.Attributes)
                                    attribs.Append(String.Format("{0}.{1}&nbsp;=&nbsp;<font color='green'>{2}</font><br>",
                                        xnd.Name, att.Name.Replace(" ", "&nbsp;"), clsUtility.EncodeAsHTML(att.Value)));
                            }
                        }

                        if (detailPart.Length > 0 && attribs.Length > 0)
                            detailPart.Append("<br><u>session extension other</u><br>");

                        if (attribs.Length > 0)
                            detailPart.Append(attribs);
                    }

                    string transType;

                    // Group digits fix the row order: 1 Source Definition, 2 Source Qualifier, 3
                    // any other type containing "Qualifier", 4 Target Definition, 5 everything
                    // else, and 6 Lookup Procedure, so lookups sort last. The checks run in order,
                    // so "Source Qualifier" takes 2 before the Contains test could give it 3.
                    if (tInst.TransformationType.Equals("Source Definition"))
                        transType = "1";
                    else if (tInst.TransformationType.Equals("Source Qualifier"))
                        transType = "2";
                    else if (tInst.TransformationType.Contains("Qualifier"))
                        transType = "3";
                    else if (tInst.TransformationType.Equals("Target Definition"))
                        transType = "4";
                    else if (tInst.TransformationType.Equals("Lookup Procedure"))
                        transType = "6";
                    else transType = "5";
                    // The type cell breaks at spaces, so "Target Definition" shows on two lines.
                    sorted.Add(String.Format("{0}.{1}.{2}", transType, tInst.TransformationType, tInst.SInstanceName),
                        String.Format("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>\n",
                        clsUtility.EncodeAsHTML(tInst.TransformationType).Replace(" ", "<br>"), 
                        transPart, detailPart));
                }

                sb.Append("<br><font color='purple'><strong>session transformation instances</strong></font><br>\n");

                // Rows are appended afterwards in SortedList order, that is by group digit, then
                // by type, then by instance name.
                sb.Append("<table>");
                sb.Append("<th>type</th>");
                sb.Append("<th>summary</th>");
                sb.Append("<th>detail</th></tr>\n");

                foreach (String s in sorted.Values)
                    sb.Append(s);

                sb.Append("</table>\n");

                return sb.ToString();
            }
        }

        public override string IconKey
        {
            // Reusable sessions get their own icon key.
            get { return IsReusable ? "SessionReusable" : "Session";}
        }

        #endregion

        #region methods

        public override void Validate()
        {
            // Results is cleared first so that repeated validation does not pile up earlier
            // outcomes.
            Results.Clear();

            //-----------------------------------------------
            // Session
            //-----------------------------------------------
            foreach (Rules.clsAttributeRule attRule in clsApp.Rules3.AttributeRules)
                if (attRule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                    foreach (Rules.clsResult result in attRule.ApplyRule("clsInfSession.Validate", XmlNode))
                        Results.Add(result);

            //-----------------------------------------------
            // Config
            //-----------------------------------------------
            if (ConfigReference.Config.XmlNode == null)
                Results.Add(new Rules.clsResult(Rules.RuleLevelEnum.Warn, "Error - Session Config NOT Found - Please forward to Chris"));
            else
            {
                // Reached only when the config reference resolved to a node; rules whose object
                // type is "config" run against that config node instead of the session node.
                foreach (Rules.clsAttributeRule attRule in clsApp.Rules3.AttributeRules)
                    if (attRule.ObjectType.ToLower() == "config")
                        foreach (Rules.clsResult result in attRule.ApplyRule("clsInfSession.Validate:ConfigReference.Config", ConfigReference.Config.XmlNode))
                            Results.Add(result);
            }

            //-----------------------------------------------
            // Session Extensions
            //-----------------------------------------------
            foreach (clsInfSessTransformationInst trans in SessTransformationInsts.Values)
                if (trans.SessionExtension != null)
                   foreach (Rules.clsAttributeRule attRule in clsApp.Rules3.AttributeRules)
                        if (attRule.ObjectType.ToLower() == trans.SessionExtension.XmlNode.Name.ToLower())
                            if (attRule.ObjectSubType.ToLower() == "connectionreference")
                                foreach (clsInfConnectionReference connRef in trans.SessionExtension.ConnectionReferences)
                                    foreach (Rules.clsResult result in attRule.ApplyRule("clsInfSession.Validate:SessionExtension.ConnectionReference", connRef.XmlNode))
                                        Results.Add(result);
        }

        /// <summary>
        /// Builds the plain-text report: a header line, names, the partition flag, the description,
        /// attribute sections and, last, the widget list of instances worth reporting.
        /// </summary>
        public override string ObjectSummary
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("\n\n");
                sb.Append(new String('*', 30));

                sb.Append(String.Format("\nSession Name: {0}", Name));
                sb.Append(String.Format("\nMapping Name: {0}", MappingName));

                bool isPartitioned = false;
                // Stops at the first instance with a PARTITION child, because one partitioned
                // instance marks the whole session.
                foreach (clsInfSessTransformationInst sessTrans in SessTransformationInsts.Values)
                {
                    isPartitioned = sessTrans.IsPartitioned;
                    if (isPartitioned)
                        break;
                }

                if (isPartitioned)
                    sb.Append(String.Format("\n\n*** PARTIONED SESSION ***"));

                if (Description.Length>0)
                {
                    sb.Append("\n\n");
                    sb.Append(Description);
                }

                // GetAttributes2 receives the session node itself, while GetAttributes below
                // receives only its ATTRIBUTE children; each section and its heading appear only
                // when the returned text is non-empty.
                String s = Rules.clsSummary.GetAttributes2(XmlNode, "Session");
                if (s.Length > 0)
                {
                    sb.Append("\n\nSESSION ATTRIBUTES");
                    sb.Append(s);
                }

                s = Rules.clsSummary.GetAttributes(XmlNode.SelectNodes("ATTRIBUTE"), "Session");
                if (s.Length > 0)
                {
                    sb.Append("\n\nSESSION PROPERTIES");
                    sb.Append(s);
                }

                s = ConfigReference.ObjectSummary;
                if (s.Length > 0)
                {
                    sb.Append("\n\nSESSION CONFIG REFERENCE");
                    sb.Append(s);
                }

                //----------------------------------------------
                // sort session transformation instances
                //----------------------------------------------
                sb.Append("\n\nSESSION WIDGETS");
                SortedList<String, clsInfSessTransformationInst> sorted = new SortedList<string, clsInfSessTransformationInst>();

                foreach (clsInfSessTransformationInst sessTransInst in SessTransformationInsts.Values)
                {
                    // Only instances that have an override or an extension are candidates for the
                    // widget list.
                    if (sessTransInst.IsPropertyOverride || sessTransInst.SessionExtension!=null)
                    {
                        // 1 = reader, 2 = writer, 3 = property override
                        int order = 0;

                        // A reader extension gets group 1 only when the instance is not a Source
                        // Definition. A Source Definition reader with overrides falls through to
                        // 3, and one without overrides gets 0 and is left out. For example, Source
                        // Qualifier "SQ_A" with a reader extension is keyed "1.Source
                        // Qualifier.SQ_A".
                        if (sessTransInst.SessionExtension!=null && sessTransInst.SessionExtension.Type.ToLower().Equals("reader") && sessTransInst.TransformationType.ToLower()!="source definition")
                            order = 1;
                        else if (sessTransInst.SessionExtension != null && sessTransInst.SessionExtension.Type.ToLower().Equals("writer"))
                            order = 2;
                        else if (sessTransInst.IsPropertyOverride)
                            order = 3;
                        
                        // Instances still at 0, such as an extension of another type without
                        // overrides, are dropped from the summary.
                        if (order>0)
                            sorted.Add(String.Format("{0}.{1}.{2}", order, sessTransInst.TransformationType,sessTransInst.SInstanceName),sessTransInst);
                    }
                }

                // Each widget appends its own summary, which in turn includes its extension's
                // summary.
                foreach (clsInfSessTransformationInst sessTransInst in sorted.Values)
                     sb.Append(sessTransInst.ObjectSummary);


                return sb.ToString();
            }
        }

        #endregion
    }
}
