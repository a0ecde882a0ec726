using PELMEDEX.ThinClient;

namespace PELMEDEX.Integrations
{
    /// <summary>
    /// An integration that needs a server licence: the base hands it the client session's licences when the
    /// client connects, and the integration requests its licence there.
    /// </summary>
    public interface ICallControlLicenseImpl
    {
        void CheckLicense(ILicense p_License);
    }
}
