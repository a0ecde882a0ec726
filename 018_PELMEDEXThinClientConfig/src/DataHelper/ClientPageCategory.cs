using System;
using System.Collections;
using System.Drawing;

namespace PELMEDEX.ThinClient.Config.DataHelper
{
    /// <summary>
    /// RegisteringAssembly
    /// 
    /// Encapsulates the assembly that is registering something.
    /// </summary>
    internal class RegisteringAssembly
    {
        private string      m_assemblyName;

        /// <summary>
        /// RegisteringAssembly
        /// 
        /// Constructor
        /// </summary>
        /// <param name="AssemblyName">The name of the assembly</param>
        /// <exception cref="ArgumentNullException">Thrown if the Assembly name is null</exception>
        public RegisteringAssembly ( string AssemblyName )
        {
            // An empty string is accepted; only null is rejected.
            if ( AssemblyName == null )
            {
                throw new ArgumentNullException( "AssemblyName", "The owning assembly name cannot be blank." );
            }

            // Store in member
            m_assemblyName = AssemblyName;
        }

        /// <summary>
        /// AssemblyName
        /// 
        /// Returns the name of the assembly
        /// </summary>
        public string AssemblyName
        {
            get
            {
                return m_assemblyName;
            }
        }
    }

    /// <summary>
    /// Tracks which assemblies own an object. Internal objects belong to the client and are never
    /// removable.
    /// </summary>
    internal class ObjectWithOwners : IObjectWithOwners
    {
        bool m_bInternal;

        /// <summary>
        /// The parameterless constructor marks the object internal, so it has no owner and
        /// CanBeRemoved is false.
        /// </summary>
        public ObjectWithOwners()
        {
            m_bInternal = true;
        }

        public bool IsInternal
        {
            get
            {
                return m_bInternal;
            }
            set
            {
                m_bInternal = value;
            }
        }

        /// <summary>
        /// ObjectWithOwners
        /// 
        /// Constructor
        /// </summary>
        /// <param name="IsInternal">T/F Is the object internal to the client</param>
        /// <param name="RegisteringAssemblyName">Owning assembly</param>
        /// <exception cref="ArgumentException">Thrown if not internal yet missing an owner assembly</exception>
        public ObjectWithOwners ( bool IsInternal, string RegisteringAssemblyName )
        {
            // Check to see if this assembly is required so we can notify them and track it
            if ( RegisteringAssemblyName == null )
            {
                // They don't have a registering assembly.. make sure it's marked as internal
                if ( !IsInternal )
                {
                    // Throw exception
                    throw new ArgumentException( "Unable to create object.  It is not internal yet has no owner assigned to it." );
                }
            }
            else
            {
                AddOwner( RegisteringAssemblyName );
            }

            // Store internal
            m_bInternal = IsInternal;
        }

        /// <summary>
        /// Internal objects can never be removed. An external object becomes removable only once
        /// its last owner is gone, so an object shared by two assemblies stays until both release
        /// it.
        /// </summary>
        public bool CanBeRemoved
        {
            get
            {
                // See if it's an internal object.. they can't remove that
                if ( m_bInternal )
                {
                    return false;
                }

                // See if they have any owners
                lock (m_owners) 
				{
					return m_owners.Count == 0;
				}
            }
        }


        public bool AppendOwners ( IObjectWithOwners OtherObject )
        {
            bool bRet = true;
            
            // Make sure we don't have some screwed up reference
            if ( OtherObject != null )
            {
                // Just walk the list and add all of them to our list of owners
                lock(m_owners)
				{
					// AppendOwners reads the other object's Owners, which hold lower-cased
					// strings.
					foreach (string AssemblyName in OtherObject.Owners) 
					{
                        bRet = AddOwner( AssemblyName );
                        if ( !bRet ) 
						{
                            break;
                        }
                    }
				}
            }

            return ( bRet );
        }

        public bool CopyOwners ( IObjectWithOwners OtherObject )
        {
            bool bRet = true;

            // The lock is taken before Clear and held through AppendOwners, which locks the same
            // list again; Monitor locks are re-entrant on one thread, so this does not deadlock.
            lock(m_owners)
			{
				m_owners.Clear();
                bRet = AppendOwners( OtherObject );
			}
            return bRet;
        }

        private ArrayList m_owners = new ArrayList();
        public ArrayList Owners
        {
            get
            {
                return m_owners;
            }
        }

