using System;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>Facts about the operating system that change how windows behave.</summary>
    public static class EnvironmentUtilities
    {
        /// <summary>True on Windows 7 (NT 6.1) or later; false on older Windows and on other systems.</summary>
        public static bool IsWindowsSevenOrHigher()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 1);
        }
    }
}
