using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace;

namespace PELMEDEX.ProcessAutomation.ActionDisplay
{
    /// <summary>
    /// The designer view of a list of actions (a state's or a task's): a tree of the actions the derived view's GetData
    /// returns, whose selection goes to the controller (and so to the property grid).
    /// </summary>
    public class DesignerActionView : DesignerView
    {
        private readonly DesignableObjectTreeView _tree = new DesignableObjectTreeView();

        public DesignerActionView()
        {
            _tree.Dock = DockStyle.Fill;
            _tree.ObjectsSelected += (sender, e) => RaiseObjectsSelected(this, e);
            Controls.Add(_tree);
        }

        /// <summary>The actions the view shows (null: none).</summary>
        public virtual IDesignableObjectList GetData()
        {
            return null;
        }

        public override void OnViewCreated()
        {
            base.OnViewCreated();
            _tree.TreeViewInfo.Sections.Clear();
            IDesignableObjectList actions = Controller != null ? GetData() : null;
            if (actions != null)
            {
                _tree.TreeViewInfo.ShowSectionNames = false;
                _tree.TreeViewInfo.DataType = DesignableObjectCategories.ACTION | DesignableObjectCategories.ACTION_BLOCK;
                _tree.TreeViewInfo.Sections.Add(new DesignableObjectTreeViewSection(string.Empty, actions));
            }
            _tree.LoadTree();
        }

        /// <summary>The tree of actions.</summary>
        protected DesignableObjectTreeView ActionTree
        {
            get { return _tree; }
        }
    }
}
