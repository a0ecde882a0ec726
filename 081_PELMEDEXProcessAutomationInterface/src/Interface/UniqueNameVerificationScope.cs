namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>Where else, beyond its own list, a child's name must be unique.</summary>
    public enum UniqueNameVerificationScope
    {
        None,
        TopParent
    }
}
