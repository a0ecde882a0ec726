/*
 * Decides whether an interaction qualifies for a wrapup prompt and finds the workgroup whose
 * wrapup settings apply. IsValidForWrapup tries three sources in turn: an entry in
 * SurveyWrapupList, then the interaction's workgroup-user wrapup segments, then its connection
 * wrapup segments. The connection path can replace the interaction with a matching party found on
 * the scoped queue or in a conference. Segments count only when they name the current user and, if
 * a disconnect is required, carry a disconnect segment id. The workgroup must be one the user is a
 * member of, with wrapup active, codes configured and a positive client timeout. SurveyWrapupList
 * is a process-wide dictionary guarded by its SyncRoot.
 */
using System;

namespace PELMEDEX.ThinClient.Interactions
{
    public sealed class WrapupCodeHelper
    {
        /// <summary>
        /// The private constructor prevents instances; all members are used statically.
        /// </summary>
        private WrapupCodeHelper() { }

        /// <summary>
        /// Returns true only after GetWorkgroupDetails has found the workgroup and set
        /// workgroupDetails. The interaction is taken by ref because the connection-segment path
        /// can swap in another interaction, and the caller keeps that swap. Any exception gives
        /// false.
        /// </summary>
        public static bool IsValidForWrapup(
            out PELMEDEX.IceLib.People.WorkgroupDetails workgroupDetails,
            ref Interaction interaction,
            PELMEDEX.ThinClient.ClientHelpers.IntcHelpers intch,
            string scopedQueueName,
            bool requireDisconnectedInteraction,
            bool setOnce)
        {
            using (TraceTopics.Interactions.scope())
            {
                bool isValidForWrapup = false;
                bool isSurveyWrapupValid = false;
                workgroupDetails = null;
                string workgroup = string.Empty;

                try
                {
                    TraceTopics.Interactions.verbose("WrapupCodeHelper.IsValidForWrapup Calculating wrapup for Interaction {}", interaction);

                    // This needs to be locked so that no Interaction item operations occur while we are potentially modifying the list.
                    lock (SurveyWrapupList.SyncRoot)
                    {
                        // A survey entry bypasses both segment checks and the setOnce check. The
                        // entry is not removed here, so the interaction stays eligible on later
                        // calls.
                        if (SurveyWrapupList.Items.ContainsKey(interaction))
                        {
                            TraceTopics.Interactions.verbose("WrapupCodeHelper.IsValidForWrapup interaction: {} has gone to CSSurvey and is valid for Wrapup.", interaction);
                            workgroup = SurveyWrapupList.Items[interaction].WorkgroupId;
                            isValidForWrapup = true;
                            isSurveyWrapupValid = true;
                        }
                    }

                    if (!isSurveyWrapupValid)
                    {
                        // User segments are consulted first, and only when the interaction is not
                        // in the survey list.
                        var wrapupSegments = intch.GetWorkgroupUserWrapupSegments(interaction);
                        isValidForWrapup = ProcessUserWrapupSegments(wrapupSegments, requireDisconnectedInteraction, out workgroup);
                    }

                    if (!isValidForWrapup)
                    {
                        // Connection segments are the fallback. Their out parameter resets
                        // workgroup, so a value from the failed user-segment attempt does not
                        // carry over.
                        var wrapupSegments = intch.GetConnectionWrapupSegments(interaction);
                        isValidForWrapup = ProcessConnectionWrapupSegments(wrapupSegments, requireDisconnectedInteraction, scopedQueueName,
                            intch, ref interaction, out workgroup);
                    }

                    if (!isValidForWrapup)
                    {
                        TraceTopics.Interactions.verbose("WrapupCodeHelper.IsValidForWrapup Interaction: {} not valid for wrapup based on processing wrapup attributes, returning false from IsValidForWrapup", interaction);
                        return false;
                    }

                    if (!isSurveyWrapupValid)
                    {
                        // With setOnce, an interaction that already has Eic_WrapUpCode is
                        // rejected. The check runs on the possibly reassigned interaction, and
                        // survey entries skip it.
                        if (setOnce && InteractionHasWrapup(interaction))
                        {
                            TraceTopics.Interactions.verbose("WrapupCodeHelper.IsValidForWrapup wrapup code is already set on interaction: {}, stopping processing.", interaction);
                            return false;
                        }
                    }

                    // The overall result now depends only on whether a usable workgroup with this
                    // name exists.
                    isValidForWrapup = GetWorkgroupDetails(workgroup, out workgroupDetails);

                }
                catch (System.Exception ex)
                {
                    // This also covers failures inside the helpers, such as a non-numeric
                    // conference id in RetrieveInteractionFromQueue.
                    TraceTopics.Interactions.exception(ex, "WrapupCodeHelper.IsValidForWrapup Error analyzing wrapup information, defaulting return value to false - not valid for wrapup");
                    return false;
                }

                TraceTopics.Interactions.verbose("WrapupCodeHelper.IsValidForWrapup is valid for wrapup: {}, returning workgroup: {} and interaction: {}", isValidForWrapup, workgroup, interaction);
                return isValidForWrapup;
            }
        }

