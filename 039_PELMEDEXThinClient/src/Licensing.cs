/*
 * Lets a client request licenses in a batch and receive a bool array back, and watch named
 * licenses, whose availability and acquisition changes arrive through ILicenseCallback.
 */
namespace PELMEDEX.ThinClient
{
    public interface ILicense
    {
        bool WatchLicenseChanges(ILicenseCallback p_Callback, bool p_On, string[] p_LicenseNames);
        bool RequestLicenses(LicenseRequest[] p_Requests, out bool[] p_Responses);
    }

    public interface ILicenseCallback
    {
        void LicenseAvailabilityChanged(string p_LicenseName, bool p_Available);
        void LicenseAcquisitionChanged(string p_LicenseName, bool p_Acquired);
    }
}
