/*
 * Adds "add" and "find" Tracker contact entries to a contact-resolution tool strip menu, but only
 * when the user holds a Tracker license. The contact chosen in either entry's wizard dialog is
 * passed back to the menu manager. LoadMenuItems stores that manager in a field, and both click
 * handlers use it later, so their Resolve calls depend on a licensed load having run first.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.MainForm;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Used to add menu items to a tool strip menu.
    /// </summary>
    public class TrackerContactResolutionToolStripMenuContent : IContactResolutionToolStripMenuContent
    {
        #region Private Fields

        private static readonly object syncRoot = new object();
        
        /// <summary>
        /// Set only on the licensed path of LoadMenuItems; both click handlers call Resolve on it.
        /// </summary>
        private IContactResolutionToolStripMenuManager _MenuManager;

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the number of menu items added: 2 with a license, 0 without; a separator, when
        /// added, is not counted.
        /// </summary>
        public int LoadMenuItems(IContactResolutionToolStripMenuManager menuManager, bool needSeparator)
        {
            using (TraceTopics.TrackerPlugin.scope("LoadMenuItems"))
            {
                int retVal = 0;

                if (TrackerPlugIn.HasTrackerLicense())
                {
                    _MenuManager = menuManager;

                    var addMenuItem = new ToolStripMenuItem();
                    addMenuItem.Text = Localization.LoadString("ADD_TRACKER_CONTACT");

                    var findMenuItem = new ToolStripMenuItem();
                    findMenuItem.Text = Localization.LoadString("FIND_TRACKER_CONTACT");
                    
                    addMenuItem.Click += _MenuItem_AddTrackerContact_Click;
                    findMenuItem.Click += _MenuItem_FindTrackerContact_Click;

                    // The separator is handed to the manager before either item, so it comes first
                    // in the order they are added.
                    if (needSeparator)
                    {
                        TraceTopics.TrackerPlugin.note("Adding separator.");

                        var separator = new ToolStripSeparator();
                        menuManager.AddSeparator(separator);
                    }

                    TraceTopics.TrackerPlugin.note("Adding AddTrackerContact menu item");
                    menuManager.AddMenuItem(addMenuItem);
                    retVal += 1;

                    TraceTopics.TrackerPlugin.note("Adding FindTrackerContact menu item");
                    menuManager.AddMenuItem(findMenuItem);
                    retVal += 1;
                }
                else
                {
                    // Nothing is added and no manager is stored on this path, so the method
                    // returns 0.
                    TraceTopics.TrackerPlugin.status("User {} does not have a Tracker license.  Tracker menu items will not be loaded.", ConnManager.User);
                }

                return retVal;    
            }
        }

        #endregion

        #region Private Methods

        void _MenuItem_FindTrackerContact_Click(object sender, EventArgs e)
        {
            var findContactForm = new FindContactWizardForm(true) {StartPosition = FormStartPosition.CenterParent};
            
            // ShowDialog blocks until the wizard closes; only an OK result leads to resolution.
            if (findContactForm.ShowDialog() == DialogResult.OK)
            {
                // The found contact is copied into a new Individual with only its id and first and
                // last names; the middle name is always empty and IsPrivate always false, whatever
                // the found record holds.
                var oldIndividual = new Individual();

                oldIndividual.IndividualId = findContactForm.Individual.Id;
                oldIndividual.FirstName = findContactForm.Individual.FirstName;
                oldIndividual.LastName = findContactForm.Individual.LastName;
                oldIndividual.MiddleName = string.Empty;
                oldIndividual.IsPrivate = false;

                _MenuManager.Resolve(oldIndividual);
            }
        }

        private void _MenuItem_AddTrackerContact_Click(object sender, EventArgs e)
        {
            var addForm = new AddContactWizardForm() { StartPosition = FormStartPosition.CenterParent };

            if (addForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Unlike the find handler, this passes the wizard's own Individual to Resolve
                    // unchanged.
                    _MenuManager.Resolve(addForm.Individual);    
                }
                catch(ArgumentNullException ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Caught ArgumentNullException while trying to resolve Contact.");
                    LocalizedMessageBox.Show(string.Format("{0}\r\n{1}", Localization.LoadString("ERROR_COULD_NOT_RESOLVE_CONTACT"), ex.Message));
                }
            }
        }
        
        #endregion
    }
}
