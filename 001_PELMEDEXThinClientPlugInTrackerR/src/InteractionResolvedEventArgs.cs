/*
 * Event data that describes a contact resolution for one interaction: the numeric interaction id,
 * plus the individual, organization and location ids it resolved to. All four values are stored as
 * given, without checks, so any of the id strings may be null or empty.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    internal class InteractionResolvedEventArgs : EventArgs
    {
        private long _InteractionId;
        private string _IndividualId;
        private string _OrganizationId;
        private string _LocationId;

        public InteractionResolvedEventArgs(long interactionId, string individualId, string organizationId, string locationId)
        {
            _InteractionId = interactionId;
            _IndividualId = individualId;
            _OrganizationId = organizationId;
            _LocationId = locationId;
        }

        /// <summary>
        /// Every property has a public setter. MyInteractionsWatcher passes one instance to all
        /// InteractionResolved handlers, so a value changed by one handler is what later handlers
        /// read.
        /// </summary>
        public long InteractionId
        {
            get
            {
                return _InteractionId;
            }
            set
            {
                _InteractionId = value;
            }
        }

        public string OrganizationId
        {
            get
            {
                return _OrganizationId;
            }
            set
            {
                _OrganizationId = value;
            }
        }

        public string LocationId
        {
            get
            {
                return _LocationId;
            }
            set
            {
                _LocationId = value;
            }
        }

        public string IndividualId
        {
            get
            {
                return _IndividualId;
            }
            set
            {
                _IndividualId = value;
            }
        }
    }
}