        /// <summary>
        /// Only the first segment is examined; any further segments in the array are ignored.
        /// </summary>
        private static bool ProcessUserWrapupSegments(
            PELMEDEX.ThinClient.ClientHelpers.WrapupSegment[] wrapupSegments,
            bool requireDisconnectedInteraction,
            out string workgroup)
        {
            using (TraceTopics.Interactions.scope())
            {
                workgroup = string.Empty;

                if (wrapupSegments == null || wrapupSegments.Length == 0)
                {
                    TraceTopics.Interactions.verbose("WrapupCodeHelper.ProcessUserWrapupSegments WorkgroupUserSegments attribute not found/valid");
                    return false;
                }

                // Look to see if the wrapup claims to be for our user.
                if (!string.Equals(PELMEDEX.ThinClient.Desktop.ConnManager.User, wrapupSegments[0].UserId, StringComparison.InvariantCultureIgnoreCase))
                {
                    TraceTopics.Interactions.verbose("WrapupCodeHelper.ProcessUserWrapupSegments workgroup user wrapup attribute set, but not associated with the current user (associated with user: {}), ignoring", wrapupSegments[0].UserId);
                    return false;
                }

                // If we don't need a disconnected interaction or we definitely have a disconnected interaction, we are valid for wrapup
                if (!requireDisconnectedInteraction
                    || (requireDisconnectedInteraction && !string.IsNullOrEmpty(wrapupSegments[0].DisconnectSegmentId)))
                {
                    workgroup = wrapupSegments[0].WorkgroupId;
                    TraceTopics.Interactions.verbose("WrapupCodeHelper.ProcessUserWrapupSegments found workgroup {}", workgroup);
                    return true;
                }

                TraceTopics.Interactions.verbose("WrapupCodeHelper.ProcessUserWrapupSegments disconnected interaction is required, but no disconnect segment id was found, not valid for wrapup");
                return false;
            }
        }

