/*
 * Wraps a SOURCE element, which is either a source definition or a shortcut that points to one in
 * another folder. BaseObject resolves a shortcut through the repository's folder and source
 * dictionaries and caches the result; the HTML summary and the icon depend on that shortcut state.
 * Source fields are parsed once and cached, while the type, flat-file and schema-mapping details
 * are read from the node for each summary. Validate runs the attribute rules that match the
 * element name against the node.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace iValidator.Core.Informatica
{
    public class clsInfSource : clsInfObjectBase
    {
        #region private

        private clsInfSource _base = null;
        private Dictionary<String, clsInfField> _sourceFields = null;

        #endregion

        #region constructor

        public clsInfSource(XmlNode xnd, clsInfObjectBase parent)
            : base(xnd,parent)
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// The attribute must exist, because SelectSingleNode returns null otherwise and reading
        /// Value then throws.
        /// </summary>
        public string DbdName { get { return XmlNode.SelectSingleNode("@DBDNAME").Value; } }
        /// <summary>
        /// Prefixes the base name with the DBD name, so DBD "ORA" and name "CUST" give "ORA.CUST".
        /// </summary>
        public override String Name { get { return String.Format("{0}.{1}", DbdName, base.Name); }}
        public string DatabaseType { get { return XmlNode.SelectSingleNode("@DATABASETYPE").Value; } }

        /// <summary>
        /// Takes the grandparent as the repository, and is null only when there is no parent.
        /// </summary>
        private clsInfRepository Repository { get { return (Parent == null) ? null : (clsInfRepository)Parent.Parent; } }

        public override clsInfObjectBase BaseObject
        {
            get
            {
                if (!IsShortCut)
                    return this;

                if (_base == null) { 
                   // The lookup key repeats the Name format using the referenced DBD and object
                   // name, uppercased; the folder comes from FOLDERNAME, also uppercased. A
                   // missing folder or source makes the dictionary indexer throw.
                   String key = String.Format("{0}.{1}",XmlNode.SelectSingleNode("@REFERENCEDDBD").Value, XmlNode.SelectSingleNode("@REFOBJECTNAME").Value);
                   _base = Repository.Folders[XmlNode.SelectSingleNode("@FOLDERNAME").Value.ToUpper()].Sources[key.ToUpper()];
                }
                return _base;
            }

        }

        public Dictionary<String, clsInfField> SourceFields 
        {
            get
            {
                if (_sourceFields == null)
                {
                    // Built on first access only; a second SOURCEFIELD that yields the same key
                    // makes Add throw.
                    _sourceFields = new Dictionary<string, clsInfField>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("SOURCEFIELD"))
                    {
                        clsInfField field = new clsInfField(xnd,this);
                        _sourceFields.Add(field.Key, field);
                    }
                }
                return _sourceFields;
            }
        }

        public override string ObjectSummary
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(String.Format("type: {0}", DatabaseType));

                if (SchemaMapping.Length > 0)
                    sb.Append(String.Format("\ndata map: {0}", SchemaMapping));

                // Flat-file detail needs a FLATFILE child with DELIMITED and SKIPROWS attributes,
                // plus DELIMITERS and QUOTE_CHARACTER when it is delimited.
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

                // Both metadata extensions must be present: Schema Name "DW" and Map Name "M1"
                // give "DW.M1", while either one missing gives an empty string, which hides the
                // data map line.
                if (schemaName == null || mapName == null)
                    return string.Empty;
                else
                    return String.Format("{0}.{1}", schemaName.SelectSingleNode("@VALUE").Value, mapName.SelectSingleNode("@VALUE").Value);
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.Source; }
        }

        public override string ObjectSummaryAsHTML
        {
            get {

                StringBuilder sb = new StringBuilder();

                // A shortcut first shows its own name and description, then the resolved base; a
                // non-shortcut is its own base, so only the second block appears.
                if (IsShortCut) {
                    sb.Append(String.Format("<strong>{0}</strong>&nbsp;(shortcut)<br><br>\n", clsUtility.EncodeAsHTML(Name)));
                    if (Description.Length > 0)
                        sb.Append(String.Format("{0}<br><br>\n", clsUtility.EncodeAsHTML(Description)));
                }

                clsInfSource source = (clsInfSource)BaseObject;
                // Puts the base object's parent name ahead of the base name.
                sb.Append(String.Format("<strong>{0}.{1}</strong><br><br>\n", clsUtility.EncodeAsHTML(source.Parent.Name), clsUtility.EncodeAsHTML(source.Name)));
                if (source.Description.Length > 0)
                   sb.Append(String.Format("{0}<br><br>\n", clsUtility.EncodeAsHTML(source.Description)));

                return sb.ToString();
           }
        }

        public override string IconKey
        {
            get { return IsShortCut ? "SourceShortcut" : "Source"; }
        }

        #endregion

        #region methods

        public override void Validate()
        {
            Results.Clear();

            // Both branches apply the same matching rules and differ only in the context label
            // passed to ApplyRule.
            if (IsShortCut) {

                foreach (Rules.clsAttributeRule attRule in clsApp.Rules3.AttributeRules)
                    if (attRule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                       foreach (Rules.clsResult result in attRule.ApplyRule("clsInfSource.Validate:Shortcut",XmlNode))
                            Results.Add(result);

            } else {

                foreach (Rules.clsAttributeRule attRule in clsApp.Rules3.AttributeRules)
                    if (attRule.ObjectType.ToLower() == XmlNode.Name.ToLower())
                       foreach (Rules.clsResult result in attRule.ApplyRule("clsInfSource.Validate:Non-Shortcut", XmlNode))
                            Results.Add(result);

            }

        }
        #endregion
    }
}
