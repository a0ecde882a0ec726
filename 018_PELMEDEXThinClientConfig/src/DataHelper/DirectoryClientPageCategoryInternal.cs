using System;
using System.Drawing;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.Windows.Forms;


namespace PELMEDEX.ThinClient.Config.DataHelper
{
	/// <summary>
	/// Internal page category that holds the directories of one directory
	/// category type and reports when those directories are added, changed
	/// or removed.
	/// </summary>
	internal class DirectoryClientPageCategoryInternal : ClientPageCategoryInternal, IDirectoriesCallback, IDisposable
	{
		/// <summary>
		/// Starts as Unknown and is set once by Initialize; the callbacks compare its ToString()
		/// against a page's CategoryEx, so it must match the DirType.ToString() passed to the base
		/// constructor.
		/// </summary>
		private DirectoryCategoryType m_dirType = default(DirectoryCategoryType);

		#region DirectoryContentsChanged event
		/// <summary>
		/// DirectoryContentsChanged event.
		/// </summary>
		public event RegistrationManager.CategoryContentsChangedDelegate DirectoryContentsChanged;
		#endregion

		/// <summary>
		/// Initializes a new instance of the DirectoryClientPageCategoryInternal class
		/// </summary>
		/// <param name="RegMan"></param>
		/// <param name="DirType">The type of directory category this is for.  Will be used when calling back to various methods to determine what directories are being reported.</param>
		/// <param name="IsInternal"></param>
		/// <param name="RegisteringAssemblyName">The identifier of the assembly that's registering this category.</param>
		/// <param name="CategoryID">Category identifier for the category.</param>
		/// <param name="CategoryLabelResourceID">The label of the category in the assembly's string resources.</param>
		/// <param name="CategoryLabelDefault">The default label of the catgory.</param>
		/// <param name="IsContainerCategory">True if the category contains a single item and can be sent onto the settings editor or some other dialog to edit that single item.</param> 
		public DirectoryClientPageCategoryInternal(RegistrationManager RegMan, 
			DirectoryCategoryType DirType, 
			bool IsInternal, 
			string RegisteringAssemblyName, 
			string CategoryID, 
			string CategoryLabelResourceID, 
			string CategoryLabelDefault, 
			bool IsContainerCategory)  : base(RegMan, IsInternal, RegisteringAssemblyName, CategoryID, DirType.ToString(), CategoryLabelResourceID, CategoryLabelDefault, IsContainerCategory)
		{
			// Subscribes to directory changes, so every instance must be disposed to unsubscribe
			// again.
			Initialize(DirType);
		}

		/// <summary>
		/// Initializes a new instance of the DirectoryClientPageCategoryInternal class
		/// </summary>
		/// <param name="RegMan"></param>
		/// <param name="DirType">The type of directory category this is for.  Will be used when calling back to various methods to determine what directories are being reported.</param>
		/// <param name="IsInternal"></param>
		/// <param name="RegisteringAssemblyName">The identifier of the assembly that's registering this category.</param>
		/// <param name="CategoryID">Category identifier for the category.</param>
		/// <param name="CategoryLabelResourceID">The label of the category in the assembly's string resources.</param>
		/// <param name="CategoryLabelDefault">The default label of the catgory.</param>
		/// <param name="ContainedItemID">The id this category will use to identify the items it contains.</param>
		/// <param name="ContainedItemLabelResourceID">The label of the contained items in the assembly's string resources.</param>
		/// <param name="ContainedItemLabelDefault">The default label this category will use for the contained items.</param>
		/// <param name="ClientPagesAreLocked"></param>
		/// <param name="IsContainerCategory">True if the category contains a single item and can be sent onto the settings editor or some other dialog to edit that single item.</param> 
		/// <param name="CategoryIcon">The icon that the client can use to represent this category.  If null, a default icon will be used.</param>
		/// <param name="ClientPageManager">Interface that contains callback functions that custom controls can use for action events.</param>
		public DirectoryClientPageCategoryInternal(RegistrationManager RegMan,
			DirectoryCategoryType DirType,
			bool IsInternal,
			string RegisteringAssemblyName,
			string CategoryID,
			string CategoryLabelResourceID,
			string CategoryLabelDefault,
			string ContainedItemID,
			string ContainedItemLabelResourceID,
			string ContainedItemLabelDefault,
			bool ClientPagesAreLocked,
			bool IsContainerCategory,
			Icon CategoryIcon,
			ICategoryClientPageManager ClientPageManager)
			: base(RegMan, 
			IsInternal, 
			RegisteringAssemblyName, 
			CategoryID, 
			DirType.ToString(), 
			CategoryLabelResourceID, 
			CategoryLabelDefault, 
			ContainedItemID, 
			ContainedItemLabelResourceID, 
			ContainedItemLabelDefault, 
			ClientPagesAreLocked, 
			IsContainerCategory, 
			CategoryIcon,
			ClientPageManager)
		{
			Initialize(DirType);
		}

		/// <summary>
		/// Initializes the object.
		/// </summary>
		/// <param name="DirType"></param>
		private void Initialize(DirectoryCategoryType DirType)
		{
			// Set before subscribing, so a callback arriving during
			// WatchAvailableDirectoriesChanges already filters by the right type.
			m_dirType = DirType;

			// Hook up to watch for directory change events.  We'll filter out ones
			// that aren't relevant in the callouts.
			ConnManager.Directories.WatchAvailableDirectoriesChanges(this, true);
		}

