using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Config.DataHelper;
using PELMEDEX.ThinClient.Config.WinConfig.Pages;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;


namespace PELMEDEX.ThinClient.Config
{
	public partial class SettingsMain : Form, ISettingConfiguration2, IConnManagerCallback
	{
		/// <summary>
		/// Lightweight constructor for the Settings Dialog.
		/// </summary>
		public SettingsMain()
		{
			InitializeComponent();
			System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();

			m_dirtyIndicator = new ErrorProvider(this);
			m_errorIndicator = new ErrorProvider(this);
			if(m_dirtyIndicator != null)
			{
				m_dirtyIndicator.BlinkStyle = ErrorBlinkStyle.NeverBlink;
				m_dirtyIndicator.RightToLeft = (this.RightToLeft == RightToLeft.Yes);
				m_dirtyIndicator.SetIconAlignment(this, ErrorIconAlignment.TopRight);

				if (ass != null)
				{
					string strManifestName = (this.RightToLeft == RightToLeft.Yes) ? "PELMEDEX.ThinClient.Config.res.ValueChangedRTL.ico" : "PELMEDEX.ThinClient.Config.res.ValueChanged.ico";
					m_dirtyIndicator.Icon = new Icon(ass.GetManifestResourceStream(strManifestName));
				}
			}
			if(m_errorIndicator != null)
			{
				m_errorIndicator.BlinkStyle = ErrorBlinkStyle.NeverBlink;
				m_errorIndicator.RightToLeft =(this.RightToLeft == RightToLeft.Yes);
				if (ass != null)
					m_errorIndicator.Icon = new Icon(ass.GetManifestResourceStream("PELMEDEX.ThinClient.Config.res.ValueError.ico"));
				m_errorIndicator.SetIconAlignment(this, ErrorIconAlignment.TopRight);
			}

			if (ass != null)
			{
				PageErrorIconIndex = LoadIcons(new Icon(ass.GetManifestResourceStream("PELMEDEX.ThinClient.Config.res.PageError32.ico")), 
					new Icon(ass.GetManifestResourceStream("PELMEDEX.ThinClient.Config.res.PageError16.ico")));
				PageLockedIconIndex = LoadIcons(new Icon(ass.GetManifestResourceStream("PELMEDEX.ThinClient.Config.res.PageLock32.ico")), 
					new Icon(ass.GetManifestResourceStream("PELMEDEX.ThinClient.Config.res.PageLock16.ico")));
				NoConnectionIconIndex = LoadIcons(new Icon(ass.GetManifestResourceStream("PELMEDEX.ThinClient.Config.res.NoConnection32.ico")), 
					new Icon(ass.GetManifestResourceStream("PELMEDEX.ThinClient.Config.res.NoConnection16.ico")));

				// Set up the application icon.
				this.Icon = PELMEDEX.ThinClient.Resources.ClientConfigurationIcons.SettingsMain;
			}

			// Replaces the timer created by the field initializer, so the Elapsed handler is
			// attached to the instance that SetBusyBee and Dispose use.
			m_busyBeeTimer = new System.Timers.Timer();
			m_busyBeeTimer.Elapsed += new System.Timers.ElapsedEventHandler(m_busyBeeTimer_Elapsed);

			// Falls back to fixed English text when the resource is missing, so the changed-value
			// indicator never has an empty tooltip.
			m_genericChanged = Localization.LoadString("SETTING_VALUE_IS_CHANGED");
			if ( (m_genericChanged == null) ||
				(m_genericChanged.Length == 0) )
			{
				m_genericChanged = "The setting value has changed.";
			} // end if get generic changed message from resource file
		} // end constructor

