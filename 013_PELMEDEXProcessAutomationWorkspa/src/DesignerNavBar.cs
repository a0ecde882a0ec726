/*
 * Browser-style navigation over designable objects: a current item plus back and forward lists,
 * each entry a menu item whose Tag holds the object. Navigating pushes the current item onto the
 * back list, and moving through history shifts entries between the two lists in MoveItems. Every
 * entry made by CreateNavItem subscribes to its object's PropertyChanged so the text follows
 * renames, and entries dropped from the lists are unsubscribed. Navigation started here raises
 * ItemSelected; the public SetCurrentItem used by the host does not.
 */
using System;
using System.ComponentModel;
// using PELMEDEX.Cafe.Interface.Forms;  // binds nothing in the tree
// using PELMEDEX.Cafe.Interface.Viewlets.Commands;  // binds nothing in the tree
using PELMEDEX.ProcessAutomation.Interface;
using System.Windows.Forms;
using System.Collections.Generic;
using PELMEDEX.Cafe.Interface.Commands;
// using PELMEDEX.Cafe.Interface.Viewlets;  // binds nothing in the tree
using PELMEDEX.ProcessAutomation.Workspace.Properties;
using PELMEDEX.IceLib.ProcessAutomation;
// ReSharper disable TooManyArguments

namespace PELMEDEX.ProcessAutomation.Workspace {
    public class DesignerNavBar : UserControl {
        public DesignerNavBar() {
            InitializeComponent();
        }

        /// <summary>
        /// Null until the first SetCurrentItem; the home and schema handlers read its Tag.
        /// </summary>
        private ToolStripItem _currentItem;
        
        private static string GetDisplayName(IDesignableObject designableObject) {
            return string.Format("{0}: {1}", designableObject.Definition.DisplayTypeName, designableObject.Name);
        }
        
        private void OnSchemaButton(object sender, EventArgs e) {
            var designableObject = _currentItem.Tag as IDesignableObject;
            if (designableObject == null) {
                return;
            }        
            // Jumps to the top parent's local data provider taken as a designable object; the
            // button is enabled only when that differs from the current object.
            SetCurrentItem(CreateNavItem(designableObject.TopParent.LocalDataProvider as IDesignableObject), true);
        }

        private void OnHomeButton(object sender, EventArgs e) {
            var designableObject = _currentItem.Tag as IDesignableObject;
            if (designableObject == null) {
                return;
            }
            SetCurrentItem(CreateNavItem(designableObject.TopParent), true);
        }

        private void OnForwardItemSelected(object sender, ToolStripItemClickedEventArgs e) {
            MoveItems(_forwardButton, _backButton, e.ClickedItem);
        }

        private void OnBackItemSelected(object sender, ToolStripItemClickedEventArgs e) {
            MoveItems(_backButton, _forwardButton, e.ClickedItem);
        }

        /// <summary>
        /// Moves the current item and every entry in front of the clicked one onto the opposite
        /// list, then makes the clicked entry current. Example: back list [A,B,C], clicking C
        /// pushes the current item, then A, then B onto forward, so forward starts
        /// [B,A,current,...].
        /// </summary>
        private void MoveItems(ToolStripSplitButton from, ToolStripSplitButton to, ToolStripItem selectedItem) {
            to.DropDownItems.Insert(0, _currentItem);
            // Cleared so SetCurrentItem below neither pushes it onto the back list a second time
            // nor compares the clicked entry against it.
            _currentItem = null;
            var index = from.DropDownItems.IndexOf(selectedItem);

            for (; index > 0; --index) {
                var item = from.DropDownItems[0];
                from.DropDownItems.RemoveAt(0);
                to.DropDownItems.Insert(0, item);
            }

            // After the loop the clicked entry is first in the source list.
            var item2 = from.DropDownItems[0];
            from.DropDownItems.RemoveAt(0);

            SetCurrentItem(item2, true);
        }

