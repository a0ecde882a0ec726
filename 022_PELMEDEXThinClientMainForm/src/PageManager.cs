/*
 * Keeps the client's docked pages in line with the pages that server-side user settings impose on
 * the four dock edges. One shared instance subscribes to connection, template, directory,
 * user-setting and outbound-interaction events, and most of them funnel into
 * UpdatePagesForIASettings. That method moves itself onto the main form's thread, compares the
 * current imposed lists with the copies cached in local settings, adds new pages to every dock
 * area, removes dropped or no-longer-valid pages, and saves the first dock area's layout when
 * anything changed. The lock flags set by ResetLockdown decide which imposed pages are always
 * re-added, and also decide what the client page management dialog may remove.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Alerting;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Directory;
// using PELMEDEX.ThinClient.PluginSocket;  // binds nothing in the tree
using PELMEDEX.ThinClient.Login;
using PELMEDEX.ThinClient.ProcessAutomation;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Registered as the page-support object for ClientDockArea, as a ConnManager subscriber, and
	/// as a directory and user-settings watcher, so its callbacks can arrive from non-GUI threads;
	/// those that touch controls re-post themselves to PrimeForm.Form.
	/// </summary>
	public class PageManager : IConnManagerCallback, IDisposable, IUserSettingsCallback, IDirectoriesCallback, IClientPageSupport
	{

		#region Singleton implementation
		/// <summary>
		/// Lock object that serialises the lazy creation in Instance, so concurrent first calls
		/// build only one PageManager.
		/// </summary>
		private static readonly Object		syncRoot = new Object();
		private static PageManager			s_instance;
		/// <summary>
		/// Creates the instance on first access, under syncRoot; each later call returns that same
		/// object.
		/// </summary>
		public static PageManager Instance
		{
			get
			{
				lock(syncRoot)
				{
					if(s_instance == null)
					{
						s_instance = new PageManager();
					}

					return s_instance;
				}
			}
		}
		#endregion

		/// <summary>
		/// like a factory, contains list of pages being used in client window.
		/// </summary>
		PageFactory m_pf = new PageFactory();

        /// <summary>
        /// List of local settings that are imposed on client to reset information for client resource files. 
        /// </summary>
	    private static ArrayList        s_IAImposedLocalSettings = new ArrayList();

        /// <summary>
        /// Whether pages are created from IA settings when a new connection is made.
        /// </summary>
        public bool                     AllowNewConnPageCreation;

        /// <summary>
        /// Fills the four local-setting keys that cache the last imposed page lists, one per dock
        /// edge. GetIAImposedPagesFromLocalSettings walks them in this order: top, left, right,
        /// bottom.
        /// </summary>
        static PageManager()
        {
            s_IAImposedLocalSettings.Add("Pages_ia_imposed_top");
            s_IAImposedLocalSettings.Add("Pages_ia_imposed_left");
            s_IAImposedLocalSettings.Add("Pages_ia_imposed_right");
            s_IAImposedLocalSettings.Add("Pages_ia_imposed_bottom");
        }

		/// <summary>
		/// Each construction registers this object with ClientDockArea, the template event,
		/// ConnManager and the outbound-interaction event; Dispose undoes the first three.
		/// </summary>
		public PageManager()
		{
			// Used by PageHelpers ( client page management dialog ).  We may want to tighten this connection to either the
            // page factory or PageHelpers, as it doesn't control the dock areas.
			ClientDockArea.ClientPageSupport = this;

			// Applying a client template triggers a full reset of the cached imposed lists,
			// followed by a rebuild of the pages.
			ClientDockAreaTemplate.ClientDockAreaTemplateApplied += new ClientDockAreaTemplate.ClientDockAreaTemplateAppliedDelegate(ClientDockAreaTemplate_ClientDockAreaTemplateApplied);

			// Makes NewConn, ConnUp, ConnDown and ConnKilled reach this object as the connection
			// changes state.
			ConnManager.Subscribe( this );

            // Lets a new outbound call bring My Interactions to the front.
            MonitoredQueuesEvents.Instance.OnNewOutboundInteraction += new MonitoredQueuesEvents.MonitoredQueueEventHandler( OnNewOutboundInteraction );
		}

		/// <summary>
		/// Calls the page factory to create a DockPage from the given PageDescription.
		/// </summary>
		/// <param name="pd"></param>
		/// <param name="dockpage"></param>
		/// <returns></returns>
		/// <remarks>
		/// This function cannot be removed, as it would be used by plugins.
		/// </remarks>
		public bool CreateDockPage( PageDescription pd, out DockPage dockpage )
		{
			// The out parameter stays null on every failure path, so callers can rely on it being
			// null whenever false is returned.
			dockpage = null;

			try
			{
				using( TraceTopics.ThinClient.scope( "PageManager.CreateDockPage" ) )
				{
					// The factory does the actual building; this wrapper only adds tracing and
					// turns a missing factory or an exception into a false return.
					if( m_pf != null )
					{
						return m_pf.CreateDockPage( pd, out dockpage );
					}

					TraceTopics.ThinClient.error( "Unable to create DockPage because no PageFactory is available." );
				}
			}
			catch( Exception ex )
			{
				TraceTopics.ThinClient.exception( ex, "Exception caught in CreateDockPage." );
			}

			// Reached when no factory exists or when the factory threw.
			return false;
		}

		/// <summary>
		/// Adds all ClientDockArea settings from server side user settings.  Wrapper that pops up
		/// new client page management dialog.
		/// </summary>
		/// <returns></returns>
        /// <remarks>
        /// This function cannot be removed, as it would be used by plugins.
        /// </remarks>
		public bool RunClientPageManagementDialog( ClientDockArea ReferenceClientDockArea, ClientDockZoneTabControl ReferenceDockZone )
		{
			// False is returned both when the dialog helper reports false and when it throws.
			bool bRet = false;

			try
			{
				using( TraceTopics.ThinClient.scope( "PageManager.RunNewClientPageDialog" ) )
				{
					bRet = PageHelpers.RunClientPageManagementDialog( ReferenceClientDockArea, ReferenceDockZone );
				}
			}
			catch( Exception ex )
			{
				TraceTopics.ThinClient.exception( ex, "Exception caught in RunNewClientPageDialog." );
			}

			return bRet;
		}

		/// <summary>
		/// Reset all settings that contain IA imposed stuff for user and then update all DockPages that are currently in play.
		/// </summary>
        /// <returns></returns>
		private bool ResetImposedPagesAndUpdateFromIATemplate()
		{
			// True means the cache was cleared and the update was run or posted to the GUI thread;
			// it does not mean the posted update has finished.
			bool bRet = false;

			try
			{
				using( TraceTopics.ThinClient.scope( "PageManager.ResetImposedPagesAndUpdateFromIATemplate" ) )
				{
					// With the connection down, the server's imposed lists cannot be read, so the
					// cache is left as it is.
					if( ConnManager.Up )
					{
						TraceTopics.ThinClient.note( "Clearing IA imposed settings." );
						// Emptying the cached lists first makes every page the server currently
						// imposes count as new in GetIAImposedPages, so each one is re-added to
						// every dock area that lacks it.
						ClearLocalSettingIAImposedPages();

						TraceTopics.ThinClient.note( "Updating pages from IA settings / client template ( if applicable )" );
						// Passing true also re-reads the queue and directory lock flags before the
						// lists are compared.
						UpdatePagesForIASettings( true );

						bRet = true;
					}
					else
					{
						TraceTopics.ThinClient.warning( "PageManager.ResetImposedPagesAndUpdateFromIATemplate being called with connection down.  Nothing to do." );
					}
				}
			}
			catch( Exception ex )
			{
				TraceTopics.ThinClient.exception( ex, "Exception caught in RunNewClientPageDialog." );
			}

			return bRet;
		}

		/// <summary>
		/// Clears all IA imposed pages in local settings.
		/// </summary>
		/// <returns></returns>
		private bool ClearLocalSettingIAImposedPages()
		{
			// Writes an empty array to each of the four cache keys; false is returned only when
			// LocalSettings throws.
			bool bRet = false;

			try
			{
				using( TraceTopics.ThinClient.scope( "PageManager.AddPages" ) )
				{
					// These keys must match the entries in s_IAImposedLocalSettings and the second
					// arguments passed to GetIAImposedPages, or the cache would be split across
					// different names.
					LocalSettings.SetValues( "Pages_ia_imposed_left", new string[]{} );
					LocalSettings.SetValues( "Pages_ia_imposed_top", new string[]{} );
					LocalSettings.SetValues( "Pages_ia_imposed_right", new string[]{} );
					LocalSettings.SetValues( "Pages_ia_imposed_bottom", new string[]{} );

					bRet = true;
				}
			}
			catch( Exception ex )
			{
				TraceTopics.ThinClient.exception( ex, "Exception caught in ClearLocalSettingIAImposedPages" );
			}

			return bRet;
		}

        /// <summary>
        /// Signature that lets UpdatePagesForIASettings post itself to the GUI thread with its bool
        /// argument.
        /// </summary>
        private delegate void           AddPagesDelegate( bool ResetLockdownIfConnectionUp );

        /// <summary>
        /// Updates the pages for interaction administrator settings.  Create pages that are new, destroy pages that are no longer viable.
        /// Also update lockdown settings if indicated.  This should not be a blanket "update", something
        /// that happens a lot!!!
        /// </summary>
        /// <param name="ResetLockdownIfConnectionUp"></param>
		private void                    UpdatePagesForIASettings( bool ResetLockdownIfConnectionUp )
		{
			// For simplicity's sake, always do this on main form's GUI thread.
			if (PrimeForm.Form.InvokeRequired)
			{
				// BeginInvoke queues the call and returns at once, so the caller continues before
				// any page has been added or removed.
				TraceTopics.ThinClient.note("PageManager.UpdatePagesForIASettings (invoke)");
				AddPagesDelegate d = new AddPagesDelegate(UpdatePagesForIASettings);
                PrimeForm.Form.BeginInvoke(d, new object[] {ResetLockdownIfConnectionUp} );
			}
			else
			{
				try
				{
					using( TraceTopics.ThinClient.scope( "PageManager.UpdatePagesForIASettings" ) )
					{
						// ResetLockdown has to run before GetIAImposedPages, because that method
						// reads _bQueuesLocked and _bDirectoriesLocked to decide which imposed
						// pages are re-added.
						if( ResetLockdownIfConnectionUp )
						{
							TraceTopics.ThinClient.note( "ResetLockdown requested.  Checking connection status." );

							if( ConnManager.Up )
							{
								TraceTopics.ThinClient.note( "Connection is up.  Calling ResetLockdown." );
								ResetLockdown();
							}
						}

						// Both lists start null and are created by the first GetIAImposedPages
						// call, so they are never null by the time the add loop runs. Each call
						// compares one edge's current server list with its cached copy and then
						// overwrites the cache.
						ArrayList arrAddPages = null;
						ArrayList arrRemovePages = null;

						// GET IA IMPOSED PAGES.

                        GetIAImposedPages( UserSettings.IA_IMPOSED_PAGES_TOP, "Pages_ia_imposed_top", ref arrAddPages, ref arrRemovePages );
                        GetIAImposedPages( UserSettings.IA_IMPOSED_PAGES_BOTTOM, "Pages_ia_imposed_bottom", ref arrAddPages, ref arrRemovePages );
                        GetIAImposedPages( UserSettings.IA_IMPOSED_PAGES_LEFT, "Pages_ia_imposed_left", ref arrAddPages, ref arrRemovePages );
                        GetIAImposedPages( UserSettings.IA_IMPOSED_PAGES_RIGHT, "Pages_ia_imposed_right", ref arrAddPages, ref arrRemovePages );

						// The IPA licence is read once and used both to add the work items page
						// and to protect work item pages during the validity sweep below.
						bool    bLicensedForIPA = ConnManager.IsLicensedForIPA;

						if( bLicensedForIPA )
						{
							ClientDockArea.AddPageNextToMyInteractions( PageDescription.CreateWorkItemsPageDescription( ConnManager.User ) );
						}

						// CALL PAGE FACTORY TO REMOVE PAGES THAT SHOULD GO AWAY.

						bool    bAddedOrRemoved = false;

						// The remove list holds pages that were in a cached imposed list but are
						// gone from the server's current list.
						if( ( arrRemovePages != null ) && ( arrRemovePages.Count > 0 ) )
						{
							TraceTopics.ThinClient.status( "PageFactory being asked to remove {} client page(s).", arrRemovePages.Count );

							foreach( DotNetClientDockArea doca in ClientDockArea.DockAreas )
							{
								int RemoveCount = doca.RemoveDockZoneItemsForTags( arrRemovePages, true );
								TraceTopics.ThinClient.note( "In ClientDockArea ( ID: '{}') removed {} page(s).", doca.ID, RemoveCount );
								
								if( RemoveCount > 0 )
								{
									bAddedOrRemoved = true;
								}
							}
						}
						else
						{
							TraceTopics.ThinClient.status( "No client pages to remove." );
						}

						// CALL PAGE FACTORY TO ADD PAGES.

						ArrayList arrGetItemsResults = new ArrayList();

						// Each new page is checked against every dock area, so a page missing from
						// several areas is created once per area, and each area gets its own
						// DockPage.
						foreach( PageDescription pdCur in arrAddPages )
						{
							// Fills in an empty Label from the server's directory or queue lists
							// before the page is built from this description.
							ValidateDockPage( pdCur );

							// Areas that already hold a tab for this description are skipped. This
							// keeps pages that are re-added on every pass (for example, when
							// queues are locked) from showing up twice.
							foreach( DotNetClientDockArea doca in ClientDockArea.DockAreas )
							{
								// See if the target dock area already has the page.
								if( doca.GetDockZoneItemsForTag( pdCur, ref arrGetItemsResults, true ) == 0 )
								{
									DockPage dp;
									// If the factory fails, this area gets no page and the loop
									// moves on to the next area.
									if( CreateDockPage( pdCur, out dp ) )
									{
										ClientDockZoneTabControl dz = dp.GetPreferredDockZoneInClientDockArea( doca );
										// The page's preferred zone in this area wins; otherwise
										// the top zone is used. If the area has no top zone
										// either, the page is not placed.
										if( dz == null )
										{
											dz = doca.ClientDockZoneTop;
										}

										if( dz != null )
										{
											dz.AddPage( dp );
											bAddedOrRemoved = true;
										}
									}
								}
							}
						}

						// This empty description serves only to supply the PageDescription type
						// for the tag-type query; the loop below then reuses the variable for each
						// tab's description.
						PageDescription pdMonZone = new PageDescription();
						PageDescription pdMyIant = PageDescription.CreateMyInteractionsPageDescription();
						// Built once so that every tab can be compared against the work items page
						// without rebuilding it on each pass.
						PageDescription pdWork = PageDescription.CreateWorkItemsPageDescription( ConnManager.User );
						ArrayList arrDockZoneItems = null;

						// Go through all dock area items, figuring out which ones are no longer valid.
						foreach( DotNetClientDockArea doca in ClientDockArea.DockAreas )
						{
							// The sweep looks at every tab tagged with a PageDescription, not only
							// at imposed pages, so any page the server no longer permits is
							// dropped.
							if( doca.GetDockZoneItemsForTagType( pdMonZone.GetType(), ref arrDockZoneItems, false ) > 0 )
							{
								// Whack invalid pages
								for( int ix = 0; ix < arrDockZoneItems.Count; ix++)
								{
									// Each tab's Tag is read as a PageDescription, since the query
									// above selected tabs by that tag type.
									pdMonZone = ((ClientDockTabPage)arrDockZoneItems[ix]).Tag as PageDescription;

									// My Interactions always survives, and ValidateDockPage
									// returns true for pages that are not directory or queue
									// pages, so only directories and queues absent from the
									// server's lists get past this test.
									if( !ValidateDockPage( pdMonZone ) && !pdMonZone.Equals( pdMyIant ) )
									{
										// With an IPA licence the work items page is kept even
										// when it fails validation; without one it is removed like
										// any other page.
										if( !pdMonZone.Equals( pdWork ) || ( pdMonZone.Equals( pdWork ) && !bLicensedForIPA ) )
										{
											// The same licence rule covers any page in the "Work
											// Items Queue" category. For example, a licensed user
											// keeps such a page even when it is not in the user
											// queue lists.
											if( string.Compare( pdMonZone.Category, "Work Items Queue" ) != 0 || ( string.Compare( pdMonZone.Category, "Work Items Queue" ) == 0  && !bLicensedForIPA ))
											{
												TraceTopics.ThinClient.note("PageManager removing page because its not valid {}", pdMonZone.OriginalDescrption);
												if (doca.RemoveDockZoneItemsForTag(pdMonZone, true) >0)
													bAddedOrRemoved = true;
											}
										}
									}
								}
							}
						}

						// SAVE SETTINGS.

                        // Pop this only on the top Dock Area - most clients don't allow for multiple dock areas, and if they do
                        // you probably want to set this up ( or expect to have something set up for you ) in that area at the top.
						if (ClientDockArea.DockAreas.Count > 0)
						{
							// Nothing is saved when no page was added or removed, so a pass that
							// changes nothing leaves the stored layout untouched.
							if (bAddedOrRemoved)
							{
								ClientDockArea.DockAreas.Item(0).SaveSettings();
							}
						}
					}
				}
				catch( Exception ex )
				{
					TraceTopics.ThinClient.exception( ex, "PageFactory.UpdatePagesForIASettings" );
				}
			}
		}

        /// <summary>
        /// Diffs one dock edge's imposed list: the new server array versus the copy cached at
        /// strCachedIAPagesLocation. Example: cache [A,B] and server [B,C] give an add of C, a
        /// remove of A, and a new cache of [B,C].
        /// </summary>
        private void                    GetIAImposedPages( string strIAPagesAttribute, string strCachedIAPagesLocation, ref ArrayList arrAddPages, ref ArrayList arrRemovePages )
        {
            TraceTopics.ThinClient.note("PageManager.GetIAImposedPages zone:{}", strIAPagesAttribute);

            // The first call for a pass creates the shared lists, and later calls append to them,
            // so all four edges add into one pair of lists.
            if (arrAddPages == null)
            {
                arrAddPages = new ArrayList();
            }

            if (arrRemovePages == null)
            {
                arrRemovePages = new ArrayList();
            }

            string[]    asCurrentIAImposedPages;
            // When the connection is down or the setting is absent, this edge contributes nothing,
            // and its cache keeps its old value.
            if (ConnManager.Up && ConnManager.UserSettings.UserSettingsGetValue(strIAPagesAttribute, out asCurrentIAImposedPages))
            {
                // The previous list is read before the cache is overwritten just below; after that
                // overwrite, a second call with unchanged server settings finds no new pages.
                string[]	asPrevIAImposedPages = LocalSettings.GetValues(strCachedIAPagesLocation, new string[] { });

                // Save the local copy of what we thought was IA imposed before -> we'll be replacing it.
                LocalSettings.SetValues(strCachedIAPagesLocation, asCurrentIAImposedPages);

                foreach (string strCurrentIAImposedPage in asCurrentIAImposedPages)
                {
                    PageDescription		pdCurrentIAImposedPage = new PageDescription(strCurrentIAImposedPage);

                    bool					bAddThisOne = true;

                    // A locked queue or directory page is always put on the add list, even if it
                    // was already cached. Together with the per-area existence check, this
                    // restores such a page in any area where the user had removed it.
                    if (_bQueuesLocked && pdCurrentIAImposedPage.IsQueue)
                    {
                        bAddThisOne = true;
                    }
                    else if (_bDirectoriesLocked && pdCurrentIAImposedPage.IsDirectory)
                    {
                        bAddThisOne = true;
                    }
                    else
                    {
                        // Do we already know about this imposed page?
                        foreach (string strPrevIAImposed in asPrevIAImposedPages)
                        {
                            PageDescription	pdPrevIAImposedPage = new PageDescription(strPrevIAImposed);
                            // Additions compare parsed PageDescriptions with Equals, while the
                            // removal loop below compares the raw strings with string.Compare.
                            if (pdCurrentIAImposedPage.Equals(pdPrevIAImposedPage))
                            {
                                bAddThisOne = false;
                                break;
                            }
                        }
                    }

                    // bAddThisOne stays true unless an equal page was found in the previous cache.
                    if (bAddThisOne)
                    {
                        arrAddPages.Add(pdCurrentIAImposedPage);
                    }
                }

                // Find pages that are no longer in IA imposed list, so they can be removed when we enter message pump callback
                foreach (string strPrevIAImposed in asPrevIAImposedPages)
                {
                    // Set when the old string still appears in the current list; only strings that
                    // are missing from it are queued for removal.
                    bool	bRemoveThisOne = false;

                    foreach (string strCurrentIAImposedPage in asCurrentIAImposedPages)
                    {
                        // A culture-sensitive comparison that respects case, so two strings
                        // differing only in case count as different, which leads to one removal
                        // and (through the add loop) possibly one addition.
                        if (string.Compare(strPrevIAImposed, strCurrentIAImposedPage) == 0)
                        {
                            bRemoveThisOne = true;
                            break;
                        }
                    }

                    // The removal entry is rebuilt from the cached string, and
                    // RemoveDockZoneItemsForTags matches open tabs against it.
                    if (!bRemoveThisOne)
                    {
                        arrRemovePages.Add(new PageDescription(strPrevIAImposed));
                    }
                }
            }
        }

        /// <summary>
        /// The following event handler acts on new outbound interactions created locally on this client.  
        /// If the new interaction is a call, then the My Interactions page is brought in front.
        /// </summary>
        /// <param name="intc">the interaction being created</param>
        /// <param name="e">the event arguments passed, usually null</param>
        private void OnNewOutboundInteraction( PELMEDEX.ThinClient.Interaction intc, EventArgs e )
        {
            // Any exception from the interaction helpers is traced and swallowed, so it never
            // escapes into the event source.
            try
            {
                IntcHelpers     intchelp = new IntcHelpers( ConnManager.Session );
                // Outbound interactions that are not calls leave the page selection as it is.
                if( intchelp.IsCall( intc ) )
                {
                    TraceTopics.ThinClient.note( "PageManager.OnNewInteraction new outbound call activating My Interactions intc:{}", intc );
                    ClientDockArea.ActivateAllMyInteractions();
                }
            }
            catch( Exception exOnNewInteraction )
            {
                TraceTopics.ThinClient.exception( exOnNewInteraction, "PageManager.OnNewOutboundInteraction" );
            }
        }

        /// <summary>
        /// Fires when a client dock area template is applied and runs the full reset through the
        /// same path as a manual rebuild.
        /// </summary>
        private void    ClientDockAreaTemplate_ClientDockAreaTemplateApplied( ClientDockAreaTemplate TemplateBeingApplied )
		{
			try
			{
				using( TraceTopics.ThinClient.scope( "PageManager.ResetImposedPagesAndUpdateFromIATemplate" ) )
				{
					// A false result means the connection was down or an exception was caught
					// inside the reset.
					if( !ResetImposedPagesAndUpdateFromIATemplate() )
					{
						TraceTopics.ThinClient.error( "ResetImposedPagesAndUpdateFromIATemplate returned a failure.  User might not see pages from IC user's template correctly in client." );
					}
				}
			}
			catch( Exception ex )
			{
				TraceTopics.ThinClient.exception( ex, "Exception caught in ClientDockAreaTemplate_ClientDockAreaTemplateApplied" );
			}
		}

        // VARIABLES FOR LOCKDOWN.
        bool            _bQueuesLocked = false;
        /// <summary>
        /// The two lock flags start false, so nothing counts as locked until ResetLockdown has run
        /// with user settings available.
        /// </summary>
        bool            _bDirectoriesLocked = false;

        /// <summary>
        /// Reset internal lockdown information based on settings.
        /// </summary>
		private void     ResetLockdown()
		{
            // Without user settings both flags keep their last values.
            if( ConnManager.UserSettings != null )
            {
                string[]    aValues;
			    // The server value, when present, wins, and its locked state is cached locally so
			    // that the else branch can use it when the server no longer supplies the setting.
			    if( ConnManager.UserSettings.UserSettingsGetValue( UserSettings.QUEUE_PAGES_ALLOW_CHANGE, out aValues ) )
			    {
				    // Locked is the negation of the allow-change value: a server value treated as
				    // true by IsValueTrue leaves queues unlocked.
				    _bQueuesLocked = !UserSettings.IsValueTrue( aValues, true );
				    // The key is named for allow-change, but the value stored under it is the
				    // locked flag, and the else branch reads it back as the locked flag.
				    LocalSettings.SetValue( UserSettings.QUEUE_PAGES_ALLOW_CHANGE, _bQueuesLocked );
			    }
			    else
			    {
				    // User settings values are false or not there, meaning queues are unlocked for client page management.
				    _bQueuesLocked = LocalSettings.GetValue( UserSettings.QUEUE_PAGES_ALLOW_CHANGE, false );
			    }

			    // Directories follow the same rule as queues, with their own setting and their own
			    // cached flag.
			    if( ConnManager.UserSettings.UserSettingsGetValue( UserSettings.DIRECTORY_PAGES_ALLOW_CHANGE, out aValues ) )
			    {
				    _bDirectoriesLocked = !UserSettings.IsValueTrue( aValues, true );
				    LocalSettings.SetValue( UserSettings.DIRECTORY_PAGES_ALLOW_CHANGE, _bDirectoriesLocked );
			    }
			    else
			    {
				    // User settings values are false or not there, meaning directories are unlocked for client page management.
				    _bDirectoriesLocked = LocalSettings.GetValue( UserSettings.DIRECTORY_PAGES_ALLOW_CHANGE, false );
			    }
            }
		}

		// Checks restrictions around removing pages
		public bool CanClientPageBeRemoved( PageDescription pd )
		{
			// Starts as false, so a null page or a caught exception reports the page as not
			// removable.
			bool	bRet = false;
			
			try
			{
				using( TraceTopics.ThinClient.scope( "PageManager.CanPageBeRemoved" ) )
				{
					if( pd != null )
					{
						// When the page's kind is locked, it can be removed only if it is absent
						// from the cached imposed lists, so locked imposed pages stay while
						// user-added ones of the same kind can go.
						if( ( _bDirectoriesLocked && pd.IsDirectory ) || ( _bQueuesLocked && pd.IsQueue ) )
						{
							bRet = !GetIAImposedPagesFromLocalSettings().Contains( pd );
						}
						else
						{
							// Pages of an unlocked kind fall back to the description's own Locked
							// flag.
							bRet = !pd.Locked;
						}
					}
				}
			}
			catch( Exception ex )
			{
				TraceTopics.ThinClient.exception( ex, "Exception caught in CanPageBeRemoved" );
			}

			return bRet;
		}

		/// <summary>
		/// Builds the list the page management dialog treats as fixed: the cached imposed pages of
		/// each locked kind, plus the user queue when connected, My Interactions and the work items
		/// page.
		/// </summary>
		public PageDescriptionArrayList GetPagesThatCannotBeRemoved()
		{
			// Starts empty, so an exception partway through returns whatever has been collected so
			// far.
			PageDescriptionArrayList	ret = new PageDescriptionArrayList();

			try
			{
				using( TraceTopics.ThinClient.scope( "PageManager.GetPagesThatCannotBeRemoved" ) )
				{
					// With neither kind locked, no cached imposed page is treated as fixed.
					if( _bDirectoriesLocked || _bQueuesLocked )
					{
						TraceTopics.ThinClient.verbose( "Getting the list of IA imposed pages." );

                        ret = GetIAImposedPagesFromLocalSettings();

						// Walks backwards so that RemoveAt does not shift entries that are still
						// to be checked. For example, with queues locked but directories not,
						// imposed directory pages are dropped, and queue pages and imposed pages
						// of other kinds are kept.
						if( !_bDirectoriesLocked )
						{
							for( int j=ret.Count-1; j >= 0; j-- )
							{
								if( ret.Item(j).IsDirectory )
								{
									ret.RemoveAt( j );
								}
							}
						}

						// The same backward filter, applied to queue pages when only directories
						// are locked.
						if( !_bQueuesLocked )
						{
							for( int j=ret.Count-1; j >= 0; j-- )
							{
								if( ret.Item(j).IsQueue )
								{
									ret.RemoveAt( j );
								}
							}
						}
					}
					else
					{
						TraceTopics.ThinClient.verbose( "Neither directories nor queues are locked down.  Don't query IA imposed pages." );
					}

					// Add user queue if we're up.
					if( ConnManager.Up )
					{
						// The current user's own queue is always listed as fixed, with the LOCKED
						// marker in its description, but only while connected.
						ret.Add( new PageDescription( String.Format( "User Queue|{0}|LOCKED|", ConnManager.User ) ) );
					}

					// My Interactions and the work items page are added whether or not the
					// connection is up.
					ret.Add( PageDescription.CreateMyInteractionsPageDescription() );
					ret.Add( PageDescription.CreateWorkItemsPageDescription( ConnManager.User ) );
				}
			}
			catch( Exception ex )
			{
				TraceTopics.ThinClient.exception( ex, "Exception caught in GetPagesThatCannotBeRemoved" );
			}

			return ret;
		}

        /// <summary>
        /// Returns a list of page descriptions for the IA imposed pages cached in local settings.
        /// </summary>
        /// <returns></returns>
        private PageDescriptionArrayList          GetIAImposedPagesFromLocalSettings()
        {
            // Reads all four cached edge lists into one list; an exception stops the walk and
            // returns the pages read so far.
            PageDescriptionArrayList     ret = new PageDescriptionArrayList();

            try
            {
                using( TraceTopics.ThinClient.scope( "PageManager.GetIAImposedPagesFromLocalSettings" ) )
                {
                    // Walks the keys in s_IAImposedLocalSettings, so a page imposed on several
                    // edges shows up once per edge.
                    for( int j=0; j < s_IAImposedLocalSettings.Count; j++ )
                    {
                        TraceTopics.ThinClient.verbose( "Querying LocalSetting '{}' for pages.", s_IAImposedLocalSettings[j] );

                        string[]    asIAImposedPageDescs = LocalSettings.GetValues( (string)s_IAImposedLocalSettings[j], new string[]{} );

                        if( asIAImposedPageDescs != null )
                        {
                            TraceTopics.ThinClient.verbose( "Retrieved {} strings in zone.", asIAImposedPageDescs.Length );

                            for( int i=0; i < asIAImposedPageDescs.Length; i++ )
                            {
                                // Null or empty entries are traced and skipped rather than turned
                                // into PageDescriptions.
                                if( ( asIAImposedPageDescs[i] != null ) && ( asIAImposedPageDescs[i].Length > 0 ) )
                                {
                                    TraceTopics.ThinClient.verbose( "Adding page -> '{}'", asIAImposedPageDescs[i] );
                                    ret.Add( new PageDescription( asIAImposedPageDescs[i] ) );
                                }
                                else
                                {
                                    TraceTopics.ThinClient.warning( "Blank/null string in LocalSetting '{}' IA imposed page list at index {}.", s_IAImposedLocalSettings[j], i );
                                }
                            }
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                TraceTopics.ThinClient.exception( ex, "Exception caught in GetIAImposedPagesFromLocalSettings" );
            }

            return ret;
        }

		#region IConnManager methods

		// Connect calls these methods in this order...
		//
		// 1. NewConn
		// 2. [FileNotification]*
		// 3. cfgLoaded
		//
		// If Connect is successful on attemtping to make a connection, it calls:
		//
		// 4. Up

		public void NewConn()
		{
			// Connect calls NewConn before Up, so the connection may not yet be up here. In that
			// case UpdatePagesForIASettings skips ResetLockdown, and GetIAImposedPages adds
			// nothing.
			using( TraceTopics.ThinClient.scope( "PageManager.NewConn" ) )
			{
				// Starts the directory watch that drives DirectoryChanged and DirectoryRemoved;
				// Dispose stops it.
				ConnManager.Directories.WatchAvailableDirectoriesChanges( this, true );

				// The page update runs here only when AllowNewConnPageCreation is set; ConnUp and
				// configuration changes run it as well.
				if( AllowNewConnPageCreation )
				{
                    UpdatePagesForIASettings( true );
				}

				// Subscribed after the first update, so a change to the page settings triggers
				// UserSettingsValuesChanged from then on.
				ConnManager.UserSettings.WatchUserSettingsChanges( this, true, false );
			}
		}

		/// <summary>
		/// Signature used to post InternalConfigureDockAreasFromSettings to the GUI thread.
		/// </summary>
		private delegate void InternalConfigureDockAreasFromSettingsDelegate();

		/// <summary>
		/// Rebuilds every dock area from its stored settings on the main form's thread; off that
		/// thread the work is queued and this method returns before it runs.
		/// </summary>
		public void ConfigureDockAreasFromSettings()
		{
			// Run on the main form's GUI thread.
			if( PrimeForm.Form.InvokeRequired )
			{
				InternalConfigureDockAreasFromSettingsDelegate d = new InternalConfigureDockAreasFromSettingsDelegate(InternalConfigureDockAreasFromSettings);
				PrimeForm.Form.BeginInvoke( d );
				return;
			}

			InternalConfigureDockAreasFromSettings();
		}

		/// <summary>
		/// Configures each area, then re-applies the imposed pages so that any page the stored
		/// layout lacks is added back.
		/// </summary>
		private void InternalConfigureDockAreasFromSettings()
		{
			try
			{
				using( TraceTopics.ThinClient.scope( "PageManager.InternalConfigureDockAreasFromSettings" ) )
				{
					foreach( DotNetClientDockArea doca in ClientDockArea.DockAreas )
					{
						try
						{
							// The wait cursor and the redraw lock cover only
							// ConfigureFromSettings; the finally block restores the cursor and
							// repaints even when configuration throws.
							doca.Cursor = Cursors.WaitCursor;

							using( new PELMEDEX.ThinClient.Common.ControlRedrawLock( doca ) )
							{
								doca.ConfigureFromSettings();
							}
						}
						finally
						{
							doca.Cursor = Cursors.Default;

							doca.Refresh();
						}
					}

                    // Called with the connection down, this step is skipped, and the areas show
                    // only their stored layout.
                    if( ConnManager.Up )
                    {
                        UpdatePagesForIASettings( true );
                    }
				}
			}
			catch( Exception ex )
			{
				TraceTopics.ThinClient.exception( ex, "Exception caught in InternalConfigureDockAreasFromSettings" );
			}
		}

		public void ConnKilled()
		{
		}

		public void ConnDown()
		{
		}

		/// <summary>
		/// Each time the connection comes up, the lock flags are re-read and the imposed pages are
		/// re-diffed against the cache.
		/// </summary>
		public void ConnUp()
		{
			using( TraceTopics.ThinClient.scope( "PageManager.ConnUp" ) )
			{
				// Run through the local settings and ensure that anything that we have as a 
				// "forced" page from IA is there.
				UpdatePagesForIASettings( true );
			}
		}

		#endregion

		/// <summary>
		/// Removes the handler and the ConnManager subscription, and stops the directory and
		/// user-settings watches only when ConnManager is still valid; the outbound-interaction
		/// handler added in the constructor is left attached.
		/// </summary>
		public void Dispose()
		{
			try
			{
				// Removing a newly created delegate works, because delegates compare equal when
				// they share the same target and method.
				ClientDockAreaTemplate.ClientDockAreaTemplateApplied -= new ClientDockAreaTemplate.ClientDockAreaTemplateAppliedDelegate(ClientDockAreaTemplate_ClientDockAreaTemplateApplied);

				ConnManager.Unsubscribe( this );
				// The watch calls are reached through ConnManager's Directories and UserSettings,
				// so they are made only while ConnManager reports Valid.
				if( ConnManager.Valid )
				{
					ConnManager.Directories.WatchAvailableDirectoriesChanges(this, false );
					ConnManager.UserSettings.WatchUserSettingsChanges(this, false, false );
				}
			}
			catch( Exception ex )
			{
				TraceTopics.ThinClient.exception( ex, "Exception caught in PageFactory.Dispose" );
			}
		}

		#region IUserSettingsCallback Members

		public void UserSettingsFileChanged(string p_FileName )
		{
		}

		/// <summary>
		/// Lower-cased names of the settings and permissions whose change requires a page update.
		/// The set is filled on first use and shared by all instances.
		/// </summary>
		static private StringCollection   _astrPageRelatedSettings = new StringCollection();

		/// <summary>
		/// Matches incoming names case-insensitively by lower-casing both sides, and runs at most
		/// one update per notification, however many page-related names it contains.
		/// </summary>
		public void UserSettingsValuesChanged( string[] p_Names, string[][] p_Values )
		{
			TraceTopics.ThinClient.verbose( "PageManager.UserSettingsValuesChanged" );

			// The list is filled only while it is empty, so the nine names are added once.
			if( _astrPageRelatedSettings.Count == 0 )
			{
				_astrPageRelatedSettings.Add( UserSettings.IA_IMPOSED_PAGES_TOP.ToLower() );
				_astrPageRelatedSettings.Add( UserSettings.IA_IMPOSED_PAGES_BOTTOM.ToLower() );
				_astrPageRelatedSettings.Add( UserSettings.IA_IMPOSED_PAGES_LEFT.ToLower() );
				_astrPageRelatedSettings.Add( UserSettings.IA_IMPOSED_PAGES_RIGHT.ToLower() );
				_astrPageRelatedSettings.Add( UserSettings.QUEUE_PAGES_ALLOW_CHANGE.ToLower() );
				_astrPageRelatedSettings.Add( UserSettings.DIRECTORY_PAGES_ALLOW_CHANGE.ToLower() );
				_astrPageRelatedSettings.Add( Permissions.WORKGROUP_QUEUE_LIST_MODIFY.ToLower() );
				_astrPageRelatedSettings.Add( Permissions.USER_QUEUE_LIST_MODIFY.ToLower() );
				_astrPageRelatedSettings.Add( Permissions.STATION_QUEUE_LIST_MODIFY.ToLower() );
			}

			// Check to see if any of our page values have changed.

			for( int i = 0; i < p_Names.Length; i++ )
			{
				// The first match triggers the update and ends the scan, since a single update
				// handles every edge and both lock flags.
				if( _astrPageRelatedSettings.Contains( p_Names[i].ToLower() ) )
				{
					UpdatePagesForIASettings( true );
					return;
				}
			}
		}

        /// <summary>
        /// Returns whether the server still offers this directory or queue to the user, and fills
        /// an empty Label as a side effect. It returns true while disconnected and for page kinds
        /// it does not check.
        /// </summary>
        private bool ValidateDockPage( PageDescription pd )
        {
            // With the connection down, every page counts as valid, so nothing is swept while
            // offline.
            if (ConnManager.Up)
            {
                if (pd.IsDirectory)
                {
                    DirectoryInfo[]	dirinfos;

                    // If the directory list cannot be fetched, the page is kept rather than
                    // removed.
                    if (ConnManager.Directories.GetAvailableDirectories(out dirinfos))
                    {
                        foreach (DirectoryInfo di in dirinfos)
                        {
                            // Directories match on IdentityName against PageID, ignoring case; the
                            // display name fills the label only when none is set.
                            if (string.Compare(di.IdentityName, pd.PageID, true) == 0)
                            {
                                if (pd.Label == null || pd.Label.Length == 0)
                                {
                                    pd.Label = di.DisplayName;
                                }
                                return true;
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.ThinClient.warning("PageManager.ValidateDockPage failed to retrieve available directory assuming valid:{}", pd.OriginalDescrption);
                        return true;
                    }
                    TraceTopics.ThinClient.note("PageManager.ValidateDockPage unknown directory pagedesc:{}", pd.OriginalDescrption);
                    return false;
                }
                else if (pd.IsWorkgroupQueue)
                {
                    string[]	asWorkgroupQueueList;
                    // A missing view permission makes the page invalid. The allowed names are the
                    // view list merged with the modify list by IntersectLists.
                    if (ConnManager.UserSettings.UserSettingsGetValue(Permissions.WORKGROUP_QUEUE_LIST_VIEW, out asWorkgroupQueueList))
                    {
                        string[]	asWorkgroupModifyList;
                        ConnManager.UserSettings.UserSettingsGetValue(Permissions.WORKGROUP_QUEUE_LIST_MODIFY, out asWorkgroupModifyList);

                        // IntersectLists returns every name in either list, with each view name
                        // once; for example, view [A,b] and modify [B,c] give [A,b,c].
                        string[]	asWorkgroupListFinal = IntersectLists(new ArrayList(asWorkgroupQueueList), new ArrayList(asWorkgroupModifyList), true );

                        foreach (string strWorkgroup in asWorkgroupListFinal)
                        {
                            if (String.Compare(pd.PageID, strWorkgroup, true) == 0)
                            {
                                if (pd.Label == null || pd.Label.Length == 0)
                                {
                                    pd.Label = Localization.LoadString("WORKGROUP_QUEUE") + pd.PageID;
                                }

                                return true;
                            }
                        }
                    }
                    TraceTopics.ThinClient.note("PageManager.ValidateDockPage unknown workgroup queue pagedesc:{}", pd.OriginalDescrption);
                    return false;
                }
                else if (pd.IsUserQueue)
                {
                    string[]	asUserQueueList;
                    if (ConnManager.UserSettings.UserSettingsGetValue(Permissions.USER_QUEUE_LIST_VIEW, out asUserQueueList))
                    {
                        string[]	asUserQueueModifyList;
                        ConnManager.UserSettings.UserSettingsGetValue(Permissions.USER_QUEUE_LIST_MODIFY, out asUserQueueModifyList);

                        string[]	asUserQueueListFinal = IntersectLists(new ArrayList(asUserQueueList), new ArrayList(asUserQueueModifyList), true );

                        foreach (string strUserQueue in asUserQueueListFinal)
                        {
                            if (String.Compare(pd.PageID, strUserQueue, true) == 0)
                            {
                                if (pd.Label == null || pd.Label.Length == 0)
                                {
                                    pd.Label = Localization.LoadString("USER_QUEUE") + pd.PageID;
                                }

                                return true;
                            }
                        }
                    }
                    TraceTopics.ThinClient.note("PageManager.ValidateDockPage unknown user queue pagedesc:{}", pd.OriginalDescrption);
                    return false;
                }
                else if (pd.IsWorkItemsQueue)
                {
                    string[]	asWorkItemsQueueList;
                    // Work items queues are checked against the user queue view and modify
                    // permissions, not against a list of their own.
                    if (ConnManager.UserSettings.UserSettingsGetValue(Permissions.USER_QUEUE_LIST_VIEW, out asWorkItemsQueueList))
                    {
                        string[]	asWorkItemsQueueModifyList;
                        ConnManager.UserSettings.UserSettingsGetValue(Permissions.USER_QUEUE_LIST_MODIFY, out asWorkItemsQueueModifyList);

                        string[]	asWorkItemsQueueListFinal = IntersectLists(new ArrayList(asWorkItemsQueueList), new ArrayList(asWorkItemsQueueModifyList), true);

                        foreach (string strWorkItemsQueue in asWorkItemsQueueListFinal)
                        {
                            if (String.Compare(pd.PageID, strWorkItemsQueue, true) == 0)
                            {
                                if (pd.Label == null || pd.Label.Length == 0)
                                {
                                    pd.Label = Localization.LoadString("WORK_ITEMS_QUEUE") + pd.PageID;
                                }

                                return true;
                            }
                        }
                    }
                    TraceTopics.ThinClient.note("PageManager.ValidateDockPage unknown work items queue pagedesc:{}", pd.OriginalDescrption);
                    return false;
                }
                else if (pd.IsStationQueue)
                {
                    string[]	asStationQueueList;
                    if (ConnManager.UserSettings.UserSettingsGetValue(Permissions.STATION_QUEUE_LIST_VIEW, out asStationQueueList))
                    {
                        string[]	asStationQueueModifyList;
                        ConnManager.UserSettings.UserSettingsGetValue(Permissions.STATION_QUEUE_LIST_MODIFY, out asStationQueueModifyList);

                        string[]	asStationQueueListFinal = IntersectLists(new ArrayList(asStationQueueList), new ArrayList(asStationQueueModifyList), true);

                        foreach (string strStationQueue in asStationQueueListFinal)
                        {
                            if (String.Compare(pd.PageID, strStationQueue, true) == 0)
                            {
                                if (pd.Label == null || pd.Label.Length == 0)
                                {
                                    pd.Label = Localization.LoadString("STATION_QUEUE") + pd.PageID;
                                }

                                return true;
                            }
                        }
                    }
                    TraceTopics.ThinClient.note("PageManager.ValidateDockPage unknown station queue pagedesc:{}", pd.OriginalDescrption);
                    return false;
                }
                else if (pd.IsGeneralPage)
                {
                    // Both the "Orbit Queue" case and every other general page return true; the
                    // only difference is that the other general pages are traced.
                    switch( pd.PageID )
                    {
                        case( "Orbit Queue" ):
                        {
                            return true;
                        }
                    }  // switch
                    TraceTopics.ThinClient.note("PageManager.ValidateDockPage not creating page for General Page description '{}", pd.OriginalDescrption);
                    return true;
                }
            }
            // Also reached for descriptions that are none of the kinds above.
            return true;
        }

        /// <summary>
        /// Despite the name, the result holds every string in first, followed by the strings in
        /// second that matched nothing in first. An empty or null list yields a copy of the other
        /// list, and two nulls yield an empty array.
        /// </summary>
        private string[]     IntersectLists( ArrayList first, ArrayList second, bool ignoreCase)
        {
            ArrayList arrReturn = new ArrayList();

            // An empty second list means the result is first, unchanged in order.
            if( ( second == null || second.Count == 0 ) && first != null )
            {
                arrReturn.AddRange(first);
            }
            else if( ( first == null || first.Count == 0 ) && second != null )
            {
                arrReturn.AddRange(second);
            }
            else if( first != null && second != null )
            {
                // Each string in first is added once. When it matches an entry in second, that
                // entry is removed from second, so the same value is not appended twice.
                foreach (string str in first)
                {
                    foreach (string str2 in second)
                    {
                        if (string.Compare(str, str2, ignoreCase) == 0)
                        {
                            // Removing inside the inner foreach is followed by an immediate break,
                            // which leaves the enumerator before it could notice the change;
                            // second is modified in place, so callers pass new ArrayLists.
                            second.Remove(str2);
                            break;
                        }
                    }
                    arrReturn.Add(str);
                }
                // Whatever is left in second had no match in first. For example, first [a] and
                // second [A,c] with ignoreCase give [a,c].
                arrReturn.AddRange(second);
            }

            // The ArrayList is copied into a string array; an element that is not a string would
            // make this call throw.
            return (string[])arrReturn.ToArray(typeof(string));
        }

		#endregion

		#region IDirectoriesCallback Methods

		/// <summary>
		/// Updates the label of every open tab for the changed directory. The work runs on the main
		/// form's thread; when called from elsewhere it is re-posted and this call returns at once.
		/// </summary>
		public void DirectoryChanged(DirectoryInfo p_Directory)
		{
			if (PrimeForm.Form.InvokeRequired)
			{
				TraceTopics.ThinClient.note("PageManager.DirectoryChanged ( invoke )");
                PrimeForm.Form.BeginInvoke(new DirectoryChangedDelegate(DirectoryChanged), new object[] { p_Directory });
			}
			else
			{
                using (TraceTopics.ThinClient.scope("PageManager.DirectoryChanged"))
				{
                    try
                    {
                        // A null directory is only traced; no tab changes.
                        if (p_Directory != null)
                        {
                            TraceTopics.ThinClient.verbose("Directory that has changed -> ", p_Directory.TraceString());

                            // The new description supplies the fresh label and also acts as the
                            // tag used to find matching tabs in each dock area.
                            PageDescription newdesc = PageDescription.CreateDirectoryPageDescription(p_Directory);

                            if( newdesc != null )
                            {
                                // Valid string is any string with at least a name ( an identity ) and a type ( an object reference type as registered with the server ).
                                if( newdesc.Label != null && newdesc.Label.Length > 0 )
                                {
                                    TraceTopics.ThinClient.verbose( "Created page description for directory." );

                                    foreach( DotNetClientDockArea doca in ClientDockArea.DockAreas )
                                    {
                                        // See if the target dock area already has the page.
                                        ArrayList	arrItems = null;
                                        // Matching tabs are renamed in place, so no page is
                                        // created or removed here.
                                        if( doca.GetDockZoneItemsForTag( newdesc, ref arrItems, false ) > 0 )
                                        {
                                            for( int k=0; k < arrItems.Count; k++ )
                                            {
                                                ClientDockTabPage   tp = arrItems[k] as ClientDockTabPage;
                                                if( tp != null )
                                                {
                                                    // First set the settings.
                                                    tp.ContainedDockPage.PageDescription.Label = newdesc.Label;

                                                    // Then set the displayed value.
                                                    tp.Text = newdesc.Label;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                TraceTopics.ThinClient.warning( "Unable to create page description for directory info of '{}'", p_Directory.TraceString() );
                            }
                        }
                        else
                        {
                            TraceTopics.ThinClient.verbose("Null directory passed in to directory changed notification.");
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.ThinClient.exception(ex, "Exception caught processing directory change calback for '{}'", ((p_Directory != null) ? p_Directory.TraceString() : "<null>"));
                    }
				}
			}
		}

		public void DirectoryAdded(DirectoryInfo p_Directory)
		{
		}

		/// <summary>
		/// Removes every tab for the named directory from every dock area, running on the main
		/// form's thread in the same way as DirectoryChanged.
		/// </summary>
		public void DirectoryRemoved(string strDirectoryName)
		{
			if (PrimeForm.Form.InvokeRequired)
			{
				TraceTopics.ThinClient.note("PageManager.DirectoryRemoved ( invoke )");
				PrimeForm.Form.BeginInvoke(new DirectoryRemovedDelegate(DirectoryRemoved), new object[] { strDirectoryName });
			}
			else
			{
				using (TraceTopics.ThinClient.scope("PageManager.DirectoryRemoved"))
				{
                    TraceTopics.ThinClient.note( "Directory removed is '{}'", strDirectoryName );

                    // The description is built from the name alone and serves only as a match key
                    // for RemoveDockZoneItemsForTag.
                    PageDescription pdDirectory = PageDescription.CreateDirectoryPageDescription(strDirectoryName, false, string.Empty);

                    foreach( DotNetClientDockArea doca in ClientDockArea.DockAreas )
                    {
                        // The stored layout is not saved here; only the open tabs change.
                        int RemoveCount = doca.RemoveDockZoneItemsForTag( pdDirectory, true );
                        TraceTopics.ThinClient.note( "In DotNetClientDockArea ( ID : '{}' ), removed {} directory page(s) for the directory name of '{}'", doca.ID, RemoveCount, strDirectoryName );
                    }
                }
			}
		}

		/// <summary>
		/// Signatures used to re-post DirectoryChanged and DirectoryRemoved to the main form's
		/// thread with their arguments.
		/// </summary>
		delegate void DirectoryChangedDelegate(DirectoryInfo p_Directory);
		delegate void DirectoryRemovedDelegate(string strDirectoryName);
		#endregion
	}
}
