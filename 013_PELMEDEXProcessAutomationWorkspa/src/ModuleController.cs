/*
 * Wires the workspace module into the host shell. Run first subscribes to the command manager's
 * RegisterSiteItems event, then registers the module, a category and a list-type content group.
 * Next it registers the toolbox and variables sidebars and attaches them to that group. Finally it
 * adds the group to the explorer bar when navigation is available. The steps must run in that
 * order because each later step reads the fields the earlier steps set.
 */
using System;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.Cafe.Interface.Navigation;
using PELMEDEX.Cafe.Interface.Application;
using PELMEDEX.Cafe.Interface.Content;
using PELMEDEX.Cafe.Interface.Commands;
using System.Drawing;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.Client.Resources;

using PELMEDEX.ProcessAutomation.Workspace.Properties;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	/// <summary>
	/// Represents the controller logic of Workspace module.
	/// </summary>
	public class ModuleController
	{
		/// <summary>
		/// Resolved when the controller is constructed, so these services must be registered before
		/// Module.Load creates it; only the navigation service is null-checked later.
		/// </summary>
		private IApplicationService _ApplicationService = ServicesManager.Get<IApplicationService>();
		private INavigationService _NavigationService = ServicesManager.Get<INavigationService>();
		private ICommandManagerService _CMS = ServicesManager.Get<ICommandManagerService>();
		private IContentSpaceService _ContentSpaceService = ServicesManager.Get<IContentSpaceService>();

		/// <summary>
		/// These fields are filled by RegisterModuleAndCreateContentGroup and read by the sidebar
		/// registration and explorer bar steps.
		/// </summary>
		private ICafeModule _RegisteredModule;
		private IRegisteredCategory _RegisteredCategory;
		private IContentGroup _ContentGroup;
		public void Run() {
			// The service load waits until the command manager raises this event rather than
			// running during Run itself.
			_CMS.RegisterSiteItems += RegisterSiteItems;
			RegisterModuleAndCreateContentGroup();
			RegisterAndLayoutSidebars();

			// Without a navigation service or explorer bar the group gets no explorer entry, but
			// the registrations above still stand.
			if (_NavigationService != null  &&  _NavigationService.ExplorerBar != null)
			{
				_NavigationService.ExplorerBar.AddNew(_ContentGroup, _ContentGroup.Id, _ContentGroup.Title, _ContentGroup.Description, _ContentGroup.Icon);
			}
		}

		/// <summary>
		/// Module.AddServices registers one ProcessAutomationService instance under the interface,
		/// so this cast yields that concrete instance for Load.
		/// </summary>
		private void RegisterSiteItems(object sender, EventArgs e)
		{
			(ServicesManager.Get<IProcessAutomationService>() as ProcessAutomationService).Load();
		}

		private void RegisterModuleAndCreateContentGroup()
		{
			// Each registration is passed the result of the previous one, module to category to
			// registered content group to content group instance; titles, descriptions and icons
			// are copied from the registered module.
			_RegisteredModule = _ApplicationService.RegisteredModules.Register(MyModule.Workflow, Resources.Module_Name, Resources.Module_Name, PELMEDEX.Client.Resources.ProcessAutomation.General.Application.Icon);

			_RegisteredCategory = _ContentSpaceService.RegisteredCategories.Register(_RegisteredModule, MyCategories.Workflow, _RegisteredModule.Title, _RegisteredModule.Description, _RegisteredModule.Icon, null);

			IRegisteredContentGroup _RegisteredContentGroup = _ContentSpaceService.RegisteredContentGroups.Register(_RegisteredModule, _RegisteredCategory, MyContentGroups.Workflow, _RegisteredModule.Title, _RegisteredModule.Description, _RegisteredModule.Icon, null);
			_ContentGroup = _ContentSpaceService.ContentGroups.AddNew(_RegisteredContentGroup, ContentGroupType.List, _RegisteredContentGroup.Id, _RegisteredContentGroup.Title, _RegisteredContentGroup.Description, _RegisteredContentGroup.Icon, null);
		}


		private void RegisterAndLayoutSidebars()
		{
			// Both sidebars must be registered before the lookups by id below, which read them
			// back from RegisteredSidebars.
			RegisterToolboxSidebar();
			RegisterDataGridSidebar();

			// Create the sidebar structure
			SidebarLayout parent = SidebarLayout.Root(SidebarLocation.Right, 300, SidebarChildStyle.Vertical);

			// A right-hand root of width 300 stacks its children vertically, and the tabbed
			// "Upper" group shows the toolbox and variables sidebars as tabs in one slot.
			SidebarGroup above = parent.AddGroup("Upper", SidebarChildStyle.Tabbed);
			_ContentGroup.DefaultSidebars.Add(_ContentSpaceService.RegisteredSidebars[MySidebars.Toolbox], above);
			_ContentGroup.DefaultSidebars.Add(_ContentSpaceService.RegisteredSidebars[MySidebars.DataGrid], above);
		}

		System.Drawing.Icon ImageToIcon(Bitmap image)
		{
			return System.Drawing.Icon.FromHandle(image.GetHicon());
		}
		
		private void RegisterToolboxSidebar()
		{
			IRegisteredSidebar regSidebar = _ContentSpaceService.RegisteredSidebars.Register(_RegisteredModule, _RegisteredCategory, MySidebars.Toolbox, Resources.View_Toolbox_Title, string.Empty, PELMEDEX.Client.Resources.ProcessAutomation.Workspace.Toolbox.Icon, null);
			regSidebar.Views.Register(_RegisteredModule, MySidebarViews.Toolbox, null);
		}
		
		private void RegisterPropertiesSidebar()
		{
			IRegisteredSidebar regSidebar = _ContentSpaceService.RegisteredSidebars.Register(_RegisteredModule, _RegisteredCategory, MySidebars.Properties, Resources.View_Properties_Title, string.Empty, (Icon)null, null);
			regSidebar.Views.Register(_RegisteredModule, MySidebarViews.Properties, null);
		}

		/// <summary>
		/// The sidebar id is DataGrid while the view it hosts is registered under the Variables
		/// view id, and its title comes from the Variables resource.
		/// </summary>
		private void RegisterDataGridSidebar()
		{
			IRegisteredSidebar regSidebar = _ContentSpaceService.RegisteredSidebars.Register(_RegisteredModule, _RegisteredCategory, MySidebars.DataGrid, Resources.Variables, string.Empty, PELMEDEX.Client.Resources.ProcessAutomation.General.Data.Icon, null);
			regSidebar.Views.Register(_RegisteredModule, MySidebarViews.Variables, null);
		}

		private void RegisterOutlineSidebar()
		{
			IRegisteredSidebar regSidebar = _ContentSpaceService.RegisteredSidebars.Register(_RegisteredModule, _RegisteredCategory, MySidebars.Outline, Resources.Outline_Title, Resources.Outline_Description, PELMEDEX.Client.Resources.ProcessAutomation.Workspace.Outline.Icon, null);
			regSidebar.Views.Register(_RegisteredModule, MySidebarViews.Outline, null);
		}
	}
}
