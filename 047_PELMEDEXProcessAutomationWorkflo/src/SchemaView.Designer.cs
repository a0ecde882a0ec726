using System;
using System.Windows.Forms;
using System.Drawing;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Workspace;

//-----------------Start Namespace------------------
namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
	public class SchemaView : DesignerView
	{
        WorkflowLocalDataProvider _data;
        #region Private Members
        private readonly TreeDesignerView _TreeDesignerView = new TreeDesignerView();
        #endregion


        //---------------Constructors-----------------------
        #region Constructors

        public SchemaView()
        {
        }

        #endregion

        #region DesignerView implementation

        public override bool UsePropertyGridEx()
        {
            // Suppress the containing
            return false;
        }

        public override void OnViewCreated()
        {
            _TreeDesignerView.Controller = Controller;      // Pre-assign the treeview controller
            base.OnViewCreated();
            // Get a reference to the data this view is displaying
            _data = Controller.DesignableObject as WorkflowLocalDataProvider;
        }

        /// <summary>
        /// Allow derived views to override whether they should include a ValueSourceGrid or not.  
        /// </summary>
        /// <returns></returns>
        public override bool UseValueSourceGrid()
        {
            return true;
        }

	    protected override void OnLoad(System.EventArgs e)
		{
            if (DesignableObjectService == null || Controller == null || CommandManagerService == null)
            {
                return;
            }

            try
            {
                SuspendLayout();
                //Show the variable manager
                _TreeDesignerView.TreeViewInfo.Sections.Add(new DesignableObjectTreeViewSection(string.Empty,_data.Children));
                _TreeDesignerView.Dock = System.Windows.Forms.DockStyle.Fill;
                _TreeDesignerView.Location = new Point(0, 0);
                _TreeDesignerView.Size = new Size(246, 422);
                _TreeDesignerView.TabIndex = 0;

                _TreeDesignerView.TreeViewInfo.DataType = Controller.TabDataType;
                _TreeDesignerView.TreeViewInfo.Style = TreeViewStyle.NavigationTreePlusSelectedSolution;    // Show + next to tree nodes with children
                _TreeDesignerView.TreeViewInfo.ShowSectionNames = false;
                _TreeDesignerView.TreeViewInfo.ColumnNames.Add(Properties.Resources.Schema_Tree_Column_Action);
                _TreeDesignerView.TreeViewInfo.ColumnNames.Add(Properties.Resources.Schema_Tree_Column_DataType);
                Controls.Add(_TreeDesignerView);

            }
            finally
            {
                ResumeLayout();
            }
		    base.OnLoad(e);

		}

        public void OnObjectsSelected(object sender, DesignableObjectsSelectedEventArgs args)
	    {
	        RaiseObjectsSelected(sender, args);
	    }

        #endregion
	}
}
//-----------------Stop Namespace------------------
