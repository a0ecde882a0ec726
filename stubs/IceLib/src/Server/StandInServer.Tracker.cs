// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): the tracker (contact database) and the stored-procedure
// transactions of the transaction server. Tracker records come from the data file's <Tracker> element, one child element
// a record: its name is the kind (Individual, Organization, Location, IndividualAddress, IndividualInteractionAddress,
// TrackerAttribute, Interaction, Annotation, IndividualType, Title, …), its attributes the fields, "id" its key.
// Changes made by clients stay in memory. Transactions are answered by the procedure handlers registered by name.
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
        private XElement m_Tracker;
        private readonly Dictionary<string, Func<string, IList<string>, DataSet>> m_Procedures =
            new Dictionary<string, Func<string, IList<string>, DataSet>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The tracker records as read from the data file on first use, with the changes made since.</summary>
        private XElement Tracker
        {
            get
            {
                if (m_Tracker == null)
                {
                    XElement t = m_LastDoc == null ? null : m_LastDoc.Root.Element("Tracker");
                    m_Tracker = t == null ? new XElement("Tracker") : new XElement(t);
                    RegisterTrackerProcedures();
                }
                return m_Tracker;
            }
        }

        /// <summary>Copies of the records of one kind that match every given field (case-insensitive; null: all).</summary>
        public List<XElement> TrackerRecords(string kind, IDictionary<string, string> match = null)
        {
            lock (SyncRoot)
                return Tracker.Elements(kind).Where(e => match == null || match.All(m => Same(ServerData.AttributeValue(e, m.Key), m.Value ?? string.Empty)))
                    .Select(e => new XElement(e)).ToList();
        }

        public XElement TrackerRecord(string kind, string id)
        {
            return TrackerRecords(kind, new Dictionary<string, string> { { "id", id } }).FirstOrDefault();
        }

        /// <summary>Adds a record and returns its new id (the next number after the highest of that kind).</summary>
        public string TrackerAdd(string kind, IDictionary<string, string> fields)
        {
            lock (SyncRoot)
            {
                long max = 0, n;
                foreach (XElement e in Tracker.Elements(kind))
                    if (long.TryParse(ServerData.AttributeValue(e, "id"), NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) max = Math.Max(max, n);
                string id = (max + 1).ToString(CultureInfo.InvariantCulture);
                XElement r = new XElement(kind, new XAttribute("id", id));
                Tracker.Add(r);
                Set(r, fields);
                return id;
            }
        }

        /// <summary>Changes the given fields of a record; false if there is no such record.</summary>
        public bool TrackerUpdate(string kind, string id, IDictionary<string, string> fields)
        {
            lock (SyncRoot)
            {
                XElement r = Tracker.Elements(kind).FirstOrDefault(e => Same(ServerData.AttributeValue(e, "id"), id));
                if (r == null) return false;
                Set(r, fields);
                return true;
            }
        }

        /// <summary>Removes the records of a kind that match every given field; returns how many went.</summary>
        public int TrackerDelete(string kind, IDictionary<string, string> match)
        {
            lock (SyncRoot)
            {
                List<XElement> gone = Tracker.Elements(kind).Where(e => match.All(m => Same(ServerData.AttributeValue(e, m.Key), m.Value ?? string.Empty))).ToList();
                gone.ForEach(e => e.Remove());
                return gone.Count;
            }
        }

        private static void Set(XElement r, IDictionary<string, string> fields)
        {
            foreach (KeyValuePair<string, string> f in fields)
                if (f.Key != "id") r.SetAttributeValue(f.Key, f.Value);
        }

        /// <summary>Registers the handler of a stored procedure: it gets the provider and the parameter values, and returns the result set.</summary>
        public void RegisterProcedure(string procedureName, Func<string, IList<string>, DataSet> handler)
        {
            lock (SyncRoot) m_Procedures[procedureName] = handler;
        }

        /// <summary>Runs a stored-procedure transaction; an unknown procedure fails with an IceLibException.</summary>
        public DataSet ExecuteTransaction(string provider, string procedureName, IList<string> values)
        {
            Func<string, IList<string>, DataSet> handler;
            lock (SyncRoot)
            {
                XElement unused = Tracker;
                if (!m_Procedures.TryGetValue(procedureName ?? string.Empty, out handler))
                    throw new IceLibException(string.Format(CultureInfo.InvariantCulture, "Procedure '{0}' is not known to provider '{1}'.", procedureName, provider));
            }
            return handler(provider, values);
        }

        private void RegisterTrackerProcedures()
        {
            m_Procedures["SearchRelatedInteractions"] = SearchRelatedInteractions;
            RegisterOptimizerProcedures();
        }

        /// <summary>SearchRelatedInteractions: one string of clauses (ExtIndivID="…";ExtOrgID="…";ExtLocID="…";ICUserIndivID="…";
        /// MaxRows=n;AllowPrivateIntx=0/1;IsTrackerAdmin=0/1;DATETIMERANGE=[from,to];SEARCHBYINTERNALINDIV=1). Answers a status table and a
        /// results table whose first row holds the column names, then one 22-column row per <Interaction> record.</summary>
        private DataSet SearchRelatedInteractions(string provider, IList<string> values)
        {
            string input = values.Count > 0 ? values[0] ?? string.Empty : string.Empty;
            Dictionary<string, string> c = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string clause in input.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = clause.IndexOf('=');
                if (eq > 0) c[clause.Substring(0, eq).Trim()] = clause.Substring(eq + 1).Trim().Trim('"');
            }
            string v;
            DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
            if (c.TryGetValue("DATETIMERANGE", out v))
            {
                string[] range = v.Trim('[', ']').Split(',');
                from = DateTime.Parse(range[0], CultureInfo.InvariantCulture);
                to = DateTime.Parse(range[1], CultureInfo.InvariantCulture);
            }
            int max = c.TryGetValue("MaxRows", out v) ? int.Parse(v, CultureInfo.InvariantCulture) : int.MaxValue;
            bool allowPrivate = c.TryGetValue("AllowPrivateIntx", out v) && v == "1";
            string[] columns = { "InteractionId", "ExternalName", "ExternalIndivID", "ExternalRole", "InternalName", "InternalIndivID", "InternalRole",
                "OrganizationName", "OrganizationID", "LocationName", "LocationID", "WrapupCode", "AccountCode", "StartDateTimeUTC", "Duration",
                "InteractionType", "HasNotes", "RecordingID", "HasSurvey", "SurveyScore", "SurveyMinScore", "SurveyMaxScore" };
            DataSet set = new DataSet();
            DataTable status = set.Tables.Add("Status");
            status.Columns.Add("Result");
            DataTable results = set.Tables.Add("Results");
            foreach (string col in columns) results.Columns.Add(col);
            results.Rows.Add(columns);
            lock (SyncRoot)
            {
                // SEARCHBYINTERNALINDIV=1: the individual searched for is a user (the interaction's internal party).
                string party = c.TryGetValue("SEARCHBYINTERNALINDIV", out v) && v == "1" ? "InternalIndividualId" : "IndividualId";
                string viewer = c.TryGetValue("ICUserIndivID", out v) ? v : string.Empty;
                // Without AllowPrivateIntx the viewer sees only the interactions it took part in.
                IEnumerable<XElement> found = Tracker.Elements("Interaction").Where(i =>
                    Matches(c, "ExtIndivID", i, party) && Matches(c, "ExtOrgID", i, "OrganizationId") && Matches(c, "ExtLocID", i, "LocationId")
                    && (allowPrivate || Same(ServerData.AttributeValue(i, "InternalIndividualId"), viewer)));
                foreach (XElement i in found)
                {
                    DateTime start = DateTime.Parse(ServerData.AttributeValue(i, "Start", "2000-01-01T00:00:00"), CultureInfo.InvariantCulture).ToUniversalTime();
                    if (start < from || start > to) continue;
                    if (results.Rows.Count > max) break;
                    XElement ext = Tracker.Elements("Individual").FirstOrDefault(e => Same(ServerData.AttributeValue(e, "id"), ServerData.AttributeValue(i, "IndividualId")));
                    XElement intl = Tracker.Elements("Individual").FirstOrDefault(e => Same(ServerData.AttributeValue(e, "id"), ServerData.AttributeValue(i, "InternalIndividualId")));
                    XElement org = Tracker.Elements("Organization").FirstOrDefault(e => Same(ServerData.AttributeValue(e, "id"), ServerData.AttributeValue(i, "OrganizationId")));
                    XElement loc = Tracker.Elements("Location").FirstOrDefault(e => Same(ServerData.AttributeValue(e, "id"), ServerData.AttributeValue(i, "LocationId")));
                    string id = ServerData.AttributeValue(i, "id");
                    bool notes = Tracker.Elements("Annotation").Any(a => Same(ServerData.AttributeValue(a, "InteractionId"), id));
                    results.Rows.Add(id, FullName(ext), ServerData.AttributeValue(i, "IndividualId"), ServerData.AttributeValue(i, "Role", "1"), FullName(intl), ServerData.AttributeValue(i, "InternalIndividualId"),
                        ServerData.AttributeValue(i, "InternalRole", "2"), org == null ? "" : ServerData.AttributeValue(org, "Name"), ServerData.AttributeValue(i, "OrganizationId"), loc == null ? "" : ServerData.AttributeValue(loc, "Name"),
                        ServerData.AttributeValue(i, "LocationId"), ServerData.AttributeValue(i, "WrapupCode"), ServerData.AttributeValue(i, "AccountCode"), start.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                        ServerData.AttributeValue(i, "Duration", "0"), ServerData.AttributeValue(i, "Type", "0"), notes ? "1" : "0", ServerData.AttributeValue(i, "RecordingId"),
                        ServerData.AttributeValue(i, "SurveyScore").Length > 0 ? "1" : "0", ServerData.AttributeValue(i, "SurveyScore"), ServerData.AttributeValue(i, "SurveyMin"), ServerData.AttributeValue(i, "SurveyMax"));
                }
            }
            status.Rows.Add((results.Rows.Count - 1).ToString(CultureInfo.InvariantCulture));
            return set;
        }

        private static bool Matches(Dictionary<string, string> clauses, string clause, XElement record, string field)
        {
            string v;
            return !clauses.TryGetValue(clause, out v) || v.Length == 0 || Same(ServerData.AttributeValue(record, field), v);
        }

        /// <summary>A tracker individual's display name: first and last name, else its display name.</summary>
        internal static string FullName(XElement individual)
        {
            if (individual == null) return string.Empty;
            string name = (ServerData.AttributeValue(individual, "FirstName") + " " + ServerData.AttributeValue(individual, "LastName")).Trim();
            return name.Length > 0 ? name : ServerData.AttributeValue(individual, "DisplayName");
        }
    }
}
