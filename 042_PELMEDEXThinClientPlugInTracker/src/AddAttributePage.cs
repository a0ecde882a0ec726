/*
 * A wizard page that hosts one attribute list control, set to the applies-to mode passed to the
 * constructor. Moving next or back first tries to save the attribute values. If the save returns
 * false or throws, navigation is cancelled with a resource message. Reset asks the control to
 * reset itself and only traces a failure. InitializeComponent must run before the mode is
 * assigned, because it creates the control and gives it an Organization default.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.WizardTemplate;
using PELMEDEX.IceLib.Tracker;
// using PELMEDEX.ThinClient.Interactions.TrackerObjects;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class AddAttributePage : InternalWizardPage
    {
        /// <summary>
        /// Assigned to WizardPageID in the constructor, and public so other code can refer to this
        /// page by the same value.
        /// </summary>
        public static readonly string PageId = "AttributePage";

        /// <summary>
        /// Kept so the mode given at construction can be copied onto the list control.
        /// </summary>
        private AppliesToTypes _AppliesToMode;

        private IContainer components;
        private AttributeListControl _AttributeListControl;

        public AddAttributePage(AppliesToTypes mode)
        {
            TraceTopics.TrackerWizards.status("Initializing the AddAttributePage page.");

            // This creates _AttributeListControl, so it must run before the mode is assigned below
            // or that line would hit a null field.
            InitializeComponent();

            base.WizardPageID = PageId;
            base.WizardNext += new WizardPageEventHandler(AddAttributePage_WizardNext);
            base.WizardBack += new WizardPageEventHandler(AddAttributePage_WizardBack);
            _AppliesToMode = mode;
            // Replaces the Organization default set in InitializeComponent with the caller's mode.
            _AttributeListControl.AppliesToMode = _AppliesToMode;
        }

        /// <summary>
        /// Expose Attribute list control for data analysis.
        /// </summary>
        public AttributeListControl AttributeListControl
        {
            get { return _AttributeListControl; }
        }

        /// <summary>
        /// A false result or an exception from the control is only traced, never rethrown, so the
        /// caller gets no signal that the reset failed.
        /// </summary>
        public void Reset()
        {
            using (TraceTopics.TrackerWizards.scope("Reset"))
            {
                try
                {
                    //Inform the control to reset itself
                    bool ok = _AttributeListControl.Reset();

                    if (!ok)
                    {
                        TraceTopics.TrackerWizards.warning("Could not reset attributes in the attribute list control.  NOT closing wizard.");
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerWizards.exception(exception, "An error occurred while resetting the attributes in the attribute list control.  NOT closing wizard.");
                }
            }
        }

        #region "WizardPage events"

        /// <summary>
        /// Handles the transition between pages
        /// </summary>
        private void AddAttributePage_WizardNext(object sender, WizardPageEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("AddAttributePage_WizardNext"))
            {
                //Attempt to commit the attributes to the database
                try
                {
                    // A false result cancels the move, so the page stays open with the error
                    // reason.
                    bool ok = _AttributeListControl.SaveAttributeValues();

                    if (!ok)
                    {
                        e.Cancel = true;
                        e.CancelReason = Resources.ErrorSavingTrackerAttributes;
                    }
                }
                catch (Exception exception)
                {
                    // An exception is handled like a false result, with the same cancel reason, so
                    // the user sees one message either way.
                    TraceTopics.TrackerWizards.exception(exception, "An error was encountered while attempting to advance to the next page.  NOT switching to next page.");
                    e.Cancel = true;
                    e.CancelReason = Resources.ErrorSavingTrackerAttributes;
                }
            }
        }

        private void AddAttributePage_WizardBack(object sender, WizardPageEventArgs e)
        {
            using (TraceTopics.TrackerWizards.scope("AddAttributePage_WizardBack"))
            {
                //Attempt to commit the attributes to the database
                try
                {
                    // Going back also requires a successful save, so the page cannot be left in
                    // either direction with unsaved values.
                    bool ok = _AttributeListControl.SaveAttributeValues();

                    if (!ok)
                    {
                        e.Cancel = true;
                        e.CancelReason = Resources.ErrorSavingTrackerAttributes;
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.TrackerWizards.exception(exception, "An error was encountered while attempting to go to the previous page.  NOT switching to previous page.");
                    e.Cancel = true;
                    e.CancelReason = Resources.ErrorSavingTrackerAttributes;
                }
            }
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so it can still be null here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddAttributePage));
            _AttributeListControl = new AttributeListControl();
            this.SuspendLayout();
            resources.ApplyResources(this.Banner, "Banner");
            _AttributeListControl.AppliesToMode = AppliesToTypes.Organization;
            resources.ApplyResources(_AttributeListControl, "_AttributeListControl");
            _AttributeListControl.Name = "_AttributeListControl";
            this.Controls.Add(_AttributeListControl);
            this.Name = "AddAttributePage";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(_AttributeListControl, 0);
            this.Controls.SetChildIndex(this.Banner, 0);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
