// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a member wrote text (or sent a file's address) to a chat.
using System;

namespace PELMEDEX.IceLib.Interactions
{
    public class ChatUpdateEventArgs : EventArgs
    {
        internal ChatUpdateEventArgs(ChatText line) { ChatMember = line.ChatMember; Text = line.IsUrl ? string.Empty : line.Text; Url = line.IsUrl ? line.Text : string.Empty; }

        public ChatMember ChatMember { get; private set; }
        public string Text { get; private set; }
        public string Url { get; private set; }
    }
}