		/// <summary>
		/// Fires the ContentsChanged event.
		/// </summary>
		/// <param name="Action"></param>
		/// <param name="Page"></param>
		private void FireContentsChangedAction(RegistrationManager.ContentsAction Action, PageDescription Page)
		{
			// Nobody listening is normal; the event is simply skipped.
			if (DirectoryContentsChanged != null)
			{
				try
				{
					// A throwing subscriber is logged and swallowed so one bad handler cannot
					// break the directory callback that raised the event.
					DirectoryContentsChanged(Action, Page, this);
				}
				catch (Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught firing directory contents changed event.");
				}
			}
		}


		#region Callback handlers

		/// <summary>
		/// The sent directory has changed.
		/// </summary>
		/// <param name="p_Directory">
		/// The directory that has been changed.
		/// </param>
		public void DirectoryChanged(DirectoryInfo p_Directory)
		{
			using (ScopeTrace st = TraceTopics.UserSettings.scope("RegistrationTracker.DirectoryChanged"))
			{
				try
				{
					if (p_Directory != null)
					{
						// Create a page description based on the directory info.
						PageDescription pd = PageDescription.CreateDirectoryPageDescription(p_Directory);
						// All categories receive every directory event; only pages whose
						// CategoryEx equals this category's type string are handled, the rest are
						// ignored silently.
						if (pd.CategoryEx == m_dirType.ToString())
						{
							TraceTopics.UserSettings.status("Processing DirectoryChanged for directory '{}'", pd);

							// The page cache is cleared before subscribers run, so handlers that
							// re-read the pages see the change.
							ClearCurrentPageCache();
							// Reported as a modification using a description built fresh from the
							// new directory info.
							FireContentsChangedAction(RegistrationManager.ContentsAction.ACTION_CLIENT_PAGE_MODIFIED, pd);
						}
					}
					else
					{
						TraceTopics.UserSettings.warning("Directory was null.  Nothing to process.");
					}
				}
				catch (Exception exc)
				{
					// Exceptions are swallowed so a failure here never reaches the
					// directory-watching caller.
					TraceTopics.UserSettings.exception(exc, "Exception caught processing DirectoryChanged callback.");
				}
			}
		}


		/// <summary>
		/// The sent directory has been added.
		/// </summary>
		/// <param name="p_Directory">
		/// The directory that has been added.
		/// </param>
		public void DirectoryAdded(DirectoryInfo p_Directory)
		{
			using (ScopeTrace st = TraceTopics.UserSettings.scope("RegistrationTracker.DirectoryAdded"))
			{
				try
				{
					if (p_Directory != null)
					{
						// Create a page description based on the directory info.
						PageDescription pd = PageDescription.CreateDirectoryPageDescription(p_Directory);
						// Same type filter as DirectoryChanged; an added directory of another type
						// is not reported.
						if (pd.CategoryEx == m_dirType.ToString())
						{
							TraceTopics.UserSettings.status("Processing DirectoryAdded for directory '{}'", pd);

							// Cleared first so subscribers reading the page list include the new
							// directory.
							ClearCurrentPageCache();
							FireContentsChangedAction(RegistrationManager.ContentsAction.ACTION_CLIENT_PAGE_ADDED, pd);
						}
					}
					else
					{
						TraceTopics.UserSettings.warning("Directory was null.  Nothing to process.");
					}
				}
				catch (Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught processing DirectoryAdded callback.");
				}
			}
		}


		/// <summary>
		/// Directory removed.
		/// </summary>
		/// <param name="p_DirectoryName">
		/// The name of the directory that has been removed.
		/// </param>
		public void DirectoryRemoved(string p_DirectoryName)
		{
			using (ScopeTrace st = TraceTopics.UserSettings.scope("RegistrationTracker.DirectoryRemoved"))
			{
				try
				{
					// Both null and empty names are treated as nothing to process.
					if (p_DirectoryName != null && p_DirectoryName.Length > 0)
					{
						// Find this directory, if we have it and escalate the event.
						IConfigClientPageInfo2 page = ContainsClientPage(p_DirectoryName);
						if (page != null)
						{
							TraceTopics.UserSettings.status("Processing DirectoryRemoved for directory '{}'", p_DirectoryName);
							ClearCurrentPageCache();
							// The stored description is sent because the directory info no longer
							// exists to build a new one.
							FireContentsChangedAction(RegistrationManager.ContentsAction.ACTION_CLIENT_PAGE_DELETED, page.ClientPageDescription);
						}
					}
					else
					{
						TraceTopics.UserSettings.warning("Directory was null.  Nothing to process.");
					}
				}
				catch (Exception exc)
				{
					TraceTopics.UserSettings.exception(exc, "Exception caught processing DirectoryRemoved callback.");
				}
			}
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// dispose
		/// </summary>
		public void Dispose()
		{
			// Unsubscribe to the directory status changes for availability.
			ConnManager.Directories.WatchAvailableDirectoriesChanges(this, false);
		}

		#endregion
	}
}
