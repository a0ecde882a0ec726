namespace PELMEDEX.Client.Common
{
    /// <summary>The product facts the About dialog shows.</summary>
    public class IAboutImpl
    {
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public AboutDialogFlags Flags { get; set; }
    }
}
