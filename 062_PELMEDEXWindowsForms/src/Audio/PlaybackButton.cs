namespace PELMEDEX.Windows.Forms.Audio
{
    /// <summary>The buttons of a <see cref="PlayControl"/>.</summary>
    [System.Flags]
    public enum PlaybackButton { Play = 1, Stop = 2, Rewind = 4, FastForward = 8, All = Play | Stop | Rewind | FastForward }
}
