using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using PELMEDEX.InteractionClient.AddIn;
using PELMEDEX.ProcessAutomation.Forms.Runtime;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Services;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    /// <summary>
    /// Listens for a reminder to be added for a work item, and displays it using the reminders infrastructure.
    /// </summary>
    public class WorkItemReminderController : QueueMonitor
    {
        private const string INTERACTION_REMINDER_PREFIX = "interaction:";
        private static readonly Image _WorkItemImage;

        private static readonly string _DateTimeEncodingFormat;
        private static readonly string[] _DateTimeFormats;

        private readonly IReminderRepository _reminderRepository;
        private readonly IWorkItemLauncher _workItemLauncher;

        // Queue callbacks come on several threads; the check for an existing reminder and the add go under one lock.
        private static readonly object _remindersLock = new object();

        static WorkItemReminderController()
        {
            _WorkItemImage = InteractionIcons.GetImage(eIntcType.eWorkItem, eIntcState.eNormal, eIntcSize.e32);

            // Date format that strips trailing milliseconds
            _DateTimeEncodingFormat = @"yyyyMMddHHmmss\Z";
            
            // Parsing accepts values with or without up to three fraction digits. Encoding always
            // writes the shorter form, without milliseconds.
            _DateTimeFormats = new[]
                {
                    _DateTimeEncodingFormat,
                    @"yyyyMMddHHmmssFFF\Z",
                };
        }
        
        public WorkItemReminderController(IReminderRepository reminderRepository, IWorkItemLauncher workItemLauncher)
        {
            using (TraceTopics.ProcessAutomation.scope())
            {
                _reminderRepository = reminderRepository;
                _workItemLauncher = workItemLauncher;
            }
        }

        /// <summary>
        /// A list of the attributes that we want
        /// </summary>
        protected override IEnumerable<string> Attributes
        {
            get
            {
                // Only these attributes are watched. InteractionChanged fires for changes to them,
                // and GetAttribute reads them.
                return new[]
                    {
                        PELMEDEX.InteractionClient.AddIn.InteractionAttributes.InteractionType,
                        "Eic_State",
                        "Eic_WorkItemDescription",
                        "Eic_WorkItemCategory",
                        "Eic_DueDate",
                        "Eic_DueDateReminder"
                    };
            }
        }

        /// <summary>
        /// Triggered when an interaction is added (or a work item is created)
        /// </summary>
        protected override void InteractionAdded(IInteraction interaction)
        {
            base.InteractionAdded(interaction);
            InteractionAddedOrChanged(interaction);
        }

        /// <summary>
        /// Triggered when an interaction has one of its monitored attributes change
        /// </summary>
        protected override void InteractionChanged(IInteraction interaction)
        {
            base.InteractionChanged(interaction);
            InteractionAddedOrChanged(interaction);
        }

        private void InteractionAddedOrChanged(IInteraction interaction)
        {
            if(!IsWorkItem(interaction))
            {
                return;
            }

            // The work items page is added on the UI thread on every add or change of a work item,
            // not just once.
            ScripterServices.CurrentPrimeForm.BeginInvoke((System.Windows.Forms.MethodInvoker)(() => ClientDockArea.AddPageNextToMyInteractions(PageDescription.CreateWorkItemsPageDescription(ConnManager.User))));
            lock (_remindersLock)
            {
                AddOrUpdateReminder(interaction);
            }
        }

        /// <summary>
        /// Triggered when an interaction is removed (completed or disconnected)
        /// </summary>
        protected override void InteractionRemoved(IInteraction interaction)
        {
            base.InteractionRemoved(interaction);

            if (!IsWorkItem(interaction))
            {
                return;
            }

            lock (_remindersLock)
            {
                RemoveReminder(interaction);
            }
        }

        private void RemoveReminder(IInteraction interaction)
        {
            // A missing reminder is expected to come back as null here, not throw.
            Reminder existing = _reminderRepository[GetReminderId(interaction)];
            if (existing != null)
            {
                _reminderRepository.Remove(existing);
            }
        }

        private static bool IsWorkItem(IInteraction interaction)
        {
            return string.Equals(interaction.GetAttribute(PELMEDEX.InteractionClient.AddIn.InteractionAttributes.InteractionType), InteractionAttributeValues.InteractionType.WorkItem, StringComparison.OrdinalIgnoreCase);
        }

        private static string GetReminderId(IInteraction interaction)
        {
            // Reminders aren't unique by id.
            // Prefix the interaction id so it doesn't clash with other people's reminders.
            return INTERACTION_REMINDER_PREFIX + interaction.InteractionId;
        }

        private static string GetDescription(IInteraction interaction)
        {
            // Work item category: description
            string description = interaction.GetAttribute("Eic_WorkItemDescription");
            string category = interaction.GetAttribute("Eic_WorkItemCategory");
            return string.Format("{0}: {1}", category, description);
        }

        private static DateTime GetDueDate(IInteraction interaction)
        {
            // Trim runs before the empty check, so a value of only spaces counts as absent.
            string value = interaction.GetAttribute("Eic_DueDate").Trim();
            return ParseDateTime(value);
        }

        private static DateTime GetDueDateReminder(IInteraction interaction)
        {
            string value = interaction.GetAttribute("Eic_DueDateReminder").Trim();
            return ParseDateTime(value);
        }

        private static DateTime ParseDateTime(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return DateTime.MinValue;
            }

            DateTime result;
            // AssumeUniversal reads the value as UTC. Without AdjustToUniversal, the result is
            // converted to local time.
            if (DateTime.TryParseExact(value, _DateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out result))
            {
                return result;
            }

            // A value that cannot be parsed is treated like a missing one. DateTime.MinValue
            // stands for no date throughout.
            return DateTime.MinValue;
        }

        /// <summary>
        /// Determines if a given work item interaction is in a disconnected state
        /// </summary>
        /// <returns>True if the specified interaction is in a disconnected state, otherwise false</returns>
        private static bool IsDisconnected(IInteraction interaction)
        {
            string state = interaction.GetAttribute("Eic_State");
            return String.Equals(state, InteractionAttributeValues.State.ExternalDisconnect) || String.Equals(state, InteractionAttributeValues.State.InternalDisconnect);
        }

        private void AddOrUpdateReminder(IInteraction interaction)
        {
            DateTime dueDate = GetDueDate(interaction);
            DateTime dueDateReminder = GetDueDateReminder(interaction);

            // work item is disconnected or no due date reminder, should not have a reminder displayed
            if (dueDateReminder == DateTime.MinValue || IsDisconnected(interaction))
            {
                TraceTopics.ProcessAutomation.note("A reminder was added/updated, but the interaction ({}) has no due date, or is disconnected. Removing any existing reminders.", interaction.InteractionId);
                RemoveReminder(interaction);
                return;
            }

            string reminderId = GetReminderId(interaction);
            Reminder reminder = _reminderRepository[reminderId];
            // An existing reminder takes the item's current description, due date and reminder time.
            if (reminder != null)
            {
                TraceTopics.ProcessAutomation.note("Updating existing reminder that was found: {}", reminderId);
                // Reminder already exists, update the description and times.
                reminder.Description = GetDescription(interaction);
                reminder.DueOn = dueDate;
                reminder.RemindOn = dueDateReminder;
                return;
            }

            TraceTopics.ProcessAutomation.note("No reminder was found for interaction {}, creating a new reminder with ID {}", interaction.InteractionId, reminderId);
            reminder = CreateReminder(interaction, dueDateReminder, reminderId, dueDate);
            _reminderRepository.Add(reminder);
        }

        private Reminder CreateReminder(IInteraction interaction, DateTime dueDateReminder, string reminderId, DateTime dueDate)
        {
            string interactionId = interaction.InteractionId;
            // The launch callback captures only the id, while snooze and dismiss capture the whole
            // interaction so they can write its attributes.
            var reminder = new Reminder(reminderId, GetDescription(interaction), dueDate, dueDateReminder, _WorkItemImage,
                r => LaunchWorkItem(r, interactionId),
                r => SnoozeWorkItem(r, interaction),
                r => DismissWorkItem(r, interaction));
            return reminder;
        }

        private static void DismissWorkItem(Reminder reminder, IInteraction interaction)
        {
            PELMEDEX.Guard.ArgumentNotNull(reminder, "reminder");
            PELMEDEX.Guard.ArgumentNotNull(interaction, "interaction");

            try
            {
                TraceTopics.ProcessAutomation.status("Dismissing work item {}", interaction.InteractionId);

                // Clear the reminder, so the reminder won't popup again
                interaction.SetAttribute("Eic_DueDateReminder", "");
            }
            catch (Exception ex)
            {
                TraceTopics.ProcessAutomation.exception(ex, "Error dismissing work item {} for interaction {}", reminder.Id, interaction.InteractionId);
                throw;
            }
        }

        private static void SnoozeWorkItem(Reminder reminder, IInteraction interaction)
        {
            PELMEDEX.Guard.ArgumentNotNull(reminder, "reminder");
            PELMEDEX.Guard.ArgumentNotNull(interaction, "interaction");

            try
            {
                TraceTopics.ProcessAutomation.status("Snoozing work item {} until {}", interaction.InteractionId, reminder.RemindOn);

                // Snooze for the snooze delay period
                string dueDate = EncodeDateTime(reminder.RemindOn);

                // Note: we don't clear the reminder.Description  - this means the work item will still be updated if the reminder is re-added.
                // The downside is the reminder will display stale information (though this is only automatic for Due / Expired reminders).
                // The upside is worth the trade-off, As it's better than losing the description since:
                // a) It's rare the information would actually change
                // b) If it did change, the original interaction is available to access the new information

                interaction.SetAttribute("Eic_DueDateReminder", dueDate);
            }
            catch (Exception ex)
            {
                TraceTopics.ProcessAutomation.exception(ex, "Error snoozing work item {} for interaction {}", reminder.Id, interaction.InteractionId);
                throw;
            }
        }

        private void LaunchWorkItem(Reminder reminder, string interactionId)
        {
            PELMEDEX.Guard.ArgumentNotNull(reminder, "interaction");
            PELMEDEX.Guard.ArgumentNotNull(interactionId, "interaction");

            try
            {
                TraceTopics.ProcessAutomation.status("Launching the work item {} for reminder id {}", interactionId, reminder.Id);
                _workItemLauncher.Launch(interactionId);
            }
            catch (Exception ex)
            {
                TraceTopics.ProcessAutomation.exception(ex, "Error opening work item {} for interaction {}", reminder.Id, interactionId);
                throw;
            }
        }

        private static string EncodeDateTime(DateTime value)
        {
            // For example, 5 March 2024 14:07:09.250 UTC encodes as "20240305140709Z", so the
            // milliseconds are dropped.
            return value.ToUniversalTime().ToString(_DateTimeEncodingFormat, CultureInfo.InvariantCulture);
        }
    }
}
