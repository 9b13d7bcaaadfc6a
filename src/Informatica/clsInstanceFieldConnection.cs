/*
 * Holds one row of a diagram mapping table. Each row pairs a source field, tagged with its
 * instance name, with the instance field and the list of target fields it feeds, which share a
 * single target instance name. The display properties render each side as name, full data type and
 * instance on separate lines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace iValidator.Core.Informatica
{
    /// <summary>
    /// class to build diagram mapping table
    /// </summary>
    internal class clsInstanceFieldConnection
    {
        public string SourceInstanceName = string.Empty;
        /// <summary>
        /// With sourceField left null, SourceFieldDisplay returns an empty string.
        /// </summary>
        public clsInfField sourceField = null;
        public clsInfField instanceField = null;
        
        public string TargetInstanceName = string.Empty;
        public List<clsInfField> targetFields = new List<clsInfField>();

        public string SourceFieldDisplay
        {
            get
            {
                if (null == sourceField) return string.Empty;
                else return string.Format("{0}\n{1}\n{2}",
                      sourceField.Name
                    , sourceField.FullDataType
                    , this.SourceInstanceName
                    );
            }
        }

        public string TargetFieldsDisplay
        {
            get
            {
                // An empty target list gives an empty string.
                if (targetFields.Count == 0) return string.Empty;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < targetFields.Count; i++)
                {
                    sb.Append(string.Format("{0}\n{1}\n{2}"
                        , targetFields[i].Name
                        , targetFields[i].FullDataType
                        , this.TargetInstanceName
                        ));
                    // A divider of 20 dashes goes only between targets, never after the last one.
                    // Two targets render as a block, a newline, 20 dashes, a newline and a second
                    // block.
                    if (i < targetFields.Count - 1)
                    {
                        sb.Append('\n');
                        sb.Append(new string('-', 20));
                        sb.Append('\n');
                    }
                }
                return sb.ToString();
            }
        }

    }
}
