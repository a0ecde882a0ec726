using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using System.Text;

namespace PELMEDEX.Integrations.InstallHelpers
{
	/// <summary>
	/// Provides Install traces that are written to a standard install log file
	/// Trace/TraceException methods are available directly
	/// from this object
	/// </summary>
	public class InstallerWithTrace : System.Configuration.Install.Installer
	{
		public InstallerWithTrace()
		{
		}

		#region Install Tracing Methods

		/// <summary>
		/// Writes exception information to the install trace file
		/// </summary>
		/// <param name="ex">the execption</param>
		/// <param name="p_Message">additional context for the exception</param>
		/// <param name="args">string format arguments</param>
		protected void TraceException(Exception ex, string p_Message, params object[] p_Args)
		{
			string sTrace = string.Format(p_Message, p_Args);
			TraceException(ex, sTrace);
		}

		/// <summary>
		/// Writes exception information to the install trace file
		/// </summary>
		/// <param name="ex">the execption</param>
		/// <param name="p_Message">additional context for the exception</param>
		protected void TraceException(Exception ex, string p_Message)
		{
			// make a place for all the exception info
			System.Text.StringBuilder sb = new StringBuilder();

			// top line
			sb.AppendFormat("Exception: {0}{1}", p_Message, Environment.NewLine);

			// first exception
			AppendExceptionDescription(sb, ex, "Top Exception");

			// walk down and write out a bunch of inner exceptions if there are any
			Exception CurrentException = ex.InnerException;
			// At most three inner exceptions are written after the top one; deeper ones are left
			// out of the log.
			int iInner = 1;
			while (iInner<4 && CurrentException != null)
			{
				AppendExceptionDescription(sb,CurrentException, "Inner Exception " + iInner.ToString());
				CurrentException = CurrentException.InnerException;
				iInner++;
			}

			string Output = sb.ToString();
			Trace(Output);
		}

		/// <summary>
		/// Build the info for an exception object
		/// </summary>
		/// <param name="p_sb"></param>
		/// <param name="p_Exception"></param>
		/// <param name="p_ExceptionID"></param>
		protected void AppendExceptionDescription(StringBuilder p_sb, Exception p_Exception, string p_ExceptionID)
		{
			// Index 3 is the line break and index 4 the label, so each block starts on a new line
			// with its label, for example "Top Exception".
			p_sb.AppendFormat("{3}{4}{3}Type={0}{3}Source={1}{3}Message={2}{3}", 
					p_Exception.GetType().ToString(),
					p_Exception.Source,
					p_Exception.Message,
					Environment.NewLine,
					p_ExceptionID);

			if (p_Exception.StackTrace != null && p_Exception.StackTrace.Length>0)
			{
				p_sb.AppendFormat("StackTrace:{0}{1}{0}",
					Environment.NewLine,
					p_Exception.StackTrace);
			}
		}

		/// <summary>
		/// Trace method for classes that derive from InstallerWithTrace
		/// </summary>
		/// <param name="p_Message">The message format string</param>
		/// <param name="p_Args"></param>
		protected void Trace(string p_Message, params object[] p_Args)
		{
			try
			{
				// A message with braces that do not match its arguments makes string.Format throw;
				// that throw is swallowed here, so the whole trace line is lost.
				string sTrace = string.Format(p_Message, p_Args);
				Trace(sTrace);
			}
			catch{}  // if the string.Format crashed, just move on...
		}

		/// <summary>
		/// Trace method for classes that derive from InstallerWithTrace
		/// </summary>
		/// <param name="TraceStr">The string to trace</param>
		protected void Trace(string TraceStr)
		{
			try
			{
				// Context is only set by the install engine, so when it is missing the message is
				// dropped silently rather than breaking the install.
				Context.LogMessage(TraceStr);
			}
			catch
			{
			}
		}
		#endregion
	}

