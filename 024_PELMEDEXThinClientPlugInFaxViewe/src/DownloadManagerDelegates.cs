/*
 * Delegate signatures for the DownloadManager events, one for each event argument type.
 */
namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    //
    // ALL DELEGATES FOR DownloadManager CLASS
    //

    public delegate void DownloadEventHandler(object sender, DownloadEventArgs e);
    public delegate void FaxAttachmentContainerEventHandler(object sender, FaxAttachmentContainerEventArgs e);
}
