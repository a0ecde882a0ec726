/*
 * Plain exception type whose three constructors only forward the optional message and inner
 * exception to System.Exception, so it differs from its base only by type.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Summary description for RowEditedException.
    /// </summary>
    public class RowEditedException : Exception
    {
        public RowEditedException()
            : base()
        {
        }

        public RowEditedException(string message)
            : base(message)
        {
        }

        public RowEditedException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
