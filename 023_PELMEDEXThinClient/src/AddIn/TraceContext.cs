using System;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.IceLib;


namespace PELMEDEX.ThinClient.AddIn
{
    /// <summary>
    /// Provides tracing output to AddIns.
    /// </summary>
    public class TraceContext : ITraceContext
    {
        #region ITraceContext Members

        /// <summary>
        /// Outputs a trace message designated by the parameter message.
        /// </summary>
        /// <param name="message">A message to output.</param>
        public void Always(string message)
        {
            // Each level maps one to one onto the matching IceLib Tracing call, so add-ins trace
            // through the host's trace output.
            Tracing.TraceAlways(message);
        }

        /// <summary>
        /// Outputs a trace message designated by the parameter message.
        /// </summary>
        /// <param name="message">A message to output.</param>
        public void Error(string message)
        {
            Tracing.TraceError(message);
        }

        /// <summary>
        /// Outputs a trace message designated by the parameter message and an exception.
        /// </summary>
        /// <param name="exception">An exception instance.</param>
        /// <param name="message">A message to output.</param>
        public void Exception(Exception exception, string message)
        {
            // Keeps the exception object together with the message so both are traced.
            Tracing.TraceException(exception, message);
        }

        /// <summary>
        /// Outputs a trace message designated by the parameter message.
        /// </summary>
        /// <param name="message">A message to output.</param>
        public void Note(string message)
        {
            Tracing.TraceNote(message);
        }


        /// <summary>
        /// Outputs a trace message designated by the parameter message.
        /// </summary>
        /// <param name="message">A message to output.</param>
        public void Status(string message)
        {
            Tracing.TraceStatus(message);
        }

        /// <summary>
        /// Outputs a trace message designated by the parameter message.
        /// </summary>
        /// <param name="message">A message to output.</param>
        public void Verbose(string message)
        {
            Tracing.TraceVerbose(message);
        }

        /// <summary>
        /// Outputs a trace message designated by the parameter message.
        /// </summary>
        /// <param name="message">A message to output.</param>
        public void Warning(string message)
        {
            Tracing.TraceWarning(message);
        }

        #endregion
    }
}
