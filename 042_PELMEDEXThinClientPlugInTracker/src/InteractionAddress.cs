namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Represents a Tracker InteractionAddress.
    /// </summary>
    public class InteractionAddress
    {
        #region Constructor

        /// <summary>
        /// Default Constructor.
        /// </summary>
        /// <remarks>Initializes the InteractionAddressType and InteractionAddressSubtype.</remarks>
        public InteractionAddress()
        {
            // Both type objects start non-null so the client-to-server converters can read their
            // Id on a new instance. Clear sets them back to null.
            _InteractionAddressType = new IceLib.Tracker.InteractionAddressType();
            _InteractionAddressSubtype = new IceLib.Tracker.InteractionAddressSubtype();
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Gets and sets the address type.
        /// </summary>
        public IceLib.Tracker.InteractionAddressType InteractionAddressType
        {
            get
            {
                return _InteractionAddressType;
            }
            set
            {
                _InteractionAddressType = value;
            }
        }
        private IceLib.Tracker.InteractionAddressType _InteractionAddressType;

        /// <summary>
        /// Gets and sets the address subtype.
        /// </summary>
        public IceLib.Tracker.InteractionAddressSubtype InteractionAddressSubtype
        {
            get
            {
                return _InteractionAddressSubtype;
            }
            set
            {
                _InteractionAddressSubtype = value;
            }
        }
        private IceLib.Tracker.InteractionAddressSubtype _InteractionAddressSubtype;

        /// <summary>
        /// Gets and sets the entity id.
        /// </summary>
        public string EntityId
        {
            get
            {
                return _EntityId;
            }
            set
            {
                _EntityId = value;
            }
        }
        private string _EntityId;

        /// <summary>
        /// Gets and sets the instance id.
        /// </summary>
        public long InstanceId
        {
            get
            {
                return _InstanceId;
            }
            set
            {
                _InstanceId = value;
            }
        }
        private long _InstanceId;

        /// <summary>
        /// Gets and sets the default status.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return _IsDefault;
            }
            set
            {
                _IsDefault = value;
            }
        }
        private bool _IsDefault;

        /// <summary>
        /// Gets and sets the default for location.
        /// </summary>
        public bool IsDefaultInteractionAddressForLocation
        {
            get
            {
                return _IsDefaultInteractionAddressForLocation;
            }
            set
            {
                _IsDefaultInteractionAddressForLocation = value;
            }
        }
        private bool _IsDefaultInteractionAddressForLocation;

        /// <summary>
        /// Gets and sets the default for individual.
        /// </summary>
        public bool IsDefaultInteractionAddressForIndividual
        {
            get
            {
                return _IsDefaultInteractionAddressForIndividual;
            }
            set
            {
                _IsDefaultInteractionAddressForIndividual = value;
            }
        }
        private bool _IsDefaultInteractionAddressForIndividual;

        /// <summary>
        /// This is the phone number, e-mail or other contact text. It is the only field the
        /// validity check looks at.
        /// </summary>
        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }
        private string _Value;

        /// <summary>
        /// Returns true if the InteractionAddress has a non null non empty addressValue.
        /// </summary>
        public bool IsValidInteractionAddress
        {
            get
            {
                // Only null and "" fail here. A value of only spaces still counts as valid, unlike
                // the street check in Address.
                if (string.IsNullOrEmpty(_Value))
                    return false;

                return true;
            }
        }

        #endregion // Properties

        #region Internal Methods

        /// <summary>
        /// Clears off all the properties.
        /// </summary>
        internal void Clear()
        {
            // Value goes to null here, where Address.Clear uses empty strings. EntityId and
            // InstanceId are kept.
            _Value = null;
            _InteractionAddressType = null;
            _InteractionAddressSubtype = null;
            _IsDefault = false;
            _IsDefaultInteractionAddressForLocation = false;
            _IsDefaultInteractionAddressForIndividual = false;
        }

        #endregion // Internal Methods
    }
}
