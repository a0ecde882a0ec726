// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): one line of a chat's transcript: who wrote it (a user id, or empty
// for the outside party), the name shown, the text (or the address of a sent file) and when.
using System;

namespace PELMEDEX.IceLib.Server
{
    public class ServerChatText
    {
        public string UserId = string.Empty;
        public string Name = string.Empty;
        public string Text = string.Empty;
        public bool IsUrl;
        public DateTime Time = DateTime.Now;
    }
}
