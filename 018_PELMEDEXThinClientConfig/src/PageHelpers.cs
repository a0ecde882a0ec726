namespace PELMEDEX.ThinClient.Config
{
    using System;
using System.Collections;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Docking;
    using PELMEDEX.ThinClient.Resources;
    using PELMEDEX.ThinClient.ClientLib;
    using PELMEDEX.ThinClient.Config.DataHelper;

    /// <summary>
    /// This class provides methods and data for the ClientConfig.AddCategoryPageControl
    /// </summary>
    public class PageHelpers
    {
        /// <summary>
        /// This is the method that runs the page management dialog
        /// </summary>
        /// <param name="DockAreaToManage">the dock area that must be passed in, as the
        /// page management dialog wants to know about this information.</param>
        public static bool RunClientPageManagementDialog(ClientDockArea DockAreaToManage, ClientDockZoneTabControl InitialDockZone)
        {
            // Stays false only when an exception is thrown before the dialog has closed. A failure
            // while activating a page still returns true.
            bool result = false;
            try
            {
                // The trace scope wraps the whole dialog lifetime, so its messages are grouped
                // under this method's name.
                using (TraceTopics.UserSettings.scope("PageHelpers.RunClientPageManagementDialog"))
                {
            TraceTopics.UserSettings.verbose("Creating the client page management dialog.");
            ClientPageDlg dlg = new ClientPageDlg(DockAreaToManage, InitialDockZone);

            TraceTopics.UserSettings.verbose("Showing the client page management dialog.");
            // Modal: this blocks until the user closes the dialog, so ClientPagesAdded is read
            // only after all additions are final.
            dlg.ShowDialog();

            // Set before activation, so true means "the dialog ran", not "a page was activated".
            result = true;

            // With no pages added (null or empty list), no page is activated and the dock area is
            // left as it was.
            if ((dlg.ClientPagesAdded != null) && (dlg.ClientPagesAdded.Count > 0))
            {
                // The last element is taken, so when several pages were added in one session only
                // the most recently added one is activated.
                PageDescription description = dlg.ClientPagesAdded.Item(dlg.ClientPagesAdded.Count - 1);

                TraceTopics.UserSettings.verbose("Activating the page with the description '{}'", description.ToString());
                // The description object itself is the lookup tag, so it has to be the same tag
                // the dock area holds for that page.
                DockAreaToManage.ActivateDockZoneItemForTag(description);
            }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, so callers never see it and only get the
                // return value.
                TraceTopics.UserSettings.exception(e, "Exception caught in RunClientPageManagementDialog");
            }

            return result;
        }

    }

    /// <summary>
    /// Add accepts only non-null IConfigClientPageCategoryInfo2 instances, so Item's cast never
    /// yields null for an element inserted through Add.
    /// </summary>
    public class IConfigClientPageCategoryInfo2ArrayList : ArrayList
    {
        public override int Add(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value", "items in an IConfigClientPageCategoryInfo2ArrayList ArrayList cannot be null");
            }
            if (!(value is IConfigClientPageCategoryInfo2))
            {
                throw new ArgumentException("Elements in a IConfigClientPageCategoryInfo2ArrayList must be of type IConfigClientPageCategoryInfo2");
            }
            return base.Add(value);
        }

        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from the base indexer.
        /// </summary>
        public IConfigClientPageCategoryInfo2 Item(int index)
        {
            return (base[index] as IConfigClientPageCategoryInfo2);
        }
    }
    /// <summary>
    /// Add rejects null and any object that is not an IConfigClientPageInfo2, so the list holds one
    /// element type.
    /// </summary>
    public class IConfigClientPageInfo2ArrayList : ArrayList
    {
        public override int Add(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value", "items in an IConfigClientPageInfo2ArrayList ArrayList cannot be null");
            }
            if (!(value is IConfigClientPageInfo2))
            {
                throw new ArgumentException("Elements in a IConfigClientPageInfo2ArrayList must be of type IConfigClientPageInfo2");
            }
            return base.Add(value);
        }

        public IConfigClientPageInfo2 Item(int index)
        {
            return (base[index] as IConfigClientPageInfo2);
        }
    }

    /// <summary>
    /// A base window that performs a task that can update the progress bar
    /// indicating how far the task has completed
    /// </summary>
    internal class Progress : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ProgressBar percent;
        private System.Windows.Forms.Label doingWhat;

        public Progress()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Null when the designer created no components needing disposal.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Looks up the string from the resource string table and displays it 
        /// </summary>
        /// <param name="ResourceID">Resource string ID</param>
        /// <param name="PercentDone">A value between 0 and 100 to indicate progress</param>
        public void SetStatusFromRsrcString(string ResourceID, int PercentDone)
        {
            // Passes the loaded string straight on, and SetStatus shows a null result as blank
            // text.
            SetStatus(Localization.LoadString(ResourceID), PercentDone);
        }

        /// <summary>
        /// Displays the string in the status area.
        /// </summary>
        /// <param name="DisplayStr">Displayable string</param>
        /// <param name="PercentDone">A value between 0 and 100 to indicate progress</param>
        public void SetStatus(string DisplayStr, int PercentDone)
        {
            // A null status is shown as blank text rather than passed to the label.
            if (DisplayStr == null) 
            {
                DisplayStr = "";
            }

            doingWhat.Text = DisplayStr;
            // Refresh repaints at once, so the text updates even while a long task keeps the
            // message loop busy.
            doingWhat.Refresh();

            // Clamped because ProgressBar.Value throws ArgumentOutOfRangeException outside
            // Minimum..Maximum. With the default 0..100, -5 shows 0 and 150 shows 100.
            if (PercentDone < percent.Minimum) 
            {
                percent.Value = percent.Minimum;
            } 
            else if (PercentDone > percent.Maximum) 
            {
                percent.Value = percent.Maximum;
            } 
            else 
            {
                percent.Value = PercentDone;
            }
    
            // Repainted immediately for the same reason as the label.
            percent.Refresh();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Progress));
            this.percent = new System.Windows.Forms.ProgressBar();
            this.doingWhat = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // percent
            // 
            resources.ApplyResources(this.percent, "percent");
            this.percent.Name = "percent";
            // 
            // doingWhat
            // 
            resources.ApplyResources(this.doingWhat, "doingWhat");
            this.doingWhat.Name = "doingWhat";
            // 
            // Progress
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.doingWhat);
            this.Controls.Add(this.percent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Progress";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
        #endregion
     }
}
