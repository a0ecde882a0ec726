// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the user's server-side custom profile (name/value items per namespace), kept by the stand-in server per user.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PELMEDEX.IceLib.Connection.Extensions
{
    public class CustomProfile
    {
        private static readonly Dictionary<string, object> s_Items = new Dictionary<string, object>();
        private readonly Session _session;

        public CustomProfile(Session session) { _session = session; }

        private string Key(string ns, string name) { return _session.UserId + "\n" + ns + "\n" + name; }

        /// <returns>The item, or null when the user has none under that name.</returns>
        public ProfileItem GetProfileItem(string profileNamespace, string name)
        {
            lock (s_Items) { object v; return s_Items.TryGetValue(Key(profileNamespace, name), out v) ? new ProfileItem(name, v) : null; }
        }

        public void SetProfileItem(string profileNamespace, string name, object value)
        {
            lock (s_Items) s_Items[Key(profileNamespace, name)] = value;
        }

        /// <summary>Items are stored as they are set; completes at once.</summary>
        public void FlushChangesAsync(AsyncCompletedEventHandler completedCallback, object userState)
        {
            if (completedCallback != null) completedCallback(this, new AsyncCompletedEventArgs(null, false, userState));
        }
    }
}
