/*
 * Keeps one application-wide connection to Session Manager through an IceLib session and tells the
 * rest of the desktop when it comes up, goes down or changes station. Connect runs directly or on
 * a worker thread. It builds session, host, auth and station settings from DocSettings, connects
 * through IceLib, checks the server version, stores credentials and creates the client session.
 * The IceLib ConnectionStateChanged handler then starts or stops the status-list and user-rights
 * watchers and drives the up and down paths. Those paths fan out to three subscriber lists,
 * marshalling calls onto the UI thread for controls, while m_lastState keeps new-connection and
 * killed notices alternating. Static flags shared by all of this track connect in progress,
 * disconnecting, the last down reason and several cached license results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop
{
   /// <summary>
   /// ConnManager.cs --
   /// 
   /// Another singleton, very similar in concept to PrimeForm, but
   /// tailored for connection management.
   /// 
   /// Connection events can occur at any time in a multi-threaded
   /// environment.  Any component of the application that needs to know,
   /// for example, when a connection to Session Manager is lost, subscribes
   /// for up/down notification via ConnManager's Subscribe() and Unsubscribe()
   /// methods.  When ConnManager detects an up or down event as a result of
   /// calls through the maintenance interface, a call to their callback
   /// interface on the registered classes is made indicating the condition.
   /// </summary>
   public class ConnManager: IConnectionCallback
   {
      /// <summary>
      /// Key parts for the switchover data written by OnNewICServer: each server gets
      /// Switchover\&lt;name&gt;\Port and Switchover\&lt;name&gt;\Type, and the list of names goes
      /// under Switchover\Servers.
      /// </summary>
      private static readonly string SWITCHOVER_SETTING           = "Switchover";
      private static readonly string SWITCHOVER_SERVERS_SETTING   = @"Switchover\Servers";
      private static readonly string SWITCHOVER_PORT_SETTING      = "Port";
      private static readonly string SWITCHOVER_TYPE_SETTING      = "Type";

      #region Private Members

      /// <summary>
      /// Single lock.
      /// </summary>
      private static readonly object padlock = new object();

      /// <summary>
      /// Singleton DocSettings lock.
      /// </summary>
      private static readonly object docLock = new object();

      /// <summary>
      /// Resolved from the service locator once, when the single instance is built. IceLibSession,
      /// EncryptedConnection and the state handler all use this object, and the constructor hooks
      /// its ConnectionStateChanged event and builds the PeopleManager on it.
      /// </summary>
      private PELMEDEX.IceLib.Connection.Session m_IceLibSession = ServiceLocator.Current.GetInstance<PELMEDEX.IceLib.Connection.Session>(); 

      /// <summary>
      /// The one true session object.
      /// </summary>
      private static PELMEDEX.ThinClient.ClientLib.Session _session = null;

      /// <summary>
      /// If true, we are in the middle of a disconnect.  Used so that we don't get called 
      /// Disconnect from our own session down callbacks
      /// </summary>
      private static bool _disconnecting = false;

      /// <summary>
      /// Our abstract connection to Session Manager using IceLib 
      /// </summary>
      private PeopleManager _peopleManager;

      /// <summary>
      /// Custom parameters to be passed to the session on connect.
      /// </summary>
      private static Dictionary<string, string> _customParameters = new Dictionary<string,string>(StringComparer.InvariantCulture);

      /// <summary>
      /// Last notice sent to IConnManagerCallback subscribers. Starting at Killed lets the first
      /// new-connection round run; PerformNewConnCallbacks and PerformConnectionKilledCallbacks
      /// each refuse to repeat the notice already recorded here.
      /// </summary>
      private static ConnState m_lastState = ConnState.Killed;

      /// <summary>
      /// Created on first demand by ActiveSession and then kept, so the interface properties read
      /// it instead of the real session while none exists.
      /// </summary>
      private static NoOpSession _noopsession = null;

      /// <summary>
      /// Set by the license checks run when a session is created or the station changes;
      /// VermillionOrHigher and OperatorConsole read them.
      /// </summary>
      private static bool _bHasVermillionLicense = false;
      private static bool _bHasOperatorLicense = false;

      /// <summary>
      /// Reason for the most recent loss of connection, exposed through DownState and
      /// DownStateReason. UpdateDownState sets them on the down path and ClearDownState resets them
      /// to Up with an empty message on the up path.
      /// </summary>
      private static ConnectionState _downstate = ConnectionState.Down;
      private static String _strDownStateReason = String.Empty;
      /// <summary>
      /// Copied from the session in CreateSession and not cleared on disconnect, so they still name
      /// the last user and server afterwards.
      /// </summary>
      private static String _strLastUserID = String.Empty;
      private static String _strLastICServer = String.Empty;
      /// <summary>
      /// True from PerformStartNewConnectionCallbacks until PerformEndNewConnectionCallbacks; while
      /// it is set, Connect and Disconnect return without acting.
      /// </summary>
      private static bool _bConnectionInProgress = false;

      /// <summary>
      /// OperatorConsole computes _bOperatorConsole only while _bCheckedForOperator is false; both
      /// license checks reset the flag so the next read recomputes.
      /// </summary>
      private static bool _bCheckedForOperator = false;
      private static bool _bOperatorConsole = false;

      /// <summary>
      /// VermillionOrHigher sets _bCheckedForVerm after its first computation while up and then
      /// returns _bIsVerm for later reads while up.
      /// </summary>
      private static bool _bCheckedForVerm = false;
      private static bool _bIsVerm = false;

      /// <summary>
      /// Results of the tracker and IPA license requests; the matching properties issue a fresh
      /// request while up and return these stored values while down.
      /// </summary>
      private static bool _bCheckedForTrackerLicense = false;
      private static bool _bIsLicensedForTracker = false;

      private static bool _bCheckedForIPALicense = false;
      private static bool _bIsLicensedForIPA = false;

      private static bool _bCheckedForIPAServerLicense = false;
      private static bool _bIsServerLicensedForIPA = false;

      /// <summary>
      /// Created lazily under docLock by the DocSettings property, or replaced through its setter.
      /// </summary>
      private static DocSettings _docsettings = null;
      #endregion Private Members
        
      #region SessionRequests

      /// <summary>
      /// The IceLib session held by the single instance; it exists from construction onward,
      /// whether or not a connection is up.
      /// </summary>
      public static PELMEDEX.IceLib.Connection.Session IceLibSession
      {
          get { return _Instance.m_IceLibSession; }
      }

      /// <summary>
      /// Object behind the interface properties: the real client session when one exists, otherwise
      /// one shared NoOpSession. CreateSession holds padlock for its whole setup, so a reader here
      /// waits until that setup has finished before getting the new session.
      /// </summary>
      private static object ActiveSession
      {
         get 
         {
            lock (padlock)
            {
               if (null != _session)
               {
                  return _session;
               }
               if (null == _noopsession)
               {
                  _noopsession = new NoOpSession();
               }
               return _noopsession;
            }
         }
      }

      /// <summary>
      /// Builds the client session once, under padlock; a call while a session exists does nothing,
      /// which matters because both the Up state event and the success path of Connect call it. The
      /// steps run in this order: create through the factory on the IceLib session, hook
      /// NewICServer, run the license check so OperatorConsole and VermillionOrHigher see fresh
      /// results, cache user and server, register the instance, then notify station subscribers.
      /// </summary>
      private static void CreateSession()
      {
         lock (padlock)
         {
            if (null == _session)
            {
               // The factory result is taken with an as-cast, so an object of any other type
               // leaves _session null.
               _session = SessionFactory.GetFactory().CreateSession(IceLibSession) as PELMEDEX.ThinClient.ClientLib.Session;
               _session.NewICServer += OnNewICServer;

               using(new Hourglass( PrimeForm.Form ))
               {
                  // Runs before any subscriber is told about the session, so properties read from
                  // their callbacks use this connection's license results.
                  VermillionAndOperatorLicenseCheck();
                     
                  // Cache away the last known user ID and ICServer for later retrieval
                  _strLastUserID = _session.UserId;
                  _strLastICServer = _session.ICServer;

                  // Wake up the connection settings
                  _session.CacheUserSettingsValues( true, true );

                  // Registers the single instance, which implements IConnectionCallback, with the
                  // new session.
                  _session.WatchConnectionState( ConnManager._Instance, true );
                  // Station subscribers are told on every new session, not only on a later station
                  // switch.
                  PerformStationChangedCallbacks();

                  // Touch the helper so that its instance gets created
                  object dialOptionsHelper = AdvancedDialOptionsHelper.Instance;
               }
            }
         }
      }

      /// <summary>
      /// Disposes and drops the session under padlock so readers of ActiveSession fall back to
      /// NoOpSession; with no session it only sets the field to null. Disconnect, the Connect error
      /// path, ConnectionDown and SessionClosing all end here.
      /// </summary>
      private static void EmptySession()
      {
         lock (padlock)
         {
            // Call Dispose to get rid of our Session
            if ( _session != null )
               _session.Dispose();

            _session = null;
         }
      }

      /// <summary>
      /// Replaces the whole set of custom parameters with the given entries; a null argument leaves
      /// the current set as it is. Connect later writes its identitydetail entry into this
      /// dictionary and reads its product entry, so the set needs product for credentials to be
      /// stored.
      /// </summary>
      public static void SetCustomParameters(IDictionary<string, string> p_CustomParameters)
      {
          if (p_CustomParameters != null)
          {
              lock (typeof(ConnManager))
              {
                  // Clearing first means keys absent from the new argument don't survive from an
                  // earlier call.
                  _customParameters.Clear();
                  foreach (KeyValuePair<string, string> pair in p_CustomParameters)
                  {
                      _customParameters.Add(pair.Key, pair.Value);
                  }
              }
          }
      }

      /// <summary>
      /// Don't really want to expose this but we have to right now.
      /// </summary>
      public static Dictionary<string, string > GetCustomParameters()
      {
          using (TraceTopics.Desktop.scope("ConnManager.GetCustomParameters"))
          {
              // Returns the live dictionary, not a copy, so changes a caller makes are seen by the
              // next Connect.
              return _customParameters;
          }
      }

      /// <summary>
      /// Close down the IceLib session.
      /// </summary>
      public static void Disconnect()
      {
          TraceTopics.Desktop.note("ConnManager.Disconnect()");
          // The public form always sends killed notices.
          Disconnect(true);
      }

      /// <summary>
      /// Close down the IceLib session.
      /// </summary>
      private static void Disconnect(bool p_bNotify)
      {
          using (TraceTopics.Desktop.scope("ConnManager.Disconnect({})", p_bNotify))
          {
              TraceTopics.Desktop.status("ConnManager.Disconnect starting callbacks");
              // A disconnect is refused while a connect runs; since nothing is returned, the
              // caller learns of it only from the trace.
              if (_bConnectionInProgress)
              {
                  TraceTopics.Desktop.warning("ConnManager.Disconnect can't disconnect while a connection is in progress");
                  return;
              }
              // ConnectionDown sets the same flag, so a Disconnect arriving during that handling
              // does nothing.
              if (!_disconnecting)
              {

                  // With no session there is nothing to close and no killed notice is sent; the
                  // flag is still cleared below.
                  if (_session != null)
                  {
                      // do this under the lock so when a down comes in it returns from the HandleSessionDownEvent
                      lock (typeof(ConnManager))
                      {
                          _disconnecting = true;
                      }				
                      // This may result in a down event which we want to avoid
                      _session.Disconnect();
                      // Killed callbacks run before EmptySession, so subscribers called directly
                      // still find the session; those reached through BeginInvoke run later on
                      // their UI thread, after it has been emptied.
                      if (p_bNotify)
                      {
                          PerformConnectionKilledCallbacks();
                      }
                      EmptySession();
                  }
                  // Cleared whether or not a session existed, so later Disconnect calls act again.
                  lock (typeof(ConnManager))
                  {
                      _disconnecting = false;
                  }
              }
          }
      }

      /// <summary>
      /// Maps IceLib state changes onto this class's notices. Attempting starts the
      /// connect-in-progress notices; Up builds the session if needed, marks it Up and starts the
      /// status-list and user-rights watchers; Down stops the watchers, translates the reason and
      /// hands it to ConnectionDown. Other states are only traced.
      /// </summary>
      void m_IceLibSession_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
      {
          using (TraceTopics.Desktop.scope("IceLibSession_ConnectionStateChanged"))
          {
              TraceTopics.Desktop.note("IceLibSession_ConnectionStateChanged to: State={}, Reason={}, Message={}", e.State, e.Reason, e.Message);
          
              switch (e.State)
              {
                  case IceLib.Connection.ConnectionState.Attempting:
                      PerformStartNewConnectionCallbacks();
                      break;

                  case IceLib.Connection.ConnectionState.Up:
                      // CreateSession does nothing if Connect has already built the session.
                      CreateSession();
                      _session.ConnectionState = ConnectionState.Up;
                      InitializeStatusMessageList();
                      InitializeUserRightsSettings();
                      // Only a ConnectSucceeded reason runs ConnectionUp; an Up with any other
                      // reason refreshes session and watchers without new-connection notices.
                      if (e.Reason == ConnectionStateReason.ConnectSucceeded)
                      {
                          this.ConnectionUp(true);
                      }
                      break;

                  case IceLib.Connection.ConnectionState.Down:
                      TearDownStatusMessageList();
                      TearDownUserRightsSettings();
                      // Reasons not listed below keep the generic Down. Example: NotLicensed
                      // becomes NoLicense, is written to the session if one exists, and reaches
                      // subscribers through DownState.
                      ConnectionState originalState = ConnectionState.Down; // default to 'Down'
                      switch (e.Reason) 
                      {
                          case ConnectionStateReason.ConnectTimeout:
                              originalState = ConnectionState.ConnectionTimeout;
                              break;
                          case ConnectionStateReason.NotLicensed:
                              originalState = ConnectionState.NoLicense;
                              break;
                          case ConnectionStateReason.NoUserInService:
                              originalState = ConnectionState.NoUserInService;
                              break;
                          // A rejected user is reported as ApproveTimeout.
                          case ConnectionStateReason.UserRejected:
                              originalState = ConnectionState.ApproveTimeout;
                              break;
                          case ConnectionStateReason.BadServerAddress:
                              originalState = ConnectionState.BadServerAddress;
                              break;
                          case ConnectionStateReason.UnsupportedClient:
                              originalState = ConnectionState.UnsupportedClient;
                              break;
                          case ConnectionStateReason.UserAccessDenied:
                              originalState = ConnectionState.WrongUserIDorPW;
                              break;
                          case ConnectionStateReason.BadStationAddress:
                              originalState = ConnectionState.BadStationAddress;
                              break;
                          case ConnectionStateReason.BadLoginState:
                              originalState = ConnectionState.Down;
                              break;
                      }
                      // The session may already have been emptied, so it is updated only when
                      // present.
                      if (_session != null)
                      {
                          _session.ConnectionState = originalState;
                      }
                      // tell people what happened
                      ConnectionDown(originalState, e.Message);
                      break;
              }
          }
      }

      /// <summary>
      /// Thread to change stations in background
      /// </summary>
      private class ConnectThread
      {
          /// <summary>
          /// Set before the thread starts; selects the Quiet option for Connect.
          /// </summary>
          public bool Quiet;
          /// <summary>
          /// Optional; run on the worker thread only when the IceLib session is Up after Connect
          /// returns.
          /// </summary>
          public ConnectBackgroundCallbackDelegate ConnectBackgroundCallback;

          /// <summary>
          /// Worker thread procedure.  Adheres to ThreadStart delegate.
          /// </summary>
          public void ConnectProc()
          {
              // set the current thread now that we know what it is
              Thread.CurrentThread.Name = @"ConnectProc Worker Thread";

              // Connect runs synchronously on this worker thread and is always given
              // RequireReadyForInteractionsNotification; its returned message is discarded, so
              // failures show only through Connect's own message box and trace. Example: Quiet
              // true gives Quiet | RequireReadyForInteractionsNotification.
              ConnManager.Connect( (Quiet?ConnManagerConnectOptions.Quiet:0) | ConnManagerConnectOptions.RequireReadyForInteractionsNotification );

              // An exception from the caller's callback is traced and swallowed so it doesn't
              // escape the worker thread, where an unhandled exception ends the process.
              try
              {
                  // Send the signal that the connection completed.
                  if (ConnectBackgroundCallback != null && IceLibSession != null &&
                         IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
                  {
                      ConnectBackgroundCallback();
                  }
              }
              catch (Exception e) 
              {
                  TraceTopics.Desktop.exception(e, @"ConnectProc: IConnectBackgroundCallback.ConnectCompleted threw an exception");
              }
          }

          /// <summary>
          /// Worker thread procedure.  Adheres to ThreadStart delegate.
          /// </summary>
          public void ChangestationProc()
          {
              // Station settings are rebuilt from DocSettings as they are when the thread runs;
              // with no IceLib or client session only an error is traced.
              if ((IceLibSession != null ) && (_session != null))
              {
                  var settings = GetStationSettings();
                  _session.ChangeStation(settings);
              }
              else
              {
                  TraceTopics.Desktop.error("ConnectThread.ChangestationProc, null session");
              }
          }
      }

      /// <summary>
      /// Invoked on the worker thread, not the UI thread, so a handler that touches controls has to
      /// marshal the call itself.
      /// </summary>
      public delegate void ConnectBackgroundCallbackDelegate();

      /// <summary>
      /// Initiate the station change in a worker thread.
      /// </summary>
      public static void ChangeStationAsync()
      {
          // launch a Work Thread
          ConnectThread c = new ConnectThread();
          ThreadStart starter = c.ChangestationProc;
          // Each call starts its own thread.
          Thread wThread = new Thread(starter);
          try 
          {
              // The worker takes its culture from DocSettings; if setting it throws, the error is
              // traced and the thread still starts with its default culture.
              wThread.CurrentCulture = DocSettings.Culture;
              wThread.CurrentUICulture = DocSettings.UICulture;
          } 
          catch (Exception e) 
          {
              TraceTopics.Desktop.exception(e, "Failed trying to set the culture");
          }
          // Threads made this way are foreground threads, so the process stays alive until the
          // station change returns.
          wThread.Start();
      }

      /// <summary>
      /// This method pulls out the StationSettings from the DocSettings
      /// </summary>
      /// <returns>Station settings</returns>
      private static StationSettings GetStationSettings()
      {
          using (TraceTopics.Desktop.scope("ConnManager GetStationSettings"))
          {
             // Get the workstation and station, changing 'localhost' to the current machine
             string stationName = DocSettings.Workstation;
             // Example: a Workstation of "LOCALHOST" matches case-insensitively and becomes the
             // session computer name; any other name is used as entered.
             if (string.Compare(stationName, "localhost", true, CultureInfo.InvariantCulture) == 0)
             {
                stationName = EnvironmentHelpers.SessionComputerName;
                TraceTopics.Desktop.always("ConnManager.GetStationParameters translating localhost into {}", stationName);
             }

             // Every station built here asks for all media.
             const SupportedMedia media = IceLib.Connection.SupportedMedia.All;

             StationSettings settings;
             // A remote station also carries the phone number and the persistent flag; a
             // workstation needs only its name and media.
             if (DocSettings.RemoteStation)
             {
                settings = new RemoteStationSettings(
                   stationName, media, 
                   DocSettings.PhoneNumber,
                   DocSettings.Persistent);
             }
             else
             {
                settings = new WorkstationSettings(stationName, media);
             }

             return settings;
          }
      }

      /// <summary>
      /// This method pulls out the authentication settings from the DocSettings
      /// </summary>
      /// <returns>Authenticate settings</returns>
      private static AuthSettings GetAuthSettings()
      {
         using (TraceTopics.Desktop.scope("ConnManager GetAuthSettings"))
         {
             AuthSettings settings;
             // IC credentials come from the DocSettings username and password; with Windows login
             // authentication no credentials are passed.
             if (!DocSettings.WindowsLoginAuthentication)
             {
                 settings = new ICAuthSettings(DocSettings.Username, DocSettings.Password);
             }
             else
             {
                 settings = new WindowsAuthSettings();
             }

             return settings;
         }
      }

      /// <summary>
      /// Initiate the connect in a worker thread.
      /// </summary>
      public static void ConnectBackground(Boolean p_bQuiet)
      {
          // Starts a background connect with no completion callback.
          ConnectBackground(p_bQuiet, null);
      }

      /// <summary>
      /// Initiate the connect in a worker thread.
      /// </summary>
      public static void ConnectBackground(Boolean p_bQuiet, ConnectBackgroundCallbackDelegate cb)
      {
          // launch a Work Thread
          ConnectThread c = new ConnectThread();
          c.Quiet = p_bQuiet;
          // A null callback leaves the field null, which ConnectProc then skips.
          if (cb != null)
          {
              c.ConnectBackgroundCallback = cb;
          }

          ThreadStart starter = c.ConnectProc;
          Thread wThread = new Thread(starter);
          try 
          {
              wThread.CurrentCulture = DocSettings.Culture;
              wThread.CurrentUICulture = DocSettings.UICulture;
          } 
          catch (Exception e) 
          {
              TraceTopics.Interactions.exception(e, "Failed trying to set the culture");
          }
          // Returns at once; the outcome reaches the caller only through the callback, Connect's
          // own message box or the subscriber notices.
          wThread.Start();
      }

      /// <summary>
      /// Event handler for when the server sends a new IC server event. This event is not sent out
      /// to registered control callbacks, but rather handled internally.
      /// </summary>
      /// <param name="p_Servers"></param>
      private static void OnNewICServer(NewICServerInfo[] p_Servers)
      {
         // For each server announced, the port and connection type are saved under keys built from
         // its name, then all names are saved together as the switchover list. Example: one server
         // named srvA on port 100 writes Switchover\srvA\Port = 100, Switchover\srvA\Type = its
         // type as Int32, and Switchover\Servers = [srvA]. An empty array passes only an empty
         // list to SetValues.
         using (TraceTopics.Desktop.scope("ConnManager.OnNewICServer"))
         {
             string[] rgstrServers = new string[p_Servers.Length];
             for (uint i = 0 ; i < p_Servers.Length ; i++)
             {
                 var serverName = p_Servers[i].Name;

                 // Save the port corresonding to this server
                 string strKeyPort = String.Format( "{0}\\{1}\\{2}", SWITCHOVER_SETTING, serverName, SWITCHOVER_PORT_SETTING );
                 LocalSettings.SetValue( strKeyPort, p_Servers[i].Port );

                 // Save the connection type for this server
                 string strKeyType = String.Format( "{0}\\{1}\\{2}", SWITCHOVER_SETTING, serverName, SWITCHOVER_TYPE_SETTING );
                 // The type enum is stored as its Int32 value.
                 LocalSettings.SetValue( strKeyType, (Int32)(p_Servers[i].Type) );

                 // Trace
                 TraceTopics.Desktop.status("OnNewICServer: {}", p_Servers[i]);
            
                 // Add it to the list to send up
                 rgstrServers[i] = serverName;
             }
            
             // Save the server list as a JIT switchover candidates for this client
             LocalSettings.SetValues( SWITCHOVER_SERVERS_SETTING, rgstrServers );
         }
      }

      /// <summary>
      /// This method is called by the external user to bring up the connection to session manager
      /// </summary>
      /// <param name="p_bQuiet">indicates whether we should show error message box</param>
      [Obsolete("Use ConnManager.Connect(...) that takes a ConnManagerConnectOptions instead.")]
      public static string Connect(bool p_bQuiet)
      {
          // true becomes enum value 1 and false becomes 0, the empty set of options.
          return Connect( (ConnManagerConnectOptions)(p_bQuiet?1:0) );
      }

      /// <summary>
      /// This method is called by the external user to bring up the connection to session manager
      /// </summary>
      /// <param name="connectOptions">indicates whether we should show error message box and whether to wait for the ready notification</param>
      public static string Connect(ConnManagerConnectOptions connectOptions)
      {
         // Returns the empty string when the connect succeeds and also when it is skipped because
         // one is in progress or already up; otherwise it returns the error text, after showing it
         // in a message box unless Quiet is set.
         var retMsg = string.Empty;
         // Stays false on the two early returns, where no start notice went out, so no end notice
         // follows either.
         var bStarted = false;
         using (TraceTopics.Desktop.scope("ConnManager.Connect"))
         {
            try
            {
               // If we're already in the process of connecting, abort, to avoid
               // a recursion problem that can occur when repeatedly clicking
               // with mouse during connect attempt...
               if (_bConnectionInProgress)
               {
                  TraceTopics.Desktop.warning("ConnManager.Connect Connection already in progress");
                  return retMsg;
               }
               // An IceLib session that is already Up is enough to refuse, whether or not the
               // client session has been built.
               if (IceLibSession != null && IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
               {
                  TraceTopics.Desktop.warning("ConnManager.Connect Tried to connect when a connection already exisited");
                  return retMsg;
               }

               TraceTopics.Desktop.status("ConnManager.Connect starting...");
               // Raised before any settings are read. The finally block below then always raises
               // the matching end notification, even on early failure.
               bStarted = true;
               PerformStartNewConnectionCallbacks();

               // Server and port feed the host endpoint; the other values here are read only for
               // the trace, since the station and auth settings below read DocSettings themselves.
               var server = DocSettings.Host;
               var port = DocSettings.Port;
               var station = DocSettings.Workstation;
               var phoneNumber = DocSettings.PhoneNumber;
               var persistent = DocSettings.Persistent;
               var sipSoftphone = DocSettings.SIPSoftphone;
               var remoteStation = DocSettings.RemoteStation;

               TraceTopics.Desktop.always("ConnManager.Connect:" +
                   "\nStation:{}\nServer:{}\nPhoneNumber:{}\nPersistent:{}\nSIPSoftphone:{}\nRemoteStation:{}\nConnectOptions:{}",
                   station, server, phoneNumber, persistent, sipSoftphone, remoteStation, connectOptions);

               bool bErrorOccurred = false;

               try
               {
                  var identityDetail = "YOUR_NET_EDITION_IDENTITY_ID";
                  var productName = "Interaction Client .NET Edition";

                  // Inside the Outlook client the identity detail and product name switch to the
                  // Outlook values.
                  if (PELMEDEX.ThinClient.Common.ProcessInfo.RunningInOutlookClient() == ProcessInfo.RIPResult.YES)
                  {
                     identityDetail = "YOUR_OUTLOOK_EDITION_IDENTITY_ID";
                     productName = "Interaction Client Outlook Edition";
                  }

                  // Session settings
                  _customParameters["identitydetail"] = identityDetail;
                  // The identitydetail entry is written into the shared custom parameters, so it
                  // stays there for later connects and GetCustomParameters readers. IsoLanguage
                  // follows the calling thread's UI culture, which ConnectBackground sets from
                  // DocSettings.
                  var sessionSettings = new SessionSettings(_customParameters)
                  {
                     ClassOfService = IceLib.Connection.ClassOfService.Default,
                     ApplicationName = productName,
                     IsoLanguage = CultureInfo.CurrentUICulture.Name,
                     DeviceType = IceLib.Connection.DeviceType.Cic,
                  };

                  // When the caller asks for the ready-for-interactions notification, the IceLib
                  // bit is cleared from ReadyForInteractions, leaving its other bits as they were.
                  if ((connectOptions & ConnManagerConnectOptions.RequireReadyForInteractionsNotification) != 0)
                  {
                      sessionSettings.ReadyForInteractions &= ~ReadyForInteractionsType.IceLib;
                  }

                  // IgnoreAlternateServers comes from the config with a default of false and is
                  // passed through unchanged.
                  var hostSettings = new HostSettings
                  {
                     HostEndpoint = new HostEndpoint(server, port),
                     IgnoreAlternateServerList = LocalSettings.GetConfigValue("IgnoreAlternateServers", false)
                  };

                  var authSettings = GetAuthSettings();
                  var stationSettings = GetStationSettings();

                  TraceTopics.Desktop.always("ConnManager.Connect (IceLib Settings):" +
                      "\nSessionSettings:{}\nHostSettings:{}\nAuthSettings:{}\nStationSettings:{}",
                      sessionSettings, hostSettings, authSettings, stationSettings);

                  // Any exception it throws lands in the catches below, IceLibException first,
                  // then anything else.
                  IceLibSession.Connect(sessionSettings, hostSettings, authSettings, stationSettings);

                  // Make sure this is a version of Session Manager that is compatible with
                  // this version of the client.
                  var minimum = new Version(3, 0);  // 3.0.0.0 is the minimum version we support
                  if (IceLibSession.SessionManagerVersion < minimum)
                  {
                      // A failure to disconnect is only traced, so the version error below is
                      // still raised.
                      try
                      {
                          if (IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
                          {
                              TraceTopics.Desktop.verbose("Disconnecting connected IceLibSession because it's connected to a Session Manager with an invalid version ({}) -- we require at least {}",
                                  IceLibSession.SessionManagerVersion, minimum);
                              IceLibSession.Disconnect();
                          }
                      }
                      catch (Exception ex) 
                      {
                          TraceTopics.Desktop.status("Error while disconnecting session to an invalid version of Session Manager. Ignoring:  {}", ex.Message);
                      }

                      throw new Exception( String.Format(Localization.LoadString("INVALID_SERVER_VERSION"), IceLibSession.SessionManagerName) );
                  }

                  // Store creds for restart capability and use in other applications via services (like the certificate service)
                  try
                  {
                      // StoredCredentials needs the product entry of the custom parameters; if it
                      // is missing the indexer throws, the catch below traces it and the connect
                      // still goes on to create the session.
                      var storedCredentials = new StoredCredentials(_customParameters["product"], sessionSettings, hostSettings, authSettings, stationSettings, DocSettings.SavePassword);
                      // Set credentials differently depending on Client
                      if (ProcessInfo.RunningInOutlookClient() == ProcessInfo.RIPResult.YES)
                      {
                          CommonCredentials.SetCredentials(storedCredentials, false);
                      }
                      else
                      {
                          CommonCredentials.SetCredentials(storedCredentials, true);
                      }
                  }
                  catch (Exception ex)
                  {
                      TraceTopics.Desktop.exception(ex, "Exception received setting common credentials.");
                  }

                  // Once we get to this point, we're connected
                  CreateSession();
               }
               catch (IceLib.IceLibException iircException)
               {
                  TraceTopics.Desktop.exception(iircException, "ConnManager.Connect");
                  retMsg = iircException.Message;
                  bErrorOccurred = true;
               }
               catch (Exception exc)
               {
                  TraceTopics.Desktop.exception(exc, "ConnManager.Connect");
                  retMsg = exc.Message;
                  bErrorOccurred = true;
               }

               // If an errored occurred notify user
               if (bErrorOccurred)
               {
                  // If a session was built before the failure, for example by an Up event raised
                  // during IceLibSession.Connect, it is disposed.
                  if (_session != null)
                  {
                     EmptySession();
                  }

                  // An exception with an empty message still yields text, the localized
                  // UNKNOWN_ERROR.
                  if (retMsg.Length == 0)
                  {
                     retMsg = Localization.LoadString("UNKNOWN_ERROR");
                  }

                  // Quiet suppresses only the message box; the text is returned either way.
                  if ((connectOptions & ConnManagerConnectOptions.Quiet) == 0)
                  {
                     LocalizedMessageBox.Show(retMsg, Localization.LoadString("APP_TITLE"));
                  }
               }
            }
            finally
            {
               // make sure to signal down even if we fail to login!
               if (bStarted)
               {
                  PerformEndNewConnectionCallbacks();
               }
            }

            return retMsg;
         }
      }

      /// <summary>
      /// Re-requests only the operator license, for StationChanged. Both flags are reset first, so
      /// a failed request or an exception leaves the license false and the next OperatorConsole
      /// read recomputes.
      /// </summary>
      private static void OperatorLicenseCheck()
      {
         try
         {
            _bHasOperatorLicense = false;
            _bCheckedForOperator = false;
            LicenseRequest[] licenseRequests =
               new[]
                  {
                     new LicenseRequest("I3_ACCESS_INTERACTION_CLIENT_OPERATOR_EDITION")
                  };

            bool[] licenseResult;
            // licenseResult holds one entry per request, in request order.
            if (_session.RequestLicenses(licenseRequests, out licenseResult))
            {
                _bHasOperatorLicense = licenseResult[0];
                TraceTopics.Desktop.always("ConnManager.OperatorLicenseCheck Operator:{}", _bHasOperatorLicense);
            }
            else
            {
                TraceTopics.Desktop.error("ConnManager.OperatorLicenseCheck failed");
            }
         }
         catch (Exception exc)
         {
            TraceTopics.Desktop.exception(exc, "ConnManager.OperatorLicenseCheck");
         }
      }

      /// <summary>
      /// Results are read by position: entry 0 answers the operator request and entry 1 the feature
      /// request, so the two arrays have to keep the same order. Resetting _bCheckedForOperator
      /// makes the next OperatorConsole read recompute from these results; any failure leaves both
      /// licenses false.
      /// </summary>
      private static void VermillionAndOperatorLicenseCheck()
      {
         try
         {
            _bHasVermillionLicense = false;
            _bHasOperatorLicense = false;
            _bCheckedForOperator = false;

            LicenseRequest[] licenseRequests =
               new[]
                  {
                     new LicenseRequest("I3_ACCESS_INTERACTION_CLIENT_OPERATOR_EDITION"),
                     new LicenseRequest("I3_FEATURE_2_4_FPCLIENT"),
                  };

            bool[] licenseResult;
            if (_session.RequestLicenses(licenseRequests, out licenseResult))
            {
                _bHasOperatorLicense = licenseResult[0];
                _bHasVermillionLicense = licenseResult[1];
                TraceTopics.Desktop.always("ConnManager.OperatorLicenseCheck: {}", _bHasOperatorLicense);
                TraceTopics.Desktop.always("ConnManager.VermillionLicenseCheck: {}", _bHasVermillionLicense);
            }
            else
            {
                TraceTopics.Desktop.error("ConnManager.OperatorLicenseCheck failed");
                TraceTopics.Desktop.error("ConnManager.VermillionLicenseCheck failed");
            }
         }
         catch (Exception exc)
         {
             TraceTopics.Desktop.exception(exc, "ConnManager.VermillionAndOperatorLicenseCheck");
         }
      }

      /// <summary>
      /// Determines whether the specified Media License is enabled or not.
      /// </summary>
      /// <returns>
      ///   <c>true</c> if the media type is licensed; otherwise, <c>false</c>.
      /// </returns>
      private static bool MediaLicenseCheck(SupportedMedia mediaType)
      {
         var result = false;
         try
         {
            if (!Up)
            {
               TraceTopics.Desktop.error("There is no connection to perform MediaLicenseCheck for type '{}'.", mediaType);
            }
         }
         catch(Exception exception)
         {
            TraceTopics.Desktop.exception(exception, "ConnManager.MediaLicenseCheck for {}", mediaType);
         }

         return result;
      }
      /// <summary>
      /// Requests the tracker license only while up and stores the first result; every failing
      /// path, whether a false return, a down connection or an exception, stores false.
      /// </summary>
      private static void TrackerLicenseCheck()
      {
         try
         {
            _bIsLicensedForTracker = false;

            LicenseRequest[] licenseRequests =
               new[]
                  {
                     new LicenseRequest("I3_ACCESS_TRACKER")
                  };

            // Up also guarantees that Session is not null for the request below.
            if (Up)
            {
                bool[] licensesAreValid;
                if (Session.RequestLicenses(licenseRequests, out licensesAreValid))
                {
                    TraceTopics.Desktop.always("Desktop.AccountCodeControlManager.TrackerLicenseCheck:{}", licensesAreValid[0]);
                    _bIsLicensedForTracker = licensesAreValid[0];
                }
                else
                {
                    TraceTopics.Desktop.error("Desktop.AccountCodeControlManager.TrackerLicenseCheck failed");
                    _bIsLicensedForTracker = false;
                }
            }
            else
            {
                TraceTopics.Desktop.error("Desktop.AccountCodeControlManager.TrackerLicenseCheck failed.  Connection is not up.");
                _bIsLicensedForTracker = false;
            }
         }
             
         catch (Exception exc)
         {
            TraceTopics.Desktop.exception(exc, "Desktop.AccountCodeControlManager.TrackerLicenseCheck");
            _bIsLicensedForTracker = false;
         }
      }

      private static void IPALicenseCheck()
      {
          // Licensed for IPA when any one of the four user-side licenses is granted.
          _bIsLicensedForIPA = HasAnyLicense(new[] 
          {  
              "I3_ACCESS_IPA_USER",
              "I3_ACCESS_IPA_USER_ACD",
              "I3_ACCESS_IPA_MONITOR",
              "I3_ACCESS_IPA_DESIGNER"
          });
          
          TraceTopics.Desktop.status("IPA User License? {}", _bIsLicensedForIPA);
      }
      
      private static void IPAServerLicenseCheck()
      {
          // The server feature check goes through the same any-of helper with a single name.
          _bIsServerLicensedForIPA = HasAnyLicense(new[] 
          {  
              "I3_FEATURE_IPA"
          });

          TraceTopics.Desktop.status("IPA Server License? {}", _bIsServerLicensedForIPA);
      }
      
      /// <summary>
      /// Returns true only when the request succeeds and at least one named license is granted.
      /// Example: results false, true, false, false give true. Null or empty names, a down
      /// connection, a failed request or any exception all give false.
      /// </summary>
      private static bool HasAnyLicense(string[] licenseNames)
      {
         try
         {
            if (licenseNames == null || licenseNames.Length == 0)
            {
                return false;
            }

            LicenseRequest[] licenseRequests = new LicenseRequest[licenseNames.Length];
            for (int i = 0; i < licenseNames.Length; i++)
            {
                TraceTopics.Desktop.note("Requesting license check for {}", licenseNames[i]);
                licenseRequests[i] = new LicenseRequest(licenseNames[i]);
            }

            if (!Up)
            {
                TraceTopics.Desktop.error("License check failed. Connection is not up.");
                return false;
            }

            bool[] areLicenseRequestsValid;
            if (Session.RequestLicenses(licenseRequests, out areLicenseRequestsValid))
            {
                var result = AnyAreTrue(areLicenseRequestsValid);
                TraceTopics.Desktop.always("IPALicenseCheck: {}", result);
                return result;
            }

            TraceTopics.Desktop.error("IPALicenseCheck failed");
            return false;
         }
         catch (Exception exc)
         {
            TraceTopics.Desktop.exception(exc, "Exception while validating license(s) - treating as 'unlicensed'");
         }

         return false;
      }

      /// <summary>
      /// Determines whether any the specified values are true.
      /// </summary>
      /// <param name="values">The values.</param>
      /// <returns>
      ///   <c>true</c> if any are true; otherwise, <c>false</c>.
      /// </returns>
      private static bool AnyAreTrue(bool[] values)
      {
          // Stops at the first true; an empty array gives false.
          foreach (var value in values)
          {
              if (value)
              {
                  return true;
              }
          }

          return false;
      }
      
      #endregion

      #region UserRights

      /// <summary>
      /// Event called back when the StatusMessageList contents changed.
      /// </summary>
      static public event EventHandler StatusMessageListChanged;

      /// <summary>
      /// Helper method to raise the StatusMessageListChanged event as appropriate.
      /// </summary>
      private static void OnStatusMessageListChanged(EventArgs e)
      {
          // Handlers receive the instance's status list as sender. A handler that throws stops the
          // remaining handlers of the multicast, and the exception is traced here instead of
          // reaching the caller.
          try
          {
              if (null != StatusMessageListChanged)
              {
                  StatusMessageListChanged(_Instance._statusMessageList, e);
              }
          }
          catch (Exception ex)
          {
              TraceTopics.Desktop.exception(ex, "Error caught invoking StatusMessageListChanged event");
          }
      }

      /// <summary>
      /// Gets the details of a status message by id.
      /// </summary>
      /// <param name="id">The id of the status message to obtain from the cache.</param>
      /// <returns>The details of the status message with the specified id. Returns
      /// null if the details are not found.</returns>
      public static StatusMessageDetails GetStatusMessageDetails(string id)
      {
          // Returns cached details only after every check passes: a non-empty id, a list that
          // exists, an active watch and an id the list knows. Otherwise, or if the indexer throws,
          // the result is null. The lock is on the type object, not on _statusPadlock, which
          // guards only creation of the list.
          lock (typeof(ConnManager))
          {
              if (!String.IsNullOrEmpty(id) &&
                  null != _Instance._statusMessageList &&
                  _Instance._statusMessageList.IsWatching() &&
                  _Instance._statusMessageList.IsValidStatus(id))
              {
                  try
                  {
                      return _Instance._statusMessageList[id];
                  }
                  catch (Exception e)
                  {
                      TraceTopics.Desktop.warning("Error retrieving StatusMessageDetails from cache (id={}, error={})", id, e.Message);
                  }
              }
          }
          return null;
      }

      /// <summary>
      /// Created on the first Up and kept across reconnects; TearDownStatusMessageList only stops
      /// its watch.
      /// </summary>
      private StatusMessageList _statusMessageList;
      private Object _statusPadlock = new object();

      private Object _userRightsPadlock = new object();
      /// <summary>
      /// Created on the first Up and kept; EnsureUserRightsWatchExists and
      /// IsConfiguredForOutlookIntegration reach it through the single instance.
      /// </summary>
      private UserRightsSettings _userRightsSettings;

      /// <summary>
      /// Initialize the Status Message List.
      /// </summary>
      private void InitializeStatusMessageList()
      {
          // The WatchedObjectsChanged handler is attached only when the list is created, so
          // reusing the list after a reconnect doesn't attach it twice.
          lock (_statusPadlock)
          {
              if (null == _statusMessageList)
              {
                  _statusMessageList = new StatusMessageList(_peopleManager);
                  _statusMessageList.WatchedObjectsChanged += _statusMessageList_WatchedObjectsChanged;
              }
          }
          // A watch that is still running is left alone; otherwise an asynchronous start is
          // issued, and its completion raises StatusMessageListChanged.
          if (!_statusMessageList.IsWatching())
          {
              _statusMessageList.StartWatchingAsync(StatusMessageListStartWatchingAsyncCompleted, null);
          }
      }

      /// <summary>
      /// Teardown the Status Message List.
      /// </summary>
      private void TearDownStatusMessageList()
      {
          // Stops the watch but keeps the list, so the next Up restarts watching on the same
          // object.
          if (null != _statusMessageList &&
              _statusMessageList.IsWatching())
          {
              _statusMessageList.StopWatchingAsync(null, null);
          }
      }

      /// <summary>
      /// Call back handler when attempting to start the status message list asynchronously.
      /// </summary>
      /// <param name="sender">Unused.</param>
      /// <param name="e">Event arguments for async complete.</param>
      void StatusMessageListStartWatchingAsyncCompleted(object sender, AsyncCompletedEventArgs e)
      {
          // we could check for exceptions here, but as the we rely on this list in threads, we will check for validity there.
          OnStatusMessageListChanged(EventArgs.Empty);
      }
      
      /// <summary>
      /// Indicates the watched objects have changed.
      /// </summary>
      /// <param name="sender">The object that sent the event.</param>
      /// <param name="e">The event arguments.</param>
      void _statusMessageList_WatchedObjectsChanged(object sender, WatchedObjectsEventArgs<StatusMessageProperty> e)
      {
          // Each change to the watched statuses is forwarded as StatusMessageListChanged with
          // empty arguments.
          OnStatusMessageListChanged(EventArgs.Empty);
      }

      /// <summary>
      /// Initialize the UserRightsSettings.
      /// </summary>
      private void InitializeUserRightsSettings()
      {
          // Only creation is locked; the watch on the Outlook integration attribute is then
          // ensured on every Up.
          lock (_userRightsPadlock)
          {
              if (null == _userRightsSettings)
              {
                  _userRightsSettings = new UserRightsSettings(_peopleManager);
              }
          }

          EnsureUserRightsWatchExists(UserRightsAttributes.ConfiguredForOutlookIntegration);
      }

      /// <summary>
      /// Teardown the UserRights.
      /// </summary>
      private void TearDownUserRightsSettings()
      {
          // Stops the watch but keeps the object for the next Up.
          if (null != _userRightsSettings &&
              _userRightsSettings.IsWatching())
          {
              _userRightsSettings.StopWatchingAsync(null, null);
          }
      }

      #endregion IceLibSession

      #region StaticProperties

      /// <summary>
      /// True once CreateSession has built a session, whatever the IceLib state.
      /// </summary>
      public static bool Valid
      {
         get { return (null != _session); }
      }

      /// <summary>
      /// Needs both a client session and an IceLib state of Up; an exception while reading the
      /// state is traced and counts as down. Many properties below use this to choose between a
      /// live check and a stored value.
      /// </summary>
      public static bool Up
      {
         get
         {
             try
             {
                return (null != _session && IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up);
             }
             catch (Exception exc)
             {
                TraceTopics.Desktop.exception(exc, "ConnManager.Up");
             }

             return false;
         }
      }

      /// <summary>
      /// Read straight from the IceLib session, without checking that a connection is up.
      /// </summary>
      public static bool EncryptedConnection
      {
         get { return _Instance.m_IceLibSession.IsEncrypted; }
      }

      /// <summary>
      /// Down before any connection; after an Up it reads Up until the next loss.
      /// </summary>
      public static ConnectionState DownState
      {
         get { return _downstate; }
      }

      public static String DownStateReason
      {
         get { return _strDownStateReason; }
      }

      /// <summary>
      /// A null message is stored as the empty string, so DownStateReason never returns null.
      /// </summary>
      private static void UpdateDownState(ConnectionState p_DownState, String p_Msg)
      {
         _downstate = p_DownState;
         _strDownStateReason = (null == p_Msg)?String.Empty:p_Msg;
      }
   
      private static void ClearDownState()
      {
         _downstate = ConnectionState.Up;
         _strDownStateReason = String.Empty;
      }

      /// <summary>
      /// The user ID of the IceLib session while a client session exists, else empty;
      /// LastKnownUserID keeps the value after disconnect.
      /// </summary>
      public static String User
      {
         get
         {
            if (Valid)
            {
               return IceLibSession.UserId;
            }
            return String.Empty;
         }
      }

      /// <summary>
      /// Gets the last known User ID that the DXP used to connect to Session Manager
      /// </summary>
      public static string LastKnownUserID
      {
          get { return _strLastUserID; }
      }

      /// <summary>
      /// Gets the last known ICServer that the DXP used to connect to Session Manager
      /// </summary>
      public static string LastKnownICServer
      {
          get { return _strLastICServer; }
      }

      public static bool ConnectionInProgress
      {
          get { return _bConnectionInProgress; }
      }

      /// <summary>
      /// Computed once after each license check. It is true only when the server is
      /// VermillionOrHigher, the operator license was granted, the OperatorConsole config value
      /// (default true) isn't false, and the process isn't known to be outside the .NET client.
      /// Example: licensed but running in another host gives false.
      /// </summary>
      public static bool OperatorConsole
      {
          get
          {
              if (!_bCheckedForOperator)
              {
                  _bCheckedForOperator = true;

                  if (VermillionOrHigher)
                  {
                      bool oc = _bHasOperatorLicense;

                      // Make sure they don't have to enable the operator console
                      if (oc)
                      {
                          oc = LocalSettings.GetConfigValue("OperatorConsole", true);
                          if (! oc)
                          {
                              TraceTopics.Desktop.always("Turning off Operator console because of startup config setting");
                          }
                      }

                      // Only a definite NO turns it off; any other answer from
                      // RunningInDotNetClient keeps it on.
                      if (oc && (ProcessInfo.RunningInDotNetClient() == ProcessInfo.RIPResult.NO))
                      {
                          TraceTopics.Desktop.always("The OperatorConsole license is enabled but since this is not the Interaction Client .Net Edition, the operator console functionality is being turned off. ");
                          oc = false;
                      }

                      _bOperatorConsole = oc;
                  }
              }
              return _bOperatorConsole;
          }
      }

      /// <summary>
      /// While up, the version test runs once and its result is saved to LocalSettings; while down
      /// the saved value, default false, is copied into _bIsVerm and returned.
      /// </summary>
      public static bool VermillionOrHigher
      {
         get
         {
            if (Up)
            {
                if (!_bCheckedForVerm)
                {
                    _bCheckedForVerm = true;

                    var version = IceLibSession.SessionManagerVersion;

                    // Any major version above 2 qualifies without the license. On 2.x the license
                    // is also needed, with a minor above 400, or minor 400 and revision at least
                    // 10958. Examples: 3.0 gives true; 2.401 with the license gives true; 2.400
                    // with revision 10957 gives false even with the license.
                    if ((version.Major > 2) ||
                        ((2 == version.Major) && (version.Minor > 400) && _bHasVermillionLicense) ||
                        ((2 == version.Major) && (400 == version.Minor) && (version.Revision >= 10958) && _bHasVermillionLicense))
                    {
                        _bIsVerm = true;
                    }
                    TraceTopics.Desktop.always("ConnManager.VermillionOrHigher version:{} isVerm:{} hasVermillionLicense:{}", version, _bIsVerm, _bHasVermillionLicense);
                    // Saved so reads made while down can return it.
                    LocalSettings.SetValue("VermillionOrHigher", _bIsVerm);
                }
            }
            else
            {
                _bIsVerm = LocalSettings.GetValue("VermillionOrHigher", false);
                TraceTopics.Desktop.always("ConnManager.CheckFormVerm called when disconnected, using last cached value:{}", _bIsVerm);
            }

            return _bIsVerm;
         }
      }

        public static bool IsLicensedForMediaType(SupportedMedia mediaType)
        {
            return Up && MediaLicenseCheck(mediaType);
        }

        /// <summary>
        /// While up, each read issues a fresh tracker license request and returns its result; while
        /// down it returns what the last request stored, false if none ran.
        /// </summary>
        public static bool IsLicensedForTracker
        {
            get
            {
                if (Up)
                {
                    _bCheckedForTrackerLicense = false;
                    if (!_bCheckedForTrackerLicense)
                    {
                        TraceTopics.Desktop.status("ConnManager.IsLicensedForTracker:  value not cached.  Performing license check for Tracker");
                        TrackerLicenseCheck();
                        _bCheckedForTrackerLicense = true;
                    }
                    return _bIsLicensedForTracker;
                }
                TraceTopics.Desktop.always("ConnManager.IsLicensedForTracker called when disconnected, using last cached value:{}", _bIsLicensedForTracker);
                return _bIsLicensedForTracker;
            }
        }

        /// <summary>
        /// Same pattern as IsLicensedForTracker, for the user-side IPA licenses.
        /// </summary>
        public static bool IsLicensedForIPA
        {
            get
            {
                if (Up)
                {
                    _bCheckedForIPALicense = false;
                    if (!_bCheckedForIPALicense)
                    {
                        TraceTopics.Desktop.status("ConnManager.IsLicensedForIPA: value not cached.  Performing license check for IPA");
                        IPALicenseCheck();
                        _bCheckedForIPALicense = true;
                    }
                    return _bIsLicensedForIPA;
                }
                TraceTopics.Desktop.always("ConnManager.IsLicensedForIPA called when disconnected, using last cached value:{}", _bIsLicensedForIPA);
                return _bIsLicensedForIPA;
            }
        }

        /// <summary>
        /// Same pattern again, for the server IPA feature license.
        /// </summary>
        public static bool IsServerLicensedForIPA
        {
            get
            {
                if (Up)
                {
                    _bCheckedForIPAServerLicense = false;
                    if (!_bCheckedForIPAServerLicense)
                    {
                        TraceTopics.Desktop.status("ConnManager.IsServerLicensedForIPA: value not cached. Performing license check for IPA (server)");
                        IPAServerLicenseCheck();
                        _bCheckedForIPAServerLicense = true;
                    }
                    return _bIsServerLicensedForIPA;
                }
                TraceTopics.Desktop.always("ConnManager.IsServerLicensedForIPA called when disconnected, using last cached value:{}", _bIsServerLicensedForIPA);
                return _bIsServerLicensedForIPA;
            }
        }

      /// <summary>
      /// Last value read while up; returned unchanged while down, and false before any read.
      /// </summary>
      private static bool _bIsUserConfiguredForOutlookIntegration = false;
      /// <summary>
      /// Gets a value indicating whether [is user configured for outlook integration].
      /// </summary>
      /// <value>
      /// 	<c>true</c> if [is user configured for outlook integration]; otherwise, <c>false</c>.
      /// </value>
      public static bool IsConfiguredForOutlookIntegration
      {
         get
         {
            if (Up)
            {
               // The watch is ensured before the read so the attribute has a watched value; this
               // relies on _userRightsSettings having been created by an Up event.
               EnsureUserRightsWatchExists(UserRightsAttributes.ConfiguredForOutlookIntegration);
               _bIsUserConfiguredForOutlookIntegration = _Instance._userRightsSettings.ConfiguredForOutlookIntegration;
               TraceTopics.Desktop.verbose("ConnManager.IsConfiguredForOutlookIntegration: value is {}", _bIsUserConfiguredForOutlookIntegration);
            }
            else
            {
               TraceTopics.Desktop.always("ConnManager.IsConfiguredForOutlookIntegration called when disconnected, using last cached value:{}", _bIsUserConfiguredForOutlookIntegration);
            }
            return _bIsUserConfiguredForOutlookIntegration;
         }
      }

      /// <summary>
      /// Ensures the user rights watch exists.
      /// </summary>
      /// <param name="settingName">The user rights attribute to watch.</param>
      private static void EnsureUserRightsWatchExists(string settingName)
      {
          // Three cases: the attribute is already watched and nothing happens; another watch is
          // running and the attribute goes through ChangeWatchedAttributes instead of a second
          // watch; no watch runs and one is started synchronously with just this attribute.
          if (_Instance._userRightsSettings.IsWatching(settingName))
          {
              return;
          }
          if (_Instance._userRightsSettings.IsWatching())
          {
              _Instance._userRightsSettings.ChangeWatchedAttributes(new[] { settingName }, null, false);
          }
          else
          {
              _Instance._userRightsSettings.StartWatching(new[] { settingName });
          }
      }

      /// <summary>
      /// Created on first read under docLock. Setting null is allowed; the next read then builds a
      /// fresh default DocSettings.
      /// </summary>
      public static DocSettings DocSettings
      {
          get
          {
              lock (docLock)
              {
                  if ( null == _docsettings )
                  {
                      _docsettings = new DocSettings();
                  }
                  return _docsettings;
              }
          }
          set
          {
              lock(docLock)
              {
                  _docsettings = value;
              }
          }
      }

      #endregion StaticProperties

      #region Callbacks

      /// <summary>
      /// Subscribers for new-connection and killed notices. They are guarded by locking the
      /// ConnManager type and copied before each notice round, so callbacks can subscribe or
      /// unsubscribe while being called.
      /// </summary>
      private static ArrayList _connectionCallbacks       = new ArrayList();
      /// <summary>
      /// Subscribers for connect-start, connect-end and end-of-disconnect notices; duplicates are
      /// allowed in this list.
      /// </summary>
      private static ArrayList _connectionExtendedCallbacks = new ArrayList();
      /// <summary>
      /// Subscribers for station changes; SubscribeStationChangedEvent skips duplicates.
      /// </summary>
      private static ArrayList _connectionStationChangedCallbacks = new ArrayList();

      /// <summary>
      /// Checks only the main callback list; a null callback gives false.
      /// </summary>
      public static bool IsSubscribed(IConnManagerCallback p_callback)
      {
          if(p_callback == null)
          {
              return false;
          }

          bool isFound;
          lock (typeof(ConnManager))
          {
              isFound     = (  _connectionCallbacks.Contains(p_callback)  );
          }
    
          return ( isFound );
      }

      public static void Subscribe(IConnManagerCallback p_callback)
      {
          if (p_callback == null)
          {
              TraceTopics.Desktop.error("ConnManager.Subscribe null callback specified");
              return;
          }

          // A duplicate is traced as an error and not added a second time.
          lock (typeof(ConnManager))
          {
              if ( _connectionCallbacks.Contains(p_callback) == true )
              {
                  TraceTopics.Desktop.error("ConnManager.Subscribe duplicate callback registered");
              }
              else
              {
                  TraceTopics.Desktop.note("ConnManager.Subscribe adding callback object:{}", p_callback.ToString());
                     _connectionCallbacks.Add( p_callback );
              }
          }

          // Joining while up sends NewConn at once, on the caller's thread and outside the lock,
          // so a late subscriber doesn't miss the notice already sent; a duplicate gets this call
          // too.
          if ( Up == true )
          {
              p_callback.NewConn();
          }
      }

      public static void Unsubscribe(IConnManagerCallback p_callback)
      {
          lock (typeof(ConnManager))
          {
             TraceTopics.Desktop.note("ConnManager.Unsubscribe removing callback object:{}", p_callback.ToString());
             // Removing an object that isn't subscribed does nothing.
             _connectionCallbacks.Remove( p_callback );
          }
      }

      /// <summary>
      /// Signatures handed to Control.BeginInvoke when a callback has to run on its control's UI
      /// thread.
      /// </summary>
      private delegate void CallbackDelegate(IConnManagerCallback c);
      private delegate void ConnMannagerCallbackExtendedDelegate(IConnManangerCallbackExtended c);
      private delegate void StationChangedCallbackDelegate(IConnManagerStationChanged c);
      
      private enum ConnState {New, Killed}

      /// <summary>
      /// Sends NewConn to each subscriber only on a Killed-to-New transition; a repeat while
      /// already New is traced and dropped. The state and the snapshot change together under the
      /// type lock.
      /// </summary>
      private static void PerformNewConnCallbacks( )
      {
         using ( TraceTopics.Desktop.scope("ConnManager.PerformNewConnCallbacks") )
         {

            switch(m_lastState)
            {
            case ConnState.New:
               TraceTopics.Desktop.warning("newconn to newconn, aborting callbacks");
               return;
            case ConnState.Killed:

               ArrayList    list;

               lock ( typeof(ConnManager) )
               {
                  list  = new ArrayList( _connectionCallbacks );
                  m_lastState = ConnState.New;
               }

               bool bIsUp     = false;
               foreach ( IConnManagerCallback   callback in list )
               {
                  try
                  {
                     // Controls created on another thread are called through BeginInvoke, which
                     // queues the call and returns; other subscribers are called right here, on
                     // the current thread.
                     var control        = callback as Control;

                     if ( null != control && control.InvokeRequired)
                     {
                        //Perform the syncronous call on the WinForm's thread...
                        CallbackDelegate del = NewConnCallback;
                        // The control is passed as the argument, and it is the same object as
                        // callback.
                        control.BeginInvoke( del, new Object[]{control} );
                     }
                     else
                     {
                        TraceTopics.Desktop.note("callback for object:{}", callback.ToString() );
                        callback.NewConn();
                     }
                  }
                  catch (Exception   exc)
                  {
                     TraceTopics.Desktop.exception(exc, "callback:{}", callback.GetType().ToString());
                  }

                  // After each subscriber the connection is checked; if it is down, bIsUp is set,
                  // the loop stops and the remaining subscribers get no NewConn.
                  if ( Up == false )
                  {
                     bIsUp       = true;
                     break;
                  }
               }

               // In that case the killed notices go out at once; since the state is now New they
               // aren't suppressed.
               if ( bIsUp == true )
               {
                  //Somehow the connection went down during the NewConnCallback code since the Desktop was performing  
                  //some steps synchronously and thus blocking itself causing session to be null when the Connection went down.
                  //To solve that issue we'll call ConnKilledCallback() on the WinForm's thread...
                  TraceTopics.Desktop.note("ConnManager.ConnectionCheck connection went down during the NewConn callbacks");
                  PerformConnectionKilledCallbacks();
               }
               else if (null != PrimeForm.Form && PrimeForm.Form.InvokeRequired)
               {
                   // Otherwise, when running off the main form's thread, ConnectionCheck is queued
                   // to that form, so it runs after the NewConn calls already queued to that
                   // thread and checks the connection again.
                   PrimeForm.Form.BeginInvoke(new MethodInvoker(ConnectionCheck));
               }

               break;
            }
         }
      }

      /// <summary>
      /// Runs on the control's UI thread through BeginInvoke; an exception is traced here, since
      /// the queued call has no caller to catch it.
      /// </summary>
      private static void NewConnCallback(IConnManagerCallback c)
      {
         try
         {
            TraceTopics.Desktop.note("ConnManager.NewConnCallback callback for object:{}", c.GetType().ToString() );
            c.NewConn();
         }
         catch (Exception   exc)
         {
            TraceTopics.Desktop.exception(exc, "ConnManager.NewConnCallback callback:{}", c.GetType().ToString());
         }
      }

      //The following method is invoked using a BeginInvoke call from within the PerformNewConnCallbacks method to ensure that we really are still 'CONNECTED'...
      private static void ConnectionCheck()
      {
         // If the connection is down by the time this runs, the session is closed with killed
         // notices and the state is forced to Killed. Forcing Killed also covers the case where no
         // session existed and Disconnect sent nothing, so the next connection's NewConn round
         // isn't dropped.
         if( Up == false )
         {
            try
            {                 
               TraceTopics.Desktop.note("ConnManager.ConnectionCheck connection went down during the BeginInvokes for NewConn callbacks");
               Disconnect(true);
               lock (typeof(ConnManager))
               {
                  m_lastState = ConnState.Killed;
               }
            }
            catch (Exception ex)
            {
               TraceTopics.Desktop.exception(ex, "ConnManager.ConnectionCheck");
            }
         }
      }


      /// <summary>
      /// Mirror of PerformNewConnCallbacks: ConnKilled goes out only on a New-to-Killed transition,
      /// so the several callers (Disconnect, ConnectionDown and the check inside
      /// PerformNewConnCallbacks) produce one killed notice per connection.
      /// </summary>
      private static void PerformConnectionKilledCallbacks()
      {
         using ( TraceTopics.Desktop.scope("ConnManager.PerformConnectionKilledCallbacks") )
         {

            ArrayList      list;

            switch(m_lastState)
            {
            case ConnState.Killed:
               TraceTopics.Desktop.note("killed to killed, aborting callbacks");
               return;

            case ConnState.New:

               lock (typeof(ConnManager))
               {
                  list     = new ArrayList( _connectionCallbacks );
                  m_lastState = ConnState.Killed;
               }

               // launch asyncs to call controls from the proper thread         
               foreach ( IConnManagerCallback   callback in list )
               {
                  try
                  {
                     var control        = callback as Control;

                     if ((null != control) && control.InvokeRequired)
                     {
                        //Perform the syncronous call on the WinForm's thread...
                        CallbackDelegate del = ConnKilledCallback;
                        control.BeginInvoke( del, new Object[]{control} );
                     }
                     else
                     {
                        TraceTopics.Desktop.note("callback for object:{}", callback.ToString() );
                        callback.ConnKilled();
                     }
                  }
                  catch(Exception exc)
                  {
                     TraceTopics.Desktop.exception(exc, "callback:{}", callback.GetType().ToString());
                  }
               }

               break;
            }
         }
      }

      /// <summary>
      /// Queued through BeginInvoke, so its exceptions are traced here on the UI thread.
      /// </summary>
      private static void ConnKilledCallback(IConnManagerCallback c)
      {
         try
         {
            TraceTopics.Desktop.note("ConnManager.ConnKilledCallback callback for object:{}", c.GetType().ToString() );
            c.ConnKilled();
         }
         catch (Exception   exc)
         {
            TraceTopics.Desktop.exception(exc, "ConnManager.ConnKilledCallback callback:{}", c.GetType().ToString());
         }
      }

      public static void SubscribeStationChangedEvent ( IConnManagerStationChanged   p_callback )
      {
          lock (typeof(ConnManager))
          {
              // Adds the subscriber once; a repeat is ignored without a trace.
              if (!_connectionStationChangedCallbacks.Contains(p_callback))
              {
                  TraceTopics.Desktop.verbose("ConnManager.SubscribeStationChangedEvent object:{}", p_callback.GetType().ToString());
                  _connectionStationChangedCallbacks.Add(p_callback);
              }
          }
      }

      public static void UnsubscribeStationChangedEvent ( IConnManagerStationChanged p_callback )
      {
          lock (typeof(ConnManager))
          {
              // Removing an absent subscriber does nothing.
              _connectionStationChangedCallbacks.Remove(p_callback);
          }
      }

      /// <summary>
      /// Not gated by m_lastState: each call, from CreateSession or StationChanged, notifies every
      /// station subscriber.
      /// </summary>
      private static void PerformStationChangedCallbacks()
      {
         using ( TraceTopics.Desktop.scope("ConnManager.PerformStationChangedCallbacks") )
         {

            ArrayList callbackList;

            lock (typeof(ConnManager))
            {
               callbackList   = new ArrayList( _connectionStationChangedCallbacks );
            }

            foreach ( IConnManagerStationChanged   callback in callbackList )
            {
               try
               {
                  var control        = callback as Control;

                  if( null != control && control.InvokeRequired)
                  {
                     //perform the call synchronously on the thread of the winform...
                     StationChangedCallbackDelegate del = StationChangedCallback;
                     control.BeginInvoke( del, new Object[]{control} );
                  }
                  else
                  {
                     TraceTopics.Desktop.note("callback for {}", callback.GetType().ToString() );
                     callback.StationChanged();
                  }
               }
               catch (Exception   exc)
               {
                  TraceTopics.Desktop.exception(exc, "callback:{}", callback.GetType().ToString());
               }
            }
         }
      }
   
      /// <summary>
      /// Queued to a control's thread by PerformStationChangedCallbacks; exceptions stop here.
      /// </summary>
      private static void StationChangedCallback(IConnManagerStationChanged c)
      {
         try
         {
            TraceTopics.Desktop.note("ConnManager.StationChangedCallback callback:{}", c.GetType().ToString() );
            c.StationChanged();
         }
         catch (Exception   exc)
         {
            TraceTopics.Desktop.exception(exc, "ConnManager.StationChangedCallback callback:{}", c.GetType().ToString());
         }
      }

      /// <summary>
      /// No duplicate check: an object added twice gets every extended notice twice, and each
      /// Unsubscribe removes one copy.
      /// </summary>
      public static void SubscribeExtendedEvents ( IConnManangerCallbackExtended   p_callback )
      {
         lock (typeof(ConnManager))
         {
            _connectionExtendedCallbacks.Add( p_callback );
         }
      }

      public static void UnsubscribeExtendedEvents ( IConnManangerCallbackExtended  p_callback  )
      {
         lock (typeof(ConnManager))
         {
            _connectionExtendedCallbacks.Remove( p_callback );
         }
      }

      private static void PerformStartNewConnectionCallbacks()
      {
         using ( TraceTopics.Desktop.scope("ConnManager.PerformConnectionStartingCallbacks") )
         {
            // Set before subscribers are told, so Connect or Disconnect calls made from a start
            // notice are refused.
            _bConnectionInProgress = true;
            PerformConnectionCallback( StartNewConnectionCallback );
         }
      }

      private static void StartNewConnectionCallback(IConnManangerCallbackExtended c)
      {
         try
         {
            TraceTopics.Desktop.note("ConnManager.StartEndConnCallback callback:{}", c.GetType().ToString() );
            c.StartNewConnection();
         }
         catch (Exception   exc)
         {
            TraceTopics.Desktop.exception(exc, "ConnManager.StartEndConnCallback callback:{}", c.GetType().ToString());
         }
      }

      /// <summary>
      /// Shared fan-out for the extended notices: the list is copied under the type lock, then each
      /// subscriber gets del, either queued on its control's thread or called here. The queued form
      /// passes the subscriber itself as del's argument.
      /// </summary>
      private static void PerformConnectionCallback( ConnMannagerCallbackExtendedDelegate del )
      {
         using ( TraceTopics.Desktop.scope("ConnManager.PerformConnectionCallback") )
         {
            ArrayList callbackList;

            lock (typeof(ConnManager))
            {
               callbackList   = new ArrayList( _connectionExtendedCallbacks );
            }

            foreach ( IConnManangerCallbackExtended   callback in callbackList )
            {
               try
               {
                  var control        = callback as Control;

                  if ((null != control) && control.InvokeRequired)
                  {
                     //perform the call synchronously on the thread of the winform...
                     control.BeginInvoke( del, new Object[]{callback} );
                  }
                  else
                  {
                     TraceTopics.Desktop.note("callback:{}", callback.GetType().ToString() );
                     del( callback );
                  }
               }
               catch (Exception   exc)
               {
                  TraceTopics.Desktop.exception(exc, "callback:{}", callback.GetType().ToString());
               }
            }
         }
      }

      /// <summary>
      /// Clears the in-progress flag before the end notices, so an end handler may start another
      /// connect. Both Connect's finally block and ConnectionUp call this.
      /// </summary>
      private static void PerformEndNewConnectionCallbacks()
      {
          using (TraceTopics.Desktop.scope("ConnManager.PerformEndNewConnectionCallbacks"))
          {
              _bConnectionInProgress = false;
              PerformConnectionCallback(EndNewConnectionCallback);
          }
      }

      private static void EndNewConnectionCallback(IConnManangerCallbackExtended c)
      {
         try
         {
            TraceTopics.Desktop.note("ConnManager.EndNewConnectionCallback callback:{}", c.GetType().ToString() );
            c.EndNewConnection();
         }
         catch (Exception   exc)
         {
            TraceTopics.Desktop.exception(exc, "ConnManager.EndNewConnectionCallback callback:{}", c.GetType().ToString());
         }
      }

      /// <summary>
      /// Sent after ConnectionDown has finished its teardown.
      /// </summary>
      private static void PerformEndEndConnectionCallbacks()
      {
         using ( TraceTopics.Desktop.scope() )
         {
            PerformConnectionCallback( EndEndConnectionCallback );
         }
      }

      private static void EndEndConnectionCallback(IConnManangerCallbackExtended c)
      {
         try
         {
            TraceTopics.Desktop.note("ConnManager.EndEndConnectionCallback callback:{}", c.GetType().ToString() );
            c.EndEndConnection();
         }
         catch (Exception   exc)
         {
            TraceTopics.Desktop.exception(exc, "ConnManager.EndEndConnectionCallback callback:{}", c.GetType().ToString());
         }
      }

      #endregion Callbacks

      #region transition callbacks

      /// <summary>
      /// Factory notice that only traces, reporting an error when the announced session is already
      /// the current one.
      /// </summary>
      private void SessionCreated( object p_Session )
      {
         TraceTopics.Desktop.verbose("ConnManager SessionCreated");
         if (_session == p_Session)
         {
            TraceTopics.Desktop.error("ConnManager SessionCreated already have a session");
         }
      }
  
      /// <summary>
      /// Empties the session only when the factory is closing the current one; a mismatch is traced
      /// and ignored.
      /// </summary>
      private void SessionClosing( object p_Session )
      {
         TraceTopics.Desktop.verbose("ConnManager SessionClosing");
         if ( _session != p_Session )
         {
            TraceTopics.Desktop.error("ConnManager SessionClosing session doesn't match");
            return;
         }
         EmptySession();
      }
      #endregion transition callbacks

      #region Interface properties
      /// <summary>
      /// Each property casts the active object with as, giving null when it doesn't implement that
      /// interface; while no session exists they read from the shared NoOpSession.
      /// </summary>
      public static IConnection                 Connection              { get { return ( ActiveSession as IConnection ); } }
      public static IUserSettings               UserSettings            { get { return ( ActiveSession as IUserSettings ); } }
      public static IServerParameters           ServerParameters        { get { return ( ActiveSession as IServerParameters ); } }
      public static IInteractions               Interactions            { get { return ( ActiveSession as IInteractions ); } }
      internal static IProfile                  Profile                 { get { return ( ActiveSession as IProfile ); } }
      public static IQueue                      Queue                   { get { return ( ActiveSession as IQueue ); } }
      public static IErrorState                 ErrorState              { get { return ( ActiveSession as IErrorState ); } }
      public static IDirectories                Directories             { get { return ( ActiveSession as IDirectories ); } }
      public static IGeneralEvents              GeneralEvents           { get { return ( ActiveSession as IGeneralEvents ); } }
      public static ILicense                    License                 { get { return ( ActiveSession as ILicense ); } }
      /// <summary>
      /// Unlike the properties around it, this returns the real session or null, never NoOpSession.
      /// </summary>
      public static PELMEDEX.ThinClient.ClientLib.Session Session           { get { return _session; } }
      public static IVoiceMessage               VoiceMessage            { get { return ( ActiveSession as IVoiceMessage ); } }

      /// <summary>
      /// The services the logged-on session offers; empty while there is no session. Interactions
      /// is offered when the session serves IInteractions and its station takes calls.
      /// </summary>
      public static ICollection<pelmedexServiceType> Services
      {
         get
         {
            List<pelmedexServiceType> services = new List<pelmedexServiceType>();
            // A new list is built on each read. Example: up, on a session that implements
            // IInteractions, with a station whose supported media include Call, gives a list
            // holding Interactions; down, or a station without Call, gives an empty list.
            StationSettings station = Up ? IceLibSession.GetStationSettings() : null;
            if (_session is IInteractions && station != null && (station.SupportedMedia & SupportedMedia.Call) != 0)
            {
               services.Add(pelmedexServiceType.Interactions);
            }
            return services;
         }
      }

      #endregion Interface properties

      #region IConnectionCallback Members

      /// <summary>
      /// Only traced; a change of session parameters sends no notice.
      /// </summary>
      public void SessionChanged(SessionParameters p_Parameters)
      {
          TraceTopics.Desktop.verbose("ConnManager SessionChanged");
          
      }

      
      /// <summary>
      /// Called when the IceLib connection goes down
      /// </summary>
      /// <param name="p_DownState">connection state</param>
      /// <param name="p_Msg">a descriptive message</param>
      public void ConnectionDown(ConnectionState p_DownState, string p_Msg)
      {
         // Teardown order: mark disconnecting, try to close an IceLib connection that is still up,
         // empty the session, record the down state, send killed notices, clear the flag in the
         // finally, then send end-of-disconnect notices. The last step runs only when the steps
         // before it don't throw.
         using (TraceTopics.Desktop.scope("ConnManger.ConnectionDown"))
         {
            TraceTopics.Desktop.note("state:{}", p_DownState);

            TraceTopics.Desktop.note("message:{}", p_Msg);

            using( new Hourglass( PrimeForm.Form ) )
            {
               try
               {
                   // do this under the lock so when a Disconnect comes in it returns from the HandleSessionDownEvent
                   lock (typeof(ConnManager))
                   {
                       _disconnecting = true;
                   }				

                   try
                   {
                       // make sure IceLib session still exists
                       if ((IceLibSession != null) && (IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up))
                       {
                           // This may result in a DOWN event, but we already have a subscriber doing that, so
                           // don't notify user.
                           Disconnect(); 
                       }
                   }
                   catch (Exception exception) 
                   {
                       TraceTopics.Desktop.exception(exception, "Error disconnecting IceLib session");
                   }
                   // The session is emptied and the down state recorded before killed notices go
                   // out, so subscribers see Valid false and read the new DownState.
                   EmptySession();

                   UpdateDownState(p_DownState, p_Msg);
                   PerformConnectionKilledCallbacks();
   			    }
               finally
               {
                   //lock on the type and not anything else
                   lock (typeof(ConnManager))
                   {
                       _disconnecting = false;
                   }
               }

               // Runs after the flag is cleared, so end-of-disconnect handlers may call Disconnect
               // or Connect again.
               PerformEndEndConnectionCallbacks();
            }
         }
      }
      
      /// <summary>
      /// called when the connection comes back up
      /// </summary>
      /// <param name="p_newSession"></param>
      public void ConnectionUp(bool p_newSession)
      {
          // Clears the down state first so NewConn handlers read DownState as Up, then sends
          // NewConn notices and finally the end-of-connect notices, which also clear the
          // in-progress flag.
          TraceTopics.Desktop.status("ConnManager ConnectionUp");
          using( new Hourglass( PrimeForm.Form ) )
          {
              TraceTopics.Desktop.status("ConnManager ConnectionUp starting callbacks");
              ClearDownState();
              PerformNewConnCallbacks();
              PerformEndNewConnectionCallbacks();
          }
      }

      /// <summary>
      /// Re-checks the operator license before notifying, so station subscribers that read
      /// OperatorConsole get a recomputed value.
      /// </summary>
      public void StationChanged(StationSettings p_Settings)
      {
         TraceTopics.Desktop.note("ConnManager StationChanged");
         TraceTopics.Desktop.note("ConnManager StationChanged starting callbacks");
         OperatorLicenseCheck();
         PerformStationChangedCallbacks();
      }

      #endregion

      #region Constructors
      /// <summary>
      /// Runs once, from the _Instance initializer, so each handler is attached once. Factory
      /// events are hooked only when a factory is returned; the PeopleManager and the state handler
      /// use the same IceLib session that IceLibSession returns.
      /// </summary>
      private ConnManager()
      {
          TraceTopics.Desktop.verbose("new ConnManager");

          ISessionFactory ISessionFactory = SessionFactory.GetFactory();
          if (null != ISessionFactory)
          {
              ISessionFactory.SessionCreated += new SessionModifyEvent( SessionCreated );
              ISessionFactory.SessionClosing += new SessionModifyEvent( SessionClosing );
          }

          _peopleManager = PeopleManager.GetInstance(this.m_IceLibSession);
          this.m_IceLibSession.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(m_IceLibSession_ConnectionStateChanged);
      }
      #endregion Constructors

      #region Singleton Instance Property
      /// <summary>
      /// Declared last: C# runs static field initializers in textual order, so the flags, lists and
      /// locks above already hold their initial values when this constructor runs and when its
      /// handlers first fire.
      /// </summary>
      private static ConnManager    _Instance = new ConnManager();
      #endregion Singleton Instance Property
   }
}
