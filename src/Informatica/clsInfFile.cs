/*
 * Loads a whole PowerMart XML export, from a file path or from XML text, and acts as the root of
 * the object tree. Repositories is built on first use and cached; folders and their objects come
 * from the repository wrappers below it. PrimaryObject picks the export's main object by requiring
 * a single candidate folder, then trying object kinds in a fixed order until one kind has exactly
 * one non-shortcut entry. ExtendedResultsAsHTML builds the file report: file details, the primary
 * object's results, and then every other object whose ExtendedResult is not None, grouped by
 * folder and kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using iValidator.Core.Rules;

namespace iValidator.Core.Informatica
{
    /// <summary>
    /// Tag: POWERMART
    /// </summary>
    public class clsInfFile : clsInfObjectBase
    {            
        /// <summary>
        /// Holds the loaded export; both constructors fill it, and CreationDate and Repositories
        /// query it.
        /// </summary>
        private XmlDocument _xdoc;
        private string _name;
        private string _file;
        /// <summary>
        /// Stays null until Repositories is first read, then caches the wrappers for the life of
        /// this object.
        /// </summary>
        private Dictionary<string, clsInfRepository> _repositories;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="file"></param>
        public clsInfFile(string file): base(null)
        {
            _file = file;
            FileInfo fi = new FileInfo(_file);
            // FileInfo.Name keeps only the file name without its directory, so Name differs from
            // File, which keeps the path as given.
            _name = fi.Name;
            
            _xdoc = new XmlDocument();
            // With the resolver cleared before loading, external entities and DTDs referenced by
            // the export are not resolved.
            _xdoc.XmlResolver = null;
            _xdoc.Load(_file);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xml"></param>
        public clsInfFile(StringBuilder xml) : base(null)
        {
            // XML text has no source path, so File and Name are empty, and the report's File row
            // shows nothing.
            _file = string.Empty;
            _name = string.Empty;
            _xdoc = new XmlDocument();
            _xdoc.XmlResolver = null;
            _xdoc.LoadXml(xml.ToString());
        }

        /// <summary>
        /// Override Propert: Name
        /// </summary>
        public override string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// File
        /// </summary>
        public string File
        {
            get { return _file; }
        }

        /// <summary>
        /// CreationDate
        /// </summary>
        public string CreationDate
        {
            // CREATION_DATE is read from the first POWERMART root element; a missing root or
            // attribute makes this throw.
            get { return _xdoc.SelectNodes("./POWERMART")[0].SelectSingleNode("@CREATION_DATE").Value; }
        }

        /// <summary>
        /// Repository nodes
        /// </summary>
        public Dictionary<string, clsInfRepository> Repositories
        {
            get
            {
                // Built once on first access. Two REPOSITORY elements with the same Key make
                // Dictionary.Add throw an ArgumentException.
                if (_repositories == null)
                {
                    _repositories = new Dictionary<string, clsInfRepository>();
                    foreach (XmlNode xndRepository in _xdoc.SelectNodes("./POWERMART/REPOSITORY"))
                    {
                        clsInfRepository r = new clsInfRepository(xndRepository);
                        _repositories.Add(r.Key, r);
                    }
                }
                return _repositories;
            }
        }

        /// <summary>
        /// Property: PrimaryObject
        /// </summary>
        public clsInfObjectBase PrimaryObject
        {
            get
            {
                // An export spanning more than one repository has no primary object. With zero
                // repositories, both folder scans find nothing and the method returns null further
                // down.
                if (this.Repositories.Count > 1) return null;
                
                //get first folder (not shared)
                clsInfFolder folder = null;
                clsInfObjectBase infObject = null;
                // Records that a second candidate folder was seen; folder then holds the last one
                // found, but the result is discarded.
                bool secondFolder = false;
                foreach (clsInfRepository repository in this.Repositories.Values)
                {
                    foreach (clsInfFolder fld in repository.Folders.Values)
                    {
                        // Non-shared folders take priority. Shared folders are considered only
                        // when there is no non-shared folder, and the same at-most-one rule
                        // applies to them.
                        if (!fld.IsShared)
                        {
                            if (folder != null) secondFolder= true;
                            folder = fld;
                        }
                    }
                }
                if (secondFolder) return null;
                if (folder == null)
                {
                    foreach (clsInfRepository repository in this.Repositories.Values)
                    {
                        foreach (clsInfFolder fld in repository.Folders.Values)
                        {
                            if (fld.IsShared)
                            {
                                if (folder != null) secondFolder = true;
                                folder = fld;
                            }
                        }
                    }
                    if (secondFolder) return null;
                }
                if (folder == null) return null;

                //get first object in order (exports are sorted by type)
                int count = 0;
                // Kinds are tried in the order workflow, session, mapping, mapplet, source,
                // target, UDF, and shortcuts are ignored. Exactly one entry of a kind is returned,
                // more than one ends the search with null, and none moves on to the next kind. For
                // example, a folder with two mappings and no workflows or sessions returns null
                // even if it holds one source.
                foreach (clsInfObjectBase inf in folder.Workflows.Values)
                {
                    if (!inf.IsShortCut)
                    {
                        infObject = inf;
                        count += 1;
                    }
                }
                if (count == 1)
                {
                    return infObject;
                }
                else if (count > 1)
                {
                    return null;
                }

                count = 0;
                foreach (clsInfObjectBase inf in folder.Sessions.Values)
                {
                    if (!inf.IsShortCut)
                    {
                        infObject = inf;
                        count += 1;
                    }
                }
                if (count == 1)
                {
                    return infObject;
                }
                else if (count > 1)
                {
                    return null;
                }

                count = 0;
                foreach (clsInfObjectBase inf in folder.Mappings.Values)
                {
                    if (!inf.IsShortCut)
                    {
                        infObject = inf;
                        count += 1;
                    }
                }
                if (count == 1)
                {
                    return infObject;
                }
                else if (count > 1)
                {
                    return null;
                }

                count = 0;
                foreach (clsInfObjectBase inf in folder.Mapplets.Values)
                {
                    if (!inf.IsShortCut)
                    {
                        infObject = inf;
                        count += 1;
                    }
                }
                if (count == 1)
                {
                    return infObject;
                }
                else if (count > 1)
                {
                    return null;
                }
                
                count = 0;
                foreach (clsInfObjectBase inf in folder.Sources.Values)
                {
                    if (!inf.IsShortCut)
                    {
                        infObject = inf;
                        count += 1;
                    }
                }
                if (count == 1)
                {
                    return infObject;
                }
                else if (count > 1)
                {
                    return null;
                }

                count = 0;
                foreach (clsInfObjectBase inf in folder.Targets.Values)
                {
                    if (!inf.IsShortCut)
                    {
                        infObject = inf;
                        count += 1;
                    }
                }
                if (count == 1)
                {
                    return infObject;
                }
                else if (count > 1)
                {
                    return null;
                }

                count = 0;
                foreach (clsInfObjectBase inf in folder.UDFs.Values)
                {
                    if (!inf.IsShortCut)
                    {
                        infObject = inf;
                        count += 1;
                    }
                }
                // UDFs are the last kind, so both zero and several UDFs fall through to null.
                if (count == 1)
                {
                    return infObject;
                }

                return null;
            }
        }


        /// <summary>
        /// Override Method: ExtendedResultsAsHTML
        /// </summary>
        /// <returns></returns>
        public override string ExtendedResultsAsHTML()
        {
            StringBuilder sbReturn = new StringBuilder();
            
            // Computed once, since each read repeats the full search. The same value decides the
            // primary section and keeps that object out of the secondary lists.
            clsInfObjectBase infObject = this.PrimaryObject; 

            sbReturn.Append("<hr style='width:800px;text-align:left;margin-left:0'><strong>iValidator File Summary Report</strong><hr style='width:800px;text-align:left;margin-left:0'><br>");
            sbReturn.Append("<table style='width:800px'>");
            // File is empty for exports loaded from XML text, leaving this cell blank.
            sbReturn.Append(string.Format("<tr><td>File</td><td>{0}</td></tr>", clsUtility.EncodeAsHTML(this.File)));
            sbReturn.Append(string.Format("<tr><td>Export Date</td><td>{0}</td></tr>", clsUtility.EncodeAsHTML(this.CreationDate)));
            // One row per repository; a multi-repository export lists them all here even though it
            // has no primary object.
            foreach (clsInfRepository repo in this.Repositories.Values)
            {
                sbReturn.Append(string.Format("<tr><td>Repository</td><td>{0}</td></tr>", clsUtility.EncodeAsHTML(repo.Name)));
            }
            sbReturn.Append("</table>");

            sbReturn.Append("<br><hr style='width:800px;text-align:left;margin-left:0'><strong>Primary Object</strong><br><hr style='width:800px;text-align:left;margin-left:0'>");
            if (infObject == null)
            {
                sbReturn.Append("<br>No Primary Object Identified in File<br><br>");
            }
            else
            {
                // The object's own ExtendedResultsAsHTML is called only when it has issues;
                // otherwise a fixed "No issues found" message stands in.
                sbReturn.Append(string.Format("<br><table style='width:800px'><tr><th class='h1'>{0} \\ {1} \\ {2}</th></tr><tr><td><br>{3}<br></td></tr></table><br>"
                    , clsUtility.EncodeAsHTML(infObject.FolderName)
                    , infObject.ObjectType.ToString()
                    , clsUtility.EncodeAsHTML(infObject.Name)
                    , infObject.ExtendedResult == RuleLevelEnum.None ? "No issues found<br>" : infObject.ExtendedResultsAsHTML()
                    ));
            }

            sbReturn.Append("<hr style='width:800px;text-align:left;margin-left:0'><strong>Secondary Objects</strong><br><hr style='width:800px;text-align:left;margin-left:0'>");
            // Secondary objects are listed only for single-repository exports. Otherwise the
            // section heading is written with nothing under it.
            if (this.Repositories != null && this.Repositories.Count == 1)
            {
                foreach (clsInfRepository repo in this.Repositories.Values)
                {
                    foreach (clsInfFolder fld in repo.Folders.Values)
                    {
                        foreach (clsInfSource ifo in fld.Sources.Values)
                        {
                            // Objects whose ExtendedResult is None and the primary object itself
                            // are skipped, so the primary object is not reported a second time.
                            if (ifo.ExtendedResult != RuleLevelEnum.None && ifo != infObject)
                            {
                                sbReturn.Append(string.Format("<br><table style='width:800px'><tr><th class='h2'>{0} \\ Source \\ {1}</th></tr><tr><td><br>{2}<br></td></tr></table><br>"
                                    , clsUtility.EncodeAsHTML(fld.Name)
                                    , clsUtility.EncodeAsHTML(ifo.Name)
                                    , ifo.ExtendedResultsAsHTML()
                                    ));
                            }
                        }
                        foreach (clsInfTarget ifo in fld.Targets.Values)
                        {
                            if (ifo.ExtendedResult != RuleLevelEnum.None && ifo != infObject)
                            {
                                sbReturn.Append(string.Format("<br><table style='width:800px'><tr><th class='h2'>{0} \\ Target \\ {1}</th></tr><tr><td><br>{2}<br></td></tr></table><br>"
                                    , clsUtility.EncodeAsHTML(fld.Name)
                                    , clsUtility.EncodeAsHTML(ifo.Name)
                                    , ifo.ExtendedResultsAsHTML()
                                    ));
                            }
                        }
                        foreach (clsInfTransformation ifo in fld.Transformations.Values)
                        {
                            if (ifo.ExtendedResult != RuleLevelEnum.None && ifo != infObject)
                            {
                                sbReturn.Append(string.Format("<br><table style='width:800px'><tr><th class='h2'>{0} \\ Transformation \\ {1}</th></tr><tr><td><br>{2}<br></td></tr></table><br>"
                                    , clsUtility.EncodeAsHTML(fld.Name)
                                    , clsUtility.EncodeAsHTML(ifo.Name)
                                    , ifo.ExtendedResultsAsHTML()
                                    ));
                            }
                        }
                        // Mapplets are listed before mappings. The sections appear in this order:
                        // source, target, transformation, mapplet, mapping, task, session, workflow.
                        foreach (clsInfMapping ifo in fld.Mapplets.Values)
                        {
                            // Only entries flagged IsMapplet are printed here, and the mappings
                            // loop below prints only unflagged ones. An entry held in both
                            // collections therefore appears under one heading at most.
                            if (ifo.IsMapplet && ifo.ExtendedResult != RuleLevelEnum.None && ifo != infObject)
                            {
                                sbReturn.Append(string.Format("<br><table style='width:800px'><tr><th class='h2'>{0} \\ Mapplet \\ {1}</th></tr><tr><td><br>{2}<br></td></tr></table><br>"
                                    , clsUtility.EncodeAsHTML(fld.Name)
                                    , clsUtility.EncodeAsHTML(ifo.Name)
                                    , ifo.ExtendedResultsAsHTML()
                                    ));
                            }
                        }
                        foreach (clsInfMapping ifo in fld.Mappings.Values)
                        {
                            if (!ifo.IsMapplet && ifo.ExtendedResult != RuleLevelEnum.None && ifo != infObject)
                            {
                                sbReturn.Append(string.Format("<br><table style='width:800px'><tr><th class='h2'>{0} \\ Mapping \\ {1}</th></tr><tr><td><br>{2}<br></td></tr></table><br>"
                                    , clsUtility.EncodeAsHTML(fld.Name)
                                    , clsUtility.EncodeAsHTML(ifo.Name)
                                    , ifo.ExtendedResultsAsHTML()
                                    ));
                            }
                        }
                        foreach (clsInfTask ifo in fld.Tasks.Values)
                        {
                            if (ifo.ExtendedResult != RuleLevelEnum.None && ifo != infObject)
                            {
                                sbReturn.Append(string.Format("<br><table style='width:800px'><tr><th class='h2'>{0} \\ Task \\ {1}</th></tr><tr><td><br>{2}<br></td></tr></table><br>"
                                    , clsUtility.EncodeAsHTML(fld.Name)
                                    , clsUtility.EncodeAsHTML(ifo.Name)
                                    , ifo.ExtendedResultsAsHTML()
                                    ));
                            }
                        }
                        foreach (clsInfSession ifo in fld.Sessions.Values)
                        {
                            if (ifo.ExtendedResult != RuleLevelEnum.None && ifo != infObject)
                            {
                                sbReturn.Append(string.Format("<br><table style='width:800px'><tr><th class='h2'>{0} \\ Session \\ {1}</th></tr><tr><td><br>{2}<br></td></tr></table><br>"
                                    , clsUtility.EncodeAsHTML(fld.Name)
                                    , clsUtility.EncodeAsHTML(ifo.Name)
                                    , ifo.ExtendedResultsAsHTML()
                                    ));
                            }
                        }
                        foreach (clsInfWorkflow ifo in fld.Workflows.Values)
                        {
                            if (ifo.ExtendedResult != RuleLevelEnum.None && ifo != infObject)
                            {
                                sbReturn.Append(string.Format("<br><table style='width:800px'><tr><th class='h2'>{0} \\ Workflow \\ {1}</th></tr><tr><td><br>{2}<br></td></tr></table><br>"
                                    , clsUtility.EncodeAsHTML(fld.Name)
                                    , clsUtility.EncodeAsHTML(ifo.Name)
                                    , ifo.ExtendedResultsAsHTML()
                                    ));
                            }
                        }

                    }
                }
            }
            // The returned fragment has no enclosing html or body element.
            return sbReturn.ToString();
        }

        /// <summary>
        /// Override Property: ObjectSummaryAsHTML
        /// </summary>
        public override string ObjectSummaryAsHTML
        {
            get
            {
                // A file has no summary line of its own; its report comes from
                // ExtendedResultsAsHTML.
                return string.Empty;
            }
        }

        /// <summary>
        /// Override Property:IconKey
        /// </summary>
        public override string IconKey
        {
            // "File" is the key returned for the icon of this root object.
            get { return "File"; }
        }
    }
}
