/*
 * A UI action that opens the dialog for starting an available process. It is enabled only while
 * the process client services exist and report at least one available process. When the services
 * exist at construction, the constructor subscribes to the list's change event, so every add,
 * replace, removal or clear recomputes Enabled.
 */
namespace PELMEDEX.ThinClient.ProcessAutomation
{
    using PELMEDEX.IceLib.ProcessAutomation;
    using PELMEDEX.ProcessAutomation.Forms.Runtime;
    using PELMEDEX.ThinClient.Common;
    using PELMEDEX.ThinClient.ProcessAutomation.Properties;

    public class LaunchProcessAction : Action
    {
        #region Public constants

        public const string ACTION_ID = "ShowLaunchProcessDialog";

        #endregion

        #region Constructors

        public LaunchProcessAction()
        {
            TitleShort = Resources.ACTION_LAUNCH_PROCESS_SHORT;
            TitleLong = Resources.ACTION_LAUNCH_PROCESS_LONG;
            ToolTip = Resources.ACTION_LAUNCH_PROCESS_TOOLTIP;
            Image24 = PELMEDEX.ThinClient.Resources.ActionIcons.GetImage(PELMEDEX.ThinClient.Resources.eActnType.eLaunchProcess, PELMEDEX.ThinClient.Resources.eActnSize.e24);

            ProcessClientServices processClientServices;

            if (ProcessClientServices.TryGetInstance(out processClientServices))
            {
                // If no instance exists at this point, nothing subscribes, so Enabled is computed
                // once below and list changes do not update it later.
                processClientServices.AvailableProcesses.AvailableProcesses.ListChanged += this.AvailableProcesses_ListChanged;
            }

            UpdateEnabledStatus();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// See comments in the base class.
        /// </summary>
        public override string ID
        {
            get
            {
                return ACTION_ID; 
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// See comments in the base class.
        /// </summary>
        protected override bool OnActionPerformed()
        {
            // Opens the start-process form for the current session and prime form.
            StartAvailableProcessForm.ShowForm(ScripterServices.CurrentSession, ScripterServices.CurrentPrimeForm);
            return true;
        }

        #endregion

        #region Private methods

        private void AvailableProcesses_ListChanged(object sender, AvailableProcessEventArgs e)
        {
            UpdateEnabledStatus();
        }

        /// <summary>
        /// True only when the services instance exists and its list of available processes is not
        /// empty.
        /// </summary>
        private void UpdateEnabledStatus()
        {
            ProcessClientServices processClientServices;

            Enabled = ProcessClientServices.TryGetInstance(out processClientServices)
                && processClientServices.AvailableProcesses.AvailableProcesses.Count > 0;
        }

        #endregion
    }
}
