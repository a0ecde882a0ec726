/*
 * Keeps a list of page descriptions as one XML string in local settings, under a single path given
 * at construction. Every change is a read-modify-write: GetPages deserializes the stored XML, the
 * add, delete and edit methods change that in-memory list, and SavePages serializes the whole list
 * back over the stored value. The path field is set once in the constructor and shared by all
 * calls. The add, delete and edit methods catch exceptions and report failure through their bool
 * result instead of throwing.
 */
using System;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    public class LocalStoragePageDescriptionArrayList
    {
        /// <summary>
        /// Set only by the constructor, which rejects null and empty values, so every later read
        /// and write uses a non-empty path.
        /// </summary>
        private string m_localSettingPath = String.Empty;

        public LocalStoragePageDescriptionArrayList(string LocalSettingPath)
        {
            using (TraceTopics.TrackerPlugin.scope("LocalStoragePageDescriptionArrayList"))
            {
                // Both invalid cases are traced before throwing, so the failure shows in the
                // tracker trace as well as in the exception.
                if (LocalSettingPath == null)
                {
                    TraceTopics.TrackerPlugin.error("LocalSettingPath parameter was null.  You must specify a valid local setting value.");
                    throw new ArgumentNullException("LocalSettingPath", "The local setting storage path cannot be null.");
                }

                if (LocalSettingPath.Length == 0)
                {
                    TraceTopics.TrackerPlugin.error("LocalSettingPath parameter was blank.  You must specify a valid local setting value.");
                    throw new ArgumentException("The local setting path cannot be blank.", "LocalSettingPath");
                }

                m_localSettingPath = LocalSettingPath;
            }
        }

        public PageDescriptionArrayList GetPages()
        {
            PageDescriptionArrayList pda = null;
            using (TraceTopics.TrackerPlugin.scope("LocalStoragePageDescriptionArrayList.GetPages"))
            {
                // An empty string is the default when nothing is stored under the path; the result
                // is whatever FromXML builds from it, and the callers check it for null.
                pda = PageDescriptionArrayList.FromXML(LocalSettings.GetValue(m_localSettingPath, string.Empty));
            }
            return pda;
        }

        public void SavePages(PageDescriptionArrayList PagesArray)
        {
            using (TraceTopics.TrackerPlugin.scope("LocalStoragePageDescriptionArrayList.SavePages"))
            {
                // A null list is logged and ignored rather than thrown, so the stored value stays
                // unchanged.
                if (PagesArray != null)
                {
                    TraceTopics.TrackerPlugin.note("Saving pages to local setting of '{}'.  Page count is {}.", m_localSettingPath, PagesArray.Count);

                    // Writes the whole list, replacing the previous XML rather than merging with
                    // it.
                    LocalSettings.SetValue(m_localSettingPath, PagesArray.ToXML());
                }
                else
                {
                    TraceTopics.TrackerPlugin.error("PagesArray passed in to SavePages was null.");
                }
            }
        }

        /// <summary>
        /// Returns true only when the page was appended and the list saved; a null page, a null
        /// list from GetPages or any exception gives false. No duplicate check is made, so adding
        /// the same page twice stores it twice.
        /// </summary>
        public bool AddPageToStorage(PageDescription PageToAdd)
        {
            bool retval = false;
            using (TraceTopics.TrackerPlugin.scope("LocalStoragePageDescriptionArrayList.AddPageToStorage"))
            {
                try
                {
                    if (PageToAdd != null)
                    {
                        TraceTopics.TrackerPlugin.note("PageToAdd is '{}'", PageToAdd.PageID);

                        PageDescriptionArrayList pda = GetPages();
                        if (pda != null)
                        {
                            TraceTopics.TrackerPlugin.note("Adding page to pages array.");
                            pda.Add(PageToAdd);

                            TraceTopics.TrackerPlugin.note("Saving page array list.");
                            SavePages(pda);

                            retval = true;
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.error("No page array list could be looked up for the plugin.");
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.error("The page description to add was null.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Exception caught trying to add the page to the page array / saving it to LocalSettings");
                }
                TraceTopics.TrackerPlugin.verbose("Return: {}", retval);
            }
            return retval;
        }

        /// <summary>
        /// Returns true whenever the stored list could be loaded, whether or not a matching page
        /// was found; storage is rewritten only when a match exists.
        /// </summary>
        public bool DeletePageFromStorage(PageDescription PageToDelete)
        {
            bool retval = false;
            using (TraceTopics.TrackerPlugin.scope("LocalStoragePageDescriptionArrayList.DeletePageFromStorage"))
            {
                try
                {
                    if ((PageToDelete != null))
                    {
                        PageDescriptionArrayList pda = GetPages();

                        if (pda != null)
                        {
                            //Remove the page.
                            for (int i = pda.Count - 1; i >= 0; i--)
                            {
                                // Matching uses Equals on the stored entries, and the loop breaks
                                // after the first hit from the end, so at most one removal and one
                                // save happen per call.
                                if (pda[i].Equals(PageToDelete) == true)
                                {
                                    TraceTopics.TrackerPlugin.note("The current set of user created pages contains the page we're being requested to delete.");

                                    // Removal is by value through Remove, not by the index i found
                                    // above.
                                    pda.Remove(PageToDelete);

                                    TraceTopics.TrackerPlugin.note("Now saving the page array list.");
                                    SavePages(pda);

                                    break;
                                }
                            }
                            retval = true;
                        }
                        else
                        {
                            TraceTopics.TrackerPlugin.error("Unable to retrieve the list of current sample pages.");
                        }
                    }
                    else
                    {
                        TraceTopics.TrackerPlugin.error("The page description of the page to delete is null.");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Exception caught trying to delete the page from the LocalSettings storage.");
                }
                TraceTopics.TrackerPlugin.verbose("Return: {}", retval);
            }
            return retval;
        }

        /// <summary>
        /// Replaces the last entry equal to OrigDescription by appending NewDescription at the end,
        /// so order changes: editing B in [A, B, C] gives [A, C, B']. A null OrigDescription
        /// returns false without saving; a null list from GetPages fails when its Count is read
        /// inside the try, and the catch also gives false.
        /// </summary>
        public bool EditPageInStorage(PageDescription OrigDescription, PageDescription NewDescription)
        {
            bool retval = false;
            using (TraceTopics.TrackerPlugin.scope("LocalStoragePageDescriptionArrayList.EditPageInStorage"))
            {
                try
                {
                    PageDescriptionArrayList pageArray = GetPages();

                    if (OrigDescription != null)
                    {
                        for (int i = pageArray.Count - 1; i >= 0; i--)
                        {
                            if (pageArray[i].Equals(OrigDescription) == true)
                            {
                                pageArray.RemoveAt(i);
                                retval = true;
                                break;
                            }
                        }

                        if (retval == true)
                        {
                            pageArray.Add(NewDescription);
                        }

                        // Saves even when no match was found, rewriting the unchanged list.
                        SavePages(pageArray);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.TrackerPlugin.exception(ex, "Exception caught trying to edit page in LocalSettings PageDescriptionArrayList.");
                }
                TraceTopics.TrackerPlugin.verbose("Return: {}", retval);
            }
            return retval;
        }
    }
}
