using System.Windows.Forms;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Summary description for DialBusiness2.
	/// </summary>
	internal class DialBusiness2 : DialAction
	{
		/// <summary>
		/// Stable key for this action; the ID property returns it so other code can look the action
		/// up.
		/// </summary>
		internal static readonly string id = "DIAL_BUSINESS_2";
		/// <summary>
		/// Display strings and the shortcut load once per type, so changing the language later does
		/// not relabel an existing action.
		/// </summary>
		private static string TITLE = Localization.LoadString("ACTION_DIAL_BUSINESS_2");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_BUSINESS_2_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_DIAL_BUSINESS_2_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_BUSINESS_2_SHORTCUT");

		/// <summary>
		/// Initializes a new instance of the <see cref="DialBusiness2"/> class.
		/// </summary>
		public DialBusiness2()
		{
			// Sets the icon for the second business number, which keeps it distinct from the other
			// dial actions in menus and toolbars.
			SetImage(eActnType.eDialBusiness2);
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
			// Names the contact field this action works on; the base class uses it to decide
			// whether the field holds a value.
			get
			{
				return ContactProperty.BusinessPhone2;
			}
		}

		/// <summary>
		/// Related phone number
		/// </summary>
		protected override string Number
		{
			// This value is what gets dialed.
			get
			{
				// With no contact selected this returns an empty string rather than null.
				// DialString is read from the phone value itself, not from its display form.
				if (this.Contact != null)
					return this.Contact.BusinessPhone2.DialString;

				return string.Empty;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			// Must match the static id, or the action cannot be found by its key.
			get
			{
				return DialBusiness2.id;
			}
		}
	}

	/// <summary>
	/// Summary description for DialExtension.
	/// </summary>
	internal class DialExtension : DialAction
	{
		/// <summary>
		/// Stable key for the extension dial action.
		/// </summary>
		internal static readonly string id = "DIAL_EXTENSION";
		private static string TITLE = Localization.LoadString("ACTION_DIAL_EXTENSION");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_EXTENSION_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_DIAL_EXTENSION_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_DIAL_EXTENSION_SHORTCUT");

		/// <summary>
		/// Initializes a new instance of the <see cref="DialExtension"/> class.
		/// </summary>
		public DialExtension() : base()
		{
			// The base constructor runs first because of the explicit base(), and then the labels
			// are applied.
			SetImage(eActnType.eDial);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;
			ShortCut = SHORTCUT;

		}
		/// <summary>
		/// Contact property
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			// The extension field, the same one ParkAction reads.
			get
			{
				return ContactProperty.Extension;
			}
		}

		/// <summary>
		/// Related phone number
		/// </summary>
		protected override string Number
		{
			// The extension is returned as stored, not through a DialString as the other numbers
			// are.
			get
			{
				// With no contact, the empty string makes this action count as having nothing to
				// dial.
				if (this.Contact != null)
					return this.Contact.Extension;

				return string.Empty;
			}
		}

		/// <summary>
		/// Disable if inside an external directory
		/// </summary>
		protected override void Update()
		{
			// The base check runs first, so this override can only turn the action off, never on.
			base.Update();

			// When the directory's metadata marks it as anything other than Internal, the action
			// is both disabled and hidden. If the directory or its metadata is missing, the base
			// result is left unchanged.
			if (Enabled && Directory.ContactDirectory != null && Directory.ContactDirectory.Metadata != null && Directory.ContactDirectory.Metadata.Category != DirectoryMetadataCategory.Internal)
			{
				Enabled = false;
				Visible = false;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return DialExtension.id;
			}
		}
	}

	/// <summary>
	/// Summary description for DialHome.
	/// </summary>
	internal class DialHome : DialAction
	{
		/// <summary>
		/// Stable key for dialing the primary home number.
		/// </summary>
		internal static readonly string id = "DIAL_HOME";

		private static string TITLE = Localization.LoadString("ACTION_DIAL_HOME");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_HOME_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_DIAL_HOME_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_DIAL_HOME_SHORTCUT");

		/// <summary>
		/// Initializes a new instance of the <see cref="DialHome"/> class.
		/// </summary>
		public DialHome()
		{
			// Labels and shortcut for the home action; the localization keys must exist in the
			// resources.
			SetImage(eActnType.eDialHome);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;
			ShortCut = SHORTCUT;

		}

		/// <summary>
		/// Contact property
		/// </summary>
		protected override ContactProperty ContactProperty
		{
			// The primary home phone field; DialHome2 covers the second one.
			get
			{
				return ContactProperty.HomePhone;
			}
		}

		/// <summary>
		/// Related phone number
		/// </summary>
		protected override string Number
		{
			// Returns an empty string when no contact is selected.
			get
			{
				if (this.Contact != null)
					return this.Contact.HomePhone.DialString;

				return string.Empty;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return DialHome.id;
			}
		}
	}

	/// <summary>
	/// Summary description for DialHome2.
	/// </summary>
	internal class DialHome2 : DialAction
	{
		/// <summary>
		/// Stable key for dialing the second home number.
		/// </summary>
		internal static readonly string id = "DIAL_HOME_2";
		private static string TITLE = Localization.LoadString("ACTION_DIAL_HOME_2");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_HOME_2_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_DIAL_HOME_2_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_DIAL_HOME_2_SHORTCUT");

		/// <summary>
		/// Initializes a new instance of the <see cref="DialHome2"/> class.
		/// </summary>
		public DialHome2() 
		{
			SetImage(eActnType.eDialHome2);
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
			// The second home phone field, kept apart from HomePhone.
			get
			{
				return ContactProperty.HomePhone2;
			}
		}

		/// <summary>
		/// Related phone number
		/// </summary>
		protected override string Number
		{
			// Returns an empty string when no contact is selected.
			get
			{
				if (this.Contact != null)
					return this.Contact.HomePhone2.DialString;

				return string.Empty; 
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return DialHome2.id;
			}
		}
	}

	/// <summary>
	/// Summary description for DialAssistant.
	/// </summary>
	internal class DialAssistant : DialAction
	{
		/// <summary>
		/// Stable key for dialing the contact's assistant.
		/// </summary>
		internal static readonly string id = "DIAL_ASSISTANT";
		private static string TITLE = Localization.LoadString("ACTION_DIAL_ASSISTANT");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_ASSISTANT_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_DIAL_ASSISTANT_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_DIAL_ASSISTANT_SHORTCUT");

		/// <summary>
		/// Initializes a new instance of the <see cref="DialAssistant"/> class.
		/// </summary>
		public DialAssistant()
		{
			SetImage(eActnType.eDialAssistant);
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
			// The assistant phone field is what decides whether the action has a number.
			get
			{
				return ContactProperty.AssistantPhone;
			}
		}

		/// <summary>
		/// Related phone number
		/// </summary>
		protected override string Number
		{
			// Returns an empty string when no contact is selected.
			get
			{
				if (this.Contact != null)
					return this.Contact.AssistantPhone.DialString;

				return string.Empty;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return DialAssistant.id;
			}
		}
	}

	/// <summary>
	/// Summary description for DialFax.
	/// </summary>
	internal class DialFax : DialAction
	{
		/// <summary>
		/// Stable key for dialing the fax number.
		/// </summary>
		internal static readonly string id = "DIAL_FAX";
		private static string TITLE = Localization.LoadString("ACTION_DIAL_FAX");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_FAX_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_DIAL_FAX_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_DIAL_FAX_SHORTCUT");

		/// <summary>
		/// Initializes a new instance of the <see cref="DialFax"/> class.
		/// </summary>
		public DialFax()
		{
			SetImage(eActnType.eDialFax);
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
				return ContactProperty.Fax;
			}
		}

		/// <summary>
		/// Related phone number
		/// </summary>
		protected override string Number
		{
			// The fax number is dialed like any other number; nothing here treats it differently.
			get
			{
				if (this.Contact != null)
					return this.Contact.Fax.DialString;

				return string.Empty;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return DialFax.id;
			}
		}
	}

	/// <summary>
	/// Summary description for DialPager.
	/// </summary>
	internal class DialPager : DialAction
	{
		/// <summary>
		/// Stable key for dialing the pager number.
		/// </summary>
		internal static readonly string id = "DIAL_PAGER";
		private static string TITLE = Localization.LoadString("ACTION_DIAL_PAGER");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_PAGER_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_DIAL_PAGER_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_DIAL_PAGER_SHORTCUT");

		/// <summary>
		/// Initializes a new instance of the <see cref="DialPager"/> class.
		/// </summary>
		public DialPager() 
		{
			SetImage(eActnType.eDialPager);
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
				return ContactProperty.Pager;
			}
		}

		/// <summary>
		/// Related phone number
		/// </summary>
		protected override string Number
		{
			// Returns an empty string when no contact is selected.
			get
			{
				if (this.Contact != null)
					return this.Contact.Pager.DialString;

				return string.Empty;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return DialPager.id;
			}
		}
	}
	/// <summary>
	/// Summary description for DialMobile.
	/// </summary>
	internal class DialMobile : DialAction
	{
		/// <summary>
		/// Stable key for dialing the mobile number.
		/// </summary>
		internal static readonly string id = "DIAL_MOBILE";
		private static string TITLE = Localization.LoadString("ACTION_DIAL_MOBILE");
		private static string TITLE_SHORT = Localization.LoadString("ACTION_MOBILE_SHORT");
		private static string TOOLTIP = Localization.LoadString("ACTION_DIAL_MOBILE_TOOLTIP");
		private static Keys SHORTCUT = Localization.LoadKeys("ACTION_DIAL_MOBILE_SHORTCUT");

		/// <summary>
		/// Initializes a new instance of the <see cref="DialMobile"/> class.
		/// </summary>
		public DialMobile()
		{
			SetImage(eActnType.eDialMobile);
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
				return ContactProperty.MobilePhone;
			}
		}

		/// <summary>
		/// Related phone number
		/// </summary>
		protected override string Number
		{
			// Returns an empty string when no contact is selected.
			get
			{
				if (this.Contact != null)
					return this.Contact.MobilePhone.DialString;

				return string.Empty;
			}
		}

		/// <summary>
		/// Allow me to install references
		/// </summary>
		public override string ID
		{
			get
			{
				return DialMobile.id;
			}
		}
	}
}