        /// <summary>
        /// Gated the same way as the user segments. It then tries to find the segment's own
        /// interaction on the scoped queue and, on success, overwrites the caller's interaction
        /// through the ref parameter.
        /// </summary>
        private static bool ProcessConnectionWrapupSegments(
            PELMEDEX.ThinClient.ClientHelpers.WrapupSegment[] wrapupSegments,
            bool requireDisconnectedInteraction,
            string scopedQueueName,
            PELMEDEX.ThinClient.ClientHelpers.IntcHelpers intch,
            ref Interaction interaction,
            out string workgroup)
        {
            using (TraceTopics.Interactions.scope())
            {
                var wrapupSegmentIsValid = false;
                workgroup = string.Empty;

                if (wrapupSegments == null || wrapupSegments.Length == 0)
                {
                    TraceTopics.Interactions.verbose("WrapupCodeHelper.ProcessConnectionWrapupSegments wrapupSegments not specified, not valid for wrapup");
                    return false;
                }

                // Look to see if the wrapup claims to be for our user.
                if (!string.Equals(PELMEDEX.ThinClient.Desktop.ConnManager.User, wrapupSegments[0].UserId, StringComparison.InvariantCultureIgnoreCase))
                {
                    TraceTopics.Interactions.verbose("WrapupCodeHelper.ProcessConnectionWrapupSegments connection wrapup attribute set, but not associated with the current user (associated with user: {}), ignoring", wrapupSegments[0].UserId);
                    return false;
                }

                // If we don't need a disconnected interaction or we definitely have a disconnected interaction, we might be valid for wrapup
                if (!requireDisconnectedInteraction || (requireDisconnectedInteraction && !string.IsNullOrEmpty(wrapupSegments[0].DisconnectSegmentId)))
                {
                    // With no queue name, the search is skipped and only the internal-call
                    // fallback below can succeed.
                    if (!string.IsNullOrEmpty(scopedQueueName))
                    {
                        // If we are associated with a specific interaction, do we have that interaction, and let's look for it on the queue.
                        wrapupSegmentIsValid = RetrieveInteractionFromQueue(
                            scopedQueueName, wrapupSegments[0], intch,
                            out workgroup, out Interaction interactionWithData);
                        if (wrapupSegmentIsValid)
                        {
                            TraceTopics.Interactions.verbose("Retrieved interaction successfully.  Re-assigning interaction from {} to {}", interaction, interactionWithData);
                            // Because interaction is a ref parameter, the change reaches
                            // IsValidForWrapup and, through it, PerformWrapupIfNecessary.
                            interaction = interactionWithData;
                        }
                    }
                    else
                    {
                        TraceTopics.Interactions.note("Scoped queue name is empty, unable to search for an interaction");
                    }

                    // Fallback path: both attribute queries must succeed, Eic_CallType must be "I"
                    // in any case, and Eic_ConferenceId must be empty. When all hold, the
                    // workgroup comes from the segment and the original interaction is kept.
                    if (!wrapupSegmentIsValid)
                    {
                        TraceTopics.Interactions.verbose("WrapupCodeHelper.ProcessConnectionWrapupSegments Interaction ({}) contains ConnectionSegments attribute, but the interaction specified in the attribute ({}) isn't found on the queue. Attempting to determine if the interaction is internal and !conference", interaction, wrapupSegments[0].Interaction);
                        // We don't have this interaction on our monitored queue, but this could be an internal call
                        if (PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryAttribute(interaction, "Eic_CallType", out string callType)
                            && PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryWatchedAttribute(interaction, "Eic_ConferenceId", out string conferenceId)
                            && string.Equals(callType, "I", StringComparison.InvariantCultureIgnoreCase)
                            && string.IsNullOrEmpty(conferenceId))
                        {
                            workgroup = wrapupSegments[0].WorkgroupId;
                            wrapupSegmentIsValid = true;
                            TraceTopics.Interactions.verbose("WrapupCodeHelper.ProcessConnectionWrapupSegments interaction specified in ConnectionSegments attribute not found, but call is internal and non-conference, processing wrapup against the call directly: {}", interaction);
                        }
                    }

                }
                else
                {
                    TraceTopics.Interactions.verbose("WrapupCodeHelper.ProcessConnectionWrapupSegments connection wrapup attribute set, but disconnected interaction is required and no disconnected segment id found, ignoring");
                }

                return wrapupSegmentIsValid;
            }
        }

