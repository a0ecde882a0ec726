/*
 * Shows the lists of a DesignableObjectTreeViewInfo as a WinForms tree, with each item's children
 * nested under its node. An item node's Tag holds the item, and a section node's Tag holds the
 * section's list. LoadTree rebuilds the whole tree and subscribes to ListChanged of every list it
 * shows, so any change in those lists triggers a full rebuild, invoked on the UI thread when the
 * change comes from another thread. Selection changes go out through ObjectsSelected, while
 * OnObjectsSelectedExternally selects the node of an object chosen elsewhere without echoing it
 * back. BuildAddMenu fills the add menu with one entry per concrete data type, and each entry adds
 * a uniquely named variable to the first section's list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>
    /// A tree of designable objects: one branch per section of its TreeViewInfo (or the items at the top when section
    /// names are hidden), each item with its children below. It follows changes of the lists, reports the selection
    /// (ObjectsSelected) and double clicks, and offers an "add" menu (also the tree's context menu) of the data types
    /// that can go into the first section when the tree shows variables or that section is the variable list of a
    /// provider users may change (a process's data schema).
    /// </summary>
    public class DesignableObjectTreeView : UserControl
    {
        private readonly TreeView _tree = new TreeView();
        private readonly ContextMenuStrip _addMenu = new ContextMenuStrip();
        /// <summary>
        /// Lists currently subscribed to, kept so LoadTree and Dispose can detach from them before
        /// resubscribing or going away.
        /// </summary>
        private readonly List<IDesignableObjectList> _watched = new List<IDesignableObjectList>();
        private DesignableObjectTreeViewInfo _treeViewInfo = new DesignableObjectTreeViewInfo();
        /// <summary>
        /// Set while the selection is changed in code, so TreeAfterSelect does not raise
        /// ObjectsSelected for that change.
        /// </summary>
        private bool _selectingExternally;

        public event EventHandler<DesignableObjectsSelectedEventArgs> ObjectsSelected;
        public event EventHandler<EventArgs> TreeDoubleClicked;

        public DesignableObjectTreeView()
        {
            _tree.Dock = DockStyle.Fill;
            // Keeps the selected node highlighted when the tree loses focus.
            _tree.HideSelection = false;
            _tree.ShowNodeToolTips = true;
            _tree.AfterSelect += TreeAfterSelect;
            _tree.NodeMouseDoubleClick += delegate { OnTreeDoubleClicked(); };
            Controls.Add(_tree);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDesignableObjectService DesignableObjectService { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DesignableObjectTreeViewInfo TreeViewInfo
        {
            get { return _treeViewInfo; }
            // Null is replaced by an empty info, so the other members never need a null check; the
            // tree is not rebuilt until LoadTree is called.
            set { _treeViewInfo = value ?? new DesignableObjectTreeViewInfo(); }
        }

        /// <summary>The menu of kinds of object the user can add (see the class summary).</summary>
        public ToolStripDropDown AddMenuDropDown { get { return _addMenu; } }

        public ReadOnlyCollection<IDesignableObject> SelectedDesignableObjects
        {
            get
            {
                // Holds at most one object because the tree has a single selection; a selected
                // section node gives an empty collection, since its Tag is a list.
                List<IDesignableObject> selected = new List<IDesignableObject>();
                if (_tree.SelectedNode != null && _tree.SelectedNode.Tag is IDesignableObject)
                {
                    selected.Add((IDesignableObject)_tree.SelectedNode.Tag);
                }
                return selected.AsReadOnly();
            }
        }

        /// <summary>Builds the tree from the sections again (and the add menu).</summary>
        public void LoadTree()
        {
            // Detaching first keeps the handler from being attached twice to the same list across
            // rebuilds.
            foreach (IDesignableObjectList list in _watched)
            {
                list.ListChanged -= ListChanged;
            }
            _watched.Clear();
            // BeginUpdate and EndUpdate suppress repainting during the rebuild, and the finally
            // block makes painting resume even if reading an item throws.
            _tree.BeginUpdate();
            try
            {
                _tree.Nodes.Clear();
                foreach (DesignableObjectTreeViewSection section in _treeViewInfo.Sections)
                {
                    TreeNodeCollection nodes = _tree.Nodes;
                    // With section names hidden, the items of all sections go straight to the top
                    // level of the tree.
                    if (_treeViewInfo.ShowSectionNames)
                    {
                        TreeNode sectionNode = _tree.Nodes.Add(section.Name);
                        sectionNode.Tag = section.List;
                        nodes = sectionNode.Nodes;
                    }
                    AddItems(nodes, section.List);
                }
                _tree.ExpandAll();
            }
            finally
            {
                _tree.EndUpdate();
            }
            BuildAddMenu();
        }

        private void AddItems(TreeNodeCollection nodes, IDesignableObjectList list)
        {
            // A null list is skipped without subscribing to it.
            if (list == null)
            {
                return;
            }
            _watched.Add(list);
            list.ListChanged += ListChanged;
            foreach (IDesignableObject item in list)
            {
                TreeNode node = nodes.Add(NodeText(item));
                node.Tag = item;
                IDataType typed = item as IDataType;
                // The tooltip needs at least two column names, used as the labels for the name and
                // for the type name.
                if (_treeViewInfo.ColumnNames.Count >= 2 && typed != null)
                {
                    node.ToolTipText = string.Format("{0}: {1}\n{2}: {3}", _treeViewInfo.ColumnNames[0], item.Name, _treeViewInfo.ColumnNames[1], typed.TypeName);
                }
                // Recursion goes through Children but skips a Children that is the very list being
                // shown, which would otherwise nest without end.
                if (item.Children != null && item.Children != list)
                {
                    AddItems(node.Nodes, item.Children);
                }
            }
        }

        private string NodeText(IDesignableObject item)
        {
            IDataType dataType = item as IDataType;
            // Only the Detail style appends the type, e.g. name Count with type name T shows as
            // "Count (T)".
            if (_treeViewInfo.Style == TreeViewStyle.Detail && dataType != null)
            {
                return string.Format("{0} ({1})", item.Name, dataType.TypeName);
            }
            return item.Name;
        }

        private void ListChanged(IDesignableObjectList changedList, DesignableObjectListChangedEventArgs args)
        {
            // Every change rebuilds the whole tree rather than patching nodes; the changed list
            // and the action are not used.
            if (InvokeRequired)
            {
                // BeginInvoke queues the rebuild on the UI thread and returns, so the thread that
                // raised the change does not wait for it.
                BeginInvoke(new MethodInvoker(LoadTree));
            }
            else
            {
                LoadTree();
            }
        }

        private void BuildAddMenu()
        {
            _addMenu.Items.Clear();
            // The context menu is detached first, so it stays off when one of the early returns
            // below is taken.
            _tree.ContextMenuStrip = null;
            if (_treeViewInfo.Sections.Count == 0)
            {
                return;
            }
            IDesignableObjectList target = _treeViewInfo.Sections[0].List;
            IDataProvider provider = target == null ? null : target.Parent as IDataProvider;
            // The menu is offered when the info asks for variables, or when the first section's
            // list belongs to a data provider whose IsUserModifiable is true; otherwise there is
            // no add menu.
            if ((_treeViewInfo.DataType & DesignableObjectCategories.Variable) == 0 && (provider == null || !provider.IsUserModifiable))
            {
                return;
            }
            _tree.ContextMenuStrip = _addMenu;
            // Data types are looked for only in the assembly that defines BaseDataType;
            // CustomDataType and classes without a parameterless constructor are left out.
            foreach (Type type in typeof(BaseDataType).Assembly.GetTypes())
            {
                if (type.IsSubclassOf(typeof(BaseDataType)) && !type.IsAbstract && type != typeof(CustomDataType) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    // Copied to a local inside the loop so each menu handler captures its own
                    // type.
                    Type dataTypeClass = type;
                    // A sample instance is created only to read its TypeName for the menu text.
                    BaseDataType sample = (BaseDataType)Activator.CreateInstance(dataTypeClass);
                    _addMenu.Items.Add(sample.TypeName, null, delegate { AddVariable(target, dataTypeClass); });
                }
            }
        }

        /// <summary>Adds a new variable of the type to the list, named after the type and numbered to be unique.</summary>
        private static void AddVariable(IDesignableObjectList target, Type dataTypeClass)
        {
            BaseDataType variable = (BaseDataType)Activator.CreateInstance(dataTypeClass);
            // Tries TypeName followed by 1, 2, 3 and so on until the list accepts the name, e.g.
            // with T1 and T2 taken, the new variable is named T3.
            for (int i = 1; ; i++)
            {
                string name = variable.TypeName + i;
                NameValidationError error;
                string message;
                if (target.IsValidName(name, out error, out message))
                {
                    variable.Name = name;
                    break;
                }
            }
            // When the list raises ListChanged on Add, the tree rebuilds and shows the new
            // variable.
            target.Add(variable);
        }

        private void TreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (_selectingExternally)
            {
                return;
            }
            EventHandler<DesignableObjectsSelectedEventArgs> handler = ObjectsSelected;
            if (handler != null)
            {
                handler(this, new DesignableObjectsSelectedEventArgs(SelectedDesignableObjects));
            }
        }

        /// <summary>Reports the double click; a handler may have edited the item (name), so the tree shows it again.</summary>
        private void OnTreeDoubleClicked()
        {
            EventHandler<EventArgs> handler = TreeDoubleClicked;
            if (handler != null)
            {
                // The item is read before the handler runs, because the handler may change the
                // tree or the selection.
                IDesignableObject item = _tree.SelectedNode == null ? null : _tree.SelectedNode.Tag as IDesignableObject;
                handler(this, EventArgs.Empty);
                // The rebuild replaces all nodes, so the item's new node is found by reference and
                // selected again; this selection does raise ObjectsSelected, since
                // _selectingExternally is not set.
                if (item != null && !IsDisposed)
                {
                    LoadTree();
                    _tree.SelectedNode = Find(_tree.Nodes, item);
                }
            }
        }

        /// <summary>Selects the node of the object another view selected (without reporting it back).</summary>
        public void OnObjectsSelectedExternally(object sender, DesignableObjectsSelectedEventArgs e)
        {
            // Ignores events this control raised itself, and any selection that is not exactly one
            // object.
            if (sender == this || e.SelectedDesignableObjects.Count != 1)
            {
                return;
            }
            // When the object is not in the tree, node is null and the current selection is
            // cleared.
            TreeNode node = Find(_tree.Nodes, e.SelectedDesignableObjects[0]);
            _selectingExternally = true;
            try
            {
                _tree.SelectedNode = node;
            }
            finally
            {
                _selectingExternally = false;
            }
        }

        private static TreeNode Find(TreeNodeCollection nodes, IDesignableObject item)
        {
            // Depth-first search that compares Tags by reference and returns the first match, or
            // null.
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == item)
                {
                    return node;
                }
                TreeNode found = Find(node.Nodes, item);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from the lists so they no longer call into a disposed control.
                foreach (IDesignableObjectList list in _watched)
                {
                    list.ListChanged -= ListChanged;
                }
                _watched.Clear();
                _addMenu.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
