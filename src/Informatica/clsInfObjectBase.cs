using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using iValidator.Core.Rules;
using System.Web;

namespace iValidator.Core.Informatica
{
	/// <summary>
	/// Base for all repository objects; the constructor calls the virtual Validate before any
	/// derived constructor body runs.
	/// </summary>
	public abstract class clsInfObjectBase
    {
        private XmlNode _xnd;
        private bool _isShortcut;
        private clsInfObjectBase _parent;
        private string _guid = string.Empty;
        private List<clsResult> _results = new List<clsResult>();

		public clsInfObjectBase(XmlNode xnd)
		{
            InitObj(xnd, null);
		}

		public clsInfObjectBase(XmlNode xnd, clsInfObjectBase parent)
		{
            InitObj(xnd, parent);
		}

		/// <summary>
		/// Validate runs here, while fields that derived constructors set are still unset, so an
		/// override must depend only on the XML node and on Parent.
		/// </summary>
		private void InitObj(XmlNode xnd, clsInfObjectBase parent)
		{
			_xnd = xnd;
            
            // A null node is tolerated only here; most members dereference XmlNode and throw if it
            // is null.
            if(xnd != null)
                _isShortcut = xnd.Name.Equals("SHORTCUT");
            _parent = parent;

            // -- apply rules
            Validate();
		}

        public XmlNode XmlNode
        {
            get { return _xnd; }
        }

        public virtual string Name
        {
            get { return this.XmlNode.SelectSingleNode("@NAME").Value; }
        }

        public virtual string FolderName
        {
            get 
            {
                // Returns an empty string unless the node sits directly under a FOLDER element.
                if (_xnd.ParentNode != null)
                    if (_xnd.ParentNode.Name == "FOLDER")
                        return _xnd.ParentNode.SelectSingleNode("@NAME").Value;
                return string.Empty; 
            }
        }

        /// <summary>
        /// the name less the dbd segment
        /// for sources and targets only
        /// both maintain this distinction in informatica, but not in iValidator
        /// </summary>
        public virtual string NameNoDbd
        {
            get { return this.XmlNode.SelectSingleNode("@NAME").Value; }
        }

        /// <summary>
        /// Used a identifier within collections (Dictionary<>)
        /// </summary>
        public virtual string Key
        {
            // Upper-cased so that dictionary lookups ignore case, which makes names that differ
            // only in case collide.
            get { return this.Name.ToUpper(); }
        }

        public bool IsShortCut
        {
            get { return _isShortcut; }
        }

        public clsInfObjectBase Parent
        {
            get { return _parent; }
        }

        public string Guid
        {
            get 
            {
                // Generated lazily, so it stays the same for this object's lifetime but changes on
                // every load.
                if (_guid.Equals(string.Empty))
                    _guid = System.Guid.NewGuid().ToString();
                return _guid; 
            }
        }

        /// <summary>
        /// references the base object that a shortcut points to if this is a shortcut object
        /// otherwise it's just itself
        /// </summary>
        public virtual clsInfObjectBase BaseObject
        {
            get { return this; }
        }

        public string Description
        {
            get 
            {
                // DESCRIPTION takes precedence over COMMENTS; an attribute that is present but
                // blank yields "".
                if (this.XmlNode.SelectSingleNode("@DESCRIPTION") != null)
                    return this.XmlNode.SelectSingleNode("@DESCRIPTION").Value.Trim();
                else if(this.XmlNode.SelectSingleNode("@COMMENTS") != null)
                    return this.XmlNode.SelectSingleNode("@COMMENTS").Value.Trim();
                else
                    return string.Empty;
            }
        }
        
        public virtual string ObjectSummary
        {
            get { return string.Empty; }
        }


        public virtual string Dependencies
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Metadata summary of the object
        /// </summary>
        public virtual string ObjectSummaryAsHTML
        {
            get 
            {
                // -- string buffer
                StringBuilder sb = new StringBuilder();

                sb.Append(string.Format("<strong>{0}</strong><br><br>\n", clsUtility.EncodeAsHTML(this.Name)));
                if (this.Description.Length > 0)
                    sb.Append(string.Format("{0}<br><br>\n", clsUtility.EncodeAsHTML(this.Description)));

                return sb.ToString();
            }
        }

        public List<clsResult> Results
        {
            get { return _results; }
        }

        /// <summary>
        /// True if the list of results contains one of the specified levels
        /// determined by the program switches
        /// </summary>
        public bool IsReportResults
        {
            get
            {
                foreach (clsResult rslt in this.Results)
                {
                    if (rslt.Level == RuleLevelEnum.Error)
                    {
                        if (clsApp.IsReportResultError)
                            return true;
                    }
                    else if (rslt.Level == RuleLevelEnum.Warn)
                    {
                        if (clsApp.IsReportResultWarn)
                            return true;
                    }
                    else if (rslt.Level == RuleLevelEnum.Info)
                    {
                        if (clsApp.IsReportResultInfo)
                            return true;
                    }
                }
                // -- if we're here, the results contain no reportable results
                return false;
            }
        }

