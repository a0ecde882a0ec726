/*
 * Main starts the app by handing this type to FrameworkContext.Run inside a visual style context
 * and returns its exit code. The constructor wires two handlers that the framework raises with a
 * NewInstance flag. For a new instance, ProcessAppStartup names the UI thread, builds the
 * per-user-and-host local storage subkey, unlocks the imaging kernel, loads DocSettings, applies
 * the configured UI culture and shows the splash screen. DocSettings must be assigned before
 * SetCulture and Splashscreen.Display, because both read it. ProcessAppArguments then creates and
 * shows the main form and hands it fax files from the command line; when NewInstance is false,
 * files go to the existing form, and with no arguments the form is popped instead.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Reflection;
using Microsoft.Win32;
using System.Security.Principal;
using System.Net;

using PELMEDEX.ThinFax.Framework;
using PELMEDEX.ThinFax.Desktop;
using Leadtools;
using Leadtools.Codecs;
using System.Text.RegularExpressions;
using Skybound.VisualStyles;

namespace PELMEDEX.ThinFax.MainForm
{
    [Serializable]
    public class MainApp : FrameworkContext
    {
        /// <summary>
        /// Anchored at both ends and matched case-insensitively, so "scan.TIFF" and "in.grp" match,
        /// but "scan.tif.bak" does not.
        /// </summary>
        private const string FilenameRegexPattern = "^.*\\.(tif(f)?|i3f|grp)$";
        private MainForm _mainForm = null;

        private delegate void OpenFaxDelegate(string faxFileName);
        private static readonly Regex FilenameRegex = new Regex(FilenameRegexPattern, 
                                                                RegexOptions.CultureInvariant | 
                                                                RegexOptions.IgnoreCase);
        
        [STAThread]
        static int Main(string[] args)
        {
            int returnCode = 0;
            using (VisualStyleContext.Create())
            {
                returnCode = MainApp.Run(args, typeof(MainApp));
            }
            return returnCode;
        }

        private MainApp():base()
        {
            this.Startup += new StartupEventHandler(ProcessAppStartup);
            this.StartupArguments += new StartupArgumentsEventHandler(ProcessAppArguments);
        }

        private void ProcessAppStartup(object sender, StartupEventArgs e)
        {
            try
            {
                if (e.NewInstance == true)
                {
                    Thread.CurrentThread.Name = "UI";

                    //get the name of the current logged in user
                    string strUser = WindowsIdentity.GetCurrent().Name.ToString();
                    string[] slParts = strUser.Split('\\');

                    // The subkey becomes the account name, a backslash and the host name, which
                    // keeps stored settings separate per user and per machine.
                    LocalSettings.LocalStorageSubkey = slParts[slParts.Length - 1] + @"\" + Dns.GetHostName();


                    // unlock leadtools utilizing a dynamic key.
                    if (RasterSupport.IsLocked(RasterSupportType.Kernel))
                    {
                        RasterSupport.Unlock(RasterSupportType.Kernel, "LEADTOOLS_UNLOCK_KEY_PLACEHOLDER");
                    }

                    ConnManager.DocSettings = new DocSettings();
                    SetCulture();
                    Splashscreen.Display();
                }
            }
            catch (Exception ex)
            {
                // Startup failures are only traced, so the app goes on to raise the arguments
                // event even if culture or settings setup failed.
                TraceTopics.MainForm.exception(ex, "MainApp ProcessAppStartup Exception");
            }
        }

        private void ProcessAppArguments(object sender, PELMEDEX.ThinFax.Framework.StartupArgumentsEventArgs e)
        {
            if (e.NewInstance == true)
            {
                TraceTopics.MainForm.note("MainApp.ProcessAppArguments handling initial instance arguments");
                _mainForm = new MainForm();
                _mainForm.Show();

                foreach (string s in e.Arguments)
                {
                    // The flag is matched case-insensitively and turns off stored-credential
                    // connection; arguments that are neither this flag nor a matching file name
                    // are ignored.
                    if (String.Compare("-noautologin", s, true, CultureInfo.InvariantCulture) == 0)
                    {
                        _mainForm.UseStoredCredentialsOnConnect = false;
                    }
                    else if (FilenameRegex.IsMatch(s))
                    {
                        TraceTopics.MainForm.always("Found File to load {}", s);
                        // BeginInvoke queues each open on the form's message loop, so files open
                        // after the form is up and in command-line order.
                        _mainForm.BeginInvoke(new OpenFaxDelegate(_mainForm.OpenExistingFax), s);
                    }
                }

                // Queued after every file open, so ExecutePostStartup sees the forms those opens
                // created.
                _mainForm.BeginInvoke(new MethodInvoker(ExecutePostStartup));
            }
            else
            {
                TraceTopics.MainForm.note("MainApp.ProcessAppArguments handling second instance arguments");
                if (e.Arguments.Count != 0)
                {
                    foreach (string s in e.Arguments)
                    {
                        if (FilenameRegex.IsMatch(s))
                        {
                            TraceTopics.MainForm.always("Found File to load {}", s);
                            // Later-instance files are opened with a direct call, not queued like
                            // the first instance's.
                            _mainForm.OpenExistingFax(s);
                        }
                    }
                }
                else
                {
                    _mainForm.Pop();
                }
            }
        }

        private void ExecutePostStartup()
        {
            // If no forms are running, for example when no file argument was given, a blank fax is
            // started.
            if (this.RunningForms.Count == 0)
            {
                _mainForm.CreateNewFax();
            }
        }

        private void SetCulture()
        {
            if (ConnManager.DocSettings.Language != null && ConnManager.DocSettings.Language.Length > 0)
            {
                try
                {
                    TraceTopics.MainForm.note("MainApp.SetCulture {}", ConnManager.DocSettings.Language);
                    // An unknown culture name throws here, so the UI culture stays as it was and
                    // the user gets a message naming both the bad value and the current culture.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(ConnManager.DocSettings.Language);
                }
                catch (Exception ex)
                {
                    string str = String.Format(Localization.LoadString("INVALID_LCID"),
                        ConnManager.DocSettings.Language,
                        Thread.CurrentThread.CurrentCulture.Name);
                    PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(str, Localization.LoadString("DIALOG_TITLE"));
                    TraceTopics.MainForm.exception(ex, "{}", str);
                }
            }
            else
            {
                // With no configured language, the current UI culture name, e.g. "en-US", is
                // written back into the settings.
                ConnManager.DocSettings.Language = Thread.CurrentThread.CurrentUICulture.ToString();
            }
        }

        #region Install / Remove Shell Integration

        private void Install()
        {
        }

        private bool CheckKey(RegistryKey key, string strTraceError)
        {
            if (key == null)
            {
                TraceTopics.MainForm.error("MainForm.Install error creating file association {}", strTraceError);
                return true;
            }

            return false;
        }

        private void Uninstall()
        {
            LocalSettings.RemoveLocalStoragePath();
            LocalSettings.RemoveLocalStorageSubkey();
        }

        #endregion
    }
}
