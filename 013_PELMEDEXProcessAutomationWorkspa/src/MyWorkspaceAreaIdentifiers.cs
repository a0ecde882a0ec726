/*
 * Holds the string keys under which the workspace registers its module, category, content group,
 * sidebars and sidebar views with the shell services. ModuleController passes these keys to its
 * Register calls and looks sidebars up by them. Sidebar ids and sidebar-view ids are separate, so
 * a sidebar and the view it hosts use different keys.
 */
using PELMEDEX.ProcessAutomation.Core;

using PELMEDEX.ProcessAutomation.Workspace.Properties;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    class MyModule
    {
        public static readonly string Workflow = "ProcessAutomation.Module.Workflow";
    }

    class MyContentGroups
    {
        public static readonly string Workflow = "ProcessAutomation.ContentGroups.Workflow";
    }


    class MyCategories
    {
        public static readonly string Workflow = "ProcessAutomation.Categories.Workflow";
    }


    class MySidebars
    {
        public static readonly string DataGrid = "ProcessAutomation.Sidebars.DataGrid";
        public static readonly string Properties = "ProcessAutomation.Sidebars.Properties";
        public static readonly string Toolbox = "ProcessAutomation.Sidebars.Toolbox";
        public static readonly string Outline = "ProcessAutomation.Sidebars.Outline";
    }


    /// <summary>
    /// Public, unlike the other key classes, so the view keys can be referenced outside this
    /// assembly.
    /// </summary>
    public class MySidebarViews
    {
        public static readonly string Variables = "ProcessAutomation.SidebarViews.Variables";
        public static readonly string Properties = "ProcessAutomation.SidebarViews.Properties";
        public static readonly string Toolbox = "ProcessAutomation.SidebarViews.Toolbox";
        public static readonly string Outline = "ProcessAutomation.SidebarViews.Outline";
    }

  
   
}
