/*
 * A single borderless splash form is shown at startup and closed later, with one static instance
 * guarded by padlock. Display builds the instance unless DocSettings turns the splash off, and
 * shows it centred only if a background image loaded. Suppress hides it, Kill closes it at once,
 * and Fade starts a one-shot three-second timer that closes it; clicking while that timer runs
 * closes it early. Closing or disposing clears the static instance, so the next CreateForm builds
 * a fresh form.
 */
using System;
using System.Windows.Forms;
using System.Timers;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using PELMEDEX.ThinFax.Desktop;

namespace PELMEDEX.ThinFax.MainForm
{
    internal class Splashscreen : Form
    {
        static readonly object padlock = new object();
        static Splashscreen _instance;
        System.Timers.Timer _timerClose;

        private Splashscreen()
        {
            _timerClose = new System.Timers.Timer();
            // One-shot: the timer fires once after 3000 ms and does not repeat.
            _timerClose.AutoReset = false;
            _timerClose.Interval = 3000;
            // Marshals Elapsed onto the form's thread, so OnCloseTimer calls Close on the UI
            // thread, not on a timer thread.
            _timerClose.SynchronizingObject = this;
            _timerClose.Elapsed += new ElapsedEventHandler(OnCloseTimer);

            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = Resources.Misc.MainAppIcon;
            this.ShowInTaskbar = false;

            this.LoadImage();
        }

        private void LoadImage()
        {
            try
            {
                string path = Path.GetDirectoryName(Application.ExecutablePath);
                string strFile = Path.Combine(path, "IFNESplash.png");
                // The PNG is preferred; the BMP is the fallback. If neither exists,
                // BackgroundImage stays null and Display will not show the form.
                if (!File.Exists(strFile))
                {
                    strFile = Path.Combine(path, "IFNESplash.bmp");
                }

                if (File.Exists(strFile))
                {
                    this.BackgroundImage = Image.FromFile(strFile);
                }
                
                if (this.BackgroundImage != null)
                {
                    TraceTopics.MainForm.note("Splashscreen.LoadImage loading:{}", strFile);
                    // The form takes exactly the image's size, since it has no border.
                    this.Width = BackgroundImage.Width;
                    this.Height = BackgroundImage.Height;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.MainForm.exception(ex, "Splashscreen.LoadImage");
            }
        }

        public static void Display()
        {

            // A null DocSettings does not suppress the splash; only an explicit false does.
            if ((ConnManager.DocSettings != null) &&
                (ConnManager.DocSettings.ShowSplashScreen == false))
            {
                TraceTopics.MainForm.note("MainForm.SplashScreen suppressing splash screen");
            }
            else
            {
                // Create the local form
                CreateForm();

                if (_instance.BackgroundImage != null)
                {
                    _instance.CenterToScreen();
                    _instance.Show();
                    // Pumps pending messages so the splash paints while the calling thread goes on
                    // with startup work.
                    Application.DoEvents();
                }
                else
                {
                    TraceTopics.MainForm.note("MainForm.SplashScreen suppressing splash screen because no image was found");
                }
            }
        }

        public static Form Form
        {
            get
            {
                return _instance;
            }
        }

        public static void Suppress()
        {
            lock (padlock)
            {
                if (_instance != null)
                {
                    if (_instance.IsDisposed == false)
                    {
                        _instance.Hide();
                    }
                }
            }
        }

        public static void Fade()
        {
            lock (padlock)
            {
                if (_instance != null)
                {
                    if (_instance.IsDisposed == false)
                    {
                        // Starting the timer begins the three-second countdown to OnCloseTimer.
                        _instance._timerClose.Enabled = true;
                    }
                }
            }
        }

        public static void Kill()
        {
            lock (padlock)
            {
                if (_instance != null)
                {
                    if (_instance.IsDisposed == false)
                    {
                        _instance.Close();
                    }
                }
            }
        }

        private static void CreateForm()
        {
            lock (padlock)
            {
                // A disposed instance is replaced, so Display can show the splash again after an
                // earlier close.
                if ((_instance == null) || (_instance.IsDisposed == true))
                {
                    _instance = new Splashscreen();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Clearing the static reference on dispose stops later calls from reaching a dead
            // form.
            if (disposing) _instance = null;
            base.Dispose(disposing);
        }

        protected override void OnClosed(EventArgs e)
        {
            this.BackgroundImage.Dispose();
            _instance = null;
            base.OnClosed(e);
        }

        private void OnCloseTimer(object sender, ElapsedEventArgs e)
        {
            this.Close();
        }

        protected override void OnClick(EventArgs e)
        {
            // Clicks close the form only while the fade timer is running; before Fade, a click
            // does nothing here.
            if (this._timerClose.Enabled == true)
            {
                this._timerClose.Enabled = false;
                this.Close();
            }

            base.OnClick(e);
        }
    }
}
