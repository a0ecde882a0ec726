namespace PELMEDEX.ThinClient.Interactions
{
    using PELMEDEX.IceLib.Interactions;
    using PELMEDEX.InteractionClient.AddIn;

    /// <summary>
    /// The InteractionUpdateRequest class represents an update to an interaction publisher which is necessary 
    /// because the IceLib library is unable to subscribe to interaction correctly and will not start at the 
    /// correct Status or send the current state of all the interact attributes up to the time of subcription. 
    /// For this version the Start method of the publisher on subscription will trigger a ReloadAttributes. 
    /// Throttling and aggregating of requests will prevent an uncessary amount of database hits. 
    /// </summary>
    internal class InteractionUpdateRequest
    {
        /// <summary>
        /// A value indicating whether the interaction has been recently added.
        /// </summary>
        private readonly bool _isAdded;

        /// <summary>
        /// The attribute names representing the attributes which have changed and need reloaded.
        /// </summary>
        private readonly string[] _attributeNames;

        /// <summary>
        /// Initializes a new instance of the InteractionUpdateRequest class.
        /// </summary>
        /// <param name="isAdded">A value indicating whether the interaction has been recently added.</param>
        /// <param name="attributeNames">The attribute names representing the attributes which have changed and need reloaded.</param>
        internal InteractionUpdateRequest(bool isAdded, string[] attributeNames)
        {
            // Both fields are readonly, so a request never changes after it is queued. The array
            // is stored as passed, not copied.
            _isAdded = isAdded;
            _attributeNames = attributeNames;
        }

        /// <summary>
        /// Gets a value indicating whether the interaction has been recently added.
        /// </summary>
        public bool IsAdded
        {
            get
            {
                return _isAdded;
            }
        }

        /// <summary>
        /// Gets the attribute names representing the attributes which have changed and need reloaded.
        /// </summary>
        public string[] AttributeNames
        {
            get
            {
                return _attributeNames;
            }
        }
    }
}
