using System;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.AddIn;
using PELMEDEX.ThinClient.Services;
using Ninject.Conditions;
using Ninject.Core;
using Ninject.Core.Behavior;


namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Sets up the core application level bindings.
    /// </summary>
    public class CoreModule : StandardModule
    {
        private readonly IServiceLocator _ServiceLocator;
        private readonly Session _Session;

        /// <summary>
        /// Initializes a new instance of CoreModule.
        /// </summary>
        /// <param name="serviceLocator">The service locator used for injection.</param>
        /// <param name="session">The core <see cref="Session"/> instance.</param>
        public CoreModule(IServiceLocator serviceLocator, Session session)
        {
            _ServiceLocator = serviceLocator;
            _Session = session;
        }

        /// <summary>
        /// Loads all behaviors, modules and bindings to the injection kernel.
        /// </summary>
        public override void Load()
        {
            // This binding wins only when the "key" variable is "addin" in any case; other
            // requests fall to the constant locator below.
            Bind<IServiceProvider>().To<AddInServiceProvider>()
                .Only(When.Context.Variable("key").EqualTo("addin", StringComparer.OrdinalIgnoreCase));

            // IFileSystem
            Bind<IFileSystem>().To<FileSystem>();


            //Add-ins
            Bind<IAddInFinder>().To<AddInFinder>();
            Bind<IAddInLoader>().To<AddInLoader>();
            Bind<IAddinValidator>().To<AddinValidator>();
            Bind<InteractionClient.AddIn.ITraceContext>().To<AddIn.TraceContext>();

            //Services
            Bind<IConnectionState>().To<IceLibConnectionState>();

            //Bind constants
            Bind<Session>().ToConstant(_Session);
            // The main locator as the default IServiceProvider; add-ins get the filtered one
            // through the keyed binding.
            Bind<IServiceProvider>().ToConstant(_ServiceLocator);
            Bind<IServiceLocator>().ToConstant(_ServiceLocator);

            //Leave as a singleton for now (will ultimately want to evaluate this if multiple clients allowed per instance)
            Bind<IEventBroker>().To<EventBroker>()
                                .Using<SingletonBehavior>();

            //Singleton behaviors
            Bind<AddInAssemblyResolver>().ToSelf()
                .Using<SingletonBehavior>();

            // A singleton, so AddInLoader.Load and Unload work on the same plugin set.
            Bind<Reflection.InterfacePluginModel.PluginManager<InteractionClient.AddIn.IAddIn>>().ToSelf()
                .Using<SingletonBehavior>();

            Bind<InteractionClient.AddIn.IScreenPopService>().To<ScreenPopService>()
                .Using<SingletonBehavior>();

            Bind<IApplicationConfiguration>().To<ApplicationConfiguration>()
                .Using<SingletonBehavior>();

            // Globals.UISynchronizationContext is read each time the context is built, so it must
            // be set before the first resolve.
            Bind<IUserInterfaceContext>().ToFactoryMethod(() => new UserInterfaceContext(Globals.UISynchronizationContext));
        }
    }
}
