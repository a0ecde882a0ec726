using System;

namespace PELMEDEX.Audio
{
    /// <summary>An opened sound. Positions and lengths are in bytes of sample data.</summary>
    public interface IAudio
    {
        event EventHandler Starting;
        event EventHandler Stopping;
        event EventHandler Pausing;

        /// <summary>Starts playing; while playing, pauses.</summary>
        void Play();
        /// <summary>Stops and goes back to the start.</summary>
        void Stop();

        bool Playing { get; }
        long CurrentPosition { get; set; }
        long Duration { get; }
        int BytesPerSecond { get; }
        /// <summary>0 to 100.</summary>
        int Volume { get; set; }
        /// <summary>Playback rate change in percent of the normal rate: -50 is half speed, 100 double.</summary>
        int Frequency { get; set; }
    }
}
