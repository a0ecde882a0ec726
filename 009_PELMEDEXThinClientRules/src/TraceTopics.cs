namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>Trace topics of the rules library (the PersonalRules topic of the client's trace topics).</summary>
    public static class TraceTopics
    {
        public static TracePersonalRulesTopic PersonalRules { get { return PELMEDEX.ThinClient.TraceTopics.PersonalRules; } }
    }
}