        /// <summary>
        /// Returns true whether the name was added, already present, null, or hit an exception, so
        /// AppendOwners never stops early on a false from here.
        /// </summary>
        public bool AddOwner ( string AssemblyName )
        {
            if (AssemblyName != null)
            {
                try
                {
					lock(m_owners)
					{
						// Owners are stored lower-cased, so the same assembly name in any case
						// counts once; Contains and RemoveOwner compare against the lower-cased
						// form.
						if ( !m_owners.Contains( AssemblyName.ToLower() ) )
						{
							m_owners.Add( AssemblyName.ToLower() );
						}
					}
                }
                catch ( Exception e )
                {
                    TraceTopics.UserSettings.exception(e, "Exception caught in AddOwner");
                }
            }

            return true;
        }

        /// <summary>
        /// The name is lower-cased before removal, so it matches however it was cased when added.
        /// Returns true only when the count drops by exactly one, false for null or an unknown
        /// owner.
        /// </summary>
        public bool RemoveOwner ( string AssemblyName )
        {
            int origCount;
            bool bRet;

            // Make sure this assembly is owning it
            if ( AssemblyName != null )
            {
                // Remove the owner
				lock(m_owners)
				{
					origCount = m_owners.Count;
					m_owners.Remove( AssemblyName.ToLower() );
					
					// Determine if we removed the item
					bRet = m_owners.Count == ( origCount - 1 );
				}
            }
            else
            {
                // Not removed.. you aren't the owner
                return false;
            }

            return bRet;
        }
    }

    /// <summary>
    /// ClientPageCategoryExternal
    /// </summary>
    public class ClientPageCategoryExternal : IConfigClientPageCategoryInfo
    {
        /// <summary>
        /// Read-only view of a category for outside callers.
        /// </summary>
        private bool m_bClientPagesAreLocked;

        private string m_containedItemIdentifier = "";
        private string m_containedItemLabel = "";
        private string m_categoryLabel = "";
        private string m_categoryIdentifier = "";

        /// <summary>
        /// Takes a snapshot of the internal category's strings and lock flag. Later changes to the
        /// internal object do not appear here, and no owners or pages are exposed.
        /// </summary>
        internal ClientPageCategoryExternal ( ClientPageCategoryInternal CatInfo )
        {
            // Store the copy
            
            // This is cheesy but works.. just copy the string to the members
            m_containedItemIdentifier = CatInfo.ContainedItemIdentifier;
            m_containedItemLabel = CatInfo.ContainedItemLabel;
            m_categoryLabel = CatInfo.CategoryLabel;
            m_categoryIdentifier = CatInfo.CategoryIdentifier;
            m_bClientPagesAreLocked = CatInfo.ClientPagesAreLocked;
        }

        /// <summary>
        /// CategoryIdentifier
        /// 
        /// External property to return the category ID string via
        /// our private m_categoryIdentifier member
        /// </summary>
        public string CategoryIdentifier 
        {
            get 
            {
                return m_categoryIdentifier;
            }
        }

        /// <summary>
        /// CategoryLabel
        /// 
        /// External property to return the category label string via
        /// our private m_categoryLabel member
        /// </summary>
        public string CategoryLabel
        {
            get 
            {
                return m_categoryLabel;
            }
        }

        /// <summary>
        /// ContainedItemLabel
        /// 
        /// External property to return the contained item label string via
        /// our private m_containedItemLabel member
        /// </summary>
        public string ContainedItemLabel
        {
            get 
            {
                return m_containedItemLabel;
            }
        }

        /// <summary>
        /// ContainedItemIdentifier
        /// 
        /// External property to return the contained item ID string via
        /// our private m_containedItemIdentifier member
        /// </summary>
        public string ContainedItemIdentifier
        {
            get 
            {
                return m_containedItemIdentifier;
            }
        }

        /// <summary>
        /// ClientPagesAreLocked
        /// </summary>
        public bool ClientPagesAreLocked
        {
            get
            {
                return m_bClientPagesAreLocked;
            }
        }
    }

    /// <summary>
    /// ClientPageCategoryInternal
    /// </summary>
    internal class ClientPageCategoryInternal : ObjectWithOwners, IConfigClientPageCategoryInfo2
    {
        /// <summary>
        /// Fired when the contents of the category change
        /// </summary>
        public event RegistrationManager.CategoryContentsChangedDelegate CategoryContentsChanged;
    
        protected RegistrationManager m_registrationManager;
        private string m_categoryEx;

        private bool m_bClientPagesAreLocked;

        // Has the category page information already been found?
        private bool m_bPagesFetched;

        private Icon m_categoryIcon;

        public ClientPageCategoryInternal ( RegistrationManager RegMan, bool IsInternal, string RegisteringAssemblyName,
                                                string CategoryID, string CategoryEx, 
                                                string CategoryLabelResourceID, string CategoryLabelDefault,
                                                bool IsContainerCategory ) :
            this ( RegMan, IsInternal, RegisteringAssemblyName, CategoryID, CategoryEx, CategoryLabelResourceID, 
                   CategoryLabelDefault, null, null, null, false, IsContainerCategory, null, null )
        {
        }