		/// <summary>
		/// Actual code for the initial setup of the dialog.  This is called when the dialog is
		/// loaded.  Also, it may be called the second time for MA Logins where we need to wait
		/// for the conns list to be ready.
		/// </summary>
		internal void SetupSettingPages()
		{
			using (TraceTopics.UserSettings.scope("SetupSettingPages"))
			{
				// Runs only once per window, so both ShowSettingsDialog and Load can call it
				// safely. The progress window it opens is closed later by CloseProgressWindow.
				if (!m_bSettingPagesInitializationComplete)
				{
					TraceTopics.UserSettings.note("Setting up progress window");
					// Let's set up our progress window
					if(m_progWnd == null)
					{
						m_progWnd = new Progress();
						m_progWnd.SetStatusFromRsrcString("CONFIG_INITIALIZING", 5);
						m_progWnd.Show();
					}

					TraceTopics.UserSettings.note("Firing up PluginLoader");
					PluginLoader pl = new PluginLoader(m_progWnd, this, this, m_clientPageMgr);
					if (m_progWnd != null)
						m_progWnd.SetStatusFromRsrcString("CONFIG_ASSEMBLY_REG_COMPLETE", 95);
					m_bSettingPagesInitializationComplete = true;
					TraceTopics.UserSettings.note("Updating buttons");
					UpdateButtons();
				}
			} // end using
		} // end SetupSettingPages


		private void SettingsMain_Load(object sender, System.EventArgs e)
		{
			using (ScopeTrace tracer = TraceTopics.UserSettings.scope("SettingsMain_Load"))
			{
				// m_bAmLoading stays true while plugin pages are built, and AmLoading() reports it
				// to pages. If setup throws, the flag is never cleared and the exception is
				// rethrown after the progress window closes.
				m_bAmLoading = true;
				try
				{
					SetupSettingPages();

					m_bAmLoading = false;

					// Subscribes only after the pages exist, because the connection callbacks call
					// UpdateSheet over m_pages. Dispose unsubscribes.
					ConnManager.Subscribe(this);
					
					CleanupAfterLoad();

					// Select first page...
					if(m_InitialPage == null)
					{
						// select first page
						if(userSettingControlList.Nodes.Count > 0)
						{
							userSettingControlList.SelectedNode = userSettingControlList.Nodes[0];
							userSettingControlList.Refresh();
						}
					}
					else
					{
						// select initally defined page
						userSettingControlList.SelectedNode = m_InitialPage.TreeNode;
						userSettingControlList.Refresh();
					}

					if (PlugInInitializationComplete != null)
						PlugInInitializationComplete(this, null);

				} // end try
				catch(Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught while loading main setting form.  Logging exception and re-throwing.");
					CloseProgressWindow();
					throw;
				} // end catch
				CloseProgressWindow();
			} // end using
		} // end SettingsMain_Load

		private void CleanupAfterLoad()
		{
			// expand tree view...
			foreach(TreeNode node in userSettingControlList.Nodes)
				node.Expand();

			UpdateButtons();

			// update all pages to make sure they are in the proper state...
			foreach (CWinFormUserSettingControlPageInfo pg in m_pages.Values)
				pg.SettingControl.UpdateDisplayForState();
		}

		internal void ControlModifyStateChange(IUserSettingControlCallback cb, bool RemoveIt, string ModifiedString)
		{
			if(RemoveIt)
			{
				// An empty message clears the changed marker on the control. Every
				// IUserSettingControlCallback passed in here must be a Control, or the cast
				// throws.
				m_dirtyIndicator.SetError((Control)cb, "");
			}
			else
			{
				if(ModifiedString == null || ModifiedString.Length == 0)
				{
					ModifiedString = m_genericChanged;
				}
				if(m_dirtyIndicator != null)
				{
					m_dirtyIndicator.SetError((Control)cb, ModifiedString);
					m_dirtyIndicator.SetIconAlignment((Control)cb, ErrorIconAlignment.TopRight);                   
				}
			}
		}

