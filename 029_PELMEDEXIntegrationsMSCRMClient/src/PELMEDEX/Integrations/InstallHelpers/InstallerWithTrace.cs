/*
 * An Installer subclass that sends trace text to the install context's log and never lets logging
 * errors escape. TraceException formats an exception and up to three inner exceptions, with type,
 * source, message and stack, into one log entry.
 */
namespace PELMEDEX.Integrations.InstallHelpers
{
    using System;
    using System.Text;
    using System.Configuration.Install;

    public class InstallerWithTrace : Installer
    {
        #region Private Constants

        /// <summary>
        /// The top exception counts as level 1, so at most three inner exceptions follow it.
        /// </summary>
        private const int MAX_EXCEPTION_TRACE_DEPTH = 4;
        #endregion

        #region Public Constructors

        public InstallerWithTrace() : base() {}
        #endregion

        #region Protected Methods

        /// <summary>
        /// Traces the supplied exception at the top level for up to three 
        /// levels of inner exceptions.
        /// </summary>
        /// <param name="ex">The exception to be traced.</param>
        protected void TraceException( Exception ex, string p_Message, params object[] p_Args )
        {
            // Create the trace message...
            string TraceMsg = string.Format(p_Message, p_Args);
            // string.Format above is not guarded, so a malformed p_Message throws here, unlike in
            // Trace.
            this.TraceException(ex, TraceMsg);
        }

        protected void TraceException( Exception ex, string p_Message )
        {
            // Start at the top level exception and go down the line a few levels...
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("Exception: {0}{1}", p_Message, Environment.NewLine);
            AppendExceptionDescription(builder, ex, "Top Exception");
            
            Exception exceptionLevel = ex.InnerException;
            // The counter starts at 1 because the top exception was already appended. The loop
            // stops at depth 4 or at the end of the chain, whichever comes first.
            for(int counter = 1;
                counter < MAX_EXCEPTION_TRACE_DEPTH && exceptionLevel != null;
                exceptionLevel = exceptionLevel.InnerException, counter++)
            {
                AppendExceptionDescription(builder, exceptionLevel, 
                                          "Inner Exception " + counter);
            }
            string exceptionTrace = builder.ToString();
            this.Trace(exceptionTrace);
        }

        protected void AppendExceptionDescription(StringBuilder p_sb, Exception p_Exception, string p_ExceptionID)
        {
            // Index 3 is the newline and index 4 is the label. Each block therefore starts on a
            // new line with its label, followed by Type, Source and Message lines.
            p_sb.AppendFormat("{3}{4}{3}Type={0}{3}Source={1}{3}Message={2}{3}",
                          p_Exception.GetType().ToString(),
                          p_Exception.Source,
                          p_Exception.Message,
                          Environment.NewLine,
                          p_ExceptionID 
                         );
            // The StackTrace section is skipped for exceptions that were never thrown, whose stack
            // trace is null or empty.
            if(p_Exception.StackTrace != null && p_Exception.StackTrace.Length > 0)
            {
                p_sb.AppendFormat("StackTrace:{0}{1}{0}",
                                Environment.NewLine,
                                p_Exception.StackTrace);
            }
         }

         /// <summary>Traces the string to available trace media.</summary>
         /// <param name="p_Message">The message to be traced.</param>
        protected void Trace(string p_Message, params object[] p_Args)
        {
            try
            {
                // Called with no arguments, Trace resolves to the single-string overload and skips
                // this formatting step. A format error here is swallowed and the message is
                // dropped.
                string msg = string.Format(p_Message, p_Args);
                Trace(msg);
            }
            catch
            {}
        }

        protected void Trace(string TraceStr)
        {
            try
            {
                // Context may not be set yet, or logging may fail; the empty catch keeps tracing
                // from ever failing an install step.
                this.Context.LogMessage(TraceStr);
            }
            catch
            {}
        }
        #endregion
    }
}
