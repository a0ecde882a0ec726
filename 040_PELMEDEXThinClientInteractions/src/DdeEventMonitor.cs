/*
 * Forwards DDE screen pop events from the server to the screen pop named "DDE". The constructor
 * subscribes at once if the session is already up, and it also listens for connection changes.
 * Each transition to Up resolves IGeneralEvents again from the service locator, subscribes, and
 * turns on screen pop watching; Down only unsubscribes. Each received event becomes a
 * case-insensitive attribute dictionary holding the executable, application, topic and numbered
 * commands, which is passed to the screen pop's Pop method.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.Client.Common;

namespace PELMEDEX.ThinClient.Interactions
{
    using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;
    /// <summary>
    /// Provides functionality to relay DDE event through a screen pop.
    /// </summary>
    public class DdeEventMonitor
    {
        private const string DDE_SCREEN_POP_NAME = "DDE";
        private const string EXECUTABLE_NAME = "EXECUTABLE_NAME";
        private const string APPLICATION_NAME = "APPLICATION_NAME";
        private const string TOPIC_NAME = "TOPIC_NAME";
        private const string COMMANDS = "COMMANDS";
        private const string COMMAND_NAME_FORMAT = "COMMAND_{0}";
        
        /// <summary>
        /// This is a reference to the Session object.
        /// </summary>
        private readonly Session _Session;

        /// <summary>
        /// Looked up by name on every event rather than once.
        /// </summary>
        private readonly PELMEDEX.InteractionClient.AddIn.IScreenPopService _ScreenPopService;

        /// <summary>
        /// Null until the session first comes up; replaced on each reconnect.
        /// </summary>
        private IGeneralEvents _GeneralEvents;

        /// <summary>
        /// Initializes a new instance of the <see cref="DdeEventMonitor"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="screenPopService">The screen pop service.</param>
        public DdeEventMonitor(Session session, PELMEDEX.InteractionClient.AddIn.IScreenPopService screenPopService)
        {
            Guard.ArgumentNotNull(session, "session");
            Guard.ArgumentNotNull(screenPopService, "screenPopService");
            this._Session = session;
            this._ScreenPopService = screenPopService;

            if (this._Session.ConnectionState == ConnectionState.Up)
            {
                InitializeGeneralEvents();
                RegisterForEvents(true);
            }

            this._Session.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(this.OnConnectionStateChanged);
        }

        /// <summary>
        /// Connection states other than Up and Down are ignored.
        /// </summary>
        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (this._Session.ConnectionState == ConnectionState.Up)
            {
                InitializeGeneralEvents();
                RegisterForEvents(true);
            }
            else if (this._Session.ConnectionState == ConnectionState.Down)
            {
                RegisterForEvents(false);
            }
        }

        private void InitializeGeneralEvents()
        {
            this._GeneralEvents = ServiceLocator.Current.GetInstance<IGeneralEvents>();
        }

        /// <summary>
        /// Removal uses a new delegate instance, which still matches the earlier subscription
        /// because delegates compare by target and method. Errors are traced, including a Down
        /// before any Up, when _GeneralEvents is still null.
        /// </summary>
        private void RegisterForEvents(bool register)
        {
            try
            {
                if (register)
                {
                    this._GeneralEvents.ScreenPopReceived += new ScreenPopReceivedEvent(OnScreenPopReceived);
                    this._GeneralEvents.WatchScreenPopEvents(true);
                }
                else
                {
                    this._GeneralEvents.ScreenPopReceived -= new ScreenPopReceivedEvent(OnScreenPopReceived);
                }
            }
            catch (Exception error)
            {
                TraceTopics.Interactions.exception(error);
            }
        }

        /// <summary>
        /// Does nothing when no "DDE" screen pop exists or when no commands arrived.
        /// </summary>
        private void OnScreenPopReceived(long callID, string actionName, string executableName, string applicationName, string topicName, string[] commands)
        {
            IScreenPop screenPop = this._ScreenPopService[DDE_SCREEN_POP_NAME];
            if (screenPop != null && commands != null && commands.Length > 0)
            {
                // A screen pop that reads keys from this dictionary matches them ignoring case.
                var attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                attributes.Add(EXECUTABLE_NAME, executableName);
                attributes.Add(APPLICATION_NAME, applicationName);
                attributes.Add(TOPIC_NAME, topicName);
                AddCommandAttributes(attributes, commands);

                try
                {
                    screenPop.Pop(attributes);
                }
                catch (Exception error)
                {
                    TraceTopics.Interactions.exception(error, "Error popping DDE");
                }
            }
        }

        /// <summary>
        /// Example: commands {"open","print"} add COMMAND_0=open, COMMAND_1=print and COMMANDS=2.
        /// </summary>
        private static void AddCommandAttributes(IDictionary<string, string> attributes, string[] commands)
        {
            // There will be a COMMAND_# attribute for each command and one
            // indicating how many there are
            if (commands == null || commands.Length == 0)
            {
                return;
            }
            for(int i = 0; i < commands.Length; i++)
            {
                attributes.Add(string.Format(COMMAND_NAME_FORMAT, i), commands[i]);
            }

            attributes.Add(COMMANDS, commands.Length.ToString());
        }
    }
}
