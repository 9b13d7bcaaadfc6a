/*
 * Wraps a folder element of an exported repository XML document and exposes its child objects as
 * dictionaries keyed by each object's Key. Each collection property is built on its first read and
 * cached in a private field, so later reads return the same dictionary instance. The properties
 * select direct child elements by name, and sources, targets, transformations, mapplets and
 * mappings also take in SHORTCUT elements whose OBJECTTYPE matches. Child objects get this folder
 * as parent where their constructor accepts one. The SHARED attribute decides both IsShared and
 * the icon key.
 */
namespace iValidator.Core.Informatica
{
    #region using

    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Windows.Forms;
    using System.Xml;

    #endregion using

    /// <summary>
    /// Keeps no state of its own beyond the lazily filled collection caches; node access comes from
    /// the base class XmlNode property.
    /// </summary>
    public class clsInfFolder : clsInfObjectBase
    {
        #region Declarations
        /// <summary>
        /// Each cache stays null until its property is first read, so null means "not built yet"
        /// rather than "no children"; nothing here sets a cache back to null, so XML changes after
        /// the first read are not picked up.
        /// </summary>
        private Dictionary<string, clsInfConfig> _configs;
        private Dictionary<string, clsInfSource> _sources;
        private Dictionary<string, clsInfTarget> _targets;
        private Dictionary<string, clsInfTransformation> _transformations;
        private Dictionary<string, clsInfMapping> _mapplets;
        private Dictionary<string, clsInfUDF> _udfs;
        private Dictionary<string, clsInfMapping> _mappings;
        private Dictionary<string, clsInfSession> _sessions;
        private Dictionary<string, clsInfTask> _tasks;
        private Dictionary<string, clsInfWorkflow> _workflows;
        #endregion Declarations

        #region Constructors
        /// <summary>
        /// Does no parsing; every collection is deferred until its property is read.
        /// </summary>
        public clsInfFolder(XmlNode xnd, clsInfObjectBase parent) :
            base (xnd, parent)
        {   
        }
        #endregion Constructors

        #region Properties

        public bool IsShared 
        {
            // Assumes the folder node has a SHARED attribute: if it is missing, SelectSingleNode
            // returns null and reading Value throws a NullReferenceException. The comparison is
            // case-sensitive, so "shared" gives false.
            get { return XmlNode.SelectSingleNode("@SHARED").Value == "SHARED"; }
        }

        public override ObjectTypeEnum ObjectType
        {
            get { return ObjectTypeEnum.Folder; }
        }

        /// <summary>
        /// Get the configs
        /// </summary>
        public Dictionary<string, clsInfConfig> Configs
        {
            get
            {
                // The same build-once pattern is used by every collection property below.
                if (_configs == null)
                {
                    _configs = new Dictionary<string, clsInfConfig>();
                    // The relative XPath "CONFIG" matches only direct children of the folder node,
                    // not deeper descendants.
                    foreach (XmlNode xnd in XmlNode.SelectNodes("CONFIG"))
                    {
                        clsInfConfig e = new clsInfConfig(xnd);
                        // Dictionary.Add throws ArgumentException when two configs share a Key.
                        // The field is assigned before the loop, so after such a throw it already
                        // holds the entries added so far and is not rebuilt on the next read.
                        _configs.Add(e.Key, e);
                    }
	            }

                return _configs;
            }
        }

        /// <summary>
        /// Get the sources
        /// </summary>
        public Dictionary<string, clsInfSource> Sources
        {
            get
            {
                if (_sources == null)
                {
                    _sources = new Dictionary<string, clsInfSource>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("SOURCE"))
                    {
                        clsInfSource e = new clsInfSource(xnd, this);
                        _sources.Add(e.Key, e);
                    }
                    // Shortcuts are wrapped by the same source type and go into the same
                    // dictionary after the local sources. A shortcut whose Key equals a local
                    // source's Key therefore makes Add throw.
                    foreach (XmlNode xnd in XmlNode.SelectNodes("SHORTCUT[@OBJECTTYPE='SOURCE']"))
                    {
                        clsInfSource e = new clsInfSource(xnd, this);
                        _sources.Add(e.Key, e);
                    }
                }

                return _sources;
            }
        }

