// Stand-in for the vendor client SDK (PELMEDEX.IceLib): one attachment of one received fax; equal when message and attachment ids are.
namespace PELMEDEX.IceLib.UnifiedMessaging
{
    public class FaxAttachmentContainer
    {
        public FaxAttachmentContainer(FaxMessage message, FaxAttachment attachment) { Message = message; Attachment = attachment; }
        public FaxMessage Message { get; private set; }
        public FaxAttachment Attachment { get; private set; }

        public override bool Equals(object obj)
        {
            FaxAttachmentContainer o = obj as FaxAttachmentContainer;
            return o != null && o.Message.Id == Message.Id && o.Attachment.Id == Attachment.Id;
        }

        public override int GetHashCode() { return (Message.Id + "|" + Attachment.Id).GetHashCode(); }

        public override string ToString() { return "Fax " + Message.Id + " (" + Message.Subject + "), attachment " + Attachment.Id + " (" + Attachment.Name + ")"; }
    }
}
