namespace PELMEDEX.Integrations.InstallHelpers
{
    using System;
    using System.Collections;

    /// <summary>
    /// Subclasses supply only the failure messages; install and uninstall throw them when COM
    /// registration fails.
    /// </summary>
    public abstract class SimpleAssemblyInstaller : AssemblyInstaller
    {

        #region Abstract Members

        /// <summary>
        /// Returns a string representation of the failure reason that should be flagged up as the 
        /// exception message - used for reporting the failure from the Install step.
        /// </summary>
        protected abstract string InstallFailureExceptionString { get; }

        /// <summary>
        /// Returns a string representation of the failure reason that should be flagged up as the 
        /// exception message - used for reporting the failure from the Uninstall step.
        /// </summary>
        protected abstract string UninstallFailureExceptionString { get; }
        #endregion

        #region Inherited methods

        /// <summary>
        /// This method does the unregister operations and retains the 
        /// success state as a bool.
        /// </summary>
        private bool UnregisterAssembly()
        {
            bool bSuccess = true;

            // Unregister the assembly before removing all files from the installation directory
            if(!ProcessAssemblyRegistration(false))
            {
                Trace("Unable to unregister assembly '{0}'.", AssemblyName);
                bSuccess = false;
            }
            else
            {
                Trace("Unrgister of '{0}' was successful.", AssemblyName);
            }

            return bSuccess;
        }

        /// <summary>
        /// The base rollback runs first, then registration is undone; a failed unregister here is
        /// only traced, never thrown.
        /// </summary>
        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
            Trace("---------------------------------------------------------------------");
            Trace("Begin AssemblyInstaller Rollback");
            Trace("---------------------------------------------------------------------");

            UnregisterAssembly();
            Trace("---------------------------------------------------------------------");
        }

        public override void Uninstall(IDictionary stateSaver)
        {
            // Base uninstall runs before unregistering; the failure exception is thrown only after
            // the summary is traced.
            base.Uninstall(stateSaver);
            Trace("---------------------------------------------------------------------");
            Trace("Begin AssemblyInstaller Uninstall");
            Trace("---------------------------------------------------------------------");

            bool bSuccess = UnregisterAssembly();


            Trace("---------------------------------------------------------------------");
            if(bSuccess)
            {
                Trace("Uninstall was successful.");
            }
            else
            {
                Trace("Uninstall was not successful.  :-(");
            }
            Trace("---------------------------------------------------------------------");

            if(!bSuccess)
            {
                string strException = UninstallFailureExceptionString;

                Trace("*** FAILURE ***");
                Trace(string.Format("Failure: {0}", strException));
                Trace("*** FAILURE ***");

                // Throwing makes the installer framework report the uninstall as failed.
                throw new Exception(strException);
            }



        }

        /// <summary>
        /// Base install runs before COM registration, so registration happens only after the other
        /// installers succeed.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            Trace("---------------------------------------------------------------------");
            Trace("Begin AssemblyInstaller Install");
            Trace("---------------------------------------------------------------------");

            bool bSuccess = true;
            // Install the available base classes...
            base.Install(stateSaver);

            // Now do the assembly registration - needed all the time, no exclusions.
            if(!ProcessAssemblyRegistration(true))
            {
                Trace("Unable to install assembly '{0}'", AssemblyName);
                bSuccess = false;
            }
            else
            {
                Trace("Installation of assembly '{0}' successful.", AssemblyName);
            }

            Trace("---------------------------------------------------------------------");
            if(bSuccess)
            {
                Trace("Installation successful.");
            }
            else
            {
                Trace("Installation not successful.  :-(");
            }
            Trace("---------------------------------------------------------------------");

            if(!bSuccess)
            {
                // Okay, the installation did not go well - we arrive at this point.  We must returns
                // the machine to the state it was in prior to the installation so the installation can be
                // retried...
                string strException = InstallFailureExceptionString;

                Trace("*** FAILURE ***");
                Trace(string.Format("Failure: {0}", strException));
                Trace("*** FAILURE ***");

                // Throwing here makes the installer framework call Rollback, which unregisters the
                // assembly again.
                throw new Exception(strException);
            }
        }
        #endregion

    }
}
