// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a conference of interactions on the stand-in server.
using System;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class InteractionConference
    {
        public InteractionConference(InteractionsManager manager, InteractionType type, ConferenceId conferenceId)
        {
            InteractionsManager = manager;
            InteractionType = type;
            ConferenceId = conferenceId;
        }

        public InteractionsManager InteractionsManager { get; private set; }
        public InteractionType InteractionType { get; private set; }
        public ConferenceId ConferenceId { get; private set; }

        /// <summary>Opens a chat between this user and the users of the conference's other parties (its parent is the conference).</summary>
        public void CreateSidebarChatAsync(EventHandler<CreateSidebarChatCompletedEventArgs> completed, object userState)
        {
            InteractionId chat = null;
            Exception error = null;
            try
            {
                InteractionsManager.Session.CheckSession();
                chat = new InteractionId(StandInServer.Instance.CreateSidebarChat((int)ConferenceId.Id, InteractionsManager.Session.UserId).Id);
            }
            catch (IceLibException e) { error = e; }
            if (completed != null) completed(this, new CreateSidebarChatCompletedEventArgs(chat, error, userState));
            else if (error != null) throw error;
        }
    }
}
