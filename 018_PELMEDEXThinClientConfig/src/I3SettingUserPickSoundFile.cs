using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Config
{
    /// <summary>
    /// Setting User Control that allows the user to pick a file through the standard Microsoft file
    /// selection dialog box.  It then stores the file path selected by the user and raises the appropriate
    /// callback functions.
    /// </summary>
    public class I3SettingUserPickSoundFile : System.Windows.Forms.UserControl, PELMEDEX.ThinClient.Config.IUserSettingControlCallback
    {
        [Flags]
        public enum SoundFlags : int
        {
            SND_SYNC = 0x0000,  /* play synchronously (default) */
            SND_ASYNC = 0x0001,  /* play asynchronously */
            SND_NODEFAULT = 0x0002,  /* silence (!default) if sound not found */
            SND_MEMORY = 0x0004,  /* pszSound points to a memory file */
            SND_LOOP = 0x0008,  /* loop the sound until next sndPlaySound */
            SND_NOSTOP = 0x0010,  /* don't stop any currently playing sound */
            SND_NOWAIT = 0x00002000, /* don't wait if the driver is busy */
            SND_ALIAS = 0x00010000, /* name is a registry alias */
            SND_ALIAS_ID = 0x00110000, /* alias is a predefined ID */
            SND_FILENAME = 0x00020000, /* name is file name */
            SND_RESOURCE = 0x00040004  /* name is resource name or atom */
        }

        [DllImport("winmm.dll", SetLastError = true)]
        public static extern bool PlaySound(String strSound, IntPtr hMod, SoundFlags sf);

        /// <summary>
        /// SettingValueChanged raised for this control.
        /// </summary>
        public event EventHandler ControlValueChanged;

        private System.ComponentModel.IContainer components;
        private DataBuffer.StringSettingData m_dataBuffer = new DataBuffer.StringSettingData();
        private PELMEDEX.ThinClient.Config.IDataManager m_dataManager;
        private System.Windows.Forms.TextBox soundFile;
        private System.Windows.Forms.Button browseForSoundFile;
        private System.Windows.Forms.Button playSoundFile;
        private System.Windows.Forms.ImageList picImages;
        private Timer m_timer;
        private StringValueLoaded m_stringValueLoadHook;
        private StringValueAboutToSave m_SetStringValueAboutToSaveHook;
        private StringValueIsValid m_stringValueValidHook;
        private ControlSettingType m_settingType = ControlSettingType.DSAttribute;
        private bool m_bInvalidPathIsError = true;
        private bool m_bShowModified = true;
        private bool m_bSoundFileExistsOrIsBlank = true;

        /// <summary>
        /// Sets the hook for validating a new string value.  Whenever a value is read in (or wished to be
        /// entered) into the control, this validating method will be called for verification.  If the function
        /// returns false, the control will not apply this value.
        /// </summary>
        /// <param name="SetStringValueIsValidHookFunc">Function to call for each value to determine if the value is valid</param>
        public void SetStringValueIsValidHook(StringValueIsValid SetStringValueIsValidHookFunc)
        {
            m_stringValueValidHook = SetStringValueIsValidHookFunc;
        }
        /// <summary>
        /// Sets the hook to call when a value is read in via DSClient or other initial setup method.
        /// </summary>
        /// <param name="StringValueLoadFunc">Function to call when a value is read in via DSClient or other method</param>
        public void SetStringValueLoadedHook(StringValueLoaded StringValueLoadFunc)
        {
            m_stringValueLoadHook = StringValueLoadFunc;
        }
        /// <summary>
        /// Sets the hook to call before saving a value.  This method allows the modification of a value before saving it
        /// to the various callback methods.
        /// </summary>
        /// <param name="SetStringValueAboutToSaveHookFunc">Function to call when saving a value</param>
        public void SetStringValueAboutToSaveHook(StringValueAboutToSave SetStringValueAboutToSaveHookFunc)
        {
            m_SetStringValueAboutToSaveHook = SetStringValueAboutToSaveHookFunc;
        }

        /// <summary>
        /// Set the data data buffer to trace out its setting value operations.  This information may be sensitive and should not be traced
        /// unless there is a need to.
        /// </summary>
        public bool TraceSettingValues
        {
            set
            {
                m_dataBuffer.SetTraceSettingValues(value);
            }
            get
            {
                return m_dataBuffer.TraceSettingValues;
            }
        }//end property TraceSettingValues
        /// <summary>
        /// Sets the method for determining whether the current setting is modified.  If false,
        /// the Setting may not be considered as modified and therefore not saved. True is the default.
        /// </summary>
        public bool ShowModified
        {
            set
            {
                m_bShowModified = value;
                // Changing this flag alters what IsModified reports, so the parent is notified
                // again after the debounce.
                FireEvents();
            }
            get
            {
                return m_bShowModified;
            }
        }//end property ShowModified
        /// <summary>
        /// Sets if any path that is invalid is considered invalid.  Set to true as default.
        /// </summary>
        public bool InvalidPathIsError
        {
            set
            {
                m_bInvalidPathIsError = value;
                // Changing this flag alters what ValueIsValid reports, so the parent is notified
                // again after the debounce.
                FireEvents();
            }
            get
            {
                return m_bInvalidPathIsError;
            }
        }//end property InvalidPathIsError
        /// <summary>
        /// Itentifies the text box for the user to select a sound file.
        /// </summary>
        public override string Text
        {
            get
            {
                return soundFile.Text;
            }
            set
            {
                soundFile.Text = value;
            }
        }//end property Text

        /// <summary>
        /// Default constructor
        /// </summary>
        public I3SettingUserPickSoundFile()
        {
            InitializeComponent();
            //Create the darn thing...
            UpdateDataManager();
            //When in design mode, we can't load the images...
            if (DesignMode)
            {
                playSoundFile.Text = @">";
            }
            else
            {
                Assembly a = Assembly.GetExecutingAssembly();
                if (a != null)
                {
                    try
                    {
                        // If the icon resource stream is missing, the Icon constructor throws. The
                        // catch below then falls back to a text glyph on the button.
                        picImages.Images.Add(new Icon(a.GetManifestResourceStream("PELMEDEX.ThinClient.Config.res.Play.ico")));
                        playSoundFile.ImageIndex = 0;
                    }
                    catch
                    {
                        playSoundFile.Text = @">";
                    }
                }
                else
                {
                    playSoundFile.Text = @">";
                }
            }
        }//end constructor I3SettingUserPickSoundFile

        /// <summary>
        /// Function to cause an update of the visual state of the control.  Called whenever ConnStateMonitor has changed its state.
        /// Takes action to enable or disable modifications based on user's rights.
        /// </summary>
        public void UpdateForState()
        {
        }//end method UpdateForState

        /// <summary>
        /// Default Value assigned to this control.
        /// </summary>
        public string DefaultValue
        {
            set
            {
                m_dataBuffer.SetDefaultStringValue(value);
                // The data manager depends on the default value, so it is rebuilt whenever the
                // default changes.
                UpdateDataManager();
            }
            get
            {
                string strRet = "";
                m_dataBuffer.GetDefaultStringValue(ref strRet);
                return strRet;
            }
        }//end property DefaultValue

        /// <summary>
        /// Setting property name.
        /// </summary>
        public string SettingName
        {
            set
            {
                m_dataBuffer.SettingName = value;
            }
            get
            {
                return m_dataBuffer.SettingName;
            }
        }//end property SettingName

        /// <summary>
        /// Updates the datamanager to whatever the default is.  (There's no way to cause the data manager
        /// to pay attention to the alternate setting unless you use a string source, unfortunately)
        /// </summary>
        private void UpdateDataManager()
        {
            if (!DesignMode)
            {
                PELMEDEX.ThinClient.Config.SettingControlStaticHelpers.FixDataManager(SettingType, DefaultValue, ref m_dataManager);
            }
        }//end method UpdateDataManager

        /// <summary>
        /// This control doesn't support StringSource - also the casting of the type has to be done manually...
        /// </summary>
        public ControlSettingType SettingType
        {
            get
            {
                return m_settingType;
            }
            set
            {
                ControlSettingType ValueToSet = value;
                // StringSource is refused outright, before any state is changed.
                if (ValueToSet == ControlSettingType.StringSource)
                {
                    throw new System.NotSupportedException("This control type does not support StringSource");
                }
                // The data manager is rebuilt only when the type actually changes.
                if (ValueToSet != m_settingType)
                {
                    m_settingType = ValueToSet;
                    UpdateDataManager();
                }
            }
        }//end ControlSettingType SettingType

        /// <summary>
        /// Intializes the control.  This control requires no initialization beyond reading the current
        /// string value in from its various callout methods.  Simply pulls the default string property
        /// into the control as its initial value until its initial value is read.  Synonymous with LoadInitialValue().
        /// </summary>
        /// <returns>True when successful, false otherwise</returns>
        public bool Initialize()
        {
            string defaultValue = "";
            //We save it back into the original so that it is not "modified".
            if (m_dataBuffer.GetDefaultStringValue(ref defaultValue))
            {
                // Writing the default back marks it as set without changing the current or
                // original value.
                m_dataBuffer.SetDefaultStringValue(defaultValue);
                return true;
            }
            else
            {
                return false;
            }
        }//end method Initialize

        /// <summary>
        /// Determines if a value is modified.  Return true if modified, false otherwise.
        /// </summary>
        /// <param name="ModifiedString">String on return for what was modified</param>
        /// <returns>True when modified, false otherwise.</returns>
        public bool IsModified(ref string ModifiedString)
        {
            if (m_bShowModified)
            {
                // The buffer compares the text box content with the saved original. When
                // ShowModified is false, the control never reports a change.
                if (m_dataBuffer.ShouldDisplayAsModified(soundFile.Text))
                {
                    if (ModifiedString != null)
                    {
                        ModifiedString = Localization.LoadString("SOUND_FILE_CHANGED");
                    }
                    return true;
                }
            }
            return false;
        }//end method IsModified

        /// <summary>
        /// Initializes the control by querying its callout method for an initial value.
        /// </summary>
        /// <returns>True when successful, false otherwise</returns>
        public bool LoadInitialValue()
        {
            bool bReturn = false;
            if (m_dataManager != null)
            {
                object LoadedValue = null;
                bReturn = m_dataManager.LoadValue(m_dataBuffer, out LoadedValue);
                if (bReturn)
                {
                    string SoundFileString = String.Empty;
                    try
                    {
                        SoundFileString = Convert.ToString(LoadedValue);
                    }
                    catch (Exception e)
                    {
                        TraceTopics.UserSettings.exception(e, "Unable to convert value read in to a string in the user pick sound file control.  Setting Name='{}'", m_dataBuffer.SettingName);
                        bReturn = false;
                    }
                    if (bReturn)
                    {
                        //Validate and/or massage the string if there is a hook method to do so
                        if (m_stringValueLoadHook != null)
                        {
                            // The hook may rewrite the loaded string before it becomes both the
                            // current and the original value.
                            m_stringValueLoadHook(ref SoundFileString);
                        }
                        m_dataBuffer.SetCurrentStringValue(SoundFileString);
                        // The loaded value becomes the baseline, so a fresh load is not shown as
                        // modified.
                        m_dataBuffer.SaveCurrentToOriginal();
                        try
                        {
                            // Assigning Text raises TextChanged, which stores the same value again
                            // and starts the debounce timer.
                            soundFile.Text = SoundFileString;
                        }
                        catch (Exception)
                        {
                            bReturn = false;
                        }
                    }//end if conversion was successful
                }//end if able to get a value
                //If we were not successful, then set the default value on both the control and our value buffers
                if (!bReturn)
                {
                    // On any failure the text box falls back to the default value. The original in
                    // the buffer is left as it was.
                    string InitialValueString = DefaultValue;
                    m_dataBuffer.GetDefaultStringValue(ref InitialValueString);
                    soundFile.Text = InitialValueString;
                }
                else
                {
                    // The event is raised only on a successful load, so the parent re-reads
                    // validity and modified state.
                    FireEvents();
                }
            }
            else
            {
                // Without a data manager there is nowhere to load from, and the text box is left
                // untouched.
                bReturn = false;
            }
            return bReturn;
        }//end method LoadInitialValue

        /// <summary>
        /// Reverts back to its original state prior to modified activities.
        /// </summary>
        /// <returns>True when successful, false otherwise</returns>
        public bool RevertToOriginal()
        {
            // Assigning the restored text raises TextChanged, which stores it again and restarts
            // the debounce.
            if (m_dataBuffer.RevertToOriginal())
            {
                //Now revert back to the original value
                string strValueRead = DefaultValue;
                m_dataBuffer.GetCurrentStringValue(ref strValueRead);
                soundFile.Text = strValueRead;
            }
            return true;
        }//end method RevertToOriginal

        /// <summary>
        /// Saves the current value through the callout method associated with this control.
        /// </summary>
        /// <returns>True when successful, false otherwise</returns>
        public bool SaveCurrentValue()
        {
            bool bReturn = false;
            if (m_dataManager != null)
            {
                // If no current value was ever set, nothing is saved and false is returned.
                if (m_dataBuffer.IsCurrentValueSet())
                {
                    //Pull out the value and call the SaveCurrentValue hook if
                    //set so as to perform any desired transforms before assigning the
                    //value to the setting.
                    string ValueToSet = DefaultValue;
                    bReturn = m_dataBuffer.GetCurrentStringValue(ref ValueToSet);
                    if (bReturn)
                    {
                        if (m_SetStringValueAboutToSaveHook != null)
                        {
                            // The hook changes only the value handed to the data manager. The
                            // buffer keeps the untransformed string.
                            m_SetStringValueAboutToSaveHook(ref ValueToSet);
                        }
                        bReturn = m_dataManager.SaveCurrentValue(m_dataBuffer, ValueToSet);
                        if (bReturn)
                        {
                            // After a successful save, the saved value becomes the new baseline
                            // for IsModified and RevertToOriginal.
                            m_dataBuffer.SaveCurrentToOriginal();
                            FireEvents();
                        }
                    }
                }//end if current value was set
            }//end if we have a datamanager
            else
            {
                // With no data manager, saving counts as success so the dialog's save is not
                // blocked.
                bReturn = true;
            }
            return bReturn;
        }//end SaveCurrentValue

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }//end method Dispose

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(I3SettingUserPickSoundFile));
            this.soundFile = new System.Windows.Forms.TextBox();
            this.browseForSoundFile = new System.Windows.Forms.Button();
            this.playSoundFile = new System.Windows.Forms.Button();
            this.picImages = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // soundFile
            // 
            resources.ApplyResources(this.soundFile, "soundFile");
            this.soundFile.Name = "soundFile";
            this.soundFile.TextChanged += new System.EventHandler(this.soundFile_TextChanged);
            // 
            // browseForSoundFile
            // 
            resources.ApplyResources(this.browseForSoundFile, "browseForSoundFile");
            this.browseForSoundFile.Name = "browseForSoundFile";
            this.browseForSoundFile.Click += new System.EventHandler(this.browseForSoundFile_Click);
            // 
            // playSoundFile
            // 
            resources.ApplyResources(this.playSoundFile, "playSoundFile");
            this.playSoundFile.ImageList = this.picImages;
            this.playSoundFile.Name = "playSoundFile";
            this.playSoundFile.Click += new System.EventHandler(this.playSoundFile_Click);
            // 
            // picImages
            // 
            this.picImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.picImages, "picImages");
            this.picImages.TransparentColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.playSoundFile);
            this.Controls.Add(this.browseForSoundFile);
            this.Controls.Add(this.soundFile);
            this.Name = "I3SettingUserPickSoundFile";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.I3SettingUserPickSoundFile_Load);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Sets the encapsulating Data Manager object.  This object is used to load and save values.
        /// </summary>
        /// <param name="DataManager">Data Manager to use (must be a PELMEDEX.ThinClient.Config.IDataManager)</param>
        /// <returns>True when value is accepted with DataManager = null or a valid Data Manager,
        /// False otherwise (the wrong Data Manager type, for instance)</returns>
        public bool SetDataManager(object DataManager)
        {
            if (DataManager is PELMEDEX.ThinClient.Config.IDataManager)
            {
                m_dataManager = (PELMEDEX.ThinClient.Config.IDataManager)DataManager;
                return true;
            }
            return false;
        }//SetDataManager

        /// <summary>
        /// This method is called from the timer invoked by a modification.  This method will
        /// cause the ValueChanged events to be raised.
        /// </summary>
        /// <param name="state">State object of the timer callback (not used)</param>
        /// <param name="e">Event arguments of the Timer callback (not used)</param>
        private void RealFireEvents(Object state, System.EventArgs e)
        {
            //Protect against firing the events and this thread living past the demise
            //of the control...
            if (!IsDisposed && !Disposing)
            {
                // The Windows Forms Timer ticks on the UI thread. This branch only covers a call
                // from another thread, and re-posts the same arguments to the control's thread.
                if (InvokeRequired)
                {
                    this.BeginInvoke(new EventHandler(RealFireEvents), new object[] { state, e });
                }
                else
                {
                    // The existence check is refreshed only here, on the UI thread, once the
                    // debounce has run out. ValueIsValid reads this cached flag, so validity can
                    // lag the typed text by up to the timer interval.
                    m_bSoundFileExistsOrIsBlank = DoesSoundFileExistOrIsBlank();
                    playSoundFile.Enabled = m_bSoundFileExistsOrIsBlank;
                    if (ControlValueChanged != null)
                    {
                        ControlValueChanged(this, System.EventArgs.Empty);
                    }
                }
                // Stopping the timer after one tick means a burst of changes raises
                // ControlValueChanged once rather than once per second.
                if (m_timer != null)
                {
                    m_timer.Stop();
                }
            }
        }

        /// <summary>
        /// Causes the ValueChanged event to be fired after some period of time.  This allows the
        /// parent control to determine modification state and validity without causing a recursive call
        /// to this control...
        /// </summary>
        protected void FireEvents()
        {
            // This is a debounce. Every call restarts the 1000 ms countdown. For example, five
            // keystrokes 200 ms apart raise one event about a second after the last one. In design
            // mode no timer is created, so no events are raised.
            if (!DesignMode)
            {
                //We make sure that we have a timer going for 1000 ms - if it already exists, we cause it
                //to start itself over...
                if (m_timer != null)
                {
                    m_timer.Stop();
                    m_timer.Start();
                }
                else
                {
                    // The timer is created on the first change and then reused for the life of the
                    // control.
                    m_timer = new Timer();
                    m_timer.Interval = 1000;
                    m_timer.Tick += new EventHandler(RealFireEvents);
                    m_timer.Start();
                }
            }
        }//end method FireEvents

        /// <summary>
        /// Determines if the sound file selected exists or is blank.
        /// </summary>
        /// <returns>True when the current value will play a sound file, false otherwise</returns>
        private bool DoesSoundFileExistOrIsBlank()
        {
            string strFile = "";
            m_dataBuffer.GetCurrentStringValue(ref strFile);
            // An empty value counts as acceptable, so "no sound" is never an error. File.Exists
            // returns false, rather than throwing, for malformed or inaccessible paths.
            return strFile.Length <= 0 || File.Exists(strFile);
        }

        #region IUserSettingControlCallback required properties and methods

        /// <summary>
        /// Accessor method to determine what the control believes to be its "initial value" for
        /// the string read in via its callout method.  This will cause the control to return null
        /// if not yet usable and is provided primarily for debugging purposes.  Normal Setting
        /// callout methods don't require access to this property.
        /// </summary>
        public object InitialValueLoadedByControl
        {
            get
            {
                if (m_dataManager != null)
                {
                    return m_dataManager.InitialLoadedValue;
                }
                return null;
            }
        }//end method InitialValueLoadedByControl

        /// <summary>
        /// Method to determine if the current value in the control is valid or not.
        /// </summary>
        /// <param name="ErrorReason">Reason for the error (if the value is valid, this is an empty string)</param>
        /// <returns>True when valid, false otherwise</returns>
        public bool ValueIsValid(ref string ErrorReason)
        {
            String strFile = "";
            if (m_dataBuffer.GetCurrentStringValue(ref strFile))
            {
                // The order of checks matters: the path check comes first, then the data manager,
                // then the caller's hook, and the first failure decides the reason. The path check
                // is skipped entirely when InvalidPathIsError is false.
                if (m_bInvalidPathIsError && !m_bSoundFileExistsOrIsBlank)
                {
                    // A null ErrorReason means the caller only wants the yes/no answer, so no
                    // message text is built.
                    if (ErrorReason != null)
                    {
                        string strPath = "";
                        m_dataBuffer.GetCurrentStringValue(ref strPath);
                        ErrorReason = string.Format(Localization.LoadString("ERROR_INVALID_FILE_PATH"), strPath);
                    }
                    return false;
                }
                else if (m_dataManager != null && !m_dataManager.ValidateValue(m_dataBuffer, strFile, ref ErrorReason))
                {
                    return false;
                }
                else if (m_stringValueValidHook != null && !m_stringValueValidHook(strFile, ref ErrorReason))
                {
                    return false;
                }
            }
            else
            {
                // If the buffer cannot yield a current value, the control is treated as invalid
                // and not as empty.
                if (ErrorReason != null)
                {
                    ErrorReason = Localization.LoadString("ERROR_UNABLE_TO_LOAD_VALUE_FROM_CALLOUT");
                }
                return false;
            }
            return true;
        }//end method ValueIsValid
        #endregion

        /// <summary>
        /// Pop up the standard open file dialog box.
        /// </summary>
        private void browseForSoundFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog theDialog = new OpenFileDialog();
            theDialog.AddExtension = true;
            theDialog.DefaultExt = @".wav";
            // The dialog is pre-seeded only with a path that exists, so a stale entry does not
            // start the dialog in a missing folder.
            if (File.Exists(soundFile.Text))
            {
                theDialog.FileName = soundFile.Text;
            }
            theDialog.Multiselect = false;
            theDialog.Filter = Localization.LoadString("SOUND_FILE_FILTER");
            DialogResult theResult = theDialog.ShowDialog(this);
            if (theResult == DialogResult.OK)
            {
                if (theDialog.CheckFileExists)
                {
                    m_dataBuffer.SetCurrentStringValue(theDialog.FileName);
                    soundFile.Text = theDialog.FileName;
                }
                else
                {
                    LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("ERROR_INVALID_FILE_PATH"), theDialog.FileName), SettingsMain.MessageBoxTitle);
                }
            }//end if the user selected something
        }//end handler function browseForSoundFile_Click

        /// <summary>
        /// Load handler (no action required).
        /// </summary>
        private void I3SettingUserPickSoundFile_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Stores the value in the data buffer and fires a value changed event.
        /// </summary>
        private void soundFile_TextChanged(object sender, EventArgs e)
        {

            // Every keystroke updates the buffer. Events are debounced through FireEvents, so they
            // are not raised per keystroke.
            m_dataBuffer.SetCurrentStringValue(soundFile.Text);
            FireEvents();
        }

        /// <summary>
        /// Validates that the user-entered text contains no special path characters
        /// </summary>
        private void OnValidating(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Text is overridden to return the text box content, so this checks what the user
            // typed.
            string strEditingFieldText = this.Text;
            // The pattern rejects the characters | " * ? < >. Cancelling the event keeps focus in
            // the control until they are removed.
            Regex regexQuery = new Regex(@"[\|\x22\*\?<>]");
            if (regexQuery.IsMatch(strEditingFieldText) == true)
            {
                LocalizedMessageBox.Show(Localization.LoadString("ERROR_INVALID_FILE_PATH_CHARACTERS"),
                   Localization.LoadString("SETTINGS_DIALOG_CAPTION_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }//end handler function OnValidating

        /// <summary>
        /// Plays the currently selected sound file.
        /// </summary>
        private void playSoundFile_Click(object sender, EventArgs e)
        {
            // A blank value also passes DoesSoundFileExistOrIsBlank. This checks the file on disk
            // at click time, not the cached flag, so a file deleted since the last timer tick is
            // not played.
            if (m_dataBuffer.IsCurrentValueSet() && DoesSoundFileExistOrIsBlank())
            {
                string strSoundFile = "";
                m_dataBuffer.GetCurrentStringValue(ref strSoundFile);
                try
                {
                    // SND_ASYNC makes PlaySound return at once, so the dialog stays responsive
                    // while the sound plays. The call returns false when winmm cannot play the
                    // named sound, and that is reported to the user here. No SND_FILENAME is
                    // passed, so winmm decides for itself how to interpret the string.
                    if (!PlaySound(strSoundFile, IntPtr.Zero, I3SettingUserPickSoundFile.SoundFlags.SND_ASYNC))
                    {
                        LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("ERROR_UNABLE_TO_PLAY_SOUND_FILE"), strSoundFile), SettingsMain.MessageBoxTitle);
                    }
                }
                catch (Exception ex)
                {
                    LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("ERROR_EXCEPTION_CAUGHT_WHILE_PLAYING_SOUND_FILE"), strSoundFile, ex.Message), SettingsMain.MessageBoxTitle);
                }
            }
        }//end handler method playSoundFile_Click
    }//end class I3SettingUserPickSoundFile
}//end namespace PELMEDEX.ThinClient.Config