        /// <summary>
        /// HTML for any results
        /// </summary>
        /// <returns></returns>
        public string ResultsAsHTML()
        {
            // -- if no results then just return empty string
            if (this.IsReportResults == false)
                return string.Empty;

            // -- set the object type string
            string objecttype = string.Empty;
            // Builds a label for the table header, for example "reusable expression  instance";
            // the extra space comes from the transformation format string.
            if (this is clsInfInstance)
            {
                // -- set the object type to the object type of the base object (i.e. session, worklet)
                clsInfInstance inst = (clsInfInstance)this;
                if (inst.AssociatedObject.BaseObject is clsInfTransformation)
                    objecttype = string.Format("{0} ", ((clsInfTransformation)inst.AssociatedObject.BaseObject).Type.ToLower());
                else
                    objecttype = inst.AssociatedObject.BaseObject.ObjectType.ToString().ToLower();

                // -- reusable
                if (inst.AssociatedObject.IsShortCut)
                    objecttype = string.Format("shortcut {0} instance", objecttype);
                else if (inst.IsReusable)                   
                    objecttype = string.Format("reusable {0} instance", objecttype);
                else
                    objecttype = string.Format("local {0} instance ", objecttype);
            }
            else if (this is clsInfTransformation && this.IsShortCut) 
            {
                objecttype = string.Format("{0} shortcut", ((clsInfTransformation)this.BaseObject).Type.ToLower());
            }
            else if (this is clsInfTransformation)
            {
                objecttype = ((clsInfTransformation)this).Type.ToLower();
            }
            else if (this.IsShortCut)
            {
                objecttype = string.Format("{0} shortcut", this.ObjectType.ToString().ToLower());
            }
            else
            {
                objecttype = this.ObjectType.ToString().ToLower();
            }

            // -- construct the descriptor
            string desc = string.Format("{0} ({1})", this.Name, objecttype);

            // -- string buffer for concatenation
            StringBuilder sb = new StringBuilder();

            // -- begin the table
            sb.Append("<table style='width:800px'>\n");

            // -- session/mapping/instance
            sb.Append(string.Format("<tr><th class='h3' colspan='2'>{0}</th></tr>\n", HttpUtility.HtmlEncode(desc)));

            // -- write results
            foreach (clsResult result in this.Results)
                if (result.Level == RuleLevelEnum.Error && clsApp.IsReportResultError)
                {
                    sb.Append("<tr><td style='width:30px;background-color:mistyrose'><font color='red'>error</font></td>");
                    // The text is encoded first and newlines are turned into <br> afterwards, so
                    // the inserted tags are not escaped.
                    sb.Append(string.Format("<td style='width:770px'>{0}</td>", HttpUtility.HtmlEncode(result.Result).Replace("\n", "<br>")));
                    sb.Append("</tr>\n");
                }
            foreach (clsResult result in this.Results)
                if (result.Level == RuleLevelEnum.Warn && clsApp.IsReportResultWarn)
                {
                    sb.Append("<tr><td style='width:30px;background-color:bisque'><font color='maroon'>warn</font></td>");
                    sb.Append(string.Format("<td style='width:770px'>{0}</td>", HttpUtility.HtmlEncode(result.Result).Replace("\n", "<br>")));
                    sb.Append("</tr>\n");
                }
            foreach (clsResult result in this.Results)
                if (result.Level == RuleLevelEnum.Info && clsApp.IsReportResultInfo)
                {
                    sb.Append("<tr><td style='width:30px;background-color:lavender'><font color='darkblue'>info</font></td>");
                    sb.Append(string.Format("<td style='width:770px'>{0}</td>", HttpUtility.HtmlEncode(result.Result).Replace("\n", "<br>")));
                    sb.Append("</tr>\n");
                }
            // -- end the table
            sb.Append("</table>\n");

            // -- return html string
            return sb.ToString();
        }

        /// <summary>
        /// HTML for the result set related to this object including sub-objects
        /// </summary>
        /// <returns></returns>
        public virtual string ExtendedResultsAsHTML()
        {
            return this.ResultsAsHTML();
        }

        /// <summary>
        /// The object's validation results
        /// </summary>
        public RuleLevelEnum Result
        {
            get 
            {
                return clsUtility.DetermineResult(this.Results);
            }
        }

        /// <summary>
        /// Results, logic that depends on more of the workflow documentation,
        /// e.g. when result==worklet, result==results of child objects
        /// </summary>
        public virtual RuleLevelEnum ExtendedResult
        {
            get { return this.Result; }
        }


        /// <summary>
        /// Validates the xml
        /// </summary>
        public virtual void Validate()
		{

        }

        /// <summary>
        /// The type of this object for export/import object types
        /// </summary>
        public virtual ObjectTypeEnum ObjectType
        {
            get 
            {
                return ObjectTypeEnum.Undefined;
            }
        }

        /// <summary>
        /// For tree nodes used to look-up an icon by key (vs index)
        /// </summary>
        public virtual string IconKey
        {
            get { return "Unknown"; }
        }
    }
}
