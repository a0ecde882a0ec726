/*
 * Carries the interaction ID with the individual, organization and location IDs that a contact
 * resolution change refers to, as the payload of an event.
 */
using System;

namespace PELMEDEX.ThinClient.Interactions
{
    public class ContactResolutionChangedEventArgs : EventArgs
    {
        public long InteractionId
        {
            get { return _InteractionId; }
            set { _InteractionId = value; }
        }

        public string IndividualId
        {
            get { return _IndividualId; }
            set { _IndividualId = value; }
        }

        public string OrganizationId
        {
            get { return _OrganizationId; }
            set { _OrganizationId = value; }
        }

        public string LocationId
        {
            get { return _LocationId; }
            set { _LocationId = value; }
        }

        /// <summary>
        /// Stores the four values unchanged; null or empty IDs are accepted, and every property
        /// stays settable after construction.
        /// </summary>
        public ContactResolutionChangedEventArgs(long interactionId, string individualId, string organizationId,
                                                 string locationId)
        {
            _InteractionId = interactionId;
            _IndividualId = individualId;
            _OrganizationId = organizationId;
            _LocationId = locationId;
        }

        private long _InteractionId;
        private string _IndividualId;
        private string _OrganizationId;
        private string _LocationId;
    }
}
