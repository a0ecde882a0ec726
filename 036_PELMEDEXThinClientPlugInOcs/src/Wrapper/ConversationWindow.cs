namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    /// <summary>
    /// Represents conversation window
    /// </summary>
    public class ConversationWindow
        : Window
    {
        public ConversationWindow(
            CommunicatorAPI.IMessengerConversationWnd internalConversationWindow)
            : base(internalConversationWindow)
        {
            InternalConversationWindow = internalConversationWindow;
        }

        /// <summary>
        /// Kept alongside the base field so the conversation-specific interface is available
        /// without casting the base window.
        /// </summary>
        internal CommunicatorAPI.IMessengerConversationWnd InternalConversationWindow
        {
            get { return m_InternalConversationWindow; }
            private set { m_InternalConversationWindow = value; }
        }

        /// <summary>
        /// Null when the COM object lacks the advanced interface; AddContact and SendText then
        /// throw NullReferenceException.
        /// </summary>
        internal CommunicatorAPI.IMessengerConversationWndAdvanced InternalConversationWindowAdvanced
        {
            get { return InternalConversationWindow as CommunicatorAPI.IMessengerConversationWndAdvanced; }
        }

        /// <summary>
        /// Contacts
        /// </summary>
        public Contacts Contacts
        {
            get { return new Contacts(InternalConversationWindow.Contacts as CommunicatorAPI.IMessengerContacts); }
        }

        /// <summary>
        /// The history
        /// </summary>
        public string History
        {
            get { return m_InternalConversationWindow.History; }
        }


        /// <summary>
        /// Add a contact to the conversation
        /// </summary>
        /// <param name="contact">the existing contact to add</param>
        public void AddContact(Contact contact)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                this.InternalConversationWindowAdvanced.AddContact(contact.InternalContact);
            }
        }

        /// <summary>
        /// Add a contact by signin name to the conversation
        /// </summary>
        /// <param name="signinName">The signin name of the contact to add</param>
        public void AddContact(string signinName)
        {
            using (TraceTopics.OcsPlugin.scope("adding contact by name: {}", signinName))
            {
                InternalConversationWindowAdvanced.AddContact(signinName);
            }
        }

        /// <summary>
        /// Sends a text to the 'other' members of the conversation
        /// </summary>
        /// <param name="message"></param>
        public void SendText(string message)
        {
            using (TraceTopics.OcsPlugin.scope())
            {
                this.InternalConversationWindowAdvanced.SendText(message);
            }
        }

        private CommunicatorAPI.IMessengerConversationWnd m_InternalConversationWindow;
    }
}
