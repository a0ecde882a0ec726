/*
 * Installer base that finds the name of the assembly holding this code and registers or
 * unregisters that assembly for COM through RegistrationServices. Failures are logged through the
 * tracing in InstallerWithTrace and reported as a boolean rather than thrown.
 */
namespace PELMEDEX.Integrations.InstallHelpers
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    public class AssemblyInstaller : InstallerWithTrace
    {
        #region Private Members

        private string m_assemblyName = "";
        #endregion // Private Members

        #region Constructors

        public AssemblyInstaller() : base()
        {
            // Find our assembly...
            try
            {
                // GetExecutingAssembly returns the assembly compiled from this code. Any error is
                // swallowed, leaving the fallback below.
                m_assemblyName = Assembly.GetExecutingAssembly().FullName;
            }
            catch {}
            if(m_assemblyName == null || m_assemblyName == "")
            {
                // A placeholder, so trace lines always show some name.
                m_assemblyName = "<None Detected>";
            }
        }
        #endregion


        #region Public Properties

        public string AssemblyName
        {
            get { return m_assemblyName; }
        }
        #endregion

        #region Protected Methods

        protected bool ProcessAssemblyRegistration(bool Register)
        {
            // First get the dot net root...
            Trace("ProcessAssemblyRegistration(Register={0}) - Assembly: {1}", Register, AssemblyName);
            bool retVal = false;
            try
            {
                // The runtime directory is only traced, as a diagnostic. Registration does not use
                // it.
                String dotNetRoot =
                    RuntimeEnvironment
                        .GetRuntimeDirectory();
                if(dotNetRoot == null)
                {
                    Trace("Unable to locate .Net framework runtime directory.  Not a good sign.");
                }
                else
                {
                    Trace("DotNet Root is '{0}'", dotNetRoot);
                }

                Trace("Creating RegistrationServices object.");
                RegistrationServices r = new RegistrationServices();
                if(Register)
                {
                    // Register it...
                    Trace("Registering assembly '{0}'", AssemblyName);
                    // SetCodeBase records the assembly's file location with the registration.
                    // RegisterAssembly returns false when the assembly has no types eligible for
                    // registration, and that case is treated as a failure.
                    if(!r.RegisterAssembly(Assembly.GetExecutingAssembly(),
                            AssemblyRegistrationFlags.SetCodeBase))
                    {
                        Trace("RegisterAssembly FAILED!");
                    }
                    else
                    {
                        Trace("RegisterAssembly Successful!");
                        retVal = true;
                    }
                }
                else
                {
                    Trace("Unregistering assembly '{0}'", AssemblyName);
                    // Unregistering also reports false when nothing was unregistered, so retVal
                    // stays false.
                    if(!r.UnregisterAssembly(Assembly.GetExecutingAssembly()))
                    {
                        Trace("UnregisterAssembly FAILED!");
                    }
                    else
                    {
                        Trace("UnregisterAssembly Successful!");
                        retVal = true;
                    }
                }

            }
            catch(Exception ex)
            {
                // Any exception from either branch gives false, after it is traced, and is not
                // passed on to the caller.
                retVal = false;
                TraceException(ex, "Exception caught in ProcessAssemblyRegistration.");
            }

            Trace("ProcessAssemblyRegistration(Register={0}) Complete.  Returning {1}", Register, retVal);
            return retVal;
        }
        #endregion

    }
}
