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
using PELMEDEX.ThinClient.ClientHelpers;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// A common transfer action
	/// </summary>
	internal abstract class TransferAction : ValidInteractionAction
	{
		/// <summary>
		/// Constuctor that does nothing in particular
		/// </summary>
		public TransferAction()
		{
			// Both transfer and consult actions check the same transfer permission, so granting or
			// removing it affects both families at once.
			PermissionAttribute = Permissions.ALLOW_ACTION_TRANSFER;
			// Starts visible even when disabled; UpdateHideIfDisabled revises this each time
			// Enabled changes.
			HideIfDisabled = false;

			// Hooked here so every subclass gets the hide logic, unless it overrides
			// UpdateHideIfDisabled with an empty body as the default-number action does.
			EnabledChanged += new EventHandler(UpdateHideIfDisabled);
		}

		/// <summary>
		/// Updates HideIfDisabled
		/// </summary>
		/// <param name="sender">Our object</param>
		/// <param name="e">Associated event args</param>
		protected virtual void UpdateHideIfDisabled(object sender, EventArgs e)
		{
			// Only a disabled action is reconsidered; once enabled again, HideIfDisabled keeps
			// whatever value it last had.
			if (!Enabled)
			{
				// If disabled, hide if the action doesn't have
				// a valid field now
				HideIfDisabled = !HasValidField();
			}
		}

		/// <summary>
		/// Performs the transfer
		/// </summary>
		protected override bool OnActionPerformed()
		{
			// Any failure is traced with the interaction and contact and then rethrown, so the
			// caller still sees the exception.
			try
			{
				// We need to show the wrapup form if we can and the user
				// hasn't yet - do it here before we transfer
				TraceTopics.Directory.note("TransferAction.OnActionPerformed requesting wrapup, if appropriate");

				// The helper is built over the connection's interaction list so the wrap-up check
				// can look up related interactions.
				IntcHelpers intcHelper = new IntcHelpers(Desktop.ConnManager.Interactions);
				// Copied into locals because the wrap-up check takes them by ref and may replace
				// them; the transfer below still uses the Interaction property, not this local.
				Interaction interaction = Interaction;
				// Starts as null and is filled in by the wrap-up check when a workgroup applies.
				WorkgroupDetails workgroup = null;
				// Read once so the wrap-up check and the form get the same queue name.
				string workgroupQueue = ScopedQueueName;

				// Validate whether or not wrap up is now required
				if (WrapupCodeHelper.IsValidForWrapup(out workgroup, ref interaction, intcHelper, workgroupQueue, false, true))
				{
					// This runs before the transfer starts, so the wrap-up code is requested while
					// the agent still owns the call.
					WrapupCodeForm.ShowCommonForm(interaction, workgroup, workgroupQueue, true);
				}

				// Read once so the traced number and the dialed number are the same value even if
				// the contact changes.
				string dial = Number;

				// The trace records the number and contact ID before dialing, so a failed transfer
				// can be matched to its target.
				TraceTopics.Directory.note("TransferAction.OnActionPerformed dialing:{} contact:{}", dial, ContactID);
				// The transfer is asynchronous; success or failure is only known in
				// TransferComplete, and the interaction is passed as the async state for its
				// trace.
				Desktop.ConnManager.Interactions.BeginBlindTransfer(
					Interaction, dial, new AsyncCallback(TransferComplete), Interaction);

				// The filter is cleared as soon as the transfer is requested, without waiting for
				// the result.
				ClearDirectoryFilter(Interaction);
				// Returning true only means the request was sent, not that the transfer succeeded.
				return true;
			}
			catch (Exception e)
			{
				// The trace labels the interaction as "valid" and records the contact ID, so the
				// failing call and target can be found.
				TraceTopics.Directory.exception(e, "TransferAction.OnActionPerformed valid:{}, contact:{}", Interaction, ContactID);
				// Rethrowing with "throw e" resets the stack trace to this method, so the trace
				// above is the one record of where the failure started.
				throw e;
			}
		}

		/// <summary>
		/// Async transfer complete delegate
		/// </summary>
		/// <param name="result">Async result object</param>
		private void TransferComplete(IAsyncResult result)
		{
			// If the connection is already down, EndBlindTransfer is never called and no failure
			// is logged, so failures after a disconnect go unreported.
			if (Desktop.ConnManager.Up && !Desktop.ConnManager.Interactions.EndBlindTransfer(result))
			{
				// The error text is read from the session after the failure, so it describes the
				// last error on that session when the callback runs.
				TraceTopics.Directory.warning("TransferAction.TransferComplete intc:{} failed:{} ",
					result.AsyncState, Desktop.ConnManager.Session.GetLastErrorText());
			}
		}

		#region Overrides inherited from ValidInteractionAction
		/// <summary>
		/// Capability that is required for allowing this action
		/// </summary>
		protected override int Capability
		{
			// Transfer actions require capability value 4096; consult actions require 1.
			get { return 4096; }
		}
		#endregion
	}

	/// <summary>
	///  Transfers to a contact's Default phone number
	/// </summary>
	internal class TransferDefaultAction : TransferAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "TRANSFER_DEFAULT";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_TRANSFER");
		/// <summary>
		/// Every transfer subclass uses the same default tooltip key, so changing that text changes
		/// the tooltip for all of them.
		/// </summary>
		private static string TITLE_SHORT = Localization.LoadString("ACTION_TRANSFER_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_TRANSFER_TOOLTIP_DEFAULT");

		// Shortcuts for operator actions
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_TRANSFER_SHORTCUT_DEFAULT_OPERATOR");

		/// <summary>
		/// Constructor
		/// </summary>
		public TransferDefaultAction() : base()
		{
			// Repeats the base constructor's setting; with the empty override below, this action
			// is never hidden when disabled.
			HideIfDisabled = false;

			// The default, assistant, fax and pager transfer actions all share this image.
			SetImage(eActnType.eTransferBlind);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		/// <summary>
		/// Updates HideIfDisabled
		/// </summary>
		/// <param name="sender">Our object</param>
		/// <param name="e">Associated event args</param>
		protected override void UpdateHideIfDisabled(object sender, EventArgs e)
		{
		}

		#region Overrides inherited from DirectoryAction
		/// <summary>
		/// Updates the action's enabled state
		/// </summary>
		protected override void Update()
		{
			// The action starts disabled and is enabled only when every check below passes.
			bool enabled = false;
			string number = Number;

			// A missing contact gives an empty number, which keeps the action disabled.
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

			// Setting Enabled raises EnabledChanged, but this class overrides the handler with an
			// empty body, so the action is never hidden.
			Enabled = enabled;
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
		/// The number the action uses for a call
		/// </summary>
		protected override string Number
		{
			get
			{
				if (Contact != null)
				{
					// Unlike the fixed-field actions, this asks the contact for its default
					// number, so which field is dialed depends on the contact.
					return Contact.GetDefaultPhoneNumber().DialString;
				}

				// Returns an empty string rather than null when there is no contact, so callers
				// can test Length without a null check.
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
		#endregion
	}

	/// <summary>
	/// Transfers to a contact's business phone number
	/// </summary>
	internal class TransferBusinessAction : TransferAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "TRANSFER_BUSINESS";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_BUSINESS");
		/// <summary>
		/// Business transfer reuses the general "ACTION_BUSINESS" strings, the same ones as the
		/// business consult action, so only the tooltip tells them apart.
		/// </summary>
		private static string TITLE_SHORT = Localization.LoadString("ACTION_BUSINESS_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_TRANSFER_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_TRANSFER_BUSINESS_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public TransferBusinessAction() : base()
		{
			// Business and the other specific transfer actions use the base class hiding, so they
			// are hidden when disabled and the contact has no valid field.
			SetImage(eActnType.eTransferBlindBusiness);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		#region Overrides inherited from DirectoryAction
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
					// No null check is made on BusinessPhone itself; only a null contact is
					// handled.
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
		#endregion
	}

	/// <summary>
	/// Transfers to a contact's business phone number 2
	/// </summary>
	internal class TransferBusiness2Action : TransferAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "TRANSFER_BUSINESS_2";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_BUSINESS_2");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_BUSINESS_2_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_TRANSFER_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_TRANSFER_BUSINESS_2_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public TransferBusiness2Action() : base()
		{
			SetImage(eActnType.eTransferBlindBusiness2);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		#region Overrides inherited from DirectoryAction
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
		#endregion
	}

	/// <summary>
	/// Transfers to a contact's home phone number
	/// </summary>
	internal class TransferHomeAction : TransferAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "TRANSFER_HOME";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_HOME");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_HOME_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_TRANSFER_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_TRANSFER_HOME_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public TransferHomeAction() : base()
		{
			SetImage(eActnType.eTransferBlindHome);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		#region Overrides inherited from DirectoryAction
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
		#endregion
	}

	/// <summary>
	/// Transfers to a contact's home phone number 2
	/// </summary>
	internal class TransferHome2Action : TransferAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "TRANSFER_HOME_2";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_HOME_2");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_HOME_2_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_TRANSFER_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_TRANSFER_HOME_2_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public TransferHome2Action() : base()
		{
			SetImage(eActnType.eTransferBlindHome2);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		#region Overrides inherited from DirectoryAction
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
		#endregion
	}

	/// <summary>
	/// Transfers to a contact's assistant phone number
	/// </summary>
	internal class TransferAssistantAction : TransferAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "TRANSFER_ASSISTANT";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_ASSISTANT");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_ASSISTANT_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_TRANSFER_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_TRANSFER_ASSISTANT_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public TransferAssistantAction() : base()
		{
			// The assistant, fax and pager actions reuse the default-number image rather than
			// having their own.
			SetImage(eActnType.eTransferBlind);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		#region Overrides inherited from DirectoryAction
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
		#endregion
	}

	/// <summary>
	/// Transfers to a contact's Fax phone number
	/// </summary>
	internal class TransferFaxAction : TransferAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "TRANSFER_FAX";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_FAX");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_FAX_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_TRANSFER_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_TRANSFER_FAX_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public TransferFaxAction() : base()
		{
			SetImage(eActnType.eTransferBlind);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		#region Overrides inherited from DirectoryAction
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
		#endregion
	}

	/// <summary>
	/// Transfers to a contact's Pager phone number
	/// </summary>
	internal class TransferPagerAction : TransferAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "TRANSFER_PAGER";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_PAGER");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_PAGER_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_TRANSFER_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_TRANSFER_PAGER_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public TransferPagerAction() : base()
		{
			SetImage(eActnType.eTransferBlind);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		#region Overrides inherited from DirectoryAction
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
		#endregion
	}

	/// <summary>
	/// Transfers to a contact's Mobile phone number
	/// </summary>
	internal class TransferMobileAction : TransferAction
	{
		// Action ID used by Common Action Manager
		internal static readonly string id = "TRANSFER_MOBILE";

		// Strings for general actions
		private static string TITLE = Localization.LoadString("ACTION_MOBILE");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_MOBILE_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_TRANSFER_TOOLTIP_DEFAULT");

		// Shortcuts
		private static Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_TRANSFER_MOBILE_SHORTCUT");

		/// <summary>
		/// Constructor
		/// </summary>
		public TransferMobileAction() : base()
		{
			SetImage(eActnType.eTransferBlindMobile);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;

			SetOperatorShortcut(SHORTCUT_OPERATOR);
		}

		#region Overrides inherited from DirectoryAction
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
		#endregion
	}
}
