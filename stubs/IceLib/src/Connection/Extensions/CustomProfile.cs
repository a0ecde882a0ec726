// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the user's server-side custom profile (name/value items per namespace), kept by the stand-in server per user (serializable items also in its settings file, so they outlive the client).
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
            lock (s_Items)
            {
                object v;
                if (!s_Items.TryGetValue(Key(profileNamespace, name), out v))
                {
                    // Not read yet in this process: the server keeps serializable items in the user's profile.
                    string[] kept;
                    if (!Server.StandInServer.Instance.GetProfile(_session.UserId, new[] { Path(profileNamespace, name) }).TryGetValue(Path(profileNamespace, name), out kept)) return null;
                    using (var s = new System.IO.MemoryStream(Convert.FromBase64String(kept[0])))
                        s_Items[Key(profileNamespace, name)] = v = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(s);
                }
                return new ProfileItem(name, v);
            }
        }

        private static string Path(string ns, string name) { return "CustomProfile/" + ns + "/" + name; }

        public void SetProfileItem(string profileNamespace, string name, object value)
        {
            lock (s_Items) s_Items[Key(profileNamespace, name)] = value;
            if (value == null || !value.GetType().IsSerializable) return; // kept for this process only
            using (var s = new System.IO.MemoryStream())
            {
                try { new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(s, value); }
                catch (System.Runtime.Serialization.SerializationException) { return; } // a member is not serializable: this process only
                Server.StandInServer.Instance.SetProfile(_session.UserId, Path(profileNamespace, name), new[] { Convert.ToBase64String(s.ToArray()) });
            }
        }

        /// <summary>Items are stored as they are set; completes at once.</summary>
        public void FlushChangesAsync(AsyncCompletedEventHandler completedCallback, object userState)
        {
            if (completedCallback != null) completedCallback(this, new AsyncCompletedEventArgs(null, false, userState));
        }
    }
}
