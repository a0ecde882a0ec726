/*
 * Decides whether an attachment counts as a fax. Only non-null attachments whose name ends in
 * .i3f, .tif or .tiff, compared case-insensitively, pass, and each decision is traced.
 */
using System;
using System.IO;

using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    public class FaxAttachmentFilter
    {
        public bool IsAllowed(FaxAttachment attachment)
        {
            if (attachment == null) return false;
            string ext = Path.GetExtension(attachment.Name);
            // Names without an extension are rejected.
            if (String.IsNullOrEmpty(ext)) return false;

            bool allowed =
                ext.Equals(".i3f", StringComparison.OrdinalIgnoreCase) ||
                ext.Equals(".tif", StringComparison.OrdinalIgnoreCase) ||
                ext.Equals(".tiff", StringComparison.OrdinalIgnoreCase);

            TraceTopics.FaxViewer.verbose("Allowing attachment '{}'? {}", attachment.Name, allowed);
            return allowed;
        }
    }
}
