using System;

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>Shows notifications (toasts) to the user for add-ins.</summary>
    public interface INotificationService
    {
        void Notify(string message, string caption, NotificationType type, TimeSpan duration);
    }
}
