using System;
using System.Threading;
using PELMEDEX.Integrations.MSOffice.Base;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	public partial class OCRuntime
	{
		/// <summary>
		/// Second half of the start-up, once the framework, culture and profiles are set: handles an uninstall that
		/// the installer asked for, then creates the hidden prime form, the client core and the call history, hooks
		/// Outlook's options pages, explorers and inspectors and the client's queue events, and starts the
		/// background login.
		/// </summary>
		private void Continue_Startup_Internal()
		{
			using (TraceTopics.OutlookInteractionClient.scope("Continue_Startup_Internal"))
			{
				// The add-in's local settings live under its own application key until a login picks the user's.
				LocalSettings.StorageAppName = LOCAL_SETTINGS_APP_NAME;
				LocalSettings.StorageAppVersion = LOCAL_SETTINGS_APP_VERSION;
				LocalSettings.LocalStorageSubkey = DEFAULT_STORAGE_SUBKEY;

				s_configSettings = new ConfigSettings();
				ValidatePrimeForm();

				// The installer leaves a request in the add-in's registry key when Outlook must remove the add-in.
				StartupProcessing processing = StartupProcessing.NONE;
				if (GetStartupProcessing(ref processing) && processing != StartupProcessing.NONE)
				{
					TraceTopics.OutlookInteractionClient.always("Startup processing {} requested.  Uninstalling instead of starting.", processing);
					bool bRes = Uninstall();
					WriteStartupProcessingResult(Convert.ToInt32(bRes));
					OnShutdown();
					if (processing == StartupProcessing.UNINSTALL_AND_SHUTDOWN)
					{
						s_app.Quit();
					}
					return;
				}
				ClearStartupProcessingResult();

				m_regMon.RegChanged += new EventHandler(OnRegChanged);
				m_regMon.Start();

				if (!ConnManager.IsSubscribed(this))
				{
					ConnManager.Subscribe(this);
				}
				ConnManager.SubscribeExtendedEvents(this);

				s_clientCore = new PELMEDEX.ThinClient.MainForm.ClientCore(false);
				// The settings editor of the first log-in (Connect shows it while no user's settings are in use).
				s_docEditor = new PELMEDEX.ThinClient.DocEditor.DocEditor(String.Empty, true);
				// The built-in product name until a login through the settings editor names another (the background login keeps it).
				ConnManager.SetCustomParameters(GetCustomParameters(null));
				s_callHistory = CallHistory.Instance();
				CallControlMultiBase.Instance().Initialize();

				Outlook9.Application app = s_app as Outlook9.Application;
				if (app != null)
				{
					app.OptionsPagesAdd += new Outlook9.ApplicationEvents_OptionsPagesAddEventHandler(s_app_OptionsPagesAdd);
					m_bOptionPagesAddDelegate = true;
				}

				m_explorersEvents = s_app.Explorers;
				m_explorersEvents.NewExplorer += new Outlook9.ExplorersEvents_NewExplorerEventHandler(Explorers_NewExplorer);
				m_bNewExplorerDelegate = true;
				m_inspectorsEvents = s_app.Inspectors;
				m_inspectorsEvents.NewInspector += new Outlook9.InspectorsEvents_NewInspectorEventHandler(InspectorsEvents_NewInspector);
				m_bNewInspectorDelegate = true;

				// Explorers that are already open get their wrapper (and toolbars) now.
				for (int i = 1; i <= s_app.Explorers.Count; i++)
				{
					Explorers_NewExplorer(s_app.Explorers.Item(i));
				}

				MonitoredQueuesEvents.Instance.OnInteractionAlerting += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(Instance_OnInteractionAlerting);
				MonitoredQueuesEvents.Instance.OnNewOutboundInteraction += new MonitoredQueuesEvents.MonitoredQueueEventHandler(Instance_OnNewOutboundInteraction);
				MonitoredQueuesEvents.Instance.OnUpdatedOutboundInteraction += new MonitoredQueuesEvents.MonitoredQueueEventHandler(Instance_OnUpdatedOutboundInteraction);
				m_bMonitoredQueuesHooked = true;

				m_LoginThread = new Thread(new ThreadStart(LoginThreadStart));
				m_LoginThread.IsBackground = true;
				m_LoginThread.SetApartmentState(ApartmentState.STA);
				m_LoginThread.Start();
			}
		}

		/// <summary>
		/// Shuts the add-in down once (Outlook closing, the add-in removed, or the last window closed): unhooks
		/// everything hooked at start-up, releases the explorer and inspector wrappers and the contact pop engines,
		/// logs off and closes the hidden prime form.
		/// </summary>
		internal void OnShutdown()
		{
			using (TraceTopics.OutlookInteractionClient.scope("OnShutdown"))
			{
				if (s_bRuntimeShuttingDown)
				{
					TraceTopics.OutlookInteractionClient.note("Already shutting down.");
					return;
				}
				s_bRuntimeShuttingDown = true;
				try
				{
					m_regMon.Stop();

					if (m_bOptionPagesAddDelegate)
					{
						((Outlook9.Application)s_app).OptionsPagesAdd -= new Outlook9.ApplicationEvents_OptionsPagesAddEventHandler(s_app_OptionsPagesAdd);
						m_bOptionPagesAddDelegate = false;
					}
					if (m_bNewExplorerDelegate)
					{
						m_explorersEvents.NewExplorer -= new Outlook9.ExplorersEvents_NewExplorerEventHandler(Explorers_NewExplorer);
						m_bNewExplorerDelegate = false;
					}
					if (m_bNewInspectorDelegate)
					{
						m_inspectorsEvents.NewInspector -= new Outlook9.InspectorsEvents_NewInspectorEventHandler(InspectorsEvents_NewInspector);
						m_bNewInspectorDelegate = false;
					}
					if (m_bMonitoredQueuesHooked)
					{
						MonitoredQueuesEvents.Instance.OnInteractionAlerting -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(Instance_OnInteractionAlerting);
						MonitoredQueuesEvents.Instance.OnNewOutboundInteraction -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(Instance_OnNewOutboundInteraction);
						MonitoredQueuesEvents.Instance.OnUpdatedOutboundInteraction -= new MonitoredQueuesEvents.MonitoredQueueEventHandler(Instance_OnUpdatedOutboundInteraction);
						m_bMonitoredQueuesHooked = false;
					}

					UnregisterContactPopEnginesForShutdown();

					lock (s_explorers)
					{
						foreach (ExplorerWrapper ew in s_explorers)
						{
							ew.Dispose();
						}
						s_explorers.Clear();
					}
					lock (s_inspectors)
					{
						foreach (InspectorWrapper iw in s_inspectors)
						{
							iw.Dispose();
						}
						s_inspectors.Clear();
					}
					CallControlMultiBase.Instance().Shutdown();

					if (s_callHistory != null)
					{
						s_callHistory.Dispose();
						s_callHistory = null;
					}

					ConnManager.UnsubscribeExtendedEvents(this);
					ConnManager.Unsubscribe(this);
					if (ConnManager.Up)
					{
						TraceTopics.OutlookInteractionClient.status("Logging off.");
						ConnManager.Disconnect();
					}
					if (s_clientCore != null)
					{
						s_clientCore.Dispose();
						s_clientCore = null;
					}
					if (s_configSettings != null)
					{
						s_configSettings.Dispose();
					}
					if (s_primeForm != null)
					{
						s_primeForm.Close();
						s_primeForm = null;
					}
				}
				catch (Exception e)
				{
					TraceTopics.OutlookInteractionClient.exception(e, "Exception caught in OnShutdown");
				}
			}
		}
	}
}
