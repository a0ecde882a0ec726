/*
 * Drives the designer tab for a StateData in StateView. The label uses the state's name, and the
 * tooltip also uses the name of the state's grandparent, read through Data.Parent.Parent.
 * TabDataView is built lazily once and cached in stateDataView, and it lists the state's local
 * data only when that grandparent is a WorkflowData.
 */
using Microsoft.Practices.CompositeUI.Commands;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace;
using Properties = PELMEDEX.ProcessAutomation.Workflow.Main.Properties;

namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
    public class StateController : DesignerController<StateData, StateView>
    {
        /// <summary>
        /// Cached tree view; null until TabDataView is first read.
        /// </summary>
        private TreeDesignerView stateDataView;

        public StateController()
        {
        }


        #region DesignerController implementation

        public override string TabLabel
        {
            get
            {
                return string.Format(Properties.Resources.State_MDI_Tab_Label, Data.Name);
            }
        }

        public override string TabDescription
        {
            get
            {
                return string.Format(Properties.Resources.State_MSI_Tab_Tooltip,
                        Data.Parent.Parent.Name, Data.Name, Data.Description);
            }
        }

        public override DesignableObjectCategories TabDataType
        {
            get { return DesignableObjectCategories.States; }
        }

        public override TreeDesignerView TabDataView
        {
            get
            {
                // Built once, so later reads return the same instance even if the state's parents
                // change afterwards.
                if (stateDataView == null)
                {
                    stateDataView = new TreeDesignerView();

                    WorkflowData wfData = null;
                    if (Data.Parent != null && Data.Parent.Parent != null)
                    {
                        wfData = Data.Parent.Parent as WorkflowData;
                    }
                    // When the grandparent is missing or is not a WorkflowData, the view is still
                    // returned and cached, but with no sections.
                    if (wfData != null)
                    {
                        stateDataView.TreeViewInfo.ShowSectionNames = false;
                        stateDataView.TreeViewInfo.Sections.Add(
                            new DesignableObjectTreeViewSection(Properties.Resources.Data_Workflow_Schema,
                                                                Data.LocalDataProvider.DataList));
                    }
                }
                return stateDataView;
            }
        }

        #endregion
    }

}
