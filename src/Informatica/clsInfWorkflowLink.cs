/*
 * Wraps one WORKFLOWLINK element and reads its source task, target task and condition from
 * attributes on every access; each attribute must exist, since a missing one makes Value throw.
 */
using System.Xml;


namespace iValidator.Core.Informatica
{
    public class clsInfWorkflowLink : clsInfObjectBase
    {
        public clsInfWorkflowLink(XmlNode xnd): base(xnd) { }
        #region     ---------- public fields and properties           ----------
        #region     properties
        public string FromTask { get { return XmlNode.SelectSingleNode("@FROMTASK").Value; } }
        public string ToTask { get { return XmlNode.SelectSingleNode("@TOTASK").Value; } }
        public string Condition { get { return XmlNode.SelectSingleNode("@CONDITION").Value; } }
        #endregion  ---------- properties           ----------
        #endregion  ---------- public fields and properties           ----------
    }
}
