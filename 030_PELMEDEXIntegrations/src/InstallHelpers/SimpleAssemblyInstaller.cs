/*
 * Adds COM registration of the executing assembly to the standard install, uninstall and rollback
 * steps. Install runs the base steps first and then registers. Uninstall and Rollback also run the
 * base steps first, then unregister. A failed install or uninstall is logged and turned into an
 * exception whose message comes from an abstract property, so each concrete installer supplies its
 * own text. A failed rollback is only logged.
 */
using System;
using System.Configuration.Install;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;



namespace PELMEDEX.Integrations.InstallHelpers {
	public abstract class SimpleAssemblyInstaller : AssemblyInstaller {

		protected SimpleAssemblyInstaller() : base() {
		}

		/// <summary>
		/// Wraps unregistration so its result is logged; returns true only when
		/// ProcessAssemblyRegistration(false) succeeds.
		/// </summary>
		private bool UnregisterAssembly() {

			bool bRet = true;

			if (!ProcessAssemblyRegistration(false)) {
				Trace("Unable to unregister assembly '{0}'.", AssemblyName);
				bRet = false;
			} else {
				Trace("Unrgister of '{0}' was successful.", AssemblyName);
			}

			return bRet;

		}

		/// <summary>
		/// Messages for the exception thrown when install or uninstall fails; subclasses supply
		/// them.
		/// </summary>
		protected abstract string InstallFailureExceptionString { get;}
		protected abstract string UninstallFailureExceptionString { get;}

		public override void Rollback(IDictionary savedState) {

			base.Rollback(savedState);
			
			Trace("---------------------------------------------------------------------");
			Trace("Begin AssemblyInstaller Rollback");
			Trace("---------------------------------------------------------------------");

			// The result is ignored here: rollback does not throw on a failed unregister, it only
			// leaves a trace line.
			UnregisterAssembly();

			Trace("---------------------------------------------------------------------");

		}

		public override void Uninstall(IDictionary stateSaver) {
			base.Uninstall(stateSaver);

			Trace("---------------------------------------------------------------------");
			Trace("Begin AssemblyInstaller Uninstall");
			Trace("---------------------------------------------------------------------");

			bool bRetCode = UnregisterAssembly();

			Trace("---------------------------------------------------------------------");
			if (bRetCode) {
				Trace("Uninstall was successful.");
			} else {
				Trace("Uninstall was not successful.  :-(");
			}

			Trace("---------------------------------------------------------------------");

			// Throwing makes the install framework treat the uninstall as failed; the message text
			// is logged first so it appears in the install log.
			if (!bRetCode) {
				string exceptionString = UninstallFailureExceptionString;

				Trace("*** FAILURE ***");
				Trace(string.Format("Failure: {0}", exceptionString));
				Trace("*** FAILURE ***");

				throw (new Exception(exceptionString));
			}


		}

		public override void Install(IDictionary stateSaver) {

			Trace("---------------------------------------------------------------------");
			Trace("Begin AssemblyInstaller Install");
			Trace("---------------------------------------------------------------------");

			bool bRetCode = true;

			// Two things happen here.  First the base.Install stuff has to be done first because
			// that creates stuff like files and registry entries.  We can't do the registration
			// of our assembly until that stuff has been created.
			
			base.Install(stateSaver);

			if (!ProcessAssemblyRegistration(true)) {
				Trace("Unable to install assembly '{0}'", AssemblyName);
				bRetCode = false;
			} else {
				Trace("Installation of assembly '{0}' successful.", AssemblyName);
			}

			Trace("---------------------------------------------------------------------");
			if (bRetCode) {
				Trace("Installation successful.");
			} else {
				Trace("Installation not successful.  :-(");
			}
			Trace("---------------------------------------------------------------------");

			if (!bRetCode) {
				string exceptionString = InstallFailureExceptionString;
				
				Trace("*** FAILURE ***");
				Trace(string.Format("Failure: {0}", exceptionString));
				Trace("*** FAILURE ***");

				// Throwing from Install makes the install framework treat the installation as
				// failed, after the failure text has been written to the log.
				throw (new Exception(exceptionString));
			}
		}

	}
}
