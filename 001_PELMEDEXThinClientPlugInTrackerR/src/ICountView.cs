/*
 * Contract for a view that takes a write-only count and can be cleared.
 */
namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public interface ICountView
    {
        int Count
        {
            set;
        }

        void Clear();
    }
}
