/*
 * Exception type with no members beyond three constructors, each passing its message and inner
 * exception, when given, straight to the matching System.Exception constructor.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Summary description for LicenseFailureException.
    /// </summary>
    public class LicenseFailureException : Exception
    {
        public LicenseFailureException()
            : base()
        {
        }

        public LicenseFailureException(string message)
            : base(message)
        {
        }

        public LicenseFailureException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
