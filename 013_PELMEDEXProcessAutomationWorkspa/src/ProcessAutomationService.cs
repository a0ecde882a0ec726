/*
 * Ties the session connection to the workspace lifecycle. The constructor creates and registers
 * the flow cache and hooks the connection and application events, but only when the session
 * service is found. ApplicationStarting starts the task scheduler, loads the cache, builds the
 * workspace and its configuration, and runs the command line, which can cancel startup.
 * ApplicationReady marks the application as started and schedules Startup if the session is
 * already up. From then on, connection changes schedule Connect or Disconnect tasks, which pair
 * cache Load or UnLoad with Startup (lock and load the workspace) or Shutdown (save, close and
 * unlock it).
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.Cafe.Interface.Connection;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes.Definitions;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace.Properties;
using PELMEDEX.Windows.Forms;
using Constants = PELMEDEX.ProcessAutomation.Interface.Constants;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	internal class ProcessAutomationService : IProcessAutomationService
	{
		#region Members
		private Workspace _workspace;

		private readonly IICSessionService _sessionService;
		private readonly IDesignableObjectService _designableObjectService;
		private readonly IApplicationService _applicationService;
		/// <summary>
		/// Static, so every instance shares it. It is assigned in AppServiceApplicationStarting,
		/// and it stays null until then.
		/// </summary>
		private static IStatusReportingService _srs;

		/// <summary>
		/// Created only when the session service exists, so it stays null otherwise.
		/// </summary>
		private readonly FlowCache _flowCache;

		// this flag is used to handle app startup
		// event where a connected event may fire
		// before the app is finished loading which
		// caused issues.
		private bool _appStarted;
		/// <summary>
		/// Filled by CommandLineOperations.ProcessCommandLine during application start.
		/// </summary>
		private bool _appExit;
		private int _appExitCode;
		private readonly ViewSettings _viewSettings = new ViewSettings("Process Automation");
		private Workspaces _workspacesConfig;

		/// <summary>
		/// Captured on the thread that constructs the service. It is null if that thread has no
		/// synchronization context.
		/// </summary>
		private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;

		private readonly IApplicationService _appService = ServicesManager.Get<IApplicationService>(false);

		#endregion

		#region Init

		public ProcessAutomationService()
		{
			ProcessAutomationEnvironment.GetInstance().Initialize();

			_viewSettings.Load();

			// get services
			_sessionService = ServicesManager.Get(typeof(IICSessionService), true) as IICSessionService;
			if (_sessionService != null)
			{
				_sessionService.Session.ConnectionStateChanged += SessionConnectionStateChanged;

				//load designable objects
				_designableObjectService = ProcessAutomationEnvironment.GetInstance().DesignableObjectService;

				// load app service
				_applicationService = ServicesManager.Get(typeof(IApplicationService), true) as IApplicationService;

				_flowCache = new FlowCache(Session, this);
				// Registered both under IFlowCache and under its concrete type. The IFlowCache
				// lookup is how OpenRevisionPrompt finds this cache.
				ServicesManager.Add<IFlowCache>(_flowCache);
				ServicesManager.Add(_flowCache);

				// wire up app events
				_appService.ApplicationStarting += AppServiceApplicationStarting;
				_appService.ApplicationReady += AppServiceApplicationReady;
			}
			else
			{
				TraceTopics.Workspace.error("Session service is null");
			}
		}

		public void Load()
		{
			if (_designableObjectService != null)
			{
				_designableObjectService.LoadDesignableObjects();
			}
			else
			{
				TraceTopics.Workspace.error("Designable object service not available.  Unable to load designable objects.  :(");
			}
			// register commands
			CommandManager.AddCommands();

		    // load all expression data
            ExpressionData.Build();
		}

		private void AppServiceApplicationStarting(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TaskScheduler.Start();
			_flowCache.Load();

			//get instance of the status reporting service here,
			//because when we disconnect from the server, we cease to 
			//raise messages to other components
			_srs = ServicesManager.Get(typeof (IStatusReportingService), true) as IStatusReportingService;

			_workspace = new Workspace();

			_workspacesConfig = Workspaces.Instance(
				ConfigLayerManager.GetInstance(Session),
				FlowItemType.Workspace,
				_workspace);

			CommandLineOperations.ProcessCommandLine(out _appExit, out _appExitCode);
			if (_appExit)
			{
				// Cancelling the event's arguments tells the raiser to abort startup when the
				// command line asks the application to exit.
				e.Cancel = true;
			}
		}

		private void AppServiceApplicationReady(object sender, EventArgs e)
		{
			// Set before the connection check, so any later state change is handled by
			// SessionConnectionStateChanged rather than here.
			_appStarted = true;

		    if (Session.ConnectionState == ConnectionState.Up)
		    {
                Task task = new Task(
				"Connect",
				x =>
					{
						try
						{
							Startup();
						}
						catch (Exception ex)
						{
							TraceTopics.Workspace.exception(ex);
						}
					}, true);

                TaskScheduler.Schedule(task); 
		    } 
		}

		#endregion

		public DialogResult ShowMessage(IWin32Window owner,
										string text,
										MessageBoxButtons buttons,
										MessageBoxIcon icon,
										MessageBoxDefaultButton defaultButton)
		{
			// A null owner falls back to the process main window. That fallback is itself null
			// when the process has no main window handle.
			return PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(owner ?? NativeParentWindow,
														 text,
														 PELMEDEX.ProcessAutomation.Workspace.Properties.Resources.Module_Name,
														 buttons,
														 icon,
														 defaultButton);
		}

		public NativeWindow NativeParentWindow
		{
			get
			{
				IntPtr handle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
				return (handle != IntPtr.Zero) ? NativeWindow.FromHandle(handle) : null;
			}
		}

		internal void OnNewObject(object sender, CafeEventArgs<IContentGroup> e)
		{
			IRegisteredView registeredView = sender as IRegisteredView;
			Workspace workspace = this.Workspace as Workspace;

			GuardTrace.ArgumentNotNull(registeredView, "sender as IRegisteredView", TraceTopics.Workspace);
			GuardTrace.ArgumentNotNull(workspace, "IWorkspace as Workspace", TraceTopics.Workspace);

			// Both casts are checked again here, so a failed cast leaves the method without
			// creating anything.
			if (workspace != null && registeredView != null)
			{
				// if it's a definition we don't need to do a copy, and the view tag won't have a valid ido
				IRevisionedDesignableObject ido = null;
				// Definition views carry no usable object in their tag, so only non-definition
				// views pass the active member's object on for copying.
				if (!(registeredView.Tag is IRevisionedDesignableObjectDefinition)
					&& workspace.ActiveWorkspaceMember != null)
				{
					ido = workspace.ActiveWorkspaceMember.RevisionedDesignableObject;
				}

				// show new item the user has selected
				workspace.CreateNewWorkspaceItem(
					registeredView.Id.Substring(Constants.Menus.New_Prefix.Length),
					ido,
					true);
			}
		}

        internal void OnNewDesignableObject(object sender, CafeEventArgs<object> e)
		{
			ICommandItem command = sender as ICommandItem;
			Workspace workspace = this.Workspace as Workspace;

			GuardTrace.ArgumentNotNull(command, "sender as ICommandItem", TraceTopics.Workspace);
			GuardTrace.ArgumentNotNull(workspace, "IWorkspace as Workspace", TraceTopics.Workspace);

			if (workspace != null && command != null)
			{
				workspace.CreateNewWorkspaceItem(
					command.Name.Substring(Constants.Menus.New_Prefix.Length),
					workspace.ActiveWorkspaceMember != null ? workspace.ActiveWorkspaceMember.RevisionedDesignableObject : null,
					true);
			}
		}

        internal void OnOpen(object sender, EventArgs args)
		{
			ICommandItem command = sender as ICommandItem;
			if (command != null)
			{
				Workspace workspace = this.Workspace as Workspace;
				if (workspace != null)
				{
				    // Passing the remaining length makes this the same as taking everything after
				    // the File_Open prefix, and that remainder is the definition id.
				    string id = command.Name.Substring(Constants.Menus.File_Open.Length,
				                                       command.Name.Length - Constants.Menus.File_Open.Length);

				    IRevisionedDesignableObjectDefinition ido = DesignableObjectService.GetRevisionedDefinitionById(id);

				    workspace.PromptToOpen(ido);
				}
			}
		}

        public IWorkspace Workspace
        {
            get { return InternalWorkspace; }
        }

		public PELMEDEX.IceLib.Connection.Session Session
		{
			get { return (_sessionService != null) ? _sessionService.Session : null; }
		}

		public IDesignableObjectService DesignableObjectService
		{
			get { return _designableObjectService; }
		}

		public IApplicationService ApplicationService
		{
			get
			{
				return _applicationService;
			}
		}

		public IStatusReportingService StatusReportingService
		{
			get { return _srs; }
		}

		public SynchronizationContext UISyncContext
		{
			get { return _syncContext; }
		}

		internal Workspace InternalWorkspace
		{
			get
			{
				return _workspace;
			}
		}

		internal Workspaces ConfigWorkspace
		{
			get
			{
				return _workspacesConfig;
			}
		}

		#region Session Management
		private void SessionConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
		{
			// Events that arrive before ApplicationReady are ignored, because ApplicationReady
			// runs the first Startup itself when the session is already up.
			if (_appStarted)
			{
				if (e.State == ConnectionState.Down)
				{
					Disconnect(false, String.Empty, false);
				}
				else if (e.State == ConnectionState.Up)
				{
					Connect();
				}
			}
		}

		/// <summary>
		/// The cache is reloaded before Startup so that the workspace loads against fresh flow data
		/// after a reconnect.
		/// </summary>
		private void Connect()
		{
			Task task = new Task(
				"Connect",
				x =>
					{
						try
						{
							_flowCache.Load();
							Startup();
						}
						catch (Exception ex)
						{
							TraceTopics.Workspace.exception(ex);
						}
					}, true);
			TaskScheduler.Schedule(task);
		}
		internal void Disconnect(bool disconnectSession, string disconnectComputer, bool runNow)
		{
			// When runNow is set, the unload and shutdown run on the caller's thread. Otherwise
			// they are queued, but only if the scheduler is running; if it is not running, nothing
			// happens.
			if (runNow)
			{
				try
				{
					_flowCache.UnLoad();
					Shutdown(disconnectSession, disconnectComputer);
				}
				catch (Exception ex)
				{
				    TraceTopics.Workspace.exception(ex);
				}
			}
			else if (TaskScheduler.IsStarted)
			{
				Task task = new Task(
					"Disconnect",
					x =>
						{
							try
							{
								_flowCache.UnLoad();
								Shutdown(disconnectSession, disconnectComputer);
							}
							catch (Exception ex)
							{
								TraceTopics.Workspace.exception(ex);
							}
						}, false);
				TaskScheduler.Schedule(task);
			}
		}
		#endregion

		private void Startup()
		{
			// Startup needs _workspacesConfig and _workspace, which are created in
			// AppServiceApplicationStarting, so it can only run after that handler.
			using (new WorkspaceTask("ProcessAutomationService.Startup"))
			{
				_workspacesConfig.StartWatching();

				//lock the workspace
				if (global::PELMEDEX.ProcessAutomation.Workspace.Workspace.LockWorkspace())
				{
					_workspace.Load();

				}
				else
				{
					//lets disconnect then as the user has decided to leave us
					if (Session.ConnectionState == ConnectionState.Up)
					{
						// When the lock is not obtained, the workspace is not loaded and the live
						// session is dropped.
						Session.Disconnect();
					}
				}
			}
		}
		private void Shutdown(bool disconnectSession, string disconnectComputer)
		{
			using (new WorkspaceTask("ProcessAutomationService.Shutdown"))
			{
				// If Workspace has not been loaded yet due to no connection, don't save it.
				if (_workspace.IsLoaded)
				{
					_workspace.SaveAndClose();
					//unlock workspace
					_workspace.UnlockWorkspace();
					GC.Collect();
				}
				// Only disconnects when the caller asks to and the session is still up. The status
				// bar then shows a message formatted with disconnectComputer.
				if (disconnectSession && Session.ConnectionState == ConnectionState.Up)
				{
					Session.Disconnect();

					StatusMessageHelper.ShowSimpleMessage(
						string.Format(
						Resources.StatusBar_Item_Force_Unlock,
						disconnectComputer));
				}
			}
		}
		public void CleanupAndExit()
		{
			// Stops the task scheduler before the application exits.
			TaskScheduler.Stop();
			Application.Exit();
		}
	}

}
