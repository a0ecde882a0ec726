/*
 * Keeps the reminder list and the selection behind the reminder form, and carries out dismiss,
 * open and snooze on them. It subscribes to the repository's change event as it is built; each
 * change re-fetches the reminders due now and either pushes them to the view or closes the view
 * when none remain. Until OnViewReady is called, these refreshes do nothing. The view reports
 * selection changes through SetSelectedReminders, which decides which actions are enabled and what
 * the header shows. Each action runs over a copy of a list through ForEachReminder, which shows
 * one error if anything failed, or closes the view after a dismiss or snooze that covered every
 * reminder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.Desktop.Reminders
{
  public class ReminderFormPresenter : IDisposable
  {
    private static readonly string _SnoozeDurationFormat = ReminderStrings.SnoozeDurationFormat;
    private static readonly string _Day = ReminderStrings.DaySingular;
    private static readonly string _Days = ReminderStrings.DayPlural;
    private static readonly string _Hour = ReminderStrings.HourSingular;
    private static readonly string _Hours = ReminderStrings.HourPlural;
    private static readonly string _Minute = ReminderStrings.MinuteSingular;
    private static readonly string _Minutes = ReminderStrings.MinutePlural;

    private static readonly string _SingleSelectionSubheadingFormat =
     ReminderStrings.SingleSelectedReminderDueOnFormat;

    private static readonly string _MultipleSelectionSubheadingFormat =
        ReminderStrings.MultipleSelectedReminderDueOnFormat;

    private readonly IReminderView _view;
    private readonly IReminderRepository _reminderRepository;
    /// <summary>
    /// Stays false until OnViewReady, so a repository change that arrives before the form has
    /// loaded pushes nothing to the view.
    /// </summary>
    private bool _viewReady;

    /// <summary>
    /// Set from the view's snooze choice; OnSnooze adds it to the current time.
    /// </summary>
    private TimeSpan _snooze;

    private IList<Reminder> _currentReminderList = new List<Reminder>();
    private IList<Reminder> _selectedReminders = new List<Reminder>();

    /// <summary>
    /// Serializes UpdateReminderList, which can be entered from repository change events and from
    /// the form's MakeImportant, so that fetches and view updates do not interleave.
    /// </summary>
    private readonly object _updateReminderLock = new object();

    public ReminderFormPresenter( IReminderView reminderView, IReminderRepository reminderRepository )
    {
      _view = reminderView;
      _reminderRepository = reminderRepository;
      // Undone in Dispose; otherwise the repository keeps a reference to this presenter and keeps
      // calling it after its form is gone.
      _reminderRepository.RepositoryChanged += OnRepositoryChanged;
    }

    public void OnViewReady()
    {
      _viewReady = true;
      SetViewSnoozeOptions();
      // The initial update passes true so that an empty list still shows the form instead of
      // closing it at once.
      UpdateReminderList( true );
    }

    private void SetViewSnoozeOptions()
    {
      TraceTopics.Desktop.verbose( "Setting the reminder view's snooze options" );
      // Thirteen fixed options from 1 minute to 4 days, each pairing a TimeSpan with its display
      // text. The view selects the first one, which makes 1 minute the starting snooze.
      _view.SetSnoozeOptions( new[]
                      {
                        new TimeSpanDisplay( TimeSpan.FromMinutes( 1 ), SnoozeFor( 1, _Minute ) ),
                        new TimeSpanDisplay( TimeSpan.FromMinutes( 5 ), SnoozeFor( 5, _Minutes ) ),
                        new TimeSpanDisplay( TimeSpan.FromMinutes( 10 ), SnoozeFor( 10, _Minutes ) ),
                        new TimeSpanDisplay( TimeSpan.FromMinutes( 15 ), SnoozeFor( 15, _Minutes ) ),
                        new TimeSpanDisplay( TimeSpan.FromMinutes( 30 ), SnoozeFor( 30, _Minutes ) ),
                        new TimeSpanDisplay( TimeSpan.FromHours( 1 ), SnoozeFor( 1, _Hour ) ),
                        new TimeSpanDisplay( TimeSpan.FromHours( 2 ), SnoozeFor( 2, _Hours ) ),
                        new TimeSpanDisplay( TimeSpan.FromHours( 4 ), SnoozeFor( 4, _Hours ) ),
                        new TimeSpanDisplay( TimeSpan.FromHours( 8 ), SnoozeFor( 8, _Hours ) ),
                        new TimeSpanDisplay( TimeSpan.FromDays( 1 ), SnoozeFor( 1, _Day ) ),
                        new TimeSpanDisplay( TimeSpan.FromDays( 2 ), SnoozeFor( 2, _Days ) ),
                        new TimeSpanDisplay( TimeSpan.FromDays( 3 ), SnoozeFor( 3, _Days ) ),
                        new TimeSpanDisplay( TimeSpan.FromDays( 4 ), SnoozeFor( 4, _Days ) ),
                      });
    }

    private static string SnoozeFor( int number, string units )
    {
      // Fills the snooze format with a count and a unit, for example 5 and the plural minute text.
      return string.Format( _SnoozeDurationFormat, number, units );
    }

    public void UpdateReminderList()
    {
      UpdateReminderList( false );
    }

    public void UpdateReminderList(bool initialUpdate)
    {
      lock ( _updateReminderLock)
      {
        if ( !_viewReady )
        {
          return;
        }

        // Fetches the reminders as of the current time; the result replaces the list that
        // AllRemindersSelected and OnDismissAll work from.
        _currentReminderList = _reminderRepository.GetReminders( SystemTime.Now );

        if ( !initialUpdate && _currentReminderList.Count == 0 )
        {
          TraceTopics.Desktop.status("There are no reminders left to display in the reminder list, closing the reminder form");
          _view.CloseView();
        }
        else
        {
          TraceTopics.Desktop.verbose("Setting {} reminders on the view", _currentReminderList.Count);
          _view.SetReminders( _currentReminderList );
        }
      }
    }

    /// <summary>
    /// The view calls this on every selection change, and with an empty list when a rebuilt list
    /// has no rows.
    /// </summary>
    public void SetSelectedReminders( IList<Reminder> reminders )
    {
      _selectedReminders = reminders;
      TraceTopics.Desktop.verbose("There are {} selected reminders", _selectedReminders.Count);

      var oneSelected = _selectedReminders.Count == 1;
      var moreThanOneSelected = _selectedReminders.Count > 1;

      _view.SetActionsEnabled( oneSelected || moreThanOneSelected );

      var description = "";
      Image image = null;
      if ( oneSelected )
      {
        description = _selectedReminders[0].Description;
        image = _selectedReminders[0].Image;
      }
      
      _view.SetDescription( description );
      _view.SetSelectedImage(image);

      // A single selection shows its due time in the "f" pattern (full date, short time). Any
      // other count, zero included, fills the multiple-selection format with that count.
      if ( oneSelected )
      {
        _view.SetSubheading(
            string.Format(
                _SingleSelectionSubheadingFormat,
                _selectedReminders[0].DueOn.ToString("f")));
      }
      else
      {
        _view.SetSubheading( string.Format( _MultipleSelectionSubheadingFormat, _selectedReminders.Count ) );
      }
    }

    private void OnRepositoryChanged( object sender, EventArgs e )
    {
      UpdateReminderList();
    }

    #region Action-Producing Methods

    public TimeSpan Snooze
    {
      get { return _snooze; }
      set { _snooze = value; }
    }

    /// <summary>
    /// Compares counts only: 3 selected out of 3 is true, and with nothing selected and no
    /// reminders it is also true.
    /// </summary>
    private bool AllRemindersSelected
    {
      get { return _selectedReminders.Count == _currentReminderList.Count; }
    }

    public void OnDismiss()
    {
      using (TraceTopics.Desktop.scope())
      {
        var reminders = new List<Reminder>(_selectedReminders);
        // Asks for the view to close after a fully successful dismiss only when every current
        // reminder was selected.
        DismissReminders(reminders, AllRemindersSelected);
      }
    }

    public void OnDismissAll()
    {
      using (TraceTopics.Desktop.scope())
      {
        var reminders = new List<Reminder>(_currentReminderList);
        // Dismisses every current reminder and always asks for the view to close if all of them
        // succeed.
        DismissReminders(reminders, true);
      }
    }

    private void DismissReminders( IEnumerable<Reminder> reminders, bool closeOnComplete )
    {
      // All removals happen inside the repository's BatchChange scope, which is disposed once the
      // loop ends.
      using (_reminderRepository.BatchChange)
      {
        ForEachReminder( reminders, ReminderStrings.ErrorDismissing, closeOnComplete, reminder =>
                                                                                              {
                                                                                                TraceTopics.Desktop.verbose( "Dismissing reminder {}", reminder.Id) ;
                                                                                                DismissReminder( reminder );
                                                                                              });
      }
    }

    private void DismissReminder( Reminder reminder )
    {
      // The reminder is removed from the repository before Dismiss is called on the reminder
      // itself.
      _reminderRepository.Remove( reminder );
      reminder.Dismiss();
    }

    public void OnOpenItems()
    {
      using (TraceTopics.Desktop.scope())
      {
        // With nothing selected there is nothing to open; opening never asks for the view to
        // close.
        if ( _selectedReminders.Count == 0)
        {
          return;
        }

        var reminders = new List<Reminder>(_selectedReminders);
        ForEachReminder(reminders, ReminderStrings.ErrorOpening, false, reminder =>
                                                      {
                                                        TraceTopics.Desktop.verbose( "Opening reminder {}", reminder.Id); 
                                                        reminder.Open();
                                                      });
      }
    }

    public void OnSnooze()
    {
      using (TraceTopics.Desktop.scope())
      using (_reminderRepository.BatchChange)
      {
        // now is read once, so every snoozed reminder gets the same end time: at 10:00 with a
        // 15-minute snooze, all of them are snoozed until 10:15.
        var now = SystemTime.Now;
        var reminders = new List<Reminder>(_selectedReminders);
        ForEachReminder(reminders, ReminderStrings.ErrorSnoozing, AllRemindersSelected, reminder =>
                                                         {
                                                           var snoozeUntil = now + _snooze;
                                                           TraceTopics.Desktop.verbose(
                                                               "Snoozing reminder {} until {}", reminder.Id,
                                                               snoozeUntil);
                                                           reminder.Snooze( snoozeUntil );
                                                         });
      }
    }

    #endregion

    public void Dispose()
    {
      // Detaches from the repository; the form calls this when it is disposed.
      _reminderRepository.RepositoryChanged -= OnRepositoryChanged;
    }

    /// <summary>
    /// Runs the action on each reminder inside its own try, so one failure does not stop the rest;
    /// every exception is caught and only recorded. If anything failed and the message is
    /// non-empty, that message is shown once for the whole batch. A run with no failures closes the
    /// view only when closeOnComplete is set.
    /// </summary>
    private void ForEachReminder( IEnumerable<Reminder> reminders, string errorMessage, bool closeOnComplete, Action<Reminder> execute )
    {
      var success = true;
      foreach ( var reminder in reminders )
      {
        try
        {
          execute( reminder );
        }
        catch
        {
          success = false;
        }
      }

      if ( !success && !string.IsNullOrEmpty( errorMessage ) )
      {
        _view.ShowError( errorMessage );
      }
      else if ( success && closeOnComplete )
      {
        TraceTopics.Desktop.status("An action is complete, and all items were selected - closing the reminder form");
        _view.CloseView();
      }
      else
      {
        TraceTopics.Desktop.warning("Action completed unsuccessfully, but no error message was provided to the user");
      }
    }
  }
}
