/*
 * Event arguments that carry a fax attachment container for the download manager's events. The
 * derived type also records whether a download ended cancelled, and that value is fixed when the
 * object is built.
 */
using System;

using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    public class FaxAttachmentContainerEventArgs : EventArgs
    {
        private FaxAttachmentContainer _Container;
        public FaxAttachmentContainer FaxAttachmentContainer { get { return _Container; } }

        public FaxAttachmentContainerEventArgs(FaxAttachmentContainer container)
        {
            _Container = container;
        }
    }

    public class DownloadEventArgs : FaxAttachmentContainerEventArgs
    {
        private bool _Cancelled;
        public bool Cancelled { get { return _Cancelled; } }

        public DownloadEventArgs(FaxAttachmentContainer container)
            : base(container)
        {
            _Cancelled = false;
        }

        /// <summary>
        /// The manager passes true for skipped, cancelled and failed downloads alike.
        /// </summary>
        public DownloadEventArgs(FaxAttachmentContainer container, bool cancelled)
            : base(container)
        {
            _Cancelled = cancelled;
        }
    }
}
