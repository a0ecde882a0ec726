/*
 * Runs the fax client's main window. The window starts minimized and hidden, owns the fax viewer
 * windows, and shows a live list of submitted faxes. When ConnManager reports a new connection,
 * NewConn subscribes to fax monitor updates. Each update is moved to the UI thread, rendered by
 * BuildListItem and placed by UpdateMonitorRow; finished faxes are timestamped in _completedFaxes
 * so a two-second timer can drop them from the list about six minutes later. A right-click tags
 * the context menu with a row's FaxStatus, which the cancel and properties commands then read.
 * Closing only minimizes unless _bTryingToExit is set, and then every viewer must close or the
 * shutdown is cancelled.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Threading;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Common.Win32;

using PELMEDEX.ThinFax.Framework;
using PELMEDEX.ThinFax.Desktop;
using PELMEDEX.ThinFax.Resources;
using PELMEDEX.ThinFax.Login;
using PELMEDEX.ThinFax.Config;

using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Client.Common;
using PELMEDEX.Client.Common.UI;

namespace PELMEDEX.ThinFax.MainForm
{
	public class MainForm
		: PrimeForm, IConnManagerCallback
	{
		#region Fields
		private const int WM_SYSCOMMAND = 274;
		private const int MF_SEPARATOR = 2048;
		private const int MF_STRING = 0;
		/// <summary>
		/// System-command id checked in WndProc; a WM_SYSCOMMAND whose WParam equals this value
		/// exits the application.
		/// </summary>
		private const int ID_EXIT = 1000;
		private const int WM_SETCURSOR = 32;

		private UnifiedMessagingManager _UnifiedMessagingManager;
		/// <summary>
		/// Signaled while no cleanup pass is running. UpdateMonitorRow starts the cleanup timer
		/// only when this is signaled. It starts signaled, so the first finished fax can start the
		/// timer.
		/// </summary>
		private ManualResetEvent _CleanupCompleteEvent;
		private System.Windows.Forms.MainMenu _mainmenu;
		private System.Windows.Forms.MenuItem _menuFile;
		private System.Windows.Forms.MenuItem _menuitemNew;
		private System.Windows.Forms.MenuItem _menuitemOpen;
		private System.Windows.Forms.MenuItem _seperator1;
		private System.Windows.Forms.MenuItem _menuitemExit;
		private TrayIcon _trayicon;
		/// <summary>
		/// Set by Exit and by WM_QUERYENDSESSION so MainForm_Closing really closes instead of
		/// minimizing. It is reset to false when a viewer refuses to close.
		/// </summary>
		private bool _bTryingToExit;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer _timerCleanup;
		private System.Windows.Forms.MenuItem _menuHelp;
		private System.Windows.Forms.MenuItem _menuitemHelpTopics;
		private System.Windows.Forms.MenuItem _menuitemHelpIndex;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem _menuHelpI3;
		private System.Windows.Forms.MenuItem _menuHelpI3Home;
		private System.Windows.Forms.MenuItem _menuHelpI3Support;
		private System.Windows.Forms.MenuItem _menuHelpI3Community;
		private System.Windows.Forms.MenuItem _menuHelpI3Feedback;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem _menuitemAbout;
		private System.Windows.Forms.ContextMenuStrip _faxContextMenu;
		private System.Windows.Forms.ToolStripMenuItem _cancelFaxMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _propertiesMenuItem;
		private System.Windows.Forms.StatusStrip _statusStrip;
		private System.Windows.Forms.ListView statusList;
		private System.Windows.Forms.ColumnHeader faxToColumn;
		private System.Windows.Forms.ColumnHeader submittedColumn;
		private System.Windows.Forms.ColumnHeader statusColumn;
		private System.Windows.Forms.ColumnHeader pageColumn;
		private System.Windows.Forms.ColumnHeader infoColumn;

		/// <summary>
		/// Maps a finished envelope id to the time it last reached Successful or Failed;
		/// OnTimerCleanup removes entries older than s_EnvelopeTimeout along with their list rows.
		/// </summary>
		private Hashtable _completedFaxes = new Hashtable();
		/// <summary>
		/// Initialized from the registry through GetUseStoredCredentialsOnConnectDefault when the
		/// form is constructed.
		/// </summary>
		private bool _bUseStoredCredentialsOnConnect = GetUseStoredCredentialsOnConnectDefault();
		/// <summary>
		/// While true, a user close only minimizes (and MainForm_SizeChanged then hides) the
		/// window.
		/// </summary>
		private bool _bMinimizeOnClose = true;

		/// <summary>
		/// Six minutes: how long a finished fax stays visible in the status list before the cleanup
		/// timer removes it.
		/// </summary>
		private static readonly TimeSpan s_EnvelopeTimeout = new TimeSpan(0, 6, 0);
		private static readonly string MESSAGEBOX_TITLE = Localization.LoadString("DIALOG_TITLE");
		private static readonly string USESTOREDCRED_DEFAULT_REGKEY = "Software\\Example Vendor\\InteractionFax\\1.0";
		#endregion

		#region Construction
		/// <summary>
		/// The splash screen is shown before the controls are built, and OnFormLoad fades it.
		/// Subscribing to ConnManager makes this form receive the
		/// NewConn/ConnUp/ConnDown/ConnKilled callbacks.
		/// </summary>
		public MainForm()
		{
			using (TraceTopics.MainForm.scope("PELMEDEX.ThinFax.MainForm.MainForm ctor"))
			{
				// prevents controls from being redrawn in faded state after reactivate
				ToolStripManager.VisualStylesEnabled = false;

				Splashscreen.Display();

				InitializeComponent();

				// Created signaled so the first completed fax in UpdateMonitorRow can start the
				// cleanup timer.
				_CleanupCompleteEvent = new ManualResetEvent(true);

				this.Icon = Misc.FaxStatusIcon;
				this._trayicon = new TrayIcon(this);
				
				this._statusStrip.Items.Add(new ConnectionStripItem(this));

				// Subscribe to global connection events
				ConnManager.Subscribe(this);
			}			
		}

		/// <summary>
		/// Builds the menus, the 2000 ms cleanup timer, the fax context menu and the five-column
		/// status list. The form is set to start minimized and not shown in the taskbar; Pop later
		/// reveals it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this._mainmenu = new System.Windows.Forms.MainMenu(this.components);
			this._menuFile = new System.Windows.Forms.MenuItem();
			this._menuitemNew = new System.Windows.Forms.MenuItem();
			this._menuitemOpen = new System.Windows.Forms.MenuItem();
			this._seperator1 = new System.Windows.Forms.MenuItem();
			this._menuitemExit = new System.Windows.Forms.MenuItem();
			this._menuHelp = new System.Windows.Forms.MenuItem();
			this._menuitemHelpTopics = new System.Windows.Forms.MenuItem();
			this._menuitemHelpIndex = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this._menuHelpI3 = new System.Windows.Forms.MenuItem();
			this._menuHelpI3Home = new System.Windows.Forms.MenuItem();
			this._menuHelpI3Support = new System.Windows.Forms.MenuItem();
			this._menuHelpI3Community = new System.Windows.Forms.MenuItem();
			this._menuHelpI3Feedback = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this._menuitemAbout = new System.Windows.Forms.MenuItem();
			this._timerCleanup = new System.Windows.Forms.Timer(this.components);
			this._faxContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._cancelFaxMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._propertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusList = new System.Windows.Forms.ListView();
			this.faxToColumn = new System.Windows.Forms.ColumnHeader();
			this.submittedColumn = new System.Windows.Forms.ColumnHeader();
			this.statusColumn = new System.Windows.Forms.ColumnHeader();
			this.pageColumn = new System.Windows.Forms.ColumnHeader();
			this.infoColumn = new System.Windows.Forms.ColumnHeader();
			this._faxContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// _mainmenu
			// 
			this._mainmenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._menuFile,
				this._menuHelp});
			// 
			// _menuFile
			// 
			this._menuFile.Index = 0;
			this._menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._menuitemNew,
				this._menuitemOpen,
				this._seperator1,
				this._menuitemExit});
			resources.ApplyResources(this._menuFile, "_menuFile");
			// 
			// _menuitemNew
			// 
			this._menuitemNew.Index = 0;
			resources.ApplyResources(this._menuitemNew, "_menuitemNew");
			this._menuitemNew.Click += new System.EventHandler(this.OnMenuNewFax);
			// 
			// _menuitemOpen
			// 
			this._menuitemOpen.Index = 1;
			resources.ApplyResources(this._menuitemOpen, "_menuitemOpen");
			this._menuitemOpen.Click += new System.EventHandler(this.OnMenuOpenFax);
			// 
			// _seperator1
			// 
			this._seperator1.Index = 2;
			resources.ApplyResources(this._seperator1, "_seperator1");
			// 
			// _menuitemExit
			// 
			this._menuitemExit.Index = 3;
			resources.ApplyResources(this._menuitemExit, "_menuitemExit");
			this._menuitemExit.Click += new System.EventHandler(this.OnMenuExit);
			// 
			// _menuHelp
			// 
			this._menuHelp.Index = 1;
			this._menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._menuitemHelpTopics,
				this._menuitemHelpIndex,
				this.menuItem4,
				this._menuHelpI3,
				this.menuItem10,
				this._menuitemAbout});
			resources.ApplyResources(this._menuHelp, "_menuHelp");
			// 
			// _menuitemHelpTopics
			// 
			this._menuitemHelpTopics.Index = 0;
			resources.ApplyResources(this._menuitemHelpTopics, "_menuitemHelpTopics");
			this._menuitemHelpTopics.Click += new System.EventHandler(this.OnHelpTopics);
			// 
			// _menuitemHelpIndex
			// 
			this._menuitemHelpIndex.Index = 1;
			resources.ApplyResources(this._menuitemHelpIndex, "_menuitemHelpIndex");
			this._menuitemHelpIndex.Click += new System.EventHandler(this.OnHelpIndex);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// _menuHelpI3
			// 
			this._menuHelpI3.Index = 3;
			this._menuHelpI3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this._menuHelpI3Home,
				this._menuHelpI3Support,
				this._menuHelpI3Community,
				this._menuHelpI3Feedback});
			resources.ApplyResources(this._menuHelpI3, "_menuHelpI3");
			// 
			// _menuHelpI3Home
			// 
			this._menuHelpI3Home.Index = 0;
			resources.ApplyResources(this._menuHelpI3Home, "_menuHelpI3Home");
			this._menuHelpI3Home.Click += new System.EventHandler(this.OnHelpI3Home);
			// 
			// _menuHelpI3Support
			// 
			this._menuHelpI3Support.Index = 1;
			resources.ApplyResources(this._menuHelpI3Support, "_menuHelpI3Support");
			this._menuHelpI3Support.Click += new System.EventHandler(this.OnHelpI3Support);
			// 
			// _menuHelpI3Community
			// 
			this._menuHelpI3Community.Index = 2;
			resources.ApplyResources(this._menuHelpI3Community, "_menuHelpI3Community");
			this._menuHelpI3Community.Click += new System.EventHandler(this.OnHelpI3Community);
			// 
			// _menuHelpI3Feedback
			// 
			this._menuHelpI3Feedback.Index = 3;
			resources.ApplyResources(this._menuHelpI3Feedback, "_menuHelpI3Feedback");
			this._menuHelpI3Feedback.Click += new System.EventHandler(this.OnHelpI3Feedback);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 4;
			resources.ApplyResources(this.menuItem10, "menuItem10");
			// 
			// _menuitemAbout
			// 
			this._menuitemAbout.Index = 5;
			resources.ApplyResources(this._menuitemAbout, "_menuitemAbout");
			this._menuitemAbout.Click += new System.EventHandler(this.OnHelpAbout);
			// 
			// _timerCleanup
			// 
			this._timerCleanup.Interval = 2000;
			this._timerCleanup.Tick += new System.EventHandler(this.OnTimerCleanup);
			// 
			// _faxContextMenu
			// 
			this._faxContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this._cancelFaxMenuItem,
				this._propertiesMenuItem});
			this._faxContextMenu.Name = "contextMenuStrip1";
			resources.ApplyResources(this._faxContextMenu, "_faxContextMenu");
			// 
			// _cancelFaxMenuItem
			// 
			this._cancelFaxMenuItem.Name = "_cancelFaxMenuItem";
			resources.ApplyResources(this._cancelFaxMenuItem, "_cancelFaxMenuItem");
			this._cancelFaxMenuItem.Click += new System.EventHandler(this._cancelFaxMenuItem_Click);
			// 
			// _propertiesMenuItem
			// 
			this._propertiesMenuItem.Name = "_propertiesMenuItem";
			resources.ApplyResources(this._propertiesMenuItem, "_propertiesMenuItem");
			this._propertiesMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
			// 
			// _statusStrip
			// 
			resources.ApplyResources(this._statusStrip, "_statusStrip");
			this._statusStrip.Name = "_statusStrip";
			this._statusStrip.ShowItemToolTips = true;
			// 
			// statusList
			// 
			this.statusList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.faxToColumn,
				this.submittedColumn,
				this.statusColumn,
				this.pageColumn,
				this.infoColumn});
			resources.ApplyResources(this.statusList, "statusList");
			this.statusList.FullRowSelect = true;
			this.statusList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.statusList.MultiSelect = false;
			this.statusList.Name = "statusList";
			this.statusList.UseCompatibleStateImageBehavior = false;
			this.statusList.View = System.Windows.Forms.View.Details;
			this.statusList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.statusList_MouseDown);
			// 
			// faxToColumn
			// 
			resources.ApplyResources(this.faxToColumn, "faxToColumn");
			// 
			// submittedColumn
			// 
			resources.ApplyResources(this.submittedColumn, "submittedColumn");
			// 
			// statusColumn
			// 
			resources.ApplyResources(this.statusColumn, "statusColumn");
			// 
			// pageColumn
			// 
			resources.ApplyResources(this.pageColumn, "pageColumn");
			// 
			// infoColumn
			// 
			resources.ApplyResources(this.infoColumn, "infoColumn");
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.statusList);
			this.Controls.Add(this._statusStrip);
			this.MaximizeBox = false;
			this.Menu = this._mainmenu;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.ShowInTaskbar = false;
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
			this._faxContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Public Methods

		public bool UseStoredCredentialsOnConnect
		{
			get { return this._bUseStoredCredentialsOnConnect; }
			set { this._bUseStoredCredentialsOnConnect = value; }
		}

		public event EventHandler AnnotationDefaultsChanged;

		/// <summary>
		/// Reads the NoAutoLogin value from the vendor key, trying HKEY_CURRENT_USER first and
		/// HKEY_LOCAL_MACHINE only when the user key is missing. The result is false only when
		/// NoAutoLogin is 1; a value of 0 or 2, an absent value or any exception leaves the default
		/// true.
		/// </summary>
		static public bool GetUseStoredCredentialsOnConnectDefault()
		{
			bool value = true;

			try
			{
				// Try HKEY_CURRENT_USER
				Microsoft.Win32.RegistryKey rootRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(MainForm.USESTOREDCRED_DEFAULT_REGKEY);

				// Try HKEY_LOCAL_MACHINE
				if (rootRegKey == null)
				{
					rootRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(MainForm.USESTOREDCRED_DEFAULT_REGKEY);
				}

				if ((rootRegKey != null) && (rootRegKey.ValueCount > 0))
				{
					bool bNoAutoLogin = false;

                    // Scans the value names case-insensitively so GetValue is called only when the
                    // value exists.
                    String[] valueNames = rootRegKey.GetValueNames();
                    foreach (String valueName in valueNames)
                    {
                        if (String.Compare(valueName, "NoAutoLogin", true, CultureInfo.InvariantCulture) == 0)
                        {
                            bNoAutoLogin = true;
                            break;
                        }
                    }
                    
					if (bNoAutoLogin)
					{
						// A non-integer value throws here; the empty catch then leaves the result
						// at true.
						int noAutoLogin = (int)rootRegKey.GetValue("NoAutoLogin");
						if (noAutoLogin == 1)
						{
							value = false;
						}
					}
				}
			}
			catch
			{
			}

			return value;
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Reveals the hidden main window from any thread by re-posting itself to the UI thread
		/// with BeginInvoke. It also restores the window if it is minimized.
		/// </summary>
		public override void Pop()
		{
			if (this.InvokeRequired)
			{
				TraceTopics.MainForm.note("MainForm.Pop invoke required");
				MethodInvoker invoke = new MethodInvoker(this.Pop);
				this.BeginInvoke(invoke);
				return;
			}

			try
			{
				TraceTopics.MainForm.note("MainForm.Pop");
				ShowInTaskbar = true;
				Show();

				if (WindowState == FormWindowState.Minimized)
				{
					WindowState = FormWindowState.Normal;
				}
				
				if (!TopMost)
				{
					// Toggling TopMost on and off lifts the window to the top of the z-order
					// without leaving it permanently topmost.
					TopMost = true;
					TopMost = false;
				}
			}

			catch(Exception exp)
			{
				TraceTopics.MainForm.exception(exp, "MainForm.Pop");
			}
		}

		/// <summary>
		/// The flag must be set before Close so MainForm_Closing treats this as a real exit rather
		/// than a minimize.
		/// </summary>
		public override void Exit()
		{
			TraceTopics.MainForm.note("MainForm.Exit");

			this._bTryingToExit = true;
			this.Close();
		}
		#endregion

		#region Private Methods

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TraceTopics.MainForm.note("MainForm.MainForm_Closing");

			// A plain user close becomes a minimize; MainForm_SizeChanged then hides the window,
			// leaving only the tray icon.
			if (!_bTryingToExit && _bMinimizeOnClose)
			{
				WindowState = FormWindowState.Minimized;
				e.Cancel = true;
				return;
			}

			// If we have any open viewers, close them here
			if (FrameworkContext.Forms.Count > 0)
			{
				// Closes viewers one at a time from index 0, expecting each close to shrink
				// FrameworkContext.Forms. If the count does not drop, a viewer refused to close,
				// so the whole exit is cancelled.
				int count = FrameworkContext.Forms.Count;
				while (count > 0)
				{
					Form form = FrameworkContext.Forms[0];
					if (form != null)
					{
						form.Close();
						if (FrameworkContext.Forms.Count < count)
						{
							count = FrameworkContext.Forms.Count;
						}
						else
						{
							// if a viewer didn't close, cancel out of this whole process
							e.Cancel = true;
							break;
						}
					}
				}
			}

			if (e.Cancel)
			{
				// Clearing the flag makes the next user close minimize again instead of retrying
				// the exit.
				this._bTryingToExit = false;
				return;
			}

			// Position is saved and the connection dropped only once the close is certain.
			LocalSettings.SaveFormPosition(this, "MainForm");

			ConnManager.Disconnect();
		}

		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			// Bug 971 - prevent accidental paste of generic metafile
			IDataObject dataObject = Clipboard.GetDataObject();
			// Replaces clipboard contents only when they are in the fax clipboard format, so other
			// applications' clipboard data is left alone.
			if (dataObject.GetDataPresent(FaxClipboardData.Format.Name))
			{
				Clipboard.SetDataObject(new DataObject());
			}

			// Bug 3543
			Application.ExitThread();
		}

		/// <summary>
		/// In design mode it returns before touching the splash screen or stored settings.
		/// </summary>
		private void OnFormLoad(object sender, System.EventArgs e)
		{
			using (TraceTopics.MainForm.scope("OnLoad"))
			{
				if (this.DesignMode)
				{
					return;
				}

				Splashscreen.Fade();

                LocalSettings.LoadFormPosition(this, "MainForm");
            }
        }

		#endregion


		// Process Windows Messages
		protected override void WndProc(ref Message m)
		{
			// 17 = WM_QUERYENDSESSION
			if (m.Msg == 17)
			{
				// During session end this forces MainForm_Closing to proceed rather than cancel by
				// minimizing.
				TraceTopics.MainForm.note("MainForm.WndProc WM_QUERYENDSESSION");
				this._bTryingToExit = true;
			}
			else if (m.Msg == WM_SYSCOMMAND)
			{
				if ((int)m.WParam == ID_EXIT)
				{
					TraceTopics.MainForm.note("MainForm.WndProc ID_EXIT");
					this.Exit();
				}
			}
			else if (m.Msg == WM_SETCURSOR && this.Cursor == Cursors.WaitCursor)
			{
				// Re-establish the wait cursor as necessary
				Cursor.Current = Cursors.WaitCursor;
			}

			// Every message, including the handled ones, still reaches the base window procedure.
			base.WndProc (ref m);
		}

		/// <summary>
		/// Disconnects and disposes the tray icon before the designer components, then lets the
		/// base class finish.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				ConnManager.Disconnect();
				this._trayicon.Dispose();
				
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// If configuration is still synchronizing, this blocks the calling thread on
		/// DataSyncCompleteEvent. It then re-checks availability and shows an error instead of the
		/// dialog if data is still missing.
		/// </summary>
		public void ConfigureOptions() 
		{
			if (!ConfigurationManager.DataAvailable)
			{
				if (ConfigurationManager.Synchronizing)
				{
					ConfigurationManager.DataSyncCompleteEvent.WaitOne();
				}

				// make sure we've sync'd, rules downloaded, etc
				if (!ConfigurationManager.DataAvailable)
				{
					TraceTopics.MainForm.error("Configuration data not available, unable to access fax options");

					LocalizedMessageBox.Show(this,
						Localization.LoadString("MISSING_CONFIG_MESSAGE"),
						Localization.LoadString("CONFIG_MISSING_DIALOG_TITLE"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Error
						);

					return;
				}
			}

			FaxOptionsDialog todlg = new FaxOptionsDialog();
			todlg.StartPosition = FormStartPosition.CenterScreen;
			todlg.ShowDialog(this);

			// broadcast the change
			if (AnnotationDefaultsChanged != null)
			{
				AnnotationDefaultsChanged(this, EventArgs.Empty);
			}
		}


		/// <summary>
		/// Each viewer's Closed event goes to ViewFormClosed, which exits the application when the
		/// last viewer closes.
		/// </summary>
		public void CreateNewFax()
		{
			TraceTopics.MainForm.note("MainForm.CreateNewFax");

			ViewForm viewForm = new ViewForm(this);
			viewForm.Closed += new EventHandler(ViewFormClosed);
			viewForm.Show();
		}

		/// <summary>
		/// Compares StorageLocation case-insensitively, so reopening the same path brings the
		/// existing viewer forward instead of opening a second one.
		/// </summary>
		public void OpenExistingFax( string faxFileName ) 
		{
			TraceTopics.MainForm.note("MainForm.OpenExistingFax {}", faxFileName);
			bool runNewViewForm = true;

			ViewForm viewForm;
			// check to see if we've already got this open
			if (FrameworkContext.Forms.Count > 0)
			{
				foreach (Form form in FrameworkContext.Forms)
				{
					viewForm = (ViewForm)form;
					if (String.Compare(viewForm.StorageLocation, faxFileName, true) == 0)
					{
						// found it, bring it to the front
						TraceTopics.MainForm.note("Found file in existing view, bringing to foreground");
						runNewViewForm = false;
						ForceForegroundForm(viewForm);
						break;
					}
				}
			}

			if (runNewViewForm)
			{
				viewForm = new ViewForm(this);

				// A viewer whose load fails is closed and unregistered so it is not left in
				// FrameworkContext.Forms, where it would block MainForm_Closing.
				if (viewForm.LoadFax(faxFileName))
				{
					viewForm.Closed += new EventHandler(ViewFormClosed);
					viewForm.Show();
				}
				else 
				{
					// BUG 1809 - close ViewForm if LoadFax fails, because it will prevent app shutdown
					viewForm.Close();

					// in case the load failed after FXB lib started querying
					viewForm.UnRegisterForm();

					LocalizedMessageBox.Show(this, 
						String.Format(Localization.LoadString("LOAD_FAILED"), faxFileName),
						Localization.LoadString("DIALOG_TITLE"),
						MessageBoxButtons.OK, 
						MessageBoxIcon.Exclamation
						);
				}
			}
		}

		public void OpenExistingFax() 
		{
			TraceTopics.MainForm.note("MainForm.OpenExistingFax");

			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = Localization.LoadString("OPEN_FAX_FILE_FILTER");

			// FilterIndex is one-based, so this preselects the third description/pattern pair in
			// the localized filter string.
			dlg.FilterIndex = 3;
			
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				OpenExistingFax(dlg.FileName);
			}
		}

		public void ExitApplication()
		{
			// exit the app
			TraceTopics.MainForm.note("MainForm.ExitApplication");
			Exit();
		}

		#region Event Handlers
		private void OnMenuNewFax(object sender, System.EventArgs e)
		{
			CreateNewFax();
		}

		private void OnMenuOpenFax(object sender, EventArgs e)
		{
			OpenExistingFax();
		}

		private void OnMenuExit(object sender, System.EventArgs e)
		{
			ExitApplication();
		}

		/// <summary>
		/// Together with ShowInTaskbar false, hiding on minimize leaves the tray icon as the only
		/// visible trace of the application.
		/// </summary>
		private void MainForm_SizeChanged(object sender, System.EventArgs e)
		{
			if (base.WindowState == FormWindowState.Minimized)
			{
				base.Hide();
			}
		}

		private void SetFaxMonitorStateCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.MainForm.exception(e.Error, "Failed to enable monitoring");
			}
		}

		/// <summary>
		/// Async completions can arrive off the UI thread, so this re-posts itself with BeginInvoke
		/// before showing any message box.
		/// </summary>
		private void OnCancelFaxCompleted(object sender, AsyncCompletedEventArgs e)
		{
			// Because .NET doesn't re-invoke the sync context
			MethodInvoker methodInvoker = null;

			if (this.InvokeRequired)
			{
				if (methodInvoker == null)
				{
					methodInvoker = delegate() { OnCancelFaxCompleted(sender, e); };
				}

				this.BeginInvoke(methodInvoker);
				return;
			}

			if (e.Error != null)
			{
				TraceTopics.MainForm.exception(e.Error, "Failed to cancel fax");

				LocalizedMessageBox.Show(this, 
					Localization.LoadString("CANCEL_FAILED_ERROR"),
					Localization.LoadString("CANCEL_FAILED_DIALOG_TITLE"),
					MessageBoxButtons.OK, 
					MessageBoxIcon.Exclamation
					);
			}
		}

		/// <summary>
		/// Marshals to the UI thread the same way. It shows the properties dialog on success and a
		/// warning on error.
		/// </summary>
		private void OnGetFaxPropertiesCompleted(object sender, AsyncGetFaxPropertiesEventArgs args)
		{
			// Because .NET doesn't re-invoke the sync context
			MethodInvoker methodInvoker = null;
			
			if (this.InvokeRequired)
			{
				if (methodInvoker == null)
				{
					methodInvoker = delegate() { OnGetFaxPropertiesCompleted(sender, args); };
				}
				
				this.BeginInvoke(methodInvoker);
				return;
			}

			if (args.Error != null)
			{
				TraceTopics.MainForm.exception(args.Error, "Error occurred during Get Fax Properties");
				
				LocalizedMessageBox.Show(this, 
					Localization.LoadString("PROPERTIES_FAILED_ERROR"),
					Localization.LoadString("PROPERTIES_FAILED_DIALOG_TITLE"),
					MessageBoxButtons.OK, 
					MessageBoxIcon.Warning
					);
			}
			else
			{
				FaxPropertiesDialog propertiesDialog = new FaxPropertiesDialog(args.FaxEnvelopeProperties);
				propertiesDialog.ShowDialog(this);
			}
		}
		#endregion

		#region IConnManagerCallback Members
		/// <summary>
		/// Runs on every new connection: binds the messaging manager to the current session,
		/// listens for monitor updates and asks the server to start monitoring. Failures are only
		/// traced.
		/// </summary>
		public void NewConn() 
		{
			// Subscribe to all the stuff we need
			try
			{
				this._UnifiedMessagingManager = UnifiedMessagingManager.GetInstance(ConnManager.IceLibSession);
				this._UnifiedMessagingManager.FaxMonitorUpdate += new EventHandler<FaxMonitorUpdateEventArgs>(_UnifiedMessagingManager_FaxMonitorUpdate);
				this._UnifiedMessagingManager.EnableFaxMonitoringAsync(true, new AsyncCompletedEventHandler(SetFaxMonitorStateCompleted), null);
			}
			catch (Exception exp)
			{
				TraceTopics.MainForm.exception(exp, "Failed to enable monitoring");
			}
		}

		public void ConnKilled() 
		{
		}

		public void ConnDown() 
		{
		}

		public void ConnUp() 
		{
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// A window from a background thread usually cannot take the foreground directly.
		/// Temporarily sharing input with the thread that owns the current foreground window lets
		/// SetForegroundWindow succeed.
		/// </summary>
		private void ForceForegroundForm(Form foregroundForm)
		{
			// Reading Handle creates the window handle if it does not exist yet.
			IntPtr hWnd = foregroundForm.Handle;
			
			// 9 = SW_RESTORE, 1 = SW_SHOWNORMAL
			int cmdShow = PInvoke.IsIconic(hWnd) ? 9 : 1;

			// Get access to the window that currently has focus
			uint foregroundThreadID = PInvoke.GetWindowThreadProcessId(PInvoke.GetForegroundWindow(), IntPtr.Zero);
 
			// Get access to the current thread
			uint ourThreadID = PInvoke.GetCurrentThreadId();
			if (foregroundThreadID != ourThreadID)
			{
				// Attach our thread to the window that currently has focus
				PInvoke.AttachThreadInput(foregroundThreadID, ourThreadID, true);

				// Set our window as the foreground window. Windows will check that all threads that are
				// attached have sufficient access to give their window foreground access
				PInvoke.SetForegroundWindow(hWnd);
 
				// Show the window
				PInvoke.ShowWindow(hWnd, cmdShow);

				// Detach the inputs because we are done here
				PInvoke.AttachThreadInput(foregroundThreadID, ourThreadID, false);
			}
			else
			{
				// Set our window as the foreground window
				PInvoke.SetForegroundWindow(hWnd);
 
				// Show the window
				PInvoke.ShowWindow(hWnd, cmdShow);
			}

			// Recommended description of technique can be found in:
			// How to force a. NET application to the foreground using Visual C# .NET
			// http://support.microsoft.com/default.aspx?scid=KB;en-us;304726
		}
		#endregion		

		/// <summary>
		/// View Form Closed Handler
		/// </summary>
		private void ViewFormClosed(object sender, EventArgs e)
		{
			// Closing the last viewer shuts down the application, unless an exit is already in
			// progress and MainForm_Closing is the one closing the viewers.
			if (FrameworkContext.Forms.Count == 0 && !_bTryingToExit)
			{
				// we're done here!
				Exit();
			}
		}

		/// <summary>
		/// Retrieve the index of an envelope in the list, given its ID.
		/// </summary>
		/// <param name="searchId">The envelope ID to locate</param>
		/// <returns>The index to the envelope in the list, or -1 if not found</returns>
		private int FindEnvelopeInList(long searchId)
		{
			// Linear scan; returns the index of the first row whose FaxStatus tag has the id, or
			// -1 when there is none.
			int foundListIndex = -1;

			lock (statusList.Items)
			{
				foreach(ListViewItem listItem in statusList.Items)
				{
					FaxStatus fs = listItem.Tag as FaxStatus;
					if (fs != null && fs.EnvelopeId == searchId)
					{
						// position in list
						foundListIndex = statusList.Items.IndexOf(listItem);
						break;
					}
				}
			}

			return foundListIndex;
		}

		/// <summary>
		/// Runs on the UI thread. A known envelope's row is replaced in place, and a new envelope
		/// is appended, so the list keeps one row per envelope id.
		/// </summary>
		private void UpdateMonitorRow(FaxStatus statusUpdate)
		{
			using (TraceTopics.MainForm.scope("MainForm.UpdateMonitorRow"))
			{
				TraceTopics.MainForm.note("statusUpdate={}", statusUpdate.ToString());

				if (statusUpdate.Code == FaxStatusCode.Unknown)
				{
					// Monitor update events can include unknown FaxStatusCodes
					// Ignore these codes for the purpose of updating the monitor status list.
					TraceTopics.MainForm.warning("Ignoring update for invalid status");
					return;
				}

				ListViewItem newListViewItem = null;

				// create the new display element
				BuildListItem(statusUpdate, out newListViewItem);

				// find it in the current monitor list
				int position = FindEnvelopeInList(statusUpdate.EnvelopeId);
				if (position != -1)
				{
					// it's here, replace it
					TraceTopics.MainForm.note("Replacing envelope at position {} with {}", 
						position, 
						newListViewItem.Tag.ToString());

					statusList.Items[position] = newListViewItem;
				}
				else
				{
					TraceTopics.MainForm.note("Inserting new envelope {} into list", newListViewItem.Tag.ToString());

					// we don't have this one already, add it at the end
					statusList.Items.Add(newListViewItem);
				}

				// Read before the update so the completion check and the tag refresh below both
				// compare against the envelope the open menu was shown for.
				FaxStatus contextMenuTag = this._faxContextMenu.Tag as FaxStatus;

				if (statusUpdate.Code == FaxStatusCode.Successful
					|| statusUpdate.Code == FaxStatusCode.Failed)
				{
					// disable any actions on the currently selected envelope,
					// since it has completed
					if (this._faxContextMenu.Visible && contextMenuTag != null && statusUpdate.EnvelopeId == contextMenuTag.EnvelopeId)
					{
						this._cancelFaxMenuItem.Enabled = false;
						this._propertiesMenuItem.Enabled = false;
					}

					// A fax reported finished again has its completion time refreshed, which
					// postpones its removal by another six minutes.
					if (!this._completedFaxes.ContainsKey(statusUpdate.EnvelopeId))
					{
						// Add our guy to the table
						this._completedFaxes.Add(statusUpdate.EnvelopeId, DateTime.Now);
					}
					else
					{
						// Update our completion time for this guy
						this._completedFaxes[statusUpdate.EnvelopeId] = DateTime.Now;
					}

					// start the timer if it isn't already running
					if (this._CleanupCompleteEvent.WaitOne(0, false))
					{
						TraceTopics.MainForm.note("Starting cleanup timer");
						this._timerCleanup.Enabled = true;
					}
				}

				// Check to see if we need to update the context menu tag
				if (contextMenuTag != null && statusUpdate.EnvelopeId == contextMenuTag.EnvelopeId)
				{
					// Keeps the menu's tag current, so cancel and properties see the latest
					// status, including completion.
					this._faxContextMenu.Tag = statusUpdate;
				}
				
			}
		}

		/// <summary>
		/// The item text is the fax number, plus the name in parentheses when one is given, for
		/// example "5551234 (Reception)". Sub-items follow the column order: submitted time, status
		/// text, pages and details.
		/// </summary>
		private void BuildListItem(FaxStatus statusEntry, out ListViewItem item)
		{
			// create list item
			StringBuilder sb = new StringBuilder();
			sb.Append(statusEntry.RecipientFax);
			if (statusEntry.RecipientName != String.Empty)
			{
				sb.AppendFormat(" ({0})", statusEntry.RecipientName);
			}

			item = new ListViewItem();
			item.Text = sb.ToString();

			string statusText = String.Empty;
			int pagesTransmitted = 0;
			switch (statusEntry.Code)
			{
				case FaxStatusCode.HoldingForTime:
					statusText = Localization.LoadString("STATUS_HOLDING");
					try
					{
						// If the hold time cannot be read, the plain STATUS_HOLDING text set above
						// is kept.
						DateTime holdUntil = statusEntry.HoldingUntilTime;
						statusText = string.Format(Localization.LoadString("HOLDING_FAX_UNTIL_TEMPLATE"), holdUntil.ToString("g"));
					}
					catch (Exception e)
					{
						TraceTopics.MainForm.exception(e, "Failed to convert status data to DateTime");
					}
					break;
				case FaxStatusCode.Queued:
					statusText = Localization.LoadString("STATUS_QUEUED");
					break;
				case FaxStatusCode.ConnectToFaxMachine:
					statusText = Localization.LoadString("STATUS_CONNECTING");
					break;
				case FaxStatusCode.Transmitting:
					statusText = Localization.LoadString("STATUS_TRANSMITTING");
					pagesTransmitted = statusEntry.PagesTransmitted;
					break;
				case FaxStatusCode.Successful:
					statusText = Localization.LoadString("STATUS_SUCCESSFUL");
					pagesTransmitted = statusEntry.PagesTransmitted;
					break;
				case FaxStatusCode.Failed:
					statusText = Localization.LoadString("STATUS_FAILED");
					pagesTransmitted = statusEntry.PagesTransmitted;
					break;
				default:
					statusText = Localization.LoadString("STATUS_UNKNOWN");
					break;
			}
		
			item.SubItems.Add(statusEntry.TimeSent.ToString("g"));
			item.SubItems.Add(statusText);
			item.SubItems.Add(pagesTransmitted.ToString());
			// TrimStart with null removes leading white space from the details text.
			item.SubItems.Add(statusEntry.Details.TrimStart(null));

			item.Tag = statusEntry;
		}

		private delegate void UpdateMonitorRowDel(FaxStatus statusUpdate);
		/// <summary>
		/// Monitor events may come from another thread, so the row update is posted to the UI
		/// thread with BeginInvoke when needed.
		/// </summary>
		private void _UnifiedMessagingManager_FaxMonitorUpdate(object sender, FaxMonitorUpdateEventArgs e)
		{
			if (this.InvokeRequired)
			{
				UpdateMonitorRowDel invoke = new UpdateMonitorRowDel(this.UpdateMonitorRow);
				this.BeginInvoke(invoke, new object[] { e.FaxStatus });
			}
			else
			{
				this.UpdateMonitorRow(e.FaxStatus);
			}
		}

		// Update our monitor list to get rid of all envelope cruft that's been done for a certain time
		private void OnTimerCleanup(object sender, EventArgs e)
		{
			// Runs every 2000 ms while enabled. For example, a fax finished at time T is removed
			// on the first tick after T plus six minutes, up to about two seconds later.
			using (TraceTopics.MainForm.scope("MainForm.OnTimerCleanup"))
			{
				// Disable our timer so if we exit, we don't accidentally mess up
				this._CleanupCompleteEvent.Reset();
				// The event is reset and the timer stopped for the duration of the pass, so
				// UpdateMonitorRow will not restart the timer mid-pass.
				this._timerCleanup.Enabled = false;

				// Go through our hash and find which envelopes are past the timeout
				ArrayList envelopeIdsToDelete = new ArrayList();

				// When snapshotting in the table and updating it, we must ensure synchronization
				lock (this._completedFaxes.SyncRoot)
				{
					IDictionaryEnumerator tableEnumerator = this._completedFaxes.GetEnumerator();

					while (tableEnumerator.MoveNext())
					{
						// Expired ids are collected into a separate list first, because the table
						// cannot be modified while it is being enumerated.
						TimeSpan elapsedTime = DateTime.Now - (DateTime)tableEnumerator.Value;

						if (elapsedTime > MainForm.s_EnvelopeTimeout)
						{
							// This guy is past the timeout, add him to the list
							envelopeIdsToDelete.Add(tableEnumerator.Key);
						}
					}
				}

				IEnumerator enumIds = envelopeIdsToDelete.GetEnumerator();

				while (enumIds.MoveNext())
				{
					// Find the guy in our monitor list and remove him
					int foundListIndex = FindEnvelopeInList(Convert.ToInt64(enumIds.Current));

					if (foundListIndex != -1)
					{
						TraceTopics.MainForm.note("Removing envelope {} at position {} from list", 
							enumIds.Current.ToString(), 
							foundListIndex);

						this.statusList.Items.RemoveAt(foundListIndex);
					}

					// Remove him from the table
					if (this._completedFaxes.ContainsKey(enumIds.Current))
					{
						this._completedFaxes.Remove(enumIds.Current);
					}
				}

				// Restart the timer if the table is not empty
				if (this._completedFaxes.Count > 0)
				{
					// The timer keeps ticking only while finished faxes are still waiting to
					// expire; an empty table leaves it stopped until the next completion.
					this._timerCleanup.Enabled = true;
				}

				// Things are all cleaned up now
				this._CleanupCompleteEvent.Set();
			}
		}

		#region HelpOperations

		private void OnHelpTopics(object sender, System.EventArgs e)
		{
			ShowHelp(HelpOperation.ShowTopics);
		}

		private void OnHelpIndex(object sender, System.EventArgs e)
		{
			ShowHelp(HelpOperation.ShowIndex);
		}

		private void OnHelpI3Home(object sender, System.EventArgs e) 
		{
			ShowHelp(HelpOperation.GotoI3Home);
		}

		private void OnHelpI3Support(object sender, System.EventArgs e) 
		{
			ShowHelp(HelpOperation.GotoI3Support);
		}

		private void OnHelpI3Community(object sender, System.EventArgs e) 
		{
			ShowHelp(HelpOperation.GotoI3Community);
		}

		private void OnHelpI3Feedback(object sender, System.EventArgs e) 
		{
			ShowHelp(HelpOperation.GotoI3Feedback);	
		}

		private void OnHelpAbout(object sender, System.EventArgs e)
		{
			ShowHelp(HelpOperation.ShowAboutDialog);
		}

		public override string HelpFile
		{
			get
			{
				return "InteractionFax.chm";
			}
		}

		/// <summary>
		/// Dispatches each Help menu action. The About choice builds a product description with
		/// localized name and version before showing the dialog.
		/// </summary>
		internal void ShowHelp(HelpOperation helpOp)
		{
			using (TraceTopics.MainForm.scope("MainForm.ShowHelp"))
			{
				TraceTopics.MainForm.note("Operation = {}", helpOp);

				switch (helpOp)
				{
					case HelpOperation.ShowAboutDialog:
						AboutDialog aboutDialog = new AboutDialog();
						IAboutImpl aboutImpl = new IAboutImpl();
						aboutImpl.ProductName = Localization.LoadString("APPLICATION_NAME");
						aboutImpl.ProductVersion = Localization.LoadString("PRODUCT_VERSION");
						aboutImpl.Flags = AboutDialogFlags.ReportProblemLink | AboutDialogFlags.CopyrightNotice | AboutDialogFlags.PrivacyStatement | AboutDialogFlags.TradeMark;

						aboutDialog.EICAboutImpl = aboutImpl;
						aboutDialog.ShowDialog();
						break;
					case HelpOperation.ShowTopics:
						PrimeForm.ShowHelp();
						break;
					case HelpOperation.ShowIndex:
						PrimeForm.ShowHelpIndex();
						break;
					case HelpOperation.GotoI3Home:
						I3About.GotoI3Home();
						break;
					case HelpOperation.GotoI3Support:
						I3About.GotoI3Support();
						break;
					case HelpOperation.GotoI3Community:
						I3About.GotoI3Community();
						break;
					case HelpOperation.GotoI3Feedback:
						I3About.GotoI3Feedback();
						break;
				}
			}
		}

		private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// This event is raised when the user requests help by keyboard or toolbar
			this.ShowHelp(HelpOperation.ShowTopics);
			// Marking the event handled stops further help processing for the same request.
			hlpevent.Handled = true;
		}

		#endregion HelpOperations

		private void _cancelFaxMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				DialogResult dr = LocalizedMessageBox.Show(Localization.LoadString("CANCEL_DIALOG_MESSAGE") , 
					Localization.LoadString("CANCEL_DIALOG_TITLE"), 
					MessageBoxButtons.YesNo);
				// The status is re-checked after the confirmation, because the fax may have
				// finished while the dialog was open and UpdateMonitorRow refreshes the tag.
				FaxStatus item = this._faxContextMenu.Tag as FaxStatus;
				if (dr == DialogResult.Yes && item.Code != FaxStatusCode.Successful && item.Code != FaxStatusCode.Failed)
				{
					this._UnifiedMessagingManager.CancelFaxAsync(item.EnvelopeId, new AsyncCompletedEventHandler(OnCancelFaxCompleted), null);
				}
			}
			catch(Exception exp)
			{
				TraceTopics.MainForm.exception(exp, "Failed to cancel fax");
			}
		}

		private void statusList_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Grab the coordinates and figure out where the user clicked
				Point testPoint = new Point(e.X, e.Y);
				// Hit-tests the click point, so a right-click on empty space shows no menu.
				ListViewHitTestInfo info = this.statusList.HitTest(testPoint);

				ListViewItem item = info.Item;

				if (item != null)
				{
					// The user clicked on an item in our monitor list.  Get the FaxStatus object
					FaxStatus status = item.Tag as FaxStatus;

					if (status != null)
					{
						// Check if we can do any actions on this item
						if (status.Code == FaxStatusCode.Failed || status.Code == FaxStatusCode.Successful)
						{
							this._cancelFaxMenuItem.Enabled = false;
							this._propertiesMenuItem.Enabled = false;
						}
						else
						{
							this._cancelFaxMenuItem.Enabled = true;
							this._propertiesMenuItem.Enabled = true;
						}

						// Tag the context menu with the fax status
						this._faxContextMenu.Tag = item.Tag;

						// Show the context menu
						this._faxContextMenu.Show(this.statusList, testPoint, ToolStripDropDownDirection.BelowRight);
					}
				}
			}
		}

		private void propertiesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Grab the status item and get its properties
			FaxStatus status = this._faxContextMenu.Tag as FaxStatus;
			if (status != null)
			{
				try
				{	
					// Before the first connection there is no messaging manager, and the request
					// is silently skipped.
					if (this._UnifiedMessagingManager != null)
					{	
						this._UnifiedMessagingManager.GetFaxPropertiesAsync(status.EnvelopeId, new EventHandler<AsyncGetFaxPropertiesEventArgs>(OnGetFaxPropertiesCompleted), null);
					}
				}
				catch (Exception exp)
				{
					TraceTopics.MainForm.exception(exp, "Failed to get fax properties");
				}
			}
		}
	}
}
