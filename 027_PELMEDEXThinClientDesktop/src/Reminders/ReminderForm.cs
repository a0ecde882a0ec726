/*
 * Shows the reminders that ReminderFormPresenter hands it, in a list with a description column and
 * a due-in column. It turns button, double-click and snooze-choice events into calls on that
 * presenter. The presenter drives the form through the IReminderView methods, and most of these
 * queue their work with BeginInvoke so it runs on the UI thread whichever thread calls them,
 * including repository change callbacks. Loading the form tells the presenter the view is ready,
 * and only then does it start pushing snooze options and reminders. A one-minute timer rewrites
 * the due-in texts in place, and disposing the form detaches the presenter from the repository.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.Desktop.Reminders
{
  public partial class ReminderForm : ConnectedForm, IReminderView
  {
    /// <summary>
    /// Texts from ReminderStrings are read once into statics when the class is first used; the unit
    /// pairs and due-in formats feed GetDueInString and StringForTimeUnit.
    /// </summary>
    private static readonly string _TitleFormat = ReminderStrings.ReminderFormTitleFormat;
    private static readonly string _Day = ReminderStrings.DaySingular;
    private static readonly string _Days = ReminderStrings.DayPlural;
    private static readonly string _Hour = ReminderStrings.HourSingular;
    private static readonly string _Hours = ReminderStrings.HourPlural;
    private static readonly string _Minute = ReminderStrings.MinuteSingular;
    private static readonly string _Minutes = ReminderStrings.MinutePlural;
    private static readonly string _ReminderDueInNow = ReminderStrings.ReminderDueInNow;
    private static readonly string _ReminderOverdue = ReminderStrings.ReminderOverdue;
    private static readonly string _ReminderDueInFormat = ReminderStrings.ReminderDueInFormat;

    /// <summary>
    /// Holds the reminder logic; the form forwards its events here and renders what comes back
    /// through IReminderView.
    /// </summary>
    private readonly ReminderFormPresenter _presenter;
    private readonly WindowFlasher _windowFlasher;

    public ReminderForm( IConnectionState connectionState )
      : base( connectionState )
    {
      InitializeComponent();

      // The presenter subscribes to the repository as it is built, so the Disposed handler hooked
      // up next is needed to drop that subscription when the form goes away.
      _presenter = new ReminderFormPresenter( this, ServiceLocator.Current.GetInstance<IReminderRepository>() );
      Disposed += OnDisposed;

      _windowFlasher = new WindowFlasher( this );
      _windowFlasher.FlashCount = 5;
    }

    #region Work Item List

    /// <summary>
    /// Causes the reminder form to refresh the work item list, move to the foreground, and flash.
    /// </summary>
    public virtual void MakeImportant()
    {
      // Refreshes first so that a form brought back to attention shows current reminders; if none
      // remain, the presenter closes the form instead.
      _presenter.UpdateReminderList();

      // If the window is minimized, restore it
      if ( WindowState == FormWindowState.Minimized )
      {
        WindowState = FormWindowState.Normal;
      }

      BringToFront();

      _windowFlasher.Flash();
    }

    /// <summary>
    /// Called when the control is disposed.
    /// </summary>
    private void OnDisposed( object sender, EventArgs e )
    {
      _presenter.Dispose();
    }

    protected override void OnLoad( EventArgs e )
    {
      base.OnLoad( e );

      // Runs after base.OnLoad, when the window handle that BeginInvoke needs exists. Until
      // OnViewReady is called, the presenter's UpdateReminderList returns without touching the
      // view.
      _presenter.OnViewReady();
    }

    #endregion

    #region IReminderView Members

    public void SetSnoozeOptions( IEnumerable<TimeSpanDisplay> timeSpans )
    {
      // Selecting index 0 raises cmbSnoozeTime_SelectedIndexChanged, which gives the presenter the
      // first option as its snooze duration.
      BeginInvoke( new Action<IEnumerable<TimeSpanDisplay>>( times =>
      {
        cmbSnoozeTime.DataSource = times;
        cmbSnoozeTime.SelectedIndex = 0;
      } ), timeSpans);
    }

    public void ShowError( string errorText )
    {
      BeginInvoke(new Action<string>(text =>
                                  {
                                    MessageBox.Show( text, 
                                                     ReminderStrings.ErrorCaption,
                                                     MessageBoxButtons.OK, 
                                                     MessageBoxIcon.Exclamation);
                                  }), errorText);
    }

    public void CloseView()
    {
     // Close is queued rather than called, so a close requested from inside a presenter call runs
     // after the current handler has finished.
     BeginInvoke(new MethodInvoker(Close));
    }

    public void SetDescription(string text)
    {
      BeginInvoke(new Action<string>(t => lblDescription.Text = t), text);
    }

    public void SetSubheading(string text)
    {
      BeginInvoke(new Action<string>(t => lblDueDate.Text = t), text);
    }

    public void SetSelectedImage(Image image)
    {
      selectedImagePictureBox.Image = image;
    }

    public void SetReminders(IList<Reminder> reminders)
    {
      BeginInvoke(new Action<IList<Reminder>>( r =>
                                     {
                                       Text = string.Format(_TitleFormat, r.Count);

                                       // Selected ids are captured before the list is cleared, so
                                       // the same reminders, matched by Id, are reselected in the
                                       // rebuilt list even when the repository returns new
                                       // Reminder objects.
                                       var selectedIds = GetSelectedReminderIds();
                                       ClearReminderLists();
                                       CreateAndAddListViewItemsForReminders( r, selectedIds );
                                       ResetSelectedItems(selectedIds);
                                     }), reminders);
    }

    /// <summary>
    /// If nothing was selected before, the first row is selected, and its SelectedIndexChanged
    /// updates the presenter. If the list is empty as well, no selection event can occur, so the
    /// presenter's selection is cleared directly.
    /// </summary>
    private void ResetSelectedItems( ICollection<string> selectedReminderIds )
    {
      if (listWorkItems.Items.Count > 0 && selectedReminderIds.Count == 0)
      {
        listWorkItems.Items[0].Selected = true;
      }
      else if (selectedReminderIds.Count == 0)
      {
        // Clear selection in presenter.
        _presenter.SetSelectedReminders(new List<Reminder>());
      }
    }

    private void CreateAndAddListViewItemsForReminders( IEnumerable<Reminder> reminders, ICollection<string> selectedReminderIds )
    {
      var items = new List<ListViewItem>();
      foreach (var reminder in reminders)
      {
        // An item is marked selected before it is added when its reminder's Id was selected before
        // the rebuild.
        items.Add(CreateReminderListViewItem(reminder, selectedReminderIds.Contains(reminder.Id)));
      }
      listWorkItems.Items.AddRange( items.ToArray() );
    }

    private IList<string> GetSelectedReminderIds()
    {
      var selectedReminders = GetSelectedReminders();
      IList<string> selectedIds = new List<string>();
      foreach ( var selectedReminder in selectedReminders )
      {
        selectedIds.Add( selectedReminder.Id);
      }
      return selectedIds;
    }

    private void ClearReminderLists()
    {
      listWorkItems.Items.Clear();
      // The image list is cleared along with the items because every rebuild adds each reminder's
      // image again under its Id.
      reminderImageList.Images.Clear();
    }

    public void SetActionsEnabled(bool value)
    {
      BeginInvoke(new Action<bool>(enabled => 
                                   {
                                     cmbSnoozeTime.Enabled = 
                                         btnDismiss.Enabled = btnDismissAll.Enabled = btnOpenItem.Enabled = btnSnooze.Enabled = enabled;
                                   } ), value);
    }

    private ListViewItem CreateReminderListViewItem(Reminder reminder, bool selectedByDefault)
    {
      var item = new ListViewItem();
      item.Tag = reminder;
      UpdateListViewItem(item);
      // The image key is the reminder Id under which AddImageToImageList stored the image, which
      // ties the row to its icon.
      item.ImageKey = AddImageToImageList(reminder);
      item.Selected = selectedByDefault;
      return item;
    }

    private string AddImageToImageList(Reminder reminder)
    {
      // A null reminder adds no image and gets an empty key.
      if (reminder == null) return "";
      reminderImageList.Images.Add(reminder.Id, reminder.Image);
      return reminder.Id;
    }

    /// <summary>
    /// Used when an item is created and again on each timer tick. It overwrites existing subitems
    /// rather than adding new ones, so repeated refreshes keep the description at index 0 and the
    /// due-in text at index 1, matching the two columns. Items whose Tag is not a Reminder are left
    /// unchanged.
    /// </summary>
    private static void UpdateListViewItem(ListViewItem item)
    {
      var reminder = item.Tag as Reminder;
      if (reminder == null) { return; }

      if (item.SubItems.Count > 0)
      {
        item.SubItems[0].Text = reminder.Description;
      }
      else
      {
        item.SubItems.Add(reminder.Description);
      }

      var dueInText = GetDueInString( reminder );
      
      if (item.SubItems.Count > 1)
      {
        item.SubItems[1].Text = dueInText;
      }
      else
      {
        item.SubItems.Add(dueInText);
      }
    }

    private void UpdateListViewItems()
    {
      foreach (ListViewItem item in listWorkItems.Items)
      {
        UpdateListViewItem(item);
      }
    }

    /// <summary>
    /// Each change sends the whole current selection to the presenter, which then enables the
    /// actions and sets the description, image and subheading.
    /// </summary>
    private void listWorkItems_SelectedIndexChanged(object sender, EventArgs e)
    {
      var selectedReminders = GetSelectedReminders();
      _presenter.SetSelectedReminders(selectedReminders);
    }

    /// <summary>
    /// Reads reminders back from the item Tags and skips items that carry none.
    /// </summary>
    private IList<Reminder> GetSelectedReminders()
    {
      var items = new List<Reminder>();

      foreach (ListViewItem item in listWorkItems.SelectedItems)
      {
        var reminder = item.Tag as Reminder;
        if (reminder != null)
        {
          items.Add(reminder);
        }
      }

      return items;
    }

    #endregion

    #region Button Click Event Handlers

    private void btnDismissAll_Click( object sender, EventArgs e )
    {
      _presenter.OnDismissAll();
    }

    private void btnOpenItem_Click( object sender, EventArgs e )
    {
      _presenter.OnOpenItems();
    }

    private void btnDismiss_Click( object sender, EventArgs e )
    {
      _presenter.OnDismiss();
    }

    private void btnSnooze_Click( object sender, EventArgs e )
    {
      _presenter.OnSnooze();
    }

    private void cmbSnoozeTime_SelectedIndexChanged( object sender, EventArgs e )
    {
      // The designer sets ValueMember to Duration, so SelectedValue is the chosen option's
      // TimeSpan, which becomes the duration that OnSnooze applies.
      _presenter.Snooze = (TimeSpan) cmbSnoozeTime.SelectedValue;
    }

    /// <summary>
    /// Fires every 60 seconds, as set in the designer, and recomputes the due-in texts against the
    /// current time without querying the repository.
    /// </summary>
    private void refreshTimer_Tick( object sender, EventArgs e )
    {
      UpdateListViewItems();
    }

    #endregion

    /// <summary>
    /// Uses the first nonzero component of DueOn minus now, checking days, then hours, then
    /// minutes. TimeSpan components share the sign of the span: due in 1 day 5 hours gives the text
    /// for 1 day, while 2 hours 30 minutes ago gives Hours = -2 and an overdue text for 2 hours.
    /// Within a minute either way, all three components are zero and the due-now text is returned.
    /// </summary>
    private static string GetDueInString( Reminder reminder )
    {
      var now = SystemTime.Now;
      var timeDiff = reminder.DueOn - now;
      string dueInString;
      if( StringForTimeUnit( timeDiff.Days, _Day, _Days, out dueInString ) )
      {
        return dueInString;
      }
      if( StringForTimeUnit( timeDiff.Hours, _Hour, _Hours, out dueInString ) )
      {
        return dueInString;
      }
      if( StringForTimeUnit( timeDiff.Minutes, _Minute, _Minutes, out dueInString ) )
      {
        return dueInString;
      }
      return _ReminderDueInNow;
    }

    /// <summary>
    /// Returns false for zero so the caller tries the next smaller unit. A negative amount means
    /// overdue: its absolute value is shown and the overdue text fills the third format argument.
    /// The singular unit is used only for exactly 1, and Trim strips whitespace left at either end,
    /// for example when the third argument is empty.
    /// </summary>
    private static bool StringForTimeUnit(int amount, string singularUnit, string pluralUnit, out string result )
    {
      result = "";
      if( amount == 0 )
      {
        return false;
      }
      var due = amount < 0;
      var toUse = due ? amount*-1 : amount;
      result = string.Format( _ReminderDueInFormat, toUse, toUse == 1 ? singularUnit : pluralUnit, due ? _ReminderOverdue : "" ).Trim();
      return true;
    }

    private void listWorkItems_DoubleClick( object sender, EventArgs e )
    {
      // Double-clicking a row does the same as the open button and acts on the current selection.
      _presenter.OnOpenItems();
    }
  }
}
