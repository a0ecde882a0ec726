using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PELMEDEX.LogViewer;

namespace PELMEDEX.LogViewer
{
    static class Program
    {
        /// <summary>
        /// All of the managed wrappers that we are building into this object package will share one of two (potentially) native libraries (per platform): i3core or i3trace_dotnet_reader.
        /// We define the DLL name for i3core here.
        /// </summary>
        internal const string I3CORE_LIB_NAME = "i3core-w32r-1-1.dll";

        /// <summary>
        /// Pinvoke the..."managed" library init and fini functions.
        /// </summary>
        [DllImport(PELMEDEX.LogViewer.Program.I3CORE_LIB_NAME)]
        internal static extern void i3core_managed_init();
        [DllImport(PELMEDEX.LogViewer.Program.I3CORE_LIB_NAME)]
        internal static extern void i3core_managed_fini();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] Args)
        {
            // Must run before anything touches the reader types. The matching fini is called from
            // the ProcessExit handler.
            PELMEDEX.LogViewer.Program.i3core_managed_init();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            AppDomain thisApp = AppDomain.CurrentDomain;
            // Registered before the interop check so fini also runs when Main returns early.
            thisApp.ProcessExit += new EventHandler(appDomain_ProcessExit);

            bool	ExitEarly = false;
            try
            {
                // This line does nothing, but allows us to wrap the PInvoke static initializer in a try block.
                // If the init fails somehow, we get a very nice error message without crashing the application.
                // So, uncalled-for-code-warnings be damned: This line is needed.
                object trash = global::i3trace_dotnet_reader_interop.trace_path;
            }
            catch (System.TypeInitializationException invalidinit)
            {
                // A failing static initializer surfaces as TypeInitializationException with the
                // real cause in InnerException. A security failure there gets the caspol message.
                if (invalidinit.InnerException != null && invalidinit.InnerException is System.Security.SecurityException)
                {
                    LogWindow.ShowStandardException(invalidinit, "The tracing interop code appears to have failed for security reasons. It's probable that a caspol.exe setting for this security zone is missing.\n");
                }
                else
                {
                    LogWindow.ShowStandardException(invalidinit, "The tracing interop code appears to have failed. It's probable that one or more of its dependent libraries is missing.\n");
                }
                ExitEarly = true;
            }
            catch (System.Security.SecurityException secfail)
            {
                // A SecurityException that is not wrapped by the type initializer gets the same
                // message.
                LogWindow.ShowStandardException(secfail, "The tracing interop code appears to have failed for security reasons. It's probable that a caspol.exe setting for this security zone is missing.\n");
                ExitEarly = true;
            }
            catch (Exception failedinit)
            {
                LogWindow.ShowStandardException(failedinit, "The tracing interop code appears to have failed. It's probable that one or more of its dependent libraries is missing.\n");
                ExitEarly = true;
            }
            
            // On any failure Main returns after showing the error, without starting a message
            // loop.
            if (!ExitEarly)
            {
                // The main window opens only when the early command-line pass returns false (no -h/-v handled).
                if (!MDIMainForm.ProcessEarlyCommandLine(Args))
                {                
                    MDIMainForm Form = new MDIMainForm(Args);

                    Application.Run(Form);
                }
            }
        }
        private static void appDomain_ProcessExit(object sender, EventArgs e)
        {
            // Runs pending finalizers first, so any finalizer that calls into the native library
            // does so before the library is shut down.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            PELMEDEX.LogViewer.Program.i3core_managed_fini();
        }
    }
}
