/*
 * Treats two content attachments as equal when their ContentID values match.
 */
using PELMEDEX.Windows.Forms.Html.Interfaces;

namespace PELMEDEX.ThinClient.Interactions
{
    class IContentAttachmentComparer : System.Collections.Generic.IEqualityComparer<IContentAttachment>
    {
        public bool Equals(IContentAttachment x, IContentAttachment y)
        {
            return x.ContentID == y.ContentID;
        }

        public int GetHashCode(IContentAttachment obj)
        {
            // The hash comes from the comparer itself, not the attachment, so every attachment
            // gets the same code and Equals alone separates them.
            return base.GetHashCode();
        }
    }
}
