// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): chats (members, transcript, typing), callbacks, sidebar chats
// and supervisors' answers to help requests. In the data file a chat's <Text from="name">...</Text> children are what its
// outside party writes; text added to the file later arrives as new lines. <HelpResponses><HelpResponse user supervisor
// willHelp text/></HelpResponses> answers the user's latest help request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace PELMEDEX.IceLib.Server
{
    public partial class StandInServer
    {
        /// <summary>Attribute holding the data file key of an interaction made from the file.</summary>
        public const string FileKeyAttribute = "Eic_DataFileKey";
        /// <summary>Extra members of a chat, one a line: "I|userId|name|interactionId" (users) or "E||name|interactionId" (outside parties).</summary>
        public const string ChatMembersAttribute = "Eic_ChatMembers";
        /// <summary>Members typing now (user ids, or names of outside parties), comma separated.</summary>
        public const string ChatTypingAttribute = "Eic_ChatTyping";

        private ServerInteraction LiveChat(long id)
        {
            ServerInteraction i = Live(id);
            return i.Kind == InteractionKind.Chat ? i : Fail<ServerInteraction>("Interaction " + id + " is not a chat.");
        }

        /// <summary>The chat's members: its outside party, the user it is connected to and those added since (kind, user id, name, interaction).</summary>
        public List<string[]> ChatMembers(long id)
        {
            lock (SyncRoot)
            {
                ServerInteraction i = Get(id);
                List<string[]> list = new List<string[]>();
                string remote = i["Eic_RemoteName"].Length > 0 ? i["Eic_RemoteName"] : i["Eic_RemoteAddress"];
                if (remote.Length > 0 && i["Eic_RemoteId"].Length == 0) list.Add(new[] { "E", string.Empty, remote, i.Id.ToString() });
                else if (FindUser(i["Eic_RemoteId"]) != null) list.Add(new[] { "I", FindUser(i["Eic_RemoteId"]).Id, FindUser(i["Eic_RemoteId"]).DisplayName, i.Id.ToString() });
                ServerUser u = FindUser(i["Eic_UserName"]);
                if (u != null) list.Add(new[] { "I", u.Id, u.DisplayName, i.Id.ToString() });
                foreach (string line in i[ChatMembersAttribute].Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] m = line.Split('|');
                    if (!list.Exists(x => x[0] == m[0] && (m[0] == "I" ? Same(x[1], m[1]) : x[2] == m[2]))) list.Add(m);
                }
                return list;
            }
        }

        public List<ServerChatText> ChatTranscript(long id)
        {
            lock (SyncRoot) return Get(id).Transcript.ToList();
        }

        /// <summary>A member writes to the chat (a user by id; the outside party with an empty user id); writing ends the member's typing.</summary>
        public void AddChatText(long id, string userId, string name, string text, bool isUrl)
        {
            Run(() =>
            {
                ServerInteraction i = LiveChat(id);
                if (!string.IsNullOrEmpty(userId)) name = User(userId).DisplayName;
                i.Transcript.Add(new ServerChatText { UserId = userId ?? string.Empty, Name = name ?? string.Empty, Text = text ?? string.Empty, IsUrl = isUrl });
                SetTyping(i, string.IsNullOrEmpty(userId) ? name : userId, false);
                Touch(i);
            });
        }

        public void SetChatTyping(long id, string member, bool on)
        {
            Run(() => { ServerInteraction i = LiveChat(id); SetTyping(i, member, on); Touch(i); });
        }

        private static void SetTyping(ServerInteraction i, string member, bool on)
        {
            List<string> typing = i[ChatTypingAttribute].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Where(m => !Same(m, member)).ToList();
            if (on) typing.Add(member);
            i.Attributes[ChatTypingAttribute] = string.Join(",", typing.ToArray());
        }

        /// <summary>Invites a user: the user becomes a member and the chat alerts on the user's queue too.</summary>
        public void AddChatUser(long id, string userId)
        {
            Run(() =>
            {
                ServerInteraction i = LiveChat(id);
                ServerUser u = User(userId);
                if (!ChatMembers(id).Exists(m => m[0] == "I" && Same(m[1], u.Id)))
                    i.Attributes[ChatMembersAttribute] = i[ChatMembersAttribute] + "I|" + u.Id + "|" + u.DisplayName + "|" + i.Id + "\n";
                Place(i, u.QueueId);
                Touch(i);
            });
        }

        /// <summary>Brings other chats into this one: their members join it, their lines are appended, and they end.</summary>
        public void MergeChats(long id, IEnumerable<long> others)
        {
            Run(() =>
            {
                ServerInteraction i = LiveChat(id);
                foreach (long o in others)
                {
                    ServerInteraction c = LiveChat(o);
                    if (c == i) continue;
                    foreach (string[] m in ChatMembers(o))
                        if (!ChatMembers(id).Exists(x => x[0] == m[0] && (m[0] == "I" ? Same(x[1], m[1]) : x[2] == m[2])))
                            i.Attributes[ChatMembersAttribute] = i[ChatMembersAttribute] + string.Join("|", m) + "\n";
                    i.Transcript.AddRange(c.Transcript);
                    End(c, "I");
                }
                Touch(i);
            });
        }

        /// <summary>Makes a chat among the users of a conference's parties, connected to the asking user; it names the conference as its parent.</summary>
        public ServerInteraction CreateSidebarChat(int conferenceId, string userId)
        {
            return Run(() =>
            {
                ServerUser me = User(userId);
                List<ServerUser> users = ConferenceParties(conferenceId).Select(p => FindUser(p["Eic_UserName"])).Where(u => u != null && u != me).Distinct().ToList();
                if (users.Count == 0) throw new IceLibException("The conference " + conferenceId + " has no other user to chat with.");
                ServerInteraction chat = New(InteractionKind.Chat, "O", new Dictionary<string, string> { { "Eic_UserName", me.Id }, { "Eic_RemoteName", users[0].DisplayName },
                    { "Eic_RemoteId", users[0].Id }, { "Eic_ParentConferenceId", conferenceId.ToString() } });
                chat.State = "C";
                foreach (ServerUser u in users.Skip(1)) chat.Attributes[ChatMembersAttribute] = chat[ChatMembersAttribute] + "I|" + u.Id + "|" + u.DisplayName + "|" + chat.Id + "\n";
                Place(chat, me.QueueId);
                foreach (ServerUser u in users) Place(chat, u.QueueId);
                return chat;
            });
        }

        /// <summary>Records whether the callback reached the customer (Eic_CallbackCompletion Success or Failure).</summary>
        public void SetCallbackCompletion(long id, bool success)
        {
            Run(() =>
            {
                ServerInteraction i = Get(id);
                if (i.Kind != InteractionKind.Callback) throw new IceLibException("Interaction " + id + " is not a callback.");
                i.Attributes["Eic_CallbackCompletion"] = success ? "Success" : "Failure";
                Touch(i);
            });
        }

        /// <summary>A supervisor answers the user's latest help request (an interaction with Eic_HelpRequested from the user).</summary>
        public void AnswerHelpRequest(string userId, string supervisorId, bool willHelp, string text)
        {
            Run(() =>
            {
                ServerInteraction i = Data.Interactions.LastOrDefault(x => x["Eic_HelpRequested"].StartsWith(userId + ":", StringComparison.OrdinalIgnoreCase))
                    ?? Fail<ServerInteraction>("The user '" + userId + "' has asked for no help.");
                ServerUser s = FindUser(supervisorId);
                i.Attributes["Eic_HelpResponse"] = (willHelp ? "Yes: " : "No: ") + text;
                Touch(i);
                Raise(ServerChange.HelpResponse, userId, new ServerHelpResponse { InteractionId = i.Id, UserId = userId, Supervisor = s == null ? supervisorId : s.DisplayName, WillHelp = willHelp, Text = text ?? string.Empty });
            });
        }

        /// <summary>What the re-read file adds for chats and help requests: lines of chats (new chats' lines and lines added since) and new help responses.</summary>
        private void MergeChatFile(XDocument old, XDocument doc)
        {
            Func<XDocument, string, string, List<XElement>> all = (d, list, item) => d == null ? new List<XElement>() : d.Root.Elements(list).Elements(item).ToList();
            List<XElement> before = all(old, "Interactions", "Interaction");
            foreach (XElement e in all(doc, "Interactions", "Interaction"))
            {
                string key = ServerData.AttributeValue(e, "id", e.ToString());
                ServerInteraction i;
                lock (SyncRoot) i = Data.Interactions.Find(x => x[FileKeyAttribute] == key && x.Kind == InteractionKind.Chat && !x.IsDisconnected);
                if (i == null) continue;
                XElement o = before.Find(x => ServerData.AttributeValue(x, "id", x.ToString()) == key);
                foreach (XElement t in e.Elements("Text").Skip(o == null ? 0 : o.Elements("Text").Count()))
                    AddChatText(i.Id, null, ServerData.AttributeValue(t, "from", i["Eic_RemoteName"]), t.Value, false);
            }
            List<XElement> answered = all(old, "HelpResponses", "HelpResponse");
            foreach (XElement e in all(doc, "HelpResponses", "HelpResponse").Skip(answered.Count))
            {
                try { AnswerHelpRequest(ServerData.AttributeValue(e, "user"), ServerData.AttributeValue(e, "supervisor"), string.Equals(ServerData.AttributeValue(e, "willHelp"), "true", StringComparison.OrdinalIgnoreCase), ServerData.AttributeValue(e, "text", e.Value)); }
                catch (IceLibException x) { Tracing.TraceException(x, "Help response in " + DataFile); }
            }
        }
    }
}
