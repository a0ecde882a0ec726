using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Navigation;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace.Properties;
using PELMEDEX.Client.Resources;
using IpaDataFormat = PELMEDEX.ProcessAutomation.Core.ClipboardOperations.IpaDataFormat;
using WorkspaceImages = PELMEDEX.Client.Resources.ProcessAutomation.Workspace;


namespace PELMEDEX.ProcessAutomation.Workspace
{
	[DoXmlName("Workspace")]
	[DoXmlAttribute("OpenObjectId", "openObjectId")]
	[DoXmlOtherChildren("InternalMembers", "MemberList")]
	public sealed class Workspace : IWorkspace, IXmlSerializable, IWorkspaceOps
	{
		#region Private Fields

		private const string WorkspaceServerFolder = "ProcessAutomation";
		private const string WorkspaceFileName = "Workspace.paw";
		private readonly INavBarGroup _group;
		private static readonly INavigationService NavigationService = ServicesManager.Get(typeof(INavigationService)) as INavigationService;
		private static readonly ProcessAutomationService Pas = ServicesManager.Get(typeof(ProcessAutomationService)) as ProcessAutomationService;
		private static readonly ICommandManagerService Cms = ServicesManager.Get(typeof(ICommandManagerService)) as ICommandManagerService;
		private static readonly FlowCache FlowCache = ServicesManager.Get(typeof(FlowCache)) as FlowCache;
		private static readonly IContentSpaceService Css = ServicesManager.Get(typeof(IContentSpaceService), true) as IContentSpaceService;
		private static readonly IconCache IconCache = new IconCache();

		private readonly ApplicationIdle _applicationIdle = new ApplicationIdle();
		private readonly Dictionary<string, IDesignerControllerHost> _controllerHostsDict = new Dictionary<string, IDesignerControllerHost>();

		private readonly Dictionary<string, IRevisionedDesignableObject> _dataMap = new Dictionary<string, IRevisionedDesignableObject>();

		private IWorkspaceMember _activeWorkspaceMember;
		private IDesignableObject _activeObject;
		private IDesignableObjectList _activeObjectList;
		private bool _isLoadingOrUnLoading;
		private bool _isLoaded;
		private readonly ReaderWriterLock _memberLock = new ReaderWriterLock();
		private object _internalActiveObject;
		private IDesignableObject _draggingObject;
		private readonly WorkspaceMemberCollection _members;
		private string _openObjectId;
		private bool _idleSaved;
		private readonly IContentGroup _contentGroup;
		private readonly List<IDesignableObject> _deferredObjectsToShow = new List<IDesignableObject>();
		#endregion

		#region Constructors
		public Workspace()
		{
			_members = new WorkspaceMemberCollection(this);

			//Get the workflow group, it should be the only one but double check anyway
			if(NavigationService.ExplorerBar.Groups.Count > 0)
			{
				// The first group whose id is the workflow id is taken.
				foreach(var item in NavigationService.ExplorerBar.Groups)
				{
					if(item.Id == MyContentGroups.Workflow)
					{
						_group = item;
						break;
					}
				}

				//Clear out the navigation items
				Clear();

				//Dispose and purge of garbage after idling for 10 minutes.
				_applicationIdle.IdleTime = new TimeSpan(0,10,0); //10 Min
				_applicationIdle.IdleAsync += ApplicationIdleIdleAsync;
				_applicationIdle.Activity += ApplicationIdleActivity;
			}

			//Get the workflow content group
			_contentGroup = Css.ContentGroups[MyContentGroups.Workflow];

			//Hook up to the content group activated event so
			// we can manage deferring opening a workflow until the
			// content group is active and then opening them in the 
			// order we tried to file the requests.
			Css.ContentGroupActivated += Css_ContentGroupActivated;
		}

		/// <summary>
		/// Called when a content group was activated, we check
		/// to see if we are the content group that became active
		/// and if we are we show any deferred documents.
		/// </summary>
		private void Css_ContentGroupActivated(object sender, EventArgs e)
		{
			// Deferred objects open only when this workspace's group becomes active. Activations
			// of other groups are ignored.
			if(Css.ActiveContentGroup == _contentGroup)
			{
				TraceTopics.Workspace.status("Content group activated: group={}", Css.ActiveContentGroup);
				if(_deferredObjectsToShow.Count > 0)
				{
					ShowDeferredObjects();
				}
			}
		}

		/// <summary>
		/// Called when the content group is made active, displays
		/// any deferred designable objects.
		/// </summary>
		private void ShowDeferredObjects()
		{
			// Open posts each object to the UI thread, so this loop queues them in their original
			// order. The list is cleared afterwards so nothing opens twice.
			foreach(var designableObject in _deferredObjectsToShow)
			{
				TraceTopics.Workspace.status("Showing deferred designable object, designableObject={}", designableObject);
				Open(designableObject);
			}
			_deferredObjectsToShow.Clear();
		}
		#endregion

		#region Properties

		public void ReleaseWorkspace(string disconnectForComputer)
		{
			Pas.Disconnect(true, disconnectForComputer, false);
		}

		internal static bool LockWorkspace()
		{
			using(TraceTopics.Workspace.scope("LockWorkspace"))
			{
				try
				{
					TraceTopics.Workspace.status("Attempting to lock the workspace for '{}'", Pas.Session.UserId);

					//Lock the workspace and get the current contents
					WorkspaceItem workspaceItem;
					// The workspace item returned here is not used. Only the status decides the
					// result.
					var status = Pas.ConfigWorkspace.LockWorkspace(out workspaceItem);
					if(status != ConfigStatus.Success)
					{
						TraceTopics.Workspace.always("Failed to lock the workspace with status: '{}'", status);
						Pas.ShowMessage(null, Resources.Error_Locking_Workspace, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						return false;
					}

					TraceTopics.Workspace.status("Successfully locked the workspace.");
					return true;
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		internal void UnlockWorkspace()
		{
			using(TraceTopics.Workspace.scope("UnlockWorkspace"))
			{
				try
				{
					TraceTopics.Workspace.status("Attempting to unlock the workspace for user '{}'", Pas.Session.UserId);

					var status = Pas.ConfigWorkspace.UnlockWorkspace();
					// A failed unlock is traced but not reported to the user, so shutdown can go
					// on.
					if(status != ConfigStatus.Success)
					{
						TraceTopics.Workspace.always("Unable to unlock the workspace with status: {}", status);
						return;
					}

					TraceTopics.Workspace.status("Successfully unlocked workspace.");
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		public IDesignableObject DraggingObject
		{
			get { return _draggingObject; }
		}
	    internal void UpdateCommands(bool busyMode)
		{
			// Nothing changes while a task runs or while loading. The command states stay as they
			// were until the next call.
			if(IsBusy || _isLoadingOrUnLoading)
			{
				return;
			}

			// Busy mode turns off every command and leaves the per-item states untouched.
			if (busyMode)
			{
				CommandManager.EnableCommands(false);
				return;
			}

			//Make sure all the commands are enabled just in case something got removed
			CommandManager.EnableCommands(true);

			//Update the button availability
			var memberObject = ActiveWorkspaceMember != null ? GetWorkspaceMemberById(ActiveWorkspaceMember.Id) : null;

		    //
		    //First do the commands available with no revisioned object
		    //
			Cms.Commands[Constants.Menus.Open].State = ActiveObject == null ? CommandState.Disabled : CommandState.Enabled;

            //Set the state of interfaces that support being opened when the workspace is locked.
		    var types = Pas.DesignableObjectService.GetRevisionedDefinitionByCategory(DesignableObjectCategories.Flows);
	        // Creating and opening flows of any revisioned type depends only on whether the
	        // workspace is loaded.
	        foreach (var definition in types)
	        {
                Css.RegisteredViews[Constants.Menus.New_Prefix + definition.Id].CreateViewEnabled = IsLoaded;
                Cms.Commands[Constants.Menus.File_Open + definition.Id].State = IsLoaded ? CommandState.Enabled : CommandState.Disabled;
            }//end foreach definitions

			//
			//Then do the commands available for the active workspace member
			//

			//If we have an active workspace member
			if(ActiveWorkspaceMember != null)
			{
				//General stuff we only have to figure out once about revision objects
				var categoryObject = ActiveWorkspaceMember.RevisionedDesignableObject as IProvideDesignableObjectListContainers;

				if (categoryObject != null)
				{
					IDesignableObjectList clipboardList;
					IpaDataFormat ipaDataFormat;
					var clipboardDataAvailable = IsClipboardDataAvailable(out ipaDataFormat, out clipboardList);

					// Editing needs the member both checked out and loaded. Cloning needs it
					// loaded only.
					var canEdit = ActiveWorkspaceMember.IsCheckedOut && ActiveWorkspaceMember.IsLoaded;
					var canClone = ActiveWorkspaceMember.IsLoaded;

					//They canDelete, cut, or copy only a revisioned object on a flow if it's selected.
					if(ActiveObject is IRevisionedDesignableObject)
					{
						Cms.Commands[Constants.Menus.Delete].State = CommandState.Enabled;
						Cms.Commands[Constants.Menus.Copy].State = CommandState.Disabled;
						Cms.Commands[Constants.Menus.Cut].State = CommandState.Disabled;
						Cms.Commands[Constants.Menus.Clone].State = canClone ? CommandState.Enabled : CommandState.Disabled;
						Cms.Commands[Constants.Menus.Rename].State = canEdit ? CommandState.Enabled : CommandState.Disabled;
						Cms.Commands[Constants.Menus.Paste].State = canEdit && clipboardDataAvailable ? CommandState.Enabled : CommandState.Disabled;
					}
						//They can delete, cut, or copy a designable object that has a
					//  parent if they have it selected.
					else if (ActiveObject != null)
					{
						// A null list means the object is not in any container of this flow, so
						// cut, delete, copy and rename stay disabled.
						var objectList = categoryObject.GetObjectListForContainer(ActiveObject);
						var containsItem = objectList != null ? CommandState.Enabled : CommandState.Disabled;
						var canCutOrDelete = containsItem == CommandState.Enabled && canEdit ? CommandState.Enabled : CommandState.Disabled;
						Cms.Commands[Constants.Menus.Delete].State = canCutOrDelete;
						Cms.Commands[Constants.Menus.Cut].State = canCutOrDelete;
						Cms.Commands[Constants.Menus.Copy].State = containsItem;
						Cms.Commands[Constants.Menus.Rename].State = canCutOrDelete;
						Cms.Commands[Constants.Menus.Clone].State = CommandState.Disabled;
						// Paste is enabled only when the clipboard format maps to the same list
						// instance as the one holding the selected object.
						Cms.Commands[Constants.Menus.Paste].State = containsItem == CommandState.Enabled && canEdit && clipboardDataAvailable && ReferenceEquals(objectList,clipboardList) ? CommandState.Enabled : CommandState.Disabled;
					}
					//      If they have selected a list we can only paste into it.
					else if(ActiveList != null)
					{
						//we can only paste using the same kinda object we started with
						Cms.Commands[Constants.Menus.Delete].State = CommandState.Disabled;
						Cms.Commands[Constants.Menus.Cut].State = CommandState.Disabled;
						Cms.Commands[Constants.Menus.Copy].State = CommandState.Disabled;
						// Paste goes only into the list that the clipboard's format selects,
						// compared by reference.
						Cms.Commands[Constants.Menus.Paste].State = canEdit && clipboardDataAvailable && ReferenceEquals(ActiveList, clipboardList) ? CommandState.Enabled : CommandState.Disabled;
						Cms.Commands[Constants.Menus.Rename].State = CommandState.Disabled;
						Cms.Commands[Constants.Menus.Clone].State = CommandState.Disabled;
					}
					else
					{
						//They can't delete, cut, copy, or paste nothing
						Cms.Commands[Constants.Menus.Delete].State = CommandState.Disabled;
						Cms.Commands[Constants.Menus.Cut].State = CommandState.Disabled;
						Cms.Commands[Constants.Menus.Copy].State = CommandState.Disabled;
						Cms.Commands[Constants.Menus.Paste].State = CommandState.Disabled;
						Cms.Commands[Constants.Menus.Rename].State = CommandState.Disabled;
						Cms.Commands[Constants.Menus.Clone].State = CommandState.Disabled;
					}
				}
				else
				{
					//A revision that doesn't report its available lists can only be deleted.
					Cms.Commands[Constants.Menus.Delete].State = CommandState.Enabled;
					Cms.Commands[Constants.Menus.Cut].State = CommandState.Disabled;
					Cms.Commands[Constants.Menus.Copy].State = CommandState.Disabled;
					Cms.Commands[Constants.Menus.Paste].State = CommandState.Disabled;
					Cms.Commands[Constants.Menus.Rename].State = CommandState.Disabled;
					Cms.Commands[Constants.Menus.Clone].State = CommandState.Disabled;
				}
			}

		   	//
			//Always available
			//

			//Only attempt to revert objects that are checked out that aren't new
			Cms.Commands[Constants.Menus.Revert].State = memberObject != null && memberObject.IsCheckedOut && !memberObject.IsNew ? CommandState.Enabled : CommandState.Disabled;

			//Remove from workspace enabled for all non new objects
			Cms.Commands[Constants.Menus.RemoveFromWorkspace].State = memberObject != null && !memberObject.IsNew ? CommandState.Enabled : CommandState.Disabled;

			//Update the Save command to display the current member we're about to save, this is because
			//  There's a border around the current flow that hopefully lets the user know which choice
			Cms.Commands[Constants.Menus.Save].Title = ActiveWorkspaceMember == null ? Resources.Menu_Save : string.Format(Resources.Menu_Save_Specific_Flow,ActiveWorkspaceMember.Name);
				
			//Export
			Cms.Commands[Constants.Menus.Export].State = memberObject != null ? CommandState.Enabled : CommandState.Disabled;
			Cms.Commands[Constants.Menus.Export].Title = ActiveWorkspaceMember == null ? Resources.Menu_Export : string.Format(Resources.Menu_Export_Specific_Flow,ActiveWorkspaceMember.Name);

			// Runs last so that commands tied to the member's revisioned object get the final say.
			CommandManager.EnableCommandsForRevisionedObject(memberObject);
		}

		public IDesignerControllerHost GetControllerHost(IRevisionedDesignableObject revisionedDesignableObject)
		{
			IDesignerControllerHost host;
			// One host per revisioned object id, created the first time it is asked for.
			// Close(member) removes and disposes it.
			if(!_controllerHostsDict.TryGetValue(revisionedDesignableObject.Id, out host))
			{
				host = new DesignerControllerHost(GetWorkspaceMemberById(revisionedDesignableObject.Id));
				_controllerHostsDict.Add(revisionedDesignableObject.Id, host);
			}
			return host;
		}

		public void Open(IDesignableObject designableObject)
		{
			using(TraceTopics.Workspace.scope("Workspace.Open"))
			{
				if (designableObject == null)
				{
					throw new ArgumentNullException("designableObject");
				}

				// Posted to the UI thread. The call returns before the object is opened or
				// deferred.
				UISyncContextResolver.Post(delegate
				{
					try
					{
						//Only open this designable object if we are the active content group,
						// we don't want to show any of this content until we've truly been chosen
						// as active.
						if (Css.ActiveContentGroup != _contentGroup)
						{
							TraceTopics.Workspace.status("Deferring designable object Open until group is active, ActiveContentGroup={}, designableObject={}", Css.ActiveContentGroup, designableObject);
							// The same object is queued only once, however many times Open is
							// called.
							if(!_deferredObjectsToShow.Contains(designableObject))
							{
								_deferredObjectsToShow.Add(designableObject);
							}
						}
						else 
						{
							// The host belongs to the object's top parent, so child objects open
							// inside their flow's editor.
							var host = GetControllerHost(designableObject.TopParent);
							if(host != null)
							{
								if(host.Open(designableObject))
								{
									// The open object is recorded only after the host has actually
									// opened it. Its nav id is saved with the workspace and
									// reopened on load.
									SetOpenObject(designableObject);
									var handler = ItemOpened;
									if(handler != null)
									{
										handler(this, EventArgs.Empty);
									}
								}
								else
								{
									TraceTopics.Workspace.error("Failed to open the designable object: {}", designableObject.ToString());
								}
							}
							else
							{
								TraceTopics.Workspace.error("Unable to locate controller for: {}", designableObject.ToString());
							}
						}
					}
					catch (Exception exception)
					{
						TraceTopics.Workspace.exception(exception);
						throw;
					}
				});
			}
		}

		/// <summary>
		/// Invoked when the user has opened an object in the workspace.
		/// </summary>
		/// <remarks>Opening happens when:
		///		The items is newly created
		///		User double clicks an item
		///		User right clicks an object and selects show
		/// 
		/// Opening does not happen when the worksapce is loaded.
		/// </remarks>
		public event EventHandler ItemOpened;

		public void Close(IWorkspaceMember member)
		{
			// Send blocks until the UI thread has removed and disposed the host.
			UISyncContextResolver.Send(delegate
			{
				using(TraceTopics.Workspace.scope("Workspace.Close"))
				using(new ApplicationWaitCursor())
				{
					try
					{
						IDesignerControllerHost host;

						// Closing a member that has no host does nothing.
						if (!_controllerHostsDict.TryGetValue(member.Id, out host))
						{
							return;
						}

						_controllerHostsDict.Remove(member.Id);
						host.Dispose();

					}
					catch (Exception exception)
					{
						TraceTopics.Workspace.exception(exception);
						throw;
					}
				}
			});
		}

		public void Close(IRevisionedDesignableObject revisionedDesignableObject, IDesignableObject designableObject)
		{
			GuardTrace.ArgumentNotNull(designableObject, "designableObject", TraceTopics.Workspace);
			GuardTrace.ArgumentNotNull(revisionedDesignableObject, "revisionedDesignableObject", TraceTopics.Workspace);

			UISyncContextResolver.Send(delegate(object obj)
			{
				using(TraceTopics.Workspace.scope("Workspace.Close"))
				using(new ApplicationWaitCursor())
				{
					try
					{
						TraceTopics.Workspace.status("Closing the GUI for: {}", designableObject);
						
						//If we're closing a flow we can figure out the workspace member and
						//  all its host down below.
						if(designableObject is IRevisionedDesignableObject)
						{
							var member = GetWorkspaceMemberById(designableObject.Id);
							if(member != null)
							{
								Close(member);
							}
							else
							{
								TraceTopics.Workspace.error("Unable to find member for designable object: {}", designableObject);
							}
						}
						else
						{
							IDesignerControllerHost host;
							if(_controllerHostsDict.TryGetValue(revisionedDesignableObject.Id, out host))
							{
								host.Close(designableObject);
							}
						}
					}
					catch (Exception exception)
					{
						TraceTopics.Workspace.exception(exception);
						throw;
					}
				}
			});
		}

		public void Deactivate(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope())
			{
				try
				{
					GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
					if(IsBusy)
					{
						return;
					}

					var bw = new BackgroundWorker();
					bw.DoWork += delegate
					{
						using(new WorkspaceTask("Workspace.Deactivate"))
						{
							try
							{
								// Deactivating only applies to a published, active member.
								// Otherwise the worker exits without a message.
								if(!member.IsPublished || !member.IsActive)
								{
									return;
								}

								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Deactivating, member.Name), Cms.Commands[Constants.Menus.Deactivate].Icon, null);
								((WorkspaceMember)member).Deactivate();
								// Success is measured by IsActive afterwards. If it is still
								// active, the error below is reported through the catch.
								if(!member.IsActive)
								{
									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Deactivated, member.Name), Cms.Commands[Constants.Menus.Deactivate].Icon, null);
								}
								else
								{
									throw new Exception("Unpublish failed");
								}
							}
							catch(Exception exception)
							{
								TraceTopics.Workspace.exception(exception);
								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Deactivate_Failed, member.Name), Cms.Commands[Constants.Menus.Deactivate].Icon, null);
								Pas.ShowMessage(null, Resources.Error_Deactivate_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						}
					};
					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		public void Debug(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope("Workspace.Debug"))
			{
				GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
				try
				{
					if(IsBusy)
					{
						return;
					}

					var bw = new BackgroundWorker();
					ProcessInstance instance = null;

					bw.DoWork += delegate
					{
						// Set to true only after a launch has returned an instance. Any other path
						// reaches the failure message.
						var success = false;
						try
						{
							using(new WorkspaceTask("Workspace.Debug"))
							{
								if(member.IsInError)
								{
									return;
								}

								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Testing, member.Name), Cms.Commands[Constants.Menus.Debug].Icon, null);
								// The member is saved before launching so the debug run uses the
								// current content. A failed save skips the launch and counts as a
								// failure.
								if(InternalSave(member))
								{
									var manager = ProcessManager.GetInstance(Pas.Session);
									var launchParameters = new ProcessLaunchParameters
									                       {
									                       	ProcessLaunchMode = ProcessLaunchMode.Debug, 
															Version = member.Version
									                       };

									instance = manager.LaunchProcess(member.Id, launchParameters);
									if(instance != null)
									{
										success = true;
										StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Tested, member.Name), Cms.Commands[Constants.Menus.Debug].Icon, null);
									}
								}
							}
						}
						catch(Exception exception)
						{
							TraceTopics.Workspace.exception(exception);
						}

						// The success message includes the launched instance's numeric id.
						if(success && instance != null)
						{
							StatusMessageHelper.ShowSimpleMessage(string.Format(Resources.Debug_Process_Launch_Succeeded, member.Name, member.Version, instance.NumericId), Cms.Commands[Constants.Menus.Debug].Icon, null);
						}
						else
						{
							StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Tested_Failed, member.Name), Cms.Commands[Constants.Menus.Debug].Icon, null);
							Pas.ShowMessage(null, Resources.Error_Test_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						}
					};

					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}

		}

