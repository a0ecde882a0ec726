// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the end of an asynchronous GetIndividualDetails call.
using System;
using System.ComponentModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class GetIndividualDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly IndividualDetails m_IndividualDetails;

        public GetIndividualDetailsCompletedEventArgs(IndividualDetails details, Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
            m_IndividualDetails = details;
        }

        /// <summary>The details (throws the call's error if it failed).</summary>
        public IndividualDetails IndividualDetails
        {
            get { RaiseExceptionIfNecessary(); return m_IndividualDetails; }
        }
    }
}
