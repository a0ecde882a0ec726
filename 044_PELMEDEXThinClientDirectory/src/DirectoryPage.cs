using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.Client.Common;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
using PELMEDEX.ThinClient.Plugins;
// using PELMEDEX.ThinClient.Plugins.Interactions;  // binds nothing in the tree
// using PELMEDEX.ThinClient.Common.Configuration;  // binds nothing in the tree
using PELMEDEX.ThinClient.Interactions;
using Action = PELMEDEX.ThinClient.Common.Action;

namespace PELMEDEX.ThinClient.Directory
{
    /// <summary>
    /// A class to handle the workings of the directory page.
    /// </summary>
    public class DirectoryPage : DockPage, IConnManagerCallback, IUserSettingsCallback
    {
        /// <summary>
        /// Constructor for creating a directory page (that is to be embedded in the main PELMEDEX Interaction Client)
        /// with the specified <see cref="PageDescription"/> (which must point to a directory).
        /// </summary>
        /// <param name="dirDescription">The <see cref="PageDescription"/> pointing to a directory.  Cannot
        /// be null.  Cannot have a null or empty <see cref="PageDescription.PageID"/>.  Must be a directory object.
        /// </param>
        /// <exception cref="ArgumentNullException">Thrown when dirDescription is null.</exception>
        /// <exception cref="ArgumentException">Thrown when the dirDescription does not point to a directory,
        /// or when the dirDescription.PageID is null or empty string.</exception>
        public DirectoryPage(PageDescription dirDescription)
        {
            if (dirDescription == null)
            {
                throw new ArgumentNullException("DirDescription", "The page description cannot be null.");
            }

            if (!dirDescription.IsDirectory)
            {
                throw new ArgumentException("The page description does not point to a directory.", "DirDescription");
            }

            if (string.IsNullOrEmpty(dirDescription.PageID))
            {
                throw new ArgumentException("The page identifier is null or blank.", "dirDescription.PageID");
            }

            _dirDescription = dirDescription;
            // For example, a PageID of "Main" gives the root "Directory\Main\" and the button
            // order key "Directory\Main\Toolbar Button Order". This is why an empty PageID is
            // rejected: every directory page would then share one storage root.
            _storageRoot = DIRECTORY_ROOT_KEY + _dirDescription.PageID + REG_KEY_SEPERATOR;
            _toolbarButtonOrderKey = _storageRoot + TOOLBAR_BUTTON_ORDER_SUB_KEY_NAME;

            // Handlers are collected here, before CreateActions runs, because NewActions consults
            // every one of them for each action it creates.
            IList directoryActionHandlersFromPlugins =
                PluginManager.Instance().GetObjectsByType(typeof(DirectoryActionHandler));

            foreach (DirectoryActionHandler dah in directoryActionHandlersFromPlugins)
            {
                _directoryActionHandlers.Add(dah);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Cleans up resources use by the directory.
        /// </summary>
        /// <param name="disposing">Whether or not disposing is taking place.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_containedDirectoryCtrl != null)
                {
                    if (_containedDirectoryCtrl.ActionControl != null)
                    {
                        // Every handler is removed inside this block, because CreateChildControls
                        // attached them all. When _containedDirectoryCtrl is null, the page was
                        // never initialized and nothing was hooked up.
                        _containedDirectoryCtrl.ActionControl.KeyDown -= KeyDownHandler;
                    }
                    _containedDirectoryCtrl.SelectedContactChanged -= ContainedDirectoryCtrl_SelectedContactChanged;
                    _toolStrip.SettingsChanged -= Toolbar_SettingsChanged;
                    KeyDown -= KeyDownHandler;
                }

                // The subscription is made in InitializeControl, so a page that was never
                // initialized is not subscribed. Checking first avoids unsubscribing something
                // that was never added.
                if (ConnManager.IsSubscribed(this))
                {
                    ConnManager.Unsubscribe(this);
                }

                StopWatchingUserSettings();

                // An action that is in more than one collection, such as one used by both the menu
                // and the toolbar, gets Dispose called once for each collection it belongs to.
                DisposeActionsCollections();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Disposes the ActionCollection objects.
        /// </summary>
        private void DisposeActionsCollections()
        {
            if (_menuActions != null)
            {
                foreach (Action action in _menuActions)
                {
                    action.Dispose();
                }
            }

            if (_toolbarActions != null)
            {
                foreach (Action action in _toolbarActions)
                {
                    action.Dispose();
                }
            }

            if (_allActions != null)
            {
                foreach (Action action in _allActions)
                {
                    action.Dispose();
                }
            }
        }

        /// <summary>
        /// Stops watching for changes to the client's user settings.
        /// </summary>
        private void StopWatchingUserSettings()
        {
            // This is called during Dispose, so any failure is only logged and the rest of the
            // cleanup still runs.
            try
            {
                if (ConnManager.Up)
                {
                    ConnManager.UserSettings.WatchUserSettingsChanges(this, false, true);
                }
            }
            catch (Exception e)
            {
                TraceTopics.Desktop.exception(e, "While disposing DirectoryPage");
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when this instace of the client has issued a line or logged into a line.  This is a 
        /// trigger to watch for changes to the client's user settings on disk.
        /// </summary>
        /// <see cref="PELMEDEX.ThinClient.Desktop.IConnManagerCallback.NewConn"/>
        public void NewConn()
        {
            // The same page is registered again on every new connection. Unregistering in
            // StopWatchingUserSettings happens only when the connection is up.
            ConnManager.UserSettings.WatchUserSettingsChanges(this, true, true);
        }

        /// <summary>
        /// Called when the connection with the ICServer has been killed.
        /// </summary>
        /// <see cref="PELMEDEX.ThinClient.Desktop.IConnManagerCallback.ConnKilled"/>
        public void ConnKilled()
        { }

        /// <summary>
        /// Called when the connection with the ICServer is down.
        /// </summary>
        /// <see cref="PELMEDEX.ThinClient.Desktop.IConnManagerCallback.ConnDown"/>
        public void ConnDown()
        { }

        /// <summary>
        /// Called when the connection with the ICServer is up.  This is a trigger to update the visibility
        /// of the actions.
        /// </summary>
        /// <see cref="PELMEDEX.ThinClient.Desktop.IConnManagerCallback.ConnUp"/>
        public void ConnUp()
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Called when the specified configuration file has changed.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public void UserSettingsFileChanged(string fileName)
        { }

        /// <summary>
        /// Called when the specific names/value pairs in the user settings file have changed.
        /// </summary>
        /// <param name="names">The array of names that changed.</param>
        /// <param name="values">The array of values corresponding to the names that changed.</param>
        public void UserSettingsValuesChanged(string[] names, string[][] values)
        {
            UpdateVisibility();
        }

        #endregion //Event Handlers

        /// <summary>
        /// Creates the child controls for this DirectoryPage.
        /// </summary>
        /// <remarks>
        /// InitializeControl should be called after this.
        /// </remarks>
        private void CreateChildControls()
        {
            // The speed-dial control is used only on servers that report VermillionOrHigher. Older
            // servers fall back to the plain directory control, even for a speed-dial page.
            if (_dirDescription.IsSpeedDialDirectory && ConnManager.VermillionOrHigher)
            {
                _containedDirectoryCtrl = new SpeedDialControl(_dirDescription);
   
            }
            else
            {
                _containedDirectoryCtrl = new ContainedDirectoryControl(_dirDescription.PageID);              
            }
            _containedDirectoryCtrl.Control.Dock = DockStyle.Fill;
            _containedDirectoryCtrl.SelectedContactChanged += ContainedDirectoryCtrl_SelectedContactChanged;

            // Actions are created after the directory control because NewActions hands that
            // control to each DirectoryAction. The toolbar and the menus below read the
            // collections this call fills in.
            CreateActions();
            UpdateVisibility();

            _panelDivider = new Panel();
            _panelDivider.Height = 1;
            _panelDivider.BorderStyle = BorderStyle.None;
            _panelDivider.Dock = DockStyle.Bottom;
            _panelDivider.BackColor = SystemColors.ControlDark;

            _toolStrip = new ActionsToolStrip();
            _toolStrip.Name = "ToolStrip_" + _dirDescription.PageID;
            _toolStrip.Dock = DockStyle.Bottom;
            _toolStrip.ShowText = LocalSettings.GetValue(ToolbarShowTextKey, true);
            string[] defaultButtons = GetDefaultButtons();
            string[] savedButtons = GetSavedButtons();
            // The actions have to be added before DefaultButtons and SetShownButtons are applied,
            // so that the saved button ids can be matched against existing actions.
            _toolStrip.Actions.Add(_toolbarActions);
            _toolStrip.DefaultButtons = defaultButtons;
            _toolStrip.SetShownButtons(savedButtons);
            _toolStrip.SettingsChanged += Toolbar_SettingsChanged;

            FullDirectoryMenu fullMenu = new FullDirectoryMenu(_containedDirectoryCtrl, _menuActions); 
            MainDirectoryMenu mainMenu = new MainDirectoryMenu(_containedDirectoryCtrl, null);
            
            // The default item for the full directory menu should be "dial" for the new enterprise edition.
            fullMenu.SetDefaultItem(DialDefaultAction.id);
            _containedDirectoryCtrl.Menu = fullMenu;
            _containedDirectoryCtrl.MainContextMenu = mainMenu;
            
            this.Controls.Add(_containedDirectoryCtrl.Control);
            this.Controls.Add(_panelDivider);
            this.Controls.Add(_toolStrip);

            // The toolbar is still built and its settings are still saved. It is only hidden on
            // older servers.
            if (!ConnManager.VermillionOrHigher)
            {
                _toolStrip.Visible = false;
            }

            // Hook up to the key down events for the action control.
            if (_containedDirectoryCtrl.ActionControl != null)
            {
                _containedDirectoryCtrl.ActionControl.KeyDown += KeyDownHandler;
            }

            KeyDown += KeyDownHandler;
            // The toolbar comes after the directory control in the tab order.
            _toolStrip.TabIndex = 1;
        }

        /// <summary>
        /// Calls the underlying DirectoryControl's ItemDragEnter method
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The DragEventArgs for the event</param>
        public override void ItemDragEnter(object sender, DragEventArgs e)
        {
            if (_containedDirectoryCtrl != null)
            {
                _containedDirectoryCtrl.ItemDragEnter(sender, e);
            }
        }

        /// <summary>
        /// Calls the underlying DirectoryControl's ItemDragOver method
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The DragEventArgs for the event</param>
        public override void ItemDragOver(object sender, DragEventArgs e)
        {
            if (_containedDirectoryCtrl != null)
            {
                _containedDirectoryCtrl.ItemDragOver(sender, e);
            }
        }

        /// <summary>
        /// Calls the underlying DirectoryControl's ItemDragDrop method
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The DragEventArgs for the event</param>
        public override void ItemDragDrop(object sender, DragEventArgs e)
        {
            if (_containedDirectoryCtrl != null)
            {
                _containedDirectoryCtrl.ItemDragDrop(sender, e);
            }
        }

        /// <summary>
        /// Calls the underlying DirectoryControl's ItemDragHover method
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The DragEventArgs for the event</param>
        public override void ItemDragHover(object sender, DragEventArgs e)
        {
            if (_containedDirectoryCtrl != null)
            {
                _containedDirectoryCtrl.ItemDragHover(sender, e);
            }
        }

        #region IInteractionSetChooser Members

        /// <summary>
        /// Creates the child controls for this DirectoryPage and preps it for interaction.
        /// </summary>
        public override void InitializeControl()
        {
            CreateChildControls();

            // Subscribe to the connection manager, we are interested in up, down, and killed events.
            ConnManager.Subscribe(this);
            base.InitializeControl();
            _containedDirectoryCtrl.Initialize();
        }

        /// <summary>
        /// Sets the currently displayed page in the page container object to this page.
        /// </summary>
        public override void Activate()
        {
            _containedDirectoryCtrl.ActivateForDockingArchitecture();
        }

        #endregion IPanel Members

        #region Other Methods

        /// <summary>
        /// Called when the toolbar settings are changed.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">EventArgs.</param>
        private void Toolbar_SettingsChanged(object sender, EventArgs e)
        {
            LocalSettings.SetValue(ToolbarShowTextKey, _toolStrip.ShowText);
            // ShowText and the order of the shown buttons are both saved together under this
            // page's own storage root, so each directory page keeps its own layout.
            LocalSettings.SetValues(_toolbarButtonOrderKey, _toolStrip.GetShownButtons());
        }

        /// <summary>
        /// Gets a local setting key used to store whether or not the toolbar is showing button text.
        /// </summary>
        private string ToolbarShowTextKey
        {
            get
            {
                return _storageRoot + TOOLBAR_SHOW_TEXT_SUB_KEY_NAME;
            }
        }

        /// <summary>
        /// Gets a collection of saved buttons for the toolbar.  If the collection is null or is empty,
        /// the default buttons are used.
        /// </summary>
        /// <returns>A collection of string button names containing the buttons preferred by this user for
        /// the DirectoryPage's toolbar.</returns>
        private string[] GetSavedButtons()
        {
            // The sentinel is passed in as the default. Getting it back as the first value means
            // nothing was stored yet, which is different from a stored list that is empty. An
            // empty stored list is returned as it is, so the toolbar then shows no buttons.
            string[] valuesToTest = new string[] {NO_CURRENT_VALUE};
            string[] vals = LocalSettings.GetValues(_toolbarButtonOrderKey, valuesToTest);
            if ( vals == null || ( (vals.Length > 0) && (vals[0] == valuesToTest[0]) ) )
            {
                // if there was nothing found in the settings, create the savedButtons list.
                string[] defaultButtons = GetDefaultButtons();

                // Save the default buttons.
                LocalSettings.SetValues(_toolbarButtonOrderKey, defaultButtons);

                return defaultButtons;
            }
            return vals;
        }

        /// <summary>
        /// Gets the default buttons for the toolbar.
        /// </summary>
        /// <returns>A String[] containing the default buttons for the toolbar.</returns>
        private string[] GetDefaultButtons()
        {
            ArrayList defaultButtons = new ArrayList();

            // Operator consoles put call handling first: transfer, consult, voicemail and park.
            // Other clients lead with dial numbers and chat. Each "-" in the list becomes a
            // toolbar separator.
            if (ConnManager.OperatorConsole)
            {
                    defaultButtons.Add(DialDefaultAction.id);
                    defaultButtons.Add(SEPARATOR_ID);
                    defaultButtons.Add(TransferDefaultAction.id);
                    defaultButtons.Add(ConsultDefaultAction.id);
                    defaultButtons.Add(SendToVoicemailAction.id);
                    defaultButtons.Add(ParkAction.id);
                    defaultButtons.Add(SEPARATOR_ID);
                    defaultButtons.Add(EmailBusinessAction.id);
                    defaultButtons.Add(SEPARATOR_ID);
                    defaultButtons.Add(CampAction.id);
                    defaultButtons.Add(SetStatusAction.id);
                    defaultButtons.Add(SEPARATOR_ID);
                    defaultButtons.Add(PropertiesAction.id);
            }
            else
            {
                defaultButtons.Add(DialDefaultAction.id);
                defaultButtons.Add(DialBusiness.id);
                defaultButtons.Add(DialMobile.id);
                defaultButtons.Add(SEPARATOR_ID);

                defaultButtons.Add(EmailBusinessAction.id);
                defaultButtons.Add(SEPARATOR_ID);

                defaultButtons.Add(CampAction.id);
                defaultButtons.Add(CreateChatAction.id);
                defaultButtons.Add(SEPARATOR_ID);

                defaultButtons.Add(TransferDefaultAction.id);
                defaultButtons.Add(SEPARATOR_ID);

                defaultButtons.Add(PropertiesAction.id);
            }
           
            // The ids have to match the action ids that CreateActions produces, or the button
            // cannot be matched to an action.
            return (string[])defaultButtons.ToArray(typeof (string));
        }

        /// <summary>
        /// Called when the currently selected contact has changed, used to update the
        /// contact associated with the core actions.
        /// </summary>
        /// <param name="newContact">The newly selected contact.</param>
        private void ContainedDirectoryCtrl_SelectedContactChanged(ContactEntry newContact)
        {
            TraceTopics.Directory.verbose("Setting directory contact for DirectoryActions to {}", newContact);
            //NOTE: using slow method because we don't have determined that we need the faster version
            DirectoryAction.SetContact(_allActions, newContact, false);
        }

        /// <summary>
        /// Create all the actions we'll be using with this directory.
        /// </summary>
        private void CreateActions()
        {
            // Add the default dial action.
            NewActions(new DialDefaultAction(), ActionContext.Menu | ActionContext.Toolbar);

            // Create the new group actions for 4.0
            NewActions(new DialBusiness(), ActionContext.Menu | ActionContext.Toolbar);
            NewActions(new DialBusiness2(), ActionContext.Menu | ActionContext.Toolbar);
            NewActions(new DialExtension(), ActionContext.Menu | ActionContext.Toolbar);
            NewActions(new DialMobile(), ActionContext.Menu | ActionContext.Toolbar);
            NewActions(new DialHome(), ActionContext.Menu | ActionContext.Toolbar);
            NewActions(new DialHome2(), ActionContext.Menu | ActionContext.Toolbar);
            NewActions(new DialAssistant(), ActionContext.Menu | ActionContext.Toolbar);
            NewActions(new DialFax(), ActionContext.Menu | ActionContext.Toolbar);
            NewActions(new DialPager(), ActionContext.Menu | ActionContext.Toolbar);

            // Toolbar only, all contained in the SetDefaultPrimaryNumberMenu action

            ActionCollection setDefaultBusinessPhone = NewActions(new SetDefaultNumberToBusinessPhoneAction(), ActionContext.Toolbar);
            ActionCollection setDefaultBusiness2Phone = NewActions(new SetDefaultNumberToBusiness2PhoneAction(), ActionContext.Toolbar);
            ActionCollection setDefaultExtensionPhone = NewActions(new SetDefaultNumberToExtensionPhoneAction(), ActionContext.Toolbar);
            ActionCollection setDefaultHomePhone = NewActions(new SetDefaultNumberToHomePhoneAction(), ActionContext.Toolbar);
            ActionCollection setDefaultHome2Phone = NewActions(new SetDefaultNumberToHome2PhoneAction(), ActionContext.Toolbar);
            ActionCollection setDefaultMobilePhone = NewActions(new SetDefaultNumberToMobilePhoneAction(), ActionContext.Toolbar);
            ActionCollection setDefaultFaxPhone = NewActions(new SetDefaultNumberToFaxPhoneAction(), ActionContext.Toolbar);
            ActionCollection setDefaultPagerPhone = NewActions(new SetDefaultNumberToPagerPhoneAction(), ActionContext.Toolbar);
            ActionCollection setDefaultAssistantPhone = NewActions(new SetDefaultNumberToAssistantPhoneAction(), ActionContext.Toolbar);
            ActionCollection setDefaultPrimaryNumberMenu = NewActions(new SetDefaultPrimaryNumberMenu(), ActionContext.Menu);

            //
            // Create the submenu
            // 
            AddSubActions(setDefaultPrimaryNumberMenu,
                    setDefaultBusinessPhone, setDefaultBusiness2Phone, setDefaultExtensionPhone,
                    setDefaultHomePhone, setDefaultHome2Phone, setDefaultMobilePhone, setDefaultFaxPhone,
                    setDefaultPagerPhone, setDefaultAssistantPhone);

            // Email
            ActionCollection separator3 = NewActions(new SeparatorAction(), ActionContext.Menu | ActionContext.Toolbar);
            ActionCollection emailBusiness = NewActions(new EmailBusinessAction(), ActionContext.Menu | ActionContext.Toolbar);
            ActionCollection emailHome = NewActions(new EmailHomeAction(), ActionContext.Menu | ActionContext.Toolbar);
            ActionCollection emailHomeFromWorkgroup = NewActions(new EmailHomeFromWorkgroupAction(), ActionContext.Menu | ActionContext.Toolbar);
            ActionCollection emailBusinessFromWorkgroup = NewActions(new EmailBusinessFromWorkgroupAction(), ActionContext.Menu | ActionContext.Toolbar);

            // The email actions hang under the separator's submenu in this order: business before
            // home, each followed by its workgroup variant. This is a different order from the one
            // they were created in.
            AddSubActions(separator3, emailBusiness, emailBusinessFromWorkgroup, emailHome, emailHomeFromWorkgroup);
            
            // Scripting
            ActionCollection separator4 = NewActions(new SeparatorAction(), ActionContext.Menu | ActionContext.Toolbar);
            ActionCollection camp = NewActions(new CampAction(), ActionContext.Menu | ActionContext.Toolbar);
            ActionCollection createChat = NewActions(new CreateChatAction(), ActionContext.Menu | ActionContext.Toolbar);
            
            ActionCollection setStatus = NewActions(new SetStatusAction(), ActionContext.Menu | ActionContext.Toolbar);

            AddSubActions(separator4, setStatus, camp, createChat);
            
            //Properties
            ActionCollection separator6 = NewActions(new SeparatorAction(), ActionContext.Menu | ActionContext.Toolbar);
            ActionCollection properties = NewActions(new PropertiesAction(), ActionContext.Menu | ActionContext.Toolbar);
            AddSubActions(separator6, properties);
            

            ActionCollection separator5 = NewActions(new SeparatorAction(), ActionContext.Menu);
            // The transfer entries are created with the toolbar context only and reach the menu
            // solely as children of this submenu. TRANSFER_SUB_MENU is itself added as a child of
            // separator5.
            ActionCollection transferSubmenu = NewActions(new AutoHideAction(
                "TRANSFER_SUB_MENU", Localization.LoadString("TRANSFER_MENU")), ActionContext.Menu);
            AddSubActions(separator5, transferSubmenu);
            //toolbar-only transfer actions
            ActionCollection transfer = NewActions(new TransferDefaultAction(), ActionContext.Toolbar);
            ActionCollection sendToVoicemail = NewActions(new SendToVoicemailAction(), ActionContext.Toolbar);
            ActionCollection park = NewActions(new ParkAction(), ActionContext.Toolbar);
            ActionCollection consult = NewActions(new ConsultDefaultAction(), ActionContext.Toolbar);

            // Set up the hierarchy for the transfer options
            ActionCollection transferBusiness = NewActions(new TransferBusinessAction(), ActionContext.Toolbar);
            ActionCollection transferBusiness2 = NewActions(new TransferBusiness2Action(), ActionContext.Toolbar);
            ActionCollection transferMobile = NewActions(new TransferMobileAction(), ActionContext.Toolbar);
            ActionCollection transferHome = NewActions(new TransferHomeAction(), ActionContext.Toolbar);
            ActionCollection transferHome2 = NewActions(new TransferHome2Action(), ActionContext.Toolbar);
            ActionCollection transferFax = NewActions(new TransferFaxAction(), ActionContext.Toolbar);
            ActionCollection transferPager = NewActions(new TransferPagerAction(), ActionContext.Toolbar);
            ActionCollection transferAssistant = NewActions(new TransferAssistantAction(), ActionContext.Toolbar);
            // NewAutoHideAction skips the plugin handlers, so this parent can never be blocked or
            // grow extra actions. That guarantees AddSubActions its single root.
            ActionCollection transferToSubMenu = NewAutoHideAction("TRANSFER_TO_SUBMENU",
                                                                   Localization.LoadString("ACTION_TRANSFER_TO"));
            AddSubActions(transferToSubMenu, transferBusiness, transferBusiness2, transferMobile, transferHome, transferHome2, transferFax, transferPager, transferAssistant);

            // Set up the hierarchy for the consult options
            ActionCollection consultBusiness = NewActions(new ConsultBusinessAction(), ActionContext.Toolbar);
            ActionCollection consultBusiness2 = NewActions(new ConsultBusiness2Action(), ActionContext.Toolbar);
            ActionCollection consultHome = NewActions(new ConsultHomeAction(), ActionContext.Toolbar);
            ActionCollection consultHome2 = NewActions(new ConsultHome2Action(), ActionContext.Toolbar);
            ActionCollection consultMobile = NewActions(new ConsultMobileAction(), ActionContext.Toolbar);
            ActionCollection consultFax = NewActions(new ConsultFaxAction(), ActionContext.Toolbar);
            ActionCollection consultPager = NewActions(new ConsultPagerAction(), ActionContext.Toolbar);
            ActionCollection consultAssistant = NewActions(new ConsultAssistantAction(), ActionContext.Toolbar);
            ActionCollection consultToSubMenu = NewAutoHideAction("CONSULT_TO_SUBMENU", Localization.LoadString("ACTION_CONSULT_TO"));
            AddSubActions(consultToSubMenu, consultBusiness, consultBusiness2, consultMobile, consultHome, consultHome2, consultFax, consultPager, consultAssistant);
            // The transfer-to and consult-to submenus are placed inside the transfer submenu,
            // which gives three levels of menu.
            AddSubActions(transferSubmenu, transfer, sendToVoicemail, park, consult, transferToSubMenu, consultToSubMenu);

            // When the _menuActions collection is initially populated, set the invalid flag on the transfer and consult actions.
            ValidInteractionAction.SetInteraction(_menuActions, null, "");
        }

        /// <summary>
        /// Creates a new set of Actions from the single one specified and returns them in an ActionCollection.
        /// </summary>
        /// <param name="id">Identification string for the AutoHideAction</param>
        /// <param name="actionName">The name of the Action.</param>
        /// <returns>An ActionCollection containing the new Actions</returns>
        private ActionCollection NewAutoHideAction(string id, string actionName)
        {
            return new ActionCollection()
            {
                new AutoHideAction(id, actionName)
            };
        }

        /// <summary>
        /// Creates a collection of new actions from the action specified, unless the addition
        /// of a new action is cancelled at any point in the process (via the DirectoryActionHandler.OnAddingNewAction
        /// implementations in plugins).  In that case, (if the adding is cancelled at any point) this method will
        /// return null.
        /// </summary>
        /// <param name="action">The action to clone.</param>
        /// <param name="flags">The contexts for the actions i.e. for the toolbar, the menu, etc.</param>
        /// <returns>The collection of newly created <see cref="PELMEDEX.ThinClient.Common.Action"/>
        /// objects if new actions can be added; null otherwise.</returns>
        private ActionCollection NewActions(Action action, ActionContext flags)
        {
            bool allowAdd = true;
            ActionCollection result = new ActionCollection();
            // Plugins call this delegate to add extra actions alongside the one being created.
            // Each extra action goes through NewActions itself, so every handler sees it as well
            // and may add more or block it. Whatever is not blocked is appended to this call's
            // result after the original action.
            NewActionsAdder adder = (createdAction, createdFlags) => 
                {
                    ActionCollection created = NewActions(createdAction, createdFlags);
                    if (created != null)
                    {
                        result.Add(created);
                    }
                    return created;
                };
            // Every handler is called even after one has set allowAdd to false, because the flag
            // is passed by ref and a later handler can set it back. The last value written
            // decides. Actions added through the adder before a block are still registered in the
            // page collections, even when this call returns null.
            foreach (DirectoryActionHandler dah in _directoryActionHandlers)
            {
                dah.OnAddingNewAction(action, flags, ref allowAdd, adder);
            }

            // A null return means the action was blocked. AddSubActions skips null collections, so
            // a blocked child simply drops out of its submenu. A blocked parent makes
            // AddSubActions throw ArgumentNullException on its root.
            if (!allowAdd)
            {
                return null;
            }

            // The original action goes first so that AddSubActions, which requires exactly one
            // action in a root, can use result[0]. That only holds when no plugin added extras to
            // a parent action. One extra action makes Count equal 2, and AddSubActions then throws
            // ArgumentOutOfRangeException.
            result.Insert(0, action);

            // Separators are kept out of _allActions so that contact updates, visibility refreshes
            // and shortcut lookups never touch them. They still go into the toolbar and menu lists
            // so those lists keep their grouping.
            if(!(action is SeparatorAction))
                _allActions.Add(action);
            if((flags & ActionContext.Toolbar) == ActionContext.Toolbar)
                _toolbarActions.Add(action);
            if((flags & ActionContext.Menu) == ActionContext.Menu)
                _menuActions.Add(action);

            DirectoryAction dirAction = action as DirectoryAction;
            if (dirAction != null)
            {
                // _containedDirectoryCtrl must already exist at this point. CreateChildControls
                // builds it before calling CreateActions, so this ordering has to be kept.
                dirAction.Directory = _containedDirectoryCtrl;
            }

            return result;
        }

        /// <summary>
        /// Adds multiple sub ActionCollection objects to a parent ActionCollection.
        /// </summary>
        /// <param name="root">The ActionCollection that will get the sub-actions.  Cannot be null.
        /// Must have exactly one action in it (this is the action that will get
        /// the sub-actions.</param>
        /// <param name="subActionsCollection">One or more ActionCollection objects, the first Action 
        /// from each of which will be added as a SubAction to the root.</param>
        /// <exception cref="ArgumentNullException">Thrown when root or subActionsCollection
        /// is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when the root ActionCollection does not
        /// have exactly one Action in it.</exception>
        private void AddSubActions(ActionCollection root, params ActionCollection[] subActionsCollection)
        {
            if(root == null)
            {
                throw new ArgumentNullException("root");
            }

            if(subActionsCollection == null)
            {
                throw new ArgumentNullException("subActions");
            }

            // The sub-actions are attached only to root[0], so a root holding more than one action
            // is refused rather than having its extras quietly skipped.
            if(root.Count != 1)
            {
                throw new ArgumentOutOfRangeException("root");
            }

            foreach (ActionCollection subActions in subActionsCollection)
            {
                if (subActions != null)
                {
                    foreach (Action anAction in subActions)
                    {
                        root[0].SubActions.Add(anAction);
                    }
                }
            }
        }

        /// <summary>
        /// Iterates through the collection of all of our actions and updates the visibility of any
        /// DirectoryActions.  
        /// </summary>
        private void UpdateVisibility()
        {
            // Connection and settings callbacks can arrive on other threads. The refresh is
            // re-posted to the UI thread without waiting for it.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateVisibility));
                return;
            }
     
            foreach (Action action in _allActions)
            {
                DirectoryAction dirAction = action as DirectoryAction;
                if (dirAction != null)
                {
                    dirAction.UpdateVisibility();
                }
            }
        }

        /// <summary>
        /// Processes process the action key if the keyboard action matches any of the default actions keyboard actions.
        /// </summary>
        /// <param name="k">The Keys.</param>
        /// <returns>true when processing the key.</returns>
        public bool ProcessActionKey(Keys k)
        {
            using (TraceTopics.Directory.scope("DirectoryPage.ProcessActionKey(KeyEventArgs)"))
            {
                bool wasHandled = false;

                try
                {
                    // Shortcuts only run in the .NET client. In any other host this always returns
                    // false.
                    if (ProcessInfo.RunningInDotNetClient() == ProcessInfo.RIPResult.YES)
                    {
                        //
                        // No need to dial the number when in the filter bar of the directory.
                        //
                        bool surpressDialAfterFilter = false;                     
          
                        if ((k & Keys.KeyCode) == Keys.Return)
                        {
                            // if the user is in the process of filtering, pressing the return key 
                            // shouldn't activate an action.  Just pass on this key.
                            DirectoryControl tempContainedDirectoryCtrl = _containedDirectoryCtrl as DirectoryControl;

                            // Pressing Return while the filter bar has focus finishes the filter
                            // and does not dial. The key is left unhandled, so the filter bar
                            // still receives it.
                            if ((tempContainedDirectoryCtrl != null) && (tempContainedDirectoryCtrl.Table != null)
                                && (tempContainedDirectoryCtrl.Table.FilterBar != null)
                                && (tempContainedDirectoryCtrl.Table.FilterBar.HasFocus()))
                            {
                                surpressDialAfterFilter = true;
                            }
                        }                
                        else if ((k & Keys.KeyCode) == Keys.Escape)
                        {
                            DirectoryControl tempContainedDirectoryCtrl = _containedDirectoryCtrl as DirectoryControl;

                            if (tempContainedDirectoryCtrl != null)
                            {
                                if(tempContainedDirectoryCtrl.Table != null)
                                {
                                    // Escape clears the filter whenever there is a table, even if
                                    // the filter bar does not have focus. The key is then marked
                                    // handled and no action shortcut is looked up.
                                    tempContainedDirectoryCtrl.Table.ClearFilter();
                                    surpressDialAfterFilter = true;
                                    wasHandled = true;
                                }
                            }
                        }

                        if ( ! surpressDialAfterFilter)
                        {
                            foreach (Action action in _allActions)
                            {
                                // The comparison uses the full KeyData including modifiers, so
                                // Ctrl+D does not match a shortcut defined as D. Only the first
                                // matching action in creation order runs.
                                if (k == action.ShortCut)
                                {
                                    TraceTopics.Directory.status("Found action for key '{}'.  Calling PerformAction.", k.ToString());
                                    action.PerformAction();
                                    wasHandled = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.Directory.status("Not processing action key because we're not running in the Interaction Client .Net Edition.");
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.Directory.exception(e, "Exception caught processing action key for the directory page.");
                }

                TraceTopics.Directory.verbose("Return: {}", wasHandled);
                return wasHandled;
            }
        }
        
        /// <summary>
        /// Processes a KeyEventArgs, possibly calling PerformAction on a nearly-identical
        /// default action if any found that match.
        /// </summary>
        /// <remarks>
        /// This should be called directly only by those controls that do not
        /// fire KeyEventChanged events (i.e. this should not be used by the DirectoryControl
        /// which will call ProcessActionKey(Keys) itself).
        /// </remarks>
        /// <param name="e">The KeyEventArgs of the key press.</param>
        /// <returns>true when processing the key.</returns>
        public bool ProcessActionKey(KeyEventArgs e)
        {
            bool wasHandled = false;
            using (TraceTopics.Directory.scope("DirectoryPage.ProcessActionKey(KeyEventArgs)"))
            {
                if (e != null)
                {
                    // The event is marked Handled only when an action or the Escape handling
                    // actually took the key. Otherwise the key passes on normally.
                    if (ProcessActionKey(e.KeyData))
                    {
                        e.Handled = true;
                        wasHandled = true;
                    }
                }
                else
                {
                    TraceTopics.Directory.status("KeyEventArgs parameter passed in to ProcessActionKey is null.  Nothing to do.");
                }
                TraceTopics.Directory.verbose("Return: {}", wasHandled);
            }
            return wasHandled;
        }


        /// <summary>
        /// Handles the key down event from either filter text box or the directory control list view.
        /// </summary>
        /// <param name="sender">The object that sent the key press events.</param>
        /// <param name="e">KeyEventArgs.</param>
        private void KeyDownHandler(object sender, KeyEventArgs e)
        {
            using (TraceTopics.Directory.scope())
            {
                // Check to see if the pressed key should result in the execution of an Action forcefully.
                ProcessActionKey(e);
            }
        }

        #endregion


        #region Private Fields

        /// <summary>
        /// Root storage key
        /// </summary>
        private readonly string _storageRoot;

        /// <summary>
        /// Setting for which toolbar buttons are displayed.
        /// </summary>
        private readonly string _toolbarButtonOrderKey;

        private IContainedDirectoryControl _containedDirectoryCtrl;

        private readonly ActionCollection _toolbarActions = new ActionCollection();
        private readonly ActionCollection _menuActions = new ActionCollection();
        private readonly ActionCollection _allActions = new ActionCollection();

        private readonly List<DirectoryActionHandler> _directoryActionHandlers = new List<DirectoryActionHandler>();

        private readonly PageDescription _dirDescription;

        private Panel _panelDivider;
        private ActionsToolStrip _toolStrip;

        #endregion

        #region Constants

        /// <summary>
        /// Value to indiacate there is no current value
        /// </summary>
        private const string NO_CURRENT_VALUE = "no_current_value";

         /// <summary>
        /// StorageKey for customer's current button order in the toolbar.
        /// </summary>
        private const string TOOLBAR_BUTTON_ORDER_SUB_KEY_NAME = "Toolbar Button Order";

        /// <summary>
        /// Storage key for whether or not the toolbar shows button text.
        /// </summary>
        private const string TOOLBAR_SHOW_TEXT_SUB_KEY_NAME = "Toolbar Show Text";

        /// <summary>
        /// Separator between the parts of a storage key.
        /// </summary>
        private const string REG_KEY_SEPERATOR = "\\";

        /// <summary>
        /// Storage key for a directory page
        /// </summary>
        private const string DIRECTORY_ROOT_KEY = "Directory" + REG_KEY_SEPERATOR;

        /// <summary>
        /// Button name of a toolbar separator.
        /// </summary>
        private const string SEPARATOR_ID = "-";

        #endregion Constants
    }
}
