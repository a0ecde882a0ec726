using System.Text.RegularExpressions;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Represents a Tracker address.
    /// </summary>
    public class Address
    {
        #region Constructor

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public Address()
        {
            // A fresh address starts with an empty address type object rather than null, so the
            // converters that read AddressType.Id can run on a new instance. Clear sets it back to
            // null, after which those reads throw.
            _AddressType = new IceLib.Tracker.AddressType();
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Gets and sets the street address.
        /// </summary>
        public string StreetAddress
        {
            get
            {
                return _StreetAddress;
            }
            set
            {
                _StreetAddress = value;
            }
        }
        /// <summary>
        /// The text fields start as null and only become empty strings after Clear. The summary
        /// builder treats null and empty alike.
        /// </summary>
        private string _StreetAddress;

        /// <summary>
        /// Gets and sets the city.
        /// </summary>
        public string City
        {
            get
            {
                return _City;
            }
            set
            {
                _City = value;
            }
        }
        private string _City;

        /// <summary>
        /// Gets and sets the state.
        /// </summary>
        public string State
        {
            get
            {
                return _State;
            }
            set
            {
                _State = value;
            }
        }
        private string _State;

        /// <summary>
        /// Gets and sets the zip.
        /// </summary>
        public string Zip
        {
            get
            {
                return _Zip;
            }
            set
            {
                _Zip = value;
            }
        }
        private string _Zip;

        /// <summary>
        /// Gets and sets the country.
        /// </summary>
        public string Country
        {
            get
            {
                return _Country;
            }
            set
            {
                _Country = value;
            }
        }
        private string _Country;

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
        /// <summary>
        /// This holds the owning organization, location or individual id, depending on which
        /// converter filled it.
        /// </summary>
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
        /// <summary>
        /// The converters map a missing server instance id to 0, so 0 here can mean the server sent
        /// none as well as a real id of 0.
        /// </summary>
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
        /// <summary>
        /// Only the organization form of an address carries both the location and individual
        /// default flags. The location form carries only the individual flag, and the individual
        /// form carries neither.
        /// </summary>
        private bool _IsDefault;

        /// <summary>
        /// Gets and sets the default for location.
        /// </summary>
        public bool IsDefaultForLocation
        {
            get
            {
                return _IsDefaultForLocation;
            }
            set
            {
                _IsDefaultForLocation = value;
            }
        }
        private bool _IsDefaultForLocation;

        /// <summary>
        /// Gets and sets the default for individual.
        /// </summary>
        public bool IsDefaultForIndividual
        {
            get
            {
                return _IsDefaultForIndividual;
            }
            set
            {
                _IsDefaultForIndividual = value;
            }
        }
        private bool _IsDefaultForIndividual;

        /// <summary>
        /// Gets and sets the address type.
        /// </summary>
        public IceLib.Tracker.AddressType AddressType
        {
            get
            {
                return _AddressType;
            }
            set
            {
                _AddressType = value;
            }
        }
        private IceLib.Tracker.AddressType _AddressType;

        /// <summary>
        /// Returns true if the address has a non null non empty addressValue.
        /// </summary>
        public bool IsValidAddress
        {
            // The three parts are joined with spaces, so only one of them needs a non-space
            // character. For example, street null, city "Oslo" and zip null give " Oslo ", which
            // is valid. State and country are not checked.
            get
            {
                // Check to see if the street address, city, or zip are not empty, not null and not white space only.
                string addressValue = string.Format("{0} {1} {2}", _StreetAddress, City, Zip);
                if (IsWhiteSpace(addressValue))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Checks to see if the address value if all white space or empty.
        /// </summary>
        /// <param name="addressValue">Address value to check.</param>
        /// <returns></returns>
        private bool IsWhiteSpace(string addressValue) {
            // The pattern finds any single non-white-space character, so a failed match means the
            // string is empty or all white space.
            Match isWhiteSpace = _RegEx.Match(addressValue);
            // Success if not white space.
            return !isWhiteSpace.Success;
        }
        /// <summary>
        /// This one static instance is shared by every Address.
        /// </summary>
        private static Regex _RegEx = new Regex(@"\S");

        #endregion // Properties

        #region Internal Methods

        /// <summary>
        /// Clears off all the properties.
        /// </summary>
        internal void Clear()
        {
            // Unlike the constructor, this leaves AddressType null rather than an empty type.
            // EntityId and InstanceId are kept, so a cleared address still names its owner.
            _StreetAddress = string.Empty;
            _City = string.Empty;
            _State = string.Empty;
            _Zip = string.Empty;
            _Country = string.Empty;
            _AddressType = null;
            _IsDefault = false;
            _IsDefaultForLocation = false;
            _IsDefaultForIndividual = false;
        }

        #endregion // Internal Methods

        #region Overridden Methods

        /// <summary>
        /// Returns a nice single lined readable string.
        /// </summary>
        /// <returns>Address built up from the various parts of the address.</returns>
        public override string ToString()
        {
            // Get optimized string
            return AddressHelpers.GetAddressSummaryDisplayString(this);
        }

        #endregion // Overridden Methods
    }
}
