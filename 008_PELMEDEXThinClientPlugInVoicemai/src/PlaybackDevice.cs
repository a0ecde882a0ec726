namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
    /// <summary>
    /// The playback device type.
    /// </summary>
    public enum PlaybackDevice
    {
        /// <summary>
        /// The PC speakers.
        /// </summary>
        PCSpeakers,
        /// <summary>
        /// The interaction remote device.
        /// </summary>
        RemoteTelephone,
        /// <summary>
        /// The telephone handset.
        /// </summary>
        TelephoneHandset,
    }
}
