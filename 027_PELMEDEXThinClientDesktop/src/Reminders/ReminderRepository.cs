using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.Desktop.Reminders
{
    /// <summary>
    /// This it the default implementation of the reminder repository service
    /// </summary>
    /// <seealso cref="IReminderRepository"/>
    public class ReminderRepository : Collection<Reminder>, IReminderRepository
    {
        private readonly IDictionary<string, Reminder> _ReminderMap;
        private int _SuppressChangeNotifications;

        public ReminderRepository()
        {
            // Ids match case-insensitively, so "abc" and "ABC" are the same reminder.
            _ReminderMap = new Dictionary<string, Reminder>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns a batching object that will suppress repository change notifications
        /// until the batching object is disposed. This is especially useful for combining multiple
        /// operations.
        /// </summary>
        public IDisposable BatchChange
        {
            // Each read creates a new batcher and raises the suppression count. Dispose it,
            // ideally in a using block, or notifications stay suppressed.
            get { return new RepositoryChangeBatcher(this); }
        }

        /// <summary>
        /// Fires when the repository changes, like when a reminder is added, removed or changed.
        /// </summary>
        public event EventHandler RepositoryChanged;

        protected override void InsertItem(int index, Reminder item)
        {
            // Changes to an individual reminder are forwarded as repository changes until the
            // reminder is removed.
            item.ReminderChanged += OnReminderChanged;

            base.InsertItem(index, item);
            // Dictionary.Add throws ArgumentException when the id is already in the map.
            _ReminderMap.Add(item.Id, item);
            TraceTopics.Desktop.note("Reminder {} added to the reminder repository", item.Id);

            OnRepositoryChanged();
        }

        protected override void RemoveItem(int index)
        {
            var reminder = this[index];

            if (reminder != null)
            {
                reminder.ReminderChanged -= OnReminderChanged;
                _ReminderMap.Remove(reminder.Id);
                TraceTopics.Desktop.note("Reminder {} removed from the reminder repository and dismissed", reminder.Id);
            }

            base.RemoveItem(index);
            OnRepositoryChanged();
        }

        protected override void SetItem(int index, Reminder item)
        {
            var reminder = this[index];

            if (reminder != null)
            {
                reminder.ReminderChanged -= OnReminderChanged;
                _ReminderMap.Remove(reminder.Id);
            }

            item.ReminderChanged += OnReminderChanged;

            base.SetItem(index, item);
            _ReminderMap.Add(item.Id, item);

            OnRepositoryChanged();
        }

        protected override void ClearItems()
        {
            foreach (var reminder in this)
            {
                if (reminder != null)
                {
                    reminder.ReminderChanged -= OnReminderChanged;
                }
            }

            _ReminderMap.Clear();
            base.ClearItems();
            OnRepositoryChanged();
        }

        private void OnReminderChanged(object sender, EventArgs e)
        {
            OnRepositoryChanged();
        }

        private void OnRepositoryChanged()
        {
            using (TraceTopics.Desktop.scope())
            {
                // Suppressed notifications are not queued. Ending the outermost batch raises a
                // single event, whether or not anything changed.
                if (SuppressChangeNotifications)
                {
                    return;
                }

                EventsHelper.Raise(RepositoryChanged, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a reminder with a specific id
        /// </summary>
        /// <param name="id">The id of the reminder</param>
        /// <returns>The matching reminder if it exists, otherwise null</returns>
        public Reminder this[string id]
        {
            get
            {
                Reminder reminder;

                // A missing id returns null rather than throwing.
                if (!_ReminderMap.TryGetValue(id, out reminder))
                {
                    TraceTopics.Desktop.note("Unable to find reminder in repository: {}", id);
                }

                return reminder;
            }
        }

        /// <summary>
        /// Gets the first reminder, sorted by "RemindOn".
        /// </summary>
        /// <param name="startingAt">Point in time to start looking at. This will most likely be the current time.</param>
        /// <param name="futureReminderOnly">Flag to indicate you want the next reminder that will elapse in the future instead of any one right now.</param>
        /// <returns>The next upcoming reminder</returns>
        public Reminder GetNextReminder(DateTime startingAt, bool futureReminderOnly)
        {
            TraceTopics.Desktop.note("Next reminder requested for 'startingAt' {}, and future only? {}", startingAt, futureReminderOnly);

            if (Count == 0)
            {
                return null;
            }

            Reminder nextReminder = null;
            // Starting from MaxValue lets the first candidate always win, however far away it is.
            TimeSpan smallestInterval = TimeSpan.MaxValue;

            // A reminder that occurs before our point is a past reminder, not one that will elapse next

            foreach (Reminder reminder in this)
            {
                TimeSpan timeLeft = reminder.RemindOn - startingAt;

                // A reminder exactly at startingAt (0 ms left) still counts as future.
                if (futureReminderOnly && timeLeft.TotalMilliseconds < 0)
                {
                    continue;
                }

                // Strict comparison means that on equal RemindOn times, the reminder earliest in
                // collection order is returned.
                if (timeLeft < smallestInterval)
                {
                    smallestInterval = timeLeft;
                    nextReminder = reminder;
                }
            }

            TraceTopics.Desktop.status("GetNextReminder found the next reminder: {}", nextReminder);
            return nextReminder;
        }

        /// <summary>
        /// Retrieves a list of reminders that occur before a certain point in time
        /// </summary>
        /// <param name="occurringBefore">The time cutoff</param>
        /// <returns>A list of reminders that occur before a certain point in time</returns>
        public IList<Reminder> GetReminders(DateTime occurringBefore)
        {
            if (Count == 0)
            {
                return new List<Reminder>();
            }

            var matchingReminders = new List<Reminder>();

            foreach (var reminder in this)
            {
                // The cutoff is exclusive, so a reminder at exactly occurringBefore is not
                // included.
                if (reminder.RemindOn < occurringBefore)
                {
                    matchingReminders.Add(reminder);
                }
            }
            
            TraceTopics.Desktop.note("Reminder repository found {} reminders occurring before {}", matchingReminders.Count, occurringBefore);
            return matchingReminders;
        }

        /// <summary>
        /// Checks to see if a reminder exists that occurs before a certain point in time
        /// </summary>
        /// <param name="occurringBefore">The cutoff date</param>
        public bool RemindersExist(DateTime occurringBefore)
        {
            if (Count == 0)
            {
                return false;
            }

            foreach (var reminder in this)
            {
                // This uses the same exclusive cutoff as GetReminders, so both agree on which
                // reminders are due.
                if (reminder.RemindOn < occurringBefore)
                {
                    TraceTopics.Desktop.note("Reminders exist occurring before {}", occurringBefore);
                    return true;
                }
            }

            return false;
        }

        private bool SuppressChangeNotifications
        {
            get { return _SuppressChangeNotifications > 0; }
        }

        private void IncrementChangeNotificationSuppression()
        {
            _SuppressChangeNotifications++;
        }

        private void DecrementChangeNotificationSuppression()
        {
            // The count nests. With two batches open it goes 0, 1, 2; the first dispose leaves 1
            // with no event, and the second reaches 0 and raises one event. Extra disposes stay at
            // 0 and raise nothing.
            int original = _SuppressChangeNotifications;
            if (_SuppressChangeNotifications > 0)
            {
                _SuppressChangeNotifications--;
            }
            else
            {
                _SuppressChangeNotifications = 0;
            }

            // If our notification state has changed and we are not longer in "batching" mode,
            // then we should send the change notification
            if (_SuppressChangeNotifications == 0 && _SuppressChangeNotifications != original)
            {
                OnRepositoryChanged();
            }
        }

        private class RepositoryChangeBatcher : IDisposable
        {
            private readonly ReminderRepository _Repository;

            public RepositoryChangeBatcher(ReminderRepository repository)
            {
                _Repository = repository;
                _Repository.IncrementChangeNotificationSuppression();
            }

            public void Dispose()
            {
                _Repository.DecrementChangeNotificationSuppression();
            }
        }
    }
}
