/*
 * Builds and maintains the workflow designer's commands, menus and toolbar buttons, and routes
 * each command to the process automation workspace. AddCommands runs once during setup. It creates
 * the fixed commands, attaches their handlers, and registers a "new" view for each workflow group
 * definition and each newable sub-definition. It also adds the Process menu and toolbar buttons.
 * It ends by disabling everything. After that, EnableCommands switches the whole set on or off,
 * and EnableCommandsForRevisionedObject sets per-item states from the selected workspace member.
 * Every method reaches commands and views through string ids built from Constants.Menus, so those
 * ids must already exist in the registries before any lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.Interactions;
// using PELMEDEX.IceLib.Services;  // binds nothing in the tree
using PELMEDEX.IceLib.People;
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Commands.Providers;
using PELMEDEX.Cafe.Interface.Commands.Standard;
using PELMEDEX.Cafe.Interface.Connection;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Services;
// using PELMEDEX.Cafe.Interface.Statuses;  // binds nothing in the tree
using PELMEDEX.Cafe.Interface.Navigation;
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace;
using PELMEDEX.ProcessAutomation.Workspace.Properties;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Base;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    /// <summary>
    /// Holds no instance state; every member works through the service references resolved in the
    /// static fields below, and none of them is ever reassigned.
    /// </summary>
    public static class CommandManager
    {
        /// <summary>
        /// Static initializers run once, on first use of the class, so these services must already
        /// be registered with ServicesManager at that point.
        /// </summary>
        private static IProcessAutomationService _ProcessAutomationService = ServicesManager.Get(typeof(IProcessAutomationService), true) as IProcessAutomationService;
        /// <summary>
        /// Command registry: Commands.Create adds a command under a string id, and the Commands
        /// indexer looks it up by that id everywhere else in this class.
        /// </summary>
        private static ICommandManagerService _CMS = ServicesManager.Get(typeof(ICommandManagerService), true) as ICommandManagerService;
        /// <summary>
        /// Its RegisteredViews are keyed by the same New_Prefix ids as the "new" commands, which is
        /// how EnableCommands reaches a view and a command with one string.
        /// </summary>
        private static IContentSpaceService _CSS = ServicesManager.Get(typeof(IContentSpaceService), true) as IContentSpaceService;
        /// <summary>
        /// Used only for RegisteredModules when the "new" views are registered in AddCommands.
        /// </summary>
        private static IApplicationService _ApplicationService = ServicesManager.Get<IApplicationService>();
        /// <summary>
        /// Used only to hook OnLoggingOut to the session's LoggingOut event.
        /// </summary>
        private static IICSessionService _SessionService = ServicesManager.Get(typeof(IICSessionService), true) as IICSessionService;

        /// <summary>
        /// Switches the designer's commands as a whole. With enable false, every group's Add
        /// command, "new" view and sub-item command is disabled, plus the 19 fixed commands listed
        /// below. With enable true, only the group and sub-item entries and Import are turned on.
        /// The other fixed commands keep whatever state EnableCommandsForRevisionedObject last gave
        /// them. All lookups use ids that AddCommands must already have created.
        /// </summary>
        public static void EnableCommands(bool enable)
        {
            // An InvalidOperationException from any lookup or setter ends the method silently, so
            // the entries after the failing one keep their previous state.
            try
            {
                PELMEDEX.Cafe.Interface.Commands.CommandState enableState = enable ? PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled : PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                // Walks the same workflow group definitions that AddCommands registered. Each
                // group contributes one File_Open command and one New_Prefix view keyed by its Id.
                foreach (IRevisionedDesignableObjectDefinition groupItem in _ProcessAutomationService.DesignableObjectService.GetRevisionedDefinitionByCategory(DesignableObjectCategories.WorkflowGroup))
                {
                    // At group level the New_Prefix id names only a registered view, not a
                    // command. That is why the view is toggled here and the Add command is toggled
                    // under the File_Open id.
                    _CSS.RegisteredViews[Constants.Menus.New_Prefix + groupItem.Id].CreateViewEnabled = enable;
                    _CMS.Commands[Constants.Menus.File_Open + groupItem.Id].State = enableState;
                    // Each newable sub-definition has both a command and a view under the same
                    // New_Prefix id, so both are switched together.
                    foreach (IDesignableObjectDefinition subGroupItem in groupItem.NewableSubDesignableObjectDefinitions)
                    {
                        _CMS.Commands[Constants.Menus.New_Prefix + subGroupItem.Id].State = enable ? Cafe.Interface.Commands.CommandState.Enabled : Cafe.Interface.Commands.CommandState.Disabled;
                        _CSS.RegisteredViews[Constants.Menus.New_Prefix + subGroupItem.Id].CreateViewEnabled = enable;
                    }
                }

                // Disabling is exhaustive. Enabling in the else branch re-enables only Import, and
                // leaves the rest for EnableCommandsForRevisionedObject to decide from the
                // selected member.
                if (!enable)
                {
                    _CMS.Commands[Constants.Menus.Open].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.PublishItem].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Deactivate].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Debug].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Cut].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Copy].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Paste].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Delete].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Rename].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Clone].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.RemoveFromWorkspace].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Save].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.SaveAll].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.CheckIn].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.CheckOut].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.GetLatestVersion].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Revert].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Export].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CMS.Commands[Constants.Menus.Import].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                }
                else
                {
                    // Import is the only fixed command this method turns back on.
                    _CMS.Commands[Constants.Menus.Import].State = PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled; // always allow import
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Sets per-item command states from the given workspace member, and accepts null for
        /// "nothing selected". Sub-item "new" entries are enabled only under the group whose
        /// definition is the member's own definition, and only while that member is checked out.
        /// Publish, Deactivate, Debug, Get Latest, Check Out, Check In and Save follow the member's
        /// flags. Save All looks at the whole workspace instead.
        /// </summary>
        public static void EnableCommandsForRevisionedObject(IWorkspaceMember member)
        {
            // Recomputed for every group inside the loop, so the last value does not carry over
            // from one group to the next.
            bool enable = false;

            foreach (IRevisionedDesignableObjectDefinition groupItem in _ProcessAutomationService.DesignableObjectService.GetRevisionedDefinitionByCategory(DesignableObjectCategories.WorkflowGroup))
            {
                // The definitions are compared with == on interface types, which is a reference
                // comparison. For example, with groups A and B and a checked-out member of
                // definition A, A's sub-items are enabled and B's are disabled.
                if (null != member && null != member.RevisionedDesignableObject && member.IsCheckedOut && groupItem == member.RevisionedDesignableObject.Definition)
                {
                    enable = true;
                }
                else
                {
                    enable = false;
                }

                // Only sub-item commands and views are touched here. The group-level Add command
                // and group view are left to EnableCommands.
                foreach (IDesignableObjectDefinition subGroupItem in groupItem.NewableSubDesignableObjectDefinitions)
                {
                    _CMS.Commands[Constants.Menus.New_Prefix + subGroupItem.Id].State = enable ? PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled : PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
                    _CSS.RegisteredViews[Constants.Menus.New_Prefix + subGroupItem.Id].CreateViewEnabled = enable;
                }
            }

            // Publish needs a member with a revisioned object that reports IsPublishable.
            _CMS.Commands[Constants.Menus.PublishItem].State = ((null == member || null == member.RevisionedDesignableObject) || !member.IsPublishable) ? PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled : PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled;
            // Deactivate needs the member to be both published and active. A published but
            // inactive member leaves it disabled.
            _CMS.Commands[Constants.Menus.Deactivate].State = ((null == member || null == member.RevisionedDesignableObject) || (false == member.IsPublished || false == member.IsActive)) ? PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled : PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled;
            // Debug only needs a member backed by a revisioned object; checkout and publish state
            // do not matter.
            _CMS.Commands[Constants.Menus.Debug].State = ((null == member || null == member.RevisionedDesignableObject)) ? PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled : PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled;
            // Get Latest is disabled for null or for a member already at the latest version.
            // Unlike the neighbouring lines, it does not check RevisionedDesignableObject.
            _CMS.Commands[Constants.Menus.GetLatestVersion].State = (null == member || member.IsLatestVersion) ? PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled : PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled;
            // Check Out and Check In are complementary. For any member with a revisioned object,
            // exactly one of the two is enabled.
            _CMS.Commands[Constants.Menus.CheckOut].State = ((null == member || null == member.RevisionedDesignableObject) || member.IsCheckedOut) ? PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled : PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled;
            _CMS.Commands[Constants.Menus.CheckIn].State = ((null == member || null == member.RevisionedDesignableObject) || false == member.IsCheckedOut) ? PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled : PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled;
            // Save uses the same condition as Check In, so only a checked-out member can be saved.
            _CMS.Commands[Constants.Menus.Save].State = ((null == member || null == member.RevisionedDesignableObject) || false == member.IsCheckedOut) ? PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled : PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled;

            // Are any of the open documents checked out?
            bool checkedOut = false;
            // Save All ignores the member argument. It scans every workspace member, stops at the
            // first checked-out one, and stays disabled when there is no workspace.
            if (null != _ProcessAutomationService.Workspace)
            {
                foreach (IWorkspaceMember item in _ProcessAutomationService.Workspace.Members)
                {
                    if (item.IsCheckedOut)
                    {
                        checkedOut = true;
                        break;
                    }
                }
            }

            // For example, with three members where only the second is checked out, the loop stops
            // at the second and Save All is enabled.
            _CMS.Commands[Constants.Menus.SaveAll].State = checkedOut ? PELMEDEX.Cafe.Interface.Commands.CommandState.Enabled : PELMEDEX.Cafe.Interface.Commands.CommandState.Disabled;
        }

        /// <summary>
        /// One-time setup. It creates the fixed commands and then attaches their handlers, which
        /// look commands up by id, so creation must come first. It registers per-definition views
        /// and commands, builds the toolbar and menus, and applies availability behaviours to
        /// everything collected. It hooks the close and logout events, then disables everything.
        /// Calling it twice would create the same ids again.
        /// </summary>
        public static void AddCommands()
        {
            // Collects every command made here so the loop near the end can apply the
            // content-group and connection behaviours to each one. A command created without being
            // added here would not get them.
            ICollection<ICommandItem> _CommandGroup = new Collection<ICommandItem>();

            // Each fixed command gets its Constants.Menus id plus display resources. The
            // clipboard-style commands take their text and images from ClipboardOperations.Info
            // instead of this module's resources.
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Open, Resources.Menu_Open, string.Empty, Client.Resources.ProcessAutomation.Workspace.Open.Image16));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.PublishItem, Resources.Menu_Publish, string.Empty, Client.Resources.ProcessAutomation.Workspace.Publish.Image16, Resources.Menu_Publish_ShortCut));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Deactivate, Resources.Menu_Deactivate, string.Empty, Client.Resources.ProcessAutomation.Workspace.Deactivate.Image16, Resources.Menu_Deactivate_ShortCut));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Cut, ClipboardOperations.Info.CutText, string.Empty, ClipboardOperations.Info.CutImage));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Copy, ClipboardOperations.Info.CopyText, string.Empty, ClipboardOperations.Info.CopyImage));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Paste, ClipboardOperations.Info.PasteText, string.Empty, ClipboardOperations.Info.PasteImage));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Delete, ClipboardOperations.Info.DeleteText, string.Empty, ClipboardOperations.Info.DeleteImage));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Rename, ClipboardOperations.Info.RenameText, string.Empty, ClipboardOperations.Info.RenameImage, ClipboardOperations.Info.RenameShortCutHint));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.RemoveFromWorkspace, Resources.Menu_Remove_From_Workspace, string.Empty, null, Resources.Menu_Remove_From_Workspace_ShortCut));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Save, Resources.Menu_Save, string.Empty, Client.Resources.ProcessAutomation.Workspace.Save.Image16, Resources.Menu_Save_ShortCut));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.CheckIn, Resources.Menu_Check_In, string.Empty, Client.Resources.ProcessAutomation.Workspace.CheckIn.Image16, Resources.Menu_Check_In_ShortCut));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.SaveAll, Resources.Menu_SaveAll, string.Empty, Client.Resources.ProcessAutomation.Workspace.SaveAll.Image16, Resources.Menu_SaveAll_ShortCut));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.CheckOut, Resources.Menu_Check_Out, string.Empty, Client.Resources.ProcessAutomation.Workspace.CheckOut.Image16, Resources.Menu_Check_Out_ShortCut));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.GetLatestVersion, Resources.Menu_Get_Latest_Version, string.Empty, null, Resources.Menu_Get_Latest_Version_ShortCut));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Revert, Resources.Menu_Revert, string.Empty, null, Resources.Menu_Revert_ShortCut));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Export, Resources.Menu_Export, string.Empty, null));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Import, Resources.Menu_Import, string.Empty, null));

            // Debug is the only fixed command given a non-empty description.
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Debug, Resources.Menu_Test_Title, Resources.Menu_Test_Description, Client.Resources.ProcessAutomation.Workspace.Debug.Image16, Resources.Menu_Test_ShortCut));
            _CommandGroup.Add(_CMS.Commands.Create(Constants.Menus.Clone, Resources.Menu_Clone, string.Empty));
            

            // Clone ignores e.Data and acts on the active workspace member only, doing nothing
            // when none is active.
            _CMS.Commands[Constants.Menus.Clone].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                IWorkspaceMember activeWorkspaceMember = _ProcessAutomationService.Workspace.ActiveWorkspaceMember;
                if (null != activeWorkspaceMember)
                {
                    _ProcessAutomationService.Workspace.Clone(activeWorkspaceMember);
                }
            };

            // A member in error is not debugged. Its Errors are formatted into a stop message and
            // the handler returns before Workspace.Debug is called.
            _CMS.Commands[Constants.Menus.Debug].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                IWorkspaceMember activeWorkspaceMember = _ProcessAutomationService.Workspace.ActiveWorkspaceMember;
                if (null != activeWorkspaceMember)
                {
                    if (activeWorkspaceMember.IsInError)
                    {
                        _ProcessAutomationService.ShowMessage(null, string.Format(Resources.Error_Debug_In_Error, activeWorkspaceMember.Errors), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    _ProcessAutomationService.Workspace.Debug(activeWorkspaceMember);
                }
            };

            // Delegates to OnImport, which calls ExportImport.Import without using any selection.
            _CMS.Commands[Constants.Menus.Import].Execute += delegate(object sender, CafeEventArgs<object> e) { OnImport(sender, e); };
            // Rename works only from a navigation tree item. It asks the item's pane provider to
            // start inline editing of that item's Id, and does nothing when the provider is not a
            // tree provider.
            _CMS.Commands[Constants.Menus.Rename].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                INavTreeItem tagItem = e.Data as INavTreeItem;
                if (null != tagItem)
                {
                    INavPaneTreeProvider provider = tagItem.Pane.Provider as INavPaneTreeProvider;
                    if (null != provider)
                    {
                        provider.StartRenaming(tagItem.Id);
                    }
                }
            };

            // A tree item takes priority. A member tag opens its revisioned object, a designable
            // object tag opens directly, and any other tag does nothing. Without a tree item, the
            // workspace's ActiveObject is opened if there is one.
            _CMS.Commands[Constants.Menus.Open].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                INavTreeItem tagItem = e.Data as INavTreeItem;
                if (null != tagItem)
                {
                    if (tagItem.Tag is IWorkspaceMember)
                    {
                        _ProcessAutomationService.Workspace.Open((tagItem.Tag as IWorkspaceMember).RevisionedDesignableObject);
                    }
                    else if (tagItem.Tag is IDesignableObject)
                    {
                        _ProcessAutomationService.Workspace.Open(tagItem.Tag as IDesignableObject);
                    }
                }
                else if (null != _ProcessAutomationService.Workspace.ActiveObject)
                {
                    _ProcessAutomationService.Workspace.Open(_ProcessAutomationService.Workspace.ActiveObject);
                }
            };
            
            // A tree item replaces the active member as the target. A tree item whose tag is not a
            // workspace member therefore leaves item null, and nothing is published even when an
            // active member exists.
            _CMS.Commands[Constants.Menus.PublishItem].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                INavTreeItem tagItem = e.Data as INavTreeItem;
                IWorkspaceMember item = _ProcessAutomationService.Workspace.ActiveWorkspaceMember;
                if (null != tagItem)
                {
                    item = tagItem.Tag as IWorkspaceMember;
                }

                if (null == item)
                {
                    return;
                }

                // Members in error are refused with a message listing their Errors. Otherwise the
                // PublishPrompt dialog is shown modally for the chosen member.
                if (item.IsInError)
                {
                    _ProcessAutomationService.ShowMessage(null, string.Format(Resources.Error_Publish_In_Error, item.Errors), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                    return;
                }

                (new PublishPrompt(item)).ShowDialog();
            };
            
            // Deactivate always targets the active member and asks for Yes/No confirmation first.
            // A No answer is traced and ends the handler.
            _CMS.Commands[Constants.Menus.Deactivate].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                if (null != _ProcessAutomationService.Workspace.ActiveWorkspaceMember)
                {
                    if (DialogResult.No == _ProcessAutomationService.ShowMessage(null, string.Format(Resources.Deactivate_Warning, _ProcessAutomationService.Workspace.ActiveWorkspaceMember.Name), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                    {
                        TraceTopics.Workspace.status("Deactivate cancelled by user");
                        return;
                    }
                    _ProcessAutomationService.Workspace.Deactivate(_ProcessAutomationService.Workspace.ActiveWorkspaceMember);
                }
            };
            
            // Cut, Copy and Paste pass no argument; the workspace itself decides what they act on.
            _CMS.Commands[Constants.Menus.Cut].Execute += delegate(object sender, CafeEventArgs<object> e) {_ProcessAutomationService.Workspace.Cut(); };
            _CMS.Commands[Constants.Menus.Copy].Execute += delegate(object sender, CafeEventArgs<object> e) { _ProcessAutomationService.Workspace.Copy(); };
            _CMS.Commands[Constants.Menus.Paste].Execute += delegate(object sender, CafeEventArgs<object> e) { _ProcessAutomationService.Workspace.Paste(); };
            // Target priority is a tree item's member or designable object tag, then the workspace
            // ActiveObject, then the ActiveWorkspaceMember. Only the first match is deleted.
            _CMS.Commands[Constants.Menus.Delete].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                INavTreeItem tagItem = e.Data as INavTreeItem;
                if (null != tagItem)
                {
                    if (tagItem.Tag is IWorkspaceMember)
                    {
                        _ProcessAutomationService.Workspace.Delete(tagItem.Tag as IWorkspaceMember);
                    }
                    else if (tagItem.Tag is IDesignableObject)
                    {
                        _ProcessAutomationService.Workspace.Delete(tagItem.Tag as IDesignableObject);
                    }
                }
                else
                {
                    if (null != _ProcessAutomationService.Workspace.ActiveObject)
                    {
                        _ProcessAutomationService.Workspace.Delete(_ProcessAutomationService.Workspace.ActiveObject);
                    }
                    else if (null != _ProcessAutomationService.Workspace.ActiveWorkspaceMember)
                    {
                        _ProcessAutomationService.Workspace.Delete(_ProcessAutomationService.Workspace.ActiveWorkspaceMember);
                    }
                }
            };
            
            // Only workspace members can be removed. A tree item with any other tag does nothing
            // and does not fall back to the active member.
            _CMS.Commands[Constants.Menus.RemoveFromWorkspace].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                INavTreeItem tagItem = e.Data as INavTreeItem;
                if (null != tagItem)
                {
                    if (tagItem.Tag is IWorkspaceMember)
                    {
                        _ProcessAutomationService.Workspace.Remove(tagItem.Tag as IWorkspaceMember);
                    }
                }
                else if (null != _ProcessAutomationService.Workspace.ActiveWorkspaceMember)
                {
                    _ProcessAutomationService.Workspace.Remove(_ProcessAutomationService.Workspace.ActiveWorkspaceMember);
                }
            };
            
            // Saving always acts on a whole workspace member. A selected designable object is
            // resolved to the member whose Id equals its TopParent's Id.
            _CMS.Commands[Constants.Menus.Save].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                INavTreeItem tagItem = e.Data as INavTreeItem;
                if (null != tagItem)
                {
                    if (tagItem.Tag is IWorkspaceMember)
                    {
                        _ProcessAutomationService.Workspace.Save(tagItem.Tag as IWorkspaceMember);
                    }
                    else if (tagItem.Tag is IDesignableObject)
                    {
                        // For example, when a nested child object is selected, its TopParent is
                        // the member's root object, so the root's Id finds the member and the
                        // whole member is saved.
                        _ProcessAutomationService.Workspace.Save(_ProcessAutomationService.Workspace.GetWorkspaceMemberById(((tagItem.Tag as IDesignableObject).TopParent as IDesignableObject).Id));
                    }
                }
                else
                {
                    if (null != _ProcessAutomationService.Workspace.ActiveObject)
                    {
                        _ProcessAutomationService.Workspace.Save(_ProcessAutomationService.Workspace.GetWorkspaceMemberById(((IDesignableObject)(_ProcessAutomationService.Workspace.ActiveObject.TopParent)).Id));
                    }
                    else if (null != _ProcessAutomationService.Workspace.ActiveWorkspaceMember)
                    {
                        _ProcessAutomationService.Workspace.Save(_ProcessAutomationService.Workspace.ActiveWorkspaceMember);
                    }
                }
            };
            
            // Saves every member; the workspace decides which members need it.
            _CMS.Commands[Constants.Menus.SaveAll].Execute += delegate(object sender, CafeEventArgs<object> e) { _ProcessAutomationService.Workspace.SaveAll(); };
            // Check Out ignores e.Data and always uses the active workspace member.
            _CMS.Commands[Constants.Menus.CheckOut].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                if (null != _ProcessAutomationService.Workspace.ActiveWorkspaceMember)
                {
                    _ProcessAutomationService.Workspace.CheckOut(_ProcessAutomationService.Workspace.ActiveWorkspaceMember);
                }
            };
            
            // Check In, Get Latest and Revert share one pattern: a tree item acts only if its tag
            // is a workspace member, and otherwise the active member is used.
            _CMS.Commands[Constants.Menus.CheckIn].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                INavTreeItem tagItem = e.Data as INavTreeItem;
                if (null != tagItem)
                {
                    if (tagItem.Tag is IWorkspaceMember)
                    {
                        _ProcessAutomationService.Workspace.CheckIn(tagItem.Tag as IWorkspaceMember);
                    }
                }
                else if (null != _ProcessAutomationService.Workspace.ActiveWorkspaceMember)
                {
                    _ProcessAutomationService.Workspace.CheckIn(_ProcessAutomationService.Workspace.ActiveWorkspaceMember);
                }
            };

            _CMS.Commands[Constants.Menus.GetLatestVersion].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                INavTreeItem tagItem = e.Data as INavTreeItem;
                if (null != tagItem)
                {
                    if (tagItem.Tag is IWorkspaceMember)
                    {
                        _ProcessAutomationService.Workspace.GetLatestVersion(tagItem.Tag as IWorkspaceMember);
                    }
                }
                else if (null != _ProcessAutomationService.Workspace.ActiveWorkspaceMember)
                {
                    _ProcessAutomationService.Workspace.GetLatestVersion(_ProcessAutomationService.Workspace.ActiveWorkspaceMember);
                }
            };

            _CMS.Commands[Constants.Menus.Revert].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                INavTreeItem tagItem = e.Data as INavTreeItem;
                if (null != tagItem)
                {
                    if (tagItem.Tag is IWorkspaceMember)
                    {
                        _ProcessAutomationService.Workspace.Revert(tagItem.Tag as IWorkspaceMember);
                    }
                }
                else if (null != _ProcessAutomationService.Workspace.ActiveWorkspaceMember)
                {
                    _ProcessAutomationService.Workspace.Revert(_ProcessAutomationService.Workspace.ActiveWorkspaceMember);
                }
            };

            // Export reads e.Data as the broader INavItem rather than INavTreeItem. It exports a
            // tagged member, or the active member when no nav item was passed.
            _CMS.Commands[Constants.Menus.Export].Execute += delegate(object sender, CafeEventArgs<object> e)
            {
                INavItem tagItem = e.Data as INavItem;
                if (null != tagItem)
                {
                    if (tagItem.Tag is IWorkspaceMember)
                    {
                        ExportImport.Export(tagItem.Tag as IWorkspaceMember);
                    }
                }
                else if (null != _ProcessAutomationService.Workspace.ActiveWorkspaceMember)
                {
                    ExportImport.Export(_ProcessAutomationService.Workspace.ActiveWorkspaceMember);
                }
            };
            
            // MENU / TOOLBAR ADDITIONS
            //

            // Get the file menu's group.
            IMenuBarSiteItem fileMenuSiteItem = CafeMenus.File.SiteItem;

            // Get the standard toolbar
            IToolBar standardToolBar = CafeToolBars.Standard.ToolBar;

            // Create the Open root item
            IMenuBarSiteItem openMenuSiteItem = fileMenuSiteItem.Items.CreateMenu(Constants.Menus.File_Open, Resources.Menu_Add, SitePosition.After(CafeMenus.File.NewOperations), SiteSeparator.After);

            // The workflow module and category are shared by every view registered in the loop
            // below.
            PELMEDEX.Cafe.Interface.Application.ICafeModule module = _ApplicationService.RegisteredModules[MyModule.Workflow];
            IRegisteredCategory category = _CSS.RegisteredCategories[MyCategories.Workflow];

            // Get the new menu items for the object definitions that are available to create objects for.
            foreach (IRevisionedDesignableObjectDefinition groupItem in _ProcessAutomationService.DesignableObjectService.GetRevisionedDefinitionByCategory(DesignableObjectCategories.WorkflowGroup))
            {
                // Get any commands ... 
                ICommandItem[] commands = groupItem.AddCommands(_CMS);
                // A definition may return null from AddCommands. Any commands it does return join
                // the group so they also get the availability behaviours.
                if (null != commands)
                {
                    foreach (ICommandItem item in commands)
                    {
                        _CommandGroup.Add(item);
                    }
                }

                // Views and commands for a definition are registered only when both the File menu
                // and the standard toolbar were found.
                if (null != fileMenuSiteItem && null != standardToolBar)
                {
                    // Get and setup the template
                    IRegisteredView content = _CSS.RegisteredViews.Register(module,
                                                                            category,
                                                                            Constants.Menus.New_Prefix + groupItem.Id,
                                                                            string.Format(Resources.Menu_New_Item_Format, groupItem.DisplayTypeName),
                                                                            groupItem.DisplayTypeDescription,
                                                                            groupItem.ImageContainer.Icon16,
                                                                            groupItem,
                                                                            ContentAssociation.AllInModule());
                    // Each view starts disabled and keeps the definition's "new" shortcut.
                    // EnableCommands later flips CreateViewEnabled using the same New_Prefix id.
                    content.CreateViewEnabled = false;
                    content.CreateViewShortCut = groupItem.NewShortcut;
                    // The handlers are methods of the concrete ProcessAutomationService, so the
                    // service reference is cast to that type before subscribing.
                    content.CreateView += new EventHandler<CafeEventArgs<IContentGroup>>((_ProcessAutomationService as ProcessAutomationService).OnNewObject);
                    
                    // Start setting up the menus only when needed.
                    if (null != openMenuSiteItem)
                    {
                        // One Add entry per group goes under the File Add submenu, keyed File_Open
                        // plus the group Id. That is the id EnableCommands uses to toggle it.
                        PELMEDEX.Cafe.Interface.Commands.ICommandItem openCommandItem = _CMS.Commands.Create(Constants.Menus.File_Open + groupItem.Id,
                                    string.Format(Resources.Menu_Add_Item_Format, groupItem.DisplayTypeName),
                                    groupItem.DisplayTypeDescription,
                                    groupItem.ImageContainer.Image16,
                                    groupItem.AddShortcut);
                        openMenuSiteItem.Items.CreateMenuItem(openCommandItem, SitePosition.After(), SiteSeparator.None);
                        openCommandItem.Execute += new EventHandler<CafeEventArgs<object>>((_ProcessAutomationService as ProcessAutomationService).OnOpen);
                        // Starts disabled, like the views, until EnableCommands(true) runs.
                        openCommandItem.State = CommandState.Disabled;
                        _CommandGroup.Add(openCommandItem);

                        // Add the new object content sub types
                        foreach (IDesignableObjectDefinition subGroupItem in groupItem.NewableSubDesignableObjectDefinitions)
                        {
                            // The sub-item command and the registered view below share one id,
                            // which lets EnableCommands and EnableCommandsForRevisionedObject set
                            // both from the same string.
                            PELMEDEX.Cafe.Interface.Commands.ICommandItem commandItem = _CMS.Commands.Create(Constants.Menus.New_Prefix + subGroupItem.Id,
                                                                                                         string.Format(Resources.Menu_New_Item_Command_Format, subGroupItem.DisplayTypeName),
                                                                                                         string.Empty,
                                                                                                         subGroupItem.ImageContainer.Image16,
                                                                                                         subGroupItem.NewShortcut
                                                                                                         );
                            commandItem.State = CommandState.Disabled;
                            commandItem.Execute += new EventHandler<CafeEventArgs<object>>((_ProcessAutomationService as ProcessAutomationService).OnNewDesignableObject);
                            _CommandGroup.Add(commandItem);
                            
                            // All for icons ...
                            IRegisteredView subContentItem = _CSS.RegisteredViews.Register(module,
                                                                                           category,
                                                                                           Constants.Menus.New_Prefix + subGroupItem.Id,
                                                                                           string.Format(Resources.Menu_New_Item_Format, subGroupItem.DisplayTypeName),
                                                                                           subGroupItem.DisplayTypeDescription,
                                                                                           subGroupItem.ImageContainer.Icon16,
                                                                                           subGroupItem,
                                                                                           ContentAssociation.AllInModule());
                            // Sub-item views follow the same rules as group views: disabled at
                            // first, with the sub-definition's shortcut, and creation routed to
                            // OnNewObject.
                            subContentItem.CreateViewEnabled = false;
                            subContentItem.CreateViewShortCut = subGroupItem.NewShortcut;
                            subContentItem.CreateView += new EventHandler<CafeEventArgs<IContentGroup>>((_ProcessAutomationService as ProcessAutomationService).OnNewObject);
                        }
                    }
                }
            }

            // create toolbar/menu items for check in/.../activate
            standardToolBar.Items.CreateButton(_CMS.Commands[Constants.Menus.CheckOut], SitePosition.After(), SiteSeparator.Before, SiteControlStyle.VisibleImageOnly);
            // Check Out and Check In sit between separators as an image-only pair. Deactivate is
            // the only toolbar button shown as text only.
            standardToolBar.Items.CreateButton(_CMS.Commands[Constants.Menus.CheckIn], SitePosition.After(), SiteSeparator.After, SiteControlStyle.VisibleImageOnly);
            standardToolBar.Items.CreateButton(_CMS.Commands[Constants.Menus.PublishItem], SitePosition.After(), SiteSeparator.Before, SiteControlStyle.VisibleImageOnly);
            standardToolBar.Items.CreateButton(_CMS.Commands[Constants.Menus.Deactivate], SitePosition.After(), SiteSeparator.None, SiteControlStyle.VisibleTextOnly);
            standardToolBar.Items.CreateButton(_CMS.Commands[Constants.Menus.Debug], SitePosition.After(), SiteSeparator.Before, SiteControlStyle.VisibleImageOnly);
            fileMenuSiteItem.Items.CreateMenuItem(_CMS.Commands[Constants.Menus.Import], SitePosition.After(), SiteSeparator.Before);
            fileMenuSiteItem.Items.CreateMenuItem(_CMS.Commands[Constants.Menus.Export], SitePosition.After(), SiteSeparator.After);

            // Create the Process menu item
            CreateProcessMenu();

            // This runs after every collected command exists. Each one becomes unavailable while
            // another content group is active and while disconnected, on top of the states set by
            // the Enable methods.
            foreach (PELMEDEX.Cafe.Interface.Commands.ICommandItem commandItem in _CommandGroup)
            {
                // The registered views are not in _CommandGroup, so these behaviours reach the
                // commands only.
                commandItem.ApplyBehavior(ContentBehaviors.UnavailableForOtherContentGroups(MyContentGroups.Workflow));
                commandItem.ApplyBehavior(ConnectionBehaviors.UnavailableWhenDisconnected());
            }

            // Closing the application and logging out both go through OnLoggingOut, so either can
            // be cancelled while the workspace is busy.
            _ProcessAutomationService.ApplicationService.Closing += new EventHandler<CancelEventArgs>(OnExit);
            _SessionService.LoggingOut += new EventHandler<CancelEventArgs>(OnLoggingOut);

            // Initially disable.
            EnableCommands(false);
            // Passing null disables the member-driven commands. Since the workspace may already
            // hold checked-out members, Save All follows the workspace scan rather than the
            // argument.
            EnableCommandsForRevisionedObject(null);
        }

        /// <summary>
        /// Adds a top-level Process menu just before the Window menu, filled with existing commands
        /// looked up by id, so AddCommands must have created them first. It returns the menu, or
        /// null when creation failed.
        /// </summary>
        internal static IMenuBarSiteItem CreateProcessMenu()
        {
            // Create the Process menu ...
            //
            IMenuBarSiteItem processMenu = _CMS.MenuBar.SiteItems.CreateMenu(Constants.Menus.Process, Resources.Menu_Process, SitePosition.Before(CafeMenus.Window), SiteSeparator.None);

            // When the menu could not be created, no items are added and null is returned.
            if (null != processMenu)
            {
                (processMenu as ISiteItem).Command.State = CommandState.Enabled;
                // Separators split the items into four blocks: Debug; Publish and Deactivate;
                // Check Out, Check In and Get Latest; then Remove From Workspace and Revert.
                processMenu.Items.CreateMenuItem(_CMS.Commands[Constants.Menus.Debug], SitePosition.Start(), SiteSeparator.After);
                processMenu.Items.CreateMenuItem(_CMS.Commands[Constants.Menus.PublishItem], SitePosition.After(), SiteSeparator.None);
                processMenu.Items.CreateMenuItem(_CMS.Commands[Constants.Menus.Deactivate], SitePosition.After(), SiteSeparator.After);

                processMenu.Items.CreateMenuItem(_CMS.Commands[Constants.Menus.CheckOut], SitePosition.After(), SiteSeparator.None);
                processMenu.Items.CreateMenuItem(_CMS.Commands[Constants.Menus.CheckIn], SitePosition.After(), SiteSeparator.None);
                processMenu.Items.CreateMenuItem(_CMS.Commands[Constants.Menus.GetLatestVersion], SitePosition.After(), SiteSeparator.After);

                processMenu.Items.CreateMenuItem(_CMS.Commands[Constants.Menus.RemoveFromWorkspace], SitePosition.After(), SiteSeparator.None);
                processMenu.Items.CreateMenuItem(_CMS.Commands[Constants.Menus.Revert], SitePosition.After(), SiteSeparator.After);
            }

            return processMenu;
        }

        #region event handlers

        /// <summary>
        /// Fetches the latest version of the active member through the concrete WorkspaceMember
        /// type. A missing active member is traced as an error, and the scope trace is disposed
        /// when the method exits.
        /// </summary>
        private static void OnGetLatestVersion(object sender, EventArgs args)
        {
            using (ScopeTrace scope = TraceTopics.Workspace.scope("CommandManager.OnGetLatestVersion"))
            {
                IWorkspaceMember active = _ProcessAutomationService.Workspace.ActiveWorkspaceMember;
                if (null != active)
                {
                    (active as WorkspaceMember).GetLatestVersion();
                }
                else
                {
                    TraceTopics.Workspace.error("The active workspace member was null!");
                }
            }
        }

        /// <summary>
        /// Import needs no selection.
        /// </summary>
        private static void OnImport(object sender, EventArgs args)
        {
            ExportImport.Import();
        }

        /// <summary>
        /// Shares the logout rule, so the same busy check can cancel application close.
        /// </summary>
        private static void OnExit(object sender, CancelEventArgs e)
        {
            OnLoggingOut(sender, e);
        }

        /// <summary>
        /// Decides whether a close or logout may proceed. With no workspace, e.Cancel is left as it
        /// is. An idle workspace is force-disconnected and the close goes ahead. A busy workspace
        /// cancels it and shows the locked-designer message.
        /// </summary>
        private static void OnLoggingOut(object sender, CancelEventArgs e)
        {
            if (null != _ProcessAutomationService.Workspace)
            {
                // IsBusy is the only thing checked; unsaved or checked-out members do not stop the
                // disconnect.
                if (!_ProcessAutomationService.Workspace.IsBusy)
                {
                    e.Cancel = false; // allow logout
                    (_ProcessAutomationService as ProcessAutomationService).Disconnect(false, string.Empty, true); // force close
                }
                else
                {
                    // Setting Cancel to true stops the logout or close that raised the event.
                    e.Cancel = true; // prevent logout
                    _ProcessAutomationService.ShowMessage(null, Resources.Workspace_Designer_Locked, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }
            }
        }

        #endregion event handlers
    }
}