		public void Publish(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope("Workspace.Publish"))
			{
				try
				{
					GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
					if(IsBusy)
					{
						return;
					}

					var bw = new BackgroundWorker();
					bw.DoWork += delegate
					{
						using(new WorkspaceTask("Workspace.Publish"))
						{
							try
							{
								// Members that can't be published, or that are in error, are
								// skipped without a message.
								if(!member.IsPublishable)
								{
									return;
								}

								if(member.IsInError)
								{
									return;
								}

								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Publishing, member.Name), Cms.Commands[Constants.Menus.PublishItem].Icon, null);
								if(((WorkspaceMember)member).Publish())
								{
									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Published, member.Name), Cms.Commands[Constants.Menus.PublishItem].Icon, null);
								}
								else
								{
									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Publishing_Failed, member.Name), Cms.Commands[Constants.Menus.PublishItem].Icon, null);
									Pas.ShowMessage(null, Resources.Error_Publish_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
								}
							}
							catch(Exception exception)
							{
								TraceTopics.Workspace.exception(exception);

								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Publishing_Failed, member.Name), Cms.Commands[Constants.Menus.PublishItem].Icon, null);
								Pas.ShowMessage(null, Resources.Error_Publish_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						}
					};
					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		public void PublishAll()
		{
			var publishForm = new PublishPrompt(null);
			publishForm.ShowDialog();
		}

		public void Revert(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope("Workspace.Revert"))
			{
				GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
				if(IsBusy)
				{
					return;
				}

				try
				{
					var bw = new BackgroundWorker();
					bw.DoWork += delegate
						             {
						             	using(new WorkspaceTask("Workspace.Revert"))
						             	{
						             		try
						             		{
						             			// Only a checked-out member has unsaved changes to
						             			// lose, so only then is the user asked.
						             			if(member.IsCheckedOut)
						             			{
													//Warn the user that their unsaved changes will be lost.
						             				if(Pas.ShowMessage(null, String.Format(Resources.Revert_Warning_ChangesWillBeLost, member.Name, member.Version), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.No)
						             				{
						             					TraceTopics.Workspace.status("Revert cancelled");
						             					return;
						             				}
						             			}

						             			TraceTopics.Workspace.status("Reverting {}", member);
						             			StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Reverting, member.Name), Cms.Commands[Constants.Menus.Revert].Icon, null);

						             			// After the lock is released, the member is reloaded
						             			// at its latest version, dropping local edits.
						             			if(((WorkspaceMember)member).ForceUnlock())
						             			{
						             				StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Reverted, member.Name), Cms.Commands[Constants.Menus.Revert].Icon, null);
													if(!ChangeMemberToVersion((WorkspaceMember)member, member.LatestVersion))
						             				{
						             					throw new Exception("Unable to change the workspace to the reverted version.");
						             				}
													TraceTopics.Workspace.status("Revert succeeded");
						             			}
						             			else
						             			{
						             				StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Reverting_Failed, member.Name), Cms.Commands[Constants.Menus.Revert].Icon, null);
						             				Pas.ShowMessage(null, Resources.Error_Revert_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						             			}
						             		}
						             		catch(Exception exception)
						             		{
						             			TraceTopics.Workspace.exception(exception);

						             			StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Reverting_Failed, member.Name), Cms.Commands[Constants.Menus.Revert].Icon, null);
						             			Pas.ShowMessage(null, Resources.Error_Revert_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						             		}
						             	}
						             };
					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}
		public void Cut()
		{
			if(ActiveObject != null)
			{
				var dataFormat = new IpaDataFormat(ActiveObject.Definition.Id);
				// The clipboard format is keyed by the object's definition id. Paste only accepts
				// a list whose container definition has the same id.
				ClipboardOperations.Cut(dataFormat, new List<IDesignableObject> { ActiveObject }.AsReadOnly());
			}
		}

		public void Copy()
		{
			if(ActiveObject != null)
			{
				var dataFormat = new IpaDataFormat(ActiveObject.Definition.Id);
				ClipboardOperations.Copy(dataFormat, new List<IDesignableObject> { ActiveObject }.AsReadOnly());
			}
		}

		public void Paste()
		{
			try
			{
				IpaDataFormat dataFormat;
				IDesignableObjectList listToPasteInto;

				if(IsClipboardDataAvailable(out dataFormat, out listToPasteInto) && listToPasteInto != null)
				{

					// Pasting uses index -1.
					ClipboardOperations.Paste(dataFormat, listToPasteInto, -1);
				}
			}
			catch(Exception exception)
			{
				TraceTopics.Workspace.exception(exception);
				Pas.ShowMessage(null, Resources.Error_Paste_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		public void Clone(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope("Workspace.Clone"))
			{
				try
				{
					GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
					if(IsBusy)
					{
						return;
					}

					var bw = new BackgroundWorker();
					bw.DoWork += delegate
					{
						try
						{
							using(new WorkspaceTask("Workspace.Clone"))
							if(member.IsLoaded)
							{
								TraceTopics.Workspace.status("Attempting to clone member={}", member);
								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Cloning, member.Name), Cms.Commands[Constants.Menus.Clone].Icon, null);
								
								bool success = false;

								var dataFormat = new IpaDataFormat(member.RevisionedDesignableObject.Definition.Id);
								IDesignableObjectList list = new BaseDesignableObjectList();

								//Note this builds a new top level object off of the original version state of
								// the item.
								ClipboardOperations.Clone(dataFormat, new List<IDesignableObject> { member.RevisionedDesignableObject }.AsReadOnly(), list, 0);

								if(list.Count == 1 && list[0] != null)
								{
									var newRevisionObject = list[0] as IRevisionedDesignableObject;

									//We have to:
									// (1) change the parent back to null
									// (2) change the id to something different
									// (3) modify the revision number to 1.0
									// (4) change the name to a unique name that hasn't been used yet.
									// because the ClipboardOperations changed them earlier so we could add them to a different
									// list to see if the object stuck to it's previous rules when it was added to a fresh list.
									newRevisionObject.Parent = null;
									newRevisionObject.Id = Guid.NewGuid().ToString();
									// A clone starts as a new flow at revision "1.0", whatever the
									// source's revision was.
									newRevisionObject.Revision = "1.0";
									newRevisionObject.Name = ((IRevisionedDesignableObjectDefinition)newRevisionObject.Definition).GenerateUniqueCloneName(newRevisionObject);

									var newMember = new WorkspaceMember(newRevisionObject);
									// Adding with open=true loads the clone into the tree and
									// opens it in the background.
									success = Add(newMember, true);
								}

								if(success)
								{
									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Cloned, member.Name), Cms.Commands[Constants.Menus.Clone].Icon, null);
								}
								else
								{
									throw new Exception("Failed to clone the member and add it into the workspace.");
								}
							}
							else
							{
								throw new Exception("Attempted to clone an unloaded member.  Why was this allowed?");
							}
						}
						catch(Exception exception)
						{
							TraceTopics.Workspace.exception(exception);

							StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Cloning_Failed, member.Name), Cms.Commands[Constants.Menus.Clone].Icon, null);
							Pas.ShowMessage(null, Resources.Error_Clone_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						}
					};
					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		//Basically a wrapper around the method below, so we can use it with command enable stuff
		private bool IsClipboardDataAvailable()
		{
			IpaDataFormat ipaDataFormat;
			IDesignableObjectList listToPasteInto;
			return IsClipboardDataAvailable(out ipaDataFormat, out listToPasteInto);
		}

		/// <summary>
		/// The first container whose format has clipboard data wins. Its list becomes the paste
		/// target. With no active member, or no container info, both outputs are null and the
		/// result is false.
		/// </summary>
		private bool IsClipboardDataAvailable(out IpaDataFormat ipaDataFormat, out IDesignableObjectList listToPasteInto)
		{
			//before we enabled the UI we should check to see if the data is valid

			//If they have a object active and that object is a flow
			if(ActiveWorkspaceMember != null)
			{
				//they can't do anything if the workflow object doesn't provide container info
				var categoryObject = ActiveWorkspaceMember.RevisionedDesignableObject as IProvideDesignableObjectListContainers;
				if (categoryObject != null)
				{
					//They have a list active
					foreach (var listContainer in categoryObject.ObjectListContainers)
					{
						ipaDataFormat = GetDataFormatForContainer(listContainer);
						if (ClipboardOperations.IsClipboardDataAvailable(ipaDataFormat))
						{
							// The list is looked up by the container definition, so the same flow
							// always gives the same list instance. UpdateCommands relies on that
							// when it compares lists by reference.
							listToPasteInto = categoryObject.GetObjectListForContainer(listContainer.Definition);
							return true;
						}
					}
				}
			}

			//They can't paste
			ipaDataFormat = null;
			listToPasteInto = null;
			return false;
		}
		private static IpaDataFormat GetDataFormatForContainer(IDesignableObjectListContainer listContainer)
		{
			GuardTrace.ArgumentNotNull(listContainer, "listContainer", TraceTopics.Workspace);
			GuardTrace.ArgumentNotNull(listContainer.Definition, "listContainer.Definition", TraceTopics.Workspace);
			return new IpaDataFormat(listContainer.Definition.Id);
		}

		public void Delete(IDesignableObject designableObject)
		{
			using(TraceTopics.Workspace.scope("Workspace.Delete(designableObject)"))
			{
				try
				{
					GuardTrace.ArgumentNotNull(designableObject, "designableObject", TraceTopics.Workspace);

					TraceTopics.Workspace.status("Deleting designable object: {}", designableObject);

					//If they are trying to remove a revisioned designable object then
					//  we actually want to delete the flow instead, this should never happen.
					if(designableObject.GetType().GetInterface(typeof(IRevisionedDesignableObject).FullName) != null)
					{
						Delete(designableObject as IWorkspaceMember);
						return;
					}

					//Verification
					if(Pas.ShowMessage(null, string.Format(Resources.Delete_DesignableObject, designableObject.Name), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
					{
						TraceTopics.Workspace.status("Delete Cancelled");
						return;
					}

					// Objects with no parent are not removed. The tree item is taken out first,
					// then the object is removed from its parent list.
					if(designableObject.Parent != null)
					{
						RemoveDesignableObjectFromNavTree(designableObject, designableObject.TopParent);
						designableObject.Parent.Remove(designableObject);
					}
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}	
			}
		}

		public void Delete(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope("Workspace.Delete"))
			{
				try
				{
					GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
					if(IsBusy)
					{
						return;
					}

					var bw = new BackgroundWorker();
					bw.DoWork += delegate
					{
						using(new WorkspaceTask("Workspace.Delete"))
						{
							try
							{
								//Verification
								if(member.IsLockedByOther)
								{
									if(Pas.ShowMessage(null, String.Format(Resources.Error_Flow_Locked_Break_On_Delete, member.Name, member.LockedUserId), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
									{
										return;
									}
								}
								else
								{
									if(Pas.ShowMessage(null, string.Format(Resources.Delete_Verification, member.Name), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
									{
										return;
									}

								}

								TraceTopics.Workspace.status("Attempting to delete member={}", member);
								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Deleting, member.Name), Cms.Commands[Constants.Menus.Delete].Icon, null);
								if(!((WorkspaceMember)member).Delete())
								{
									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Deleting_Failed, member.Name), Cms.Commands[Constants.Menus.Delete].Icon, null);
									Pas.ShowMessage(null, Resources.Error_Delete_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
								}
								else
								{
									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Deleted, member.Name), Cms.Commands[Constants.Menus.Delete].Icon, null);
								}
							}
							catch(Exception exception)
							{
								TraceTopics.Workspace.exception(exception);

								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Deleting_Failed, member.Name), Cms.Commands[Constants.Menus.Delete].Icon, null);
								Pas.ShowMessage(null, Resources.Error_Delete_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						}
					};
					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		public void Remove(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope("Workspace.Remove"))
			{
				GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
				if(IsBusy)
				{
					return;
				}

				try
				{
					var bw = new BackgroundWorker();
					bw.DoWork += delegate
					             {
					             	using(new WorkspaceTask("Workspace.Remove"))
					             	{
					             		try
					             		{
					             			var wasCheckedOut = false;
					             			// Removing a checked-out member asks first and then
					             			// releases the lock. If the release fails, the member
					             			// stays in the workspace.
					             			if(member.IsCheckedOut)
					             			{
					             				if(Pas.ShowMessage(null, string.Format(Resources.RemoveFromWorkspace_Warning_ItemNotCheckedIn, member.Name, member.Version), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					             				{
					             					wasCheckedOut = true;
					             				}
					             				else
					             				{
					             					return;
					             				}
					             			}

					             			TraceTopics.Workspace.status("Removing object from the workspace {}", member);
					             			StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Removing, member.Name), Cms.Commands[Constants.Menus.RemoveFromWorkspace].Icon, null);
					             			if(wasCheckedOut && !((WorkspaceMember)member).ForceUnlock())
					             			{
					             				TraceTopics.Workspace.error("Failed to force unlock member: {}", member);
					             				StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Removing_Failed, member.Name), Cms.Commands[Constants.Menus.RemoveFromWorkspace].Icon, null);
					             				Pas.ShowMessage(null, Resources.Error_Remove_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					             				return;
					             			}

					             			RemoveMember(member);
					             			StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Removed, member.Name), Cms.Commands[Constants.Menus.RemoveFromWorkspace].Icon, null);
					             		}
					             		catch(Exception exception)
					             		{
					             			TraceTopics.Workspace.exception(exception);

					             			StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Removing_Failed, member.Name), Cms.Commands[Constants.Menus.RemoveFromWorkspace].Icon, null);
					             			Pas.ShowMessage(null, Resources.Error_Remove_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					             		}
					             	}
					             };
					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		public void Save(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope("Workflow.Save"))
			{
				GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
				if(IsBusy)
				{
					return;
				}

				BackgroundWorker bw = new BackgroundWorker();
				bw.DoWork += delegate
				{
					using(new WorkspaceTask("Workspace.Save"))
					{
						try
						{
							// Only checked-out members have anything to save. Others return
							// quietly.
							if(!member.IsCheckedOut)
							{
								return;
							}

							TraceTopics.Workspace.status("Attempting to save Member={0}", ToString());
							StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Saving, member.Name), Cms.Commands[Constants.Menus.Save].Icon, null);
							if(InternalSave(member))
							{
								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Saved, member.Name), Cms.Commands[Constants.Menus.Save].Icon, null);
							}
							else
							{
								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Saving_Failed, member.Name), Cms.Commands[Constants.Menus.Save].Icon, null);
								Pas.ShowMessage(null, Resources.Error_Save_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						}
						catch(Exception exception)
						{
							TraceTopics.Workspace.exception(exception);

							StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Saving_Failed, member.Name), Cms.Commands[Constants.Menus.Save].Icon, null);
							Pas.ShowMessage(null, Resources.Error_Save_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						}
					}
				};
				bw.RunWorkerAsync();
			}
		}

		public bool SaveAll()
		{
			// One failed member does not stop the rest. Every member is tried and false is
			// returned if any failed.
			var error = false; //used in tracing and returning false for the first non save, but we save untill the end of the list regardless
			            
			using(new WorkspaceTask("Workspace.SaveAll"))
			{
				
				try
				{
					StatusMessageHelper.ShowSimpleMessage(Resources.StatusBar_Items_Saving, WorkspaceImages.SaveAll.Image16, null);

					// The reader lock keeps the member list from changing while it is walked.
					// Timeout -1 waits without limit.
					TraceReaderWriterLock.TraceAcquireReaderLock(_memberLock, -1, "Workspace.SaveAll");
					try
					{
						foreach(var member in Members)
						{
							try
							{
								// Members with no loaded object are skipped, because there is
								// nothing to save.
								if(member.IsCheckedOut && member.RevisionedDesignableObject != null)
								{
									if(!InternalSave(member))
									{
										error = true;
									}
								}
							}
							catch(Exception exception)
							{
								TraceTopics.Workspace.exception(exception);
								error = true;
							}
						}
					}
					finally
					{
						TraceReaderWriterLock.TraceReleaseReaderLock(_memberLock, "Workspace.SaveAll");
					}

					if(!error)
					{
						StatusMessageHelper.ShowSimpleMessage(Resources.StatusBar_Items_Saved, WorkspaceImages.SaveAll.Image16, null);
					}
					else
					{
						StatusMessageHelper.ShowSimpleMessage(Resources.StatusBar_Items_Saving_Failed, WorkspaceImages.SaveAll.Image16, null);
						Pas.ShowMessage(null, Resources.Error_Save_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					}
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);

					StatusMessageHelper.ShowSimpleMessage(Resources.StatusBar_Items_Saving_Failed, WorkspaceImages.SaveAll.Image16, null);
					Pas.ShowMessage(null, Resources.Error_Save_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}

			}
			return !error;
		}

		public bool SaveAllAsync()
		{
			using(TraceTopics.Workspace.scope("Workflow.SaveAll"))
			{
				TraceTopics.Workspace.status("Workspace.SaveAll called.");

				var bw = new BackgroundWorker();
				//report back if the items were saved or not.
				var successfulSave = false;
				var saved = new ManualResetEvent(false);

				bw.DoWork += delegate
				{
					successfulSave = SaveAll();
					saved.Set();
				};
				bw.RunWorkerAsync();
				saved.WaitOne();
				return successfulSave;
			}
		}

		private static bool InternalSave(IWorkspaceMember member)
		{

			using(TraceTopics.Workspace.scope("Workspace.InternalSave"))
			{
				try
				{
					GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
					GuardTrace.ArgumentNotNull(member.RevisionedDesignableObject, "member.RevisionedDesignableObject", TraceTopics.Workspace);

					TraceTopics.Workspace.status("Saving object={}", member);
					// A member that is not checked out is not saved, yet the result is still true.
					if(member.IsCheckedOut && !((WorkspaceMember)member).Save())
					{
						return false;
					}

				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}

			return true; //object not saved, no need to
		}

		public void GetLatestVersion(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope("Workspace.GetLatestVersion"))
			{
				try
				{
					GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
					if(IsBusy)
					{
						return;
					}

					var bw = new BackgroundWorker();
					bw.DoWork += delegate
					{
						using(new WorkspaceTask("Workspace.GetLatestVersion"))
						{
							try
							{
								// Nothing is fetched when the member is already at the latest
								// version.
								if(member.IsLatestVersion)
								{
									return;
								}

								StatusMessageHelper.ShowSimpleMessage(string.Format(Resources.StatusBar_Item_Getting_Latest_Version, member.Name), Cms.Commands[Constants.Menus.GetLatestVersion].Icon, null);
								if(!((WorkspaceMember)member).GetLatestVersion())
								{
									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Getting_Latest_Version_Failed, member.Name), Cms.Commands[Constants.Menus.GetLatestVersion].Icon, null);
									Pas.ShowMessage(null, Resources.Error_GetLatestVersion_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
								}
								else
								{
									// The member reports the new version after the fetch, and is
									// reloaded at it so the loaded content matches.
									if(!ChangeMemberToVersion((WorkspaceMember)member, member.Version))
									{
										throw new Exception("Failed to load the latest version into the workspace.");
									}

									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_GetLatestVersion, member.Name), Cms.Commands[Constants.Menus.GetLatestVersion].Icon, null);
								}

							}
							catch(Exception exception)
							{
								TraceTopics.Workspace.exception(exception);

								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Getting_Latest_Version_Failed, member.Name), Cms.Commands[Constants.Menus.GetLatestVersion].Icon, null);
								Pas.ShowMessage(null, Resources.Error_GetLatestVersion_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						}
					};
					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		public void CheckIn(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope("Workspace.CheckIn"))
			{
				try
				{
					GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
					GuardTrace.ArgumentNotNull(member.RevisionedDesignableObject, "member.RevisionedDesignableObject", TraceTopics.Workspace);

					if(IsBusy)
					{
						return;
					}

					var bw = new BackgroundWorker();
					bw.DoWork += delegate
					{
						using(new WorkspaceTask("Workspace.Checkin"))
						{
							try
							{
								//Don't checkin if it's not checked out
								if(!member.IsCheckedOut)
								{
									return;
								}

								TraceTopics.Workspace.status("Attempting to checkin member={}", member);
								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Checking_In, member.Name), Cms.Commands[Constants.Menus.CheckIn].Icon, null);
								if(!((WorkspaceMember)member).CheckIn())
								{
									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Checking_In_Failed, member.Name), Cms.Commands[Constants.Menus.CheckIn].Icon, null);
									Pas.ShowMessage(null, Resources.Error_CheckIn_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
								}
								else
								{
									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Checked_In, member.Name), Cms.Commands[Constants.Menus.CheckIn].Icon, null);
								}
							
							}
							catch(Exception exception)
							{
								TraceTopics.Workspace.exception(exception);

								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Checking_In_Failed, member.Name), Cms.Commands[Constants.Menus.CheckIn].Icon, null);
								Pas.ShowMessage(null, Resources.Error_CheckIn_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						}
					};
					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		public void CheckOut(IWorkspaceMember member)
		{
			using(TraceTopics.Workspace.scope("Workspace.CheckOut"))
			{
				try
				{
					GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
					GuardTrace.ArgumentNotNull(member.RevisionedDesignableObject, "member.RevisionedDesignableObject", TraceTopics.Workspace);
					if(IsBusy)
					{
						return;
					}

					var bw = new BackgroundWorker();
					bw.DoWork += delegate
					{
						using(new WorkspaceTask("Workspace.CheckOut"))
						{
							try
							{
								//If we're checked out skip it
								if(member.IsCheckedOut)
								{
									return;
								}

								//we need to verify with the user
								//If somebody already has the member checked out prompt the user
								if(member.IsLockedByOther && Pas.ShowMessage(null, String.Format(Resources.Error_Flow_Locked_Break, member.RevisionedDesignableObject.Name, member.LockedUserId, member.LockedUserId), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
								{
									//DialogResult.No
									return;
								}

								TraceTopics.Workspace.status("Attempting to checkout member={}", member);
								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Checking_Out, member.Name), Cms.Commands[Constants.Menus.CheckOut].Icon, null);

								//Save off the version to see if we definetly increment the revision, this is so we don't
								// do to many check ins and checkouts when we are checking out the members
								var oldCheckedInVersion = member.Version;

								//We want to forcably take the lock when checking out the version
								if(!((WorkspaceMember)member).CheckOut(true))
								{
									StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Checking_Out_Failed, member.Name), Cms.Commands[Constants.Menus.CheckOut].Icon, null);
									Pas.ShowMessage(null, Resources.Error_CheckOut_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
									return;
								}

								//Verify the version
								if(!string.IsNullOrEmpty(oldCheckedInVersion))
								{
									// Both versions are parsed with the invariant culture, so
									// "1.5" reads the same on every locale. A value that is not a
									// number throws here and is reported as a failed check-out by
									// the catch below.
									var oldVersion = double.Parse(oldCheckedInVersion, NumberFormatInfo.InvariantInfo);
									var newVersion = double.Parse(member.Version, NumberFormatInfo.InvariantInfo);

									//If we're DEFINETLY incrementing the version, save it, otherwise throw it out. the routine below this point
									// expects the smd stuff we did above.
									if(oldVersion+1 == newVersion)
									{
										// This is the workspace-level Save(), which writes the
										// member list to the server. It does not save the member's
										// flow.
										Save();
									}
									else if(!ChangeMemberToVersion((WorkspaceMember)member, member.Version))
									{
										//This change reloads the blob for the r.o. that is checked out.
										TraceTopics.Workspace.error("Failed to change to the new version: {}", member.Version);
										throw new Exception("Failed to change to the new version.");
									}
								}
								else if(!ChangeMemberToVersion((WorkspaceMember)member, member.Version))
								{
									//We couldn't get the old checked in version then just reload the version hopefully it's good-enough'
									TraceTopics.Workspace.error("Failed to change to the new version: {}", member.Version);
									throw new Exception("Failed to change to the new version.");
								}

								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Checked_Out, member.Name), Cms.Commands[Constants.Menus.CheckOut].Icon, null);
							}
							catch(Exception exception)
							{
								TraceTopics.Workspace.exception(exception);

								StatusMessageHelper.ShowSimpleMessage(String.Format(Resources.StatusBar_Item_Checking_Out_Failed, member.Name), Cms.Commands[Constants.Menus.CheckOut].Icon, null);
								Pas.ShowMessage(null, Resources.Error_CheckOut_Failed, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
							}
						}
					};
					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		public IWorkspaceMember ActiveWorkspaceMember
		{
			get { return _activeWorkspaceMember; }
			set
			{
				if(value != _activeWorkspaceMember)
				{
					_activeWorkspaceMember = value;			
				}
			}
		}

		public string OpenObjectId
		{ 
			get
			{
				return _openObjectId;	
			}
			private set
			{
				_openObjectId = value;
			}
		}

		internal void SetOpenObject(IDesignableObject obj)
		{
			if(obj == null)
			{
				OpenObjectId = null;
				return;
			}

			OpenObjectId = GetNavItemIdFromObject(obj);
		}

		public IDesignableObject ActiveObject
		{
			get { return _activeObject; }
			set
			{
				if(value != _activeObject)
				{
					_activeObject = value;
				}
			}
		}

		public IDesignableObjectList ActiveList
		{
			get { return _activeObjectList; }
			set
			{
				if(value != _activeObjectList)
				{
					_activeObjectList = value;
				}
			}
		}

		public bool ChangeActiveObject(object newActiveObject)
		{
			using(TraceTopics.Workspace.scope("Workspace.ChangeActiveObject"))
			{
				var oldWorkspaceMember = ActiveWorkspaceMember;
				var oldActiveObject = ActiveObject;
				var oldActiveList = ActiveList;

                //if it's a navigation item we are going to have to unwrap it and see if the internals are something
                //  we actually care about
                if (newActiveObject is INavTreeItem)
                {
                    // A nav item is replaced by its tag, so callers can pass either a tree item or
                    // the object behind it.
                    newActiveObject = (newActiveObject as INavTreeItem).Tag;
                }

				// Remembered so OnItemSelected can ignore selections of the object that is already
				// active.
				_internalActiveObject = newActiveObject;

				TraceTopics.Workspace.status("New active object is of type '{}'", newActiveObject == null ? "null" : newActiveObject.GetType().ToString());

				if(newActiveObject == null)
				{
					ActiveObject = null;
					ActiveList = null;
					ActiveWorkspaceMember = null;
				}
				else
				{
					//If we're doing something to the active object make sure the associated nav item is
					//  selected.
					var item = FindNavItemByTag(newActiveObject);
					// Selecting a child selects its parent too, so parents are not selected again.
					// A child whose ancestors are collapsed is not selected. Only the previous
					// selection is cleared.
					if(item != null)
					{
						//Selecting a tree item automatically selects it's parent so don't
						//  reselect it.
						if(item.Parent != null)
						{
							//But if its' parent isn't visible we should select the parent object.
							if(IsItemVisible(item.Parent))
							{
								item.Selected = true;
							}
							else if(oldActiveObject != null)
							{
								var currentItem = FindNavItemByTag(oldActiveObject);
								if(currentItem != null)
								{
									currentItem.Selected = false;
								}
							}
						}
						else
						{
							item.Selected = true;
						}
					}

					//There are 3 options, a designable object, a designable object list, and a revisioned object
					if(newActiveObject is IWorkspaceMember)
					{
						ActiveObject = (newActiveObject as IWorkspaceMember).RevisionedDesignableObject;
						ActiveWorkspaceMember = (newActiveObject as IWorkspaceMember);
						ActiveList = null;
					}
					else if(newActiveObject is IDesignableObjectList)
					{
						//we don't care about their type here since it's a container holding
						// different types however we want to set the owner so we know
						// where to paste into
						ActiveObject = null;
						
						//TopParent is meant to be the singular rev obj.
						ActiveWorkspaceMember = GetWorkspaceMemberById((newActiveObject as IDesignableObjectList).TopParent.Id);
						ActiveList = newActiveObject as IDesignableObjectList;
					}
					else if(newActiveObject is IDesignableObject)
					{
						//we don't care about their type here since it's a container holding
						// different types however we want to set the owner so we know
						// where to paste into
						ActiveObject = newActiveObject as IDesignableObject;

						//TopParent is meant to be the singular rev obj.
						ActiveWorkspaceMember = GetWorkspaceMemberById(ActiveObject.TopParent.Id);
						ActiveList = null;
					}
					else
					{
						// Tags of any other type leave the active state unchanged and return
						// false.
						return false;
					}
				}

				//Only refresh enabled states if the active object has changed we
				//  don't want to cause updates if we are just re setting the object
				// to the same thing.
				if(oldActiveObject != ActiveObject || oldWorkspaceMember != ActiveWorkspaceMember || oldActiveList != ActiveList)
				{
					TraceTopics.Workspace.verbose("ActiveObject is now {}", ActiveObject == null ? "null" : ActiveObject.ToString());
					TraceTopics.Workspace.verbose("ActiveWorkspaceMember is now {}", ActiveWorkspaceMember == null ? "null" : ActiveWorkspaceMember.ToString());
					TraceTopics.Workspace.verbose("ActiveList is now {}", ActiveList == null ? "null" : ActiveList.ToString());
					UpdateCommands(false);
				}

			    if (!IsBusy)
			    {
                    //Reset the status bar unless we are busy doing something
			        StatusMessageHelper.ShowSimpleMessage(String.Empty, null, null);
			    }

                return true;
			}
		}

		/// <summary> 
		///  Checks the specified item and all of it's parents to make sure they are visible
		/// </summary>
		/// <param name="item">The item to check and see</param>
		/// <returns>Returns true if the item and all of it's parents are visible.</returns>
		private bool IsItemVisible(INavTreeItem item)
		{
			GuardTrace.ArgumentNotNull(item, "item", TraceTopics.Workspace);
			
			// A collapsed item counts as hidden. Ancestors are checked in turn up to the root.
			if(!item.IsExpanded())
			{
				return false;
			}

			if(item.Parent != null)
			{
				return IsItemVisible(item.Parent);
			}

			return item.IsExpanded();
		}

		internal bool IsLoaded
		{
			get { return _isLoaded; }
		}

		#endregion

		#region Public Methods

		internal void Load()
		{
			using(TraceTopics.Workspace.scope("Workspace.Load"))
			{
				try
				{
					// While this flag is set, UpdateCommands and Save() do nothing. That keeps
					// partial state from being saved while the XML is read in.
					_isLoadingOrUnLoading = true;

					TraceReaderWriterLock.TraceAcquireWriterLock(_memberLock, -1, "Workspace.Load");
					try
					{
						try
						{
							var workspaceItem = Pas.ConfigWorkspace.GetWorkspaceItem();
							if(workspaceItem != null)
							{
								if (!string.IsNullOrEmpty(workspaceItem.XmlBlob))
								{
									//To fix COMMON-65 I need to set the content to the start of the stream, so I'll just create the stream and deserialize directly without using DoXmlHelper
									var stream = new MemoryStream(Encoding.UTF8.GetBytes(workspaceItem.XmlBlob));
									stream.Position = 0;
									DoXmlHelper.Deserialize(this, stream);
								}
							}
							else
							{
								TraceTopics.Workspace.error("Null WorkspaceItem was returned from GetWorkspaceItem, so we can't load it!");
							}

							// Work on a copy, because members are removed from the collection
							// during the loop.
							var members = new WorkspaceMember[Members.Count];
							InternalMembers.CopyTo(members, 0);

							//First loop over the members that belong to the workspace
							for(var x = members.Length -1; x >= 0; x--)
							{
								//Load the minimum properties from local cache
								if(FlowCache.GetFlowItemById(members[x].Category, members[x].Id) != null)
								{
									members[x].Initialize();
								}

								//If the initialization failed then remove the member from the workspace
								if(!members[x].IsInitialized)
								{
									InternalMembers.Remove(members[x]);
									TraceTopics.Workspace.status("Failed to initialize Member: {}, removing it from the workspace.", members[x]); 
								}					
							}//end for x

							//Next loop across the workspace removing any that
							//  were deleted on the server.
							for (var x = Members.Count - 1; x >= 0; x--)
							{
								if(Members[x].IsDeleted)
								{
									TraceTopics.Workspace.status("The following member was in the workspace but had previously been deleted on the server. Member={}",Members[x]);
									_members.RemoveAt(x);
								}
							}

							//Now find any flow items on the server that are in any categories that ended up checked out 
							// to this user but not in the workspace. This can happen when A) the user logs in on a different computer
							// and they remove it from the workspace from one client but it's still checked out to the server, or
							// B) The client crashes before it can remove the item from the worksapce.
							//
							// I have to do it this way because the previous version of the designer didn't save the object types
							// in the workspace xml so I can't do that to figure out the categories like before.
							var flowItemCategories = (FlowItemCategory[])Enum.GetValues(typeof (FlowItemCategory));
							foreach (FlowItemCategory category in flowItemCategories)
							{
								var flows = FlowCache.GetAllFlowItemsByCategory(category);
								foreach (FlowItem flowItem in flows)
								{
									if(flowItem.LockedUser == Pas.Session.UserId && !flowItem.IsDeleted)
									{
										var member = InternalGetWorkspaceMemberById(flowItem.Id);

										if(member != null)
										{
											//Update the member to be the version we checked out
											if(!string.IsNullOrEmpty(member.SavedVersion))
											{
												member.Version = member.SavedVersion;
											}
										}
										else
										{
											//They can't be save because they are in a different category they're just not
											// in the workspace so they can't be brought online.
											member = new WorkspaceMember(flowItem, FlowItemVersion.CheckOutCheckedInVersion);
											_members.Add(member);
											TraceTopics.Workspace.warning("Found a flow item that is locked by this user, but not in the workspace. Item={}", flowItem);
										}
									}
								}//end foreach flow item
							}//end foreach category
						}
						catch(Exception exception)
						{
							TraceTopics.Workspace.exception(exception);
						}
					}
					finally
					{
						TraceReaderWriterLock.TraceReleaseWriterLock(_memberLock, "Workspace.Load");
					}

					//Add the members to the navigation window
					TraceReaderWriterLock.TraceAcquireReaderLock(_memberLock, -1, "Workspace.Load");
					var memberCount = 0;
					try
					{
						memberCount = Members.Count;
					}
					finally
					{
						TraceReaderWriterLock.TraceReleaseReaderLock(_memberLock, "Workspace.Load");
					}

					if(memberCount > 0)
					{
						AddMembers(Members);
					}

					// Cleared before reopening so that UpdateCommands and Save work again for the
					// selection that follows.
					_isLoadingOrUnLoading = false;

					TraceReaderWriterLock.TraceAcquireReaderLock(_memberLock, -1, "Workspace.Load");
					try
					{
						try
						{
							//Try to find the saved open object so it can be reopened.
							var foundNavItem = FindNavItemById(OpenObjectId); //We have to find it by the Id we saved
							var opened = false;
							if(ActiveObject == null && foundNavItem != null && foundNavItem.Tag != null )
							{
								// Only a designable object, or a member with a loaded object, can
								// be opened in an editor.
								if(foundNavItem.Tag is IDesignableObject || (foundNavItem.Tag is IWorkspaceMember && (foundNavItem.Tag as IWorkspaceMember).RevisionedDesignableObject != null))
								{
									IDesignableObject nextObjectToShow = null;
									if(foundNavItem.Tag is IWorkspaceMember)
									{
										nextObjectToShow = ((IWorkspaceMember)foundNavItem.Tag).RevisionedDesignableObject;
									}
									else
									{
										nextObjectToShow = foundNavItem.Tag as IDesignableObject;
									}

									Open(nextObjectToShow);
									opened = true;
								}
							}

							if(!opened)
							{
								//Let's fix COMMON-65 by ensuring that the active member / designer is defaulting to some member from the very beginning.
								if(Members.Count > 0)
								{
									// With nothing reopened, the first member becomes active so
									// commands and the designer have a target.
									ChangeActiveObject(Members[0]);
								}
								else
								{
									ChangeActiveObject(null);
									UpdateCommands(false);
								}
							}
						}
						catch(Exception exception)
						{
							TraceTopics.Workspace.exception(exception);
						}
					}
					finally
					{
						TraceReaderWriterLock.TraceReleaseReaderLock(_memberLock, "Workspace.Load");
					}

					_isLoaded = true;
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
				finally
				{
					// The idle timer starts even when loading failed. The flag is cleared in every
					// case so later saves are not blocked.
					_applicationIdle.Start();
					_isLoadingOrUnLoading = false;
				}
			}
		}

		private void ApplicationIdleActivity(object sender, ActivityEventArgs e)
		{
			//Anytime something we care about happens reset the idle flag to false
			_idleSaved = false;
		}

		private void ApplicationIdleIdleAsync(object sender, EventArgs e)
		{
			//If we haven't saved yet and we're still connected, save all the items in the workspace, then
			// GC the heap.
			if(Pas.Session.ConnectionState == ConnectionState.Up && _idleSaved == false && SaveAll())
			{
				_idleSaved = true;
				GC.Collect();
			}
			// Restart the timer so the next idle period is watched too.
			_applicationIdle.Start();
		}

		/// <summary>
		/// Saves the workspace down to the server.  This is expected to be used when a tool is shutting down or when the
		/// workspace is going to be closed.
		/// </summary>
		internal bool Save()
		{
			using(new ApplicationWaitCursor())
			{
				try
				{
					// Returning true lets loading, unloading and SaveAndClose go on without
					// writing a half-built member list.
					if(_isLoadingOrUnLoading)
					{
						return true;
					}

					TraceTopics.Workspace.always("Saving IPA workspace...");

					//Serialize the document into an XML blob
					byte[] xmlData = null;
					TraceReaderWriterLock.TraceAcquireReaderLock(_memberLock, -1, "Workspace.Save");
					try
					{
						// The expanded state of each member's tree node is stored on the member so
						// it is serialized and restored next time.
						foreach(WorkspaceMember member in Members)
						{
							var node = NavigationService.ExplorerBar.FindNavItem(member.Id) as INavTreeItem;
							if(node != null)
							{
								member.IsExpanded = node.IsExpanded();
							}
						}


						var fileHelper = new RemoteFileHelper(Pas.Session);
						xmlData = DoXmlHelper.Serialize(this);

						if(xmlData == null)
						{
							TraceTopics.Workspace.error("null returned when serializing out the workspace: {}", WorkspaceFileName);
							return false;
						}
					}
					finally
					{
						TraceReaderWriterLock.TraceReleaseReaderLock(_memberLock, "Workspace.Save");
					}

					// While disconnected the blob is built but not sent, and true is still
					// returned. Only a server error or a missing workspace item returns false.
					if(Pas.Session.ConnectionState == ConnectionState.Up)
					{
						var item = Pas.ConfigWorkspace.GetWorkspaceItem();
						if(item != null)
						{
							// The blob is stored as UTF-8 text. Load reads it back with the same
							// encoding.
							item.XmlBlob = Encoding.UTF8.GetString(xmlData);
							var status = Pas.ConfigWorkspace.SaveWorkspaceItem(ref item);
							if(ConfigStatus.Success == status)
							{
								TraceTopics.Workspace.always("Succssfully saved workspace");
								return true;
							}

							TraceTopics.Workspace.error("Failed to save workspace with status: {}", status);
						}
						else
						{
							TraceTopics.Workspace.error("WorkspaceItem was null when saving the workspace!!");
						}
						return false;
					}

					TraceTopics.Workspace.warning("Unable to save the current workspace because the connection to IC is down.");
					return true;
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}

			}
		}
		
		/// <summary>
		/// Use this save and close when shutting down or when you're trying to make sure things
		/// are good and really done.
		/// </summary>
		public bool SaveAndClose()
		{
			using(new WorkspaceTask("Workspace.SaveAndClose"))
			{
				if(IsLoaded)
				{
					try
					{
						// Blocks Save() and command updates while flows are saved during shutdown.
						_isLoadingOrUnLoading = true;

						//Stop the idle timer, because it tries to save stuff with null references
						// to the winform stuff when we close it.
						_applicationIdle.Stop();

						//Save all will try to invoke so it has to happen before are close
						// the main UI so we can access it kinda thing.
						SaveAll();

						//Stop locking out the save functions.
						_isLoadingOrUnLoading = false;

						//First save the workspace, otherwise it gets deleted later
						//after the object window has released it's resources
						Save();

						//There's a chunk of code inside of workspace that commits user
						//changes when the workspace is saved, but we don't want that during
						//this save and close because it has the potential to re-save the flows
						//that we are about to pull out from under it's feet.
						_isLoadingOrUnLoading = true;

						//This code clears the active selection, so we don't
						//  see the objects disappear as we remove them.
						ChangeActiveObject(null);

						//Remove the member objects
						Clear();
					}
					finally
					{
						//We've shutdown, but we just don't want anything to cause exceptions
						//because there is no UI if we technically got called multiple times
						//after a close like this.
						_isLoaded = false;
						// Reset in all cases. After this call IsLoaded is false, so a second call
						// does nothing.
						_isLoadingOrUnLoading = false;
					}
				}
			}
			return true;
		}

		private void Clear()
		{
			// Walk backwards because RemoveMember shortens the collection.
			for(var x = InternalMembers.Count -1; x >= 0; x--)
			{
				var member = (WorkspaceMember)InternalMembers[x];
				RemoveMember(member);
				// Dispose only after the member is out of the tree and the collection.
				member.Dispose();
			}
		}

		private static string GetServerPath()
		{
			return WorkspaceServerFolder;
		}
		#endregion Public Methods

		#region Workspace Maintenance


		public ReadOnlyCollection<IWorkspaceMember> Members
		{
			get { return new ReadOnlyCollection<IWorkspaceMember>(_members); }
		}

		public WorkspaceMemberCollection InternalMembers
		{
			get { return _members; }
		}

		#endregion

		#region Add

		/// <summary>
		/// Adds the specified member to the workspace in it's current version.
		/// </summary>
		/// <param name="member">The member to add.</param>
		/// <param name="open">True if the member should be opened afterwards.</param>
		/// <returns></returns>
		public bool Add(IWorkspaceMember member, bool open)
		{
			// Wraps one member for the collection overload. The member is opened only when open is
			// true.
			var members = new Collection<IWorkspaceMember>();
			members.Add(member);
			return Add(new ReadOnlyCollection<IWorkspaceMember>(members), open ? member : null);
		}

		/// <summary>
		/// Adds the members to the workspace, in a first come, first come manner, which is 1) check and see if the 
		/// members are checked out to the current user, if they are download them, we assume as long as a user is checking it
		/// out that it's version is the latest as of the last sessions save.
		/// </summary>
		/// <param name="members">The potential new members of the workspace</param>
		/// <param name="memberToOpen">Optional member to open or null if nothing should be opened afterwards.</param>
		/// <returns>Returns true if the member is now part of the workspace.</returns>
		public bool Add(ReadOnlyCollection<IWorkspaceMember> members, IWorkspaceMember memberToOpen)
		{
			using(TraceTopics.Workspace.scope("Workspace.Add"))
			{
				try
				{
					// Loading happens on a worker thread. True means the load was started, not
					// that it succeeded.
					var bw = new BackgroundWorker();

					bw.DoWork += delegate
					{
						try
						{
							using(new WorkspaceTask("Workspace.Add"))
							{
								AddMembers(members);

								if(memberToOpen != null)
								{
									// A member whose load failed has no object, so nothing is
									// opened and only an error is traced.
									if(memberToOpen.RevisionedDesignableObject != null)
									{
										Open(memberToOpen.RevisionedDesignableObject);
									}
									else
									{
										TraceTopics.Workspace.error("The member to open {} wasn't loaded, so we couldn't open it! It's possible the load failed.", memberToOpen);
									}
								}
							}
						}
						catch(Exception exception)
						{
							TraceTopics.Workspace.exception(exception);
							throw;
						}
					};

					bw.RunWorkerAsync();
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns the AddMembers result, which is false when the member failed to load.
		/// </summary>
		internal bool AddMember(IWorkspaceMember member)
		{
			var collection = new Collection<IWorkspaceMember>();
			collection.Add(member);
			return AddMembers(new ReadOnlyCollection<IWorkspaceMember>(collection));
		}

		internal bool AddMembers(ReadOnlyCollection<IWorkspaceMember> membersCollection)
		{
			using(TraceTopics.Workspace.scope("Workspace.AddMembers"))
			{
				try
				{
					using(new WorkspaceTask("Workspace.AddMembers"))
					{
						//First remove the members or if any of them are the active member
						//  make sure we clear the active member first in case we choose to
						//  load an updated version of the item.
						for(var x = 0; x < membersCollection.Count; x++)
						{
							RemoveMember(membersCollection[x]);
						}

						// The write lock guards only the change to the collection. Loading and UI
						// work below run outside it, so readers are not blocked during network
						// fetches.
						TraceReaderWriterLock.TraceAcquireWriterLock(_memberLock, -1, "Workspace.AddMembers");
						try
						{
							InternalMembers.Add(membersCollection);
						}
						finally
						{
							TraceReaderWriterLock.TraceReleaseWriterLock(_memberLock, "Workspace.AddMembers");
						}

						var failedToLoadMembers = new List<IWorkspaceMember>();

						TraceTopics.Workspace.status("Loading the following members for workspace '{}'", Pas.Session.UserId);

						var guid = Guid.NewGuid().ToString();
						StatusMessageHelper.ShowSimpleProgess(guid,Resources.Workspace_Loading, 0, membersCollection.Count);

						for(var x = 0; x < membersCollection.Count; x++)
						{
							StatusMessageHelper.ShowSimpleMessage(string.Format(Resources.Workspace_Loading_Member,membersCollection[x].Name), null, null);

							var member = membersCollection[x];

							TraceTopics.Workspace.status("Loading member: {}", member);

							//Try to load the member from the local filesystem
							if(LocalPersistence.DoesLocalMemberExist(member))
							{
								TraceTopics.Workspace.warning("Member exists and is being loaded from the local filesystem.  Logged at warning because this means somehow the designer wasn't shut down successfully or the server went down on us before we could save the logged in users work.  Member: {}",
								                              member);

								//The local member must be equal to the checked out version
								if(member.IsCheckedOut)
								{
									TraceTopics.Workspace.status("Member is still checked out by the logged in user.");

									//If we fail to load the local file, it could have been invalidated somewhere.
									byte[] memberDescriptor;
									if(!LocalPersistence.LoadLocalMember(member, out memberDescriptor) || !LoadFromByteBufferAndAddToNavigationPane(member, memberDescriptor))
									{
										TraceTopics.Workspace.error("Failed to load local member: {}", member);
										failedToLoadMembers.Add(member);
									}
								}
								else
								{
									TraceTopics.Workspace.warning("Member is NOT currently checked out by the logged in user.  Crap this means they probably lost some unsaved data because someone else checked the process out! Member: {}", member);
								}
								//Always delete this member local file, we're done with it
								LocalPersistence.DeleteMemberLocally(member);
							}
							//Try to load the flow from the network
							else if(!member.IsLoaded)
							{
								TraceTopics.Workspace.status("Member is not loaded, so we're fetching it.");

								byte[] memberXml;

								var status = ((WorkspaceMember)membersCollection[x]).GetRawMemberXml(out memberXml);
								var badMembers = LoadVersionedFlowItems(membersCollection[x], status, memberXml);
								if(badMembers != null && badMembers.Count > 0)
								{
									failedToLoadMembers.Add(member);
								}
							}
							//Load from memory
							else
							{
								TraceTopics.Workspace.status("Member is already loaded so we're just going to toss it into the workspace.");
								LoadMemberIntoNavigationPane(membersCollection[x]);
							}

							// Progress runs from 1 to Count, one step per member, whether the
							// member loaded or not.
							StatusMessageHelper.ShowSimpleProgess(guid, Resources.Workspace_Loading, x+1, membersCollection.Count);
							
							StatusMessageHelper.ShowSimpleMessage(string.Empty, null, null);							
						}

						StatusMessageHelper.StopSimpleProgress(guid);

						// The workspace is saved even when some members failed to load. Failed
						// members have already removed themselves through
						// LoadMemberIntoNavigationPane.
						Save();
						if(failedToLoadMembers.Count > 0)
						{
							//Ok show an error message for each failed member
							failedToLoadMembers.Sort(new WorkspaceMemberComparer());
							var failedMembers = string.Empty;
							foreach(var member in failedToLoadMembers)
							{
								if(failedMembers == string.Empty) failedMembers = member.Name;
								else failedMembers = string.Format(Resources.Error_Loading_Workspace_Member_SeError_Loading_Workspace_Member_Seperator, failedMembers, member.Name);
							}

							failedMembers = string.Format(Resources.Error_Loading_Workspace_Member, failedMembers);

							Pas.ShowMessage(null, failedMembers, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

							// False only when at least one member failed to load. The members that
							// did load stay in the workspace.
							return false;
						}
					}
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
			return true;
		}

		/// <summary>
		/// If there is a task in the workspace returns true.
		/// </summary>
		public bool IsBusy
		{
			get
			{
				// TryEnter succeeds only when no WorkspaceTask holds the busy lock. The lock is
				// released at once, so this only tests for it. Monitor locks are re-entrant, so a
				// thread that already owns the lock also sees false here.
				if (Monitor.TryEnter(WorkspaceTask.BusyLockObject))
				{
					Monitor.Exit(WorkspaceTask.BusyLockObject);
					// Not busy: nothing else holds the task lock at this moment. This can change
					// as soon as the lock is released.
					return false;
				}
				return true;
			}
		}

		internal void RemoveMember(IWorkspaceMember member)
		{       		
			// Deselect first, so commands and editors no longer point at the member being removed.
			if(ActiveWorkspaceMember != null && ActiveWorkspaceMember.Id == member.Id)
			{
				ChangeActiveObject(null);
			}

			using(new TraceLock(_dataMap, "Workspace.RemoveMember"))
			{
				//Remove any stored data for this flow
				_dataMap.Remove(member.Id);
			}

			//Clean up the nav tree
			var navItem = NavigationService.ExplorerBar.FindNavItem(member.Id) as INavTreeItem;

			// Hosts, event handlers and the collection entry are removed only when the member has
			// a nav item. A member with no item stays in the collection.
			if(navItem != null)
			{
				var pane = navItem.Pane;
				var navPane = pane.GetProvider<INavPaneTreeProvider>();
				navPane.Items.Remove(member.Id);
					
				//Close off any editor host for the
				// existing member.
				var removableHosts = new Collection<IDesignerControllerHost>();
				// Collect the hosts first. Close changes _controllerHostsDict, which can't be
				// changed while it is being enumerated.
				foreach(var controllerHost in _controllerHostsDict)
				{
					if(controllerHost.Value.WorkspaceMember.Id == member.Id)
					{
						removableHosts.Add(controllerHost.Value);
					}
				}

				foreach(var removableHost in removableHosts)
				{
					if(removableHost != null)
					{
						Close(removableHost.WorkspaceMember);
					} 
				}

				// Unhook before dropping the tag. Otherwise later property changes would still
				// reach this workspace for a member that is gone.
				member.PropertyChanged -= MemberPropertyChanged;
				member.OnOtherUserUnlocked -= MemberUnlockedByOther;

				if(member.RevisionedDesignableObject != null)
				{					
					foreach(var definition in (member.RevisionedDesignableObject.Definition as IRevisionedDesignableObjectDefinition).NewableSubDesignableObjectDefinitions)
					{
						var provider = member.RevisionedDesignableObject as IProvideDesignableObjectListContainers;
						var list = provider.GetObjectListForContainer(definition);
						if(list != null)
						{
							list.ListChanged -= containerList_ListChanged;
							foreach(var item in list)
							{
								item.PropertyChanged -= DesignableObjectPropertyChanged;
							}
						}
					}
				}

				navItem.Tag = null;

				//If there are no tree items left then get rid of the
				//  tree pane too.
				if(navPane.Items.Items.Count == 0)
				{
					StopWatchingPane(pane);
					pane.Group.Remove(pane.Id);
				}

				TraceReaderWriterLock.TraceAcquireWriterLock(_memberLock, -1, "Workspace.RemoveMember");
				try
				{
					//Remove it from the members list
					InternalMembers.Remove(member);
				}
				finally
				{
					TraceReaderWriterLock.TraceReleaseWriterLock(_memberLock, "Workspace.RemoveMember");
				}
			}

			//Resave the workspace.
			Save();
		}

		#endregion

		#region Actual Loading

		private List<IWorkspaceMember> LoadVersionedFlowItems(IWorkspaceMember member, ConfigStatus status, byte[] memberXml)
		{
			GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);

			var failedMembers = new List<IWorkspaceMember>();
			using(TraceTopics.Workspace.scope("Workspace.LoadVersionedFlowItems"))
			{
				try
				{
					// Each failed check adds the member again, so the list can hold the same
					// member more than once. Callers only test whether it is empty.
					if(status == ConfigStatus.NotFound || status == ConfigStatus.Deleted)
					{
						TraceTopics.Workspace.note("Workspace '{}' contains the following flow that doesn't exist: {}.", Pas.Session.UserId, member);
						failedMembers.Add(member);
					}
					if(status != ConfigStatus.Success || memberXml == null)
					{
						TraceTopics.Workspace.error("Workspace '{}' failed to fetch the following existing flow: {} with status {}.", Pas.Session.UserId, member, status);
						failedMembers.Add(member);
					}
					if(!LoadFromByteBufferAndAddToNavigationPane(member, memberXml))
					{
						failedMembers.Add(member);
					}
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
			return failedMembers;
		}

		private bool LoadFromByteBufferAndAddToNavigationPane(IWorkspaceMember member, byte[] xmlBlob)
		{
			GuardTrace.ArgumentNotNull(member, "member", TraceTopics.Workspace);
			GuardTrace.ArgumentNotNull(xmlBlob, "xmlBlob", TraceTopics.Workspace);

			var success = false;

			try
			{
				// The member's category picks the definition, and so the type the blob is
				// deserialized into.
				var designableObject = LoadRevisionedObjectFromMemoryStream(member.Category,  new MemoryStream(xmlBlob));
				if(designableObject != null)
				{
					((WorkspaceMember)member).RevisionedDesignableObject = designableObject;

					//The blob might have a different revision than the user is requesting
					if(member.Version != member.RevisionedDesignableObject.Revision) //it is save to assume RevisionedDesignableObject is not null here since we just set it a few lines ago
					{
						TraceTopics.Workspace.warning("Version mismatch between requested and received blob!  Probably a sign that an error has occurred in the past, I'm resetting the version on the blob.  Requested={}, Received={}, Flow={}", member.Version, member.RevisionedDesignableObject.Revision, designableObject);

						member.RevisionedDesignableObject.Revision = member.Version;
					}

					success = true;
				}
			}
			catch(Exception exception)
			{
				TraceTopics.Workspace.exception(exception);
				TraceTopics.Workspace.error("Workspace '{}' failed to deserialize the following member: {}.", Pas.Session.UserId, member);
			}
			finally 
			{
				//Even if we fail to deserialize the flow we need to put it
				// in the workspace so the user
				// can have a handle on it to check it in or whatever.
				LoadMemberIntoNavigationPane(member);
			}

			return success;
		}

		internal IRevisionedDesignableObject LoadRevisionedObjectFromMemoryStream(FlowItemCategory category, MemoryStream stream)
		{
			using(TraceTopics.Workspace.scope("Workspace.LoadRevisionedObjectFromMemoryStream"))
			{
				// Cast from category to definition. A category with no definition gives null, and
				// null is returned with an error trace.
				var workspaceDefinition = (RevisionedDesignableObjectDefinition)category;

				if(workspaceDefinition == null)
				{
					TraceTopics.Workspace.error("Unable to find the definition for '{}', it cannot be loaded.", category);
					return null;
				}

				var designableObject = DoXmlHelper.Deserialize(workspaceDefinition.SourceType, stream) as IRevisionedDesignableObject;
				if(designableObject == null)
				{
					TraceTopics.Workspace.error("{} does not implement IRevisionedDesignableObject", workspaceDefinition.SourceType); 
				}

				return designableObject;
			}
		}

		internal void LoadMemberIntoNavigationPane(IWorkspaceMember member)
		{
			try
			{
				var success = true;
				using(TraceTopics.Workspace.scope("Workspace.LoadMemberIntoNavigationPaneImpl"))
				{
					if(member == null)
					{
						TraceTopics.Workspace.error("member is null");
						return;
					}

					//Try to add the object to the nav tree
					if(AddRevisionedDesignableObjectToNavTree(member) == null)
					{
						success = false;
					}  

					if(!success)
					{
						// Reaching the catch below removes the member from the workspace and shows
						// the user an error.
						throw new InvalidOperationException();
					}
				}
			}
			catch(InvalidOperationException exception)
			{
				Pas.ShowMessage(null, String.Format(Resources.Error_Nav_Load_Failed, member.Name, member.Version), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				TraceTopics.Workspace.exception(exception, "Unable to load a member, it will be removed from the workspace, but we may attempt to reload when the application starts again.  You will probably need to fix the invalid flow manually on the server, or remove all items from your workspace, attempt to load the invalid flow, and delete it.  Member={}", member);
				// Removing the member also saves the workspace, so the member is gone from the
				// saved list as well.
				RemoveMember(member);
			}
		}

		public void RefreshNode(IWorkspaceMember member)
		{
			UISyncContextResolver.Send(delegate
			{
				if(member != null)
				{
					UpdateCommands(false);
				}

			});
		}

		public IRevisionedDesignableObject GetRevisionedObjectById(string Id)
		{
			IRevisionedDesignableObject revisionedDesignableObject;

			using(new TraceLock(_dataMap, "Workspace.GetRevisionedObjectById"))
			{
				_dataMap.TryGetValue(Id, out revisionedDesignableObject);
			}
			return revisionedDesignableObject;
		}

		public IWorkspaceMember GetWorkspaceMemberById(string Id)
		{
			return InternalGetWorkspaceMemberById(Id);
		}

		internal WorkspaceMember InternalGetWorkspaceMemberById(string Id)
		{
			foreach(var member in Members)
			{
				if(member.Id == Id)
				{
					return (WorkspaceMember)member;
				}
			}
			return null;
		}

		private void StartWatchingPane(INavBarGroupPane pane)
		{
			var navPane = pane.GetProvider<INavPaneTreeProvider>();
			if(navPane != null)
			{
				navPane.Items.Sorter = new DesignableObjectComparer();
				navPane.AllowDrag = true;
				navPane.EnableRenaming(true);
				navPane.ItemSelected += OnItemSelected;
				navPane.ContextItemSelected += OnContextMenuOpen;
				navPane.ContextMenuClosed += OnContextMenuClosed;
				navPane.DoubleClickItemSelected += OnItemDoubleClicked;
				navPane.ItemRenameStarts += treeProvider_ItemRenameStarts;
				navPane.ItemRenameEnds += treeProvider_ItemRenameEnds;
				navPane.Dragging += treeProvider_Dragging;
			}
		}

		private void treeProvider_Dragging(object sender, NavStartDragEventArgs e)
		{
			var dragSource = e.DragSource.Tag as IDesignableObject;
			// Only designable objects whose definition allows dragging can be dragged. Whole flows
			// and lists are always cancelled.
			if(dragSource != null)
			{
				var definition = dragSource.Definition as INavPaneDesignableObjectDefinition;
				if(dragSource != null && definition != null && definition.IsDraggable)
				{
					_draggingObject = dragSource;
					return;
				}
			}

			//you can't drag non designable object navigation items like flows
			e.Cancel = true;
		}

		private void treeProvider_ItemRenameEnds(object sender, NavItemCancelEventArgs<INavTreeItem> e)
		{
			// The title is trimmed, and a rename that only changes letter case is ignored.
			var title = e.Title.Trim();
			var validationMessage = string.Empty;
			var validationError = NameValidationError.None;

			if(e.Data.Tag is IWorkspaceMember)
			{
				var member = e.Data.Tag as IWorkspaceMember;
				// A member can be renamed only while checked out and loaded, and only if its
				// definition accepts the name.
				if(member.IsCheckedOut)
				{
					var revisionedDefinition = (RevisionedDesignableObjectDefinition)member.Category;
					if(member.RevisionedDesignableObject != null && string.Compare(member.Name, title, StringComparison.InvariantCultureIgnoreCase) != 0)
					{
						if(revisionedDefinition.IsValidName(title,ref validationError,out validationMessage))
						{
							member.Name = title;
							e.Data.Title = title;
						}
						else
						{
							Pas.ShowMessage(null, validationMessage, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						}
					}
				}
			}
			else if(e.Data.Tag is IDesignableObject)
			{
				var designableObject = e.Data.Tag as IDesignableObject;
				var error = NameValidationError.None;
				if(string.Compare(designableObject.Name, title, StringComparison.InvariantCultureIgnoreCase) != 0)
				{
					// A child object is renamed only when its parent list accepts the name. An
					// object with no parent gets the validation message instead.
					if(designableObject.Parent != null && designableObject.Parent.IsValidName(title, out error, out validationMessage))
					{
						designableObject.Name = title;
					}
					else
					{
						Pas.ShowMessage(null, validationMessage, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					}
				}
			}
		}

		private void treeProvider_ItemRenameStarts(object sender, NavItemCancelEventArgs<INavTreeItem> e)
		{
			// Renaming a child needs its flow checked out. Renaming a flow needs it checked out
			// and loaded. Everything else is cancelled.
			if(e.Data.Tag is IDesignableObject)
			{
				var dataTag = e.Data.Tag as IDesignableObject;
				var topParent = dataTag.TopParent;
				if(topParent != null)
				{
					var topParentMember = GetWorkspaceMemberById((dataTag.TopParent).Id);
					if(topParentMember != null && topParentMember.IsCheckedOut)
					{
						return;
					}
				}
			}
			else if(e.Data.Tag is IWorkspaceMember)
			{
				var member = e.Data.Tag as IWorkspaceMember;
				if(member.IsCheckedOut && member.IsLoaded)
				{
					return;
				}
			}

			e.Cancel = true;
		}

		private void StopWatchingPane(INavBarGroupPane pane)
		{
			var navPane = pane.GetProvider<INavPaneTreeProvider>();
			if(navPane != null)
			{
				navPane.ItemSelected -= OnItemSelected;
				navPane.ContextItemSelected -= OnContextMenuOpen;
				navPane.ContextMenuClosed -= OnContextMenuClosed;
				navPane.DoubleClickItemSelected -= OnItemDoubleClicked;
				navPane.ItemRenameStarts -= treeProvider_ItemRenameStarts;
				navPane.ItemRenameEnds -= treeProvider_ItemRenameEnds;
				navPane.Dragging -= treeProvider_Dragging;
			}
		}


		private Icon GetDecoratedDesignableObjectIcon(IDesignableObject designableObject)
		{
			GuardTrace.ArgumentNotNull(designableObject, "designableObject", TraceTopics.Workspace);

			var decoration = IconCache.IconDecoration.None;
			// An error hides a warning, so each icon shows at most one decoration.
			if(!designableObject.IsValid)
			{
				//show the exception if it's not valid, otherwise warnings will mask the error
				decoration |= IconCache.IconDecoration.Error;
			}
			else if(designableObject.HasWarning)
			{
				//if it's valid has a warning, show the warning
				decoration |= IconCache.IconDecoration.Warning;
			}

			return IconCache.GetIcon(designableObject.Definition, decoration);
		}


		private string GetDesignableObjectTooltip(IDesignableObject designableObject)
		{
			//show the exception if it's not valid, otherwise warnings will mask the error
			if(designableObject.ValidationException != null)
			{
				return designableObject.ValidationException.ErrorMessageForToolTip;
			}

			return null;
		}

		private void RemoveDesignableObjectFromNavTree(IDesignableObject designableObject, IRevisionedDesignableObject revisonedDesignableObject)
		{
			// Clear the selection and any drag reference first, so neither keeps pointing at the
			// object being removed.
			if(ActiveObject == designableObject)
			{
				ChangeActiveObject(null);
			}

			if(_draggingObject == designableObject)
			{
				_draggingObject = null;
			}

			var navItemId = GetNavItemIdFromObjectWithTopParent(designableObject, revisonedDesignableObject);
			var navItem = FindNavItemById(navItemId);

			if(navItem != null)
			{
				// Top-level items are not removed from their parent here. The editor view is
				// closed in every case.
				if(navItem.Parent != null)
				{
					navItem.Parent.Items.Remove(navItem.Id);
					designableObject.PropertyChanged -= DesignableObjectPropertyChanged;
				}

				Close(revisonedDesignableObject, designableObject);
			}
		}

		public INavItem AddNavItem(IRevisionedDesignableObject revisionedDesignableObject, IDesignableObject designableObject, INavTreeItem parentNavItem)
		{
			GuardTrace.ArgumentNotNull(designableObject, "designableObject", TraceTopics.Workspace);
			GuardTrace.ArgumentNotNull(parentNavItem, "parentNavItem", TraceTopics.Workspace);

			var id = GetNavItemIdFromObject(designableObject); //may not necessarily be the Id of the designable object, we have to do some math to figure out the id sometimes
			var icon = GetDecoratedDesignableObjectIcon(designableObject);
			var navItem = LoadNavItem(parentNavItem, id, designableObject.Name, GetDesignableObjectTooltip(designableObject), icon);

			// An item with the same id already in the group gives null, and no handler is
			// attached.
			if(navItem == null)
			{
				return null;
			}


			navItem.Tag = designableObject;
			// Hooked so that name and validation changes update the item's title, icon and
			// tooltip.
			designableObject.PropertyChanged += DesignableObjectPropertyChanged;

			return navItem;
		}

		private INavItem AddDesignableObjectToNavTree(IDesignableObject designableObject)
		{
			var revisionedDesignableObject = designableObject.TopParent;
			if(revisionedDesignableObject != null)
			{
				var id = revisionedDesignableObject.Id;
				var pane = _group[revisionedDesignableObject.Definition.SourceType.ToString()];
				if(pane != null)
				{
					var tree = pane.GetProvider<INavPaneTreeProvider>();
					var treeItem = tree.Items.FindNavItem(id);
					if(treeItem != null)
					{
						// Same container id format as in AddRevisionedDesignableObjectToNavTree.
						// If the container item is not found, the object gets no nav item and null
						// is returned.
						var containerId = designableObject.Definition.SourceType + id;
						var containerListItem = tree.Items.FindNavItem(containerId);
						if(containerListItem != null)
						{
							// Re-tag the container with the object's current parent list. Pasting
							// and selection use the tag to tell which list to act on.
							containerListItem.Tag = designableObject.Parent;						
							return AddNavItem(revisionedDesignableObject, designableObject, containerListItem);
						}
					}
				}
			}

			return null;
		}

		private void DesignableObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var designableObject = sender as IDesignableObject;
			if(designableObject != null)
			{
				// Validation changes refresh the icon and tooltip. A name change refreshes the
				// title.
				if(e.PropertyName == "IsValid" || 
					e.PropertyName == "HasWarning" || 
					e.PropertyName == "ValidationWarningException" || 
					e.PropertyName == "ValidationException")
				{
					var navItem = FindNavItemByTag(designableObject);
					if(navItem != null)
					{
						navItem.Description = GetDesignableObjectTooltip(designableObject);
						navItem.Icon = GetDecoratedDesignableObjectIcon(designableObject);
					}
				}
				else if(e.PropertyName == "Name")
				{
					var navItem = FindNavItemByTag(designableObject);
					if(navItem != null)
					{
						navItem.Title = designableObject.Name;
					}
				}

			}
		}

		private INavItem AddRevisionedDesignableObjectToNavTree(IWorkspaceMember member)
		{
			if(member != null)
			{
				var definition = (RevisionedDesignableObjectDefinition)member.Category;
				if(definition != null)
				{
					// One pane per revisioned type, keyed by the source type name. It is created
					// and watched the first time it is needed.
					var pane = _group[definition.SourceType.ToString()];
					if(pane == null)
					{
						pane = _group.AddNew(definition.SourceType.ToString(), definition.PluralDisplayTypeName, string.Empty, WorkspaceImages.Folder.Icon, NavBarPaneStyle.SmallImage);
						StartWatchingPane(pane);
					}

					var navTreeItem = NavigationService.ExplorerBar.FindNavItem(member.Id) as INavTreeItem;
					// Member handlers are attached only when the item is first made. A reload
					// reuses the item and only refreshes its title, tooltip and icon.
					if(navTreeItem == null)
					{
						navTreeItem = pane.GetProvider<INavPaneTreeProvider>().Items.AddNew(member.Id, member.Name, member.Tooltip, member.Icon, null);
						member.PropertyChanged += MemberPropertyChanged;
						member.OnOtherUserUnlocked += MemberUnlockedByOther;
					}
					else
					{
						navTreeItem.Title = member.Name;
						navTreeItem.Description = member.Tooltip;
						navTreeItem.Icon = member.Icon;
					}

					navTreeItem.Tag = member;
					navTreeItem.AutoExpand = false;

					if(member.RevisionedDesignableObject != null)
					{
						var provideDesignableObjectListContainers = member.RevisionedDesignableObject as IProvideDesignableObjectListContainers;

						var revisedId = member.RevisionedDesignableObject.Id;
						using(new TraceLock(_dataMap, "Workspace.AddRevisionedDesignableObjectToNavTree"))
						{
							// The last loaded object for each Id replaces any earlier one.
							// GetRevisionedObjectById reads from this map.
							_dataMap[revisedId] = member.RevisionedDesignableObject;
						}
						var revisionedDefinition = member.RevisionedDesignableObject.Definition as IRevisionedDesignableObjectDefinition;

						if(revisionedDefinition == null)
						{
							return null;
						}

						//Set custom nav items.
						revisionedDefinition.AddNavItems(navTreeItem, this, member);

						//Add the child items
						foreach(var subDefinition in revisionedDefinition.NewableSubDesignableObjectDefinitions)
						{
							// This container id format must match
							// GetNavItemIdFromObjectWithTopParent and
							// AddDesignableObjectToNavTree. Otherwise children are added under,
							// and searched for in, different items.
							var containerId = subDefinition.SourceType.ToString() + revisedId;
							var containerListItem = navTreeItem.Items.FindNavItem(containerId);
							
							var subList = provideDesignableObjectListContainers.GetObjectListForContainer(subDefinition);
							if(subList != null)
							{
								// Container items are made once. On a reload the existing one is
								// reused and its children are added again.
								if(containerListItem == null)
								{
									containerListItem = navTreeItem.Items.AddNew(containerId, subDefinition.PluralDisplayTypeName, string.Empty, WorkspaceImages.Folder.Icon);
									containerListItem.Tag = subList;
									containerListItem.Items.Sorter = new DesignableObjectComparer();
								}
								foreach(var designableObject in subList)
								{
									AddDesignableObjectToNavTree(designableObject);
								}
								// Keeps the tree in step as objects are added to or removed from
								// the list.
								subList.ListChanged += containerList_ListChanged;
							}
						}
					}

					if(((WorkspaceMember)member).IsExpanded)
					{
						navTreeItem.Expand();
					}

					return navTreeItem;
				}
			}

			return null;
		}

		private void MemberUnlockedByOther(object sender, EventArgs e)
		{
			//Reload whatever version we have to get the member to the last checked in version but then don't change
			// the version so the user doesn't get the check in overhead if they select save on the release lock.
			if(sender is WorkspaceMember)
			{
				var member = sender as WorkspaceMember;
				// Reload the latest checked-in content but keep the member's version number.
				if(member.LatestVersion != null)
				{
					ChangeMemberToVersion(member, member.LatestVersion);
				}
			}
		}

		/// <summary>
		/// Called when a property has changed on a workspace member.
		/// </summary>
		/// <param name="sender">The member object that changed.</param>
		/// <param name="e">The property that changed.</param>
		private void MemberPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Property changes can come from worker threads, so tree updates are posted to the UI
			// thread.
			UISyncContextResolver.Post(delegate
											{
												var member = sender as IWorkspaceMember;
												if(member != null)
												{
													var item = NavigationService.ExplorerBar.FindNavItem(member.Id) as INavTreeItem;
													if(item != null)
													{
														//update the ui stuff
														if(e.PropertyName == "IsInError" || 
														   e.PropertyName == "HasWarning" || 
														   e.PropertyName == "IsCheckedOut" ||
														   e.PropertyName == "IsPublishable" ||
														   e.PropertyName == "IsPublished" ||
														   e.PropertyName == "IsActive" ||
														   e.PropertyName == "RevisionedDesignableObject" || 
														   e.PropertyName == "IsDeleted" ||
														   e.PropertyName == "CheckedInVersion" || 
														   e.PropertyName == "PublishedVersion" || 
														   e.PropertyName == "LatestVersion" || 
														   e.PropertyName == "IsLatestVersion" || 
														   e.PropertyName == "LockedUserId" ||
														   e.PropertyName == "LockedComputerName" ||
														   e.PropertyName == "Version" ||
														   e.PropertyName == "LockedComputerName" ||
														   e.PropertyName == "Name"
														  )
														{
															UpdateCommands(false);
														}


														if(e.PropertyName == "Icon")
														{
															item.Icon = member.Icon;
														}
														else if(e.PropertyName == "Tooltip")
														{
															item.Description = member.Tooltip;
														}
														else if(e.PropertyName == "Name")
														{
															item.Title = member.Name;
														}
														else if(e.PropertyName == "RevisionedDesignableObject")
														{
															// A new object on the member means the old editor
															// host no longer matches, so it is closed.
															Close(member);
														}
														else if(e.PropertyName == "IsDeleted")
														{
															// A member deleted on the server is removed from the
															// workspace.
															if(member.IsDeleted)
															{
																TraceTopics.Workspace.status("The flow has been deleted, so it was removed from the workspace! Member: {}", ToString());
																RemoveMember(member);
															}
														}
													}
												}
											});
		}

		private void containerList_ListChanged(IDesignableObjectList changedList, DesignableObjectListChangedEventArgs args)
		{
			if(args.Action == DesignableObjectListChangedAction.Added)
			{
				foreach(var designableObject in args.ChangedObjects)
				{
					AddDesignableObjectToNavTree(designableObject);
				}
			}
			else if(args.Action == DesignableObjectListChangedAction.Removed)
			{
				foreach(var designableObject in args.ChangedObjects)
				{
					// Pass the list's top parent so the id matches the one used when the item was
					// added.
					RemoveDesignableObjectFromNavTree(designableObject, changedList.TopParent);
				}
			}
		}

		private INavTreeItem LoadNavItem(INavTreeItem parent, string id, string name, string description, Icon icon)
		{
			using(TraceTopics.Workspace.scope("Workspace.LoadNavItem"))
			{
				try
				{
					// Ids have to be unique across the whole group. A duplicate is traced and null
					// is returned.
					var existing = _group.FindNavItem(id) as INavTreeItem;
					if(existing != null)
					{
						TraceTopics.Workspace.error("Attempted to add a node with an Id that already exits!  This shouldn't be possible.  Id={}, Name={}", id, name);
						return null;
					}

					return parent.Items.AddNew(id, name, description, icon);
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		private void OnItemSelected(object sender, CafeEventArgs<INavTreeItem> e)
		{
			var navItem = e.Data;
			// Reselecting the active object does nothing. Selecting a new one clears the selection
			// in the other panes.
			if(navItem.Tag != _internalActiveObject)
			{
				ChangeActiveObject(navItem);

				//Deselect other items
				foreach(var navPane in _group.Panes)
				{
					var tree = navPane.GetProvider<INavPaneTreeProvider>();
					if(tree != null)
					{
						var selectedItem = tree.GetSelectedItem();
						if(selectedItem != null && selectedItem != navItem)
						{
							selectedItem.Selected = false;
						}
					}
				}
			}
		}

		private INavTreeItem FindNavItemById(string Id)
		{
			// Null or empty ids never match an item.
			if(string.IsNullOrEmpty(Id))
			{
				return null;
			}

			//Also can't call back to the cafe buttons because it
			//  disposes one tick later.
			foreach(var navPane in _group.Panes)
			{
				var tree = navPane.GetProvider<INavPaneTreeProvider>();
				if(tree != null)
				{
					var navItem = tree.Items.FindNavItem(Id);
					if(navItem != null)
					{
						return navItem;
					}
				}
			}
			return null;

		}

		private INavTreeItem FindNavItemByTag(object tag)
		{
			if(tag == null)
			{
				return null;
			}

			object workspaceMemberObject = null;

			//Designable objects in the workspace all call back to a workspace member
			//  for their navigation item tags, so it's safe to identify the item by the
			//  matching member instead of all of it's child documents
			if(tag is IRevisionedDesignableObject)
			{
				workspaceMemberObject = GetWorkspaceMemberById((tag as IRevisionedDesignableObject).Id);
				if(workspaceMemberObject == null)
				{
					return null;
				}
			}
			else
			{
				workspaceMemberObject = tag;
			}

			//Also can't call back to the cafe buttons because it
			//  disposes one tick later.
			foreach(var navPane in _group.Panes)
			{
				var tree = navPane.GetProvider<INavPaneTreeProvider>();
				if(tree != null)
				{
					// Each pane with a tree provider is searched until the item is found.
					var navItem = FindNavItemInNavItemsCollection(workspaceMemberObject, tree.Items);
					if(navItem != null)
					{
						return navItem;
					}
				}
			}

			return null;
		}

		private static INavTreeItem FindNavItemInNavItemsCollection(object tag, INavTreeItemCollection collection)
		{
			// Depth first: each item is checked before its children. Tags are compared by
			// reference.
			foreach(INavTreeItem navItem in collection.Items)
			{
				if(navItem.Tag == tag)
				{
					return navItem;
				}

				if(navItem.Items != null && navItem.Items.Count > 0)
				{
					var foundNavItem = FindNavItemInNavItemsCollection(tag, navItem.Items);
					if(foundNavItem != null)
					{
						return foundNavItem;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// This is an internal method to get a unique id that identifies an object
		/// in the nav tree using a objects selves and using the topParent that is passed in
		/// instead of doing object.TopParent especially in nav item contexts it can help to 
		/// cut down on exceptions.  When we add objects to the workspace the TopParent gets
		/// assigned to a variety of objects as it's added to the workspace, but you may not
		/// have access to the item you are wanting to ID here because your using the item
		/// in a lambda expression, so instead they pass in the version that is accurate at the
		/// time than the lambda executes within, because the top-parent of the ID changes when an object
		/// is added/removed from a group.
		/// </summary>
		/// <param name="obj">A workspace, designable, or revisioned object.</param>
		/// <param name="topParent">If you're working with designable object, what the top parent of the object you are working with is now.</param>
		/// <returns>An id uniquely identifying a object or null if the object couldn't be identified.</returns>
		internal static string GetNavItemIdFromObjectWithTopParent(object obj, IRevisionedDesignableObject topParent)
		{
			// Builds the nav tree id for an object. The same scheme is used when items are added,
			// found and removed, so all three must agree. A revisioned object or a workspace
			// member uses its own Id. A designable object uses its top parent's Id, a "-", then
			// its own Id: top parent "A" and child "B" give "A-B". A list uses its container
			// definition's SourceType followed by the top parent's Id. Returns null for any other
			// type, and for a designable object whose top parent can't be found.
			string id;

			// The IRevisionedDesignableObject check has to come before the IDesignableObject
			// check. Otherwise a revisioned object would get the "top-child" form instead of its
			// plain Id.
			if(obj is IRevisionedDesignableObject)
			{
				id = (obj as IRevisionedDesignableObject).Id;
			}
			else if(obj is IDesignableObject)
			{
				var designableObject = obj as IDesignableObject;
				// Prefer the top parent passed in. During add and remove list events the object's
				// own TopParent may already have changed, so the caller's value is the one that
				// matches the existing nav item.
				var topRevisionedObject = topParent != null ? topParent : designableObject.TopParent;
				if(topRevisionedObject != null)
				{
					// For example, top parent "A" and child "B" give "A-B". Prefixing with the top
					// parent keeps two children with the same Id in different flows apart in the
					// single group-wide search.
					id = topRevisionedObject.Id + "-" + designableObject.Id;
				}
				else
				{
					return null;
				}
			}
			else if(obj is IWorkspaceMember)
			{
				id = (obj as IWorkspaceMember).Id;
			}
			else if(obj is IDesignableObjectList)
			{
				var list = obj as IDesignableObjectList;
				var topRevisionedObject = topParent != null ? topParent : list.TopParent;
				var provider = topRevisionedObject as IProvideDesignableObjectListContainers;
				var container = provider.GetContainerForObjectList(list);

				// This must produce exactly the container item id built in
				// AddRevisionedDesignableObjectToNavTree and AddDesignableObjectToNavTree:
				// SourceType text followed by the revisioned Id.
				id = container.Definition.SourceType + topParent.Id;
			}
			else
			{
				return null;
			}

			return id;
		}

		internal static string GetNavItemIdFromObject(object obj)
		{
			string id;

			//We need the top level parent as an Id in order to uniquely identify 
			//  this object within the cafe nav tree.  I tried doing it in a manner
			//  where only the leaf item was used to identify the nav tree item and
			//  it broke windowpane navigation and opening items from tfs windows hence
			//  the Id Topparent-mine combo.
			if(obj is IRevisionedDesignableObject)
			{
				// A revisioned object is its own top parent, so this resolves to its plain Id.
				id = GetNavItemIdFromObjectWithTopParent(obj, obj as IRevisionedDesignableObject);
			}
			else if(obj is IDesignableObject)
			{
				var designableObject = obj as IDesignableObject;
				var topRevisionedObject = designableObject.TopParent;
				id = GetNavItemIdFromObjectWithTopParent(obj, topRevisionedObject);
			}
			else if(obj is IWorkspaceMember)
			{
				// A member resolves to its own Id. The object passed here is not used for members.
				id = GetNavItemIdFromObjectWithTopParent(obj, (obj as IWorkspaceMember).RevisionedDesignableObject);
			}
			else if(obj is IDesignableObjectList)
			{
				var list = obj as IDesignableObjectList;
				var topRevisionedObject = list.TopParent;
				id = GetNavItemIdFromObjectWithTopParent(obj, topRevisionedObject);
			}
			else
			{
				return null;
			}

			return id;
		}

		private void OnItemDoubleClicked(object sender, NavItemHandledEventArgs<INavTreeItem> e)
		{
			var navItem = e.Data;
			ChangeActiveObject(navItem);
			// Only a designable object, or a member's loaded object, is opened. A list or an
			// unloaded member is ignored.
			var item = ActiveObject;

			if(item != null)
			{
				e.Handled = true;
				Open(item);
			}
		}

		private void OnContextMenuOpen(object sender, NavContextItemEventArgs<INavTreeItem> e)
		{
			var navItem = e.Data;
			if(navItem != null && navItem.Tag != null)
			{
				navItem.Selected = true;
				ChangeActiveObject(navItem);

				//Repopulate the context dynamically with the available information
				if(Cms.ContextMenus.SiteItems.Contains(Constants.Menus.Context))
				{
					Cms.ContextMenus.SiteItems.Remove(Constants.Menus.Context);
				}

				var contextMenu = Cms.ContextMenus.SiteItems.CreateMenu(Constants.Menus.Context, string.Empty, SitePosition.Start(), SiteSeparator.None);

				var wsMember = navItem.Tag as IWorkspaceMember;
				var designableObject = wsMember != null ? wsMember.RevisionedDesignableObject : navItem.Tag as IDesignableObject;
				var designableObjectList = navItem.Tag as IDesignableObjectList;

                //Here we want to create the items in the order that we
                // want them to appear and then lets the conditionals at the bottom
                // determine which menus are visible.
				var startOfMenu = contextMenu.Items.CreateGroup(Constants.Menus.OpenGroup, SitePosition.Start(), SiteSeparator.After);
                var debugMenu = contextMenu.Items.CreateGroup(Constants.Menus.DebugGroup, SitePosition.After(), SiteSeparator.After);
                var processMenu = contextMenu.Items.CreateGroup(Constants.Menus.TopGroup, SitePosition.After(), SiteSeparator.After);
				var addMenu = contextMenu.Items.CreateGroup(Constants.Menus.AddGroup, SitePosition.After(), SiteSeparator.After);
				var memberStateMenu = contextMenu.Items.CreateGroup(Constants.Menus.CheckGroup, SitePosition.After(), SiteSeparator.After);
				var customGroup = contextMenu.Items.CreateGroup(Constants.Menus.Custom, SitePosition.After(), SiteSeparator.After);
				var editMenu = contextMenu.Items.CreateGroup(Constants.Menus.EditGroup, SitePosition.After(), SiteSeparator.After);
				var deleteMenu = contextMenu.Items.CreateGroup(Constants.Menus.Delete, SitePosition.After(), SiteSeparator.After);

                if (wsMember != null)
                {
                    processMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.PublishItem], SitePosition.After());
                    processMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Deactivate], SitePosition.After());
                    
                    debugMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Debug], SitePosition.After());

                    //Add the add menu, with the correct items on it if we're a flow
                    if (wsMember.RevisionedDesignableObject != null)
                    {
                        var AddMenu = addMenu.Items.CreateMenu(Constants.Menus.Add, Resources.Menu_Add, SitePosition.After(), SiteSeparator.None);
                        var myDefinition = wsMember.RevisionedDesignableObject.Definition as IRevisionedDesignableObjectDefinition;

                        foreach (var definition in myDefinition.NewableSubDesignableObjectDefinitions)
                        {
                            AddMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.New_Prefix + definition.Id], SitePosition.After());
                        }
                    }

                    memberStateMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.CheckOut], SitePosition.Start());
                    memberStateMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.CheckIn], SitePosition.After());
                    memberStateMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.GetLatestVersion], SitePosition.End());

                    contextMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.RemoveFromWorkspace], SitePosition.After(),SiteSeparator.Before);

                    contextMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Revert], SitePosition.After(), SiteSeparator.After);

                    editMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Clone], SitePosition.After());
                    editMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Paste], SitePosition.After());
                    editMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Rename], SitePosition.After(), SiteSeparator.After);

                    deleteMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Delete], SitePosition.After(), SiteSeparator.After);
                }

	            if (designableObject != null)
	            {
                    startOfMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Open], SitePosition.Start());

	                var providerList = designableObject.TopParent as IProvideDesignableObjectListContainers;

                    //NOTE: This get's pushed down here because we target the previous group, and there's nothing to
                    //      target right above it.
                    designableObject.Definition.AddContextMenuCommands(Cms, customGroup);

	                if (providerList != null)
	                {
	                    var availableObjectList = providerList.GetObjectListForContainer(designableObject);
	                    if (availableObjectList != null)
	                    {
	                        editMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Cut], SitePosition.After());
                            editMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Copy], SitePosition.After());
	                        editMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Rename], SitePosition.After(), SiteSeparator.After);
	                        deleteMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Delete], SitePosition.After(), SiteSeparator.After);
	                    }						
	                }
	            }

				//If it's a list
				if(designableObjectList != null)
				{
					if(designableObjectList.TopParent != null)
					{
						var list = designableObjectList.TopParent as IProvideDesignableObjectListContainers;
						var container = list.GetContainerForObjectList(designableObjectList);
						addMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.New_Prefix + container.Definition.Id], SitePosition.After(), SiteSeparator.After);
					}

					editMenu.Items.CreateMenuItem(Cms.Commands[Constants.Menus.Paste], SitePosition.After());
				}


			    // The menu is attached only when at least one item was added.
			    if(contextMenu.Items.Items.Count > 0)
				{
					e.ContextMenuId = Constants.Menus.Context;
                }
			}			
		}

		private void OnContextMenuClosed(object sender, EventArgs e)
		{
			//use this to update the selected item when you change somehow your tree view selection
			// if we only have context of node items in the cafe tree you can use something like this to
			// target responsiveness at the commands
			foreach(var navPane in _group.Panes)
			{
				// After a context menu closes, the selected item of the first pane that has one
				// becomes active again.
				var navItem = navPane.GetProvider<INavPaneTreeProvider>();
				if(navItem != null)
				{
					var selectedItem = navItem.GetSelectedItem();
					if(selectedItem != null)
					{
						ChangeActiveObject(selectedItem);
						return;
					}
				}
			}
		}
		#endregion Handlers and Private Methods

		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			DoXmlHelper.ReadXml(reader, this, null);
		}

		public void WriteXml(XmlWriter writer)
		{
			DoXmlHelper.WriteXml(writer, this, true, string.Empty);
		}

		#endregion

		#region Creation

		/// <summary>
		/// Never set open to true when suppressed because it might cause an object to open when it's in the background, this should only really be used
		/// by things like cut and paste at hte moment.
		/// </summary>
		public IDesignableObject CreateNewWorkspaceItemSupressUI(string itemId, IRevisionedDesignableObject parent)
		{
			return InternalCreateNewWorkspaceItem(itemId, parent, true);
		}

		public IDesignableObject CreateNewWorkspaceItem(string itemId, IRevisionedDesignableObject parent, bool editNewItem)
		{
			// With the UI shown, a new top-level flow is added and opened through Add. A new child
			// is selected and opened only when editNewItem is true.
			var newObject = InternalCreateNewWorkspaceItem(itemId, parent, false);

			if(newObject != null)
			{
				if(editNewItem)
				{
					var navItem = FindNavItemByTag(newObject);
					if(navItem != null)
					{
						navItem.Selected = true;
						Open(newObject);
					}
				}
			}

			return newObject;
		}

		private IDesignableObject InternalCreateNewWorkspaceItem(string itemId, IRevisionedDesignableObject parent, bool suppressUI)
		{
			var id = itemId;
			IDesignableObjectDefinition definition;

			using(TraceTopics.Workspace.scope("Workspace.InternalCreateNewWorkspaceItem"))
			{
				GuardTrace.ArgumentNotNullOrEmptyString(itemId, "itemId", TraceTopics.Workspace);

				if(parent == null)
				{
					// A null parent means a new top-level flow, looked up among the revisioned
					// definitions. Otherwise the id names a child definition.
					definition = Pas.DesignableObjectService.GetRevisionedDefinitionById(id);
				}
				else
				{
					definition = Pas.DesignableObjectService.GetDefinitionById(id);
				}

				if(definition != null)
				{
					var provider = parent as IProvideDesignableObjectListContainers;

					//If our parent supports creation via the list container
					//  pass the list off to the definition to be added to create the item
					IDesignableObjectList list = null;
					if(provider != null)
					{
						list = provider.GetObjectListForContainer(definition);
					}

					var designableObject = suppressUI ? definition.CreateInstanceFromDefinitionSuppressUI(parent, list) : definition.CreateInstanceFromDefinition(parent, list);
					if(designableObject != null)
					{
						// Design-time setup runs only for objects in build mode.
						if(designableObject.Mode == DesignableObjectMode.Build)
						{
							designableObject.InitializeDesignTime();
						}
						if(parent == null)
						{
							var revisionedDesignableObject = designableObject as IRevisionedDesignableObject;
							var member = new WorkspaceMember(revisionedDesignableObject);
							Add(member, true);
						}
						else
						{
							//Add the designable object which will automatically add it to the nav tree as well
							parent.AddSubDesignableObject(designableObject);
						}
						return designableObject;
					}
					TraceTopics.Workspace.error("Definition Id '{}' is not a revisioned object.", id);
				}
				else
				{
					TraceTopics.Workspace.error("Unable to get the definition for Id '{}'.", itemId);
				}
			}
			return null;
		}

		/// <summary>
		/// With no input prompts the user to find an open previously created flows. The user can select multiple files, if some of the 
		/// files throw errors we
		/// report a list of files that failed to open.
		/// </summary>
		internal void PromptToOpen(IRevisionedDesignableObjectDefinition definition)
		{
			var openConfigDialog = new OpenPrompt(definition);
			if(openConfigDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					using(new ApplicationWaitCursor())
					{
						// The member is opened only when exactly one was chosen.
						Add(openConfigDialog.NewWorkspaceMembers, openConfigDialog.NewWorkspaceMembers.Count == 1 ? openConfigDialog.NewWorkspaceMembers[0] : null);
					}
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		#endregion

		private bool ChangeMemberToVersion(WorkspaceMember member, string version)
		{
			using(TraceTopics.Workspace.scope("Workspace.ChangeMemberToVersion"))
			{
				try
				{
					TraceTopics.Workspace.status("Changing member version from {} to {}", member.Version, version);
					var oldVersion = member.Version;
					// Keep the old version and object so both can be restored if loading the new
					// version fails.
					var oldBlob = member.RevisionedDesignableObject;

					//put a new version in
					member.Version = version;

					//Set the revision designable object back to null, this is a double used property internally, so we know not to load from disk when we are using it.
					//i.e. we don't save the blob where we saved the version when we are reloading everything because we are checking it right back out
					member.RevisionedDesignableObject = null;

					// AddMembers first removes the member, then adds it back and reloads it. So
					// the nav items and editor hosts are rebuilt for the new version.
					if(AddMember(member))
					{
						ChangeActiveObject(member);
						TraceTopics.Workspace.status("Successfully loaded the new version into the workspace.");
						return true;
					}
					// Roll back so the member still describes the content it had before the call.
					member.Version = oldVersion;
					member.RevisionedDesignableObject = oldBlob;
					return false;
				}
				catch(Exception exception)
				{
					TraceTopics.Workspace.exception(exception);
					throw;
				}
			}
		}

		#region Nested type: DesignableObjectComparer

		public class DesignableObjectComparer : IComparer<INavTreeItem>
		{
			#region IComparer<INavTreeItem> Members

			public int Compare(INavTreeItem x, INavTreeItem y)
			{
				// Nav items are sorted by title, ignoring letter case.
				return string.Compare(x.Title, y.Title, true);
			}

			#endregion
		}
		#endregion
	}
}