        private IConfigClientPageCategoryInfo2 m_parentCategory;
        private bool m_bIsContainerCategory;
		private bool m_bHasBeenAddedAsSubCategory;

        private ICategoryClientPageManager m_clientPageManager;

        CIdentifierLabel m_category = new CIdentifierLabel();
        CIdentifierLabel m_containedItem = new CIdentifierLabel();
        IConfigClientPageInfo2ArrayList m_clientPages = new IConfigClientPageInfo2ArrayList();
		IConfigClientPageCategoryInfo2ArrayList m_subCategories = new IConfigClientPageCategoryInfo2ArrayList();

        public ClientPageCategoryInternal ( RegistrationManager RegMan, bool IsInternal, string RegisteringAssemblyName,
                                            string CategoryID, string CategoryEx,
                                            string CategoryLabelResourceID, string CategoryLabelDefault,
                                            string ContainedItemID, string ContainedItemLabelResourceID, 
                                            string ContainedItemLabelDefault, bool ClientPagesAreLocked, bool IsContainerCategory,
                                            Icon CategoryIcon, ICategoryClientPageManager ClientPageManager ) : base( IsInternal, RegisteringAssemblyName )
        {
            // Output some debug info
            TraceTopics.UserSettings.note("Initializing caregory - (CategoryID='{}', CategoryLabelResourceID='{}', CategoryLabelDefault='{}', ContainedItemID='{}', ContainedItemLabelResourceID='{}', ContainedItemLabelDefault='{}')",
                CategoryID, 
                CategoryLabelResourceID,
                CategoryLabelDefault, 
                ContainedItemID, 
                ContainedItemLabelResourceID,
                ContainedItemLabelDefault );

            // Make sure the category identifier is valid
            if ( ( CategoryID == null ) ||
                ( CategoryID.Length == 0 ) )
            {
                throw new ArgumentException( "The category identifier has to be a unique, non-blank string.", "CategoryID" );
            }

            // Store the reg man
            m_registrationManager = RegMan;

			// Store category identifier
            m_category.Identifier = CategoryID;

            // Cache the category ex if there is one
            if ( CategoryEx != null )
            {
                if ( CategoryEx.Length > 0 )
                {
                    // It's not an empty string.. specify what is in CategoryEx is valid
                    m_categoryEx = CategoryEx;
                }
            }

            // Store the client page manager if there is one
            m_clientPageManager = ClientPageManager;

            // Store the icon and the container flag
            m_categoryIcon = CategoryIcon;
            m_bIsContainerCategory = IsContainerCategory;

            // Is there a resource ID for the language?
            if ( CategoryLabelResourceID != null )
            {
                if ( CategoryLabelResourceID != "" )
                {
                    m_category.Label = Localization.LoadString( CategoryLabelResourceID );
                }
            }        

            // Is there still no string?
            if ( m_category.Label == "" )
            {
                // Store the string
                m_category.Label = CategoryLabelDefault;
                if ( m_category.Label.Length == 0 )
                {
                    throw new ArgumentException( "The category label cannot be blank.", "CategoryLabelDefault" );
                }
            }

            // Add all the page labels..
            if ( !IsContainerCategory )
            {
                if ( ( ContainedItemID == null ) ||
                    ( ContainedItemID.Length == 0 ) )
                {
                    throw new ArgumentException( "The category contained item ID cannot be blank.", "ContainedItemID" );
                }
                m_containedItem.Identifier = ContainedItemID;


                // Figure out what the contained item label should be
                if ( ContainedItemLabelResourceID != "" )
                {
                    m_containedItem.Label =  Localization.LoadString( ContainedItemLabelResourceID );
                }

                // If it's still blank use the default..
                if ( m_containedItem.Label == "" )
                {
                    m_containedItem.Label = ContainedItemLabelDefault;
                    if ( m_containedItem.Label.Length == 0 )
                    {
                        throw new ArgumentException( "The category contained item label cannot be blank.", "ContainedItemLabelDefault" );
                    }
                }
            }

            // Store the locked value..
            m_bClientPagesAreLocked = ClientPagesAreLocked;
        }

        // Returns a valid blank page description for the category
        public PELMEDEX.ThinClient.Desktop.PageDescription GetBlankPageDescriptionForCategory()
        {
            PELMEDEX.ThinClient.Desktop.PageDescription pd = new PELMEDEX.ThinClient.Desktop.PageDescription();
            pd.Category = this.CategoryIdentifier;
            return pd;
        }

