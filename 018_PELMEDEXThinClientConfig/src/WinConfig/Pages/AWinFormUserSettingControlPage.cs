/*
 * Base user control for a settings page. It runs one operation at a time (initialize, hook up
 * events, load, validate, save, revert, after-save) over every child that implements
 * IUserSettingControlCallback. Those children are found both in the designer components container
 * and, recursively, in the control tree. After HookUpEvents subscribes SettingValueChanged to each
 * such control, the dirty and error collections stay current, and PageControlStateChanged is
 * raised whenever either one changes. Load, validate and save can be skipped while no connection
 * is up, and a separate boolean allow-change setting is kept in a buffer, loaded through an
 * IDataManager with a fallback default.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Reflection;
using PELMEDEX.ThinClient.Config.DataBuffer;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;


namespace PELMEDEX.ThinClient.Config.WinConfig.Pages
{
    public class AWinFormUserSettingControlPage : UserControl
    {
        /// <summary>
        /// Main settings form passed to HookUpToMainPage; null until that call.
        /// </summary>
        private SettingsMain m_mainForm = null;
        /// <summary>
        /// Source for the allow-change value; LoadAllowChange falls back to the default when this
        /// is null. FixDataManager receives it by ref and may replace it.
        /// </summary>
        private IDataManager m_dataManager = null;
        private CWinFormUserSettingControlPageInfo m_wrapper;
        /// <summary>
        /// Holds the allow-change setting: its name, default, current and original values, read by
        /// AllowChange and AllowChangeDefaultValue.
        /// </summary>
        private BoolSettingData m_dataBuffer = new BoolSettingData();
        /// <summary>
        /// Operations dispatched by PerformUserSettingControlOp; values start at 1, and any value
        /// without a case there counts as success.
        /// </summary>
        private enum ControlProcessing
        {
            INITIALIZE_CONTROL = 1,
            LOAD_INITIAL_VALUES,
            VALIDATE_CONTROL_VALUES,
            SAVE_CONTROL_VALUES,
            REVERT_TO_ORIGINAL,
            HOOK_UP_EVENTS,
            AFTER_SAVE
        }
        public CWinFormUserSettingControlPageInfo Wrapper
        {
            get
            {
                return m_wrapper;
            }
            set
            {
                m_wrapper = value;
            }
        }
        public bool PageRequiresValidConnectionToSave
        {
            get
            {
                return m_bPageRequiresValidConnectionToSave;
            }
            set { m_bPageRequiresValidConnectionToSave = value; }
        }
        /// <summary>
        /// Trace text naming the page, e.g. (PageModule='M'|PageName='N'|PageLabel='L'); empty when
        /// no wrapper is set.
        /// </summary>
        public string PageTraceInfo
        {
            get
            {
                if (m_wrapper != null)
                {
                    return String.Format("(PageModule='{0}'|PageName='{1}'|PageLabel='{2}')", 
                        m_wrapper.PageModule, m_wrapper.PageName, m_wrapper.PageLabel);
                }
                return "";
            }
        }

        /// <summary>
        /// Accepts the object only if it implements IDataManager; for null or any other object it
        /// returns false and keeps the current manager.
        /// </summary>
        public bool SetDataManager(Object DataManager)
        {
            bool ret = false;
            if (DataManager is IDataManager)
            {
                m_dataManager = (IDataManager)DataManager;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// With a manager, the loaded value (or AllowChangeDefaultValue when loading fails) becomes
        /// the buffer's current and original value, and AllowChange is returned; without one, only
        /// the default is returned and the buffer is left untouched.
        /// </summary>
        public bool LoadAllowChange()
        {
            bool flag1 = false;
            if (m_dataManager != null)
            {
                Object oAllowChange = null;
                flag1 = m_dataManager.LoadValue(m_dataBuffer, out oAllowChange);
                if (flag1)
                {
                    // A successful load must yield a boxed bool, or this cast throws.
                    m_dataBuffer.SetCurrentBoolValue((bool)oAllowChange);
                }
                if (!flag1)
                {
                    bool allowChange = AllowChangeDefaultValue;
                    m_dataBuffer.SetCurrentBoolValue(allowChange);
                }
                // Records the value just set as the original one.
                m_dataBuffer.SaveCurrentToOriginal();
                // Reads the value back through AllowChange, so the result matches what the
                // property reports afterwards.
                flag1 = AllowChange;
            }
            else
            {
                flag1 = this.AllowChangeDefaultValue;
            }
            TraceTopics.UserSettings.note("Page {} Allows Modifications - {}",
                PageTraceInfo, flag1);

            return flag1;
        }

        /// <summary>
        /// Returns the buffer's current value when GetCurrentBoolValue reports one, otherwise its
        /// default; e.g. before any load with default true, this is true.
        /// </summary>
        public bool AllowChange
        {
            get
            {
                bool flag1 = false;
                if (m_dataBuffer.GetCurrentBoolValue(ref flag1))
                    return flag1;
                else
                {
                    m_dataBuffer.GetDefaultBoolValue(ref flag1);
                    return flag1;
                }
            }
        }

        public string AllowChangeSettingName
        {
            get { return m_dataBuffer.SettingName; }
            set { m_dataBuffer.SettingName = value; }
        }
        public ControlSettingType AllowChangeSettingType
        {
            get { return m_settingType; }
            // Only a real change re-runs FixDataManager with the current AllowChange; assigning
            // the same type again leaves the manager alone. The designer subclass sets None here
            // in its InitializeComponent.
            set
            {
                if (value != m_settingType)
                {
                    m_settingType = value;
                    SettingControlStaticHelpers.FixDataManager(m_settingType, AllowChange, ref m_dataManager);
                }
            }
        }

        /// <summary>
        /// Raised when the dirty or error sets change, when hook-up finds a state change, and on
        /// UpdateDisplayForState.
        /// </summary>
        public event EventHandler PageControlStateChanged;
        /// <summary>
        /// Child controls with modified values; its ControlCount answers HasModifiedValues when
        /// validity is not required.
        /// </summary>
        private DirtyControls m_dirtyControls = new DirtyControls();
        /// <summary>
        /// Child controls currently in error; used by HasErrors, FlashErrors and ValidateControl.
        /// </summary>
        private ErrorControls m_errorControls = new ErrorControls();
        /// <summary>
        /// Initial type; the setter compares against it, so assigning DSAttribute does not re-run
        /// FixDataManager.
        /// </summary>
        private ControlSettingType m_settingType = ControlSettingType.DSAttribute;
        /// <summary>
        /// When true, load, validate and save report success without doing anything while the
        /// connection is missing or down.
        /// </summary>
        private bool m_bPageRequiresValidConnectionToSave = true;
        /// <summary>
        /// Field initializers run first, so FixDataManager sees DSAttribute and false here, before
        /// any subclass sets its own type.
        /// </summary>
        public AWinFormUserSettingControlPage()
        {
            SettingControlStaticHelpers.FixDataManager(m_settingType, false, ref m_dataManager);
            
        } //AWinFormUserSettingControlPage

        /// <summary>
        /// Stores the main form and passes it to both tracking collections.
        /// </summary>
        public void HookUpToMainPage(SettingsMain MainForm)
        {
            m_mainForm = MainForm;
            m_errorControls.AssignMainWindow(MainForm);
            m_dirtyControls.AssignMainWindow(MainForm);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AWinFormUserSettingControlPage
            // 
            this.Name = "AWinFormUserSettingControlPage";
            this.Load += new System.EventHandler(this.AWinFormUserSettingControlPage_Load);
            this.ResumeLayout(false);
        }
        
        public Boolean HasErrors()
        {
            return m_errorControls.ControlCount > 0;
        } //hasErrors

        /// <summary>
        /// With validity required, asks each dirty control IsModified and stops at the first true;
        /// otherwise returns whether any control is tracked as dirty. The error string filled by
        /// IsModified is not examined.
        /// </summary>
        public Boolean HasModifiedValues( Boolean ControlsMustHaveValidModifiedValues )
        {
            Boolean ret = false;
            if (ControlsMustHaveValidModifiedValues)
            {
                String errStringForValidateValue = null;
                foreach (IUserSettingControlCallback userSettingControlCallback in m_dirtyControls)
                {
                    if (userSettingControlCallback.IsModified(ref errStringForValidateValue))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            else
            {
                ret = m_dirtyControls.ControlCount > 0;
            }
            return ret;
        } //hasModifiedValues

        /// <summary>
        /// Handler that HOOK_UP_EVENTS subscribes to each child's ControlValueChanged; non-controls
        /// and controls being disposed are ignored.
        /// </summary>
        public void SettingValueChanged( Object obj, EventArgs args )
        {
            if (obj is Control)
            {
                Control ctrl = (Control)obj;
                if (!ctrl.IsDisposed && !ctrl.Disposing)
                {
                    if (ctrl is IUserSettingControlCallback)
                    {
                        IUserSettingControlCallback userSettingControl = (IUserSettingControlCallback)ctrl;

                        // Both collections are updated into separate variables before the test, so
                        // the dirty set is refreshed even when the error set changed; joining the
                        // calls with || would skip the second.
                        bool errHasChanged = m_errorControls.ProcessControlForCollection(userSettingControl);
                        bool dirtyHasChanged = m_dirtyControls.ProcessControlForCollection(userSettingControl);

                        if (errHasChanged || dirtyHasChanged)
                        {
                            //there is a new error or we checked and have one or no errors
                            //  also have to consider that it may be a change in the
                            //  dirty control list - better to be safe and confirm errors
                            if (PageControlStateChanged != null)
                                PageControlStateChanged(this, EventArgs.Empty);
                            
                        }
                        
                    }
                }
            }
        }

        private void AWinFormUserSettingControlPage_Load(Object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Raises PageControlStateChanged even though no control changed, letting listeners
        /// refresh.
        /// </summary>
        public void UpdateDisplayForState()
        {
            if (PageControlStateChanged != null)
                PageControlStateChanged(this, EventArgs.Empty);
        }
    
        /// <summary>
        /// Stored as the buffer's default value; AllowChange falls back to it until a current value
        /// is set.
        /// </summary>
        public Boolean AllowChangeDefaultValue
        {
            get
            {
                bool flag1 = false;
                m_dataBuffer.GetDefaultBoolValue(ref flag1);
                return flag1;
            }
            set
            {
                m_dataBuffer.SetDefaultBoolValue(value);
            }
        }

        /// <summary>
        /// Sends each error control to the static SettingsMain.MainWindow, not to the form given to
        /// HookUpToMainPage.
        /// </summary>
        public void FlashErrors()
        {
            if (m_errorControls.Count > 0)
            {
                foreach (IUserSettingControlCallback userSettingControlCallback in m_errorControls)
                {
                    SettingsMain.MainWindow.FlashControlInError(userSettingControlCallback);
                }
            }
        }

        /// <summary>
        /// Applies one operation to one control and returns whether it succeeded; the callers
        /// decide from StopOnFailure whether a false ends the walk.
        /// </summary>
        private Boolean PerformUserSettingControlOp(IUserSettingControlCallback cb, ControlProcessing DoWhat)
        {
            Boolean bRet = false;
            switch(DoWhat)
            {
                case AWinFormUserSettingControlPage.ControlProcessing.REVERT_TO_ORIGINAL:
                    bRet = cb.RevertToOriginal();
                    break;
                case AWinFormUserSettingControlPage.ControlProcessing.INITIALIZE_CONTROL:
                    bRet = cb.Initialize();
                    break;
                case AWinFormUserSettingControlPage.ControlProcessing.HOOK_UP_EVENTS:
                    // Each run adds another subscription, so hooking the same control twice runs
                    // SettingValueChanged twice per change.
                    cb.ControlValueChanged += new System.EventHandler(SettingValueChanged);
                    // Checks the control's state at hook-up, so existing errors or modifications
                    // are tracked before the first change event.
                    bool errHasChanged = m_errorControls.CheckControl(cb);
                    bool dirtyHasChanged = m_dirtyControls.CheckControl(cb);
                    if (errHasChanged || dirtyHasChanged)
                    {
                        //there is a new error or we checked and have one or no errors
                        //  also have to consider that it may be a change in the
                        //  dirty control list - better to be safe and confirm errors
                        if (PageControlStateChanged != null)
                            PageControlStateChanged(this, EventArgs.Empty);
                        
                    }
                    
                    bRet = true;
                    break;
                case AWinFormUserSettingControlPage.ControlProcessing.LOAD_INITIAL_VALUES:
                    if (cb.LoadInitialValue() == false)
                    {
                        bRet = false;
                    }
                    else
                    {
                        bRet = true;
                    }
                    break;
                case AWinFormUserSettingControlPage.ControlProcessing.VALIDATE_CONTROL_VALUES:
                    String errString = null;
                    bRet = cb.ValueIsValid(ref errString);
                    break;
                case AWinFormUserSettingControlPage.ControlProcessing.SAVE_CONTROL_VALUES:
                    String errStringForValidateValue = null;
                    // Only modified and valid values are saved; an unmodified or invalid control
                    // counts as success, so saving alone does not report invalid values.
                    if (cb.IsModified(ref errStringForValidateValue) && cb.ValueIsValid(ref errStringForValidateValue))
                    {
                        bRet = cb.SaveCurrentValue();
                    }
                    else
                    {
                        bRet = true;
                    }
                    break;
                case AWinFormUserSettingControlPage.ControlProcessing.AFTER_SAVE:
                    cb.UpdateForState();
                    bRet = true;
                    break;
                default:
                    bRet = true;
                    break;
            }
            return bRet;
        }

        /// <summary>
        /// The validation result is discarded; the error collection is then refreshed from the
        /// control itself.
        /// </summary>
        protected void ValidateControl(IUserSettingControlCallback cb)
        {
            PerformUserSettingControlOp(cb, AWinFormUserSettingControlPage.ControlProcessing.VALIDATE_CONTROL_VALUES);
            m_errorControls.ProcessControlForCollection(cb);
        }

        /// <summary>
        /// Covers designer components that are not in the control tree. It reads the private
        /// components field of the runtime type by reflection; when the field or container is
        /// absent, it visits nothing and returns true.
        /// </summary>
        private bool PerformComponentOp(AWinFormUserSettingControlPage.ControlProcessing DoWhat, Boolean StopOnFailure, SettingsMain MainForm, CWinFormUserSettingControlPageInfo Wrapper)
        {
            Boolean bRet = true;
            //Go through each of the controls in our visual studio hierarchy and peform the desired operation.
            System.ComponentModel.ComponentCollection cc = null;
            // GetField with NonPublic finds a private field declared on the concrete page type,
            // such as the designer's components field, but not one that is private to a base
            // class.
            FieldInfo myFieldInfo = this.GetType().GetField("components",
                  BindingFlags.NonPublic | BindingFlags.Instance);

            IContainer components = null;
            if (myFieldInfo != null)
            {
                components = (IContainer)myFieldInfo.GetValue(this);

                if (components != null)
                {
                    cc = components.Components;
                }
            }

            if (cc != null)
            {
                foreach (System.ComponentModel.IComponent item in cc)
                {
                    //must be a type of IUserSettingControlCallback
                    if (item is IUserSettingControlCallback)
                    {
                        // A failure either ends the walk at once or is remembered while the
                        // remaining components are still processed.
                        if (PerformUserSettingControlOp((IUserSettingControlCallback)item, DoWhat) == false)
                        {
                            if (StopOnFailure)
                            {
                                return false;
                            }
                            else
                            {
                                bRet = false;
                            }
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Walks the children of parentControl, or of the page when it is null. A child with its
        /// own children is first handled by a recursive PerformOp, then by itself if it is a
        /// callback control. bRet is only ever set to false, so an earlier failure survives.
        /// </summary>
        private void PerformControlOp(System.Windows.Forms.Control parentControl, AWinFormUserSettingControlPage.ControlProcessing DoWhat, Boolean StopOnFailure, SettingsMain MainForm, CWinFormUserSettingControlPageInfo Wrapper, ref bool bRet)
        {
            //This is either going to be the main Form, or a GroupBox.
            ControlCollection ccs;
            if (parentControl == null)
            {
                ccs = this.Controls;
            }
            else
            {
                ccs = parentControl.Controls;
            }
            //Go through each of the controls and peform the desired operation.
            foreach (System.Windows.Forms.Control item in ccs)
            {
                //recursively call the routine on each that could be a container
                if (item.Controls.Count > 0)
                {
                    // PerformOp also repeats the component pass, so designer components receive
                    // the operation again for each nested container visited.
                    if (PerformOp(item, DoWhat, StopOnFailure, MainForm, Wrapper) == false)
                    {
                        //failed
                        if (StopOnFailure)
                        {
                            bRet = false;
                            return;
                        }
                        else
                        {
                            //keep going
                            bRet = false;
                        }
                    }

                }
                //must be a type of IUserSettingControlCallback
                if (item is IUserSettingControlCallback)
                {
                    if (PerformUserSettingControlOp((IUserSettingControlCallback)item, DoWhat) == false)
                    {
                        if (StopOnFailure)
                        {
                            bRet = false;
                            return;
                        }
                        else
                        {
                            bRet = false;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Runs the component pass, then the control-tree pass. If the components fail with
        /// StopOnFailure set, the tree is skipped; otherwise a component failure still leaves the
        /// result false.
        /// </summary>
        private Boolean PerformOp(Control parentControl, AWinFormUserSettingControlPage.ControlProcessing DoWhat, Boolean StopOnFailure, SettingsMain MainForm, CWinFormUserSettingControlPageInfo Wrapper)
        {
            using (TraceTopics.UserSettings.scope("PerformOp( Operation = {} )", DoWhat))
            {
                Boolean bRet = true;
                bRet = PerformComponentOp(DoWhat, StopOnFailure, MainForm, Wrapper);
                if (bRet == false)
                {
                    if (StopOnFailure)
                    {
                        return false;
                    }
                }

                PerformControlOp(parentControl, DoWhat, StopOnFailure, MainForm, Wrapper, ref bRet);
                return bRet;
            }
        }

        /// <summary>
        /// Subscribes every callback control and records its state, continuing past failures.
        /// </summary>
        public virtual Boolean HookUpEvents(Control parentControl, SettingsMain MainForm, CWinFormUserSettingControlPageInfo Wrapper)
        {
            using (TraceTopics.UserSettings.scope("HookUpEvents"))
            {
                TraceTopics.UserSettings.note("Hooking up event handlers for controls...");
                bool ret = PerformOp(parentControl, ControlProcessing.HOOK_UP_EVENTS, false, MainForm, Wrapper);

                TraceTopics.UserSettings.note("Hooking up event handlers returning {}", ret);
                return ret;
            }
        } //HookUpEvents

        /// <summary>
        /// Wrapper must be set when the page needs a connection, because PageLabel is read before
        /// the connection check.
        /// </summary>
        public virtual Boolean LoadInitialValues(Control parentControl, SettingsMain MainForm)
        {
            using (TraceTopics.UserSettings.scope("LoadInitialValues"))
            {
                if (m_bPageRequiresValidConnectionToSave)
                {
                    // Logged whenever a connection is required, even if loading then goes ahead.
                    TraceTopics.UserSettings.note("Skipping loading values on page '{}'", m_wrapper.PageLabel);
                    if ((ConnManager.Connection == null) || !ConnManager.Connection.IsConnectionUp())
                    {
                        // With no connection, reports success without loading and without calling
                        // InitialValuesLoaded.
                        return true;
                    }
                }
                
                TraceTopics.UserSettings.note("Loading initial values for controls...");
                // StopOnFailure is false, so one failed load does not stop the others from
                // loading.
                bool ret = PerformOp(parentControl, ControlProcessing.LOAD_INITIAL_VALUES, false, MainForm, null);

                TraceTopics.UserSettings.note("Loading initial values for controls returning {}", ret);

                // Override hook that receives the combined load result.
                InitialValuesLoaded(ret);
                return ret;
            }
        } //LoadInitialValues

        public virtual void InitialValuesLoaded(Boolean LoadValue)
        {

        }
        public void ProcessHelpRequest(HelpEventArgs hevent)
        {
        }
        public virtual Boolean ValidateCurrentSettingValues(Control parentControl)
        {
            using (TraceTopics.UserSettings.scope("ValidateCurrentSettingValues"))
            {
                if (m_bPageRequiresValidConnectionToSave)
                {
                    TraceTopics.UserSettings.note("Skipping validating values on page '{}'", m_wrapper.PageLabel);
                    if ((ConnManager.Connection == null) || !ConnManager.Connection.IsConnectionUp())
                    {
                        return true;
                    }
                }

                TraceTopics.UserSettings.note("Validating values for controls...");
                // Stops at the first invalid control, so later controls are not checked.
                bool ret = PerformOp(parentControl, ControlProcessing.VALIDATE_CONTROL_VALUES, true, null, null);

                TraceTopics.UserSettings.note("Validation returning {}", ret);

                return ret;
            }
        }

        public virtual Boolean SaveCurrentSettingValues(Control parentControl)
        {
            using (TraceTopics.UserSettings.scope("SaveCurrentSettingValues"))
            {
                if (m_bPageRequiresValidConnectionToSave)
                {
                    TraceTopics.UserSettings.note("Skipping saving values on page '{}'", m_wrapper.PageLabel);
                    if ((ConnManager.Connection == null) || !ConnManager.Connection.IsConnectionUp())
                    {
                        return true;
                    }
                }

                TraceTopics.UserSettings.note("Saving current values...");
                // Stops at the first failing save; controls after it keep their unsaved values.
                bool ret = PerformOp(parentControl, ControlProcessing.SAVE_CONTROL_VALUES, true, null, null);

                // Runs after every save attempt, even a failed one; its own result is ignored and
                // the save result is returned.
                PerformOp(parentControl, ControlProcessing.AFTER_SAVE, true, null, null);

                TraceTopics.UserSettings.note("Saving current values returning {}", ret);

                return ret;
            }
        }

        public virtual Boolean RevertToOriginalValues(Control parentControl)
        {
            using (TraceTopics.UserSettings.scope("RevertToOriginalValues ( not supported )"))
            {
                // Continues past failures so every control is asked to revert.
                bool ret = PerformOp(parentControl, ControlProcessing.REVERT_TO_ORIGINAL, false, null, null);

                TraceTopics.UserSettings.note("Reverting to original values returning {}", ret);

                return ret;
            }
        }

        public virtual Boolean InitializeControls(Control parentControl)
        {
            using (TraceTopics.UserSettings.scope("InitializeControls"))
            {
                // Continues past failures so every control gets initialized.
                bool ret = PerformOp(parentControl, ControlProcessing.INITIALIZE_CONTROL, false, null, null);

                TraceTopics.UserSettings.note("Initializing controls returning {}", ret);

                return ret;
            }
        }

    }
}
