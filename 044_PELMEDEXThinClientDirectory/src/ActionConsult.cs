using System;
using System.Windows.Forms;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Interactions;

using PELMEDEX.Client.Common;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;

// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.Interactions;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// A common consult action
	/// </summary>
	internal abstract class ConsultAction : ValidInteractionAction
	{
		/// <summary>
		/// Initializes the action
		/// </summary>
		public ConsultAction()
		{
			// Consult uses the transfer permission, so an agent who may not transfer cannot
			// consult either.
			PermissionAttribute = Permissions.ALLOW_ACTION_TRANSFER;
			// Starts visible; after that, each Enabled change decides whether a disabled action is
			// hidden.
			HideIfDisabled = false;

			// Subscribed in the base constructor, so the virtual override in a subclass is the one
			// that runs.
			EnabledChanged += new EventHandler(UpdateHideIfDisabled);
		}

		/// <summary>
		/// Updates HideIfDisabled
		/// </summary>
		/// <param name="sender">Our object</param>
		/// <param name="e">Associated event args</param>
		protected virtual void UpdateHideIfDisabled(object sender, EventArgs e)
		{
			// Only a disabled action is reconsidered; once enabled, it keeps its last hide
			// setting.
			if (!Enabled)
			{
				// If disabled, hide if the action doesn't have
				// a valid field now
				HideIfDisabled = !HasValidField();
			}
		}

		/// <summary>
		/// Starts the consult action
		/// </summary>
		protected override bool OnActionPerformed()
		{
			// Any failure is traced with the interaction and contact and then rethrown to the
			// caller.
			try
			{
				// Read once so the traced and dialed numbers match.
				string number = Number;

				TraceTopics.Directory.note("ConsultAction.OnActionPerformed dialing:{} contact:{}", number, ContactID);
				// Unlike transfer, consult asks for no wrap-up code, and the call is started
				// through a form owned by the main window.
				ConsultCallForm.StartConsultCall(PrimeForm.Form, Interaction, number, ScopedQueueName);

				// The filter is cleared right after the consult call is started.
				ClearDirectoryFilter(Interaction);
				return true;
			}
			catch (Exception e)
			{
				TraceTopics.Directory.exception(e, "ConsultAction.OnActionPerformed valid:{}, contact:{}", Interaction, ContactID);
				// Rethrowing with "throw e" resets the stack trace to this method, so the
				// exception trace above keeps the original location.
				throw e;
			}
		}

		#region Overrides inherited from ValidInteractionAction
		/// <summary>
		/// Capability that is required for allowing this action
		/// </summary>
		protected override int Capability
		{
			// Consult requires capability value 1, unlike transfer's 4096, so an interaction can
			// allow one and not the other.
			get { return 1; }
		}
		#endregion
	}

	/// <summary>
	///  Starts a consult to a contact's Default phone number
	/// </summary>
	internal class ConsultDefaultAction : ConsultAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "CONSULT_DEFAULT";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_CONSULT");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_CONSULT_SHORT");
		/// <summary>
		/// All consult actions share this tooltip key.
		/// </summary>
		private static string TOOLTIP = Localization.LoadString("ACTION_CONSULT_TOOLTIP_DEFAULT");
	
		// Shortcuts for operator
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_CONSULT_SHORTCUT_DEFAULT");
    
		/// <summary>
		/// Constructor
		/// </summary>
		public ConsultDefaultAction() : base()
		{
			// Combined with the empty hide override below, the default consult action stays
			// visible even when disabled.
			HideIfDisabled = false;

			SetImage(eActnType.eConsult);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}
    
		/// <summary>
		/// Contact property corresponding to this action
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.PhoneNumber;
			}
		}

		/// <summary>
		/// Action ID used for Common Action Manager
		/// </summary>
		public override string ID
		{
			get
			{
				return id;
			}
		}

		/// <summary>
		/// The number the action uses for a call
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
				{
					// Dials whichever number the contact reports as its default, not one fixed
					// field.
					return Contact.GetDefaultPhoneNumber().DialString;
				}

				// An empty string with no contact keeps Update from enabling the action.
				return String.Empty;
			}
		}

		/// <summary>
		/// Updates HideIfDisabled
		/// </summary>
		/// <param name="sender">Our object</param>
		/// <param name="e">Associated event args</param>
		protected override void UpdateHideIfDisabled(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Updates the action's enabled state
		/// </summary>
		protected override void Update()
		{
			// The action starts disabled and is enabled only when every check below passes.
			bool enabled = false;
			string number = Number;

			// A null or empty default number leaves the action disabled.
			if (IsValidAction() && number != null && number.Length > 0)
			{
				// If the default isn't set, no need for us to
				// be enabled

				// If this control does need a connection, but we don't currently
				// have one, we have to be disabled.
				if (!RequiresConnection || Desktop.ConnManager.Up)
				{
					// Enabled when the action needs no connection, or when it needs one and one is
					// up.
					enabled = true;
				}
			}

			// The hide handler is overridden with an empty body, so this only toggles enabled and
			// never hides the action.
			Enabled = enabled;
		}
	}

	/// <summary>
	/// Starts a consult call to a contact's business phone number
	/// </summary>
	internal class ConsultBusinessAction : ConsultAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "CONSULT_BUSINESS";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_BUSINESS");
		/// <summary>
		/// Same title keys as TransferBusinessAction; only the tooltip and image separate consult
		/// from transfer.
		/// </summary>
		private static string TITLE_SHORT = Localization.LoadString("ACTION_BUSINESS_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_CONSULT_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_CONSULT_BUSINESS_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public ConsultBusinessAction() : base()
		{
			SetImage(eActnType.eConsultBusiness);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}
    
		/// <summary>
		/// Contact property corresponding to this action
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.BusinessPhone;
			}
		}

		/// <summary>
		/// The number the action uses for a call
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
				{
					return Contact.BusinessPhone.DialString;
				}

				return String.Empty;
			}
		}

		/// <summary>
		/// Action ID used for Common Action Manager
		/// </summary>
		public override string ID
		{
			get
			{
				return id;
			}
		}
	}

	/// <summary>
	/// Starts a consult call to a contact's business 2 phone number
	/// </summary>
	internal class ConsultBusiness2Action : ConsultAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "CONSULT_BUSINESS_2";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_BUSINESS_2");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_BUSINESS_2_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_CONSULT_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_CONSULT_BUSINESS_2_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public ConsultBusiness2Action() : base()
		{
			SetImage(eActnType.eConsultBusiness2);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}
    
		/// <summary>
		/// Contact property corresponding to this action
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.BusinessPhone2;
			}
		}

		/// <summary>
		/// The number the action uses for a call
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
				{
					return Contact.BusinessPhone2.DialString;
				}

				return String.Empty;
			}
		}

		/// <summary>
		/// Action ID used for Common Action Manager
		/// </summary>
		public override string ID
		{
			get
			{
				return id;
			}
		}
	}

	/// <summary>
	/// Starts a consult call to a contact's home phone number
	/// </summary>
	internal class ConsultHomeAction : ConsultAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "CONSULT_HOME";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_HOME");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_HOME_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_CONSULT_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_CONSULT_HOME_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public ConsultHomeAction() : base()
		{
			SetImage(eActnType.eConsultHome);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}
    
		/// <summary>
		/// Contact property corresponding to this action
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.HomePhone;
			}
		}

		/// <summary>
		/// The number the action uses for a call
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
				{
					return Contact.HomePhone.DialString;
				}

				return String.Empty;
			}
		}

		/// <summary>
		/// Action ID used for Common Action Manager
		/// </summary>
		public override string ID
		{
			get
			{
				return id;
			}
		}
	}

	/// <summary>
	/// Starts a consult call to a contact's home 2 phone number
	/// </summary>
	internal class ConsultHome2Action : ConsultAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "CONSULT_HOME_2";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_HOME_2");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_HOME_2_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_CONSULT_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_CONSULT_HOME_2_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public ConsultHome2Action() : base()
		{
			SetImage(eActnType.eConsultHome2);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}
    
		/// <summary>
		/// Contact property corresponding to this action
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.HomePhone2;
			}
		}

		/// <summary>
		/// The number the action uses for a call
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
				{
					return Contact.HomePhone2.DialString;
				}

				return String.Empty;
			}
		}

		/// <summary>
		/// Action ID used for Common Action Manager
		/// </summary>
		public override string ID
		{
			get
			{
				return id;
			}
		}
	}

	/// <summary>
	/// Starts a consult call to a contact's assistant phone number
	/// </summary>
	internal class ConsultAssistantAction : ConsultAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "CONSULT_ASSISTANT";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_ASSISTANT");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_ASSISTANT_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_CONSULT_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_CONSULT_ASSISTANT_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public ConsultAssistantAction() : base()
		{
			// Assistant, fax and pager consult actions share the default-phone image.
			SetImage(eActnType.eConsult);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}
    
		/// <summary>
		/// Contact property corresponding to this action
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.AssistantPhone;
			}
		}

		/// <summary>
		/// The number the action uses for a call
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
				{
					return Contact.AssistantPhone.DialString;
				}

				return String.Empty;
			}
		}

		/// <summary>
		/// Action ID used for Common Action Manager
		/// </summary>
		public override string ID
		{
			get
			{
				return id;
			}
		}
	}

	/// <summary>
	/// Starts a consult call to a contact's fax phone number
	/// </summary>
	internal class ConsultFaxAction : ConsultAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "CONSULT_FAX";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_FAX");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_FAX_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_CONSULT_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_CONSULT_FAX_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public ConsultFaxAction() : base()
		{
			SetImage(eActnType.eConsult);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}
    
		/// <summary>
		/// Contact property corresponding to this action
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.Fax;
			}
		}

		/// <summary>
		/// The number the action uses for a call
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
				{
					return Contact.Fax.DialString;
				}

				return String.Empty;
			}
		}

		/// <summary>
		/// Action ID used for Common Action Manager
		/// </summary>
		public override string ID
		{
			get
			{
				return id;
			}
		}
	}

	/// <summary>
	/// Starts a consult call to a contact's pager phone number
	/// </summary>
	internal class ConsultPagerAction : ConsultAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "CONSULT_PAGER";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_PAGER");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_PAGER_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_CONSULT_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_CONSULT_PAGER_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public ConsultPagerAction() : base()
		{
			SetImage(eActnType.eConsult);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}
    
		/// <summary>
		/// Contact property corresponding to this action
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.Pager;
			}
		}

		/// <summary>
		/// The number the action uses for a call
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
				{
					return Contact.Pager.DialString;
				}

				return String.Empty;
			}
		}

		/// <summary>
		/// Action ID used for Common Action Manager
		/// </summary>
		public override string ID
		{
			get
			{
				return id;
			}
		}
	}

	/// <summary>
	/// Starts a consult call to a contact's mobile phone number
	/// </summary>
	internal class ConsultMobileAction : ConsultAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "CONSULT_MOBILE";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_MOBILE");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_MOBILE_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_CONSULT_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_CONSULT_MOBILE_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public ConsultMobileAction() : base()
		{
			SetImage(eActnType.eConsultMobile);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}
    
		/// <summary>
		/// Contact property corresponding to this action
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.MobilePhone;
			}
		}

		/// <summary>
		/// The number the action uses for a call
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
				{
					return Contact.MobilePhone.DialString;
				}

				return String.Empty;
			}
		}

		/// <summary>
		/// Action ID used for Common Action Manager
		/// </summary>
		public override string ID
		{
			get
			{
				return id;
			}
		}
	}
}
