// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the end of an asynchronous GetLocationDetails call.
using System;
using System.ComponentModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class GetLocationDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly LocationDetails m_LocationDetails;

        public GetLocationDetailsCompletedEventArgs(LocationDetails details, Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
            m_LocationDetails = details;
        }

        /// <summary>The details (throws the call's error if it failed).</summary>
        public LocationDetails LocationDetails
        {
            get { RaiseExceptionIfNecessary(); return m_LocationDetails; }
        }
    }
}
