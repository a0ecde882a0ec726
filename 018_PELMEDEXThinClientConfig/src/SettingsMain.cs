#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.IO;
using System.Reflection;

using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Plugins;
using PELMEDEX.ThinClient.Config.DataHelper;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;

#endregion

namespace PELMEDEX.ThinClient.Config
{
	// special note: tree item's tag is generic context; it should always be the CWinFormUserSettingControlPageInfo.PageIdentifier
	public partial class SettingsMain : Form, ISettingConfiguration2, IConnManagerCallback
	{
		#region Members

		//////////////////////////////////////////////////////////////////////////////////////
		// Constants!!
		//////////////////////////////////////////////////////////////////////////////////////
		private const string CONFIG_LAST_OPEN_PAGE_MODULE	= "ConfigDlgLastOpenPageModule";
		private const string CONFIG_LAST_OPEN_PAGE_NAME		= "ConfigDlgLastOpenPageName";

		// Page module names for built in stuff
		public const string PELMEDEX_PAGE_MODULE						= "I3";
		public const string PELMEDEX_PAGE_NAME_PLUGIN					= "PLUGIN";
		public const string PELMEDEX_PAGE_NAME_ALERTING					= "ALERTING";
		public const string PELMEDEX_PAGE_NAME_VOICEMAILFAX				= "VOICEMAILFAX";
		public const string PELMEDEX_PAGE_NAME_RINGSOUNDS				= "RINGSOUNDS";
		public const string PELMEDEX_PAGE_NAME_DESKTOPALERTS			= "DESKTOPALERTS";
		public const string PELMEDEX_PAGE_NAME_CALLS					= "CALLS";
		public const string PELMEDEX_PAGE_NAME_FOLLOWME					= "FOLLOWME";
		public const string PELMEDEX_PAGE_NAME_CALLCOVERAGE				= "CALLCOVERAGE";
		public const string PELMEDEX_PAGE_NAME_PERSONALPROMPTS			= "PERSONALPROMPTS";
		public const string PELMEDEX_PAGE_NAME_CLIENTPAGES				= "CLIENTPAGES";
		public const string PELMEDEX_PAGE_NAME_GENERAL					= "GENERAL";
		public const string PELMEDEX_PAGE_NAME_MONITOREDQUEUES			= "MONITOREDQUEUES";
		public const string PELMEDEX_PAGE_NAME_QUICKKEYS				= "QUICKKEYS";
		public const string PELMEDEX_PAGE_NAME_IP_PHONE					= "IPPHONE";
		public const string PELMEDEX_PAGE_NAME_EFAQCONFIG				= "EFAQCONFIG";
		public const string PELMEDEX_PAGE_NAME_EMAILS					= "EMAILS";

		//////////////////////////////////////////////////////////////////////////////////////
		// private members
		//////////////////////////////////////////////////////////////////////////////////////
		
		private AWinFormUserSettingControlPage[]	m_controls	= new AWinFormUserSettingControlPage[2];
		private Hashtable				m_pages					= new Hashtable();
		private ConfigPageCustomAttribute[] m_initialPageCustomAttributes = new ConfigPageCustomAttribute[0];
		
		private string					m_genericChanged		= "";

		private static Icon				_settingsMainIcon		= null;
		private static SettingsMain		s_SettingsMain			= null;
		private static string			_strAppPath				= System.IO.Path.GetDirectoryName(Application.ExecutablePath);
		private static string			_strAssemblyPath		= null;
		private static System.Threading.Mutex s_mutex			= new System.Threading.Mutex();
		private static bool				_sbCanDisplayDialog		= false;

		private System.Timers.Timer		m_busyBeeTimer			= new System.Timers.Timer();
		private string					m_busyBeeLock			= "bee";

		private RegistrationManager		m_clientPageMgr			= new RegistrationManager(true);
		private Progress				m_progWnd				= null;

		#endregion

		/// <summary>
		/// Returns the settings page for the plugin ... normal pages are referenced by their page
		/// module i.e. PELMEDEX.  Plugins all have the same module so, I wrote this function so
		/// the plugins can get to their Setting page.  It is the only page in my page module.
		/// </summary>
		/// <returns></returns>
		public ISettingPage GetSettingPagePlugin()
		{
			return GetSettingPage(PELMEDEX_PAGE_MODULE, PELMEDEX_PAGE_NAME_PLUGIN);
		}

		public ISettingPage GetSettingPage(string SettingPageModule, string SettingPageName)
		{
			// first deal with regular arguments...
			if (SettingPageModule == null)
				SettingPageModule = "";
			// Null arguments are treated as empty strings, so they match only pages registered
			// with empty names.
			if (SettingPageName == null)
				SettingPageName = "";

			foreach (CWinFormUserSettingControlPageInfo Page in m_pages.Values)
			{
				if ( (SettingPageModule == Page.PageModule) && (SettingPageName == Page.PageName) )
					return Page;
			}

			// not found....
			return null;
		}


		#region public properties

		public static SettingsMain MainWindow
		{
			get	{ return s_SettingsMain; }
		}

		public static void ForceClose()
		{
			if (s_SettingsMain != null)
				s_SettingsMain.CloseWindow();
		}


		// so message boxes look consistent...
		public static string MessageBoxTitle
		{
			get
			{
				if (s_SettingsMain == null)
					return Localization.LoadString("SETTINGS_DIALOG_CAPTION_TITLE");
				return s_SettingsMain.Text;
			}
		}


		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			try
			{
				// The node's Tag is the "module::name" key into m_pages.
				if(userSettingControlList.SelectedNode != null)
				{					
					CWinFormUserSettingControlPageInfo pageInfo = (CWinFormUserSettingControlPageInfo)m_pages[userSettingControlList.SelectedNode.Tag];
					if(pageInfo != null && pageInfo.SettingControl != null)
					{
						pageInfo.SettingControl.ProcessHelpRequest(hevent);
					}
				}
			}
			catch(Exception e)
			{
				TraceTopics.UserSettings.exception(e, "Exception caught in OnHelpRequested.");
			}

			// this will always call the parent help event as well.
			base.OnHelpRequested (hevent);
		}


		#endregion

		#region event	SettingValuesApplied

		public static event EventHandler SettingValuesApplied;

		#endregion

		#region static properties

		public static string AppPath
		{
			get	{ return _strAppPath; }
		}

		// Note: Don't use this string to load things like dlls into your app domain...
		// use the constant AppPath instead.
		public static string AssemblyPath
		{
			get
			{
				// determine the assembly path and store it away...
				if (_strAssemblyPath == null)
				{
					Module[] modArray = System.Reflection.Assembly.GetExecutingAssembly().GetModules();
					if (modArray.Length > 0)
						_strAssemblyPath = System.IO.Path.GetDirectoryName(modArray[0].FullyQualifiedName);
					// Falls back to the folder of the executable when the module path gives
					// nothing.
					if ( (_strAssemblyPath == null) || (_strAssemblyPath.Length == 0) )
						_strAssemblyPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
				} // end if determine the assembly path
			
				// hand back the assembly path...
				return _strAssemblyPath;
			}
		}

