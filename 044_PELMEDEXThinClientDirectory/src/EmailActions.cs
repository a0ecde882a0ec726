using System;
using System.Diagnostics;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Directory;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Resources;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Summary description for EmailAction.
	/// </summary>
	internal abstract class EmailAction : ValidFieldAction
	{
		/// <summary>
		/// ctor
		/// </summary>
		public EmailAction()
		{
			// Email actions disappear rather than grey out whenever Update turns them off.
			HideIfDisabled = true;
		}

		/// <summary>
		/// Checks the state
		/// </summary>
		protected override void Update()
		{
			// Enabling needs all three conditions: the field has a value, the connection is up
			// when the action requires one, and a default mail client is configured. Failing
			// any one of them also hides the action.
			bool enabled = false;
			if (HasValidField() && (!RequiresConnection || ConnManager.Up) && EnvironmentHelpers.IsDefaultMailClientConfigured)
			{
				enabled = true;
			}
			Enabled = enabled;
		}

		/// <summary>
		/// Can be inherited and overridden to react to the action
		/// </summary>
		protected override bool OnActionPerformed()
		{
			// Builds a mailto URI and hands it to the shell, which opens the default mail handler.
			try
			{
				string email = this.EmailAddress;
				if (!String.IsNullOrEmpty(email))
				{
					if (email.ToLower().StartsWith("smtp:"))
						email = "mailto:" + email.Substring(5);	// remove smtp:
					else
						email = "mailto:" + email;

					TraceTopics.Directory.note("EmailAction.OnActionPerformed address:{} contact:{} ContactProperty:{}", email, ContactID, ContactProperty);
					// Process.Start on a mailto URI uses the shell's registered handler, and it
					// throws if no handler is registered.
					Process.Start(email);

					// Returning true reports that the action ran; an empty address falls through
					// and returns false.
					return true;
				}
				else TraceTopics.Directory.warning("EmailAction.OnActionPerformed EmailAddress is empty, no action performed");
			}
			catch(Exception ex)
			{
				// The exception is logged and then thrown again, so the caller still sees the
				// failure.
				TraceTopics.Directory.exception(ex, "EmailMenuItem.OnClick Win32Exception");
				throw ex;
			}

			return false;
		}

		/// <summary>
		/// Email address
		/// </summary>
		public virtual string EmailAddress
		{
			// Subclasses supply the address; the base value is empty, so the base action would
			// never send anything.
			get
			{
				return String.Empty;
			}
		}
	}

	/// <summary>
	/// Summary description for EmailFromWorkgroupAction.
	/// </summary>
	internal abstract class EmailFromWorkgroupAction : EmailAction
	{
		/// <summary>
		/// The same as EmailAction.Update, except it does not require a local mail client, because
		/// the email is composed in the client's own form.
		/// </summary>
		protected override void Update()
		{
			bool enabled = false;
			if (HasValidField() && (!RequiresConnection || ConnManager.Up))
			{
				enabled = true;
			}
			Enabled = enabled;
		}
	}

	/// <summary>
	/// Summary description for EmailBusinessAction.
	/// </summary>
	internal class EmailBusinessAction : EmailAction
	{
		/// <summary>
		/// Stable key for emailing the business address from the mail client.
		/// </summary>
		internal static readonly string id = "EMAIL_BUSINESS";
		private static string TITLE = Localization.LoadString("ACTION_EMAIL_BUSINESS");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_BUSINESS_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_EMAIL_BUSINESS_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_EMAIL_BUSINESS_SHORTCUT");

		/// <summary>
		/// Initializes a new instance of the <see cref="EmailBusinessAction"/> class.
		/// </summary>
		public EmailBusinessAction() : base()
		{
			SetImage(eActnType.eNewMailBusiness);
			TitleShort = TITLE_SHORT;
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			ShortCut = SHORTCUT;
		}

		/// <summary>
		/// Contact property
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.BusinessEmail;
			}
		}

		/// <summary>
		/// Email address
		/// </summary>
		public override string EmailAddress
		{
			get
			{
				// Returns an empty string when no contact is selected, which makes
				// OnActionPerformed log a warning and do nothing.
				if (Contact == null)
					return String.Empty;

				return Contact.BusinessEmail;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return EmailBusinessAction.id;
			}
		}
	}

	/// <summary>
	/// Summary description for EmailHomeAction.
	/// </summary>
	internal class EmailHomeAction : EmailAction
	{
		/// <summary>
		/// Stable key for emailing the home address from the mail client.
		/// </summary>
		internal static readonly string id = "EMAIL_HOME";
		private static string TITLE = Localization.LoadString("ACTION_EMAIL_HOME");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_HOME_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_EMAIL_HOME_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_EMAIL_HOME_SHORTCUT");

		/// <summary>
		/// Initializes a new instance of the <see cref="EmailHomeAction"/> class.
		/// </summary>
		public EmailHomeAction() : base()
		{
			SetImage(eActnType.eNewMailHome);
			TitleShort = TITLE_SHORT;
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			ShortCut = SHORTCUT;
		}

		/// <summary>
		/// Contact property
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.HomeEmail;
			}
		}

		/// <summary>
		/// Email address
		/// </summary>
		public override string EmailAddress
		{
			get
			{
				if (Contact == null)
					return String.Empty;

				return Contact.HomeEmail;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return EmailHomeAction.id;
			}
		}
	}

	/// <summary>
	/// Summary description for EmailBusinessFromWorkgroupAction.
	/// </summary>
	internal class EmailBusinessFromWorkgroupAction : EmailFromWorkgroupAction
	{
		/// <summary>
		/// Stable key for the workgroup variant of business email.
		/// </summary>
		internal static readonly string id = "EMAIL_FROM_WORKGROUP_BUSINESS";
		private static string TITLE = Localization.LoadString("ACTION_EMAIL_FROM_WORKGROUP_BUSINESS");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_BUSINESS_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_EMAIL_FROM_WORKGROUP_BUSINESS_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_EMAIL_FROM_WORKGROUP_BUSINESS_SHORTCUT");

		/// <summary>
		/// Shown only when the session is licensed for email and the user belongs to an outbound
		/// email workgroup.
		/// </summary>
		internal override void UpdateVisibility()
		{
			Visible = ConnManager.IsLicensedForMediaType(SupportedMedia.Email) && AdvancedOutboundEmailHelper.Instance.IsOutboundEmailWorkgroupMember;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EmailBusinessFromWorkgroupAction"/> class.
		/// </summary>
		public EmailBusinessFromWorkgroupAction() : base()
		{
			SetImage(eActnType.eSendMail);
			TitleShort = TITLE_SHORT;
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			ShortCut = SHORTCUT;
		}

		/// <summary>
		/// Contact property
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.BusinessEmail;
			}
		}

		/// <summary>
		/// Email address
		/// </summary>
		public override string EmailAddress
		{
			get
			{
				if (Contact == null)
					return String.Empty;

				return Contact.BusinessEmail;
			}
		}

		/// <summary>Opens the compose email form for the business address</summary>
		protected override bool OnActionPerformed()
		{
			// Skips the mailto path entirely and opens the compose form with the business address
			// and the contact's display name.
			InteractionForm.ShowComposeEmailForm(Contact.BusinessEmail, Contact.DisplayName);
			return true;
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return EmailBusinessFromWorkgroupAction.id;
			}
		}
	}

	/// <summary>
	/// Summary description for EmailHomeFromWorkgroupAction.
	/// </summary>
	internal class EmailHomeFromWorkgroupAction : EmailFromWorkgroupAction
	{
		/// <summary>
		/// Stable key for the workgroup variant of home email.
		/// </summary>
		internal static readonly string id = "EMAIL_FROM_WORKGROUP_HOME";
		private static string TITLE = Localization.LoadString("ACTION_EMAIL_FROM_WORKGROUP_HOME");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_HOME_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_EMAIL_FROM_WORKGROUP_HOME_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_EMAIL_FROM_WORKGROUP_HOME_SHORTCUT");

		/// <summary>
		/// Uses the same visibility rule as the business workgroup action.
		/// </summary>
		internal override void UpdateVisibility()
		{
			Visible = ConnManager.IsLicensedForMediaType(SupportedMedia.Email) && AdvancedOutboundEmailHelper.Instance.IsOutboundEmailWorkgroupMember;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EmailHomeFromWorkgroupAction"/> class.
		/// </summary>
		public EmailHomeFromWorkgroupAction() : base()
		{
			SetImage(eActnType.eSendMail);
			TitleShort = TITLE_SHORT;
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			ShortCut = SHORTCUT;
		}

		/// <summary>
		/// Contact property
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			get
			{
				return ContactProperty.HomeEmail;
			}
		}

		/// <summary>
		/// Email address
		/// </summary>
		public override string EmailAddress
		{
			get
			{
				if (Contact == null)
					return String.Empty;

				return Contact.HomeEmail;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return EmailHomeFromWorkgroupAction.id;
			}
		}

		/// <summary>Opens the compose email form for the home address</summary>
		protected override bool OnActionPerformed()
		{
			// Opens the compose form for the home address; no local mail client is involved.
			InteractionForm.ShowComposeEmailForm(Contact.HomeEmail, Contact.DisplayName);
			return true;
		}		
	}
}