		internal void FlashControlInError(IUserSettingControlCallback cb)
		{
			string ErrString = m_errorIndicator.GetError((Control)cb);
			if(ErrString != null && ErrString.Length > 0)
			{
				// Blinks the error icon once. The message is set to a copy with a space added so
				// BlinkIfDifferentError sees a change, then the original text is restored with
				// blinking off.
				m_errorIndicator.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
				m_errorIndicator.SetError((Control)cb, ErrString + " ");
                m_errorIndicator.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                m_errorIndicator.SetError((Control)cb, ErrString);
            }
		}

		internal void ControlErrorStateChange(IUserSettingControlCallback cb)
		{
			string ErrorMessage = "";
			if(cb.ValueIsValid(ref ErrorMessage))
			{
				m_errorIndicator.SetError((Control)cb, "");
			}
			else
			{
				// Uses the generic invalid-value text when the page gives no reason, because an
				// empty string would clear the error icon.
				if (ErrorMessage == "")
					ErrorMessage = Localization.LoadString("ERROR_VALUE_NOT_VALID");
				if(m_errorIndicator != null)
				{
					try
					{
						m_errorIndicator.SetError((Control)cb, ErrorMessage);
						m_errorIndicator.SetIconAlignment((Control)cb, ErrorIconAlignment.TopRight);
					}
					catch(InvalidCastException ice)
					{
						TraceTopics.UserSettings.warning("Can't show errors - an IUserSettingControlCallback could not be cast to a Control!");
						TraceTopics.UserSettings.exception(ice,"Additional exception information for cast exception.");
					}
				}
			}
		}

		internal void ClearInvalidValueControl(Control ctrl)
		{
			m_errorIndicator.SetError(ctrl, "");
		}

		#region plugab ISettingConfiguration Implementation



