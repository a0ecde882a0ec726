namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// Plain holder with public fields and a parameterless constructor. ActivityBackColor is kept
    /// as an int rather than a Color. SetPersistence overwrites all three fields together, so a
    /// reused instance keeps nothing from its earlier activity.
    /// </summary>
    public class ActivityPersistence
    {
        // The ActivityID defined by the Activity Manager service
        public string ActivityID;
        // The current BackColor
        public int ActivityBackColor;
        // The remaining reminder duration
        public int ActivityReminderDuration;

        /// <summary>
        /// constructor
        /// Used by the personal activity storage schedule
        /// </summary>
        public ActivityPersistence()
        {
        }

        /// <summary>
        /// SetPersistence
        /// method to set an existing class
        /// </summary>
        /// <param name="activityID"></param>
        /// <param name="activityBackColor"></param>
        /// <param name="activityReminderDuration"></param>
        public void SetPersistence(string activityID, int activityBackColor, int activityReminderDuration)
        {
            ActivityID = activityID;
            ActivityBackColor = activityBackColor;
            ActivityReminderDuration = activityReminderDuration;
        }
    }
}
