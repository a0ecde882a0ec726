/*
 * Registers or unregisters the executing assembly for COM through RegistrationServices during
 * installation, and reports each step through the Trace helpers inherited from InstallerWithTrace.
 * The assembly's full name is read once at construction and reused in every trace line.
 * ProcessAssemblyRegistration turns both success and any exception into a bool that subclasses act
 * on.
 */
using System;
using System.Windows.Forms;
using System.Configuration.Install;
using System.Reflection;
using System.Runtime.InteropServices;


namespace PELMEDEX.Integrations.InstallHelpers {
	public class AssemblyInstaller : InstallerWithTrace {
		private string m_assemblyName = "";


		public AssemblyInstaller() : base() {

			try {
				// If reading the name throws, the exception is swallowed and the fallback below
				// applies.
				m_assemblyName = Assembly.GetExecutingAssembly().FullName;
			} catch {
			} // I don't want suppressed stupid stuff to cause a goofy problem anatehr place in the code.

			// Guarantees AssemblyName is never null or empty, so trace output always shows a name.
			if (m_assemblyName == null || m_assemblyName == "") {
				m_assemblyName = "<None Detected>";
			}

		}

		public string AssemblyName {
			get {
				return m_assemblyName;
			}
		}

		protected bool ProcessAssemblyRegistration(bool Register) {
			Trace("ProcessAssemblyRegistration(Register={0}) - Assembly: {1}", Register, AssemblyName);

			bool bRet = false;
			string runtime="";

			try {
				// Only logged for diagnostics; the registration below does not use this directory.
				runtime = RuntimeEnvironment.GetRuntimeDirectory();
				if (runtime != null) {
					Trace("DotNet Root is '{0}'", runtime);
				} else {
					Trace("Unable to locate .Net framework runtime directory.  Not a good sign.");
				}

				Trace("Creating RegistrationServices object.");

				RegistrationServices reg = new RegistrationServices();

				if (Register) {
					Trace("Registering assembly '{0}'", AssemblyName);
					// SetCodeBase records the assembly's location in the registration, so COM can
					// load it from where it was installed. A false return means failure and is not
					// an exception.
					if (!reg.RegisterAssembly(Assembly.GetExecutingAssembly(), AssemblyRegistrationFlags.SetCodeBase)) {
						Trace("RegisterAssembly FAILED!");
					} else {
						Trace("RegisterAssembly Successful!");
						bRet = true;
					}
				} else {
					Trace("Unregistering assembly '{0}'", AssemblyName);
					if (!reg.UnregisterAssembly(Assembly.GetExecutingAssembly())) {
						Trace("UnregisterAssembly FAILED!");
					} else {
						Trace("UnregisterAssembly Successful!");
						bRet = true;
					}
				}

			} catch (Exception e) {
				// Any exception, including one from the RegistrationServices calls, is logged and
				// reported as false rather than propagated.
				bRet = false;
				TraceException(e, "Exception caught in ProcessAssemblyRegistration.");
			}

			Trace("ProcessAssemblyRegistration(Register={0}) Complete.  Returning {1}", Register, bRet );

			return bRet;
		}

	}

}
