#region Using directives

//  .NET references
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;

//  Outlook referneces
using Outlook9;

//  IC references
using PELMEDEX.Integrations.MSOutlook.Interfaces;

#endregion

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
    /// <summary>
    /// Looks up the Outlook contact that matches a call's remote ID, displays it, and creates
    /// Outlook journal entries for connected calls. Inbound and outbound entry points both run
    /// ProcessInteraction. That method and the connected-call handler coordinate through the static
    /// s_CurrentLookups and s_TotalLookups lists, so the journal entry is created by whichever path
    /// finishes the interaction. m_journalEntryInteractionsProcessed stops a second entry for the
    /// same interaction. Initialize must be given the Outlook pointer before lookups, since the
    /// lookup and journal code read it.
    /// </summary>
    public class ContactPopEngine : PELMEDEX.Integrations.MSOutlook.Interfaces.ContactPopEngineRuntime, System.IDisposable
    {
        #region Public Static Member variables
        /// <summary>
        /// Has the shape of InteractionLookupCancelled: given the object a lookup was started for,
        /// it returns true when that lookup should stop.
        /// </summary>
        public delegate bool LookupCancelledDelegate(object info);
        #endregion

        #region Private Static Member variables

        //  Localized update progress message templates

        private static string s_progressWorking = Localization.LoadString("UPDATE_PROGRESS");
        /// <summary>
        /// Each template is loaded once, when the type is first used, and several are string.Format
        /// patterns: s_progressWorking gets the running item count, s_progressFound the contact's
        /// full name and the raw remote ID, s_progressNotFoundWNumber the raw remote ID,
        /// s_progressAlphaNumericLookupFoundMatch the full name and entry ID, and
        /// s_progressNumericLookupFilter the full Outlook filter text.
        /// </summary>
        private static string s_progressFound = Localization.LoadString("UPDATE_PROGRESS_FOUND");
        private static string s_progressStarting = Localization.LoadString("UPDATE_PROGRESS_START_PROCESSING");
        private static string s_progressNotFound = Localization.LoadString("UPDATE_PROGRESS_END_PROCESSING_NOT_FOUND");
        private static string s_progressNotFoundWNumber = Localization.LoadString("UPDATE_PROGRESS_END_PROCESSING_NOT_FOUND_NUMBER");
        private static string s_progressInitializing = Localization.LoadString("UPDATE_PROGRESS_INITIALIZING");
        private static string s_progressCharacterMappedPhoneNumber = Localization.LoadString("UPDATE_PROGRESS_CHARACTER_MAPPED_PHONE_NUMBER");
        private static string s_progressOutlookPhoneNumber = Localization.LoadString("UPDATE_PROGRESS_OUTLOOK_PHONE_NUMBER");
        private static string s_progressUseAlphaNumericLookups = Localization.LoadString("UPDATE_PROGRESS_USE_CHARACTER_MAPPED_SEARCH");
        private static string s_progressDoNotUseAlphaNumericLookups = Localization.LoadString("UPDATE_PROGRESS_DO_NOT_USE_CHARACTER_MAPPED_SEARCH");
        private static string s_progressPerformingNumericLookup = Localization.LoadString("UPDATE_PROGRESS_PERFORMING_NUMERIC_LOOKUP");
        private static string s_progressSkippingNumericLookup = Localization.LoadString("UPDATE_PROGRESS_SKIPPING_NUMERIC_LOOKUP");
        private static string s_progressSkippingAlphaNumericLookup = Localization.LoadString("UPDATE_PROGRESS_SKIPPING_ALPHANUMERIC_LOOKUP");
        private static string s_porogressNoPhoneNumberToLookUp = Localization.LoadString("UPDATE_PROGRESS_NO_PHONE_NUMBER_TO_LOOK_UP");
        private static string s_progressPerformingAlphaNumericLookup = Localization.LoadString("UPDATE_PROGRESS_PERFORMING_ALPHANUMERIC_LOOKUP");
        private static string s_progressSkippingNumericLookupLoop = Localization.LoadString("UPDATE_PROGRESS_SKIPPING_NUMERIC_LOOKUP_LOOP_NO_OUTLOOK_NUMBER");
        private static string s_progressNumericLookupFoundMatch = Localization.LoadString("UPDATE_PROGRESS_NUMERIC_LOOKUP_FOUND_MATCH");
        private static string s_progressNumericLookupMatchNotFound = Localization.LoadString("UPDATE_PROGRESS_NUMERIC_LOOKUP_DID_NOT_FIND_MATCH");
        private static string s_progressAlphaNumericLookupFoundMatch = Localization.LoadString("UPDATE_PROGRESS_ALPHANUMERIC_LOOKUP_FOUND_MATCH");
        private static string s_progressAlphaNumericLookupMatchNotFound = Localization.LoadString("UPDATE_PROGRESS_ALPHANUMERIC_LOOKUP_DID_NOT_FIND_MATCH");
        private static string s_progressNumericLookupFilter = Localization.LoadString("UPDATE_PROGRESS_OUTLOOK_FILTER");
        private static string s_progressNoFoldersSelected = Localization.LoadString("UPDATE_PROGRESS_NO_CONTACT_FOLDERS_SPECIFIED");
        #endregion

        #region Override methods

        /// <summary>
        /// Constructor
        /// </summary>
        public ContactPopEngine()
        {
            // The event source keeps a reference to this instance through the handler until
            // Dispose removes it, so every engine built here receives connected-call events until
            // it is disposed.
            PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnConnectedCall +=new PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueEventHandler(Instance_OnConnectedCall);
            // When this stays null, Instance_OnConnectedCall skips its direction and contact pop
            // checks and goes straight to journal processing.
            m_admin = PELMEDEX.Integrations.MSOutlook.Interfaces.InterfaceHelpers.GetOutlookClientAdministration();
        }

        /// <summary>
        /// LookupCancelDelegate - Automatically created the first time this property is requested.
        /// </summary>
        public static UserCancelledContactPopLookupDelegate LookupCancelDelegate
        {
            get
            {
                // Created on the first read and cached in s_cancelledDelegate, so every later read
                // returns the same delegate object wrapping UserCancelledLookup.
                if (null == s_cancelledDelegate)
                {
                    s_cancelledDelegate = new UserCancelledContactPopLookupDelegate(UserCancelledLookup);
                }
                return s_cancelledDelegate;
            }
        }

        /// <summary>
        /// UserCancelledLookup
        /// </summary>
        /// <param name="InteractionToCancel"></param>
        private static void UserCancelledLookup(PELMEDEX.ThinClient.Interaction InteractionToCancel)
        {
            using (TraceTopics.ContactPopOutlookPlugin.scope("UserCancelledLookup"))
            {
                // A null interaction is ignored. Removing the ID is what cancels:
                // InteractionLookupCancelled reports true once the ID is gone from
                // s_CurrentLookups, and Instance_OnConnectedCall no longer sees a lookup running.
                // Removing an ID that is not in the list does nothing.
                if (null != InteractionToCancel)
                {
                    TraceTopics.ContactPopOutlookPlugin.note("Cancel requested for contact lookup on interaction '{}'.", InteractionToCancel.ID);
                    lock(s_CurrentLookups)
                    {
                        s_CurrentLookups.Remove(InteractionToCancel.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Configure - Execute the Outlook configuration dialog.
        /// </summary>
        /// <param name="ParentForm"></param>
        public void Configure(Form ParentForm)
        {
            using (ScopeTrace trace = TraceTopics.ContactPopOutlookPlugin.scope("ProcessOutboundInteraction"))
            {
                try
                {
                    // The dialog is shown modally with ParentForm as owner and receives the same
                    // administration object the engine uses. Any exception is traced and
                    // swallowed, so the caller never sees it.
                    ContactPopConfigPage cfgPage = new ContactPopConfigPage(this.m_admin);
                    cfgPage.ShowDialog(ParentForm);
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in Configure callout.");
                }
            }
        }

        /// <summary>
        /// ConfigurationIsInError - Check to see if the Outlook integration has a configuration error.
        /// </summary>
        /// <param name="ErrorMessage">ErrorMessage is a ref parameter that can contain localized text that can be presented to the user indicating what it wrong.</param>
        /// <returns></returns>
        public bool ConfigurationIsInError( ref string ErrorMessage )
        {
            // Reports no configuration error in every case and leaves ErrorMessage unchanged.
            return false;
        }

        /// <summary>
        /// ProcessOutboundInteraction - Returns true if the popper was executed.  Otherwise false is returned.
        /// </summary>
        /// <remarks>
        /// This method is executed once a new outbound call organization MonitoredQueuesView reports the intc as available.  The number returned will be 
        /// whatever is set in the EIC_RemoteID attribute for the interaction.
        /// </remarks>
        /// <param name="OutboundInteraction"></param>
        /// <returns></returns>
        public bool ProcessOutboundInteraction(PELMEDEX.ThinClient.Interaction OutboundInteraction, ContactEnginePopStatus LookupStatus)
        {
            bool bResult = false;

            using (TraceTopics.ContactPopOutlookPlugin.scope("ProcessOutboundInteraction"))
            {
                // Passes true as the Outgoing flag. The handling and the true or false result both
                // come from ProcessInteraction.
                bResult = this.ProcessInteraction(OutboundInteraction, true, LookupStatus);
            }

            return bResult;
        }

        /// <summary>
        /// ProcessInboundInteraction - Returns true if the popper was executed.  Otherwise false is returned.
        /// </summary>
        /// <remarks>
        /// This method is executed once a new inbound call is reported as available.  The number used will be 
        /// whatever is set in the EIC_RemoteID attribute for the interaction.
        /// </remarks>
        /// <param name="InboundInteraction"></param>
        /// <returns></returns>
        public bool ProcessInboundInteraction(PELMEDEX.ThinClient.Interaction InboundInteraction, ContactEnginePopStatus LookupStatus)
        {
            bool bResult = false;

            using (TraceTopics.ContactPopOutlookPlugin.scope("ProcessInboundInteraction"))
            {
                // Takes the same path as outbound handling, with the Outgoing flag false.
                bResult = this.ProcessInteraction(InboundInteraction, false, LookupStatus);
            }

            return bResult;
        }

        /// <summary>
        /// Gate shared by the lookup path and the connected-call handler. It returns true only when
        /// the interaction is non-null, the connection manager reports the connection up, and the
        /// Eic_ObjectType attribute can be read and equals "Call". A failed attribute query,
        /// another object type or any exception gives false.
        /// </summary>
        private bool ShouldProcessInteraction( PELMEDEX.ThinClient.Interaction intc )
        {
            bool bProcess = false;
            string strAttribute;

            using (TraceTopics.ContactPopOutlookPlugin.scope("ShouldProcessInteraction"))
            {
                try
                {
                    if (null != intc)
                    {
                        if (PELMEDEX.ThinClient.Desktop.ConnManager.Up)
                        {
                            strAttribute = "";

                            if (PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_ObjectType", out strAttribute))
                            {
                                // The comparison is exact and case-sensitive, so a value such as
                                // "call" is not processed.
                                bProcess = (strAttribute == "Call");

                                if (!bProcess)
                                {
                                    TraceTopics.ContactPopOutlookPlugin.status("Interaction {} is not a call.  Not processing.", intc.ID);
                                }
                            }
                        }
                        else
                        {
                            TraceTopics.ContactPopOutlookPlugin.status("Connection is not up.  Not processing.");
                        }
                    }
                    else
                    {
                        TraceTopics.ContactPopOutlookPlugin.status("Interation is null.  Not processing");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in ShouldProcessInteraction");
                }

                TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", bProcess);
            }

            return bProcess;
        }


        /// <summary>
        /// InteractionLookupCancelled
        /// 
        /// Delegate to see if current interaction contact lookup has been cancelled
        /// </summary>
        /// <param name="intcLookup"></param>
        /// <returns></returns>
        private bool InteractionLookupCancelled(object info)
        {
            bool bCancelled = false;
            // The as-cast turns any argument that is not an Interaction, including null, into
            // null, which makes the method report not cancelled.
            PELMEDEX.ThinClient.Interaction intcLookup = info as PELMEDEX.ThinClient.Interaction;

            if (null != intcLookup)
            {
                lock(s_CurrentLookups)
                {
                    // A lookup counts as cancelled once its ID is missing from s_CurrentLookups.
                    // ProcessInteraction adds the ID before the search starts.
                    // UserCancelledLookup, Shutdown or the end of ProcessInteraction removes it.
                    if (!s_CurrentLookups.Contains(intcLookup.ID))
                    {
                        return true;
                    }
                }
            }

            return bCancelled;
        }

        /// <summary>
        /// TestPhoneNumberLookupCancelled
        /// 
        /// Delegate that never cancels a lookup.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool TestPhoneNumberLookupCancelled(object info)
        {
            // Returns false for any input, so a lookup given this check is never stopped by it.
            return false;
        }

        #endregion

        /// <summary>
        /// Returns the number in the text form Outlook keeps for it. A temporary contact is
        /// created, the number is written to HomeTelephoneNumber, and whatever text Outlook holds
        /// afterwards is read back. GetContactForPhoneNumber builds its equality filter from this
        /// text. Null or empty input, a failed item creation or an exception all give an empty
        /// string.
        /// </summary>
        internal string GetOutlookFormatPhoneNumber(string phoneNumberFormatCharacterMapped)
        {
            string result = string.Empty;

            using (ScopeTrace trace = TraceTopics.ContactPopOutlookPlugin.scope("ContactPopEngine.GetOutlookFormatPhoneNumber"))
            {
                try
                {
                    if (null != phoneNumberFormatCharacterMapped && phoneNumberFormatCharacterMapped.Length > 0)
                    {
                        // Create a temporary Outlook contact item to use for the fixed phone number representation test.  COM Interop!  Yeah!
                        Outlook9.ContactItem testContact = m_app.GetApp().CreateItem(OlItemType.olContactItem) as Outlook9.ContactItem;
                        // CreateItem returns an object, and the as-cast gives null when that
                        // object is not a ContactItem.
                        if (null != testContact)
                        {
                            testContact.HomeTelephoneNumber = phoneNumberFormatCharacterMapped;
                            result = testContact.HomeTelephoneNumber;
                            if ( result != null && result.Length > 0)
                            {
                                TraceTopics.ContactPopOutlookPlugin.status("Outlook formatted number is '{}'.", result);
                            }
                            else
                            {
                                TraceTopics.ContactPopOutlookPlugin.status("Outlook formatted number is blank.");
                            }
                            // The temporary item is never saved. Releasing its runtime callable
                            // wrapper drops the COM reference right away instead of at garbage
                            // collection. result stays valid because it is a managed string.
                            if (System.Runtime.InteropServices.Marshal.IsComObject(testContact)) System.Runtime.InteropServices.Marshal.ReleaseComObject(testContact);
                            testContact = null;
                        }
                        else
                        {
                            TraceTopics.ContactPopOutlookPlugin.error("Unable to create the temporary Outlook contact item");
                        }
                    }
                    else
                    {
                        TraceTopics.ContactPopOutlookPlugin.status("Not attempting to get the Outlook formatted number because the fixed phone string is blank.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught trying to get Outlook formatted phone number.");
                }

                TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", result);
            }

            return result;
        }

        /// <summary>
        /// GetContactForPhoneNumber
        /// </summary>
        /// <param name="phoneNumberFormatNotFixed"></param>
        /// <returns></returns>
        internal Outlook9.ContactItem GetContactForPhoneNumber(string phoneNumberFormatNotFixed, SearchSettings LookupSpecifications)
        {
            // Holds the match that ends the search. The number is first mapped by
            // GetCharacterMappedPhoneNumber. Each configured folder then runs its searches in
            // order: a numeric Find on five phone fields with the Outlook-formatted number and,
            // when enabled, an item-by-item alphanumeric scan. The folder loop stops at the first
            // folder that yields a contact or when the user cancels; null means no match.
            Outlook9.ContactItem result = null;

            using (ScopeTrace trace = TraceTopics.ContactPopOutlookPlugin.scope("ContactPopEngine.GetContactForPhoneNumber"))
            {
                try
                {
                    TraceTopics.ContactPopOutlookPlugin.status("Initializing data for Contact lookup by phone number.");

                    LookupSpecifications.AddBreakForExtendedFeedback();
                    LookupSpecifications.UpdateUI(s_progressInitializing, true);

                    // Convert the phone number to fixed phone number format
                    string fixedFormatInputPhoneNumber = GetCharacterMappedPhoneNumber(phoneNumberFormatNotFixed, LookupSpecifications);
                    LookupSpecifications.UpdateUI(string.Format(s_progressCharacterMappedPhoneNumber, fixedFormatInputPhoneNumber), true, 1);

                    // An empty mapped number, for example from a blank or all-space remote ID,
                    // skips every folder search and only reports that there is nothing to look up.
                    if (null != fixedFormatInputPhoneNumber && fixedFormatInputPhoneNumber.Length > 0)
                    {
                        TraceTopics.ContactPopOutlookPlugin.status("Character mapped phone number is -> '{}'",fixedFormatInputPhoneNumber);

                        // Next, we have to generate the "Outlook" format string of the phone number.
                        Outlook9.ContactItem   aContact = null;
                        // Example: a mapped number of "5550001111" is written into a temporary
                        // contact and read back, and the returned text is used verbatim in the
                        // filter. An empty result leaves strOutlookSearchFilter null, so every
                        // numeric search below is skipped.
                        string                  outlookFormattedPhoneNumber = GetOutlookFormatPhoneNumber(fixedFormatInputPhoneNumber);
                        LookupSpecifications.UpdateUI(string.Format(s_progressOutlookPhoneNumber, outlookFormattedPhoneNumber), true, 1);

                        // Generate the Outlook search filter used for the numeric search.  Each phone type is compared against the Outlook formatted phone number,
                        // which is surrounded in quotes.
                        string strOutlookSearchFilter = null;
                        if (null != outlookFormattedPhoneNumber && outlookFormattedPhoneNumber.Length > 0)
                        {
                            // With Outlook text N the filter reads [BusinessTelephoneNumber]="N"
                            // or [Business2TelephoneNumber]="N" or [HomeTelephoneNumber]="N" or
                            // [Home2TelephoneNumber]="N" or [MobileTelephoneNumber]="N". This is
                            // an exact match on any of these five fields; the contact's other
                            // phone fields are not compared.
                            strOutlookSearchFilter = "[BusinessTelephoneNumber]=\"" + outlookFormattedPhoneNumber + "\" or [Business2TelephoneNumber]=\"" + outlookFormattedPhoneNumber + "\" or [HomeTelephoneNumber]=\"" + outlookFormattedPhoneNumber + "\" or [Home2TelephoneNumber]=\"" + outlookFormattedPhoneNumber + "\" or [MobileTelephoneNumber]=\"" + outlookFormattedPhoneNumber + "\"";
                            TraceTopics.ContactPopOutlookPlugin.status("Filter used for numeric search will be '{}'", strOutlookSearchFilter);
                            LookupSpecifications.UpdateUI( string.Format(s_progressNumericLookupFilter, strOutlookSearchFilter), true, 1);
                        }

                        // Collect some stats we can use at the end of processing.
                        bool bUserCancelled = false;
                        // Counts items examined by alphanumeric scans across all folders of this
                        // call, not per folder. The every-fifth and every-fiftieth checks below
                        // therefore keep their rhythm when a scan moves on to the next folder.
                        int cntLoops = 0;

                        LookupSpecifications.AddBreakForExtendedFeedback();
                        LookupSpecifications.UpdateUI(s_progressStarting, false);

                        // This hackery is to look in each folder for matches.  If we find one in any folder, we're done...
                        ArrayList processedFolders = new ArrayList();
                        FolderSearchArrayList arFolders = LookupSpecifications.GetSearchFolders();
                        if ( null != arFolders && arFolders.Count > 0 )
                        {
                            foreach (FolderSearch currentFolderSearch in arFolders)
                            {
                                // A FolderSearch whose wrapped folder is null is skipped, and once
                                // bUserCancelled is set no further folder is searched.
                                MAPIFolder folderToSearch = currentFolderSearch.FolderToSearch.Folder;

                                if (null != folderToSearch && !bUserCancelled)
                                {
                                    TraceTopics.ContactPopOutlookPlugin.status("Processing Outlook contact folder '{}'", currentFolderSearch.FolderToSearch.TraceIdentifierString);

                                    LookupSpecifications.AddBreakForExtendedFeedback();
                                    LookupSpecifications.AddProcessingFolderMessage(currentFolderSearch.FolderToSearch.Folder);

                                    //
                                    // Processing for numeric lookup.
                                    //

                                    // Inform the lookup speed optimization subsystem that we're likely going to be 
                                    // processing 5 values on the contact item itself.
                                    if (!processedFolders.Contains(folderToSearch.EntryID))
                                    {
                                        string outlookColumnNames = "BusinessTelephoneNumber, Business2TelephoneNumber, HomeTelephoneNumber, Home2TelephoneNumber, MobileTelephoneNumber";
                                        TraceTopics.ContactPopOutlookPlugin.status("Optimizing column set on contact folder to be '{}'", outlookColumnNames);
                                        // Limits the properties Outlook loads for the folder's
                                        // items to the five phone fields the numeric filter
                                        // compares.
                                        folderToSearch.Items.SetColumns(outlookColumnNames);

                                        processedFolders.Add(folderToSearch.EntryID);
                                    }

                                    // For each search that the folder is configured to do...
                                    foreach (FolderSearch.SearchType searchType in currentFolderSearch.Searches)
                                    {
                                        // The searches configured for the folder run in the order
                                        // of its Searches list. A found result is checked only
                                        // after all of them, when the folder loop decides whether
                                        // to go on.
                                        switch (searchType)
                                        {
                                            case FolderSearch.SearchType.SEARCH_NUMERIC:
                                                TraceTopics.ContactPopOutlookPlugin.status("Processing LookupType: Numeric - Folder: '{}'", currentFolderSearch.FolderToSearch.TraceIdentifierString);

                                                if (null != strOutlookSearchFilter && strOutlookSearchFilter.Length > 0)
                                                {
                                                    LookupSpecifications.UpdateUI(s_progressPerformingNumericLookup, true);

                                                    // Find returns the first item that satisfies the
                                                    // filter, or null. The as-cast also yields null when
                                                    // that item is not a ContactItem, and both cases are
                                                    // reported as no numeric match.
                                                    result = folderToSearch.Items.Find(strOutlookSearchFilter) as Outlook9.ContactItem;
                                                    if (null != result)
                                                    {
                                                        TraceTopics.ContactPopOutlookPlugin.status("LookupType: Numeric - Result:  Outlook contact found.  FullName '{}' (Entry ID: {}) in folder '{}'",
                                                            result.FullName, result.EntryID, currentFolderSearch.FolderToSearch.TraceIdentifierString);
                                                        LookupSpecifications.AddContactFoundFieldMessage(result, outlookFormattedPhoneNumber);
                                                    }
                                                    else
                                                    {
                                                        TraceTopics.ContactPopOutlookPlugin.status("LookupType: Numeric - Result:  Outlook contact not found.");
                                                        LookupSpecifications.UpdateUI(s_progressNumericLookupMatchNotFound, true, 1);
                                                    }
                                                }
                                                else
                                                {
                                                    TraceTopics.ContactPopOutlookPlugin.status("Outlook formatted phone number is blank.  Nothing to do.");
                                                    LookupSpecifications.UpdateUI(s_progressSkippingNumericLookup, true);
                                                }

                                                break;

                                            case FolderSearch.SearchType.SEARCH_ALPHANUMERIC:

                                                TraceTopics.ContactPopOutlookPlugin.status("Checking to see if we have an override to allow the AlphaNumeric Lookup.");

                                                // The alphanumeric scan needs the local setting
                                                // PerformExtendedContactPopLookup to be true; it
                                                // defaults to false. Without it, this search type is
                                                // skipped even when the folder lists it.
                                                if (PELMEDEX.ThinClient.Desktop.LocalSettings.GetConfigValue("PerformExtendedContactPopLookup", false))
                                                {
                                                    TraceTopics.ContactPopOutlookPlugin.status("Override on the AlphaNumeric Lookup found. Setting {} set to True.",
                                                                                                "PerformExtendedContactPopLookup");

                                                    TraceTopics.ContactPopOutlookPlugin.status("Processing LookupType: AlphaNumeric - Folder: '{}'", currentFolderSearch.FolderToSearch.TraceIdentifierString);

                                                    if (null != fixedFormatInputPhoneNumber && fixedFormatInputPhoneNumber.Length > 0)
                                                    {
                                                        LookupSpecifications.UpdateUI(s_progressPerformingAlphaNumericLookup, true);

                                                        // Outlook item collections are indexed from 1, so
                                                        // the loop runs from 1 through Count, and Count is
                                                        // read again on each pass.
                                                        for (int iContact = 1; iContact <= folderToSearch.Items.Count; iContact++)
                                                        {
                                                            cntLoops++;

                                                            // The cancel callback is consulted only on every
                                                            // fifth item, for example at cumulative counts 5, 10
                                                            // and 15. This limits calls to it on large folders,
                                                            // and a cancel takes effect within five items.
                                                            if ((cntLoops % 5) == 0)
                                                            {
                                                                if (null != LookupSpecifications.ShouldCancelLookup)
                                                                {
                                                                    if (LookupSpecifications.ShouldCancelLookup(LookupSpecifications.ReferenceObject))
                                                                    {
                                                                        TraceTopics.ContactPopOutlookPlugin.status("User cancelled contact lookup.");
                                                                        bUserCancelled = true;
                                                                        // This break leaves only the item loop.
                                                                        // bUserCancelled then stops the folder loop once
                                                                        // this folder's searches have ended.
                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            if (!bUserCancelled)
                                                            {
                                                                // A progress line with the running count is shown on
                                                                // every fiftieth item, such as 50 and 100, and only
                                                                // when a status display object was supplied.
                                                                if (((cntLoops % 50) == 0) && (null != LookupSpecifications.LookupStatus))
                                                                {
                                                                    LookupSpecifications.UpdateUI(string.Format(s_progressWorking, cntLoops), false);
                                                                }

                                                                // Items that are not contacts come back null from
                                                                // the cast and are skipped without counting as a
                                                                // match.
                                                                aContact = (folderToSearch.Items.Item(iContact) as Outlook9.ContactItem);
                                                                if (null != aContact)
                                                                {
                                                                    TraceTopics.ContactPopOutlookPlugin.note_at_level(95, "Processing Contact '{}' (Index: {})", aContact.FullName, iContact);

                                                                    // ContactHasPhoneNumber on the search settings
                                                                    // decides the match. It uses the mapped input
                                                                    // number, not the Outlook-formatted text the numeric
                                                                    // filter compares.
                                                                    if (LookupSpecifications.ContactHasPhoneNumber(fixedFormatInputPhoneNumber,aContact))
                                                                    {
                                                                        result = aContact;
                                                                        TraceTopics.ContactPopOutlookPlugin.status("LookupType: AlphaNumeric - Result:  Outlook contact found at index {}.  FullName '{}' (Entry ID: {}) in folder '{}'",
                                                                            iContact, result.FullName, result.EntryID, currentFolderSearch.FolderToSearch.TraceIdentifierString);
                                                                        aContact = null;    // Release the reference to acontact while keeping the reference to the result of the match
                                                                        break;
                                                                    }
                                                                    else
                                                                    {
                                                                        aContact = null;    // Release the COM reference to the contact
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    TraceTopics.ContactPopOutlookPlugin.note_at_level(90, "Skipping item at index {} because it is not of type contact.", iContact);
                                                                }
                                                            }
                                                        }

                                                        // Reached both after a full scan and after a cancel,
                                                        // so a cancelled scan without a match is also
                                                        // reported as not found.
                                                        if (null == result)
                                                        {
                                                            LookupSpecifications.UpdateUI(s_progressAlphaNumericLookupMatchNotFound, true, 1);
                                                            TraceTopics.ContactPopOutlookPlugin.status("LookupType: AlphaNumeric - Result:  Outlook contact not found.");
                                                        }
                                                        else
                                                        {
                                                            LookupSpecifications.UpdateUI(string.Format(s_progressAlphaNumericLookupFoundMatch, result.FullName, result.EntryID), true, 1);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        TraceTopics.ContactPopOutlookPlugin.status("AlphaNumeric formatted phone number is blank.  Nothing to do.");
                                                        LookupSpecifications.UpdateUI(s_progressSkippingAlphaNumericLookup, true);
                                                    }
                                                }
                                                else
                                                {
                                                    // Outlook Contact Pop extended contact pop lookup (i.e. character mapped) not enabled.
                                                    TraceTopics.ContactPopOutlookPlugin.status("Check found no override setting, not performing AlphaNumeric search.");
                                                }

                                                break;

                                            default:
                                                break;
                                        }
                                    }

                                    // If we found a contact in any folder, we're done...
                                    if (null != result || bUserCancelled)
                                    {
                                        break;
                                    }
                                }

                                // If we found a contact in any folder, we're done...
                                if (null != result || bUserCancelled)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A null or empty folder list from GetSearchFolders performs no
                            // search, and the method returns null.
                            LookupSpecifications.AddBreakForExtendedFeedback();
                            LookupSpecifications.UpdateUI(s_progressNoFoldersSelected, true);
                        }
                    }
                    else
                    {
                        TraceTopics.ContactPopOutlookPlugin.status( "The fixed form of the phone number '{}' was '{}'.  Since it is blank, there is no contact lookup being performed.",
                            phoneNumberFormatNotFixed,fixedFormatInputPhoneNumber);

                        LookupSpecifications.UpdateUI(s_porogressNoPhoneNumberToLookUp, true);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends the search. result is returned as it stood at that point,
                    // so a contact found before the exception is still returned.
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught looking up the contact for the the phone number '{}'", phoneNumberFormatNotFixed);
                }

                // Traced as "did find" or "did not find" depending on whether result is null.
                TraceTopics.ContactPopOutlookPlugin.status("GetContactForPhoneNumber did {}find a contact match for the number '{}'", (result!=null) ? "" : "not ", phoneNumberFormatNotFixed);
            }

            return result;
        }

        /// <summary>
        /// Runs one contact pop for a call and always finishes the bookkeeping for it. After the
        /// gate passes, the interaction ID sits in s_CurrentLookups for the length of the search. A
        /// found contact is displayed and stored in m_InteractionContacts. The ID then moves to
        /// s_TotalLookups and ProcessJournalEntry runs. Returns true only when a contact was found
        /// and display was attempted.
        /// </summary>
        private bool ProcessInteraction(PELMEDEX.ThinClient.Interaction intc, bool Outgoing, PELMEDEX.Integrations.MSOutlook.Interfaces.ContactEnginePopStatus LookupStatus)
        {
            bool bResult = false;
            // Declared outside the try so the not-found message at the end can include the raw
            // remote ID when one was read.
            string strPhoneNumberNotFixed = "";
            bool  processedInteraction = false;

            using (TraceTopics.ContactPopOutlookPlugin.scope("ProcessInteraction"))
            {
                try
                {
                    processedInteraction = this.ShouldProcessInteraction(intc);

                    if (processedInteraction)
                    {
                        TraceTopics.ContactPopOutlookPlugin.status("Beginning Outlook contact pop processing for interaction {}", intc.ID);

                        //  Retrieve the set of contact folders to search.
                        MAPIFolderWrapperArrayList arFolders = new MAPIFolderWrapperArrayList();
                        // The folder list comes from the local setting
                        // Outlook_ContactPop_SelectedContactFolders, read through the singleton's
                        // Outlook pointer with the default contact folder passed in. A false
                        // return means the list could not be read, and an error toast is shown.
                        if (arFolders.PopulateFromLocalSetting(OutlookPtr, "Outlook_ContactPop_SelectedContactFolders", OutlookPtr.GetDefaultContactFolder()))
                        {
                            TraceTopics.ContactPopOutlookPlugin.status("Returned array of folders to process has {} folder(s) in the list.", arFolders.Count);

                            if (arFolders.Count > 0)
                            {
                                TraceTopics.ContactPopOutlookPlugin.note("Adding interaction {} to the list of interactions being processed.", intc.ID);
                                // The ID marks a lookup in progress. While it is here,
                                // Instance_OnConnectedCall leaves journal creation to this method,
                                // and UserCancelledLookup cancels the search by removing it. With
                                // zero folders the ID is never added.
                                lock(s_CurrentLookups)
                                {
                                    s_CurrentLookups.Add(intc.ID);
                                }

                                // Retrieve the Eic_RemoteID attribute value.  The value is the Caller ID of the caller.
                                if (PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_RemoteId", out strPhoneNumberNotFixed))
                                {
                                    TraceTopics.ContactPopOutlookPlugin.status("Retrieved value of '{}' for attribute '{}'", strPhoneNumberNotFixed, "Eic_RemoteId");

                                    // Check to see if we got anything in the number.
                                    if (strPhoneNumberNotFixed != null && strPhoneNumberNotFixed.Length > 0)
                                    {
                                        Outlook9.ContactItem    contact = null;

                                        //
                                        // This is the guts of the whole thing - GetContactForPhoneNumber will do a character mapped pass
                                        // and an orginal number pass (hopefully increases the rate of successful lookups on anonymous inbound
                                        // phone calls.
                                        //

                                        TraceTopics.ContactPopOutlookPlugin.status("Calling GetContactForPhoneNumber with non fixed phone number of '{}'", strPhoneNumberNotFixed);
                                        // InteractionLookupCancelled and intc become the cancel
                                        // callback and its argument, so the scan asks whether this
                                        // interaction's ID is still in s_CurrentLookups.
                                        SearchSettings srch = new SearchSettings(arFolders, LookupStatus, InteractionLookupCancelled, intc, PlugInSupport.Config.UseAlphanumericCharacterMappingLookup, false, PlugInSupport.Config.MappingArray);
                                        contact = GetContactForPhoneNumber(strPhoneNumberNotFixed, srch);

                                        if (null != contact)
                                        {
                                            // If the LookupStatus is not null update it to let the user know.
                                            if (null != LookupStatus)
                                            {
                                                TraceTopics.ContactPopOutlookPlugin.verbose("Updating toast to let user know Outlook contact match has been found.");
                                                // s_progressFound is filled with the contact's full
                                                // name and the raw remote ID.
                                                LookupStatus.UpdateLookupProgress(string.Format(s_progressFound,contact.FullName,strPhoneNumberNotFixed));
                                            }

                                            try
                                            {
                                                // Set before Display, so a display failure still
                                                // counts as a pop and the not-found message at the
                                                // end is not shown.
                                                bResult = true;
                                                TraceTopics.ContactPopOutlookPlugin.status("Calling Display method on Outlook contact with full name '{}' (Entry ID: {}) to the user.  Interaction ID: {}",contact.FullName, contact.EntryID, intc.ID);
                                                // false makes the display non-modal, so this call
                                                // does not wait for the user to close the contact
                                                // window.
                                                contact.Display(false);
                                            }
                                            catch (Exception disp)
                                            {
                                                TraceTopics.ContactPopOutlookPlugin.exception(disp, "Exception caught trying to display Outlook contact.  Loading up an error toast.  This usually happens when a modal dialog is displayed by the user when we try to display the contact record.");
                                                // The contact is still stored below for journal
                                                // processing when display fails.
                                                new ErrorToast(contact);
                                            }

                                            TraceTopics.ContactPopOutlookPlugin.status("Adding interaction {} to internal popped array", intc.ID);
                                            lock(m_InteractionContacts)
                                            {
                                                // Hashtable.Add throws when the ID is already a key.
                                                // The outer catch then traces it, and the finishing
                                                // steps below still run because processedInteraction
                                                // is already true.
                                                m_InteractionContacts.Add(intc.ID, contact);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TraceTopics.ContactPopOutlookPlugin.status("Not processing contact pop for call {} because attribute {} was blank.", intc.ID, "Eic_RemoteId");
                                    }
                                }
                                else
                                {
                                    TraceTopics.ContactPopOutlookPlugin.error("Unable to query '{}' attribute from interaction {}.", "Eic_RemoteId", intc.ID);
                                }
                            }
                            else
                            {
                                TraceTopics.ContactPopOutlookPlugin.warning(@"There are no contact folders specified for the Outlook contact pop engine to search.  Since the Outlook contact pop engine is enabled, this is most likely *not* intended.  Please go to the configuration dialog for the Outlook Contact Pop engine and select at least one contact folder for the engine to search or do not enable the Outlook contact pop engine.");
                            }
                        }
                        else
                        {
                            TraceTopics.ContactPopOutlookPlugin.error("The Outlook Contact pop engine could not retrieve the list of folders that is it supposed to search.  The Outlook contact pop lookup will be skipped.");
                            new ErrorToast( Localization.LoadString("UNABLE_TO_SEARCH_FOLDERS"));
                        }
                    }
                    else
                    {
                        if (null != intc)
                        {
                            TraceTopics.ContactPopOutlookPlugin.status("Not processsing interaction {} because ShouldProcessInteraction returned false.", intc.ID);
                        }
                        else
                        {
                            TraceTopics.ContactPopOutlookPlugin.status("Not processing interaction because it is null.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in ProcessInteraction");
                }

                // Runs whenever the gate passed, whatever happened in the search, including no
                // folders, a blank remote ID or an exception.
                if (processedInteraction)
                {
                    try
                    {
                        TraceTopics.ContactPopOutlookPlugin.status("Adding {} to list of interactions processed.", intc.ID);
                        // Added to s_TotalLookups before removal from s_CurrentLookups. A
                        // connected-call event in between still finds the ID in one of the two
                        // lists and does not treat the lookup as not yet done.
                        lock(s_TotalLookups)
                        {
                            s_TotalLookups.Add(intc.ID);

                            // Keeps only the latest 32 IDs: the 33rd addition pushes the count to
                            // 33, and the oldest entry is dropped to bring it back to 32.
                            if (s_TotalLookups.Count > 32)
                            {
                                s_TotalLookups.RemoveAt(0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught adding interaction {} to the list of processed interactions.", intc.ID);
                    }

                    try
                    {
                        TraceTopics.ContactPopOutlookPlugin.status("Removing {} from the list of interactions being processed.", intc.ID);
                        lock(s_CurrentLookups)
                        {
                            s_CurrentLookups.Remove(intc.ID);
                        }
                    }
                    catch(Exception ex)
                    {
                        TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught removing interaction from currently processing list.");
                    }
                    
                    // Journal processing runs after the ID has left s_CurrentLookups. It acts only
                    // if the call is connected by now, and it takes the contact stored above out
                    // of m_InteractionContacts.
                    this.ProcessJournalEntry(intc);                    
                }

                // failed - Lets the user know via toast the contact was not found.
                if (!bResult && null != intc)
                {
                    try
                    {
                        TraceTopics.ContactPopOutlookPlugin.status("Outlook contact not found for interaction {}.  Let the user know with toast if applicable.",intc.ID);

                        if (null != LookupStatus)
                        {
                            if (strPhoneNumberNotFixed != null && strPhoneNumberNotFixed.Length > 0)
                            {
                                LookupStatus.UpdateLookupProgress(string.Format(s_progressNotFoundWNumber, strPhoneNumberNotFixed));
                            }
                            else
                            {
                                LookupStatus.UpdateLookupProgress(s_progressNotFound);
                            }
                        }
                    }
                    catch (Exception lookupStat)
                    {
                        TraceTopics.ContactPopOutlookPlugin.exception(lookupStat, "Exception caught updating LookupStatus to not found for Outlook contact pop.");
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="AppPtr"></param>
        public bool Initialize(Outlook9Interface AppPtr)
        {
            using (TraceTopics.ContactPopOutlookPlugin.scope("Initialize"))
            {
                // The pointer is stored even when null, and a null pointer makes the method return
                // false.
                m_app = AppPtr;

                if (null == m_app)
                {
                    TraceTopics.ContactPopOutlookPlugin.error("null Outlook9Interface pointer passed to contact pop engine.");
                }
                else
                {
                    TraceTopics.ContactPopOutlookPlugin.note("Outlook app pointer set.");

                    // Only the first instance initialized with a non-null pointer becomes the
                    // singleton. Later instances keep their own pointer but do not replace it.
                    if (null == s_instance)
                    {
                        s_instance = this;
                    }
                }
            }

            return (null != m_app)?true:false;
        }
        static public ContactPopEngine Instance
        {
            get
            {
                return ContactPopEngine.s_instance;
            }
        }

        static public Outlook9Interface OutlookPtr
        {
            get
            {
                // Returns the singleton's pointer, or null before any successful Initialize or
                // after that instance's Shutdown cleared it.
                lock (s_instanceLock)
                {
                    if (null != s_instance)
                    {
                        return s_instance.m_app;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Shutdown
        /// </summary>
        /// <param name="AppPtr"></param>
        public void Shutdown(Outlook9Interface AppPtr)
        {
            using (TraceTopics.ContactPopOutlookPlugin.scope("Shutdown"))
            {
                // Clearing the pointer first makes OutlookPtr return null for this instance. The
                // stored contacts and both lookup lists are then emptied, so a scan still in
                // progress finds its ID missing and reports cancellation at its next check.
                m_app = null;

                try
                {
                    lock(m_InteractionContacts)
                    {
                        m_InteractionContacts.Clear();
                    }

                    lock(s_CurrentLookups)
                    {
                        s_CurrentLookups.Clear();
                    }

                    lock(s_TotalLookups)
                    {
                        s_TotalLookups.Clear();
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in Shutdown.");
                }
            }
        }

        /// <summary>
        /// Turns a raw remote ID into the number used for matching. It trims the input, extracts
        /// the user or host portion from SIP, tel or similar forms, maps characters through the
        /// search settings, and strips a leading 1 or +1 for the lengths checked below. Null, blank
        /// input or any exception gives an empty string.
        /// </summary>
        private string GetCharacterMappedPhoneNumber(string PhoneNumber, SearchSettings LookupSpecifications)
        {
            string strMainPhoneNumber = "";
            string strNumberPart = null;

            if (null == PhoneNumber)
            {
                return "";
            }
            else
            {
                // Trim the string so it has no spaces before or after string
                PhoneNumber = PhoneNumber.Trim();

                // Now check to see if the string has anything in it
                if (PhoneNumber.Length == 0)
                {
                    return "";
                }
            }

            // If we get here we know we have some kind of phone number to process
            strNumberPart = PhoneNumber;

            try
            {
                // Handle the presentation of calls which don't have a phone number but "SIP:extension@domain:sip_port"
                // This shows up in a SIP-aware PBX configuration as a call like this: 
                //          "SIP:2999@<domain>:24136"
                //                      -or-
                //          "sip:2999@<domain>:24136"
                //
                // For Outlook, we want to convert this into a user portion only like this:
                //
                //          "2999"
                //
                // We do this because the incoming caller ID info actually doesn't have a valid phone number in it.
                                
                Match remoteIDDissectionMatch = m_sipPhoneRegEx.Match(PhoneNumber);

                // The regex always matches because every part is optional, and group 2 is the text
                // before the last @. Example: "sip:2999@pbx:24136" gives group 1 "sip", group 2
                // "2999", group 3 "pbx" and group 4 "24136", so "2999" is used. Result gives an
                // empty string for a group that did not take part.
                strNumberPart = remoteIDDissectionMatch.Result("$2");

                if (strNumberPart == null || strNumberPart.Trim().Length == 0)
                {
                    string lowerCaseRemoteID = PhoneNumber.ToLower();

                    // If either the phone number contains sip: or tel: at the beginning, or if it contains an @ or :, then extract part of the string to be processed
                    if (lowerCaseRemoteID.StartsWith("sip:") || 
                        lowerCaseRemoteID.StartsWith("tel:") ||
                        lowerCaseRemoteID.IndexOf("@") >= 0 || 
                        lowerCaseRemoteID.IndexOf(":") >= 0)
                    {
                        // Without an @, group 2 is empty and group 3 holds the text after any
                        // prefix, up to the first colon. Example: "tel:5550001111" yields
                        // "5550001111", and "5550001111:99" also yields "5550001111".
                        strNumberPart = remoteIDDissectionMatch.Result("$3");

                        TraceTopics.ContactPopOutlookPlugin.verbose("Since the phone number either starts with sip:, tel: or contains @ or :, we're going to extract the string of '{}' from '{}' and process it.", strNumberPart,PhoneNumber);
                    }
                    else
                    {
                        TraceTopics.ContactPopOutlookPlugin.verbose("Processing '{}'", PhoneNumber);
                        // A plain value such as "5550001111", with no prefix, @ or colon, is used
                        // whole.
                        strNumberPart = PhoneNumber;
                    }
                }
                else
                {
                    TraceTopics.ContactPopOutlookPlugin.verbose("Extracted user string of '{}' from '{}'",strNumberPart,PhoneNumber);
                }


                if (!System.String.IsNullOrEmpty(strNumberPart))
                {
                    TraceTopics.ContactPopOutlookPlugin.verbose("Getting mapped phone number for '{}'",strNumberPart);
                    // The search settings object does the character mapping; it was built with the
                    // configured mapping array and alphanumeric flag. Its output is what the
                    // length checks below inspect.
                    strMainPhoneNumber = LookupSpecifications.RawGetCharacterMappedPhoneNumber(strNumberPart);

                    // Outlook 12 doesn't like numbers starting with a leading "1" unless it has a "+" added.  Otherwise, the number doesn't match at all.
                    // Hacking around this behavior by stripping off a leading "1" unless we have a "+" at the beginning already.  Note that this may have
                    // ramifications in NANP type dialing only...
                    
                    if (!System.String.IsNullOrEmpty(strMainPhoneNumber))
                    {
                        // Example: "+15550001111" is 12 characters and becomes "5550001111", and
                        // "15550001111" is 11 characters and becomes "5550001111". A number of
                        // another length, such as "15550001", is left unchanged.
                        if (strMainPhoneNumber.Length == 12 && strMainPhoneNumber.StartsWith("+1"))
                        {
                            TraceTopics.ContactPopOutlookPlugin.verbose("Removing +1 from beginning of phone number because number is 12 characters long and begins with '+1'.");
                            strMainPhoneNumber = strMainPhoneNumber.Substring(2);
                        }
                        else if (strMainPhoneNumber.Length == 11 && strMainPhoneNumber.StartsWith("1"))
                        {
                            TraceTopics.ContactPopOutlookPlugin.verbose("Removing 1 from beginning of phone number because number is 11 digits long and begins with '1'");
                            strMainPhoneNumber = strMainPhoneNumber.Substring(1);
                        }
                    }

                    TraceTopics.ContactPopOutlookPlugin.verbose("Mapped phone number is '{}'", strMainPhoneNumber);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in GetCharacterMappedPhoneNumber.");
                // Any failure, including one in the mapping call, yields an empty string, so the
                // caller skips the search.
                strMainPhoneNumber = "";
            }


            TraceTopics.ContactPopOutlookPlugin.note_at_level(99, "GetCharacterMappedPhoneNumber returning -> '{}' from '{}'",strMainPhoneNumber, PhoneNumber);

            return strMainPhoneNumber;
        }

        /// <summary>
        /// Creates and shows an Outlook journal entry for a connected call when the configuration
        /// asks for one. A matched contact, taken out of m_InteractionContacts, needs only the
        /// create setting for the call's direction. Without a match, that setting must also be in
        /// AlwaysCreate mode. m_journalEntryInteractionsProcessed allows at most one entry per
        /// interaction while its ID is in that list.
        /// </summary>
        private void ProcessJournalEntry(PELMEDEX.ThinClient.Interaction intc)
        {
            using (ScopeTrace trace = TraceTopics.ContactPopOutlookPlugin.scope("ProcessJournalEntry"))
            {
                try
                {
                    if (null == intc)
                    {
                        TraceTopics.ContactPopOutlookPlugin.note("intc is null.  Nothing to process.");
                        return;
                    }

                    TraceTopics.ContactPopOutlookPlugin.note("Checking to see if interaction {} is connected.", intc.ID);

                    PELMEDEX.ThinClient.ClientHelpers.IntcHelpers ic = new PELMEDEX.ThinClient.ClientHelpers.IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Session);
                    // Nothing happens for a call that is not connected yet. The stored contact
                    // then stays in m_InteractionContacts for a later run of this method from the
                    // connected-call event.
                    if (ic.IsConnected(intc))
                    {
                        bool bCreateJournalEntry = false;
                        Outlook9.ContactItem     aContact = null;

                        TraceTopics.ContactPopOutlookPlugin.note("Interaction {} is connected.  Checking journal entry creation settings.", intc.ID);


                        // Get the contact matched for this interaction, if any, and take it out of our interaction to contact table.
                        lock(m_InteractionContacts)
                        {
                            // The Hashtable indexer returns null for a missing key, so an
                            // unmatched call yields no contact. Removing the entry means only the
                            // first connected pass sees the contact.
                            aContact = m_InteractionContacts[intc.ID] as Outlook9.ContactItem;
                            if (null != aContact)
                            {
                                m_InteractionContacts.Remove(intc.ID);
                            }
                        }

                        // Any direction other than outgoing, including an unknown one, is handled
                        // with the inbound settings here.
                        bool bOutgoing = (ic.Direction(intc) == PELMEDEX.ThinClient.ClientHelpers.IntcHelpers.InteractionDirection.eOutgoing);

                        if (null!=aContact)
                        {
                            TraceTopics.ContactPopOutlookPlugin.note("Contact '{}' was found for interaction {}.", aContact.FullName, intc.ID);

                            // Check inbound vs. outbound
                            if (bOutgoing)
                            {
                                TraceTopics.ContactPopOutlookPlugin.note("Checking outbound journal entry creation settings.");

                                if (PlugInSupport.Config.CreateJournalEntryForConnectedOutbound)
                                {
                                    TraceTopics.ContactPopOutlookPlugin.note("User has enabled journal entry creation for outbuond calls.");

                                    bCreateJournalEntry = true;
                                }
                                else
                                {
                                    TraceTopics.ContactPopOutlookPlugin.note("Not doing any journal entry creation because user does not have connected outbound journal entry creation turned on.");
                                }
                            }
                            else
                            {
                                if (PlugInSupport.Config.CreateJournalEntryForConnectedInbound)
                                {
                                    TraceTopics.ContactPopOutlookPlugin.note("User has enabled journal entry creation for inbound calls.");

                                    bCreateJournalEntry = true;
                                }
                                else
                                {
                                    TraceTopics.ContactPopOutlookPlugin.note("Not doing any journal entry creatopm because user does not have connected inbound journal entry creation turned on.");
                                }
                            }
                        }
                        else
                        {
                            TraceTopics.ContactPopOutlookPlugin.note("No contact was not found for interaction {}.  Seeing if user always wants journal entries be created when call is connected.", intc.ID);

                            if (bOutgoing)
                            {
                                // Unmatched calls need both the enable flag and AlwaysCreate. With
                                // the flag on but another mode, only calls that matched a contact
                                // get an entry.
                                if (PlugInSupport.Config.CreateJournalEntryForConnectedOutbound &&
                                    PlugInSupport.Config.CreateJournalEntryForConnectedOutboundMode == PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.ConfigSettings.CreateMode.AlwaysCreate)
                                {
                                    TraceTopics.ContactPopOutlookPlugin.note("Creating journal entry for interaction {} since user always wants entries created.", intc.ID);
                                    bCreateJournalEntry = true;
                                }
                                else
                                {
                                    TraceTopics.ContactPopOutlookPlugin.note("Not doing any journal entry processing because user does not want journal entries created for non-contact matched outgoing calls.");
                                }
                            }
                            else
                            {
                                if (PlugInSupport.Config.CreateJournalEntryForConnectedInbound &&
                                    PlugInSupport.Config.CreateJournalEntryForConnectedInboundMode == PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.ConfigSettings.CreateMode.AlwaysCreate)
                                {
                                    TraceTopics.ContactPopOutlookPlugin.note("Creating journal entry for interaction {} since user always wants entries created.", intc.ID);
                                    bCreateJournalEntry = true;
                                }
                                else
                                {
                                    TraceTopics.ContactPopOutlookPlugin.note("Not doing any journal entry processing because user does not want journal entries created for non-contact matched incoming calls.");
                                }
                            }
                        }

                        if (bCreateJournalEntry)
                        {
                            string strPhoneNumberNotFixed = "";

                            // The query result is not checked; a blank or null value leaves the
                            // number part of the subject empty.
                            PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryWatchedAttribute(intc, "Eic_RemoteId", out strPhoneNumberNotFixed);

                            if (strPhoneNumberNotFixed != null && strPhoneNumberNotFixed.Length > 0)
                            {
                                // The JOURNAL_PHONE template wraps the raw remote ID, and the
                                // wrapped text goes into the subject templates below.
                                strPhoneNumberNotFixed = string.Format(PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("JOURNAL_PHONE"), strPhoneNumberNotFixed);
                            }
                            else
                            {
                                strPhoneNumberNotFixed = "";
                            }

                            // Uses this instance's own Outlook pointer, which Shutdown sets to
                            // null; any exception from here on is caught by the outer handler.
                            MAPIFolder journalFolder = m_app.GetDefaultJournalFolder();

                            if (null != journalFolder)
                            {
                                lock (m_journalEntryInteractionsProcessed)
                                {
                                    // The check and the insertion happen under one lock, so two
                                    // connected events for the same interaction cannot both create
                                    // an entry.
                                    if (m_journalEntryInteractionsProcessed.Contains(intc.ID))
                                    {
                                        TraceTopics.ContactPopOutlookPlugin.note("Not creating journal entry because journal entry has already been created for interaction {}.", intc.ID);
                                        // The contact has already been taken out of
                                        // m_InteractionContacts by this point, so a repeat event
                                        // leaves nothing behind for this interaction.
                                        return;
                                    }
                                    else
                                    {
                                        // The check runs before adding, so the list can hold 33
                                        // IDs: at 33 the oldest is dropped and the new one added,
                                        // keeping it at 33.
                                        if (m_journalEntryInteractionsProcessed.Count > 32) //  We don't want an infinite list
                                        {
                                            m_journalEntryInteractionsProcessed.RemoveAt(0);
                                        }

                                        m_journalEntryInteractionsProcessed.Add(intc.ID);
                                    }
                                }

                                TraceTopics.ContactPopOutlookPlugin.note("Getting ready to create journal entry in Outlook folder '{}'", journalFolder.Name);
                                // Items.Add creates the journal item in the default journal
                                // folder. It is not saved here; the user sees it in the displayed
                                // window.
                                Outlook9.JournalItem       journalItem = journalFolder.Items.Add(OlItemType.olJournalItem) as Outlook9.JournalItem;
                                if (null != journalItem)
                                {
                                    journalItem.Type = "Phone Call";
                                    if (null != aContact)
                                    {
                                        // The matched contact is linked to the entry. Its full
                                        // name goes into the subject together with the wrapped
                                        // number.
                                        journalItem.Links.Add(aContact);

                                        if (bOutgoing)
                                        {
                                            journalItem.Subject = string.Format(PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("JOURNAL_OUTBOUND_CALL_TITLE_DEFAULT_MATCHED"),aContact.FullName, strPhoneNumberNotFixed);
                                        }
                                        else
                                        {
                                            journalItem.Subject = string.Format(PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("JOURNAL_INBOUND_CALL_TITLE_DEFAULT_MATCHED"), aContact.FullName, strPhoneNumberNotFixed);
                                        }
                                    }
                                    else
                                    {
                                        if (bOutgoing)
                                        {
                                            journalItem.Subject = string.Format(PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("JOURNAL_OUTBOUND_CALL_TITLE_DEFAULT"), strPhoneNumberNotFixed);
                                        }
                                        else
                                        {
                                            journalItem.Subject = string.Format(PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.Localization.LoadString("JOURNAL_INBOUND_CALL_TITLE_DEFAULT"), strPhoneNumberNotFixed);
                                        }
                                    }

                                    // The start time is when this method runs after the call is
                                    // seen connected.
                                    journalItem.Start = DateTime.Now;

                                    try
                                    {
                                        // Shown non-modally; if display fails, the toast is given
                                        // the unsaved item.
                                        journalItem.Display(false);
                                        journalItem = null;
                                    }
                                    catch (Exception disp)
                                    {
                                        TraceTopics.ContactPopOutlookPlugin.exception(disp, "Exception caught trying to show new journal entry.");
                                        new ErrorToast(journalItem);
                                    }
                                }
                                else
                                {
                                    TraceTopics.ContactPopOutlookPlugin.error("Unable to create journal entry in folder '{}' for interaction {}.  Call to create new journal entry returned null.", journalFolder.Name, intc.ID);
                                }
                                // release reference to journal folder
                                if (System.Runtime.InteropServices.Marshal.IsComObject(journalFolder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(journalFolder);
                                journalFolder = null;
                            }
                            else
                            {
                                TraceTopics.ContactPopOutlookPlugin.error("No default Journal entry folder obtained in Outlook.  Unable to create journal entry for interaction {}",intc.ID);
                            }
                        }

                        aContact = null;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in ProcessJournalEntry");
                }
            }
        }

        //
        // This event handler is called for every interaction connected through any method.  If the interaction has already been contact matched, a journal entry will be created.
        //
        // If the interaction is not going to be contact matched, the journal entry is created right away.
        //
        // It seems that the phone can become connected before the contact pop thread can deal with it.  In this case, this OnConnectedCall gets called a little early.  Let the contact 
        // pop thread deal with it.
        //
        private void Instance_OnConnectedCall(PELMEDEX.ThinClient.Interaction intc, EventArgs e)
        {
            // Decides whether this event or ProcessInteraction does journal processing. Take an
            // inbound call with inbound pop enabled. While its lookup runs, the ID is in
            // s_CurrentLookups and this returns early. If the event arrives before the lookup
            // starts, the ID is in neither list and journaling is left to ProcessInteraction.
            // After the lookup, the ID is in s_TotalLookups and journaling runs here.
            using (ScopeTrace trace = TraceTopics.ContactPopOutlookPlugin.scope("Instance_OnConnectedCall"))
            {
                try
                {
                    // Non-calls, a null interaction or a down connection end here with nothing
                    // done.
                    if (this.ShouldProcessInteraction(intc))
                    {
                        TraceTopics.ContactPopOutlookPlugin.note("Beginning OnConnectedCall processing of interaction {}", intc.ID);

                        // Check to see if we are currently doing contact match processesing for this interaction.  If we are, we let the contact match thread pop the journal entry.  See ProcessInteraction.

                        bool contactMatchThreadIsProcessingIntc = false;
                        lock(s_CurrentLookups)
                        {
                            contactMatchThreadIsProcessingIntc = s_CurrentLookups.Contains(intc.ID);
                        }

                        if (contactMatchThreadIsProcessingIntc)
                        {
                            TraceTopics.ContactPopOutlookPlugin.note("Another thread is already doing contact match processing for interaction {}.  We will let that thread pop the journal entry ( if applicable ).",intc.ID);
                            return;
                        }

                        TraceTopics.ContactPopOutlookPlugin.note("No thread is doing contact match processing for interaction {}.  Need to see if interaction is goind to be processed for contact match.  If not, we create the journal entry right now.",intc.ID);

                        bool alreadyPoppedByContactMatch = false;   // To determine whether or not the contact match thread has already processed this interaction
                        // s_TotalLookups keeps only the latest 32 IDs, so an interaction whose
                        // lookup has dropped out of it is treated as not yet looked up.
                        lock (s_TotalLookups)
                        {
                            alreadyPoppedByContactMatch = s_TotalLookups.Contains(intc.ID);
                        }

                        // Defaults to journaling, which is what happens when m_admin is null or
                        // when contact pop is disabled for the call's direction.
                        bool doJournalEntryProcessing = true;

                        // Check the configuration to see if the call contact pop engine is going to be executed for this interaction that is being connected.

                        if (null != m_admin)
                        {
                            PELMEDEX.ThinClient.ClientHelpers.IntcHelpers ic = new PELMEDEX.ThinClient.ClientHelpers.IntcHelpers(PELMEDEX.ThinClient.Desktop.ConnManager.Session);

                            if (ic.Direction(intc) == PELMEDEX.ThinClient.ClientHelpers.IntcHelpers.InteractionDirection.eOutgoing)
                            {
                                TraceTopics.ContactPopOutlookPlugin.note("Processing an outbound call.");

                                // When a lookup will run for outgoing calls and has not finished
                                // yet, journaling waits for ProcessInteraction, which calls
                                // ProcessJournalEntry itself.
                                if (m_admin.IsOutboundContactPopEnabled())
                                {
                                    TraceTopics.ContactPopOutlookPlugin.note("User has outbound contact pop enabled.");

                                    if (!alreadyPoppedByContactMatch)
                                    {
                                        doJournalEntryProcessing = false;
                                        TraceTopics.ContactPopOutlookPlugin.note("This is an outbound call that has connected before the contact matching could be performed.  We'll let the contact match thread do its thing.");
                                    }
                                }
                            }
                            else if (ic.Direction(intc) == PELMEDEX.ThinClient.ClientHelpers.IntcHelpers.InteractionDirection.eIncoming)
                            {
                                TraceTopics.ContactPopOutlookPlugin.note("Processing an inbound call.");

                                if (m_admin.IsInboundContactPopEnabled())
                                {
                                    TraceTopics.ContactPopOutlookPlugin.note("User has inbound contact pop enabled.");

                                    if (!alreadyPoppedByContactMatch)
                                    {
                                        doJournalEntryProcessing = false;
                                        TraceTopics.ContactPopOutlookPlugin.note("This is an inbound call that has connected before the contact matching could be performed.  We'll let the contact match thread do its thing.");
                                    }
                                }
                            }
                            else
                            {
                                // Calls that are neither incoming nor outgoing never get a journal
                                // entry from this handler.
                                TraceTopics.ContactPopOutlookPlugin.note("Unknown call direction.  Not creating journal entry.");
                                doJournalEntryProcessing = false;
                            }
                        }

                        if (doJournalEntryProcessing)
                        {
                            TraceTopics.ContactPopOutlookPlugin.note("Running journal entry processing.");
                            // ProcessJournalEntry's own processed list prevents a second entry
                            // when this event fires again for the same interaction.
                            this.ProcessJournalEntry(intc);
                        }
                    }
                    else
                    {
                        if (null != intc)
                        {
                            TraceTopics.ContactPopOutlookPlugin.note("Not processsing interaction {}", intc.ID);
                        }
                        else
                        {
                            TraceTopics.ContactPopOutlookPlugin.note("intc is null.  Nothing to process.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in Instance_OnConnectedCall");
                }
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            using (ScopeTrace trace = TraceTopics.ContactPopOutlookPlugin.scope("Dispose"))
            {
                try
                {
                    // Removing a newly created delegate works because delegate removal matches on
                    // target and method, so the handler added in the constructor is taken off.
                    PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.Instance.OnConnectedCall -= new PELMEDEX.ThinClient.Desktop.MonitoredQueuesEvents.MonitoredQueueEventHandler(Instance_OnConnectedCall);
                }
                catch (Exception ex)
                {
                    TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in Dispose");
                }
            }
        }
        #region - Private Implementation below this point... -

        // Name of the protocol attribute of an interaction.
        private const string PROCOTOL_ATTRIBUTE_NAME = "Eic_ProtocolId";

        // The Outlook COM interface pointer.
        Outlook9Interface m_app = null;

        // The handle to the OutlookClientAdministration package
        OutlookClientAdministration m_admin = null;

        // Singleton instance for convenience.
        private static ContactPopEngine s_instance = null;
        /// <summary>
        /// Lock object for the read of s_instance in OutlookPtr.
        /// </summary>
        private static string s_instanceLock = "lock";

        //  Collection of objects - This is a rough implementation of a list of matched contacts
        private Hashtable m_InteractionContacts = new Hashtable();

        //  Collections of objects - list of interactions that are currently being looked up
        private static ArrayList s_CurrentLookups = new ArrayList();

        //  Collection of objects - list of interactions that have been processed so far
        private static ArrayList s_TotalLookups = new ArrayList();
                
        //  Your basic regular expression used to dissect the remote ID in some cases.
        //
        //  We're using this now for is phone numbers in this format:
        //          
        //          Phone Type +   SIP   + User Portion  +     Domain     + Port Portion
        //          ===========    ===   =============  =   ============    ============
        //          sip            :     2999           @   <domain>        :24136
        //          tel            :     (214)555-1212  @   <domain>        :5555
        // 
        //          <ip address>   :3424 <-- just an IP w/possible port
        //          1234           <-- just the user portion
        //          user@<domain>  <-- this is legal, so we support this as well.
        Regex m_sipPhoneRegEx = new Regex(@"(?:(sip|tel):)?(?:(.*)@)?([^:]+)?(?::([0-9]+))?");
        
        //  Used to prevent journal entry creation for the same interaction more than once because journal entry is created serially by many connected events.
        private ArrayList m_journalEntryInteractionsProcessed = new ArrayList();

        // Minor optimization - the UserCancelledLookup runs every time the lookup cancel toast fires, so only create once.
        private static UserCancelledContactPopLookupDelegate s_cancelledDelegate = null;
        #endregion
    }
}