		//Tells the Configuration window that you will be adding page(s)
		//Call this once for each Top level item that you are going to register
		public SettingResult RegisterSettingPage(out ISettingPage RegisteredPage,
			string PageModule, 
			string PageName, 
			string PageLabel,
			System.Drawing.Icon LargeIcon,
			System.Drawing.Icon SmallIcon,
			ISettingPage ParentPage,
			AWinFormUserSettingControlPage SettingPageControl)
		{
			SettingResult ret = SettingResult.SETTING_SUCCESS;
			RegisteredPage = null;
			CWinFormUserSettingControlPageInfo PageInfo = null;

			using (ScopeTrace tracer = TraceTopics.UserSettings.scope("RegisterSettingPage"))
			{
				try
				{
					TraceTopics.UserSettings.note("Registering Page(PageModule='{}'|PageName='{}'|PageLabel='{}')", PageModule, PageName, PageLabel);

					// Basic checks for blanks?
					if (PageModule == null || PageModule.Trim() == "")
						ret = SettingResult.SETTING_ERR_PAGE_MODULE_BLANK;
					else if (PageName == null || PageName.Trim() == "")
						ret = SettingResult.SETTING_ERR_PAGE_NAME_BLANK;
					else if (PageLabel == null || PageLabel.Trim() == "")
						ret = SettingResult.SETTING_ERR_PAGE_LABEL_BLANK;
					else if (LargeIcon == null)
						ret = SettingResult.SETTING_ERR_NO_LARGE_ICON_DEFINED;
					else if (SmallIcon == null)
						ret = SettingResult.SETTING_ERR_NO_SMALL_ICON_DEFINED;
					else if (SettingPageControl == null)
						ret = SettingResult.SETTING_ERR_PAGE_IS_NULL;

					if (ret == SettingResult.SETTING_SUCCESS)
					{
						// Create a key based on the page module and page name that should be unique
						// in the system.
						string PageKey = String.Format("{0}::{1}", PageModule, PageName);

						// Make sure this page isn't already registered...
						if (m_pages.ContainsKey(PageKey))
						{
							ret = SettingResult.SETTING_ERR_PAGE_MODULE_PLUS_NAME_NOT_UNIQUE;
							TraceTopics.UserSettings.error("Page attempting to register did not pass in a unique page module/page name.  PageModle='{}', PageName='{}'", PageModule, PageName);
						}
						else
						{
							// attempt to determine if parent is valid
							CWinFormUserSettingControlPageInfo ParentPageInfo = null;
							if (ParentPage != null)
							{
								bool bParentValid = m_pages.ContainsKey(ParentPage.PageIdentifier);
								if (bParentValid == true)
								{
									if (ParentPage is CWinFormUserSettingControlPageInfo)
									{
										ParentPageInfo = (CWinFormUserSettingControlPageInfo)ParentPage;
										// check to make sure we don't generate an error where a cyclic reference to this registered
										// page will occur
										ISettingPage s = ParentPage;
										while (s != null)
										{
											if (s.PageIdentifier == PageKey)
											{
												ret = SettingResult.SETTING_ERR_PARENT_PAGE_CREATES_CYCLIC_REFERENCE;
												TraceTopics.UserSettings.note("The page attempting to register is specifying a parent that would create a cyclic reference.");
											}
											else
											{
												s = s.ParentPage;
											}
										}
									}
									else
									{
										ret = SettingResult.SETTING_ERR_PARENT_NOT_REGISTERED;
										TraceTopics.UserSettings.error("Page attempting to register passed in a parent page that is not registered.");
									}
								}
								else
								{
									ret = SettingResult.SETTING_ERR_PARENT_NOT_REGISTERED;
									TraceTopics.UserSettings.error("Page attempting to register did not pass in a valid parent pointer.");
								}
							}

							// create the page info object which will contain all of the information we need...
							PageInfo = new CWinFormUserSettingControlPageInfo();
							if (PageInfo == null)
							{
								ret = SettingResult.SETTING_ERR_OUT_OF_MEMORY;
								TraceTopics.UserSettings.error("Unable to create wrapper for property page.");
							}
							else
							{
								PageInfo.IconIndex = LoadIcons(LargeIcon, SmallIcon);
								PageInfo.PageModule = PageModule;
								PageInfo.PageName = PageName;
								PageInfo.PageLabel = PageLabel;
								PageInfo.LargeIcon = LargeIcon;
								PageInfo.SmallIcon = SmallIcon;
								PageInfo.ParentPage = ParentPage;
								PageInfo.SettingControl = SettingPageControl;
								PageInfo.MainForm = this;
								SettingPageControl.Wrapper = PageInfo;

								// The hooks below run in this order: allow-change load, then
								// InitializeControls, then LoadInitialValues, then
								// HookUpToMainPage and events. Each step may depend on the one
								// before it.
								SettingPageControl.LoadAllowChange();

								SettingPageControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

								// empty about page used to create a label above the list of 
								// personalities...
								TreeNode treeNode = new TreeNode(PageLabel + "          ",
									PageInfo.IconIndex, PageInfo.IconIndex);

								// need to store the key to this page so we can lookup pages using
								// the tree nodes...
								treeNode.Tag = PageKey;

								// now we have a reference for the tree node...
								PageInfo.TreeNode = treeNode;

								// make sure page is in the main tree and add it to the main hash 
								// table...
								if (ParentPageInfo == null)
								{
									// add it to the tree control...
									userSettingControlList.Nodes.Add(treeNode);

								} // end if no parent page
								else
								{
									// add the node to the main tree control referenced by the parent page...
									ParentPageInfo.TreeNode.Nodes.Add(treeNode);

								} // end else we have a parent page

								try
								{
									// give this setting page control a change to create it's own controls and 
									// initial values
									SettingPageControl.InitializeControls(null);
									SettingPageControl.LoadInitialValues(null, this);
								}
								catch(Exception e)
								{
									// A page that throws while setting up is replaced by a blank
									// page. The blank page takes over the same PageInfo and tree
									// node, so the key stays registered and the steps below run on
									// the blank page.
									TraceTopics.UserSettings.exception(e, "Exception caught setting up the setting page the caller was intending to load.  We're going to insert a blank page that tells the user we had a problem loading this page in its place.");
									BlankUserSettingControlPage blankPage = new BlankUserSettingControlPage();
									PageInfo.SettingControl = blankPage;
									blankPage.Wrapper = PageInfo;
									SettingPageControl = blankPage;
								}

								// give the setting page a chance to hook up to other pages, etc...
								SettingPageControl.HookUpToMainPage(this);
								SettingPageControl.PageControlStateChanged += new EventHandler(PageInfo.PageControlStateChanged);
								SettingPageControl.HookUpEvents(null, this, PageInfo);

								// store away setting page...
								m_pages.Add(PageKey, PageInfo);

								// Store the registration of the client page into the registration manager...
								m_clientPageMgr.AddConfigPage(new ConfigPage(m_clientPageMgr.RegisteringAssembly != null, m_clientPageMgr.RegisteringAssembly, PageKey));
 
								 // send out the newly registered page...
								RegisteredPage = PageInfo;

								// make initial update to display...
								SettingPageControl.UpdateDisplayForState();

							} // end else successfully created object
						} // end else page module/name is unique
					} // end if successfully verified parameters
				}
				catch (Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in RegisterSettingPage");
				}
				TraceTopics.UserSettings.note("RegisterSettingPage returning result {})", ret);
			} // end using
			return ret;
		} // end RegisterSettingPage

