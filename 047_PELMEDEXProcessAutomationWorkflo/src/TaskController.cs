/*
 * Designer controller for tasks. It is generic over TaskData subtypes and paired with TaskView. It
 * formats the tab label and tooltip from the task's name and its definition's display name, and
 * tags the tab as both an action and an action block. It lazily builds one TreeDesignerView
 * showing the task's local variable list.
 */
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workflow.Main.Properties;
using PELMEDEX.ProcessAutomation.Workspace;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class TaskController<TData>
        : DesignerController<TData, TaskView<TData>> where TData : TaskData
    {
        private TreeDesignerView dataView;

        #region properties

        public override string TabLabel
        {
            get { return string.Format(Resources.ActionBlock_MDI_Tab_Label, Data.Name ); }
        }

        public override string TabDescription
        {
            get 
            {
                return
                    string.Format(Resources.ActionBlock_MDI_Tab_Tooltip,
                                   Data.Name, Data.Definition.DisplayTypeName);
            }
        }

        public override DesignableObjectCategories TabDataType
        {
            get
            {
                return DesignableObjectCategories.ACTION | DesignableObjectCategories.ACTION_BLOCK;
            }
        }

        /// <summary>
        /// Built on first read and then cached, so every later read returns the same view. Data and
        /// its LocalDataProvider must already be available when this is first read.
        /// </summary>
        public override TreeDesignerView TabDataView
        {
            get
            {
                if (dataView == null)
                {
                    dataView = new TreeDesignerView();
                    // A single section is added, so section headings are turned off.
                    dataView.TreeViewInfo.ShowSectionNames = false;
                    dataView.TreeViewInfo.Sections.Add(new DesignableObjectTreeViewSection(Resources.Data_Task_Schema, Data.LocalDataProvider.DataList));
                }

                return dataView;
            }
        }

        #endregion
    }
}
