/*
 * Dialog for choosing another preference entry and the weekdays to import from it. Before showing
 * it, the caller fills OtherPreferenceList, SortedDayOfWeek and DaysOfWeekToShow. On load, the
 * combo box lists the entries, and selecting the first one builds a checked day list for that
 * entry. After each check change, SetUpImportData rebuilds DayOfWeekSelected and enables OK only
 * when at least one day is checked. When the dialog closes, the caller reads
 * SelectedPreferenceItemIDToImport and DayOfWeekSelected; ComboBoxItem pairs each entry ID with
 * the name shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public partial class ImportPreference : Form
    {
        string m_currentPreference = string.Empty;
        string m_selectedItem = string.Empty;
        /// <summary>
        /// Sets the order in which weekdays appear in the list. It is set through SortedDayOfWeek
        /// and read only when an entry is selected.
        /// </summary>
        List<DayOfWeek> m_sortedDayList = new List<DayOfWeek>();
        /// <summary>
        /// Holds the display strings of the checked items, not DayOfWeek values, so a non-default
        /// entry's days include the overrides indicator suffix.
        /// </summary>
        List<string> m_SelectedDayList = new List<string>();
        string m_currentPreferenceName = string.Empty;
        /// <summary>
        /// Keyed by entry ID. Both the combo box items and the lookup made on selection come from
        /// this dictionary.
        /// </summary>
        Dictionary<string, AgentPreferenceEntry> m_OtherPreferenceList = new Dictionary<string, AgentPreferenceEntry>();
        /// <summary>
        /// Filters m_sortedDayList: a weekday is listed only if it appears in both lists.
        /// </summary>
        private List<DayOfWeek> m_DaysOfWeekToShow = new List<DayOfWeek>();        
        
        public ImportPreference(string p_currentPreferenceName)
        {
            // Set before InitializeComponent so that the resource lookups inside it use the
            // plugin's UI culture.
            Thread.CurrentThread.CurrentUICulture = OptimizerPlugIn.CurrentUICulture;
            InitializeComponent();
            checkedListBox1.CheckOnClick = true;
            // Keeps DayOfWeekSelected and the OK button in step with each check change.
            checkedListBox1.ItemCheck += checkedListBox1_ItemCheck;
            // Makes the combo box show ComboBoxItem.Text, the preference name, while Value keeps
            // the entry ID.
            comboBoxPreferenceEntries.DisplayMember = "Text";
            m_currentPreferenceName = p_currentPreferenceName;
        }

        /// <summary>
        /// Other preferences
        /// </summary>
        public Dictionary<string, AgentPreferenceEntry> OtherPreferenceList
        {
            get { return this.m_OtherPreferenceList; }
            set { this.m_OtherPreferenceList = value; }
        }

    #region Properties

        /// <summary>
        /// Setter only. It must be set before an entry is selected; with the default empty list, no
        /// days are listed.
        /// </summary>
        public List<DayOfWeek> SortedDayOfWeek
        {
            set { m_sortedDayList = value; }
        }

        /// <summary>
        /// Gets and sets the currently displayed days of the week.
        /// </summary>
        public List<DayOfWeek> DaysOfWeekToShow
        {
            get 
            {
                return m_DaysOfWeekToShow;  
            }
            set 
            { 
                m_DaysOfWeekToShow = value;
            }
        }

        /// <summary>
        /// Will setup import for data into the current selected preference
        /// </summary>
        private void SetUpImportData()
        {
            // Rebuilds the list from scratch on every call, so calling it repeatedly is harmless.
            // Example: with Monday and Wednesday checked, the list holds those two strings and OK
            // is enabled; with nothing checked, the list is empty and OK is disabled.
            try
            {
                m_SelectedDayList.Clear();

                if (this.checkedListBox1.CheckedItems.Count > 0)
                {
                    this.btnOk.Enabled = true;
                    foreach (object selectedItems in checkedListBox1.CheckedItems)
                    {
                        m_SelectedDayList.Add(selectedItems.ToString());
                    }
                }
                else                
                    this.btnOk.Enabled = false;
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "SetUpImportData threw exception");
            }
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Clicking a row flips its check through the list itself; the day list follows
                // every check change through ItemCheck.
                SetUpImportData();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "checkedListBox1_SelectedIndexChanged threw an exception");
            }
        }

        /// <summary>
        /// BeginInvoke needs a window handle, so no refresh is queued before the handle exists.
        /// Load and the selection handler call SetUpImportData directly to cover that case.
        /// </summary>
        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // The new check state is applied after this event, so the refresh runs afterwards.
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(SetUpImportData));
        }
    #endregion

        private void ImportPreference_Load(object sender, EventArgs e)
        {
            try
            {
                // Items are added in the dictionary's enumeration order.
                foreach (AgentPreferenceEntry entry in m_OtherPreferenceList.Values)
                {
                    comboBoxPreferenceEntries.Items.Add(new ComboBoxItem(entry.PreferenceEntryID, entry.PreferenceName));                   
                }
                if (comboBoxPreferenceEntries.Items.Count > 0)
                {
                    // Setting the index raises comboBoxPreferenceEntries_SelectedIndexChanged,
                    // which fills the day list before the SetUpImportData call below runs. With no
                    // entries, the list stays empty and OK is disabled.
                    comboBoxPreferenceEntries.SelectedIndex = 0;
                }
                SetUpImportData();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "ImportPreference_Load threw an exception");
            }
        }


        /// <summary>
        /// Gets the preference item that was selected.
        /// </summary>
        public String SelectedPreferenceItemIDToImport
        {
            get { return this.m_selectedItem; }            
        }

        /// <summary>
        /// Gets the day of the week selected to import.
        /// </summary>
        public List<string> DayOfWeekSelected
        {
            get { return this.m_SelectedDayList; }
        }

        private void comboBoxPreferenceEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Cleared first, so if the lookup fails the list is empty instead of still showing
                // the previous entry's days.
                checkedListBox1.Items.Clear();
                // Stored before the lookup, so SelectedPreferenceItemIDToImport matches the
                // selection even when the ID is not in the dictionary.
                m_selectedItem = (this.comboBoxPreferenceEntries.SelectedItem as ComboBoxItem).Value;

                AgentPreferenceEntry selEntry = null;
                if (m_OtherPreferenceList.ContainsKey(m_selectedItem))
                {
                    selEntry = m_OtherPreferenceList[m_selectedItem];
                }

                if (selEntry != null)
                {
                    bool isDefaultOrAfterDays = false;
                    DateTime currentdate = selEntry.PreferenceStartTime;

                    // A stop date more than six days after the start date covers every weekday,
                    // and a default entry applies to all days. In either case every shown day is
                    // listed without walking the range. Example: Monday to the following Monday is
                    // seven days, so all days are listed; Monday to Wednesday is not.
                    if (selEntry.PreferenceStopTime.Date > selEntry.PreferenceStartTime.Date.AddDays(6)
                        || selEntry.IsPreferenceDefault == true)
                    {
                        isDefaultOrAfterDays = true;
                    }

                    // Days are added in m_sortedDayList order, each already checked, whatever the
                    // state of checkBoxSelectDays.
                    foreach (DayOfWeek day in m_sortedDayList)
                    {
                        if (DaysOfWeekToShow.Contains(day))
                        {
                            DateTime tempDateTime2 = currentdate.Date;

                            bool addDayOfWeek = false;
                            
                            if (isDefaultOrAfterDays == false)
                            {
                                // Steps through midnight dates from the start date up to the stop
                                // time, so a stop at any time on Wednesday still counts Wednesday.
                                // Example: Monday to Wednesday lists only Monday, Tuesday and
                                // Wednesday.
                                while (tempDateTime2 <= selEntry.PreferenceStopTime)
                                {
                                    if (tempDateTime2.DayOfWeek == day)
                                    {                                        
                                        addDayOfWeek = true;
                                        break;
                                    }
                                    tempDateTime2 = tempDateTime2.AddDays(1);
                                }

                                if (addDayOfWeek == true)
                                {
                                    // Default entries show the bare day name, while others get the
                                    // overrides indicator appended. This exact text is what ends
                                    // up in DayOfWeekSelected.
                                    if (selEntry.IsPreferenceDefault)
                                        checkedListBox1.Items.Add(OptimizerStrings.GetLocalizedDayOfWeekString(day), true);
                                    else
                                        checkedListBox1.Items.Add(OptimizerStrings.GetLocalizedDayOfWeekString(day)
                                            + AgentPreferencesStrings.Day_Overrides_Indicator, true);
                                }
                            }
                            else
                            {
                                if (selEntry.IsPreferenceDefault)
                                    checkedListBox1.Items.Add(OptimizerStrings.GetLocalizedDayOfWeekString(day), true);
                                else
                                    checkedListBox1.Items.Add(OptimizerStrings.GetLocalizedDayOfWeekString(day)
                                        + AgentPreferencesStrings.Day_Overrides_Indicator, true);
                            }
                        }                        
                    }
                }
                
                SetUpImportData();
            }
            catch(Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "comboBoxPreferenceEntries_SelectedIndexChanged failed");
            }
        }

        /// <summary>
        /// Applies the checkbox state to every current item. Each SetItemChecked also raises
        /// ItemCheck, and the direct SetUpImportData call updates the OK button immediately.
        /// </summary>
        private void checkBoxSelectDays_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < checkedListBox1.Items.Count; i++)
                {
                    checkedListBox1.SetItemChecked(i, checkBoxSelectDays.Checked);
                }
                SetUpImportData();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "checkBoxSelectDays_CheckedChanged failed");
            }
        }

        /// <summary>
        /// The OK button's DialogResult closes the dialog. This handler only logs the chosen
        /// preference name, because SetUpImportData has already collected the import data.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                string selPreference = (this.comboBoxPreferenceEntries.SelectedItem as ComboBoxItem).Text;
                TraceTopics.InteractionOptimizer.verbose("Preference selected from combo box for import is {}", selPreference);
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "btnOk_Click threw an exception");
            }
       }
    }

    /// <summary>
    /// Immutable pair of an entry ID (Value) and its display name (Text) for use in the combo box.
    /// </summary>
    public class ComboBoxItem
    {
        private string _value;
        private string _text;

        public string Value
        {
            get { return _value; }
        }

        public string Text
        {
            get { return _text; }
        }

        public ComboBoxItem(string cValue, string cText)
        {
            _value = cValue;
            _text = cText;
        }
    }
}
