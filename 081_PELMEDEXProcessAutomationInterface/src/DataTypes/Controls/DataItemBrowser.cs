using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes.Controls
{
    /// <summary>
    /// A dialog to choose one variable of an object: a tree of its data providers and their variables (those the filter
    /// lets through; system variables only when they may be read). OK is enabled while a variable is selected.
    /// </summary>
    public class DataItemBrowser : Form
    {
        private readonly TreeView _tree = new TreeView();
        private readonly Button _ok = new Button();
        private readonly Button _cancel = new Button();

        /// <param name="source">The object whose variables are offered (its data providers, or its flow item's).</param>
        /// <param name="modifiers">What the variable will be used for; written variables exclude the read-only system ones.</param>
        /// <param name="showProviderNames">Group the variables under their providers' names.</param>
        /// <param name="expandAll">Open every group.</param>
        /// <param name="sortByName">Sort the variables by name.</param>
        /// <param name="selectedId">The id of the variable selected at first, or null.</param>
        /// <param name="filter">Which variables to offer, or null for all.</param>
        public DataItemBrowser(IDesignableObject source, DataItemModifiers modifiers, bool showProviderNames, bool expandAll, bool sortByName,
            string selectedId, Predicate<IDataType> filter)
        {
            Text = "Select a variable";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(360, 420);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            _tree.Dock = DockStyle.Fill;
            _tree.HideSelection = false;
            _tree.AfterSelect += delegate { _ok.Enabled = SelectedItem != null; };
            _tree.NodeMouseDoubleClick += delegate { if (SelectedItem != null) { DialogResult = DialogResult.OK; } };

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            _ok.Text = "OK";
            _ok.DialogResult = DialogResult.OK;
            _ok.Enabled = false;
            _ok.SetBounds(buttons.Width - 170, 8, 75, 23);
            _ok.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cancel.Text = "Cancel";
            _cancel.DialogResult = DialogResult.Cancel;
            _cancel.SetBounds(buttons.Width - 88, 8, 75, 23);
            _cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttons.Controls.Add(_ok);
            buttons.Controls.Add(_cancel);
            AcceptButton = _ok;
            CancelButton = _cancel;

            Controls.Add(_tree);
            Controls.Add(buttons);

            Fill(source, modifiers, showProviderNames, sortByName, selectedId, filter);
            if (expandAll)
            {
                _tree.ExpandAll();
            }
        }

        public static DataItemModifiers GetDataItemModifiers(bool readable, bool writable)
        {
            return (readable ? DataItemModifiers.Readable : DataItemModifiers.None) | (writable ? DataItemModifiers.Writable : DataItemModifiers.None);
        }

        /// <summary>The variable selected, or null.</summary>
        public IDataType SelectedItem
        {
            get { return _tree.SelectedNode != null ? _tree.SelectedNode.Tag as IDataType : null; }
        }

        private void Fill(IDesignableObject source, DataItemModifiers modifiers, bool showProviderNames, bool sortByName, string selectedId, Predicate<IDataType> filter)
        {
            IProvideDataProviders providers = source as IProvideDataProviders;
            if (providers == null && source != null)
            {
                providers = source.TopParent as IProvideDataProviders;
            }
            if (providers == null)
            {
                return;
            }
            foreach (IDataProvider provider in providers.DataProviders)
            {
                List<IDataType> variables = new List<IDataType>();
                foreach (IDesignableObject item in provider.DataList)
                {
                    IDataType variable = item as IDataType;
                    if (variable == null || (filter != null && !filter(variable)))
                    {
                        continue;
                    }
                    if (variable.IsReadOnly && (modifiers & DataItemModifiers.Writable) != 0)
                    {
                        continue;
                    }
                    variables.Add(variable);
                }
                if (sortByName)
                {
                    variables.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));
                }
                TreeNodeCollection nodes = _tree.Nodes;
                if (showProviderNames && variables.Count > 0)
                {
                    nodes = _tree.Nodes.Add(provider.DataProviderName).Nodes;
                }
                foreach (IDataType variable in variables)
                {
                    TreeNode node = nodes.Add(string.Format("{0} ({1})", variable.Name, variable.TypeName));
                    node.Tag = variable;
                    if (variable.Id == selectedId)
                    {
                        _tree.SelectedNode = node;
                    }
                }
            }
        }
    }
}
