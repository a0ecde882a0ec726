/*
 * A two-list WinForms control for choosing folders. The left list shows the available folders and
 * the right list shows the chosen folders in the order the user sets. Initialize stores both
 * collections, and PopulateToUI fills the lists so that folders already chosen do not appear on
 * the left. Buttons and double-clicks move one item between the lists or within the right list.
 * After each move, UpdateUIAndData hands the right list back to m_selectedFolders, refreshes the
 * buttons and path label, and raises SelectedFoldersChanged. Call Initialize before any move,
 * because the moves work on m_selectedFolders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Outlook9;
using i3 = System.Runtime.InteropServices;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
	/// <summary>
	/// Used for selecting the folders that you want to search for contacts.
	/// </summary>
	public class FolderPicker : UserControl
	{
		#region Fields

		private System.Windows.Forms.Label labelAvailable;
		private System.Windows.Forms.Button moveLeft;
		private System.Windows.Forms.Button moveRight;
		private System.Windows.Forms.ListBox availableContactFolders;
		private System.Windows.Forms.Label labelSelected;
		private System.Windows.Forms.ListBox selectedContactFolders;
		private System.Windows.Forms.Button moveDown;
		private System.Windows.Forms.Button moveUp;
		/// <summary>
		/// This stays null unless designer code assigns it, so Dispose checks it before disposing.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// This is the collection given to Initialize, or an empty one. PopulateToUI reads it, but
		/// moving items between the lists never changes it.
		/// </summary>
		private MAPIFolderWrapperArrayList m_availableFolders;
		private System.Windows.Forms.Panel panelFolderInfo;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.Label folderPath;
		private System.Windows.Forms.Label folderPathStatic;
		/// <summary>
		/// After every move, UpdateUIAndData passes the right-hand list box to this collection, so
		/// its order follows the order the user arranged.
		/// </summary>
		private MAPIFolderWrapperArrayList m_selectedFolders;

		#endregion

		#region Initialization

		/// <summary>
		/// Constructor.
		/// </summary>
		public FolderPicker()
		{
			InitializeComponent();

			// The double-click handlers are wired here, outside the designer code. Double-clicking
			// an item moves it to the other list.
			this.availableContactFolders.DoubleClick += new EventHandler(availableContactFolders_DoubleClick);
			this.selectedContactFolders.DoubleClick += new EventHandler(selectedContactFolders_DoubleClick);
		}

		/// <summary>
		/// Initializes the FolderPicker control with the folders that the picker should allow the user
		/// to choose from, and contains fitlers indicating folders which have already been selected by the
		/// user for searching.
		/// </summary>
		/// <param name="AvailableFolders">The available folders to show in the picker.</param>
		/// <param name="SelectedFolders">The previously selected folders.  Those contained within the
		/// available folders are not shown on the available side.</param>
		/// <returns>True if successful, False if not.</returns>
		public bool Initialize(MAPIFolderWrapperArrayList AvailableFolders,
							   MAPIFolderWrapperArrayList SelectedFolders)
		{
			using (ScopeTrace scope = TraceTopics.ContactPopOutlookPlugin.scope("FolderPicker.Initialize"))
			{
				bool bRetVal = true;
				try
				{
					// Null arguments are replaced with empty collections so that PopulateToUI and
					// later moves can enumerate them without null checks.
					if (AvailableFolders == null)
					{
						this.m_availableFolders = new MAPIFolderWrapperArrayList();
					}
					else
					{
						this.m_availableFolders = AvailableFolders;
					}

					if (SelectedFolders == null)
					{
						this.m_selectedFolders = new MAPIFolderWrapperArrayList();					
					}
					else
					{
						this.m_selectedFolders = SelectedFolders;
					}

					// Flip those available folders which match the selected folders
					// to the appropriate side.					
					this.PopulateToUI();
				}
				catch (Exception e)
				{
					// Failures are logged and reported through the false return value instead of
					// being thrown to the caller.
					TraceTopics.ContactPopOutlookPlugin.exception(e,
						"Unable to initialize MAPI folder picker control.");

					bRetVal = false;
				}
				TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", bRetVal);
				return bRetVal;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// This returns null when nothing in the right list is selected, or when the selected item
		/// is not a MAPIFolderWrapper, because of the `as` cast.
		/// </summary>
		public MAPIFolderWrapper SelectedListSelectedItem
		{
			get { return this.selectedContactFolders.SelectedItem as MAPIFolderWrapper; }
		}

		public MAPIFolderWrapper AvailableListSelectedItem
		{
			get { return this.availableContactFolders.SelectedItem as MAPIFolderWrapper; }
		}

		/// <summary>
		/// The folders the the user has chosen as the ones that he
		/// desires the plugin to use when popping.
		/// </summary>
		public MAPIFolderWrapperArrayList SelectedFolders
		{
			get { return m_selectedFolders; }
		}

		/// <summary>
		/// XML representation of the folders selected by the user for popping using the
		/// the PELMEDEX Outlook plugin.
		/// </summary>
		public string SelectedFoldersXML
		{
			get
			{
				// This stays the empty string until Initialize has assigned m_selectedFolders.
				string sRetVal = string.Empty;

				if (this.m_selectedFolders != null)
				{
					sRetVal = this.m_selectedFolders.GetXmlStr();
				}

				return sRetVal;
			}
		}

		public MAPIFolderWrapperArrayList AvailableFolders
		{
			get { return m_availableFolders; }
		}

		#endregion

		#region IDiposable Implementation

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderPicker));
			this.labelAvailable = new System.Windows.Forms.Label();
			this.moveLeft = new System.Windows.Forms.Button();
			this.moveRight = new System.Windows.Forms.Button();
			this.availableContactFolders = new System.Windows.Forms.ListBox();
			this.labelSelected = new System.Windows.Forms.Label();
			this.selectedContactFolders = new System.Windows.Forms.ListBox();
			this.moveDown = new System.Windows.Forms.Button();
			this.moveUp = new System.Windows.Forms.Button();
			this.panelFolderInfo = new System.Windows.Forms.Panel();
			this.folderPath = new System.Windows.Forms.Label();
			this.folderPathStatic = new System.Windows.Forms.Label();
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelFolderInfo.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelAvailable
			// 
			resources.ApplyResources(this.labelAvailable, "labelAvailable");
			this.labelAvailable.Name = "labelAvailable";
			// 
			// moveLeft
			// 
			resources.ApplyResources(this.moveLeft, "moveLeft");
			this.moveLeft.Name = "moveLeft";
			this.moveLeft.Click += new System.EventHandler(this.moveLeft_Click);
			// 
			// moveRight
			// 
			resources.ApplyResources(this.moveRight, "moveRight");
			this.moveRight.Name = "moveRight";
			this.moveRight.Click += new System.EventHandler(this.moveRight_Click);
			// 
			// availableContactFolders
			// 
			resources.ApplyResources(this.availableContactFolders, "availableContactFolders");
			this.availableContactFolders.Name = "availableContactFolders";
			this.availableContactFolders.Sorted = true;
			this.availableContactFolders.SelectedIndexChanged += new System.EventHandler(this.availableContactFolders_SelectedIndexChanged);
			// 
			// labelSelected
			// 
			resources.ApplyResources(this.labelSelected, "labelSelected");
			this.labelSelected.Name = "labelSelected";
			// 
			// selectedContactFolders
			// 
			resources.ApplyResources(this.selectedContactFolders, "selectedContactFolders");
			this.selectedContactFolders.Name = "selectedContactFolders";
			this.selectedContactFolders.SelectedIndexChanged += new System.EventHandler(this.selectedContactFolders_SelectedIndexChanged);
			// 
			// moveDown
			// 
			resources.ApplyResources(this.moveDown, "moveDown");
			this.moveDown.Name = "moveDown";
			this.moveDown.Click += new System.EventHandler(this.moveDown_Click);
			// 
			// moveUp
			// 
			resources.ApplyResources(this.moveUp, "moveUp");
			this.moveUp.Name = "moveUp";
			this.moveUp.Click += new System.EventHandler(this.moveUp_Click);
			// 
			// panelFolderInfo
			// 
			this.panelFolderInfo.Controls.Add(this.folderPath);
			this.panelFolderInfo.Controls.Add(this.folderPathStatic);
			resources.ApplyResources(this.panelFolderInfo, "panelFolderInfo");
			this.panelFolderInfo.Name = "panelFolderInfo";
			// 
			// folderPath
			// 
			resources.ApplyResources(this.folderPath, "folderPath");
			this.folderPath.Name = "folderPath";
			// 
			// folderPathStatic
			// 
			resources.ApplyResources(this.folderPathStatic, "folderPathStatic");
			this.folderPathStatic.Name = "folderPathStatic";
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.selectedContactFolders);
			this.panelMain.Controls.Add(this.labelAvailable);
			this.panelMain.Controls.Add(this.availableContactFolders);
			this.panelMain.Controls.Add(this.labelSelected);
			this.panelMain.Controls.Add(this.moveRight);
			this.panelMain.Controls.Add(this.moveLeft);
			this.panelMain.Controls.Add(this.moveDown);
			this.panelMain.Controls.Add(this.moveUp);
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Name = "panelMain";
			// 
			// FolderPicker
			// 
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panelFolderInfo);
			this.Name = "FolderPicker";
			resources.ApplyResources(this, "$this");
			this.panelFolderInfo.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Helper Methods - MoveLeft()

		/// <summary>
		/// This moves the item selected in the right list back to the left list and does nothing
		/// when no item is selected. The left list is Sorted, so the item lands in sorted position
		/// rather than at the end. It is then reselected, the data is synced, the change event
		/// fires and focus follows the item.
		/// </summary>
		private void MoveLeft()
		{
			PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.MAPIFolderWrapper selectedFolder =
				this.SelectedListSelectedItem;

			if (selectedFolder != null)
			{
				this.selectedContactFolders.Items.Remove(selectedFolder);
				this.availableContactFolders.Items.Add(selectedFolder);
				this.availableContactFolders.SelectedItem = selectedFolder;
				this.UpdateUIAndData(true);
				this.availableContactFolders.Focus();
			}
		}

		private void moveLeft_Click(object sender, EventArgs e)
		{
			this.MoveLeft();
		}

		#endregion

		#region Helper Methods - MoveRight()

		/// <summary>
		/// This moves the item selected in the left list into the right list. The right list is not
		/// sorted, so a newly chosen folder always goes to the bottom of the user's order.
		/// </summary>
		private void MoveRight()
		{
			PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.MAPIFolderWrapper selectedFolder =
				this.AvailableListSelectedItem;

			if (selectedFolder != null)
			{
				this.availableContactFolders.Items.Remove(selectedFolder);
				this.selectedContactFolders.Items.Add(selectedFolder);
				this.selectedContactFolders.SelectedItem = selectedFolder;
				this.UpdateUIAndData(true);
				this.selectedContactFolders.Focus();
			}
		}

		private void moveRight_Click(object sender, EventArgs e)
		{
			this.MoveRight();
		}

		#endregion

		#region Helper Methods - Up/Down

		/// <summary>
		/// For example, with [A,B,C] and B selected at index 1, RemoveAt(1) leaves [A,C] and
		/// Insert(0,B) gives [B,A,C]. B is reselected at index 0, so UpdateUI then disables Up.
		/// </summary>
		private void moveUp_Click(object sender, EventArgs e)
		{
			int iIndex = this.selectedContactFolders.SelectedIndex;

			// we're only enabled if we aren't the top object.
			if (iIndex >= 1)
			{
				PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.MAPIFolderWrapper selectedFolder =
					this.SelectedListSelectedItem;
				
				if (selectedFolder != null)
				{		
					this.selectedContactFolders.Items.RemoveAt(iIndex);
					this.selectedContactFolders.Items.Insert(iIndex - 1, selectedFolder);
					this.selectedContactFolders.SelectedItem = selectedFolder;
					this.UpdateUIAndData(true);				
				}
			}		
		}

		/// <summary>
		/// The selection must exist and must not be last. For example, with [A,B,C] and index 1,
		/// RemoveAt(1) then Insert(2,B) gives [A,C,B].
		/// </summary>
		private void moveDown_Click(object sender, EventArgs e)
		{
			int iIndex = this.selectedContactFolders.SelectedIndex;

			// we're only enabled if we aren't the bottom item.
			if ((iIndex != -1) &&
				(iIndex < this.selectedContactFolders.Items.Count - 1))
			{
				PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop.MAPIFolderWrapper selectedFolder =
					this.SelectedListSelectedItem;

				if (selectedFolder != null)
				{
					this.selectedContactFolders.Items.RemoveAt(iIndex);
					this.selectedContactFolders.Items.Insert(iIndex + 1, selectedFolder);
					this.selectedContactFolders.SelectedItem = selectedFolder;
					this.UpdateUIAndData(true);				
				}
			}
		}

		#endregion

		#region SelectedFolderChanged Event Handling Code

		/// <summary>
		/// Updates the underlying data structures and the UI, and optionally
		/// triggers firing of the SelectedFoldersChangedEvent.
		/// </summary>
		/// <param name="FireSelectedFoldersChangedEvent"></param>
		private void UpdateUIAndData(bool FireSelectedFoldersChangedEvent)
		{
			// The order matters here: the collection is synced from the right list first, so both
			// the refreshed UI and any event subscriber see the new folder order. Every move and
			// reorder passes true.
			using (ScopeTrace scope = TraceTopics.ContactPopOutlookPlugin.scope("FolderPicker.UpdateUIAndData"))
			{
				try
				{
					this.m_selectedFolders.PopulateFromListBox(this.selectedContactFolders);
					this.UpdateUI();

					if (FireSelectedFoldersChangedEvent)
					{
						if (this.SelectedFoldersChanged != null)
						{
							// A subscriber that throws is logged with its own message. The list
							// and collection changes already made stay in place.
							try
							{
								this.SelectedFoldersChanged();
							}
							catch (Exception e)
							{
								TraceTopics.ContactPopOutlookPlugin.exception(e,
									"Exception caught when firing SelectedFoldersChanged event.");
							}
						}
					}	
				}
				catch (Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e, "Exception caught in UpdateUIAndData");
				}
			}
		}

		/// <summary>
		/// The event carries no arguments, so subscribers read SelectedFolders or
		/// SelectedFoldersXML to get the new state.
		/// </summary>
		public delegate void SelectedFoldersChangedDelegate();

		public event SelectedFoldersChangedDelegate SelectedFoldersChanged;

		#endregion

		#region Helper Methods - Event Handlers

		/// <summary>
		/// Clearing the other list's selection means only one list keeps a selection, so the path
		/// label describes one folder. Clearing raises the other list's handler, which finds no
		/// selection and only refreshes the UI.
		/// </summary>
		private void availableContactFolders_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Make sure we arent selecting from two listboxes... :-)
			if (this.availableContactFolders.SelectedItem != null)
			{
				this.selectedContactFolders.SelectedItem = null;
			}

			this.UpdateUI();
		}

		private void selectedContactFolders_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Make sure we arent selecting from two listboxes... :-)
			if (this.selectedContactFolders.SelectedItem != null)
			{
				this.availableContactFolders.SelectedItem = null;
			}

			this.UpdateUI();
		}

		private void availableContactFolders_DoubleClick(object sender, EventArgs e)
		{
			this.MoveRight();
		}

		private void selectedContactFolders_DoubleClick(object sender, EventArgs e)
		{
			this.MoveLeft();
		}		

		#endregion
	
		#region UI Code

		/// <summary>
		/// Button states come from the current selection. For example, with three chosen folders
		/// and index 2 selected in the right list, Left and Up are enabled, Down is disabled, and
		/// Right is disabled because the left list was cleared.
		/// </summary>
		private void UpdateUI()
		{
			using (ScopeTrace scope = TraceTopics.ContactPopOutlookPlugin.scope("FolderPicker.UpdateUI"))
			{
				try
				{
					moveLeft.Enabled =
						!(this.selectedContactFolders.SelectedIndex == -1);

					moveRight.Enabled =
						!(this.availableContactFolders.SelectedIndex == -1);

					moveUp.Enabled =
						(this.selectedContactFolders.SelectedIndex >= 1);

					moveDown.Enabled =
						(this.selectedContactFolders.SelectedIndex != -1) &&
						(this.selectedContactFolders.SelectedIndex < this.selectedContactFolders.Items.Count - 1);

					// Get the selected folder from both lists
					MAPIFolderWrapper selectedFolder = (MAPIFolderWrapper)this.selectedContactFolders.SelectedItem;
					// The right list's selection wins. The left list is consulted only when
					// nothing on the right is selected.
					if(selectedFolder == null)
						selectedFolder = (MAPIFolderWrapper)this.availableContactFolders.SelectedItem;

					// A missing or empty resource falls back to the built-in "{0} : {1}" format.
					// ResourceManager.GetString returns null for an unknown ID.
					string sFolderPathFormat = Localization.LoadString("FOLDER_PATH_STRING");
					if((sFolderPathFormat == null) || (sFolderPathFormat.Length == 0))
						sFolderPathFormat = "{0} : {1}";

					string strFolderPath = string.Empty;
					try 
					{
						if (selectedFolder != null)
						{
							Outlook9.MAPIFolder curFolder = selectedFolder.Folder;
							bool first = true;

							// The loop walks up through the parents, putting each parent's name in
							// front. For example, "Contacts" becomes "Mailbox : Contacts" once its
							// parent "Mailbox" is reached. It stops when a Parent is not a
							// MAPIFolder, because the `as` cast then yields null.
							while (curFolder != null)
							{
								if(strFolderPath.Length > 0)
									strFolderPath = string.Format(sFolderPathFormat, curFolder.Name, strFolderPath);
								else
									strFolderPath = curFolder.Name;

								// release the object if it is a COM object
								Outlook9.MAPIFolder parent = curFolder.Parent as Outlook9.MAPIFolder;
								// The first folder comes from the wrapper and is never released
								// here. Only the ancestor folders fetched during this walk are
								// passed to ReleaseComObject.
								if (first)
								{
									first = false;
								}
								else
								{
									if (System.Runtime.InteropServices.Marshal.IsComObject(curFolder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(curFolder);
								}
								curFolder = parent as Outlook9.MAPIFolder;
							}
						}
					}
					catch (Exception ex) 
					{
						TraceTopics.ContactPopOutlookPlugin.exception(ex,
							"Exception caught trying to build the folder path string.");
						// If the walk throws, the label shows a localized message in place of a
						// partial path.
						strFolderPath = Localization.LoadString("UNABLE_TO_BUILD_FOLDER_PATH");
					}
					this.folderPath.Text = strFolderPath;
				}
				catch (Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e,
						"Exception caught updating the user interface on the Outlook Contact Pop configuration page.");
				}
			}
		}

		/// <summary>
		/// Final responsibility: Populate the actual values
		/// in the UI.
		/// </summary>
		private void PopulateToUI()
		{
			// This rebuilds both lists from scratch. Any folder that m_selectedFolders contains is
			// left out of the left list, and the right list takes the selected collection in its
			// own order.
			using (ScopeTrace scope = TraceTopics.ContactPopOutlookPlugin.scope("FolderPicker.PopulateToUI"))
			{
				try
				{
					// Reset our lists
					this.availableContactFolders.Items.Clear();
					this.selectedContactFolders.Items.Clear();

					// Process all folders in the Available Folders list, and move those
					// which are also in the selected folders list to the right side.					
					foreach (MAPIFolderWrapper folderHolderAvailable in this.m_availableFolders)
					{
						// When the check is true, the folder is deliberately skipped, because the
						// second loop adds it to the right list instead.
						if (this.m_selectedFolders != null &&
							this.m_selectedFolders.Contains(folderHolderAvailable))
						{
							// If the selected list contains a folder, don't add it up
							// here.						
						}
						else
						{
							// otherwise, just add it to the lhs list.
							this.availableContactFolders.Items.Add(folderHolderAvailable);
						}
					}

					// Process all folders in the Selected folder list, moving them over to the
					// rhs
					foreach (MAPIFolderWrapper folderHolderSelected in this.m_selectedFolders)
					{
						this.selectedContactFolders.Items.Add(folderHolderSelected);
					}
				}
				catch (Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e,
						"Exception caught populating folder to config page UI elements.");
				}
				finally
				{
					// Running this in finally keeps the button states and the path label
					// consistent with whatever was filled into the lists, even when filling fails
					// partway.
					this.UpdateUI();
				}
			}
		}

		private bool UpdateSelectedXML()
		{
			return m_selectedFolders.PopulateFromListBox(this.selectedContactFolders);
		}
		#endregion
	}
}
