// Stands in for the Windows Installer API wrapper (msi.dll): the result codes and states it uses, with msi.dll's values.
namespace WindowsInstaller
{
    public enum MsiError : uint
    {
        Success = 0,
        NoMoreItems = 259,
        InstallFailure = 1603,
        UnknownProduct = 1605,
        SucessRebootRequired = 3010,
    }

    public enum MsiInstallState
    {
        Unknown = -1,
        Advertised = 1,
        Absent = 2,
        Local = 3,
        Source = 4,
        Default = 5,
    }

    public enum MsiInstallUILevel
    {
        NoChange = 0,
        None = 2,
    }

    public enum MsiInstallLevel
    {
        Default = 0,
    }
}
