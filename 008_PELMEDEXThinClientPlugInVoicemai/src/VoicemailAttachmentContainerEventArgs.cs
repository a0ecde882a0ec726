using System;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
    /// <summary>
    /// Represents a voicemail attachment container event.
    /// </summary>
    /// <param name="sender">Object that raised the event.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void VoicemailAttachmentContainerEventHandler(object sender, VoicemailAttachmentContainerEventArgs e);
}
