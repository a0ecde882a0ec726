/*
 * Supplies autocomplete suggestions for email address fields from the most-recently-used address
 * list. LookupEntry fetches MRU entries using the first character of the typed text. It keeps
 * those whose display name starts with the whole text, ignoring case, and stops at
 * maxLookupEntries. Results go out through the LookupEntryCompleted event rather than a return
 * value. GetObjectForEntry returns null for any input.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Summary description for EmailAddressAutoCompleteProvider.
	/// </summary>
    internal class EmailAddressAutoCompleteProvider : IAutoCompleteProvider
    {
        /**
         * Members.
         */

        /// <summary>
        /// Add a method to use when the lookup entry has been
        /// completed.
        /// </summary>
        public event EventHandler<CompletedListEventArgs> LookupEntryCompleted;

        private string _Id;

        /**
         * Constructors.
         */
        public EmailAddressAutoCompleteProvider() {}
        public EmailAddressAutoCompleteProvider(string providerId)
            : this()
        {
            _Id = providerId;
        }

        /**
         * Interface: IAutoCompleteProvider.
         */
        public void LookupEntry(string LookupText, int maxLookupEntries)
        {

            try
            {
                // Null or whitespace-only text ends the lookup without raising the event, so
                // subscribers get no empty-list notification.
                if (LookupText == null || String.IsNullOrEmpty(LookupText.Trim())) return;

                // The MRU query gets only the first character: for "jo" it receives "j", and the
                // loop below narrows the result to display names starting with "jo".
                List<EmailAddressMru> entries = EmailMruManager.GetAddresses(LookupText[0].ToString());

                // When the MRU query yields null or nothing, no event is raised.
                if (entries != null && entries.Count > 0)
                {
                    List<ReturnedValue> completedList = new List<ReturnedValue>();
                    foreach (EmailAddressMru address in entries)
                    {
                        if (address.DisplayName.StartsWith(LookupText, StringComparison.CurrentCultureIgnoreCase))
                        {
                            completedList.Add(new ReturnedValue(address.DisplayName, address));
                        }

                        // The cap is checked after each candidate, so a maxLookupEntries of 0 or
                        // less still lets at most one entry through before the break.
                        if (completedList.Count >= maxLookupEntries) break;
                    }
                    TraceTopics.Interactions.note("calling RaiseLookupCompleted to display emailAddresses returned");
                    RaiseLookUpCompleted(completedList, LookupText);
                }
            }
            catch (Exception ex)
            {
                // Any exception during lookup is traced and swallowed, so the caller simply sees
                // no completion event.
                TraceTopics.Interactions.exception(ex);
            }
        }

        private void RaiseLookUpCompleted(List<ReturnedValue> list, string lookupText)
        {
            if (LookupEntryCompleted != null)
            {
                LookupEntryCompleted(
                        this,
                        new CompletedListEventArgs(list, lookupText)
                    );
            }
        }

        public object GetObjectForEntry(string LookupText)
        {
            return null;
        }

        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
    }
}
