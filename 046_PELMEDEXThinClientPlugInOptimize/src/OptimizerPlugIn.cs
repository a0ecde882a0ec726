using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// The plug-in's transition (created by the plug-in manager through OptimizerPluginIdentity) and the static hub that
    /// the pages share: the transaction wrapper of the session, the licences, the agent the user is in the Optimizer
    /// (ID, scheduling unit, shift, rotation, constraints) and the lookups built from the server's tables.
    /// </summary>
    public class OptimizerPlugIn : APluginTransition
    {
        public delegate void PlugInStatusChanged();

        /// <summary>Raised when the plug-in becomes usable or unusable (connection, licences).</summary>
        public static event PlugInStatusChanged StatusChanged;

        // Names of the licences the plug-in asks the server for.
        private const string LicenseOptimizer = "I3_FEATURE_OPTIMIZER";
        private const string LicenseRta = "I3_FEATURE_OPTIMIZER_RTA";
        private const string LicenseAgentPreferences = "I3_FEATURE_OPTIMIZER_AGENT_PREFERENCES";

        /// <summary>How often the time-off requests are checked for state changes.</summary>
        private const int TorCheckIntervalMilliseconds = 60000;

        private static readonly object s_Lock = new object();
        private static OptimizerClientTrans s_Trans;
        private static bool s_LicensesChecked;
        private static bool s_IsLicensed, s_IsRtaLicensed, s_IsAgentPreferenceLicensed;
        private static bool s_Enabled;
        private static string s_AgentID;
        private static CAgent2 s_Agent;
        private static string s_SchedulingUnitID;
        private static CActivityTypeArray s_ActivityTypes;
        private static CShiftDefinition s_NonRotationShift;
        private static CDailyConstraintsArray s_DailyConstraints;
        private static readonly List<CRotationShiftDefinition> s_Rotation = new List<CRotationShiftDefinition>();
        private static System.Threading.Timer s_TorTimer;
        private static readonly PublishDateCache s_PublishCache = new PublishDateCache();

        /// <summary>The open preference windows, by preference entry ID.</summary>
        public static readonly Dictionary<string, AgentPreferences> CurrentlyViewedPreferences = new Dictionary<string, AgentPreferences>();
        /// <summary>The shift window (start, stop) of each weekday, as FetchShiftStartStopTimes found it.</summary>
        public static readonly Dictionary<DayOfWeek, List<DateTime>> PreferenceShiftStartStopTimes = new Dictionary<DayOfWeek, List<DateTime>>();
        /// <summary>Minutes before an activity that its reminder shows, by activity type ID (appearance settings).</summary>
        public static readonly Dictionary<string, int> ActivityID2ReminderDuration = new Dictionary<string, int>();
        /// <summary>The colour of each activity type on the schedule, by activity type ID (appearance settings).</summary>
        public static readonly Dictionary<string, Color> ActivityID2BackColor = new Dictionary<string, Color>();

        /// <summary>Whether "default" was ticked the last time a preference was saved.</summary>
        public static bool IsDefaultCheckedForPreferences;

        // What FetchShiftStartStopTimes found for the last day it was asked about.
        public static DateTime ShiftStartTime;
        public static DateTime ShiftStopTime;
        public static int AgentMinimumPaidTimeMinutes;
        public static bool IsCurrentAgentShiftRequired;
        public static long CurrentAgentShiftStartTimeIncrement;
        public static DateTime CurrentAgentShiftLatestShiftStartTime;
        public static int CurrentAgentShiftMinimumPaidTime;
        public static int CurrentAgentShiftMaximumPaidTime;
        public static int CurrentAgentShiftMinimumContiguousTime;
        public static int CurrentAgentShiftMaximumContiguousTime;

        #region APluginTransition

        public OptimizerPlugIn() { }

        /// <summary>Connects the plug-in to the session: transactions, licences, the user's agent, the menu and the checks of time-off requests.</summary>
        public override void Initialize()
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerPlugIn.Initialize"))
            {
                try
                {
                    lock (s_Lock)
                    {
                        s_Trans = ConnManager.IceLibSession == null ? null : new OptimizerClientTrans(ConnManager.IceLibSession);
                        s_LicensesChecked = false;
                        s_AgentID = null;
                        s_ActivityTypes = null;
                    }
                    OptimizerStrings.InitializeStrings();
                    CheckLicenses();
                    s_Enabled = s_Trans != null;
                    if (s_Enabled && s_IsLicensed)
                    {
                        AssignOptimizerAgentID();
                        SetSchedulingUnitID();
                    }
                    // the menu checks the licences itself
                    if (s_Enabled) new OptimizerMenu().AddMenuItems();
                }
                catch (Exception ex)
                {
                    s_Enabled = false;
                    TraceTopics.InteractionOptimizer.exception(ex, "OptimizerPlugIn.Initialize failed");
                }
                RaiseStatusChanged();
            }
        }

        public override void Shutdown()
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerPlugIn.Shutdown"))
            {
                lock (s_Lock)
                {
                    if (s_TorTimer != null) { s_TorTimer.Dispose(); s_TorTimer = null; }
                    s_Trans = null;
                    s_Enabled = false;
                }
                RaiseStatusChanged();
            }
        }

        private static void RaiseStatusChanged()
        {
            PlugInStatusChanged h = StatusChanged;
            if (h != null) h();
        }

        #endregion

        #region Session, licences, culture

        /// <summary>The transactions of the current session (null before Initialize or after Shutdown).</summary>
        public static OptimizerClientTrans OptimizerTrans
        {
            get { lock (s_Lock) return s_Trans; }
        }

        /// <summary>Whether the transactions can be run now (connected, plug-in initialised).</summary>
        public static bool TransAvailable
        {
            get { return OptimizerTrans != null && ConnManager.Up; }
        }

        public static bool PlugInEnabled
        {
            get { return s_Enabled; }
        }

        public static bool IsLicensed { get { CheckLicenses(); return s_IsLicensed; } }
        public static bool IsRtaLicensed { get { CheckLicenses(); return s_IsLicensed && s_IsRtaLicensed; } }
        public static bool IsAgentPreferenceLicensed { get { CheckLicenses(); return s_IsLicensed && s_IsAgentPreferenceLicensed; } }

        /// <summary>Asks the server once per session for the Optimizer licences (the answer is kept).</summary>
        private static void CheckLicenses()
        {
            if (s_LicensesChecked || ConnManager.Session == null || !ConnManager.Up) return;
            try
            {
                bool[] granted;
                if (ConnManager.Session.RequestLicenses(new LicenseRequest[] { new LicenseRequest(LicenseOptimizer), new LicenseRequest(LicenseRta),
                    new LicenseRequest(LicenseAgentPreferences) }, out granted) && granted != null && granted.Length == 3)
                {
                    s_IsLicensed = granted[0];
                    s_IsRtaLicensed = granted[1];
                    s_IsAgentPreferenceLicensed = granted[2];
                }
                s_LicensesChecked = true;
                TraceTopics.InteractionOptimizer.status("Optimizer licences: Optimizer={}, RTA={}, AgentPreferences={}", s_IsLicensed, s_IsRtaLicensed, s_IsAgentPreferenceLicensed);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerPlugIn.CheckLicenses failed");
            }
        }

        /// <summary>The language the client is set to (else the thread's).</summary>
        public static CultureInfo CurrentUICulture
        {
            get
            {
                if (ConnManager.DocSettings != null && !string.IsNullOrEmpty(ConnManager.DocSettings.Language))
                    return ConnManager.DocSettings.UICulture;
                return Thread.CurrentThread.CurrentUICulture;
            }
        }

        /// <summary>The date and time formats of the user's culture.</summary>
        public static DateTimeFormatInfo CultureInfo
        {
            get { return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat; }
        }

        public static string GetDateAndShortTimePattern()
        {
            return CultureInfo.ShortDatePattern + " " + CultureInfo.ShortTimePattern;
        }

        /// <summary>A new 22-character record ID (the width of the server's IDs).</summary>
        public static string CreateId()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 22).ToUpperInvariant();
        }

        /// <summary>The time rounded to the nearest multiple of the interval (minutes) since midnight.</summary>
        public static DateTime Convert2RoundedTime(DateTime time, int intervalMinutes)
        {
            if (intervalMinutes <= 0) return time;
            double minutes = (time - time.Date).TotalMinutes;
            return time.Date.AddMinutes(Math.Round(minutes / intervalMinutes, MidpointRounding.AwayFromZero) * intervalMinutes);
        }

        #endregion

        #region The user's agent

        /// <summary>The user's agent ID in the Optimizer (null until found).</summary>
        public static string OptimizerAgentID
        {
            get { return s_AgentID; }
        }

        /// <summary>The user's name, as the Optimizer knows its agents.</summary>
        public static string OptimizerAgentName
        {
            get { return ConnManager.User; }
        }

        /// <summary>Looks the user up among the Optimizer's agents; without one, OptimizerAgentID stays null.</summary>
        public static void AssignOptimizerAgentID()
        {
            if (!TransAvailable || string.IsNullOrEmpty(OptimizerAgentName)) return;
            CAgent2 agent = new CAgent2();
            long code = 0;
            OptimizerTrans.QueryAgentByName2(OptimizerAgentName, ref agent, ref code);
            s_Agent = agent;
            s_AgentID = string.IsNullOrEmpty(agent.strAgentID) ? null : agent.strAgentID;
            TraceTopics.InteractionOptimizer.note("Optimizer agent of '{}' is '{}'", OptimizerAgentName, s_AgentID);
        }

        public static string GetAgentID()
        {
            if (s_AgentID == null && IsLicensed) AssignOptimizerAgentID();   // without the licence the user has no agent here
            return s_AgentID;
        }

        /// <summary>The scheduling unit of the user's agent (from SetSchedulingUnitID).</summary>
        public static string SchedulingUnitID
        {
            get { return s_SchedulingUnitID; }
        }

        public static void SetSchedulingUnitID()
        {
            if (!TransAvailable || GetAgentID() == null) return;
            string id = null;
            long code = 0;
            OptimizerTrans.QuerySchedulingUnitIDForAgent(s_AgentID, ref id, ref code);
            s_SchedulingUnitID = id;
        }

        /// <summary>Reads the agent's shift rotation (if any): the rotation's shift definitions in rotation order.</summary>
        public static void SetRotationData()
        {
            s_Rotation.Clear();
            if (!TransAvailable || GetAgentID() == null) return;
            if (s_Agent == null || string.IsNullOrEmpty(s_Agent.strShiftRotationID)) return;
            CRotationShiftDefinitionArray defs = new CRotationShiftDefinitionArray();
            long code = 0;
            OptimizerTrans.QueryRotationShiftDefinitions(s_Agent.strShiftRotationID, ref defs, ref code);
            foreach (CRotationShiftDefinition d in defs) s_Rotation.Add(d);
            s_Rotation.Sort((a, b) => a.nShiftRotationIndex.CompareTo(b.nShiftRotationIndex));
        }

        public static bool IsRotationAgent()
        {
            return s_Rotation.Count > 0;
        }

        /// <summary>The shift definition the agent works on a day: the rotation's shift of that week, else the agent's own.</summary>
        private static string ShiftDefinitionOn(DateTime date)
        {
            if (s_Agent == null) return null;
            if (s_Rotation.Count == 0) return s_Agent.strShiftDefinitionID;
            int weeks = (int)Math.Floor((date.Date - s_Agent.dtRotationStartDate.Date).TotalDays / 7);
            int index = (int)(((s_Agent.nRotationStartShiftDefIndex + weeks) % s_Rotation.Count + s_Rotation.Count) % s_Rotation.Count);
            return s_Rotation[index].strShiftDefinitionID;
        }

        /// <summary>The agent's own (non-rotation) shift definition, from LoadConstraints.</summary>
        public static CShiftDefinition CurrentNonRotationShiftConstraints
        {
            get { return s_NonRotationShift; }
        }

        public static bool IsConstraintsUsedAtAll
        {
            get { return s_DailyConstraints != null && s_DailyConstraints.Count > 0; }
        }

        /// <summary>Reads the agent's shift definition and its daily constraints.</summary>
        public static void LoadConstraints()
        {
            s_NonRotationShift = null;
            s_DailyConstraints = null;
            if (!TransAvailable || GetAgentID() == null) return;
            if (s_SchedulingUnitID == null) SetSchedulingUnitID();
            string shiftID = ShiftDefinitionOn(DateTime.Today);
            long code = 0;
            CShiftDefinitionArray shifts = new CShiftDefinitionArray();
            OptimizerTrans.QueryShiftDefinitions(s_SchedulingUnitID, ref shifts, ref code);
            foreach (CShiftDefinition s in shifts)
                if (s_Agent != null && s.strShiftDefinitionID == s_Agent.strShiftDefinitionID) s_NonRotationShift = s;
            CDailyConstraintsArray constraints = new CDailyConstraintsArray();
            OptimizerTrans.QueryDailyConstraints(s_AgentID, shiftID, ref constraints, ref code);
            s_DailyConstraints = constraints;
        }

        /// <summary>
        /// Finds the agent's shift on a day from the daily constraint that is active on that weekday (bit 1 &lt;&lt; day of
        /// week of nActiveDays): the window from the earliest start to the latest stop, the latest start, the start
        /// increment and the paid and contiguous time limits (minutes). Without such a constraint the day is free and
        /// the window is the whole day.
        /// </summary>
        public static void FetchShiftStartStopTimes(DateTime date, string dayOfWeek)
        {
            DayOfWeek dow = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), dayOfWeek, true);
            if (s_DailyConstraints == null) LoadConstraints();
            CDailyConstraints found = null;
            if (s_DailyConstraints != null)
                foreach (CDailyConstraints c in s_DailyConstraints)
                    if ((c.nActiveDays & (1L << (int)dow)) != 0) { found = c; break; }

            DateTime day = date.Date;
            IsCurrentAgentShiftRequired = found != null;
            ShiftStartTime = found != null && found.bUseEarliestStartTime ? day + found.dtEarliestStartTimeUTC.ToLocalTime().TimeOfDay : day;
            ShiftStopTime = found != null && found.bUseLatestStopTime ? day + found.dtLatestStopTimeUTC.ToLocalTime().TimeOfDay : day.AddDays(1);
            if (ShiftStopTime <= ShiftStartTime) ShiftStopTime = ShiftStopTime.AddDays(1);
            CurrentAgentShiftLatestShiftStartTime = found != null ? day + found.dtLatestStartTimeUTC.ToLocalTime().TimeOfDay : ShiftStartTime;
            CurrentAgentShiftStartTimeIncrement = found != null ? found.nStartTimeIncrement : 0;
            CurrentAgentShiftMinimumPaidTime = found != null && found.bUseMinimumPaidTime ? (int)found.nMinimumPaidTime : 0;
            CurrentAgentShiftMaximumPaidTime = found != null && found.bUseMaximumPaidTime ? (int)found.nMaximumPaidTime : 0;
            CurrentAgentShiftMinimumContiguousTime = found != null && found.bUseMinimumContiguousTime ? (int)found.nMinimumContiguousTime : 0;
            CurrentAgentShiftMaximumContiguousTime = found != null && found.bUseMaximumContiguousTime ? (int)found.nMaximumContiguousTime : 0;
            // A full day off is as long as the paid time the agent must work that day, else the shift window.
            AgentMinimumPaidTimeMinutes = CurrentAgentShiftMinimumPaidTime > 0 ? CurrentAgentShiftMinimumPaidTime
                : (s_NonRotationShift != null && s_NonRotationShift.bUseMinimumPaidTime ? (int)s_NonRotationShift.nMinimumPaidTime
                : Math.Min(24 * 60 - 1, (int)(ShiftStopTime - ShiftStartTime).TotalMinutes));   // the length is shown as a time of day
            PreferenceShiftStartStopTimes[dow] = new List<DateTime> { ShiftStartTime, ShiftStopTime };
        }

        /// <summary>The activity type ID the agent is scheduled in now (null when not scheduled).</summary>
        public static string CurrentActivityForAgent
        {
            get
            {
                if (!TransAvailable || GetAgentID() == null) return null;
                DateTime now = DateTime.UtcNow;
                CAgentScheduleInfo3Array schedule = new CAgentScheduleInfo3Array();
                long code = 0;
                OptimizerTrans.QueryAgentScheduleInfo4(s_AgentID, false, false, now.AddDays(-1), now.AddDays(1), ref schedule, ref code);
                foreach (CAgentScheduleInfo3 i in schedule)
                    if (i.dtScheduleIntervalStartTimeUTC <= now && now < i.dtScheduleIntervalStopTimeUTC) return i.strActivityTypeID;
                return null;
            }
        }

        #endregion

        #region Lookups

        /// <summary>The server's activity types (read once per session).</summary>
        public static CActivityTypeArray GetActivityTypesArray()
        {
            if (s_ActivityTypes == null && TransAvailable)
            {
                CActivityTypeArray types;
                long code;
                OptimizerTrans.EndQueryActivityTypes(OptimizerTrans.BeginQueryActivityTypes(null, null), out types, out code);
                s_ActivityTypes = types;
            }
            return s_ActivityTypes ?? new CActivityTypeArray();
        }

        public static ArrayList GetActivityTypeIDs()
        {
            ArrayList ids = new ArrayList();
            foreach (CActivityType t in GetActivityTypesArray()) ids.Add(t.strActivityTypeID);
            return ids;
        }

        /// <summary>The server's name of an activity type (null if there is no such type).</summary>
        public static string GetActivityTypeName(string activityTypeID)
        {
            foreach (CActivityType t in GetActivityTypesArray())
                if (t.strActivityTypeID == activityTypeID) return t.strActivityTypeName;
            return null;
        }

        /// <summary>The ID of the activity type with this (localised or server) name; null if none.</summary>
        public static string GetActivityTypeId(string activityTypeName)
        {
            foreach (CActivityType t in GetActivityTypesArray())
                if (string.Equals(OptimizerStrings.GetLocalActivityNameForID(t.strActivityTypeID), activityTypeName, StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(t.strActivityTypeName, activityTypeName, StringComparison.CurrentCultureIgnoreCase))
                    return t.strActivityTypeID;
            return null;
        }

        /// <summary>The scheduling units whose adherence the user may review (names): those the server lists for the user.</summary>
        public static string[] AllowedSchedulingUnits
        {
            get
            {
                List<string> names = new List<string>();
                foreach (CSchedulingUnit su in SchedulingUnits()) names.Add(su.strSchedulingUnitName);
                return names.ToArray();
            }
        }

        private static CSchedulingUnitArray SchedulingUnits()
        {
            CSchedulingUnitArray units = new CSchedulingUnitArray();
            if (!TransAvailable) return units;
            long code = 0;
            OptimizerTrans.QuerySchedulingUnits(ref units, ref code);
            return units;
        }

        /// <summary>Scheduling unit name → its workgroups' names (string[]).</summary>
        public static Hashtable GetSchedulingUnits()
        {
            Hashtable result = new Hashtable();
            foreach (CSchedulingUnit su in SchedulingUnits())
            {
                CWorkgroupArray groups = new CWorkgroupArray();
                long code = 0;
                OptimizerTrans.QueryWorkgroups(su.strSchedulingUnitID, ref groups, ref code);
                List<string> names = new List<string>();
                foreach (CWorkgroup g in groups) names.Add(g.strWorkgroupName);
                result[su.strSchedulingUnitName] = names.ToArray();
            }
            return result;
        }

        /// <summary>Scheduling unit name → its shift definitions' names (string[]).</summary>
        public static Hashtable GetShifts()
        {
            Hashtable result = new Hashtable();
            foreach (CSchedulingUnit su in SchedulingUnits())
            {
                CShiftDefinitionArray shifts = new CShiftDefinitionArray();
                long code = 0;
                OptimizerTrans.QueryShiftDefinitions(su.strSchedulingUnitID, ref shifts, ref code);
                List<string> names = new List<string>();
                foreach (CShiftDefinition s in shifts) names.Add(s.strShiftDefinitionName);
                result[su.strSchedulingUnitName] = names.ToArray();
            }
            return result;
        }

        /// <summary>Agent ID → user name, of every Optimizer agent.</summary>
        public static Hashtable GetAgentID2NameMap()
        {
            Hashtable result = new Hashtable();
            if (!TransAvailable) return result;
            CAgentArray agents = new CAgentArray();
            long code = 0;
            OptimizerTrans.QueryAgents(ref agents, ref code);
            foreach (CAgent a in agents) result[a.strAgentID] = a.strUserName;
            return result;
        }

        #endregion

        #region Adherence exceptions

        private static void CheckRtaUse()
        {
            if (!TransAvailable) throw new CommunicationFailureException();
            if (!IsLicensed) throw new LicenseFailureException(OptimizerConfigurationConstants.NoOptimizerLicense);
            if (!IsRtaLicensed) throw new LicenseFailureException(OptimizerConfigurationConstants.NoRTALicense);
        }

        /// <summary>The adherence exceptions that match the search (-1, null or empty: no filter on that field).</summary>
        public static CRTAExceptionArray SearchRTAExceptions(string schedulingUnit, string shift, string workgroup, string agent,
            string beforeActivityID, string afterActivityID, long exceptionType, long exceptionState, long reviewed, DateTime startUTC, DateTime endUTC)
        {
            CheckRtaUse();
            CRTAExceptionArray found = new CRTAExceptionArray();
            long code = 0;
            OptimizerTrans.QueryRTAExceptions(schedulingUnit, shift, workgroup, agent, exceptionType, startUTC, endUTC,
                beforeActivityID, afterActivityID, exceptionState, reviewed, ref found, ref code);
            return found;
        }

        /// <summary>Saves a reviewed exception; RowEditedException if someone changed it since it was read (nVersion 0 overwrites).</summary>
        public static void UpdateRTAException(ref CRTAException exception)
        {
            CheckRtaUse();
            long code = 0;
            OptimizerTrans.UpdateRTAException(exception, ref code);
            if (code == 0)
                throw new RowEditedException("The adherence exception " + exception.strRTAExceptionID + " was changed by someone else.");
            exception.nVersion = code;
        }

        #endregion

        #region Time-off requests

        /// <summary>The requests the user submitted and whose state the plug-in watches.</summary>
        public static PublishDateCache PublishCache
        {
            get { return s_PublishCache; }
        }

        public static void InsertTORintoCache(CTimeOffRequest request)
        {
            lock (s_PublishCache)
            {
                if (!Array.Exists(s_PublishCache.TORstate, id => id == request.strTimeOffRequestID))
                    s_PublishCache.InsertTORcache(request);
            }
        }

        public static void ClearTORCache()
        {
            lock (s_PublishCache) s_PublishCache.ClearTORcache();
        }

        /// <summary>Starts checking (now and every minute) whether the watched requests were approved or denied.</summary>
        public static void StartTORTimer()
        {
            lock (s_Lock)
            {
                if (s_TorTimer != null) return;
                string[] persisted;
                if (ProfileManager.GetValues(OptimizerConfigurationConstants.OptimizerSettingNameSpace, OptimizerConfigurationConstants.Persist_TOR_PendingSubmitted, out persisted))
                    s_PublishCache.ChecktorPersistentInfo(ReviewedRequests(), persisted);
                s_TorTimer = new System.Threading.Timer(delegate { CheckTORs(); }, null, TorCheckIntervalMilliseconds, TorCheckIntervalMilliseconds);
            }
        }

        private static void CheckTORs()
        {
            try
            {
                if (s_PublishCache.TORstate.Length > 0) s_PublishCache.ChecktorInfo(ReviewedRequests());
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerPlugIn.CheckTORs failed");
            }
        }

        /// <summary>The agent's approved or denied requests of the last and next year.</summary>
        private static CTimeOffRequestArray ReviewedRequests()
        {
            CTimeOffRequestArray requests = new CTimeOffRequestArray();
            if (!TransAvailable || GetAgentID() == null) return requests;
            long code = 0;
            OptimizerTrans.QueryTimeOffRequestsForDateRangeForAgent(s_AgentID, DateTime.UtcNow.AddYears(-1), DateTime.UtcNow.AddYears(1),
                TimeOffRequestType.FullDay * TimeOffRequestType.Normal, TimeOffRequestState.Approved * TimeOffRequestState.Denied, ref requests, ref code);
            return requests;
        }

        /// <summary>Writes the page to the file and opens it in the browser.</summary>
        public static void ExportHtmlToInternetExplorer(string fileName, string html, string title)
        {
            File.WriteAllText(fileName, html, System.Text.Encoding.UTF8);
            TraceTopics.InteractionOptimizer.note("Exported '{}' to {}", title, fileName);
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }

        #endregion

        #region Settings serialisation

        /// <summary>The object as XML (the appearance settings store lists of ActivityPersistence this way).</summary>
        public static string SerializeObjectToString(object value)
        {
            using (StringWriter w = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                new XmlSerializer(value.GetType()).Serialize(w, value);
                return w.ToString();
            }
        }

        /// <summary>Reads XML that SerializeObjectToString wrote, as an object of the template's type (null for empty text).</summary>
        public static object DeserializeObjectFromString(object template, string xml)
        {
            if (string.IsNullOrEmpty(xml)) return null;
            using (StringReader r = new StringReader(xml))
                return new XmlSerializer(template.GetType()).Deserialize(r);
        }

        #endregion
    }
}
