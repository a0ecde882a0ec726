/*
 * Starts the desktop phone. It first sets the UI thread's culture from a registry value and passes
 * that culture to the audio tuning wizard. It then reads the command-line switches: -tuning-wizard
 * or -provision runs that single task and returns, -id and -config-host are accepted without
 * action, and any other token shows a usage box. Only when every argument is accepted, or none is
 * given, does it create the client, run its message loop and dispose it afterwards. Unhandled
 * exceptions on the UI thread are logged and shut the client down.
 */
using System;
using System.Text;
using System.Windows.Forms;
// using PELMEDEX.Diagnostics;  // binds nothing in the tree
using Microsoft.Win32;
using PELMEDEX.SIPSoftStation.Provision;
using System.Net.NetworkInformation;
using PELMEDEX.Windows.Forms;
// using PELMEDEX.Client.Common.Remoting;  // binds nothing in the tree
using System.Threading;
using PELMEDEX.SIPSoftStation.Internal;
using System.Globalization;
using PELMEDEX.Interop.AudioTuningWizard;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    static class Program
    {
        /// <summary>
        /// Set only when the main client runs, so the exception handler can shut it down.
        /// </summary>
        private static SIPSoftstationClient _App;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // All startup work happens here. The bool it returns is not used by Main.
            ParseCommandLineArgs(args);
        }


        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                TraceTopics.Application.error("The SIP Soft Phone has encountered an unhandled exception and it now shutting down.");
                TraceTopics.Application.exception(e.Exception);

                if (_App != null)
                {
                    _App.Shutdown();
                }
            }
        }

        /// <summary>
        /// Parses the command line args for this application.
        /// </summary>
        /// <param name="args">The command line string array.</param>
        private static bool ParseCommandLineArgs(string[] args)
        {
            // Stays true while every token is one of the four known switches. The first unknown
            // token, such as "-foo", sets it false and stops the loop.
            bool noArgumentsPassed = true;

            // The culture is set before any localized text or wizard call, so both use the
            // registry language.
            Thread.CurrentThread.CurrentUICulture = GetLanguage();
            int res = AudioTuningWizardDialog.SetDefaultLangCode(Thread.CurrentThread.CurrentUICulture.ToString());

            TraceTopics.Application.always(res.ToString());
            Thread.CurrentThread.Name = "UI";

            foreach (string arg in args)
            {
                // Switches match case-insensitively, so "-Tuning-Wizard" also works. The first
                // action switch returns at once and ignores any later arguments.
                if (string.Compare(arg, "-tuning-wizard", true) == 0)
                {
                    LaunchTuningWizard();
                    return false;
                }
                else if (string.Compare(arg, "-provision", true) == 0)
                {
                    SIPSoftstationClient.ProvisionNew();
                    return false;
                }
                else if (string.Compare(arg, "-id", true) == 0)
                {
                    // Used for config
                }
                else if (string.Compare(arg, "-config-host", true) == 0)
                {
                    // Used for config
                }
                else
                {
                    noArgumentsPassed = false;
                    break;
                }
            }

            if (!noArgumentsPassed)
            {
                ShowUsage();
                return false;
            }

            // The handler is attached only on this path, so exceptions in the wizard or in
            // provisioning are not routed to it.
            _App = new SIPSoftstationClient(new InteropDHCPDiscoveryService());
            _App.Language = Thread.CurrentThread.CurrentUICulture.ToString();
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // Blocks until the main form closes.
            Application.Run(_App);
            _App.Dispose();  // Mono's Application.Exit leaves the form undisposed (.NET disposes it)

            return true;
        }

        /// <summary>
        /// Gets the language from the Registry
        /// </summary>
        /// <returns></returns>
        private static CultureInfo GetLanguage()
        {
            // Falls back to the current UI culture when the key or value is missing or empty.
            CultureInfo culture = CultureInfo.CurrentUICulture;

            RegistryKey rootKey = Registry.CurrentUser; ;
            string language = string.Empty;

            // Returns null when the key under the current user's Software hive does not exist.
            RegistryKey settings = rootKey.OpenSubKey("Software\\Interactive Intelligence\\SIP Soft Phone", true);

            if (settings != null)
            {
                language = settings.GetValue("Language") as string;

                if (!string.IsNullOrEmpty(language))
                {
                    // The stored string must be a culture name such as "de-DE".
                    culture = new CultureInfo(language);
                }

                settings.Close();
            }

            return culture;
        }

        private static void LaunchTuningWizard()
        {
            AudioTuningWizardDialog wizard = new AudioTuningWizardDialog();
            wizard.ShowDialog();
        }

        private static void ShowUsage()
        {
            StringBuilder s = new StringBuilder();
            // The usage lines take their descriptions from localized strings. -provision is listed
            // without one.
            string tuningWizardParam = Localization.Instance().GetString("strTuningWizardParam");
            string idParam = Localization.Instance().GetString("strIdParam");
            string configHostParam = Localization.Instance().GetString("strConfigHostParam");

            s.Append("Usage --")
                .Append(Environment.NewLine)
                .Append(Environment.NewLine)
                .Append("-tuning-wizard")
                .Append("\t")
                .Append(tuningWizardParam)
                .Append(Environment.NewLine)
                .Append("-id")
                .Append("\t")
                .Append(idParam)
                .Append(Environment.NewLine)
                .Append("-config-host")
                .Append("\t")
                .Append(configHostParam)
                .Append(Environment.NewLine)
                .Append("-provision");

            LocalizedMessageBox.Show(s.ToString(), "SIP Soft Phone", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