        /// <summary>
        /// RegisterClientPage 
        /// 
        /// This method registers a new client page for a category.  It adds the page to the manager, assigns the
        /// owner to the new page, then returns it to the caller.
        /// </summary>        
        /// <param name="pageToRegister">Page to register</param>
        /// <param name="ShowAsPrivate">T/F This is a private page</param>
        /// <param name="PageIcon">Page icon</param>
        /// <returns>Non-null IConfigClientPageInfo2 if successful</returns>
        public IConfigClientPageInfo2 RegisterClientPage( PELMEDEX.ThinClient.Desktop.PageDescription pageToRegister, bool ShowAsPrivate, Icon PageIcon )
        {
            IConfigClientPageInfo2 NewPage = null;
            string FormerRegisteringAssembly;

            using( ScopeTrace scope = TraceTopics.UserSettings.scope( "RegisterClientPage" ) )
			{
				try
				{
					// Check for invalid input
					if ( pageToRegister == null )
					{
						// Exit function
						TraceTopics.UserSettings.error( "The page description of the page to register was null.  Nothing to register." );
						return ( null );
					}

					// Make sure the categories match
					if ( ( pageToRegister.Category == null ) || ( pageToRegister.Category != this.CategoryIdentifier ) )
					{
						// Exit function
						TraceTopics.UserSettings.error( "The category identifier in the incoming PageDescription was '{}' which does not match this category's identifier of '{}'.  Failing the registration request.", pageToRegister.Category, CategoryIdentifier );
						return ( null );
					}

					// Make sure there's a valid category identifier..
					if ( ( pageToRegister.PageID == null ) || ( pageToRegister.PageID.Length == 0 ) )
					{
						// Exit function
						TraceTopics.UserSettings.error( "The page to register does not have a valid page identifier.  It cannot be blank." );
						return ( null );
					}

					// Make sure there's only one owner.. if there's >1 owner we don't want
					// to allow them to register pages in the Config dialog.  Forcing them to do it
					// explicity via PageManager.
					if ( Owners.Count == 1 )
					{
						// Store the existing registering assembly.. so we can restore it
						FormerRegisteringAssembly = m_registrationManager.RegisteringAssembly;

						// Assign this page's owner as the registering assembly in the reg man
						TraceTopics.UserSettings.note( "Setting up registering assembly to be '{}'", Owners[0] );
						m_registrationManager.RegisteringAssembly = (string)Owners[0];

						// Now, use the case independent add method..
						NewPage = m_registrationManager.AddClientPageInternal( pageToRegister, ShowAsPrivate, PageIcon );

						// Notify category they've changed
						if ( NewPage != null )
						{
							FireContentsChangedAction( RegistrationManager.ContentsAction.ACTION_CLIENT_PAGE_ADDED, 
													   NewPage.ClientPageDescription );
						}

						// Restore the registering assembly
						m_registrationManager.RegisteringAssembly = FormerRegisteringAssembly;
					}
					else
					{
						TraceTopics.UserSettings.error( "Unable to regsiter a new client page in this category because there are multiple owners." );
					}
				}
				catch ( Exception exp )
				{
					TraceTopics.UserSettings.exception( exp, "Exception caught registering a client page." );
				}
			}

            return ( NewPage );
        }

        /// <summary>
        /// FireContentsChangedAction
        /// 
        /// Fires the contents changed action
        /// </summary>
        /// <param name="Action">Action it happened onto</param>
        /// <param name="Page">Page involved</param>
        private void FireContentsChangedAction(RegistrationManager.ContentsAction Action, PELMEDEX.ThinClient.Desktop.PageDescription Page)
        {
            // Make sure we have a delegate
            if ( CategoryContentsChanged != null )
            {
                try
                {
                    // Invoke the delegate
                    CategoryContentsChanged.Invoke( Action, Page, this );
                }
                catch ( Exception exp )
                {
                    TraceTopics.UserSettings.exception( exp, "Exception caught firing category contents changed event." );
                }
            }
        }

        /// <summary>
        /// DeleteClientPage
        /// 
        /// Deletes a client page from the Client from within the Config dialog.  The framework
        /// will not delete internal pages, so this is safe for category owners to call.
        /// </summary>
        /// <param name="Page">Client page to delete</param>
        /// <returns>T/F Successfully deleted the page</returns>
        public bool DeleteClientPage ( IConfigClientPageInfo2 Page )
        {
            bool bRet = false;

            using( ScopeTrace scope = TraceTopics.UserSettings.scope( "DeleteClientPage" ) )
			{
				try
				{
					// See if this is an external page.. only external pages can be deleted
					if ( !IsInternal )
					{
						// See if this page is in the category
						if ( CategoryClientPages.Contains( Page ) )
						{
							// Remove it..
							CategoryClientPages.Remove( Page );
							bRet = true;

							// Fire the event
							FireContentsChangedAction( RegistrationManager.ContentsAction.ACTION_CLIENT_PAGE_DELETED, Page.ClientPageDescription );
						}
					}
				}
				catch ( Exception exp )
				{
					TraceTopics.UserSettings.exception( exp, "Exception caught trying to delete client page" );
				}
			}

            return bRet;
        }

