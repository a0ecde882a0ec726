namespace PELMEDEX.Windows.Forms.Audio
{
    /// <summary>Playback: a local sound with seeking and speed; Live: sound played elsewhere, only play and stop.</summary>
    public enum PlayControlMode { Playback, Live }
}
