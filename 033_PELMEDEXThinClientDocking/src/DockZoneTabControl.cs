using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Common.Win32;
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace PELMEDEX.ThinClient.Docking
{
    /// <summary>
    /// Summary description for DockZone.
    /// </summary>
    public class DockZoneTabControl : DockZone
    {
        #region Member constants
        /// <summary>
        /// Index into s_tabImageList, which holds the single 16x16 input icon.
        /// </summary>
        private const int SELECTED_TAB_IMAGE_INDEX = 0;
        #endregion

        #region Static Image objects
        // caching of static resources to reduce processor load performing drag and drop operations
        static private Bitmap s_imageTabPageDockMiddle = null;                            // used when drag'ing a tab page
        static private ImageList s_tabImageList = null;
        #endregion

        #region Static Constructor
        /// <summary>
        /// Loads the shared images once per process. On failure the error is traced and the statics
        /// stay null, so tabs get no input icon and the drag button image is null.
        /// </summary>
        static DockZoneTabControl()
        {
            using (ScopeTrace st = TraceTopics.Docking.scope("DockZoneTabControl (static ctor)"))
            {
                try
                {
                    TraceTopics.Docking.status("Getting executing assembly pointer.");

                    /// get a reference to the assembly
                    Assembly assembleRef = Assembly.GetExecutingAssembly();

                    TraceTopics.Docking.status("Creating dock middle bitmap for use in drag operations.");

                    s_imageTabPageDockMiddle = new Bitmap(assembleRef.GetManifestResourceStream(DockArrowForm.s_assemblyResourceNamespacePrefix + "Std_DockMiddle.bmp"));

                    TraceTopics.Docking.status("Creating tab with input arrow icon.");

                    Icon tabWithInputIcon = new Icon(assembleRef.GetManifestResourceStream(DockArrowForm.s_assemblyResourceNamespacePrefix + "TabWithInput.ico"));
                    // The list holds 16x16 images, so the small size is taken from the larger icon
                    // before that icon is disposed.
                    Icon tabWithInputIconSmall = new Icon(tabWithInputIcon, 16, 16);

                    TraceTopics.Docking.status("Adding icon to image list.");

                    s_tabImageList = new ImageList();
                    s_tabImageList.ColorDepth = ColorDepth.Depth32Bit;
                    s_tabImageList.ImageSize = new Size(16, 16);
                    s_tabImageList.Images.Add(tabWithInputIconSmall);

                    tabWithInputIcon.Dispose();
                }
                catch (Exception exc)
                {
                    TraceTopics.Docking.exception(exc, "Exception caught in DockZoneTabControl static constructor.");
                }
            }
        }
        #endregion

        #region Member variables
        private string m_DragHoverTimerLock = string.Empty;
        // timer that's used to determine if the mouse hasn't moved and we're dragging, which will be an indication
        // to switch to the tab that is being hovered over (if that tab isn't the active tab).
        private System.Threading.Timer m_dragHoverTimer = null;

        // drag hover support
        private Point m_dragHoverStartPoint = Point.Empty;
        private DragEventArgs m_hoverDragEventArgs = null;
        private bool m_bDragHoverTimerStarted = false;

        // docking panel mouse up hooked
        private bool m_bDockingPanelMouseUpHooked = false;

        // protected variables
        private DockTabControl m_dockTabControl = null;
        private bool m_bShowIconForTabWithInput = false;
        private TabAlignment m_tabAlignment = TabAlignment.Top;
        private int m_dragHoverCounter = 0;
        private bool m_bIsEntered = false;
        #endregion

        /// <summary>
        /// ctor
        /// </summary>
        public DockZoneTabControl()
        {
            using (ScopeTrace st = TraceTopics.Docking.scope("DockZoneTabControl (ctor)"))
            {
                // OnBeforeDockTabControlProcessing and OnAfterDockTabControlProcessing let derived
                // zones run code before the tab control exists and after all its handlers are
                // hooked.
                OnBeforeDockTabControlProcessing();

                // create a tab control
                m_dockTabControl = new DockTabControl();

                if (m_dockTabControl != null)
                {
                    // initialize it
                    m_dockTabControl.Dock = DockStyle.Fill;
                    m_dockTabControl.AllowDrop = true;

                    // set the reference of this tab control to itself
                    m_dockTabControl.ParentDockZone = this;

                    // add it as a child of the docking panel
                    DockingPanel.Controls.Add(m_dockTabControl);

                    // setup event handlers
                    m_dockTabControl.DragDrop += new DragEventHandler(DockTabControl_DragDrop);
                    m_dockTabControl.DragOver += new DragEventHandler(DockTabControl_DragOver);
                    m_dockTabControl.DragEnter += new DragEventHandler(DockTabControl_DragEnter);
                    m_dockTabControl.DragLeave += new EventHandler(DockTabControl_DragLeave);
                    m_dockTabControl.MouseDown += new MouseEventHandler(m_dockTabControl_MouseDown);
                    m_dockTabControl.MouseUp += new MouseEventHandler(m_dockTabControl_MouseUp);
                    m_dockTabControl.MouseMove += new MouseEventHandler(m_dockTabControl_MouseMove);
                    m_dockTabControl.KeyUp += new KeyEventHandler(m_dockTabControl_KeyUp);
                    m_dockTabControl.Enter += new EventHandler(m_dockTabControl_Enter);
                    m_dockTabControl.Leave += new EventHandler(m_dockTabControl_Leave);
                    m_dockTabControl.TabPagesCleared += new DockTabControl.TabPagesClearedDelegate(m_dockTabControl_TabPagesCleared);
                    m_dockTabControl.SelectedIndexChanged += new EventHandler(m_dockTabControl_SelectedIndexChanged);
                    m_dockTabControl.RightToLeftChanged += new EventHandler(m_dockTabControl_RightToLeftChanged);

                    try
                    {
                        TraceTopics.Docking.status("Attempting to set the image list for the tab control.");

                        // All zones share one ImageList; Cleanup detaches it before disposing the
                        // tab control.
                        m_dockTabControl.ImageList = s_tabImageList;
                    }
                    catch (Exception e)
                    {
                        TraceTopics.Docking.exception(e, "Exception caught setting the image list.");
                    }
                }

                // if we are listening for it, we want to hook the docking panels MouseUp 
                // event handler to handle showing a context menu if the user right clicks
                // outside the tab control in the panel.
                DockingPanel.MouseUp += new MouseEventHandler(DockingPanel_MouseUp);
                m_bDockingPanelMouseUpHooked = true;

                OnAfterDockTabControlProcessing();

                UpdateTabDockZoneUI();

                // The timer is created disabled (Infinite due time and period). It only runs
                // between StartDragHoverTimer and StopDragHoverTimer.
                m_dragHoverTimer = new System.Threading.Timer(new TimerCallback(m_dragHoverTimer_Elapsed), null, Timeout.Infinite, Timeout.Infinite);
            }
        }

        #region Updates the tab zone ui
        public virtual bool ShowIconForTabWithInput
        {
            get { return m_bShowIconForTabWithInput; }
            set
            {
                if (value != m_bShowIconForTabWithInput)
                {
                    m_bShowIconForTabWithInput = value;

                    UpdateTabDockZoneUI();
                }
            }
        }

        public TabAlignment ZoneTabAlignment
        {
            get { return m_tabAlignment; }
            set
            {
                if (m_tabAlignment != value)
                {
                    m_tabAlignment = value;

                    UpdateTabDockZoneUI();
                }
            }
        }

        /// <summary>
        /// Syncs the tab alignment and the input icon. A tab shows the icon only when
        /// ShowIconForTabWithInput is set, focus is inside the tab control and it is the selected
        /// tab; every other tab shows no image. Properties are written only on change to avoid
        /// repaints.
        /// </summary>
        public void UpdateTabDockZoneUI()
        {
            if (m_dockTabControl != null)
            {
                if (m_dockTabControl.Alignment != m_tabAlignment)
                {
                    m_dockTabControl.Alignment = m_tabAlignment;
                }

                bool bShowAsSelected = ShowIconForTabWithInput;

                for (int i = 0; i < m_dockTabControl.TabPages.Count; i++)
                {
                    if (!bShowAsSelected || !m_bIsEntered || m_dockTabControl.SelectedIndex != i) // index: Mono's SelectedTab throws while a tab is being removed
                    {
                        if (m_dockTabControl.TabPages[i].ImageIndex != -1)
                        {
                            m_dockTabControl.TabPages[i].ImageIndex = -1;
                        }
                    }
                    else
                    {
                        if (m_dockTabControl.TabPages[i].ImageIndex != SELECTED_TAB_IMAGE_INDEX)
                        {
                            // Set the selected tab page image index.
                            m_dockTabControl.TabPages[i].ImageIndex = SELECTED_TAB_IMAGE_INDEX;
                        }
                    }
                }
            }
        }

        public virtual void OnBeforeDockTabControlProcessing()
        {
        }

        public virtual void OnAfterDockTabControlProcessing()
        {
        }

        public override bool DockZoneContentsSupportsDragDrop(ref Image ButtonImageToUse)
        {
            bool bRC = m_dockTabControl != null;

            if(bRC)
            {
                ButtonImageToUse = s_imageTabPageDockMiddle;
            }

            return bRC;
        }

        public override bool ActivateDockZoneItem(int index)
        {
            if(m_dockTabControl == null)
            {
                return false;
            }

            // Out-of-range indexes leave the selection unchanged and return false.
            if(index >= 0 && index < m_dockTabControl.TabPages.Count)
            {
                m_dockTabControl.SelectedIndex = index;
                m_dockTabControl.Focus();
                return true;
            }

            return false;
        }
        public override Control SelectedDockZoneItem
        {
            get
            {
                if(m_dockTabControl == null)
                {
                    return null;
                }

                return m_dockTabControl.SelectedTab;
            }
        }
        public override bool RemoveDockZoneItem(Control DockItemToRemove, bool AttemptToDeleteRemovedObjects, ref int ItemsRemovedCount)
        {
            bool bRC = false;

            try
            {
                if(m_dockTabControl != null && DockItemToRemove != null)
                {
                    DockTabPage dtp = DockItemToRemove as DockTabPage;

                    if(dtp != null && RemoveDockTabPage(dtp, AttemptToDeleteRemovedObjects, false))
                    {
                        ItemsRemovedCount++;
                    }
                }

                // True means the call did not throw, whether or not a page was removed; the count
                // is raised only when one was.
                bRC = true;
            }
            catch(Exception e)
            {
                TraceTopics.Docking.exception(e, "Exception caught in RemoveDockZoneItem.");
            }

            return bRC;
        }

        /// <summary>
        /// Returns null unless implemented by derived object.
        /// </summary>
        public virtual ContextMenu ContextMenuForTabControl
        {
            get { return null; }
        }

        public override int RemoveDockZoneItemsForTag(object ItemTag, bool AttemptToDeleteRemovedObjects)
        {
            int iRC = 0;

            if(m_dockTabControl != null)
            {
                // work in reverse
                for(int i = m_dockTabControl.TabPages.Count - 1; i >= 0; i--)
                {
                    if(m_dockTabControl.TabPages[i].Tag == ItemTag)
                    {
                        DockTabPage dtp = m_dockTabControl.TabPages[i] as DockTabPage;

                        if(dtp != null && RemoveDockTabPage(dtp, AttemptToDeleteRemovedObjects, false))
                        {
                            iRC++;
                        }
                    }
                }
            }

            return iRC;
        }
        public override Control GetNewDockZoneItem()
        {
            DockTabPage dtp = GetNewDockTabPage();

            if(dtp != null)
            {
                AddDockTabPage(dtp);
            }

            return dtp;
        }

        /// <summary>
        /// Moves the dragged page from its old zone into this one. The old zone removes it with
        /// updates suppressed, and UpdateDocks is called on it only after the page has been added
        /// here and the old zone is empty.
        /// </summary>
        public override void AppendDockZoneItemToDockZone(object sender, DragEventArgs e, bool ActivateItem)
        {
            DockTabPage dockTabPage = e.Data.GetData(DockCore.TAB_DATA_ID) as DockTabPage;

            if(dockTabPage != null)
            {
                // get the dock area
                DockArea dockArea = DockCore.GetDockArea(DockingPanel);

                // remove it from the old tab control
                DockZoneTabControl dzt = dockTabPage.ParentDockZone as DockZoneTabControl;

                if(dzt != null)
                {
                    // The old zone suppresses updates so that it does not refresh its docks while
                    // the page is between zones.
                    dzt.RemoveDockTabPage(dockTabPage, false, true);
                }

                // add it to our collection. The add will add it to the dock tab control.
                AddDockTabPage(dockTabPage);

                UpdateTabDockZoneUI();

                // if the other dock zone is empty, hide its docks
                if(dzt != null && dzt.GetDockZoneItemCount() == 0)
                {
                    dzt.TabControlTabPagesCleared();
                }

                if(ActivateItem && m_dockTabControl != null)
                {
                    // set the tab to be the selected tab
                    m_dockTabControl.SelectedTab = dockTabPage;

                    dockTabPage.Focus();
                }
            }
        }

        /// <summary>
        /// GetNewDockTabPage
        /// </summary>
        /// <returns></returns>
        protected virtual DockTabPage GetNewDockTabPage()
        {
            DockTabPage dtp = new DockTabPage();

            return dtp;
        }

        public override int GetDockZoneItemCount()
        {
            if(m_dockTabControl != null && m_dockTabControl.TabPages != null)
            {
                return m_dockTabControl.TabPages.Count;
            }

            return 0;
        }
        public DockTabControl DockingTabControl
        {
            get { return m_dockTabControl; }
        }

        public override Control DockZoneItemAtIndex(int index)
        {
            if(m_dockTabControl != null &&
               index >= 0 &&
               m_dockTabControl.TabPages.Count > index)
            {
                return m_dockTabControl.TabPages[index];
            }

            return null;
        }
        private void SetUpTabControlEventHandlers()
        {
            if(m_dockTabControl != null)
            {
            }
        }
        public override bool IsDockLayout
        {
            get { return false; }
        }
        public override bool IsDockZone
        {
            get { return true; }
        }
        #endregion

        #region Event handlers
        private void DockTabControl_DragDrop(object sender, DragEventArgs e)
        {
            VerifyDrag(sender, e);

            // None here means the drag is not a tab move that this zone accepts. The drop is
            // passed to the page under the cursor so that page can take other data, and only a tab
            // move reorders or adopts pages.
            if(e.Effect == DragDropEffects.None)
            {
                DockTabPage dtp = GetDockTabPageForDrag(e);

                if(dtp != null)
                {
                    dtp.ItemDragDrop(sender, e);
                }
            }
            else
            {
                ProcessDragDrop(sender, e);
            }
        }

        /// <summary>
        /// Inserts a page at PageIndex by taking trailing pages off and adding them back, since the
        /// TabPages collection is used only through Remove, Clear and AddRange here. For A,B,C,D
        /// with PageIndex 2 and page X, D and C are removed, the copy [A,B,C,D] is cut to [C,D], X
        /// goes in front giving [X,C,D], and AddRange yields A,B,X,C,D.
        /// </summary>
        private bool InsertDockTabPageAtIndex(TabPage page, int PageIndex, bool SelectPage)
        {
            if(m_dockTabControl == null || m_dockTabControl.TabPages == null)
            {
                return false;
            }

            try
            {
                /// NOTE: m_dockTabControl.Visible seems to be false the first time we get in to this method...
                using (ControlRedrawLock redraw_lock = new ControlRedrawLock(DockCore.GetDockArea(DockingPanel)))
                {
                    // A page already in the control is left where it is, and only the optional
                    // selection is applied.
                    if (!m_dockTabControl.TabPages.Contains(page))
                    {
                        /// Copy the tab pages. Remove the ones at the PageIndex, and any after,
                        /// then insert, then add back the ones that we removed.
                        System.Collections.ArrayList al = new System.Collections.ArrayList(m_dockTabControl.TabPages);

                        // With PageIndex 0 or -1, every page is cleared. For 0 the loop below
                        // removes nothing and X is put first. For -1 X is put last, so all pages
                        // are added back with X appended.
                        if (PageIndex > 0)
                        {
                            // remove starting at last
                            int i = al.Count - 1;

                            for (; i >= PageIndex; i--)
                            {
                                m_dockTabControl.TabPages.Remove(al[i] as TabPage);
                            }
                        }
                        else
                        {
                            m_dockTabControl.TabPages.Clear();
                        }

                        // the ArrayList that we are removing from the start should be the same collection
                        // we are adding after, so add the correct page to the end.

                        // remove from the array before pageindex
                        for (int i = 0; i < PageIndex; i++)
                        {
                            al.RemoveAt(0);
                        }

                        // -1 is an append
                        if (PageIndex == -1)
                        {
                            al.Add(page);
                        }
                        else
                        {
                            // an insert, y0.
                            al.Insert(0, page);
                        }

                        // add back the range.
                        m_dockTabControl.TabPages.AddRange(al.ToArray(typeof(TabPage)) as TabPage[]);
                    }

                    if (SelectPage && m_dockTabControl.TabPages.Contains(page))
                    {
                        m_dockTabControl.SelectedTab = page;
                    }
                }
            }
            catch(Exception e)
            {
                // Any failure while removing or re-adding pages is traced and not rethrown, so the
                // control can be left with only the pages that were re-added.
                TraceTopics.Docking.exception(e, "Exception caught inserting dock tab page at index {} ( An index <0 is ok.  It indicates an append. )", PageIndex);
            }

            // The result compares the page's final position with PageIndex. An index outside the
            // collection throws inside the try, is traced, and shows up as a mismatch here.
            return m_dockTabControl.TabPages.IndexOf(page) == PageIndex;
        }

        public override void BeginDragOperation()
        {
            base.BeginDragOperation();
        }

        public override void UpdateDragOperation(DockArea DockAreaForDragOperation, bool MouseInDockAreaRect, bool FirstUpdate)
        {
            if(MouseInDockAreaRect)
            {
                UpdateDockArrows(DockAreaForDragOperation, FirstUpdate);
            }
            else
            {
                if(DockAreaForDragOperation != null)
                {
                    DockArrowForm daf = DockAreaForDragOperation.DragDropArrowForm;

                    if(daf != null)
                    {
                        if(daf.Visible)
                        {
                            daf.Visible = false;
                        }
                    }
                }
            }
        }
        public override void EndDragOperation()
        {
            base.EndDragOperation();

            // cleanup
            CleanupDragDropStatusOnTabPages();
        }

        private void CleanupDragDropStatusOnTabPages()
        {
            if(m_dockTabControl != null && m_dockTabControl.TabPages != null)
            {
                // querying is way faster than redrawing the tab control.

                bool bNeedRepaint = false;

                for(int i = 0; i < m_dockTabControl.TabPages.Count; i++)
                {
                    DockTabPage dtp = m_dockTabControl.TabPages[i] as DockTabPage;

                    if(dtp != null)
                    {
                        if(dtp.IsHighlighted)
                        {
                            bNeedRepaint = true;
                        }

                        dtp.IsHighlighted = false;
                    }
                }

                if(bNeedRepaint)
                {
                    m_dockTabControl.Refresh();
                }
            }
        }
        private void Cleanup()
        {
            // NOTE: we don't dispose model dock zones because they don't have any
            // UI elements. The actual dock zone objects are cleaned up at the appropriate place.
            /// See  DockArea.CleanupUIDockItem (whacky name also)

            if(m_dockTabControl != null)
            {
                m_dockTabControl.DragDrop -= new DragEventHandler(DockTabControl_DragDrop);
                m_dockTabControl.DragOver -= new DragEventHandler(DockTabControl_DragOver);
                m_dockTabControl.DragEnter -= new DragEventHandler(DockTabControl_DragEnter);
                m_dockTabControl.DragLeave -= new EventHandler(DockTabControl_DragLeave);
                m_dockTabControl.MouseDown -= new MouseEventHandler(m_dockTabControl_MouseDown);
                m_dockTabControl.MouseUp -= new MouseEventHandler(m_dockTabControl_MouseUp);
                m_dockTabControl.MouseMove -= new MouseEventHandler(m_dockTabControl_MouseMove);
                m_dockTabControl.KeyUp -= new KeyEventHandler(m_dockTabControl_KeyUp);

                m_dockTabControl.TabPagesCleared -= new DockTabControl.TabPagesClearedDelegate(m_dockTabControl_TabPagesCleared);

                m_dockTabControl.Enter -= new EventHandler(m_dockTabControl_Enter);
                m_dockTabControl.Leave -= new EventHandler(m_dockTabControl_Leave);
                m_dockTabControl.TabPagesCleared -= new DockTabControl.TabPagesClearedDelegate(m_dockTabControl_TabPagesCleared);
                m_dockTabControl.SelectedIndexChanged -= new EventHandler(m_dockTabControl_SelectedIndexChanged);

                // we don't use new images; only once ImageList, so detach it so the disposal here won't
                // cause a crash later. ILs are only disposed once.
                m_dockTabControl.ImageList = null;

                m_dockTabControl.Dispose();
                m_dockTabControl = null;
            }

            if(m_bDockingPanelMouseUpHooked && DockingPanel != null)
            {
                DockingPanel.MouseUp -= new MouseEventHandler(DockingPanel_MouseUp);

                m_bDockingPanelMouseUpHooked = false;
            }
        }

        public override void InternalClear()
        {
            Cleanup();

            base.InternalClear();
        }

        public override void Dispose()
        {
            Cleanup();

            base.Dispose();
        }
        
        public override bool IsActive
        {
            get
            {
                // if we own the focus, or if we are entered, we are 'active'.
                return m_bIsEntered || base.IsActive;
            }
        }
        #endregion

        #region Mouse Event Hooks
        private void m_dockTabControl_MouseDown(object sender, MouseEventArgs e)
        {
            // record the start of the drag operation when the user first clicks. When the user
            // moves >5 pixels with the left button down (see TabMouseMove, we can begin the drag
            // operation.
            if(e.Button == MouseButtons.Left)
            {
                _pointDragStart.X = e.X;
                _pointDragStart.Y = e.Y;
            }
            else
            {
                // new feature to allow right click to bring an item into selection if it isn't currently selected.
                if(e.Button == MouseButtons.Right && m_dockTabControl != null)
                {
                    TabPage tabPageToSelect = GetTabPage(new Point(e.X, e.Y));

                    if(tabPageToSelect != null)
                    {
                        m_dockTabControl.SelectedTab = tabPageToSelect;
                    }
                }
            }

        }

        /// <summary>
        /// GetTabPage( Point )
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private TabPage GetTabPage(Point point)
        {
            TabPage tabPage = null;

            if(m_dockTabControl != null && m_dockTabControl.TabPages != null)
            {
                for(int i = 0; i < m_dockTabControl.TabPages.Count; i++)
                {
                    if(m_dockTabControl.GetTabRect(i).Contains(point))
                    {
                        tabPage = m_dockTabControl.TabPages[i];
                        break;
                    }
                }
            }

            return tabPage;
        }
        private void ProcessMouseUpForTabControl(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if(e == null || m_dockTabControl == null)
            {
                return;
            }

            try
            {
                if(e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    // don't show the pop-up if we right-clicked a tab page; we want the tab page to show it.

                    if(m_dockTabControl.ClientRectangle.Contains(new Point(e.X, e.Y)))
                    {
                        System.Windows.Forms.ContextMenu ctx = ContextMenuForTabControl;

                        if(ctx != null)
                        {
                            // show the context menu
                            ctx.Show(sender as Control, new Point(e.X, e.Y));
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                TraceTopics.Docking.exception(ex, "Exception caught in ProcessMouseUpForTabControl");
            }
        }

        private void m_dockTabControl_MouseUp(object sender, MouseEventArgs e)
        {
            // reset starter
            if(e.Button == MouseButtons.Left)
            {
                // Clearing the start on left-button release stops a later move without the button
                // from starting a drag.
                _pointDragStart = Point.Empty;
            }
            else
            {
                // All non-left buttons go here, but only a right-button release shows the menu.
                ProcessMouseUpForTabControl(sender, e);
            }
        }

        private void m_dockTabControl_MouseMove(object sender, MouseEventArgs e)
        {
            if(_pointDragStart.IsEmpty)
            {
                return;
            }

            if(m_dockTabControl == null)
            {
                return;
            }

            // A drag starts once the mouse moves more than 5 pixels on either axis from the
            // left-button press point. Clearing the start point first makes sure one press begins
            // at most one drag.
            if(Math.Abs(_pointDragStart.X - e.X) > 5 ||
                Math.Abs(_pointDragStart.Y - e.Y) > 5)
            {
                // it's dragging time
                _pointDragStart = Point.Empty;

                // verify we have a dock area
                DockArea da = DockCore.GetDockArea(DockingPanel);

                if(da != null)
                {
                    DockTabPage dockTabPage = m_dockTabControl.SelectedTab as DockTabPage;

                    // begin the drag operation
                    if(dockTabPage != null && da.BeginDragOperation(m_dockTabControl.SelectedTab))
                    {
                        dockTabPage.IsHighlighted = true;

                        TraceTopics.Docking.status("Item can be dragged.");

                        DataObject doTabPage = new DataObject(DockCore.TAB_DATA_ID, m_dockTabControl.SelectedTab);

                        // DoDragDrop blocks until the drop or cancel completes. The code after it
                        // runs when the whole drag is over.
                        DockingPanel.DoDragDrop(doTabPage, DragDropEffects.Move);

                        // Drag and drop operation complete.
                        if(da.AmDragging)
                        {
                            // if we are hiding the dock arrow window, end the drag operation.
                            da.EndDragOperation();
                        }
                    }
                }
                else
                {
                    TraceTopics.Docking.error("No DockArea found to support drag / drop operation.");
                }
            }
        }

        /// <summary>
        /// The result is checked through Contains on the control after the add.
        /// </summary>
        public bool AddDockTabPage(DockTabPage PageToAdd)
        {
            if(PageToAdd != null && m_dockTabControl != null)
            {
                m_dockTabControl.TabPages.Add(PageToAdd);

                return m_dockTabControl.Contains(PageToAdd);
            }

            return false;
        }

        /// <summary>
        /// Returns true only if this control held the page. With AttemptToDeleteRemovedObjects, the
        /// page is also disposed and any dispose error is traced. Unless updates are suppressed,
        /// removing the last page makes the dock area update its docks.
        /// </summary>
        public bool RemoveDockTabPage(DockTabPage PageToRemove, bool AttemptToDeleteRemovedObjects, bool SuppressUpdates)
        {
            if(m_dockTabControl != null && m_dockTabControl.TabPages.Contains(PageToRemove))
            {
                // Mono's TabControl reads its stale SelectedIndex while it removes the selected last
                // page (focus moves to it inside Remove) and throws, so the first page, which Windows
                // selects after the removal, is selected before it.
                if(PageToRemove == m_dockTabControl.SelectedTab && m_dockTabControl.SelectedIndex > 0 && m_dockTabControl.SelectedIndex == m_dockTabControl.TabPages.Count - 1)
                {
                    m_dockTabControl.SelectedIndex = 0;
                }

                m_dockTabControl.TabPages.Remove(PageToRemove);

                // Option to delete page
                if(AttemptToDeleteRemovedObjects)
                {
                    try
                    {
                        PageToRemove.Dispose();
                    }
                    catch(Exception e)
                    {
                        TraceTopics.Docking.exception(e, "Exception caught when disposing tab page.");
                    }

                    PageToRemove = null;
                }

                // in case we just removed the last page...
                if(m_dockTabControl.TabPages.Count == 0 &&
                    !SuppressUpdates)
                {
                    TabControlTabPagesCleared();
                }

                return true;
            }

            return false;
        }

        #endregion

        #region Drag, Drop Handling

        /// <summary>
        /// Moves the item between dock areas, if it exists in one of our models.
        /// </summary>
        /// <param name="droppedTarget"></param>
        /// <param name="e"></param>
        public override void VerifyDrag(object droppedTarget, DragEventArgs e)
        {
            DockTabPage dtpBeingDragged = null;

            VerifyDrag(droppedTarget, e, out dtpBeingDragged);
        }

        /// <summary>
        /// Sets e.Effect for a tab drag and returns the dragged page, or null. A page is accepted
        /// only when it carries TAB_DATA_ID data, belongs to this zone's dock area while that area
        /// is dragging, and the cursor is inside the tab control's client rectangle. Move is the
        /// only effect ever granted.
        /// </summary>
        public void VerifyDrag(object droppedTarget, DragEventArgs e, out DockTabPage PageBeingDragged)
        {
            /// get the page being dragged - we know it's a tab page because we set the DataObject with a tab page.
            PageBeingDragged = e.Data.GetData(DockCore.TAB_DATA_ID) as DockTabPage;

            // verify the page being dragged's dock area is our area, and a drag/drop operation is underway
            if(PageBeingDragged != null)
            {
                DockArea da = DockCore.GetDockArea(DockingPanel);

                // Pages from a different dock area are rejected, so tabs move only within one
                // area's zones.
                if(PageBeingDragged.ParentDockZone.GetDockArea() != da ||
                    !da.AmDragging)
                {
                    PageBeingDragged = null;
                }
            }

            // if the mouse position isn't in the tab control area, it can't be dragged!
            if(PageBeingDragged != null)
            {
                // Cursor.Position is used instead of e.X and e.Y; both are screen coordinates
                // converted to the tab control's client space.
                if(!m_dockTabControl.ClientRectangle.Contains(m_dockTabControl.PointToClient(Cursor.Position)))
                {
                    PageBeingDragged = null;
                }
            }

            if(PageBeingDragged != null && m_dockTabControl != null)
            {
                // setup effect. We allow moving moves only.
                DockTabPage dtp = m_dockTabControl.GetDockTabPage(e);

                // A target page with AllowDrag false blocks the drop. A null target means the
                // cursor is over empty tab-strip space.
                if(dtp == null || dtp.AllowDrag)
                {
                    if(m_dockTabControl.TabPages.Contains(PageBeingDragged))
                    {
                        if(dtp != null)
                        {
                            // Hovering a page over itself clears every highlight, but Move stays
                            // allowed; ProcessDragDrop then does nothing for that drop.
                            if(dtp == PageBeingDragged)
                            {
                                ResetDockTabPageHighlights();
                            }

                            e.Effect = DragDropEffects.Move;
                        }
                        else
                        {
                            /// the MouseMove in the DockTabControl will know if it should try and start a drag operation.
                            if(m_dockTabControl.TabPages[m_dockTabControl.TabPages.Count - 1] != PageBeingDragged)
                            {
                                e.Effect = DragDropEffects.Move;
                            }
                            else
                            {
                                e.Effect = DragDropEffects.None;
                            }
                        }
                    }
                    else
                    {
                        /// the MouseMove in the DockTabControl will know if it should try and start a drag operation.
                        if(PageBeingDragged != null)
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void MoveDockTabPageToIndex(DockTabPage PageToMove, int NewIndex, bool SelectPage)
        {
            if(m_dockTabControl == null || m_dockTabControl.TabPages == null)
            {
                return;
            }

            if(m_dockTabControl.TabPages.Contains(PageToMove))
            {
                // if the new index is the same as the current index, do nothing.
                int i = m_dockTabControl.TabPages.IndexOf(PageToMove);

                if(i != NewIndex)
                {
                    /// remove the item first
                    m_dockTabControl.TabPages.Remove(PageToMove);

                    /// insert the item at its new position in the collection.
                    InsertDockTabPageAtIndex(PageToMove, NewIndex, SelectPage);
                }
            }
        }

        /// <summary>
        /// Adds a temporary page before the indicated page.
        /// </summary>
        /// <param name="Page"></param>
        private void AddTemporaryPageBeforePage(DockTabPage Page)
        {
            // Keeps one highlighted placeholder tab directly before Page. Other highlighted pages
            // are removed, and a new placeholder with Page's caption is inserted only if none
            // already sits at index-1.
            if(m_dockTabControl == null || m_dockTabControl.TabPages == null)
            {
                return;
            }

            int iPageIndex = m_dockTabControl.TabPages.IndexOf(Page);
            bool bAlreadyHaveHighlightedPage = false;

            // we will always remove any extra, highlighted tab pages...
            for(int i = m_dockTabControl.TabPages.Count - 1; i >= 0; i--)
            {
                DockTabPage dtp = m_dockTabControl.TabPages[i] as DockTabPage;
                if(dtp.IsHighlighted)
                {
                    // remove it - we'll add it back later.
                    if(i != iPageIndex - 1)
                    {
                        m_dockTabControl.TabPages.RemoveAt(i);
                    }
                    else
                    {
                        bAlreadyHaveHighlightedPage = true;
                    }
                }
            }

            // Create a blank tab page if there are/were no other pages already
            // at our insertion index (index - 1)

            if(!bAlreadyHaveHighlightedPage)
            {
                DockTabPage dtpNew = new DockTabPage();
                dtpNew.IsHighlighted = true;
                dtpNew.Text = Page.Text;

                InsertDockTabPageAtIndex(dtpNew, iPageIndex, false);
            }
        }

        /// <summary>
        /// TabControlTabPagesCleared - this method updates the attached dock area, passing
        /// on the message that there are no tab pages.
        /// </summary>
        private void TabControlTabPagesCleared()
        {
            DockArea da = DockCore.GetDockArea(DockingPanel);

            if(da != null)
            {
                da.UpdateDocks();
            }
        }

        /// <summary>
        /// ResetDockTabPageHighlights
        /// </summary>
        private void ResetDockTabPageHighlights()
        {
            // Passing -1 matches no index, so every highlight is cleared.
            HighlightDockTabPage(-1);
        }

        /// <summary>
        /// HighlightDockTabPage( DockTabPage )
        /// </summary>
        /// <param name="PageToHighlight"></param>
        private void HighlightDockTabPage(DockTabPage PageToHighlight)
        {
            if(m_dockTabControl != null && m_dockTabControl.TabPages != null)
            {
                HighlightDockTabPage(m_dockTabControl.TabPages.IndexOf(PageToHighlight));
            }
        }

        /// <summary>
        /// HighlightDockTabPage( int )
        /// </summary>
        /// <param name="IndexToHighlight"></param>
        private void HighlightDockTabPage(int IndexToHighlight)
        {
            if(m_dockTabControl != null && m_dockTabControl.TabPages != null)
            {
                // turns on or off the caption color of the tab.
                bool bUpdatePageForHighlighting = false;

                for(int i = 0; i < m_dockTabControl.TabPages.Count; i++)
                {
                    DockTabPage dtp = m_dockTabControl.TabPages[i] as DockTabPage;

                    if(dtp != null)
                    {
                        if(i == IndexToHighlight)
                        {
                            if(!dtp.IsHighlighted)
                            {
                                dtp.IsHighlighted = true;

                                bUpdatePageForHighlighting = true;
                            }
                        }
                        else
                        {
                            if(dtp.IsHighlighted)
                            {
                                dtp.IsHighlighted = false;

                                bUpdatePageForHighlighting = true;
                            }
                        }
                    }

                    // The flag is never reset inside the loop, so once a change is found every
                    // later pass also refreshes the control.
                    if(bUpdatePageForHighlighting)
                    {
                        m_dockTabControl.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// m_dockTabControl_TabPagesCleared
        /// </summary>
        /// <param name="?"></param>
        private void m_dockTabControl_TabPagesCleared(DockTabControl TabControlWherePagesCleared)
        {
            TabControlTabPagesCleared();
            UpdateTabDockZoneUI();
        }

        #endregion

        #region XML Serialization
        /// <summary>
        /// Reads the TabPages element written by SaveToXMLCustom. It creates tabPageCount pages,
        /// then applies selectedIndex. A missing count creates no pages, and a missing or
        /// out-of-range index leaves the selection alone.
        /// </summary>
        protected override bool ConfigureFromXMLCustom(DockXmlTextReader xtr, DockArea DockAreaAddingTo)
        {
            // read the dock zone tabcontrol information
            bool bRC = base.ConfigureFromXMLCustom(xtr, DockAreaAddingTo);

            if(!bRC)
            {
                return bRC;
            }

            bool bAlreadyPositionedAtNextElement = false;

            xtr.ReadToNextStartElement("TabPages", ref bAlreadyPositionedAtNextElement);

            int iSelectedIndex = xtr.GetAttributeAsInt("selectedIndex", -1);
            int iTabPageCount = xtr.GetAttributeAsInt("tabPageCount", 0);

            TraceTopics.Docking.verbose("Synthesizing {} tab page(s) for the DockZoneTabControl", iTabPageCount);

            for(int i = 0; i < iTabPageCount; i++)
            {
                bool bReadingNewElementAlready = false;

                // read to the next "DockTabPage" start element.
                xtr.ReadToNextStartElement("DockTabPage", ref bReadingNewElementAlready);

                // We need to write the actual CLR type (i.e. this pre-dates the "base type" solution where we'll resolve the type in a design-time included file
                /// so we'll still need to add the type as well

                string sType = xtr.GetAttributeAsString("type", string.Empty);

                // can be overridden by derived classes.
                DockTabPage dtp = CreateDockTabPageFromCustomXML(xtr);

                // The virtual factory is tried first. A null result falls back to creating the
                // type named in the XML, and without a type name the page is skipped.
                if(dtp == null)
                {
                    if(sType.Length > 0)
                    {
                        dtp = DockCore.CreateInstanceFromType(sType) as DockTabPage;
                    }
                }

                if(dtp != null)
                {
                    // A page that fails to configure is not added and marks the load as failed,
                    // but the loop still moves on to the remaining pages.
                    if(!dtp.ConfigureDockTabPageFromXML(xtr, DockAreaAddingTo, this))
                    {
                        bRC = false;
                    }
                    else
                    {
                        if(!AddDockTabPage(dtp))
                        {
                            TraceTopics.Docking.error("Unable to add DockTabPage (index={}) to DockTabControl.", i);

                            bRC = false;
                        }
                    }
                }

                // prepare reader for next element... if we don't get to this special part of the
                // code to read through the rest of the element, we might have a problem...
                if(!bReadingNewElementAlready)
                {
                    xtr.ReadToNextEndElement("DockTabPage");
                }
            }

            // Fewer pages than the count are only traced here. Whether that is an error depends on
            // ErrorOutIfUnableToCreateTabPages.
            if(m_dockTabControl != null && m_dockTabControl.TabPages.Count != iTabPageCount)
            {
                TraceTopics.Docking.always("There are {} tab page(s) in the tab control.  We tried to create {} page(s).", m_dockTabControl.TabPages.Count, iTabPageCount);
            }

            // verify we should be expecting it - perhaps a tab page is valid, but we can
            // not understand it, which is ok, because we aren't gonna break every time
            // some new version comes around... but hopefully we can find a way to include
            // all assemblies for which the user wants to know about tab pages when they
            // are put in the xml...
            if(!bRC && !ErrorOutIfUnableToCreateTabPages)
            {
                TraceTopics.Docking.always("ErrorOutIfUnableToCreateTabPages returned false.  "
                    + "Resetting return value to true because class doesn't consider it an "
                    + "error if the dock tab pages cannot be created.");

                bRC = true;
            }

            // ignore tab page index for now.

            // set tab selection
            if(iSelectedIndex >= 0 && m_dockTabControl != null && iSelectedIndex < m_dockTabControl.TabPages.Count)
            {
                m_dockTabControl.SelectedIndex = iSelectedIndex;
            }

            // don't read to end, because we might not need to. It has to do with some of the tab
            // page setup. i.e. it could read past what we need for one item - could fail
            // in some scenarios...
            if(!bAlreadyPositionedAtNextElement)
            {
                xtr.ReadToNextEndElement("TabPages");
            }

            return bRC;
        }

        public virtual bool ErrorOutIfUnableToCreateTabPages
        {
            get { return true; }
        }

        public virtual DockTabPage CreateDockTabPageFromCustomXML(DockXmlTextReader xtr)
        {
            return GetNewDockTabPage();
        }

        /// <summary>
        /// Writes a TabPages element with selectedIndex and tabPageCount attributes, followed by
        /// one child per page. ConfigureFromXMLCustom reads the same names.
        /// </summary>
        protected override bool SaveToXMLCustom(XmlTextWriter xtw)
        {
            // save our dock zoneing info
            base.SaveToXMLCustom(xtw);

            // save our attributes
            xtw.WriteStartElement("TabPages");

            xtw.WriteAttributeString("selectedIndex", m_dockTabControl != null ? m_dockTabControl.SelectedIndex.ToString() : "-1");
            xtw.WriteAttributeString("tabPageCount", m_dockTabControl != null ? m_dockTabControl.TabPages.Count.ToString() : "0");

            if(m_dockTabControl != null)
            {
                // The foreach casts every page to DockTabPage, so a plain TabPage in the control
                // throws InvalidCastException here.
                foreach(DockTabPage page in m_dockTabControl.TabPages)
                {
                    page.SaveDockTabPageToXML(xtw);
                }
            }

            xtw.WriteEndElement();

            return true;
        }
        #endregion

        /// <summary>
        /// Shows and places the dock arrow window over this zone while a drag is inside it. The
        /// window first has to be transferred from another zone if needed.
        /// </summary>
        private void UpdateDockArrows(DockArea DockAreaForDragOperation, bool FirstUpdate)
        {
            // Nothing happens unless the mouse is within the docking panel's on-screen display
            // area.
            if(!DockingPanel.RectangleToScreen(DockingPanel.DisplayRectangle).Contains(Control.MousePosition))
            {
                return;
            }

            if(DockAreaForDragOperation == null)
            {
                return;
            }

            DockArrowForm daf = DockAreaForDragOperation.DragDropArrowForm;
            if(daf == null)
            {
                return;
            }

            // verify the DockArrowForm is pointed at this dock zone, and move it to this dock zone if its no
            if(daf.ParentDockZone != this)
            {
                if(!daf.TransferToDockZone(this))
                {
                    return;
                }
            }
            else
            {
                // On the first update for a zone it already owns, the window is only repositioned,
                // and visibility is left to later updates.
                if(FirstUpdate)
                {
                    daf.UpdatePosition();
                    return;
                }
            }

            // show the last icon, make it visible...
            DockTabPage dtp = DockArea.ItemBeingDragged as DockTabPage;

            bool contained = false;

            if(dtp != null && m_dockTabControl != null)
            {
                contained = m_dockTabControl.TabPages.Contains(DockArea.ItemBeingDragged as TabPage);

                // When the dragged page is the only page in this zone, there is nowhere to dock it
                // here, so the arrows are hidden.
                if(contained && m_dockTabControl.TabPages.Count <= 1)
                {
                    daf.Visible = false;
                    return;
                }
            }

            // The middle (tab) target is disabled when the page already belongs to this zone.
            daf.MiddleEnabled = !contained;

            // SW_SHOWNOACTIVATE shows the arrows without taking activation from the window running
            // the drag.
            PInvoke.ShowWindow(daf.Handle, (int)PInvoke.SW_SHOWNOACTIVATE);
        } // UpdateDockArrows.

        /// <summary>
        /// GetDockTabPageForDrag
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected DockTabPage GetDockTabPageForDrag(DragEventArgs e)
        {
            if(e != null && m_dockTabControl != null)
            {
                return m_dockTabControl.GetDockTabPage(e);
            }

            return null;
        }

        protected DockTabPage GetDockTabPageForDrag(Point ScreenCoords)
        {
            if(m_dockTabControl != null)
            {
                return m_dockTabControl.GetDockTabPage(m_dockTabControl.PointToClient(ScreenCoords));
            }

            return null;
        }

        private void ProcessDockTabPageSelection(DragEventArgs e, DockTabPage dtp)
        {
            if(dtp != null && m_dockTabControl != null)
            {
                if(m_dockTabControl.SelectedTab != dtp)
                {
                    m_dockTabControl.SelectedTab = dtp;
                }

                dtp.Focus();
            }
        }

        private void StartDragHoverTimer(DragEventArgs e)
        {
            lock (m_DragHoverTimerLock)
            {
                if (!m_bDragHoverTimerStarted)
                {
                    // The first tick is due 500 ms after the start and then every 500 ms. The
                    // started flag keeps the repeated DragOver calls from resetting the count
                    // while the cursor rests.
                    m_dragHoverTimer.Change(500, 500);

                    m_dragHoverCounter = 0;
                    m_dragHoverStartPoint = Point.Empty;
                    m_bDragHoverTimerStarted = true;
                }

                // Only the latest drag args are kept. ProcessHoverTimer copies their data, key
                // state and allowed effect, but uses the cursor position at the time it runs.
                m_hoverDragEventArgs = e;
            }
        }

        private void StopDragHoverTimer()
        {
            lock (m_DragHoverTimerLock)
            {
                if (m_bDragHoverTimerStarted)
                {
                    // Infinite for both due time and period disables the timer without disposing
                    // it, so it can be restarted with Change.
                    m_dragHoverTimer.Change(Timeout.Infinite, Timeout.Infinite);

                    m_dragHoverCounter = 0;
                    m_dragHoverStartPoint = Point.Empty;
                    m_bDragHoverTimerStarted = false;
                }
            }
        }

        private void DockTabControl_DragEnter(object sender, DragEventArgs e)
        {
            VerifyDrag(sender, e);

            // The zone and each page act on a drag exclusively. Page-level handling and the hover
            // timer run only when VerifyDrag has not claimed the drag as a tab move.
            if(e != null && e.Effect == DragDropEffects.None && m_dockTabControl != null)
            {
                DockTabPage tabPage = GetDockTabPageForDrag(e);

                if(tabPage != null)
                {
                    tabPage.ItemDragEnter(sender, e);

                    // The hover timer starts only for drags that the page under the cursor
                    // accepts.
                    if(e.Effect != DragDropEffects.None)
                    {
                        StartDragHoverTimer(e);
                    }
                }
            }
        }

        private void DockTabControl_DragOver(object sender, DragEventArgs e)
        {
            VerifyDrag(sender, e);

            if(e != null && e.Effect == DragDropEffects.None && m_dockTabControl != null)
            {
                DockTabPage dtp = GetDockTabPageForDrag(e);

                if(dtp != null)
                {
                    dtp.ItemDragOver(sender, e);

                    if(e.Effect != DragDropEffects.None)
                    {
                        StartDragHoverTimer(e);
                    }
                }
            }
        }

        /// <summary>
        /// should be overridden by derived class... else this functionality will be missing
        /// from the DockZoneTabControl. Default is true.
        /// </summary>
        protected virtual bool AutoSelectTabOnDrag
        {
            get { return true; }
        }

        public override int GetDockZoneItemsForTag(Object ItemTag, ref System.Collections.ArrayList FoundDockZoneItems, bool StopAtFirstMatch)
        {
            int iRc = 0;

            if(m_dockTabControl != null)
            {
                for(int i = 0; i < m_dockTabControl.TabPages.Count; i++)
                {
                    DockTabPage dtp = m_dockTabControl.TabPages[i] as DockTabPage;

                    if(dtp != null && dtp.Tag != null && dtp.Tag.Equals(ItemTag))
                    {
                        FoundDockZoneItems.Add(dtp);
                        iRc++;
                    }
                }
            }

            return iRc;
        }

        public override int UpdateDockZoneItemTags(object OriginalItemTag, object NewItemTag)
        {
            int iRc = 0;

            // A null new tag changes nothing and returns 0.
            if(m_dockTabControl != null && NewItemTag != null)
            {
                for(int i = 0; i < m_dockTabControl.TabPages.Count; i++)
                {
                    DockTabPage dtp = m_dockTabControl.TabPages[i] as DockTabPage;

                    if(dtp != null && dtp.Tag != null && dtp.Tag.Equals(OriginalItemTag))
                    {
                        // delegate responsibility to the DockTabPage
                        if(dtp.UpdateTag(NewItemTag))
                        {
                            iRc++;
                        }
                    }
                }
            }

            return iRc;
        }

        public override int GetDockZoneItemsForTagType(System.Type ItemTagType, ref System.Collections.ArrayList FoundDockZoneItems, bool StopAtFirstMatch)
        {
            int iRc = 0;

            if(m_dockTabControl != null)
            {
                for(int i = 0; i < m_dockTabControl.TabPages.Count; i++)
                {
                    DockTabPage dtp = m_dockTabControl.TabPages[i] as DockTabPage;

                    if(dtp != null && dtp.Tag != null)
                    {
                        bool addIt = false;

                        // Matches the exact tag type or a subclass. Tags that only implement an
                        // interface type are not matched.
                        if(ItemTagType.Equals(dtp.Tag.GetType()) || dtp.Tag.GetType().IsSubclassOf(ItemTagType))
                        {
                            addIt = true;
                        }

                        if(addIt)
                        {
                            FoundDockZoneItems.Add(dtp);
                            iRc++;
                        }
                    }
                }
            }

            return iRc;
        }

        private void DockingPanel_MouseUp(object sender, MouseEventArgs e)
        {
            ProcessMouseUpForTabControl(sender, e);
        }

        private void m_dockTabControl_KeyUp(object sender, KeyEventArgs e)
        {
            if(m_dockTabControl == null)
            {
                return;
            }

            try
            {
                TabPage tabPage = m_dockTabControl.SelectedTab;
                // The menu key opens the context menu only while the tab strip itself has focus,
                // and the menu is placed under the selected tab's bottom-left corner.
                if(e.KeyData == System.Windows.Forms.Keys.Apps && tabPage != null && tabPage.Parent.Focused)
                {
                    Rectangle rect = m_dockTabControl.GetTabRect(m_dockTabControl.TabPages.IndexOf(tabPage));
                    System.Windows.Forms.ContextMenu ctx = ContextMenuForTabControl;

                    if(ctx != null)
                    {
                        // show the context menu
                        ctx.Show(m_dockTabControl, new Point(rect.Left, rect.Bottom));
                    }
                }
            }
            catch(Exception ex)
            {
                TraceTopics.Docking.exception(ex, "Exception caught in m_dockTabControl_KeyUp");
            }
        }

        private void m_dockTabControl_Enter(object sender, EventArgs e)
        {
            m_bIsEntered = true;
            UpdateTabDockZoneUI();
        }

        private void m_dockTabControl_Leave(object sender, EventArgs e)
        {
            m_bIsEntered = false;
            UpdateTabDockZoneUI();
        }

        private void m_dockTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTabDockZoneUI();
        }

        private void m_dockTabControl_RightToLeftChanged(object sender, EventArgs e)
        {
            // Mirrors the layout whenever right-to-left reading is switched on, so tabs run from
            // the right.
            m_dockTabControl.RightToLeftLayout = m_dockTabControl.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
        }

        /// <summary>
        /// For a Fill dock, this returns the drop rectangles in screen coordinates. Slot 0 is the
        /// whole display area. With top-aligned tabs, slot 1 is a 50-pixel-wide target just after
        /// the last tab, clamped to the right edge.
        /// </summary>
        public override Rectangle[] GetRectanglesForDragOperation(DockStyle DesiredDock, decimal DesiredPercentage)
        {
            if(DesiredDock != DockStyle.Fill || m_dockTabControl == null)
            {
                return base.GetRectanglesForDragOperation(DesiredDock, DesiredPercentage);
            }

            Rectangle[] rects = null;

            // aligned top? 2 slots, else, 1
            if(m_tabAlignment == TabAlignment.Top)
            {
                rects = new Rectangle[2];
            }
            else
            {
                rects = new Rectangle[1];
            }

            Rectangle displayArea = m_dockTabControl.DisplayRectangle;

            // Set the initial rect
            rects[0].Location = new Point(displayArea.Left, displayArea.Top);
            rects[0].Width = displayArea.Width;
            rects[0].Height = displayArea.Height;

            if(rects.Length > 1)
            {
                // Slot 1 uses the last tab's rectangle, so at least one page must exist on this
                // path.
                displayArea = m_dockTabControl.GetTabRect(m_dockTabControl.TabPages.Count - 1);

                // initialize second rect
                Point p = displayArea.Location;

                // NOTE: a quick decrement of 1 was added to the comparison as the tabpage width was wider than the displayarea width when resizing - causing arrow to be positioned outside the display area width.
                if(p.X + displayArea.Width + 1 + 50 > m_dockTabControl.DisplayRectangle.X + m_dockTabControl.DisplayRectangle.Width)
                {
                    // If the display area is 50 pixels wide or less, the slot starts at the left
                    // edge instead of a negative offset.
                    if(m_dockTabControl.DisplayRectangle.Width > 50)
                    {
                        rects[1].Location = new Point(m_dockTabControl.DisplayRectangle.X + m_dockTabControl.DisplayRectangle.Width - 50, displayArea.Y);
                    }
                    else
                    {
                        rects[1].Location = new Point(m_dockTabControl.DisplayRectangle.X, displayArea.Y);
                    }
                }
                else
                {
                    rects[1].Location = new Point(displayArea.Location.X + displayArea.Width + 1, displayArea.Y);
                }

                rects[1].Width = 50;
                // Slot 1 takes the tab's height, so it covers only the tab strip.
                rects[1].Height = displayArea.Height;
            }

            for(int i = 0; i < rects.Length; i++)
            {
                rects[i] = m_dockTabControl.RectangleToScreen(rects[i]);
            }

            return rects;
        }

        /// <summary>
        /// m_dragHoverTimer_Elapsed - timer for auto selecting tab on hover
        /// </summary>
        /// <param name="sender"></param>
        private void m_dragHoverTimer_Elapsed(object sender)
        {
            // This runs on a thread-pool thread from System.Threading.Timer. Only the cursor
            // position and counters are touched here, and anything that changes the tab control is
            // posted to the UI thread below.
            if(m_dragHoverStartPoint != Point.Empty && Cursor.Position == m_dragHoverStartPoint)
            {
                m_dragHoverCounter++;

                // The hover counter reaches 2 only after three 500 ms ticks. The first tick
                // records the cursor position, and the next two must find the cursor still on that
                // same point. A drag therefore has to rest about 1.5 s before the hovered tab is
                // selected. A cursor resting exactly at (0,0) matches Point.Empty, so it is
                // treated as unrecorded and the count restarts on every tick.
                if(m_dragHoverCounter == 2)
                {
                    // this method is being called on another thread, and this operation finds the currently
                    // tab page being hovered over, and selects it. This would create additional DragEnter events
                    // for the new tab page's contents potentially interfering with operations elsewhere. Thus, 
                    // we use BeginInvoke. We can't use True Invoke because Invoke doesn't have a timeout, and 
                    // because this event was called on the thread pool. And, well, you really can't operate this
                    // way while you're dragging...

                    // begin invoke a delegate that will find the hovered tab page and select it.
                    DockArea da = DockCore.GetDockArea(DockingPanel);

                    if(da != null)
                    {
                        // BeginInvoke queues ProcessHoverTimer on the dock area's UI thread
                        // without blocking this pool thread. The drag loop on the UI thread may be
                        // busy, so a blocking Invoke could wait indefinitely.
                        da.BeginInvoke(new MethodInvoker(ProcessHoverTimer));
                    }

                    // The timer is stopped after one selection, so a long hover selects at most
                    // once. It restarts on the next DragEnter or DragOver that a page accepts.
                    StopDragHoverTimer();
                }
            }
            else
            {
                // Any movement, or the first tick after a start, sets a new reference point and
                // restarts the count.
                m_dragHoverStartPoint = Cursor.Position;
                m_dragHoverCounter = 0;
            }
        }

        /// <summary>
        /// ProcessHoverTimer
        /// </summary>
        private void ProcessHoverTimer()
        {
            DockTabPage dtp = GetDockTabPageForDrag(Cursor.Position);

            // This runs on the UI thread. The hovered page is found again here because the cursor
            // may have moved between the timer tick and this callback.
            if(dtp != null && m_hoverDragEventArgs != null)
            {
                // we have to support Drag / Drop over, to ignore dragenter events like we do during dragover...
                // so we create a fake event and set the DragDropEffects to none so when its passed to ItemDragHover
                // we only select the new tab page.

                DragEventArgs e = new DragEventArgs(m_hoverDragEventArgs.Data,
                                                    m_hoverDragEventArgs.KeyState,
                                                    Cursor.Position.X,
                                                    Cursor.Position.Y,
                                                    m_hoverDragEventArgs.AllowedEffect,
                                                    DragDropEffects.None);

                dtp.ItemDragHover(this, e);

                // the event arg changed...
                if(e.Effect != DragDropEffects.None)
                {
                    ProcessDockTabPageSelection(e, dtp);
                }
            }
        }

        private void DockTabControl_DragLeave(object sender, System.EventArgs e)
        {
            // Leaving the control stops the timer, so a pending tick cannot select a tab after the
            // drag has left.
            StopDragHoverTimer();
        }

        #region DockingPanelDrag'n'Drop support - Absolutely no support for DockArrowForm usage yet.

        /// <summary>
        /// GiveFeedbackForDockPanelDrag
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GiveFeedbackForDockPanelDrag(object sender, DragEventArgs e)
        {
            // if the dock zone can handle it, we can handle it.
            Image img = null;

            // Panel drags are only checked when the zone can host tab drops. VerifyDrag then sets
            // the effect the user sees.
            if(DockZoneContentsSupportsDragDrop(ref img))
            {
                DockTabPage dtpBeingDragged = null;
                VerifyDrag(sender, e, out dtpBeingDragged);
            }
        }

        protected override void DockingPanel_DragEnter(object sender, DragEventArgs e)
        {
            GiveFeedbackForDockPanelDrag(sender, e);
        }

        protected override void DockingPanel_DragOver(object sender, DragEventArgs e)
        {
            GiveFeedbackForDockPanelDrag(sender, e);
        }

        protected override void DockingPanel_DragDrop(object sender, DragEventArgs e)
        {
            VerifyDrag(sender, e);

            if(e.Effect != DragDropEffects.None)
            {
                ProcessDragDrop(sender, e);
            }
        }
        #endregion

        private void ProcessDragDrop(object sender, DragEventArgs e)
        {
            /// what we have here is a generic method for processing the drag/drop operation that will
            /// be re-used by both the tab control and "dock panel (empty space in the tab control")
            DockTabPage dockTabPage = e.Data.GetData(DockCore.TAB_DATA_ID) as DockTabPage;
            
            if(dockTabPage != null)
            {
                int iPageIndex = -1;

                // see if tab page is already in the collection
                if(m_dockTabControl.TabPages.Contains(dockTabPage))
                {
                    // have the drop occur over a tab page that allows dragdrop...
                    DockTabPage dtp = m_dockTabControl.GetDockTabPage(e);

                    // we can return early if they are the same because we would have checked AllowDrag before
                    if(dockTabPage == dtp)
                    {
                        return;
                    }

                    using(new Hourglass(DockCore.GetDockArea(DockingPanel)))
                    {
                        // Verify we need to move the index. If we aren't hovering over a tab page index,
                        // we just add it to the end of the collection.
                        if(dtp != null)
                        {
                            // A target page with AllowDrag false leaves the index at -1, so the
                            // page is appended instead of placed before it.
                            if(dtp.AllowDrag)
                            {
                                iPageIndex = m_dockTabControl.TabPages.IndexOf(dtp);
                            }
                        }
                        else
                        {
                            // Dropping a page of this zone on empty tab-strip space uses the old
                            // last index. For A,B,C with A dragged, the index is 2. After A is
                            // removed, InsertDockTabPageAtIndex finds nothing at or past index 2,
                            // so A ends up last: B,C,A.
                            iPageIndex = m_dockTabControl.TabPages.Count - 1;
                        }

                        System.Windows.Forms.TabControl parentTabControl = dockTabPage.Parent as System.Windows.Forms.TabControl;

                        if(parentTabControl != null)
                        {
                            parentTabControl.TabPages.Remove(dockTabPage);
                        }

                        // insert before item at index if available, or append - the method will use -1 as an append.
                        InsertDockTabPageAtIndex(dockTabPage, iPageIndex, true);

                        UpdateTabDockZoneUI();
                    }
                }
                else
                {
                    using(new Hourglass(DockCore.GetDockArea(DockingPanel)))
                    {
                        using(ControlRedrawLock redraw_lock = new ControlRedrawLock(DockCore.GetDockArea(DockingPanel)))
                        {
                            // remove it from its current parent, no matter what scenario...
                            dockTabPage.ParentDockZone.RemoveDockZoneItem(dockTabPage, false);

                            // The target page is found only after the dragged page has been
                            // removed, so its index reflects the collection the insert will use.
                            DockTabPage dtpOver = m_dockTabControl.GetDockTabPage(e);

                            if(dtpOver != null)
                            {
                                if(dtpOver.AllowDrag)
                                {
                                    iPageIndex = m_dockTabControl.TabPages.IndexOf(dtpOver);
                                }
                            }
                            else
                            {
                                iPageIndex = -1;
                            }

                            InsertDockTabPageAtIndex(dockTabPage, iPageIndex, true);
                        }
                    }
                }
            }
        }
    }
}
