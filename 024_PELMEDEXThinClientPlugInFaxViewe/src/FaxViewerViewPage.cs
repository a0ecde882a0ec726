/*
 * Shows the user's faxes in a sortable list and lets them open, save, delete or drop the local
 * copy of each fax attachment. The constructor builds the controls, hooks the download manager and
 * the connection manager, and asks for a first list refresh. Fax events from the unified messaging
 * manager add, update or remove one list row per allowed attachment. Opening or saving either uses
 * an already downloaded file or queues a download, and CompleteDownload later opens or copies the
 * result. Work that can arrive off the UI thread is sent back to it through BeginInvoke before any
 * control is touched.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.Windows.Forms;
using IceConnManager = PELMEDEX.ThinClient.Desktop.ConnManager;

namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
	/// <summary>
	/// Dock page that lists the user's faxes and lets the user view, save and delete them.
	/// </summary>
	public class FaxViewerViewPage : PELMEDEX.ThinClient.Desktop.DockPage, PELMEDEX.ThinClient.Desktop.IConnManagerCallback
	{
		#region Data members

		/// <summary>
		/// Category and ID are read by Description to build this page's PageDescription.
		/// </summary>
		internal static String PageCategory = "FAXVIEWER";
		internal static String PageID = "Fax Viewer View";
		/// <summary>
		/// True while the NewFax, FaxDeleted and FaxUpdated handlers are attached; it stops
		/// HandleEventListenerRegistration from attaching them twice.
		/// </summary>
		private bool _bHandlersRegistered = false;
		/// <summary>
		/// Maps a fax container to the path the user picked in Save As, for faxes that had to be
		/// downloaded first; CompleteDownload reads and removes the entry.
		/// </summary>
		readonly Hashtable _downloadFaxToSave = new Hashtable();
		/// <summary>
		/// Set when a download starts and cleared when it completes; UpdateControlStates disables
		/// most commands and shows the downloading panel while it is true.
		/// </summary>
		private bool _downloading = false;
		readonly DownloadManager _downloadManager = DownloadManager.Instance;
		private readonly IceLib.UnifiedMessaging.UnifiedMessagingManager _umManager;
		private readonly FaxListViewColumnSorter _listViewSorter;
		private readonly FaxAttachmentFilter _attachmentFilter;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView faxListView;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem viewMenuItem;
		private System.Windows.Forms.MenuItem deleteMenuItem;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem refreshListMenuItem;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ColumnHeader receivedColumnHeader;
		private System.Windows.Forms.ColumnHeader fromColumnHeader;
		private System.Windows.Forms.ColumnHeader subjectColumnHeader;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.ToolBarButton toolBarButtonRefresh;
		private System.Windows.Forms.ToolBarButton toolBarButtonView;
		private System.Windows.Forms.ImageList btnImageList;
		private System.Windows.Forms.ToolBar toolBar;
		private DownloadingPanel downloadingPanel;
		private System.Windows.Forms.Panel bottomPanel;
		private System.Windows.Forms.MenuItem menuItemRemoveLocal;
		private System.Windows.Forms.MenuItem menuItemSaveAs;
		private System.Windows.Forms.ImageList _imagelist;
		private Image _faxImage;
		private Image _refreshNormal;
		private Image _viewFaxNormal;

		#endregion

		#region Page description

		/// <summary>
		/// Builds a new description on every read from the static category and page ID.
		/// </summary>
		public static PELMEDEX.ThinClient.Desktop.PageDescription Description 
		{
			get
			{
				PELMEDEX.ThinClient.Desktop.PageDescription desc = new PELMEDEX.ThinClient.Desktop.PageDescription();
				desc.Category = FaxViewerViewPage.PageCategory;
				desc.PageID = FaxViewerViewPage.PageID;
				return desc;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Order matters here: controls must exist before the sorter and images are attached,
		/// _umManager must be set before RefreshList uses it, and the download handlers are
		/// attached before Startup so any event raised from then on reaches this page.
		/// </summary>
		public FaxViewerViewPage()
		{
			using (TraceTopics.FaxViewer.scope("FaxViewerViewPage ctor"))
			{
				InitializeComponent();

				_attachmentFilter = new FaxAttachmentFilter();

				_listViewSorter = new FaxListViewColumnSorter();
				faxListView.ListViewItemSorter = _listViewSorter;

				// Right-to-left support for the listview.  Not integrated yet into the 
				// designer-generated code.
				faxListView.RightToLeftLayout = this.RightToLeft == RightToLeft.Yes;

				_umManager = UnifiedMessagingManager.GetInstance(IceConnManager.IceLibSession);

				LoadImages();

				_downloadManager.DownloadCompleted += OnDownloadManagerDownloadCompleted;
				_downloadManager.DownloadStarted += OnDownloadManagerDownloadStarted;
				_downloadManager.Startup();

				faxListView.SelectedIndexChanged += OnFaxSelectionChanged;

				// Begin responding to session events
				IceConnManager.Subscribe(this);

				// Initial display
				RefreshList();
			}
		}
		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FaxViewerViewPage));
			this._imagelist = new System.Windows.Forms.ImageList(this.components);
			this.faxListView = new System.Windows.Forms.ListView();
			this.receivedColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.fromColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.subjectColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.viewMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItemRemoveLocal = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.refreshListMenuItem = new System.Windows.Forms.MenuItem();
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonRefresh = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonView = new System.Windows.Forms.ToolBarButton();
			this.btnImageList = new System.Windows.Forms.ImageList(this.components);
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.downloadingPanel = new DownloadingPanel();
			this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _imagelist
			// 
			this._imagelist.ImageSize = ((System.Drawing.Size)(resources.GetObject("_imagelist.ImageSize")));
			this._imagelist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imagelist.ImageStream")));
			this._imagelist.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// faxListView
			// 
			this.faxListView.AccessibleDescription = resources.GetString("faxListView.AccessibleDescription");
			this.faxListView.AccessibleName = resources.GetString("faxListView.AccessibleName");
			this.faxListView.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("faxListView.Alignment")));
			this.faxListView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("faxListView.Anchor")));
			this.faxListView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("faxListView.BackgroundImage")));
			this.faxListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.receivedColumnHeader,
																						  this.fromColumnHeader,
																						  this.subjectColumnHeader});
			this.faxListView.ContextMenu = this.contextMenu;
			this.faxListView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("faxListView.Dock")));
			this.faxListView.Enabled = ((bool)(resources.GetObject("faxListView.Enabled")));
			this.faxListView.Font = ((System.Drawing.Font)(resources.GetObject("faxListView.Font")));
			this.faxListView.FullRowSelect = true;
			this.faxListView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("faxListView.ImeMode")));
			this.faxListView.LabelWrap = ((bool)(resources.GetObject("faxListView.LabelWrap")));
			this.faxListView.Location = ((System.Drawing.Point)(resources.GetObject("faxListView.Location")));
			this.faxListView.MultiSelect = false;
			this.faxListView.Name = "faxListView";
			this.faxListView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("faxListView.RightToLeft")));
			this.faxListView.Size = ((System.Drawing.Size)(resources.GetObject("faxListView.Size")));
			this.faxListView.SmallImageList = this._imagelist;
			this.faxListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.faxListView.TabIndex = ((int)(resources.GetObject("faxListView.TabIndex")));
			this.faxListView.Text = resources.GetString("faxListView.Text");
			this.toolTip1.SetToolTip(this.faxListView, resources.GetString("faxListView.ToolTip"));
			this.faxListView.View = System.Windows.Forms.View.Details;
			this.faxListView.Visible = ((bool)(resources.GetObject("faxListView.Visible")));
			this.faxListView.DoubleClick += new System.EventHandler(this.faxListView_DoubleClick);
			this.faxListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.faxListView_ColumnClick);
			// 
			// receivedColumnHeader
			// 
			this.receivedColumnHeader.Text = resources.GetString("receivedColumnHeader.Text");
			this.receivedColumnHeader.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("receivedColumnHeader.TextAlign")));
			this.receivedColumnHeader.Width = ((int)(resources.GetObject("receivedColumnHeader.Width")));
			// 
			// fromColumnHeader
			// 
			this.fromColumnHeader.Text = resources.GetString("fromColumnHeader.Text");
			this.fromColumnHeader.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("fromColumnHeader.TextAlign")));
			this.fromColumnHeader.Width = ((int)(resources.GetObject("fromColumnHeader.Width")));
			// 
			// subjectColumnHeader
			// 
			this.subjectColumnHeader.Text = resources.GetString("subjectColumnHeader.Text");
			this.subjectColumnHeader.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("subjectColumnHeader.TextAlign")));
			this.subjectColumnHeader.Width = ((int)(resources.GetObject("subjectColumnHeader.Width")));
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.viewMenuItem,
																						this.deleteMenuItem,
																						this.menuItemSaveAs,
																						this.menuItemRemoveLocal,
																						this.menuItem3,
																						this.refreshListMenuItem});
			this.contextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenu.RightToLeft")));
			// 
			// viewMenuItem
			// 
			this.viewMenuItem.DefaultItem = true;
			this.viewMenuItem.Enabled = ((bool)(resources.GetObject("viewMenuItem.Enabled")));
			this.viewMenuItem.Index = 0;
			this.viewMenuItem.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("viewMenuItem.Shortcut")));
			this.viewMenuItem.ShowShortcut = ((bool)(resources.GetObject("viewMenuItem.ShowShortcut")));
			this.viewMenuItem.Text = resources.GetString("viewMenuItem.Text");
			this.viewMenuItem.Visible = ((bool)(resources.GetObject("viewMenuItem.Visible")));
			this.viewMenuItem.Click += new System.EventHandler(this.viewMenuItem_Click);
			// 
			// deleteMenuItem
			// 
			this.deleteMenuItem.Enabled = ((bool)(resources.GetObject("deleteMenuItem.Enabled")));
			this.deleteMenuItem.Index = 1;
			this.deleteMenuItem.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("deleteMenuItem.Shortcut")));
			this.deleteMenuItem.ShowShortcut = ((bool)(resources.GetObject("deleteMenuItem.ShowShortcut")));
			this.deleteMenuItem.Text = resources.GetString("deleteMenuItem.Text");
			this.deleteMenuItem.Visible = ((bool)(resources.GetObject("deleteMenuItem.Visible")));
			this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
			// 
			// menuItemRemoveLocal
			// 
			this.menuItemRemoveLocal.Enabled = ((bool)(resources.GetObject("menuItemRemoveLocal.Enabled")));
			this.menuItemRemoveLocal.Index = 3;
			this.menuItemRemoveLocal.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemoveLocal.Shortcut")));
			this.menuItemRemoveLocal.ShowShortcut = ((bool)(resources.GetObject("menuItemRemoveLocal.ShowShortcut")));
			this.menuItemRemoveLocal.Text = resources.GetString("menuItemRemoveLocal.Text");
			this.menuItemRemoveLocal.Visible = ((bool)(resources.GetObject("menuItemRemoveLocal.Visible")));
			this.menuItemRemoveLocal.Click += new System.EventHandler(this.menuItemRemoveLocal_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Enabled = ((bool)(resources.GetObject("menuItem3.Enabled")));
			this.menuItem3.Index = 4;
			this.menuItem3.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem3.Shortcut")));
			this.menuItem3.ShowShortcut = ((bool)(resources.GetObject("menuItem3.ShowShortcut")));
			this.menuItem3.Text = resources.GetString("menuItem3.Text");
			this.menuItem3.Visible = ((bool)(resources.GetObject("menuItem3.Visible")));
			// 
			// refreshListMenuItem
			// 
			this.refreshListMenuItem.Enabled = ((bool)(resources.GetObject("refreshListMenuItem.Enabled")));
			this.refreshListMenuItem.Index = 5;
			this.refreshListMenuItem.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("refreshListMenuItem.Shortcut")));
			this.refreshListMenuItem.ShowShortcut = ((bool)(resources.GetObject("refreshListMenuItem.ShowShortcut")));
			this.refreshListMenuItem.Text = resources.GetString("refreshListMenuItem.Text");
			this.refreshListMenuItem.Visible = ((bool)(resources.GetObject("refreshListMenuItem.Visible")));
			this.refreshListMenuItem.Click += new System.EventHandler(this.refreshListMenuItem_Click);
			// 
			// bottomPanel
			// 
			this.bottomPanel.AccessibleDescription = resources.GetString("bottomPanel.AccessibleDescription");
			this.bottomPanel.AccessibleName = resources.GetString("bottomPanel.AccessibleName");
			this.bottomPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bottomPanel.Anchor")));
			this.bottomPanel.AutoScroll = ((bool)(resources.GetObject("bottomPanel.AutoScroll")));
			this.bottomPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("bottomPanel.AutoScrollMargin")));
			this.bottomPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("bottomPanel.AutoScrollMinSize")));
			this.bottomPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bottomPanel.BackgroundImage")));
			this.bottomPanel.Controls.Add(this.toolBar);
			this.bottomPanel.Controls.Add(this.progressBar);
			this.bottomPanel.Controls.Add(this.btnCancel);
			this.bottomPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bottomPanel.Dock")));
			this.bottomPanel.Enabled = ((bool)(resources.GetObject("bottomPanel.Enabled")));
			this.bottomPanel.Font = ((System.Drawing.Font)(resources.GetObject("bottomPanel.Font")));
			this.bottomPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bottomPanel.ImeMode")));
			this.bottomPanel.Location = ((System.Drawing.Point)(resources.GetObject("bottomPanel.Location")));
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bottomPanel.RightToLeft")));
			this.bottomPanel.Size = ((System.Drawing.Size)(resources.GetObject("bottomPanel.Size")));
			this.bottomPanel.TabIndex = ((int)(resources.GetObject("bottomPanel.TabIndex")));
			this.bottomPanel.Text = resources.GetString("bottomPanel.Text");
			this.toolTip1.SetToolTip(this.bottomPanel, resources.GetString("bottomPanel.ToolTip"));
			this.bottomPanel.Visible = ((bool)(resources.GetObject("bottomPanel.Visible")));
			// 
			// toolBar
			// 
			this.toolBar.AccessibleDescription = resources.GetString("toolBar.AccessibleDescription");
			this.toolBar.AccessibleName = resources.GetString("toolBar.AccessibleName");
			this.toolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("toolBar.Anchor")));
			this.toolBar.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBar.Appearance")));
			this.toolBar.AutoSize = ((bool)(resources.GetObject("toolBar.AutoSize")));
			this.toolBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolBar.BackgroundImage")));
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButtonRefresh,
																					   this.toolBarButtonView});
			this.toolBar.ButtonSize = ((System.Drawing.Size)(resources.GetObject("toolBar.ButtonSize")));
			this.toolBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("toolBar.Dock")));
			this.toolBar.DropDownArrows = ((bool)(resources.GetObject("toolBar.DropDownArrows")));
			this.toolBar.Enabled = ((bool)(resources.GetObject("toolBar.Enabled")));
			this.toolBar.Font = ((System.Drawing.Font)(resources.GetObject("toolBar.Font")));
			this.toolBar.ImageList = this.btnImageList;
			this.toolBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBar.ImeMode")));
			this.toolBar.Location = ((System.Drawing.Point)(resources.GetObject("toolBar.Location")));
			this.toolBar.Name = "toolBar";
			this.toolBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("toolBar.RightToLeft")));
			this.toolBar.ShowToolTips = ((bool)(resources.GetObject("toolBar.ShowToolTips")));
			this.toolBar.Size = ((System.Drawing.Size)(resources.GetObject("toolBar.Size")));
			this.toolBar.TabIndex = ((int)(resources.GetObject("toolBar.TabIndex")));
			this.toolBar.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBar.TextAlign")));
			this.toolTip1.SetToolTip(this.toolBar, resources.GetString("toolBar.ToolTip"));
			this.toolBar.Visible = ((bool)(resources.GetObject("toolBar.Visible")));
			this.toolBar.Wrappable = ((bool)(resources.GetObject("toolBar.Wrappable")));
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButtonRefresh
			// 
			this.toolBarButtonRefresh.Enabled = ((bool)(resources.GetObject("toolBarButtonRefresh.Enabled")));
			this.toolBarButtonRefresh.ImageIndex = ((int)(resources.GetObject("toolBarButtonRefresh.ImageIndex")));
			this.toolBarButtonRefresh.Text = resources.GetString("toolBarButtonRefresh.Text");
			this.toolBarButtonRefresh.ToolTipText = resources.GetString("toolBarButtonRefresh.ToolTipText");
			this.toolBarButtonRefresh.Visible = ((bool)(resources.GetObject("toolBarButtonRefresh.Visible")));
			// 
			// toolBarButtonView
			// 
			this.toolBarButtonView.Enabled = ((bool)(resources.GetObject("toolBarButtonView.Enabled")));
			this.toolBarButtonView.ImageIndex = ((int)(resources.GetObject("toolBarButtonView.ImageIndex")));
			this.toolBarButtonView.Text = resources.GetString("toolBarButtonView.Text");
			this.toolBarButtonView.ToolTipText = resources.GetString("toolBarButtonView.ToolTipText");
			this.toolBarButtonView.Visible = ((bool)(resources.GetObject("toolBarButtonView.Visible")));
			// 
			// btnImageList
			// 
			this.btnImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.btnImageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("btnImageList.ImageSize")));
			this.btnImageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// progressBar
			// 
			this.progressBar.AccessibleDescription = resources.GetString("progressBar.AccessibleDescription");
			this.progressBar.AccessibleName = resources.GetString("progressBar.AccessibleName");
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("progressBar.Anchor")));
			this.progressBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("progressBar.BackgroundImage")));
			this.progressBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("progressBar.Dock")));
			this.progressBar.Enabled = ((bool)(resources.GetObject("progressBar.Enabled")));
			this.progressBar.Font = ((System.Drawing.Font)(resources.GetObject("progressBar.Font")));
			this.progressBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("progressBar.ImeMode")));
			this.progressBar.Location = ((System.Drawing.Point)(resources.GetObject("progressBar.Location")));
			this.progressBar.Name = "progressBar";
			this.progressBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("progressBar.RightToLeft")));
			this.progressBar.Size = ((System.Drawing.Size)(resources.GetObject("progressBar.Size")));
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = ((int)(resources.GetObject("progressBar.TabIndex")));
			this.progressBar.Text = resources.GetString("progressBar.Text");
			this.toolTip1.SetToolTip(this.progressBar, resources.GetString("progressBar.ToolTip"));
			this.progressBar.Visible = ((bool)(resources.GetObject("progressBar.Visible")));
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = resources.GetString("btnCancel.AccessibleDescription");
			this.btnCancel.AccessibleName = resources.GetString("btnCancel.AccessibleName");
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
			this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
			this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
			this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
			this.btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCancel.FlatStyle")));
			this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.ImageAlign")));
			this.btnCancel.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageIndex")));
			this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
			this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
			this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
			this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
			this.btnCancel.Text = resources.GetString("btnCancel.Text");
			this.btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.TextAlign")));
			this.toolTip1.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
			this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// downloadingPanel
			// 
			this.downloadingPanel.AccessibleDescription = resources.GetString("downloadingPanel.AccessibleDescription");
			this.downloadingPanel.AccessibleName = resources.GetString("downloadingPanel.AccessibleName");
			this.downloadingPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("downloadingPanel.Anchor")));
			this.downloadingPanel.AutoScroll = ((bool)(resources.GetObject("downloadingPanel.AutoScroll")));
			this.downloadingPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("downloadingPanel.AutoScrollMargin")));
			this.downloadingPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("downloadingPanel.AutoScrollMinSize")));
			this.downloadingPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.downloadingPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("downloadingPanel.BackgroundImage")));
			this.downloadingPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("downloadingPanel.Dock")));
			this.downloadingPanel.Enabled = ((bool)(resources.GetObject("downloadingPanel.Enabled")));
			this.downloadingPanel.Font = ((System.Drawing.Font)(resources.GetObject("downloadingPanel.Font")));
			this.downloadingPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("downloadingPanel.ImeMode")));
			this.downloadingPanel.Location = ((System.Drawing.Point)(resources.GetObject("downloadingPanel.Location")));
			this.downloadingPanel.Name = "downloadingPanel";
			this.downloadingPanel.PercentComplete = 0;
			this.downloadingPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("downloadingPanel.RightToLeft")));
			this.downloadingPanel.Size = ((System.Drawing.Size)(resources.GetObject("downloadingPanel.Size")));
			this.downloadingPanel.TabIndex = ((int)(resources.GetObject("downloadingPanel.TabIndex")));
			this.toolTip1.SetToolTip(this.downloadingPanel, resources.GetString("downloadingPanel.ToolTip"));
			this.downloadingPanel.Visible = ((bool)(resources.GetObject("downloadingPanel.Visible")));
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Enabled = ((bool)(resources.GetObject("menuItemSaveAs.Enabled")));
			this.menuItemSaveAs.Index = 2;
			this.menuItemSaveAs.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemSaveAs.Shortcut")));
			this.menuItemSaveAs.ShowShortcut = ((bool)(resources.GetObject("menuItemSaveAs.ShowShortcut")));
			this.menuItemSaveAs.Text = resources.GetString("menuItemSaveAs.Text");
			this.menuItemSaveAs.Visible = ((bool)(resources.GetObject("menuItemSaveAs.Visible")));
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// FaxViewerViewPage
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.downloadingPanel);
			this.Controls.Add(this.faxListView);
			this.Controls.Add(this.bottomPanel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "FaxViewerViewPage";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.FaxViewerViewPage_Load);
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Disposal
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup runs only for an explicit dispose; handlers are detached first so no
			// event reaches a page whose components are gone, and the download manager saves its
			// state before it is shut down.
			if(disposing)
			{
				using (TraceTopics.FaxViewer.scope("FaxViewerViewPage.Dispose"))
				{
					_downloadManager.DownloadCompleted -= OnDownloadManagerDownloadCompleted;
					_downloadManager.DownloadStarted -= OnDownloadManagerDownloadStarted;

					HandleEventListenerRegistration(false);

					IceConnManager.Unsubscribe(this);

					if(components != null)
						components.Dispose();

					_downloadManager.SaveState();
					_downloadManager.Shutdown();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region UI

		/// <summary>
		/// Swaps the downloading panel in for the bottom panel (toolbar, progress bar and cancel
		/// button) while a download runs.
		/// </summary>
		private void Veil(bool show)
		{
			downloadingPanel.Visible = show;
			bottomPanel.Visible = !show;
		}

		/// <summary>
		/// Recomputes every command's enabled state from the current selection and _downloading;
		/// called from worker threads too, so it re-posts itself to the UI thread.
		/// </summary>
		private void UpdateControlStates()
		{
			if (InvokeRequired)
			{
				BeginInvoke((MethodInvoker)UpdateControlStates);
				return;
			}

			FaxAttachmentContainer selectedFax = GetSelectedFax();
			bool selectedFaxExists = (selectedFax != null);

			toolBarButtonRefresh.Enabled = !_downloading;
			toolBarButtonView.Enabled = _downloading ? false : selectedFaxExists;

			viewMenuItem.Enabled = _downloading ? false : selectedFaxExists;
			deleteMenuItem.Enabled = _downloading ? false : selectedFaxExists;
			menuItemSaveAs.Enabled = _downloading ? false : selectedFaxExists;
			// Remove Local is enabled only when a fax is selected and the download manager holds a
			// non-empty local path for it, regardless of whether a download is running.
			menuItemRemoveLocal.Enabled = (selectedFaxExists && DownloadManager.Instance[selectedFax].Length > 0);

			Veil(_downloading);
		}

		#endregion

		#region File Management

		void OnDownloadManagerDownloadCompleted(object sender, DownloadEventArgs e)
		{
			CompleteDownload(e.FaxAttachmentContainer);
		}

		/// <summary>
		/// Runs on the UI thread; a call from another thread is re-posted through BeginInvoke with
		/// the same container.
		/// </summary>
		private void CompleteDownload(FaxAttachmentContainer container)
		{
			if (InvokeRequired)
			{
				Action<FaxAttachmentContainer> action = CompleteDownload;
				BeginInvoke(action, container);
				return;
			}
			
			using (TraceTopics.FaxViewer.scope("FaxViewerViewPage.CompleteDownload"))
			{
				// Now that we're done with the download, we're no longer interested in progress updates from it.
				container.Message.DownloadProgressChanged -= OnFaxDownloadProgressChanged;

				// Update the state of the GUI override controls
				_downloading = false;
				downloadingPanel.PercentComplete = 0;
				UpdateControlStates();

				// Were we downloading it to save?
				if (_downloadFaxToSave.ContainsKey(container))
				{
					String saveAs = string.Empty;

					try
					{
						saveAs = (String)_downloadFaxToSave[container];

						// Transfer the file to where the user wanted it saved
						File.Copy(DownloadManager.Instance[container], saveAs, true);

						// Make sure we remove it from the collection members
						_downloadFaxToSave.Remove(container);
					}
					catch (Exception exception)
					{
						// The entry is dropped on failure as well, so a later plain download of
						// the same fax opens it instead of retrying the copy.
						_downloadFaxToSave.Remove(container);
						TraceTopics.FaxViewer.exception(exception, "Error copying downloaded file to the specified \"Save As\" location.{}Downloaded file: {}{}Save As: {}",
							Environment.NewLine, DownloadManager.Instance[container], Environment.NewLine, saveAs);
						LocalizedMessageBox.Show(exception.Message, 
							Localization.LoadString("ERROR_SAVING_FILE_DIALOG_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					
				}
				else
				{
					OpenFaxFile(container);
				}

				// Refreshes afterward so the list reflects the fax's state once the download has
				// finished.
				RefreshList();
			}
		}

		/// <summary>
		/// Hands the local path to the shell so the associated program opens it; an empty path does
		/// nothing and a launch failure is only traced.
		/// </summary>
		private void OpenFaxFile(FaxAttachmentContainer fax)
		{
			using (TraceTopics.FaxViewer.scope("FaxViewerViewPage.OpenFaxFile"))
			{
				string file = DownloadManager.Instance[fax];
				if (!string.IsNullOrEmpty(file))
				{
					try
					{
						System.Diagnostics.Process.Start(file);
					}
					catch (Exception exception)
					{
						TraceTopics.FaxViewer.exception(exception, "Error opening fax file");
					}
				}
			}
		}

		/// <summary>
		/// Progress events are subscribed per message here and unsubscribed in CompleteDownload, so
		/// each download adds and removes exactly one handler.
		/// </summary>
		void OnDownloadManagerDownloadStarted(object sender, DownloadEventArgs e)
		{
			e.FaxAttachmentContainer.Message.DownloadProgressChanged += OnFaxDownloadProgressChanged;

			// Update the state of the GUI override controls
			_downloading = true;
			downloadingPanel.PercentComplete = 100;
			UpdateControlStates();
		}

		/// <summary>
		/// Only events whose sender is a FaxMessage and whose user state is a FaxAttachment are
		/// forwarded; others are ignored.
		/// </summary>
		private void OnFaxDownloadProgressChanged(object sender, TransferProgressChangedEventArgs e)
		{
			FaxAttachment attachment = e.UserState as FaxAttachment;
			FaxMessage message = sender as FaxMessage;

			FaxAttachmentContainer container;
			if (message != null && attachment != null)
			{
				container = new FaxAttachmentContainer(message, attachment);
				UpdateProgress(container, e.ProgressPercentage);
			}
		}

		/// <summary>
		/// The container travels along for the cross-thread call, but only the percentage reaches
		/// the downloading panel.
		/// </summary>
		private void UpdateProgress(FaxAttachmentContainer container, int progress)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new UpdateProgressDel(UpdateProgress), container, progress);
				return;
			}

			downloadingPanel.PercentComplete = progress;
		}
		#endregion

		#region IConnManagerCallback Members

		/// <summary>
		/// All four connection callbacks call RefreshList, which itself checks whether the session
		/// is up.
		/// </summary>
		public void NewConn()
		{
			RefreshList();
		}

		public void ConnKilled()
		{
			RefreshList();
		}

		public void ConnDown()
		{
			RefreshList();
		}

		public void ConnUp()
		{
			RefreshList();
		}

		#endregion

		#region UI initialization

		/// <summary>
		/// Attaches the fax event handlers when asked to register and they are not yet attached,
		/// detaches them when asked to unregister and they are attached. For example, two
		/// RefreshList calls while the connection is up subscribe only once.
		/// </summary>
		void HandleEventListenerRegistration(bool register)
		{
			if (register)
			{
				if (_bHandlersRegistered == false && null != _umManager)
				{
					_umManager.NewFax += OnNewFax;
					_umManager.FaxDeleted += OnFaxDeleted;
					_umManager.FaxUpdated += OnFaxUpdated;
				}
			}
			else
			{
				if (_bHandlersRegistered && null != _umManager)
				{
					_umManager.NewFax -= OnNewFax;
					_umManager.FaxDeleted -= OnFaxDeleted;
					_umManager.FaxUpdated -= OnFaxUpdated;
				}
			}

			_bHandlersRegistered = register;
		}

		/// <summary>
		/// Button images are added in order, so the refresh image gets index 0 and the view image
		/// index 1 in btnImageList.
		/// </summary>
		private void LoadImages()
		{
			_faxImage = LoadImageFromRes("PELMEDEX.ThinClient.PlugIn.FaxViewer.fax_document.png");

			_refreshNormal = LoadTransparentBitmapFromRes("PELMEDEX.ThinClient.PlugIn.FaxViewer.refresh_n.bmp", Color.Magenta);
			_viewFaxNormal = LoadTransparentBitmapFromRes("PELMEDEX.ThinClient.PlugIn.FaxViewer.view_doc_n.bmp", Color.Magenta);

			btnImageList.Images.Clear();
			btnImageList.Images.Add(_refreshNormal);
			btnImageList.Images.Add(_viewFaxNormal);
		}

		/// <summary>
		/// Returns null when the embedded resource is missing or cannot be read as an image; either
		/// case is traced, never thrown.
		/// </summary>
		private Image LoadImageFromRes(string strResource)
		{
			using (TraceTopics.FaxViewer.scope("FaxViewerViewPage.LoadImageFromRes"))
			{
				Image retImage = null;

				try
				{
					// Get the resource
					Stream resStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResource);
					if (null != resStream)
					{
						// Load the image from the stream
						retImage = Image.FromStream(resStream);
					}
					else
					{
						TraceTopics.FaxViewer.warning("Can't find image {}", strResource);
					}
				}
				catch (Exception e)
				{
					TraceTopics.FaxViewer.exception(e, "Error loading embedded resource: {}", strResource);
				}

				return retImage;
			}
		}

		/// <summary>
		/// Like LoadImageFromRes, but loads a Bitmap and makes the given key colour transparent;
		/// LoadImages passes Magenta, the same colour btnImageList treats as transparent.
		/// </summary>
		private Image LoadTransparentBitmapFromRes(string strResource, Color transparency)
		{
			using (TraceTopics.FaxViewer.scope("FaxViewerViewPage.LoadTransparentBitmapFromRes"))
			{
				Image retImage = null;

				try
				{
					// Get the resource
					Stream resStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResource);
					if (null != resStream)
					{
						// Load the image from the stream
						Bitmap bitmap = new Bitmap(resStream);
						bitmap.MakeTransparent(transparency);
						retImage = bitmap;
					}
					else
					{
						TraceTopics.FaxViewer.warning("Can't find image {}", strResource);
					}
				}
				catch (Exception e)
				{
					TraceTopics.FaxViewer.exception(e, "Error loading embedded resource: {}", strResource);
				}

				return retImage;
			}
		}

		#endregion

		#region Fax management

		/// <summary>
		/// Returns null unless exactly one row is selected and its Tag holds a
		/// FaxAttachmentContainer.
		/// </summary>
		private FaxAttachmentContainer GetSelectedFax()
		{
			FaxAttachmentContainer fax = null;
			if (faxListView.SelectedItems.Count == 1)
				fax = faxListView.SelectedItems[0].Tag as FaxAttachmentContainer;
			return fax;
		}

		/// <summary>
		/// Deletion is requested only while the session is up; the row is not removed here but in
		/// OnFaxDeleted when the manager reports the deletion.
		/// </summary>
		private void DeleteSelectedFax()
		{
			FaxAttachmentContainer fax = GetSelectedFax();
			if (fax != null && IceConnManager.IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
			{
				fax.Message.DeleteAsync(DeleteCompleted, null);
			}
		}

		private void DeleteCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{ }
		}

		/// <summary>
		/// An existing non-empty local path is opened at once; otherwise the fax is queued and
		/// CompleteDownload opens it when finished, because no Save As entry exists for it.
		/// </summary>
		private void DownloadAndOpenSelectedFax()
		{
			FaxAttachmentContainer fax = GetSelectedFax();
			if (fax != null)
			{
				string tempFax = DownloadManager.Instance[fax];
				if (!string.IsNullOrEmpty(tempFax))
				{
					OpenFaxFile(fax);
				}
				else
				{
					_downloadManager.Enqueue(fax);
				}
			}
		}

		/// <summary>
		/// Downloads the fax file if necessary, and then saves it to the location specified by the user.
		/// </summary>
		private void SaveFaxFile()
		{
			// Any exception not handled inside ends in a generic error message box.
			using (TraceTopics.FaxViewer.scope("FaxViewerViewPage.SaveFaxFile"))
			{
				try
				{
					FaxAttachmentContainer selectedFax = GetSelectedFax();
					if (selectedFax != null)
					{
						SaveFileDialog save = new SaveFileDialog();
 
						save.AddExtension = true;
						save.CheckFileExists = false;
						save.CheckPathExists = false;
						save.DefaultExt = Path.GetExtension(selectedFax.Attachment.Name);
						save.FileName = selectedFax.Attachment.Name;
						// For an attachment named "scan.tif" the extension is ".tif", giving the
						// filter ".tif Files|*.tif".
						save.Filter = string.Format("{0} Files|*{0}", Path.GetExtension(selectedFax.Attachment.Name));
						save.OverwritePrompt = true;
						save.Title = Localization.LoadString("SAVE_FAX_DIALOG_TITLE");

						if (save.ShowDialog() == DialogResult.OK)
						{
							string downloadPath = DownloadManager.Instance[selectedFax];
							// A fax already downloaded is copied straight to the chosen file,
							// overwriting it; an IOException is traced and shown, and either way
							// no download is queued.
							if (null != downloadPath && downloadPath.Length > 0)
							{
								try
								{
									File.Copy(downloadPath, save.FileName, true);

									// We're done--the file is where it is supposed to be
									return;
								}
								catch (IOException exception)
								{
									TraceTopics.FaxViewer.exception(exception, "Error saving file from {} to {}", downloadPath, save.FileName );
									LocalizedMessageBox.Show(exception.Message,
										Localization.LoadString("ERROR_SAVING_FILE_DIALOG_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
									return;
								}
							}

							// We have not yet downloaded the file. Download it and then save the file
							if (!_downloadFaxToSave.ContainsKey(selectedFax))
							{
								_downloadFaxToSave.Add(selectedFax, save.FileName);
							}
							else
							{
								_downloadFaxToSave[selectedFax] = save.FileName;
							}

							_downloadManager.Enqueue(selectedFax);
						}
					}
				}
				catch (Exception)
				{
					LocalizedMessageBox.Show(Localization.LoadString("UNSPECIFIED_ERROR_WHILE_SAVING"),
						Localization.LoadString("ERROR_SAVING_FILE_DIALOG_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// With the session up, handlers are attached before the cache refresh is requested, so the
		/// fax events it produces reach the list; with the session down, handlers are detached and
		/// the list is left as is.
		/// </summary>
		private void RefreshList()
		{
			if (IceConnManager.IceLibSession.ConnectionState == IceLib.Connection.ConnectionState.Up)
			{
				HandleEventListenerRegistration(true);
				// Passes Int32.MaxValue as the first argument and the manager itself as the user
				// state of the async call.
				_umManager.RefreshFaxCacheAsync(Int32.MaxValue, RefreshFaxCacheCompleted, _umManager);
			}
			else
			{
				HandleEventListenerRegistration(false);
			}
		}

		private void RefreshFaxCacheCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{}
		}
	
		#endregion

		#region UI Bindings
		private void viewMenuItem_Click(object sender, System.EventArgs e)
		{
			DownloadAndOpenSelectedFax();
		}

		private void faxListView_DoubleClick(object sender, System.EventArgs e)
		{
			DownloadAndOpenSelectedFax();
		}

		private void deleteMenuItem_Click(object sender, System.EventArgs e)
		{
			if (LocalizedMessageBox.Show(Localization.LoadString("FAXVIEWER_CONFIRM_DELETE"), 
				Localization.LoadString("FAXVIEWER_CONFIRM_DELETE_CAPTION"), MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				DeleteSelectedFax();
			}
		}

		private void refreshListMenuItem_Click(object sender, System.EventArgs e)
		{
			RefreshList();
		}
		#endregion

		#region UnifiedMessagingManager event handlers

		/// <summary>
		/// Each allowed attachment becomes its own row; a message with three attachments of which
		/// two pass the filter yields two rows. Messages with no attachments are skipped.
		/// </summary>
		private void OnNewFax(object sender, FaxEventArgs e)
		{
			if (e.Message == null || e.Message.Attachments.Count == 0)
				return;

			for (int i = 0; i < e.Message.Attachments.Count; i++)
			{
				if (_attachmentFilter.IsAllowed(e.Message.Attachments[i]))
					AddOrUpdateListItem(new FaxAttachmentContainer(e.Message, e.Message.Attachments[i]));
			}
		}

		/// <summary>
		/// Mirrors OnNewFax, removing the row of each allowed attachment instead of adding it.
		/// </summary>
		private void OnFaxDeleted(object sender, FaxEventArgs e)
		{
			if (e.Message == null || e.Message.Attachments.Count == 0)
				return;

			for (int i = 0; i < e.Message.Attachments.Count; i++)
			{
				if (_attachmentFilter.IsAllowed(e.Message.Attachments[i]))
					RemoveListItem(new FaxAttachmentContainer(e.Message, e.Message.Attachments[i]));
			}
		}

		/// <summary>
		/// Same handling as OnNewFax: rows of allowed attachments are updated, or added if missing.
		/// </summary>
		private void OnFaxUpdated(object sender, FaxEventArgs e)
		{
			if (e.Message != null && e.Message.Attachments.Count > 0)
			{
				for (int i = 0; i < e.Message.Attachments.Count; i++)
				{
					if (_attachmentFilter.IsAllowed(e.Message.Attachments[i]))
						AddOrUpdateListItem(new FaxAttachmentContainer(e.Message, e.Message.Attachments[i]));
				}
			}
		}

		/// <summary>
		/// Scans the rows for one whose container equals the given one; a match is updated in
		/// place, otherwise a new row is added, so repeated events for one attachment never create
		/// duplicates.
		/// </summary>
		private void AddOrUpdateListItem(FaxAttachmentContainer container)
		{
			if (InvokeRequired)
			{
				Action<FaxAttachmentContainer> action = AddOrUpdateListItem;
				BeginInvoke(action, container);
				return;
			}

			// This message/attachment already exists in the list. Update its details
			foreach (ListViewItem existingListItem in faxListView.Items)
			{
				var faxContainer = existingListItem.Tag as FaxAttachmentContainer;
				if (faxContainer != null && faxContainer.Equals(container))
				{
					TraceTopics.FaxViewer.verbose("Updating the fax line item for Message ID {}, Attachment ID {}",
					                              faxContainer.Message.Id, faxContainer.Attachment.Id);

					UpdateListItem(existingListItem, container);
					return;
				}
			}

			// This fax/attachment was not already in the list. Add a new one for it
			TraceTopics.FaxViewer.verbose("No fax line item existed yet for for Message ID {}, Attachment ID {}",
			                              container.Message.Id, container.Attachment.Id);

			string[] columnValues = {
				container.Message.DateReceived.ToShortDateString(),
				container.Message.From.Name,
				container.Message.Subject
			};

			// Image index 0 refers to the first image in _imagelist, the list's small image list.
			ListViewItem item = new ListViewItem(columnValues, 0);
			item.Tag = container;
			DisplayReadStatus(item, container);

			faxListView.Items.Add(item);
			// Re-sorts after every change so the new row takes its place under the current sort
			// column and order.
			faxListView.Sort();
		}

		private void UpdateListItem(ListViewItem item, FaxAttachmentContainer container)
		{
			item.SubItems[0].Text = container.Message.DateReceived.ToShortDateString();
			item.SubItems[1].Text = container.Message.From.Name;
			item.SubItems[2].Text = container.Message.Subject;
			DisplayReadStatus(item, container);
			faxListView.Sort();
		}

		/// <summary>
		/// A new Font is built from the item's current font with only the style changed, so unread
		/// faxes show bold and read ones regular.
		/// </summary>
		private static void DisplayReadStatus(ListViewItem item, FaxAttachmentContainer container)
		{
			// Bold style indicates the message has not been read; regular style indicates it has been read
			if (container.Message.HasBeenRead)
			{ 
				item.Font = new Font(item.Font, FontStyle.Regular);
			}
			else
			{
				item.Font = new Font(item.Font, FontStyle.Bold);
			}
		}

		/// <summary>
		/// Removes at most the first matching row and stops; the list is re-sorted even when
		/// nothing matched.
		/// </summary>
		private void RemoveListItem(FaxAttachmentContainer container)
		{
			if (InvokeRequired)
			{
				Action<FaxAttachmentContainer> action = RemoveListItem;
				BeginInvoke(action, container);
				return;
			}

			foreach (ListViewItem existingListItem in faxListView.Items)
			{
				var faxContainer = existingListItem.Tag as FaxAttachmentContainer;
				if (faxContainer != null && faxContainer.Equals(container))
				{
					faxListView.Items.Remove(existingListItem);
					break;
				}
			}
			faxListView.Sort();
		}

		#endregion

		#region Download progress cancellation
		
		/// <summary>
		/// Cancels the download of whichever fax is selected at the time of the click; nothing
		/// happens when none is selected.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			FaxAttachmentContainer fax = GetSelectedFax();
			if (fax != null)
			{
				_downloadManager.CancelDownload(fax);
			}
		}

		private void OnFaxSelectionChanged(object sender, EventArgs e)
		{
			UpdateControlStates();
		}

		#endregion

		#region Toolbar buttons clicked

		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Equals(toolBarButtonRefresh))
			{
				RefreshList();
			}
			else if (e.Button.Equals(toolBarButtonView))
			{
				DownloadAndOpenSelectedFax();
			}
		}
		#endregion

		#region Delegates

		/// <summary>
		/// Lets UpdateProgress re-post itself to the UI thread with both of its arguments.
		/// </summary>
		private delegate void UpdateProgressDel(FaxAttachmentContainer container, int progress);

		/// <summary>
		/// These fixed widths replace the widths loaded from resources once the page loads.
		/// </summary>
		private void FaxViewerViewPage_Load(object sender, EventArgs e)
		{
			receivedColumnHeader.Width = 200;
			fromColumnHeader.Width = 250;
			subjectColumnHeader.Width = 400;
		}

		/// <summary>
		/// Disables the item immediately; UpdateControlStates re-enables it only if a local path
		/// appears again.
		/// </summary>
		private void menuItemRemoveLocal_Click(object sender, EventArgs e)
		{
			_downloadManager.RemoveLocalCopy(GetSelectedFax());
			menuItemRemoveLocal.Enabled = false;
		}

		/// <summary>
		/// Clicking the current column flips the order; clicking another column sorts it ascending.
		/// From the initial state (column 0, no order), a first click on column 0 finds the order
		/// not Ascending and sets Ascending; a second click makes it Descending.
		/// </summary>
		private void faxListView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column == _listViewSorter.ColumnToSort)
			{
				if (_listViewSorter.OrderOfSort == SortOrder.Ascending)
					_listViewSorter.OrderOfSort = SortOrder.Descending;
				else
					_listViewSorter.OrderOfSort = SortOrder.Ascending;
			}
			else
			{
				_listViewSorter.ColumnToSort = e.Column;
				_listViewSorter.OrderOfSort = SortOrder.Ascending;
			}
			faxListView.Sort();
		}

		private void menuItemSaveAs_Click(object sender, EventArgs e)
		{
			SaveFaxFile();
		}
		#endregion

		#region List View Column Sorter
		/// <summary>
		/// This class is an implementation of the 'IComparer' interface.
		/// </summary>
		private class FaxListViewColumnSorter : IComparer
		{
			private int _columnToSort;
			private SortOrder _orderOfSort;

			public int ColumnToSort
			{
				get { return _columnToSort; }
				set { _columnToSort = value; }
			}
			public SortOrder OrderOfSort
			{
				get { return _orderOfSort; }
				set { _orderOfSort = value; }
			}

			public FaxListViewColumnSorter()
			{
				_columnToSort = 0;
				// With order None, Compare returns 0 for every pair until a column header is
				// clicked.
				_orderOfSort = SortOrder.None;
			}

			/// <summary>
			/// Return '-1' if 'x' is less than 'y'
			/// Return '0' if 'x' equals 'y'
			/// Return '1' if 'x' is greater than 'y'
			/// </summary>
			public int Compare(object x, object y)
			{
				using (TraceTopics.FaxViewer.scope("ListViewColumnSorter.Compare"))
				{
					int compareResult = 0;

					try
					{
						if (_orderOfSort != SortOrder.None)
						{
							ListViewItem xItem = (ListViewItem)x;
							ListViewItem yItem = (ListViewItem)y;
							FaxAttachmentContainer xFaxContainer = xItem.Tag as FaxAttachmentContainer;
							FaxAttachmentContainer yFaxContainer = yItem.Tag as FaxAttachmentContainer;

							// The date column is compared by the received date rather than its text
							if (_columnToSort == 0)
							{
								compareResult = xFaxContainer.Message.DateReceived.CompareTo(yFaxContainer.Message.DateReceived);
							}
							else
							{
								compareResult = string.Compare(xItem.SubItems[_columnToSort].Text, yItem.SubItems[_columnToSort].Text);
							}

							// Calculate correct return value based on object comparison
							if (_orderOfSort == SortOrder.Ascending)
								return compareResult;
							else if (_orderOfSort == SortOrder.Descending)
								return (-compareResult);
							else
								compareResult = 0;
						}
					}
					catch (Exception e)
					{
						TraceTopics.FaxViewer.exception(e, "Error comparing list view items");
						return 0;
					}

					return compareResult;
				}
			}
		}
		#endregion
	}
}
