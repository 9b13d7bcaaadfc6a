/*
 * Enumerations that classify parsed Informatica objects: the kind of a mapping instance, the
 * transformation type, and the object type that each wrapper class reports through its ObjectType
 * override.
 */
namespace iValidator.Core.Informatica
{
    #region     ---------- public enumerators            ----------
    public enum InfInstanceTypeEnum
    {
        Source = 0,
        Target = 1,
        Transformation = 2,
        Mapplet = 3,
        Unknown = 4
    }

    /// <summary>
    /// Renaming a member can change lowercased name checks such as the "sourcequalifier" test used
    /// when building the tree, which matches AppMultiGroupSourceQualifier,
    /// ApplicationSourceQualifier and SourceQualifier alike.
    /// </summary>
    public enum TransformationTypeEnum
    {
        Unknown = 0,
        Aggregator = 1,
        AppMultiGroupSourceQualifier = 2,
        ApplicationSourceQualifier = 3,
        CustomTransformation = 4,
        Expression = 5,
        Filter = 6,
        InputTransformation = 7,
        Joiner = 8,
        LookupProcedure = 9,
        Mapplet = 10,
        MidStreamXMLParser = 11,
        Normalizer = 12,
        OutputTransformation = 13,
        Rank = 14,
        Router = 15,
        Sequence = 16,
        Sorter = 17,
        SourceDefinition = 18,
        SourceQualifier = 19,
        StoredProcedure = 20,
        TargetDefinition = 21,
        UpdateStrategy = 22
    }
    #endregion  ---------- public enumerators            ----------

    /// <summary>
    /// Values are implicit, starting with Undefined at 0, so inserting a member anywhere but the
    /// end renumbers every member after it.
    /// </summary>
    public enum ObjectTypeEnum
    {
        Undefined,
        Config,
        ConfigReference,
        Connector,
        Folder,
        Instance,
        Mapping,
        MappingVariable,
        Mapplet,
        Property,
        Repository,
        Session,
        SessionExtension,
        SessTransformationInst,
        Source,
        SourceField,
        Target,
        TargetField,
        Task,
        TaskInstance,
        Transformation,
        TransformationGroup,
        TransformationNormalizerSourceField,
        TransformField,
        UserDefinedFunction,
        Workflow,
        WorkflowLink 
    }
}
