// Stand-in for the Leadtools imaging toolkit: RasterImageChangedEventArgs.
using System;

namespace Leadtools
{
    public class RasterImageChangedEventArgs : EventArgs
    {
        public RasterImageChangedEventArgs(RasterImageChangedFlags flags) { Flags = flags; }
        public RasterImageChangedFlags Flags { get; private set; }
    }
}
