/*
 * Module entry point whose service and load steps add nothing beyond the ModuleInit base.
 */
using Microsoft.Practices.CompositeUI;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
	public class Module : ModuleInit
	{
		public Module() : base()
		{
		}

		public override void AddServices()
		{
			base.AddServices();
		}

		public override void Load()
		{
			base.Load();
		}
	}
}
