/*
 * Converts addresses between the plug-in's own Address and InteractionAddress objects and the
 * IceLib Tracker organization, location and individual forms, in both directions. Going to the
 * Tracker, fields are copied as they are. Coming back, type and subtype objects are looked up by
 * id through TrackerPlugIn, and a missing instance id becomes 0. GetAddressSummaryDisplayString
 * builds the one-line text that Address.ToString returns, and a private helper selects a combo box
 * item by its text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Provides helper methods for dealing with addresses. Internal use only.
    /// </summary>
    public static class AddressHelpers
    {
        #region Public Static Methods

        /// <summary>
        /// Converts a client side object into a tracker address.
        /// </summary>
        /// <param name="address">Address to convert.</param>
        /// <returns>IceLibTracker address.</returns>
        public static OrganizationAddress AddressToOrganizationAddress(Address address) {
            // A null address is rejected with ArgumentException, not ArgumentNullException, so a
            // handler that catches only ArgumentNullException will not catch it.
            if (address == null)
                throw new ArgumentException("address cannot be null.");

            // EntityId becomes OrganizationId and all three default flags are carried over.
            // address.AddressType must not be null: Address.Clear sets it to null, and reading its
            // Id then throws NullReferenceException.
            OrganizationAddress organizationAddress = new OrganizationAddress {
                OrganizationId = address.EntityId,
                AddressInstanceId = address.InstanceId,
                AddressTypeId = address.AddressType.Id,
                StreetAddress = address.StreetAddress,
                City = address.City,
                State = address.State,
                Zip = address.Zip,
                Country = address.Country,
                IsDefault = address.IsDefault,
                IsDefaultAddressForIndividual = address.IsDefaultForIndividual,
                IsDefaultAddressForLocation = address.IsDefaultForLocation
            };
            return organizationAddress;
        }

        /// <summary>
        /// Converts a client side object into a tracker address.
        /// </summary>
        /// <param name="address">Address to convert.</param>
        /// <returns>IceLibTracker address.</returns>
        public static LocationAddress AddressToLocationAddress(Address address) {
            if (address == null)
                throw new ArgumentException("address cannot be null.");

            // Same mapping as the organization form, with EntityId as LocationId, but
            // IsDefaultForLocation is not copied on this path.
            LocationAddress locationAddress = new LocationAddress {
                LocationId = address.EntityId,
                AddressInstanceId = address.InstanceId,
                AddressTypeId = address.AddressType.Id,
                StreetAddress = address.StreetAddress,
                City = address.City,
                State = address.State,
                Zip = address.Zip,
                Country = address.Country,
                IsDefault = address.IsDefault,
                IsDefaultAddressForIndividual = address.IsDefaultForIndividual
            };
            return locationAddress;
        }

        /// <summary>
        /// Converts a client side object into a tracker address.
        /// </summary>
        /// <param name="address">Address to convert.</param>
        /// <returns>IceLibTracker address.</returns>
        public static IndividualAddress AddressToIndividualAddress(Address address)
        {
            if (address == null)
                throw new ArgumentException("address cannot be null.");

            // IsDefault is the only flag copied; IsDefaultForLocation and IsDefaultForIndividual
            // are not sent for an individual address.
            IndividualAddress individualAddress = new IndividualAddress
            {
                IndividualId = address.EntityId,
                AddressInstanceId = address.InstanceId,
                AddressTypeId = address.AddressType.Id,
                StreetAddress = address.StreetAddress,
                City = address.City,
                State = address.State,
                Zip = address.Zip,
                Country = address.Country,
                IsDefault = address.IsDefault,
            };
            return individualAddress;
        }

        /// <summary>
        /// Converts a tracker address into a client side object.
        /// </summary>
        /// <param name="organizationAddress">Address to convert.</param>
        /// <returns>PELMEDEX Tracker address.</returns>
        public static Address OrganizationAddressToAddress(OrganizationAddress organizationAddress) {
            // The conversions from the Tracker side reject null input with ArgumentException
            // before any field is read.
            if (organizationAddress == null)
                throw new ArgumentException("organizationAddress cannot be null.");

            // The address type is resolved from its id through TrackerPlugIn.GetAddressType rather
            // than copied. AddressTypeId, IsDefault and both per-entity default flags are read
            // with .Value, so a null in any of them throws InvalidOperationException. Only
            // AddressInstanceId has a fallback: null gives InstanceId 0, while 17 stays 17.
            Address address = new Address {
                AddressType = TrackerPlugIn.GetAddressType(organizationAddress.AddressTypeId.Value),
                EntityId = organizationAddress.OrganizationId,
                InstanceId = organizationAddress.AddressInstanceId.HasValue ? organizationAddress.AddressInstanceId.Value : 0,
                StreetAddress = organizationAddress.StreetAddress,
                City = organizationAddress.City,
                State = organizationAddress.State,
                Zip = organizationAddress.Zip,
                Country = organizationAddress.Country,
                IsDefault = organizationAddress.IsDefault.Value,
                IsDefaultForIndividual = organizationAddress.IsDefaultAddressForIndividual.Value,
                IsDefaultForLocation = organizationAddress.IsDefaultAddressForLocation.Value
            };
            return address;
        }

        /// <summary>
        /// Converts a tracker address into a client side object.
        /// </summary>
        /// <param name="locationAddress">Address to convert.</param>
        /// <returns>PELMEDEX Tracker address.</returns>
        public static Address LocationAddressToAddress(LocationAddress locationAddress) {
            if (locationAddress == null)
                throw new ArgumentException("locationAddress cannot be null.");

            // Same pattern as the organization conversion, except that IsDefaultForLocation is
            // never set here and stays false.
            Address address = new Address {
                AddressType = TrackerPlugIn.GetAddressType(locationAddress.AddressTypeId.Value),
                EntityId = locationAddress.LocationId,
                InstanceId = locationAddress.AddressInstanceId.HasValue ? locationAddress.AddressInstanceId.Value : 0,
                StreetAddress = locationAddress.StreetAddress,
                City = locationAddress.City,
                State = locationAddress.State,
                Zip = locationAddress.Zip,
                Country = locationAddress.Country,
                IsDefault = locationAddress.IsDefault.Value,
                IsDefaultForIndividual = locationAddress.IsDefaultAddressForIndividual.Value
            };
            return address;
        }

        /// <summary>
        /// Converts a tracker address into a client side object.
        /// </summary>
        /// <param name="individualAddress">Address to convert.</param>
        /// <returns>PELMEDEX Tracker address.</returns>
        public static Address IndividualAddressToAddress(IndividualAddress individualAddress)
        {
            if (individualAddress == null)
                throw new ArgumentException("individualAddress cannot be null.");

            // Only IsDefault is read, so IsDefaultForLocation and IsDefaultForIndividual on the
            // result stay false.
            Address address = new Address
            {
                AddressType = TrackerPlugIn.GetAddressType(individualAddress.AddressTypeId.Value),
                EntityId = individualAddress.IndividualId,
                InstanceId = individualAddress.AddressInstanceId.HasValue ? individualAddress.AddressInstanceId.Value : 0,
                StreetAddress = individualAddress.StreetAddress,
                City = individualAddress.City,
                State = individualAddress.State,
                Zip = individualAddress.Zip,
                Country = individualAddress.Country,
                IsDefault = individualAddress.IsDefault.Value,
            };
            return address;
        }

        /// <summary>
        /// Converts a tracker address into a client side object.
        /// </summary>
        /// <param name="organizationInteractionAddress">Address to convert.</param>
        /// <returns>PELMEDEX Tracker address.</returns>
        public static InteractionAddress OrganizationInteractionAddressToInteractionAddress(OrganizationInteractionAddress organizationInteractionAddress) {
            if (organizationInteractionAddress == null)
                throw new ArgumentException("organizationInteractionAddress cannot be null.");

            // The subtype and the type are both resolved by id through TrackerPlugIn lookups, so
            // the result holds whatever objects those lookups return. The subtype id, the type id
            // and all three default flags must have values. Only the instance id falls back to 0.
            InteractionAddress interactionAddress = new InteractionAddress {
                InteractionAddressSubtype = TrackerPlugIn.GetInteractionAddressSubtype(organizationInteractionAddress.InteractionAddressSubtypeId.Value),
                InteractionAddressType = TrackerPlugIn.GetInteractionAddressType(organizationInteractionAddress.InteractionAddressTypeId.Value),
                EntityId = organizationInteractionAddress.OrganizationId,
                InstanceId = organizationInteractionAddress.InteractionAddressInstanceId.HasValue ? organizationInteractionAddress.InteractionAddressInstanceId.Value : 0,
                IsDefault = organizationInteractionAddress.IsDefault.Value,
                IsDefaultInteractionAddressForIndividual = organizationInteractionAddress.IsDefaultInteractionAddressForIndividual.Value,
                IsDefaultInteractionAddressForLocation = organizationInteractionAddress.IsDefaultInteractionAddressForLocation.Value,
                Value = organizationInteractionAddress.Value
            };
            return interactionAddress;
        }

        /// <summary>
        /// Converts a tracker address into a client side object.
        /// </summary>
        /// <param name="locationInteractionAddress">Address to convert.</param>
        /// <returns>PELMEDEX Tracker address.</returns>
        public static InteractionAddress LocationInteractionAddressToInteractionAddress(LocationInteractionAddress locationInteractionAddress) {
            if (locationInteractionAddress == null)
                throw new ArgumentException("locationInteractionAddress cannot be null.");

            // The location form's IsDefaultAddressForIndividual feeds
            // IsDefaultInteractionAddressForIndividual, and IsDefaultInteractionAddressForLocation
            // stays false.
            InteractionAddress interactionAddress = new InteractionAddress {
                InteractionAddressSubtype = TrackerPlugIn.GetInteractionAddressSubtype(locationInteractionAddress.InteractionAddressSubtypeId.Value),
                InteractionAddressType = TrackerPlugIn.GetInteractionAddressType(locationInteractionAddress.InteractionAddressTypeId.Value),
                EntityId = locationInteractionAddress.LocationId,
                InstanceId = locationInteractionAddress.InteractionAddressInstanceId.HasValue ? locationInteractionAddress.InteractionAddressInstanceId.Value : 0,
                IsDefault = locationInteractionAddress.IsDefault.Value,
                IsDefaultInteractionAddressForIndividual = locationInteractionAddress.IsDefaultAddressForIndividual.Value,
                Value = locationInteractionAddress.Value
            };
            return interactionAddress;
        }

        /// <summary>
        /// Converts an individual interaction address from the Tracker into the client-side
        /// InteractionAddress, in the same way as the location and organization conversions above.
        /// </summary>
        public static InteractionAddress IndividualInteractionAddressToInteractionAddress(IndividualInteractionAddress individualInteractionAddress) {
            if (individualInteractionAddress == null)
                throw new ArgumentException("individualInteractionAddress cannot be null.");

            // IsDefault is the only flag mapped, so both per-entity default flags on the result
            // stay false.
            InteractionAddress interactionAddress = new InteractionAddress {
                InteractionAddressSubtype = TrackerPlugIn.GetInteractionAddressSubtype(individualInteractionAddress.InteractionAddressSubtypeId.Value),
                InteractionAddressType = TrackerPlugIn.GetInteractionAddressType(individualInteractionAddress.InteractionAddressTypeId.Value),
                EntityId = individualInteractionAddress.IndividualId,
                InstanceId = individualInteractionAddress.InteractionAddressInstanceId.HasValue ? individualInteractionAddress.InteractionAddressInstanceId.Value : 0,
                IsDefault = individualInteractionAddress.IsDefault.Value,
                Value = individualInteractionAddress.Value
            };
            return interactionAddress;
        }

        /// <summary>
        /// Converts a client side object into a tracker address.
        /// </summary>
        /// <param name="locationInteractionAddress">Address to convert.</param>
        /// <returns>IceLibTracker address.</returns>
        public static LocationInteractionAddress InteractionAddressToLocationInteractionAddress(InteractionAddress locationInteractionAddress)
        {
            if(locationInteractionAddress == null)
                throw new ArgumentException("locationInteractionAddress cannot be null.");

            // The ids are not copied directly. Each id is looked up through TrackerPlugIn, and the
            // Id of the object found is what gets stored. InteractionAddressType and
            // InteractionAddressSubtype must be non-null, with ids that have values;
            // InteractionAddress.Clear sets both to null. InstanceId is sent as it is, including
            // 0.
            LocationInteractionAddress trackerLocationInteractionAddress = new LocationInteractionAddress
            {
                InteractionAddressSubtypeId = TrackerPlugIn.GetInteractionAddressSubtype(locationInteractionAddress.InteractionAddressSubtype.Id.Value).Id,
                InteractionAddressTypeId = TrackerPlugIn.GetInteractionAddressType(locationInteractionAddress.InteractionAddressType.Id.Value).Id,
                LocationId = locationInteractionAddress.EntityId,
                InteractionAddressInstanceId = locationInteractionAddress.InstanceId,
                IsDefault = locationInteractionAddress.IsDefault,
                IsDefaultAddressForIndividual = locationInteractionAddress.IsDefaultInteractionAddressForIndividual,
                Value = locationInteractionAddress.Value
            };
            return trackerLocationInteractionAddress;
        }

        /// <summary>
        /// Converts a client side object into a tracker address.
        /// </summary>
        /// <param name="individualInteractionAddress">Address to convert.</param>
        /// <returns>IceLibTracker address.</returns>
        public static IndividualInteractionAddress InteractionAddressToIndividualInteractionAddress(InteractionAddress individualInteractionAddress)
        {
            if (individualInteractionAddress == null)
                throw new ArgumentException("individualInteractionAddress cannot be null.");

            // Uses the same lookup-based id mapping as the location conversion, and sends no
            // per-entity default flag for an individual.
            IndividualInteractionAddress trackerIndividualInteractionAddress = new IndividualInteractionAddress
            {
                InteractionAddressSubtypeId = TrackerPlugIn.GetInteractionAddressSubtype(individualInteractionAddress.InteractionAddressSubtype.Id.Value).Id,
                InteractionAddressTypeId = TrackerPlugIn.GetInteractionAddressType(individualInteractionAddress.InteractionAddressType.Id.Value).Id,
                IndividualId = individualInteractionAddress.EntityId,
                InteractionAddressInstanceId = individualInteractionAddress.InstanceId,
                IsDefault = individualInteractionAddress.IsDefault,
                Value = individualInteractionAddress.Value
            };
            return trackerIndividualInteractionAddress;
        }

        /// <summary>
        /// Converts a client side object into a tracker address.
        /// </summary>
        /// <param name="organizationInteractionAddress">Address to convert.</param>
        /// <returns>IceLibTracker address.</returns>
        public static OrganizationInteractionAddress InteractionAddressToOrganizationInteractionAddress(InteractionAddress organizationInteractionAddress)
        {
            if (organizationInteractionAddress == null)
                throw new ArgumentException("organizationInteractionAddress cannot be null.");

            // This is the only conversion to the Tracker that sends both per-entity default flags
            // as well as IsDefault.
            OrganizationInteractionAddress trackerOrganizationInteractionAddress = new OrganizationInteractionAddress
            {
                InteractionAddressSubtypeId = TrackerPlugIn.GetInteractionAddressSubtype(organizationInteractionAddress.InteractionAddressSubtype.Id.Value).Id,
                InteractionAddressTypeId = TrackerPlugIn.GetInteractionAddressType(organizationInteractionAddress.InteractionAddressType.Id.Value).Id,
                OrganizationId = organizationInteractionAddress.EntityId,
                InteractionAddressInstanceId = organizationInteractionAddress.InstanceId,
                IsDefault = organizationInteractionAddress.IsDefault,
                IsDefaultInteractionAddressForIndividual = organizationInteractionAddress.IsDefaultInteractionAddressForIndividual,
                IsDefaultInteractionAddressForLocation = organizationInteractionAddress.IsDefaultInteractionAddressForLocation,
                Value = organizationInteractionAddress.Value
            };
            return trackerOrganizationInteractionAddress;
        }

        /// <summary>
        /// Builds a one-line summary by walking the comma-separated field names in the
        /// DoNotTranslate_AddressSummaryFieldDisplayOrder resource. For each name it appends the
        /// matching address part if that part is non-empty, with parts separated by single spaces.
        /// It returns null for a null address or when anything in the body throws.
        /// </summary>
        public static string GetAddressSummaryDisplayString(Address address) {
            try {
                if (address == null) {
                    TraceTopics.TrackerPlugin.status("AddressHelpers.GetAddressDisplayString() - address param is null; return null string");
                    return null;
                }

                // Traces the raw order list at note level before it is parsed, so the trace shows
                // which list produced a given summary.
                TraceTopics.TrackerPlugin.note("AddressHelpers.GetAddressDisplayString() - AddressSummaryFieldDisplayOrder={}", Resources.DoNotTranslate_AddressSummaryFieldDisplayOrder);
                // Split keeps empty entries and does not trim them, so each key is trimmed before
                // it is compared. An empty key matches no field and adds nothing.
                string[] orderFieldKeys = Resources.DoNotTranslate_AddressSummaryFieldDisplayOrder.Split(new char[] {','});
                if (orderFieldKeys == null)
                    return null;

                bool isDefaultOrder = orderFieldKeys.Length == 0;
                // Parts are collected in the order listed in the resource, not in the order of the
                // Address properties.
                StringBuilder orderedSummaryString = new StringBuilder();
                for (int i = 0; i < orderFieldKeys.Length; i++)
                {
                    // Because && binds tighter than ||, each branch fires when isDefaultOrder is
                    // set, or when the key names that field and the field is non-empty. For an
                    // empty field the key falls through to the other branches, fails to match
                    // their names, and nothing is appended. A key that names no field is skipped,
                    // and a key listed twice appends its field twice.
                    if (isDefaultOrder || string.Equals(orderFieldKeys[i].Trim(), AddressFieldValues.street.ToString(), StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(address.StreetAddress))
                    {
                        orderedSummaryString.Append(address.StreetAddress);
                    }
                    else if (isDefaultOrder || string.Equals(orderFieldKeys[i].Trim(), AddressFieldValues.city.ToString(), StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(address.City))
                    {
                        orderedSummaryString.Append(address.City);
                    }
                    else if (isDefaultOrder || string.Equals(orderFieldKeys[i].Trim(), AddressFieldValues.state.ToString(), StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(address.State))
                    {
                        orderedSummaryString.Append(address.State);
                    }
                    else if (isDefaultOrder || string.Equals(orderFieldKeys[i].Trim(), AddressFieldValues.zip.ToString(), StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(address.Zip))
                    {
                        orderedSummaryString.Append(address.Zip);
                    }
                    else if (isDefaultOrder || string.Equals(orderFieldKeys[i].Trim(), AddressFieldValues.country.ToString(), StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(address.Country))
                    {
                        orderedSummaryString.Append(address.Country);
                    }

                    // Ensure a blank spot before the next address element
                    if (orderedSummaryString.Length > 0 && orderedSummaryString[orderedSummaryString.Length - 1] != ' ')
                    {
                        // Because of the last-character check, a skipped key adds no second space
                        // and a value already ending in a space gets no extra one. Nothing is
                        // added while the builder is still empty.
                        orderedSummaryString.Append(" ");
                    }
                }

                // Trim removes the space left after the last part. For example, the order street,
                // city, zip with street "1 Main", an empty city and zip "12345" appends "1 Main ",
                // skips the city, appends "12345 ", and returns "1 Main 12345".
                return orderedSummaryString.ToString().Trim();
            }
            catch (Exception ex) {
                // Every exception is traced and turned into a null result, so Address.ToString
                // returns null instead of throwing.
                TraceTopics.TrackerPlugin.exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Looks for a item via text and selects it.
        /// </summary>
        /// <param name="text">Item by text to select.</param>
        /// <param name="combo">Combo box to select item from.</param>
        private static void SelectTextItem(string text, ComboBox combo) {
            // When called off the control's UI thread, the search runs through Invoke, which
            // blocks until the UI thread has finished it. On the UI thread it runs directly, and
            // both paths do the same work.
            if (combo.InvokeRequired) {
                combo.Invoke(new MethodInvoker(delegate {
                    foreach (object item in combo.Items) {
                        string itemString = item as string;
                        // Only string items are considered. string.Compare is case-sensitive and
                        // culture-aware, and the first equal item is selected. If nothing matches,
                        // the current selection is left unchanged.
                        if (itemString != null && string.Compare(itemString.ToString(), text) == 0) {
                            combo.SelectedItem = itemString;
                            break;
                        }
                    }
                }));
            }
            else {
                foreach (object item in combo.Items) {
                    string itemString = item as string;
                    if (itemString != null && string.Compare(itemString.ToString(), text) == 0) {
                        combo.SelectedItem = itemString;
                        break;
                    }
                }
            }
        }

        #endregion // Public Static Methods

        #region Public Enums

        /// <summary>
        /// These lower-case member names are the keys accepted in the display-order resource,
        /// matched case-insensitively by GetAddressSummaryDisplayString. Renaming a member changes
        /// which keys are recognized.
        /// </summary>
        public enum AddressFieldValues
        {
            street,
            city,
            state,
            zip,
            country
        }

        #endregion
    }
}
