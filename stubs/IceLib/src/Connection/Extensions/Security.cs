// Stand-in for the vendor client SDK (PELMEDEX.IceLib): password policy and password change of the session's user,
// answered by the stand-in server (PELMEDEX.IceLib.Server.ServerPasswords).
using System;
using System.ComponentModel;
using System.Threading;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Connection.Extensions
{
    public class Security
    {
        private readonly Session m_Session;

        public Security(Session session)
        {
            if (session == null) throw new ArgumentNullException("session");
            m_Session = session;
            ServerPasswords.Instance.Changed += OnPasswordChanged;
        }

        /// <summary>Raised when the server finds the user's password has expired.</summary>
        public event EventHandler<PasswordEventArgs> PasswordExpired;
        /// <summary>Raised when the user's password comes within the warning period before expiry.</summary>
        public event EventHandler<PasswordEventArgs> PasswordEnteredNagPeriod;

        public PasswordPolicy GetPasswordPolicy()
        {
            m_Session.CheckSession();
            return ServerPasswords.Instance.Policy(m_Session.UserId);
        }

        public void SetPassword(string oldPassword, string newPassword)
        {
            m_Session.CheckSession();
            ServerPasswords.Instance.SetPassword(m_Session.UserId, oldPassword, newPassword);
        }

        public void SetPasswordAsync(string oldPassword, string newPassword, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try { SetPassword(oldPassword, newPassword); }
                catch (Exception e) { error = e; }
                if (completed != null) completed(this, new AsyncCompletedEventArgs(error, false, userState));
            });
        }

        private void OnPasswordChanged(object sender, ServerEventArgs e)
        {
            ServerUser u = e.Item as ServerUser;
            if (u == null || m_Session.ConnectionState != ConnectionState.Up || !string.Equals(u.Id, m_Session.UserId, StringComparison.OrdinalIgnoreCase)) return;
            PasswordPolicy p = ServerPasswords.Instance.Policy(u.Id);
            PasswordEventArgs a = new PasswordEventArgs { PasswordAge = p.CurrentAge, PasswordMaxAge = p.MaximumAge, PasswordNagAge = p.MaximumNagPeriod };
            EventHandler<PasswordEventArgs> h = e.QueueId == ServerPasswords.Expired ? PasswordExpired : PasswordEnteredNagPeriod;
            if (h != null) h(this, a);
        }
    }
}
