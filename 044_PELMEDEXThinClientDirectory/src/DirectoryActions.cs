using System;
using System.Windows.Forms;
using System.ComponentModel;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Status;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// This class represents actions in the toolbar and contact menu that are
	/// valid for directory contacts.
	/// </summary>
	internal abstract class ValidFieldAction : DirectoryAction
	{
		#region Private Members
		/// <summary>
		/// The permission attribute for this feature.
		/// </summary>
		string _strPermissionAttribute = String.Empty;
		#endregion

		#region Constructor
		#endregion

		/// <summary>
		/// Flags that must all be set on the contact for the action to be enabled; zero means no
		/// field is required.
		/// </summary>
		protected abstract ContactProperty ContactProperty{ get; }

		protected override void Update()
		{
			bool enabled = false;
			// Enabled needs the required fields and, when the action requires a connection, a
			// live connection.
			if (HasValidField() && (!this.RequiresConnection || ConnManager.Up))
				enabled = true;
			
			this.Enabled = enabled;
		}

		protected bool HasValidField()
		{
			// Zero short-circuits before the null check, so an action with no required field is
			// valid even with no contact.
			if (this.ContactProperty == 0)
				return true;
			
			if ( Contact == null )
				return false;

			return Contact.IsPropertySet( ContactProperty );
		}

		protected virtual bool RequiresConnection
		{
			get 
			{
				return true;
			}
		}

		public string PermissionAttribute
		{
			get { return _strPermissionAttribute; }
			set { _strPermissionAttribute = value; }
		}

		internal override void UpdateVisibility()
		{
			// Visibility follows the first value of the permission setting; with no connection, no
			// attribute or no values the action stays visible.
			if (ConnManager.Up && !string.IsNullOrEmpty(_strPermissionAttribute))
			{
				string[] values;
				ConnManager.UserSettings.UserSettingsGetValue(_strPermissionAttribute, out values);

				if (values.Length > 0)
				{
					this.Visible = values[0] == Permissions.VALUE_TRUE;
					return;
				}
			}

			this.Visible = true;
		}
	}

	/// <summary>
	/// Camp class for the directory actions.
	/// </summary>
	internal class CampAction : ValidFieldAction
	{
		#region Constructor
		public CampAction()
		{
			SetImage(eActnType.eCamp);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;
			ShortCut = SHORTCUT;
			PELMEDEX.ThinClient.Alerting.Campground.CampListChanged +=new EventHandler(this.CampListChanged);
			this.HideIfDisabled = true;
		}
		#endregion

		protected override ContactProperty ContactProperty
		{
			get 
			{
				// Both flags must be set on the contact for camping to be enabled.
				return (ContactProperty.EnabledStatusUri | ContactProperty.CampOnRuleEnabled);
			}
		}


		/// <summary>
		/// Gets the ID of this action.
		/// </summary>
		public override string ID
		{
			get { return id; }
		}

		/// <summary>
		/// Update the properties of the action object that are 
		/// dependent on the current contact.
		/// </summary>
		protected override void Update()
		{
			// Checked is set before base.Update so it reflects camp state even when the action
			// ends up disabled.
			this.Checked = this.Contact != null && PELMEDEX.ThinClient.Alerting.Campground.IsCamping(this.Contact);
			base.Update();
		}

		//Changes the checked value when the campground's campee list changes.
		private void CampListChanged(object sender, EventArgs e)
		{
			Update();
		}

		protected override void Dispose(bool disposing)
		{
			// The handler is on a static event; without removing it the campground keeps this
			// action alive after disposal.
			PELMEDEX.ThinClient.Alerting.Campground.CampListChanged -= new EventHandler(CampListChanged);

			base.Dispose (disposing);
		}

		//Camps or removes camping for the given contact.
		protected override bool OnActionPerformed()
		{
			// Checked mirrors whether the contact is already camped, so the same action toggles
			// camping on and off.
			if (this.Checked)
				PELMEDEX.ThinClient.Alerting.Campground.StopCampee(Contact);
			else
				PELMEDEX.ThinClient.Alerting.Campground.AddCampee(Contact);

			return true;
		}
		#region Private data
		//Resources.
		static private string TITLE = Localization.LoadString("ACTION_CAMP");
		static private string TITLE_SHORT = Localization.LoadString("ACTION_CAMP_SHORT");
		static private string TOOLTIP = Localization.LoadString("ACTION_CAMP_TOOLTIP");
		static private Keys SHORTCUT = Localization.LoadKeys("ACTION_CAMP_SHORTCUT");

		/// <summary>
		/// Identifier for this action.
		/// </summary>
		internal static readonly string id = "CAMP";
		#endregion
	}





	/// <summary>
	/// Creates a chat.
	/// </summary>
	/// <remarks>
	/// Uses the InteractionsManager version of CreateChat:
	/// BeginCreateChat(string, string, AsyncCallback, object)
	/// </remarks>
	internal class CreateChatAction : ValidFieldAction
	{
		
		#region Constructor
		public CreateChatAction()
		{
			PermissionAttribute = Permissions.ALLOW_INTERCOM_CHAT;

			SetImage(eActnType.eChat);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;
			ShortCut = SHORTCUT;

			this.HideIfDisabled = false;

			// The status list is built once per action from the session current at construction.
			_userStatusList = new UserStatusList(PeopleManager.GetInstance(ConnManager.IceLibSession));
		}
		#endregion

		protected override ContactProperty ContactProperty
		{
			get 
			{
				return (ContactProperty.UserId | ContactProperty.DisplayName);
			}
		}


		public override string ID
		{
			get { return id; }
		}

		protected override bool OnActionPerformed()
		{
			if (ConnManager.Up)
			{
				string userid = Contact.UserId;
				TraceTopics.Directory.note("CreateChatAction.OnActionPerformed {}", userid );
				// The chat opens later in CreateChatCallback; true only means the request was
				// sent.
				ConnManager.Interactions.BeginCreateChat(userid, new AsyncCallback(CreateChatCallback), null);
				return true;
			}

			return false;
		}

		protected static void CreateChatCallback(IAsyncResult result)
		{
			// The callback may arrive on a worker thread; it re-posts itself to the main form's
			// thread before touching UI.
			if (PrimeForm.Form != null && PrimeForm.Form.InvokeRequired)
			{
				AsyncCallback d = new AsyncCallback(CreateChatCallback);
				PrimeForm.Form.BeginInvoke(d, new object[] { result });
			}
			else
			{
				try
				{
					Interaction chat;

					if (ConnManager.Interactions.EndCreateChat(out chat, result) && null != chat)
					{
						InteractionForm.ShowCommonForm(chat, "", "Chat");
					}
					else
					{
						TraceTopics.Directory.error("CreateChatAction.CreateChatCallback failed");
					}
				}
				catch(Exception e)
				{
					TraceTopics.Directory.exception(e, "CreateChatAction.CreateChatCallback");
				}
			}
		}

		protected override void Update()
		{
			try
			{
				// An empty status URI disables at once; otherwise Enabled is left unchanged until
				// the async status reply arrives.
				string statusUri = Contact != null ? Contact.StatusUri : string.Empty;

				// We get an empty string if the status is invalid!!
				if (string.IsNullOrEmpty(statusUri))
				{
					this.Enabled = false;
					
				}
				else
				{
					// When the session is not up, Enabled keeps its previous value.
					if (ConnManager.IceLibSession.ConnectionState == PELMEDEX.IceLib.Connection.ConnectionState.Up)
					{
						// Ask for this user's status
						_userStatusList.GetUserStatusAsync(statusUri, GetUserStatusAsyncCompleted, statusUri);
					}
				}
			}
			catch (Exception err)
			{
				this.Enabled = false;
				TraceTopics.Directory.exception(err, "CreateChatAction.Update");
			}
			
		}

		//Looks at the user's stations and decides if any are enabled.
		//If a station is, it sets itself to enabled.
		private void GetUserStatusAsyncCompleted(object sender, GetUserStatusCompletedEventArgs e)
		{
			if (e.Error == null)
			{
				string statusUri = Contact != null ? Contact.StatusUri : string.Empty;

				// we have a new status for a user
				if ( (null == statusUri) || (0 != string.Compare(statusUri, (string)e.UserState)) )
				{
					this.Enabled = false;
					return;
				}

				try
				{
					UserStatus userStatus = e.UserStatus;

					// Chat is possible only if the user has at least one station.
					this.Enabled =  userStatus.Stations.Count > 0;

					TraceTopics.Directory.verbose("CreateChatAction.Update InitateChat for {} enabled:{}", statusUri, Enabled);
				}
				catch (Exception exe)
				{
					this.Enabled = false;
					TraceTopics.Directory.exception(exe, "Failed to get status {}", statusUri);
				}
			}
			else
			{
				// On error Enabled is left as it was and only a warning is logged.
				TraceTopics.Directory.warning("Error received while trying to retrieve user status for user: {}, error: {}", 
					e.UserState != null ? (string) e.UserState : string.Empty, e.Error.Message);
			}
		}

		//this method sets its visibility when the window's visibility is updated.
		internal override void UpdateVisibility()
		{
			// Hidden entirely below that server level; the permission check runs only when this
			// allows showing.
			this.Visible = ConnManager.VermillionOrHigher;
			if(this.Visible)
			{
				base.UpdateVisibility();
			}
		}
		#region Private data
		//Resources.
		static private string TITLE = Localization.LoadString("ACTION_CHAT");
		static private string TITLE_SHORT = Localization.LoadString("ACTION_CHAT_SHORT");
		static private string TOOLTIP = Localization.LoadString("ACTION_CHAT_TOOLTIP");
		static private Keys SHORTCUT = Localization.LoadKeys("ACTION_CHAT_SHORTCUT");

		/// <summary>
		/// Identifier for this action.
		/// </summary>
		internal static readonly string id = "CHAT";

		private UserStatusList _userStatusList = null;
		#endregion
	}

	/// <summary>
	/// This class represents an action to set the user's status.
	/// </summary>
	internal class SetStatusAction : ValidFieldAction
	{
		#region Constructor
		/// <summary>
		/// Creates a new instance of the <see cref="SetStatusAction"></see> class.
		/// </summary>
		public SetStatusAction()
		{
			SetImage(eActnType.eStatus);
			TitleShort = TITLE_SHORT;
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			ShortCut = SHORTCUT;
			this.HideIfDisabled = true;
		}
		#endregion

		protected override ContactProperty ContactProperty
		{
			get 
			{
				return (ContactProperty.UserId | ContactProperty.DisplayName);
			}
		}


		/// <summary>
		/// Gets the ID of this action.
		/// </summary>
		public override string ID
		{
			get { return id; }
		}

		protected override void Update()
		{
			// The base rules decide first; this only narrows an enabled action further.
			base.Update ();
			if (this.Enabled)
			{
				string userId = Contact != null ? Contact.UserId : string.Empty;
				string[] values;
				if (ConnManager.UserSettings.UserSettingsGetValue(Permissions.USER_QUEUE_LIST_MODIFY, out values))
				{
					// Stays enabled only when the contact's user ID appears, ignoring case, in the
					// setting's list; an unreadable setting disables.
					foreach(string id in values)
						if (0 == string.Compare(id, userId, true))
							return;
				}
				this.Enabled = false;
			}
		}

		/// <summary>
		/// Sets the status with the contact's id.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Directory.note("SetStatusAction.OnActionPerformed user:{}", Contact.UserId);
			SetStatusForm.ShowCommonForm(Contact.UserId, Contact.DisplayName);
			return true;
		}

		#region Private data
		//Resources.
		static private string TITLE = Localization.LoadString("ACTION_STATUS");
		static private string TITLE_SHORT = Localization.LoadString("ACTION_STATUS_SHORT");
		static private string TOOLTIP = Localization.LoadString("ACTION_STATUS_TOOLTIP");
		static private Keys SHORTCUT = Localization.LoadKeys("ACTION_STATUS_SHORTCUT");

		/// <summary>
		/// Identifier for this action.
		/// </summary>
		internal static readonly string id = "SET_STATUS";
		#endregion
	}

	#region set default phone number

	/// <summary>
	/// Allows setting of the 'Default number to dial' on a directory contact.
	/// </summary>
	internal abstract class CanChangeSpeedDialDefaultNumberAction : DirectoryAction
	{
		/// <summary>
		/// Sets enabled and visible state of this action. Overriding methods
		/// can adjust as needed.
		/// </summary>
		protected override void Update()
		{
			base.Update();

			// Need to filter out situations where the contact cannot be
			// updated. Directory can be null in contact cards. Also contact
			// directories are read-only if they don't contain a link to the
			// underlying group directory.
			this.Visible = CanChangeSpeedDialDefaultNumberAction.ShowAction( this.Directory.ContactDirectory, this.Contact );
			// The action is enabled exactly when it is visible.
			this.Enabled = this.Visible;
		}

		/// <summary>
		/// Determines whether the general conditions for this action are met.
		/// </summary>
		/// <param name="directory"></param>
		/// <param name="entry"></param>
		/// <returns></returns>
		public static bool ShowAction( ContactDirectory directory, ContactEntry entry )
		{
			// Requires the server level, a directory and a contact, and that the directory allows
			// changing the number designation for that entry.
			return ConnManager.VermillionOrHigher &&
				directory != null &&
				entry != null &&
				directory.CanUpdatePrimaryNumberDesignation( entry );
		}
	}


	/// <summary>
	/// Menu action for selecting the 'Default number to Dial' phone. This is
	/// a menu for many different similar actions. Provides a way to show many
	/// more items in a contextual menu than the main menu.
	/// </summary>
	internal class SetDefaultPrimaryNumberMenu : CanChangeSpeedDialDefaultNumberAction
	{
		/// <summary>
		/// Creates a new action.
		/// </summary>
		public SetDefaultPrimaryNumberMenu()
		{
			this.TitleShort = Localization.LoadString("SET_DEFAULT_NUMBER_MENU_SHORT");
			this.TitleLong = Localization.LoadString("SET_DEFAULT_NUMBER_MENU");
			this.HideIfDisabled = true;
		}

		/// <summary>
		/// See base.
		/// </summary>
		public override string ID
		{
			get { return "SET_PRIMARY_NO_MENU"; }
		}

		/// <summary>
		/// Just makes it easier to maintain if we have to change this 
		/// in the future.
		/// </summary>
		private void UpdateEnabledState()
		{
			string id = this.ContactID;

			// base class is not disabled, so go ahead and change based on 
			// additional specific rules.
			this.Enabled = ( ConnManager.Up &&
				( this.Contact != null ) && ( id != null ) &&
				( id.Length > 0 ) );
		}


		/// <summary>
		/// See base.
		/// </summary>
		protected override void Update()
		{
			base.Update();
			this.UpdateEnabledState();
		}

		/// <summary>
		/// See base.
		/// </summary>
		internal override void UpdateVisibility()
		{
			base.UpdateVisibility();
			this.UpdateEnabledState();
		}
	}


	/// <summary>
	/// Sets the contact's default number to dial.
	/// </summary>
	internal abstract class SetDefaultNumberAction : ValidFieldAction
	{
		/// <summary>
		/// compare passed contact to our __contact to determine if a change is needed
		/// </summary>
		protected override void Update()
		{
			using ( TraceTopics.Directory.scope("SetDefaultNumberAction.Update") )
			{
				// UpdateUI sets Visible and Checked; base.Update then sets Enabled from the
				// required phone field.
				UpdateUI();
				base.Update();
			}
		}
		
		//this method controls the visibility of the action depending on the current settings.
		internal override void UpdateVisibility()
		{
			using (TraceTopics.Directory.scope("SetDefaultNumberAction.UpdateVisibility"))
			{
				UpdateUI();
			}
		}


		private void UpdateUI()
		{
			using (TraceTopics.Directory.scope("SetDefaultNumberAction.UpdateUI"))
			{
				try
				{
					// Usually, the directory may or may not allow you to update a contact,
					// based on the 'CanUpdateContact' settings. The issue with our toolbar
					// items is that they always use the directory, even though they should
					// use my contact instead in those cases. So I need to remove the
					// dependence on the 'CanUpdate' settings in ContactDirectory.
					if (this.Contact != null && CanChangeSpeedDialDefaultNumberAction.ShowAction( this.Directory.ContactDirectory, this.Contact ))
					{
						if (this.ActionRequiresICContact)
						{
							this.Visible = (String.IsNullOrEmpty(this.Contact.UserId) == false);
						}
						else
						{
							this.Visible = true;
						}
					}
					else
					{
						this.Visible = false;
					}

					bool isChecked = false;

					if (this.Visible)
					{
						// Checked marks the number currently chosen as default, so one item in the
						// group shows as selected.
						isChecked = (this.Contact != null ? ((this.Contact.PrimaryNumberDesignation == this.DefaultNumberIdentifier) ) : false);

					}

					// Checked is assigned only on a real change, avoiding redundant change
					// notifications.
					if (this.Checked != isChecked)
					{
						this.Checked = isChecked;
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Directory.exception(ex, "Exception caught in UpdateUI");
				}
			}
		}

		public virtual bool ActionRequiresICContact
		{
			get
			{
				return false;
			}
		}

		public virtual ContactPrimaryNumberDesignation DefaultNumberIdentifier
		{
			get
			{
				return ContactPrimaryNumberDesignation.None;
			}
		}

		//Overridable method that performs the action.
		//Return true or false, depending on if the command should be considered 'used'.
		//If true, the calling client calls StoreUse on the command.
		protected override bool OnActionPerformed()
		{
			using (TraceTopics.Directory.scope("SetDefaultNumberAction.OnActionPerformed"))
			{
				try
				{
					if (this.Contact != null && this.Directory.ContactDirectory != null)
					{
						// Make sure that the ContactDirectory is a contact in
						// a directory link.
						if (this.Directory.ContactDirectory != null &&
							this.Directory.ContactDirectory.Metadata != null &&
							this.Directory.ContactDirectory.Metadata.Category == DirectoryMetadataCategory.ContactDirectory)
						{
							// UpdateSpeedDialLink is asynchronous so we've 
							// got to move the contact through the callback.
							this.Directory.ContactDirectory.UpdateSpeedDialLinkAsync(this.Contact, this.DefaultNumberIdentifier, new AsyncCompletedEventHandler(this.UpdateSpeedDialLinkAsyncCompleted), this.Contact);
							// True means the request was sent; failure is reported later in
							// UpdateSpeedDialLinkAsyncCompleted.
							return true;
						}
					}
					else
					{
						TraceTopics.Directory.warning("Unable to set default number to dial on contact because the ContactEntry is null.");
					}
				}
				catch(Exception ex)
				{
					TraceTopics.Directory.exception(ex, "Exception caught trying to set default number for directory contact.");
				}

				return false;
			}
		}
		#region Private Sub-routines

		/// <summary>
		/// Called when the UpdateSpeedDialLinkAsync method of the <see cref="ContactDirectory"/> is
		/// completed.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event args containing the results of the call.</param>
		private void UpdateSpeedDialLinkAsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			using (TraceTopics.Directory.scope("SetDefaultNumberAction.UpdateSpeedDialLinkAsyncCompleted"))
			{
				// The contact comes from the user state, not this.Contact, which may have changed
				// before completion.
				ContactEntry contact = e.UserState as ContactEntry;
				string contactMsg = contact != null ? string.Format("{0}-{1}", contact.DisplayName, contact.EntryId) : "No contact information available.";

				if (e.Error != null)
				{
					try
					{
						TraceTopics.Directory.error("Contact '{}' could not be updated.  Error was: {}", contactMsg, e.Error.Message);
						LocalizedMessageBox.Show(PELMEDEX.ThinClient.Desktop.PrimeForm.Form,
							string.Format(Localization.LoadString("UNABLE_TO_UPDATE_CONTACT"), contact != null ? contact.DisplayName : "?", e.Error.Message),
							Localization.LoadString("UPDATE_FAILED"));
					}
					catch(Exception ex)
					{
						TraceTopics.Directory.exception(ex, "Error encountered while dealing with contact update failure.");
					}
				}
				else
				{
					TraceTopics.Directory.note("Successfully updated: {}", contactMsg);
				}
			}
		}
		#endregion
	}

	#region cell home, etc...

	#region set home phone action

	/// <summary>
	/// Menu action for setting 'Dial Home' preference on this contact/user.
	/// </summary>
	internal class SetDefaultNumberToHomePhoneAction : SetDefaultNumberAction
	{
		public SetDefaultNumberToHomePhoneAction()
		{
			this.TitleShort = Localization.LoadString("ACTION_HOME_SHORT");
			this.TitleLong = Localization.LoadString("ACTION_HOME");
		}

		public override string ID
		{
			get { return "SET_PRIMARY_NO_TO_HOME"; }
		}

		protected override ContactProperty ContactProperty
		{
			get { return ContactProperty.HomePhone; }
		}


		public override ContactPrimaryNumberDesignation DefaultNumberIdentifier
		{
			get
			{
				return ContactPrimaryNumberDesignation.HomePhone;
			}
		}


	}

	#endregion


	#region set home 2 phone action

	/// <summary>
	/// Menu action for setting 'Dial Home 2' preference on this contact/user.
	/// </summary>
	internal class SetDefaultNumberToHome2PhoneAction : SetDefaultNumberAction
	{
		public SetDefaultNumberToHome2PhoneAction()
		{
			this.TitleShort = Localization.LoadString("ACTION_HOME_2_SHORT");
			this.TitleLong = Localization.LoadString("ACTION_HOME_2");
		}

		public override string ID
		{
			get { return "SET_PRIMARY_NO_TO_HOME_2"; }
		}

		protected override ContactProperty ContactProperty
		{
			get { return ContactProperty.HomePhone2; }
		}


		public override ContactPrimaryNumberDesignation DefaultNumberIdentifier
		{
			get
			{
				return ContactPrimaryNumberDesignation.Home2Phone;
			}
		}


	}

	#endregion


	#region set business phone action

	/// <summary>
	/// Menu action for setting 'Dial Business' preference on this contact/user.
	/// </summary>
	internal class SetDefaultNumberToBusinessPhoneAction : SetDefaultNumberAction
	{
		public SetDefaultNumberToBusinessPhoneAction()
		{
			this.TitleShort = Localization.LoadString("ACTION_BUSINESS_SHORT");
			this.TitleLong = Localization.LoadString("ACTION_BUSINESS");
		}

		public override string ID
		{
			get { return "SET_PRIMARY_NO_TO_BUSINESS"; }
		}

		protected override ContactProperty ContactProperty
		{
			get { return ContactProperty.BusinessPhone; }
		}


		public override ContactPrimaryNumberDesignation DefaultNumberIdentifier
		{
			get
			{
				return ContactPrimaryNumberDesignation.BusinessPhone;
			}
		}


	}

	#endregion


	#region set business 2 phone action

	/// <summary>
	/// Menu action for setting 'Business 2' preference on this contact/user.
	/// </summary>
	internal class SetDefaultNumberToBusiness2PhoneAction : SetDefaultNumberAction
	{
		public SetDefaultNumberToBusiness2PhoneAction()
		{
			this.TitleShort = Localization.LoadString("ACTION_BUSINESS_2_SHORT");
			this.TitleLong = Localization.LoadString("ACTION_BUSINESS_2");
		}

		public override string ID
		{
			get { return "SET_PRIMARY_NO_TO_BUSINESS_2"; }
		}

		protected override ContactProperty ContactProperty
		{
			get { return ContactProperty.BusinessPhone2; }
		}


		public override ContactPrimaryNumberDesignation DefaultNumberIdentifier
		{
			get
			{
				return ContactPrimaryNumberDesignation.Business2Phone;
			}
		}


	}

	#endregion


	#region set extension phone action

	/// <summary>
	/// Menu action for setting 'Extension' preference on this contact/user.
	/// </summary>
	internal class SetDefaultNumberToExtensionPhoneAction : SetDefaultNumberAction
	{
		public SetDefaultNumberToExtensionPhoneAction()
		{
			this.TitleShort = Localization.LoadString("ACTION_EXTENSION_SHORT");
			this.TitleLong = Localization.LoadString("ACTION_EXTENSION");
		}

		public override string ID
		{
			get { return "SET_PRIMARY_NO_TO_EXTENSION"; }
		}

		protected override ContactProperty ContactProperty
		{
			// The extension designation depends on the contact having a user ID.
			get { return ContactProperty.UserId; }
		}


		public override ContactPrimaryNumberDesignation DefaultNumberIdentifier
		{
			get
			{
				return ContactPrimaryNumberDesignation.Extension;
			}
		}


		/// <summary>
		/// The extension can only be chosen for contacts that are users.
		/// </summary>
		public override bool ActionRequiresICContact
		{
			get
			{
				return true;
			}
		}

	}

	#endregion


	#region set cell phone action

	/// <summary>
	/// Menu action for setting 'Dial Cell' preference on this contact/user.
	/// </summary>
	internal class SetDefaultNumberToMobilePhoneAction : SetDefaultNumberAction
	{
		public SetDefaultNumberToMobilePhoneAction()
		{
			this.TitleShort = Localization.LoadString("ACTION_MOBILE_SHORT");
			this.TitleLong = Localization.LoadString("ACTION_MOBILE");
		}

		public override string ID
		{
			get { return "SET_PRIMARY_NO_TO_MOBILE"; }
		}

		protected override ContactProperty ContactProperty
		{
			get { return ContactProperty.MobilePhone; }
		}


		public override ContactPrimaryNumberDesignation DefaultNumberIdentifier
		{
			get
			{
				return ContactPrimaryNumberDesignation.MobilePhone;
			}
		}


	}

	#endregion

	#region set fax phone action

	/// <summary>
	/// Menu action for setting 'Dial Fax' preference on this contact/user.
	/// </summary>
	internal class SetDefaultNumberToFaxPhoneAction : SetDefaultNumberAction
	{
		public SetDefaultNumberToFaxPhoneAction()
		{
			this.TitleShort = Localization.LoadString("ACTION_FAX_SHORT");
			this.TitleLong = Localization.LoadString("ACTION_FAX");
		}

		public override string ID
		{
			get { return "SET_PRIMARY_NO_TO_FAX"; }
		}

		protected override ContactProperty ContactProperty
		{
			get { return ContactProperty.Fax; }
		}


		public override ContactPrimaryNumberDesignation DefaultNumberIdentifier
		{
			get
			{
				return ContactPrimaryNumberDesignation.Fax;
			}
		}


	}

	#endregion

	#region set pager action

	/// <summary>
	/// Menu action for setting 'Dial Pager' preference on this contact/user.
	/// </summary>
	internal class SetDefaultNumberToPagerPhoneAction : SetDefaultNumberAction
	{
		public SetDefaultNumberToPagerPhoneAction()
		{
			this.TitleShort = Localization.LoadString("ACTION_PAGER_SHORT");
			this.TitleLong = Localization.LoadString("ACTION_PAGER");
		}

		public override string ID
		{
			get { return "SET_PRIMARY_NO_TO_PAGER"; }
		}

		protected override ContactProperty ContactProperty
		{
			get { return ContactProperty.Pager; }
		}


		public override ContactPrimaryNumberDesignation DefaultNumberIdentifier
		{
			get
			{
				return ContactPrimaryNumberDesignation.Pager;
			}
		}


	}

	#endregion

	#region set assistant phone action

	/// <summary>
	/// Menu action for setting 'Dial Assistant' phone number preference on this contact/user.
	/// </summary>
	internal class SetDefaultNumberToAssistantPhoneAction : SetDefaultNumberAction
	{
		public SetDefaultNumberToAssistantPhoneAction()
		{
			this.TitleShort = Localization.LoadString("ACTION_ASSISTANT_SHORT");
			this.TitleLong = Localization.LoadString("ACTION_ASSISTANT");
		}

		public override string ID
		{
			get { return "SET_PRIMARY_NO_TO_ASSISTANT"; }
		}

		protected override ContactProperty ContactProperty
		{
			get { return ContactProperty.AssistantPhone; }
		}


		public override ContactPrimaryNumberDesignation DefaultNumberIdentifier
		{
			get
			{
				return ContactPrimaryNumberDesignation.Assistant;
			}
		}


	}

	#endregion
	#endregion
	#endregion
}
