/*
 * Open flags for SetupDiOpenDeviceInfoW; each value is a separate bit.
 */
namespace PELMEDEX.Interop.Windows
{
    public enum DIOD : uint { DIOD_INHERIT_CLASSDRVS = 2, DIOD_CANCEL_REMOVE = 4 }
}
