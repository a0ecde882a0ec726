/*
 * Turns scheduled activities into reminders held in an IReminderRepository and tracks what the
 * user does with them. AddOrUpdateReminders updates reminders already in the repository and skips
 * activities whose dismissed reminder has the same due time. It adds the rest in one batch, each
 * with open, snooze and dismiss callbacks. Those callbacks fill the snoozed and dismissed
 * dictionaries, which AddOrUpdateReminders then reads. The collections and their lock are static
 * and shared by every instance, while each instance uses its own repository.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.PlugIn.Optimizer.Properties;
using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    public class ScheduledActivityReminderController
    {
        /// <summary>
        /// Created once in the static constructor and passed to every reminder created here.
        /// </summary>
        private static readonly Image _scheduledActivityImage;

        private readonly IReminderRepository _reminderRepository;

        /// <summary>
        /// Reminders added by any instance and not yet dismissed. RemoveAllReminders takes exactly
        /// these out of the repository.
        /// </summary>
        private static readonly IList<Reminder> _currentReminders;

        /// <summary>
        /// Dismissed reminders by id, kept so that an activity returning with the same DueOn is not
        /// shown again. RemoveStaleReminders prunes them.
        /// </summary>
        private static readonly IDictionary<String, Reminder> _dismissedReminders;

        /// <summary>
        /// Snoozed reminders by id. While an id is here, AddOrUpdateReminders leaves that
        /// reminder's RemindOn unchanged.
        /// </summary>
        private static readonly IDictionary<String, Reminder> _snoozedReminders;

        /// <summary>
        /// Guards all three static collections. The snooze and dismiss callbacks take it too, so
        /// they cannot interleave with an update or removal pass.
        /// </summary>
        private static readonly Object _remindersLock;

        /// <summary>
        /// Runs once before the class is first used, so every instance shares these collections,
        /// this lock and this image.
        /// </summary>
        static ScheduledActivityReminderController()
        {
            _currentReminders = new List<Reminder>();
            _dismissedReminders = new Dictionary<string, Reminder>();
            _snoozedReminders = new Dictionary<string, Reminder>();

            _remindersLock = new object();

            // The reminder needs the calendar image as a Bitmap.
            _scheduledActivityImage = Resources.Calendar16.ToBitmap();
        }

        public ScheduledActivityReminderController(IReminderRepository reminderRepository)
        {
            using (TraceTopics.InteractionOptimizer.scope())
            {
                _reminderRepository = reminderRepository;
            }
        }

        /// <summary>
        /// Prunes first so the dismissed and snoozed dictionaries do not grow across repeated
        /// clears. Dismissed entries younger than a day survive, so an activity that returns with
        /// the same DueOn stays hidden.
        /// </summary>
        public void RemoveAllReminders()
        {
            lock (_remindersLock)
            {
                this.RemoveStaleReminders(_dismissedReminders);
                this.RemoveStaleReminders(_snoozedReminders);

                // Removals happen inside one BatchChange scope, in the same way that additions do
                // in AddOrUpdateReminders.
                using (this._reminderRepository.BatchChange)
                {
                    foreach (var reminder in _currentReminders)
                    {
                        this._reminderRepository.Remove(reminder);
                    }
                }

                // Cleared after the loop, not inside it, because removing from the list while
                // enumerating it would throw.
                _currentReminders.Clear();
            }
        }

        /// <summary>
        /// Works in two passes: the first sorts each activity into update in place, skip or create,
        /// and the second creates the new reminders in a single batch. Example: if a dismissed
        /// reminder was due at 14:00 and the activity arrives due at 14:00, it is skipped. If it
        /// arrives due at 15:00, the dismissed entry is dropped and a new reminder is created.
        /// </summary>
        public void AddOrUpdateReminders(IList<ScheduledActivity> scheduledActivities)
        {
            lock (_remindersLock)
            {
                var newActivities = new List<ScheduledActivity>();

                foreach (var scheduledActivity in scheduledActivities)
                {
                    // A non-null result means the reminder is still live in the repository, so its
                    // fields are updated instead of adding a second reminder.
                    var existingReminder = this._reminderRepository[scheduledActivity.id];

                    if (existingReminder != null)
                    {
                        TraceTopics.InteractionOptimizer.note("Updating existing scheduled activity reminder that was found {}", new object[] { scheduledActivity });

                        if (existingReminder.Description != scheduledActivity.description)
                        {
                            existingReminder.Description = scheduledActivity.description;
                        }

                        if (existingReminder.DueOn != scheduledActivity.dueOn)
                        {
                            existingReminder.DueOn = scheduledActivity.dueOn;
                        }

                        if (existingReminder.RemindOn != scheduledActivity.remindOn)
                        {
                            // Only update the RemindOn if the reminder is not snoozed. A snoozing
                            // reminder should keep its snoozed RemindOn.
                            if (!(_snoozedReminders.ContainsKey(scheduledActivity.id)))
                            {
                                existingReminder.RemindOn = scheduledActivity.remindOn;
                            }
                        }
                    }
                    else
                    {
                        // Reached only when the repository holds no reminder for this id.
                        if ((_dismissedReminders.ContainsKey(scheduledActivity.id)))
                        {
                            existingReminder = _dismissedReminders[scheduledActivity.id];
                            
                            if (existingReminder != null)
                            {
                                if (existingReminder.DueOn == scheduledActivity.dueOn)
                                {
                                    TraceTopics.InteractionOptimizer.note("Dismissed reminder with same 'due on' value found; ignoring {}", new object[] { scheduledActivity });
                                    // Since the DueOn is the same, the user does not need to see it again.
                                    continue;
                                }
                                TraceTopics.InteractionOptimizer.note("Dismissed reminder with different 'due on' value found",new object []{});
                                // The DueOn must be different, so we should remove this dismissed
                                // reminder so we can show a new reminder.
                                _dismissedReminders.Remove(existingReminder.Id);
                            }
                        }
                        TraceTopics.InteractionOptimizer.note("No existing reminder was found for scheduled activity; creating a new reminder {}", new object[] { scheduledActivity });
                        // These reminders are either new or did not exist in the dismissed
                        // or snoozed collections (they'll already exist in the repository otherwise)
                        newActivities.Add(scheduledActivity);
                    }
                }

                using (this._reminderRepository.BatchChange)
                {
                    foreach (var scheduledActivity in newActivities)
                    {
                        // Make a local copy for the lambda
                        ScheduledActivity activity = scheduledActivity;

                        // Each callback receives a reminder r. The open callback uses only the
                        // activity, while snooze and dismiss record r in the shared dictionaries.
                        var reminder = new Reminder(scheduledActivity.id, scheduledActivity.description, scheduledActivity.dueOn, scheduledActivity.remindOn, _scheduledActivityImage,
                            r => OpenAction(activity),
                            r => SnoozeAction(r, activity),
                            r => DismissAction(r, activity));

                        this._reminderRepository.Add(reminder);
                        // Tracked so RemoveAllReminders can take it out of the repository later.
                        // DismissAction drops it from this list.
                        _currentReminders.Add(reminder);
                    }
                }
            }
        }

        /// <summary>
        /// Takes no lock itself; RemoveAllReminders calls it while holding _remindersLock. It
        /// iterates over a copy of the pairs because removing from a dictionary during its own
        /// enumeration throws. Example: a reminder due 25 hours ago is removed, while one due 23
        /// hours ago stays.
        /// </summary>
        public void RemoveStaleReminders(IDictionary<String, Reminder> reminders)
        {
            DateTime now = DateTime.Now;
            foreach (var snoozedReminder in new List<KeyValuePair<String, Reminder>>(reminders))
            {
                // Stale is defined as DueOn being 24 hours ago
                // We cannot let the dismissed activities grow, this is a memory leak
                // Remove any dismissed activities older than the retention policy from the collection
                if (snoozedReminder.Value.DueOn < now.AddDays(-1))
                {
                    reminders.Remove(snoozedReminder.Key);
                }
            }
        }

        /// <summary>
        /// Shows a details window built from the activity's appointment, with start and end times
        /// in the current culture's general short date and time pattern ("g"). Any failure,
        /// including a missing appointment, is logged instead of thrown.
        /// </summary>
        private void OpenAction(ScheduledActivity scheduledActivity)
        {
            TraceTopics.InteractionOptimizer.note("Open action invoked for scheduled activity reminder {}", new object[] { scheduledActivity });

            try
            {
                var activityDetails = new ActivityDetails
                {
                    ActivityType = scheduledActivity.appointment.Subject,
                    StartTime = scheduledActivity.appointment.StartDateTime.ToString("g"),
                    EndTime = scheduledActivity.appointment.EndDateTime.ToString("g"),
                    BarColor = scheduledActivity.appointment.BarColor,
                    Description = scheduledActivity.appointment.Description
                };

                activityDetails.Show();
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "ScheduledActivityReminderController.OpenAction failed");
            }
        }

        /// <summary>
        /// Uses indexer assignment, so snoozing the same reminder again just replaces its entry.
        /// The entry stays until it is pruned as stale.
        /// </summary>
        private static void SnoozeAction(Reminder reminder, ScheduledActivity scheduledActivity)
        {
            lock (_remindersLock)
            {
                TraceTopics.InteractionOptimizer.note("Snooze action invoked for scheduled activity reminder {}", new object[] { scheduledActivity });

                _snoozedReminders[reminder.Id] = reminder;
            }
        }

        /// <summary>
        /// Dictionary.Add needs the id to be absent from the dismissed set. AddOrUpdateReminders
        /// removes a dismissed entry before it recreates a reminder with that id.
        /// </summary>
        private static void DismissAction(Reminder reminder, ScheduledActivity scheduledActivity)
        {
            lock (_remindersLock)
            {
                TraceTopics.InteractionOptimizer.note("Dismiss action invoked for scheduled activity reminder {}", new object[] { scheduledActivity });

                _currentReminders.Remove(reminder);
                _dismissedReminders.Add(reminder.Id, reminder);
            }
        }
    }

    /// <summary>
    /// Plain input record for AddOrUpdateReminders. Its id is the key for the repository lookup and
    /// for the snoozed and dismissed dictionaries.
    /// </summary>
    public class ScheduledActivity
    {
        public String id;
        public String description;
        public DateTime dueOn;
        public DateTime remindOn;
        public Infragistics.Win.UltraWinSchedule.Appointment appointment;

        /// <summary>
        /// Supplies the text used in the trace notes above.
        /// </summary>
        public override string ToString()
        {
            return string.Format("(id = '{0}'; description = '{1}'; due on = '{2}'; remind on = '{3}')", this.id, this.description, this.dueOn.ToString(), this.remindOn.ToString());
        }
    }
}
