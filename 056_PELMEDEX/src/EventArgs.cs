using System;

namespace PELMEDEX
{
    /// <summary>Event data carrying one value.</summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T data) { Data = data; }

        public T Data { get; private set; }
    }
}
