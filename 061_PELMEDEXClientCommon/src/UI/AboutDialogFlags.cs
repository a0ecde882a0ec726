namespace PELMEDEX.Client.Common
{
    /// <summary>What the About dialog lists besides the product.</summary>
    [System.Flags]
    public enum AboutDialogFlags
    {
        None = 0, InteractionAttendant = 1, WindowsOS = 2, Comm = 4, ProcessorInfo = 8, MemInfo = 16, DiskInfo = 32,
        ShowCopyright = 64, ShowClipboard = 128, ShowStatusBar = 256, NoLayout = 512,  // NoLayout: keep the fixed size
        ReportProblemLink = 1024, CopyrightNotice = 2048, PrivacyStatement = 4096, TradeMark = 8192,
        SystemInformation = 16384, ProductName = 32768, Session = 65536, OSDetails = 131072  // SystemInformation: Comm, ProcessorInfo, MemInfo and DiskInfo; OSDetails: WindowsOS; Session: the Windows session
    }
}
