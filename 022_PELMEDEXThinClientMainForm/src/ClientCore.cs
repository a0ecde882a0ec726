using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Security.Cryptography;
using Microsoft.Win32;
using PELMEDEX.Client.Common;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Connection.Extensions;
// using PELMEDEX.Alliances.ClientControls;  // binds nothing in the tree
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.ProcessAutomation;
// using PELMEDEX.ProcessAutomation.Host;  // binds nothing in the tree
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.InteractionClient;
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ThinClient.AddIn;
using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.eFAQ;
using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Login;
using PELMEDEX.ThinClient.ProcessAutomation;
using PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses;
using static PELMEDEX.ThinClient.Plugins.PluginSocket;  // PluginFailureEventHandler is nested in the class PluginSocket
using PELMEDEX.ThinClient.Rules;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.ScreenPop;
using PELMEDEX.ThinClient.ResponseManagement;
using PELMEDEX.ThinClient.Services;
using PELMEDEX.ThinClient.Status;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.Windows.Forms;
// using DDETrace;  // binds nothing in the tree
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.MainForm
{
    /// <summary>
    /// This is a wrapper class that takes a few of the non-thin-client-specific classes and wraps them
    /// up so that they are easy to create and easy to cleanup.  The type of information being wrapped up into this
    /// class typically has a lot of supporting parts (such as mediators, form controls, general event handlers, etc.) that
    /// are often used in multiple projects.  So, wrapping up the whole thing in it's own class makes everything a bit
    /// easier.
    /// </summary>
    public class ClientCore : IDisposable
    {
        private bool _exitOnUnhandledExceptions;
        private PELMEDEX.ThinClient.AddIn.IAddInLoader _AddInLoader;
        private PELMEDEX.ThinClient.Services.IReminderMonitor _ReminderMonitor;
        private PELMEDEX.ThinClient.Interactions.IScreenPopMonitor _ScreenPopMonitor;
        private PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses.QueueEventHandler _QueueEventHandler;
        private PELMEDEX.ThinClient.ProcessAutomation.WorkItemReminderController _WorkItemReminderController;
        private PELMEDEX.ThinClient.Config.PluginSocketHelper _pluginsHelper;
        private PELMEDEX.ThinClient.Plugins.PluginPermissions _pluginPermissions;
        private PELMEDEX.ThinClient.Plugins.PluginManager _PluginManager;
        private PELMEDEX.ThinClient.Alerting.ParkedAlerting _parkalerting;
        private PELMEDEX.ThinClient.Alerting.Popping _alertpopping;
        private PELMEDEX.ThinClient.Alerting.Ringing _alertringing;
        private PELMEDEX.ThinClient.Status.TrayStatus _traystatus;
        private PELMEDEX.ThinClient.Desktop.Autoreconnect _autoreconnect;
        private PageManager _pagemanager;
        private PELMEDEX.ThinClient.Interactions.ActionParasite _actionParasite;
        private PELMEDEX.ThinClient.Interactions.WrapupCodeDisconnectWatcher _wrapupCodeWatcher;
        private PELMEDEX.ThinClient.Config.ConfigManagerImpl _configManagerImpl;
        private PELMEDEX.ThinClient.Interactions.EmergencyCallAlertProvider _emergencyCallAlertProvider;

        /// <summary>
        /// Easy interface for retrieving current Add-In Loader.
        /// </summary>
        public PELMEDEX.ThinClient.AddIn.IAddInLoader AddInLoader
        {
            get
            {
                return _AddInLoader;
            }
        }

        /// <summary>
        /// Easy interface for retrieving current screen pop monitor.
        /// </summary>
		public PELMEDEX.ThinClient.Interactions.IScreenPopMonitor ScreenPopMonitor
        {
            get
            {
                return _ScreenPopMonitor;
            }
        }

        /// <summary>
        /// Easy interface for retrieving current reminder monitor.
        /// </summary>
		public PELMEDEX.ThinClient.Services.IReminderMonitor ReminderMonitor
        {
            get
            {
                return _ReminderMonitor;
            }
        }

        /// <summary>
        /// An easy interface for accessing the plugin socket helper.
        /// </summary>
        public PluginSocketHelper PluginSocketHelper
        {
            get
            {
                return (_pluginsHelper);
            }
        }

        /// <summary>
        /// Easy interface for accessing the plugin permissions for the running thin client.
        /// </summary>
		public PluginPermissions PluginPermissions
        {
            get
            {
                return (_pluginPermissions);
            }
        }

        /// <summary>
        /// Easy interface for retrieving current plugin manager.
        /// </summary>
        public PluginManager PluginManager
        {
            get
            {
                return _PluginManager;
            }
        }

        /// <summary>
        /// Easy way to get at the application-wide parked alerting watcher.
        /// </summary>
        public ParkedAlerting ParkedAlerting
        {
            get
            {
                return (_parkalerting);
            }
        }

        /// <summary>
        /// Easy way to get at the application-wide popping watcher.
        /// </summary>
        public Popping Popping
        {
            get
            {
                return (_alertpopping);
            }
        }

        /// <summary>
        /// Easy way to get at the application-wide ringing watcher.
        /// </summary>
        public Ringing Ringing
        {
            get
            {
                return (_alertringing);
            }
        }

        /// <summary>
        /// Easy way to get at the application-wide tray status watcher.
        /// </summary>
        public TrayStatus TrayStatus
        {
            get
            {
                return (_traystatus);
            }
        }

        /// <summary>
        /// Easy way to get at the application-wide autoreconnect object.
        /// </summary>
        public Autoreconnect Autoreconnect
        {
            get
            {
                return (_autoreconnect);
            }
        }

        /// <summary>
        /// Easy way to get at the application-wide page manager object.
        /// </summary>
        public PageManager PageManager
        {
            get
            {
                return (_pagemanager);
            }
        }

        /// <summary>
        /// Easy way to get at the application-wide ActionParasite object.
        /// </summary>
		public ActionParasite ActionParasite
        {
            get
            {
                return (_actionParasite);
            }
        }

        /// <summary>
        /// Easy way to get at the application-wide WrapupCodeDisconnectWatcher object.
        /// </summary>
        public WrapupCodeDisconnectWatcher WrapupCodeDisconnectWatcher
        {
            get
            {
                return (_wrapupCodeWatcher);
            }
        }

		/// <summary>
		/// Easy way to get at the ConfigManager object that implements our interface
		/// </summary>
		public ConfigManagerImpl ConfigManagerImpl
		{
			get
			{
				return _configManagerImpl;
			}
		}
		/// <summary>
		/// Initializes the plugins
		/// </summary>
		/// <param name="_pluginFailureEventHandler"></param>
		public void InitPlugins(PluginFailureEventHandler _pluginFailureEventHandler)
		{
			using (TraceTopics.ThinClient.scope("ClientCore InitPlugins"))
			{

				TraceTopics.ThinClient.note("Creating PluginSocketHelper");

				// Plugins: Initialize our web service plugin socket helper
				_pluginsHelper = new PluginSocketHelper();
				// Settings must be loaded before Plugin is read below, since the failure handler
				// and the permissions are both bound to that object.
				_pluginsHelper.CreateFromSettings();
				_pluginsHelper.Plugin.PluginFailureEvent += _pluginFailureEventHandler;

				TraceTopics.ThinClient.note("Creating PluginPermissions");

				// Plugins: Initialize our Plugin permissions handler
				_pluginPermissions = PluginPermissions.Instance(_pluginsHelper.Plugin);


				TraceTopics.ThinClient.note("Initializing PluginSocketHelper");

				// Plugins: We can't setup capabilities in a seperate thread
				// doing so will cause waits and eventually exceptions in client
				// code
				_pluginsHelper.InitializeForClientStartup();
			}
		}

        /// <summary>
        /// If exitOnUnhandledException is true, then the application will exit due to any unhandled exception.
        /// </summary>
        public ClientCore(bool exitOnUnhandledException) : this(ServiceLocator.Current, exitOnUnhandledException)
        {
        }

		/// <summary>
		/// Creates the client core, should be used for creating a client core for embedding the thinclient in
		/// another application
		/// </summary>
		/// <param name="session">A connected iceLib session.</param>
		public ClientCore(PELMEDEX.IceLib.Connection.Session session)
		{
			// The session must not be null here; a null session throws before any other setup
			// runs, and the other constructors chain through this one with the desktop session.
			session.ConnectionStateChanged += session_ConnectionStateChanged;
		}

		/// <summary>
		/// Enables watches of the ProcessClientServices when we're connected
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void session_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
		{
			PELMEDEX.ThinClient.ProcessAutomation.ProcessClientServices pcs;
			// Watches are switched on only when the connection comes up, an instance already
			// exists and watches are still off, so repeated Up events leave them unchanged.
			if (e.State == PELMEDEX.IceLib.Connection.ConnectionState.Up && PELMEDEX.ThinClient.ProcessAutomation.ProcessClientServices.TryGetInstance(out pcs) && !pcs.WatchesEnabled)
			{
				TraceTopics.ThinClient.note("Enabling watches on ProcessClientServices");

				pcs.WatchesEnabled = true;
			}			
		}

        /// <summary>
        /// Creates the client core object.
        /// </summary>
		public ClientCore(IServiceLocator serviceLocator, bool exitOnUnhandledException) : this(Desktop.ConnManager.IceLibSession)
        {
            // Every step below runs inside one try block, so a failure stops the steps after it
            // and is only logged; the caller still gets an object whose later fields may be null.
            using (TraceTopics.ThinClient.scope("ClientCore ctor"))
            {
                try
                {
                    TraceTopics.ThinClient.note("Setting _exitOnUnhandledExceptions flag to: {}", exitOnUnhandledException);

                    // Store passed exitOnUnhandledExceptions value for later use.
                    this._exitOnUnhandledExceptions = exitOnUnhandledException;

                    TraceTopics.ThinClient.note("Registering for Application.ThreadException and AppDomain.CurrentDomain.UnhandledException events");

                    // Hook into ThreadException event
                    Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

                    // Subscribe to AppDomain.CurrentDomain.UnhandledException event
                    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                    TraceTopics.ThinClient.note("Creating tray status");

                    // these 3 classes store settings and toggle their enabled states so do not remove them from this list.
                    //  toasting is not required but it does depend on the Toaster.
                    _traystatus = new TrayStatus();

                    // Use the Toaster.Instance so instantiation performs work
                    TraceTopics.ThinClient.note("Get toaster instance.");
                    // The call exists only to force the singleton to be built now, before the
                    // watchers that depend on it are created.
                    Toaster.Instance.ToString();

                    TraceTopics.ThinClient.note("Creating popping watcher");
                    _alertpopping = new Popping();

                    TraceTopics.ThinClient.note("Creating parked alerting watcher");
                    _parkalerting = new ParkedAlerting();

                    TraceTopics.ThinClient.note("Creating ringing watcher");
                    _alertringing = new Ringing();

                    TraceTopics.ThinClient.note("Creating auto reconnect instance");
                    _autoreconnect = Autoreconnect.CreateInstance();

                    TraceTopics.ThinClient.status("Creating PluginManager");
                    _PluginManager = PluginManager.Instance();

					TraceTopics.ThinClient.note("Initializing ScripterServices and ProcessClientservices");										
					// ScripterServices needs to be initialized after the desktop session is up so that the process can assign actions on our thread
					// This is formerly known as WitnessProtection
					// (before the work item reminders: their monitor reports the work items already queued at once, through ScripterServices.CurrentPrimeForm)
					PELMEDEX.ProcessAutomation.Forms.Runtime.ScripterServices.StaticInitialize(
						new PELMEDEX.ProcessAutomation.Forms.Runtime.ScripterServices.GetSessionDelegate(GetCurrentSession),
						delegate(){ return PrimeForm.Form; }
					);

					// Work Item Reminder Controller
					// only load and monitor if the controller exists
					TraceTopics.ThinClient.status("Getting WorkItemReminderController.");
					// The locator may return null; the controller is then simply not loaded or
					// monitored, and Dispose skips it.
					_WorkItemReminderController =
						serviceLocator.GetInstance<WorkItemReminderController>();

					if (_WorkItemReminderController != null)
					{
						TraceTopics.ThinClient.status("Initializing WorkItemReminderController.");
						_WorkItemReminderController.Load(serviceLocator);
						_WorkItemReminderController.StartMonitoring();
					}

                    TraceTopics.ThinClient.note("Creating page manager");

                    _pagemanager = PageManager.Instance;

                    TraceTopics.ThinClient.note("Creating ActionParasite instance");

                    // create a very tiny Action Seeker that we can manage the lifetime of.
                    _actionParasite = new ActionParasite();

                    TraceTopics.ThinClient.note("Get WorkgroupDetailsManager instance.");
                    // Touched only to force the workgroup details singleton to be built during
                    // startup.
                    WorkgroupDetailsManager.MemberOf.ToString();

                    TraceTopics.ThinClient.note("Creating WrapupCodeDisconnectWatcher");
                    _wrapupCodeWatcher = new WrapupCodeDisconnectWatcher();

                    TraceTopics.ThinClient.note("Creating ConfigManagerImpl");
                    // Next, set up the ConfigManagerImpl
					_configManagerImpl = new ConfigManagerImpl();

					// Registers the implementation globally; Dispose clears it with null, so later
					// callers then see no implementation.
					ConfigManager.SetImplementationCallback(_configManagerImpl);
					

					TraceTopics.ThinClient.note("Subscribing to password change events");

					TraceTopics.ThinClient.note("Subscribing password events");
					// instantiate the password expired prompt
					SubscribePasswordEvents();

                    TraceTopics.ThinClient.note("Creating EmergencyCallAlertProvider instance");
                    // The cast assumes Instance always returns this concrete type; any other type
                    // throws an InvalidCastException and skips the rest of startup.
                    _emergencyCallAlertProvider = (EmergencyCallAlertProvider)EmergencyCallAlertProvider.Instance;

                    TraceTopics.ThinClient.note("Initializing eFAQ");
                    // Initialize the eFAQ action library at this point so that traces and exceptions can be
                    // properly logged and handled.
                    eFAQActions.Initialize();

					TraceTopics.ThinClient.note("Initializing the screen pop registry (for internal screen pop implementations)");
					ScreenPopRegistry.Initialize();
					
					TraceTopics.ThinClient.note("Loading Add-Ins");
                    // Load Add-Ins
					_AddInLoader = serviceLocator.GetInstance<IAddInLoader>();
					// Add-ins and both monitors are optional; each is started only if the locator
					// returns an instance, and Dispose checks for null the same way.
					if (_AddInLoader != null)
					{
						_AddInLoader.Load();
					}

                    // Start monitoring for screen pops and reminders
                    _ScreenPopMonitor = serviceLocator.GetInstance<IScreenPopMonitor>();
					if (_ScreenPopMonitor != null)
					{
						_ScreenPopMonitor.Start();
					}

                    _ReminderMonitor = serviceLocator.GetInstance<IReminderMonitor>();
					if (_ReminderMonitor != null)
					{
						_ReminderMonitor.Start();
					}

					// The result is discarded; the call exists only so the locator creates the
					// monitor.
					serviceLocator.GetInstance<PELMEDEX.ThinClient.Interactions.DdeEventMonitor>();

					_QueueEventHandler = serviceLocator.GetInstance<PELMEDEX.ThinClient.ProcessAutomation.SearchProcesses.QueueEventHandler>();
                }
                catch (Exception ex)
                {
                  TraceTopics.ThinClient.exception(ex);
                }
            }
        }

        /// <summary>
        /// Creates the client core.
        /// </summary>
        public ClientCore() : this(ServiceLocator.Current, false) 
        {
        }

        #region Show About Dialog
        /// <summary>
        /// Shows this instance of Pelmedex 3.0 about box.
        /// </summary>
        public void ShowAboutDialog()
        {
            using (TraceTopics.ThinClient.scope("ClientCore.ShowAboutDialog"))
            {
                AboutDialog dlg = new AboutDialog();
                IAboutImpl impl = new IAboutImpl();

				// Initialize EICA IAboutImpl
				impl.ProductName = ConnManager.GetCustomParameters()["product"];

				// Initialize license strings list.
				Collection<string> licenses = new Collection<string>();
				
				foreach (string license in impl.LicenseStrings) 
				{
					licenses.Add(license);
				}

				// The licenses already present are copied first, so this string is appended after
				// them rather than replacing them.
				licenses.Add(Localization.LoadString("LICENSE_APACHE_2_0")); // Apache 2.0 license


				// Update EICA IAboutImpl with new license strings.
				impl.LicenseStrings = new ReadOnlyCollection<string>(licenses);

				impl.ProductVersion = Localization.LoadString("PRODUCT_VERSION");
				impl.Flags = AboutDialogFlags.SystemInformation | AboutDialogFlags.ProductName | AboutDialogFlags.Session | AboutDialogFlags.OSDetails;

				dlg.EICAboutImpl = impl;

				dlg.ShowDialog();
            }
        }
        #endregion

        /// <summary>
        /// Used to pass a callback to the static ScripterServices class,
        /// so that ProcessClientServices can be instantiated on the right thread.
        /// </summary>
        /// <returns></returns>
        private PELMEDEX.IceLib.Connection.Session GetCurrentSession()
        {
            // Returns null while there is no desktop session, so ScripterServices callers must
            // accept a null session.
            PELMEDEX.ThinClient.ClientLib.Session session = PELMEDEX.ThinClient.Desktop.ConnManager.Session;

            if (session == null)
            {
                return null;
            }

            return session.IceLibSession;
        }

		#region UnhandledException Processing
        /// <summary>
        /// These are static, so one prompt is shown per process no matter how many ClientCore
        /// objects or threads report errors.
        /// </summary>
        static readonly object _restartLock = new object();
        static bool _unhandledErrorShown = false;
        static void ProcessError()
        {
            // Lock to prevent multiple threads from showing
            // more than 1 unhandled exception window.  This would
            // be possible because Windows Forms will create an 
            // unhandled exception window for each thread
            // in which an unhandled exception occurs.
            lock (_restartLock)
            {
                // Only do this once.
                if (_unhandledErrorShown == false)
                {
                    // Set our flag
                    _unhandledErrorShown = true;

                    // Ask user if they want to restart the client.
                    DialogResult result = LocalizedMessageBox.Show(PrimeForm.Form, String.Format(Localization.LoadString("UNHANDLED_ERROR"), Environment.NewLine),
                        Localization.LoadString("DIALOG_TITLE"),
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Error);

                    // Restart or exit based on user selection.
                    if (PrimeForm.Form != null) PrimeForm.Form.Exit(); // as File > Exit: a bare Application.Exit is cancelled by the main window's minimise-on-close
                    if (result == DialogResult.Yes)
                    {
                        // Both branches end the process, which is why the flag is never reset.
                        Application.Restart();
                    }
                    else
                    {
                        Application.Exit();
                    }
                }
            }
        }

        /// <summary>
        /// Handles thread exceptions.
        /// Logs the error and performs exit.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            using (TraceTopics.ThinClient.scope("Application_ThreadException"))
            {
                try
                {
                    TraceTopics.ThinClient.error("Processing unhandled exception.");

                    if (e.Exception != null)
                    {
                        // ThreadExceptionEventArgs.Exception is typed as Exception, so this test
                        // is true whenever the value is non-null.
                        if (e.Exception is Exception)
                        { 
                            TraceTopics.ThinClient.exception(e.Exception, "Unhandled exception in a thread!");
                        }
                        else
                        {
                            TraceTopics.ThinClient.error("Exception is not of type System.Exception. Error Text: {}{}Stack Trace: {}", 
                                e.Exception.Message, Environment.NewLine, e.Exception.StackTrace);
                        }
                    }
                    else
                    {
                        TraceTopics.ThinClient.error("Exception in ThreadExceptionEventArgs is null!");
                    }

                }
                catch (Exception ex)
                {
                    TraceTopics.ThinClient.exception(ex, "This just isn't our day.  While trying to write out information about an unhandled exception, we got an exception!");
                }
            }

            // Show Error have a setting on that determines if we should exit process.
            if (_exitOnUnhandledExceptions && !Environment.HasShutdownStarted)
            {
                ProcessError();
            }
        }

        /// <summary>
        /// Handles unhandled exceptions.
        /// Logs the exception and prompts for restart.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            using (TraceTopics.ThinClient.scope("CurrentDomain_UnhandledException"))
            {
                try
                {
                    TraceTopics.ThinClient.error("Processing unhandled exception.");
                    if (e.ExceptionObject != null)
                    {
                        if (e.ExceptionObject is Exception)
                        {
                          // IsTerminating true means the runtime ends the process after this
                          // handler returns, whatever the prompt below offers.
                          TraceTopics.ThinClient.exception((Exception)e.ExceptionObject, "Unhandled exception!    UnhandledExceptionEventArgs.IsTerminating={} ( this indicates if the CLR is terminating )", e.IsTerminating);
                        }
                        else
                        {
                            // This should not be possible.
                            TraceTopics.ThinClient.error("Exception is not of type System.Exception.");
                        }
                    }
                    else
                    {
                        // If we are notified this is unhandled, but the exception
                        // object is not available, there's something wrong.
                        TraceTopics.ThinClient.error("Exception in UnhandledExceptionEventArgs is null!");
                    }
                    
                }
                catch (Exception ex)
                {
                    TraceTopics.ThinClient.exception(ex, "This just isn't our day.  While trying to write out information about an unhandled exception, we got an exception!");
                }
            }

            // Same gate as the thread handler; both paths share the single prompt in ProcessError.
            if (_exitOnUnhandledExceptions && !Environment.HasShutdownStarted)
            {
                ProcessError();
            }
        }
        #endregion // Unhandled Exception Processing

        #region hook password events
        PELMEDEX.IceLib.Connection.Extensions.Security _Security = null;

        /// <summary>
        /// Hook the password events
        /// </summary>
        private void SubscribePasswordEvents()
        {
            try
            {
                if (_Security == null)
                {
                    _Security = new Security(Desktop.ConnManager.IceLibSession);
                }

                // This is true only when the constructor does not run; any failure to create
                // Security throws into the catch block below.
                if (_Security == null)
                {
                    TraceTopics.ThinClient.note("ClientCore.SubscribePasswordEvents - no security for password events");

                    return;		// early exit.
                }

                _Security.PasswordEnteredNagPeriod += new EventHandler<PasswordEventArgs>(_Security_PasswordEnteredNagPeriod);
                _Security.PasswordExpired += new EventHandler<PasswordEventArgs>(_Security_PasswordExpired);
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "ClientCore.SubscribePasswordEvents");
            }
        }

        void _Security_PasswordExpired(object sender, PasswordEventArgs e)
        {
            TraceTopics.ThinClient.note("ClientCore._Security_PasswordExpired event fired");

            // Password is expired.  Get it changed or log out.
            PasswordExpiredDialog.PasswordExpiredPrompt(PrimeForm.Form, e);
        }
        /// <summary>
        /// Raised while the password is still valid but close to expiry, unlike PasswordExpired
        /// above.
        /// </summary>
        void _Security_PasswordEnteredNagPeriod(object sender, PasswordEventArgs e)
        {
            TraceTopics.ThinClient.note("ClientCore._Security_PasswordEnteredNagPeriod");

            // Password is about to expire.  Prompt to get it changed.
            PasswordExpiredDialog.PasswordExpiredNagPeriodPrompt(PrimeForm.Form, e);
        }

        private void UnSubscribePasswordEvents()
        {
            try
            {
                // If subscribing failed, _Security is null here; the NullReferenceException is
                // caught and only logged.
                _Security.PasswordEnteredNagPeriod -= new EventHandler<PasswordEventArgs>(_Security_PasswordEnteredNagPeriod);
                _Security.PasswordExpired -= new EventHandler<PasswordEventArgs>(_Security_PasswordExpired);
            }
            catch (Exception ex)
            {
                TraceTopics.ThinClient.exception(ex, "ClientCore.UnSubscribePasswordEvents");
            }
        }
        #endregion

        /// <summary>
        /// Gives everything a chance to stop and dispose of itself.
        /// </summary>
        public void Dispose()
        {
            TraceTopics.ThinClient.status("Disposing");

            // Each watcher created in the constructor may still be null if startup failed partway,
            // so the helper skips null ones.
            Dispose(_alertpopping);
            Dispose(_alertringing);
            Dispose(_traystatus);
            Dispose(_autoreconnect);
            Dispose(_pagemanager);
            Dispose(_parkalerting);
            Dispose(_actionParasite);
            Dispose(_wrapupCodeWatcher);
            Dispose(_emergencyCallAlertProvider);

			// Let Plugins go
			ConfigManager.SetImplementationCallback(null);
           _configManagerImpl = null;
           _pluginsHelper = null;
           _pluginPermissions = null;

            // Password dialogs would otherwise keep firing against a closed client once shutdown
            // is under way.
            UnSubscribePasswordEvents();

            // Stop monitoring for screen pops, and reminders.
            if (_ScreenPopMonitor != null)
            {
                _ScreenPopMonitor.Stop();
            }

            if (_ReminderMonitor != null)
            {
                _ReminderMonitor.Stop();
            }

            if (_WorkItemReminderController != null)
            {
                _WorkItemReminderController.StopMonitoring();
            }
   
            // Unload Add-Ins
            if (_AddInLoader != null)
            {
                _AddInLoader.Unload();
            }
			// The queue handler is released last, after add-ins are unloaded.
			if (_QueueEventHandler != null)
				_QueueEventHandler.Dispose();
        }

		private void Dispose(System.IDisposable disposableObject)
		{
			if (disposableObject != null)
			{
				disposableObject.Dispose();
			}
		}
    }
}
