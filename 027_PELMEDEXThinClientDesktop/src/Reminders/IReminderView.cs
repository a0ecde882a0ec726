/*
 * Declares the view side of the reminder display: closing it, setting its text, image, reminders
 * and snooze choices, enabling its actions and showing an error.
 */
using PELMEDEX.ThinClient.Services;
using System.Collections.Generic;
using System.Drawing;

namespace PELMEDEX.ThinClient.Desktop.Reminders
{
    public interface IReminderView
    {
        void CloseView();
        void SetDescription(string text);
        void SetSubheading(string text);
        void SetSelectedImage(Image image);
        void SetReminders(IList<Reminder> reminders);
        void SetActionsEnabled(bool value);
        void SetSnoozeOptions(IEnumerable<TimeSpanDisplay> timeSpans);
        void ShowError(string errorText);
    }
}
