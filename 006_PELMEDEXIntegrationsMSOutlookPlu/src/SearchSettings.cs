/*
 * Holds the parameters of one contact lookup and the phone-number normalization it relies on. The
 * constructor first builds a character-to-digit table from the ten CharacterMappings, then stores
 * the folders, status reporter, cancel delegate, reference object and flags.
 * RawGetCharacterMappedPhoneNumber turns any number into a digit string through that table.
 * ContactHasPhoneNumber compares a caller-mapped number against a contact's six phone fields.
 * GetSearchFolders expands the folder list into FolderSearch entries, and the UpdateUI family
 * sends progress text to the status reporter, with detailed messages going out only when extended
 * feedback is on.
 */
using System;
using System.Collections;

using Outlook9;

using PELMEDEX.Integrations.MSOutlook.Interfaces;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
	/// <summary>
	/// This class defines how the search should be carried out.
	/// </summary>
	internal class SearchSettings
	{
        #region Enums
        /// <summary>
        /// Enumerates the phone number fields of a contact item.
        /// </summary>
        public enum OutlookContactField
        {
            HOME_TELEPHONE_NUMBER = 0,
            HOME_2_TELEPHONE_NUMBER = 1,
            BUSINESS_TELEPHONE_NUMBER = 2,
            BUSINESS_2_TELEPHONE_NUMBER = 3,
            PRIMARY_TELEPHONE_NUMBER = 4,
            MOBILE_TELEPHONE_NUMBER = 5
        }
        #endregion

        #region Constants and other Fun Things
        /// <summary>
        /// Loaded once when the type is first used and shared by all instances; most are used as
        /// string.Format patterns, and s_indent wraps a message once per indent level in UpdateUI.
        /// </summary>
        private static string s_indent = Localization.LoadString("INDENT_STR");
        private static string s_folderBeginningProcessing = Localization.LoadString("PROCESSING_FOLDER");
        private static string s_folderEntryID = Localization.LoadString("ENTRY_ID_FOLDER");
        private static string s_contactMatchFound = Localization.LoadString("CONTACT_MATCH_FOUND");
        private static string s_contactMatchFoundFullName = Localization.LoadString("CONTACT_MATCH_FOUND_FULL_NAME");
        private static string s_contactMatchFoundField = Localization.LoadString("CONTACT_MATCH_FOUND_FIELD");
        private static string s_contactMatchFoundEntryID = Localization.LoadString("CONTACT_MATCH_FOUND_ENTRY_ID");
        #endregion

        #region Member Variables
        /// <summary>
        /// If set, indicates that alphanumeric character mappings as specified in the class will
        /// be used to match any contacts that contain alphabetic characters in a phone number 
        /// mapped to numeric equivalents via the setup of the class.  At this time, C# does
        /// not defin a property bag-type defined set property, so that syntax is not supported.
        /// </summary>
        private bool m_bUseAlphanumericCharacterMappingLookup;

        /// <summary>
        /// Based on the character mappings provided, sets up an array of characters that,
        /// when mapped to 0-9, provides the equivalents.  Unmapped characters hold 0.
        /// </summary>
        private char[] m_cm;

        /// <summary>
        /// If set extended feedback on the progress of the matching search will be provided
        /// to the LookupStatus class instance.  In general, this information should not be
        /// displayed to the user because they will not know what to do with it.
        /// </summary>
        private bool m_bGiveExtendedFeedback;

        /// <summary>
        /// Never null after construction; the constructor substitutes an empty list for a null or
        /// empty argument.
        /// </summary>
        public MAPIFolderWrapperArrayList m_ContactFoldersToProcess;
        /// <summary>
        /// May be null, in which case UpdateUI sends nothing.
        /// </summary>
        private ContactEnginePopStatus m_LookupStatus;
        private ContactPopEngine.LookupCancelledDelegate m_ShouldCancelLookup;
        /// <summary>
        /// Stored as given and only handed out through ReferenceObject; the shown code does not
        /// read it otherwise.
        /// </summary>
        private object m_ReferenceObject;
        #endregion

		/// <summary>
		/// Creates a new instance of a SearchSettings class.
		/// </summary>
		/// <param name="FoldersToProcess">An array of any contact folders that should be searched.</param>
		/// <param name="StatusReporter">A class instance that can provide updates on the progress of the search.</param>
		/// <param name="LookupCancelDelegate">A class implementing a ShouldCancelLookup method for determining whether
		/// the search should be discontinued early (for testing purposes).</param>
		/// <param name="ExternalObject">A reference object to be passed to the StatusReporter for identification
		/// purposes.</param>
		/// <param name="ShouldUseAlphanumericCharacterMappingLookup">If true, and AlphanumericCharacterMappings are
		/// specified in the Mappings parameter, contact entries that contain alphanumeric characters mapped to digits
		/// should be considered equal.  If false, they will be dropped from the search.</param>
		/// <param name="ExtendedFeedback">If true, requests that the search settings should return extended
		/// feedback on the progress of the folder search.  Status reports will be confirmed by requests to the
		/// LookupStatus object provided.</param>
		/// <param name="Mappings">An array of CharacterMappings.  The class assumes 10 members in the list.</param>
		public SearchSettings(MAPIFolderWrapperArrayList FoldersToProcess,
                              ContactEnginePopStatus StatusReporter,
                              ContactPopEngine.LookupCancelledDelegate LookupCancelDelegate,
                              object ExternalObject,
                              bool ShouldUseAlphanumericCharacterMappingLookup,
                              bool ExtendedFeedback,
                              CharacterMappings[] Mappings)
		{
            using (TraceTopics.ContactPopOutlookPlugin.scope("SearchSettings (ctor)"))
            {
                TraceTopics.ContactPopOutlookPlugin.note("Setting up character mappings.");
                // The table must exist before any number is mapped, so it is built first; a null
                // Mappings array leaves only the digits 0 to 9 mapped.
                SetupCoreArrayMappings(Mappings);

                // An empty list is replaced too, so callers never need a null check on
                // ContactFoldersToProcess.
                if (null == FoldersToProcess || FoldersToProcess.Count == 0)
                {
                    TraceTopics.ContactPopOutlookPlugin.warning("There are no contact folders specified in the list of contact folders to check for the search settings.");
                    m_ContactFoldersToProcess = new MAPIFolderWrapperArrayList();
                }
                else
                {
                    TraceTopics.ContactPopOutlookPlugin.note("There are {} folder(s) in the list of folders to scan.", FoldersToProcess.Count);
                    m_ContactFoldersToProcess = FoldersToProcess;
                }

                m_LookupStatus = StatusReporter;

                TraceTopics.ContactPopOutlookPlugin.note("The ShouldCancelLookup delegate is {}null", ((null == LookupCancelDelegate) ? "" : "not "));
                m_ShouldCancelLookup = LookupCancelDelegate;

                TraceTopics.ContactPopOutlookPlugin.note("The reference external object is {}null", ((null == ExternalObject) ? "" : "not "));
                m_ReferenceObject = ExternalObject;

                TraceTopics.ContactPopOutlookPlugin.note("Setting UseAlphanumericCharacterMappingLookup to {}", ShouldUseAlphanumericCharacterMappingLookup);
                m_bUseAlphanumericCharacterMappingLookup = ShouldUseAlphanumericCharacterMappingLookup;

                TraceTopics.ContactPopOutlookPlugin.note("Setting GiveExtendedFeedback to {}", ExtendedFeedback);
                m_bGiveExtendedFeedback = ExtendedFeedback;
            }
        }

		#region Public properties
		/// <summary>
		/// Contains a list of contact folders that should be searched for the phone number.
		/// </summary>
        public MAPIFolderWrapperArrayList ContactFoldersToProcess
        {
            get
            {
                return m_ContactFoldersToProcess;
            }
        }

		/// <summary>
		/// An optional status reporting object for indicating progress as we go along in the lookup process.
		/// </summary>
        public ContactEnginePopStatus LookupStatus
        {
            get
            {
                return m_LookupStatus;
            }
        }

		/// <summary>
		/// Contains a delegate instance to a class implementing a ShouldCancelLookup method.  Can be null.
		/// </summary>
        public ContactPopEngine.LookupCancelledDelegate ShouldCancelLookup
        {
            get
            {
                return m_ShouldCancelLookup;
            }
        }

		/// <summary>
		/// Contains a reference object that should correspond to an object known to the calling
		/// instance.  Can be used to suppress or allow a specific status-reporting object's
		/// feedback during the search process.  This object should also be returned to those
		/// classes when feedback is provided.
		/// </summary>
        public object ReferenceObject
        {
            get
            {
                return m_ReferenceObject;
            }
        }

		/// <summary>
		/// If set, indicates that alphanumeric character mappings as specified in the class will
		/// be used to match any contacts that contain alphabetic characters in a phone number 
		/// mapped to numeric equivalents via the setup of the class.  At this time, C# does
		/// not defin a property bag-type defined set property, so that syntax is not supported.
		/// </summary>
        public bool UseAlphanumericCharacterMappingLookup
		{
			get
			{
                return m_bUseAlphanumericCharacterMappingLookup;
			}
		}

		/// <summary>
		/// If set extended feedback on the progress of the matching search will be provided
		/// to the LookupStatus class instance.  In general, this information should not be
		/// displayed to the user because they will not know what to do with it.
		/// </summary>
        public bool GiveExtendedFeedback
		{
			get
			{
                return m_bGiveExtendedFeedback;
			}
		}
		#endregion

		#region Convenience Methods for Internal Use
		/// <summary>
		/// Reports that the given Outlook folder is being processed.
		/// </summary>
		/// <param name="folder">The Outlook folder being processed.</param>
        public void AddProcessingFolderMessage(MAPIFolder folder)
		{
			// A null folder produces no output. Both lines are sent only when extended feedback is
			// on: the name at indent 0 and the entry ID one level deeper.
			if (null == folder)
			{
				return;
			}

			UpdateUI(string.Format(s_folderBeginningProcessing, folder.Name), true);
			UpdateUI(string.Format(s_folderEntryID, folder.EntryID), true, 1);
		}

        public void AddContactFoundFieldMessage(ContactItem contact, string phoneNumberFormatOutlook)
        {
            // Nothing is reported without extended feedback, or for a missing contact or an empty
            // number.
            if (!GiveExtendedFeedback || contact == null || phoneNumberFormatOutlook == null || phoneNumberFormatOutlook.Length == 0)
            {
                return;
            }

            // Compares the raw field text, not the mapped digits, and checks every field without
            // stopping, so a number stored in two fields, such as business and primary, is
            // reported twice. The order is business, business 2, home, home 2, mobile, primary.
            if (contact.BusinessTelephoneNumber == phoneNumberFormatOutlook)
            {
                AddContactFoundFieldMessage(contact, OutlookContactField.BUSINESS_TELEPHONE_NUMBER);
            }

            if (contact.Business2TelephoneNumber == phoneNumberFormatOutlook)
            {
                AddContactFoundFieldMessage(contact, OutlookContactField.BUSINESS_2_TELEPHONE_NUMBER);
            }

            if (contact.HomeTelephoneNumber == phoneNumberFormatOutlook)
            {
                AddContactFoundFieldMessage(contact, OutlookContactField.HOME_TELEPHONE_NUMBER);
            }

            if (contact.Home2TelephoneNumber == phoneNumberFormatOutlook)
            {
                AddContactFoundFieldMessage(contact, OutlookContactField.HOME_2_TELEPHONE_NUMBER);
            }

            if (contact.MobileTelephoneNumber == phoneNumberFormatOutlook)
            {
                AddContactFoundFieldMessage(contact, OutlookContactField.MOBILE_TELEPHONE_NUMBER);
            }

            if (contact.PrimaryTelephoneNumber == phoneNumberFormatOutlook)
            {
                AddContactFoundFieldMessage(contact, OutlookContactField.PRIMARY_TELEPHONE_NUMBER);
            }
        }

        public void AddContactFoundFieldMessage(ContactItem contact, OutlookContactField MatchingField)
        {
            if (!GiveExtendedFeedback || contact == null)
            {
                return;
            }

            // An enum value without a case leaves the label empty, and the check below then sends
            // nothing.
            string FieldField = string.Empty;
            switch (MatchingField)
            {
                case OutlookContactField.HOME_TELEPHONE_NUMBER:
                    FieldField = Localization.LoadString("MATCH_FOUND_HOME_TELEPHONE_NUMBER");
                    break;

                case OutlookContactField.HOME_2_TELEPHONE_NUMBER:
                    FieldField = Localization.LoadString("MATCH_FOUND_HOME_2_TELEPHONE_NUMBER");
                    break;

                case OutlookContactField.BUSINESS_TELEPHONE_NUMBER:
                    FieldField = Localization.LoadString("MATCH_FOUND_BUSINESS_TELEPHONE_NUMBER");
                    break;

                case OutlookContactField.BUSINESS_2_TELEPHONE_NUMBER:
                    FieldField = Localization.LoadString("MATCH_FOUND_BUSINESS_2_TELEPHONE_NUMBER");
                    break;

                case OutlookContactField.PRIMARY_TELEPHONE_NUMBER:
                    FieldField = Localization.LoadString("MATCH_FOUND_PRIMARY_TELEPHONE_NUMBER");
                    break;

                case OutlookContactField.MOBILE_TELEPHONE_NUMBER:
                    FieldField = Localization.LoadString("MATCH_FOUND_MOBILE_TELEPHONE_NUMBER");
                    break;
            }

            if (FieldField != null && FieldField.Length > 0)
            {
                // The heading goes at indent 1 and its three details at indent 2, all only under
                // extended feedback.
                UpdateUI(s_contactMatchFound, true, 1);
                UpdateUI(string.Format(s_contactMatchFoundFullName, contact.FullName), true, 2);
                UpdateUI(string.Format(s_contactMatchFoundField, FieldField), true, 2);
                UpdateUI(string.Format(s_contactMatchFoundEntryID, contact.EntryID), true, 2);
            }
        }

        public void UpdateUI(string UIStr, bool UIOnlyIfExtendedFeedbackSet)
        {
            // Indent 0 sends the text unchanged.
            UpdateUI(UIStr, UIOnlyIfExtendedFeedbackSet, 0);
        }

        public void AddBreakForExtendedFeedback()
        {
            if (GiveExtendedFeedback)
            {
                // Guarded both here and by the extended-only flag passed to UpdateUI.
                UpdateUI("-----------------------------------", true);
            }
        }

		/// <summary>
		/// Pushes string feedback out via the LookupStatus member if it exists.
		/// </summary>
		/// <param name="UIStr"></param>
        public void UpdateUI(string UIStr, bool UIOnlyIfExtendedFeedbackSet, int Indent)
        {
            try
            {
                // A missing reporter or an empty message makes this call do nothing.
                if (LookupStatus != null && UIStr != null && UIStr.Length > 0)
                {
                    // Messages not flagged as extended-only always go out; flagged ones need
                    // GiveExtendedFeedback. Only a flagged message with feedback off is dropped.
                    if ((UIOnlyIfExtendedFeedbackSet && GiveExtendedFeedback) ||
                        !UIOnlyIfExtendedFeedbackSet)
                    {
                        // Each level applies s_indent as a format to the previous result, so
                        // Indent 2 yields Format(s_indent, Format(s_indent, text)).
                        for (int i = 0; i < Indent; i++)
                        {
                            UIStr = string.Format(s_indent, UIStr);
                        }

                        LookupStatus.UpdateLookupProgress(UIStr);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from formatting or from the reporter are logged and swallowed, so
                // status reporting cannot end a lookup with an exception.
                TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in SearchSettings.Update");
            }
        }

		/// <summary>
		/// Based on the current values in the search settings, constructs an ArrayList of FolderSearch
		/// instances.  A search is performed for each folder to be examined based on the number of
		/// alphanumeric mappings to digits.
		/// </summary>
		/// <returns></returns>
        public FolderSearchArrayList GetSearchFolders()
        {
            using (TraceTopics.ContactPopOutlookPlugin.scope("SearchSettings.GetSearchFolders"))
            {
                FolderSearchArrayList tmpList = new FolderSearchArrayList();

                try
                {
                    if (this.ContactFoldersToProcess != null)
                    {
                        // All numeric searches are added first, then one alphanumeric search per
                        // folder when the flag is set; three folders give six entries, or three
                        // without the flag.
                        foreach (MAPIFolderWrapper mapi in this.ContactFoldersToProcess)
                        {
                            tmpList.Add(new FolderSearch(mapi, FolderSearch.SearchType.SEARCH_NUMERIC));
                        }

                        if (this.UseAlphanumericCharacterMappingLookup)
                        {
                            foreach (MAPIFolderWrapper mapi in this.ContactFoldersToProcess)
                            {
                                tmpList.Add(new FolderSearch(mapi, FolderSearch.SearchType.SEARCH_ALPHANUMERIC));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On a failure the entries added so far are still returned, so the list may be
                    // partial.
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught trying to build search folder list.");
                }

                TraceTopics.ContactPopOutlookPlugin.note("Returning {} FolderSearch entries.", tmpList.Count);
                return tmpList;
            }
        }
        #endregion

        #region Internal Methods for Performing the Numeric Digit Lookups
        /// <summary>
		/// Accepts a raw phone number string, and converts all characters to digits per the registered
		/// CharacterMapping data.  Used to help determine if a given contact's phone number,
		/// when similarly mapped to digits, might correspond to our comparison (also already
		/// mapped) phone number.
		/// </summary>
		/// <param name="RawPhoneNumber"></param>
		/// <returns>A string of digits for characters that have mappings; characters without
		/// mappings are dropped.</returns>
		public string RawGetCharacterMappedPhoneNumber(string RawPhoneNumber)
		{
			// A null number maps to an empty string, the same result as a number with no mapped
			// characters.
			if(null == RawPhoneNumber)
			{
				return "";
			}

			string tmpStr = "";
			try
			{
				// Each character is looked up in m_cm by its code, and characters whose entry is 0
				// are dropped. With letters mapped as in ConfigSettings.s_DefaultMappings,
				// "1-800-FLOWERS" keeps 1, 8, 0, 0, maps F L O W E R S to 3 5 6 9 3 7 7, drops the
				// dashes and yields "18003569377".
				foreach(char ch in RawPhoneNumber)
				{
					if (this.m_cm[ch] > 0)
					{
						tmpStr = tmpStr + this.m_cm[ch]; 
					} 
				}
			}
			catch(Exception ex)
			{
                TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in GetCharacterMappedPhoneNumber.  RawPhoneNumber was '{}'.  Setting result to \"\"", RawPhoneNumber);
				// Any exception makes the whole result empty rather than partial.
				tmpStr = "";
			}

			return tmpStr;
		}

		/// <summary>
		/// Init the internal array of characters that any alphanumeric characters can be mapped to.
		/// </summary>
		/// <param name="Mappings"></param>
		private void SetupCoreArrayMappings(CharacterMappings[] Mappings)
		{
			// Every entry starts at 0, meaning unmapped; RawGetCharacterMappedPhoneNumber keeps
			// only characters whose entry is non-zero.
			m_cm = new char[65535];
			for (int i = 0; i < 10; i++)
			{
				// Codes 48 to 57 are the characters '0' to '9', each mapped to itself so digits
				// always pass through.
				m_cm[48 + i] = (char) (48 + i);
			}

			if (Mappings != null)
			{
				foreach(CharacterMappings map in Mappings)
				{
					// Mappings are applied in array order, so a character listed under two digits
					// ends up with the later one, and a digit listed as a source replaces its own
					// identity entry.
					string s = map.SourceChars;

					try
					{
						// Only the first character of DestinationChars is used; a mapping with
						// none is skipped.
						if (map.DestinationChars.Length > 0)
						{
							char dig = map.DestinationChars.ToCharArray(0,1)[0];

							for(int i = 0; i < s.Length; i++)
							{
								m_cm[s.Substring(i,1).ToCharArray()[0]] = dig; 
							}
						}
					}
					catch(Exception ex)
					{
                        // A failing mapping is logged and skipped; the remaining mappings are
                        // still applied.
                        TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in SetupCoreArrayMappings.");
					}
				}
			}
		}

		/// <summary>
		/// This function accepts an Outlook ContactItem instance, and begins fetching the numbers in the given
		/// Outlook contact that might match the specified, *character mapped* CharacterMappedPhoneNumber.  The 
		/// first match found returns true.  This is used to see if the ContactItem has numbers that map to the 
		/// same number as the phone number we're trying to match.
		/// </summary>
		/// <param name="CharacterMappedPhoneNumber"></param>
		/// <param name="ci"></param>
		/// <returns></returns>
		public bool ContactHasPhoneNumber(string CharacterMappedPhoneNumber, ContactItem ci)
		{
			try
			{
				// The caller must pass a number already run through
				// RawGetCharacterMappedPhoneNumber, since each field is mapped the same way before
				// the string comparison. Fields are tried in the order business, home, mobile,
				// home 2, business 2, primary, and the first match wins.
				if (ci != null)
				{
                    if (RawGetCharacterMappedPhoneNumber(ci.BusinessTelephoneNumber) == CharacterMappedPhoneNumber)
                    {
                        AddContactFoundFieldMessage(ci, ci.BusinessTelephoneNumber);
                        return true;
                    }
                    else if (RawGetCharacterMappedPhoneNumber(ci.HomeTelephoneNumber) == CharacterMappedPhoneNumber)
                    {
                        AddContactFoundFieldMessage(ci, ci.HomeTelephoneNumber);
                        return true;
                    }
                    else if (RawGetCharacterMappedPhoneNumber(ci.MobileTelephoneNumber) == CharacterMappedPhoneNumber)
                    {
                        AddContactFoundFieldMessage(ci, ci.MobileTelephoneNumber);
                        return true;
                    }
                    else if (RawGetCharacterMappedPhoneNumber(ci.Home2TelephoneNumber) == CharacterMappedPhoneNumber)
                    {
                        AddContactFoundFieldMessage(ci, ci.Home2TelephoneNumber);
                        return true;
                    }
                    else if (RawGetCharacterMappedPhoneNumber(ci.Business2TelephoneNumber) == CharacterMappedPhoneNumber)
                    {
                        AddContactFoundFieldMessage(ci, ci.Business2TelephoneNumber);
                        return true;
                    }
                    else if (RawGetCharacterMappedPhoneNumber(ci.PrimaryTelephoneNumber) == CharacterMappedPhoneNumber)
                    {
                        AddContactFoundFieldMessage(ci, ci.PrimaryTelephoneNumber);
                        return true;
                    }
                }
            }
			catch(Exception ex)
			{
                // An exception during the comparisons is logged and treated as no match.
                TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in ContactHasPhoneNumber");
			}

			// A null contact or a contact with no matching field also ends here.
			return false;
		}
		#endregion
	}
}
