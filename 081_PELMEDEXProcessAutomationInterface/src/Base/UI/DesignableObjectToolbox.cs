using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Base.UI
{
    /// <summary>
    /// A toolbox of kinds of designable objects: a list of their names and images. Activating an entry (double click or
    /// Enter) makes a new object of the kind (the kind asks the user for its name) and adds it to the list the context
    /// object holds for that kind.
    /// </summary>
    public class DesignableObjectToolbox : UserControl
    {
        private readonly ListView _list = new ListView();
        private readonly ImageList _images = new ImageList();
        private IDesignableObject _context;

        public DesignableObjectToolbox()
        {
            _list.Dock = DockStyle.Fill;
            _list.View = System.Windows.Forms.View.List;
            _list.SmallImageList = _images;
            _list.MultiSelect = false;
            _list.ItemActivate += delegate { CreateSelected(); };
            Controls.Add(_list);
        }

        /// <summary>The object new objects go into.</summary>
        public IDesignableObject ContextObject { get { return _context; } }

        public int Count { get { return _list.Items.Count; } }

        /// <summary>Shows the given kinds for the context object.</summary>
        protected void SetItems(IDesignableObject context, IEnumerable<IDesignableObjectDefinition> definitions)
        {
            _context = context;
            _list.BeginUpdate();
            try
            {
                _list.Items.Clear();
                _images.Images.Clear();
                foreach (IDesignableObjectDefinition definition in definitions)
                {
                    ListViewItem item = new ListViewItem(definition.DisplayTypeName);
                    item.Tag = definition;
                    item.ToolTipText = definition.DisplayTypeDescription;
                    if (definition.ImageContainer != null)
                    {
                        _images.Images.Add(definition.Id, definition.ImageContainer.Image16);
                        item.ImageKey = definition.Id;
                    }
                    _list.Items.Add(item);
                }
            }
            finally
            {
                _list.EndUpdate();
            }
        }

        private void CreateSelected()
        {
            if (!Enabled || _list.SelectedItems.Count != 1)
            {
                return;
            }
            Create(_list.SelectedItems[0].Tag as IDesignableObjectDefinition);
        }

        /// <summary>Makes a new object of the kind and adds it to the context's list for the kind; null when cancelled or impossible.</summary>
        public IDesignableObject Create(IDesignableObjectDefinition definition)
        {
            IProvideDesignableObjectListContainers holder = _context as IProvideDesignableObjectListContainers;
            IDesignableObjectList list = holder != null && definition != null ? holder.GetObjectListForContainer(definition) : null;
            if (list == null)
            {
                return null;
            }
            IDesignableObject created = definition.CreateInstanceFromDefinition(_context.TopParent, list);
            if (created != null)
            {
                list.Add(created);
            }
            return created;
        }
    }
}
