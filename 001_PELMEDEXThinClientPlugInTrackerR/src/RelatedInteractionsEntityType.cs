/*
 * Entity kinds a search can target. Their numeric values are written into the EntityType clause of
 * the search string.
 */
namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public enum RelatedInteractionsEntityType
    {
        Contact = 1,
        Organization = 2,
        Location = 3
    }
}
