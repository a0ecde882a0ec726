using System;

using PELMEDEX.Client.Common;


namespace PELMEDEX.ThinClient.Interactions.AddIn
{
    /// <summary>
    /// Class representing an interaction .
    /// </summary>
    public class Interaction : Disposable, PELMEDEX.InteractionClient.AddIn.IInteraction, IEquatable<Interaction>
    {
        /// <summary>
        /// The wrapped interaction supplies the id, equality and hash code, so two wrappers around
        /// the same underlying interaction compare equal.
        /// </summary>
        private readonly PELMEDEX.ThinClient.Interaction _Interaction;
        /// <summary>
        /// Attribute reads and writes go through this service rather than the wrapped object.
        /// </summary>
        private readonly IInteractions _Interactions;

        /// <summary>
        /// Initializes a new instance of the <see cref="Interaction"/> class.
        /// </summary>
        /// <param name="interaction">The ThinClient.Interaction object to wrap.</param>
        /// <param name="interactions">A IInteractions object to use for attribute management.</param>
        public Interaction(PELMEDEX.ThinClient.Interaction interaction, IInteractions interactions)
        {
            Guard.ArgumentNotNull(interaction, "interaction");
            Guard.ArgumentNotNull(interactions, "interactions");

            _Interaction = interaction;
            _Interactions = interactions;
        }

        /// <summary>
        /// Allows you to set the value of an attribute.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="value">The value to set the attribute.</param>
        public void SetAttribute(string name, string value)
        {
            _Interactions.SetAttribute(_Interaction, name, value);
        }

        /// <summary>
        /// Returns a string description of the specified attribute
        /// </summary>
        /// <param name="name">The name of the interaction attribute.</param> 
        /// <returns>The string description of the specified interaction attribute.</returns>
        public string GetAttribute(string name)
        {
            string attribute;

            // A failed query is not an error here: callers get an empty string, so a missing
            // attribute and an empty value look the same.
            if (_Interactions.QueryAttribute(_Interaction, name, out attribute))
            {
                return attribute;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns an identifier that uniquely identifies the interaction.
        /// </summary>
        public string InteractionId
        {
            get
            {
                // The id is the wrapped object's string form, and Queue keys its cache by the same
                // string, so the two must stay in step.
                return _Interaction.ToString();
            }
        }

        /// <summary>
        /// Indexer to get or set an interaction attribute
        /// </summary>
        public string this[string attributeName]
        {
            get
            {
                return GetAttribute(attributeName);
            }

            set
            {
                SetAttribute(attributeName, value);
            }
        }

        /// <summary>
        /// Determines whether the specified Interaction is equal to the current Interaction.
        /// </summary>
        /// <param name="other">The Interaction to compare with the current Interaction.</param>
        /// <returns>
        /// true if the specified Interaction is equal to the current
        /// Interaction; otherwise, false.
        /// </returns>
        public bool Equals(Interaction other)
        {
            if (other == null)
            {
                return false;
            }

            // Shortcut only; the result matches the field comparison below.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return other._Interaction.Equals(_Interaction);
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns>
        /// true if the specified Object is equal to the current Object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Exact type match, so a derived wrapper never equals a base one even if both wrap the
            // same interaction.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return Equals(obj as Interaction);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. Suitable for use in hashing
        /// algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current Object.
        /// </returns>
        public override int GetHashCode()
        {
            // Must agree with Equals, which compares only the wrapped interaction.
            return _Interaction.GetHashCode();
        }
    }
}
