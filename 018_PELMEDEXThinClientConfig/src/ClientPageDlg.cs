/*
 * Runs a dialog that shows client page categories in a tree and the pages of the selected category
 * in a checkbox list, so the user can choose which pages appear in the client's dock areas.
 * Checking or unchecking a page only records a pending change in the to-add or to-remove list.
 * Apply and OK push those lists into every ClientDockArea through ProcessAddRemovePages, save
 * settings once, then rebuild the page lists. The constructor must resolve the reference dock area
 * and zone ID and get or create a RegistrationManager before it builds controls, images and the
 * category tree. Create, edit and delete buttons hand the work to the selected category's page
 * manager. Registration changes raised off the UI thread are marshalled back with BeginInvoke.
 */
#region -- Using Statements --

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Config.DataHelper;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.Windows.Forms;

#endregion

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Implements IConnManagerCallback so that connection events re-evaluate the create, edit and
	/// delete buttons. The constructor subscribes to ConnManager and Dispose unsubscribes.
	/// </summary>
	public class ClientPageDlg : System.Windows.Forms.Form, IConnManagerCallback
	{
		#region -- Local Resource String Handling --
		static private string s_pageLockedDown = string.Empty;
		static private string s_privatePageFormat = string.Empty;
		/// <summary>
		/// Runs once per type, so every dialog instance shares the same localized strings. If the
		/// private-page format is missing it becomes "{0}", and string.Format then returns the page
		/// label unchanged.
		/// </summary>
		static ClientPageDlg()
		{
			s_pageLockedDown = Localization.LoadString("PAGE_LOCKED_DOWN");
			s_privatePageFormat = Localization.LoadString("PRIVATE_CLIENT_PAGE");
			if((s_privatePageFormat == null) || (s_privatePageFormat.Length == 0)) s_privatePageFormat = "{0}";
		}
		
		#endregion

		#region -- ImageList constants --
		// these constants are used to reference images in the image list control
		// they give the index so do not add any resource at the front of the list it will
		// change the index of these items
		private const int IDX_GENERIC_CLIENT_PAGE			= 0;
		/// <summary>
		/// These indexes assume the three icons appended in the constructor (generic page, lock,
		/// generic category) sit at positions 0, 1 and 2. Icons added later for categories or pages
		/// go after them.
		/// </summary>
		private const int IDX_GENERIC_CLIENT_PAGE_LOCKED	= 1;
		private const int IDX_GENERIC_CATEGORY_ICON			= 2;
		#endregion

		/// <summary>
		/// categories_BeforeExpand treats a node whose only child has exactly this text as not yet
		/// loaded. It then replaces that child with the real subcategory nodes.
		/// </summary>
		private const string NEED_TO_LOAD_SPECIAL		= "|||<- NEED_TO_LOAD ->|||";	

		#region -- Private Helper COnstants --

		/// <summary>
		/// Use this as a prefix for resource names.
		/// </summary>
		private const string ResourcePrefix = "PELMEDEX.ThinClient.Config.res.";

		/// <summary>
		/// Local settings keys for the last selected category. categories_AfterSelect writes them
		/// and InitializeTreeControl reads them back to restore the selection.
		/// </summary>
		private const string LAST_SELECTED_CLIENT_PAGE_CATEGORY		= "ClientPageDialogLastSelectedCategory";
		private const string LAST_SELECTED_CLIENT_PAGE_CATEGORY_EX	= "ClientPageDialogLastSelectedCategoryEx";
		#endregion


		// Required designer variable.
		private System.ComponentModel.IContainer components;
		
		// Local Datamembers
		private object					m_result;
		/// <summary>
		/// A single image list serves the category tree, and GetListViewItemForClientPage also
		/// indexes into it for page items. Icons supplied by categories and pages are appended at
		/// run time.
		/// </summary>
		private ImageList				choiceImages;

		/// <summary>
		/// Pages currently shown anywhere in the reference dock area. UpdateLoadedPages refreshes
		/// it, and the checkbox logic uses it to decide whether an uncheck means "remove".
		/// </summary>
		private PageDescriptionArrayList m_pagesAlreadyDisplayed	= new PageDescriptionArrayList();
		/// <summary>
		/// Pages found in the reference dock zone alone. UpdateLoadedPages refreshes it, and it is
		/// cleared when no zone can be found.
		/// </summary>
		private PageDescriptionArrayList m_pagesInOurDockZone		= new PageDescriptionArrayList();
		/// <summary>
		/// Pending additions. pages_ItemCheck keeps them apart from m_pagesToRemove, so a page is
		/// never in both lists. ProcessAddRemovePages clears both lists after applying them.
		/// </summary>
		private PageDescriptionArrayList m_pagesToAdd				= new PageDescriptionArrayList();
		/// <summary>
		/// Pending removals. Only pages already displayed are put here, so a removal always has
		/// something to act on.
		/// </summary>
		private PageDescriptionArrayList m_pagesToRemove			= new PageDescriptionArrayList();
		/// <summary>
		/// Pages that ClientDockArea.ClientPageSupport reports as not removable. Their checkbox is
		/// forced on and unchecking them is reverted.
		/// </summary>
		private PageDescriptionArrayList m_pagesThatCannotBeRemoved = new PageDescriptionArrayList();

		/// <summary>
		/// Either the caller's manager or one created here with plug-ins loaded. It supplies the
		/// root category and raises CategoryContentsChanged.
		/// </summary>
		private DataHelper.RegistrationManager		m_regMan;
		/// <summary>
		/// The zone is kept as an ID rather than a control. ProcessAddRemovePages can then look up
		/// the matching zone in each dock area, not just the reference one.
		/// </summary>
		private ClientDockArea						_referenceDockArea;
		string										_referenceDockZoneID = string.Empty;

		/// <summary>
		/// Regular font for pages already shown or locked, bold font for pages with a pending
		/// change.
		/// </summary>
		private Font								m_pagesAlreadyThereFont;
		private Font								m_pagesToBeModifiedFont;
		/// <summary>
		/// Set by Apply. It keeps OK enabled after Apply has emptied the pending lists.
		/// </summary>
		private bool								m_bApplyClicked;

		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.Button apply;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Panel panelCategory;
		private System.Windows.Forms.TreeView categories;
		private System.Windows.Forms.Splitter splitterCategoryPage;
		private System.Windows.Forms.Panel panelPages;
		private System.Windows.Forms.ListView pages;
		private System.Windows.Forms.Label labelPages;
		private System.Windows.Forms.Label labelCategories;
		private System.Windows.Forms.Panel panelSpeedDial;
		private System.Windows.Forms.Panel panelPagesTop;
		private System.Windows.Forms.Panel panelPagesMain;
		private System.Windows.Forms.Panel categoriesTop;
		private System.Windows.Forms.Panel categoriesBottom;
		private System.Windows.Forms.GroupBox visualSplit;
		private System.Windows.Forms.Button categoryCreateClientPage;
		private System.Windows.Forms.Button categoryEditClientPage;
		private System.Windows.Forms.Button categoryDeleteClientPage;
		
		// Added pages support
		PageDescriptionArrayList m_pagesAdded			= new PageDescriptionArrayList();


		#region -- Initializer methods --

		/// <summary>
		/// Builds the controls only. No registration manager, icons, event wiring or category tree
		/// are set up, so the page and category logic has nothing to work with.
		/// </summary>
		public ClientPageDlg()
		{
			InitializeComponent();
		}

		// The RegistrationManagerToUse is passed in if the caller has already initialized a
		// RegistrationManager.  Callers that don't pass one in will cause a RegistrationManager
		// instance to be created and the plug-ins to be loaded.
		internal ClientPageDlg(ClientDockArea referenceDockArea
								, ClientDockZoneTabControl InitialDockZone
								, DataHelper.RegistrationManager RegistrationManagerToUse)
		{
			// Precondition: at least one ClientDockArea must exist. A null reference area falls
			// back to the first one in DockAreas.
			if( ClientDockArea.DockAreas.Count == 0 )
				throw new Exception("There are no ClientDockAreas instances created yet.");

			// Short-cut to get the first instance
			if( referenceDockArea == null )
				referenceDockArea = ClientDockArea.DockAreas.Item(0);
			else 
			{
				// A caller-supplied area must already be registered in DockAreas, because later
				// processing walks that collection.
				if( !ClientDockArea.DockAreas.Contains( referenceDockArea ) )
					throw new Exception("The primary ClientDockArea control must exist in the ClientDockArea.DockAreas collection.");
			}
			
			this._referenceDockArea = referenceDockArea;

			// Calculate the dock zone to use as a reference for the client pages currently loaded as well
			// as where any additions should take place.
			if( InitialDockZone == null )
			{
                // Fallback order without a hint: the zone reporting itself active, then the area's
                // top zone. If neither exists the ID stays empty, and GetReferenceDockZone falls
                // back again at each lookup.
                TraceTopics.UserSettings.note("No dock zone passed in.  Looking for zone that reports itself as active.");

				// Not given a hint, so determine which is active
				ClientDockZoneTabControl focusedZone = this._referenceDockArea.GetActiveDockZone() as ClientDockZoneTabControl;
				if( focusedZone != null )
					_referenceDockZoneID = focusedZone.ID;
				else
				{
					// Couldn't determine it from the given point, so try Top
					ClientDockZoneTabControl topZone = _referenceDockArea.ClientDockZoneTop;
					if( topZone != null )
						_referenceDockZoneID = topZone.ID;
				}
			}
			else
			{
				TraceTopics.UserSettings.note("Caller passed in dock zone.  Using caller supplied dock zone.");
				// Used the given point
				this._referenceDockZoneID = InitialDockZone.ID;
			}

			// Normalizing to empty keeps the ID non-null for trace output and for GetDockZoneForID
			// lookups.
			if( _referenceDockZoneID == null )
				_referenceDockZoneID = string.Empty;

			// Create our registration manager.
			this.m_regMan = RegistrationManagerToUse;
			// With no manager passed in, one is created and plug-ins are loaded into it behind a
			// progress window. Load failures are only logged, so the dialog still opens with
			// whatever categories got registered. The progress window is disposed in every case.
			if( this.m_regMan == null )
			{
                TraceTopics.UserSettings.status("Caller did not pass in a RegistrationManager instance.  The dialog will create its own and make a callout to plug-ins to register their own pages / categories.");
                
				this.m_regMan = new DataHelper.RegistrationManager(false);

				// instantiate the plugins
				Progress prog = null; 
				try
				{
					prog = new Progress(); 
					prog.SetStatusFromRsrcString("CONFIG_INITIALIZING", 5); 
					prog.Show();
					// The loader is constructed only for its side effects. It receives the
					// progress window, the manager twice, and this dialog.
					new PluginLoader(prog, this.m_regMan, this, this.m_regMan);

				}
				catch(Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught loading plug-in client page categories and pages.");
				}
				finally
				{
					if (prog != null)
					{
						prog.Dispose();
					}
				}
			}

			// Hook chgs on the register via contents to see if we need to refresh the page dlg.
			m_regMan.CategoryContentsChanged += new DataHelper.RegistrationManager.CategoryContentsChangedDelegate(m_regMan_CategoryContentsChanged);
			// Records the subscription so that Dispose unhooks it exactly once.
			m_bCategoryContentsChangedHooked = true;

			// Must run before the tree is built. InitializeTreeControl selects a category, which
			// fires AfterSelect and fills the list, and UpdatePageListViewItem reads
			// m_pagesAlreadyDisplayed to decide each checkbox.
			UpdateLoadedPages();

			// This call brings in all our design-time components and is required for compiling
			InitializeComponent();

			// 
			// choiceImages
			//
			Assembly asm = Assembly.GetExecutingAssembly();
			// Appended in the order the IDX_ constants expect: generic page, lock, generic
			// category.
			choiceImages.Images.Add(new Icon(asm.GetManifestResourceStream(string.Format("{0}GenericClientPage.ico", ResourcePrefix ))));
			choiceImages.Images.Add(new Icon(asm.GetManifestResourceStream(string.Format("{0}PageLock16.ico", ResourcePrefix ))));
			choiceImages.Images.Add(new Icon(asm.GetManifestResourceStream(string.Format("{0}GenericCategory.ico", ResourcePrefix ))));

			// assign events
			this.categories.BeforeExpand	+= new TreeViewCancelEventHandler(this.categories_BeforeExpand);
			// Wired before InitializeTreeControl, so the selection it restores raises AfterSelect
			// and fills the page list.
			this.categories.AfterSelect		+= new TreeViewEventHandler(this.categories_AfterSelect);			

			// One headerless column whose width tracks the list through pages_Resize. The direct
			// call sizes it right away, before any resize event occurs.
			this.pages.Columns.Add(Localization.LoadString("COL_SHOW_PAGE"), 100, System.Windows.Forms.HorizontalAlignment.Center);
			this.pages.Resize += new System.EventHandler(pages_Resize);
			this.pages_Resize( this.pages, EventArgs.Empty );

			// pages_ItemCheck turns user clicks into pending add or remove entries, unless
			// m_bSuppressItemCheckProcessing is set.
			pages.ItemCheck += new ItemCheckEventHandler(pages_ItemCheck);
			// Both fonts copy the list's family and size, so regular and bold rows line up.
			this.m_pagesAlreadyThereFont = new Font(pages.Font.FontFamily, pages.Font.Size, FontStyle.Regular );
			this.m_pagesToBeModifiedFont = new Font(pages.Font.FontFamily, pages.Font.Size, FontStyle.Bold );

			pages.SelectedIndexChanged += new EventHandler(pages_SelectedIndexChanged);

			// Without ClientPageSupport the list stays empty, and every page can then be
			// unchecked.
			if( ClientDockArea.ClientPageSupport != null )
				this.m_pagesThatCannotBeRemoved		= ClientDockArea.ClientPageSupport.GetPagesThatCannotBeRemoved();

			// go ahead and set up the category tree (at this point we have all the categories created)
			this.InitializeTreeControl( this.m_regMan.RootCategory );

			// From here on, connection events call back into this dialog until Dispose
			// unsubscribes it.
			ConnManager.Subscribe(this);
		}

		public PageDescriptionArrayList ClientPagesAdded
		{
			get { return m_pagesAdded; }
		}

		/// <summary>
		/// Searches the dialog's own reference dock area.
		/// </summary>
		ClientDockZoneTabControl GetReferenceDockZone()
		{
			return GetReferenceDockZone( _referenceDockArea );
		}

		/// <summary>
		/// Tries the zone with the stored ID, then the area's active zone, then its top zone, then
		/// its bottom zone. Example: with an empty ID and no active zone, the top zone is returned.
		/// If every lookup fails the result is null and an error is logged, so callers must handle
		/// null.
		/// </summary>
		ClientDockZoneTabControl GetReferenceDockZone( ClientDockArea DockAreaToSearch )
		{
            TraceTopics.UserSettings.verbose("Looking up ClientDockZoneTabControl with ID of '{}'", this._referenceDockZoneID);
			ClientDockZoneTabControl referenceDockZone = DockAreaToSearch.GetDockZoneForID( this._referenceDockZoneID ) as ClientDockZoneTabControl;
			if( referenceDockZone == null )
			{
				referenceDockZone = DockAreaToSearch.GetActiveDockZone() as ClientDockZoneTabControl;
				if( referenceDockZone == null )
				{
					referenceDockZone = DockAreaToSearch.ClientDockZoneTop;
					if( referenceDockZone == null )
						referenceDockZone = DockAreaToSearch.ClientDockZoneBottom;
				}

			}

			if( referenceDockZone == null ) 
			{
				TraceTopics.UserSettings.error("Unable to get reference DockZone from DockArea with the id of '{}'", _referenceDockZoneID);
			}

			return referenceDockZone;
		}

		private bool m_bCategoryContentsChangedHooked; 

		/// <summary>
		/// This ctor overload exists to not break backwards compatibility with how we set up/show the dialog.
		/// </summary>
		/// <param name="cda"></param>
		public ClientPageDlg( ClientDockArea cda, ClientDockZoneTabControl InitialDockZone )
			:this( cda, InitialDockZone, null )
		{
		}

		/// <summary>
		/// Refills both snapshot lists in place through ref parameters. Called at construction,
		/// after applying changes, and after a page is created or edited.
		/// </summary>
		private void UpdateLoadedPages()
		{
			// Get all the pages already loaded.
			_referenceDockArea.GetPageDescriptions( ref this.m_pagesAlreadyDisplayed );

			ClientDockZoneTabControl referenceDockZone = GetReferenceDockZone();

			// Now get all the pages in HTML client's one dock zone to see if any need to be checked.
			if( referenceDockZone != null )
				referenceDockZone.GetPageDescriptions( ref this.m_pagesInOurDockZone );
			else
				this.m_pagesInOurDockZone.Clear();
		}

		public object Result
		{
			get { return this.m_result; }
		}

	
		#endregion

		
		#region -- Category TreeView processing --

		/// <summary>
		/// The identifier is compared case-insensitively, but CategoryEx must match exactly, and
		/// null only equals null. Example: "Tools"/null matches a node tagged "tools"/null but not
		/// one tagged "tools"/"". A null node or an empty identifier yields false.
		/// </summary>
		public bool TreeNodeIsCategory( TreeNode NodeToProcess, string categoryIdentifier, string categoryEx )
		{
			if( (NodeToProcess == null) || (categoryIdentifier == null) || (categoryIdentifier.Length == 0) )
				return false;

			IConfigClientPageCategoryInfo2 Cat			= NodeToProcess.Tag as IConfigClientPageCategoryInfo2;
			return ( (Cat != null) && (string.Compare( Cat.CategoryIdentifier, categoryIdentifier, true ) == 0)
					&& (Cat.CategoryEx == categoryEx) );
		}

		/// <summary>
		/// Depth-first over every root node. The first match is selected, which raises AfterSelect.
		/// Returns false for an empty identifier or when nothing matches.
		/// </summary>
		public bool SelectCategoryTreeNodeForCategoryIdentifier( string categoryIdentifier, string categoryEx )
		{
			// If given a null pointer then just abort
			if( (categoryIdentifier == null) || (categoryIdentifier == string.Empty)  )
				return false;

			for( int i = 0; i < this.categories.Nodes.Count; i++ )
			{
				if( InternalSelectTreeNodeForCategory( categories.Nodes[ i ], categoryIdentifier, categoryEx, true ) )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Pre-order search: the node is tested before its children, and with Recurse false only
		/// the node itself is tested. EnsureVisible expands parents and scrolls so the selection
		/// can be seen.
		/// </summary>
		private bool InternalSelectTreeNodeForCategory( TreeNode StartingNode, string categoryIdentifier, string categoryEx, bool Recurse )
		{
			if( TreeNodeIsCategory( StartingNode, categoryIdentifier, categoryEx ) )
			{
				categories.SelectedNode = StartingNode;
				categories.SelectedNode.EnsureVisible();

				return true;
			}

			if( Recurse )
			{
				for( int i = 0; i < StartingNode.Nodes.Count; i++ )
				{
					if( InternalSelectTreeNodeForCategory( StartingNode.Nodes[ i ], categoryIdentifier, categoryEx, Recurse ) )
						return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Uses the generic category icon unless the category supplies one. A supplied icon is
		/// converted to a bitmap and looked up; when IndexOf returns -1 it is appended and its
		/// index is Count - 1.
		/// </summary>
		private TreeNode GetTreeNodeForCategory( IConfigClientPageCategoryInfo2 Cat )
		{
			if (null == Cat )
				throw new ArgumentNullException( "Cat", "Unable to create TreeNode for null category." );

			int iconIndex = IDX_GENERIC_CATEGORY_ICON;

			// if we were given an installed category image then let's use that
			if (null != Cat.CategoryIcon)
			{
				iconIndex = choiceImages.Images.IndexOf( Cat.CategoryIcon.ToBitmap());
				if (-1 == iconIndex)
				{					
					choiceImages.Images.Add(Cat.CategoryIcon.ToBitmap());
					iconIndex = choiceImages.Images.Count - 1;
				}
			}

			TreeNode tnCat = null;
		
			// The label gets a leading space. The Tag holds the category so later selection and
			// population code can read it back.
			tnCat = new TreeNode( string.Format(" {0}" , Cat.CategoryLabel ), iconIndex, iconIndex );
			tnCat.Tag = Cat;

			return tnCat;
		}

		/// <summary>
		/// Icon priority is lock icon for locked pages, then the page's own icon, then none (-1).
		/// Private pages have their label wrapped by s_privatePageFormat. The final check state and
		/// font come from UpdatePageListViewItem.
		/// </summary>
		private ListViewItem GetListViewItemForClientPage( IConfigClientPageInfo2 Page )
		{
			if( Page == null ) 
				throw new ArgumentNullException( "Page", "Unable to create ListViewItem for null page." );

			// Determine the icon index to use
			int iIconIndex;
			if( Page.ClientPageDescription.Locked )
				iIconIndex = IDX_GENERIC_CLIENT_PAGE_LOCKED;
			else if(null != Page.PageIcon)
			{
				// if we have an icon then we're good to go
				iIconIndex = choiceImages.Images.IndexOf( Page.PageIcon.ToBitmap() );
				if (-1 == iIconIndex)
				{					
					choiceImages.Images.Add(Page.PageIcon.ToBitmap());
					iIconIndex = choiceImages.Images.Count - 1;
				}
			}
			else
				iIconIndex = -1;

			string szTitle = Page.PageLabel;
			if (Page.Private)
			{
				szTitle = string.Format( s_privatePageFormat, Page.PageLabel ); 
			}
			else
			{
				szTitle = Page.PageLabel;
			}

			ListViewItem lvi = null;
			if (-1 != iIconIndex)
			{
				// Sub-item 0 is the item's own text, so this sets the visible title on an item
				// created with an image index.
				lvi = new ListViewItem( string.Empty, iIconIndex );
				lvi.SubItems[ 0 ].Text = szTitle;
			}
			else
			{
				lvi = new ListViewItem(szTitle);
			}

			// Now set the tag so we can reference it if needed (like when the user checks / unchecks the box)
			lvi.Tag = Page;
			
			UpdatePageListViewItem( lvi );

			return lvi;
		}
		
		/// <summary>
		/// Setting Checked in code raises ItemCheck just as a click does. This flag makes
		/// pages_ItemCheck ignore those events. Suppress returns the previous value and callers
		/// restore it in finally, so nested suppression keeps the outer state.
		/// </summary>
		bool m_bSuppressItemCheckProcessing;
		private bool SuppressCheckboxCheckProcessing()
		{
			bool oldSuppressedState = m_bSuppressItemCheckProcessing;

			m_bSuppressItemCheckProcessing = true;

			return oldSuppressedState;
		}
		private void RestoreCheckboxCheckProcessing( bool OldState )
		{
			m_bSuppressItemCheckProcessing = OldState;
		}

		/// <summary>
		/// The first matching rule wins: not removable (checked, regular font, locked text),
		/// pending add (bold, checked), pending remove (bold, unchecked), already displayed
		/// (checked, regular), otherwise unchecked in the list font. Example: a displayed page that
		/// is also pending removal shows bold and unchecked, because the remove rule is tested
		/// first.
		/// </summary>
		private void UpdatePageListViewItem( ListViewItem lvi )
		{
			if( lvi != null )
			{
				bool bWasSuppressed = false;

				try
				{
					IConfigClientPageInfo2 Page			= lvi.Tag as IConfigClientPageInfo2;
					if( Page != null )
					{
						PageDescription pageDesc = Page.ClientPageDescription;

						// Suppressed before any Checked assignment, so refreshing an item cannot
						// loop back into pages_ItemCheck.
						bWasSuppressed = SuppressCheckboxCheckProcessing();
						
						if( m_pagesThatCannotBeRemoved.Contains(pageDesc) )
						{
							lvi.Checked = true;
							lvi.Font = this.m_pagesAlreadyThereFont;
							// The locked-down format replaces the page title, including any
							// private-page wrapping.
							lvi.Text = string.Format( s_pageLockedDown, pageDesc.Label );
						}
						else if( m_pagesToAdd.Contains(pageDesc) )
						{
							lvi.ForeColor = SystemColors.ControlText;
							if( this.m_pagesToBeModifiedFont != null )
								lvi.Font = this.m_pagesToBeModifiedFont;
							
							lvi.Checked = true;
						}
						else if( m_pagesToRemove.Contains(pageDesc) )
						{
							lvi.ForeColor = SystemColors.ControlText;
							if( this.m_pagesToBeModifiedFont != null )
								lvi.Font = this.m_pagesToBeModifiedFont;
							
							lvi.Checked = false;
						}
						else if( m_pagesAlreadyDisplayed.Contains(pageDesc) )
						{
							lvi.Checked = true;

							
							if( this.m_pagesAlreadyThereFont != null )
								lvi.Font = this.m_pagesAlreadyThereFont;
						}
						else
						{
							lvi.Font = this.pages.Font;
							lvi.Checked = false;
						}
					}
				}
				finally
				{
					RestoreCheckboxCheckProcessing( bWasSuppressed );
				}
			}
		}

		/// <summary>
		/// Starts with the generic page icon, swaps in the page's own icon when it has one, and
		/// appends that icon if IndexOf returns -1.
		/// </summary>
		private TreeNode GetTreeNodeForClientPage( IConfigClientPageInfo2 Page )
		{
			if( Page == null ) 
				throw new ArgumentNullException( "Page", "Unable to create TreeNode for null page." );

			// Determine the icon index to use
			int iIconIndex = IDX_GENERIC_CLIENT_PAGE;
			if(null != Page.PageIcon)
			{
				// if we have an icon then we're good to go
				iIconIndex = choiceImages.Images.IndexOf( Page.PageIcon.ToBitmap() );
				if (-1 == iIconIndex)
				{					
					choiceImages.Images.Add(Page.PageIcon.ToBitmap());
					iIconIndex = choiceImages.Images.Count - 1;
				}
			}
		
			TreeNode tn = new TreeNode( string.Format("{0}" , Page.PageLabel ), 
															iIconIndex, 
															iIconIndex );

			// Now set the tag so we can reference it if needed (like when the user checks / unchecks the box)
			tn.Tag = Page;

			return tn;
		}

		/// <summary>
		/// Clearing first drops any placeholder child and prevents duplicate children on repeated
		/// calls. Subcategory nodes are added in collection order. With Recurse set, each child is
		/// filled the same way. The node is expanded even when it has no subcategories.
		/// </summary>
		private void PopulateCategoryNode( TreeNode NodeToPopulate, bool Recurse )
		{
			if( NodeToPopulate == null )
				return;

			// Make sure we clear out any "nodes to load" node
			NodeToPopulate.Nodes.Clear();
			
			IConfigClientPageCategoryInfo2 Cat = NodeToPopulate.Tag as IConfigClientPageCategoryInfo2;

			// Abort if we don't know what category the caller wants us to load
			if( Cat == null )
				return;

			// Only go through the process of adding the children if we're dealing with a non-leaf
			// node.
			if( Cat.SubCategories != null )
			{
				// Now first get the subcategories to load
				for( int i = 0; i < Cat.SubCategories.Count; i++ )
				{
					NodeToPopulate.Nodes.Add( GetTreeNodeForCategory( Cat.SubCategories.Item( i ) ) );
				}

				// Now see if we're supposed to go through ourselves to initialize them
				if( Recurse )
				{
					for( int i = 0; i < NodeToPopulate.Nodes.Count; i++ )
					{
						PopulateCategoryNode( NodeToPopulate.Nodes[ i ], Recurse );
					}
				}
			}

			NodeToPopulate.Expand();
		}

		/// <summary>
		/// Determines the current user selected Category
		/// </summary>
		public IConfigClientPageCategoryInfo2 CurrentSelectedCategory
		{
			get
			{
				if( categories.SelectedNode != null )
					return categories.SelectedNode.Tag as IConfigClientPageCategoryInfo2;
				else
					return null;
			}
		}

		/// <summary>
		/// Rebuilds the list from scratch for the selected category. Check processing stays
		/// suppressed throughout, because adding checked items raises ItemCheck. Sorting is off
		/// while items are added and switched to ascending once at the end. Errors are logged, and
		/// layout and suppression are always restored.
		/// </summary>
		public void PopulatePagesForCategory()
		{
			bool bWasSupressed = this.SuppressCheckboxCheckProcessing();

			try
			{
				SuspendLayout();

				using( Hourglass h = new Hourglass(PELMEDEX.ThinClient.Desktop.PrimeForm.Form) )
				{
					// Clear out the current contents of the listview
					pages.Items.Clear();

					// Now see if the current node is a category
					if( categories.SelectedNode != null)
					{
						IConfigClientPageCategoryInfo2 Cat = categories.SelectedNode.Tag as IConfigClientPageCategoryInfo2;
						if( Cat != null )
						{
							IConfigClientPageInfo2ArrayList CatPages = Cat.CategoryClientPages;
							if( (CatPages != null) && (CatPages.Count > 0) )
							{
								pages.Sorting = SortOrder.None;

								// Now populate the pages list
								for( int i = 0; i < CatPages.Count; i++ )
								{
									pages.Items.Add( GetListViewItemForClientPage( CatPages.Item( i ) ) );
								}
                
								// Now sort items
								pages.Sorting = SortOrder.Ascending;
							}
						}
					}
				}

				UpdateCategoryPageButtons();
			}
			catch(Exception e)
			{
				TraceTopics.UserSettings.exception(e, "Exception caught in PopulatePagesForCategory");
			}
			finally
			{
				ResumeLayout();

				RestoreCheckboxCheckProcessing( bWasSupressed );
			}
		}

		/// <summary>
		/// False when no category is selected, the category has no page manager, or the manager
		/// throws. The create button is then disabled.
		/// </summary>
		private bool CanClientPagesBeCreatedForSelectedCategory
		{
			get
			{
				using( TraceTopics.UserSettings.scope( "CanClientPagesBeCreatedForSelectedCategory (get)" ) )
				{
					try
					{
						ICategoryClientPageManager Manager = this.SelectedCategoryPageManager;
						if( Manager != null )
							return Manager.AllowCategoryClientPageCreate();
					}
					catch(Exception e)
					{
						TraceTopics.UserSettings.exception(e, "Exception caught trying to get allow client page creation setting for category.");
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Needs both a selected page and a page manager. Any exception from the manager counts as
		/// "not editable".
		/// </summary>
		private bool CanSelectedClientPageBeEdited
		{
			get
			{
				using( TraceTopics.UserSettings.scope( "CanSelectedClientPageBeEdited (get)" ) )
				{
					try
					{
						IConfigClientPageInfo2 Page = SelectedClientPage;
						if( Page != null )
						{
							ICategoryClientPageManager Manager = this.SelectedCategoryPageManager;
							if( Manager != null )
								return Manager.AllowCategoryClientPageEdit( Page );
						}
					}
					catch(Exception e)
					{
						TraceTopics.UserSettings.exception(e, "Exception caught in CanSelectedClientPageBeEdited (get)");
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Same rule as editing, but asks the manager whether the page can be deleted.
		/// </summary>
		private bool CanSelectedClientPageBeDeleted
		{
			get
			{
				using( TraceTopics.UserSettings.scope( "CanSelectedClientPageBeDeleted (get)" ) )
				{
					try
					{
						IConfigClientPageInfo2 Page = SelectedClientPage;
						if( Page != null )
						{

							ICategoryClientPageManager Manager = this.SelectedCategoryPageManager;
							if( Manager != null )
								return Manager.AllowCategoryClientPageDelete( Page );
						}
					}
					catch(Exception e)
					{
						TraceTopics.UserSettings.exception(e, "Exception caught in CanSelectedClientPageBeDeleted (get)");
					}
				}

				return false;
			}
		}

		/// <summary>
		/// With several items selected, only the first one counts.
		/// </summary>
		private IConfigClientPageInfo2 SelectedClientPage
		{
			get
			{
				if(pages.SelectedItems != null && pages.SelectedItems.Count > 0 )
					return pages.SelectedItems[ 0 ].Tag as IConfigClientPageInfo2;
                
				return null;
			}
		}

		/// <summary>
		/// The page manager comes from the selected category. Null means the create, edit and
		/// delete actions have no one to delegate to.
		/// </summary>
		private ICategoryClientPageManager SelectedCategoryPageManager
		{
			get
			{
				if( categories.SelectedNode != null )
				{
					IConfigClientPageCategoryInfo2 Cat = categories.SelectedNode.Tag as IConfigClientPageCategoryInfo2;
					if(Cat != null)
						return Cat.ClientPageManager;
				}

				return null;
			}
		}

		/// <summary>
		/// Re-evaluates each button from the capability properties. Called on selection changes,
		/// check changes, list rebuilds and connection events.
		/// </summary>
		private void UpdateCategoryPageButtons()
		{
			using( TraceTopics.UserSettings.scope("UpdateCategoryPageButtons") )
			{
				try
				{
					categoryCreateClientPage.Enabled	= this.CanClientPagesBeCreatedForSelectedCategory;
					categoryEditClientPage.Enabled		= this.CanSelectedClientPageBeEdited;
					categoryDeleteClientPage.Enabled	= this.CanSelectedClientPageBeDeleted;
				}
				catch(Exception e)
				{
					TraceTopics.UserSettings.exception(e, "Exception caught in UpdateCategoryPageButtons");
				}
			}
		}

		/// <summary>
		/// This method is used to populate the TreeView control with child root categories and
		/// their corresponding tree nodes
		/// </summary>
		public void InitializeTreeControl( IConfigClientPageCategoryInfo2 RootCategory)
		{
			try	
			{
				// This is a bit of a hack to determine the final width of the control.
				// set the current width so we can reset the initial size after setting the root
				// nodes.
				int currentWidth = categories.Width;
			
				// First populate all the main (root-level) nodes
				if( RootCategory != null && RootCategory.SubCategories != null )
				{
					TreeNode tn = null;
					for( int i = 0; i < RootCategory.SubCategories.Count; i++ )
					{

						// First add the root category node and everything below it
						tn = GetTreeNodeForCategory( RootCategory.SubCategories.Item( i ) );
						if( tn != null ) 
						{
							categories.Nodes.Add( tn );
							PopulateCategoryNode( tn, true );

							// by default, we want to expand this node
							tn.Expand();
						}
    
					}
				}

				// scroll back over to the begining
				categories.Width = 25;
				// now change the width back to the iniital width
				categories.Width = currentWidth + 10;

				
				// Restore the last selected category
				string categoryIdentifier = LocalSettings.GetValue( LAST_SELECTED_CLIENT_PAGE_CATEGORY, string.Empty );
				// AfterSelect stores a null CategoryEx as an empty string. Reading it back as null
				// lets TreeNodeIsCategory's exact comparison match categories whose CategoryEx is
				// null.
				string categoryEx = LocalSettings.GetValue( LAST_SELECTED_CLIENT_PAGE_CATEGORY_EX, null );
				if( categoryEx == string.Empty )
					categoryEx = null;

				// If there's nothing loaded then we want to find one of the tree nodes to be initially selected
				if( categoryIdentifier == null || categoryIdentifier.Length == 0 )
				{
					// Root node is not of any use, so get the first child and go from there
					if( categories.Nodes.Count > 0 )
					{
						TreeNode tnStart = categories.Nodes[0];
						// Now while we haven't found a "leaf", keep processing
						// until we find one.
						while( tnStart.Nodes.Count > 0 )
							tnStart = tnStart.Nodes[0];

						// Get the category to select
						IConfigClientPageCategoryInfo2 catToSelect = tnStart.Tag as IConfigClientPageCategoryInfo2;
						
						if( catToSelect != null )
							categoryIdentifier = catToSelect.CategoryIdentifier;

					}

				}

				// Now select the category based on the configuration setting
				SelectCategoryTreeNodeForCategoryIdentifier( categoryIdentifier, categoryEx );


			}
			catch(Exception e)
			{
				TraceTopics.UserSettings.exception(e, "Exception caught in InitializeTreeControl");
			}
		}
		#endregion

		

		#region -- IDispose related methods --
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Unhooks from the registration manager before disposing it, then leaves ConnManager.
			// Failures are only logged, so the designer components and the base form are still
			// disposed.
			if( disposing )
			{
				using( TraceTopics.UserSettings.scope("Dispose") )
				{
					try
					{
						if( m_bCategoryContentsChangedHooked ) 
						{
							m_regMan.CategoryContentsChanged -= new DataHelper.RegistrationManager.CategoryContentsChangedDelegate(m_regMan_CategoryContentsChanged);
							m_bCategoryContentsChangedHooked = false;
						}

						if( m_regMan != null )
							m_regMan.Dispose();

						PELMEDEX.ThinClient.Desktop.ConnManager.Unsubscribe(this);
					}
					catch(Exception e)
					{
						TraceTopics.UserSettings.exception(e, "Exception caught cleaning up ClientPageDialog");
					}
				}

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion


		#region -- Designer generated code --
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientPageDlg));
			this.choiceImages = new System.Windows.Forms.ImageList(this.components);
			this.panelBottom = new System.Windows.Forms.Panel();
			this.visualSplit = new System.Windows.Forms.GroupBox();
			this.ok = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			this.apply = new System.Windows.Forms.Button();
			this.panelTop = new System.Windows.Forms.Panel();
			this.panelPages = new System.Windows.Forms.Panel();
			this.panelPagesMain = new System.Windows.Forms.Panel();
			this.pages = new System.Windows.Forms.ListView();
			this.panelPagesTop = new System.Windows.Forms.Panel();
			this.labelPages = new System.Windows.Forms.Label();
			this.panelSpeedDial = new System.Windows.Forms.Panel();
			this.categoryCreateClientPage = new System.Windows.Forms.Button();
			this.categoryEditClientPage = new System.Windows.Forms.Button();
			this.categoryDeleteClientPage = new System.Windows.Forms.Button();
			this.splitterCategoryPage = new System.Windows.Forms.Splitter();
			this.panelCategory = new System.Windows.Forms.Panel();
			this.categoriesBottom = new System.Windows.Forms.Panel();
			this.categories = new System.Windows.Forms.TreeView();
			this.categoriesTop = new System.Windows.Forms.Panel();
			this.labelCategories = new System.Windows.Forms.Label();
			this.panelBottom.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panelPages.SuspendLayout();
			this.panelPagesMain.SuspendLayout();
			this.panelPagesTop.SuspendLayout();
			this.panelSpeedDial.SuspendLayout();
			this.panelCategory.SuspendLayout();
			this.categoriesBottom.SuspendLayout();
			this.categoriesTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// choiceImages
			// 
			this.choiceImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.choiceImages, "choiceImages");
			this.choiceImages.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.visualSplit);
			this.panelBottom.Controls.Add(this.ok);
			this.panelBottom.Controls.Add(this.cancel);
			this.panelBottom.Controls.Add(this.apply);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			// 
			// visualSplit
			// 
			resources.ApplyResources(this.visualSplit, "visualSplit");
			this.visualSplit.Name = "visualSplit";
			this.visualSplit.TabStop = false;
			// 
			// ok
			// 
			resources.ApplyResources(this.ok, "ok");
			this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ok.Name = "ok";
			this.ok.Click += new System.EventHandler(this.ok_Click);
			// 
			// cancel
			// 
			resources.ApplyResources(this.cancel, "cancel");
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel.Name = "cancel";
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// apply
			// 
			resources.ApplyResources(this.apply, "apply");
			this.apply.Name = "apply";
			this.apply.Click += new System.EventHandler(this.apply_Click);
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.panelPages);
			this.panelTop.Controls.Add(this.splitterCategoryPage);
			this.panelTop.Controls.Add(this.panelCategory);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			// 
			// panelPages
			// 
			this.panelPages.Controls.Add(this.panelPagesMain);
			this.panelPages.Controls.Add(this.panelPagesTop);
			this.panelPages.Controls.Add(this.panelSpeedDial);
			resources.ApplyResources(this.panelPages, "panelPages");
			this.panelPages.Name = "panelPages";
			// 
			// panelPagesMain
			// 
			this.panelPagesMain.Controls.Add(this.pages);
			resources.ApplyResources(this.panelPagesMain, "panelPagesMain");
			this.panelPagesMain.Name = "panelPagesMain";
			// 
			// pages
			// 
			this.pages.CheckBoxes = true;
			resources.ApplyResources(this.pages, "pages");
			this.pages.FullRowSelect = true;
			this.pages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.pages.HideSelection = false;
			this.pages.Name = "pages";
			this.pages.UseCompatibleStateImageBehavior = false;
			this.pages.View = System.Windows.Forms.View.Details;
			// 
			// panelPagesTop
			// 
			this.panelPagesTop.Controls.Add(this.labelPages);
			resources.ApplyResources(this.panelPagesTop, "panelPagesTop");
			this.panelPagesTop.Name = "panelPagesTop";
			// 
			// labelPages
			// 
			resources.ApplyResources(this.labelPages, "labelPages");
			this.labelPages.Name = "labelPages";
			// 
			// panelSpeedDial
			// 
			this.panelSpeedDial.Controls.Add(this.categoryCreateClientPage);
			this.panelSpeedDial.Controls.Add(this.categoryEditClientPage);
			this.panelSpeedDial.Controls.Add(this.categoryDeleteClientPage);
			resources.ApplyResources(this.panelSpeedDial, "panelSpeedDial");
			this.panelSpeedDial.Name = "panelSpeedDial";
			// 
			// categoryCreateClientPage
			// 
			resources.ApplyResources(this.categoryCreateClientPage, "categoryCreateClientPage");
			this.categoryCreateClientPage.Name = "categoryCreateClientPage";
			this.categoryCreateClientPage.Click += new System.EventHandler(this.categoryCreateClientPage_Click);
			// 
			// categoryEditClientPage
			// 
			resources.ApplyResources(this.categoryEditClientPage, "categoryEditClientPage");
			this.categoryEditClientPage.Name = "categoryEditClientPage";
			this.categoryEditClientPage.Click += new System.EventHandler(this.categoryEditClientPage_Click);
			// 
			// categoryDeleteClientPage
			// 
			resources.ApplyResources(this.categoryDeleteClientPage, "categoryDeleteClientPage");
			this.categoryDeleteClientPage.Name = "categoryDeleteClientPage";
			this.categoryDeleteClientPage.Click += new System.EventHandler(this.categoryDeleteClientPage_Click);
			// 
			// splitterCategoryPage
			// 
			resources.ApplyResources(this.splitterCategoryPage, "splitterCategoryPage");
			this.splitterCategoryPage.Name = "splitterCategoryPage";
			this.splitterCategoryPage.TabStop = false;
			// 
			// panelCategory
			// 
			this.panelCategory.Controls.Add(this.categoriesBottom);
			this.panelCategory.Controls.Add(this.categoriesTop);
			resources.ApplyResources(this.panelCategory, "panelCategory");
			this.panelCategory.Name = "panelCategory";
			// 
			// categoriesBottom
			// 
			this.categoriesBottom.Controls.Add(this.categories);
			resources.ApplyResources(this.categoriesBottom, "categoriesBottom");
			this.categoriesBottom.Name = "categoriesBottom";
			// 
			// categories
			// 
			resources.ApplyResources(this.categories, "categories");
			this.categories.HideSelection = false;
			this.categories.ImageList = this.choiceImages;
			this.categories.ItemHeight = 16;
			this.categories.Name = "categories";
			this.categories.Scrollable = false;
			this.categories.Sorted = true;
			// 
			// categoriesTop
			// 
			this.categoriesTop.Controls.Add(this.labelCategories);
			resources.ApplyResources(this.categoriesTop, "categoriesTop");
			this.categoriesTop.Name = "categoriesTop";
			// 
			// labelCategories
			// 
			resources.ApplyResources(this.labelCategories, "labelCategories");
			this.labelCategories.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelCategories.Name = "labelCategories";
			// 
			// ClientPageDlg
			// 
			this.AcceptButton = this.ok;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancel;
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.panelBottom);
			this.Name = "ClientPageDlg";
			this.Load += new System.EventHandler(this.ClientPageDlg_Load);
			this.panelBottom.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.panelPages.ResumeLayout(false);
			this.panelPagesMain.ResumeLayout(false);
			this.panelPagesTop.ResumeLayout(false);
			this.panelSpeedDial.ResumeLayout(false);
			this.panelCategory.ResumeLayout(false);
			this.categoriesBottom.ResumeLayout(false);
			this.categoriesTop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region -- Event Handlers --
		private void categories_SelectedIndexChanged(object sender, System.EventArgs e)
		{

			UpdateUI();
		}

		/// <summary>
		/// Apply is enabled only while there are pending additions or removals. OK is enabled in
		/// that case or once Apply has run. Example: after Apply empties both lists, Apply turns
		/// off but OK stays on.
		/// </summary>
		private void UpdateUI()
		{
			// Update the ok and apply buttons to be enabled only when there are changes to be saved.
			apply.Enabled = m_pagesToAdd.Count > 0 || m_pagesToRemove.Count > 0;

			ok.Enabled= apply.Enabled || m_bApplyClicked;

			// Cancel is always enabled
			cancel.Enabled = true;
		}

		/// <summary>
		/// This method is done each time the window is opened
		/// </summary>
		private void ClientPageDlg_Load(object sender, System.EventArgs e)
		{

	
		}
		/// <summary>
		/// Lazy loading. A node holding only the placeholder child is filled with one level of
		/// subcategories. Deeper levels are filled as each child is expanded.
		/// </summary>
		private void categories_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			if( e.Node == null )
				return;
      
			// See if this node has one child and that child is the "load me" special node.		
			if( e.Node.Nodes.Count == 1 && e.Node.Nodes[ 0 ].Text == NEED_TO_LOAD_SPECIAL )
			{
				// get rid of it
				e.Node.Nodes.Clear();
  
				// Go ahead and populate this category, but not recursively.  That will happen as each 
				// child is opened.
				if( e.Node.Tag is IConfigClientPageCategoryInfo2 )
					PopulateCategoryNode( e.Node, false );
			}
		}
  
		/// <summary>
		/// Persists the selected category's identifier and extra qualifier (null becomes an empty
		/// string), refreshes the buttons, and rebuilds the page list for the new selection.
		/// </summary>
		private void categories_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if( e.Node != null )
			{
				IConfigClientPageCategoryInfo2 cicpi = e.Node.Tag as IConfigClientPageCategoryInfo2;
				if( cicpi != null )
				{
					LocalSettings.SetValue( LAST_SELECTED_CLIENT_PAGE_CATEGORY, cicpi.CategoryIdentifier );
					LocalSettings.SetValue( LAST_SELECTED_CLIENT_PAGE_CATEGORY_EX, cicpi.CategoryEx==null?string.Empty:cicpi.CategoryEx );
				}
			}

			// update the buttons
			UpdateUI();
			
			PopulatePagesForCategory();

		}
  
		/// <summary>
		/// Keeps the single column 22 pixels narrower than the list, whatever width the list is
		/// resized to.
		/// </summary>
		private void pages_Resize(object sender, System.EventArgs e)
		{
			pages.Columns[0].Width = pages.Width - 22; 
		}
		/// <summary>
		/// Turns a user click into pending state. Checking queues an add unless the page is already
		/// shown, already queued, or is the my-interactions page, and cancels any queued remove.
		/// Unchecking a protected page shows a message and forces it back to checked. Otherwise
		/// unchecking cancels a queued add and queues a remove only for a page already shown.
		/// Example: unchecking a shown page and then checking it again leaves it in neither list.
		/// UpdateUI runs in finally, so it also runs when processing is suppressed.
		/// </summary>
		private void pages_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			try
			{
				if( m_bSuppressItemCheckProcessing == false )
				{
					// Get the current state
					IConfigClientPageInfo2 ClientPage	= pages.Items[ e.Index ].Tag as IConfigClientPageInfo2;
					if( ClientPage != null )
					{
						// This is the state being transitioned to.
						if( e.NewValue == CheckState.Checked )
						{
							// If the page isn't already displayed, add it to the list of pages
							// to add and remove it from the remove list.
							if( !m_pagesAlreadyDisplayed.Contains( ClientPage ) 
								&& !m_pagesToAdd.Contains( ClientPage )
								&& !ClientPage.ClientPageDescription.IsMyInteractions )
								m_pagesToAdd.Add(ClientPage);

							if( m_pagesToRemove.Contains( ClientPage ) )
								m_pagesToRemove.Remove(ClientPage);
						}
						else if( e.NewValue == CheckState.Unchecked ) 
						{
							if( m_pagesThatCannotBeRemoved.Contains( ClientPage ) )
							{
								if( ClientPage.ClientPageDescription.IsMyInteractions )
									LocalizedMessageBox.Show(this, Localization.LoadString("CANNOT_REMOVE_MY_INTERACTIONS"), SettingsMain.MessageBoxTitle );
								else
									LocalizedMessageBox.Show(this, Localization.LoadString("PAGE_CANNOT_BE_REMOVED"), SettingsMain.MessageBoxTitle );
								
								// This page cannot be removed.
								e.NewValue = CheckState.Checked;
							}
							else
							{
								// If the page is in the add list, remove it
								if( m_pagesToAdd.Contains( ClientPage ) )
									m_pagesToAdd.Remove(ClientPage);

								// Don't bother to add it if it's not already there
								if( m_pagesAlreadyDisplayed.Contains( ClientPage ) 
									&& !m_pagesToRemove.Contains( ClientPage ) )
									m_pagesToRemove.Add(ClientPage);
							}
						}
					}
                    
					// Make sure the list item is updated 
					UpdatePageListViewItem( pages.Items[ e.Index ] );
			
					// Update button states
					//
					UpdateCategoryPageButtons();
				}
			}
			finally
			{
				UpdateUI();
			}
		}
  
		/// <summary>
		/// The flag keeps OK enabled after Apply has applied and cleared the pending lists.
		/// </summary>
		private void apply_Click(object sender, System.EventArgs e)
		{
			m_bApplyClicked = true;
			ProcessAddRemovePages();
		}

		private void ProcessAddRemovePages()
		{
			using( TraceTopics.UserSettings.scope("ProcessAddRemovePages") )
			{
				ProcessAddRemovePages( this.m_pagesToAdd, this.m_pagesToRemove );
			}
		}

		/// <summary>
		/// Wraps single descriptions in ClientPageInstance, because ProcessAddRemovePages only acts
		/// on add entries of that type. The delete handler uses this to remove a deleted page from
		/// the dock areas.
		/// </summary>
		private void ProcessAddRemovePage( PageDescription PageToAdd, PageDescription PageToRemove )
		{
			if( PageToAdd == null && PageToRemove == null )
				return;

			// Construct the arrays
			PageDescriptionArrayList arToAdd = new PageDescriptionArrayList();
			if( PageToAdd != null )
				arToAdd.Add( new ClientPageInstance( PageToAdd ) );

			PageDescriptionArrayList arToRemove = new PageDescriptionArrayList();
			if( PageToRemove != null )
				arToRemove.Add( new ClientPageInstance( PageToRemove ) );

			// Call into the array impl.
			ProcessAddRemovePages( arToAdd, arToRemove );
		}

		/// <summary>
		/// Hands the old and new descriptions to every dock area, so existing dock zone items are
		/// re-tagged with the edited description.
		/// </summary>
		private void ProcessPageDescriptionUpdate( PageDescription OrigDescription, PageDescription NewDescription )
		{
			using( TraceTopics.UserSettings.scope("ProcessUpdatePages") )
			{
				using( Hourglass h = new Hourglass(this) )
				{
					ClientDockAreaArrayList cdaarr = ClientDockArea.DockAreas;
					TraceTopics.UserSettings.note("Processing {} client dock areas.", cdaarr.Count);
					for( int i = 0; i < cdaarr.Count; i++ )
					{
					    cdaarr.Item(i).UpdateDockZoneItemTags( OrigDescription, NewDescription );
					}
				}
			}		
		}

		/// <summary>
		/// For each dock area, the zone with the stored ID (or its fallback) receives new pages, so
		/// a page is added once per area that has a zone. Failed pages are dropped from the add
		/// list and the user is told. Removals run per area, and any exception in one area is
		/// logged without stopping the others. Settings are saved once if anything changed.
		/// Afterwards both lists are cleared and the snapshots and page list rebuilt.
		/// </summary>
		private void ProcessAddRemovePages(PageDescriptionArrayList PagesToAdd, PageDescriptionArrayList PagesToRemove)
		{
			using( TraceTopics.UserSettings.scope( "ProcessAddRemovePages" ) )
			{
				// now go through the list and determine if I need to do anything more with them
				//
				using( Hourglass h = new Hourglass(this) )
				{
					bool bSavedSettings = false;
				
					// Get the list of docking areas
					ClientDockAreaArrayList cdaarr = ClientDockArea.DockAreas;
					TraceTopics.UserSettings.note("Processing {} client dock areas.", cdaarr.Count);
					for( int x = 0; x < cdaarr.Count; x++ )
					{
						TraceTopics.UserSettings.note("Processing ClientDockArea #{}", x);
						ClientDockArea cda = cdaarr.Item( x );
						try
						{

							ClientDockZoneTabControl referenceDockZone = GetReferenceDockZone( cda );

							if( referenceDockZone != null )
							{
								// go ahead and add the items to add (i.e. new pages)
								if( PagesToAdd != null && PagesToAdd.Count > 0 )
								{
									bool bPageWasAdded = false;

									TraceTopics.UserSettings.note("Attempting to add {} pages.", PagesToAdd.Count);
									// Runs backwards, so RemoveAt(i) on a failed page cannot shift
									// entries not yet visited. Pages removed here are not retried
									// for later dock areas.
									for (int i = PagesToAdd.Count - 1; i >= 0; i--)
									{
										// Only ClientPageInstance entries are processed; anything
										// else in the list is skipped.
										ClientPageInstance pageDescToAdd = (object)PagesToAdd.Item(i) as ClientPageInstance;
										if (null != pageDescToAdd)
										{
											// create the new page
											DockPage page = null;
										
											TraceTopics.UserSettings.note("Creating new page with description of '{}'", pageDescToAdd.ClientPageDescription.Description );
											ClientDockArea.ClientPageSupport.CreateDockPage( pageDescToAdd.ClientPageDescription, out page );
										
											if (null != page)
											{
												referenceDockZone.AddPage(page);
												bPageWasAdded = true;
												bSavedSettings = true;
										
												// Add this to the pagesAdded
												m_pagesAdded.Add( pageDescToAdd.ClientPageDescription );
											}
											else
											{
												TraceTopics.UserSettings.error("Unable to create page with description '{}'.  Removing from list.", pageDescToAdd.PageDelimitedIdentifier);

												// remove it from the list of pages to add
												PagesToAdd.RemoveAt( i );
											
												// Give the user a hint
												Cursor oldCursor = this.Cursor;
												// The hourglass is active, so the default cursor is
												// shown while the message box is up and the old
												// cursor is restored after it.
												this.Cursor = Cursors.Default;
												PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("UNABLE_TO_CREATE_PAGE_TO_ADD"), pageDescToAdd.ClientPageDescription.Label ), SettingsMain.MessageBoxTitle);
												this.Cursor = oldCursor;
											}
										}
									}
						
									// Set focus to the new page
									if( bPageWasAdded )
									{
										// Focuses the docking panel and activates the zone's last
										// item, at index count - 1.
										int count = referenceDockZone.GetDockZoneItemCount();
										if( count > 0 )
										{
											TraceTopics.UserSettings.verbose("Setting focus to item {} in the ClientDockZoneTabControl", count );
											referenceDockZone.DockingPanel.Focus();
											referenceDockZone.ActivateDockZoneItem( count - 1 );
										}
									}
								}
								else
								{
									TraceTopics.UserSettings.verbose("No new client pages to add.");
								}
							}
							else if( PagesToAdd != null && PagesToAdd.Count > 0 )
							{
								TraceTopics.UserSettings.error("Unable to find docking zone in DotNetClientDockArea.  We are not able to add the new client pages since no ClientDockZone could be found.");
								PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Localization.LoadString("UNABLE_TO_FIND_PAGE_DOCK_ZONE"), SettingsMain.MessageBoxTitle );
							}

							if(PagesToRemove != null && PagesToRemove.Count > 0 )
							{
								TraceTopics.UserSettings.note("Processing {} page descriptions for page removal", PagesToRemove.Count);
								// Each description is removed from this dock area. A zero count
								// only means the area held no such page. A nonzero count also
								// drops the description from m_pagesAdded and marks settings as
								// changed.
								for( int i = 0; i < PagesToRemove.Count; i++ )
								{
									// This method can handle not being able to find the corresponding dock zone items
									if( cda.RemoveDockZoneItemsForTag( PagesToRemove.Item( i ), true ) == 0 )
										TraceTopics.UserSettings.note("There were no pages with the description '{}' to remove from the client dock area.", PagesToRemove.Item(i).Description);
									else
									{
										// Remove the local copy also
										m_pagesAdded.Remove( PagesToRemove.Item( i ) );

										// Flag that the settings changed
										bSavedSettings = true;
									}
								}
							}

						}
						catch(Exception e)
						{
							TraceTopics.UserSettings.exception(e, "Exception caught in client page add / removal in ProcessAddRemovePages.");
						}
						finally
						{
							if( cda != null )
								cda.Refresh();
						}
					}

					// Save the settings if we made any changes
					if( bSavedSettings )
					{
						TraceTopics.UserSettings.status("Pages changed.  Save the settings.");

						// Save the settings for the first dock area - it handles saving settings 
						// for all the dock areas.
						if (cdaarr.Count>0) 
						{
							// Settings are saved through the first dock area only, and only when
							// at least one page was added or removed.
							cdaarr.Item(0).SaveSettings();
						}
					}

					// Cleanup the arrays
					//
					TraceTopics.UserSettings.verbose("Cleaning up arrays with pages to add / remove entries.");
					// When called from Apply or OK these are the pending-change fields, so this
					// also resets what UpdateUI sees.
					if( PagesToAdd != null )
					{
						PagesToAdd.Clear();
					}
					if( PagesToRemove != null )
					{
						PagesToRemove.Clear();
					}

					// Now update the display lists of pages loaded and pages already in dock zone
					//
					UpdateLoadedPages();
			
					// Update the display now that the checklist of pages has been refreshed
					//
					TraceTopics.UserSettings.verbose("Updating user interface");
					PopulatePagesForCategory();
				
					UpdateUI();
				}
			}
		}

		/// <summary>
		/// The OK button's DialogResult closes the dialog once this handler has applied the pending
		/// changes.
		/// </summary>
		private void ok_Click(object sender, System.EventArgs e)
		{
		    
			ProcessAddRemovePages();
		}

		/// <summary>
		/// Nothing is applied on Cancel; the pending lists are simply left unapplied when the
		/// dialog closes.
		/// </summary>
		private void cancel_Click(object sender, System.EventArgs e)
		{
		}

		private void pages_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateCategoryPageButtons();
		}

		/// <summary>
		/// The page manager runs its own create dialog. A failure there shows a message and leaves
		/// newPage null. On success the snapshots are reloaded. Each list item whose Tag is a
		/// PageDescription equal to the new page's description is selected and scrolled into view,
		/// and every other item is deselected. The new page is not checked or added.
		/// </summary>
		private void categoryCreateClientPage_Click(object sender, EventArgs e)
		{
			using( TraceTopics.UserSettings.scope("categoryCreateClientPage_Click"))
			{
				try
				{
					if( CanClientPagesBeCreatedForSelectedCategory )
					{
						IConfigClientPageCategoryInfo2 cat = CurrentSelectedCategory;
						if( cat != null )
						{
							IConfigClientPageInfo2 newPage = null;
							try
							{
								TraceTopics.UserSettings.status("Calling page manager's RunCategoryClientPageCreateDialog method to let the user create a new category page in the category '{}'", cat.CategoryIdentifier);
								newPage = this.SelectedCategoryPageManager.RunCategoryClientPageCreateDialog( this, cat );
								TraceTopics.UserSettings.status("RunCategoryClientPageCreateDialog returned a {}null page to select.", newPage != null ? "non-" : "" );
							}
							catch(Exception e1)
							{
								TraceTopics.UserSettings.exception(e1, "Exception caught running the create dialog!");
								PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Localization.LoadString("CREATE_DIALOG_FAILURE"), SettingsMain.MessageBoxTitle); 
							}

							if( newPage != null )
							{
								// First update all the internal lists
								TraceTopics.UserSettings.status("Updating the list of loaded pages.");
								UpdateLoadedPages();

								// Now select the newly created page
								TraceTopics.UserSettings.status("The page we're going to select if it's in the list is '{}'", newPage.ClientPageDescription.ToString() );
								foreach( ListViewItem lvi in pages.Items )
								{
									PageDescription descToEval = lvi.Tag as PageDescription;
									if( descToEval != null )
									{
										lvi.Selected = descToEval.Equals( newPage.ClientPageDescription );
										if( lvi.Selected )
										{
											TraceTopics.UserSettings.status("Page was found.  Making sure it's visible to the user.  It will be up to them to check the checkbox and add it to the client.");
											lvi.EnsureVisible();
										}
									}
									else
										lvi.Selected = false;
								}

							}
						}
					}
					else
					{
						// Shown without an owner window, unlike the other messages in this dialog.
						PELMEDEX.Windows.Forms.LocalizedMessageBox.Show( Localization.LoadString("SELECTED_CATEGORY_DOES_NOT_ALLOW_PAGE_CREATION"), Config.SettingsMain.MessageBoxTitle );
					}
				}
				catch(Exception ex)
				{
					TraceTopics.UserSettings.exception(ex, "Exception caught trying to add new client page");
				}
			}
		}

		/// <summary>
		/// After the manager confirms the delete, matching page instances are removed from the
		/// category, walking backwards so deletions do not skip entries. The page is taken out of
		/// both pending lists. The list is rebuilt only for categories that are neither containers
		/// nor internal. Finally any copies displayed in the dock areas are removed through
		/// ProcessAddRemovePage.
		/// </summary>
		private void categoryDeleteClientPage_Click(object sender, EventArgs e)
		{
			using( TraceTopics.UserSettings.scope("categoryDeleteClientPage_Click") )
			{
				try
				{
					if( CanSelectedClientPageBeDeleted )
					{
						IConfigClientPageCategoryInfo2 cat = CurrentSelectedCategory;
						if( cat != null )
						{
							IConfigClientPageInfo2 page = SelectedClientPage;
							if( page != null )
							{
								ICategoryClientPageManager clientPageManager = SelectedCategoryPageManager;
								if( clientPageManager != null )
								{
									PageDescription pageToRemove = new PageDescription( page.ClientPageDescription );
								
									bool bPageDeleted = false;
									try
									{
										TraceTopics.UserSettings.status("Calling page manager's RunCategoryClientPageDelete method to run delete for page '{}'", page.ClientPageDescription );
										bPageDeleted = clientPageManager.RunCategoryClientPageDelete( this, cat, page );
										TraceTopics.UserSettings.status("RunCategoryClientPageDelete returned {}", bPageDeleted );
									}
									catch(Exception e1)
									{
										TraceTopics.UserSettings.exception(e1, "Exception caught running the delete dialog!");
										PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Localization.LoadString("DELETE_DIALOG_FAILURE"), SettingsMain.MessageBoxTitle); 
									}

									if( bPageDeleted )
									{
										TraceTopics.UserSettings.status("Processing Interaction Client's part of the delete (i.e. remove any client pages in the main client window and remove page from registration manager's internal lists.");
                                       
                                        // Delete the page
										IConfigClientPageInfo2ArrayList catPages = cat.CategoryClientPages;
										if( catPages != null )
										{
											for(int i = catPages.Count - 1; i >= 0; i--)
											{
												if( catPages.Item(i).ClientPageDescription.Equals(page.ClientPageDescription) )
												{

													TraceTopics.UserSettings.status("Deleting page instance from client page category '{}'", cat.CategoryLabel);
													cat.DeleteClientPage( catPages.Item( i ) );
												}
											}
										}

										// Cleanup add/remove page arrays if page is in it
										m_pagesToAdd.Remove( page.ClientPageDescription );
										m_pagesToRemove.Remove( page.ClientPageDescription );

										// Repopulate the pages on the UI
										if( (!cat.IsContainerCategory) && (!cat.IsInternal) )
										{
											TraceTopics.UserSettings.status("Repopulating pages on dialog for category.");
											PopulatePagesForCategory();
										}

										// Remove any client page instances in the UI
										TraceTopics.UserSettings.status("Removing any pages from the client's main window if the user has any already displayed.");
										ProcessAddRemovePage( null, page.ClientPageDescription );

									}
								}
							}
						}
					}
					else
					{
						PELMEDEX.Windows.Forms.LocalizedMessageBox.Show( Localization.LoadString("PAGE_CANNOT_BE_DELETED"), Config.SettingsMain.MessageBoxTitle );
					}
				}
				catch(Exception ex)
				{
					TraceTopics.UserSettings.exception(ex, "Exception caught attempting to delete client page.");
				}
			}
		}

		/// <summary>
		/// The original description is copied before the edit dialog runs, so dock zone items can
		/// still be matched by their old identity. On success the registration manager gets the new
		/// description, the snapshots and list are rebuilt, and open pages in every dock area are
		/// re-tagged.
		/// </summary>
		private void categoryEditClientPage_Click(object sender, EventArgs e)
		{
			using( TraceTopics.UserSettings.scope("categoryEditClientPage_Click") )
			{
				try
				{
					if( CanSelectedClientPageBeEdited )
					{
						IConfigClientPageInfo2 page = SelectedClientPage;
						if( page != null )
						{
							ICategoryClientPageManager clientPageManager = SelectedCategoryPageManager;
							if( clientPageManager != null )
							{
								// Get a copy of the description to be able reference later on in processing the edit.
								PageDescription origDescription = new PageDescription( page.ClientPageDescription );

								// This is where we'll save the modified page description (if the 
								// user modifies it at all).
								PageDescription newDescription = null;

								bool bPageEdited = false;
								try
								{
									TraceTopics.UserSettings.status("Calling page manager's RunCategoryClientPageEditDialog method to run edit dialog for page '{}'", page.ClientPageDescription);
									bPageEdited = clientPageManager.RunCategoryClientPageEditDialog( this, CurrentSelectedCategory, page, out newDescription );
									TraceTopics.UserSettings.status("RunCategoryClientPageEditDialog returned {}", bPageEdited);
								}
								catch(Exception e1)
								{
									TraceTopics.UserSettings.exception(e1, "Exception caught running the edit dialog!");
									PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(this, Localization.LoadString("EDIT_DIALOG_FAILURE"), SettingsMain.MessageBoxTitle ); 
								}

								if( bPageEdited )
								{
									TraceTopics.UserSettings.status("User accepted updates.  Page manager should have applied any local edits it needs to.  Now we will finish up the processing.");
									
									// Tell the registration manager to update its information based on the new page info.
									m_regMan.UpdateClientPageDescription( page, newDescription );

									TraceTopics.UserSettings.status("Updating the list of loaded pages.");
									UpdateLoadedPages();

									PopulatePagesForCategory();

									// Now send the update to the client for all active client page instances
									TraceTopics.UserSettings.status("Now sending the update out to existing client pages.");
									ProcessPageDescriptionUpdate( origDescription, newDescription );
								}
							}
						}
					}
					else
					{
						PELMEDEX.Windows.Forms.LocalizedMessageBox.Show( Localization.LoadString("PAGE_CANNOT_BE_EDITED"), Config.SettingsMain.MessageBoxTitle );
					}
				}
				catch(Exception ex)
				{
					TraceTopics.UserSettings.exception(ex, "Exception caught attempting to delete client page.");
				}
			}
		}

		private delegate void CategoryContentsChangedDelegate( DataHelper.RegistrationManager.ContentsAction Action, PageDescription ClientPage, IConfigClientPageCategoryInfo2 ClientPageCategory );
		/// <summary>
		/// May be raised from another thread. In that case the call is posted back to the UI thread
		/// with BeginInvoke and returns at once. A deleted page that was queued for adding is
		/// dropped from the queue and the user is told. The list is rebuilt when the changed
		/// category has the same identifier as the selected one; this comparison is case-sensitive,
		/// unlike TreeNodeIsCategory.
		/// </summary>
		private void m_regMan_CategoryContentsChanged(DataHelper.RegistrationManager.ContentsAction Action, PageDescription ClientPage, IConfigClientPageCategoryInfo2 ClientPageCategory)
		{
			if( this.InvokeRequired )
			{
				CategoryContentsChangedDelegate ccd = new CategoryContentsChangedDelegate( m_regMan_CategoryContentsChanged );
				this.BeginInvoke( ccd, new object[]{ Action, ClientPage, ClientPageCategory } );
			}
			else
			{
				using( TraceTopics.UserSettings.scope("m_regMan_CategoryContentsChanged") )
				{
					try
					{
						TraceTopics.UserSettings.status("Action={}, ClientPage='{}', Category='{}'", Action.ToString(), ClientPage.Description, ClientPageCategory.CategoryIdentifier);
                        
						if( Action == DataHelper.RegistrationManager.ContentsAction.ACTION_CLIENT_PAGE_DELETED )
						{
							TraceTopics.UserSettings.status("Checking to see if page is in user's to be added list.");
							if( m_pagesToAdd.Contains( ClientPage ) )
							{
								TraceTopics.UserSettings.status("Page is in to be added list.  It cannot when it has been deleted so we're gong to inform the user of that.");
								PELMEDEX.Windows.Forms.LocalizedMessageBox.Show( this, string.Format(Localization.LoadString("PAGE_SLATED_TO_BE_ADDED_REMOVED"), ClientPage.Label), SettingsMain.MessageBoxTitle );
								m_pagesToAdd.Remove( ClientPage );
							}
						}

						IConfigClientPageCategoryInfo2 selectedCategory = CurrentSelectedCategory;
						if( selectedCategory != null )
						{
							TraceTopics.UserSettings.status("The currently selected category on the dialog is '{}'", selectedCategory.CategoryIdentifier);
							if( selectedCategory.CategoryIdentifier == ClientPageCategory.CategoryIdentifier )
							{
								TraceTopics.UserSettings.status("The update was in the currently selected category.  Time to refresh the contents.");
								PopulatePagesForCategory();
							}
						}
					}
					catch(Exception e)
					{
						TraceTopics.UserSettings.exception(e, "Unable to update client page dialog fo underlying category contents change.");
					}
				}
			}
		}
		#endregion

		#region IConnManagerCallback Members

		/// <summary>
		/// All four connection callbacks do the same thing: re-evaluate the create, edit and delete
		/// buttons.
		/// </summary>
		public void NewConn()
		{
			this.UpdateCategoryPageButtons();
		}

		public void ConnKilled()
		{
			this.UpdateCategoryPageButtons();
		}

		public void ConnDown()
		{
			this.UpdateCategoryPageButtons();
		}

		public void ConnUp()
		{
			this.UpdateCategoryPageButtons();
		}

		#endregion
	}
}
