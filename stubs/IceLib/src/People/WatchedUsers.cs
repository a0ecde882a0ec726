// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the set of watched users that UserStatusList and
// FilteredStatusMessageList keep current from the stand-in server.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.People
{
    internal static class WatchedUsers
    {
        /// <summary>On a worker thread: adds and removes watched users (replace drops all others first), following the
        /// server's changes with onChanged; an unknown user or a closed session completes with an error.</summary>
        internal static void ChangeAsync(object sender, Session session, HashSet<string> watched, EventHandler<ServerEventArgs> onChanged,
            string[] usersToAdd, string[] usersToRemove, bool replace, AsyncCompletedEventHandler completed, object userState)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try
                {
                    session.CheckSession();
                    foreach (string id in usersToAdd ?? new string[0])
                        if (StandInServer.Instance.FindUser(id) == null) throw new IceLibException("Unknown user '" + id + "'.");
                    lock (watched)
                    {
                        StandInServer.Instance.Changed -= onChanged; StandInServer.Instance.Changed += onChanged;
                        if (replace) watched.Clear();
                        if (usersToAdd != null) watched.UnionWith(usersToAdd);
                        if (usersToRemove != null) watched.ExceptWith(usersToRemove);
                    }
                }
                catch (Exception e) { error = e; }
                if (completed != null) completed(sender, new AsyncCompletedEventArgs(error, false, userState));
            });
        }
    }
}