		void SelectPageFromTreeNode(TreeNode SelNode)
		{
			using (ScopeTrace tracer = TraceTopics.UserSettings.scope("SelectPageFromTreeNode"))
			{
				try
				{
					// remove current page...
					settingControlPanel.Controls.Clear();

					if (SelNode != null)
					{
						// get the tag for the selected node...
						CWinFormUserSettingControlPageInfo PageInfo = (CWinFormUserSettingControlPageInfo)m_pages[SelNode.Tag];
                        
						// synch the tree control back up...
						userSettingControlList.SelectedNode = SelNode;

						// setup banner to show selected page's label...
                        blueShadedLabel1.ImageIndex = SelNode.ImageIndex;
                        // The leading space keeps the banner icon from painting over the text.
                        blueShadedLabel1.Text = " " + SelNode.Text;  // the leading space prevents the icon from painting over the top of the control.

						// add the page to of interest to the control...
						settingControlPanel.Controls.Add(PageInfo.SettingControl);

						// positiion of control...
						PageInfo.SettingControl.Left = settingControlPanel.ClientRectangle.Left + 10;
						// Leaves a 10 px margin on the top and left and about 7 px on the right
						// and bottom. For example, a 400 px wide panel gives a page 383 px wide,
						// starting at x = 10.
						PageInfo.SettingControl.Width = settingControlPanel.ClientRectangle.Width - 17;
						PageInfo.SettingControl.Top = settingControlPanel.ClientRectangle.Top + 10;
						PageInfo.SettingControl.Height = settingControlPanel.ClientRectangle.Height - 17;

						// Store the value of this page in the registry as the last opened page.
						if (ConnManager.Up == true)
						{
							LocalSettings.SetValue(CONFIG_LAST_OPEN_PAGE_MODULE, PageInfo.PageModule);
							LocalSettings.SetValue(CONFIG_LAST_OPEN_PAGE_NAME, PageInfo.PageName);
						} // if user is logged in
					} // end if SelNode != null
					else // we're entering about page...
					{
						// setup banner to show selected page's label...
                        blueShadedLabel1.ImageIndex = -1;
                        blueShadedLabel1.Text = "";                        
					} // end else we're entering about page...
				}
				catch (Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught in SelectPageFromTreeNode");	
				}
			} // end using
		} // end SelectPageFromTreeNode

		public void SelectPageFromUserSettingControl(CWinFormUserSettingControlPageInfo Wrapper)
		{
			using (TraceTopics.UserSettings.scope("SelectPageFromUserSettingControl"))
			{
				if (Wrapper != null)
				{
					userSettingControlList.SelectedNode = Wrapper.TreeNode;
				} // end if wrapper set
			} // end using
		} // end SelectPageFromUserSettingControl

