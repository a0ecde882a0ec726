// Strings table of PELMEDEX.ThinClient.ResponseManagement.Properties (text in Strings.resx).
using System.Globalization;
using System.Resources;

namespace PELMEDEX.ThinClient.ResponseManagement.Properties
{
    /// <summary>
    /// Typed lookups into this assembly's Strings resources. Each getter resolves its text at the
    /// moment it is read, so a control shows the text of the culture in effect when the control was
    /// built.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Built lazily by ResourceManager and reused for every later lookup.
        /// </summary>
        private static ResourceManager s_Manager;

        /// <summary>
        /// The base name is the namespace plus Strings and must match the embedded resource. If it
        /// does not, every getter below throws MissingManifestResourceException.
        /// </summary>
        internal static ResourceManager ResourceManager { get { return s_Manager ?? (s_Manager = new ResourceManager("PELMEDEX.ThinClient.ResponseManagement.Properties.Strings", typeof(Strings).Assembly)); } }
        /// <summary>
        /// While this is null, lookups use the thread's current UI culture. Assign a culture before
        /// building a dialog to change that dialog's text.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// A key absent from the resx makes its getter return null, so a control would show empty
        /// text.
        /// </summary>
        internal static string CONFIRM_DELETE { get { return ResourceManager.GetString("CONFIRM_DELETE", Culture); } }
        internal static string CONFIRM_DELETE_TITLE { get { return ResourceManager.GetString("CONFIRM_DELETE_TITLE", Culture); } }
        internal static string EMPTY_PINNED_LIST_GENERIC_TEXT { get { return ResourceManager.GetString("EMPTY_PINNED_LIST_GENERIC_TEXT", Culture); } }
        internal static string EMPTY_PINNED_LIST_HELP_TEXT { get { return ResourceManager.GetString("EMPTY_PINNED_LIST_HELP_TEXT", Culture); } }
        internal static string INSERT_INTO_BUTTON { get { return ResourceManager.GetString("INSERT_INTO_BUTTON", Culture); } }
        internal static string INTERACTIONS { get { return ResourceManager.GetString("INTERACTIONS", Culture); } }
        internal static string INTERACTION_FILES { get { return ResourceManager.GetString("INTERACTION_FILES", Culture); } }
        internal static string INTERACTION_MESSAGES { get { return ResourceManager.GetString("INTERACTION_MESSAGES", Culture); } }
        internal static string INTERACTION_URLS { get { return ResourceManager.GetString("INTERACTION_URLS", Culture); } }
        internal static string MY_RESPONSES { get { return ResourceManager.GetString("MY_RESPONSES", Culture); } }
        internal static string RESPONSE_MANAGEMENT_ACTION_LONG { get { return ResourceManager.GetString("RESPONSE_MANAGEMENT_ACTION_LONG", Culture); } }
        internal static string RESPONSE_MANAGEMENT_ACTION_SHORT { get { return ResourceManager.GetString("RESPONSE_MANAGEMENT_ACTION_SHORT", Culture); } }
        internal static string RESPONSE_MANAGEMENT_ACTION_TOOLTIP { get { return ResourceManager.GetString("RESPONSE_MANAGEMENT_ACTION_TOOLTIP", Culture); } }
        internal static string USER_DOCUMENT_ERROR { get { return ResourceManager.GetString("USER_DOCUMENT_ERROR", Culture); } }
        internal static string USER_DOCUMENT_ERROR_CAPTION { get { return ResourceManager.GetString("USER_DOCUMENT_ERROR_CAPTION", Culture); } }
        internal static string USER_DOCUMENT_ERROR_FINAL { get { return ResourceManager.GetString("USER_DOCUMENT_ERROR_FINAL", Culture); } }
        /// <summary>
        /// ResponseItemDialogBase uses this as the caption of its name label.
        /// </summary>
        internal static string DIALOG_NAME { get { return ResourceManager.GetString("DIALOG_NAME", Culture); } }
        internal static string DIALOG_MESSAGE { get { return ResourceManager.GetString("DIALOG_MESSAGE", Culture); } }
        internal static string DIALOG_URL { get { return ResourceManager.GetString("DIALOG_URL", Culture); } }
        /// <summary>
        /// FileResponseItemDialog relabels the value field with this text. DIALOG_BROWSE below
        /// captions its browse button.
        /// </summary>
        internal static string DIALOG_FILE { get { return ResourceManager.GetString("DIALOG_FILE", Culture); } }
        internal static string DIALOG_BROWSE { get { return ResourceManager.GetString("DIALOG_BROWSE", Culture); } }
        /// <summary>
        /// ResponseItemDialogBase uses this as the window title of every response dialog, including
        /// subclasses.
        /// </summary>
        internal static string DIALOG_RESPONSE { get { return ResourceManager.GetString("DIALOG_RESPONSE", Culture); } }
        internal static string DIALOG_FOLDER { get { return ResourceManager.GetString("DIALOG_FOLDER", Culture); } }
        /// <summary>
        /// Captions of the base dialog's OK and Cancel buttons. They are read once in the
        /// constructor, so changing Culture afterwards does not change an open dialog.
        /// </summary>
        internal static string DIALOG_OK { get { return ResourceManager.GetString("DIALOG_OK", Culture); } }
        internal static string DIALOG_CANCEL { get { return ResourceManager.GetString("DIALOG_CANCEL", Culture); } }
    }
}