        /// <summary>
        /// RegisterClientPage
        /// </summary>
        /// <param name="PageLabel">Label of the client page</param>
        /// <param name="PageIdentifier">ID of the page</param>
        /// <param name="ShowAsPrivate">Shows in private category</param>
        /// <param name="PageIcon">Icon that represents the page</param>
        /// <returns>Non-null if page was registered successfully</returns>
        public IConfigClientPageInfo2 RegisterClientPage (string PageLabel, string PageIdentifier, bool ShowAsPrivate, Icon PageIcon )
        {
            IConfigClientPageInfo2 NewPage = null;

            using( ScopeTrace scope = TraceTopics.UserSettings.scope( "RegisterClientPage" ) )
			{
				try
				{
					// Ensure the registration manager is valid
					if ( m_registrationManager != null )
					{
						// Add the client page to the cache
						NewPage = m_registrationManager.RegisterClientPage ( PageLabel, PageIdentifier, this, ShowAsPrivate, PageIcon );

						// Call into the framework to add the page to the existing category
						if ( NewPage != null )
						{
							FireContentsChangedAction( RegistrationManager.ContentsAction.ACTION_CLIENT_PAGE_ADDED, NewPage.ClientPageDescription );
						}

					}
					else
					{
						TraceTopics.UserSettings.error( "No registration manager assigned to the category." );
					}
				}
				catch ( Exception exp )
				{
					TraceTopics.UserSettings.exception( exp, "Exception caught registering a client page." );
				}
			}

            return ( NewPage );
        }

        /// <summary>
        /// CategoryIdentifier
        /// </summary>
        public string CategoryIdentifier 
        {
            get 
            {
                return m_category.Identifier;
            }
            set
            {
                m_category.Identifier = value;
            }
        }

        /// <summary>
        /// CategoryEx
        /// </summary>
        public string CategoryEx
        {
            get 
            {
                return m_categoryEx;
            }
            set
            {
                // Check if it's a blank value
                if ( value == string.Empty )
                {
                    m_categoryEx = null;
                }
                else
                {
                    m_categoryEx = value;
                }
            }
        }

        /// <summary>
        /// CategoryLabel
        /// </summary>
        public string CategoryLabel
        {
            get 
            {
                return m_category.Label;
            }
            set
            {
                m_category.Label = value;
            }
        }

        /// <summary>
        /// ContainedItemLabel
        /// </summary>
        public string ContainedItemLabel
        {
            get 
            {
                return m_containedItem.Label;
            }
            set
            {
                m_containedItem.Label = value;
            }
        }

        /// <summary>
        /// ContainedItemIdentifier
        /// </summary>
        public string ContainedItemIdentifier
        {
            get 
            {
                return m_containedItem.Identifier;
            }
            set
            {
                m_containedItem.Identifier = value;
            }
        }

        /// <summary>
        /// AddClientPageFromDirectoryDef
        /// 
        /// Takes the incoming directory and converts it to a client page instance.
        /// </summary>
        /// <param name="Dir">DirectoryInfo</param>
        private bool AddClientPageFromDirectoryDef ( DirectoryInfo Dir )
        {
            // Create a new client page object
            ClientPageInstance NewPage = new ClientPageInstance( PELMEDEX.ThinClient.Desktop.PageDescription.CreateDirectoryPageDescription( Dir ) );
    
            // Verify we were successful
            if ( NewPage != null )
            {
                // set the category and page info
                NewPage.SetCategoryInfo( this, false );
                // Directory pages are not locked to the category (false), unlike the built-in and
                // queue pages, so they can be removed.
                NewPage.ReadOnly = Dir.Access == DirectoryAccess.ReadOnly;
                NewPage.Private = Dir.Private;
                       
                // Add it to the list..
                m_clientPages.Add ( NewPage );
            
                // Successful
                return true;
            }

            // Not successful
            return false;
        }

