namespace PELMEDEX.ProcessAutomation.Help
{
    /// <summary>The topics of the process-automation designer's help file that the designer opens.</summary>
    public static class HelpIds
    {
        /// <summary>The help file the topics are in (beside the application, or in its culture subfolder).</summary>
        public const string HelpFile = "ProcessAutomation.chm";

        public const string TheBuildDynamicDetailsDialogBO = "the_build_dynamic_details_dialog_box.htm";
    }
}
