namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>Win32 window messages the plug-in's forms look at in ProcessCmdKey.</summary>
    internal static class NativeMethods
    {
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_SYSKEYDOWN = 0x0104;
    }
}
