// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a member of a chat on the stand-in server.
namespace PELMEDEX.IceLib.Interactions
{
    public class ChatMember
    {
        internal ChatMember(ChatMemberType type, string userId, string displayName, InteractionId interactionId, bool isTyping)
        {
            ChatMemberType = type;
            UserId = userId;
            DisplayName = displayName;
            InteractionId = interactionId;
            IsTyping = isTyping;
        }

        public ChatMemberType ChatMemberType { get; private set; }
        /// <summary>The user id of a user; empty for an outside party.</summary>
        public string UserId { get; private set; }
        public string DisplayName { get; private set; }
        /// <summary>The interaction through which the member takes part.</summary>
        public InteractionId InteractionId { get; private set; }
        public bool IsTyping { get; private set; }

        /// <summary>The key the server knows the member by (user id, or the outside party's name).</summary>
        internal string Key { get { return ChatMemberType == ChatMemberType.External ? DisplayName : UserId; } }

        public override string ToString() { return DisplayName; }
    }
}
