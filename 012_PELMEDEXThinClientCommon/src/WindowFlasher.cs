using System;
using System.Windows.Forms;
using PELMEDEX.Interop.Windows;
using PELMEDEX;
using System.Runtime.InteropServices;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>
    /// Flashes a form.
    /// </summary>
    public class WindowFlasher
    {
        #region Fields

        #region Private Fields

        /// <summary>
        /// The form to flash.
        /// </summary>
        private readonly Form _Form;

        /// <summary>
        /// If true, when true, the form will flash even if it is already the active form.  
        /// Default is false (the form will not flash if it is active).
        /// </summary>
        private bool _FlashEvenIfActiveForm;

        /// <summary>
        /// The number of times to flash the form, 20 by default.
        /// </summary>
        private int _FlashCount;

        /// <summary>
        /// Indicates whether or not the flashing should automatically stop when activated is fired.
        /// </summary>
        private bool _StopFlashingWhenActivated;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// If true, when true, the form will flash even if it is already the active form.  
        /// Default is false (the form will not flash if it is active).
        /// </summary>
        public bool FlashEvenIfActiveForm
        {
            get
            {
                return _FlashEvenIfActiveForm;
            }
            set
            {
                _FlashEvenIfActiveForm = value;
            }
        }

        /// <summary>
        /// The number of times to flash the form, 20 by default.
        /// </summary>
        public int FlashCount
        {
            get
            {
                return _FlashCount;
            }
            set
            {
                _FlashCount = value;
            }
        }

        /// <summary>
        /// Indicates whether or not the flashing should automatically stop when activated is fired.
        /// </summary>
        public bool StopFlashingWhenActivated
        {
            get
            {
                return _StopFlashingWhenActivated;
            }
            set
            {
                _StopFlashingWhenActivated = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that takes a form.
        /// </summary>
        /// <param name="form"></param>
        public WindowFlasher(Form form)
        {
            // The Activated handler keeps this flasher reachable as long as the form exists.
            // Flashing then stops whenever the user activates the form, while
            // StopFlashingWhenActivated is true.
            Guard.ArgumentNotNull(form, "form");

            _Form = form;

            _Form.Activated += OnFormActivated;

            // Defaults are set after the handler is attached. They apply to every flasher until a
            // caller changes them.
            FlashCount = 20;
            FlashEvenIfActiveForm = false;
            StopFlashingWhenActivated = true;
        }

        private void OnFormActivated(object sender, EventArgs e)
        {
            // Only a stop is sent here. It goes through even if the window is not flashing.
            if (StopFlashingWhenActivated)
                StopFlashing();
        }

        #endregion

        #region Methods

        #region Public Methods

        public void Flash()
        {
            UpdateFlashing(false);
        }

        public void StopFlashing()
        {
            UpdateFlashing(true);
        }

        #endregion

        #region Private Methods

        private void UpdateFlashing(bool stop)
        {
            // Calls from other threads are re-queued onto the form's thread and return at once, so
            // the caller never waits for FlashWindowEx.
            if (_Form.InvokeRequired)
            {
                // Try again via BeginInvoke()
                _Form.BeginInvoke(new Action<bool>(UpdateFlashing), stop);
                return;
            }

            // When no handle exists, InvokeRequired reports false, so these calls reach this point
            // and are dropped instead of creating a handle.
            if (!_Form.IsHandleCreated)
            {
                TraceTopics.Common.status("A form ({}) does not have a handle created yet and an update to Flashing was received, ignoring.", _Form.Text);
                return;
            }

            // This guard only applies to start requests. Stop requests always reach FlashWindowEx,
            // even for the active form.
            if (!stop && Form.ActiveForm == _Form && !FlashEvenIfActiveForm)
            {
                TraceTopics.Interactions.note("Form ({}) is the active form and a \"start flashing\" command was received, ignoring.", _Form.Text);
                return;
            }

            try
            {
                var fInfo = new FLASHWINFO();

                // FLASHWINFO requires its own byte size in cbSize before the call.
                fInfo.cbSize = Convert.ToUInt32(Marshal.SizeOf(fInfo));
                fInfo.hwnd = _Form.Handle;
                // 2 is FLASHW_TRAY, which flashes only the taskbar button. 0 is FLASHW_STOP, which
                // restores the normal state.
                fInfo.dwFlags = stop ? 0u : 2u;
                // A negative FlashCount makes Convert.ToUInt32 throw OverflowException. The catch
                // below logs it and nothing flashes.
                fInfo.uCount = stop ? 0 : Convert.ToUInt32(FlashCount);

                // A timeout of 0 makes the flash rate follow the system cursor blink rate.
                fInfo.dwTimeout = 0;

                TraceTopics.Interactions.note("FlashWindowEx called for Form ({}) (stop={})", _Form.Text, stop);

                bool result = PELMEDEX.Interop.Windows.Win32.FlashWindowEx(ref fInfo);

                TraceTopics.Interactions.verbose("FlashWindowEx returned {}", result);
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "Error while trying to flash a Form ({})", _Form.Text);
            }
        }
        #endregion

        #endregion

    }
}
