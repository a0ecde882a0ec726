/*
 * Registers the desktop client's services with the Ninject container: the dial service, plus
 * singleton bindings for the add-in type filter, license validator and the reminder repository,
 * monitor and form service. The queue, interactions, connection, general events and license are
 * bound to factory methods that read the matching ConnManager property. A request for one of these
 * gets whatever ConnManager holds at that moment.
 */
using System.Collections;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Directories;

using PELMEDEX.ThinClient.Services;
using PELMEDEX.ThinClient.Desktop.Addin;
using PELMEDEX.ThinClient.Desktop.AddIn;
using PELMEDEX.ThinClient.Desktop.Reminders;

using PELMEDEX.Client.Common.UI.DynamicGridView;
using Infragistics.Win.UltraWinGrid;

using Infragistics.Win;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.Windows.Forms;
using PELMEDEX.IceLib.People;
using PELMEDEX.InteractionClient.AddIn;

using Ninject.Core.Behavior;

namespace PELMEDEX.ThinClient.Desktop
{
	public class DesktopModule : Ninject.Core.StandardModule
	{
		public override void Load() {
			// No SingletonBehavior is given here, unlike the bindings below, so this binding uses
			// the container's default behavior.
			Bind<IDialService>().To<AddIn.DialService>();
			Bind<ITypeFilter>().To<AddinTypeFilter>().Using<SingletonBehavior>();
			Bind<ILicenseValidator>().To<LicenseValidator>().Using<SingletonBehavior>();
			Bind<IReminderRepository>().To<ReminderRepository>().Using<SingletonBehavior>();
			Bind<IReminderMonitor>().To<ReminderMonitor>().Using<SingletonBehavior>();
			Bind<IReminderFormService>().To<ReminderFormService>().Using<SingletonBehavior>();

			Bind<IQueue>()
				.ToFactoryMethod(() => ConnManager.Queue);
			Bind<IInteractions>()
				.ToFactoryMethod(() => ConnManager.Interactions);
			Bind<IConnection>()
				.ToFactoryMethod(() => ConnManager.Connection);
			Bind<IGeneralEvents>()
				.ToFactoryMethod(() => ConnManager.GeneralEvents);
			Bind<ILicense>()
				.ToFactoryMethod(() => ConnManager.License);		
		}
	}
}
