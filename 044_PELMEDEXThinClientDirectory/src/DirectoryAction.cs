using System;
using System.Windows.Forms;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Alerting;
// using PELMEDEX.ThinClient.Interactions; (nothing of it is used)
using PELMEDEX.ThinClient.Status;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Base for actions bound to one directory contact. Setting Contact or making the action
	/// visible re-runs Update, so derived classes recompute their state there.
	/// </summary>
	public abstract class DirectoryAction : Common.Action
	{
		private ContactEntry _contact = null;
		private IContainedDirectoryControl _directory = null;

		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DirectoryAction"></see> class.
		/// </summary>
		public DirectoryAction()
		{
			this.VisibleChanged += new EventHandler(OnVisibleChanged);
			// The shortcut is hidden only when the process check answers No; any other result
			// leaves ShowShortcut as it was.
			if(PELMEDEX.ThinClient.Common.ProcessInfo.RunningInOutlookClient() == PELMEDEX.ThinClient.Common.ProcessInfo.RIPResult.NO)
			{
				ShowShortcut = false;
			}
		}

		/// <summary>
		/// Event hanlder for Visial changed property.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnVisibleChanged(object sender, EventArgs e)
		{
			// Hidden actions are not refreshed; becoming visible catches up on any contact or
			// connection change missed meanwhile.
			if (Visible)
			{
				Update();
			}
		}

		/// <summary>
		/// Set the image.
		/// </summary>
		/// <param name="type">The action type.</param>
		protected internal void SetImage(PELMEDEX.ThinClient.Resources.eActnType type)
		{
			Image24 = ActionIcons.GetImage(type, eActnSize.e16); 
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets the contact
		/// </summary>
		/// <value>The contact.</value>
		public ContactEntry Contact
		{
			get { return _contact; }
			set 
			{ 
				// Update runs on every assignment, even when the same contact or null is assigned
				// again.
				_contact = value;

				// When the contact is set, update
				Update();
			}
		}
		#endregion

		#region Internal methods

		//Sets the contact for this action.
		internal static void SetContact(ActionCollection actions, ContactEntry contact, bool subactions)
		{
			// Non-directory actions in the collection are skipped but their sub-actions are still
			// walked when subactions is true.
			foreach (Common.Action a in actions)
			{
				DirectoryAction da = a as DirectoryAction;
				if (da != null)
				{
					da.Contact = contact;
				}
				if (subactions)
				{
					SetContact(a.SubActions, contact, true);
				}
			}
		}
		#endregion

		#region Internal properties
		/// <summary>
		/// Gets or sets the directory.  This is required by certain derived classes.
		/// </summary>
		/// <value>The directory.</value>
		internal IContainedDirectoryControl Directory
		{
			get { return _directory; }
			set { _directory = value; }
		}
		#endregion

		#region Protected and Virtual Methods
		
		/// <summary>
		/// Update the properties of the action object that are 
		/// dependent on the current contact.
		/// </summary>
		protected virtual void Update()
		{
		}

		/// <summary>
		/// Returns the ContactID for the current Contact
		/// </summary>
		protected internal string ContactID
		{
			get
			{
				// A null contact yields an empty string rather than null, so callers can test
				// Length without a null check.
				if (Contact == null)
					return String.Empty;
				else
					return Contact.EntryId;
			}
		}

		/// <summary>
		/// This method controls the visibility of the action depending on the current settings.
		/// </summary>
		internal virtual void UpdateVisibility()
		{
		}
		#endregion
	}
}
