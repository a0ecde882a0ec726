/*
 * Converts directory layout settings kept in LocalSettings under Directory\<name>\ into a
 * DirectoryState. A fixed table maps stored column keys to column names. ConvertFrom2_4Settings
 * walks the stored column order and asks Get2_4ColumnState for each mapped column's width and
 * visibility. It then parses the stored sort column and sets a Migrated flag so later calls return
 * null. Any failure is traced, and whatever state was built so far is returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.Desktop;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PELMEDEX.ThinClient.Directory
{
    /// <summary>
    /// Class DirectoryStateConverter.
    /// </summary>
    internal static class DirectoryStateConverter
    {
        /// <summary>
        /// The _column mapping
        /// </summary>
        static readonly Dictionary<string, string> ColumnMapping;
        /// <summary>
        /// Initializes static members of the <see cref="DirectoryStateConverter"/> class.
        /// </summary>
        static DirectoryStateConverter()
        {
            // ColumnMapping is the only source of valid keys: stored column keys, sort keys and
            // the default column order all come from it. Keys missing from it are dropped, and
            // because its keys are not contiguous, a stored key such as 24 has no column and is
            // skipped.
            ColumnMapping = new Dictionary<string, string>();

            ColumnMapping.Add("1", "FirstName");
            ColumnMapping.Add("2", "LastName");
            ColumnMapping.Add("3", "Extension");
            ColumnMapping.Add("4", "UserId");
            ColumnMapping.Add("5", "Department");
            ColumnMapping.Add("6", "Company");
            ColumnMapping.Add("7", "Title");
            ColumnMapping.Add("8", "BusinessAddress");
            ColumnMapping.Add("9", "BusinessCity");
            ColumnMapping.Add("10", "BusinessState");
            ColumnMapping.Add("11", "BusinessZipCode");
            ColumnMapping.Add("12", "BusinessCountry");
            ColumnMapping.Add("13", "BusinessEmail");
            ColumnMapping.Add("14", "Assistant");
            ColumnMapping.Add("15", "HomeCountry");
            ColumnMapping.Add("16", "HomeEmail");
            ColumnMapping.Add("17", "BusinessPhone");
            ColumnMapping.Add("18", "BusinessPhone2");
            ColumnMapping.Add("19", "HomePhone2");
            ColumnMapping.Add("20", "MobilePhone");
            ColumnMapping.Add("21", "Fax");
            ColumnMapping.Add("22", "Pager");
            ColumnMapping.Add("23", "AssistantPhone");
            ColumnMapping.Add("26", "Notes");
            ColumnMapping.Add("27", "DisplayName");
            ColumnMapping.Add("28", "HomeAddress");
            ColumnMapping.Add("29", "HomeCity");
            ColumnMapping.Add("30", "HomeState");
            ColumnMapping.Add("31", "HomeZipCode");
            ColumnMapping.Add("32", "HomePhone");
            ColumnMapping.Add("34", "Workgroups");
            ColumnMapping.Add("37", "Alias");
            ColumnMapping.Add("I3_DYN_FORWARD_NUMBER", "StatusForwardNumber");
            ColumnMapping.Add("I3_DYN_LOGGED_IN", "StatusLoggedIn");
            ColumnMapping.Add("I3_DYN_ON_PHONE", "StatusOnPhone");
            ColumnMapping.Add("I3_DYN_STATUS_CHANGED", "StatusTimeInStatus");
            ColumnMapping.Add("I3_DYN_STATUS_KEY", "StatusStatus");
            ColumnMapping.Add("I3_DYN_UNTIL_DATE_TIME", "StatusUntil");
            ColumnMapping.Add("I3_DYN_UNTIL_TEXT", "StatusNotes");
        }

        /// <summary>
        /// Converts from2_4 settings.
        /// </summary>
        /// <param name="directoryName">Name of the directory.</param>
        /// <returns>DirectoryState.</returns>
        public static DirectoryState ConvertFrom2_4Settings(string directoryName)
        {
            DirectoryState state = null;

            try
            {
                // Get state from settings
                string dirPath = String.Format(@"Directory\{0}\", directoryName);

                // Check for migration
                bool migrated = LocalSettings.GetValue(dirPath + @"\Migrated", false);

                // Once Migrated is true no conversion happens and null is returned, so the caller
                // gets no state from this path.
                if (migrated)
                {
                    // If we have already migrated, go ahead and exit
                    return null;
                }

                // Get column order
                string columnConcat = LocalSettings.GetValue(dirPath + @"\ColumnOrder", String.Empty);

                string[] columnOrder;
                bool filled = false;
                // A stored order such as 2,1,17 yields LastName at display index 0, FirstName at 1
                // and BusinessPhone at 2. With no stored order, every key of ColumnMapping is used
                // in the dictionary's enumeration order, and each column gets display index -1.
                if (!String.IsNullOrEmpty(columnConcat))
                {
                    columnOrder = columnConcat.Split(',');
                    filled = true;
                }
                else
                {
                    columnOrder = new string[ColumnMapping.Keys.Count];

                    int count = 0;
                    foreach (string key in ColumnMapping.Keys)
                    {
                        columnOrder[count++] = key;
                    }
                }

                if (columnOrder != null)
                {
                    // Get settings for each column
                    for (int i = 0; i < columnOrder.Length; i++)
                    {
                        string columnKey = columnOrder[i];

                        // Empty entries, such as those left by a trailing comma, are skipped.
                        // Unmapped keys return null from Get2_4ColumnState and are skipped too.
                        // The state is created lazily, so it stays null if no column and no sort
                        // is found.
                        if (!String.IsNullOrEmpty(columnKey))
                        {
                            ColumnState column = Get2_4ColumnState(dirPath, columnKey, filled ? i : -1);
                            if (column != null)
                            {
                                if (state == null)
                                {
                                    state = new DirectoryState();
                                }

                                state.Columns.Add(column);
                            }
                        }
                    }

                    // Get sort column
                    string sortColumn = LocalSettings.GetValue(dirPath + @"\SortColumn", String.Empty);
                    if (!String.IsNullOrEmpty(sortColumn))
                    {
                        // Parse out format
                        Match m = Regex.Match(sortColumn, @"\[([^\]]+)\]( DESC)?");
                        // The sort value holds a bracketed key with an optional DESC suffix. For
                        // example, [2] DESC gives LastName descending and [27] gives DisplayName
                        // ascending. A key not in ColumnMapping leaves the sort unset.
                        if (m != null && m.Success && m.Groups.Count > 1 && m.Groups[1].Success)
                        {
                            string sortKey = m.Groups[1].Value;
                            if (!String.IsNullOrEmpty(sortKey) && ColumnMapping.ContainsKey(sortKey))
                            {
                                if (state == null)
                                {
                                    state = new DirectoryState();
                                }
                                state.SortColumn = ColumnMapping[sortKey];
                                state.SortOrder = SortOrder.Ascending;

                                if (m.Groups.Count > 2 && m.Groups[2].Success
                                    && String.Compare(m.Groups[2].Value.Trim(), "DESC", true, CultureInfo.InvariantCulture) == 0)
                                {
                                    state.SortOrder = SortOrder.Descending;
                                }
                            }
                        }
                    }

                    // The Migrated flag is written after reading, even when nothing was found, so
                    // the conversion is attempted only once. An exception before this point leaves
                    // the flag unset, so a later call tries again.
                    LocalSettings.SetValue(dirPath + @"\Migrated", true);
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and not rethrown, so the caller gets either the state built
                // before the failure or null.
                TraceTopics.Directory.exception(ex, "Error converting 2.4 directory layout settings to 3.0 directory layout settings");
            }

            return state;
        }

        /// <summary>
        /// Get2_4s the column state.
        /// </summary>
        /// <param name="storagePath">The storage path.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="displayIndex">Index of the display.</param>
        /// <returns>ColumnState.</returns>
        private static ColumnState Get2_4ColumnState(string storagePath, string columnName, int displayIndex)
        {
            ColumnState column = null;

            try
            {
                // Only keys found in ColumnMapping produce a column; any other key returns null.
                if (ColumnMapping.ContainsKey(columnName))
                {
                    string columnRoot = String.Format(@"{0}\{1}\", storagePath, columnName);
                    // Width and visibility are read from the column's own subkey. A missing or
                    // non-positive width leaves the ColumnState width untouched.
                    int width = LocalSettings.GetValue(columnRoot + @"Width", -1);
                    string isVisible = LocalSettings.GetValue(columnRoot + @"Visible", String.Empty);

                    column = new ColumnState();
                    column.ColumnName = ColumnMapping[columnName];
                    column.DisplayIndex = displayIndex;

                    if (width > 0)
                    {
                        column.Width = width;
                    }

                    // VisibleSet is cleared first, and Visible is assigned only for a value
                    // Convert.ToBoolean accepts, such as True or false in any letter case. An
                    // unparseable value is traced, and the column is still returned with its
                    // mapped name, index and width.
                    column.VisibleSet = false;
                    if (!String.IsNullOrEmpty(isVisible))
                    {
                        try
                        {
                            bool visible = Convert.ToBoolean(isVisible);
                            column.Visible = visible;
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.Directory.exception(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Directory.exception(ex);
            }

            return column;
        }
    }
}
