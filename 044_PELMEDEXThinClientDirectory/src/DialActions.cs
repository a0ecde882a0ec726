/*
 * Defines toolbar and menu actions that dial a directory contact. DialAction enables itself only
 * when its Number is non-empty and, if a connection is required, the connection is up. When run,
 * it passes that number to AdvancedDialOptionsHelper.BeginDial. Subclasses supply Number from the
 * current Contact: either its default phone number or its business phone. Setting Contact calls
 * Update, which refreshes the enabled state. The confirm variant may ask the user before handing
 * off to the base dial.
 */
using System;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Directory
{
	#region Abstract Base Classes
	internal abstract class DialAction : ValidFieldAction
	{
		#region Constructor

		/// <summary>
		/// Default Constructor 
		/// </summary>
		public DialAction() 
		{
			// DialDefaultAction sets this back to false in its own constructor.
			HideIfDisabled = true;
		}
		#endregion

		/// <summary>
		/// Returns true only when a non-empty number was passed to BeginDial. An empty number logs
		/// a warning and returns false. Exceptions are traced, then thrown again to the caller.
		/// </summary>
		protected override bool OnActionPerformed() 
		{
			try
			{
				string number = this.Number;
				if (!string.IsNullOrEmpty(number))
				{
					AdvancedDialOptionsHelper.Instance.BeginDial(number, null, null);
					return true;
				}
				else
				{
					TraceTopics.Directory.warning("DialAction performed with empty number, no action taken");
				}
			}
			catch ( Exception exc )
			{
				TraceTopics.Directory.exception(exc, "DialAction.OnActionPerformed");
				throw exc;
			}
			return false;
		}

		/// <summary>
		/// This replaces the ValidFieldAction field check, so enablement rests on Number. For
		/// example, a null Contact gives an empty Number, so the action is disabled.
		/// </summary>
		protected override void Update()
		{
			bool enabled = false;
			string number = this.Number;

			if (number != null && number.Length > 0 && (!this.RequiresConnection || ConnManager.Up))
			{
				enabled = true;
			}

			this.Enabled = enabled;
		}

		#region Abstract & Virtual methods

		/// <summary>
		/// Subclasses that do not override this stay disabled, and running them returns false.
		/// </summary>
		protected virtual string Number
		{
			get { return string.Empty; }
		}

		#endregion
	}
	#endregion

	internal class DialDefaultAction : DialAction
	{
		#region Constructor
		public DialDefaultAction() 
		{
			SetImage(eActnType.eDial);
			TitleShort = TITLE_SHORT;
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			// Operator consoles load a separate shortcut key resource.
			if(ConnManager.OperatorConsole)
			{
				ShortCut = SHORTCUT_OPERATOR;
			}
			else
			{
				ShortCut = SHORTCUT;
			}
			this.HideIfDisabled = false;
		}
		#endregion

		protected override ContactProperty ContactProperty
		{
			get 
			{
				// Zero makes HasValidField return true, meaning no contact field is required.
				return 0;
			}
		}


		public override string ID
		{
			get { return id; }
		}

		protected override string Number
		{
			// Dials the DialString of the contact's default phone number. With no contact, the
			// empty result disables the action.
			get { return Contact != null ? this.Contact.GetDefaultPhoneNumber().DialString : string.Empty; }
		}

		protected override void Update()
		{
			bool enabled = false;
			string number = this.Number;

			if (number != null && number.Length > 0 && (!this.RequiresConnection || ConnManager.Up))
			{
				enabled = true;
			}

			this.Enabled = enabled;
		}

		static private string TITLE = Localization.LoadString("ACTION_DIAL_DEFAULT");
		static private string TITLE_SHORT = Localization.LoadString("ACTION_DIAL_DEFAULT_SHORT");
		static private string TOOLTIP = Localization.LoadString("ACTION_DIAL_DEFAULT_TOOLTIP");
		static private Keys SHORTCUT = Localization.LoadKeys("ACTION_DIAL_DEFAULT_SHORTCUT");
		static private Keys SHORTCUT_OPERATOR = Localization.LoadKeys("ACTION_DIAL_DEFAULT_SHORTCUT_OPERATOR");
		static internal readonly string id = "DIAL_DEFAULT";
	}

	/// <summary>
	/// This is the same as <see cref="DialDefaultAction"/> but will confirm that
   /// the user wants the dial action performed.
	/// </summary>
	internal class DialDefaultWithConfirmAction : DialDefaultAction
	{
		/// <summary>
		/// When true, OnActionPerformed skips both the ConfirmDial setting and the prompt, and
		/// dials at once.
		/// </summary>
		private bool m_bSuppressDialCheck = false;

		public bool SuppressDialCheck
      {
			get			
			{
				return m_bSuppressDialCheck;
			}

			set			
			{
				m_bSuppressDialCheck = value;
			}
		}

		protected override bool OnActionPerformed()
		{
			bool doPerform = true;

			if(!this.SuppressDialCheck)
			{
				// Get the 'ConfirmDial' setting
				string confirm;
				ConnManager.UserSettings.UserSettingsGetValue( "ConfirmDial", out confirm );
				// promptUser decides whether the user is asked before dialing.
				bool promptUser = Permissions.IsValueTrue(confirm, true);

				if ( promptUser )
				{
					// If prompting is on but there is no contact, doPerform becomes false and
					// nothing is dialed.
					if (Contact != null)
					{
						string question = string.Empty;
						string number = this.Number;
						if (!string.IsNullOrEmpty(number))
						{
                     string displayString = Contact.GetDefaultPhoneNumber().DisplayString;
							if (!string.IsNullOrEmpty(displayString))
							{
								string identifier = Contact.GetDisplayableIdentifier();
								if (!string.IsNullOrEmpty(identifier))
								{
									question = string.Format( Localization.LoadString( "DIAL_CONFIRM" ), identifier, displayString );
								}
							}
						}

						// Do not prompt if no valid string is found
						if ( !string.IsNullOrEmpty(question) )
						{
							// The question is built only when the number, display string and
							// identifier are all non-empty. Otherwise the dial goes ahead without
							// asking. Any answer other than No proceeds.
							doPerform = (LocalizedMessageBox.Show(PELMEDEX.ThinClient.Desktop.PrimeForm.Form, question, Localization.LoadString( "CONFIRM_DIAL" ), MessageBoxButtons.YesNo) != DialogResult.No);
						}
					}
					else
					{
						doPerform = false;
					}
				}
			}

			if ( doPerform )
			{
				// The base performs the dial, and its result becomes the return value.
				doPerform = base.OnActionPerformed();
			}

			return doPerform;
		}
	}

	internal class DialBusiness : DialAction
	{
		#region Constructor
		public DialBusiness() 
		{
			SetImage(eActnType.eDialBusiness);
			ToolTip = TOOLTIP;
			TitleLong = TITLE;
			TitleShort = TITLE_SHORT;
			ShortCut = SHORTCUT;
		}
		#endregion

		protected override ContactProperty ContactProperty
		{
			get 
			{
				// Only used by the field check. Enablement here comes from Number, which
				// DialAction.Update checks.
				return ContactProperty.BusinessPhone;
			}
		}


		protected override string Number
		{
			// Uses the business phone's DialString, or empty when no contact is set.
			get { return Contact != null ? this.Contact.BusinessPhone.DialString : string.Empty; }
		}

		public override string ID
		{
			get { return id; }
		}

		static private string TITLE = Localization.LoadString("ACTION_DIAL_BUSINESS");
		static private string TITLE_SHORT = Localization.LoadString("ACTION_BUSINESS_SHORT");
		static private string TOOLTIP = Localization.LoadString("ACTION_DIAL_BUSINESS_TOOLTIP");
		static private Keys SHORTCUT = Localization.LoadKeys("ACTION_BUSINESS_SHORTCUT");
		static internal readonly string id = "DIAL_BUSINESS";
	}
}
