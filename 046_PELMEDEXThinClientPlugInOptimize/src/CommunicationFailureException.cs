/*
 * Exception type that adds no state or behaviour of its own; each of its three constructors
 * forwards its arguments unchanged to the matching System.Exception constructor.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Summary description for CommunicationFailureException.
    /// </summary>
    public class CommunicationFailureException : Exception
    {
        public CommunicationFailureException()
            : base()
        {
        }

        public CommunicationFailureException(string message)
            : base(message)
        {
        }

        public CommunicationFailureException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
