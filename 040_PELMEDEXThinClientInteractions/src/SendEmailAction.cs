/*
 * Toolbar action that sends the email being composed. Update recomputes Enabled: it becomes true
 * only when the connection is up, an interaction is attached, the form reports valid addresses and
 * the interaction is connected. If any of these checks fails, it stays false. Performing the
 * action hands off to the form's spell-check-and-send routine and always reports success.
 */
using System.Windows.Forms;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Desktop;


namespace PELMEDEX.ThinClient.Interactions
{
    internal class SendEmailAction : StandardInteractionAction
    {
        private EmailForm _form;

        #region Constructors

        public SendEmailAction(EmailForm form)
            :
            base()
        {
            _form = form;

            SetImage(eActnType.eSendMail);

            TitleShort = TITLE_SHORT;
            TitleLong = TITLE_LONG;
            TooltipFormat = TITLE_TOOLTIP;
            ShortCut = SHORTCUT;

            // Starts disabled; Update decides the real state.
            Enabled = false;
        }
        #endregion Constructors

        #region Static Data
        private static string TITLE_SHORT = Localization.LoadString("INTERACTION_ACTION_SEND_EMAIL_SHORT");
        private static string TITLE_LONG = Localization.LoadString("INTERACTION_ACTION_SEND_EMAIL_LONG");
        private static string TITLE_TOOLTIP = Localization.LoadString("INTERACTION_ACTION_SEND_EMAIL_TOOLTIP");
        private static Keys SHORTCUT = Localization.LoadKeys("INTERACTION_ACTION_SEND_EMAIL_SHORTCUT");
        #endregion Static Data

        #region Public Properties

        #endregion Public Properties

        #region IUpdate Members

        public override void Update()
        {
            bool State = false;

            if (ConnManager.Up)
            {
                if (Interaction != null)
                {
                    // The connection query through IntcHelpers runs only after the form reports
                    // valid addresses.
                    if (_form.HasValidAddresses())
                    {
                        IntcHelpers intc = new IntcHelpers(ConnManager.Interactions);
                        State = intc.IsConnected(Interaction);
                    }
                }
            }

            Enabled = State;
        }

        #endregion

        #region ToolBarAction Members

        public override string ID
        {
            get { return id; }
        }
        internal static readonly string id = "SEND_EMAIL";

        #endregion

        #region Protected Methods

        protected override bool OnActionPerformed()
        {
            // Sending, and any spell-check step before it, is left entirely to the form.
            _form.SpellCheckAndSend();
            return true;
        }

        #endregion Protected Methods
    }
}
