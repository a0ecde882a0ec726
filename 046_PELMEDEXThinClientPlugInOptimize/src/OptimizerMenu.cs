/*
 * Builds the Optimizer entry on the main window's menu and opens the dialogs its items lead to.
 * AddMenuItems and RemoveMenuItems first check that the main form exists and has a window handle.
 * When called from another thread, they hand the real work to the form's UI thread with
 * BeginInvoke. Each dialog is kept in a field paired with a "create new" flag: a click reuses and
 * activates the open dialog, and the dialog's Closing handler sets the flag so the next click
 * builds a fresh one. The Adherence Management dialog also restores its size from, and saves it
 * back to, the profile store keyed by the optimizer agent ID.
 */
#region Using directives

using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using PELMEDEX.ThinClient.MainForm;
using PELMEDEX.ThinClient.Desktop;

#endregion

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Optimizer main menu functionality
	/// </summary>
	public class OptimizerMenu
	{
		#region Constants

        /// <summary>
        /// Splits width from height in the stored dialog size string, e.g. "800,600";
        /// SaveDialogSize joins with it and LoadDialogSize splits on it, so both must agree.
        /// </summary>
        private const char SEPARATOR = ',';

        /// <summary>A <see cref="PrimeForm">Prime Form</see> dialog string key in the INI file used to save/restore the Adherence Management dialog size.</summary>
        private const string ADHERENCE_MANAGEMENT_DIALOG = "AdherenceManagement";

		#endregion

		#region Fields

		/// <summary>
		/// Instance-level, unlike the other two dialogs, so only menu clicks on this OptimizerMenu
		/// reach it.
		/// </summary>
		private AdherenceAdmin m_adherenceAdmin;
        /// <summary>
        /// True when the next Adherence Management click must build a new dialog; cleared once one
        /// is shown and set again when it closes.
        /// </summary>
        private bool m_createNewAdherenceAdmin = true;

		/// <summary>
		/// Shared across instances and exposed through TORForm, so other code reaches the same Time
		/// Off Request dialog as the menu.
		/// </summary>
		private static AgentTimeOffRequest	m_torDetail = null;
        /// <summary>
        /// Same create-on-next-show rule as m_createNewAdherenceAdmin; also settable through
        /// CreateNewTORForm.
        /// </summary>
        private static bool m_createtorDetail = true;

		/// <summary>
		/// Shared across instances and exposed through AgentPreferencesForm.
		/// </summary>
		private static AddPreferenceEntry	m_agentPreferences = null;
        /// <summary>
        /// Create-on-next-show flag for the preferences dialog, settable through
        /// CreateNewAgentPreferencesForm.
        /// </summary>
        private static bool m_createagentPreferences = true;

        // Menu item labels, loaded from the language file because of localization issues
        private string _menuOptimizer;
        private string _menuTimeOffRequestsOption;
        private string _menuAdherenceManagementOption;
        private string _menuAgentPreferencesOption;

		#endregion

		#region Initialization and shutdown

		/// <summary>
		/// Identify a new OptimizerMenu instance
		/// </summary>
		public OptimizerMenu()
		{
            // Load the menu labels from the language file
            _menuOptimizer = Localization.LoadString("OPTIMIZER_MENU_LABEL_OPTIMIZER");
            // These labels serve both as captions and as the keys AddMenuItemsImpl matches
            // existing items against and RemoveMenuItemsImpl removes by.
            _menuTimeOffRequestsOption = Localization.LoadString("OPTIMIZER_SUBMENU_LABEL_TOR");
            _menuAdherenceManagementOption = Localization.LoadString("OPTIMIZER_SUBMENU_LABEL_ADHERENCE_MANAGEMENT");
            _menuAgentPreferencesOption = Localization.LoadString("OPTIMIZER_SUBMENU_LABEL_AGENT_PREFERENCES");
		}

		/// <summary>
		/// Add a menu item to the main menu.
		/// </summary>
        public void AddMenuItems()
        {
            // Null when the prime form is not a MainForm, in which case no menu can be added.
            MainForm.MainForm primeForm = PrimeFormSupportsMenus();
            // BeginInvoke needs a window handle, so before the handle exists the call is dropped
            // and only traced, not queued.
            if ((primeForm == null) || (false == primeForm.IsHandleCreated))
            {
                TraceTopics.InteractionOptimizer.status("OptimizerMenu.AddMenuItems: MainForm not fully initialized with form null = {}",
                    primeForm == null);
                return;
            }

            if (primeForm.InvokeRequired)
            {
                // Menu changes must run on the thread that owns the form; BeginInvoke queues the
                // work there and returns at once, so the items may not exist yet when AddMenuItems
                // returns.
                primeForm.BeginInvoke(new MethodInvoker(AddMenuItemsImpl));
            }
            else
            {
                AddMenuItemsImpl();
            }
        }

        private void AddMenuItemsImpl()
        {
            using (ScopeTrace scope = TraceTopics.InteractionOptimizer.scope("OptimizerMenu.AddMenuItems"))
            {
                // Without an Optimizer license nothing is added, not even the top-level entry.
                if (false == OptimizerPlugIn.IsLicensed)
                {
                    TraceTopics.InteractionOptimizer.verbose("OptimizerMenu.AddMenuItems: no Optimizer license available");
                    return;
                }

                // Checked again because the queued call may run some time after the check in
                // AddMenuItems.
                MainForm.MainForm primeForm = PrimeFormSupportsMenus();
                if ((primeForm == null) || (false == primeForm.IsHandleCreated))
                {
                    return;
                }

                //Carry on with the functionality
                ToolStripMenuItem optimizerItem = primeForm.AddMainMenuItem(_menuOptimizer);
                // A null result leaves no entry to attach submenu items to, so nothing more is
                // added.
                if (optimizerItem == null)
                {
                    return;
                }

                string timeOffRequestsLabel = _menuTimeOffRequestsOption;
                string adherenceManagementLabel = _menuAdherenceManagementOption;
                string agentPreferencesLabel = _menuAgentPreferencesOption;
                ToolStripMenuItem timeOffRequestsMenu =
                    new ToolStripMenuItem(timeOffRequestsLabel, null, new EventHandler(timeOffRequests_Click));
                ToolStripMenuItem adherenceManagementMenu =
                    new ToolStripMenuItem(adherenceManagementLabel, null, new EventHandler(adherenceManagement_Click));
                ToolStripMenuItem agentPreferencesMenu =
                    new ToolStripMenuItem(agentPreferencesLabel, null, new EventHandler(agentPreferences_Click));

                // Each flag becomes true when the submenu already holds an item with that label,
                // so repeated calls add no duplicates.
                bool addTimeOffRequests = false;
                bool addadherenceManagemnent = false;
                bool addagentPreferences = false;

                foreach (ToolStripItem item in optimizerItem.DropDownItems)
                {
                    // Comparison ignores case, so "Time Off Requests" and "time off requests"
                    // count as the same item.
                    if (string.Compare(item.Text, timeOffRequestsMenu.Text, true) == 0)
                    {
                        addTimeOffRequests = true;
                    }
                    else if (string.Compare(item.Text, adherenceManagementMenu.Text, true) == 0)
                    {
                        addadherenceManagemnent = true;
                    }
                    if (string.Compare(item.Text, agentPreferencesMenu.Text, true) == 0)
                    {
                        addagentPreferences = true;
                    }
                }

                // Returns early only when all three labels are present; otherwise each missing
                // item is added below, subject to its own license check.
                if ((addTimeOffRequests)
                        && (addadherenceManagemnent)
                        && (addagentPreferences))
                {
                    return; //all the menu items required already exist
                }

                // Time Off Requests needs only the base Optimizer license checked above.
                if (!addTimeOffRequests)
                {
                    TraceTopics.InteractionOptimizer.verbose("Adding time off requests to the menu");
                    optimizerItem.DropDownItems.Add(timeOffRequestsMenu);
                }

                // Adherence Management also needs the RTA license and at least one allowed
                // scheduling unit; with an empty unit list it stays off the menu.
                if ((OptimizerPlugIn.IsRtaLicensed) && (OptimizerPlugIn.AllowedSchedulingUnits.Length > 0)
                        && (!addadherenceManagemnent))
                {
                    TraceTopics.InteractionOptimizer.verbose("Adding adherence management to the menu");
                    optimizerItem.DropDownItems.Add(adherenceManagementMenu);
                }

                // New Agent preferences menu
                if ((OptimizerPlugIn.IsAgentPreferenceLicensed)
                    &&(!addagentPreferences))
                {
                    TraceTopics.InteractionOptimizer.verbose("AAdding agent preferences to the menu");
                    optimizerItem.DropDownItems.Add(agentPreferencesMenu);
                }
            }
        }

		/// <summary>
		/// Remove a menu item from the main menu
		/// </summary>
		public void RemoveMenuItems()
		{
            MainForm.MainForm primeForm = PrimeFormSupportsMenus();
            if ((primeForm == null) || (false == primeForm.IsHandleCreated))
            {
                TraceTopics.InteractionOptimizer.status("OptimizerMenu.RemoveMenuItems: unable to remove menu items because the MainForm was not fully initialized; form null = {}",
                    primeForm == null);
                return;
            }

            if (primeForm.InvokeRequired)
            {
                primeForm.BeginInvoke(new MethodInvoker(RemoveMenuItemsImpl));
            }
            else
            {
                RemoveMenuItemsImpl();
            }
        }

        private void RemoveMenuItemsImpl()
        {
            // Same cast as PrimeFormSupportsMenus; a form that is not a MainForm leaves the menu
            // untouched.
            MainForm.MainForm primeForm = PrimeForm.Form as MainForm.MainForm;
            if (primeForm == null)
            {
                return;
            }

            // The entry is found by the same localized label used to add it.
            primeForm.RemoveMainMenuItem(_menuOptimizer);
        }

		#endregion

		#region Utilities

        private PELMEDEX.ThinClient.MainForm.MainForm PrimeFormSupportsMenus()
        {
            return PrimeForm.Form as PELMEDEX.ThinClient.MainForm.MainForm;
        }

        /// <summary>
        /// Unlike PrimeFormSupportsMenus, accepts any PrimeForm but also requires its handle;
        /// callers treat null as "not ready" and return.
        /// </summary>
        private static PrimeForm GetPrimeFormWhenInitialized()
        {
            if (PrimeForm.Form != null && PrimeForm.Form.IsHandleCreated)
            {
                return PrimeForm.Form;
            }
            else
            {
                TraceTopics.InteractionOptimizer.status("OptimizerMenu.GetPrimeFormWhenInitialized: " +
                    "PrimeForm was not fully initialized; form is null = {}",
                    PrimeForm.Form == null);
                return null;
            }
        }

		#endregion

		#region Creation

        /// <summary>
        /// When no initialized prime form exists the click only traces a warning, leaving
        /// m_createNewAdherenceAdmin set so the next click tries again.
        /// </summary>
        private void CreateAdherenceAdmin()
        {
            PrimeForm primeForm = GetPrimeFormWhenInitialized();
            if (primeForm == null)
            {
                TraceTopics.InteractionOptimizer.warning("OptimizerMenu.CreateAdherenceAdmin: " +
                    "PrimeForm is not fully initialized; try again later");
                return;
            }

            if (primeForm.InvokeRequired)
            {
                primeForm.BeginInvoke(new MethodInvoker(CreateAdherenceAdminImpl));
            }

            CreateAdherenceAdminImpl();
        }

        /// <summary>
        /// The saved size is applied before Show so the dialog opens at that size, and the flag is
        /// cleared only after Show returns, so a failure leaves the next click building again.
        /// </summary>
        private void CreateAdherenceAdminImpl()
        {
            m_adherenceAdmin = new AdherenceAdmin();
            Size size = LoadDialogSize(ADHERENCE_MANAGEMENT_DIALOG);
            // A stored size below the dialog's minimum in either dimension is ignored, including
            // the 0×0 returned when nothing is stored; e.g. 300×200 against a 400×300 minimum
            // keeps the default size.
            if ((size.Width >= m_adherenceAdmin.MinimumSize.Width) && (size.Height >= m_adherenceAdmin.MinimumSize.Height))
            {
                m_adherenceAdmin.Size = size;
            }

            // The Closing handler sets the create flag again and saves the size, so after closing,
            // the next click builds a new dialog at the last size.
            m_adherenceAdmin.Closing += new System.ComponentModel.CancelEventHandler(m_adherenceAdmin_Closing);

            m_adherenceAdmin.Show();

            m_createNewAdherenceAdmin = false;
        }

        private void adherenceManagement_Click(object sender, EventArgs e)
        {
            try
            {
                // A live dialog is reused; it is rebuilt when it has closed or was never made.
                if (m_createNewAdherenceAdmin || m_adherenceAdmin == null)
                {
                    CreateAdherenceAdmin();
                }
                else
                {
                    // Visible, Normal and Activate together bring back a hidden or minimized
                    // dialog and give it focus.
                    m_adherenceAdmin.Visible = true;
                    m_adherenceAdmin.WindowState = FormWindowState.Normal;
                    m_adherenceAdmin.Activate();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced and swallowed so they do not propagate out of the menu
                // click handler.
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerMenu.adherenceManagementClick: exception occurred");
            }
        }

        private void m_adherenceAdmin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_createNewAdherenceAdmin = true;

            // Saved while the form still holds its size; the next CreateAdherenceAdminImpl reads
            // it back through LoadDialogSize.
            SaveDialogSize(ADHERENCE_MANAGEMENT_DIALOG, m_adherenceAdmin.Size);
        }
		#endregion

        #region Start the child windows

        /// <summary>
        /// Public and static, so other code can open the shared Time Off Request dialog without a
        /// menu instance, using the same reuse-or-create rule as adherenceManagement_Click.
        /// </summary>
        public static void ShowAgentTimeOffRequests()
        {
            try
            {
                if (m_createtorDetail || m_torDetail == null)
                {
                    CreateAgentTor();
                }
                else
                {
                    m_torDetail.Visible = true;
                    m_torDetail.WindowState = FormWindowState.Normal;
                    m_torDetail.Activate();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerMenu.ShowAgentTimeOffRequests: exception occurred");
            }
        }

        /// <summary>
        /// Same reuse-or-create rule, applied to the shared Agent Preferences dialog.
        /// </summary>
        public static void ShowAgentPreferences()
        {
            try
            {
                if (m_createagentPreferences || m_agentPreferences == null)
                {
                    CreateAgentPreferences();
                }
                else
                {
                    m_agentPreferences.Visible = true;
                    m_agentPreferences.WindowState = FormWindowState.Normal;
                    m_agentPreferences.Activate();
                }
            }
            catch (Exception ex)
            {

                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerMenu.ShowAgentPreferences: exception occurred");
            }
        }

        private void timeOffRequests_Click(object sender, EventArgs e)
        {
            ShowAgentTimeOffRequests();
        }

        private void agentPreferences_Click(object sender, EventArgs e)
        {
            ShowAgentPreferences();
        }

        #endregion


		/// <summary>
		/// Launch the Agent Time Off Request dialog
		/// either directly from the Tel GUI or calling
		/// ShowAgentTimeOffRequests
		/// </summary>
		private static void CreateAgentTor()
		{
            PrimeForm primeForm = GetPrimeFormWhenInitialized();
            if (primeForm == null)
            {
                TraceTopics.InteractionOptimizer.status("OptimizerMenu.CreateAgentTor: " +
                    "Unable to create TOR since PrimeForm was not initialized");
                return;
            }

            // From a worker thread the dialog is built later on the UI thread, so m_torDetail may
            // not yet hold the new dialog when this returns.
            if (primeForm.InvokeRequired)
            {
                primeForm.BeginInvoke(new MethodInvoker(CreateAgentTorImpl));
            }
            else
            {
                CreateAgentTorImpl();
            }
        }

        private static void CreateAgentPreferences()
        {
            PrimeForm primeForm = GetPrimeFormWhenInitialized();
            if (primeForm == null)
            {
                TraceTopics.InteractionOptimizer.status("OptimizerMenu.CreateAgentPreferences: " +
                    "Unable to create Agent Preferences since PrimeForm was not initialized");
                return;
            }

            if (primeForm.InvokeRequired)
            {
                primeForm.BeginInvoke(new MethodInvoker(CreateAgentPreferencesImpl));
            }
            else
            {
                CreateAgentPreferencesImpl();
            }
        }

        /// <summary>
        /// Has its own try/catch because, when queued by BeginInvoke, its exceptions would not
        /// reach the handler in ShowAgentTimeOffRequests.
        /// </summary>
        private static void CreateAgentTorImpl()
        {
            try
            {
                m_torDetail = new AgentTimeOffRequest();

                m_torDetail.Closing += new System.ComponentModel.CancelEventHandler(m_torDetail_Closing);

                m_torDetail.Show();

                // Cleared only after Show returns, so a failed creation leaves the flag set and
                // the next request retries.
                m_createtorDetail = false;
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerMenu.CreateAgentTorImpl: exception occurred");
            }

        }

        /// <summary>
        /// Same structure as CreateAgentTorImpl, with its own catch for the queued case.
        /// </summary>
        private static void CreateAgentPreferencesImpl()
        {
            try
            {
                m_agentPreferences = new AddPreferenceEntry();

                m_agentPreferences.Closing += new System.ComponentModel.CancelEventHandler(m_agentPreferences_Closing);

                m_agentPreferences.Show();

                m_createagentPreferences = false;
            }
            catch (Exception ex)
            {

                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerMenu.CreateAgentPreferencesImpl: exception occurred");
            }
        }

		/// <summary>
		/// Lets other code replace or clear the shared dialog; setting null makes the next
		/// ShowAgentTimeOffRequests build a new one.
		/// </summary>
		public static AgentTimeOffRequest TORForm
		{
			get
			{
				return m_torDetail;
			}
			set
			{
				m_torDetail = value;
			}
		}

        public static AddPreferenceEntry AgentPreferencesForm
        {
            get
            {
                return m_agentPreferences;
            }
            set
            {
                m_agentPreferences = value;
            }
        }

		/// <summary>
		/// Setting true makes the next show call build a new dialog even while one is open.
		/// </summary>
		public static bool CreateNewTORForm
		{
			get
			{
				return m_createtorDetail;
			}
			set
			{
				m_createtorDetail = value;
			}
		}

        public static bool CreateNewAgentPreferencesForm
        {
            get
            {
                return m_createagentPreferences;
            }
            set
            {
                m_createagentPreferences = value;
            }
        }

		/// <summary>
		/// Only sets the flag; m_torDetail keeps pointing at the closing form until the next show
		/// replaces it.
		/// </summary>
		private static void m_torDetail_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			m_createtorDetail = true;
		}

        private static void m_agentPreferences_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_createagentPreferences = true;
        }

        #region Remember and restore the Optimizer dialog sizes

        private void SaveDialogSize(string dialogName, Size size)
        {
            try
            {
                // Stored as "width,height", e.g. 800×600 becomes "800,600", under the key
                // dialogName + "Size" for the current optimizer agent ID.
                string value = Convert.ToString(size.Width) + SEPARATOR + Convert.ToString(size.Height);
                ProfileManager.SetValue(dialogName + "Size", OptimizerPlugIn.OptimizerAgentID, value);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerMenu.LoadDialogSize");
            }
        }
        
        /// <remarks>When no size entry is found in the INI file, an empty Size object is returned.</remarks>
        private Size LoadDialogSize(string dialogName)
        {
            Size size = new Size(0, 0);
            try
            {
                string setting;
                // A missing entry or empty string leaves the 0×0 result, which fails the
                // minimum-size check in CreateAdherenceAdminImpl unless that minimum is also zero.
                bool success = ProfileManager.GetValue(dialogName + "Size", OptimizerPlugIn.OptimizerAgentID, out setting);
                if (success && setting.Length > 0)
                {
                    string[] values = setting.Split(SEPARATOR);
                    // Expects the "width,height" form SaveDialogSize writes; a value with no comma
                    // or a non-number throws and the catch falls back to 0×0, e.g. "800" fails on
                    // values[1].
                    size = new Size(System.Convert.ToInt32(values[0]), System.Convert.ToInt32(values[1]));
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerMenu.LoadDialogSize");
                size = new Size(0, 0);
            }
            return size;
        }

        #endregion
    }    
}
