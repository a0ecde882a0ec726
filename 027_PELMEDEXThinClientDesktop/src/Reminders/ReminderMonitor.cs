using System;
using System.Timers;

using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.Desktop.Reminders
{
	/// <summary>
	/// This it the primary implementation of the reminder monitor service
	/// It is responsible for keeping track of all known reminders and pushing them up to the UI when necessary.
	/// </summary>
	/// <seealso cref="IReminderMonitor"/>
	public class ReminderMonitor : IReminderMonitor
	{
		private readonly IReminderRepository _ReminderRepository;
		private readonly IReminderFormService _ReminderFormService;
		private ReminderForm _ReminderForm;
		private readonly Timer _Timer;
		private bool _Started;

		public ReminderMonitor(IReminderRepository reminderRepository, IReminderFormService reminderFormService)
		{
			Guard.ArgumentNotNull(reminderRepository, "reminderRepository");
			Guard.ArgumentNotNull(reminderFormService, "reminderFormService");

			_ReminderRepository = reminderRepository;
			_ReminderRepository.RepositoryChanged += OnRepositoryChanged;
			_ReminderFormService = reminderFormService;

			_Timer = new Timer();
			_Timer.BeginInit();
			// AutoReset is off, so each elapse fires once and the timer is re-armed only by
			// UpdateTimerForNextReminder.
			_Timer.AutoReset = false;
			_Timer.Enabled = false;
			_Timer.Elapsed += OnTimerElapsed;
			_Timer.EndInit();
		}

		public void Start()
		{
			TraceTopics.Desktop.status("Starting the reminder monitor");

			_Started = true;
			ProcessReminders();

			TraceTopics.Desktop.status("Reminder monitor is started");
		}

		public void Stop()
		{
			TraceTopics.Desktop.status("Stopping the reminder monitor");

			_Started = false;
			_Timer.Enabled = false;

			TraceTopics.Desktop.status("Reminder monitor is stopped");
		}

		/// <summary>
		/// Goes through the collection of reminders and displays the reminder form if necessary
		/// </summary>
		private void ProcessReminders()
		{
			using (TraceTopics.Desktop.scope())
			{
			    _Timer.Stop();

				// Reminders already due are shown right away, while the timer below is set only
				// for the next future one.
				if (_ReminderRepository.RemindersExist(SystemTime.Now))
				{
					TraceTopics.Desktop.status("Reminders exist, displaying the reminder form.");
					_ReminderFormService.Show();
				}

				UpdateTimerForNextReminder();
			}
		}

		/// <summary>
		/// Find the next reminder and sets a timer to fire when the next reminder should be displayed
		/// </summary>
		private void UpdateTimerForNextReminder()
		{
			ScopeTrace scope = TraceTopics.Desktop.scope();

			try
			{
                // Make sure the timer is stopped in case there is nothing to update to
				_Timer.Stop();

				DateTime now = SystemTime.Now;
				// Passing true skips reminders already past, because those are handled by
				// RemindersExist and the form.
				Reminder reminder = _ReminderRepository.GetNextReminder(now, true);

				if (reminder == null)
				{
					TraceTopics.Desktop.status("Updating reminder timer, no next reminder, shutting down until something changes");
					return;
				}

				TimeSpan interval = reminder.RemindOn - now;
				TraceTopics.Desktop.status("Updating reminder timer to interval {} for next reminder", interval.TotalMilliseconds);

				// System.Timers.Timer rejects intervals of zero or less and above Int32.MaxValue
				// ms. A reminder due now gives 0 and becomes 1 ms. A reminder 60 days away (about
				// 5.18e9 ms) is clamped to about 24.8 days, and the next elapse simply
				// reschedules.
				_Timer.Interval = Math.Min(Math.Max(interval.TotalMilliseconds, 1d), int.MaxValue);
				_Timer.Start();
			}
			finally
			{
				if (scope != null)
				{
					scope.Dispose();
				}
			}
		}

		private void OnTimerElapsed(object sender, ElapsedEventArgs e)
		{
			TraceTopics.Desktop.verbose("Processing reminders due to the timer elapsing");
			ProcessReminders();
		}

		private void OnRepositoryChanged(object sender, EventArgs e)
		{
			// Changes made before Start are ignored, since Start processes the whole repository
			// once.
			if (!_Started)
			{
				return;
			}

			TraceTopics.Desktop.verbose("Processing reminders due to the repository changing");
			ProcessReminders();
		}
	}
}
