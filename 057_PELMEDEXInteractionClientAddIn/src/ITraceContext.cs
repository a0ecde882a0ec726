/*
 * One method per trace level for writing add-in messages to the client's trace log; Exception also
 * takes the exception that occurred.
 */
using System;

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>Tracing for add-ins into the client's trace log.</summary>
    public interface ITraceContext
    {
        void Always(string message);
        void Error(string message);
        void Exception(Exception exception, string message);
        void Note(string message);
        void Status(string message);
        void Verbose(string message);
        void Warning(string message);
    }
}
