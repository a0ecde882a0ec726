using System;

namespace PELMEDEX.ProcessAutomation.Forms.Runtime
{
    public enum DefaultDockLocation { Left, Right, Top, Bottom, Center }
    public enum DockPageType { Integrated, Standalone }

    /// <summary>Describes a dock page a process-automation component offers to its host (its manifest entry).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DockPageAttribute : Attribute
    {
        public string Key { get; set; }
        public string Culture { get; set; }
        /// <summary>"$NAME" names a string resource of the page's assembly.</summary>
        public string Caption { get; set; }
        public DefaultDockLocation DefaultDockLocation { get; set; }
        public bool HideOnStart { get; set; }
        public string InitialTabGroup { get; set; }
        public int InitialTabLocation { get; set; }
        public bool ListInDockPageList { get; set; }
        public DockPageType PageType { get; set; }
    }
}