		#endregion

		#region	PlugInInitializationComplete

		public event EventHandler PlugInInitializationComplete;

		#endregion
		#region SetBusyBee Methods

		/// <summary>
		/// Display a busy bee and deactivate most of the controls on the dialog.
		/// Use this when an asynchronous request is made, either through IceLib
		/// or a custom protocol via the BeginInvoke(...) interface.  This sets
		/// the mouse pointer to the busy bee and disables pretty much every 
		/// control until after 10 seconds, unless ClearBusyBee is called first.
		/// </summary>
		public void SetBusyBee()
		{
			using (TraceTopics.UserSettings.scope("SetBusyBee(})"))
			{
				SetBusyBee(10000);
			}
		}

		/// <summary>
		/// Display a busy bee and deactivate most of the controls on the dialog for
		/// up to TimeoutInMS milliseconds.  Use this when an asynchronous request is
		/// made, either through IceLib or a custom protocol via the BeginInvoke(...) 
		/// interface.  This sets the mouse pointer to busy bee and disables all of the
		/// controls.  If ClearBusyBee is not called before the timer has elapsed,
		/// the busy bee will go away, otherwise, The only way to clear it is to call
		/// ClearBusyBee.
		/// </summary>
		/// <param name="TimeoutInMS">The maximum time the busy bee should be shown,
		/// in milliseconds.</param>
		public void SetBusyBee(int TimeoutInMS)
		{
			using (TraceTopics.UserSettings.scope("SetBusyBee(TimeoutInMS={})", TimeoutInMS))
			{
				try
				{
					// Values of zero or less leave the busy state and the timer untouched.
					if (TimeoutInMS < 1)
					{
						// Nothing to do here.
						TraceTopics.UserSettings.note("Incoming busy bee wait time was {}.  Nothing to wait for.", TimeoutInMS);
						return;				
					}

					// Clamped to 10000 ms. This is also the longest time SaveSettings will wait
					// for the busy state.
					if (TimeoutInMS > 10000)
					{
						// 10 second max while we're waiting for busy bee
						TraceTopics.UserSettings.verbose("Incoming timeout was {}.  10000 milliseconds is the max. wait time.  Using 10000 milliseconds instead.", TimeoutInMS);
						TimeoutInMS = 10000;
					}

					// m_busyBeeTimer is checked inside the lock because Dispose sets it to null.
					lock(m_busyBeeLock)
					{
						if (m_busyBeeTimer != null)
						{
							m_busyBeeTimer.Stop();
							m_busyBeeTimer.Interval = TimeoutInMS;
							m_bControlsBusy = true;
							m_busyBeeTimer.Start();

							// The current cursor is saved so ClearBusyBee can restore it. If the
							// busy bee is set twice in a row, the wait cursor itself is what gets
							// saved.
							m_oldCursor = Cursor.Current;
							Cursor.Current = Cursors.WaitCursor;
							UpdateButtons();
						}
					} // end lock
				}
				catch(Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in SetBusyBee");
				}
			}
		} // end SetBusyBee


