/*
 * Toolbar action that runs a spell check on the email form it was created for. It is enabled from
 * the start, but it is visible only when a spellcheck engine built from the application's install
 * directory reports itself available. That check is made once, at construction. Performing the
 * action calls the form's SpellCheck with false, traces and swallows any exception, and always
 * reports success.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.Windows.Forms.SpellCheck;


namespace PELMEDEX.ThinClient.Interactions
{
    /// <summary>
    /// Summary description for SpellCheckEmailAction.
    /// </summary>
    internal class SpellCheckEmailAction : PELMEDEX.ThinClient.Common.Action
    {
        internal static readonly string id = "SPELL_CHECK";
        public static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_SPELL_CHECK_SHORT");
        public static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_SPELL_CHECK_LONG");
        public static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_SPELL_CHECK_TOOLTIP");
        public static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_SPELL_CHECK_SHORTCUT");

        private EmailForm _form;

        public SpellCheckEmailAction(EmailForm form)
        {
            _form = form;

            Image24 = ActionIcons.GetImage(eActnType.eSpellCheck, eActnSize.e24);

            TitleShort = TITLE_SHORT;
            TitleLong = TITLE_LONG;
            ToolTip = TITLE_TOOLTIP;
            ShortCut = SHORTCUT;
            Enabled = true;


            // Evaluated once per action instance; nothing in this class re-reads engine
            // availability later.
            Visible = SpellcheckEngineFactory.Create(ServiceLocator.Current.GetInstance<IApplicationConfiguration>().InstallDirectory).IsAvailable;
        }


        public override string ID
        {
            get { return id; }
        }


        protected override bool OnActionPerformed()
        {
            // Exceptions from the spell check are contained here, so they do not propagate out of
            // OnActionPerformed.
            try
            {
                if (_form != null)
                {
                    TraceTopics.Interactions.status("SpellCheck action button clicked; calling _form.SpellCheck");
                    _form.SpellCheck(false);
                }
                else
                {
                    TraceTopics.Interactions.status("SpellCheck action button clicked; _form=null; unable to run SpellCheck");
                }
            }
            catch (Exception e)
            {
                TraceTopics.Interactions.exception(e, "exception thrown; unable to run SpellCheck");
            }

            // True is returned even when the check threw or no form was attached.
            return true;
        }
    }
}
