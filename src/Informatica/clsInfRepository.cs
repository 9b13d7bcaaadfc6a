/*
 * Wraps the repository element of an export and builds its folders on first access. Each folder
 * gets this repository as parent, so objects inside a folder can reach it two levels up. The HTML
 * summary adds the export date, taken from the element that encloses the repository.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using iValidator.Core.Rules;

namespace iValidator.Core.Informatica
{
    public class clsInfRepository : clsInfObjectBase 
    {
        private Dictionary<string, clsInfFolder> _folders;

        public clsInfRepository(XmlNode xnd)
            : base(xnd)
        { }

        /// <summary>
        /// FOLDER
        /// </summary>
        public Dictionary<string, clsInfFolder> Folders
        {
            get
            {
                if (_folders == null)
                {
                    _folders = new Dictionary<string, clsInfFolder>();
                    foreach (XmlNode xnd in this.XmlNode.SelectNodes("FOLDER"))
                    {
                        clsInfFolder fldr = new clsInfFolder(xnd, this);
                        // Folders are keyed by their Key, and a duplicate key makes Add throw
                        // ArgumentException.
                        _folders.Add(fldr.Key, fldr);
                    }
                }
                return _folders;
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get
            {
                return ObjectTypeEnum.Repository;
            }
        }

        public override string IconKey
        {
            get { return "Repository"; }
        }

        public override string ObjectSummaryAsHTML
        {
            get
            {
                // -- string buffer
                StringBuilder sb = new StringBuilder();

                // -- base
                sb.Append(base.ObjectSummaryAsHTML);

                // -- export date
                sb.Append(string.Format("Export Date: {0}<br>\n", ExportDate));

                // -- end
                return sb.ToString();
            }
        }

        public string ExportDate
        {
            get 
            {
                // Reads CREATION_DATE from the repository element's parent, so that parent and
                // attribute must both exist. The text is returned as stored, without parsing.
                return this.XmlNode.ParentNode.SelectSingleNode("@CREATION_DATE").Value; 
            }
        }


    }
}
