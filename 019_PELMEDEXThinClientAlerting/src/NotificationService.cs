using System;
using System.Drawing;

// using PELMEDEX.ThinClient.Common.Tracing;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.InteractionClient.AddIn;

namespace PELMEDEX.ThinClient.Alerting
{
    /// <summary>
    /// Notification plug-in
    /// </summary>
    public class NotificationService : PELMEDEX.InteractionClient.AddIn.INotificationService
    {
        #region INotificationService Members

        /// <summary>
        /// Entry point for add-ins. It may be called from any thread, and the toast is always shown
        /// on the thread that owns PrimeForm.Form.
        /// </summary>
        public void Notify(string message, string caption, PELMEDEX.InteractionClient.AddIn.NotificationType type, TimeSpan duration)
        {
            // This public function can be called from a different thread as anywhere in the code, however operations that are conducted within tooltip.Show all need to be performed 
            // on this object's owning thread. This check will check if the calling thread can access this Alerting ActionControl . If it can not, it will call this same function on the main thread.
            if (PrimeForm.Form.InvokeRequired)
            {
                NotifyDel notify = new NotifyDel(NotifyOnCorrectThread);
                // BeginInvoke queues the call and returns at once, so a caller on a background
                // thread never blocks on the UI thread and never sees exceptions thrown while
                // showing.
                PrimeForm.Form.BeginInvoke(notify, new object[] { message, caption, type, duration });
            }
            else
            {
                // The caller is already on the owning thread, so the toast is shown synchronously.
                NotifyOnCorrectThread(message, caption, type, duration);
            }
        }

        /// <summary>
        /// Gets called on the correct thread, which is to say, the thread that created and owns this control. Shows the toast.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        /// <param name="type"></param>
        /// <param name="duration"></param>
        static void NotifyOnCorrectThread(string message, string caption, PELMEDEX.InteractionClient.AddIn.NotificationType type, TimeSpan duration)
        {
            // This will not throw. It will simply trace if there is an exception.
            ImageTextToast.RunImageTextToastNoThrow(caption, message, GetImageFromNotificationType(type), TimeSpanToSeconds(duration));
        }

        /// <summary>
        /// Rounds to the nearest whole second rather than truncating, so 2.6 seconds gives 3. Zero
        /// or a very short span gives 0, which the toast treats as no timeout.
        /// </summary>
        static int TimeSpanToSeconds(TimeSpan timeSpan)
        {
            try
            {
                // Convert.ToInt32 throws OverflowException when TotalSeconds is outside the Int32
                // range, for example with TimeSpan.MaxValue.
                return Convert.ToInt32(timeSpan.TotalSeconds);
            }
            catch(OverflowException e)
            {
                TraceTopics.Alerting.exception(e, "Error casting time span ({}) to seconds. Returning 0, which means no timeout.");
                // An overflowing duration falls back to a toast that stays up instead of failing
                // the notification.
                return 0;
            }
        }

        /// <summary>
        /// Each call creates a new bitmap from the shared system icon. An unknown type yields null,
        /// so the toast is shown without an image.
        /// </summary>
        static Image GetImageFromNotificationType(PELMEDEX.InteractionClient.AddIn.NotificationType type)
        {
            switch (type)
            {
                case PELMEDEX.InteractionClient.AddIn.NotificationType.Info:
                    return System.Drawing.SystemIcons.Information.ToBitmap();
                case PELMEDEX.InteractionClient.AddIn.NotificationType.Question:
                    return System.Drawing.SystemIcons.Question.ToBitmap();
                case PELMEDEX.InteractionClient.AddIn.NotificationType.Warning:
                    return System.Drawing.SystemIcons.Warning.ToBitmap();
                case PELMEDEX.InteractionClient.AddIn.NotificationType.Error:
                    return System.Drawing.SystemIcons.Error.ToBitmap();
                default:
                    return null;
            }
        }
        #endregion

        #region Nested Classes

        /// <summary>
        /// Delegate used to ensure we show the toast on the correct thread
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        /// <param name="type"></param>
        /// <param name="duration"></param>
        delegate void NotifyDel(string message, string caption, PELMEDEX.InteractionClient.AddIn.NotificationType type, TimeSpan duration);

        #endregion
    }
}
