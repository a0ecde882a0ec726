namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>
    /// An enumeration of changes in rules for a person
    /// </summary>
    public enum PersonalRulesChangedType
    {
        /// <summary>
        /// Unknown change.
        /// </summary>
        Unknown,
        /// <summary>
        /// Added rule.
        /// </summary>
        RuleAdded,
        /// <summary>
        /// Deleted rule.
        /// </summary>
        RuleDeleted
    }
}
