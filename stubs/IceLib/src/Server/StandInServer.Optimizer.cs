// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the Optimizer's (workforce scheduling) stored procedures
// of the transaction server, as part 046 runs them. The records come from the data file's <Optimizer> element, one child
// element a record: its name is the kind (SchedulingUnit, Workgroup, Agent, ShiftDefinition, ShiftRotation,
// RotationShiftDefinition, DailyConstraints, ActivityType, Status, Schedule, ScheduleInterval, TimeOffRequest,
// SchedulePreferencesEntry, SchedulePreference, RTAException), its attributes the columns without their type prefix
// (AgentID, UserName, …; dates as ISO UTC, flags as true/false or 1/0). Changes made by clients stay in memory.
// Results follow the SP provider's layout: table 0 holds one row per parameter (column 2 the is-null flag, column 3 the
// value, outputs filled in), then each data table has the column names in row 0.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public partial class StandInServer
    {
        private XElement m_Optimizer;

        // Columns of the records, with the type prefix of the client's fields (str, n, d, b, dt).
        private static readonly string[] TorColumns = { "strTimeOffRequestID", "strAgentID", "strSchedulingUnitID", "nRequestType", "nRequestState", "nLength",
            "dtStartDateTimeUTC", "dtEndDateTimeUTC", "bPaidTime", "strDescription", "strSubmitterUserID", "dtSubmittedDateTimeUTC", "strReviewerUserID",
            "dtReviewedDateTimeUTC", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion" };
        private static readonly string[] EntryColumns = { "strSchedulePreferencesEntryID", "strAgentID", "strEntryName", "dtStartDateTimeUTC", "dtStopDateTimeUTC",
            "bIsDefault", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion" };
        private static readonly string[] PreferenceColumns = { "strSchedulePreferenceID", "strSchedulePreferencesEntryID", "dtStartDateTimeUTC", "nLength",
            "strActivityTypeID", "nRating", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion" };
        private static readonly string[] RtaColumns = { "strRTAExceptionID", "strScheduleID", "strAgentID", "strSchedulingUnit", "strShift", "strStatusKey",
            "strScheduledActivityID", "strBeforeActualActivityID", "strAfterActualActivityID", "dtStartDateTimeUTC", "dtStartDateTime", "nSecsOutOfAdherence",
            "nExceptionType", "nExcused", "nExcusedLength", "nReason", "strReasonDescription", "strReviewerID", "dtReviewDateTimeUTC", "dtModifyDateTimeUTC",
            "strModifierUserID", "nVersion" };
        private static readonly string[] AgentColumns = { "strAgentID", "strUserName", "strShiftDefinitionID", "bHasConfiguration", "bUseMinimumPaidTime",
            "nMinimumPaidTime", "bUseDesiredMaximumPaidTime", "nDesiredMaximumPaidTime", "bUseMaximumPaidTime", "nMaximumPaidTime", "bUseMinimumInterShiftTime",
            "nMinimumInterShiftTime", "bUseMaximumDays", "nMaximumDays", "nSiteID", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion" };

        /// <summary>The Optimizer records as read from the data file on first use, with the changes made since.</summary>
        private XElement Optimizer
        {
            get
            {
                if (m_Optimizer == null)
                {
                    XElement o = m_LastDoc == null ? null : m_LastDoc.Root.Element("Optimizer");
                    m_Optimizer = o == null ? new XElement("Optimizer") : new XElement(o);
                }
                return m_Optimizer;
            }
        }

        private void RegisterOptimizerProcedures()
        {
            // lists
            m_Procedures["QueryActivityTypes"] = (p, v) => List(v, 1, 0, "ActivityType", r => true, "strActivityTypeID", "strActivityTypeName", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion");
            m_Procedures["QuerySchedulingUnits"] = (p, v) => List(v, 1, 0, "SchedulingUnit", r => true, "strSchedulingUnitID", "strSchedulingUnitName", "bUseWeeksToImport",
                "nWeeksToImport", "nStartDayOfWeek", "dShrinkageFactor", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion");
            m_Procedures["QueryStatuses"] = (p, v) => List(v, 1, 0, "Status", r => true, "strStatusID", "strStatusKey", "strActivityTypeID", "nSiteID", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion");
            m_Procedures["QueryAgents"] = (p, v) => List(v, 1, 0, "Agent", r => true, AgentColumns);
            m_Procedures["QueryWorkgroups"] = (p, v) => List(v, 2, 1, "Workgroup", r => Same(Col(r, "SchedulingUnitID"), Arg(v, 0)), "strWorkgroupID", "strWorkgroupName",
                "strSchedulingUnitID", "bUsesSkills", "nSiteID", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion");
            m_Procedures["QueryShiftDefinitions"] = (p, v) => List(v, 2, 1, "ShiftDefinition", r => Same(Col(r, "SchedulingUnitID"), Arg(v, 0)), "strShiftDefinitionID",
                "strSchedulingUnitID", "strShiftDefinitionName", "bUseMinimumPaidTime", "nMinimumPaidTime", "bUseDesiredMaximumPaidTime", "nDesiredMaximumPaidTime",
                "bUseMaximumPaidTime", "nMaximumPaidTime", "bUseMinimumInterShiftTime", "nMinimumInterShiftTime", "bUseMaximumDays", "nMaximumDays",
                "dtModifyDateTimeUTC", "strModifierUserID", "nVersion");
            m_Procedures["QueryRotationShiftDefinitions"] = (p, v) => List(v, 2, 1, "RotationShiftDefinition", r => Same(Col(r, "ShiftRotationID"), Arg(v, 0)),
                "strRotationShiftDefinitionID", "strShiftRotationID", "strShiftDefinitionID", "nShiftRotationIndex", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion");
            m_Procedures["QueryDailyConstraints"] = (p, v) => List(v, 3, 2, "DailyConstraints", r => Same(Col(r, "AgentID"), Arg(v, 0)) && Same(Col(r, "ShiftDefinitionID"), Arg(v, 1)),
                "strDailyConstraintsID", "strAgentID", "strShiftDefinitionID", "bUseEarliestStartTime", "dtEarliestStartTimeUTC", "dtLatestStartTimeUTC",
                "nStartTimeIncrement", "bUseLatestStopTime", "dtLatestStopTimeUTC", "bUseMinimumPaidTime", "nMinimumPaidTime", "bUseMaximumPaidTime",
                "nMaximumPaidTime", "bUseMinimumContiguousTime", "nMinimumContiguousTime", "bUseMaximumContiguousTime", "nMaximumContiguousTime",
                "nActiveDays", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion");
            // entries of the agent that overlap the range; default entries always
            m_Procedures["QuerySchedulePreferencesEntries"] = (p, v) => List(v, 4, 2 + 1, "SchedulePreferencesEntry", r => Same(Col(r, "AgentID"), Arg(v, 0))
                && (Flag(Col(r, "IsDefault")) || Overlaps(r, "StartDateTimeUTC", "StopDateTimeUTC", Date(Arg(v, 1)), Date(Arg(v, 2)))), EntryColumns);
            m_Procedures["QuerySchedulePreferenceInfoForAgent"] = (p, v) => PreferenceInfo(v);
            // requests of the agent that overlap the range and whose type and state are in the sets (products of primes)
            m_Procedures["QueryTimeOffRequestsForDateRangeForAgent"] = (p, v) => List(v, 6, 5, "TimeOffRequest", r => Same(Col(r, "AgentID"), Arg(v, 0))
                && Overlaps(r, "StartDateTimeUTC", "EndDateTimeUTC", Date(Arg(v, 1)), Date(Arg(v, 2)))
                && InSet(Col(r, "RequestType"), Arg(v, 3)) && InSet(Col(r, "RequestState"), Arg(v, 4)), TorColumns);
            m_Procedures["QueryRTAExceptions"] = (p, v) => List(v, 12, 11, "RTAException", r => RtaMatches(r, v), RtaColumns);
            m_Procedures["QueryAgentScheduleInfo4"] = (p, v) => ScheduleInfo(v);
            m_Procedures["QueryAgentSchedulePublishInfo"] = (p, v) => List(v, 4, 3, "Schedule", r => Same(Col(r, "AgentID"), Arg(v, 0))
                && Overlaps(r, "ScheduleStartTimeUTC", "ScheduleStopTimeUTC", Date(Arg(v, 1)), Date(Arg(v, 2))) && Col(r, "PublishDateTimeUTC").Length > 0,
                "strAgentID", "strScheduleID", "dtPublishDateTimeUTC", "dtScheduleStartTimeUTC");

            // one record into output parameters
            m_Procedures["QueryAgentByName2"] = (p, v) => One(v, 23, "Agent", r => Same(Col(r, "UserName"), Arg(v, 0)), AgentColumns.Take(15)
                .Concat(new[] { "strShiftRotationID", "nRotationStartShiftDefIndex", "dtRotationStartDate" }).Concat(AgentColumns.Skip(15)).ToArray());
            m_Procedures["QueryAgentByName"] = (p, v) => One(v, 20, "Agent", r => Same(Col(r, "UserName"), Arg(v, 0)), AgentColumns);
            m_Procedures["QuerySchedulePreferencesEntry"] = (p, v) => One(v, 11, "SchedulePreferencesEntry", r => Same(Col(r, "SchedulePreferencesEntryID"), Arg(v, 0)), EntryColumns);
            m_Procedures["QueryShiftRotationByID"] = (p, v) => One(v, 9, "ShiftRotation", r => Same(Col(r, "ShiftRotationID"), Arg(v, 0)), "strShiftRotationID",
                "strShiftRotationName", "strSchedulingUnitID", "dtRotationStartDateUTC", "dtModifyDateTimeUTC", "strModifierUserID", "nVersion");
            m_Procedures["QueryTimeOffRequestByID"] = (p, v) => One(v, 19, "TimeOffRequest", r => Same(Col(r, "TimeOffRequestID"), Arg(v, 0)), TorColumns);
            m_Procedures["QuerySchedulingUnitIDForAgent"] = (p, v) => One(v, 3, "Agent", r => Same(Col(r, "AgentID"), Arg(v, 0)), "strSchedulingUnitID");

            // changes
            m_Procedures["InsertTimeOffRequest"] = (p, v) => Write(v, 17, "TimeOffRequest", TorColumns, true);
            m_Procedures["UpdateTimeOffRequest"] = (p, v) => Write(v, 17, "TimeOffRequest", TorColumns, false);
            m_Procedures["DeleteTimeOffRequest2"] = (p, v) => Delete(v, "TimeOffRequest", "TimeOffRequestID");
            m_Procedures["InsertSchedulePreferencesEntry"] = (p, v) => Write(v, 9, "SchedulePreferencesEntry", EntryColumns, true);
            m_Procedures["UpdateSchedulePreferencesEntry"] = (p, v) => Write(v, 9, "SchedulePreferencesEntry", EntryColumns, false);
            m_Procedures["DeleteSchedulePreferencesEntry"] = (p, v) => { lock (SyncRoot) Remove("SchedulePreference", "SchedulePreferencesEntryID", Arg(v, 0)); return Delete(v, "SchedulePreferencesEntry", "SchedulePreferencesEntryID"); };
            m_Procedures["InsertSchedulePreference"] = (p, v) => Write(v, 9, "SchedulePreference", PreferenceColumns, true);
            m_Procedures["UpdateSchedulePreference"] = (p, v) => Write(v, 9, "SchedulePreference", PreferenceColumns, false);
            m_Procedures["DeleteSchedulePreference"] = (p, v) => Delete(v, "SchedulePreference", "SchedulePreferenceID");
            m_Procedures["UpdateRTAException"] = (p, v) => Write(v, 22, "RTAException", RtaColumns, false);
            m_Procedures["InsertAgent"] = (p, v) => Write(v, 18, "Agent", AgentColumns, true);
        }

        #region Records and values

        private static string Arg(IList<string> v, int i) { return i < v.Count ? v[i] ?? string.Empty : string.Empty; }
        private static string Name(string column) { int i = 0; while (i < column.Length && char.IsLower(column[i])) i++; return column.Substring(i); }
        private static string Col(XElement r, string name) { return ServerData.AttributeValue(r, name); }
        private static bool Flag(string s) { return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase); }

        private static DateTime Date(string s)
        {
            DateTime d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out d) ? d : DateTime.MinValue;
        }

        /// <summary>A record's column in the client's text form: flags 1/0, dates "yyyy-MM-dd HH:mm:ss" (UTC), others as stored.</summary>
        private static string Out(XElement r, string column)
        {
            string v = Col(r, Name(column));
            if (column.StartsWith("b", StringComparison.Ordinal)) return Flag(v) ? "1" : "0";
            if (column.StartsWith("dt", StringComparison.Ordinal)) return v.Length == 0 ? v : Date(v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (column.StartsWith("n", StringComparison.Ordinal) || column.StartsWith("d", StringComparison.Ordinal)) return v.Length == 0 ? "0" : v;
            return v;
        }

        /// <summary>A parameter value as stored: flags true/false, dates ISO UTC, others as given.</summary>
        private static string In(string column, string value)
        {
            if (value == null) return null;
            if (column.StartsWith("b", StringComparison.Ordinal)) return Flag(value) ? "true" : "false";
            if (column.StartsWith("dt", StringComparison.Ordinal)) return value.Length == 0 ? value : Date(value).ToString("s", CultureInfo.InvariantCulture);
            return value;
        }

        private static bool Overlaps(XElement r, string start, string stop, DateTime from, DateTime to)
        {
            DateTime s = Date(Col(r, start)), e = Date(Col(r, stop));
            return s <= to && e >= from;
        }

        /// <summary>Whether a code (a prime) is in the set given as the product of the codes (0 or less: all).</summary>
        private static bool InSet(string code, string product)
        {
            long c, p;
            if (!long.TryParse(product, NumberStyles.Integer, CultureInfo.InvariantCulture, out p) || p <= 0) return true;
            return long.TryParse(code, NumberStyles.Integer, CultureInfo.InvariantCulture, out c) && c > 0 && p % c == 0;
        }

        private List<XElement> Records(string kind, Func<XElement, bool> match)
        {
            lock (SyncRoot) return Optimizer.Elements(kind).Where(match).Select(e => new XElement(e)).ToList();
        }

        private void Remove(string kind, string key, string id)
        {
            Optimizer.Elements(kind).Where(e => Same(Col(e, key), id)).ToList().ForEach(e => e.Remove());
        }

        #endregion

        #region Result sets

        /// <summary>Table 0: one row per parameter (name, direction, is-null flag, value), with the outputs filled in.</summary>
        private static DataSet Parameters(IList<string> v, int count, IDictionary<int, string> outputs)
        {
            DataSet set = new DataSet();
            DataTable t = set.Tables.Add("Parameters");
            foreach (string c in new[] { "Name", "Direction", "IsNull", "Value" }) t.Columns.Add(c);
            for (int i = 0; i < count; i++)
            {
                string value;
                bool output = outputs.TryGetValue(i, out value);
                if (!output) value = i < v.Count ? v[i] : null;
                t.Rows.Add("@p" + i, output ? "Output" : "Input", value == null ? "1" : "0", value ?? string.Empty);
            }
            return set;
        }

        private static void AddTable(DataSet set, IEnumerable<XElement> rows, string[] columns)
        {
            DataTable t = set.Tables.Add("Result" + set.Tables.Count);
            foreach (string c in columns) t.Columns.Add(Name(c));
            t.Rows.Add(columns.Select(Name).ToArray());
            foreach (XElement r in rows) t.Rows.Add(columns.Select(c => (object)Out(r, c)).ToArray());
        }

        /// <summary>The records that match as one data table; the success code (output outIndex) is their number.</summary>
        private DataSet List(IList<string> v, int count, int outIndex, string kind, Func<XElement, bool> match, params string[] columns)
        {
            List<XElement> rows = Records(kind, match);
            DataSet set = Parameters(v, count, new Dictionary<int, string> { { outIndex, rows.Count.ToString(CultureInfo.InvariantCulture) } });
            AddTable(set, rows, columns);
            return set;
        }

        /// <summary>The first matching record in outputs 1…n, the success code (1 found, 0 not) in the last parameter.</summary>
        private DataSet One(IList<string> v, int count, string kind, Func<XElement, bool> match, params string[] columns)
        {
            XElement r = Records(kind, match).FirstOrDefault();
            Dictionary<int, string> outputs = new Dictionary<int, string> { { count - 1, r == null ? "0" : "1" } };
            for (int i = 0; i < columns.Length && r != null; i++) outputs[i + 1] = Out(r, columns[i]);
            return Parameters(v, count, outputs);
        }

        /// <summary>
        /// Insert (a new ID when none is given; version 1) or update (only when the given version is 0 or the stored one;
        /// the version goes up by one). The success code is the record's new version, 0 when nothing was written.
        /// </summary>
        private DataSet Write(IList<string> v, int outIndex, string kind, string[] columns, bool insert)
        {
            long result = 0;
            lock (SyncRoot)
            {
                string key = Name(columns[0]), id = Arg(v, 0);
                XElement r = Optimizer.Elements(kind).FirstOrDefault(e => Same(Col(e, key), id));
                long stored = r == null ? 0 : long.Parse(Col(r, "Version").Length == 0 ? "1" : Col(r, "Version"), CultureInfo.InvariantCulture);
                long given;
                long.TryParse(Arg(v, columns.Length - 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out given);
                if (insert && r == null)
                {
                    if (id.Length == 0) id = Guid.NewGuid().ToString("N").Substring(0, 22).ToUpperInvariant();
                    r = new XElement(kind);
                    Optimizer.Add(r);
                    stored = 0;
                }
                else if (insert || r == null || (given != 0 && given != stored)) r = null;
                if (r != null)
                {
                    for (int i = 0; i < columns.Length - 1; i++)
                        if (i < v.Count && v[i] != null) r.SetAttributeValue(Name(columns[i]), In(columns[i], v[i]));
                    r.SetAttributeValue(key, id);
                    result = stored + 1;
                    r.SetAttributeValue("Version", result.ToString(CultureInfo.InvariantCulture));
                }
            }
            return Parameters(v, outIndex + 1, new Dictionary<int, string> { { outIndex, result.ToString(CultureInfo.InvariantCulture) } });
        }

        private DataSet Delete(IList<string> v, string kind, string key)
        {
            int gone;
            lock (SyncRoot)
            {
                gone = Optimizer.Elements(kind).Count(e => Same(Col(e, key), Arg(v, 0)));
                Remove(kind, key, Arg(v, 0));
            }
            return Parameters(v, 2, new Dictionary<int, string> { { 1, gone.ToString(CultureInfo.InvariantCulture) } });
        }

        #endregion

        #region Computed answers

        /// <summary>Each preference of the agent's entries, with its entry's name, dates and default flag.</summary>
        private DataSet PreferenceInfo(IList<string> v)
        {
            string[] columns = { "strAgentGroupID", "strAgentID", "bSPEIsDefault", "strSPEEntryName", "dtSPEStartDateTimeUTC", "dtSPEStopDateTimeUTC",
                "strSchedulePreferenceID", "strSchedulePreferencesEntryID", "dtStartDateTimeUTC", "nLength", "strActivityTypeID", "nRating",
                "dtModifyDateTimeUTC", "strModifierUserID", "nVersion" };
            List<XElement> rows = new List<XElement>();
            lock (SyncRoot)
                foreach (XElement entry in Optimizer.Elements("SchedulePreferencesEntry").Where(e => Same(Col(e, "AgentID"), Arg(v, 0))))
                    foreach (XElement pref in Optimizer.Elements("SchedulePreference").Where(e => Same(Col(e, "SchedulePreferencesEntryID"), Col(entry, "SchedulePreferencesEntryID"))))
                    {
                        XElement row = new XElement(pref);
                        row.SetAttributeValue("AgentID", Col(entry, "AgentID"));
                        row.SetAttributeValue("SPEIsDefault", Col(entry, "IsDefault"));
                        row.SetAttributeValue("SPEEntryName", Col(entry, "EntryName"));
                        row.SetAttributeValue("SPEStartDateTimeUTC", Col(entry, "StartDateTimeUTC"));
                        row.SetAttributeValue("SPEStopDateTimeUTC", Col(entry, "StopDateTimeUTC"));
                        rows.Add(row);
                    }
            DataSet set = Parameters(v, 2, new Dictionary<int, string> { { 1, rows.Count.ToString(CultureInfo.InvariantCulture) } });
            AddTable(set, rows, columns);
            return set;
        }

        /// <summary>
        /// The agent's schedule: the intervals (activities) that overlap the range, each with its schedule's name and publish
        /// time; unpublished schedules and actual (worked) intervals only when asked for.
        /// </summary>
        private DataSet ScheduleInfo(IList<string> v)
        {
            string[] columns = { "strAgentID", "strScheduleID", "strScheduleName", "dtPublishDateTimeUTC", "strScheduleIntervalID", "dtScheduleStartTimeUTC",
                "dtScheduleStopTimeUTC", "strActivityID", "strActivityTypeID", "strActivityDescription", "dtScheduleIntervalStartTimeUTC",
                "dtScheduleIntervalStopTimeUTC", "bIsActual", "bIsLoggedIn", "dtModifyDateTimeUTC" };
            bool unpublished = Flag(Arg(v, 1)), actual = Flag(Arg(v, 2));
            DateTime from = Date(Arg(v, 3)), to = Date(Arg(v, 4));
            List<XElement> rows = new List<XElement>();
            lock (SyncRoot)
                foreach (XElement interval in Optimizer.Elements("ScheduleInterval").Where(i => Same(Col(i, "AgentID"), Arg(v, 0))
                    && Overlaps(i, "ScheduleIntervalStartTimeUTC", "ScheduleIntervalStopTimeUTC", from, to) && (actual || !Flag(Col(i, "IsActual")))))
                {
                    XElement schedule = Optimizer.Elements("Schedule").FirstOrDefault(s => Same(Col(s, "ScheduleID"), Col(interval, "ScheduleID")));
                    if (schedule == null || (!unpublished && Col(schedule, "PublishDateTimeUTC").Length == 0)) continue;
                    XElement row = new XElement(interval);
                    foreach (string a in new[] { "ScheduleName", "PublishDateTimeUTC", "ScheduleStartTimeUTC", "ScheduleStopTimeUTC" })
                        row.SetAttributeValue(a, Col(schedule, a));
                    rows.Add(row);
                }
            rows.Sort((a, b) => Date(Col(a, "ScheduleIntervalStartTimeUTC")).CompareTo(Date(Col(b, "ScheduleIntervalStartTimeUTC"))));
            DataSet set = Parameters(v, 6, new Dictionary<int, string> { { 5, rows.Count.ToString(CultureInfo.InvariantCulture) } });
            AddTable(set, rows, columns);
            return set;
        }

        /// <summary>The search of adherence exceptions: empty text and -1 match anything.</summary>
        private bool RtaMatches(XElement r, IList<string> v)
        {
            string agentName = string.Empty;
            XElement agent = Optimizer.Elements("Agent").FirstOrDefault(a => Same(Col(a, "AgentID"), Col(r, "AgentID")));
            if (agent != null) agentName = Col(agent, "UserName");
            DateTime start = Date(Col(r, "StartDateTimeUTC"));
            return Text(Arg(v, 0), Col(r, "SchedulingUnit")) && Text(Arg(v, 1), Col(r, "Shift"))
                && (Arg(v, 2).Length == 0 || (agent != null && Col(agent, "Workgroups").Split(';').Any(w => Same(w.Trim(), Arg(v, 2)))))
                && (Arg(v, 3).Length == 0 || agentName.IndexOf(Arg(v, 3), StringComparison.OrdinalIgnoreCase) >= 0)
                && Code(Arg(v, 4), Col(r, "ExceptionType")) && start >= Date(Arg(v, 5)) && start <= Date(Arg(v, 6))
                && Text(Arg(v, 7), Col(r, "BeforeActualActivityID")) && Text(Arg(v, 8), Col(r, "AfterActualActivityID"))
                && Code(Arg(v, 9), Col(r, "Excused")) && Code(Arg(v, 10), Col(r, "ReviewerID").Length > 0 ? "1" : "0");
        }

        private static bool Text(string wanted, string value) { return wanted.Length == 0 || Same(wanted, value); }
        private static bool Code(string wanted, string value) { return wanted.Length == 0 || wanted == "-1" || wanted == (value.Length == 0 ? "0" : value); }

        #endregion
    }
}
