namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>Kinds of client a rule condition can test for (stored in the rule by name).</summary>
    public enum DeviceType
    {
        Desktop,
        WorkStation
    }
}
