/*
 * Registers the Ninject bindings for the interaction add-in. Interfaces map to their AddIn
 * implementations. The IceLib managers come from factory methods that look up the current Session
 * through ServiceLocator each time they are resolved. IceLib Interaction objects come from
 * InteractionProvider. ScreenPopMonitor and DdeEventMonitor are bound as singletons.
 */
using Ninject.Core;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;
using PELMEDEX.InteractionClient.AddIn;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree

namespace PELMEDEX.ThinClient.Interactions
{
    public class InteractionsModule : StandardModule
    {
        public override void Load()
        {
            Bind<IScreenPopDataParser>().To<ScreenPopDataParser>();

            Bind<IInteraction>().To<AddIn.Interaction>();
            Bind<IWatchedInteraction>().To<AddIn.WatchedInteraction>();
            Bind<IInteractionService>().To<AddIn.InteractionService>();

            Bind<PELMEDEX.InteractionClient.AddIn.IQueue>().To<AddIn.Queue>();
            Bind<IQueueService>().To<AddIn.QueueService>();

            Bind<InteractionsManager>().ToFactoryMethod(() => InteractionsManager.GetInstance(ServiceLocator.Current.GetInstance<Session>()));
            Bind<PeopleManager>().ToFactoryMethod(() => PeopleManager.GetInstance(ServiceLocator.Current.GetInstance<Session>()));
            // The provider yields null when no manager is available, when the session connection
            // is not Up, or when no "key" ContextVariableParameter with a non-empty string is
            // passed.
            Bind<PELMEDEX.IceLib.Interactions.Interaction>().ToProvider(new InteractionProvider());

            // As a singleton, Start and Stop calls made through different resolutions act on the
            // same queue subscription.
            Bind<IScreenPopMonitor>().To<ScreenPopMonitor>().Using<Ninject.Core.Behavior.SingletonBehavior>();
            Bind<DdeEventMonitor>().ToSelf().Using<Ninject.Core.Behavior.SingletonBehavior>();
        }
    }
}
