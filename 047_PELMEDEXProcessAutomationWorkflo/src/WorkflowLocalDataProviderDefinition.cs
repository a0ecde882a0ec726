/*
 * Describes WorkflowLocalDataProvider to the designer by registering that type under the reserved
 * process data provider name, with the general data image and SchemaController as its associated
 * type.
 */
using PELMEDEX.Cafe.Interface.Commands;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;

using PELMEDEX.Client.Resources;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
	/// <summary>
	/// Summary description for WorkflowLocalDataProviderDefinition.
	/// </summary>
	internal class WorkflowLocalDataProviderDefinition : DesignableObjectDefinition
	{
		public WorkflowLocalDataProviderDefinition()
			: base(typeof(WorkflowLocalDataProvider), 0, string.Empty, ReservedId.PROCESS_DATA_PROVIDER_NAME, string.Empty, string.Empty, PELMEDEX.Client.Resources.ProcessAutomation.General.Data, typeof(SchemaController))
		{
		}

		/// <summary>
		/// The empty override adds no context menu commands for this definition.
		/// </summary>
		public override void AddContextMenuCommands( ICommandManagerService cms, IMenuBarSiteItem siteItem )
		{
		}
	}
}
