// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the outcome of a sidebar chat request: the new chat, or the server's error.
using System;
using System.ComponentModel;

namespace PELMEDEX.IceLib.Interactions
{
    public class CreateSidebarChatCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal CreateSidebarChatCompletedEventArgs(InteractionId sidebarChatId, Exception error, object userState) : base(error, false, userState) { m_SidebarChatId = sidebarChatId; }

        private readonly InteractionId m_SidebarChatId;

        public InteractionId SidebarChatId { get { RaiseExceptionIfNecessary(); return m_SidebarChatId; } }
    }
}
