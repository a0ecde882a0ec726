/*
 * Builds the directory context menus that collect menu sections from handlers. MainDirectoryMenu
 * adds the given actions, then an edit handler, then every handler the plug-in manager supplies.
 * It wires each one to itself and, on every opening, asks all of them to update. It cancels the
 * opening when nothing would be visible. FullDirectoryMenu adds a status banner for the selected
 * contact in agent and quick directories, and draws with a custom renderer.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;

using Localization=PELMEDEX.ThinClient.Directory.Localization;

namespace PELMEDEX.ThinClient.Directory
{
	public class MainDirectoryMenu : DirectoryMenuBase
	{
		protected ArrayList ParentMenuHandlers;
		public MainDirectoryMenu(IContainedDirectoryControl directorycontrol, ActionCollection actions) : base(directorycontrol)
		{
			ParentMenuHandlers = new ArrayList();
            Actions.Add(actions);
            
            //And aContextMenuHandler for the actions separator and related menu items (if available)
            bool hasActions = actions != null && actions.Count > 0;
			ParentMenuHandlers.Add(new EditContextMenuHandler(hasActions));
			
			// and now get any others for all the other plug-ins
			ArrayList handlers = ThinClient.Plugins.PluginManager.Instance().GetObjectsByType(typeof(AContextMenuHandler));
			ParentMenuHandlers.AddRange(handlers);
			// and assign the parent menu then add the items
			foreach (AContextMenuHandler h in ParentMenuHandlers)
			{
				h.ParentMenu = this;
				h.AddItems();
			}
		}

		/// <summary>
		/// Handlers update first, so visibility reflects the current selection. If every item then
		/// ends up hidden, the opening is cancelled rather than showing an empty menu.
		/// </summary>
		protected override void OnOpening(CancelEventArgs e)
		{
			this.UpdateItems();
            if (this.AllItemsHidden(this.Items))
            {
                e.Cancel = true;
            }
            else
            {
                base.OnOpening(e);
            }
		}

        /// <summary>
        /// An item counts as shown when it is available, or when it holds a drop-down with at least
        /// one item shown at any depth. A null or empty collection counts as all hidden.
        /// </summary>
        private bool AllItemsHidden(ToolStripItemCollection items)
        {
            if (items != null)
            {
                foreach (ToolStripItem item in items)
                {
                    if (item.Available)
                    {
                        return false;
                    }

                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;

                    if (menuItem != null && 
                        menuItem.DropDownItems != null && 
                        menuItem.DropDownItems.Count > 0 &&
                        !this.AllItemsHidden(menuItem.DropDownItems))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

		protected void UpdateItems()
		{
			foreach (AContextMenuHandler h in ParentMenuHandlers)
			{
				h.Update();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (AContextMenuHandler h in ParentMenuHandlers)
				{
					h.Dispose();
				}

			}
			base.Dispose(disposing);
		}
	}

	public class FullDirectoryMenu : MainDirectoryMenu
	{
		private StatusBannerToolStripMenuItem _statusitem;
		private IContainedDirectoryControl _directoryControl;

		public FullDirectoryMenu(IContainedDirectoryControl directorycontrol, ActionCollection actions) : base(directorycontrol, actions)
		{
			this.Renderer = new CustomRenderer();
			this._directoryControl = directorycontrol;
		}

		protected override void OnOpening(CancelEventArgs e)
		{
			//remove status item from menu in case this is the second time the menu is opening
			//then it won't be added twice
			if (this.Items.Contains(_statusitem))
			{
				this.Items.Remove(_statusitem);
			}

			//pass back a descriptive name for the selected contact
            if (this.ShouldShowStatusItem && this.SelectedContact != null
                && !string.IsNullOrEmpty(this.SelectedContact.StatusUri))
            {
                _statusitem = new StatusBannerToolStripMenuItem(this.DirectoryControl, this.SelectedContact);
                this.Items.Insert(0, _statusitem);
            }

            // base.OnOpening runs MainDirectoryMenu.OnOpening, which updates the handlers again
            // and may cancel. The banner inserted above is among the items it checks.
            this.UpdateItems();

            base.OnOpening(e);
		}

        private bool ShouldShowStatusItem
        {
            // True only for directories in the Agent or Quick category; any missing link in the
            // chain gives false.
            get
            {
                return _directoryControl != null && _directoryControl.ContactDirectory != null &&
                       _directoryControl.ContactDirectory.Metadata != null &&
                       (_directoryControl.ContactDirectory.Metadata.Category == IceLib.Directories.DirectoryMetadataCategory.Agent ||
                        _directoryControl.ContactDirectory.Metadata.Category == IceLib.Directories.DirectoryMetadataCategory.Quick);
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_statusitem!= null)
				{
					_statusitem.Dispose();
				}
                // The handlers in ParentMenuHandlers are disposed by base.Dispose, called below.
                this._directoryControl = null;
			}			
			base.Dispose(disposing);
		}
	}
}
