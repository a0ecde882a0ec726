using PELMEDEX.ProcessAutomation.Core;
using Microsoft.Practices.CompositeUI;
using PELMEDEX.Cafe.Interface.Services;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Commands;

using PELMEDEX.ProcessAutomation.Interface;
using Services = PELMEDEX.Cafe.Interface.Services;
using System.Drawing;
using PELMEDEX.Client.Resources;
using PELMEDEX.Cafe.Interface.Content;
// using PELMEDEX.Windows.Forms.Suite;  // binds nothing in the tree
// using PELMEDEX.Cafe.Interface.Security;  // binds nothing in the tree
using PELMEDEX.Cafe.Interface;
using PELMEDEX.Cafe.Interface.Navigation;
using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Library.Modules;
// using PELMEDEX.Cafe.Interface.Canvas;  // binds nothing in the tree
// using PELMEDEX.ProcessAutomation.Interface.Outline;  // binds nothing in the tree

using PELMEDEX.ProcessAutomation.Workspace.Properties;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    #region Module

    /// <summary>
    /// Loads the module and registers the process automation services.
    /// </summary>
    public class Module : ModuleInit
    {
        /// <summary>
        /// Kept as a field so the controller, and its event subscription, live as long as the
        /// module.
        /// </summary>
        private ModuleController _ModuleController;

        /// <summary>
        /// Initialize the Module
        /// </summary>
        public override void Load()
        {
            base.Load();

            _ModuleController = new ModuleController();
            _ModuleController.Run();
        }

        /// <summary>
        /// The same instance is registered under the concrete type and under the interface, so
        /// lookups by either return one shared service.
        /// </summary>
        public override void AddServices()
        {
            base.AddServices ();
            
            var processAutomationService = new ProcessAutomationService();
            
            ServicesManager.Add<ProcessAutomationService>(processAutomationService);
            ServicesManager.Add<PELMEDEX.ProcessAutomation.Interface.IProcessAutomationService>(processAutomationService);
        }
    }

    #endregion

    #region ModuleInfo

    /// <summary>
    /// Represents information about the module.
    /// </summary>
    public class ModuleInfo : CafeModuleInfo<Module>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleInfo"/> class.
        /// </summary>
        public ModuleInfo()
            : base(Resources.Module_Name, Resources.Module_Name, PELMEDEX.Client.Resources.ProcessAutomation.General.Application.Icon) {}

    }

    #endregion
}
