/*
 * Event data that pairs an HTML string with its content attachments and tells whether there are
 * any.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.Windows.Forms.Html.Interfaces;

namespace PELMEDEX.Windows.Forms.Html
{
    /// <summary>An HTML document with the content images it refers to.</summary>
    public class ProcessDocumentEventArgs : EventArgs
    {
        public ProcessDocumentEventArgs(string html, IList<IContentAttachment> contentAttachments)
        {
            // A List passed in is kept as the same instance, any other IList is copied into a new
            // List, and null stays null, which makes HasImages false.
            Html = html; ContentAttachments = contentAttachments == null ? null : contentAttachments as List<IContentAttachment> ?? new List<IContentAttachment>(contentAttachments);
        }
        public string Html { get; private set; }
        public List<IContentAttachment> ContentAttachments { get; private set; }
        public bool HasImages { get { return ContentAttachments != null && ContentAttachments.Count > 0; } }
    }
}
