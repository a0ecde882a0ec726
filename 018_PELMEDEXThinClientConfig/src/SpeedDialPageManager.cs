using System;
using System.Windows.Forms;

using PELMEDEX.IceLib.Configuration;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// This class is used to provide the callback functions that the configuration
	/// editor needs to do things with speed dial categories.
	/// </summary>
	public class SpeedDialPageManager : ICategoryClientPageManager
	{
		/// <summary>
		/// Parameterless Constructor
		/// </summary>
		public SpeedDialPageManager()  
		{
		}

		#region Helper Functions

		/// <summary>
		/// Returns a boolean value indicating whether the connection is up and
		/// we're connected to a Vermillion or higher SM.
		/// </summary>
		/// <returns></returns>
		private bool CheckConnection()
		{
			using (ScopeTrace st = TraceTopics.UserSettings.scope("CheckConnection"))
			{
				bool Return = false;

				// Both a live connection and a Vermillion or higher server are required; either
				// missing disables the speed dial actions.
				if (ConnManager.Up)
				{
					TraceTopics.UserSettings.status("Connection is up.  Checking to see if we're connected to a Vermillion SM.");

					if (ConnManager.VermillionOrHigher)
					{
						TraceTopics.UserSettings.status("We're connected to a Vermillion SM.");
						Return = true;
					}
					else
					{
						TraceTopics.UserSettings.status("We are not connected to a Vermillion SM.  Speed dial functionality will not be enabled.");
					}
				}
				else
				{
					TraceTopics.UserSettings.status("The connection is not up.  Speed dial page functionality will not be enabled.");
				}

				TraceTopics.UserSettings.verbose("Return: {}", Return);
				return Return;
			}
		}

		
		/// <summary>
		/// Validates the passed speed dial page to make sure that it is a speed dial page and
		/// not something else.
		/// </summary>
		/// <param name="page"></param>
		/// <returns></returns>
		private bool IsValidSpeedDialPage(IConfigClientPageInfo2 page)
		{
			using (ScopeTrace st = TraceTopics.UserSettings.scope("IsValidSpeedDialPage"))
			{
				bool Return = false;

				if (page != null)
				{
					if (page.ClientPageDescription != null)
					{
						// Pages of other directory types are rejected so the speed dial commands
						// are never sent for them.
						if (false == page.ClientPageDescription.IsSpeedDialDirectory)
						{
							TraceTopics.UserSettings.warning("Ths speed dial page's ClientPageDescription does not point to a speed dial directory.  Description was '{}'", page.ClientPageDescription);
						}
						else
						{
							TraceTopics.UserSettings.status("The speed dial page is a speed dial directory page.");
							Return = true;
						}
					}
					else
					{
						TraceTopics.UserSettings.warning("The speed dial page ClientPageDescription is null.");
					}
				}
				else
				{
					TraceTopics.UserSettings.warning("The speed dial page itself is null.");
				}

				TraceTopics.UserSettings.verbose("Return: {}", Return);
				return Return;
			}
		}

		
		/// <summary>
		/// Returns a boolean indicating whether or not the user running the application
		/// is a directory admin.
		/// </summary>
		/// <returns></returns>
		private bool IsDirectoryAdmin()
		{
			string UserSettingValue = null;
			// A missing or unreadable setting counts as false because of the default passed to
			// IsValueTrue.
			ConnManager.UserSettings.UserSettingsGetValue(UserSettings.DIRECTORY_ADMIN,
				out UserSettingValue);
			return UserSettings.IsValueTrue(UserSettingValue, false);
		}

		#endregion

		#region ICategoryClientPageManager Members

		/// <summary>
		/// Determines if a user is allowed to create a new speed dial page.
		/// </summary>
		/// <returns></returns>
		public bool AllowCategoryClientPageCreate()
		{
			using (ScopeTrace st = TraceTopics.UserSettings.scope("AllowCategoryClientPageCreate"))
			{
				// Creating is limited only by connection state; no user rights are checked here.
				bool Return = CheckConnection();
				TraceTopics.UserSettings.verbose("Return: {}", Return);
				return Return;
			}
		}


		/// <summary>
		/// Determines if a user is allowed to rename a speed dial directory.
		/// </summary>
		/// <param name="SpeedDialPage">
		/// The directory to inquire about.
		/// </param>
		/// <returns></returns>
		public bool AllowCategoryClientPageEdit(IConfigClientPageInfo2 SpeedDialPage)
		{
			using (ScopeTrace st = TraceTopics.UserSettings.scope("AllowCategoryClientPageEdit"))
			{
				bool Return = false;

				// Any exception yields false, so edit is denied rather than failing the editor.
				try
				{
					if (IsValidSpeedDialPage(SpeedDialPage))
					{
						// Get the connection manager.
						if (CheckConnection())
						{
							TraceTopics.UserSettings.status("The connection is up and we're running under Vermillion or higher.");

							// Use the tracker to determine directory information.
							DirectoryInfo dirInfo = PageDescription.GetDirectoryInfoForPageDescription(SpeedDialPage.ClientPageDescription);
							if (dirInfo != null)
							{
								// See if you can modify directory.
								Return = ((dirInfo.Access & 16) != 0) || dirInfo.IsOwner(ConnManager.User) || IsDirectoryAdmin();
							}
							else
							{
								// With no directory info the rename is denied.
								TraceTopics.UserSettings.warning("Unable to find DirectoryInfo for client page description '{}'", SpeedDialPage);
							}
						}
						else
						{
							TraceTopics.UserSettings.status("Not allowing edit since connection is either down or we're not connected to a Vermillion or higher SM.");
						}
					}
					else
					{
						TraceTopics.UserSettings.status("Not allowing edit since page is not a speed dial page.");
					}
				}
				catch (Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught determining if category can be edited");
				}

				TraceTopics.UserSettings.verbose("Return: {}", Return);
				return Return;
			}
		}
		
		
		/// <summary>
		/// Determines if a user is allowed to delete a specified speed dial.
		/// </summary>
		/// <param name="SpeedDialPage">
		/// The directory to inquire about.
		/// </param>
		/// <returns></returns>
		public bool AllowCategoryClientPageDelete(IConfigClientPageInfo2 SpeedDialPage)
		{
			using (ScopeTrace st = TraceTopics.UserSettings.scope("AllowCategoryClientPageDelete"))
			{
				bool Return = false;

				try
				{
					if (IsValidSpeedDialPage(SpeedDialPage))
					{
						// Get the connection manager.
						if (CheckConnection())
						{
							// Use the tracker to determine directory information.
							DirectoryInfo dirInfo = PageDescription.GetDirectoryInfoForPageDescription(SpeedDialPage.ClientPageDescription);
							if (dirInfo != null)
							{
								// See if you can modify directory.
								Return = dirInfo.AllowDeleteEntry(ConnManager.User, null) || IsDirectoryAdmin();
							}
							else
							{
								TraceTopics.UserSettings.warning("Unable to find DirectoryInfo for client page description '{}'", SpeedDialPage);
							}
						}
						else
						{
							TraceTopics.UserSettings.status("Not allowing delete since connection is either down or we're not connected to a Vermillion or higher SM.");
						}
					}
					else
					{
						TraceTopics.UserSettings.status("Not allowing delete since page is not a speed dial page.");
					}
				}
				catch (Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught determining if speed dial can be deleted");
				}

				TraceTopics.UserSettings.verbose("Return: {}", Return);
				return Return;
			}
		}


		/// <summary>
		/// Runs the dialog box to create new speed dial pages.
		/// </summary>
		/// <param name="LaunchingForm">Form that is launching the dialog.</param>
		/// <param name="ClientPageCategory">
		/// The description of the page category for which we're creating the speed dial.
		/// </param>
		/// <returns>
		/// Always null.
		/// </returns>
		public IConfigClientPageInfo2 RunCategoryClientPageCreateDialog(Form LaunchingForm, IConfigClientPageCategoryInfo2 ClientPageCategory)
		{
			// The created page is never returned; the result is always null, and the new page is
			// expected to arrive through the directory added notification.
			using (ScopeTrace st = TraceTopics.UserSettings.scope("RunCategoryClientPageCreateDialog"))
			{
				try
				{
					if (CheckConnection())
					{
						// Create a speed dial dialog and request its interface at startup.
						SpeedDialDialog dlg = new SpeedDialDialog();
						if (dlg != null)
						{
							// Initialize the dialog for new speed dials....
							dlg.InitializeForNewSpeedDial();

							// Show the dialog.
							if (DialogResult.OK == dlg.ShowDialog(LaunchingForm) && dlg.IsValid)
							{
								// Attempt to create/send off the command to create the speed dial.
								string speedDialPageID = null;
								// The returned page ID is not used.
								if (ConnManager.Session.DirectoryCreateSpeedDial(dlg.SpeedDialName, dlg.SpeedDialAccessMask, out speedDialPageID))
								{
									TraceTopics.UserSettings.status("DirectoryCreateSpeedDial returned true for speed dial '{}'", dlg.SpeedDialName);
								}
								else
								{
									LocalizedMessageBox.Show(Localization.LoadString("UNABLE_TO_CREATE_SPEED_DIAL"), SettingsMain.MessageBoxTitle);
								}
							}

							// Clean up.
							dlg.Dispose();
							dlg = null;
						}
					}
					else
					{
						// With no suitable connection the dialog is never shown.
						LocalizedMessageBox.Show(Localization.LoadString("CONNECTION_STATE_BAD_FOR_NEW_SPEED_DIAL"), SettingsMain.MessageBoxTitle);
					}
				}
				catch (Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught in RunCategoryClientPageCreateDialog");
				}
			}

			return null;
		}


		/// <summary>
		/// Runs the dialog box to edit the caption of an existing speed dial page.
		/// </summary>
		/// <param name="LaunchingForm">Form that is launching the dialog.</param>
		/// <param name="ClientPageCategory">
		/// The description of the page category for which we're creating the speed dial.
		/// </param>
		/// <param name="SpeedDialPage">
		/// The current client page instance that we're editing.
		/// </param>
		/// <param name="EditedPageDescription">
		/// When edited, a new page description reflecting the edited value will be supplied
		/// as an out var in this item.  This value should be set to null until edits have
		/// been made.
		/// </param>
		/// <returns></returns>
		public bool RunCategoryClientPageEditDialog(Form LaunchingForm, IConfigClientPageCategoryInfo2 ClientPageCategory, 
			IConfigClientPageInfo2 SpeedDialPage, out PageDescription EditedPageDescription)
		{
			using (ScopeTrace st = TraceTopics.UserSettings.scope("RunCategoryClientPageEditDialog"))
			{
				bool Return = false;
				// Set first so every early exit and exception leaves it null.
				EditedPageDescription = null;

				try
				{
					if (IsValidSpeedDialPage(SpeedDialPage))
					{
						// Create a speed dial dialog and request its interface at startup.
						SpeedDialDialog dlg = new SpeedDialDialog();
						if (dlg != null)
						{
							// Cache the original page description.  The call to initialize will up
							// cast this (interestingly enough) to a more derived type, and this
							// will throw an exception during the user settings save since the
							// derived type cannot use AttributeTuplesToString().
							// We don't want the derived type getting emitted to our configuration...
							PageDescription origPD = new PageDescription(SpeedDialPage.ClientPageDescription);

							// Initialize the dialog for edit speed dial, show the dialog and validate that
							// it's OK and valid.  Once this is done, move on and do the edit.
							if (dlg.InitializeForEditSpeedDial(origPD) && 
								DialogResult.OK == dlg.ShowDialog(LaunchingForm) && dlg.IsValid)
							{
								// Connection is checked again after the dialog closes, because it
								// may have dropped while the user was typing.
								if (CheckConnection())
								{
									// Attempt to send off the command to rename the speed dial.
									TraceTopics.UserSettings.status("Renaming page label '{}' (ID: '{}') to new label of '{}'", SpeedDialPage.ClientPageDescription.Label, SpeedDialPage.ClientPageDescription.PageID, dlg.SpeedDialName);
									// Renames by PageID, so the page identity stays the same and
									// only the label changes.
									Return = ConnManager.Session.DirectoryRenameSpeedDial(SpeedDialPage.ClientPageDescription.PageID, dlg.SpeedDialName);
									TraceTopics.UserSettings.status("Result of rename was {}", Return);
									if (false == Return)
									{
										LocalizedMessageBox.Show(LaunchingForm, Localization.LoadString("UNABLE_TO_RENAME_SPEED_DIAL"), SettingsMain.MessageBoxTitle);
									}
									else
									{
										// Create a new page description to return to the caller... 
										EditedPageDescription = new PageDescription(SpeedDialPage.ClientPageDescription);
										EditedPageDescription.Label = dlg.SpeedDialName;
										Return = true;
									}
								}
								else
								{
									LocalizedMessageBox.Show(LaunchingForm, Localization.LoadString("CONNECTION_STATE_BAD_FOR_EDIT_SPEED_DIAL"), SettingsMain.MessageBoxTitle);
								}
							}

							// Clean up.
							dlg.Dispose();
							dlg = null;
						}
					}
					else
					{
						LocalizedMessageBox.Show(LaunchingForm, Localization.LoadString("UNABLE_TO_EDIT_SPEED_DIAL_PAGE_WRONG_TYPE"), SettingsMain.MessageBoxTitle);
					}
				}
				catch (Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught running speed dial rename dialog.");
				}

				TraceTopics.UserSettings.verbose("Return: {}", Return);
				return Return;
			}
		}


		/// <summary>
		/// Runs the warning dialog box to confirm that a user wants the speed dial deleted.
		/// </summary>
		/// <param name="LaunchingForm">Form that is launching the dialog.</param>
		/// <param name="ClientPageCategory">
		/// The description of the page category the speed dial belongs to.
		/// </param>
		/// <param name="SpeedDialPage">
		/// The page description of the speed dial to delete.
		/// </param>
		/// <returns>True if the user confirms delete of the speed dial page.</returns>
		public bool RunCategoryClientPageDelete(Form LaunchingForm, IConfigClientPageCategoryInfo2 ClientPageCategory, 
			IConfigClientPageInfo2 SpeedDialPage)
		{
			using (ScopeTrace st = TraceTopics.UserSettings.scope("RunCategoryClientPageDelete"))
			{
				bool Return = false;

				try
				{
					if (IsValidSpeedDialPage(SpeedDialPage))
					{
						if (CheckConnection())
						{
							// Show a dialog box warning about the deletion...
							if (DialogResult.Yes == LocalizedMessageBox.Show(LaunchingForm,
								string.Format(Localization.LoadString("CONFIRM_SPEED_DIAL_DELETE"),
										SpeedDialPage.ClientPageDescription.Label), SettingsMain.MessageBoxTitle,
													MessageBoxButtons.YesNo))
							{
								TraceTopics.UserSettings.status("User confirmed delete of speed dial '{}'.  Sending off request to delete it.", SpeedDialPage.ClientPageDescription);
								// The result is the server's answer, so a confirmed but failed
								// delete returns false without any message here.
								Return = ConnManager.Session.DirectoryDeleteSpeedDial(SpeedDialPage.ClientPageDescription.PageID);
							}
						}
						else
						{
							LocalizedMessageBox.Show(LaunchingForm, Localization.LoadString("CONNECTION_STATE_BAD_FOR_DELETE_SPEED_DIAL"), SettingsMain.MessageBoxTitle);
						}
					}
					else
					{
						// Unlike the other messages this one has no owner form.
						LocalizedMessageBox.Show(Localization.LoadString("UNABLE_TO_DELETE_SPEED_DIAL_PAGE_WRONG_TYPE"), SettingsMain.MessageBoxTitle);
					}
				}
				catch (Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught while executing the RunCategoryClientPageDelete callout.");
				}

				TraceTopics.UserSettings.verbose("Return: {}", Return);
				return Return;
			}
		}

		#endregion
	}	
}
