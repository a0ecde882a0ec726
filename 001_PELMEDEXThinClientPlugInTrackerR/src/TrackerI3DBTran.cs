using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    /// This class helps you run TrackerI3DB transactions.
    /// </summary>
    /// <remarks>
    /// This class is a bit of a house of cards. It requires that the TransactionBuilder's 
    /// behavior to be tweaked before we can use it.
    /// </remarks>
    public class TrackerI3DBTran
    {
        /// <summary>
        /// One TransactionClient is created per instance and reused for every search; the provider
        /// is set on its transaction scope before each call.
        /// </summary>
        private TransactionClient _TransactionClient;
        
        /// <summary>
        /// The session must not be null; the guard throws before any client is created.
        /// </summary>
        public TrackerI3DBTran(Session session)
        {
            PELMEDEX.Guard.ArgumentNotNull(session, "session");
            _TransactionClient = new TransactionClient(session);
        }

        public TransactionClient TransactionClient
        {
            get
            {
                return _TransactionClient;
            }
        }

        /// <summary>
        /// Fetches a collection of interactions for an external contact.
        /// </summary>
        /// <param name="individualIdToSearch">External contact's id.</param>
        /// <param name="externalLocationId">This is used when SearchCritera is RelatedInteractionsEntityType.Location and is required. It indicates the Location used to limit the interaction search to a specific Location.</param>
        /// <param name="externalOrganizationId">This is used when SearchCritera is RelatedInteractionsEntityType.Organization and is required. It indicates the Organization used to limit the interaction search to a specific Organization.</param>
        /// <param name="icUserIndividualId">ID of the Active Directory entity that the tracker software uses to identify Employees</param>
        /// <param name="entityType">This indicates our search criteria.  This entity will be used as the base criteria to return the entire list of interactions that are related.</param>
        /// <param name="startDateTime">Used to limit results and search for interactions that occur on or after this date.</param>
        /// <param name="endDateTime">Used to limit results and search for interactions that occur on or before this date.</param>
        /// <param name="maxNumberInteractionsToReturn">Used to limit the number of rows returned from the transaction.</param>
        /// <param name="isTrackerAdmin">Used to determine if the employee is a Tracker admin.</param>
        /// <param name="includePrivateInteractions">Used during transaction to return private interactions or not.  This should be based on whether or not the employee should be able to see private interactions.</param>
        /// <param name="isIndivToSearchInternal">Used to determine if the external contact being searched has utility role of employee.</param>
        /// <exception cref="ArgumentException">This exception is throw when parameters that are dependent on the search criteria are not passed.  For example, you will see the exception when searching for ExternalOrganization and externalOrganizationId is null or empty.</exception>
        /// <exception cref="IceLibException">This exception is throw when the transaction does not execute successfully or if the transaction did not return the correct number of tables.</exception>
        /// <returns>Collection of RelatedInteraction objects.</returns>
        public Collection<RelatedInteraction> GetEntityInteractions(string individualIdToSearch, string externalOrganizationId, string externalLocationId, string icUserIndividualId, RelatedInteractionsEntityType entityType, DateTime startDateTime, DateTime endDateTime, int maxNumberInteractionsToReturn, bool isTrackerAdmin, bool includePrivateInteractions, bool isIndivToSearchInternal)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                TransactionData transactionData = new TransactionData();
                // The provider is assigned on the shared scope on every call, and both branches
                // after Execute reset it, so each search starts from a freshly set provider.
                _TransactionClient.TransactionSettingsTransactionScope.Provider = "PELMEDEX.TrackerTranProvider.1";
                transactionData.ProcedureName = "SearchRelatedInteractions";
                transactionData.TransactionName = transactionData.ProcedureName;

                // Only the id matching the entity type is required; the other two ids may be null
                // or empty for that search.
                if (entityType == RelatedInteractionsEntityType.Contact && string.IsNullOrEmpty(individualIdToSearch))
                {
                    throw new ArgumentException("When searching for contact interactions, externalIndividualId cannot be null or empty.");
                }

                if (entityType == RelatedInteractionsEntityType.Organization && string.IsNullOrEmpty(externalOrganizationId))
                {
                    throw new ArgumentException("When searching for organization interactions, externalOrganizationId cannot be null or empty.");
                }

                if (entityType == RelatedInteractionsEntityType.Location && string.IsNullOrEmpty(externalLocationId))
                {
                    throw new ArgumentException("When searching for location interactions, externalLocationId cannot be null or empty.");
                }

                // Ids that do not belong to the chosen entity type are blanked, so the search
                // input carries only the one id relevant to the search.
                string pIndivIdToSearch = entityType == RelatedInteractionsEntityType.Contact ? individualIdToSearch : string.Empty;
                string pExternalOrganizationId = entityType == RelatedInteractionsEntityType.Organization ? externalOrganizationId : string.Empty;
                string pExternalLocationId = entityType == RelatedInteractionsEntityType.Location ? externalLocationId : string.Empty;

                // Both ends of the date range are converted to UTC before they are sent; returned
                // start times are converted back to local time below.
                RelatedInteractionsSearchInput pSearchData = new RelatedInteractionsSearchInput(pIndivIdToSearch, pExternalOrganizationId, pExternalLocationId, icUserIndividualId, entityType, startDateTime.ToUniversalTime(), endDateTime.ToUniversalTime(), maxNumberInteractionsToReturn, isTrackerAdmin, includePrivateInteractions, isIndivToSearchInternal);

                // The whole search input goes to the procedure as a single string parameter built
                // by RelatedInteractionsSearchInput.ToString().
                transactionData.Parameters.Add(TransactionBuilderHelpers.GetNewStringParameter(pSearchData.ToString()));

                if (_TransactionClient.Execute(ref transactionData))
                {
                    // The scope is reset right after a successful Execute, before the result is
                    // parsed, so a parse exception below still leaves the scope reset.
                    _TransactionClient.TransactionSettingsTransactionScope.Reset();
                    Collection<RelatedInteraction> relatedInteractions = new Collection<RelatedInteraction>();

                    // Only a result set with exactly two tables is accepted; the interactions are
                    // read from the second table.
                    if (transactionData.ResultSet.Tables.Count == 2)
                    {
                        // The first row of the second table is dropped before parsing and is never
                        // turned into an interaction. AcceptChanges commits the removal before the
                        // rows are enumerated.
                        if (transactionData.ResultSet.Tables[1].Rows.Count > 0)
                        {
                            transactionData.ResultSet.Tables[1].Rows.RemoveAt(0);
                            transactionData.ResultSet.Tables[1].AcceptChanges();
                        }

                        foreach (DataRow row in transactionData.ResultSet.Tables[1].Rows)
                        {
                            try
                            {
                                //Want to make sure this matches the number of columns that spintx_get_EnityInteractions returns
                                if (row.ItemArray.GetLength(0) == 22)
                                {
                                    // Column order is fixed: 0 is the interaction id, 1 to 3
                                    // describe the external party, 4 to 6 the internal party, 7 to
                                    // 11 the external organization, location and wrap-up, and 12
                                    // to 21 the account code, start time, duration, type, notes,
                                    // recording and survey fields.
                                    RelatedInteraction RelatedInteraction = new RelatedInteraction();
                                    RelatedInteractionParticipant ExternalParty = new RelatedInteractionParticipant();
                                    RelatedInteractionParticipant InternalParty = new RelatedInteractionParticipant();

                                    RelatedInteraction.InteractionId = row[0].ToString();
                                    ExternalParty.DisplayName = row[1].ToString();
                                    ExternalParty.IndividualId = row[2].ToString();

                                    // TryParse leaves the value at 0 on empty or non-numeric text,
                                    // so a bad role becomes role 0 instead of failing the row.
                                    int parsedRole = 0;
                                    int.TryParse(row[3].ToString(), out parsedRole);
                                    ExternalParty.Role = (PELMEDEX.IceLib.Tracker.RoleType)parsedRole;

                                    InternalParty.DisplayName = row[4].ToString();
                                    InternalParty.IndividualId = row[5].ToString();

                                    int parsedRole2 = 0;
                                    int.TryParse(row[6].ToString(), out parsedRole2);
                                    InternalParty.Role = (PELMEDEX.IceLib.Tracker.RoleType)parsedRole2;

                                    ExternalParty.OrganizationName = row[7].ToString();
                                    ExternalParty.OrganizationId = row[8].ToString();
                                    ExternalParty.LocationName = row[9].ToString();
                                    ExternalParty.LocationId = row[10].ToString();
                                    ExternalParty.WrapupCode = row[11].ToString();
                                    RelatedInteraction.AccountCode = row[12].ToString();
                                    // The start time is parsed with the invariant culture, so the
                                    // result does not depend on the user's regional settings. A
                                    // value that cannot be parsed throws, and the catch below
                                    // turns it into an IceLibException for the whole search.
                                    RelatedInteraction.StartDateTime = DateTime.Parse(row[13].ToString(), CultureInfo.InvariantCulture);
                                    RelatedInteraction.StartDateTime = RelatedInteraction.StartDateTime.ToLocalTime();

                                    // Duration and interaction type fall back to 0 when the column
                                    // is empty or not numeric.
                                    long parsedDuration = 0;
                                    long.TryParse(row[14].ToString(), out parsedDuration);
                                    RelatedInteraction.Duration = parsedDuration;

                                    long parsedInteractionType = 0;
                                    long.TryParse(row[15].ToString(), out parsedInteractionType);
                                    RelatedInteraction.InteractionType = parsedInteractionType;

                                    RelatedInteraction.HasNotes = ConvertStringRepresentationOfIntegerToBool(row[16].ToString());
                                    ExternalParty.RecordingId = row[17].ToString();
                                    RelatedInteraction.HasSurvey = ConvertStringRepresentationOfIntegerToBool(row[18].ToString());

                                    ////Survey Score 
                                    if (String.IsNullOrEmpty(row[19].ToString()))
                                        RelatedInteraction.SurveyScore = null;
                                    else
                                    {
                                        // An empty score column leaves SurveyScore null; a
                                        // non-numeric but non-empty score becomes 0.
                                        long parsedRelatedInteractionSurveyScore = 0;
                                        long.TryParse(row[19].ToString(), out parsedRelatedInteractionSurveyScore);
                                        RelatedInteraction.SurveyScore = parsedRelatedInteractionSurveyScore;
                                        //Survey Score Min 
                                        long parsedMinScore = 0;
                                        long.TryParse(row[20].ToString(), out parsedMinScore);
                                        RelatedInteraction.SurveyScoreMin = parsedMinScore;
                                        //Survey Score Max 
                                        long parsedMaxScore = 0;
                                        long.TryParse(row[21].ToString(), out parsedMaxScore);
                                        RelatedInteraction.SurveyScoreMax = parsedMaxScore;
                                    }
                                    RelatedInteraction.ExternalParty = ExternalParty;
                                    RelatedInteraction.InternalParty = InternalParty;
                                    relatedInteractions.Add(RelatedInteraction);
                                }
                                else
                                {
                                    TraceTopics.RelatedInteractions.error("The data returned from spintx_get_EnityInteractions was not formatted correctly. row.ItemArray length was not 28.");
                                    throw new IceLibException("The data returned from spintx_get_EnityInteractions was not formatted correctly.");
                                }
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.RelatedInteractions.exception(ex);
                                throw new IceLibException("Could not extract RelatedInteraction data", ex);
                            }
                        }

                        return relatedInteractions;
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.error("The data returned from spintx_get_EnityInteractions was not formatted correctly.");
                        throw new IceLibException("The data returned from spintx_get_EnityInteractions was not formatted correctly.");
                    }
                }
                else
                {
                    // The scope is reset on failure too, so the next call does not inherit this
                    // call's settings.
                    _TransactionClient.TransactionSettingsTransactionScope.Reset();
                    TraceTopics.RelatedInteractions.error("Transaction execution failed in GetContactInteractions.  Reason: {}", transactionData.WarningMessage);
                    throw new IceLibException(String.Format("Transaction execution failed in GetContactInteractions.  Reason: {0}", transactionData.WarningMessage));
                }
            }
        }

        /// <summary>
        /// Returns true only for text equal to the resource value for one; null, empty and any
        /// other text give false.
        /// </summary>
        private bool ConvertStringRepresentationOfIntegerToBool(string val)
        {
            if (String.IsNullOrEmpty(val))
            {
                return false;
            }

            return string.Equals(val, ResourcesEx.LiteralNumber_One, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
