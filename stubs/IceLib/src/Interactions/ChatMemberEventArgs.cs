// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a chat member joined, left, or changed (started or stopped typing).
using System;

namespace PELMEDEX.IceLib.Interactions
{
    public class ChatMemberEventArgs : EventArgs
    {
        internal ChatMemberEventArgs(ChatMember member) { ChatMember = member; }

        public ChatMember ChatMember { get; private set; }
    }
}
