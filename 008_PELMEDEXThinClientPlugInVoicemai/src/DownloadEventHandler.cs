using System;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
    /// <summary>
    /// Represents a event handler for voicemail messages finished downloading.
    /// </summary>
    /// <param name="sender">Object that raised the event.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void DownloadEventHandler(object sender, DownloadEventArgs e);
}