		/// <summary>
		/// Fires after the busy bee timer has elapsed and the busy bee (if any) needs to 
		/// be cleared.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_busyBeeTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			using (TraceTopics.UserSettings.scope("m_busyBeeTimer_Elapsed"))
			{
				ClearBusyBee();
			}
		}


		/// <summary>
		/// Clears a busy bee, the most notable effect is that the window's
		/// controls are reenabled.
		/// </summary>
		public void ClearBusyBee()
		{
			using (ScopeTrace tracer = TraceTopics.UserSettings.scope("ClearBusyBee"))
			{
				try
				{
					lock(m_busyBeeLock)
					{
						if (m_busyBeeTimer != null)
						{
							// ClearBusyBee is also called from the timer's Elapsed event on a
							// thread pool thread. UpdateButtons is called outside the lock and
							// marshals itself to the UI thread.
							m_bControlsBusy = false;
 							Cursor.Current = m_oldCursor;
							m_busyBeeTimer.Stop();
						}
					} // end lock
					UpdateButtons();
				}
				catch(Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in ClearBusyBee");
				}
			}
		}

		#endregion

		#region custom properties and methods

		public ISettingPage InitialPage
		{
			get	{ return m_InitialPage; }
		}

		public ConfigPageCustomAttribute[] InitialPageCustomAttributes
		{
			get	{ return m_initialPageCustomAttributes; }
		}

		public string GetInitialPageCustomAttribute(string pageModule, string pageName, string attributeName)
		{
			string ret = null;
			foreach(ConfigPageCustomAttribute attr in m_initialPageCustomAttributes)
			{
				if(attr.PageModule == pageModule && attr.PageName == pageName && attr.AttributeName == attributeName)
				{
					ret = attr.AttributeValue;
					break;
				}
			}
			return ret;
		}

		internal RegistrationManager ClientPageRegistrationManager
		{
			get { return m_clientPageMgr; }
		}


		public IConfigClientPageCategoryInfo[] RegisteredClientPageCategories
		{
			get	{ return m_clientPageMgr.RegisteredClientPageCategories; }
		}


		internal ClientPageCategoryInternal[] ClientPageCategories
		{
			get { return m_clientPageMgr.ClientPageCategories; }
		}


		/// <summary>
		/// Returns the client page category with a registered identifier equal to
		/// the specified value.
		/// </summary>
		/// <param name="CategoryIdentifier">Any string.  This is the key to retrieve
		/// the category.  Make sure it's unique to your assembly... something like
		/// "MyCompanyName Category 1" is probably a really good choice.</param>
		/// <returns>The category info with that category identifier or null
		/// if one is not found.</returns>
		public IConfigClientPageCategoryInfo GetClientPageRegisteredCategory(string CategoryIdentifier)
		{
			return m_clientPageMgr.GetClientPageRegisteredCategory(CategoryIdentifier);
		}

		public IConfigClientPageCategoryInfo GetGeneralPageCategory()
		{
			return m_clientPageMgr.GetClientPageRegisteredCategory("General Page");
		}

		internal ClientPageInstance GetDirectoryClientPage(string DirectoryIdentifier)
		{
			return m_clientPageMgr.GetDirectoryClientPage(DirectoryIdentifier);
		}

		/// <summary>
		/// Registers a new client page category.  Not to be confused with a
		/// config page category or pane.  
		/// </summary>
		/// <param name="CategoryLabel">The friendly name for the category.</param>
		/// <param name="CategoryIdentifier">A non-displayed identifier that you can
		/// later use to retreive the category.  Be sure it is unique to your client
		/// page.  For example, "COMPANY.PRODUCT.SERVICE.CATEGORY", but you can
		/// use a number, guid, name or whatever you want.</param>
		/// <param name="ContainedItemLabel">The friendly name for the category container's
		/// child items.  For example, if you're creating pages you would pass in
		/// "Page", or if you want categories of categories, you might pass in
		/// "Category" - it's ok to use the same friendly name for the parent
		/// and child.</param>
		/// <param name="ContainedItemIdentifier">Used by the IClientPage interface
		/// to tell the client page object which was created what type of thing
		/// we're asking to create a container for.  So, if you're dealing with pages,
		/// human readable form might be "PAGE", and if you're dealing with categories,
		/// you would use "CATEGORY", etc.  This should be a hard coded name
		/// and never seen by the end user.</param>
		/// <param name="LockClientPagesInCategory">If true, the user is prevented from moving
		/// these notes or deleting them.</param>
		/// <returns>True, if the category was successfully added.  False otherwise.</returns>
		public IConfigClientPageCategoryInfo RegisterClientPageCategory(string CategoryLabel, string CategoryIdentifier,
																		string ContainedItemLabel, string ContainedItemIdentifier,
																		bool LockClientPagesInCategory)
		{
			IConfigClientPageCategoryInfo NewCategory = null;
			using (TraceTopics.UserSettings.scope("RegisterClientPageCategory"))
			{
				NewCategory =  RegisterClientPageCategory(CategoryLabel, CategoryIdentifier,
															ContainedItemLabel, ContainedItemIdentifier,
															LockClientPagesInCategory, null, null);
			}
			return NewCategory;
		}


        /// <summary>
        /// Registers a new client page category as a child of an existing client page category.  Not to be confused with a
		/// config page category or pane.  
        /// </summary>
        /// <param name="CategoryLabel">The friendly name for the category.</param>
        /// <param name="CategoryIdentifier">A non-displayed identifier that you can
        /// later use to retreive the category.  Be sure it is unique to your client
        /// page.  For example, "COMPANY.PRODUCT.SERVICE.CATEGORY", but you can
        /// use a number, guid, name or whatever you want.</param>
        /// <param name="ContainedItemLabel">The friendly name for the category container's
        /// child items.  For example, if you're creating pages you would pass in
        /// "Page", or if you want categories of categories, you might pass in
        /// "Category" - it's ok to use the same friendly name for the parent
        /// and child.</param>
        /// <param name="ContainedItemIdentifier">Used by the IClientPage interface
        /// to tell the client page object which was created what type of thing
        /// we're asking to create a container for.  So, if you're dealing with pages,
        /// human readable form might be "PAGE", and if you're dealing with categories,
        /// you would use "CATEGORY", etc.  This should be a hard coded name
        /// and never seen by the end user.</param>
        /// <param name="LockClientPagesInCategory">If true, the user is prevented from moving
        /// these notes or deleting them.</param>
        /// <param name="ClientPageManager">Object for handling actions that affect this client page category and its contianed categories and pages.</param>
        /// <param name="ParentCategory">The parent category of this category.</param>
        /// <returns>True, if the category was successfully added.  False otherwise.</returns>
		public IConfigClientPageCategoryInfo2 RegisterClientPageCategory(string CategoryLabel, string CategoryIdentifier,
																		string ContainedItemLabel, string ContainedItemIdentifier,
																		bool LockClientPagesInCategory, ICategoryClientPageManager ClientPageManager,
																		IConfigClientPageCategoryInfo2 ParentCategory)
		{
			IConfigClientPageCategoryInfo2 NewCategory = null;
			using (TraceTopics.UserSettings.scope("RegisterClientPageCategory"))
			{
                NewCategory = RegisterClientPageCategory(CategoryLabel, CategoryIdentifier, null,
															ContainedItemLabel, ContainedItemIdentifier,
															LockClientPagesInCategory, null, ClientPageManager, ParentCategory);
			}
			return NewCategory;
		}

        /// <summary>
        /// Registers a new client page category as a child of a new client page category, which in turn is a child of an existing client page category.  Not to be confused with a
		/// config page category or pane.  
        /// </summary>
        /// <param name="CategoryLabel">The friendly name for the category.</param>
        /// <param name="CategoryIdentifier">A non-displayed identifier that you can
        /// later use to retreive the category.  Be sure it is unique to your client
        /// page.  For example, "COMPANY.PRODUCT.SERVICE.CATEGORY", but you can
        /// use a number, guid, name or whatever you want.</param>
        /// <param name="CategoryIdentifierEx">A non-displayed homegrown sub-identifier that you can optionally provide.</param>
        /// <param name="ContainedItemLabel">The friendly name for the category container's
        /// child items.  For example, if you're creating pages you would pass in
        /// "Page", or if you want categories of categories, you might pass in
        /// "Category" - it's ok to use the same friendly name for the parent
        /// and child.</param>
        /// <param name="ContainedItemIdentifier">Used by the IClientPage interface
        /// to tell the client page object which was created what type of thing
        /// we're asking to create a container for.  So, if you're dealing with pages,
        /// human readable form might be "PAGE", and if you're dealing with categories,
        /// you would use "CATEGORY", etc.  This should be a hard coded name
        /// and never seen by the end user.</param>
        /// <param name="LockClientPagesInCategory">If true, the user is prevented from moving
        /// these notes or deleting them.</param>
        /// <param name="ClientPageManager">Object for handling actions that affect this client page category and its contianed categories and pages.</param>
        /// <param name="ParentCategory">The parent category of this category.</param>
        /// <returns>True, if the category was successfully added.  False otherwise.</returns>
        public IConfigClientPageCategoryInfo2 RegisterClientPageCategory(string CategoryLabel, string CategoryIdentifier,
                                                                        string CategoryIdentifierEx, string ContainedItemLabel, string ContainedItemIdentifier,
                                                                        bool LockClientPagesInCategory, ICategoryClientPageManager ClientPageManager,
                                                                        IConfigClientPageCategoryInfo2 ParentCategory)
        {
            IConfigClientPageCategoryInfo2 NewCategory = null;
            using (TraceTopics.UserSettings.scope("RegisterClientPageCategory"))
            {
                NewCategory = RegisterClientPageCategory(CategoryLabel, CategoryIdentifier, CategoryIdentifierEx,
                                                            ContainedItemLabel, ContainedItemIdentifier,
                                                            LockClientPagesInCategory, null, ClientPageManager, ParentCategory);
            }
            return NewCategory;
        }


		internal IConfigClientPageCategoryInfo2 RegisterClientPageCategory(string CategoryLabel, string CategoryIdentifier, string CategoryIdentifierEx,
																		string ContainedItemLabel, string ContainedItemIdentifier,
																		bool LockClientPagesInCategory, Icon CategoryIcon, ICategoryClientPageManager ClientPageManager,
																		IConfigClientPageCategoryInfo2 ParentCategory)
		{
			IConfigClientPageCategoryInfo2 NewCategory = null;
			using (TraceTopics.UserSettings.scope("RegisterClientPageCategory(..., CategoryIcon, ClientPageManager)"))
			{
				try
				{
					// Note:  this and RegisterClientPage are really the only things IConfigUIActions2 plays into.  (see UserSettingsActions.cs)
					NewCategory = m_clientPageMgr.AddClientPageCategory(CategoryLabel, CategoryIdentifier, CategoryIdentifierEx, ContainedItemLabel, ContainedItemIdentifier,
																		LockClientPagesInCategory, CategoryIcon, ClientPageManager, ParentCategory);

				}
				catch(Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in RegisterClientPageCategory");
				}
			}
			return NewCategory;
		}


		/// <summary>
		/// Retrieves the client page category with CategoryIdentifier and
		/// CategoryIdentifierEx equal to the specified values.
		/// </summary>
		/// <param name="CategoryIdentifier">The identifier to search for.</param>
		/// <param name="CategoryIdentifierEx">Another string identifier to search for.</param>
		/// <returns></returns>
		public IConfigClientPageCategoryInfo2 GetClientPageCategory(string CategoryIdentifier, string CategoryIdentifierEx)
		{
			IConfigClientPageCategoryInfo2 ret = null;
			using (TraceTopics.UserSettings.scope("GetCategoryForCategoryIdentifier"))
			{
				ret = null;
				try
				{
					ret = m_clientPageMgr.GetClientPageCategory(CategoryIdentifier, CategoryIdentifierEx);
				}
				catch(Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught trying to get the client page category.");
				}
			}
			return ret;
		}



		/// <summary>
		/// Registers a page that appears in the "General" category
		/// of the Settings dialog in the main PELMEDEX client.  A
		/// general settings page has limited abilities, but
		/// since it's the way most users are used to doing things,
		/// we left the option in there.
		/// </summary>
		/// <param name="PageLabel">The page label, for instance "Sales Home"</param>
		/// <param name="PageIdentifier">The page identifier, for instance "Sales Home"</param>
		/// <param name="PageCategory">The category for this page to be assigned to.  If a plugin
		/// is specifying that this page is its configuration page, the category must be
		/// the one registered by the plugin.</param>
		/// <returns>The registration information for the new page.</returns>
		public IConfigClientPageInfo RegisterClientPage(string PageLabel, string PageIdentifier, IConfigClientPageCategoryInfo PageCategory, bool ShowAsPrivate)
		{
			return RegisterClientPage(PageLabel, PageIdentifier, PageCategory as IConfigClientPageCategoryInfo2, ShowAsPrivate, null);
		}


        /// <summary>
        /// Registers a page that appears in the "General" category
        /// of the Settings dialog in the main PELMEDEX client.  A
        /// general settings page has limited abilities, but
        /// since it's the way most users are used to doing things,
        /// we left the option in there.
        /// </summary>
        /// <param name="PageLabel">The page label, for instance "Sales Home"</param>
        /// <param name="PageIdentifier">The page identifier, for instance "Sales Home"</param>
        /// <param name="PageCategory">The category for this page to be assigned to.  If a plugin
        /// is specifying that this page is its configuration page, the category must be
        /// the one registered by the plugin.</param>
        /// <param name="PageIcon">An icon to be displayed with your settings page.</param>
        /// <returns>The registration information for the new page.</returns>
        public IConfigClientPageInfo2 RegisterClientPage(string PageLabel, string PageIdentifier, IConfigClientPageCategoryInfo2 PageCategory, bool ShowAsPrivate, Icon PageIcon)
        {
            IConfigClientPageInfo2 NewPage = null;
            using (TraceTopics.UserSettings.scope("RegisterClientPage"))
            {
                try
                {
                    // Note:  this and RegisterClientPageCategory are really the only things IConfigUIActions2 plays into.  (see UserSettingsActions.cs)
                    NewPage = m_clientPageMgr.AddClientPage(PageLabel, PageIdentifier, PageCategory, ShowAsPrivate, PageIcon);
                }
                catch(Exception exc)
                {
                    TraceTopics.UserSettings.exception(exc, "Exception caught registering a client page");
                }
            }
            return NewPage;
        } // end RegisterClientPage


		internal bool IsTapiStation		{ get { return ( (FetchStationInfo()) && (m_bIsTapi) ); } }
		internal bool IsRingAlwaysStation	{ get { return ( (FetchStationInfo()) && (m_bRingAlways) ); } }
		internal bool IsRemoteStation	{ get { return ( (FetchStationInfo()) && (m_bIsRemote) ); } }
		internal bool FetchStationInfo()
		{
			// attempt to fetch if we haven't already done so....
			if (!m_bStationInfoFetched)
			{
				// make fetch call...
				if (ConnManager.Connection != null && ConnManager.Connection.IsConnectionUp())
				{
					TraceTopics.UserSettings.note("Fetching Station Information...");
					StationInfo[] siStationInfo = null;
					// Station details are queried only once per window. A query that fails or
					// returns nothing leaves m_bStationInfoFetched false, so the next property
					// read tries again.
					if (ConnManager.Connection.QueryStationDetails(new string[] {ConnManager.Connection.StationId}, out siStationInfo) &&
						(siStationInfo.GetLength(0) > 0) )
					{
						// Only the first entry returned is used. The Is... properties are false
						// whenever the fetch fails.
						m_bIsTapi = siStationInfo[0].Type == StationType.eStationTypeTAPI;
						m_bIsRemote = siStationInfo[0].Type == StationType.eStationTypeRemote;
						m_bRingAlways = siStationInfo[0].RingAlways;

						TraceTopics.UserSettings.note("STATION_INFORMATION_FETCHED( IsTapi={0} | IsRemote={1} | RingAlways={2} )", m_bIsTapi, m_bIsRemote, m_bRingAlways);
						m_bStationInfoFetched = true;
						return true;
					}
				}
				TraceTopics.UserSettings.warning("Unable to fetch station information.");
				return false;
			} // end if we didn't already fetch
			
			// if we get down here, return "success"
			return true;
		}

		internal bool IsConnectionUp { get { return ConnManager.Up; } }
		internal string CurrentUserName { get { return ConnManager.User; } }
		internal string CurrentStation { get { return ConnManager.Connection.StationId; } }

		#endregion

		#region IConnManagerCallback Members

		public void ConnDown()
		{
			if (!this.IsDisposed)
			{
				UpdateSheet();
				// These callbacks can arrive after the form is disposed. In that case the form is
				// neither refreshed nor used to show a message box.
				LocalizedMessageBox.Show(this, Localization.LoadString("ERROR_SERVER_CONNECTION_DROPPED"), MessageBoxTitle);
			}
		}

		public void ConnKilled()
		{
			if (!this.IsDisposed)
			{
				UpdateSheet();
				LocalizedMessageBox.Show(this, Localization.LoadString("ERROR_SERVER_CONNECTION_DROPPED"), MessageBoxTitle);
			}
		}

		public void ConnUp()
		{
			if (!this.IsDisposed)
			{
				UpdateSheet();
				LocalizedMessageBox.Show(this, Localization.LoadString("CONNECTION_REESTABLISHED"), MessageBoxTitle);
			}
		}

		public void NewConn() { }

		#endregion

		#region internal methods and properties

		internal bool ControlWantsEscapeAndReturnInput
		{
			get { return m_bControlWantsEscapeAndReturnInput; }
			set
			{
				// While a control wants Enter and Escape, OK and Cancel stop closing the dialog
				// with a result.
				if (value != m_bControlWantsEscapeAndReturnInput)
				{
					m_bControlWantsEscapeAndReturnInput = value;
					UpdateButtons();
					if (m_bControlWantsEscapeAndReturnInput)
					{
						ok.DialogResult = DialogResult.None;
						cancel.DialogResult = DialogResult.None;
					}
					else
					{
						ok.DialogResult = DialogResult.OK;
						cancel.DialogResult = DialogResult.Cancel;
					}
				}
			}
		}


		internal int PageErrorIconIndex
		{
			get { return m_pageErrorIconIndex; }
			set { m_pageErrorIconIndex = value; }
		}
		internal int PageLockedIconIndex
		{
			get { return m_pageLockedIconIndex; }
			set { m_pageLockedIconIndex = value; }
		}
		internal int NoConnectionIconIndex
		{
			get { return m_noConnectionIconIndex; }
			set { m_noConnectionIconIndex = value; }
		}

		/// <summary>
		/// Use this method to specify the settings page to be 
		/// displayed to the end user when the config dialog is
		/// opened.  If more than one page will be displayed,
		/// then you'll need to call SelectPageFromUserSettingControl
		/// after opening the dialog to switch pages.
		/// </summary>
		/// <param name="InitialSettingPageModule">The page module of the
		/// initial setting page to display.</param>
		/// <param name="InitialSettingPageName">The page name of the
		/// initial setting page to display.</param>
		/// <param name="InitialSettingPageCustomAttributes">An optional
		/// set of custom attributes that we want the client page to know
		/// about when it gets loaded.</param>
		/// <returns>True if the page could be found and initially
		/// set.  False if the dialog is already displayed or 
		/// if the page couldn't be found.</returns>
		public bool SetInitialSettingPageToDisplay(string InitialSettingPageModule, 
													string InitialSettingPageName,
													ConfigPageCustomAttribute[] InitialSettingPageCustomAttributes)
		{
			// The attributes are stored only when the page is found. A lookup that fails leaves
			// the earlier attributes in place but sets m_InitialPage to null.
			m_InitialPage = GetSettingPage(InitialSettingPageModule, InitialSettingPageName) as CWinFormUserSettingControlPageInfo;
			if (m_InitialPage != null)
			{
				if(InitialSettingPageCustomAttributes != null)
				{
					m_initialPageCustomAttributes = InitialSettingPageCustomAttributes; 
				}
				else
				{
					m_initialPageCustomAttributes = new ConfigPageCustomAttribute[0];
				}
				return true;
			}
			return false;
		}


		internal bool HasDirtyPages
		{
			get
			{
				foreach(CWinFormUserSettingControlPageInfo pageInfo in m_pages.Values)
				{
					// True is passed to HasModifiedValues here, while the held-back save check
					// passes false.
					if (pageInfo.SettingControl.HasModifiedValues(true))
						return true;
				}
				return false;
			}
		} // end HasDirtyPages getter

		private CWinFormUserSettingControlPageInfo FindErrPageInNodes(TreeNodeCollection Nodes)
		{
			if (Nodes != null)
			{
				for (int i = 0; i < Nodes.Count; i++)
				{
					// A depth-first walk in tree order, so the first page in error as displayed is
					// returned. HasErrorPages checks in hashtable order instead.
					CWinFormUserSettingControlPageInfo pageInfo = m_pages[Nodes[i].Tag] as CWinFormUserSettingControlPageInfo;
					if ( (pageInfo != null) && (pageInfo.SettingControl.HasErrors()) )
						return pageInfo;
					if ( (Nodes[i].Nodes != null) && (Nodes[i].Nodes.Count > 0) )
					{
						pageInfo = FindErrPageInNodes(Nodes[i].Nodes);
						if (pageInfo != null)
							return pageInfo;
					}
				}
			} // end if nodes != null

			return null;
		}


		internal CWinFormUserSettingControlPageInfo ErrorPage
		{
			get
			{
				return FindErrPageInNodes(userSettingControlList.Nodes);
			}
		}


		internal bool HasErrorPages
		{
			get
			{
				foreach(CWinFormUserSettingControlPageInfo pageInfo in m_pages.Values)
				{
					if (pageInfo.SettingControl.HasErrors())
						return true;
				}
				return false;
			}
		} // end HasErrorPages getter


		private delegate void RegisterPagesForNewPluginsDelegate(PluginConfigurations NewPlugins);
		/// <summary>
		/// This method is called by PluginSocketManager after a new plug in has been dynamically loaded by
		/// the client who's user has access rights for the plug in.
		/// </summary>
		/// <param name="NewPlugins">The plug in or collection of plug ins we're adding.</param>
		internal void RegisterPagesForNewPlugins(PluginConfigurations NewPlugins)
		{
			using (TraceTopics.UserSettings.scope("RegisterPagesForNewPlugins"))
			{
				if(NewPlugins == null || NewPlugins.Count == 0)
				{
					TraceTopics.UserSettings.note("No new plugins added by user.");
					return;
				}


				try
				{
					// Calls from other threads are queued onto the UI thread with BeginInvoke, so
					// they return before the pages are registered.
					if (this.InvokeRequired == true)
					{
						TraceTopics.UserSettings.note("RegisterPagesForNewPlugins ( BeginInvoke )");
						RegisterPagesForNewPluginsDelegate mi = new RegisterPagesForNewPluginsDelegate(RegisterPagesForNewPlugins);
						this.BeginInvoke(mi,  new object[] { NewPlugins } );
					}
					else
					{
						TraceTopics.UserSettings.note("Creating plug-in loader with filtered list.  It will take it from here.");
						PluginLoader pl = new PluginLoader(NewPlugins, this, this, m_clientPageMgr);
						CleanupAfterLoad();
						if (PlugInInitializationComplete != null)
							PlugInInitializationComplete(this, null);
					}
				}
				catch (System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in RegisterPagesForNewPlugins");
				}
			} // end using
		} // end RegisterPagesForNewPlugins


		/// <summary>
		/// This method is called by PluginSocketManager after a plug in, which has been dynamically loaded already, gets
		/// the boot by the user who's access rights revoked its use.
		/// </summary>
		/// <param name="PluginsGoingAway">The plugins used by this user who are going away.</param>
		public void RemoveItemsForPlugIns(PluginConfigurations PluginsGoingAway)
		{
			using (TraceTopics.UserSettings.scope("RemoveItemsForPlugins"))
			{
				try
				{
					if (PluginsGoingAway != null && PluginsGoingAway.Count > 0)
					{
						// Works on a copy so the manager's list can change (through
						// RemoveConfigPage) while this loop runs. The loop also counts down for
						// the same reason.
						ArrayList aryRegPages = (ArrayList)m_clientPageMgr.ConfigPages.Clone();

						// foreach assembly in the plug in, we need to remove the page from the client if
						// there are no other plug-ins to carry it
						foreach(PluginConfiguration plugin in PluginsGoingAway)
						{
							if (plugin.AssemblyList != null && plugin.AssemblyList.Count > 0)
							{
								foreach (string strCurrAssemblyPath in plugin.AssemblyList)
								{
									// build fully qualified path...
									string strPath = System.IO.Path.Combine(Environment.ExpandEnvironmentVariables(plugin.Path), System.IO.Path.GetFileName(strCurrAssemblyPath));
																
									// now we need to loop through all pages in the array because that is what registration manager
									// will give us
									for (int i = aryRegPages.Count - 1; i >= 0; i--)
									{
										ConfigPage cp = (ConfigPage)aryRegPages[i];
										if (cp.RemoveOwner(strPath))
										{
											TraceTopics.UserSettings.status("Owner '{}' removed from config page '{}'.  Checking to see if we should remove.", strPath, cp.PageIdentifier);
											// A page is removed only after its last owner goes.
											// The tree node, the registration and the m_pages
											// entry are all removed together.
											if (cp.CanBeRemoved)
											{
												TraceTopics.UserSettings.note("No more owners for the page.  Searching array of pages in config dialog to find page with identifier '{}'", cp.PageIdentifier);
												CWinFormUserSettingControlPageInfo GeneratingPageInfo = null;
												foreach(CWinFormUserSettingControlPageInfo pi in m_pages.Values)
												{
													if (pi.PageIdentifier == cp.PageIdentifier)
													{
														GeneratingPageInfo = pi;
														break;
													}
												}
												if (GeneratingPageInfo != null)
												{
													TraceTopics.UserSettings.status("Page to delete has been found.  Removing from tree control and from registration manager.");
													// Remove from tree control...
													if (GeneratingPageInfo.TreeNode != null)
														GeneratingPageInfo.TreeNode.Remove();

													// remove from registration manager...
													m_clientPageMgr.RemoveConfigPage(cp);

													// remove from hash table...
													m_pages.Remove(GeneratingPageInfo.PageIdentifier);
												}
												else
												{
													TraceTopics.UserSettings.status("Page was not found in list of setting pages.  Not removing.");
												}
											}
											else
											{
												TraceTopics.UserSettings.status("Interesting, there are additional owners specified for that config page.");
											}
										}
									} // end for each registered config page in registration manager

									// finally, lets take on client page registrations and all instantiated client pages that relate to those registrations...
									TraceTopics.UserSettings.status("Removing any registered client page categories, client page definitions and client page created from those registrations from the client.");
									m_clientPageMgr.CleanupAssemblyRegistrationsAndExistingClientPages(strPath);

								} // end foreach assembly in our plug in - removing it because this plug in is going away
							} // end if we have assemblies to remove
						} // end foreach plug in in our collection
					} // end if we actually have a plug in
					else
					{
						TraceTopics.UserSettings.status("No plugins going away.  Nothign to do.  C Ya.");
					}
				}
				catch (System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in RemoveItemsForPlugIns");	
				}
				finally
				{
					// The tree is refreshed and listeners are notified even if removal threw part
					// way through.
					CleanupAfterLoad();
					if (PlugInInitializationComplete != null)
						PlugInInitializationComplete(this, null);
				}
			} // end using
		} // end RemoveItemsForPlugIns

		#endregion

		#region statics

		/// <summary>
		/// The permission result is cached in a static field. While the connection is down, the
		/// last known answer is returned, which is false if the check has never succeeded.
		/// </summary>
		public static bool CanDisplayDialog()
		{
			string strCustomizeClientResponse;
			if(ConnManager.Up)
			{
				if(ConnManager.UserSettings.UserSettingsGetValue(Permissions.CUSTOMIZE_CLIENT, out strCustomizeClientResponse))
				{
					if(Permissions.IsValueTrue(strCustomizeClientResponse, false))
					{
						_sbCanDisplayDialog = true;
						TraceTopics.UserSettings.verbose("SettingsMain.CanDisplayDialog user can see config dialog");
						return true;
					}
					else
					{
						_sbCanDisplayDialog = false;
						TraceTopics.UserSettings.note("SettingsMain.CanDisplayDialog user doesn't have access to config dialog value:{0}", strCustomizeClientResponse);
						return false;
					}
				}
				else
				{
					_sbCanDisplayDialog = false;
					TraceTopics.UserSettings.note("SettingsMain.CanDisplayDialog failed to retrieve CUSTOMIZE_CLIENT permission");
					return false;
				}
			}
			else
			{
				TraceTopics.UserSettings.note("SettingsMain.CanDisplayDialog connection down");
			}
			
			// if they didn't have the cached value, or they did, but that 
			// was true, because we're here because the connection is
			// down, return the desired value.
			return _sbCanDisplayDialog;
		}



		/// <summary>
		/// Displays the configuration dialog.
		/// </summary>
		/// <param name="ParentForm">The form who will act as the owner of the
		/// dialog.</param>
		/// <param name="InitialPageModule">The class/module/plugin to display - 
		/// the initial page to display.  Can be null or empty, in which case
		/// the user will see whichever is the last page he visited in a prior
		/// session.</param>
		/// <param name="InitialPageName">The name of the initial page to display.
		/// Can be null or empty, in which case the user will see the last page
		/// he visited in a prior session.</param>
		/// <param name="InitialPageCustomAttributes">Custom attributes for the
		/// initial config page.  Usually a plugin/page module specifies these
		/// when it knows the page it is being called to open and the context
		/// in which it is called.  For example, the personal prompts could be
		/// opened to the drop-in custom tab.</param>
		/// <returns>Success on success; error otherwise.</returns>
		public static ConfigManager.ShowSettingsResult ShowSettingsDialog(Form ParentForm, string InitialPageModule, string InitialPageName, ConfigPageCustomAttribute[] InitialPageCustomAttributes)
		{
			return ShowSettingsDialog(ParentForm, InitialPageModule, InitialPageName, InitialPageCustomAttributes, false);
		}


		/// <summary>
		/// Displays the configuration dialog.
		/// </summary>
		/// <param name="ParentForm">The form who will act as the owner of the
		/// dialog.</param>
		/// <param name="InitialPageModule">The class/module/plugin to display - 
		/// the initial page to display.  Can be null or empty, in which case
		/// the user will see whichever is the last page he visited in a prior
		/// session.</param>
		/// <param name="InitialPageName">The name of the initial page to display.
		/// Can be null or empty, in which case the user will see the last page
		/// he visited in a prior session.</param>
		/// <param name="InitialPageCustomAttributes">Custom attributes for the
		/// initial config page.  Usually a plugin/page module specifies these
		/// when it knows the page it is being called to open and the context
		/// in which it is called.  For example, the personal prompts could be
		/// opened to the drop-in custom tab.</param>
		/// <param name="DisplayModal">True to display the dialog modally, false,
		/// to display it non-modally.</param>
		/// <returns>Success on success; error otherwise.</returns>
		public static ConfigManager.ShowSettingsResult ShowSettingsDialog(Form ParentForm, string InitialPageModule, string InitialPageName, ConfigPageCustomAttribute[] InitialPageCustomAttributes, bool DisplayModal)
		{
			if(!CanDisplayDialog())
			{
				TraceTopics.UserSettings.warning("SettingsMain.ShowSettingsDialog can't dispaly dialog because user doesn't have access");
				return ConfigManager.ShowSettingsResult.PERMISSIONS_DENIED_CONFIG;
			}
		
			ConfigManager.ShowSettingsResult ret = ConfigManager.ShowSettingsResult.SUCCESS;
			bool bReleaseMutex = false;
			try
			{
				// Waits up to 1 second for the mutex, so that only one caller at a time creates or
				// shows the single static window.
				if (s_mutex.WaitOne(1000, false))
				{
					bReleaseMutex = true;
					// we have the mutex...
					TraceTopics.UserSettings.note("Setting window mutex obtained.");

					// see if the static setting window exists...
					if (s_SettingsMain == null)
					{
						TraceTopics.UserSettings.note("Static setting window does not exist.  Time to create it.");

						// need to create the setting window...
						s_SettingsMain = new SettingsMain();

						// verify that the settings window was created...
						if (s_SettingsMain != null)
						{
							if (ParentForm != null)
								s_SettingsMain.Owner = ParentForm;

							bool bLoadingLast = false;
							// Load the initial page module and initial page name from the registry
							// if they weren't passed in.
							if ( (InitialPageModule == null) || (InitialPageModule.Length == 0) ||
								(InitialPageName == null) || (InitialPageName.Length == 0) )
							{
								TraceTopics.UserSettings.note("No initial start page passed in.  Loading last opened page module and name.");
								InitialPageModule = LocalSettings.GetValue(CONFIG_LAST_OPEN_PAGE_MODULE, "");
								InitialPageName = LocalSettings.GetValue(CONFIG_LAST_OPEN_PAGE_NAME, "");
								bLoadingLast = true;
								TraceTopics.UserSettings.note("Loaded page module '{}', page name '{}'", InitialPageModule, InitialPageName);
							}
						

							if ( (InitialPageModule != null) && (InitialPageModule.Length > 0) &&
								(InitialPageName != null) && (InitialPageName.Length > 0) )
							{
								// Pages must be built before SetInitialSettingPageToDisplay,
								// because it looks the page up in m_pages.
								s_SettingsMain.SetupSettingPages();
								if (!s_SettingsMain.SetInitialSettingPageToDisplay(InitialPageModule, InitialPageName, InitialPageCustomAttributes))
								{
									// Show this only if we were passed in page module and page name.
									if (!bLoadingLast)
									{
										ret = ConfigManager.ShowSettingsResult.INITIAL_PAGE_NOT_PRESENT;
										TraceTopics.UserSettings.error("The initial page specified of PageModule='{}', PageIdentifier='{}' is not registered.  Returning ShowSettingsResult.INITIAL_PAGE_NOT_PRESENT",
											InitialPageModule, InitialPageName);	
									}
								}
							}

							TraceTopics.UserSettings.note("Setting window successfully created.  Calling Show");
							// When a named initial page cannot be found, the window is created but
							// not shown, and INITIAL_PAGE_NOT_PRESENT is returned.
							if (ret == ConfigManager.ShowSettingsResult.SUCCESS)
							{
								s_SettingsMain.StartPosition = FormStartPosition.CenterScreen;
								if (DisplayModal == false)
								{
									s_SettingsMain.Show();
									s_SettingsMain.Focus();
								}
								else
								{
									if (ParentForm != null)
										s_SettingsMain.ShowDialog(ParentForm);
									else
									{
										s_SettingsMain.ShowDialog();
										s_SettingsMain.Focus();
									}
								}
							}
						}
						else
						{
							ret = ConfigManager.ShowSettingsResult.NO_MEMORY_TO_CREATE_SETTINGS_WINDOW;
							TraceTopics.UserSettings.error("No memory available to create user setting main window.  Returning ShowSettingsResult.NO_MEMORY_TO_CREATE_SETTINGS_WINDOW");
						}
					}
					else
					{
						// static setting window exists, so activate it...
						s_SettingsMain.Show();
						s_SettingsMain.Focus();
						ret = ConfigManager.ShowSettingsResult.SUCCESS;
					}
					
					// release the mutex...
					bReleaseMutex = false;
					s_mutex.ReleaseMutex();
				}
				else
				{
					// couldn't obtain the mutex...
					ret = ConfigManager.ShowSettingsResult.UNABLE_TO_OBTAIN_MUTEX;
					TraceTopics.UserSettings.error("Unable to obtain mutex to display user setting dialog.  Someone else is currently displaying a user setting dialog.  Only 1 is allowed at a time.  Returning ShowSettingsResult.UNABLE_TO_OBTAIN_MUTEX");
				}
			}
			catch (System.Exception e)
			{
				// The half-built window is thrown away only if this call holds the mutex. The
				// mutex is released there too.
				if (bReleaseMutex)
				{
					if (s_SettingsMain != null)
					{
						s_SettingsMain.CloseProgressWindow();
						s_SettingsMain.Dispose();
						s_SettingsMain = null;
					}
					s_mutex.ReleaseMutex();
				}
				ret = ConfigManager.ShowSettingsResult.EXCEPTION_CAUGHT;
				TraceTopics.UserSettings.exception(e, "Exception caught in ShowSettingsDialog");
			}

			// The progress window is closed on every path. This covers a window that was created
			// but never shown.
			try
			{
				if (s_SettingsMain != null)
					s_SettingsMain.CloseProgressWindow();
			}
			catch (Exception cpwExc)
			{
				TraceTopics.UserSettings.exception(cpwExc, "Exception caught trying to close progress window.");
			}

			return ret;
		}

		#endregion

		#region IDisposable Members

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				TraceTopics.UserSettings.note("Cleaning up busy bee timer.");
				// The lock is taken on the timer itself, while SetBusyBee and ClearBusyBee lock
				// m_busyBeeLock. After this block, m_busyBeeTimer is null, and those methods check
				// for that.
				lock(m_busyBeeTimer)
				{
					m_busyBeeTimer.Stop();
					m_busyBeeTimer.Elapsed -= new System.Timers.ElapsedEventHandler(m_busyBeeTimer_Elapsed);
					m_busyBeeTimer = null;
				}
				TraceTopics.UserSettings.note("Unsubscribing from ConnManager");
				ConnManager.Unsubscribe(this);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsMain));
			this.Apply = new System.Windows.Forms.Button();
			this.settingControlPanel = new System.Windows.Forms.Panel();
			this.imagesLarge = new System.Windows.Forms.ImageList(this.components);
			this.cancel = new System.Windows.Forms.Button();
			this.ok = new System.Windows.Forms.Button();
			this.imagesSmall = new System.Windows.Forms.ImageList(this.components);
			this.treeControlPanel = new System.Windows.Forms.Panel();
			this.userSettingControlList = new System.Windows.Forms.TreeView();
			this.bottomButtonPanel = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.whatsUp = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.userSettingAndTitleBarPanel = new System.Windows.Forms.Panel();
			this.blueShadedLabel1 = new BlueShadedLabel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.treeControlPanel.SuspendLayout();
			this.bottomButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panel4.SuspendLayout();
			this.userSettingAndTitleBarPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// Apply
			// 
			resources.ApplyResources(this.Apply, "Apply");
			this.Apply.Name = "Apply";
			this.Apply.Click += new System.EventHandler(this.Apply_Click);
			// 
			// settingControlPanel
			// 
			resources.ApplyResources(this.settingControlPanel, "settingControlPanel");
			this.settingControlPanel.Name = "settingControlPanel";
			// 
			// imagesLarge
			// 
			this.imagesLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			resources.ApplyResources(this.imagesLarge, "imagesLarge");
			this.imagesLarge.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// cancel
			// 
			resources.ApplyResources(this.cancel, "cancel");
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel.Name = "cancel";
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// ok
			// 
			resources.ApplyResources(this.ok, "ok");
			this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ok.Name = "ok";
			this.ok.Click += new System.EventHandler(this.ok_Click);
			// 
			// imagesSmall
			// 
			this.imagesSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			resources.ApplyResources(this.imagesSmall, "imagesSmall");
			this.imagesSmall.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// treeControlPanel
			// 
			this.treeControlPanel.Controls.Add(this.userSettingControlList);
			resources.ApplyResources(this.treeControlPanel, "treeControlPanel");
			this.treeControlPanel.Name = "treeControlPanel";
			// 
			// userSettingControlList
			// 
			resources.ApplyResources(this.userSettingControlList, "userSettingControlList");
			this.userSettingControlList.HideSelection = false;
			this.userSettingControlList.ImageList = this.imagesSmall;
			this.userSettingControlList.ItemHeight = 16;
			this.userSettingControlList.Name = "userSettingControlList";
			this.userSettingControlList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.userSettingControlList_AfterSelect_1);
			// 
			// bottomButtonPanel
			// 
			this.bottomButtonPanel.Controls.Add(this.pictureBox1);
			this.bottomButtonPanel.Controls.Add(this.whatsUp);
			this.bottomButtonPanel.Controls.Add(this.cancel);
			this.bottomButtonPanel.Controls.Add(this.ok);
			this.bottomButtonPanel.Controls.Add(this.Apply);
			resources.ApplyResources(this.bottomButtonPanel, "bottomButtonPanel");
			this.bottomButtonPanel.Name = "bottomButtonPanel";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// whatsUp
			// 
			resources.ApplyResources(this.whatsUp, "whatsUp");
			this.whatsUp.Name = "whatsUp";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.userSettingAndTitleBarPanel);
			this.panel4.Controls.Add(this.splitter1);
			this.panel4.Controls.Add(this.treeControlPanel);
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// userSettingAndTitleBarPanel
			// 
			this.userSettingAndTitleBarPanel.Controls.Add(this.blueShadedLabel1);
			this.userSettingAndTitleBarPanel.Controls.Add(this.settingControlPanel);
			resources.ApplyResources(this.userSettingAndTitleBarPanel, "userSettingAndTitleBarPanel");
			this.userSettingAndTitleBarPanel.Name = "userSettingAndTitleBarPanel";
			// 
			// blueShadedLabel1
			// 
			resources.ApplyResources(this.blueShadedLabel1, "blueShadedLabel1");
			this.blueShadedLabel1.ForeColor = System.Drawing.Color.Black;
			this.blueShadedLabel1.ImageList = this.imagesLarge;
			this.blueShadedLabel1.Name = "blueShadedLabel1";
			// 
			// splitter1
			// 
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// toolTip1
			// 
			this.toolTip1.ShowAlways = true;
			// 
			// SettingsMain
			// 
			this.AcceptButton = this.ok;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancel;
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.bottomButtonPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsMain";
			this.Load += new System.EventHandler(this.SettingsMain_Load);
			this.treeControlPanel.ResumeLayout(false);
			this.bottomButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panel4.ResumeLayout(false);
			this.userSettingAndTitleBarPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Misc UI stuff

		private ImageList imagesSmall;
		private int m_registerCounter;
		private ErrorProvider m_dirtyIndicator;
		private ErrorProvider m_errorIndicator;
		private ImageList imagesLarge;
		private TreeView userSettingControlList;
		private Panel panel4;
		private Splitter splitter1;
		private Panel settingControlPanel;
		private Panel treeControlPanel;
		private Panel userSettingAndTitleBarPanel;
		private Panel bottomButtonPanel;

		private bool m_bControlWantsEscapeAndReturnInput;

		private CWinFormUserSettingControlPageInfo m_InitialPage;
		private bool m_bSettingPagesInitializationComplete;

		private Button Apply;
		private Button cancel;
		private Button ok;
		private System.ComponentModel.IContainer components;

		private bool m_bControlsBusy = false;				// This indicates whether or not the controls in 
															// the window should be active/inactive and the 
															// mouse pointer to busy bee/normal.
		private Cursor m_oldCursor = null;					// The Cursor to resume when the busy bee is cleared.
															// This is here so we don't just blindly set it to 
															// Default (what if some code somewhere timed out
															// before the end of the 10 sec. window we allowed).
		
		private bool m_bStationInfoFetched = false;			// Stuff to figure out what's going on
		private bool m_bIsTapi = false;						// on the current station to 
		private bool m_bIsRemote = false;					// enable/disable certain pages

		private BlueShadedLabel blueShadedLabel1;
		private ToolTip toolTip1;
		private Label whatsUp;
		private PictureBox pictureBox1;

		private bool m_bRingAlways = false;
		private bool m_bAmLoading = true;
		private int m_noConnectionIconIndex;
		private int m_pageLockedIconIndex;
		private int m_pageErrorIconIndex;

		#endregion
	}
}
