namespace PELMEDEX.Windows.Forms.Audio
{
    /// <summary>Playing speeds, slowest first.</summary>
    public enum SpeedLevel { Slower, Normal, Faster, Fasterer }
}
