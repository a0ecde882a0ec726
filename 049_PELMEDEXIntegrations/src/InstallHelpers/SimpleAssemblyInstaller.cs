using System;
using System.Reflection;
using System.Collections;

using System.Configuration.Install;




namespace PELMEDEX.Integrations.InstallHelpers
{
	/// <summary>
	/// Base class for a basic assembly installer.
	/// </summary>
	public abstract class SimpleAssemblyInstaller : AssemblyInstaller
	{
		/// <summary>
		/// Abstract String property detailing the reason for the exception when an install fails.
		/// </summary>
		protected abstract string InstallFailureExceptionString { get; }

		/// <summary>
		/// Abstract String property detailing the reason for the exception when an uninstall fails.
		/// </summary>
		protected abstract string UninstallFailureExceptionString { get; }

		/// <summary>
		/// Returns false when unregistration fails; Uninstall turns that into an exception, but
		/// Rollback ignores it.
		/// </summary>
		private bool UnregisterAssembly()
		{
			// For now, major points of failure during uninstall are not considered
			// an error.
			bool bReturn = true;

			if( !ProcessAssemblyRegistration( false ) ) 
			{
				Trace( "Unable to unregister assembly '{0}'.", AssemblyName );
				bReturn = false;
			} 
			else
			{
				Trace( "Unrgister of '{0}' was successful.", AssemblyName );
			}

			return bReturn;
		}

		/// <summary>
		/// Override Rollback to add Wizard Specific UnInstallation code.
		/// </summary>
		/// <param name="savedState">Standard IDictionary</param>
		public override void Rollback(IDictionary savedState) 
		{
			// The base rollback runs first, and unregistration then runs whatever its result.
			base.Rollback( savedState );

			Trace("---------------------------------------------------------------------");
			Trace("Begin AssemblyInstaller Rollback"  );
			Trace("---------------------------------------------------------------------");

			// The result is ignored so a failed unregister cannot stop the rollback.
			UnregisterAssembly();

			Trace("---------------------------------------------------------------------");
		}

		/// <summary>
		/// Override Uninstall to add Wizard Specific UnInstallation code.
		/// </summary>
		/// <param name="stateSaver">Standard IDictionary</param>
		public override void Uninstall(IDictionary stateSaver) 
		{
			// Base uninstall runs before COM unregistration, so nested installers are removed
			// first.
			base.Uninstall( stateSaver );
			
			Trace("---------------------------------------------------------------------");
			Trace("Begin AssemblyInstaller Uninstall"  );
			Trace("---------------------------------------------------------------------");
			
			bool bSuccess = UnregisterAssembly();

			Trace("---------------------------------------------------------------------");
			if( bSuccess )
			{
				Trace("Uninstall was successful." );
			}
			else
			{
				Trace("Uninstall was not successful.  :-(" );
			}
			Trace("---------------------------------------------------------------------");
			if( !bSuccess )
			{
				string sErr = UninstallFailureExceptionString;

				Trace( "*** FAILURE ***" );
				Trace( string.Format( "Failure: {0}", sErr ) );
				Trace( "*** FAILURE ***" );

				// Throwing makes the install framework treat the uninstall as failed; the message
				// comes from the derived class.
				throw new System.Exception( sErr );
			}
		}

		/// <summary>
		/// Override Install to add custom code during installation.
		/// </summary>
		/// <param name="stateSaver">Standard IDictionary</param>
		public override void Install( IDictionary stateSaver )
		{
			Trace("---------------------------------------------------------------------");
			Trace("Begin AssemblyInstaller Install"  );
			Trace("---------------------------------------------------------------------");
			
			bool bSuccess = true;

			// Base Install runs before COM registration; if it throws, registration never happens.
			base.Install( stateSaver );

            

            if (!ProcessAssemblyRegistration(true))
            {
                Trace("Unable to install assembly '{0}'", AssemblyName);
                bSuccess = false;
            }
            else
            {
                Trace("Installation of assembly '{0}' successful.", AssemblyName);
            }




			
			Trace("---------------------------------------------------------------------");
			if( bSuccess )
			{
				Trace("Installation successful." );
			}
			else
			{
				Trace("Installation not successful.  :-(" );
			}
			Trace("---------------------------------------------------------------------");

			if( !bSuccess )
			{
				string sErr = InstallFailureExceptionString;

				Trace( "*** FAILURE ***" );
				Trace( string.Format( "Failure: {0}", sErr ) );
				Trace( "*** FAILURE ***" );

				// Throwing here makes the framework roll back, and that rollback calls
				// UnregisterAssembly.
				throw new System.Exception( sErr );
			}
		}

	}
}
