// Stand-in for the Leadtools imaging toolkit: RasterException.
using System;

namespace Leadtools
{
    public class RasterException : Exception
    {
        public RasterException(string message) : base(message) { }
        public RasterException(string message, Exception inner) : base(message, inner) { }
    }
}