	/// <summary>
	/// Provides assembly installation traces for self-installing assemblies
	/// </summary>
	public class AssemblyInstaller : InstallerWithTrace
	{
		private string m_assemblyName = "";

		public AssemblyInstaller() : base()
		{
			// get the assembly name
			try
			{
				// FullName includes the version, culture and public key token; when it cannot be
				// read, the placeholder below is used instead.
				m_assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
			}
			catch{}

			//set to default if necessary
			if (m_assemblyName == null || m_assemblyName == "")
			{
				m_assemblyName = "<None Detected>";
			}
		}

		///<summary>
		///The assembly name
		///</summary>
		public string AssemblyName
		{
			get{return m_assemblyName;}
		}

		/// <summary>
		/// Method to handle registration and unregistration of the assembly
		/// Registration and unregistration are nearly identical
		/// </summary>
		/// <param name="Register">true if registering, false otherwise</param>
		/// <returns></returns>
		protected bool ProcessAssemblyRegistration(bool Register)
		{
			Trace("ProcessAssemblyRegistration(Register={0}) - Assembly: {1}", Register, AssemblyName);

			bool bSuccess = false;
			try
			{
                string framework = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory();
                if (framework != null)
                {
                    Trace("DotNet Root is '{0}'", framework);
                }
                else
                {
                    Trace("Unable to locate .Net framework runtime directory.  Not a good sign.");
                }

                Trace("Creating RegistrationServices object.");
				System.Runtime.InteropServices.RegistrationServices regsvcs = new RegistrationServices();

				if (Register)
				{
					Trace("Registering assembly '{0}'", AssemblyName);
                    // SetCodeBase writes the assembly path into the registry, so COM can load it
                    // from its install folder without the GAC.
                    if (!regsvcs.RegisterAssembly(System.Reflection.Assembly.GetExecutingAssembly(), AssemblyRegistrationFlags.SetCodeBase))
					{
						Trace("RegisterAssembly FAILED!");
					}
					else
					{
						Trace("RegisterAssembly Successful!");

						bSuccess = true;
					}
				}
				else
				{
					// Unregister
					Trace("Unregistering assembly '{0}'", AssemblyName);
                    if (!regsvcs.UnregisterAssembly(System.Reflection.Assembly.GetExecutingAssembly()))
					{
						Trace("UnregisterAssembly FAILED!");
					}
					else
					{
						Trace("UnregisterAssembly Successful!");

						bSuccess = true;
					}
				}
			}
			catch (Exception ex)
			{
				bSuccess = false;
				// Any exception is turned into a false return, so callers only ever see the bool
				// and never a throw.
				TraceException(ex, "Exception caught in ProcessAssemblyRegistration.");
			}

			Trace("ProcessAssemblyRegistration(Register={0}) Complete.  Returning {1}", Register, bSuccess);

			return bSuccess;
		}
	}

	/// <summary>
	/// Provides a simple installer for an assembly that
	/// needs to register or unregister itself with regasm
	/// </summary>
	public abstract class SimpleAssemblyInstaller : AssemblyInstaller
	{
		/// <summary>
		/// Exception string to throw if registration fails
		/// </summary>
		protected abstract string InstallFailureExceptionString
		{
			get;
		}

		/// <summary>
		/// Exception string to throw if unregistration fails
		/// </summary>
		protected abstract string UninstallFailureExceptionString
		{
			get;
		}

		private bool UnregisterAssembly()
		{
			bool UnregisterAssemblysuccess = true;

			if (!this.ProcessAssemblyRegistration(false))
			{
				Trace("Unable to unregister assembly '{0}'.", AssemblyName);
				UnregisterAssemblysuccess = false;
			}
			else
			{
				Trace("Unrgister of '{0}' was successful.", AssemblyName);
			}

			return UnregisterAssemblysuccess;
		}

