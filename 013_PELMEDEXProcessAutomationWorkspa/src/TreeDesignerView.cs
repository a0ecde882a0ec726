/*
 * Hosts a designable-object tree under an Add toolbar and relays selection in both directions
 * between the tree and the designer controller. On first load it configures and builds the tree,
 * then subscribes to the tree's selection and double-click events. Selections made elsewhere reach
 * the tree through the controller's ObjectsSelected event. Double-clicking a single data type
 * opens a modal variable editor.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Cafe.Library;
using PELMEDEX.Cafe.Interface.Services;

using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.DataTypes.Controls;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	public partial class TreeDesignerView : DesignerView
	{
		private bool _Loaded = false;

		DesignableObjectTreeViewInfo _treeViewInfo = new DesignableObjectTreeViewInfo();
		public TreeDesignerView()
		{
			InitializeComponent();

			// Gives each instance's tree a unique name, so several of these views can exist side
			// by side.
			TreeView.Name = System.Guid.NewGuid().ToString();
		}

		public DesignableObjectTreeViewInfo TreeViewInfo
		{
			get { return _treeViewInfo; }

			set { _treeViewInfo = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			// Any later OnLoad returns before base.OnLoad, so refreshing and event hookup happen
			// once per instance.
			if (_Loaded == true)
				return;

			_Loaded = true;

			RefreshView();
			base.OnLoad(e);

			TreeView.Focus();

			// Handlers are attached only after the tree is built, so no selection raised while
			// loading is forwarded.
			TreeView.ObjectsSelected += new EventHandler<DesignableObjectsSelectedEventArgs>(OnTreeObjectsSelected);
			TreeView.TreeDoubleClicked += new EventHandler<EventArgs>(OnTreeViewDoubleClick);
		}

		public void RefreshView()
		{
			// A new TreeViewInfo has no effect until RefreshView copies it to the tree and
			// reloads. The toolbar then reuses the tree's add menu and shows only if ShowHeader is
			// set.
			TreeView.TreeViewInfo = this.TreeViewInfo;

			TreeView.LoadTree();

			AddDropDown.ToolTipText = Properties.Resources.DesignableObjectTreeView_ContextMenu_Add_Tooltip;
			AddDropDown.DropDown = TreeView.AddMenuDropDown;

			Toolstrip.Visible = TreeViewInfo.ShowHeader;
		}

		public override IDesignerController Controller
		{
			get
			{
				return base.Controller;
			}
			set
			{
				// don't do anything unless setting a new and different controller
				if (value != this.Controller)
				{
					// Unhook events if we had an existing controller
					if (base.Controller != null)
					{
						// Unhooking first keeps a replaced controller from still pushing
						// selections into this view.
						base.Controller.ObjectsSelected -= this.Controller_ObjectsSelected;
					}

					base.Controller = value;
					// Hook up events
					if (Controller != null)
						Controller.ObjectsSelected += new EventHandler<DesignableObjectsSelectedEventArgs>(Controller_ObjectsSelected);
				}
			}
		}

		void Controller_ObjectsSelected(object sender, DesignableObjectsSelectedEventArgs e)
		{
			TreeView.OnObjectsSelectedExternally(sender, e);
		}

		private void toolStripButtonAddAction_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButtonDeleteAction_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButtonMoveUp_Click(object sender, EventArgs e)
		{
		}

		private void toolStripButtonMoveDown_Click(object sender, EventArgs e)
		{
		}

		// DesignableObjectTreeView event handlers
		public void OnTreeObjectsSelected(object sender, DesignableObjectsSelectedEventArgs args)
		{
			// Passes the tree's sender and arguments unchanged to the controller.
			Controller.RaiseObjectsSelected(sender, args);
		}

		private void OnTreeViewDoubleClick(object sender, EventArgs e)
		{
			IDataType dataType;
			// The editor opens only for exactly one selected object that is an IDataType. Any
			// other double-click is ignored.
			if (TreeView.SelectedDesignableObjects.Count == 1 && TreeView.SelectedDesignableObjects[0] is IDataType)
			{
				try
				{
					dataType = TreeView.SelectedDesignableObjects[0] as IDataType;
					// The using block disposes the editor once its modal dialog closes.
					using (VariableEditor variableEditor = new VariableEditor(dataType))
					{
						variableEditor.ShowDialog();
					}
				}
				catch (Exception ex)
				{
					// Failures in the editor are traced, then shown to the user as a generic error
					// message instead of being rethrown.
					TraceTopics.Workspace.exception(ex);

					IProcessAutomationService service = ServicesManager.Get<IProcessAutomationService>(true);
					service.ShowMessage(null,
						Properties.Resources.Error_Editing_Variable,
						MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
		}
	}
}
