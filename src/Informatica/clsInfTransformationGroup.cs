using System;
using System.Xml;

namespace iValidator.Core.Informatica
{
    public class clsInfTransformationGroup : clsInfObjectBase
    {
        public clsInfTransformationGroup(XmlNode xnd): base(xnd, null) { }
        #region     - public fields and properties -
        #region     properties
        /// <summary>
        /// Reads the attribute through clsUtility rather than SelectSingleNode, so any handling of
        /// a missing attribute is left to that helper.
        /// </summary>
        public string Type { get { return clsUtility.GetXMLAttribute(XmlNode, "@TYPE"); } }
        public string Expression { get { return clsUtility.GetXMLAttribute(XmlNode, "@EXPRESSION"); } }
        public string ExpressionDisplay(int groupCount)
        {
            // Longer expressions are cut more when there are more groups. For example, a
            // groupCount of 5 gives 1536 / 3 = 512 characters before " ..." is appended. Two
            // groups or fewer give the full 1536.
            var maxLength = 1536 / Math.Max(groupCount - 2, 1);
            if(Expression.Length > maxLength) { return string.Format("{0} ...", Expression.Substring(0, maxLength)); }
            return Expression;
        }
        public string Order { get { return clsUtility.GetXMLAttribute(XmlNode, "@ORDER"); } }
        public override ObjectTypeEnum ObjectType { get { return ObjectTypeEnum.TransformationGroup; } }
        #endregion  - properties -
        #endregion  - public fields and properties -
    }
}
