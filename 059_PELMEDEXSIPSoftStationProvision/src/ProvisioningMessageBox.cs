namespace PELMEDEX.SIPSoftStation.Provision
{
    /// <summary>The provisioning library's message box; 017 only names it (alias SIPMessageBox).</summary>
    public static class ProvisioningMessageBox
    {
    }
}
