using System;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    ///
    /// <summary>
    /// Holds an address. If it is null it means that the address has been deleted.
    /// </summary>
    ///
    public class InteractionAddressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// This blocks construction without an argument. Every instance is created with an explicit
        /// contact point, or with null to mark a deletion.
        /// </summary>
        private InteractionAddressChangedEventArgs()
        {}

        public InteractionAddressChangedEventArgs(InteractionAddress interactionAddress)
        {
            // Handlers must treat a null InteractionAddress as the contact point having been
            // deleted, not as missing data.
            _InteractionAddress = interactionAddress;
        }

        /// <summary>
        /// Gets the address.  If this is null then the address has been deleted.
        /// </summary>
        public InteractionAddress InteractionAddress
        {
            get
            {
                return _InteractionAddress;
            }
        }
        private InteractionAddress _InteractionAddress;
    }
}
