namespace PELMEDEX.ThinClient
{
    using System.Diagnostics;
    
    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to AddIn.
    /// </summary>
    public class TraceAddInTopic : TopicTracer
    {
        /// <summary>
        /// Registered once, when this type is first initialized. Every instance shares the same
        /// handle.
        /// </summary>
        public static int hdl = I3Trace.initialize_topic("AddIn");

        /// <summary>
        /// The handle tells the tracer which named topic these messages belong to.
        /// </summary>
        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to Alerting.
    /// </summary>
    public class TraceAlertingTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("Alerting");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to Core.
    /// </summary>
    public class TraceCoreTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("Core");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to Directory.
    /// </summary>
    public class TraceDirectoryTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("Directory");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to ClientHelpers.
    /// </summary>
    public class TraceClientHelpersTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("ClientHelpers");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to ClientLib_Directory.
    /// </summary>
    public class TraceClientLibDirectoryTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("ClientLib_Directory");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to ClientLib_Session.
    /// </summary>
    public class TraceClientLibSessionTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("ClientLib_Session");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to ClientLib_QueueWatch.
    /// </summary>
    public class TraceClientLibQueueWatchTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("ClientLib_QueueWatch");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to ClientLib_Status.
    /// </summary>
    public class TraceClientLibStatusTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("ClientLib_Status");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to ThinClient.
    /// </summary>
    public class TraceThinClientTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("ThinClient");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to UserSettings.
    /// </summary>
    public class TraceUserSettingsTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("UserSettings");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to Desktop.
    /// </summary>
    public class TraceDesktopTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("Desktop");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to Status.
    /// </summary>
    public class TraceStatusTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("Status");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to Docking.
    /// </summary>
    public class TraceDockingTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("Docking");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to Interactions.
    /// </summary>
    public class TraceInteractionsTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("Interactions");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to SpellCheck.
    /// </summary>
    public class TraceSpellCheckTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("SpellCheck");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to PluginSocket.
    /// </summary>
    public class TracePluginSocketTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("PluginSocket");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to COM Plugin Interface.
    /// </summary>
    public class TraceCOMPluginInterfaceTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("COM Plugin Interface");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to RemotingEvents.
    /// </summary>
    public class TraceRemotingEventsTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("RemotingEvents");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to PersonalRules.
    /// </summary>
    public class TracePersonalRulesTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("PersonalRules");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to ResponseManagement.
    /// </summary>
    public class TraceResponseManagementEventsTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("ResponseManagement");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to ContactResolution.
    /// </summary>
    public class TraceContactResolutionTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("ContactResolution");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to CallSecurity.
    /// </summary>
    public class TraceCallSecurityTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("CallSecurity");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to Common.
    /// </summary>
    public class TraceCommonTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("Common");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to eFAQ.
    /// </summary>
    public class TraceEFAQTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("eFAQ");

        public override int get_handle()
        {
            return hdl;
        }        
    }


    /// <summary>
    /// I3TRACE: Represents the topic for tracing messages related to Process Automation.
    /// </summary>
    public class TraceProcessAutomationTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("ProcessAutomation");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// Same pattern as the other topics: one static handle, registered by name.
    /// </summary>
    public class TraceDynamicGridViewDockPageTopic : TopicTracer
    {
        public static int hdl = I3Trace.initialize_topic("DynamicGridViewDockPage");

        public override int get_handle()
        {
            return hdl;
        }        
    }

    /// <summary>
    /// TraceTopics contains static, strongly typed wrappers around tracing.
    /// </summary>
    public static class TraceTopics
    {
        /// <summary>
        /// Guards Init so the default sinks are set up only once.
        /// </summary>
        private static bool _Init;

        private static TraceAddInTopic _AddIn;
        private static TraceAlertingTopic _Alerting;
        private static TraceCoreTopic _Core;
        private static TraceDirectoryTopic _Directory;
        private static TraceClientHelpersTopic _ClientHelpers;
        private static TraceClientLibDirectoryTopic _ClientLibDirectory;
        private static TraceClientLibSessionTopic _ClientLibSession;
        private static TraceClientLibQueueWatchTopic _ClientLibQueueWatch;
        private static TraceClientLibStatusTopic _ClientLibStatus;
        private static TraceThinClientTopic _ThinClient;
        private static TraceUserSettingsTopic _UserSettings;
        private static TraceDesktopTopic _Desktop;
        private static TraceStatusTopic _Status;
        private static TraceDockingTopic _Docking;
        private static TraceInteractionsTopic _Interactions;
        private static TraceSpellCheckTopic _SpellCheck;
        private static TracePluginSocketTopic _PluginSocket;
        private static TraceCOMPluginInterfaceTopic _COMPluginInterface;
        private static TraceRemotingEventsTopic _RemotingEvents;
        private static TracePersonalRulesTopic _PersonalRules;
        private static TraceResponseManagementEventsTopic _ResponseManagement;
        private static TraceContactResolutionTopic _ContactResolution;
        private static TraceCallSecurityTopic _CallSecurity;
        private static TraceCommonTopic _Common;
        private static TraceEFAQTopic _eFAQ;
        private static TraceProcessAutomationTopic _ProcessAutomation;
        private static TraceDynamicGridViewDockPageTopic _DynamicGridViewDockPage;

