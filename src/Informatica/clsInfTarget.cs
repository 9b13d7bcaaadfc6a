/*
 * Wraps a TARGET element, which may be a shortcut to a target definition in another folder.
 * BaseObject resolves a shortcut once through the repository's folders and caches it, and
 * TargetFields is parsed once and cached. The type, flat-file format and schema mapping are reread
 * from the node for the text summary. The HTML summary shows the shortcut itself, if any, then the
 * resolved base definition with its parent's name, and Validate applies the attribute rules whose
 * object type matches the element name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace iValidator.Core.Informatica
{
    public class clsInfTarget : clsInfObjectBase
    {
        #region private

        private clsInfTarget _base;
        private Dictionary<String, clsInfField> _targetFields;

        #endregion

        #region constructor

        public clsInfTarget(XmlNode xnd,clsInfObjectBase parent)
            : base(xnd,parent)
        {
        }

        #endregion

        #region properties

        public override clsInfObjectBase BaseObject
        {
            get
            {
                if (!IsShortCut)
                    return this;

                // Unlike sources, targets are looked up by REFOBJECTNAME alone, uppercased, inside
                // the folder named by FOLDERNAME. Repository is null when Parent is null, so a
                // shortcut needs its parent chain in place.
                if (_base == null)
                    _base = Repository.Folders[XmlNode.SelectSingleNode("@FOLDERNAME").Value.ToUpper()].Targets[XmlNode.SelectSingleNode("@REFOBJECTNAME").Value.ToUpper()];

                return _base;
            }

        }

        /// <summary>
        /// Casts the target's grandparent to the repository; the cast throws if that ancestor is of
        /// another type.
        /// </summary>
        private clsInfRepository Repository { get { return (Parent == null) ? null : (clsInfRepository)Parent.Parent; } }

        public Dictionary<String, clsInfField> TargetFields
        {
            get
            {
                if (_targetFields == null)
                {
                    // Filled on first access only; a second TARGETFIELD that yields the same key
                    // makes Add throw.
                    _targetFields = new Dictionary<string, clsInfField>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("TARGETFIELD"))
                    {
                        clsInfField field = new clsInfField(xnd,this);
                        _targetFields.Add(field.Key, field);
                    }
                }
                return _targetFields;
            }
        }

        /// <summary>
        /// Reading Value requires the DATABASETYPE attribute to exist on the node.
        /// </summary>
        public string DatabaseType { get { return XmlNode.SelectSingleNode("@DATABASETYPE").Value; } }

        public override string ObjectSummary
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(String.Format("type: {0}", DatabaseType));

                if (SchemaMapping.Length > 0)
                    sb.Append(String.Format("\ndata map: {0}", SchemaMapping));

                // Only the exact text "Flat File" adds format lines; a file counts as delimited
                // only when DELIMITED is "YES", and anything else is reported as fixed width.
                if (DatabaseType.Equals("Flat File"))
                {
                    XmlNode flatFile = XmlNode.SelectSingleNode("FLATFILE");

                    if (flatFile.SelectSingleNode("@DELIMITED").Value.Equals("YES"))
                    {
                        sb.Append("\nformat: Delimited");
                        sb.Append(String.Format("\ndelimiters: {0}", flatFile.SelectSingleNode("@DELIMITERS").Value));
                        sb.Append(String.Format("\nquote char: {0}", flatFile.SelectSingleNode("@QUOTE_CHARACTER").Value));
                    }
                    else
                        sb.Append("\nformat: Fixed-Width");

                    sb.Append(String.Format("\nskip rows: {0}", flatFile.SelectSingleNode("@SKIPROWS").Value));
                }

                return sb.ToString();
            }
        }

        public String SchemaMapping
        {
            get
            {
                XmlNode schemaName = XmlNode.SelectSingleNode("METADATAEXTENSION[@NAME='Schema Name']");
                XmlNode mapName = XmlNode.SelectSingleNode("METADATAEXTENSION[@NAME='Map Name']");

                // Empty unless both the Schema Name and Map Name extensions exist; values "DW" and
                // "M1" yield "DW.M1".
                if (schemaName == null || mapName == null)
                    return string.Empty;
                else
                    return String.Format("{0}.{1}", schemaName.SelectSingleNode("@VALUE").Value, mapName.SelectSingleNode("@VALUE").Value);
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.Target; }
        }

        public override string ObjectSummaryAsHTML
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                if (IsShortCut)
                {
                    sb.Append(String.Format("<strong>{0}</strong>&nbsp;(shortcut)<br><br>\n", clsUtility.EncodeAsHTML(Name)));
                    if (Description.Length > 0)
                        sb.Append(String.Format("{0}<br><br>\n", clsUtility.EncodeAsHTML(Description)));
                }

                // BaseObject yields this for a non-shortcut and an entry from a folder's Targets
                // for a shortcut, so both paths give a clsInfTarget for the cast.
                clsInfTarget target = (clsInfTarget)BaseObject;

                // Puts the name of the base's parent ahead of the base name.
                sb.Append(String.Format("<strong>{0}.{1}</strong><br><br>\n", clsUtility.EncodeAsHTML(target.Parent.Name),clsUtility.EncodeAsHTML(target.Name)));

                if (target.Description.Length > 0)
                    sb.Append(String.Format("{0}<br><br>\n", clsUtility.EncodeAsHTML(target.Description)));

                return sb.ToString();
            }
        }

        public override string IconKey
        {
            get { return IsShortCut ? "TargetShortcut" : "Target"; }
        }

        #endregion

        #region methods

        public override void Validate()
        {
            Results.Clear();

            // Both branches run the same rules; only the context label passed to ApplyRule tells a
            // shortcut from a non-shortcut.
            if (IsShortCut)
            {

                foreach (Rules.clsAttributeRule attRule in clsApp.Rules3.AttributeRules)
                    if (attRule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                        foreach (Rules.clsResult result in attRule.ApplyRule("clsInfTarget.Validate:Shortcut", XmlNode))
                            Results.Add(result);

            }
            else
            {

                foreach (Rules.clsAttributeRule attRule in clsApp.Rules3.AttributeRules)
                    if (attRule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                        foreach (Rules.clsResult result in attRule.ApplyRule("clsInfTarget.Validate:Non-Shortcut", XmlNode))
                            Results.Add(result);

            }

        }
        #endregion
    }
}
