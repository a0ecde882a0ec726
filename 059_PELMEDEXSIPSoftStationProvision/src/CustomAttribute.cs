namespace PELMEDEX.SIPSoftStation.Provision
{
    /// <summary>An extra engine property given by the provisioning server.</summary>
    public class CustomAttribute
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
