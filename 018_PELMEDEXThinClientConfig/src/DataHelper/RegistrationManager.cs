using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using PELMEDEX.IceLib.People;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.ClientLib;

using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config.DataHelper
{
	/// <summary>
	/// This class will handle registrations for settings pages and
	/// will be responsible for loading settings page categories and
	/// config settings pages.
	/// </summary>
	internal class RegistrationManager : ISettingConfiguration2, ISettingConfiguration, IDisposable
	{
		private const string I3_PAGE_DATA_DELIMITER = "|";

		#region Events

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event CategoryContentsChangedDelegate CategoryContentsChanged;

		#region Category contents changed delegate
		public enum ContentsAction
		{
			ACTION_CLIENT_PAGE_ADDED,
			ACTION_CLIENT_PAGE_DELETED,
			ACTION_CLIENT_PAGE_MODIFIED
		};

		public delegate void CategoryContentsChangedDelegate(ContentsAction Action, PageDescription ClientPage, IConfigClientPageCategoryInfo2 ClientPageCategory);
		#endregion


		#endregion

		#region Public Properties

		public string RegisteringAssembly
		{
			get
			{
				return m_registeringAssembly; 
			}
			set
			{
				m_registeringAssembly=value; 
			}

		}

		#endregion

		public bool WantConfigDialogInternalRegistrations
		{
			get { return m_bWantConfigDialogInternalRegistrations; }
		}

		#region Constructors

		/// <summary>
		/// Class constructor - This class will initialize this object to
		/// start out with no registered client pages or...
		/// </summary>
		public RegistrationManager( bool CallInternalConfigDialogRegistrationCode )
		{
			m_categoryInfo=new ArrayList();
			m_settingPages=new ArrayList();
			m_bWantConfigDialogInternalRegistrations = true;

			// Any exception during setup is caught and logged, so the object can come back with
			// only some categories built, or with m_rootCategory left null.
			using ( ScopeTrace scope = TraceTopics.UserSettings.scope( "RegistrationManager ctor" ) )
			{

				try
				{
					TraceTopics.UserSettings.note( "Creating default internal client page categories..." );

					m_bWantConfigDialogInternalRegistrations = CallInternalConfigDialogRegistrationCode;
								
					bool bDirectoryModifiable=false;
					bool bQueueModifiable=false;
					bool bIsIpaLicensed = false;
					// Without a live connection, directory and queue categories are made read-only
					// and process automation is left out.
					if (ConnManager.Up)
					{
						string[] asettings = 
						{
							UserSettings.DIRECTORY_PAGES_ALLOW_CHANGE,
							UserSettings.QUEUE_PAGES_ALLOW_CHANGE
						};

						string[][] sabtnitemWorkgroup = null;
						// Both settings are read together and used only when exactly two results
						// come back: index 0 for directories, index 1 for queues. Only the first
						// value of each is read; a setting never stored comes back empty and reads as "".
						if (ConnManager.UserSettings.UserSettingsGetValues(asettings, out sabtnitemWorkgroup) && sabtnitemWorkgroup.Length == 2)
						{
							bool bDisableDirectoryEditing;
							if (PELMEDEX.ThinClient.Config.DataManager.CDSSetting.ConvertStringToBool(sabtnitemWorkgroup[0].Length > 0 ? sabtnitemWorkgroup[0][0] : "", out bDisableDirectoryEditing))
							{
								// Reverse the logic since the config client sends the negated value
								// when it saves a preference.
								bDirectoryModifiable = !bDisableDirectoryEditing;
							}

							bool bDisableQueueEditing;
							if (PELMEDEX.ThinClient.Config.DataManager.CDSSetting.ConvertStringToBool(sabtnitemWorkgroup[1].Length > 0 ? sabtnitemWorkgroup[1][0] : "", out bDisableQueueEditing))
							{
								// Reverse the logic since the config client sends the negated value
								// when it saves a preference.
								bQueueModifiable = !bDisableQueueEditing;
							}
						}
						bIsIpaLicensed = ConnManager.IsLicensedForIPA;
					}

					// Create all the base category structures...
					m_rootCategory = new ClientPageCategoryInternal( this, 
																true,
																null,					// no category ex
																"Category_Group",		// CategoryIdentifier
																null,					// Description
																"CATEGORY_GROUP_ROOT_LABEL", // Language tag 
																"Pages",				// Initial label
																true);					// Top-level category, so do it again plz
					
					m_catDirectory = new ClientPageCategoryInternal( this,
														true,            // bInternal 
														null,			// no category ex
														"Category_Group_Directory",  // CategoryIdentifier
														null,					// Description
														"CATEGORY_GROUP_DIRECTORY_LABEL", // Language tag 
														"Directory",			// Initial label
														true);					// Top-level category, so do it again plz
					
					m_catQueue = new ClientPageCategoryInternal( this,
														true,            // bInternal 
														null,			// no category ex
														"Category_Group_Queue",  // CategoryIdentifier
														null,					// Description
														"CATEGORY_GROUP_QUEUE_LABEL", // Language tag 
														"Queue",			// Initial label
														true);					// Top-level category, so do it again plz
					
					m_catDialPad = new ClientPageCategoryInternal( this,
														true,            // bInternal 
														null,			// no category ex
														"DialPad",  // CategoryIdentifier
														null,					// Description
														"CATEGORY_DIAL_PAD_LABEL", // Language tag 
														"Dial Pad",			// Initial label
														true);					// Top-level category, so do it again plz

					// The process automation category is created, linked under the root and listed
					// only when the user is licensed for it, so m_catProcessAutomation stays null
					// otherwise.
					if (bIsIpaLicensed)
					{
						// create the process automation one
						m_catProcessAutomation = new ClientPageCategoryInternal( this,
																			true,            // bInternal 
																			null,			// no category ex
																			"Process Automation",  // CategoryIdentifier
																			null,					// Description
																			"CATEGORY_PROCESSAUTOMATION_LABEL", // Language tag 
																			"Process Automation",			// Initial label
																			true);					// Category locked...
					}

					//====================
					m_rootCategory.AddSubCategory(m_catDirectory);
					m_rootCategory.AddSubCategory(m_catQueue);
					m_rootCategory.AddSubCategory(m_catDialPad);
					if (bIsIpaLicensed)
					{
						m_rootCategory.AddSubCategory(m_catProcessAutomation);
					}
					//====================

					m_categoryInfo.Add(m_rootCategory);
					m_categoryInfo.Add(m_catDirectory);
					m_categoryInfo.Add(m_catQueue);
					m_categoryInfo.Add(m_catDialPad);
					if (bIsIpaLicensed)
					{
						m_categoryInfo.Add(m_catProcessAutomation);
					}

					// All of these categories are TOP LEVEL.  Thus, each one will be automatically
					// added (easily) to the root category in the client page manager.

					IConfigClientPageCategoryInfo2 Category = null;
									
					// Get the common strings that we'll use throughout this section 
					string strCategoryLSID="";

					// Add all of the base Directory Categories
					//==========================================
					foreach (DirectoryCategoryType CatType in Enum.GetValues(typeof(DirectoryCategoryType)))
					{
						ICategoryClientPageManager ClientPageManager=null;
						bool bAddDefaultDirCategory=true;

						switch ( CatType )
						{
							case DirectoryCategoryType.eDirectoryCategoryCompany:
								strCategoryLSID="CATEGORY_COMPANY_DIRECTORIES";
								// Company directories get no default category here.
								bAddDefaultDirCategory=false;
								break;
							
							case DirectoryCategoryType.eDirectoryCategoryGeneral:
								strCategoryLSID="CATEGORY_GENERAL_DIRECTORIES";
								break;
							
							case DirectoryCategoryType.eDirectoryCategorySpeedDial:
								strCategoryLSID="CATEGORY_SPEEDDIAL_DIRECTORIES";
								// A speed dial page manager is attached only for servers at
								// Vermillion level or higher. Older servers get the category with
								// no manager.
								if ( ConnManager.VermillionOrHigher )
								{
									ClientPageManager = new SpeedDialPageManager();
								}
								break;
							
							
							case DirectoryCategoryType.eDirectoryCategoryStationGroup:
								strCategoryLSID="CATEGORY_STATIONGROUP_DIRECTORIES";
								break;
							
							case DirectoryCategoryType.eDirectoryCategoryWorkgroup:
								strCategoryLSID="CATEGORY_WORKGROUP_DIRECTORIES";
								break;

							case DirectoryCategoryType.eDirectoryCategoryGroupAndProfile:
								strCategoryLSID="CATEGORY_GROUPANDPROFILE_DIRECTORIES";
								break;

							case DirectoryCategoryType.eDirectoryCategoryTracker:  // 039 has no search type; Tracker pages are made by the Tracker plug-in
								// No default category is made for this type, so the label resource
								// is not needed.
								bAddDefaultDirCategory = false;
								break;

							default:
								strCategoryLSID="";
								break;
						}
						
						// Every default directory category uses the identifier "Directory" and
						// differs only by CategoryEx. Lookups by identifier alone, such as
						// GetClientPageRegisteredCategory, return the first one added.
						if (bAddDefaultDirCategory)
						{
							DirectoryClientPageCategoryInternal DirectoryCategory = new DirectoryClientPageCategoryInternal( this,
																	CatType,
																	true,
																	null,			// no category ex
																	"Directory",  // CategoryIdentifier
																	strCategoryLSID,					// Description
																	String.Format(Localization.LoadString("CATEGORY_GENERIC_DIRECTORY"), CatType), // Language tag 
																	"Directory:" + CatType,					// Initial label
																	"",									// container label, not there
																	"Directory:" + CatType.ToString(),	// container ID
																	bDirectoryModifiable,				// Modifiable
																	false,
																	null,									// no specified icon yet...
																	ClientPageManager );								// ClientPageManager
							Category = DirectoryCategory;
							// Directory categories raise their own change event, which is passed
							// on through CategoryContentsChanged.
							DirectoryCategory.DirectoryContentsChanged += new CategoryContentsChangedDelegate(DirectoryChanged);
							m_categoryInfo.Add(Category);
							m_catDirectory.AddSubCategory( Category );
						}
					}
				

					// Add the (empty) queue categories
					//==================================
					if ( !ConnManager.DocSettings.GetValue( "NoStationQueues", false ) )
					{
						Category=new ClientPageCategoryInternal( this,
														true,								// bInternal 
														null,								// no category ex
														"Station Queue",					// CategoryIdentifier
														null,								// Description
														"CATEGORY_STATION_QUEUE",			// Language tag 
														"Station Queues",					// Initial label
														"Station Queue",					// Container Label
														"CATEGORY_ITEM_STATION_QUEUE",// Container identifier
														"Station Queue",					// Container identifier
														bQueueModifiable,					// can be modified...
														false,
														null,								// no icon
														null);								// no client page manager

						m_categoryInfo.Add(Category);
						m_catQueue.AddSubCategory( Category );
					}


					if ( !ConnManager.DocSettings.GetValue( "NoUserQueues", false ) )
					{
						Category=new ClientPageCategoryInternal( this,
														true,					// bInternal 
														null,					// no category ex
														"User Queue",			// CategoryIdentifier
														null,					// Description
														"CATEGORY_USER_QUEUE",	// Language tag 
														"User Queues",			// Initial label
														"User Queue",			// Container Label
														"CATEGORY_ITEM_USER_QUEUE",	// Container Label
														"User Queue",			// Container Identifier
														bQueueModifiable,					// can be modified...
														false,
														null,					// no icon
														null);					// no client page manager

						m_categoryInfo.Add(Category);
						m_catQueue.AddSubCategory( Category );
					}


					if ( !ConnManager.DocSettings.GetValue( "NoWorkgroupQueues", false ) )
					{
						Category=new ClientPageCategoryInternal( this,
														true,								// bInternal 
														null,					// no category ex
														"Workgroup Queue",				// CategoryIdentifier
														null,								// Description
														"CATEGORY_WORKGROUP_QUEUE",			// Language tag 
														"Workgroup Queues",					// Initial label
														"Workgroup Queue",					// Container Label
														"CATEGORY_ITEM_WORKGROUP_QUEUE",// Container identifier
														"Workgroup Queue",					// Container identifier
														bQueueModifiable,					// can be modified...
														false,
														null,								// no icon
														null);								// no client page manager

						m_categoryInfo.Add(Category);
						m_catQueue.AddSubCategory( Category );
					}


					//=====
					// 3.0
					//=====
					if ( !ConnManager.DocSettings.GetValue( "NoGeneralQueues", false ) )
					{
						// General pages go under the queue group and can never be modified.
						// GetGeneralPageCategory finds this category by the identifier "General
						// Page", so both names must stay the same.
						Category=new ClientPageCategoryInternal( this,
														true,								// bInternal 
														null,			// no category ex
														"General Page",				// CategoryIdentifier
														null,								// Description
														"CATEGORY_GENERAL_PAGES",			// Language tag 
														"General Pages",					// Initial label
														"General Page",						// Container Label
														"CATEGORY_ITEM_GENERAL_PAGE",		// Container identifier
														"General Page",						// Container ID
														false,								// can be modified...
														false,
														null,								// no icon
														null);								// no client page manager

						m_categoryInfo.Add(Category);
						m_catQueue.AddSubCategory( Category );
					}


				} //End try for ClientPageCategory initialization
				catch (System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in client page manager constructor." );
				}
			}

		} // End of ClientPageManager Constructor

		#endregion Constructors



		#region Members 

		ArrayList m_categoryInfo;
		ArrayList m_settingPages;
		ArrayList m_categoryInfoReadOnly;

		bool m_bWantConfigDialogInternalRegistrations;

		string m_registeringAssembly;

		IConfigClientPageCategoryInfo2 m_rootCategory=null;
		IConfigClientPageCategoryInfo2 m_catDirectory=null;
		IConfigClientPageCategoryInfo2 m_catQueue=null;
		IConfigClientPageCategoryInfo2 m_catDialPad=null;
		IConfigClientPageCategoryInfo2 m_catProcessAutomation=null;

		#endregion


		#region ISettingConfiguration2 Members

		public IConfigClientPageCategoryInfo2 RootCategory
		{
			get
			{
				return m_rootCategory;
			}
		}

		#endregion

		#region ISettingConfiguration2 Members

		public IConfigClientPageCategoryInfo2 GetClientPageCategory(string CategoryIdentifier, string CategoryEx )
		{
			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "GetCategoryForCategoryIdentifier" ) )
			{
				IConfigClientPageCategoryInfo2 returnValue = null;

				if (CategoryIdentifier == null  || CategoryIdentifier.Length==0)
				{
					TraceTopics.UserSettings.warning( "The caller sent in a null or blank category identifier.  Nothing to find." );
				}
				else
				{
					TraceTopics.UserSettings.note( "Searching for the category with the identifier '{}'", CategoryIdentifier );
					returnValue = GetCategoryForCategoryIdentifier( CategoryIdentifier, CategoryEx );
				}



				return returnValue;
			}
		}

		#endregion
		#region ISettingConfiguration2 Members

		public bool AddConfigPage(ConfigPage SettingPage)
		{
			using( ScopeTrace scope =  TraceTopics.UserSettings.scope( "AddConfigPage" ) )
			{
				try
				{
					// Make sure valid
					if (SettingPage!=null)
					{
						lock (m_settingPages)
						{
							// Check to see if it already exists
							for (int i=0; i <  m_settingPages.Count; i++)
							{
								ConfigPage Page=(ConfigPage) m_settingPages[i];

								// Pages are unique by PageIdentifier. A duplicate is not added.
								if (Page.PageIdentifier == SettingPage.PageIdentifier)
								{
									// Page already exists, return
									return false;
								}
							}

							// Page doesn't exist, add it
							TraceTopics.UserSettings.note( "Adding config page of '{}' to registration manager.", SettingPage.PageIdentifier );
							m_settingPages.Add(SettingPage);
						}
					}
				}
				catch(System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in RemoveConfigPage from Registration manager." );
				}
				// Reached both after a successful add and after a failure, so the result is false
				// either way.
				return false;
			}
		}

		public bool RemoveConfigPage(ConfigPage SettingPage)
		{
			using( ScopeTrace scope =  TraceTopics.UserSettings.scope( "RemoveConfigPage" ) )
			{
				try
				{
					// Make sure valid
					if (SettingPage!=null)
					{
						lock (m_settingPages)
						{
							// Find and remove this thing...
							for (int i=0; i <  m_settingPages.Count; i++)
							{
								ConfigPage Page=(ConfigPage) m_settingPages[i];

								if (Page.PageIdentifier == SettingPage.PageIdentifier)
								{
									TraceTopics.UserSettings.note( "Removing config page of '{}' from registration manager.", SettingPage.PageIdentifier );

									int nCountBefore4 = m_settingPages.Count;
									m_settingPages.RemoveAt(i);
									// Returns true only if the list really shrank by one.
									return (m_settingPages.Count == (nCountBefore4-1));
								}
							}

							TraceTopics.UserSettings.note( "Config page of '{}' not found in registration manager.", SettingPage.PageIdentifier );
						}
					}
				}
				catch(System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in RemoveConfigPage from Registration manager." );
				}
				return false;
			}
		}

		public ArrayList ConfigPages
		{
			get
			{
				// Returns the live list. Callers that change it should lock it the same way
				// AddConfigPage and RemoveConfigPage do.
				return m_settingPages;
			}
		}
		#endregion

		#region Private members

		private void FireCategoryChangedEvent(ContentsAction Action, PageDescription ClientPage, IConfigClientPageCategoryInfo2 ClientPageCategory)
		{
			// The exception from a handler is caught and logged, so a failing subscriber cannot
			// break the category change that raised the event. Any handlers after the failing one
			// are not called.
			if (CategoryContentsChanged != null)
			{
				try
				{
					CategoryContentsChanged(Action, ClientPage, ClientPageCategory);
				}
				catch (System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught firing category contents changed" );
				}
			}
		}

		// Notification from a directory category that it's contents have changed.
		private void DirectoryChanged(ContentsAction Action, PageDescription ClientPage, IConfigClientPageCategoryInfo2 ClientPageCategory)
		{
			FireCategoryChangedEvent(Action, ClientPage, ClientPageCategory);
		}

		#endregion


      #region IClientPageManager Members

		public IConfigClientPageCategoryInfo[] RegisteredClientPageCategories
		{
			get
			{
				lock (m_categoryInfo)
				{
					// The wrapped copy is built once and kept. Adding or removing a category
					// sets it back to null, so later changes are picked up on the next read.
					if (m_categoryInfoReadOnly == null)
					{
						m_categoryInfoReadOnly = new ArrayList();
						for (int i = 0; i < m_categoryInfo.Count; i++)
						{
							// Every entry is cast to ClientPageCategoryInternal. The list must
							// therefore hold only that type or its subclasses, or this cast
							// throws.
							m_categoryInfoReadOnly.Add(new ClientPageCategoryExternal((ClientPageCategoryInternal)m_categoryInfo[i]));
						}
					}
				}
				// The array is built outside the lock from the cached list, so each call returns a
				// new array the caller may change freely.
				return (IConfigClientPageCategoryInfo[])m_categoryInfoReadOnly.ToArray(typeof(IConfigClientPageCategoryInfo));
			}
		}

		// These are the actual ones, uncloaked...
		internal ClientPageCategoryInternal[] ClientPageCategories
		{
			get
			{
				// Returns the live category objects, not the wrappers. The copy is taken without
				// locking m_categoryInfo.
				return (ClientPageCategoryInternal[])m_categoryInfo.ToArray(typeof(ClientPageCategoryInternal));
			}
		}

		public void CleanupAssemblyRegistrationsAndExistingClientPages(string AssemblyOwner)
		{
			// The the assembly is the client page category manager (ie) those added when this object
			// was constructed, then don't remove anything.
			// If not, then we can remove.  Just track the owner, so we can determine 
			// when to actually delete the client page.

			// This method will go through all the internal data  and remove the information about
			// and pages being managed by this assembly

			int PagesRemoved=0;
			int CategoriesRemoved=0;
			int InstancesRemoved=0;
			
			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "RegistrationManager.CleanupAssemblyRegistrationsAndExistingClientPages" ) )
			{
				try
				{
					lock(m_categoryInfo)
					{
						TraceTopics.UserSettings.note( "Processing {} categories.", m_categoryInfo.Count );
						// Walks backwards because entries are removed with RemoveAt(i) inside the
						// loop; a forward walk would skip the entry that slides into the freed
						// slot.
						for(int i = m_categoryInfo.Count - 1; i >= 0; --i)
						{
							ClientPageCategoryInternal Category = (ClientPageCategoryInternal) m_categoryInfo[i];

							if (Category != null)
							{
								TraceTopics.UserSettings.note( "Processing category '{}' ({}) with {} page(s).",
									Category.CategoryLabel,
									Category.CategoryIdentifier,
									Category.CategoryClientPages.Count );

								// Remove owners on all client pages...
								//=====================================
								for (int j = Category.CategoryClientPages.Count - 1; j >= 0; --j)
								{
									ClientPageInstance Page = (ClientPageInstance) Category.CategoryClientPages[j];
									if (Page != null)
									{
										// A page is shared by every assembly that registered it.
										// Dropping this owner only allows removal; the page is
										// deleted only once CanBeRemoved reports that no owner
										// keeps it.
										if (Page.RemoveOwner(AssemblyOwner))
										{
											TraceTopics.UserSettings.status( "Removed owner of '{}' from page '{}'", AssemblyOwner, Page.ClientPageDescriptionTraceString );

											if (Page.CanBeRemoved)
											{
												TraceTopics.UserSettings.status( "Page reports it can be removed." );

												PagesRemoved++;

                                                // Open copies of the page are closed in the client's
                                                // dock areas before the registration is dropped. A
                                                // page with no description cannot be matched there,
                                                // so only its registration is removed.
                                                if (Page.ClientPageDescription != null)
                                                {
                                                    int nDocksRemoved = ClientDockArea.DockAreas.RemovePageForPageDescription(Page.ClientPageDescription);
                                                    if (nDocksRemoved > 0)
                                                    {
                                                        TraceTopics.UserSettings.status( "There were {} instance(s) of the page '{}' removed from client.", nDocksRemoved, Page.ClientPageDescription.ToString() );
                                                        InstancesRemoved += nDocksRemoved;
                                                    }
                                                    else
                                                    {
                                                        TraceTopics.UserSettings.note( "There were no instances of the page '{}' removed from the client.  The user did not have it displayed in the client.", Page.ClientPageDescription.ToString() );
                                                    }
                                                }

												// Remove it from the category.
												TraceTopics.UserSettings.status( "Removing the page '{}' from category {}'s list of registered pages.", Page.ClientPageDescriptionTraceString, Category.CategoryLabel );
												Category.CategoryClientPages.RemoveAt(j);
											}
											else
											{
												TraceTopics.UserSettings.status( "Page '{}' did not report that it could be removed.", Page.ClientPageDescriptionTraceString );
											}
										}
									}

								}

								// Finally, remove the category if ideal...
								//====================================
								if (Category.RemoveOwner(AssemblyOwner))
								{
									TraceTopics.UserSettings.status( "Removed owner of '{}' from category '{}' ({})", AssemblyOwner, Category.CategoryLabel, Category.CategoryIdentifier );
									if (Category.CanBeRemoved)
									{
										// If we have a parent category, then remove ourself from that...
										if (Category.ParentCategory != null)
										{
											TraceTopics.UserSettings.status( "Category being removed has parent category.  Need to remove the link from the parent to us as a subcategory." );
											Category.ParentCategory.SubCategories.Remove( Category );
											
										}

										TraceTopics.UserSettings.status( "Category reports it can be removed." );
										// m_categoryInfoReadOnly is cleared here, so
										// RegisteredClientPageCategories no longer lists the
										// removed category.
										m_categoryInfo.RemoveAt(i);
										m_categoryInfoReadOnly = null;
										CategoriesRemoved++;
									}
									else
									{
										TraceTopics.UserSettings.status( "Category did not report that it could be removed." );
									}
								}
							}
						} // End of Category categoryinfo loop...

						TraceTopics.UserSettings.status( "Removal Count.  Category Registrations: {} - Client Page Registrations: {} - Client Page Instances: {} ", CategoriesRemoved, PagesRemoved, InstancesRemoved);
					}
				}
				catch (System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in RegistrationManager.CleanupAssemblyRegistrationsAndExistingClientPages" );
				}
			}
		}

		#endregion

		public ClientPageInstance GetDirectoryClientPage( string DirectoryIdentifier )
		{
			// Go through our categories, and find any client page that matches...
			if ((m_categoryInfo!=null)&&(DirectoryIdentifier!= null))
			{
				foreach(ClientPageCategoryInternal Category in m_categoryInfo)
				{
					// Searches only categories with the identifier "Directory", which are the
					// default directory categories built by the constructor, and returns the first
					// page whose identifier matches.
					if (Category.CategoryIdentifier == "Directory")
					{
						foreach(ClientPageInstance Instance in Category.CategoryClientPages)
						{
							if (Instance.PageIdentifier == DirectoryIdentifier)
							{
								return Instance;
							}
						}
					}
				}
			}
			return null;
		}

		public IConfigClientPageCategoryInfo2 AddClientPageCategory(
			string CategoryLabel, 
			string CategoryIdentifier,
			string CategoryIdentifierEx,
			string ContainedItemLabel, 
			string ContainedItemIdentifier, 
			bool LockClientPagesInCategory, 
			System.Drawing.Icon CategoryIcon, 
			ICategoryClientPageManager ClientPageManager,
			IConfigClientPageCategoryInfo2 ParentCategory )
		{

			IConfigClientPageCategoryInfo2 Category = null;

			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "AddClientPageCategory" ) )
			{
				try
				{
					// Argument errors thrown by the internal method are logged here and turn into
					// a null result for the caller.
					Category = AddClientPageCategoryInternal(
						CategoryLabel, 
						CategoryIdentifier, 
						CategoryIdentifierEx,
						ContainedItemLabel, 
						ContainedItemIdentifier, 
						LockClientPagesInCategory, 
						CategoryIcon, 
						ClientPageManager,
						ParentCategory);

				}
				catch(System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in AddClientPageCategory" );
				}
			}

			return Category;
		

		}


		public ClientPageCategoryInternal AddClientPageCategoryInternal(
			string CategoryLabel, 
			string CategoryIdentifier, 
			string CategoryIdentifierEx, 
			string ContainedItemLabel, 
			string ContainedItemIdentifier, 
			bool LockClientPagesInCategory, 
			System.Drawing.Icon CategoryIcon, 
			ICategoryClientPageManager ClientPageManager,
			IConfigClientPageCategoryInfo2 ParentCategory)
		{

			ClientPageCategoryInternal Category = null;

			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "AddClientPageCategoryInternal" ) )
			{
				// Validate information
				// The CategoryIdentifier, CategoryIdentifierEx, and CategoryLabel create a unique category
				if (CategoryLabel == null || CategoryLabel == "")
				{
					throw new ArgumentException( Localization.LoadString("ERROR_CATEGORY_LABEL_BLANK"), "CategoryLabel");
				}

				if (CategoryIdentifier == null || CategoryIdentifier == "")
				{
					throw new ArgumentException(Localization.LoadString("ERROR_CATEGORY_IDENTIFIER_BLANK"), "CategoryIdentifier");
				}

				// verify category identifier
				if ( CategoryIdentifier.IndexOf( I3_PAGE_DATA_DELIMITER ) >= 0 )
				{
					throw new ArgumentException(Localization.LoadString("ERROR_CATEGORY_IDENTIFIER_USING_RESERVED"), "CategoryIdentifier");
				}

				lock(m_categoryInfo)
				{
					// Check to see if it already exists...
					foreach(ClientPageCategoryInternal CatInfo in m_categoryInfo)
					{
						// A category is identified by identifier plus CategoryEx. If both match
						// and the label matches too, the existing object is returned, so
						// registering the same category again does no harm. A matching pair with a
						// different label throws.
						if (CatInfo.CategoryIdentifier == CategoryIdentifier && CatInfo.CategoryEx == CategoryIdentifierEx)
						{
							if( CatInfo.CategoryLabel == CategoryLabel)
							{
								return CatInfo;
							}
							else
							{
								throw new ArgumentException(String.Format(Localization.LoadString("ERROR_CATEGORY_IDENTIFIER_ALREADY_REGISTERED_WITH_SAME_LABEL"), CatInfo.CategoryIdentifier), "CategoryIdentifier");
							}
									
						}
					} // Check to see if it already exists

					// Category doesn't exists, add it...
					Category=new ClientPageCategoryInternal(this,
						m_registeringAssembly==null,			// set internal to true if the registering assembly null.  Null assembly identifier 
																// means that this is one of the internal client page registrations.
						m_registeringAssembly,
						CategoryIdentifier,
						CategoryIdentifierEx,
						"",
						CategoryLabel,
						ContainedItemIdentifier,
						"",
						ContainedItemLabel,
						LockClientPagesInCategory,
						false,
						CategoryIcon,
						ClientPageManager);


					Category.CategoryContentsChanged += new CategoryContentsChangedDelegate(NewCat_CategoryContentsChanged);

					m_categoryInfo.Add(Category);

					if( ParentCategory != null )
					{
						// The category is a child to a different category, so add it to the parent.
						ParentCategory.AddSubCategory( Category );
					}
					else
					{
						// This is a top-level category.  Add it to the root category.
						m_rootCategory.AddSubCategory( Category );
					}

					// Clears the cached read-only wrappers so the new category shows up in
					// RegisteredClientPageCategories.
					m_categoryInfoReadOnly = null;

					return Category;
				}

			}
		} // End AddClientPageCategory




		public IConfigClientPageInfo2 AddClientPage(string PageLabel, string PageIdentifier, IConfigClientPageCategoryInfo PageCategory, bool ShowAsPrivate, System.Drawing.Icon PageIcon)
		{
			IConfigClientPageInfo2 ThePage = null;

			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "AddClientPage" ) )
			{
				try
				{
					ThePage = AddClientPageInternal(PageLabel, PageIdentifier, PageCategory, ShowAsPrivate, PageIcon);
				}
				catch(System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught adding a client page." );
				}
			}

			return ThePage;
		}


		private ClientPageCategoryInternal GetCategoryForCategoryIdentifier(string CategoryIdentifier, string CategoryEx )
		{
			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "GetCategoryForCategoryIdentifier" ) )
			{
				ClientPageCategoryInternal PageCategory = null;
				try
				{
					
					// Find the category that matches the identifier...
					if ((CategoryIdentifier != null)&&(CategoryIdentifier.Length>0))
					{
						TraceTopics.UserSettings.note( "Searching for identifier '{}'", CategoryIdentifier );

						lock (m_categoryInfo)
						{
							foreach(ClientPageCategoryInternal Category in m_categoryInfo)
							{
								if ((Category.CategoryIdentifier == CategoryIdentifier)&&(Category.CategoryEx == CategoryEx))
								{
									TraceTopics.UserSettings.note( "Found the category." );
									PageCategory = Category;
									break;
								}
							}
						}
					}
					else
					{
						TraceTopics.UserSettings.error( "Category identifier is blank." );
					}

				}
				catch(System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught trying to get client page category."  );
				}

				return PageCategory;
			}
		}

		public ClientPageInstance AddClientPageInternal(PageDescription NewPageDescription, bool ShowAsPrivate, System.Drawing.Icon PageIcon)
		{
			ClientPageInstance Page = null;

			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "AddClientPageInternal" ) )
			{
				// Add this page to category...
				ClientPageCategoryInternal Category=GetCategoryForCategoryIdentifier(NewPageDescription.Category, NewPageDescription.CategoryEx  );

				if (Category != null)
				{
					// We have a category...
					ClientPageInstance TempPage=new ClientPageInstance(NewPageDescription);

					if (TempPage != null)
					{
						TempPage.SetCategoryInfo(Category, false);
						TempPage.ReadOnly=false;
						TempPage.Private=ShowAsPrivate;
						// Records the assembly registering right now as an owner.
						// CleanupAssemblyRegistrationsAndExistingClientPages later uses this owner
						// to decide when the page can go.
						TempPage.AddOwner(m_registeringAssembly);
						TempPage.PageIcon=PageIcon;
						Page=TempPage;
						// Nothing checks for a page already in the category with the same
						// identifier, so registering twice adds a second entry.
						TempPage.CategoryInfo.CategoryClientPages.Add(Page);
					}
				}
				else
				{
					throw new System.ArgumentException(String.Format("The category identifier specified of '{0}' is not registered.", NewPageDescription.Category), "PageCategory");
				}
			}

			return Page;

		} // End AddClientPageInternal

		public ClientPageInstance AddClientPageInternal(string PageLabel, string PageIdentifier, IConfigClientPageCategoryInfo PageCategory, bool ShowAsPrivate, System.Drawing.Icon PageIcon)
		{
			ClientPageInstance Page = null;

			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "AddClientPageInternal" ) )
			{
				// Add this page to category...
				ClientPageCategoryInternal Category=GetCategoryForCategoryIdentifier(PageCategory.CategoryIdentifier, (PageCategory as IConfigClientPageCategoryInfo2).CategoryEx  );

				if (Category != null)
				{
					// We have a category...
					Page=new ClientPageInstance();

					if (Page != null)
					{
						Page.PageLabel=PageLabel;
						Page.SetCategoryInfo(Category, true);
						Page.PageIdentifier=PageIdentifier;
						Page.ReadOnly=false;
						Page.Private=ShowAsPrivate;
						Page.AddOwner(m_registeringAssembly);
						Page.CategoryInfo.CategoryClientPages.Add(Page);
						Page.PageIcon=PageIcon;
					}
				}
				else
				{
					throw new System.ArgumentException(String.Format("The category identifier specified of '{0}' is not registered.", PageCategory.CategoryIdentifier), "PageCategory");
				}
			}

			return Page;

		} // End AddClientPageInternal

		public IConfigClientPageCategoryInfo GetClientPageRegisteredCategory(string CategoryIdentifier)
		{
			if (m_categoryInfo!=null && CategoryIdentifier != null)
			{
				foreach(ClientPageCategoryInternal Category in m_categoryInfo)
				{
					// Compares the identifier only and ignores CategoryEx, so the first category
					// in registration order with that identifier wins.
					if (Category.CategoryIdentifier==CategoryIdentifier)
					{
						return Category;
					}
				}
			}
			return null;

		}

		#region Settings pages interface members...

		// Settings pages are currently not supported...


		public SettingResult RegisterSettingPage(out ISettingPage RegisteredPage, string PageModule, string PageName, string PageLabel, System.Drawing.Icon LargeIcon, System.Drawing.Icon SmallIcon, ISettingPage ParentPage, PELMEDEX.ThinClient.Config.WinConfig.Pages.AWinFormUserSettingControlPage SettingControl)
		{
			// Reports success without registering anything. Callers get a null page back.
			RegisteredPage=null;
			return SettingResult.SETTING_SUCCESS;
		}

		public ISettingPage GetSettingPage(string PageModule, string PageName )
		{
			return null;
		}

		//
		// Get the SettingPage representing the settings for a plugin.
		//
		public ISettingPage GetSettingPagePlugin()
		{
			return null;
		}

		public IConfigClientPageCategoryInfo RegisterClientPageCategory(string CategoryLabel, string CategoryIdentifier, string ContainedItemLabel, string ContainedItemIdentifier, bool LockClientPagesInCategory)
		{
			return this.RegisterClientPageCategory(CategoryLabel, CategoryIdentifier, ContainedItemLabel, ContainedItemIdentifier, LockClientPagesInCategory, null, null );
		}

		public IConfigClientPageCategoryInfo2 RegisterClientPageCategory(string CategoryLabel, string CategoryIdentifier, string ContainedItemLabel, string ContainedItemIdentifier, bool LockClientPagesInCategory, ICategoryClientPageManager ClientPageManager , IConfigClientPageCategoryInfo2 ParentCategory )
		{
			return this.RegisterClientPageCategory( CategoryLabel, CategoryIdentifier, null, ContainedItemLabel, ContainedItemIdentifier, LockClientPagesInCategory, ClientPageManager, ParentCategory );
		}

		public IConfigClientPageCategoryInfo2 RegisterClientPageCategory(string CategoryLabel, string CategoryIdentifier, string CategoryIdentifierEx, string ContainedItemLabel, string ContainedItemIdentifier, bool LockClientPagesInCategory, ICategoryClientPageManager ClientPageManager , IConfigClientPageCategoryInfo2 ParentCategory )
		{
			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "RegisterClientPageCategory" ) )
			{
				try
				{
					return AddClientPageCategory(CategoryLabel, CategoryIdentifier, CategoryIdentifierEx, ContainedItemLabel, ContainedItemIdentifier, LockClientPagesInCategory, null, ClientPageManager, ParentCategory);
				}
				catch(System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in RegisterClientPageCategory" );
				}
				return null;
			}
		}



		public IConfigClientPageInfo RegisterClientPage(string PageLabel, string PageIdentifier, IConfigClientPageCategoryInfo Category, bool ShowAsPrivate)
		{
			// A category that is not an IConfigClientPageCategoryInfo2 becomes null here, and
			// AddClientPage then logs the failure and returns null.
			return this.RegisterClientPage(PageLabel, PageIdentifier, Category as IConfigClientPageCategoryInfo2, ShowAsPrivate, null);
		}


		public IConfigClientPageInfo2 RegisterClientPage(string PageLabel, string PageIdentifier, IConfigClientPageCategoryInfo2 Category, bool ShowAsPrivate, System.Drawing.Icon PageIcon)
		{
			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "RegisterClientPage" ) )
			{
				try
				{
					return AddClientPage(PageLabel, PageIdentifier, Category, ShowAsPrivate, PageIcon);
				}
				catch(System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in RegisterClientPage" );
				}
				return null;
			}
		}

		public bool UpdateClientPageDescription(
			IConfigClientPageInfo2 page,
			PageDescription NewPageDescription )
		{
			using( ScopeTrace scope = TraceTopics.UserSettings.scope( "UpdateClientPageDescription" ) )
			{

				bool returnValue = false;
				
				try
				{
					if ( page == null )
					{
						TraceTopics.UserSettings.error( "Null page passed in to UpdateClientPageDescription" );
					}
					else if ( NewPageDescription == null )
					{
						TraceTopics.UserSettings.error( "Null new page description passed in to UpdateClientPageDescription" );
					}
					else if ( page.ClientPageDescription.Category != NewPageDescription.Category
						|| page.ClientPageDescription.CategoryEx != NewPageDescription.CategoryEx )
					{
						TraceTopics.UserSettings.error( "It is NOT allowed to try and change the category of a page." );
					}
					else
					{
						// Copies into the existing description object, so anything already holding
						// that page sees the new values.
						returnValue = page.ClientPageDescription.CopyFrom( NewPageDescription );
						if ( !returnValue )
						{
							TraceTopics.UserSettings.error( "The edited page description could not be updated in the registered client page definition." );
						}
					}
				}
				catch(System.Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in RegisterClientPage" );
				}

				TraceTopics.UserSettings.verbose( "Return: {}", returnValue );

				return returnValue;
			}
		}

		public IConfigClientPageCategoryInfo GetGeneralPageCategory()
		{
			return GetClientPageRegisteredCategory("General Page");
		}

		private void NewCat_CategoryContentsChanged(ContentsAction Action, PageDescription ClientPage, IConfigClientPageCategoryInfo2 ClientPageCategory)
		{
			// Fire for a general category contents changed...
			FireCategoryChangedEvent(Action, ClientPage, ClientPageCategory);
		}

		#endregion


		public void Dispose()
		{
			if (m_categoryInfo != null)
			{
				// Disposes only the categories still in the list. Categories removed earlier by
				// cleanup are not disposed here.
				foreach (object o in m_categoryInfo)
				{
					IDisposable disposableCategoryInfo = o as IDisposable;
					if (disposableCategoryInfo != null)
					{
						disposableCategoryInfo.Dispose();
					}
				}
			}
		}
		
	}
}
