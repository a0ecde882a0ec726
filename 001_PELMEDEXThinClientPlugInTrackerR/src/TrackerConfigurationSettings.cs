/*
 * Turns three user settings into search parameters: the entity type to match, a start date
 * relative to now, and a cap on results. Each property reads ConnManager.UserSettings by attribute
 * name on every access and matches the text against a small set of fixed strings. A failed lookup
 * is logged and, like an empty or unrecognised value, falls back to Contact, three months back, or
 * 50. Nothing is cached, so a changed setting takes effect on the next read.
 */
using System;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    ///   Read related interactions settings from the directory. 
    /// </summary>
    internal class TrackerConfigurationSettings : IRelatedInteractionsConfiguration
    {
        /// <summary>
        /// Public attribute names used as keys for the user-settings lookups; being public and
        /// static, they are reachable from outside the class as well.
        /// </summary>
        public static readonly string DSAttributeSearchCriteria = "Related Interactions Search Criteria";
        public static readonly string DSAttributeDateRange = "Interaction History Date Range";
        public static readonly string DSAttributeNumberInteractions = "Interaction History Max Results";

        /// <summary>
        /// Accepted setting texts; a stored value must equal one of these entirely, apart from
        /// letter case, to be recognised.
        /// </summary>
        private readonly string Criteria_Contact = "Contact";
        private readonly string Criteria_Organization = "Organization";
        private readonly string Criteria_Location = "Location";

        private readonly string DateRange_Week = "Week";
        private readonly string DateRange_Month = "Month";
        private readonly string DateRange_ThreeMonths = "3 Months";
        private readonly string DateRange_SixMonths = "6 Months";

        private readonly string MaxNumInteractions_Ten = "10";
        private readonly string MaxNumInteractions_Fifty = "50";
        private readonly string MaxNumInteractions_OneHundred = "100";

        /// <summary>Entity type</summary>
        public RelatedInteractionsEntityType EntityTypeToSearch
        {
            get
            {
                string value = String.Empty;

                try
                {
                    ConnManager.UserSettings.UserSettingsGetValue(
                                       TrackerConfigurationSettings.DSAttributeSearchCriteria, out value);
                }
                catch (Exception exc)
                {
                    // Any exception from the lookup ends the read here with Contact, so a settings
                    // failure is never passed on to the caller.
                    TraceTopics.RelatedInteractions.exception(exc, "Caught exception while getting the user value for search criteria.  Defaulting to Contact.");
                    return RelatedInteractionsEntityType.Contact;
                }

                if (String.IsNullOrEmpty(value))
                    return RelatedInteractionsEntityType.Contact;

                // This property compares with InvariantCultureIgnoreCase, while StartDate and
                // MaxNumberInteractions use OrdinalIgnoreCase; either way, mixed-case spellings
                // such as "organization" or "LOCATION" are accepted.
                if (String.Equals(value, this.Criteria_Contact, StringComparison.InvariantCultureIgnoreCase))
                    return RelatedInteractionsEntityType.Contact;

                if (String.Equals(value, this.Criteria_Organization, StringComparison.InvariantCultureIgnoreCase))
                    return RelatedInteractionsEntityType.Organization;

                if (String.Equals(value, this.Criteria_Location, StringComparison.InvariantCultureIgnoreCase))
                    return RelatedInteractionsEntityType.Location;

                //Default
                return RelatedInteractionsEntityType.Contact;
            }
        }

        /// <summary>Start date for the search.</summary>
        public DateTime StartDate
        {
            get
            {
                DateTime dt;
                string value = String.Empty;

                try
                {
                    ConnManager.UserSettings.UserSettingsGetValue(
                                       TrackerConfigurationSettings.DSAttributeDateRange, out value);
                }
                catch (Exception exc)
                {
                    TraceTopics.RelatedInteractions.exception(exc, "Caught exception while getting the user value for date range.  Defaulting to 3 months.");
                    return DateTime.Now.AddMonths(-3);  //if there is any problem getting directory attribute, default value
                }

                // Each branch subtracts from DateTime.Now, in local time, at the moment of the
                // read. AddMonths keeps the day of the month but clamps it to the target month's
                // length, so "Month" read on the 31st, when the previous month has 30 days, gives
                // the 30th at the same time of day.
                if (String.IsNullOrEmpty(value))
                    dt = DateTime.Now.AddMonths(-3);  //default value
                else if (String.Equals(value, this.DateRange_Week, StringComparison.OrdinalIgnoreCase))
                    dt = DateTime.Now.AddDays(-7);
                else if (String.Equals(value, this.DateRange_Month, StringComparison.OrdinalIgnoreCase))
                    dt = DateTime.Now.AddMonths(-1);
                else if (String.Equals(value, this.DateRange_ThreeMonths, StringComparison.OrdinalIgnoreCase))
                    dt = DateTime.Now.AddMonths(-3);
                else if (String.Equals(value, this.DateRange_SixMonths, StringComparison.OrdinalIgnoreCase))
                    dt = DateTime.Now.AddMonths(-6);
                else
                    // Default value.  Caught a string we aren't expecting, use default value
                    dt = DateTime.Now.AddMonths(-3);

                return dt;
            }
        }

        /// <summary>End date for the search.</summary>
        public DateTime EndDate
        {
            // Also read from DateTime.Now on each access. A caller that reads StartDate and then
            // EndDate therefore gets a span slightly longer than the nominal range.
            get
            {
                return DateTime.Now;
            }
        }

        /// <summary>The max number of interactions retrieved by a search.</summary>
        /// <value>The max number of interactions retrieved by a search.</value>
        public Int32 MaxNumberInteractions
        {
            get
            {
                string value = String.Empty;

                try
                {
                    ConnManager.UserSettings.UserSettingsGetValue(
                                       TrackerConfigurationSettings.DSAttributeNumberInteractions, out value);
                }
                catch (Exception exc)
                {
                    TraceTopics.RelatedInteractions.exception(exc, "Caught exception while getting the user value for max number interactions.  Defaulting to 50.");
                    return 50;  //if there is any problem getting directory attribute, default value
                }

                // Only the exact texts "10", "50" and "100" are recognised; the value is never
                // parsed as a number, so "25" or " 100" with a leading space returns 50.
                if (String.IsNullOrEmpty(value))
                    return 50;  //default value
                else if (String.Equals(value, this.MaxNumInteractions_Ten, StringComparison.OrdinalIgnoreCase))
                    return 10;
                else if (String.Equals(value, this.MaxNumInteractions_Fifty, StringComparison.OrdinalIgnoreCase))
                    return 50;
                else if (String.Equals(value, this.MaxNumInteractions_OneHundred, StringComparison.OrdinalIgnoreCase))
                    return 100;
                else
                    //Default
                    return 50;
            }
        }
    }
}