        public bool ContainsClientPage( PELMEDEX.ThinClient.Desktop.PageDescription pd )
        {
            if ( pd != null )
            {
                // Reading CategoryClientPages fills the cache on first use, so this call may load
                // directories or queues.
                IConfigClientPageInfo2ArrayList categoryClientPages = this.CategoryClientPages;
                foreach( IConfigClientPageInfo2 cp in categoryClientPages )
                {
                    if ( pd.Equals( cp.ClientPageDescription ) )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the category contains a client page.
        /// </summary>
        /// <param name="PageIdentifier">The pageIdentifier to check on.</param>
        /// <returns></returns>
        public IConfigClientPageInfo2 ContainsClientPage( string PageIdentifier )
        {
            if ( ( PageIdentifier != null ) && ( PageIdentifier.Length > 0 ) ) 
            {
                IConfigClientPageInfo2ArrayList categoryClientPages = this.CategoryClientPages;
                foreach( IConfigClientPageInfo2 cp in categoryClientPages )
                {
                    // Page identifiers are compared case-sensitively; a null or empty identifier
                    // returns null without searching.
                    if ( PageIdentifier == cp.ClientPageDescription.PageID )
                    {
                        return cp;
                    }
                }
            }
            return null;
        }      
          
        /// <summary>
        /// Removes the specified page from the category.
        /// </summary>
        /// <param name="pd">The page to remove.</param>
        /// <returns></returns>
        public bool RemoveClientPage( PELMEDEX.ThinClient.Desktop.PageDescription pd )
        {
            if ( pd != null )
            {
                IConfigClientPageInfo2ArrayList categoryClientPages = this.CategoryClientPages;
                // The walk runs from the end, and only the first match found is removed.
                for ( int i = categoryClientPages.Count - 1; i >= 0; i-- )
                {
                    // Each stored page object is compared with Equals against the PageDescription
                    // itself, not against its ClientPageDescription as ContainsClientPage does, so
                    // a match depends on how that page type defines Equals.
                    if ( categoryClientPages.Item( i ).Equals( pd ) ) 
                    {
                        this.CategoryClientPages.RemoveAt( i );
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// CategoryClientPages
        /// 
        /// This method returns the information about all the pages in the
        /// category.
        /// </summary>
        public IConfigClientPageInfo2ArrayList CategoryClientPages
        {
            // The page list is built once on first read and cached until ClearCurrentPageCache
            // resets the flag. An empty result is still cached, so a later change in directories
            // or queues is not picked up until the cache is cleared.
            get
            {
                // See if we haven't cached it..
                if ( m_bPagesFetched == false )
                {
                    // See if it's the Directory category
                    if ( this.CategoryIdentifier == "Directory" )
                    {
                        // Does the category contain directories?
                        if ( this.CategoryEx != "None" )
                        {
                            // See if we have the ability to get the split
                            if ( PELMEDEX.ThinClient.Desktop.ConnManager.Directories != null )
                            {
                                // Get the directories
                                DirectoryInfo[] Directories = null;
                                if ( PELMEDEX.ThinClient.Desktop.ConnManager.Directories.GetAvailableDirectories( out Directories ) )
                                {
                                    // Parse the directory enum
                                    DirectoryCategoryType dt = (DirectoryCategoryType)Enum.Parse( typeof( DirectoryCategoryType ), this.CategoryEx );
                                    foreach ( DirectoryInfo di in Directories )
                                    {
                                        if ( di.Category == dt )
                                        {
                                            // Add it..
                                            AddClientPageFromDirectoryDef( di );
                                        }
//                                        else if ( di.Category == DirectoryCategoryType.Shared && dt == DirectoryCategoryType.Managed )  // 039 has no Shared/Managed categories
//                                        {
//                                            AddClientPageFromDirectoryDef( di );
//                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For now, we just assume their category identifier is the
                        // same as their actual client page type ID
                        switch ( this.CategoryIdentifier )
                        {
                            case "General Page":
                                ClientPageInstance General = new ClientPageInstance ( PELMEDEX.ThinClient.Desktop.PageDescription.CreateOrbitQueuePageDescription() );
                                General.SetCategoryInfo( this, true );
                                m_clientPages.Add( General );
                                break;

                            case "DialPad":
                                ClientPageInstance Dialpad = new ClientPageInstance ( PELMEDEX.ThinClient.Desktop.PageDescription.CreateDialPadPageDescription() );
                                Dialpad.SetCategoryInfo( this, true );
                                m_clientPages.Add( Dialpad );
                                break;

                            case "Process Automation":
                                ClientPageInstance Processes = new ClientPageInstance ( PELMEDEX.ThinClient.Desktop.PageDescription.CreateSearchProcessesPageDescription() );
                                Processes.SetCategoryInfo( this, true );
                                m_clientPages.Add( Processes );
                                break;

                            case "User Queue":
                            case "Station Queue":
                            case "Workgroup Queue":
                            case "Work Items Queue":

                                string userSettingPermission = "";
                                string configSettingPermission = "";
                                // Work item queues use the user queue permissions, so both
                                // categories list the same queue names and differ only in labels
                                // and identifiers.
                                switch (this.CategoryIdentifier)
                                {
                                    case "Station Queue":
                                        userSettingPermission = Permissions.STATION_QUEUE_LIST_VIEW;
                                        configSettingPermission = Permissions.STATION_QUEUE_LIST_MODIFY;
                                        break;

                                    case "User Queue":
                                    case "Work Items Queue":
                                        userSettingPermission = Permissions.USER_QUEUE_LIST_VIEW;
                                        configSettingPermission = Permissions.USER_QUEUE_LIST_MODIFY;
                                        break;

                                    case "Workgroup Queue":
                                        userSettingPermission = Permissions.WORKGROUP_QUEUE_LIST_VIEW;
                                        configSettingPermission = Permissions.WORKGROUP_QUEUE_LIST_MODIFY;
                                        break;
                                }

                                // Get the queues in the category
                                string[] Queues = null;
                                string[] removeQueues = null;
                                string[] queueNames = null;
                                // Queue lists come from the user setting behind the view
                                // permission. When that read fails the category stays empty; the
                                // modify list is optional.
                                if ( PELMEDEX.ThinClient.Desktop.ConnManager.UserSettings.UserSettingsGetValue( userSettingPermission, out Queues ) )
                                {
                                    PELMEDEX.ThinClient.Desktop.ConnManager.UserSettings.UserSettingsGetValue( configSettingPermission, out removeQueues);
                                    // Both lists are merged case-insensitively: every viewable
                                    // queue is kept in order, then the modify-only queues are
                                    // appended. With view {A, B} and modify {b, C}, the result is
                                    // {A, B, C}.
                                    queueNames = this.IntersectLists(new ArrayList( Queues ), removeQueues == null ? null : new ArrayList( removeQueues ), true);
                                    // Ok.. so we have an array of strings that contains the possibly
                                    // restrictive list of queues we want in the category...

                                    // Walk the list of queues.. creating the page / category info 
                                    // for each page
                                    foreach ( string QueueName in queueNames )
                                    {
                                        // Create a client page object
                                        ClientPageInstance Queue = new ClientPageInstance();

                                        // Do we have special processing for station / user queues?  
                                        if (this.CategoryIdentifier == "Work Items Queue")
                                        {
                                            // The current user's own queue gets a localized label
                                            // and is locked so it cannot be removed; matching
                                            // ignores case.
                                            if (String.Compare(QueueName, PELMEDEX.ThinClient.Desktop.ConnManager.User, true) == 0)
                                            {
                                                Queue.PageLabel = String.Format(Localization.LoadString("MY_WORK_ITEMS"), QueueName);
                                            }
                                            else
                                            {
                                                Queue.PageLabel = "Work Items:" + QueueName;
                                            }
                                            // Work item pages are given a prefixed identifier so
                                            // they do not collide with a user queue page of the
                                            // same name, which uses the bare queue name.
                                            Queue.PageIdentifier = "Work Items Queue:" + QueueName;
                                            Queue.SetCategoryInfo(this, true);
                                            Queue.ReadOnly = false;

                                            // Lock it if this is user queue for the logged in user
                                            Queue.Locked = (String.Compare(QueueName, PELMEDEX.ThinClient.Desktop.ConnManager.User, true) == 0);
                                            // Add it to the list..
                                            m_clientPages.Add(Queue);
                                        }
                                        else
                                        {
                                            if (this.CategoryIdentifier == "User Queue")
                                            {
                                                if (String.Compare(QueueName, PELMEDEX.ThinClient.Desktop.ConnManager.User, true) == 0)
                                                {
                                                    Queue.PageLabel = String.Format(Localization.LoadString("MY_INTERACTIONS"), QueueName);
                                                }
                                                else
                                                {
                                                    Queue.PageLabel = QueueName;
                                                }
                                            }
                                            else
                                            {
                                                Queue.PageLabel = QueueName;
                                            }

                                            Queue.PageIdentifier = QueueName;

                                            // set the category and page info
                                            Queue.SetCategoryInfo(this, true);
                                            Queue.ReadOnly = false;
                                            // Add it to the list..
                                            m_clientPages.Add(Queue);
                                        }
                                    }
                                }
                                break;
                        }
                    }

                    // Mark it as cached
                    m_bPagesFetched = true;
                }

                return m_clientPages;
            }
        }

        /// <summary>
        /// The result is the union of both lists, not their intersection. A name in both lists
        /// appears once, in the first list's casing and position; names found only in the second
        /// list follow in their own order. If either list is null or empty, the other is returned
        /// whole, and if both are null the result is an empty array.
        /// </summary>
        private string[] IntersectLists(ArrayList first, ArrayList second, Boolean ignoreCase)
        {
            ArrayList results = new ArrayList();
            // if one list is null or empty, the other one is returned
            if ((second == null || second.Count == 0) && first != null)
            {
                results.AddRange(first);
            }
            else if ((first == null || first.Count == 0) && second != null)
            {
                results.AddRange(second);
            }
            else if (second != null && first != null)
            {
                foreach(string firstString in first)
                {
                    foreach(string secondString in second)
                    {
                        if(String.Compare(firstString,secondString,ignoreCase) == 0)
                        {
                            // The matched name is removed from the caller's second list so it is
                            // not appended again at the end; this changes the ArrayList that was
                            // passed in. The loop breaks right away, which is what keeps the
                            // foreach over second from failing after the removal.
                            second.Remove(secondString);
                            break;
                        }
                    }
                    // Every name from the first list is added whether or not it matched.
                    results.Add(firstString);
                }
                // For what ever list is left remove the rest
                results.AddRange(second);
            }        

            return results.ToArray(typeof(string)) as string[];
        }

        /// <summary>
        /// Clears the cached pages and the fetched flag together, so the next read of
        /// CategoryClientPages builds the list again instead of adding onto stale entries.
        /// </summary>
        protected void ClearCurrentPageCache()
        {
            m_bPagesFetched = false;
            m_clientPages.Clear();
        }

        public bool ClientPagesAreLocked
        {
            get
            {
                return m_bClientPagesAreLocked;       
            }
        }


        string IConfigClientPageCategoryInfo.CategoryLabel
        {
            get 
            {
                // m_category and m_containedItem are assigned when the object is created and never
                // set to null in this class, so these checks only guard the interface members.
                if (m_category == null)
                {
                    return string.Empty;
                }
                return m_category.Label;
            }
        }

        string IConfigClientPageCategoryInfo.CategoryIdentifier
        {
            get 
            {
                if (m_category == null)
                {
                    return string.Empty;
                }
                return m_category.Identifier;
            }
        }

        string IConfigClientPageCategoryInfo.ContainedItemLabel
        {
            get 
            {
                if (m_containedItem == null)
                {
                    return string.Empty;
                }
                return m_containedItem.Label;
            }
        }

        string IConfigClientPageCategoryInfo.ContainedItemIdentifier
        {
            get 
            {
                if (m_containedItem == null)
                {
                    return string.Empty;
                }
                return m_containedItem.Identifier;
            }
        }


        public Icon CategoryIcon
        {
            get
            {
                return m_categoryIcon;
            }
        }

        public IConfigClientPageCategoryInfo2 ParentCategory
        {
            get
            {
                return m_parentCategory;
            }
            set
            {
                m_parentCategory = value;
            }
        }

        public IConfigClientPageCategoryInfo2ArrayList SubCategories
        {
            get 
            {
                return m_subCategories;
            }
        }


		public void AddSubCategory(IConfigClientPageCategoryInfo2 SubCategory)
		{
			if ( SubCategory == null )
			{
				throw new ArgumentNullException( "SubCategory", "The SubCategory cannot be null." );
			}

			// Only categories built by this class are accepted, because the subcategory flag and
			// the parent link are set through its members.
			ClientPageCategoryInternal info = SubCategory as ClientPageCategoryInternal;
			if ( info == null )
			{
				throw new ArgumentException( "Invalid client page category.  The category was not created by the Interaction Client configuration dialog." );
			}

			// A category may have only one parent. The flag is set once and never cleared, so a
			// category cannot be moved later, even into the same parent again.
			if ( info.IsSubCategory )
			{
				throw new ArgumentException( "SubCategory reports that it's already been added as a subcategory of another category.  A category can only be a subcategory of one category.", "SubCategory" );
			}
			
			// The Contains check keeps the list free of duplicates.
			if ( !m_subCategories.Contains(SubCategory) )
			{
				m_subCategories.Add(SubCategory);
			}

			info.SetIsSubcategory();
			info.ParentCategory = this;
		}

        public bool IsContainerCategory
        {
            get
            {
                return m_bIsContainerCategory;
            }
        }

		public bool IsSubCategory
		{
			get
			{
				return m_bHasBeenAddedAsSubCategory;
			}
		}

		public void SetIsSubcategory()
		{
			m_bHasBeenAddedAsSubCategory = true;
		}

        public ICategoryClientPageManager ClientPageManager
        {
            get
            {
                return m_clientPageManager;
            }
        }
    }
};
