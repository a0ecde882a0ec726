namespace PELMEDEX.ThinClient.ProcessAutomation.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PELMEDEX.ThinClient.ProcessAutomation.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ACTION_LAUNCH_PROCESS_LONG {
            get {
                return ResourceManager.GetString("ACTION_LAUNCH_PROCESS_LONG", resourceCulture);
            }
        }
        
        internal static string ACTION_LAUNCH_PROCESS_SHORT {
            get {
                return ResourceManager.GetString("ACTION_LAUNCH_PROCESS_SHORT", resourceCulture);
            }
        }
        
        internal static string ACTION_LAUNCH_PROCESS_TOOLTIP {
            get {
                return ResourceManager.GetString("ACTION_LAUNCH_PROCESS_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string ACTION_SEND_CANCEL_COMMAND_LONG {
            get {
                return ResourceManager.GetString("ACTION_SEND_CANCEL_COMMAND_LONG", resourceCulture);
            }
        }
        
        internal static string ACTION_SEND_CANCEL_COMMAND_SHORT {
            get {
                return ResourceManager.GetString("ACTION_SEND_CANCEL_COMMAND_SHORT", resourceCulture);
            }
        }
        
        internal static string ACTION_SEND_CANCEL_COMMAND_TOOLTIP {
            get {
                return ResourceManager.GetString("ACTION_SEND_CANCEL_COMMAND_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string ACTION_SEND_HOLD_COMMAND_LONG {
            get {
                return ResourceManager.GetString("ACTION_SEND_HOLD_COMMAND_LONG", resourceCulture);
            }
        }
        
        internal static string ACTION_SEND_HOLD_COMMAND_SHORT {
            get {
                return ResourceManager.GetString("ACTION_SEND_HOLD_COMMAND_SHORT", resourceCulture);
            }
        }
        
        internal static string ACTION_SEND_HOLD_COMMAND_SHORTCUT {
            get {
                return ResourceManager.GetString("ACTION_SEND_HOLD_COMMAND_SHORTCUT", resourceCulture);
            }
        }
        
        internal static string ACTION_SEND_HOLD_COMMAND_TOOLTIP {
            get {
                return ResourceManager.GetString("ACTION_SEND_HOLD_COMMAND_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string ACTION_SEND_SAVE_COMMAND_LONG {
            get {
                return ResourceManager.GetString("ACTION_SEND_SAVE_COMMAND_LONG", resourceCulture);
            }
        }
        
        internal static string ACTION_SEND_SAVE_COMMAND_SHORT {
            get {
                return ResourceManager.GetString("ACTION_SEND_SAVE_COMMAND_SHORT", resourceCulture);
            }
        }
        
        internal static string ACTION_SEND_SAVE_COMMAND_TOOLTIP {
            get {
                return ResourceManager.GetString("ACTION_SEND_SAVE_COMMAND_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string ACTION_SHOW_PROCESS_DETAILS_SHORT {
            get {
                return ResourceManager.GetString("ACTION_SHOW_PROCESS_DETAILS_SHORT", resourceCulture);
            }
        }
        
        internal static string ADV_SEARCH_ALL {
            get {
                return ResourceManager.GetString("ADV_SEARCH_ALL", resourceCulture);
            }
        }
        
        internal static string ADV_SEARCH_FROMDATE_CHANGED_1 {
            get {
                return ResourceManager.GetString("ADV_SEARCH_FROMDATE_CHANGED_1", resourceCulture);
            }
        }
        
        internal static string ADV_SEARCH_FROMDATE_CHANGED_2 {
            get {
                return ResourceManager.GetString("ADV_SEARCH_FROMDATE_CHANGED_2", resourceCulture);
            }
        }
        
        internal static string ADV_SEARCH_INIT_CUSTOM {
            get {
                return ResourceManager.GetString("ADV_SEARCH_INIT_CUSTOM", resourceCulture);
            }
        }
        
        internal static string ADV_SEARCH_INIT_PAST2WEEKS {
            get {
                return ResourceManager.GetString("ADV_SEARCH_INIT_PAST2WEEKS", resourceCulture);
            }
        }
        
        internal static string ADV_SEARCH_INIT_PAST6MONTHS {
            get {
                return ResourceManager.GetString("ADV_SEARCH_INIT_PAST6MONTHS", resourceCulture);
            }
        }
        
        internal static string ADV_SEARCH_INIT_PASTMONTH {
            get {
                return ResourceManager.GetString("ADV_SEARCH_INIT_PASTMONTH", resourceCulture);
            }
        }
        
        internal static string ADV_SEARCH_TODATE_CHANGED_1 {
            get {
                return ResourceManager.GetString("ADV_SEARCH_TODATE_CHANGED_1", resourceCulture);
            }
        }
        
        internal static string ADV_SEARCH_TODATE_CHANGED_2 {
            get {
                return ResourceManager.GetString("ADV_SEARCH_TODATE_CHANGED_2", resourceCulture);
            }
        }
        
        internal static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        
        internal static string COLUMN_INITIATION_TIME {
            get {
                return ResourceManager.GetString("COLUMN_INITIATION_TIME", resourceCulture);
            }
        }
        
        internal static string COLUMN_WORK_ITEM_CATEGORY {
            get {
                return ResourceManager.GetString("COLUMN_WORK_ITEM_CATEGORY", resourceCulture);
            }
        }
        
        internal static string COLUMN_WORK_ITEM_DESCRIPTION {
            get {
                return ResourceManager.GetString("COLUMN_WORK_ITEM_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string COLUMN_WORK_ITEM_DUE_DATE {
            get {
                return ResourceManager.GetString("COLUMN_WORK_ITEM_DUE_DATE", resourceCulture);
            }
        }
        
        internal static string COLUMN_WORK_ITEM_QUEUE {
            get {
                return ResourceManager.GetString("COLUMN_WORK_ITEM_QUEUE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_INTC_PROC_ASSOC_MESSAGE {
            get {
                return ResourceManager.GetString("CONFIRM_INTC_PROC_ASSOC_MESSAGE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_INTC_PROC_ASSOC_TITLE {
            get {
                return ResourceManager.GetString("CONFIRM_INTC_PROC_ASSOC_TITLE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_INTC_PROC_DISASSOC_MESSAGE {
            get {
                return ResourceManager.GetString("CONFIRM_INTC_PROC_DISASSOC_MESSAGE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_INTC_PROC_DISASSOC_TITLE {
            get {
                return ResourceManager.GetString("CONFIRM_INTC_PROC_DISASSOC_TITLE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_INTC_PROC_REASSOC_MESSAGE {
            get {
                return ResourceManager.GetString("CONFIRM_INTC_PROC_REASSOC_MESSAGE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_INTC_PROC_REASSOC_TITLE {
            get {
                return ResourceManager.GetString("CONFIRM_INTC_PROC_REASSOC_TITLE", resourceCulture);
            }
        }
        
        internal static string ERROR_INTC_PROC_DISASSOC_MESSAGE {
            get {
                return ResourceManager.GetString("ERROR_INTC_PROC_DISASSOC_MESSAGE", resourceCulture);
            }
        }
        
        internal static string ERROR_INTC_PROC_DISASSOC_TITLE {
            get {
                return ResourceManager.GetString("ERROR_INTC_PROC_DISASSOC_TITLE", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap InfoBubble {
            get {
                object obj = ResourceManager.GetObject("InfoBubble", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MY_WORK_ITEMS_ALL {
            get {
                return ResourceManager.GetString("MY_WORK_ITEMS_ALL", resourceCulture);
            }
        }
        
        internal static string NEW_WORK_ITEM_INDICATOR {
            get {
                return ResourceManager.GetString("NEW_WORK_ITEM_INDICATOR", resourceCulture);
            }
        }
        
        internal static string PROCESS_DETAILS_ACCESS_DENIED_MESSAGE {
            get {
                return ResourceManager.GetString("PROCESS_DETAILS_ACCESS_DENIED_MESSAGE", resourceCulture);
            }
        }
        
        internal static string PROCESS_DETAILS_ACCESS_DENIED_TITLE {
            get {
                return ResourceManager.GetString("PROCESS_DETAILS_ACCESS_DENIED_TITLE", resourceCulture);
            }
        }
        
        internal static string PROCESS_DETAILS_CANNOT_GET_PROCESS_INSTANCE_MESSAGE {
            get {
                return ResourceManager.GetString("PROCESS_DETAILS_CANNOT_GET_PROCESS_INSTANCE_MESSAGE", resourceCulture);
            }
        }
        
        internal static string PROCESS_DETAILS_CANNOT_GET_PROCESS_INSTANCE_TITLE {
            get {
                return ResourceManager.GetString("PROCESS_DETAILS_CANNOT_GET_PROCESS_INSTANCE_TITLE", resourceCulture);
            }
        }
        
        internal static string ProcessClientServices_ErrorLoadingPage_CannotLoadPage {
            get {
                return ResourceManager.GetString("ProcessClientServices_ErrorLoadingPage_CannotLoadPage", resourceCulture);
            }
        }
        
        internal static string ProcessClientServices_ErrorLoadingPage_SecurityViolation {
            get {
                return ResourceManager.GetString("ProcessClientServices_ErrorLoadingPage_SecurityViolation", resourceCulture);
            }
        }
        
        internal static string ProcessClientServices_ErrorLoadingPage_TimedOut {
            get {
                return ResourceManager.GetString("ProcessClientServices_ErrorLoadingPage_TimedOut", resourceCulture);
            }
        }
        
        internal static string ProcessClientServices_ErrorLoadingPage_Title {
            get {
                return ResourceManager.GetString("ProcessClientServices_ErrorLoadingPage_Title", resourceCulture);
            }
        }
        
        internal static string ProcessClientServices_ErrorShowingPage_Message {
            get {
                return ResourceManager.GetString("ProcessClientServices_ErrorShowingPage_Message", resourceCulture);
            }
        }
        
        internal static string ProcessClientServices_ErrorShowingPage_Title {
            get {
                return ResourceManager.GetString("ProcessClientServices_ErrorShowingPage_Title", resourceCulture);
            }
        }
        
        internal static string ProcessClientServices_HoldWithInvalidValues_Message {
            get {
                return ResourceManager.GetString("ProcessClientServices_HoldWithInvalidValues_Message", resourceCulture);
            }
        }
        
        internal static string ProcessClientServices_HoldWithInvalidValues_Title {
            get {
                return ResourceManager.GetString("ProcessClientServices_HoldWithInvalidValues_Title", resourceCulture);
            }
        }
        
        internal static string ProcessStartedForm_ErrorStartingProcess_MessageFormat {
            get {
                return ResourceManager.GetString("ProcessStartedForm_ErrorStartingProcess_MessageFormat", resourceCulture);
            }
        }
        
        internal static string ProcessStartedForm_ErrorStartingProcess_Title {
            get {
                return ResourceManager.GetString("ProcessStartedForm_ErrorStartingProcess_Title", resourceCulture);
            }
        }
        
        internal static string ProcessStartedForm_Name_Description {
            get {
                return ResourceManager.GetString("ProcessStartedForm_Name_Description", resourceCulture);
            }
        }
        
        internal static string ProcessStartedForm_Name_NoDescription {
            get {
                return ResourceManager.GetString("ProcessStartedForm_Name_NoDescription", resourceCulture);
            }
        }
        
        internal static string ProcessStartedForm_NoName_Description {
            get {
                return ResourceManager.GetString("ProcessStartedForm_NoName_Description", resourceCulture);
            }
        }
        
        internal static string ProcessStartedForm_NoName_NoDescription {
            get {
                return ResourceManager.GetString("ProcessStartedForm_NoName_NoDescription", resourceCulture);
            }
        }
        
        internal static string ProcessStartedForm_ProcessStarted_MessageFormat {
            get {
                return ResourceManager.GetString("ProcessStartedForm_ProcessStarted_MessageFormat", resourceCulture);
            }
        }
        
        internal static string ProcessStartedForm_ProcessStarted_Title {
            get {
                return ResourceManager.GetString("ProcessStartedForm_ProcessStarted_Title", resourceCulture);
            }
        }
        
        internal static string ProcessStartedForm_StartingProcess_MessageFormat {
            get {
                return ResourceManager.GetString("ProcessStartedForm_StartingProcess_MessageFormat", resourceCulture);
            }
        }
        
        internal static string ProcessStartedForm_StartingProcess_Title {
            get {
                return ResourceManager.GetString("ProcessStartedForm_StartingProcess_Title", resourceCulture);
            }
        }
        
        internal static string ScriptPageViewerForm_CommandCancelled_Message {
            get {
                return ResourceManager.GetString("ScriptPageViewerForm_CommandCancelled_Message", resourceCulture);
            }
        }
        
        internal static string ScriptPageViewerForm_CommandCancelled_Title {
            get {
                return ResourceManager.GetString("ScriptPageViewerForm_CommandCancelled_Title", resourceCulture);
            }
        }
        
        internal static string ScriptPageViewerForm_CommandError_MessageFormat {
            get {
                return ResourceManager.GetString("ScriptPageViewerForm_CommandError_MessageFormat", resourceCulture);
            }
        }
        
        internal static string ScriptPageViewerForm_CommandError_Title {
            get {
                return ResourceManager.GetString("ScriptPageViewerForm_CommandError_Title", resourceCulture);
            }
        }
        
        internal static string ScriptPageViewerForm_TitleBar {
            get {
                return ResourceManager.GetString("ScriptPageViewerForm_TitleBar", resourceCulture);
            }
        }
        
        internal static string SEARCH_MAX_RESULTS {
            get {
                return ResourceManager.GetString("SEARCH_MAX_RESULTS", resourceCulture);
            }
        }
        
        internal static string SEARCH_NO_RESULTS {
            get {
                return ResourceManager.GetString("SEARCH_NO_RESULTS", resourceCulture);
            }
        }
        
        internal static string SEARCH_NUMBER_OF_RESULTS {
            get {
                return ResourceManager.GetString("SEARCH_NUMBER_OF_RESULTS", resourceCulture);
            }
        }
        
        internal static string StartAvailableProcessForm_NoProcesses_Message {
            get {
                return ResourceManager.GetString("StartAvailableProcessForm_NoProcesses_Message", resourceCulture);
            }
        }
        
        internal static string StartAvailableProcessForm_NoProcesses_Title {
            get {
                return ResourceManager.GetString("StartAvailableProcessForm_NoProcesses_Title", resourceCulture);
            }
        }
        
        internal static string StartProcess_UnableToLaunch_Message {
            get {
                return ResourceManager.GetString("StartProcess_UnableToLaunch_Message", resourceCulture);
            }
        }
        
        internal static string StartProcess_UnableToLaunch_Title {
            get {
                return ResourceManager.GetString("StartProcess_UnableToLaunch_Title", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap ThinProgressIndicator {
            get {
                object obj = ResourceManager.GetObject("ThinProgressIndicator", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
