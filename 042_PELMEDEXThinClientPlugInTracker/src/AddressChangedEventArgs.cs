using System;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    ///
    /// <summary>
    /// Holds an address. If it is null it means that the address has been deleted.
    /// </summary>
    ///
    public class AddressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The private parameterless constructor forces callers to pass an address, even a null
        /// one.
        /// </summary>
        private AddressChangedEventArgs()
        {}

        public AddressChangedEventArgs(Address address)
        {
            // A null address is the signal that the address was deleted, so listeners must check
            // for null before using it.
            _Address = address;
        }

        /// <summary>
        /// Gets the address.  If this is null then the address has been deleted.
        /// </summary>
        public Address Address
        {
            get
            {
                return _Address;
            }
        }
        private Address _Address;
    }
}
