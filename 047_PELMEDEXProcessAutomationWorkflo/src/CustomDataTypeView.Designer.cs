using System;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace;
using PELMEDEX.ProcessAutomation.Core;

//-----------------Start Namespace------------------
namespace PELMEDEX.ProcessAutomation.Workflow.Main
{
	public class CustomDataTypeView : DesignerView
	{
        CustomDataTypeData _data;

		public CustomDataTypeView()  : base()
		{
            InitializeComponent();
        }

        public override void OnViewCreated()
        {
            base.OnViewCreated();
            //Get some refereneces to help out with GUI for this header item.
            _data = Controller.DesignableObject as CustomDataTypeData;
            TreeDesignerView.TreeViewInfo.DataType = DesignableObjectCategories.FlowItems;
            TreeDesignerView.TreeViewInfo.ShowSectionNames = false;
            TreeDesignerView.TreeViewInfo.Style = TreeViewStyle.NavigationTreePlusSelectedSolution;
            TreeDesignerView.TreeViewInfo.Sections.Add(
                new DesignableObjectTreeViewSection(string.Empty, _data.CustomTypeList[0].Children)
                );
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
        }

        #region Component Designer generated code
        /// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.TreeDesignerView = new PELMEDEX.ProcessAutomation.Workspace.TreeDesignerView();
            this.SuspendLayout();
            // 
            // scriptDefinitionView
            // 
            this.TreeDesignerView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeDesignerView.Location = new System.Drawing.Point(0, 0);
            this.TreeDesignerView.Name = "scriptDefinitionView";
            this.TreeDesignerView.Size = new System.Drawing.Size(313, 422);
            this.TreeDesignerView.TabIndex = 0;
            // 
            // ScriptLayoutView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TreeDesignerView);
            this.Name = "ScriptLayoutView";
            this.Size = new System.Drawing.Size(565, 422);
            this.ResumeLayout(false);

        }
		#endregion
        private TreeDesignerView TreeDesignerView;
	}
}
//-----------------Stop Namespace------------------
