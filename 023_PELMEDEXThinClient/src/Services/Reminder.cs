/*
 * Models a reminder identified by a non-empty id, with a description, due and remind times, an
 * image, and callbacks for open, snooze and dismiss. Setting Description, DueOn or RemindOn to a
 * different value raises ReminderChanged; setting Image does not. Snoozing sets RemindOn and then
 * calls the snoozed callback. Dismiss and Open only call their callbacks, and any exception a
 * callback throws is traced and rethrown. Equality and hashing use the id alone, so two reminders
 * with the same id but different times compare equal.
 */
using System;
using System.Drawing;

namespace PELMEDEX.ThinClient.Services
{
    public class Reminder : IEquatable<Reminder>
    {
        private readonly string _id;
        private readonly Action<Reminder> _open;
        private readonly Action<Reminder> _snoozed;
        private readonly Action<Reminder> _dismissed;

        private string _description;
        private DateTime _dueOn;
        private DateTime _remindOn;
        private Image _image;

        public event EventHandler ReminderChanged;

        /// <summary>
        /// This form leaves the snooze and dismiss callbacks null. Snooze still moves RemindOn, and
        /// Dismiss does nothing.
        /// </summary>
        public Reminder(string id, string description, DateTime dueOn, DateTime remindOn, Image image, Action<Reminder> open) 
            : this(id, description, dueOn, remindOn, image, open, null, null)
        {            
        }

        public Reminder(string id, string description, DateTime dueOn, DateTime remindOn, Image image, Action<Reminder> open, Action<Reminder> snoozed, Action<Reminder> dismissed)
        {
            // The image and all callbacks may be null. dueOn and remindOn are not checked against
            // each other.
            Guard.ArgumentNotNullOrEmptyString(id, "id");
            Guard.ArgumentNotNullOrEmptyString(description, "description");

            _id = id;
            _description = description;
            _dueOn = dueOn;
            _remindOn = remindOn;
            _image = image;
            _open = open;
            _snoozed = snoozed;
            _dismissed = dismissed;

            TraceTopics.Core.verbose("New Reminder: Id: {}, DueOn: {}, RemindOn: {}, Description: {}", _id, _dueOn, _remindOn, _description);
        }

        public string Id
        {
            get { return _id; }
        }

        public virtual string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnReminderChanged();
                }
            }
        }

        public virtual DateTime DueOn
        {
            get { return _dueOn; }
            set
            {
                if (_dueOn != value)
                {
                    _dueOn = value;
                    OnReminderChanged();
                }
            }
        }

        public virtual DateTime RemindOn
        {
            get { return _remindOn; }
            set
            {
                if (_remindOn != value)
                {
                    _remindOn = value;
                    OnReminderChanged();
                }
            }
        }

        private void OnReminderChanged()
        {
            EventsHelper.Raise(ReminderChanged, this, EventArgs.Empty);
        }

        public virtual Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }

        public virtual void Snooze(TimeSpan timeSpan)
        {
            // The span is added to the current RemindOn, not to the current time. For example, a
            // RemindOn of 10:00 snoozed by 15 minutes becomes 10:15 even if it is already 10:40.
            SnoozeRemindOn(RemindOn.Add(timeSpan));
        }

        public virtual void Snooze(DateTime until)
        {
            SnoozeRemindOn(until);
        }

        /// <summary>
        /// If the new time equals the old one, no ReminderChanged is raised, but the snoozed
        /// callback is still called.
        /// </summary>
        private void SnoozeRemindOn(DateTime newRemindOn)
        {
            RemindOn = newRemindOn;
            OnSnoozed();
        }

        protected virtual void OnSnoozed()
        {
            CallAction(_snoozed);
        }

        public void Dismiss()
        {
            OnDismissed();
        }

        protected virtual void OnDismissed()
        {
            CallAction(_dismissed);
        }

        public virtual void Open()
        {
            CallAction(_open);
        }

        /// <summary>
        /// A null action is skipped. The bare throw rethrows the callback's exception with its
        /// original stack after tracing it.
        /// </summary>
        private void CallAction(Action<Reminder> action)
        {
            try
            {
                if(action != null)
                {
                    action(this);
                }
            }
            catch(Exception e)
            {
                TraceTopics.Core.exception(e, "Error invoking a reminder action");
                throw;
            }
        }

        #region Equality and hashing

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means an instance of a subclass never equals a Reminder through
            // Equals(object), although Equals(Reminder) accepts one.
            if (obj.GetType() != typeof(Reminder)) return false;
            return Equals((Reminder)obj);
        }

        public bool Equals(Reminder other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Both ids are strings, so this is ordinal string equality.
            return Equals(other._id, _id);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The constructor guarantees a non-empty id, so this never hits a null id.
                return _id.GetHashCode();
            }
        }

        #endregion

        #region ToString()

        public override string ToString()
        {
            return string.Format("[ID: {0}, DueOn: {1}, RemindOn: {2}]", Id, DueOn, RemindOn);
        }

        #endregion
    }
}
