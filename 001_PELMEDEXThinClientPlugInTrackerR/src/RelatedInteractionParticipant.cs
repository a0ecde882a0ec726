/*
 * Holds one participant's identifying and descriptive strings plus a role, as a plain settable,
 * serializable record whose ToString produces a multi-line dump for debugging.
 */
using System;
using System.Text;

using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    ///   The data structure object to hold all the participant information needed for the Related Interactions Control.
    /// </summary>
    [Serializable]
    public class RelatedInteractionParticipant
    {
        /// <summary>The constructor for the <see cref="RelatedInteractionParticipant"/> type.</summary>
        public RelatedInteractionParticipant()
        {
        }

        #region Public Properties

        /// <summary>The DisplayName value</summary>
        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                // Setters store the value exactly as given, with no trimming, validation or change
                // notification; null and empty strings are both kept as they are.
                _DisplayName = value;
            }
        }

        /// <summary>The IndividualId value</summary>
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

        /// <summary>The OrganizationName value</summary>
        public string OrganizationName
        {
            get
            {
                return _OrganizationName;
            }
            set
            {
                _OrganizationName = value;
            }
        }

        /// <summary>The OrganizationId value</summary>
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

        /// <summary>The LocationName value</summary>
        public string LocationName
        {
            get
            {
                return _LocationName;
            }
            set
            {
                _LocationName = value;
            }
        }

        /// <summary>The LocationId value</summary>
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

        /// <summary>The WrapupCode value</summary>
        public string WrapupCode
        {
            get
            {
                return _WrapupCode;
            }
            set
            {
                _WrapupCode = value;
            }
        }

        /// <summary>The RecordingId value</summary>
        public string RecordingId
        {
            get
            {
                return _RecordingId;
            }
            set
            {
                _RecordingId = value;
            }
        }

        /// <summary>
        /// Unlike the string fields, which are declared at the end of the class, the role's backing
        /// field sits beside its property. A new instance holds the enum's default value until Role
        /// is set.
        /// </summary>
        private RoleType _Role;
        /// <summary>The role value</summary>
        public RoleType Role
        {
            get
            {
                return _Role;
            }
            set
            {
                _Role = value;
            }
        }

        /// <summary>
        ///   String representation of object for debugging.
        /// </summary>
        /// <returns>
        ///   String representation of object for debugging.
        /// </returns>
        public override string ToString()
        {
            // Builds one labelled line per field in a fixed order, separated by
            // Environment.NewLine, with no newline after the final Role line. Null strings print
            // as empty text because string.Format writes a null argument that way. For example, an
            // instance with only DisplayName set to X starts with "Display Name: X", and the next
            // seven lines end in ": " with nothing after.
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("Display Name: {0}", this._DisplayName));
            sb.Append(System.Environment.NewLine);
            sb.Append(string.Format("IndividualId: {0}", this._IndividualId));
            sb.Append(System.Environment.NewLine);
            sb.Append(string.Format("OrganizationName: {0}", this._OrganizationName));
            sb.Append(System.Environment.NewLine);
            sb.Append(string.Format("OrganizationId: {0}", this._OrganizationId));
            sb.Append(System.Environment.NewLine);
            sb.Append(string.Format("LocationName: {0}", this._LocationName));
            sb.Append(System.Environment.NewLine);
            sb.Append(string.Format("LocationId: {0}", this._LocationId));
            sb.Append(System.Environment.NewLine);
            sb.Append(string.Format("WrapupCode: {0}", this._WrapupCode));
            sb.Append(System.Environment.NewLine);
            sb.Append(string.Format("RecordingId: {0}", this._RecordingId));
            sb.Append(System.Environment.NewLine);
            // The enum's ToString yields the member name, or the underlying number when the value
            // matches no named member.
            sb.Append(string.Format("Role: {0}", this._Role.ToString()));

            return sb.ToString();
        }
        #endregion

        #region Private Data Members
        /// <summary>
        /// The Serializable attribute makes binary serialization copy these private fields by name.
        /// Renaming or retyping one changes the serialized shape and can stop previously stored
        /// instances from loading back.
        /// </summary>
        private string _DisplayName;
        private string _IndividualId;
        private string _OrganizationName;
        private string _OrganizationId;
        private string _LocationName;
        private string _LocationId;
        private string _WrapupCode;
        private string _RecordingId;
        #endregion
    }
}