		/// <summary>
		/// Called when Install Rollback is called
		/// </summary>
		/// <param name="savedState"></param>
		public override void Rollback(System.Collections.IDictionary savedState)
		{
			// The base rollback runs first; unregistering afterwards only writes to the log, so a
			// failure here never throws.
			base.Rollback (savedState);

			Trace("---------------------------------------------------------------------");
			Trace("Begin AssemblyInstaller Rollback");
			Trace("---------------------------------------------------------------------");

			this.UnregisterAssembly();

			Trace("---------------------------------------------------------------------");
		}

		/// <summary>
		/// Called when Install Uninstall is called.  This means
		/// that the assembly is being unregistered because the host
		/// application is being uninstalled.  Note that unistallation
		/// may be performed b y one normal means or by running InstallUtil
		/// with the "/u" option in command prompt/DOS.
		/// </summary>
		/// <param name="stateSaver"></param>
		public override void Uninstall(System.Collections.IDictionary stateSaver)
		{
			// The base uninstall runs before unregistering; only an unregister failure throws,
			// using the localized message.
			base.Uninstall (stateSaver);

			Trace("---------------------------------------------------------------------");
			Trace("Begin AssemblyInstaller Uninstall");
			Trace("---------------------------------------------------------------------");

			bool success = UnregisterAssembly();

			Trace("---------------------------------------------------------------------");

			if (success)
			{
				Trace("Uninstall was successful.");
			}
			else
			{
				Trace("Uninstall was not successful.  :-(");
			}

			Trace("---------------------------------------------------------------------");

			// if we detect a fatal error 
			if (!success)
			{
				string sException = UninstallFailureExceptionString;
				Trace("*** FAILURE ***");
				Trace(string.Format("Failure: {0}", sException));
				Trace("*** FAILURE ***");

				// by throwing an exception - you push the decision to stop the installation to the install application
				throw new Exception(sException);
			}
		}

		/// <summary>
		/// This method gets called when a normal install occurs
		/// or when InstallUtil is used with the /i option in command prompt/DOS
		/// </summary>
		/// <param name="stateSaver"></param>
		public override void Install(System.Collections.IDictionary stateSaver)
		{
			Trace("---------------------------------------------------------------------");
			Trace("Begin AssemblyInstaller Install");
			Trace("---------------------------------------------------------------------");

			bool success = true;

			// The base install runs before registering, so a registration failure throws after the
			// base step, leaving the install engine to roll back.
			base.Install (stateSaver);

			// register the assembly
			if (!this.ProcessAssemblyRegistration(true))
			{
				Trace("Unable to install assembly '{0}'", AssemblyName);
				success = false;
			}
			else
			{
				Trace("Installation of assembly '{0}' successful.", AssemblyName);
			}

			Trace("---------------------------------------------------------------------");

			if (success)
			{
				Trace("Installation successful.");
			}
			else
			{
				Trace("Installation not successful.  :-(");
			}

			Trace("---------------------------------------------------------------------");

			// if we detect a fatal error 
			if (!success)
			{
				string sException = InstallFailureExceptionString;
				Trace("*** FAILURE ***");
				Trace(string.Format("Failure: {0}", sException));
				Trace("*** FAILURE ***");

				// by throwing an exception - you push the decision to stop the installation to the install application
				throw new Exception(sException);
			}
		}
	}

	/// <summary>
	/// The MSOutlook install class
	/// </summary>
	[System.ComponentModel.RunInstaller(true)]
	public class Install : PELMEDEX.Integrations.InstallHelpers.SimpleAssemblyInstaller
	{
		protected override string InstallFailureExceptionString
		{
			get
			{
				// The message is looked up only when a failure actually needs it; it can be null
				// when the resource is missing.
				return PELMEDEX.Integrations.MSOutlook.Runtime.Localization.LoadString("INSTALL_FAILED");
			}
		}

		protected override string UninstallFailureExceptionString
		{
			get
			{
				return PELMEDEX.Integrations.MSOutlook.Runtime.Localization.LoadString("UNINSTALL_FAILED");
			}
		}
	}
}