        /// <summary>
        /// Walks the queue contents in order, and the first item that matches the segment's
        /// interaction, directly or through a conference, decides the result.
        /// </summary>
        private static bool RetrieveInteractionFromQueue(
            string scopedQueueName,
            PELMEDEX.ThinClient.ClientHelpers.WrapupSegment wrapupSegment,
            PELMEDEX.ThinClient.ClientHelpers.IntcHelpers intch,
            out string workgroup,
            out Interaction interaction)
        {
            Interaction[] conferenceParties = null;

            using (TraceTopics.Interactions.scope())
            {
                workgroup = string.Empty;
                interaction = null;

                // A failed query or a null array both count as not found.
                if (!PELMEDEX.ThinClient.Desktop.ConnManager.Queue.
                    QueueGetContents(scopedQueueName, out Interaction[] queueInteractions) || queueInteractions == null)
                {
                    TraceTopics.Interactions.warning("Unable to retrieve queue contents for {}", scopedQueueName);
                    return false;
                }

                foreach (var interactionOnQueue in queueInteractions)
                {
                    // A direct match must also be connected. A match that is not connected is not
                    // rejected here; it falls through to the conference check for that same queue
                    // item.
                    if (interactionOnQueue.Equals(wrapupSegment.Interaction)
                        && intch.IsConnected(interactionOnQueue))
                    {
                        // A connected match returns at once: true if it has no wrapup yet, false
                        // if it already has one, without scanning further.
                        if (!InteractionHasWrapup(interactionOnQueue))
                        {
                            workgroup = wrapupSegment.WorkgroupId;
                            interaction = wrapupSegment.Interaction;
                            TraceTopics.Interactions.verbose("WrapupCodeHelper.RetrieveInteractionFromQueue found interaction on queue specified in ConnectionSegments attribute, re-assigning interaction to it: {}", interaction);
                            return true;
                        }
                        TraceTopics.Interactions.verbose("WrapupCodeHelper.RetrieveInteractionFromQueue Wrapup exists on the specified interaction ({}), returning false", interactionOnQueue);
                        return false;
                    }

                    // If the specified interaction is a conference, find one that is non-wrapped up, and parented
                    else if (PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryWatchedAttribute(interactionOnQueue, "Eic_ConferenceId", out string conferenceIdVal)
                        && !string.IsNullOrEmpty(conferenceIdVal))
                    {
                        var conferenceId = Convert.ToInt32(conferenceIdVal);
                        // The result of this query is not checked; whatever objectType holds is
                        // passed on to ConferenceGetParties.
                        PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryWatchedAttribute(interactionOnQueue, "Eic_ObjectType", out string objectType);
                        if (PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.ConferenceGetParties(objectType, conferenceId, out conferenceParties)
                            && conferenceParties != null)
                        {
                            foreach (Interaction interactionInConference in conferenceParties)
                            {
                                // A conference party equal to the segment's interaction succeeds
                                // only if it is connected and not yet wrapped up.
                                if (interactionInConference.Equals(wrapupSegment.Interaction)
                                    && intch.IsConnected(interactionInConference)
                                    && !InteractionHasWrapup(interactionInConference))
                                {
                                    workgroup = wrapupSegment.WorkgroupId;
                                    interaction = wrapupSegment.Interaction;
                                    TraceTopics.Interactions.verbose("WrapupCodeHelper.RetrieveInteractionFromQueue found interaction on queue specified in ConnectionSegments attribute, re-assigning interaction to it: {}", interaction);
                                    return true;
                                }
                                else if (interactionInConference.Equals(wrapupSegment.Interaction))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }

                // Didn't find the interaction we wanted on the queue we were looking at
                return false;
            }
        }

        /// <summary>
        /// Needs the membership manager to be watching. It then searches the member workgroups
        /// linearly by case-insensitive name, and the first name match decides, whether it is
        /// accepted or rejected.
        /// </summary>
        private static bool GetWorkgroupDetails(string workgroup, out PELMEDEX.IceLib.People.WorkgroupDetails workgroupDetails)
        {
            using (TraceTopics.Interactions.scope())
            {
                workgroupDetails = null;
                var foundWGDetails = false;

                if (!PELMEDEX.ThinClient.Desktop.WorkgroupDetailsManager.MemberOf.IsWatching)
                {
                    TraceTopics.Interactions.verbose("The WorkgroupDetailsManager isn't currently watching the workgroup details, we can't look for workgroup info, assume not valid for wrapup");
                    return false;
                }

                foreach (PELMEDEX.IceLib.People.WorkgroupDetails wgDetails in PELMEDEX.ThinClient.Desktop.WorkgroupDetailsManager.MemberOf.WorkgroupDetails)
                {
                    if (string.Equals(workgroup, wgDetails.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Each of the three checks rejects the matched workgroup outright, without
                        // looking for another workgroup of the same name.
                        if (!wgDetails.IsWrapUpActive)
                        {
                            TraceTopics.Interactions.verbose("Wrapup codes are not active for the workgroup: {}, not valid for wrapup.", wgDetails.Name);
                            return false;
                        }

                        if (wgDetails.WrapUpCodes.Count == 0)
                        {
                            TraceTopics.Interactions.verbose("The workgroup {} has no wrapup codes configured, not valid for wrapup.", wgDetails.Name);
                            return false;
                        }

                        // A timeout of 0 or any negative value disqualifies the workgroup.
                        if (wgDetails.WrapUpClientTimeout <= 0)
                        {
                            TraceTopics.Interactions.verbose("The wrapup timeout for workgroup {} is less than or equal to zero ({}), not valid for wrapup.",
                                wgDetails.Name, wgDetails.WrapUpClientTimeout);
                            return false;
                        }

                        // The codes are formatted only when verbose tracing is enabled, so the
                        // string is not built otherwise.
                        if (TraceTopics.Interactions.should_trace(I3Trace.TraceLevel_VerboseNote))
                        {
                            TraceTopics.Interactions.verbose("The workgroupDetails were found for workgroup: {}, " +
                                "WrapupCodes: {}, WrapUpClientTimeout: {}", wgDetails.Name,
                                WrapUpCollectionToString(wgDetails.WrapUpCodes), wgDetails.WrapUpClientTimeout);
                        }
                        workgroupDetails = wgDetails;
                        foundWGDetails = true;
                        break;
                    }
                }

                if (!foundWGDetails)
                {
                    TraceTopics.Interactions.warning("WrapupCodeHelper.GetWorkgroupDetails Workgroup details for {} not found in WorkgroupDetailsManager.MemberOf.WorkgroupDetails, returning not valid for wrapup!", workgroup);
                }

                TraceTopics.Interactions.verbose("WrapupCodeHelper.GetWorkgroupDetails Returning foundWGDetails = {} and workgroupDetails = {} for workgroup = {}", foundWGDetails, workgroupDetails, workgroup);
                return foundWGDetails;
            }
        }

        /// <summary>
        /// Joins each code's ToString with ", " and then cuts off the trailing separator. For
        /// example, codes A and B give "A, B, ", which is trimmed by 2 characters to "A, B". A null
        /// or empty collection gives an empty string.
        /// </summary>
        private static string WrapUpCollectionToString(System.Collections.Generic.IEnumerable<PELMEDEX.IceLib.People.WrapUpCode> codeCollection)
        {
            if (codeCollection == null)
            {
                return string.Empty;
            }

            var sb = new System.Text.StringBuilder();
            foreach (var code in codeCollection)
            {
                sb.Append(code.ToString());
                sb.Append(", ");
            }
            // Remove the trailing delimiter
            if (sb.Length > 0)
            {
                // Runs only when at least one code was appended, so the length never drops below
                // zero.
                sb.Length -= ", ".Length;
            }
            return sb.ToString();
        }

        private static bool InteractionHasWrapup(Interaction interaction)
        {
            // Wrapup counts as present only when the watched attribute query succeeds and returns
            // a non-empty code.
            return PELMEDEX.ThinClient.Desktop.ConnManager.Interactions.QueryWatchedAttribute(interaction, "Eic_WrapUpCode", out string wrapupCode)
                && !string.IsNullOrEmpty(wrapupCode);
        }
    }

    /// <summary>
    /// Filled from interaction attributes when a survey interaction is removed. WorkgroupId holds
    /// the workgroup Name that IsValidForWrapup later looks up.
    /// </summary>
    public class SurveyWrapupDetails
    {
        public string WorkgroupId;
        public string RemoteName;
        public string RemoteID;
        public string WorkgroupDisplayName;
        public string WrapupCode;
    }

    /// <summary>
    /// A process-wide table of survey interactions awaiting wrapup. Dictionary is not thread-safe,
    /// so every reader and writer must lock SyncRoot.
    /// </summary>
    public static class SurveyWrapupList
    {
        public static System.Collections.Generic.Dictionary<Interaction, SurveyWrapupDetails> Items
        {
            get { return _items; }
        }

        private static System.Collections.Generic.Dictionary<Interaction, SurveyWrapupDetails> _items = new System.Collections.Generic.Dictionary<Interaction, SurveyWrapupDetails>();

        public static object SyncRoot
        {
            // ICollection.SyncRoot returns one shared object for this dictionary, so the code that
            // adds entries and the code that reads them lock on the same thing.
            get { return ((System.Collections.ICollection)_items).SyncRoot; }
        }
    }
}
