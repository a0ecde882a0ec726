using System;
using System.IO;
using System.Configuration;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// This is the key class to implementing a page manager.
    /// It's main function is to control the creation and deletion
    /// of pages within a given category.
    /// </summary>
    public class TrackerPageManager : ICategoryClientPageManager
    {
        #region Fields
        public LocalStoragePageDescriptionArrayList m_pages;
        #endregion

        #region Public Wrappers for Our Plugin

        /// <summary>
        /// Constructor for the TrackerPageManager.
        /// </summary>
        /// <param name="SettingToUse"></param>
        public TrackerPageManager(string SettingToUse)
        {
            // This is how we'll store settings that our "custom properties dialog" will use.
            m_pages = new LocalStoragePageDescriptionArrayList(SettingToUse);
        }

        /// <summary>
        /// Is the page one that we know how to operate with.
        /// </summary>
        /// <returns></returns>
        public static bool IsPageOurs(IConfigClientPageInfo2 page)
        {
            if (page != null)
            {
                return IsPageOurs(page.ClientPageDescription);
            }
            return false;
        }

        /// <summary>
        /// Is the page one that we know how to operate with.
        /// </summary>
        /// <returns></returns>
        public static bool IsPageOurs(PageDescription pd)
        {
            if (pd != null)
            {
                // A page belongs to this manager only when its category is exactly "Directory";
                // the comparison is case-sensitive.
                return (pd.Category == "Directory");
            }
            return false;
        }

        /// <summary>
        /// Is this a page that we have decided to consider a "known" page.  It can't be
        /// deleted, and cannot be edited, although it could be used in the category.
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public static bool IsPageAKnownPage(IConfigClientPageInfo2 page)
        {
            if (page != null)
            {
                return IsPageAKnownPage(page.ClientPageDescription);
            }
            return false;
        }

        /// <summary>
        /// Is this a page that we have decided to consider a "known" page.  It can't be
        /// deleted, and cannot be edited, although it could be used in the category.
        /// </summary>
        /// <param name="pd"></param>
        /// <returns></returns>
        public static bool IsPageAKnownPage(PageDescription pd)
        {
            // No page is currently treated as known, so every one of our pages may be edited and
            // deleted.
            return false;
        }
        #endregion

        #region Public ICategoryClientPageManager Method Implementations

        /// <summary>
        /// Can the page be deleted (does not apply to known pages)
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public bool AllowCategoryClientPageDelete(IConfigClientPageInfo2 page)
        {
            // Known pages are excluded even when they belong to this category.
            if (IsPageOurs(page) && (!IsPageAKnownPage(page)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Can the page be edited (does not apply to known pages)
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public bool AllowCategoryClientPageEdit(IConfigClientPageInfo2 page)
        {
            return IsPageOurs(page) && !IsPageAKnownPage(page);
        }

        /// <summary>
        /// Can new pages be created (within a category)
        /// </summary>
        /// <returns></returns>
        public bool AllowCategoryClientPageCreate()
        {
            // Creation is always allowed; the dialog decides whether a page is actually made.
            return true;
        }

        /// <summary>
        /// This function allows the plugin page manager to present a custom dialog for creating pages.
        /// </summary>
        /// <param name="LaunchingForm"></param>
        /// <param name="ClientPageCategory"></param>
        /// <returns></returns>
        public IConfigClientPageInfo2 RunCategoryClientPageCreateDialog(System.Windows.Forms.Form LaunchingForm, IConfigClientPageCategoryInfo2 ClientPageCategory)
        {
            using (TraceTopics.TrackerPlugin.scope("RunCategoryClientPageCreateDialog"))
            {
                IConfigClientPageInfo2 pageSample = null;
                try
                {
                    TraceTopics.TrackerPlugin.note("Creating dialog for a new Tracker Filtered Directory page.");
                    PageDescription pdesc = ClientPageCategory.GetBlankPageDescriptionForCategory();
                    TraceTopics.TrackerPlugin.note("Run the dialog and let it update the page description.");
                    TrackerDirectoryPropertiesDlg dlg = new TrackerDirectoryPropertiesDlg(pdesc);
                    if (dlg.ShowDialog(LaunchingForm) == System.Windows.Forms.DialogResult.OK)
                    {
                        // The directory name chosen in the dialog becomes the PageID, which later
                        // names the server directory and the cache file deleted on disk.
                        pdesc.PageID = dlg.DirectoryName;
                        // Only a page the category accepted is added to our storage, so storage
                        // never holds a page the category rejected.
                        pageSample = ClientPageCategory.RegisterClientPage(pdesc, false, null);
                        if (pageSample != null)
                        {
                            TraceTopics.TrackerPlugin.status("The client page registration in the category succeeded.  Now updating our plugin's storage of a page that has been created.");
                            m_pages.AddPageToStorage(pageSample.ClientPageDescription);
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.error("The client page creation failed.");
                        }
                    }
                    else if (dlg.DialogResult == System.Windows.Forms.DialogResult.Abort)
                    {
                        TraceTopics.TrackerPlugin.warning("TrackerDirectoryPropertiesDlg.ShowDialog returned DialogResult.Abort.  New tracker directory was NOT created.");

                        // Give standard message for this class of errors.
                        String errorMessage = Localization.LoadString("ERROR_DIRECTORY_CREATION_FAILED");
                        LocalizedMessageBox.Show(errorMessage);
                        return null;
                    }
                    // Null here means either the dialog was cancelled or registration failed.
                    return pageSample;
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "System.Exception caught running the new client page dialog.  Can't handle, so re-throwing");
                    // "throw ex" resets the stack trace of the rethrown exception to this point.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Run the delete prompt and delete the page if the user confirms.
        /// </summary>
        /// <param name="LaunchingForm"></param>
        /// <param name="ClientPageCategory"></param>
        /// <param name="PageToDelete"></param>
        /// <returns></returns>
        public bool RunCategoryClientPageDelete(System.Windows.Forms.Form LaunchingForm, IConfigClientPageCategoryInfo2 ClientPageCategory, IConfigClientPageInfo2 PageToDelete)
        {
            using (TraceTopics.TrackerPlugin.scope("RunCategoryClientPageDelete"))
            {
                bool fReturn = false;
                try
                {
                    // Pages from other categories are left alone and the method returns false.
                    if (IsPageOurs(PageToDelete))
                    {
                        // Prompt the user whether they're sure about this
                        if (LocalizedMessageBox.Show(LaunchingForm, String.Format(Localization.LoadString("CONFIRM_PAGE_DELETE"), PageToDelete.ClientPageDescription.Label), Localization.LoadString("CONFIRM_DELETE_TITLE"), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                        {
                            // Delete setting information
                            if (!m_pages.DeletePageFromStorage(PageToDelete.ClientPageDescription))
                            {
                                TraceTopics.TrackerPlugin.warning("The page could not be deleted from the underlying storage.");
                            }

                            // Delete via ConnectionLib
                            ConnManager.Directories.DeleteTrackerFilteredDirectory(PageToDelete.ClientPageDescription.PageID);

                            // Delete directory cache from disk
                            DeleteDirectoryCacheFromDisk(PageToDelete.ClientPageDescription.PageID);
                            // Returns directly; fReturn stays false and is only used for the "no"
                            // and failure paths.
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Exception caught trying to delete the client page.");
                }

                TraceTopics.TrackerPlugin.verbose("Return: {}", fReturn);
                return fReturn;
            }
        }

        /// <summary>
        /// Run the client page properties dialog, and return the new page properties that result from the
        /// dialog run.
        /// </summary>
        /// <param name="LaunchingForm"></param>
        /// <param name="ClientPageCategory"></param>
        /// <param name="PageToEdit"></param>
        /// <param name="EditedDescription"></param>
        /// <returns></returns>
        public bool RunCategoryClientPageEditDialog(System.Windows.Forms.Form LaunchingForm, IConfigClientPageCategoryInfo2 ClientPageCategory, IConfigClientPageInfo2 PageToEdit, out PageDescription EditedDescription)
        {
            using (TraceTopics.TrackerPlugin.scope("RunCategoryClientPageEditDialog"))
            {
                bool fReturn = false;
                EditedDescription = null;
                // PageToUse holds the original page so the old PageID is used to remove the old
                // cache and storage entry, even if the dialog changed the edited copy.
                IConfigClientPageInfo2 PageToUse = PageToEdit;  // Unless we change the filter , PageToUse = PageToEdit
                try
                {
                    TraceTopics.TrackerPlugin.note("Creating dialog to edit existing page with a copy of the page description passed in.");
                    // The dialog edits a copy, so the original description stays intact for the
                    // delete steps below.
                    EditedDescription = new PageDescription(PageToEdit.ClientPageDescription);
                    TrackerDirectoryPropertiesDlg dlg = new TrackerDirectoryPropertiesDlg(EditedDescription);

                    if (dlg.ShowDialog(LaunchingForm) == System.Windows.Forms.DialogResult.OK)
                    {
                        TraceTopics.TrackerPlugin.note("Deleting directory cache from disk for edited page.");
                        // The old cache is removed on any accepted edit, since its contents may no
                        // longer match the changed filter.
                        DeleteDirectoryCacheFromDisk(PageToUse.ClientPageDescription.PageID);

                        TraceTopics.TrackerPlugin.note("Deleting edited page from storage.");
                        // Storage is updated as delete-then-add; if the add fails the page is left
                        // out of storage while the method still returns true.
                        if (!m_pages.DeletePageFromStorage(PageToUse.ClientPageDescription))
                        {
                            TraceTopics.TrackerPlugin.error("Could not delete edited page from storage.");
                        }

                        TraceTopics.TrackerPlugin.note("User accepted changes on sample page edit dialog.");
                        fReturn = true;

                        TraceTopics.TrackerPlugin.status("Re-adding edited page in our storage.");
                        if (!m_pages.AddPageToStorage(EditedDescription))
                        {
                            TraceTopics.TrackerPlugin.error("Could not re-add edited page to storage.");
                        }
                    }
                    else if (dlg.DialogResult == System.Windows.Forms.DialogResult.Abort)
                    {
                        // This means that the dlg.ShowDialog() at some point ran into issues and decided to
                        // return DialogResult.Abort.  Generally this would mean that new filter criteria was 
                        // set, and after the old directory was deleted, a new one could not be created.  
                        // Therefore, we should delete the old page (in our storage and on the back end).
                        TraceTopics.TrackerPlugin.status("Something bad happened while editing the selected filtered directory.  Most likely it means that the old directory was deleted, and a new one could not be created (with the updated filter criteria).  The disk cache for this directory will be deleted and its page description will be deleted from storage.");
                        
                        TraceTopics.TrackerPlugin.note("Deleting directory cache from disk for edited page.");
                        DeleteDirectoryCacheFromDisk(PageToUse.ClientPageDescription.PageID);

                        TraceTopics.TrackerPlugin.note("Deleting edited page from storage.");
                        if (!m_pages.DeletePageFromStorage(PageToUse.ClientPageDescription))
                        {
                            TraceTopics.TrackerPlugin.error("Could not delete edited page from storage.");
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.note("User did not accept edits.  Returning false.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Exception caught running the sample page edit dialog.");

                    // I'm not sure quite what to do about this, so I'm logging and falling through.
                }

                TraceTopics.TrackerPlugin.verbose("Return: {}", fReturn);
                return fReturn;
            }
        }

        #endregion

        #region Private utility methods
        private bool DeleteDirectoryCacheFromDisk(String directoryName)
        {
            using (TraceTopics.TrackerPlugin.scope("DeleteDirectoryCacheFromDisk"))
            {
                String directoryCacheFolder;
                TraceTopics.TrackerPlugin.note("Trying to get DirectoryStore.Folder.");
                // An appSettings entry overrides the default cache folder; only a missing key
                // (null) falls back, so an empty value is used as the folder as it stands.
                directoryCacheFolder = ConfigurationManager.AppSettings["DirectoryStore.Folder"];
                if (directoryCacheFolder == null)
                {
                    // Default cache folder is the "Directory" subfolder of the extended local
                    // storage path.
                    directoryCacheFolder = Path.Combine(LocalSettings.LocalStoragePathExtended, "Directory");
                }

                // After the fallback above this test only fails if Path.Combine itself yields
                // null, so the else branch normally never runs.
                if (directoryCacheFolder != null)
                {
                    TraceTopics.TrackerPlugin.note("Successfully got DirectoryStore.Folder:  {}", directoryCacheFolder);

                    // The cache file is named after the directory, which is the page's PageID.
                    // Example: folder "C:\Cache" and directory "Sales" give
                    // "C:\Cache\Sales.i3dir".
                    String fullFileName = directoryCacheFolder + "\\" + directoryName + ".i3dir";
                    TraceTopics.TrackerPlugin.note("Built full file name of directory cache to delete:  {}", fullFileName);

                    TraceTopics.TrackerPlugin.note("Checking to see if directory cache exists. ");
                    // A missing cache file is not treated as a failure of the caller; it is logged
                    // and reported as false.
                    if (System.IO.File.Exists(fullFileName))
                    {
                        TraceTopics.TrackerPlugin.note("Directory cache file \"{}\" exists.", fullFileName);
                        try
                        {
                            TraceTopics.TrackerPlugin.status("Attempting to delete directory cache file \"{}\".", fullFileName);
                            // File.Delete does not throw when the file is already gone, so a race
                            // after the Exists check still ends here and returns true.
                            System.IO.File.Delete(fullFileName);
                            return true;
                        }
                        catch (UnauthorizedAccessException appEx)
                        {
                            TraceTopics.TrackerPlugin.exception(appEx, "DeleteDirectoryCacheFromDisk: Can't Delete {}", fullFileName);
                            return false;
                        }
                        catch (ArgumentException appEx)
                        {
                            TraceTopics.TrackerPlugin.exception(appEx, "DeleteDirectoryCacheFromDisk: Can't Delete {}", fullFileName);
                            return false;
                        }
                        catch (PathTooLongException appEx)
                        {
                            TraceTopics.TrackerPlugin.exception(appEx, "DeleteDirectoryCacheFromDisk: Can't Delete {}", fullFileName);
                            return false;
                        }
                        catch (DirectoryNotFoundException appEx)
                        {
                            TraceTopics.TrackerPlugin.exception(appEx, "DeleteDirectoryCacheFromDisk: Can't Delete {}", fullFileName);
                            return false;
                        }
                        catch (IOException appEx)
                        {
                            TraceTopics.TrackerPlugin.exception(appEx, "DeleteDirectoryCacheFromDisk: Can't Delete {}", fullFileName);
                            return false;
                        }
                        catch (NotSupportedException appEx)
                        {
                            TraceTopics.TrackerPlugin.exception(appEx, "DeleteDirectoryCacheFromDisk: Can't Delete {}", fullFileName);
                            return false;
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.TrackerPlugin.exception(ex, "DeleteDirectoryCacheFromDisk: Can't Delete {}", fullFileName);
                            TraceTopics.TrackerPlugin.note("Rethrowing exception, since I can't handle it.  Stack Trace:  {}", ex.StackTrace);
                            throw ex;
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.error("Cannot delete Tracker Directory: {} because it does not exist", directoryName);
                        return false;
                    }
                }
                else
                {
                    TraceTopics.TrackerPlugin.error("Could not get DirectoryStore folder.  Cannot delete Tracker Directory: {}", directoryName);
                    return false;
                }
            }
        }
        #endregion
    }
}
