/*
 * Builds the phone do-not-disturb settings page: two status drop-downs and a pair of radio buttons
 * that share one Yes/No string setting. The constructor registers load and save hooks that convert
 * between stored values and what the controls show. A blank stored value becomes the default, and
 * choosing the default writes null on save. The Available-status drop-down may be enabled only
 * while the do-not-use-last-status button is checked and ConnManager.Up is true. A CheckedChanged
 * handler sets this, and an EnabledChanged handler reverses any other attempt to enable the
 * drop-down.
 */
#pragma warning disable 1591
using System;
using System.Globalization;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config
{
	internal class I3PagePhoneFeatures : AWinFormUserSettingControlPage
	{
		private System.Windows.Forms.GroupBox dndGroupBox;
		private System.Windows.Forms.Label label1;
		private PELMEDEX.ThinClient.Config.I3SettingUserStatusCombo dndButtonDNDStatus;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Non-visual holder of the Yes/No setting; both radio buttons point at it through
		/// SettingStringSourceControl, each with its own StringSourceSettingValue.
		/// </summary>
		private PELMEDEX.ThinClient.Config.I3SettingStringSource dndUsePreviousStatusWhenSwitchingBack;
		private PELMEDEX.ThinClient.Config.I3SettingRadioButton doNotUseLastAvailableStatus;
	    private System.ComponentModel.IContainer components = null;
		private PELMEDEX.ThinClient.Config.I3SettingUserStatusCombo dndButtonAvailableStatus;
		private System.Windows.Forms.Label stationDNDSupport;
		private PELMEDEX.ThinClient.Config.I3SettingRadioButton useLastAvailableStatus;
		/// <summary>
		/// Substituted for a blank stored Available status, and compared case-insensitively when
		/// saving.
		/// </summary>
		private const string DEFAULT_DND_BUTTON_AVAILABLE_STATUS_KEY = "Available";
		/// <summary>
		/// Substituted for a blank stored DND status; the save hook compares it case-insensitively,
		/// so any casing of this text matches.
		/// </summary>
		private const string DEFAULT_DND_BUTTON_DND_STATUS_KEY = "Do Not disturb";

		public I3PagePhoneFeatures()
		{
		    InitializeComponent();
		    using (ScopeTrace scopeTrace = TraceTopics.ThinClient.scope("I3PagePhoneFeatures constructor"))
		    {
		        try
		        {
		            // Hooks are set after InitializeComponent because the controls are created
		            // there; any failure is traced and swallowed, and the page then runs without
		            // value conversion.
		            this.dndButtonAvailableStatus.SetStringValueLoadedHook(new StringValueLoaded(AvailableStatusLoaded));
                    this.dndButtonAvailableStatus.SetStringValueAboutToSaveHook(new StringValueAboutToSave(AvailableStatusAboutToSave));
                    this.dndButtonDNDStatus.SetStringValueLoadedHook(new StringValueLoaded(DNDStatusLoaded));
                    this.dndButtonDNDStatus.SetStringValueAboutToSaveHook(new StringValueAboutToSave(DNDStatusAboutToSave));
                    this.dndUsePreviousStatusWhenSwitchingBack.SetStringValueLoadedHook(new StringValueLoaded(UsePreviousStatusWhenSwitchingBackLoaded));
		        }
		        catch (Exception ex)
		        {
		            TraceTopics.ThinClient.exception(ex);
		        }
		    }
		    // Attached outside the try, so the enable guard is in place even if hook registration
		    // threw.
		    dndButtonAvailableStatus.EnabledChanged += new EventHandler(dndButtonAvailableStatus_EnabledChanged);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PagePhoneFeatures));
			this.dndGroupBox = new System.Windows.Forms.GroupBox();
			this.stationDNDSupport = new System.Windows.Forms.Label();
			this.dndButtonAvailableStatus = new PELMEDEX.ThinClient.Config.I3SettingUserStatusCombo();
			this.doNotUseLastAvailableStatus = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
			this.dndUsePreviousStatusWhenSwitchingBack = new PELMEDEX.ThinClient.Config.I3SettingStringSource(this.components);
			this.useLastAvailableStatus = new PELMEDEX.ThinClient.Config.I3SettingRadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.dndButtonDNDStatus = new PELMEDEX.ThinClient.Config.I3SettingUserStatusCombo();
			this.dndGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// dndGroupBox
			// 
			resources.ApplyResources(this.dndGroupBox, "dndGroupBox");
			this.dndGroupBox.Controls.Add(this.stationDNDSupport);
			this.dndGroupBox.Controls.Add(this.dndButtonAvailableStatus);
			this.dndGroupBox.Controls.Add(this.doNotUseLastAvailableStatus);
			this.dndGroupBox.Controls.Add(this.useLastAvailableStatus);
			this.dndGroupBox.Controls.Add(this.label2);
			this.dndGroupBox.Controls.Add(this.label1);
			this.dndGroupBox.Controls.Add(this.dndButtonDNDStatus);
			this.dndGroupBox.Name = "dndGroupBox";
			this.dndGroupBox.TabStop = false;
			// 
			// stationDNDSupport
			// 
			resources.ApplyResources(this.stationDNDSupport, "stationDNDSupport");
			this.stationDNDSupport.Name = "stationDNDSupport";
			// 
			// dndButtonAvailableStatus
			// 
			resources.ApplyResources(this.dndButtonAvailableStatus, "dndButtonAvailableStatus");
			this.dndButtonAvailableStatus.DefaultValue = "Available";
			this.dndButtonAvailableStatus.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.dndButtonAvailableStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dndButtonAvailableStatus.FormattingEnabled = true;
			this.dndButtonAvailableStatus.InInvalidState = false;
			this.dndButtonAvailableStatus.MaxMRU = 0;
			this.dndButtonAvailableStatus.MRUTimerInterval = 2000;
			this.dndButtonAvailableStatus.Name = "dndButtonAvailableStatus";
			this.dndButtonAvailableStatus.SettingName = "DND Button-Available Status";
			this.dndButtonAvailableStatus.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.dndButtonAvailableStatus.ShowAvailableStatuses = true;
			this.dndButtonAvailableStatus.ShowDoNotDisturbStatuses = false;
			this.dndButtonAvailableStatus.ShowUnselectableStatuses = false;
            // 
            // doNotUseLastAvailableStatus
            // 
            resources.ApplyResources(this.doNotUseLastAvailableStatus, "doNotUseLastAvailableStatus");
            this.doNotUseLastAvailableStatus.DefaultValue = false;
            this.doNotUseLastAvailableStatus.Name = "doNotUseLastAvailableStatus";
            this.doNotUseLastAvailableStatus.SettingIndex = -1;
            this.doNotUseLastAvailableStatus.SettingStringSourceControl = this.dndUsePreviousStatusWhenSwitchingBack;
            this.doNotUseLastAvailableStatus.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
            this.doNotUseLastAvailableStatus.StringSourceSettingValue = "No";
            this.doNotUseLastAvailableStatus.UseVisualStyleBackColor = true;
            this.doNotUseLastAvailableStatus.CheckedChanged += new System.EventHandler(this.doNotUseLastAvailableStatus_CheckedChanged);
            // 
			// dndUsePreviousStatusWhenSwitchingBack
			// 
			this.dndUsePreviousStatusWhenSwitchingBack.DefaultValue = "Yes";
			this.dndUsePreviousStatusWhenSwitchingBack.SettingName = "DND Button-Use Last Available Status";
			this.dndUsePreviousStatusWhenSwitchingBack.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.dndUsePreviousStatusWhenSwitchingBack.StringSeparator = "";
			this.dndUsePreviousStatusWhenSwitchingBack.TraceSettingValues = true;
			// 
			// useLastAvailableStatus
			// 
			resources.ApplyResources(this.useLastAvailableStatus, "useLastAvailableStatus");
			this.useLastAvailableStatus.Checked = true;
			this.useLastAvailableStatus.DefaultValue = true;
			this.useLastAvailableStatus.Name = "useLastAvailableStatus";
			this.useLastAvailableStatus.SettingIndex = -1;
			this.useLastAvailableStatus.SettingStringSourceControl = this.dndUsePreviousStatusWhenSwitchingBack;
			this.useLastAvailableStatus.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.StringSource;
			this.useLastAvailableStatus.StringSourceSettingValue = "Yes";
			this.useLastAvailableStatus.TabStop = true;
			this.useLastAvailableStatus.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// dndButtonDNDStatus
			// 
			resources.ApplyResources(this.dndButtonDNDStatus, "dndButtonDNDStatus");
			this.dndButtonDNDStatus.DefaultValue = "Do Not Disturb";
			this.dndButtonDNDStatus.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.dndButtonDNDStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dndButtonDNDStatus.FormattingEnabled = true;
			this.dndButtonDNDStatus.InInvalidState = false;
			this.dndButtonDNDStatus.MaxMRU = 0;
			this.dndButtonDNDStatus.MRUTimerInterval = 2000;
			this.dndButtonDNDStatus.Name = "dndButtonDNDStatus";
			this.dndButtonDNDStatus.SettingName = "DND Button-DND Status";
			this.dndButtonDNDStatus.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
			this.dndButtonDNDStatus.ShowAvailableStatuses = false;
			this.dndButtonDNDStatus.ShowDoNotDisturbStatuses = true;
			this.dndButtonDNDStatus.ShowUnselectableStatuses = false;
			// 
            // I3PagePhoneFeatures
            // 
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingName = "IP Phone Settings Allow Change";
            this.Controls.Add(this.dndGroupBox);
            this.Name = "I3PagePhoneFeatures";
            resources.ApplyResources(this, "$this");
            this.dndGroupBox.ResumeLayout(false);
            this.dndGroupBox.PerformLayout();
            this.ResumeLayout(false);
		}
		
		public void UsePreviousStatusWhenSwitchingBackLoaded(ref string Switch)
		{
			// A null or whitespace-only stored value becomes "Yes", the value
			// useLastAvailableStatus is bound to, so that option shows as chosen.
			if ((Switch == null) || Switch.Trim().Length == 0)
			{
				Switch = "Yes";
			}
		}

		public void AvailableStatusLoaded(ref string AvailableStatus)
		{
			if ((AvailableStatus == null) || AvailableStatus.Trim().Length == 0)
			{
				AvailableStatus = DEFAULT_DND_BUTTON_AVAILABLE_STATUS_KEY;
			}
		}

		public void AvailableStatusAboutToSave(ref string AvailableStatus)
		{
			// A value equal to the default in any case, e.g. "AVAILABLE", becomes null before
			// saving; any other status, and null itself, pass through unchanged.
			if (string.Compare(DEFAULT_DND_BUTTON_AVAILABLE_STATUS_KEY, AvailableStatus, true, CultureInfo.InvariantCulture) == 0)
			{
				AvailableStatus = null;
			}
		}

		public void DNDStatusLoaded(ref string DNDStatus)
		{
			// Same blank-to-default rule as the Available status, using the DND default key.
			if ((DNDStatus == null) || DNDStatus.Trim().Length == 0)
			{
				DNDStatus = DEFAULT_DND_BUTTON_DND_STATUS_KEY;
			}
		}

		public void DNDStatusAboutToSave(ref string DNDStatus)
		{
			// Same default-to-null rule as the Available status; "do not disturb" also becomes
			// null.
			if (string.Compare(DEFAULT_DND_BUTTON_DND_STATUS_KEY, DNDStatus, true, CultureInfo.InvariantCulture) == 0)
			{
				DNDStatus = null;
			}
		}

		private void doNotUseLastAvailableStatus_CheckedChanged(object sender, System.EventArgs e)
		{
			// Radio buttons in one group box uncheck each other, so choosing
			// useLastAvailableStatus raises this event and turns the drop-down off; it also stays
			// off while the connection is down.
			this.dndButtonAvailableStatus.Enabled = this.doNotUseLastAvailableStatus.Checked && ConnManager.Up;
		}

        private void dndButtonAvailableStatus_EnabledChanged(object sender, EventArgs e)
        {
            if (dndButtonAvailableStatus.Enabled == true)
            {
                // Undoes an enable made by any other code unless both conditions hold; setting
                // false raises this event again, but the first test then fails and the handler
                // exits.
                if ((doNotUseLastAvailableStatus.Checked == false) || (ConnManager.Up == false))
                {
                    dndButtonAvailableStatus.Enabled = false;
                }
            }
        }
	}
}
