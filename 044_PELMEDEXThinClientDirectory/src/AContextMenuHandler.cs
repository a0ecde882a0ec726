/*
 * Builds the editing section of a directory contact context menu and defines the base type that
 * every menu section derives from. A menu hands each handler to itself through ParentMenu, then
 * calls AddItems once to create the items and Update before each opening. EditContextMenuHandler
 * adds separator, delete, insert and refresh items. It sets their Enabled state from the
 * connection and their Visible state from the directory's capabilities and the user's admin
 * setting. Delete and refresh start asynchronous directory calls; only a failed delete reports
 * back to the user, through a message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.Windows.Forms;
using Localization=PELMEDEX.ThinClient.Directory.Localization;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Base for menu sections: ParentMenu must be assigned before AddItems, because AddItems puts
	/// items into ParentMenu.Items. Disposing a handler also disposes the menu it is attached to,
	/// when one is set.
	/// </summary>
	public abstract class AContextMenuHandler : Disposable
	{
		private DirectoryMenuBase	_parentMenu;


		public abstract void AddItems();
		public abstract void Update();

	
		public DirectoryMenuBase ParentMenu
		{
			get {return _parentMenu;}
			set {_parentMenu = value;}
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && _parentMenu != null)
			{
				_parentMenu.Dispose();
			}
			base.Dispose(disposing);
		}
	}
	



	
	public class EditContextMenuHandler : AContextMenuHandler
	{
		private const string OCS_CONTACTS_IDENTIFIER = @"_OCS Contacts";

		private ToolStripMenuItem		_miDelete;
		private ToolStripMenuItem		_miInsert;
		private ToolStripMenuItem		_miRefresh;
		private ToolStripSeparator		_miSeparator;
		/// <summary>
		/// Decides only whether the separator goes into the menu; Update still sets the separator's
		/// Visible flag either way.
		/// </summary>
		private readonly bool			_includeSeparator = true;

		public EditContextMenuHandler(bool includeSeparator)
		{
			this._includeSeparator = includeSeparator;
		}

		public override void AddItems()
		{
			// The separator is created even when it is not added, so that Update and Dispose can
			// always reach it.
			_miSeparator = new ToolStripSeparator();

			if (this._includeSeparator)
            {
                this.ParentMenu.Items.Add(_miSeparator);
            }

			_miDelete = new ToolStripMenuItem(Localization.LoadString("DELETE_ENTRY"));
			_miDelete.Click += Delete_Click;				
			ParentMenu.Items.Add(_miDelete);

			_miInsert = new ToolStripMenuItem(Localization.LoadString("INSERT_ENTRY"));
			_miInsert.Click += Insert_Click;				
			ParentMenu.Items.Add(_miInsert);

			_miRefresh = new ToolStripMenuItem(Localization.LoadString("REFRESH_LIST"));
			_miRefresh.Click += Refresh_Click;				
			ParentMenu.Items.Add(_miRefresh);
		}

		/// <summary>
		/// Enabled follows the connection and the selection, while Visible follows directory
		/// capabilities. Example: connection up, no contact selected, directory allows create and
		/// refresh. Insert and refresh are visible and enabled. Delete is hidden, because
		/// bDeleteEnabled stays false without a selection. With no ContactDirectory, all three
		/// flags stay false, so the section and its separator are hidden.
		/// </summary>
		public override void Update()
		{
			//disable all actions if connection is down
			this._miInsert.Enabled = this._miRefresh.Enabled = ConnManager.Up;

			//disable delete actions if connection is down or no contact is currently selected
			this._miDelete.Enabled = ConnManager.Up && ParentMenu.SelectedContact != null;

			//must pass a starting flag value then check the directory to see
			//if the action needs to be enabled or disabled
			bool bInsertEnabled = false;
			bool bDeleteEnabled = false;
			bool bRefreshEnabled = false;

			if (ParentMenu.DirectoryControl.ContactDirectory != null)
			{
				//if the metadata does not allow for contact entry creation
				//leave the add action disabled
				bInsertEnabled =
                    ParentMenu.DirectoryControl.ContactDirectory.CanCreateEntry() &&
					ParentMenu.DirectoryControl.ContactDirectory.Metadata.Category !=
					IceLib.Directories.DirectoryMetadataCategory.Favorites;
				
				bDeleteEnabled = ParentMenu.SelectedContact == null
					? false
					: ParentMenu.DirectoryControl.ContactDirectory.CanDeleteEntry(ParentMenu.SelectedContact);

				bRefreshEnabled = ParentMenu.DirectoryControl.ContactDirectory.Metadata.CanRefresh;

				// For a directory admin, CanCreateEntry and CanDeleteEntry are ignored: insert
				// shows for any non-Favorites directory, and delete shows even with nothing
				// selected. Delete is still disabled by the Enabled rule above when no contact is
				// selected or the connection is down.
				if (IsDirectoryAdmin())
				{
					bInsertEnabled = ParentMenu.DirectoryControl.ContactDirectory.Metadata.Category != IceLib.Directories.DirectoryMetadataCategory.Favorites;
					bDeleteEnabled = true;
				}
			}

			// Directories whose metadata Id ends with the OCS contacts suffix, compared
			// case-insensitively, never show insert or delete, even for admins. Refresh is not
			// affected by this check.
			bool showButtons = ParentMenu.DirectoryControl.ContactDirectory == null ||
				!ParentMenu.DirectoryControl.ContactDirectory.Metadata.Id.EndsWith(OCS_CONTACTS_IDENTIFIER, StringComparison.OrdinalIgnoreCase);
			
			this._miInsert.Visible = bInsertEnabled && showButtons;
			this._miDelete.Visible = bDeleteEnabled && showButtons;
			this._miRefresh.Visible = bRefreshEnabled;

			// The separator is visible when at least one of the three items is visible, so it
			// never heads an empty section.
			_miSeparator.Visible = _miInsert.Visible || _miDelete.Visible || _miRefresh.Visible;
		}

		private bool IsDirectoryAdmin()
		{
			string resultVal = null;
			ConnManager.UserSettings.UserSettingsGetValue(UserSettings.DIRECTORY_ADMIN, out resultVal);
			return UserSettings.IsValueTrue(resultVal, false);
		}

		private void Delete_Click(object sender, EventArgs e)
		{
			using (TraceTopics.Directory.scope("EditContextMenuHandler.Delete_Click"))
			{
				if (this.ParentMenu.DirectoryControl.ContactDirectory != null)
				{
					if (ConnManager.Up)
					{
						TraceTopics.Directory.note("User wants to delete dir:{} contact:{}.  Calling BeginDirectoryDeleteContacts.",
							ParentMenu.DirectoryControl.ContactDirectory.Metadata.Id, this.ParentMenu.SelectedContact.EntryId);

						// The selected contact goes in as the user state, so the completion
						// callback can name the contact even if the selection changes meanwhile.
						this.ParentMenu.DirectoryControl.ContactDirectory.DeleteContactEntryAsync(
							this.ParentMenu.SelectedContact.EntryId, DeleteContactEntryAsyncCompleted, ParentMenu.SelectedContact);
					}
					else
					{
						TraceTopics.Directory.error("When user clicked on delete entry menu item, the connection was down.  Unable to delete directory contact.");
						LocalizedMessageBox.Show(PrimeForm.Form, Localization.LoadString("UNABLE_TO_DELETE_ENTRY_CONNECTION_DOWN"), Localization.LoadString("DELETE_FAILED"));
					}
				}
				else
				{
					TraceTopics.Directory.error("There is no directory information for the specified delete.");
					LocalizedMessageBox.Show(PrimeForm.Form, Localization.LoadString("UNABLE_TO_DELETE_CONTACT_NO_DIR_INFO"), Localization.LoadString("DELETE_FAILED"));
				}
			}
		}

        /// <summary>
        /// Only failures are handled; a successful delete produces no message here. For a contact
        /// with display name Ann and entry id 42, the trace text is "Ann-42". Any exception raised
        /// while reporting the failure is traced and swallowed, so it does not escape the callback.
        /// </summary>
        private void DeleteContactEntryAsyncCompleted(object sender, AsyncCompletedEventArgs e)
        {
            using (var scopeTrace = TraceTopics.Directory.scope("DeleteContactEntryAsyncCompleted"))
            {
                var contact = e.UserState as IceLib.Directories.ContactEntry;
                string contactTrace = contact != null
                                          ? string.Format("{0}-{1}", contact.DisplayName, contact.EntryId)
                                          : "No contact information available.";
                if (e.Error != null)
                {
                    try
                    {
                        TraceTopics.Directory.error("Contact '{}' could not be deleted.  Error was: {}",
                                                    contactTrace, e.Error.Message);
                        LocalizedMessageBox.Show(PrimeForm.Form,
                                                 string.Format(Localization.LoadString("UNABLE_TO_DELETE_CONTACT"),
                                                               contact != null ? contact.DisplayName : "?",
                                                               e.Error.Message),
                                                 Localization.LoadString("DELETE_FAILED"));
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.Directory.exception(ex,
                                                        "Error encountered while dealing with contact delete failure.");
                    }
                }
            }
        }


		private void Insert_Click(object sender, EventArgs e)
		{
			using (TraceTopics.Directory.scope(I3Trace.TraceLevel_Note, "EditContextMenuHandler.Insert_Click"))
			{
				// The dialog is shown modeless, with a blank editable entry and the directory it
				// would be created in.
				PropertiesDialog dlg = new PropertiesDialog(new IceLib.Directories.EditableContactEntry(), ParentMenu.DirectoryControl.ContactDirectory);
				dlg.Show();
			}
		}


		private void Refresh_Click(object sender, EventArgs e)
		{
			using (TraceTopics.Directory.scope("EditContextMenuHandler.Refresh_Click"))
			{
				if (ConnManager.Up && ParentMenu.DirectoryControl.ContactDirectory != null)
				{
					// The hourglass only covers starting the refresh; RefreshContactsAsync is
					// given no completion callback and no user state.
					using (new Hourglass(ParentMenu.DirectoryControl.Control.FindForm()))
					{
						TraceTopics.Directory.note("Refreshing dir:{}", ParentMenu.DirectoryControl.DirectoryName);

					    if (ParentMenu.DirectoryControl.ContactDirectory != null)
					    {
					        ParentMenu.DirectoryControl.ContactDirectory.RefreshContactsAsync(null, null);
					    }
					    else
					    {
					        TraceTopics.Directory.warning("No ContactDirectory exists to be refreshed--unexpected");
					    }
					}
				}
			}
		}

#region class overrides [Disposable]

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_miDelete.Dispose();
				_miInsert.Dispose();
				_miRefresh.Dispose();
				_miSeparator.Dispose();
			}
			base.Dispose(disposing);
		}

#endregion
	}
}