		#endregion


		#region UI stuff... fnucky damn code.

		private int LoadIcons(Icon LargeIcon, Icon SmallIcon)
		{
			imagesLarge.Images.Add(LargeIcon);
			imagesSmall.Images.Add(SmallIcon);
			// The same index is valid in both imagesLarge and imagesSmall, because each call adds
			// exactly one image to each list. An icon must never be added to only one of the
			// lists.
			return m_registerCounter++;
		}

		#region eventHandlers

		private void userSettingControlList_AfterSelect_1(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			SelectPageFromTreeNode(userSettingControlList.SelectedNode);
		}


		private void Apply_Click(object sender, EventArgs e)
		{
			// Since apply is a special case, the saveCancelled boolean defaults to false, which it does here.
			bool bSaveCancelled = false;
			SaveSettings(ref bSaveCancelled);
			if (!bSaveCancelled)
				UpdateButtons();
		} // end Apply_Click

		private void ok_Click(object sender, System.EventArgs e)
		{
			bool bSaveCancelled = false;
			// User clicks "OK"...
			bool bSave = SaveSettings(ref bSaveCancelled);
			// After a cancel the dialog stays open. DialogResult None also keeps a modal dialog
			// open when a save fails.
			if (bSaveCancelled) // the user clicked no on validation... stay on dialog
				return;
			if (!bSave)
				DialogResult = DialogResult.None;
			else
			{
				CloseWindow();
			}
		} // end ok_Click

		private void CloseWindow()
		{
			// dispose and free static...
			try
			{
				// Disposes the static instance, not necessarily this object. The static reference
				// is cleared even if Dispose throws.
				s_SettingsMain.Dispose();
			}
			catch(Exception exc)
			{
				TraceTopics.UserSettings.error("Exception caught when calling s_SessionMain.Dispose().  Exception Message: '{}'", exc.Message);
			}
			s_SettingsMain = null;
		}

