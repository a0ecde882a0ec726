/*
 * Defines a UI action that opens the shared response management form for a response item target.
 * The constructor sets the action's icon, titles and tooltip, and hides its shortcut when the
 * process check reports it is not running in the Outlook client. When the action is performed, it
 * looks up the user interface context and passes it a callback together with the stored target.
 * The callback activates the form with the target it receives.
 */
using System;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    /// <summary>
    /// Summary description for ResponseManagementAction.
    /// </summary>
    public class ResponseManagementAction : Common.Action
    {
		#region --------------------------------- data members ----------------------------------------
		/// <summary>
		/// Target passed on when the action runs; it stays null until assigned through
		/// ResponseItemTarget.
		/// </summary>
		IResponseItemTarget responseItemTarget = null;
		#endregion

        #region --------------------------------- Constructors ----------------------------------------
        public ResponseManagementAction()
		{
		    // Only the NO result hides the shortcut; any other result leaves ShowShortcut at its
		    // inherited value.
		    if (ProcessInfo.RunningInOutlookClient() == ProcessInfo.RIPResult.NO)
			{
				ShowShortcut = false;
			}

			// Set image for 24 pixels
			Image24 = ActionIcons.GetImage(eActnType.eResponseManagement, eActnSize.e24);
			Enabled = true;

			TitleLong = Properties.Strings.RESPONSE_MANAGEMENT_ACTION_LONG;
			TitleShort = Properties.Strings.RESPONSE_MANAGEMENT_ACTION_SHORT;
			ToolTip = Properties.Strings.RESPONSE_MANAGEMENT_ACTION_TOOLTIP;
			Visible = true;
		}
        #endregion

        #region --------------------------------- Properties ------------------------------------------
		
		public IResponseItemTarget ResponseItemTarget
		{
			get
			{
				return responseItemTarget;
			}
			set
			{
				responseItemTarget = value;
			}
		}

        /// <summary>
        /// Always true, so the action can run even when no target has been set.
        /// </summary>
        public override bool CanPerform
        {
            get
            {
                return true;
            }
        }

        public override string ID
        {
            get
            {
                return "ResponseManagementAction";
            }
        }
        #endregion

        #region --------------------------------- Methods ---------------------------------------------
        private delegate bool OnActionPerformedDel();
        /// <summary>
        /// Resolves the context on every call. The form is activated with the target that Execute
        /// hands to the callback, and the method returns true regardless of the outcome.
        /// </summary>
        protected override bool OnActionPerformed() 
        {
            Services.IUserInterfaceContext context = ServiceLocator.Current.GetInstance<Services.IUserInterfaceContext>();
            context.Execute<IResponseItemTarget>(target =>
            {
                ResponseManagementForm.Instance.ActivateForm(target);
            }, ResponseItemTarget);
		    return true;
        }
        #endregion
    }
}
