/*
 * Argument guards that first record a failure on an optional trace topic and then throw that same
 * exception object, so the trace entry and the caller see one instance.
 */
using System;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>Argument checks that write the failure to the caller's trace topic before they throw.</summary>
    public static class GuardTrace
    {
        public static void ArgumentNotNull(object argumentValue, string argumentName, TopicTracer topic)
        {
            if (argumentValue == null)
            {
                ArgumentNullException ex = new ArgumentNullException(argumentName);
                // A null topic skips tracing, but the exception is still thrown.
                if (topic != null)
                {
                    topic.exception(ex, "Argument '{}' is null.", argumentName);
                }
                throw ex;
            }
        }

        public static void ArgumentNotNullOrEmptyString(string argumentValue, string argumentName, TopicTracer topic)
        {
            // Null is checked first, so the Length read below never meets null. A string of only
            // spaces has a nonzero length and passes.
            ArgumentNotNull(argumentValue, argumentName, topic);
            if (argumentValue.Length == 0)
            {
                ArgumentException ex = new ArgumentException("The argument must not be empty.", argumentName);
                if (topic != null)
                {
                    topic.exception(ex, "Argument '{}' is empty.", argumentName);
                }
                throw ex;
            }
        }
    }
}
