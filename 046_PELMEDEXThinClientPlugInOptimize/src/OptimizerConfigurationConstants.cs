/*
 * Central store of identifiers for the optimizer plug-in: category and page IDs, the settings page
 * module and name, license-failure messages, and the names under which local settings are
 * persisted. All members are static readonly strings, so their values are read at runtime.
 */
using System;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public class OptimizerConfigurationConstants
    {
        /// <summary>
        /// Instances carry no state; every member is static.
        /// </summary>
        public OptimizerConfigurationConstants()
        {
        }

        public static readonly String OptimizerCategoryID = "OPTIMIZER";
        public static readonly String OptimizerPageID = "I3OptimizerUserSchedule";
        public static readonly String OptimizerPageLabelID = "OptimizerUserSchedule";

        public static readonly String OptimizerSettingPageModule = "Optimizer";
        public static readonly String OptimizerSettingPageName = "MySchedule";

        /// <summary>
        /// Fixed English literals, not loaded through Localization like the texts in the other
        /// classes.
        /// </summary>
        public static readonly String NoOptimizerLicense = "No Optimizer license available";
        public static readonly String NoRTALicense = "No Optimizer RTA license available";
        public static readonly String NoAgentPreferenceLicense = "No Agent Preferences license available";

        // This namespace is used when persisting local settings.
        public static readonly String OptimizerSettingNameSpace = "OptimizerSettings";
        /// <summary>
        /// Key names used within OptimizerSettingNameSpace. They identify saved values, so renaming
        /// one stops reads from finding values stored under the old name.
        /// </summary>
        public static readonly String Persist_ActivityDetails = "OptimizerActivityDetailsSettings";
        public static readonly String Persist_PreferenceColor = "OptimizerPreferenceColorPersistenceSetting";

        public static readonly String Persist_TOR_PendingSubmitted = "TimeOffRequestPendingSubmitted";
        public static readonly String Persist_TOR_GridDisplayIndex = "AgentTimeOffGridDisplayIndex";
        public static readonly String Persist_ScheduleIntervalCount = "IntervalsCountPerSchedule";
        public static readonly String Persist_ScheduleLastPollTime = "LastPollTime";
    }
}
