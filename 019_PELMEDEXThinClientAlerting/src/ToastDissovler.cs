/*
 * Fades out and closes a toast form once a delay has passed, and keeps it fully visible while the
 * mouse is over it. StartCloseTimer arms a one-shot delay timer, and when that fires a repeating
 * timer lowers the form's opacity in steps until it closes the form. Mouse enter and leave events
 * and a cursor-position check on every tick call ResetWhenToClose. That restores the opacity and
 * restarts a three-second delay. Both timers use the form as SynchronizingObject, so their
 * handlers run on the form's UI thread.
 */
using System;
using System.Timers;
using System.Windows.Forms;
using PELMEDEX.IceLib;

namespace PELMEDEX.ThinClient.Alerting
{
    public class ToastDissovler : IDisposable
    {
        readonly Form _form;
        readonly System.Timers.Timer _timerWhenToClose = new System.Timers.Timer();
        /// <summary>
        /// Set only by StartCloseTimer and cleared by CancelCloseTimer; while it is false, mouse
        /// activity does not restart the countdown.
        /// </summary>
        bool _bCloseTimerInProgress;
        bool _bDisposed;
        readonly System.Timers.Timer _timerDissovling = new System.Timers.Timer();
        readonly double _dStartingOpacity = 100;

        /// <summary>
        /// Only the form and its direct child controls get mouse handlers, so controls nested
        /// inside containers do not reset the fade.
        /// </summary>
        public ToastDissovler(Form form)
        {
            using (TraceTopics.Alerting.scope("ToastDissovler ctor"))
            {
                _form = form;
                _form.MouseEnter += MouseActivity;
                _form.MouseLeave += MouseActivity;

                foreach (Control control in _form.Controls)
                {
                    control.MouseEnter += MouseActivity;
                    control.MouseLeave += MouseActivity;
                }

                _timerWhenToClose.AutoReset = false;
                _timerWhenToClose.SynchronizingObject = _form;
                _timerWhenToClose.Elapsed += timerWhenToClose_Elapsed;

                _timerDissovling.AutoReset = true;
                _timerDissovling.SynchronizingObject = _form;
                _timerDissovling.Elapsed += timerDissovling_Elapsed;
                _timerDissovling.Interval = 200; // Check/update 5 times per second.

                // Captures the form's current opacity, replacing the field's initial value, so
                // resets and cancels restore exactly what the form started with.
                _dStartingOpacity = _form.Opacity;
            }
        }

        /// <summary>
        /// Starts the timer
        /// </summary>
        /// <param name="iSeconds">If 0, will start dissolving immediately.</param>
        public void StartCloseTimer(int iSeconds)
        {
            if (IsDisposed) return;
            if (_form.InvokeRequired)
            {
                // Called from another thread, it re-posts itself onto the form's UI thread and
                // returns at once, so the timers are only started from there.
                _form.BeginInvoke(new StartCloseTimerDelegate(StartCloseTimer), iSeconds);
                return;
            }

            // A Timer interval must be positive, so zero becomes one millisecond and the fade
            // begins almost immediately.
            if (iSeconds == 0) _timerWhenToClose.Interval = 1;
            else _timerWhenToClose.Interval = iSeconds * 1000;

            _bCloseTimerInProgress = true;
            _timerWhenToClose.Start();
        }

        void timerWhenToClose_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (IsDisposed) return;
            // A mouse-leave event may not arrive, so the cursor position is checked directly
            // before the fade starts.
            if (_form.DesktopBounds.Contains(Control.MousePosition) == false) // Check that the cursor isn't over the Toast window.
            {
                TraceTopics.Alerting.note("ToastDissolver starting");
                _timerDissovling.Start();
            }
            else
            {
                TraceTopics.Alerting.note("ToastDissolver resetting because of mouse");
                ResetWhenToClose();
            }
        }

        void timerDissovling_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (IsDisposed) return;
            // Checked on every tick, so moving the cursor onto the toast mid-fade brings it
            // straight back to full opacity.
            if (_form.DesktopBounds.Contains(Control.MousePosition)) // Check that the cursor isn't over the Toast window.
            {
                TraceTopics.Alerting.note("ToastDissolver resetting because of mouse position");
                ResetWhenToClose();
            }
            else if (_form.Opacity <= 0)
            {
                _timerDissovling.Stop();
                _form.Visible = false;
                _form.Close();
                TraceTopics.Alerting.note("ToastDissolver closing");
            }
            else
            {
                try
                {
                    _form.Opacity = _form.Opacity - 0.05; // Decrease opacity by 5%.	
                }
                catch (Exception ex)
                {
                    TraceTopics.Alerting.exception(ex, "ToastDissovler.timerDissovling_Elapsed");
                }
            }
        }

        /// <summary>
        /// Does nothing unless a close is pending, so a cancelled toast stays open however the
        /// mouse moves.
        /// </summary>
        void ResetWhenToClose()
        {
            if (_bCloseTimerInProgress)
            {
                _timerWhenToClose.Stop();
                // Both entering and leaving the form land here. While the cursor stays over it,
                // each timer expiry or dissolve tick resets again instead of fading.
                _timerWhenToClose.Interval = 3000; // Resume for 3 seconds after mouse moved away.
                _timerWhenToClose.Start();

                _timerDissovling.Stop();
                try
                {
                    _form.Opacity = _dStartingOpacity;
                }
                catch (Exception e)
                {
                    TraceTopics.Alerting.exception(e, "ToastDissovler.ResetWhenToClose");
                }
            }
        }

        /// <summary>
        /// Stops both timers and restores opacity. After this, a new StartCloseTimer call is needed
        /// to close the toast.
        /// </summary>
        public void CancelCloseTimer()
        {
            _bCloseTimerInProgress = false;
            _timerWhenToClose.Stop();
            _timerDissovling.Stop();

            try
            {
                _form.Opacity = _dStartingOpacity;
            }
            catch (Exception e)
            {
                TraceTopics.Alerting.exception(e, "ToastDissovler.CancelCloseTimer");
            }
        }

        void MouseActivity(object sender, EventArgs e)
        {
            ResetWhenToClose();
        }

        #region IDisposable members
        public void Dispose()
        {
            // The flag is set first so that any Elapsed callback already queued on the UI thread
            // sees IsDisposed and returns.
            _bDisposed = true;
            CancelCloseTimer();
            _timerWhenToClose.Dispose();
            _timerDissovling.Dispose();
            if (_form != null)
            {
                try
                {
                    _form.MouseEnter -= MouseActivity;
                    _form.MouseLeave -= MouseActivity;

                    foreach (Control control in _form.Controls)
                    {
                        control.MouseEnter -= MouseActivity;
                        control.MouseLeave -= MouseActivity;
                    }
                }
                catch
                {
                    // INFO: Ignore, since disposing generally when apps are exiting.
                }
            }
        }

        /// <summary>
        /// Also true once the form itself is disposing or disposed, so the timer handlers never
        /// touch a form that is gone.
        /// </summary>
        bool IsDisposed { get { return (_form.Disposing || _form.IsDisposed || _bDisposed); } }

        #endregion

        private delegate void StartCloseTimerDelegate(int iSeconds);
    }
}
