// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a change of a user's status sent to the stand-in server. A forward
// status needs a forward number with a digit. The notes and forward number are kept as the user's previous info of that status.
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    public class UserStatusUpdate
    {
        private readonly PeopleManager m_Manager;

        /// <summary>An update of the session user's status.</summary>
        public UserStatusUpdate(PeopleManager peopleManager) : this(peopleManager, peopleManager.Session.UserId) { }

        public UserStatusUpdate(PeopleManager peopleManager, string userId)
        {
            m_Manager = peopleManager;
            UserId = userId;
        }

        public string UserId { get; private set; }
        public StatusMessageDetails StatusMessageDetails { get; set; }
        public string Notes { get; set; }
        public string ForwardNumber { get; set; }
        public DateTime? UntilDate { get; set; }
        public DateTime? UntilTime { get; set; }

        public void UpdateRequest()
        {
            m_Manager.Session.CheckSession();
            if (StatusMessageDetails == null) throw new IceLibException("No status to set.");
            StandInServer server = StandInServer.Instance;
            ServerStatus status = server.FindStatus(StatusMessageDetails.Id);
            ServerUser u = server.FindUser(UserId);
            if (status == null || u == null) throw new IceLibException("Unknown " + (u == null ? "user '" + UserId : "status '" + StatusMessageDetails.Id) + "'.");
            if (status.IsForward && (ForwardNumber ?? "").All(c => !char.IsDigit(c)))
                throw new IceLibException("The forward number '" + ForwardNumber + "' is not valid.");
            lock (server.SyncRoot)
            {
                u.Notes = Notes ?? "";
                u.ForwardNumber = ForwardNumber ?? "";
                u.UntilDate = UntilDate;
                u.UntilTime = UntilTime;
            }
            server.SetSetting(UserId, UserStatusPreviousInfo.SettingPrefix + status.Id, (Notes ?? "") + "\n" + (ForwardNumber ?? ""));
            server.SetUserStatus(UserId, status.Id);
        }

        public void UpdateRequestAsync(AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { UpdateRequest(); }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        public override string ToString()
        {
            return UserId + ": " + (StatusMessageDetails == null ? "" : StatusMessageDetails.Id) + " notes='" + Notes + "' forward='" + ForwardNumber + "' until " + UntilDate + " " + UntilTime;
        }
    }
}
