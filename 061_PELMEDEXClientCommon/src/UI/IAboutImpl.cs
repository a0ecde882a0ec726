namespace PELMEDEX.Client.Common
{
    /// <summary>The product facts the About dialog shows.</summary>
    public class IAboutImpl
    {
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public AboutDialogFlags Flags { get; set; }
        /// <summary>The licence notices of the parts the product uses, one each, listed by the dialog.</summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<string> LicenseStrings { get; set; } = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[0]);
    }
}
