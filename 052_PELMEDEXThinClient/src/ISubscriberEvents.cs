/*
 * Callback contract through which SubscriptionMonitor reports a subscription file that appeared
 * (activated) or was deleted (deactivated) for one of its watched events.
 */
namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// this interface is implemented by the master/parent/global process to receive notification about subscription file
    /// creation/deletion
    /// </summary>
    public interface ISubscriberEvents
    {
        void	OnSubscriberActivated(EventSubscription Subscription);
        void	OnSubscriberDeactivated(EventSubscription Subscription);
    }

} // END namespace PELMEDEX.ThinClient
