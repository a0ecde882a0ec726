// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): custom buttons and wrap-up settings re-read from the data file, and
// reverse whitepages: an incoming call gets the directory contacts whose phone numbers match its remote number (attribute
// Eic_TrackerRWPInfo); a contact an interaction was resolved to becomes the definitive match for that number.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public partial class StandInServer
    {
        private readonly Dictionary<string, string> m_ResolvedNumbers = new Dictionary<string, string>();

        private void MergePeople(ServerData old, ServerData file)
        {
            foreach (ServerWorkgroup f in file.Workgroups)
            {
                ServerWorkgroup w = FindWorkgroup(f.Id);
                w.WrapUpActive = f.WrapUpActive; w.WrapUpTimeout = f.WrapUpTimeout; w.WrapUpCodes = f.WrapUpCodes;
            }
            bool same = old.CustomButtons.Count == file.CustomButtons.Count && old.CustomButtons.Zip(file.CustomButtons, XNode.DeepEquals).All(b => b);
            Data.CustomButtons = file.CustomButtons;
            if (!same) Raise(ServerChange.CustomButtonsChanged, null, file.CustomButtons);
        }

        /// <summary>The custom buttons a user may use (attribute users: comma-separated ids, empty for everyone).</summary>
        public List<XElement> CustomButtonsOf(string userId)
        {
            lock (SyncRoot)
                return Data.CustomButtons.Where(b => ServerData.AttributeValue(b, "users").Length == 0
                    || ServerData.AttributeValue(b, "users").Split(',').Any(u => Same(u.Trim(), userId))).ToList();
        }

        private void AddReverseWhitepages(ServerInteraction i)
        {
            string number;
            if (i.Attributes.ContainsKey("Eic_TrackerRWPInfo") || !i.Attributes.TryGetValue("Eic_RemoteTn", out number) || Digits(number).Length == 0) return;
            string resolved = m_ResolvedNumbers.Where(r => SameNumber(r.Key, number)).Select(r => r.Value).FirstOrDefault();
            XElement set = new XElement("RWPResultSet");
            foreach (ServerDirectory d in Data.Directories)
                foreach (ServerContact c in d.Contacts.Where(c => c.Fields.Any(f => (f.Key.IndexOf("Phone", StringComparison.OrdinalIgnoreCase) >= 0 || Same(f.Key, "Extension")) && SameNumber(f.Value, number))))
                {
                    string name = c["DisplayName"].Length > 0 ? c["DisplayName"] : (c["FirstName"] + " " + c["LastName"]).Trim();
                    set.Add(new XElement("Result", new XAttribute("IndividualId", c.Id), new XAttribute("FirstName", c["FirstName"]), new XAttribute("MiddleName", c["MiddleName"]),
                        new XAttribute("LastName", c["LastName"]), new XAttribute("DisplayName", name), new XAttribute("OrganizationId", c["CompanyName"]),
                        new XAttribute("LocationId", c["City"]), new XAttribute("IsPrivate", "false"), new XAttribute("IsDefinitive", c.Id == resolved ? "true" : "false")));
                }
            if (set.HasElements) i.Attributes["Eic_TrackerRWPInfo"] = set.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>Records that an interaction's caller is the given contact; with <paramref name="definitive"/> later calls from the
        /// same number resolve to that contact at once.</summary>
        public void ResolveInteraction(long id, string individualId, bool definitive)
        {
            Run(() =>
            {
                ServerInteraction i = Get(id);
                string number;
                if (definitive && i.Attributes.TryGetValue("Eic_RemoteTn", out number) && Digits(number).Length > 0) m_ResolvedNumbers[Digits(number)] = individualId;
                i.Attributes["Eic_TrackerResolvedIndividualId"] = individualId ?? string.Empty;
                Touch(i);
            });
        }

        private static string Digits(string number) { return new string((number ?? string.Empty).Where(char.IsDigit).ToArray()); }

        /// <summary>Numbers match when their digits are equal, or one ends with the other (at least 7 digits: a number without its country/area code).</summary>
        private static bool SameNumber(string a, string b)
        {
            string x = Digits(a), y = Digits(b);
            if (x.Length == 0 || y.Length == 0) return false;
            if (x.Length < y.Length) { string t = x; x = y; y = t; }
            return x == y || (y.Length >= 7 && x.EndsWith(y, StringComparison.Ordinal));
        }
    }
}
