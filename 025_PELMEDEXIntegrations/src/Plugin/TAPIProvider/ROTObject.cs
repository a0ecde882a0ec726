using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;

// this object can be used to register / unregister the server object in the
// Windows Running Object Table.  The TSP can use this to locate the running IC Client plugin
namespace PELMEDEX.Integrations.Plugin.TAPIProvider
{
	/// <summary>
	/// Object that is put into the local ROT
	/// </summary>
	public abstract class ROTObject
	{		
		/// <summary>
		/// These values are the standard OLE ROTFLAGS bits for IRunningObjectTable::Register.
		/// </summary>
		public const int ROTFLAGS_REGISTRATIONKEEPSALIVE = 1;
		public const int ROTFLAGS_ALLOWANYCLIENT = 2;

		[System.Runtime.InteropServices.DllImport("ole32.dll")]
		public static extern int GetRunningObjectTable(
			uint							reserved, 
			out	System.Runtime.InteropServices.UCOMIRunningObjectTable	pprot
			);

		[System.Runtime.InteropServices.DllImport("ole32.dll")]
		public static extern int CreateBindCtx(
			uint							reserved, 
			out System.Runtime.InteropServices.UCOMIBindCtx		ppbc
			);

		[System.Runtime.InteropServices.DllImport("ole32.dll")]
		public static extern int CreateItemMoniker(
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string	lpszDelim, 
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string	lpszItem, 
			out System.Runtime.InteropServices.UCOMIMoniker	ppmk
			);

		public abstract string GetMonikerString();

		public System.Runtime.InteropServices.UCOMIMoniker GetMoniker()
		{
			System.Runtime.InteropServices.UCOMIMoniker mon;
			// The HRESULT is ignored; if creation fails, mon is null and Register fails later.
			CreateItemMoniker( "!", GetMonikerString(), out mon );
			return mon;
		}

		protected object InternalRegister( bool RegisterInLocalROT )
		{
			// register the moniker in the windows running object table
			// so that the TSP can locate the running plugin.  If we
			// do not do this then the TSP cannot access any of the running plugin.
			try 
			{
                UCOMIRunningObjectTable rot;
			    GetRunningObjectTable(0, out rot);
				// The registration cookie is boxed as an object; Revoke casts it back to int.
				int oRegister = 0;
				int flags = 0;

				// if not in local rot we need to make sure we specify that others can connect
				if( !RegisterInLocalROT )
				{
					// Local registrations leave this flag clear, so only clients allowed by the
					// default ROT rules can see the entry.
					flags |= ROTFLAGS_ALLOWANYCLIENT;
				}

				// make a registration in my process
				rot.Register(flags, 0, GetMoniker(), out oRegister);

				return oRegister;
			}
			catch( Exception ex )
			{
				System.Diagnostics.Trace.WriteLine( ex.ToString() );
				// Trace.Fail shows an assert dialog in builds with a default listener, then null
				// is returned as "not registered".
				System.Diagnostics.Trace.Fail( ex.Message );
			}

			return null;
		}

		public static void Revoke( object Registration )
		{
			// remove the entry from the ROT
			try
			{
                UCOMIRunningObjectTable rot;
			    GetRunningObjectTable(0, out rot);
				// The cast throws if Registration is not the boxed int returned by
				// InternalRegister.
				rot.Revoke((int)Registration);
			}
			catch( Exception ex )
			{
				System.Diagnostics.Trace.WriteLine( ex.ToString() );
				System.Diagnostics.Trace.Fail( ex.Message );
			}
		}

		public abstract object Register();
	}


	/// <summary>
	/// Represents a local connect back to the ThinClient PlugIn that allows the 
	/// TSPI provider to do a first level resolution of the remote obj
	/// </summary>
	public class LocalTAPIRegistration : ROTObject
	{
		private int		m_Port = 0;
		/// <summary>
		/// Stays 0 if the session ID cannot be read, which then points the provider at session 0.
		/// </summary>
		private int		m_WindowsSessionId = 0;

		/// <summary>
		/// COnstructor
		/// </summary>
		/// <param name="Port"></param>
		public LocalTAPIRegistration( int Port )
		{
			m_Port = Port;

			//
			// get the current windows session id - we can use this to 
			// ensure that the TAPI provider (always running on session 0) 
			// re-directs calls to the correct session
			//
			try
			{
				Process CurrentProcess = Process.GetCurrentProcess();
				if( CurrentProcess != null )
				{
					m_WindowsSessionId = CurrentProcess.SessionId;
				}
			}
			catch( Exception )
			{
				Trace.WriteLine( "Error retrieving the current process and/or it's session identifier" );
			}
		}

		public override string GetMonikerString()
		{
			// For example, port 5000 in session 2 gives "PELMEDEX TAPI SP.1:5000:2"; the provider
			// parses the port and session from this text, so the format must not change.
			return String.Format( "PELMEDEX TAPI SP.1:{0}:{1}", m_Port, m_WindowsSessionId );
		}

		public override object Register()
		{
			return InternalRegister( true );
		}
	}
}
