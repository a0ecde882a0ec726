/*
 * Adds a Tracker menu to the host's main window and opens the Tracker wizards from it.
 * AddMenuItems and RemoveMenuItems first check that PrimeForm.Form is a MainForm, then run their
 * work on that form's thread, posting it with BeginInvoke when called from another thread. Adding
 * checks the user's Tracker license, builds the items and their images, attaches five of them
 * under a top-level item with a localized label, and hooks the drop-down's Opening event. That
 * event refreshes enabled state from the connection and visibility from the user's rights each
 * time the menu opens. Each click handler shows one wizard modally and logs any failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.MainForm;
using PELMEDEX.Windows.Forms;


namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Holds the menu items, their images and the top-level label between the add call, the Opening
    /// handler and the click handlers; the Opening handler uses item fields filled by
    /// CreateMenuItems, and removal uses the label field.
    /// </summary>
    class TrackerMainMenu
    {
        // Menu item objects
        private ToolStripMenuItem _TrackerItem = null;
        private ToolStripMenuItem _AddContactItem = null;
        private ToolStripMenuItem _FindContactItem = null;
        private ToolStripMenuItem _AddOrganizationItem = null;
        private ToolStripMenuItem _FindOrganizationItem = null;
        private ToolStripMenuItem _AddLocationItem = null;


        // Images
        private Image _TrackerImage;
        private Image _AddContactImage;
        private Image _AddOrganizationImage;
        private Image _FindContactImage;
        private Image _FindOrganizationImage;
        private Image _AddLocationImage;

        /// <summary>
        /// Loaded once per instance and used both to create the top-level item and later to find
        /// and remove it, so adding and removing match on the same text.
        /// </summary>
        private string _MenuLabelTrackerMain = Localization.LoadString("MENU_ITEM_TRACKER");

        public TrackerMainMenu()
        {
        }


        /// <summary>
        /// Adds the Tracker menu items.
        /// </summary>
        public void AddMenuItems()
        {
            // The trace scope covers only this check and the dispatch; when the work is posted
            // with BeginInvoke, AddMenuItemsImpl runs later under its own scope.
            using (ScopeTrace tscope = TraceTopics.TrackerPlugin.scope())
            {
                // Check if Prime Form supports menus
                MainForm.MainForm primeFormMainFormType = PrimeFormSupportsMenus();
                if (primeFormMainFormType == null)
                {
                    TraceTopics.TrackerPlugin.status("Prime Form does not support menus, so the Tracker menu will not be loaded.");
                    return;
                }

                if (primeFormMainFormType.InvokeRequired == true)
                {
                    // BeginInvoke returns without waiting, so when called from a background thread
                    // this method returns before any menu item exists.
                    primeFormMainFormType.BeginInvoke(new MethodInvoker(AddMenuItemsImpl));
                }
                else
                {
                    AddMenuItemsImpl();
                }
            }
        }

        /// <summary>
        /// Removes the Tracker menu items.
        /// </summary>
        public void RemoveMenuItems()
        {
            // Check if Prime Form supports menus
            MainForm.MainForm primeFormMainFormType = PrimeFormSupportsMenus();
            if (primeFormMainFormType == null)
            {
                return;
            }

            if (primeFormMainFormType.InvokeRequired == true)
            {
                // The return keeps the removal from also running on the calling thread; the posted
                // call does it on the form's thread.
                primeFormMainFormType.BeginInvoke(new MethodInvoker(RemoveMenuItemsImpl));
                return;
            }

            RemoveMenuItemsImpl();
        }


        private void CreateMenuItems()
        {
            // When reached from another thread this posts itself and returns at once, so the
            // fields are filled only when the posted call runs on the form's thread; called from
            // AddMenuItemsImpl on the form's thread it runs straight through.
            if (PrimeForm.Form.InvokeRequired == true)
            {
                PrimeForm.Form.BeginInvoke(new MethodInvoker(CreateMenuItems));
                return;
            }

            // Create menu items
            _TrackerItem = new ToolStripMenuItem(Localization.LoadString("MENU_ITEM_TRACKER"));
            // ELLIPSES is appended to each item that opens a wizard; the Tracker item text has
            // none.
            _AddContactItem = new ToolStripMenuItem(Localization.LoadString("MENU_ITEM_ADD_CONTACT") + Localization.LoadString("ELLIPSES"));
            _FindContactItem = new ToolStripMenuItem(Localization.LoadString("MENU_ITEM_FIND_CONTACT") + Localization.LoadString("ELLIPSES"));
            _AddOrganizationItem = new ToolStripMenuItem(Localization.LoadString("MENU_ITEM_ADD_ORGANIZATION") + Localization.LoadString("ELLIPSES"));
            _FindOrganizationItem = new ToolStripMenuItem(Localization.LoadString("MENU_ITEM_FIND_ORGANIZATION") + Localization.LoadString("ELLIPSES"));
            _AddLocationItem = new ToolStripMenuItem(Localization.LoadString("MENU_ITEM_ADD_LOCATION") + Localization.LoadString("ELLIPSES"));

            // Set item event handlers
            _FindContactItem.Click += new EventHandler(_FindContactItem_Click);
            _FindOrganizationItem.Click += new EventHandler(_FindOrganizationItem_Click);
            _AddOrganizationItem.Click += new EventHandler(_AddOrganizationItem_Click);
            _AddContactItem.Click += new EventHandler(_AddContactItem_Click);
            _AddLocationItem.Click += new EventHandler(_AddLocationItem_Click);

            // Set images
            LoadImages();
            _TrackerItem.Image = _TrackerImage;
            _AddContactItem.Image = _AddContactImage;
            _FindContactItem.Image = _FindContactImage;
            _AddOrganizationItem.Image = _AddOrganizationImage;
            _FindOrganizationItem.Image = _FindOrganizationImage;
            _AddLocationItem.Image = _AddLocationImage;
        }

        private void AddMenuItemsImpl()
        {
            using (ScopeTrace tscope = TraceTopics.TrackerPlugin.scope("TrackerMainMenu.AddMenuItems"))
            {
                // Quit if user doesn't have a Tracker license
                if (TrackerPlugIn.HasTrackerLicense() == false)
                {
                    TraceTopics.TrackerPlugin.verbose("Tracker menu items will not be added because {} does not have a Tracker license.", ConnManager.User);
                    return;
                }

                // Check if Prime Form supports menus (again)
                MainForm.MainForm primeFormMainFormType = PrimeFormSupportsMenus();
                if (primeFormMainFormType == null)
                {
                    return;
                }

                // Create the menu items
                CreateMenuItems();

                // Get main menu item
                ToolStripMenuItem trackerMenuItem = primeFormMainFormType.AddMainMenuItem(_MenuLabelTrackerMain);
                // A null from AddMainMenuItem ends the add before the drop-down items or the
                // Opening handler are attached.
                if (trackerMenuItem == null)
                {
                    TraceTopics.TrackerPlugin.status("Could not get main menu item.  Tracker menu will not be loaded.");
                    return;
                }

                // Set menu tag and name
                TraceTopics.TrackerPlugin.note("Setting menu tag to TRACKER_MENU");
                // The tag marks the top-level item with fixed text, while its Name carries the
                // localized label.
                trackerMenuItem.Tag = "TRACKER_MENU";
                TraceTopics.TrackerPlugin.note("Setting menu name to {}",_MenuLabelTrackerMain);
                trackerMenuItem.Name = _MenuLabelTrackerMain;

                // Add Tracker menu items
                TraceTopics.TrackerPlugin.status("Adding Tracker menu items.");
                // The array order is the drop-down order: Find Contact, Add Contact, Find
                // Organization, Add Organization, Add Location. _TrackerItem is not in this list.
                trackerMenuItem.DropDownItems.AddRange(
                    new ToolStripMenuItem[]
                    {
                        _FindContactItem,
                        _AddContactItem,
                        _FindOrganizationItem,
                        _AddOrganizationItem,
                        _AddLocationItem,
                    }
                );

                // Because enabled and visible state is set on each opening rather than here, it
                // follows the connection and the rights as they are at the moment the user opens
                // the menu.
                trackerMenuItem.DropDown.Opening += new CancelEventHandler(MainMenuDropDown_Opening);
            }
        }

        /// <summary>
        /// Enabled state and visibility are set independently: a connection that is not up greys
        /// out every item, while rights decide which add items are shown at all. The two find items
        /// are never hidden here. Since e.Cancel is never set, the drop-down still opens after an
        /// exception.
        /// </summary>
        private void MainMenuDropDown_Opening(object sender, CancelEventArgs e)
        {
            using (ScopeTrace tscope = TraceTopics.TrackerPlugin.scope())
            {
                try
                {

                    // Any exception from reading the session or the rights is caught below and
                    // only logged, so items not yet updated keep their previous state.
                    if (ConnManager.IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
                    {
                        TraceTopics.TrackerPlugin.status("Connection is UP, Tracker menu items will be enabled.");

                        _TrackerItem.Enabled = true;
                        _AddContactItem.Enabled = true;
                        _FindContactItem.Enabled = true;
                        _AddOrganizationItem.Enabled = true;
                        _FindOrganizationItem.Enabled = true;
                        _AddLocationItem.Enabled = true;
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.status("Connection is NOT UP, Tracker menu items will be disabled.");

                        _TrackerItem.Enabled = false;
                        _AddContactItem.Enabled = false;
                        _FindContactItem.Enabled = false;
                        _AddOrganizationItem.Enabled = false;
                        _FindOrganizationItem.Enabled = false;
                        _AddLocationItem.Enabled = false;
                    }

                    // The administration right stands in for either add right; for example, a user
                    // with CanAddIndividuals false but CanPerformTrackerAdministration true still
                    // sees Add Contact.
                    bool canAddContacts = (TrackerPlugIn.TrackerRights.CanAddIndividuals || TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration);
                    bool canAddOrgLoc = (TrackerPlugIn.TrackerRights.CanAddOrganizations || TrackerPlugIn.TrackerRights.CanPerformTrackerAdministration);

                    TraceTopics.TrackerPlugin.status("Setting visibility of AddContact menu item to {} based on the CanAddIndividuals and CanPerformTrackerAdministration rights.",canAddContacts);
                    _AddContactItem.Visible = canAddContacts;

                    TraceTopics.TrackerPlugin.status("Setting visibility of AddOrganization and AddLocation menu items to {} based on the CanAddOrganizations and CanPerformTrackerAdministration rights.", canAddOrgLoc);
                    // Organization and location adding share one rights check, so both items are
                    // shown or hidden together.
                    _AddOrganizationItem.Visible = canAddOrgLoc;
                    _AddLocationItem.Visible = canAddOrgLoc;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
            }
        }

        private void RemoveMenuItemsImpl()
        {
            // Uses the same cast as PrimeFormSupportsMenus; if the form is not a MainForm nothing
            // is removed.
            MainForm.MainForm primeFormMainFormType = PrimeForm.Form as MainForm.MainForm;
            if (primeFormMainFormType == null)
            {
                return;
            }


            // The top-level item is found by the label loaded in the constructor, the same field
            // passed to AddMainMenuItem when it was added.
            primeFormMainFormType.RemoveMainMenuItem(_MenuLabelTrackerMain);
        }

        /// <summary>
        /// Returns null when the host's form is not a MainForm; each caller treats null as no menu
        /// support and stops.
        /// </summary>
        private MainForm.MainForm PrimeFormSupportsMenus()
        {
            return PrimeForm.Form as MainForm.MainForm;
        }


        /// <summary>
        /// Shows the Add Organization wizard modally; ShowDialog blocks this handler until the
        /// wizard closes. The other four click handlers follow the same steps with their own wizard
        /// and error text.
        /// </summary>
        private void _AddOrganizationItem_Click(object sender, EventArgs e)
        {
            using (ScopeTrace tscope = TraceTopics.TrackerPlugin.scope("_AddOrganizationItem_Click"))
            {
                Point pt;
                AddOrganizationWizardForm form;

                try
                {
                    form = new AddOrganizationWizardForm();
                    form.StartPosition = FormStartPosition.Manual;
                    form.TopMost = false;
                    // Places the wizard's top-left corner 100 pixels right of and below the main
                    // form's; a main form at (200, 150) gives a wizard at (300, 250). The Manual
                    // StartPosition set above is what makes this Location take effect.
                    pt = new Point(PrimeForm.Form.Location.X + 100, PrimeForm.Form.Location.Y + 100);
                    form.Location = pt;

                    form.ShowDialog();
                }
                catch (Win32Exception ex)
                {
                    // A Win32Exception is only traced; unlike other exceptions it shows the user
                    // no message box.
                    TraceTopics.TrackerPlugin.exception(ex);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "An exception was caught while the AddOrganization Wizard was running.");
                    // Showing the message box is guarded too, so a failure there is traced and
                    // nothing escapes the click handler into the menu's event dispatch.
                    try
                    {
                        LocalizedMessageBox.Show(Resources.ErrorAddOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch (Exception ex2)
                    {
                        TraceTopics.TrackerPlugin.exception(ex2, "An exception was caught while trying to alert the user about the *last* exception while the AddOrganization Wizard was running.");
                    }
                }
            }
        }

        private void _AddLocationItem_Click(object sender, EventArgs e)
        {
            using (ScopeTrace tscope = TraceTopics.TrackerPlugin.scope("_AddLocationItem_Click"))
            {
                Point pt;
                AddLocationWizardForm form;

                try
                {
                    // Same steps as _AddOrganizationItem_Click, with the location wizard and its
                    // own error resource.
                    form = new AddLocationWizardForm();
                    form.StartPosition = FormStartPosition.Manual;
                    form.TopMost = false;
                    pt = new Point(PrimeForm.Form.Location.X + 100, PrimeForm.Form.Location.Y + 100);
                    form.Location = pt;
                    form.ShowDialog();
                }
                catch (Win32Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "An exception was caught while the AddLocation Wizard was running.");
                    try
                    {
                        LocalizedMessageBox.Show(Resources.ErrorAddLocationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch (Exception ex2)
                    {
                        TraceTopics.TrackerPlugin.exception(ex2, "An exception was caught while trying to alert the user about the *last* exception while the AddLocation Wizard was running.");
                    }
                }
            }
        }

        private void _AddContactItem_Click(object sender, EventArgs e)
        {
            using (ScopeTrace tscope = TraceTopics.TrackerPlugin.scope("_AddContactItem_Click"))
            {
                Point pt;
                AddContactWizardForm form;
                try
                {
                    // Same steps as the other add handlers; the contact wizard is created without
                    // arguments.
                    form = new AddContactWizardForm();
                    form.StartPosition = FormStartPosition.Manual;
                    form.TopMost = false;
                    pt = new Point(PrimeForm.Form.Location.X + 100, PrimeForm.Form.Location.Y + 100);
                    form.Location = pt;
                    form.ShowDialog();
                }
                catch (Win32Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "An exception was caught while the AddContact Wizard was running.");
                    try
                    {
                        LocalizedMessageBox.Show(Resources.ErrorAddContactWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch (Exception ex2)
                    {
                        TraceTopics.TrackerPlugin.exception(ex2, "An exception was caught while trying to alert the user about the *last* exception while the AddContact Wizard was running.");
                    }
                }
            }

        }

        private void _FindContactItem_Click(object sender, EventArgs e)
        {
            using (ScopeTrace tscope = TraceTopics.TrackerPlugin.scope("_FindContactItem_Click"))
            {
                Point pt;
                FindContactWizardForm form;

                try
                {
                    // Unlike the add wizards, the find wizards take a constructor argument, passed
                    // here as false.
                    form = new FindContactWizardForm(false);
                    form.StartPosition = FormStartPosition.Manual;
                    form.TopMost = false;
                    pt = new Point(PrimeForm.Form.Location.X + 100, PrimeForm.Form.Location.Y + 100);
                    form.Location = pt;
                    form.ShowDialog();
                }
                catch (Win32Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "An exception was caught while the FindContact Wizard was running.");
                    try
                    {
                        LocalizedMessageBox.Show(Resources.ErrorFindContactWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch (Exception ex2)
                    {
                        TraceTopics.TrackerPlugin.exception(ex2, "An exception was caught while trying to alert the user about the *last* exception while the FindContact Wizard was running.");
                    }
                }
            }
        }

        private void _FindOrganizationItem_Click(object sender, EventArgs e)
        {
            using (ScopeTrace tscope = TraceTopics.TrackerPlugin.scope("_FindOrganizationItem_Click"))
            {
                Point pt;
                FindOrganizationWizardForm form;

                try
                {
                    // Same steps as _FindContactItem_Click, with the organization wizard and its
                    // own error resource.
                    form = new FindOrganizationWizardForm(false);
                    form.StartPosition = FormStartPosition.Manual;
                    form.TopMost = false;
                    pt = new Point(PrimeForm.Form.Location.X + 100, PrimeForm.Form.Location.Y + 100);
                    form.Location = pt;
                    form.ShowDialog();
                }
                catch (Win32Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex);
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "An exception was caught while the FindOrganization Wizard was running.");
                    try
                    {
                        LocalizedMessageBox.Show(Resources.ErrorFindOrganizationWizardGeneral, Resources.ErrorCaptionTrackerError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch (Exception ex2)
                    {
                        TraceTopics.TrackerPlugin.exception(ex2, "An exception was caught while trying to alert the user about the *last* exception while the FindOrganization Wizard was running.");
                    }
                }
            }
        }


        /// <summary>
        /// Loads the images from the resource.  If an error occurs or an image does not exist, its variable will be null.
        /// </summary>
        private void LoadImages()
        {
            // These are manifest resource names, the default namespace followed by the folder and
            // file name joined with dots; renaming or moving a file changes the name and the
            // lookup then finds nothing. The Tracker image comes from an .ico file, the others
            // from .png files.
            _TrackerImage = LoadImageFromRes("PELMEDEX.ThinClient.PlugIn.Tracker.Res.TrackerClient.ico");
            _AddContactImage = LoadImageFromRes("PELMEDEX.ThinClient.PlugIn.Tracker.Res.AddContact.png");
            _AddOrganizationImage = LoadImageFromRes("PELMEDEX.ThinClient.PlugIn.Tracker.Res.AddOrganization.png");
            _FindContactImage = LoadImageFromRes("PELMEDEX.ThinClient.PlugIn.Tracker.Res.FindContact.png");
            _FindOrganizationImage = LoadImageFromRes("PELMEDEX.ThinClient.PlugIn.Tracker.Res.FindOrganization.png");
            _AddLocationImage = LoadImageFromRes("PELMEDEX.ThinClient.PlugIn.Tracker.Res.AddLocation.png");
        }

        private Image LoadImageFromRes(string strResource)
        {
            try
            {
                Image returnImage = null;
                // GetManifestResourceStream returns null rather than throwing when no resource has
                // this name, which is why the null check below is needed.
                Stream imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResource);
                if (imageStream != null)
                {
                    returnImage = Bitmap.FromStream(imageStream);
                }
                else
                {
                    TraceTopics.TrackerPlugin.warning("Can't find image {}", strResource);
                }
                return returnImage;
            }
            catch (Exception ex)
            {
                // The catch covers one image only; LoadImages calls this once per image, so a
                // failure on one still lets the others load.
                TraceTopics.TrackerPlugin.exception(ex, "Caught exception while trying to load the Tracker menu images from the resource.  Some (or all) images might be unavailable.");
                return null;
            }
        }
    }
}
