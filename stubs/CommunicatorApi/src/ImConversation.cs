// Stand-in for a conversation (or phone) window of the IM client (CommunicatorAPI interop): its people, the text sent
// in it and its place on the screen, held in memory; no window is drawn.
using System.Collections.Generic;
using System.Text;
using CommunicatorAPI;

namespace Interop.CommunicatorAPI
{
    public class ImConversation : IMessengerConversationWnd, IMessengerConversationWndAdvanced
    {
        private readonly ImClient m_Client;
        private readonly List<ImContact> m_Contacts = new List<ImContact>();
        private readonly StringBuilder m_History = new StringBuilder();

        internal ImConversation(ImClient client, CONVERSATION_TYPE type, string subject)
        {
            m_Client = client;
            Type = type;
            Subject = subject;
            Width = 400;
            Height = 300;
        }

        public CONVERSATION_TYPE Type { get; private set; }
        public string Subject { get; private set; }
        public bool Visible { get; private set; }
        public bool IsClosed { get; private set; }
        /// <summary>
        /// Always 0 in this stub, since it draws no window; the real conversation window returns
        /// its window handle here.
        /// </summary>
        public int HWND { get { return 0; } }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public object Contacts { get { lock (m_Contacts) return new ImContactList(m_Contacts); } }

        public string History { get { lock (m_History) return m_History.ToString(); } }

        public void AddContact(object vContact)
        {
            ImContact contact = vContact as ImContact ?? m_Client.Resolve((string)vContact);
            lock (m_Contacts) { if (m_Contacts.Contains(contact)) return; m_Contacts.Add(contact); }
            m_Client.Raise(m => m.RaiseIMWindowContactAdded(contact, this));
        }

        public void SendText(string bstrTextMessage)
        {
            lock (m_History) m_History.Append(m_Client.Self.FriendlyName).Append(": ").Append(bstrTextMessage).Append("\r\n");
        }

        public void Show() { Visible = true; }

        public void Close()
        {
            if (IsClosed) return;
            IsClosed = true;
            Visible = false;
            m_Client.Raise(m => m.RaiseIMWindowDestroyed(this));
        }
    }
}
