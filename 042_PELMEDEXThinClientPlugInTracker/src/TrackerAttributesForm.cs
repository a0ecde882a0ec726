/*
 * A single, lazily created window lets the user edit Tracker attribute values for one interaction
 * and writes them to the Tracker database. Callers get it through GetInstance and set
 * InteractionId before the base form runs PerformDataStorageSequence. That method finds the
 * interaction by this id, stamps each attribute with the found record's id and saves the
 * attributes that have values. A user close is turned into a hide that resets the attribute list,
 * returns it to Accounts mode and clears the id, so the same instance is reused next time.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class TrackerAttributesForm : AsyncDataForm
    {
        /// <summary>
        /// Lock object for the double-checked creation in GetInstance.
        /// </summary>
        private static readonly object _SyncRoot = new Object();

        /// <summary>
        /// Interaction id used as the search key when storing; set back to 0 each time the user
        /// closes the form.
        /// </summary>
        private long _InteractionId = default(long);
        /// <summary>
        /// The one shared form; closing only hides it, so this field is never cleared here.
        /// </summary>
        private static TrackerAttributesForm _Instance;

        private System.ComponentModel.IContainer components;
        private TabControl _TabControl;
        private TabPage _AttributesTabPage;
        private AttributeListControl _AttributeListControl;
        private Label _AttributesHeaderLabel;


        /// <summary>
        /// Private, so every instance comes from GetInstance.
        /// </summary>
        private TrackerAttributesForm()
        {
            InitializeComponent();
            IsDirty = true;
        }

        /// <summary>
        /// The outer null check skips the lock once the form exists. The inner check stops a second
        /// thread that also saw null from building a second form.
        /// </summary>
        public static TrackerAttributesForm GetInstance()
        {
            if (_Instance == null)
            {
                lock (_SyncRoot)
                {
                    if (_Instance == null)
                    {
                        _Instance = new TrackerAttributesForm();
                    }
                }
            }
            return _Instance;
        }

        public long InteractionId
        {
            get
            {
                return _InteractionId;
            }
            set
            {
                _InteractionId = value;
            }
        }

        protected override void OnFormClosing
        (
            FormClosingEventArgs e
        )
        {
            using( TraceTopics.TrackerPlugin.scope() )
            {
                // Only user closes are intercepted; for any other CloseReason the close goes
                // ahead.
                if( e.CloseReason == CloseReason.UserClosing )
                {
                    // Cancelling keeps the singleton and its window alive so it can be shown
                    // again.
                    e.Cancel = true;

                    TraceTopics.TrackerPlugin.note("Reseting attributes in AttributeListControl.");
                    _AttributeListControl.Reset();

                    // Puts the list back into the mode the designer sets, so the next use starts
                    // from the same state.
                    _AttributeListControl.AppliesToMode = AppliesToTypes.Accounts;

                    _InteractionId = 0;

                    TraceTopics.TrackerPlugin.note("Hiding TrackerAttributesForm.");
                    Hide();
                }
            }
        }

        /// <summary>
        /// Returns false only when an exception is thrown. A missing interaction still returns
        /// true, after a warning box.
        /// </summary>
        protected override bool PerformDataStorageSequence()
        {
            using ( TraceTopics.TrackerPlugin.scope() )
            {
                try
                {
                    TrackerUser trackerUser = new TrackerUser( ConnManager.IceLibSession );
                    TrackerSearch trackerSearch = new TrackerSearch( ConnManager.IceLibSession );

                    SearchInteractionsFilter searchInteractionFilter = new SearchInteractionsFilter();
                    // The filter key is the id as text, matched over any segment type for the
                    // current user's individual id.
                    searchInteractionFilter.InteractionIdKey = _InteractionId.ToString();
                    searchInteractionFilter.SegmentTypes = SegmentTypes.Any;
                    searchInteractionFilter.IndividualId = TrackerPlugIn.ICUserInfo.IndividualId;

                    TraceTopics.TrackerPlugin.status("Searching for interaction with id {} in the Tracker database.", _InteractionId);
                    Collection<InteractionView> interactionViewCollection = trackerSearch.SearchInteractions(searchInteractionFilter);
   
                    // Only the first match is used; if two views come back, the Id of the view at
                    // index 0 goes to every attribute.
                    if (interactionViewCollection.Count > 0)
                    {
                        TraceTopics.TrackerPlugin.status("Found interaction with id {} in the Tracker database.  The Tracker InteractionId is {}", _InteractionId, interactionViewCollection[0].Id);
   
                        //Make sure the most recent values are stored in the TrackerAttribute classes.
                        _AttributeListControl.SaveAttributeValues();
      
                        foreach (TrackerAttribute trackerAttribute in _AttributeListControl.Attributes )
                        {
                            trackerAttribute.TrackerEntityId = interactionViewCollection[0].Id;
      
                            // Empty values are skipped, so clearing a field on screen removes no
                            // stored value through this method.
                            if ( string.IsNullOrEmpty( trackerAttribute.Value ) == false )
                            {
                                TraceTopics.TrackerPlugin.status("Storing attribute value for attribute with id: {} and value: {} for interaction with id {}",trackerAttribute.TrackerAttributeTypeId, trackerAttribute.Value, _InteractionId);
                                trackerUser.AddUpdateInteractionTrackerAttribute(trackerAttribute);
                            }
                            else
                            {
                                TraceTopics.TrackerPlugin.status("NOT Storing attribute value for attribute with id: {} for interaction with id {} because the value was null or empty", trackerAttribute.TrackerAttributeTypeId, _InteractionId);
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.warning("Could not find the interaction to set the attribute values on.  Interaction with id {} is not yet in the Tracker database.", _InteractionId);

                        // Invoke runs the message box on the thread that owns the main form's
                        // handle, with the main form as its owner.
                        PrimeForm.Form.Invoke((MethodInvoker)delegate {
                            LocalizedMessageBox.Show(PrimeForm.Form, Resources.ErrorStoringInteractionAttributeValues, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);     
                        });
                    }

                    return true;
                }
                catch(Exception exception)
                {
                    TraceTopics.TrackerPlugin.exception( exception, "Caught an exception while storing the Tracker interaction attribute values." );

                    PrimeForm.Form.Invoke((MethodInvoker)delegate {
                        LocalizedMessageBox.Show(PrimeForm.Form, Resources.ErrorStoringInteractionAttributeValues, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);     
                    });
                    return false;
                }
            }
        }

        /// <summary>
        /// On key down, Escape sets a Cancel result and calls Close, which raises FormClosing and
        /// so reaches the hide path in OnFormClosing. Every other key goes to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == NativeMethods.WM_KEYDOWN || msg.Msg == NativeMethods.WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        TraceTopics.TrackerWizards.status("User hit the escape key.  Closing the QuickAddContact form.");
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose
        (
            bool disposing
        )
        {
            // The designer container is disposed only on an explicit Dispose and only when it was
            // created; the base form then disposes its own resources.
            if ( disposing && components != null )
            {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackerAttributesForm));
            this._TabControl = new System.Windows.Forms.TabControl();
            this._AttributesTabPage = new System.Windows.Forms.TabPage();
            this._AttributeListControl = new PELMEDEX.ThinClient.PlugIn.Tracker.AttributeListControl();
            this._AttributesHeaderLabel = new System.Windows.Forms.Label();
            this._FormControlsPanel.SuspendLayout();
            this._TabControl.SuspendLayout();
            this._AttributesTabPage.SuspendLayout();
            this.SuspendLayout();
            //
            // _FormControlsPanel
            //
            this._FormControlsPanel.Controls.Add(this._TabControl);
            resources.ApplyResources(this._FormControlsPanel, "_FormControlsPanel");
            //
            // _TabControl
            //
            this._TabControl.Controls.Add(this._AttributesTabPage);
            resources.ApplyResources(this._TabControl, "_TabControl");
            this._TabControl.Name = "_TabControl";
            this._TabControl.SelectedIndex = 0;
            //
            // _AttributesTabPage
            //
            this._AttributesTabPage.BackColor = System.Drawing.SystemColors.Control;
            this._AttributesTabPage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._AttributesTabPage.Controls.Add(this._AttributeListControl);
            this._AttributesTabPage.Controls.Add(this._AttributesHeaderLabel);
            resources.ApplyResources(this._AttributesTabPage, "_AttributesTabPage");
            this._AttributesTabPage.Name = "_AttributesTabPage";
            //
            // _AttributeListControl
            //
            this._AttributeListControl.AppliesToMode = PELMEDEX.IceLib.Tracker.AppliesToTypes.Accounts;
            resources.ApplyResources(this._AttributeListControl, "_AttributeListControl");
            this._AttributeListControl.Name = "_AttributeListControl";
            //
            // _AttributesHeaderLabel
            //
            this._AttributesHeaderLabel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this._AttributesHeaderLabel, "_AttributesHeaderLabel");
            this._AttributesHeaderLabel.Name = "_AttributesHeaderLabel";
            //
            // TrackerAttributesForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.HasApplyButton = false;
            this.Name = "TrackerAttributesForm";
            this._FormControlsPanel.ResumeLayout(false);
            this._TabControl.ResumeLayout(false);
            this._AttributesTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
