using System;
using System.Collections.ObjectModel;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    /// Delegate for getting entity interactions with synchronous call
    /// </summary>
    /// <param name="isIndivToSearchInternal">'true' if individual id is internal. 'false' if it is external.</param>
    public delegate Collection<RelatedInteraction> GetEntityInteractionsDelegate(
        string externalIndividualId,
        string externalOrganizationId,
        string externalLocationId,
        string icUserIndividualId,
        RelatedInteractionsEntityType entityType,
        DateTime startDateTime,
        DateTime endDateTime,
        int maxNumberInteractionsToReturn, 
        bool isTrackerAdmin,
        bool includePrivateInteractions,
        bool isIndivToSearchInternal);
}
