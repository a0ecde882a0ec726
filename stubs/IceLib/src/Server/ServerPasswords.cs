// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): password rules and password changes. The rules are the
// data file's <PasswordPolicy minimumLength= minimumAge= maximumAge= nagPeriod= uniqueness= sequentialDigits= /> (absent:
// no rules). A user's password age counts in days from <User passwordSet="yyyy-MM-dd"> (absent: never changed, first
// logon); mustChangePassword="true" forces a change. A change checks the old password and the rules and writes the new
// password into the data file. When the file changes, Changed reports each logged-on user whose password has now
// expired (QueueId Expired) or entered the warning period (QueueId Nag).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PELMEDEX.IceLib.Connection.Extensions;

namespace PELMEDEX.IceLib.Server
{
    public class ServerPasswords
    {
        public const string Expired = "Expired", Nag = "Nag";
        private static readonly object s_Lock = new object();
        private static ServerPasswords s_Instance;
        private readonly Dictionary<string, string> m_State = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly FileSystemWatcher m_Watcher;

        public ServerPasswords(StandInServer server)
        {
            Server = server;
            foreach (ServerUser u in server.Data.Users.ToList()) m_State[u.Id] = State(u.Id);
            m_Watcher = new FileSystemWatcher(Path.GetDirectoryName(server.DataFile), Path.GetFileName(server.DataFile));
            m_Watcher.Changed += delegate { try { Check(); } catch (Exception e) { Tracing.TraceException(e, "Password check"); } };
            m_Watcher.EnableRaisingEvents = true;
        }

        public static ServerPasswords Instance { get { lock (s_Lock) return s_Instance ?? (s_Instance = new ServerPasswords(StandInServer.Instance)); } }

        public StandInServer Server { get; private set; }
        public event EventHandler<ServerEventArgs> Changed;

        private XDocument Load()
        {
            for (int i = 0; ; i++)
            {
                try { return ServerData.Read(Server.DataFile); }
                catch (IOException) { if (i > 10) throw; System.Threading.Thread.Sleep(100); }
            }
        }

        private static XElement UserElement(XDocument doc, string userId)
        {
            return doc.Root.Elements("Users").Elements("User").FirstOrDefault(x => string.Equals(ServerData.AttributeValue(x, "id"), userId, StringComparison.OrdinalIgnoreCase));
        }

        private static int IntAttribute(XElement e, string name) { return e == null ? 0 : int.Parse(ServerData.AttributeValue(e, name, "0"), CultureInfo.InvariantCulture); }

        public PasswordPolicy Policy(string userId)
        {
            XDocument doc = Load();
            XElement p = doc.Root.Element("PasswordPolicy"), u = UserElement(doc, userId);
            if (u == null) throw new IceLibException("Unknown user '" + userId + "'.");
            string set = ServerData.AttributeValue(u, "passwordSet");
            return new PasswordPolicy
            {
                MinimumLength = IntAttribute(p, "minimumLength"), MinimumAge = IntAttribute(p, "minimumAge"), MaximumAge = IntAttribute(p, "maximumAge"), MaximumNagPeriod = IntAttribute(p, "nagPeriod"),
                UniquenessConstraint = IntAttribute(p, "uniqueness"), AllSequentialDigitsAllowed = p == null || ServerData.AttributeValue(p, "sequentialDigits", "true") == "true",
                MustChangePassword = ServerData.AttributeValue(u, "mustChangePassword") == "true",
                CurrentAge = set.Length == 0 ? -1 : (DateTime.Today - DateTime.ParseExact(set, "yyyy-MM-dd", CultureInfo.InvariantCulture)).Days
            };
        }

        public void SetPassword(string userId, string oldPassword, string newPassword)
        {
            lock (s_Lock)
            {
                ServerUser user = Server.FindUser(userId);
                if (user == null || user.Password != (oldPassword ?? string.Empty)) throw new IceLibException("The old password is not correct.");
                PasswordPolicy p = Policy(userId);
                if (newPassword.Length < p.MinimumLength) throw new IceLibException("The new password must have at least " + p.MinimumLength + " characters.");
                if (p.UniquenessConstraint > 0 && newPassword == user.Password) throw new IceLibException("The new password must differ from the old one.");
                if (!p.AllSequentialDigitsAllowed && newPassword.Length > 1 && newPassword.All(char.IsDigit)
                    && Enumerable.Range(1, newPassword.Length - 1).All(i => newPassword[i] - newPassword[i - 1] == 1))
                    throw new IceLibException("The new password must not be a run of sequential digits.");
                XDocument doc = Load();
                XElement u = UserElement(doc, userId);
                u.SetAttributeValue("password", newPassword);
                u.SetAttributeValue("passwordSet", DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                u.SetAttributeValue("mustChangePassword", null);
                lock (Server.SyncRoot) user.Password = newPassword;
                for (int i = 0; ; i++)
                {
                    try { doc.Save(Server.DataFile); break; }
                    catch (IOException) { if (i > 10) throw; System.Threading.Thread.Sleep(100); }
                }
            }
        }

        private string State(string userId)
        {
            PasswordPolicy p = Policy(userId);
            if (p.MaximumAge <= 0 || p.CurrentAge < 0) return null;
            return p.CurrentAge > p.MaximumAge ? Expired : p.MaximumNagPeriod > 0 && p.CurrentAge > p.MaximumAge - p.MaximumNagPeriod ? Nag : null;
        }

        private void Check()
        {
            foreach (ServerUser u in Server.Data.Users.ToList())
            {
                if (UserElement(Load(), u.Id) == null) continue;
                string s = State(u.Id), old;
                lock (m_State) { m_State.TryGetValue(u.Id, out old); m_State[u.Id] = s; }
                if (s != null && s != old && u.LoggedIn && Changed != null) Changed(this, new ServerEventArgs(ServerChange.UserStatusChanged, s, u));
            }
        }
    }
}
