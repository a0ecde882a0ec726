// Stand-in for the vendor client SDK (PELMEDEX.IceLib): one attachment of one voicemail; equal when message and attachment ids are.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class VoicemailAttachmentContainer
    {
        public VoicemailAttachmentContainer(VoicemailMessage message, VoicemailAttachment attachment) { Message = message; Attachment = attachment; }
        public VoicemailMessage Message { get; private set; }
        public VoicemailAttachment Attachment { get; private set; }

        public override bool Equals(object obj)
        {
            VoicemailAttachmentContainer o = obj as VoicemailAttachmentContainer;
            return o != null && o.Message.Id == Message.Id && o.Attachment.Id == Attachment.Id;
        }

        public override int GetHashCode() { return (Message.Id + "|" + Attachment.Id).GetHashCode(); }

        public override string ToString() { return "Voicemail " + Message.Id + " (" + Message.Subject + "), attachment " + Attachment.Id + " (" + Attachment.Name + ")"; }
    }
}
