using PELMEDEX.InteractionClient.AddIn;

using Ninject.Core;

namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// Ninject <see cref="Ninject.Core.StandardModule"/> implementation for binding alerting-specific dependencies.
    /// </summary>
    public class AlertingModule : StandardModule
    {
        ///<summary>
        /// Configures the standard dependency bindings.<br />
        /// Implemented from <see cref="Ninject.Core.IModule.Load()"/>.
        ///</summary>
        public override void Load()
        {
            // Each resolve of INotificationService gets a NotificationService. The service keeps
            // no state, so every instance behaves the same.
            Bind<INotificationService>().To<NotificationService>();
        }
    }
}
