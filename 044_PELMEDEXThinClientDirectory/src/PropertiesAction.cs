using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Directory;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Summary description for Properties.
	/// </summary>
	internal class PropertiesAction : DirectoryAction
	{
		/// <summary>
		/// Stable key for the contact properties action.
		/// </summary>
		internal static readonly string id = "PROPERTIES";
		private static string TITLE = Localization.LoadString("ACTION_PROPERTIES");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_PROPERTIES_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_PROPERTIES_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_PROPERTIES_SHORTCUT");

		/// <summary>
		/// ctor
		/// </summary>
		public PropertiesAction()
		{
			SetImage(eActnType.eProperties);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;
			ShortCut = SHORTCUT;
		}

		/// <summary>
		/// Checks the state
		/// </summary>
		protected override void Update()
		{
			// Enabled only when a contact is selected and has a non-empty EntryId. A null contact
			// is treated the same as a missing id.
			Enabled = !String.IsNullOrEmpty(this.Contact != null ? this.Contact.EntryId : string.Empty);
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return PropertiesAction.id;
			}
		}

		/// <summary>
		/// Can be inherited and overridden to react to the action
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Directory.note("PropertiesAction.OnActionPerformed contact:{}", ContactID);

			// Builds the dialog from the current contact and its directory.
			PropertiesDialog dlgProperties = new PropertiesDialog(Contact, Directory.ContactDirectory);
			// The dialog is shown modeless, so the action returns right away.
			dlgProperties.Show();

			return true;
		}
	}
}