		private bool SaveSettings(ref bool SaveCancelled)
		{
			bool bSuccess = true;
			string SettingsNeedingLogin = "";

			SaveCancelled = false;
			using (ScopeTrace tracer = TraceTopics.UserSettings.scope("SaveSettings"))
			{
				// make sure that strings, etc. are good...
				UpdateButtons();

				// Wait on the current thread (up to 10 seconds) while a busy bee is active.
				if (m_bControlsBusy)		
				{
					int i;
					// Polls in 20 ms steps for at most 10000 ms (about 500 sleeps) so a pending
					// busy check can finish before pages are saved. The loop ends early once
					// ClearBusyBee resets m_bControlsBusy, either on its own or from the timer.
					for (i = 10000; ( (m_bControlsBusy) && (i > 0) ); i -= 20)
						Thread.Sleep(20);
					UpdateButtons();
				}

				try
				{
					CWinFormUserSettingControlPageInfo errPageInfo = ErrorPage;
					if (errPageInfo != null)
					{
						// prompt about error...
						try
						{
							ConfigErrorsPresent errPrompt = new ConfigErrorsPresent(errPageInfo);
							DialogResult res = errPrompt.ShowDialog(this);
							if (res == DialogResult.Yes)
							{
								SaveCancelled = true;
								return false;
							}
						}
						catch (Exception e)
						{
							TraceTopics.UserSettings.exception(e, "Exception caught displaying config errors dialog.");
						}
					}

					if (HasDirtyPages)
					{
						// the order is important...

						// first plugins...
						for (int j = 0; ( (j < 2) && bSuccess ); j++) // the bSuccess here is to break the inner loop if we can't save
						{
							foreach(CWinFormUserSettingControlPageInfo pageInfo in m_pages.Values)
							{
								AWinFormUserSettingControlPage pageControl = pageInfo.SettingControl;
								if (pageControl != null)
								{
									if ( ( (pageInfo.PageModule == PELMEDEX_PAGE_MODULE) && (pageInfo.PageName == PELMEDEX_PAGE_NAME_PLUGIN) && (j == 1) ) ||
										( !( (pageInfo.PageModule == PELMEDEX_PAGE_MODULE) && (pageInfo.PageName == PELMEDEX_PAGE_NAME_PLUGIN) ) && (j == 0)) )
									{
										// A page that needs a live connection is saved only while
										// the connection is up. Otherwise, if it has changes, its
										// label is gathered into SettingsNeedingLogin and reported
										// once the passes end.
										if ( (IsConnectionUp) && (pageControl.PageRequiresValidConnectionToSave) ||
										(!pageControl.PageRequiresValidConnectionToSave) )
										{
											bool bSaved = true;
											try
											{
												bSaved = pageControl.SaveCurrentSettingValues(null);
											}
											catch (Exception e)
											{
												bSaved = false;
												TraceTopics.UserSettings.exception(e, "Exception caught in SaveCurrentSettingValues for page '{}'::'{}'", pageInfo.PageModule, pageInfo.PageName);

											}

											if (!bSaved)
											{
												LocalizedMessageBox.Show(this,
													String.Format(Localization.LoadString("ERROR_NOT_ALL_SETTINGS_COULD_BE_SAVED_ON_PAGE"), (pageInfo.PageLabel) ),
													MessageBoxTitle);
												SelectPageFromTreeNode(pageInfo.TreeNode);
												bSuccess = false;
												// Ends the current pass and, through bSuccess, the
												// outer loop as well. The failed page is left
												// selected so the user sees it.
												break;
											} // end if not saved
										}
										else
										{	
											if (pageControl.PageRequiresValidConnectionToSave == true)
											{						
												// Output message window when exception is thrown, in order to alert user settings were not applied.
												if (pageControl.HasModifiedValues(false))
												{
													if (SettingsNeedingLogin.Length > 0)
														SettingsNeedingLogin += "\n";
													SettingsNeedingLogin += pageControl.Wrapper.PageLabel;
												}
											} // end if page requires valid connection to save
										}// end else connection is not up but we need it to save these values

										// there is only one plugin page defined so...
										if (j == 1)
											break;

									} //end if we're doing the page type we need at this point
								} // end if page control is not null
							} // end foreach page info in pages
						} // end for j from 0 to 2


						// if there are pages that we couldn't save, because the connection was unavailable...
						if (SettingsNeedingLogin.Length > 0)
						{
							LocalizedMessageBox.Show(this, String.Format(Localization.LoadString("PAGE_REQUIRES_CONNECTION_TO_SAVE"), SettingsNeedingLogin), MessageBoxTitle);
						} // end if we have some settings that couldn't be saved


						// fire off event about values being changed...
						if (SettingValuesApplied != null)
							SettingValuesApplied(this, null);
					} // end if has dirty pages
				} // end try
				catch(Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught in SaveSettings");
				}
				// Now update the buttons again in case not all pages could save because
				// they require a valid connection...
				UpdateButtons();
			} // end using
			return bSuccess;
		} // end SaveSettings

		private void cancel_Click(object sender, System.EventArgs e)
		{
			CloseWindow();
		} // end cancel_Click

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);

