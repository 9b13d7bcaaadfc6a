namespace iValidator.Core.Rules
{
    /// <summary>
    /// Result of applying a rule.
    /// </summary>
    public enum RuleLevelEnum
    {
        /// <summary>
        /// The members are declared from least to most severe, and the tree picks a status icon per
        /// level.
        /// </summary>
        None,
        Info,
        Warn,
        Error
    }

    public enum RuleTypeEnum
    {
        None,
        Attribute,
        Custom,
        Property,
        PortName,
        PortAttribute,
    }
}
