// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the end of an asynchronous GetOrganizationDetails call.
using System;
using System.ComponentModel;

namespace PELMEDEX.IceLib.Tracker
{
    public class GetOrganizationDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly OrganizationDetails m_OrganizationDetails;

        public GetOrganizationDetailsCompletedEventArgs(OrganizationDetails details, Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
            m_OrganizationDetails = details;
        }

        /// <summary>The details (throws the call's error if it failed).</summary>
        public OrganizationDetails OrganizationDetails
        {
            get { RaiseExceptionIfNecessary(); return m_OrganizationDetails; }
        }
    }
}
