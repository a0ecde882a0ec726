using System;
using System.Reflection;
using System.Runtime.InteropServices;

using PELMEDEX.Integrations.InstallHelpers;

namespace PELMEDEX.Integrations.InstallHelpers
{
	/// <summary>
	/// Installer class explicitly designed to do COM registration for a managed assembly being installed.
	/// </summary>
	public class AssemblyInstaller : InstallerWithTrace
	{
		private string m_assemblyName = "";

		/// <summary>
		/// Constructor.
		/// </summary>
		public AssemblyInstaller()
		{
			try
			{
				// This resolves to the assembly that contains this installer code, and that is the
				// assembly that gets registered below.
				m_assemblyName = Assembly.GetExecutingAssembly().FullName;
			}
			catch { }

			// The fallback keeps trace messages readable when the name could not be read.
			if( m_assemblyName == null || m_assemblyName == "" )
			{
				m_assemblyName = "<None Detected>";
			}
		}


		/// <summary>
		/// Gets the assembly name.
		/// </summary>
		public string AssemblyName
		{
			get
			{
				return m_assemblyName;
			}
		}


		/// <summary>
		/// Method used by the AssemblyInstaller class to install and uninstall managed
		/// assemblies for use by other applications, such as Microsoft Windows Script.
		/// </summary>
		/// <param name="Register">If <B>true</B> the target assembly will be registered, otherwise un-registered.</param>
		/// <returns>Returns <B>true</B> on success, otherwise <B>false</B>.</returns>
		protected bool ProcessAssemblyRegistration( bool Register ) 
		{
			// Returns true only when RegistrationServices reports success; exceptions are traced
			// and turned into false, never rethrown.
			Trace( "ProcessAssemblyRegistration(Register={0}) - Assembly: {1}",
				Register,
				AssemblyName
				);

			bool bReturn = false;
			try 
			{
				// Get the System Runtime Directory that the .Net Framework for this machine is 
				// installed into.  The RegAsm tool that registers an assembly resides in this
				// directory.
				string runtimeDir = RuntimeEnvironment.GetRuntimeDirectory();

				// The runtime directory is only traced here; registration goes ahead even when it
				// is null.
				if( runtimeDir != null )
				{
					Trace( "DotNet Root is '{0}'", runtimeDir );
				}
				else
				{
					Trace( "Unable to locate .Net framework runtime directory.  Not a good sign." );
				}

				//---- REGISTRATION CODE -----------------------------

				Trace( "Creating RegistrationServices object." );
				RegistrationServices regAsm = new RegistrationServices();
				if( Register ) 
				{
					Trace( "Registering assembly '{0}'", AssemblyName );

					// SetCodeBase writes the assembly's file path into the COM registration, so
					// COM clients can load it from its install location instead of the GAC.
					if( !regAsm.RegisterAssembly( 
						Assembly.GetExecutingAssembly(), 
						AssemblyRegistrationFlags.SetCodeBase
						) 
					) 
					{
						Trace( "RegisterAssembly FAILED!" );
					} 
					else 
					{
						Trace( "RegisterAssembly Successful!" );
						bReturn = true;
					}
				}
				else
				{
					Trace( "Unregistering assembly '{0}'", AssemblyName );

					if( !regAsm.UnregisterAssembly(
						Assembly.GetExecutingAssembly()
						)
					)
					{
						Trace( "UnregisterAssembly FAILED!" );
					}
					else
					{
						Trace( "UnregisterAssembly Successful!" );
						bReturn = true;
					}
				}
			}
			catch( Exception caught ) 
			{
				//trace errors for debug purposes
				bReturn = false;
				TraceException( caught, 
					"Exception caught in ProcessAssemblyRegistration." );
			}

			Trace( "ProcessAssemblyRegistration(Register={0}) Complete.  Returning {1}",
				Register,
				bReturn 
				);

			return bReturn;
		}

	}
}
