/*
 * Wraps a MAPPING, MAPPLET or SHORTCUT element and builds its parts lazily on first access.
 * Transformations, connectors and mapping variables are read from this element. Instances are read
 * from the resolved base object, so a shortcut shows the instances of the mapping or mapplet it
 * points to. A shortcut is resolved once, by looking up the folder and object names from its
 * attributes on the repository two levels up the parent chain. Validate fills Results from the
 * base constructor. ExtendedResult and ExtendedResultsAsHTML merge those results with the results
 * of instances and local objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using iValidator.Core.Rules;
using System.Data;
using iValidator.Core;
using System.Web;

namespace iValidator.Core.Informatica
{
    /// <summary>
    /// Serves both mappings and mapplets. IsMapplet and ObjectType tell them apart: for shortcuts
    /// through the OBJECTTYPE attribute, otherwise through the element name.
    /// </summary>
    public class clsInfMapping : clsInfObjectBase 
    {
        /// <summary>
        /// Only stored and returned through the Session property; nothing else in this class reads
        /// it.
        /// </summary>
        private clsInfSession _session;
        /// <summary>
        /// Caches the object a shortcut resolves to. It stays null for non-shortcuts, whose
        /// BaseObject is the object itself.
        /// </summary>
        private clsInfMapping _base;

        /// <summary>
        /// TRANSFORMATION
        /// </summary>
        private Dictionary<string, clsInfTransformation> _transformations;

        /// <summary>
        /// INSTANCE
        /// </summary>
        private Dictionary<string, clsInfInstance> _instances;

        /// <summary>
        /// Set at the start of PopulateConnectors, so the first read of any of the three connector
        /// properties builds all three lists together.
        /// </summary>
        private bool _isConnectorsPopulated = false;
        /// <summary>
        /// Distinct "type.instance.field" keys of connector targets, in first-seen order.
        /// </summary>
        private List<string> _connectorsToKeys;
        /// <summary>
        /// Distinct "type.instance.field" keys of connector sources, built the same way as the
        /// target keys.
        /// </summary>
        private List<string> _connectorsFromKeys;
        /// <summary>
        /// Every CONNECTOR element of this node, duplicates included.
        /// </summary>
        private List<clsInfConnector> _connectors;
        
        /// <summary>
        /// MAPPINGVARIABLE
        /// </summary>
        private Dictionary<string, clsInfMappingVariable> _mappingVariables;

        /// <summary>
        /// References UDF mapping dependencies
        /// </summary>
        private Dictionary<string, clsInfUDF> _udfDependancies;

        public clsInfMapping(XmlNode xnd, clsInfObjectBase parent)
            : base(xnd, parent)
        { }

        /// <summary>
        /// A reference to the parent repository
        /// </summary>
        public clsInfRepository Repository
        {
            // The cast throws InvalidCastException if the object two levels up is not a
            // clsInfRepository, so this mapping must be created with a folder as parent and that
            // folder with the repository as parent.
            get { return (clsInfRepository)Parent.Parent; }
        }

        /// <summary>
        /// A reference to the parent folder
        /// </summary>
        public clsInfFolder Folder
        {
            get { return (clsInfFolder)Parent; }
        }

        /// <summary> 
        /// Whether the mapping is valid as determined by attribute 'ISVALID'
        /// </summary>
        public bool IsValid
        {
            // The ISVALID attribute must be present, since a missing one gives a null node. The
            // comparison is case-sensitive, so only exactly YES counts as valid.
            get { return this.XmlNode.SelectSingleNode("@ISVALID").Value.Equals("YES"); }
        }

        public bool IsMapplet
        {
            get 
            {
                // A shortcut element is named SHORTCUT whatever it points to, so its kind comes
                // from OBJECTTYPE. A real mapplet is recognised by its element name.
                if (this.IsShortCut)
                    return this.XmlNode.SelectSingleNode("@OBJECTTYPE").Value.Equals("MAPPLET");
                else
                    return this.XmlNode.Name.Equals("MAPPLET");
            }
        }

        /// <summary>
        /// The object type of this object
        /// </summary>
        public override ObjectTypeEnum ObjectType
        {
            get 
            {
                // Same test as IsMapplet. Anything that is not a mapplet, including a shortcut
                // whose OBJECTTYPE is not MAPPLET, is reported as a Mapping.
                if (this.IsShortCut && this.XmlNode.SelectSingleNode("@OBJECTTYPE").Value.Equals("MAPPLET"))
                    return ObjectTypeEnum.Mapplet;
                else if (this.XmlNode.Name.Equals("MAPPLET"))
                    return ObjectTypeEnum.Mapplet;
                else
                    return ObjectTypeEnum.Mapping;
            }
        }

        /// <summary>
        /// Reference to the corresponding session
        /// </summary>
        public clsInfSession Session
        {
            get { return _session; }
            set { _session = value; }
        }

        public override clsInfObjectBase BaseObject
        {
            get 
            {
                if (!this.IsShortCut)
                    return this;
                // Resolved on first access and then cached. Both names are upper-cased before the
                // dictionary lookups, so a shortcut with FOLDERNAME "Shared" and REFOBJECTNAME
                // "m_load" looks up Folders["SHARED"].Mappings["M_LOAD"]. An unknown name makes
                // the indexer throw KeyNotFoundException.
                if(_base==null)
                {
                    if (this.IsMapplet)
                        _base = this.Repository.Folders[this.XmlNode.SelectSingleNode("@FOLDERNAME").Value.ToUpper()].Mapplets[this.XmlNode.SelectSingleNode("@REFOBJECTNAME").Value.ToUpper()];
                    else
                        _base = this.Repository.Folders[this.XmlNode.SelectSingleNode("@FOLDERNAME").Value.ToUpper()].Mappings[this.XmlNode.SelectSingleNode("@REFOBJECTNAME").Value.ToUpper()];
                }
                return _base;
            }
        }

        #region load transformations
        /// <summary>
        /// TRANSFORMATION
        /// </summary>
        public Dictionary<string, clsInfTransformation> Transformations
        {
            get 
            {
                if (_transformations == null)
                {
                    _transformations = new Dictionary<string, clsInfTransformation>();

                    // -- load the informatica transformations
                    foreach (XmlNode xnd in this.XmlNode.SelectNodes("TRANSFORMATION"))
                    {
                        // Transformations are created without a parent and read only from this
                        // element, so for a shortcut they come from the shortcut element itself,
                        // not from the referenced object.
                        clsInfTransformation xform = new clsInfTransformation(xnd, null);
                        // Dictionary.Add throws ArgumentException if two transformations share a
                        // key.
                        _transformations.Add(xform.Key, xform);
                    }
                }
                return _transformations;
            }
        }

        #endregion

        #region load instances
        /// <summary>
        /// INSTANCE
        /// </summary>
        public Dictionary<string, clsInfInstance> Instances
        {
            get
            {
                if (_instances == null)
                {
                    _instances = new Dictionary<string, clsInfInstance>();
                    // Going through BaseObject resolves a shortcut first. Each instance gets the
                    // base object, not this shortcut, as its parent.
                    foreach (XmlNode xnd in this.BaseObject.XmlNode.SelectNodes("INSTANCE"))
                    {
                        clsInfInstance inst = new clsInfInstance(xnd, this.BaseObject);
                        _instances.Add(inst.Key, inst);
                    }

                }
                return _instances;
            }
        }
        #endregion
        /// <summary>
        /// CONNECTOR (to)
        /// </summary>
        public List<string> ConnectorsToKeys
        {
            get
            {
                if (!_isConnectorsPopulated) PopulateConnectors();
                return _connectorsToKeys;
            }
        }

        /// <summary>
        /// CONNECTOR (from)
        /// </summary>
        public List<string> ConnectorsFromKeys
        {
            get
            {
                if (!_isConnectorsPopulated) PopulateConnectors();
                return _connectorsFromKeys;
            }
        }

        /// <summary>
        /// CONNECTOR
        /// </summary>
        public List<clsInfConnector> Connectors
        {
            get
            {
                if (!_isConnectorsPopulated) PopulateConnectors();
                return _connectors;
            }
        }

        private void PopulateConnectors()
        {
            // Setting the flag first means later reads through any of the three properties return
            // the existing lists instead of rebuilding them.
            _isConnectorsPopulated = true;
            _connectors = new List<clsInfConnector>();
            _connectorsToKeys = new List<string>();
            _connectorsFromKeys = new List<string>();
            foreach (XmlNode xnd in this.XmlNode.SelectNodes("CONNECTOR"))
            {
                clsInfConnector conn = new clsInfConnector(xnd);
                _connectors.Add(conn);

                string key = string.Format("{0}.{1}.{2}", conn.ToInstanceType, conn.ToInstance, conn.ToField);
                if (!_connectorsToKeys.Contains(key))
                    _connectorsToKeys.Add(key);

                // Source keys come from the From side and are deduplicated separately, so a port
                // feeding several targets appears once here.
                key = string.Format("{0}.{1}.{2}", conn.FromInstanceType, conn.FromInstance, conn.FromField);
                if (!_connectorsFromKeys.Contains(key))
                    _connectorsFromKeys.Add(key);
            }

        }

        #region Mapping Variables
        /// <summary>
        /// MAPPINGVARIABLE
        /// </summary>
        public Dictionary<string, clsInfMappingVariable> MappingVariables
        {
            get
            {
                // -- first check to see if the mapping variables have been loaded
                if (_mappingVariables == null)
                {
                    // Read from this element only, so a shortcut lists its own MAPPINGVARIABLE
                    // children, not those of the referenced mapping. A duplicate key makes Add
                    // throw.
                    var iter = this.XmlNode.SelectNodes("MAPPINGVARIABLE");
                    // -- make the dictionary
                    _mappingVariables = new Dictionary<string, clsInfMappingVariable>();
                    foreach (XmlNode xnd in iter)
                    {
                        clsInfMappingVariable mv = new clsInfMappingVariable(xnd);
                        _mappingVariables.Add(mv.Key, mv);

                    }
                }

                return _mappingVariables;
            }
        }
        #endregion

        public Dictionary<string, clsInfUDF> UdfDependancies
        {
            get
            {
                // Created empty on first read. The same dictionary is returned every time, so
                // entries a caller adds stay in it.
                if (_udfDependancies == null)
                {
                    _udfDependancies = new Dictionary<string, clsInfUDF>();
                }
                return _udfDependancies;
            }
        }

        /// <summary>
        /// Applies the mapping rules to a mapping's XML node
        /// </summary>
        public override void Validate()
        {
            // -- clear the rule results
            this.Results.Clear();

            // Runs from the base constructor through InitObj while the object is being built.
            // Clearing first makes a repeated call replace results rather than append to them.
            // Shortcuts take the attribute rules whose ObjectType is "shortcut". Other objects
            // take the rules whose ObjectType equals their element name, compared
            // case-insensitively. Each matching rule is applied to this element.
            if (this.IsShortCut)
            {
                // -- apply the rule
                foreach (clsAttributeRule rule in clsApp.Rules3.AttributeRules)
                    if (rule.ObjectType.ToLower() == "shortcut")
                        foreach (clsResult result in rule.ApplyRule("clsInfMapping.Validate:Shortcut", this.XmlNode))
                            this.Results.Add(result);
            }
            else
            {
                // -- apply the attribute rules
                foreach (clsAttributeRule rule in clsApp.Rules3.AttributeRules)
                    if (rule.ObjectType.ToLower() == this.XmlNode.Name.ToLower())
                        foreach (clsResult result in rule.ApplyRule("clsInfMapping.Validate:Non-Shortcut", this.XmlNode))
                            this.Results.Add(result);

                // -- apply the custom rules
                foreach (clsCustomRule rule in clsApp.Rules3.CustomRules)
                    if (rule.ObjectType.ToLower() == this.XmlNode.Name.ToLower())
                    {
                    }
            }
        }

        /// <summary>
        /// The results including the mapping plus all local objects
        /// </summary>
        public override RuleLevelEnum ExtendedResult
        {
            get
            {
                // Collects this object's results, the results of each instance with reportable
                // results, and the base-object results of every non-reusable instance whose
                // associated object is not a shortcut. clsUtility.DetermineResult then reduces
                // them to one level. Because instances come from the resolved base object, a
                // shortcut's level includes the referenced mapping's instances.
                List<clsResult> lst = new List<clsResult>();

                // -- mapping
                foreach (clsResult rslt in this.Results)
                    lst.Add(rslt);

                foreach (clsInfInstance inst in this.Instances.Values)
                {
                    // -- local instances
                    if (inst.IsReportResults)
                        foreach (clsResult rslt in inst.Results)
                            lst.Add(rslt);

                    // -- local objects
                    if (!inst.IsReusable && !inst.AssociatedObject.IsShortCut)
                        foreach (clsResult rslt in inst.AssociatedObject.BaseObject.Results)
                            lst.Add(rslt);
                }

                return clsUtility.DetermineResult(lst);
            }
        }

        /// <summary>
        /// tabbed HTML table of results delimited by tabs
        /// </summary>
        public override string ExtendedResultsAsHTML()
        {
            // -- string buffer
            StringBuilder sb = new StringBuilder();

            // -- mapping results
            sb.Append(this.ResultsAsHTML());

            // -- local instances
            foreach (clsInfInstance inst in this.Instances.Values)
            {
                // The reportable checks keep a "<br>" from being added for a section that would be
                // empty, because ResultsAsHTML returns an empty string when nothing is reportable.
                if (inst.IsReportResults)
                {
                    sb.Append("<br>");
                    sb.Append(inst.ResultsAsHTML());
                }
                // Uses the same selection of local objects as ExtendedResult: non-reusable
                // instances whose associated object is not a shortcut.
                if (!inst.IsReusable)
                    if (!inst.AssociatedObject.IsShortCut && inst.AssociatedObject.BaseObject.IsReportResults)
                    {
                        sb.Append("<br>");
                        sb.Append(inst.AssociatedObject.BaseObject.ResultsAsHTML());
                    }
            }

            // -- halt
            return sb.ToString();
        }

        public override string ObjectSummaryAsHTML
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                if (this.IsShortCut)
                {
                    // Example: a shortcut named S to mapplet M in folder F gets a header "S
                    // (shortcut)" and the shortcut's description, followed by "F.M" and the
                    // mapplet's description. A non-shortcut mapplet gets only the folder-qualified
                    // line.
                    sb.Append(string.Format("<strong>{0}</strong>&nbsp;(shortcut)<br><br>\n", clsUtility.EncodeAsHTML(this.Name)));
                    if (this.Description.Length > 0)
                        sb.Append(string.Format("{0}<br><br>\n", clsUtility.EncodeAsHTML(this.Description)));
                }

                // Returns early for a mapping that is not a shortcut; mapplets and mapping
                // shortcuts keep the header above and gain a folder-qualified name line.
                if (!IsMapplet && !IsShortCut) return base.ObjectSummaryAsHTML;

                // The cast holds because a mapping or mapplet shortcut resolves to another clsInfMapping.
                clsInfMapping mpp = (clsInfMapping)BaseObject;

                // The folder name is read from the base object's Parent, so the base object must
                // have been created with its folder as parent.
                sb.Append(string.Format("<strong>{0}.{1}</strong><br><br>\n", clsUtility.EncodeAsHTML(mpp.Parent.Name), clsUtility.EncodeAsHTML(mpp.Name)));
                if (mpp.Description.Length > 0)
                    sb.Append(string.Format("{0}<br><br>\n", clsUtility.EncodeAsHTML(mpp.Description)));

                return sb.ToString();
            }
        }

        public override string Dependencies
        {
            get
            {
                // Only reusable instances are listed, with shortcuts resolved to the objects they
                // reference. Each distinct object becomes one newline-terminated line.
                List<string> dependencies = new List<string>();

                // -- reusable instances
                foreach (clsInfInstance inst in this.Instances.Values)
                    if (inst.IsReusable)
                    {
                        clsInfObjectBase baseObject;
                        if (inst.AssociatedObject.IsShortCut)
                            baseObject = inst.AssociatedObject.BaseObject;
                        else
                            baseObject = inst.AssociatedObject;

                        // Stays empty for any other object kind and is then skipped. Example: a
                        // target T in folder F gives "F.target.T". Any clsInfMapping is written
                        // with ".mapplet.", whatever its own type.
                        string key = string.Empty;
                        if (baseObject is clsInfSource)
                        {
                            clsInfSource src = (clsInfSource)baseObject;
                            key = string.Format("{0}.source.{1}:{2}\n", src.FolderName, src.DbdName, src.NameNoDbd);
                        }
                        else if (baseObject is clsInfTarget)
                        {
                            clsInfTarget tgt = (clsInfTarget)baseObject;
                            key = string.Format("{0}.target.{1}\n", tgt.FolderName, tgt.Name);
                        }
                        else if (baseObject is clsInfMapping)
                        {
                            clsInfMapping map = (clsInfMapping)baseObject;
                            key = string.Format("{0}.mapplet.{1}\n", map.FolderName, map.Name);
                        }
                        else if (baseObject is clsInfTransformation)
                        {
                            clsInfTransformation xform = (clsInfTransformation)baseObject;
                            key = string.Format("{0}.transformation.{1}:{2}\n", xform.FolderName, xform.TypeExportString, xform.Name);

                        }

                        // The Contains check drops repeats when several instances share an object.
                        // The later Sort uses the default string comparer, so the output does not
                        // depend on instance order.
                        if (key.Length > 0 && !dependencies.Contains(key))
                            dependencies.Add(key);
                    }

                // -- sort the dependencies
                dependencies.Sort();

                // -- string buffer for concatenation
                StringBuilder sb = new StringBuilder();

                // -- append to the string buffer
                foreach (string key in dependencies)
                    sb.Append(key);

                // -- make a string
                return sb.ToString();
            }
        }

        public DataTable MappletPorts
        {
            get
            {
                // Each field of an input transformation becomes a row in a first pass, and each
                // field of an output transformation in a second pass. All INPUT rows therefore
                // come before all OUTPUT rows, whatever the dictionary order.
                DataTable dt = new DataTable("Ports");
                dt.Columns.Add("transformation");
                dt.Columns.Add("porttype");
                dt.Columns.Add("port name");
                dt.Columns.Add("data type");

                // -- mapplet input ports
                foreach (clsInfTransformation xform in this.Transformations.Values)
                    if (xform.TransformationType == TransformationTypeEnum.InputTransformation)
                        foreach (clsInfField fld in xform.TransformFields.Values)
                            dt.Rows.Add(new object[] { xform.Name, "INPUT", fld.Name, fld.FullDataType });

                // -- mapplet output ports
                foreach(clsInfTransformation xform in this.Transformations.Values)
                    if (xform.TransformationType == TransformationTypeEnum.OutputTransformation)
                        foreach (clsInfField fld in xform.TransformFields.Values)
                            dt.Rows.Add(new object[] { xform.Name, "OUTPUT", fld.Name, fld.FullDataType });

                // -- end
                return dt;
            }
        }


        public override string IconKey
        {
            get
            {
                // Picks one of four keys from the mapplet and shortcut flags; for example, a
                // shortcut to a mapping gives "MappingShortcut".
                if (this.IsMapplet)
                    if (!this.IsShortCut)
                        return "Mapplet";
                    else
                        return "MappletShortcut";
                else
                    if (!this.IsShortCut)
                        return "Mapping";
                    else
                        return "MappingShortcut"; 
            }
        }

    }
}
