/*
 * Gathers the designer's fixed menu command and group ids as string constants, so code that
 * creates menus and code that finds them share one value. Every id begins with
 * ProcessAutomation.Menus., and two of them are prefixes to be completed with a definition id.
 */
namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>Fixed names of the designer.</summary>
    public static class Constants
    {
        /// <summary>The ids of the designer's commands, menus and menu groups (New_Prefix and File_Open prefix a definition id).</summary>
        public static class Menus
        {
            /// <summary>
            /// These are const, so their values are copied into calling code at compile time; after
            /// changing one, every assembly that uses it must be rebuilt to see the new value.
            /// </summary>
            public const string Add = "ProcessAutomation.Menus.Add";
            /// <summary>
            /// Ids ending in Group name menu groups; the others name commands or menus.
            /// </summary>
            public const string AddGroup = "ProcessAutomation.Menus.AddGroup";
            public const string CheckGroup = "ProcessAutomation.Menus.CheckGroup";
            public const string CheckIn = "ProcessAutomation.Menus.CheckIn";
            public const string CheckOut = "ProcessAutomation.Menus.CheckOut";
            public const string Clone = "ProcessAutomation.Menus.Clone";
            public const string Context = "ProcessAutomation.Menus.Context";
            public const string Copy = "ProcessAutomation.Menus.Copy";
            public const string Custom = "ProcessAutomation.Menus.Custom";
            public const string Cut = "ProcessAutomation.Menus.Cut";
            public const string Deactivate = "ProcessAutomation.Menus.Deactivate";
            public const string Debug = "ProcessAutomation.Menus.Debug";
            public const string DebugGroup = "ProcessAutomation.Menus.DebugGroup";
            public const string Delete = "ProcessAutomation.Menus.Delete";
            public const string EditGroup = "ProcessAutomation.Menus.EditGroup";
            public const string Export = "ProcessAutomation.Menus.Export";
            /// <summary>
            /// Ends in a dot so that appending a definition id forms one dotted id: for a
            /// definition id X this gives ProcessAutomation.Menus.File.Open.X.
            /// </summary>
            public const string File_Open = "ProcessAutomation.Menus.File.Open.";
            public const string GetLatestVersion = "ProcessAutomation.Menus.GetLatestVersion";
            public const string Import = "ProcessAutomation.Menus.Import";
            /// <summary>
            /// Same pattern as File_Open: New_Prefix plus definition id X gives
            /// ProcessAutomation.Menus.New.X.
            /// </summary>
            public const string New_Prefix = "ProcessAutomation.Menus.New.";
            public const string Open = "ProcessAutomation.Menus.Open";
            public const string OpenGroup = "ProcessAutomation.Menus.OpenGroup";
            public const string Paste = "ProcessAutomation.Menus.Paste";
            public const string Process = "ProcessAutomation.Menus.Process";
            public const string PublishItem = "ProcessAutomation.Menus.PublishItem";
            public const string RemoveFromWorkspace = "ProcessAutomation.Menus.RemoveFromWorkspace";
            public const string Rename = "ProcessAutomation.Menus.Rename";
            public const string Revert = "ProcessAutomation.Menus.Revert";
            public const string Save = "ProcessAutomation.Menus.Save";
            public const string SaveAll = "ProcessAutomation.Menus.SaveAll";
            public const string TopGroup = "ProcessAutomation.Menus.TopGroup";
        }
    }
}