			// reset static member fonr the setting window to null...
			s_SettingsMain = null;
		}

		#endregion

		private void CloseProgressWindow()
		{
			using (TraceTopics.UserSettings.scope("CloseProgressWindow"))
			{
				try
				{
					if(m_progWnd != null)
					{
						TraceTopics.UserSettings.note("Closing progress window.");
						m_progWnd.Close();
						m_progWnd.Dispose();
						m_progWnd = null;
					}
					else
					{
						TraceTopics.UserSettings.note("Progress window has already been closed.  Nothing to do.");
					}
				}
				catch(Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught closing progress window.");				
				}
			} // end using
		} // end CloseProgressWindow


		private delegate void UpdateButtonsDelegate();
		internal void UpdateButtons()
		{
			// Does nothing until SetupSettingPages has finished, because HasDirtyPages and
			// ErrorPage read SettingControl on every page.
			if (!m_bSettingPagesInitializationComplete)
				return;

			// UpdateButtons runs on the busy timer's thread pool thread and from other callers, so
			// it marshals itself onto the UI thread with a synchronous Invoke before it touches
			// any control.
			if (this.InvokeRequired)
			{
				TraceTopics.UserSettings.note("UpdateButtons (invoke)");
				UpdateButtonsDelegate d = new UpdateButtonsDelegate(UpdateButtons);
				this.Invoke(d, null);
				return;
			}

			using (ScopeTrace tracer = TraceTopics.UserSettings.scope("UpdateButtons"))
			{
				string UpdateMessage = "";
				bool bDirty = HasDirtyPages;
				CWinFormUserSettingControlPageInfo pageInfo = ErrorPage;
				bool bConnUp = IsConnectionUp;
				bool bAllowDirtyPageSave = true;

				foreach(CWinFormUserSettingControlPageInfo lpageInfo in m_pages.Values)
				{
					if (lpageInfo.SettingControl.PageRequiresValidConnectionToSave == false)
					{
						bAllowDirtyPageSave = false;
						break;
					} // end if page does not require connection to save
				} // end foreach page in pages

				// bAllowDirtyPageSave stays true only when every page needs a connection to save.
				// In that case Apply is enabled only with the connection up and something dirty or
				// in error. When any page can save offline, Apply follows only dirty or error
				// state.
				if (bAllowDirtyPageSave)
					this.Apply.Enabled = ( (( (!bDirty) && (pageInfo == null) ))) ? false : bConnUp;
				else
					this.Apply.Enabled = ( (bDirty) || pageInfo != null );
				this.ok.Enabled = true; // never shut the button off this bad boy

				// Reset the tool tip - clear it out...
				toolTip1.SetToolTip(whatsUp, "");

				if (m_bControlsBusy == true)
					UpdateMessage = Localization.LoadString("CTRL_VALIDATING_DATA");
				else if (!this.Apply.Enabled)
				{
					if ( (!bConnUp) && (!bAllowDirtyPageSave) )
					{
						UpdateMessage = Localization.LoadString("DISABLED_BECAUSE_NO_CONNECTION");
					} // end if no connection
					else if (pageInfo != null)
					{
						UpdateMessage = String.Format(Localization.LoadString("PAGE_WITH_ERRORS"), pageInfo.PageLabel);
					} // end if page still in error
				} // end if !this.Apply.Enabled
				else if (pageInfo != null)
					UpdateMessage = String.Format(Localization.LoadString("PAGE_WITH_ERRORS"), pageInfo.PageLabel);

				whatsUp.Text = UpdateMessage;
				whatsUp.Update();
			} // end using
		} // end UpdateButtons


		internal void UpdateSheet()
		{
			foreach (CWinFormUserSettingControlPageInfo pageInfo in m_pages.Values)
			{
				AWinFormUserSettingControlPage pageControl = pageInfo.SettingControl;
				if (pageControl != null)
					pageControl.UpdateDisplayForState();
			}
			this.UpdateButtons();
		}

		internal bool AmLoading()
		{
			return this.m_bAmLoading;
		}

		internal void UpdateUserControlHeader(AWinFormUserSettingControlPage Page, int NewIconIndex)
		{
			// Changes the banner icon only when Page is the page shown now, which is the only
			// control in settingControlPanel.
			if(this.settingControlPanel.Controls.Count > 0 && this.settingControlPanel.Controls[0].Equals(Page))
			{
				this.blueShadedLabel1.ImageIndex = NewIconIndex;
			}
		}


		#endregion
	} // end class SettingsMain
} // end namespace
