// Stand-in for the vendor client SDK (PELMEDEX.IceLib): one line of a chat's history.
using System;

namespace PELMEDEX.IceLib.Interactions
{
    public class ChatText
    {
        internal ChatText(ChatMember member, string text, bool isUrl, DateTime time) { ChatMember = member; Text = text; IsUrl = isUrl; Time = time; }

        public ChatMember ChatMember { get; private set; }
        /// <summary>The text, or the address of a sent file when <see cref="IsUrl"/>.</summary>
        public string Text { get; private set; }
        public bool IsUrl { get; private set; }
        public DateTime Time { get; private set; }
    }
}