        /// <summary>
        /// Get the targets
        /// </summary>
        public Dictionary<string, clsInfTarget> Targets
        {
            get
            {
                if (_targets == null)
                {
                    _targets = new Dictionary<string, clsInfTarget>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("TARGET"))
                    {
                        clsInfTarget e = new clsInfTarget(xnd, this);
                        _targets.Add(e.Key, e);
                    }
                    // Follows the same order as Sources: local TARGET elements first, then target
                    // shortcuts, sharing one key space.
                    foreach (XmlNode xnd in XmlNode.SelectNodes("SHORTCUT[@OBJECTTYPE='TARGET']"))
                    {
                        clsInfTarget e = new clsInfTarget(xnd, this);
                        _targets.Add(e.Key, e);
                    }
                }

                return _targets;
            }
        }

        /// <summary>
        /// Get the transformations
        /// </summary>
        public Dictionary<string, clsInfTransformation> Transformations
        {
            get
            {
                if (_transformations == null)
                {
                    _transformations = new Dictionary<string, clsInfTransformation>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("TRANSFORMATION"))
                    {
                        clsInfTransformation e = new clsInfTransformation(xnd, this);
                        _transformations.Add(e.Key, e);
                    }
                    // Transformation shortcuts also share the key space with local
                    // transformations, so duplicate keys between them throw on Add.
                    foreach (XmlNode xnd in XmlNode.SelectNodes("SHORTCUT[@OBJECTTYPE='TRANSFORMATION']"))
                    {
                        clsInfTransformation e = new clsInfTransformation(xnd, this);
                        _transformations.Add(e.Key, e);
                    }
                }

                return _transformations;
            }
        }

        /// <summary>
        /// Get the mapplets
        /// </summary>
        public Dictionary<string, clsInfMapping> Mapplets
        {
            get
            {
                if (_mapplets == null)
                {
                    _mapplets = new Dictionary<string, clsInfMapping>();
                    // Mapplets are wrapped by the same class used for Mappings but are held in a
                    // separate dictionary, so a mapplet and a mapping may share a key.
                    foreach (XmlNode xnd in XmlNode.SelectNodes("MAPPLET"))
                    {
                        clsInfMapping e = new clsInfMapping(xnd, this);
                        _mapplets.Add(e.Key, e);
                    }
                    foreach (XmlNode xnd in XmlNode.SelectNodes("SHORTCUT[@OBJECTTYPE='MAPPLET']"))
                    {
                        clsInfMapping e = new clsInfMapping(xnd, this);
                        _mapplets.Add(e.Key, e);
                    }
                }

                return _mapplets;
            }
        }

        /// <summary>
        /// Get the UDFs
        /// </summary>
        public Dictionary<string, clsInfUDF> UDFs
        {
            get
            {
                if (_udfs == null)
                {
                    _udfs = new Dictionary<string, clsInfUDF>();
                    // UDFs come from EXPRMACRO elements and, like configs and tasks, are built
                    // without a parent reference.
                    foreach (XmlNode xnd in XmlNode.SelectNodes("EXPRMACRO"))
                    {
                        clsInfUDF e = new clsInfUDF(xnd);
                        _udfs.Add(e.Key, e);
                    }
                }

                return _udfs;
            }
        }

        /// <summary>
        /// Get the mappings
        /// </summary>
        public Dictionary<string, clsInfMapping> Mappings
        {
            get
            {
                if (_mappings == null)
                {
                    _mappings = new Dictionary<string, clsInfMapping>();
                    // Mappings follow the local-then-shortcut order of the other collections, and
                    // MAPPING shortcuts share keys with local mappings.
                    foreach (XmlNode xnd in XmlNode.SelectNodes("MAPPING"))
                    {
                        clsInfMapping e = new clsInfMapping(xnd, this);
                        _mappings.Add(e.Key, e);
                    }
                    foreach (XmlNode xnd in XmlNode.SelectNodes("SHORTCUT[@OBJECTTYPE='MAPPING']"))
                    {
                        clsInfMapping e = new clsInfMapping(xnd, this);
                        _mappings.Add(e.Key, e);
                    }
                }

                return _mappings;
            }
        }

        /// <summary>
        /// Get the sessions
        /// </summary>
        public Dictionary<string, clsInfSession> Sessions
        {
            get
            {
                if (_sessions == null)
                {
                    _sessions = new Dictionary<string, clsInfSession>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("SESSION"))
                    {
                        // The third constructor argument is passed as null for folder-level
                        // sessions.
                        clsInfSession e = new clsInfSession(xnd, this, null);
                        _sessions.Add(e.Key, e);
                    }
                }

                return _sessions;
            }
        }

        /// <summary>
        /// Get the Tasks
        /// </summary>
        public Dictionary<string, clsInfTask> Tasks
        {
            get
            {
                if (_tasks == null)
                {
                    _tasks = new Dictionary<string, clsInfTask>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("TASK"))
                    {
                        // Tasks are built from the node alone; no shortcut elements are read for
                        // tasks, sessions, workflows, UDFs or configs.
                        clsInfTask e = new clsInfTask(xnd);
                        _tasks.Add(e.Key, e);
                    }
                }

                return _tasks;
            }
        }

        /// <summary>
        /// Get the workflows
        /// </summary>
        public Dictionary<string, clsInfWorkflow> Workflows
        {
            get
            {
                if (_workflows == null)
                {
                    _workflows = new Dictionary<string, clsInfWorkflow>();
                    foreach (XmlNode xnd in XmlNode.SelectNodes("WORKFLOW"))
                    {
                        // Workflows receive this folder as parent, like sources and mappings.
                        clsInfWorkflow e = new clsInfWorkflow(xnd, this);
                        _workflows.Add(e.Key, e);
                    }
                }

                return _workflows;
            }
        }

        public override string IconKey
        {
            get 
            {
                // A folder with SHARED="SHARED" yields "FolderShared", and any other attribute
                // value yields "Folder". Because the key goes through IsShared, a missing SHARED
                // attribute also makes this getter throw.
                if (!IsShared)
                    return "Folder";
                else
                    return "FolderShared";
            }
        }

        #endregion Properties
    }
}
