/*
 * Builds the ring-sound settings page with four sound file pickers, for calls, chats, e-mails and
 * other alerts, each stored under its own setting name. The constructor gives each picker a load
 * hook and a save hook. On load, an empty stored value is shown as the matching RingSoundHelper
 * default. On save, that default is converted back to an empty string. The stored value therefore
 * stays empty while the default sound is in use, and only a different file is written out.
 */
#pragma warning disable 1591
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Summary description for I3PageRingSoundsControl.
    /// </summary>
    internal class I3PageRingSounds : AWinFormUserSettingControlPage
	{
        private GroupBox callsGroupBox;
        private I3SettingUserPickSoundFile callSoundFile;
        private GroupBox chatsGroupBox;
        private I3SettingUserPickSoundFile chatSoundFile;
        private GroupBox emailsGroupBox;
        private I3SettingUserPickSoundFile emailSoundFile;
        private GroupBox otherGroupBox;
        private I3SettingUserPickSoundFile otherSoundFile;
        private System.ComponentModel.Container components = null;

        public I3PageRingSounds()
		{
		    InitializeComponent();

            // Hooks are set after InitializeComponent creates the pickers; each picker's load and
            // save methods must use the same RingSoundHelper default, or the round trip breaks.
            callSoundFile.SetStringValueLoadedHook(new StringValueLoaded(CallPostStringValueLoad));
            callSoundFile.SetStringValueAboutToSaveHook(new StringValueAboutToSave(CallSetStringValueAboutToSaveHook));

            chatSoundFile.SetStringValueLoadedHook(new StringValueLoaded(ChatPostStringValueLoad));
            chatSoundFile.SetStringValueAboutToSaveHook(new StringValueAboutToSave(ChatSetStringValueAboutToSaveHook));

            emailSoundFile.SetStringValueLoadedHook(new StringValueLoaded(EmailPostStringValueLoad));
            emailSoundFile.SetStringValueAboutToSaveHook(new StringValueAboutToSave(EmailSetStringValueAboutToSaveHook));

            otherSoundFile.SetStringValueLoadedHook(new StringValueLoaded(OtherPostStringValueLoad));
            otherSoundFile.SetStringValueAboutToSaveHook(new StringValueAboutToSave(OtherSetStringValueAboutToSaveHook));  
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3PageRingSounds));
            this.callsGroupBox = new System.Windows.Forms.GroupBox();
            this.callSoundFile = new PELMEDEX.ThinClient.Config.I3SettingUserPickSoundFile();
            this.chatsGroupBox = new System.Windows.Forms.GroupBox();
            this.chatSoundFile = new PELMEDEX.ThinClient.Config.I3SettingUserPickSoundFile();
            this.emailsGroupBox = new System.Windows.Forms.GroupBox();
            this.emailSoundFile = new PELMEDEX.ThinClient.Config.I3SettingUserPickSoundFile();
            this.otherGroupBox = new System.Windows.Forms.GroupBox();
            this.otherSoundFile = new PELMEDEX.ThinClient.Config.I3SettingUserPickSoundFile();
            this.callsGroupBox.SuspendLayout();
            this.chatsGroupBox.SuspendLayout();
            this.emailsGroupBox.SuspendLayout();
            this.otherGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // callsGroupBox
            // 
            resources.ApplyResources(this.callsGroupBox, "callsGroupBox");
            this.callsGroupBox.Controls.Add(this.callSoundFile);
            this.callsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.callsGroupBox.Name = "callsGroupBox";
            this.callsGroupBox.TabStop = false;
            // 
            // callSoundFile
            // 
            resources.ApplyResources(this.callSoundFile, "callSoundFile");
            this.callSoundFile.DefaultValue = "";
            this.callSoundFile.InvalidPathIsError = false;
            this.callSoundFile.Name = "callSoundFile";
            this.callSoundFile.SettingName = "Call Sound";
            this.callSoundFile.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.callSoundFile.ShowModified = true;
            this.callSoundFile.TraceSettingValues = true;
            // 
            // chatsGroupBox
            // 
            resources.ApplyResources(this.chatsGroupBox, "chatsGroupBox");
            this.chatsGroupBox.Controls.Add(this.chatSoundFile);
            this.chatsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chatsGroupBox.Name = "chatsGroupBox";
            this.chatsGroupBox.TabStop = false;
            // 
            // chatSoundFile
            // 
            resources.ApplyResources(this.chatSoundFile, "chatSoundFile");
            this.chatSoundFile.DefaultValue = "";
            this.chatSoundFile.InvalidPathIsError = false;
            this.chatSoundFile.Name = "chatSoundFile";
            this.chatSoundFile.SettingName = "Chat Sound";
            this.chatSoundFile.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.chatSoundFile.ShowModified = true;
            this.chatSoundFile.TraceSettingValues = true;
            // 
            // emailsGroupBox
            // 
            resources.ApplyResources(this.emailsGroupBox, "emailsGroupBox");
            this.emailsGroupBox.Controls.Add(this.emailSoundFile);
            this.emailsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.emailsGroupBox.Name = "emailsGroupBox";
            this.emailsGroupBox.TabStop = false;
            // 
            // emailSoundFile
            // 
            resources.ApplyResources(this.emailSoundFile, "emailSoundFile");
            this.emailSoundFile.DefaultValue = "";
            this.emailSoundFile.InvalidPathIsError = false;
            this.emailSoundFile.Name = "emailSoundFile";
            this.emailSoundFile.SettingName = "Email Sound";
            this.emailSoundFile.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.emailSoundFile.ShowModified = true;
            this.emailSoundFile.TraceSettingValues = true;
            // 
            // otherGroupBox
            // 
            resources.ApplyResources(this.otherGroupBox, "otherGroupBox");
            this.otherGroupBox.Controls.Add(this.otherSoundFile);
            this.otherGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.otherGroupBox.Name = "otherGroupBox";
            this.otherGroupBox.TabStop = false;
            // 
            // otherSoundFile
            // 
            resources.ApplyResources(this.otherSoundFile, "otherSoundFile");
            this.otherSoundFile.DefaultValue = "";
            this.otherSoundFile.InvalidPathIsError = false;
            this.otherSoundFile.Name = "otherSoundFile";
            this.otherSoundFile.SettingName = "Other Sound";
            this.otherSoundFile.SettingType = PELMEDEX.ThinClient.Config.ControlSettingType.DSAttribute;
            this.otherSoundFile.ShowModified = true;
            this.otherSoundFile.TraceSettingValues = true;
            // 
            // I3PageRingSounds
            // 
            this.AllowChangeDefaultValue = true;
            this.AllowChangeSettingName = "Ring Sounds Allow Change";
            this.Controls.Add(this.otherGroupBox);
            this.Controls.Add(this.emailsGroupBox);
            this.Controls.Add(this.chatsGroupBox);
            this.Controls.Add(this.callsGroupBox);
            this.Name = "I3PageRingSounds";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3PageRingSounds_Load_1);
            this.callsGroupBox.ResumeLayout(false);
            this.chatsGroupBox.ResumeLayout(false);
            this.emailsGroupBox.ResumeLayout(false);
            this.otherGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void I3PageRingSounds_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Only an exact empty string is replaced; null passes through unchanged. For example, a
		/// stored "" shows DefaultCallRingSound in the picker.
		/// </summary>
		private void CallPostStringValueLoad(ref string LoadedValue)
		{
			if(LoadedValue != null  && LoadedValue == "")
				LoadedValue = RingSoundHelper.DefaultCallRingSound;
		}

		/// <summary>
		/// The comparison is exact and case-sensitive, so a path that differs from the default only
		/// in letter case is saved as typed; any custom file is saved unchanged.
		/// </summary>
		private void CallSetStringValueAboutToSaveHook(ref string ValueToSave)
		{
			if(ValueToSave != null && ValueToSave == RingSoundHelper.DefaultCallRingSound)
				ValueToSave = "";
		}

		/// <summary>
		/// Same empty-to-default mapping as for calls, using DefaultChatRingSound.
		/// </summary>
		private void ChatPostStringValueLoad(ref string LoadedValue)
		{
			if(LoadedValue != null  && LoadedValue == "")
				LoadedValue = RingSoundHelper.DefaultChatRingSound;
		}

		/// <summary>
		/// Saves "" when the chat default is still selected; other values are kept.
		/// </summary>
		private void ChatSetStringValueAboutToSaveHook(ref string ValueToSave)
		{
			if(ValueToSave != null && ValueToSave == RingSoundHelper.DefaultChatRingSound)
				ValueToSave = "";
		}

		/// <summary>
		/// Same empty-to-default mapping as for calls, using DefaultEmailRingSound.
		/// </summary>
		private void EmailPostStringValueLoad(ref string LoadedValue)
		{
			if(LoadedValue != null  && LoadedValue == "")
				LoadedValue = RingSoundHelper.DefaultEmailRingSound;
		}

		/// <summary>
		/// Saves "" when the e-mail default is still selected; other values are kept.
		/// </summary>
		private void EmailSetStringValueAboutToSaveHook(ref string ValueToSave)
		{
			if(ValueToSave != null && ValueToSave == RingSoundHelper.DefaultEmailRingSound)
				ValueToSave = "";
		}

		/// <summary>
		/// Same empty-to-default mapping as for calls, using DefaultOtherRingSound.
		/// </summary>
		private void OtherPostStringValueLoad(ref string LoadedValue)
		{
			if(LoadedValue != null  && LoadedValue == "")
				LoadedValue = RingSoundHelper.DefaultOtherRingSound;
		}

		/// <summary>
		/// Saves "" when the other-alert default is still selected; other values are kept.
		/// </summary>
		private void OtherSetStringValueAboutToSaveHook(ref string ValueToSave)
		{
			if(ValueToSave != null && ValueToSave == RingSoundHelper.DefaultOtherRingSound)
				ValueToSave = "";
		}

		private void I3PageRingSounds_Load_1(object sender, System.EventArgs e)
		{
		}
	}
}
