namespace PELMEDEX.ThinClient.PlugIn.History
{
    /// <summary>
    /// Contains the remote id and remote address pulled from a contact object.
    /// </summary>
    public class NumberInfo
    {
        private string _RemoteAddress;
        private string _RemoteId;

        /// <summary>
        /// Creates an empty NumberInfo object.
        /// </summary>
        public NumberInfo()
        {
            _RemoteAddress = string.Empty;
            // Both fields start empty and no setter stores null, so callers never need a null
            // check.
            _RemoteId = string.Empty;
        }

        /// <summary>
        /// Creates a NumberInfo object from the specified remote id and remote address.
        /// If either value is null, the value stored will be equal to string.Empty instead.
        /// </summary>
        /// <param name="remoteId"></param>
        /// <param name="remoteAddress"></param>
        public NumberInfo( string remoteId, string remoteAddress )
        {
            _RemoteId = ( remoteId == null ) ? string.Empty : remoteId;
            _RemoteAddress = ( remoteAddress == null ) ? string.Empty : remoteAddress;
        }

        /// <summary>
        /// Gets or sets the remote id of this NumberInfo object.
        /// If the value passed in is null, the value stored will be string.Empty instead.
        /// 
        /// When retrieved from a contact address it will commonly be the phone number or email address
        /// that is pulled.
        /// </summary>
        public string RemoteId
        {
            get { return _RemoteId; }
            set { _RemoteId = ( value == null ) ? string.Empty : value; }
        }

        /// <summary>
        /// Gets or sets the RemoteAddress of this NumberInfo object. If the value passed in is null, the
        /// value store will be string.Empty instead.
        /// 
        /// When retrieved from the contact addresss it will commonly be an address with some characters
        /// removed, and 1's stripped off of the phone numbers.
        /// </summary>
        public string RemoteAddress
        {
            get { return _RemoteAddress; }
            set { _RemoteAddress = ( value == null ) ? string.Empty : value; }
        }

        /// <summary>
        /// Overrides the default toString. Prints the value of the RemoteId property.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Only the remote id is shown, so two objects with different addresses can print the
            // same text.
            return _RemoteId;
        }
    }
}
