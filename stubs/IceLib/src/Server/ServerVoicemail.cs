// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): a voicemail left for a user.
using System;

namespace PELMEDEX.IceLib.Server
{
    public class ServerVoicemail
    {
        public string Id, UserId, From, Subject, File;
        public DateTime Received;
        public int Duration;
        public bool Played;
        /// <summary>The station or number it was last played to (empty: the PC).</summary>
        public string PlayedTo;
        public override string ToString() { return Id + " for " + UserId + " from " + From; }
    }
}
