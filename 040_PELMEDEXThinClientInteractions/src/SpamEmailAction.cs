/*
 * Toolbar action that marks an email interaction with account code 99 and disconnects it. It is
 * visible only when the user's account code list holds 99, either alone or as the first field
 * before a '|' separator. The constructor checks this once and, if connected, registers for
 * user-settings changes so UserSettingsValuesChanged can recheck when that list changes.
 * Performing the action writes 99 to the interaction's account code attribute, starts an
 * asynchronous disconnect and closes the form. Dispose makes the matching unregistration call.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Desktop;


namespace PELMEDEX.ThinClient.Interactions
{
    internal class SpamEmailAction : StandardInteractionAction, IUserSettingsCallback
    {
        private EmailForm _form;

        #region Constructors

        public SpamEmailAction(EmailForm form)
            :
            base()
        {
            _form = form;
            Capability = eActnCapabilities.SomeActionOnIntx;
            // Gated by the disconnect permission, since performing the action ends the
            // interaction.
            PermissionAttribute = Permissions.ALLOW_ACTION_DISCONNECT;

            SetImage(eActnType.eSpam);

            TitleShort = TITLE_SHORT;
            TitleLong = TITLE_LONG;
            TooltipFormat = TITLE_TOOLTIP;
            ShortCut = SHORTCUT;

            UpdateVisible();


            // Watch for user settings changes so the Spam button can appear
            // while the form is open.
            if (ConnManager.Up)
            {
                // Registers this object as the settings callback; Dispose makes the matching call
                // with false.
                ConnManager.UserSettings.WatchUserSettingsChanges(this, true, true);
            }
        }

        #endregion Constructors

        #region Static Data


        private static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_SPAM_SHORT");
        private static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_SPAM_LONG");
        private static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_SPAM_TOOLTIP");
        private static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_SPAM_SHORTCUT");

        #endregion Static Data


        #region Public Properties

        #endregion Public Properties


        #region ToolBarAction Members


        public override string ID
        {
            get { return id; }
        }
        internal static readonly string id = "SPAM_EMAIL";


        #endregion


        #region Protected Methods


        protected override bool OnActionPerformed()
        {
            // Without an interaction nothing is changed and false is returned.
            if (Interaction == null)
                return false;

            // The attribute is written before the disconnect starts, so the interaction carries
            // this code when it ends.
            ConnManager.Interactions.SetAttribute(Interaction, "Eic_AccountCode", "99");
            // No callback is given, so the form closes without waiting for the disconnect to
            // finish.
            ConnManager.Interactions.BeginDisconnect(Interaction, null, null);
            _form.CloseForm();
            
            return true;
        }

        #endregion Protected Methods

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Failures while unregistering are traced and swallowed so base.Dispose still runs.
            try
            {
                if (disposing)
                {
                    if (ConnManager.Up)
                    {
                        ConnManager.UserSettings.WatchUserSettingsChanges(this, false, true);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "SpamEmailAction.Dispose");
            }

            base.Dispose(disposing);
        }
        #endregion

        #region User Settings Callbacks

        /// <summary>
        /// Update the Visible property based on whether the user's account code list 
        /// has a "99" item, which indicates that the user should be allowed to designate
        /// email messages as spam.
        /// </summary>
        private void UpdateVisible()
        {
            try
            {
                string[] AccountCodeList;
                // A false return or a null list falls through to hiding the action.
                if (ConnManager.UserSettings.UserSettingsGetValue(Permissions.ACCOUNT_CODE_LIST, out AccountCodeList) && (AccountCodeList != null))
                {
                    foreach (string Code in AccountCodeList)
                    {
                        // Matches "99" exactly or entries such as "99|x"; "990" or " 99" do not
                        // match, and the comparison is ordinal.
                        if (Code == "99" || Code.StartsWith("99|", StringComparison.Ordinal))
                        {
                            Visible = true;
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error while reading settings also ends with the action hidden.
                TraceTopics.Interactions.exception(ex, "SpamEmailAction.UpdateVisible");
            }

            Visible = false;
        }

        public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
        {
            foreach (string Name in p_Names)
            {
                // Names are compared case-insensitively; one match is enough, and UpdateVisible
                // re-reads the settings rather than using p_Values.
                if (string.Compare(Name, Permissions.ACCOUNT_CODE_LIST, true) == 0)
                {
                    UpdateVisible();
                    break;
                }
            }
        }


        /// <summary>
        /// File changes need no response for this action.
        /// </summary>
        public void UserSettingsFileChanged(string p_FileName)
        {
        }

        #endregion
    }
}
