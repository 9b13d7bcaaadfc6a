/*
 * Wraps a MAPPINGVARIABLE element and classifies it as a variable or a parameter from its ISPARAM
 * attribute, read on each access.
 */
using System;
using System.Xml;

namespace iValidator.Core.Informatica
{
    public class clsInfMappingVariable : clsInfObjectBase 
    {
        public clsInfMappingVariable(XmlNode xnd)
            : base(xnd)
        { }

        public string IsParam
        {
            get { return this.XmlNode.SelectSingleNode("@ISPARAM").Value; } 
        }

        public string Type
        {
            get
            {
                // Only the exact value NO gives VARIABLE; any other text or casing gives
                // PARAMETER.
                if (this.IsParam.Equals("NO"))
                    return "VARIABLE";
                else
                    return "PARAMETER";
            }
        }

        public override ObjectTypeEnum ObjectType
        {
            get
            {
                return ObjectTypeEnum.MappingVariable;
            }
        }

    }
}
