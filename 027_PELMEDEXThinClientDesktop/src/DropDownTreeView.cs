/*
 * Tree view used as the drop-down part of an extended combo box. Selecting a node or
 * double-clicking calls the close delegate that the combo supplies, and DisplayText gives the text
 * the combo shows for the selection. SetUserInterface applies borderless, anchored styling and can
 * expand every node, so ExpandAllNodesOnDisplay only takes effect if it is set before that call.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using PELMEDEX.IceLib.Directories;
namespace PELMEDEX.ThinClient.Desktop
{
	[Serializable()]
	public class DropDownTreeView : TreeView, IComboBoxExtended
	{
		private CloseComboHandler _CloseDropDownTreeViewHandler = null;

		private System.ComponentModel.IContainer _Components;

		public DropDownTreeView()
		{
			this.InitializeComponent();
		}

        private bool _expandAllNodesOnDisplay = false;
        public bool ExpandAllNodesOnDisplay 
        { 
            get { return _expandAllNodesOnDisplay; } 
            set { _expandAllNodesOnDisplay = value; }
        }

        private bool _showParentInDisplayText = false;
        public bool ShowParentInDisplayText
        {
            get { return _showParentInDisplayText; }
            set { _showParentInDisplayText = value; }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            // The close delegate runs before base.OnAfterSelect raises AfterSelect, and it is
            // skipped when no combo has set it.
            if (_CloseDropDownTreeViewHandler != null) _CloseDropDownTreeViewHandler();
            base.OnAfterSelect(e);

        }

        protected override void OnDoubleClick(EventArgs e)
        {
            if (_CloseDropDownTreeViewHandler != null) _CloseDropDownTreeViewHandler();
            base.OnDoubleClick(e);

        }

		private void InitializeComponent()
		{
			this._Components = new System.ComponentModel.Container();	
		}

		public void SetUserInterface()
		{
			this.BorderStyle = BorderStyle.None;
			// Keeps the selected node highlighted while the tree lacks focus.
			this.HideSelection = false;
			this.Anchor =  AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right; 

            if (_expandAllNodesOnDisplay)
                this.ExpandAll();
		}         

		public CloseComboHandler CloseComboDelegate
		{
			get
			{
				return _CloseDropDownTreeViewHandler;
			}
			set
			{
                _CloseDropDownTreeViewHandler = value;
			}

		}

		public string DisplayText
		{
			get
			{
                if (SelectedNode == null) return string.Empty;

                // With the option on, a child node's text is formatted with only its direct
                // parent's text, never higher ancestors, while root nodes still return just their
                // own text.
                if (!_showParentInDisplayText) return SelectedNode.Text;

                if (SelectedNode.Parent == null) return SelectedNode.Text;

                return String.Format(Resources.DROP_DOWN_PARENT_DISPLAY_FORMAT,
                            SelectedNode.Parent.Text,
                            SelectedNode.Text);   
			}
		}
	}
}
