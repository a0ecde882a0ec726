/*
 * Read-only search settings for related interactions: the entity type to search, the start and end
 * of the date range, and the maximum number of results.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public interface IRelatedInteractionsConfiguration
    {
        RelatedInteractionsEntityType EntityTypeToSearch
        {
            get;
        }

        DateTime StartDate
        {
            get;
        }

        DateTime EndDate
        {
            get;
        }

        int MaxNumberInteractions
        {
            get;
        }
    }
}
