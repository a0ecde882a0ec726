/*
 * Settings page showing whether the Outlook dialing TAPI provider is installed. The constructor
 * builds three resource-defined labels and sets a message box title. It then queries TSPInstaller
 * once to fill in the install state text and to show or hide the error help.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.Integrations.Plugin.TAPIProvider;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;

namespace PELMEDEX.Integrations.Plugin.TAPIProvider
{
	/// <summary>
	/// Define a page in Client Management
	/// </summary>
	public class TAPIPage : AWinFormUserSettingControlPage
	{
		private System.Windows.Forms.Label tapiProviderStateStatic;
		private System.Windows.Forms.Label InstallationState;
		private System.Windows.Forms.Label errorHelp;

		private System.ComponentModel.Container components = null;

		private string	m_MessageBoxTitle = "";

		public TAPIPage()
		{
			using (TraceTopics.TAPIPlugin.scope("TAPIPage ctor"))
			{
				InitializeComponent();

				// Get the title for the message box from the localizable strings.
				m_MessageBoxTitle = Localization.LoadString("PAGE_LABEL");

				// A null or empty resource falls back to a fixed English title, so the title is
				// never empty.
				if (m_MessageBoxTitle == null || m_MessageBoxTitle.Length == 0)
				{
					m_MessageBoxTitle = "TAPI Provider";
				}

				TraceTopics.TAPIPlugin.verbose("MessageBoxTitle set to '{}'", m_MessageBoxTitle);

				UpdateProviderState();
			}
		}

		private void UpdateProviderState()
		{
			int tapProviderID;
			bool bError;
			bool bStateInstalled;

			using (ScopeTrace wrapper = TraceTopics.TAPIPlugin.scope("UpdateProviderState"))
			{
				tapProviderID = 0;
				bError = false;

				// The result is read as the installed flag, tapProviderID as the provider number
				// and bError as a detection failure; both start at 0 and false before the call.
				bStateInstalled = TSPInstaller.IsInstalled(ref tapProviderID, ref bError);

				// The help text shows only on a detection failure, and in that case the installed
				// result is ignored.
				errorHelp.Visible = bError;

				if (bError == true)
				{
					TraceTopics.TAPIPlugin.note("Displaying error encountered to user trying to detect installation of TAPI provider.");

					InstallationState.Text = Localization.LoadString("TAPI_PROVIDER_UNKNTAPI_PROVIDER_ERROR_DETECTING_INSTALLED_STATE");
				}
				else
				{
					TraceTopics.TAPIPlugin.note("No error encountered determining if TAPI provider installed.");

					if (bStateInstalled == true)
					{
						TraceTopics.TAPIPlugin.note("Outlook dialing TAPI provider installed.  ProviderID={}", tapProviderID);

						// The provider ID fills the {0} placeholder of the localized
						// TAPI_PROVIDER_INSTALLED text.
						InstallationState.Text = String.Format(Localization.LoadString("TAPI_PROVIDER_INSTALLED"), tapProviderID);
					}
					else
					{
						TraceTopics.TAPIPlugin.note("Outlook dialing TAPI provider not installed.");

						InstallationState.Text = Localization.LoadString("TAPI_PROVIDER_NOTINSTALLED");
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAPIPage));
			this.tapiProviderStateStatic = new System.Windows.Forms.Label();
			this.InstallationState = new System.Windows.Forms.Label();
			this.errorHelp = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// tapiProviderStateStatic
			// 
			resources.ApplyResources(this.tapiProviderStateStatic, "tapiProviderStateStatic");
			this.tapiProviderStateStatic.Name = "tapiProviderStateStatic";
			// 
			// InstallationState
			// 
			resources.ApplyResources(this.InstallationState, "InstallationState");
			this.InstallationState.Name = "InstallationState";
			// 
			// errorHelp
			// 
			resources.ApplyResources(this.errorHelp, "errorHelp");
			this.errorHelp.Name = "errorHelp";
			// 
			// TAPIPage
			// 
			this.AllowChangeDefaultValue = true;
			this.AllowChangeSettingType = PELMEDEX.ThinClient.Config.ControlSettingType.None;
			this.Controls.Add(this.errorHelp);
			this.Controls.Add(this.InstallationState);
			this.Controls.Add(this.tapiProviderStateStatic);
			this.Name = "TAPIPage";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
	}
}