        /// <summary>
        /// If the new item carries the same object as the current one (reference compare on Tag),
        /// nothing changes and the new item's extra subscription is removed, leaving the current
        /// item's one. Otherwise the current item goes to the front of the back list, and back
        /// entries for the new object are removed so it appears at most once among current and back
        /// items.
        /// </summary>
        private void SetCurrentItem(ToolStripItem newItem, bool notify) {
            if (_currentItem != null) {
                if (newItem.Tag == _currentItem.Tag) {
                    UnsubscribeNavItem(newItem);
                    return;
                }
                _backButton.DropDownItems.Insert(0, _currentItem);
            }

            _currentItem = newItem;

            for (var i = _backButton.DropDownItems.Count - 1; i >= 0; i--) {
                if (_backButton.DropDownItems[i].Tag == _currentItem.Tag) {
                    UnsubscribeNavItem(_backButton.DropDownItems[i]);
                    _backButton.DropDownItems.RemoveAt(i);
                }
            }

            // Refreshes enablement, default entry, size cap and visibility of both lists.
            UpdateDropDown(_backButton);
            UpdateDropDown(_forwardButton);

            var designableObject = newItem.Tag as IDesignableObject;
            if (designableObject == null) {
                return;
            }
            // Schema is disabled when the object is itself its top parent's local data provider;
            // home is disabled when the object is its own top parent.
            _schemaButton.Enabled = designableObject.TopParent.LocalDataProvider != designableObject;
            _homeButton.Enabled = designableObject.TopParent != designableObject;

            _title.Image = newItem.Image;
            _title.Text = GetDisplayName(designableObject);

            // notify is false for host-driven changes, so the host is not asked to show an object
            // it has just opened.
            if (notify && ItemSelected != null)
            {
                ItemSelected(designableObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// An empty list disables the button; otherwise clicking the button face uses the first,
        /// most recent entry. Lists are capped at 100 entries, dropping and unsubscribing the
        /// oldest, and only the first 15 are visible: with 120 entries, indices 100 to 119 are
        /// removed and 15 to 99 are kept but hidden.
        /// </summary>
        private void UpdateDropDown(ToolStripSplitButton button) {
            if (button.DropDownItems.Count == 0) {
                button.Enabled = false;
                return;
            }

            button.Enabled = true;
            button.DefaultItem = button.DropDownItems[0];

            while (button.DropDownItems.Count > 100) {
                var designableObject = button.DropDownItems[100].Tag as IDesignableObject;
                if (designableObject != null)
                {
                    designableObject.PropertyChanged -= DesignableObject_PropertyChanged;
                }
                button.DropDownItems.RemoveAt(100);
            }

            for (var i = 0; i < button.DropDownItems.Count; i++) {
                button.DropDownItems[i].Visible = (i < 15);
            }
        }

        /// <summary>
        /// Used when the host opens an object directly, which starts a new branch: forward history
        /// is cleared and unsubscribed, and ItemSelected is not raised.
        /// </summary>
        public void SetCurrentItem(IDesignableObject designableObject) {
            foreach (ToolStripItem item in _forwardButton.DropDownItems) {
                UnsubscribeNavItem(item);
            }
            _forwardButton.DropDownItems.Clear();
            SetCurrentItem(CreateNavItem(designableObject), false);
        }

        /// <summary>
        /// Each created item adds one PropertyChanged handler on its object, so any code that drops
        /// the item must call UnsubscribeNavItem.
        /// </summary>
        private ToolStripItem CreateNavItem(IDesignableObject designableObject) {
            var item = new ToolStripMenuItem();
            if (designableObject.Definition.ImageContainer != null) {
                item.Image = designableObject.Definition.ImageContainer.Image16;
            }
            item.Text = GetDisplayName(designableObject);
            item.Tag = designableObject;

            designableObject.PropertyChanged += DesignableObject_PropertyChanged;
            return item;
        }

        private void UnsubscribeNavItem(ToolStripItem item) {
            var designableObject = item.Tag as IDesignableObject;
            if (designableObject != null) {
                designableObject.PropertyChanged -= DesignableObject_PropertyChanged;
            }
        }

        /// <summary>
        /// Only Name changes matter; the first matching entry, searched in current, back, then
        /// forward order, gets the new display text, and the title follows when that entry is
        /// current.
        /// </summary>
        private void DesignableObject_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName != "Name") {
                return;
            }

            var designableObject = sender as IDesignableObject;
            
            var item = FindNavItem(designableObject);
            if (item == null) {
                return;
            }

            var text = GetDisplayName(designableObject);
            
            item.Text = text;
            if (item == this._currentItem) {
                _title.Text = text;
            }
        }

        private ToolStripItem FindNavItem(IDesignableObject designableObject) {
            if (designableObject == null) {
                return null;
            }
            if (_currentItem != null && _currentItem.Tag == designableObject) {
                return _currentItem;
            }
            foreach (ToolStripItem item in _backButton.DropDownItems)
            {
                if (item.Tag == designableObject)
                {
                    return item;
                }
            }
            foreach (ToolStripItem item in _forwardButton.DropDownItems)
            {
                if (item.Tag == designableObject)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Raised with the selected designable object as sender, not the nav bar.
        /// </summary>
        public event EventHandler ItemSelected;

        private IContainer components;
        private ToolStrip _toolstrip;
        private ToolStripLabel _title;
        private Panel panel1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripDropDownButton toolStripDropDownButton2;
        private ToolStripDropDownButton toolStripDropDownButton3;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem1;
        private ToolStripButton _schemaButton;
        private ToolStripMenuItem newToolStripMenuItem2;
        private ToolStripButton _homeButton;
        private ToolStripSplitButton _backButton;
        private ToolStripSplitButton _forwardButton;

        /// <summary>
        /// Removes the handler of every remaining entry so the designable objects no longer call
        /// into a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (_currentItem != null) {
                    UnsubscribeNavItem(_currentItem);
                }
                foreach (ToolStripItem item in _backButton.DropDownItems) {
                    UnsubscribeNavItem(item);
                }
                foreach (ToolStripItem item in _forwardButton.DropDownItems) {
                    UnsubscribeNavItem(item);
                }
            }
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Back and forward react to drop-down clicks, home and schema to plain clicks; layout and
        /// texts come from the resource file.
        /// </summary>
        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignerNavBar));
            _toolstrip = new ToolStrip();
            _backButton = new ToolStripSplitButton();
            _forwardButton = new ToolStripSplitButton();
            toolStripSeparator2 = new ToolStripSeparator();
            _title = new ToolStripLabel();
            toolStripSeparator1 = new ToolStripSeparator();
            _homeButton = new ToolStripButton();
            _schemaButton = new ToolStripButton();
            toolStripDropDownButton1 = new ToolStripDropDownButton();
            newToolStripMenuItem1 = new ToolStripMenuItem();
            toolStripDropDownButton3 = new ToolStripDropDownButton();
            newToolStripMenuItem2 = new ToolStripMenuItem();
            toolStripDropDownButton2 = new ToolStripDropDownButton();
            newToolStripMenuItem = new ToolStripMenuItem();
            panel1 = new Panel();
            _toolstrip.SuspendLayout();
            SuspendLayout();
            // 
            // _toolstrip
            // 
            _toolstrip.CanOverflow = false;
            _toolstrip.GripStyle = ToolStripGripStyle.Hidden;
            _toolstrip.Items.AddRange(new ToolStripItem[] {
            _backButton,
            _forwardButton,
            toolStripSeparator2,
            _title,
            toolStripSeparator1,
            _homeButton,
            _schemaButton,
            toolStripDropDownButton1,
            toolStripDropDownButton3,
            toolStripDropDownButton2});
            _toolstrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resources.ApplyResources(_toolstrip, "_toolstrip");
            _toolstrip.Name = "_toolstrip";
            // 
            // _backButton
            // 
            _backButton.Image = global::PELMEDEX.ProcessAutomation.Workspace.Properties.Resources.arrow_left_blue;
            resources.ApplyResources(_backButton, "_backButton");
            _backButton.Name = "_backButton";
            _backButton.DropDownItemClicked += OnBackItemSelected;
            // 
            // _forwardButton
            // 
            _forwardButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _forwardButton.Image = global::PELMEDEX.ProcessAutomation.Workspace.Properties.Resources.arrow_right_blue;
            resources.ApplyResources(_forwardButton, "_forwardButton");
            _forwardButton.Name = "_forwardButton";
            _forwardButton.DropDownItemClicked += OnForwardItemSelected;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // _title
            // 
            resources.ApplyResources(_title, "_title");
            _title.Name = "_title";
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // _homeButton
            // 
            _homeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _homeButton.Image = global::PELMEDEX.ProcessAutomation.Workspace.Properties.Resources.Home_3_16_n_p;
            resources.ApplyResources(_homeButton, "_homeButton");
            _homeButton.Name = "_homeButton";
            _homeButton.Click += OnHomeButton;
            // 
            // _schemaButton
            // 
            _schemaButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _schemaButton.Image = global::PELMEDEX.ProcessAutomation.Workspace.Properties.Resources.data;
            resources.ApplyResources(_schemaButton, "_schemaButton");
            _schemaButton.Name = "_schemaButton";
            _schemaButton.Click += OnSchemaButton;
            // 
            // toolStripDropDownButton1
            // 
            toolStripDropDownButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] {
            newToolStripMenuItem1});
            resources.ApplyResources(toolStripDropDownButton1, "toolStripDropDownButton1");
            toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            // 
            // newToolStripMenuItem1
            // 
            newToolStripMenuItem1.Name = "newToolStripMenuItem1";
            resources.ApplyResources(newToolStripMenuItem1, "newToolStripMenuItem1");
            // 
            // toolStripDropDownButton3
            // 
            toolStripDropDownButton3.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripDropDownButton3.DropDownItems.AddRange(new ToolStripItem[] {
            newToolStripMenuItem2});
            resources.ApplyResources(toolStripDropDownButton3, "toolStripDropDownButton3");
            toolStripDropDownButton3.Name = "toolStripDropDownButton3";
            // 
            // newToolStripMenuItem2
            // 
            newToolStripMenuItem2.Name = "newToolStripMenuItem2";
            resources.ApplyResources(newToolStripMenuItem2, "newToolStripMenuItem2");
            // 
            // toolStripDropDownButton2
            // 
            toolStripDropDownButton2.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripDropDownButton2.DropDownItems.AddRange(new ToolStripItem[] {
            newToolStripMenuItem});
            resources.ApplyResources(toolStripDropDownButton2, "toolStripDropDownButton2");
            toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            // 
            // newToolStripMenuItem
            // 
            newToolStripMenuItem.Name = "newToolStripMenuItem";
            resources.ApplyResources(newToolStripMenuItem, "newToolStripMenuItem");
            // 
            // panel1
            // 
            panel1.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // DesignerNavBar
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panel1);
            Controls.Add(_toolstrip);
            Name = "DesignerNavBar";
            _toolstrip.ResumeLayout(false);
            _toolstrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
