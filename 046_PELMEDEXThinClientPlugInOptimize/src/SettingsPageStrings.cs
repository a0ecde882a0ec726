/*
 * Loads the four localized labels for the schedule settings page into static fields and exposes a
 * shared map from reminder text to an integer duration. Exceptions during loading are logged, not
 * thrown.
 */
using System;
using System.Collections.Generic;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public class SettingsPageStrings
    {
        #region ** public fields
        /// <summary>
        /// Created empty once for the type and shared by every caller; the initializer below does
        /// not touch it.
        /// </summary>
        public static Dictionary<String, Int32> ReminderText2Duration = new Dictionary<String, Int32>();

        public static String Default_Activity_Reminder;
        public static String ListBox_ActivitiesColumn_Title;
        public static String ListBox_ReminderColumn_Title;
        public static String ColorValue_Changed;
        #endregion

        public static void InitializeSettingsPageStrings()
        {
            try
            {
                // Each field stays null until its own LoadString call succeeds.
                Default_Activity_Reminder = Localization.LoadString("OPTIMIZER_USER_SCHEDULE_CONFIG_DEFAULT_REMINDER_TEXT");
                ListBox_ActivitiesColumn_Title = Localization.LoadString("OPTIMIZER_USER_SCHEDULE_CONFIG_ACTIVITIES_TITLE");
                ListBox_ReminderColumn_Title = Localization.LoadString("OPTIMIZER_USER_SCHEDULE_CONFIG_REMINDER_TITLE");
                ColorValue_Changed = Localization.LoadString("SCHEDULE_COLOR_VALUE_CHANGED");
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "InitializeSettingsPageStrings failed");
            }
        }
    }
}
