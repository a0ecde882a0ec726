// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a chat on the stand-in server: its members, what they write, who is typing.
// While watched (ChatStartWatchingAsync) it compares each server change of the chat with what it saw last and raises the events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class ChatInteraction : Interaction
    {
        private static readonly string[] s_ChatAttributes = { InteractionAttributeName.State, InteractionAttributeName.StateDescription, InteractionAttributeName.RemoteName,
            ChatInteractionAttributeName.ParentConferenceId, InteractionAttributeName.ConferenceId };
        private readonly object m_Lock = new object();
        private bool m_Watching;
        private int m_Lines;
        private List<ChatMember> m_Members = new List<ChatMember>();

        public ChatInteraction(InteractionsManager manager, InteractionId id) : base(manager, id) { }

        public event EventHandler<ChatUpdateEventArgs> TextAdded;
        public event EventHandler<ChatUpdateEventArgs> UrlAdded;
        public event EventHandler<ChatMemberEventArgs> ChatMemberAdded;
        public event EventHandler<ChatMemberEventArgs> ChatMemberRemoved;
        public event EventHandler<ChatMemberEventArgs> ChatMemberChanged;
        public event EventHandler<ChatMemberEventArgs> TypingChanged;

        /// <summary>Members as the server has them now; the user's own entry is <see cref="ChatMemberType.Myself"/>.</summary>
        public ReadOnlyCollection<ChatMember> GetMembers()
        {
            InteractionsManager.Session.CheckSession();
            string typing = "," + GetWatchedStringAttribute(StandInServer.ChatTypingAttribute) + ",";
            return StandInServer.Instance.ChatMembers(InteractionId.Id).Select(m => new ChatMember(
                m[0] == "E" ? ChatMemberType.External : string.Equals(m[1], Me, StringComparison.OrdinalIgnoreCase) ? ChatMemberType.Myself : ChatMemberType.Internal,
                m[1], m[2], new InteractionId(long.Parse(m[3])), typing.IndexOf("," + (m[0] == "E" ? m[2] : m[1]) + ",", StringComparison.OrdinalIgnoreCase) >= 0)).ToList().AsReadOnly();
        }

        /// <summary>Everything written in the chat so far, oldest first.</summary>
        public ReadOnlyCollection<ChatText> GetHistory()
        {
            InteractionsManager.Session.CheckSession();
            return Lines(StandInServer.Instance.ChatTranscript(InteractionId.Id), GetMembers()).AsReadOnly();
        }

        private static List<ChatText> Lines(IEnumerable<ServerChatText> transcript, IList<ChatMember> members)
        {
            return transcript.Select(t => new ChatText(members.FirstOrDefault(m => t.UserId.Length > 0 ? string.Equals(m.UserId, t.UserId, StringComparison.OrdinalIgnoreCase)
                : m.ChatMemberType == ChatMemberType.External && m.DisplayName == t.Name) ?? new ChatMember(t.UserId.Length > 0 ? ChatMemberType.Internal : ChatMemberType.External,
                t.UserId, t.Name, null, false), t.Text, t.IsUrl, t.Time)).ToList();
        }

        public void ChatStartWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            Run(() =>
            {
                StartWatching(s_ChatAttributes);
                lock (m_Lock)
                {
                    if (!m_Watching) StandInServer.Instance.Changed += OnChatChanged;
                    m_Watching = true;
                    m_Lines = StandInServer.Instance.ChatTranscript(InteractionId.Id).Count;
                    m_Members = GetMembers().ToList();
                }
            }, completed, userState);
        }

        public void ChatStopWatchingAsync(AsyncCompletedEventHandler completed, object userState)
        {
            Run(() =>
            {
                lock (m_Lock) { StandInServer.Instance.Changed -= OnChatChanged; m_Watching = false; }
                StopWatching();
            }, completed, userState);
        }

        public void SendTextAsync(string text, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() => StandInServer.Instance.AddChatText(InteractionId.Id, Me, null, text, false), completed, userState);
        }

        public void SetTypingIndicatorAsync(bool typing, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() => StandInServer.Instance.SetChatTyping(InteractionId.Id, Me, typing), completed, userState);
        }

        /// <summary>Brings other chats (their members and lines) into this one.</summary>
        public void AddMembersAsync(InteractionId[] interactionIds, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() => StandInServer.Instance.MergeChats(InteractionId.Id, interactionIds.Select(i => i.Id)), completed, userState);
        }

        public void AddUserAsync(string userId, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() => StandInServer.Instance.AddChatUser(InteractionId.Id, userId), completed, userState);
        }

        /// <summary>Offers a local file to the chat's outside party: the chat gets a line with the file's address.</summary>
        public void SendFileAsync(string fileName, AsyncCompletedEventHandler completed, object userState)
        {
            Run(() =>
            {
                if (!File.Exists(fileName)) throw new IceLibException("The file '" + fileName + "' does not exist.");
                if (!GetMembers().Any(m => m.ChatMemberType == ChatMemberType.External)) throw new IceLibException("Files can be sent to outside parties only.");
                StandInServer.Instance.AddChatText(InteractionId.Id, Me, null, new Uri(Path.GetFullPath(fileName)).AbsoluteUri, true);
            }, completed, userState);
        }

        /// <summary>Raises the events for what changed: new lines (text by others, file addresses by anyone), members and typing.</summary>
        private void OnChatChanged(object sender, ServerEventArgs e)
        {
            ServerInteraction si = e.Item as ServerInteraction;
            if (si == null || si.Id != InteractionId.Id || e.Change != ServerChange.InteractionChanged) return;
            List<ChatText> added;
            List<ChatMember> before, now;
            lock (m_Lock)
            {
                if (!m_Watching) return;
                now = GetMembers().ToList();
                List<ServerChatText> transcript = StandInServer.Instance.ChatTranscript(InteractionId.Id);
                added = Lines(transcript.Skip(m_Lines), now);
                m_Lines = transcript.Count;
                before = m_Members;
                m_Members = now;
            }
            foreach (ChatMember m in now.Where(m => !before.Exists(b => b.Key == m.Key))) Raise(ChatMemberAdded, m);
            foreach (ChatMember m in before.Where(b => !now.Exists(m => m.Key == b.Key))) Raise(ChatMemberRemoved, m);
            foreach (ChatMember m in now.Where(m => before.Exists(b => b.Key == m.Key && b.IsTyping != m.IsTyping))) { Raise(TypingChanged, m); Raise(ChatMemberChanged, m); }
            foreach (ChatText t in added)
            {
                EventHandler<ChatUpdateEventArgs> h = t.IsUrl ? UrlAdded : t.ChatMember.ChatMemberType == ChatMemberType.Myself ? null : TextAdded;
                if (h != null) h(this, new ChatUpdateEventArgs(t));
            }
        }

        private void Raise(EventHandler<ChatMemberEventArgs> h, ChatMember m) { if (h != null) h(this, new ChatMemberEventArgs(m)); }
    }
}