        /// <summary>
        /// Builds every topic wrapper, then sets up the default sinks, so any access to a topic
        /// property leaves tracing ready to use.
        /// </summary>
        static TraceTopics()
        {
            _Init = false;

            _AddIn = new TraceAddInTopic();
            _Alerting = new TraceAlertingTopic();
            _Core = new TraceCoreTopic();
            _Directory = new TraceDirectoryTopic();
            _ClientHelpers = new TraceClientHelpersTopic();
            _ClientLibDirectory = new TraceClientLibDirectoryTopic();
            _ClientLibSession = new TraceClientLibSessionTopic();
            _ClientLibQueueWatch = new TraceClientLibQueueWatchTopic();
            _ClientLibStatus = new TraceClientLibStatusTopic();
            _ThinClient = new TraceThinClientTopic();
            _UserSettings = new TraceUserSettingsTopic();
            _Desktop = new TraceDesktopTopic();
            _Status = new TraceStatusTopic();
            _Docking = new TraceDockingTopic();
            _Interactions = new TraceInteractionsTopic();
            _SpellCheck = new TraceSpellCheckTopic();
            _PluginSocket = new TracePluginSocketTopic();
            _COMPluginInterface = new TraceCOMPluginInterfaceTopic();
            _RemotingEvents = new TraceRemotingEventsTopic();
            _PersonalRules = new TracePersonalRulesTopic();
            _ResponseManagement = new TraceResponseManagementEventsTopic();
            _ContactResolution = new TraceContactResolutionTopic();
            _CallSecurity = new TraceCallSecurityTopic();
            _Common = new TraceCommonTopic();
            _eFAQ = new TraceEFAQTopic();
            _ProcessAutomation = new TraceProcessAutomationTopic();
            _DynamicGridViewDockPage = new TraceDynamicGridViewDockPageTopic();

            Init();            
        }

        /// <summary>
        /// Public so other static initializers, such as TraceContext, can make sure sinks exist.
        /// The flag is not locked.
        /// </summary>
        public static void Init()
        {
            if (!_Init)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }

        public static TraceAddInTopic AddIn
        {
            get
            {
                return _AddIn;
            }
        }

        public static TraceAlertingTopic Alerting
        {
            get
            {
                return _Alerting;
            }
        }

        /// <summary>
        /// The Core topic is the one used by the locator, event broker, reminders and UI context.
        /// </summary>
        public static TraceCoreTopic Core
        {
            get
            {
                return _Core;
            }
        }

        public static TraceDirectoryTopic Directory
        {
            get
            {
                return _Directory;
            }
        }

        public static TraceClientHelpersTopic ClientHelpers
        {
            get
            {
                return _ClientHelpers;
            }
        }

        public static TraceClientLibDirectoryTopic ClientLibDirectory
        {
            get
            {
                return _ClientLibDirectory;
            }
        }

        public static TraceClientLibSessionTopic ClientLibSession
        {
            get
            {
                return _ClientLibSession;
            }
        }

        public static TraceClientLibQueueWatchTopic ClientLibQueueWatch
        {
            get
            {
                return _ClientLibQueueWatch;
            }
        }

        public static TraceClientLibStatusTopic ClientLibStatus
        {
            get
            {
                return _ClientLibStatus;
            }
        }

        public static TraceThinClientTopic ThinClient
        {
            get
            {
                return _ThinClient;
            }
        }

        public static TraceUserSettingsTopic UserSettings
        {
            get
            {
                return _UserSettings;
            }
        }

        public static TraceDesktopTopic Desktop
        {
            get
            {
                return _Desktop;
            }
        }

        public static TraceStatusTopic Status
        {
            get
            {
                return _Status;
            }
        }

        public static TraceDockingTopic Docking
        {
            get
            {
                return _Docking;
            }
        }

        public static TraceInteractionsTopic Interactions
        {
            get
            {
                return _Interactions;
            }
        }

        public static TraceSpellCheckTopic SpellCheck
        {
            get
            {
                return _SpellCheck;
            }
        }

        public static TracePluginSocketTopic PluginSocket
        {
            get
            {
                return _PluginSocket;
            }
        }

        public static TraceCOMPluginInterfaceTopic COMPluginInterface
        {
            get
            {
                return _COMPluginInterface;
            }
        }

        public static TraceRemotingEventsTopic RemotingEvents
        {
            get
            {
                return _RemotingEvents;
            }
        }

        public static TracePersonalRulesTopic PersonalRules
        {
            get
            {
                return _PersonalRules;
            }
        }

        public static TraceResponseManagementEventsTopic ResponseManagement
        {
            get
            {
                return _ResponseManagement;
            }
        }

        public static TraceContactResolutionTopic ContactResolution
        {
            get
            {
                return _ContactResolution;
            }
        }

        public static TraceCallSecurityTopic CallSecurity
        {
            get
            {
                return _CallSecurity;
            }
        }

        public static TraceCommonTopic Common
        {
            get
            {
                return _Common;
            }
        }

        public static TraceEFAQTopic eFAQ
        {
            get
            {
                return _eFAQ;
            }
        }

        public static TraceProcessAutomationTopic ProcessAutomation
        {
            get
            {
                return _ProcessAutomation;
            }
        }

        public static TraceDynamicGridViewDockPageTopic DynamicGridViewDockPage
        {
            get
            {
                return _DynamicGridViewDockPage;
            }
        }
    }    
}
