/*
 * Keeps a single reminder form. Show switches to the UI thread through IUserInterfaceContext, then
 * either creates and shows a new form from the service locator (when none exists or the last one
 * is disposed or disposing) or calls MakeImportant on the live form to refresh, raise and flash
 * it.
 */
using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.Desktop.Reminders
{
  public class ReminderFormService : IReminderFormService
  {
    private ReminderForm _ReminderForm;

    public void Show()
    {
      TraceTopics.Desktop.note("Showing the Reminder form");

      var uiContext = ServiceLocator.Current.GetInstance<IUserInterfaceContext>();
      uiContext.Execute<object>(s =>
      {
        TraceTopics.Desktop.status("Showing the Reminder form (on the UI thread)");
        ShowCore();
      }, null);
    }

    private void ShowCore()
    {
      if (_ReminderForm == null || _ReminderForm.IsDisposed || _ReminderForm.Disposing)
      {
        TraceTopics.Desktop.note("Reminder form does not exist (or is disposed), creating a new one");
        _ReminderForm = ServiceLocator.Current.GetInstance<ReminderForm>();
        _ReminderForm.Show();
      }
      else
      {
        TraceTopics.Desktop.status("Reminder form exists, making it 'important'");
        _ReminderForm.MakeImportant();
      }
    }
  }
}
