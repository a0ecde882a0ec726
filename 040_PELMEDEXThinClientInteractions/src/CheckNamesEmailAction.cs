/*
 * Toolbar action that asks its owning email form to check the typed recipient names. It carries
 * localized titles, tooltip, shortcut and a 24-pixel icon, and starts disabled, so something
 * outside this class must enable it before it can be used.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Common;


namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Summary description for CheckNamesEmailAction.
	/// </summary>
	internal class CheckNamesEmailAction : PELMEDEX.ThinClient.Common.Action
	{
		/// <summary>
		/// Constant returned by ID; it is the same for every instance.
		/// </summary>
		internal static readonly string id = "CHECK_NAMES";
		private static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_CHECK_NAMES_SHORT");
		private static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_CHECK_NAMES_LONG");
		private static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_CHECK_NAMES_TOOLTIP");
		private static Keys SHORTCUT =  Localization.LoadKeys("INTERACTION_ACTION_CHECK_NAMES_SHORTCUT");

		private EmailForm _form;


		public CheckNamesEmailAction(EmailForm form) 
		{
			_form = form;

			Image24 = ActionIcons.GetImage(eActnType.eCheckNames, eActnSize.e24);

			TitleShort = TITLE_SHORT; 
			TitleLong = TITLE_LONG;
			ToolTip = TITLE_TOOLTIP;
			ShortCut = SHORTCUT;
			Enabled = false;
		}

		public override string ID
		{
			get { return id; }
		}

		protected override bool OnActionPerformed()
		{
			if (_form != null)
			{
				TraceTopics.Interactions.status("CheckNames action button clicked; calling _form.CheckNames");
				_form.CheckNames();
			}
			else
			{
				TraceTopics.Interactions.status("CheckNames action button clicked; _form==null - unable to CheckNames");
			}
			
			// Returns true even when no form is attached; in that case it only writes a trace
			// line.
			return true;
		}

	}
}
