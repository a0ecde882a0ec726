using System;
using System.Runtime.InteropServices;
using PELMEDEX.ThinClient.Common.Win32;
using Microsoft.Win32;

using PInvoke = PELMEDEX.ThinClient.Common.Win32.PInvoke;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Miscellaneous helper methods for identifying the client environment.
	/// </summary>
	public static class EnvironmentHelpers
	{
		/// <summary>
		/// The type parameter named IntPtr shadows System.IntPtr inside this declaration; call
		/// sites bind it to System.IntPtr.
		/// </summary>
		private delegate T Function<IntPtr, T>(IntPtr ptr);

		/// <summary>
		/// The kind of session this process is running in.
		/// </summary>
		public enum TerminalServicesSessionType : int
		{
			/// <summary>
			/// A local console session.
			/// </summary>
			Console = 0,

			/// <summary>
			/// A Microsoft "Remote Desktop" session.
			/// </summary>
			RemoteDesktop = 1,

			/// <summary>
			/// A Terminal Services (e.g. Citrix) session.
			/// </summary>
			TerminalServices = 2,
		}

		/// <summary>
		/// Determines whether a default mail client is configured on the local machine.  If this
		/// is <c>true</c> then starting a <c>mailto:</c> link will actually work.
		/// </summary>
		public static bool IsDefaultMailClientConfigured
		{
			get
			{
				bool isConfigured = false;
				try
				{
					// The default value "none" is returned when the value is absent, and the cast
					// yields null when the value is not a string, so both count as not configured.
					string defaultMailClient = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Clients\Mail", "", "none") as string;
					if (!string.IsNullOrEmpty(defaultMailClient) && !string.Equals(defaultMailClient, "none", StringComparison.InvariantCultureIgnoreCase))
					{
						isConfigured = true;
					}
				}
				catch (Exception e)
				{
					TraceTopics.Common.exception(e, @"There was an error checking '{}' for a default mail client.", @"HKEY_LOCAL_MACHINE\Software\Clients\Mail");
					isConfigured = false;
				}

				TraceTopics.Common.note(@"IsDefaultMailClientConfigured = '{}'", isConfigured);
				return isConfigured;
			}
		}

		/// <summary>
		/// Determines whether we're a Terminal Services client (as in Citrix
		/// or Microsoft "Remote Desktop" service.
		/// </summary>
		public static bool IsRemoteWindowsSession
		{
			get
			{
				// Only sessions classed as TerminalServices count; RemoteDesktop sessions return
				// false here.
				return (SessionType == TerminalServicesSessionType.TerminalServices);
			}
		}

		/// <summary>
		/// Gets the computer name of the "session" this process is running in.
		/// </summary>
		public static string SessionComputerName
		{
			get
			{
				TerminalServicesSessionType type = SessionType;

				string computerName;

				// Only terminal services sessions report the remote client's name; every other
				// type reports the local machine name.
				switch (type)
				{
					case TerminalServicesSessionType.TerminalServices:
						computerName = TerminalServicesClientName;
						break;

					case TerminalServicesSessionType.Console:
						computerName = System.Windows.Forms.SystemInformation.ComputerName;
						break;

					case TerminalServicesSessionType.RemoteDesktop:
						computerName = System.Windows.Forms.SystemInformation.ComputerName;
						break;
				
					default:
						computerName = System.Windows.Forms.SystemInformation.ComputerName;
						break;
				}

				TraceTopics.Common.note("SessionComputerName = '{}' because SessionType='{}'", computerName, type);

				return computerName;
			}
		}

		/// <summary>
		/// Gets the session type of this session.
		/// </summary>
		public static TerminalServicesSessionType SessionType
		{
			get
			{
				using (TraceTopics.Common.scope("Determining SessionType"))
				{
					int protocolType;

					// This is a cheap metric check, so WTS queries are only made for sessions
					// reported as remote.
					if (SystemMetrics.IsRemoteSession == false)
					{
						TraceTopics.Common.verbose("Not a remote session, so it's definitely Console");
						return TerminalServicesSessionType.Console;
					}

					// A value of -1 means the query failed or the API is unavailable, and it falls
					// through to the TerminalServices default.
					protocolType = TerminalServicesClientProtocolType;
					switch (protocolType)
					{
						case 0:
							TraceTopics.Common.verbose("WTS protocol is console, so Console");
							return TerminalServicesSessionType.Console;

						case 1:
							TraceTopics.Common.verbose("WTS protocol is ICA, assuming Citrix/TerminalServices");
							return TerminalServicesSessionType.TerminalServices;

						case 2:
							// An RDP session with a named application goes on to the
							// TerminalServices default below.
							if (string.IsNullOrEmpty(TerminalServicesApplicationName))
							{
								// Note: This is a big assumption.
								TraceTopics.Common.verbose("WTS protocol is RDP and no WTS app name specified, assuming RemoteDesktop");
								return TerminalServicesSessionType.RemoteDesktop;
							}
							break;
					}

					TraceTopics.Common.verbose("Default handler, assuming TerminalServices");
					return TerminalServicesSessionType.TerminalServices;

				} // using
			}
		}

		/// <summary>
		/// Gets the client name of the Terminal Server.
		/// </summary>
		private static string TerminalServicesClientName
		{
			get
			{
				return QueryString(PInvoke.WTS_INFO_CLASS.WTSClientName);
			}
		}

		/// <summary>
		/// Gets the client protocol type of the Terminal Server.
		/// </summary>
		private static int TerminalServicesClientProtocolType
		{
			get
			{
				return QueryInt16(PInvoke.WTS_INFO_CLASS.WTSClientProtocolType);
			}
		}

		/// <summary>
		/// Gets the application name of the Terminal Server.
		/// </summary>
		private static string TerminalServicesApplicationName
		{
			get 
			{
				return QueryString(PInvoke.WTS_INFO_CLASS.WTSApplicationName);
			}
		}

		/// <summary>
		/// Queries Windows for information on this session and ensures
		/// proper release of resources.
		/// </summary>
		private static string QueryString(PInvoke.WTS_INFO_CLASS infoToQuery)
		{
			// The buffer is read as an ANSI string.
			Function<IntPtr, string> f = delegate (IntPtr p) { return Marshal.PtrToStringAnsi(p); };

			return Query<string>(infoToQuery, f, String.Empty);
		}

		/// <summary>
		/// Queries Windows for information on this session and ensures
		/// proper release of resources.
		/// </summary>
		private static int QueryInt16(PInvoke.WTS_INFO_CLASS infoToQuery)
		{
			// The protocol type is a 16-bit value, so only two bytes are read from the buffer.
			Function<IntPtr, int> f = delegate (IntPtr p) { return Marshal.ReadInt16(p); };

			return Query<int>(infoToQuery, f, -1);
		}

		/// <summary>
		/// Queries Windows for information on this session and ensures
		/// proper release of resources.
		/// </summary>
		private static int QueryInt32(PInvoke.WTS_INFO_CLASS infoToQuery)
		{
			Function<IntPtr, int> f = delegate (IntPtr p) { return Marshal.ReadInt32(p); };

			return Query<int>(infoToQuery, f, -1);
		}

		/// <summary>
		/// Queries Windows for information on this session and ensures
		/// proper release of resources.
		/// </summary>
		private static T Query<T>(PInvoke.WTS_INFO_CLASS infoToQuery, Function<IntPtr, T> bufferReader, T defaultValue)
		{
			// The buffer starts at IntPtr.Zero so the finally block has a defined value to free
			// even when the query fails.
			IntPtr buffer = IntPtr.Zero;
			uint bytesReturned;
			bool success;

			try
			{
				try
				{
					success = PInvoke.WTSQuerySessionInformation(
						PInvoke.WTS_CURRENT_SERVER_HANDLE,
						-1, // current session
						infoToQuery,
						out buffer,
						out bytesReturned);

					if (success == true)
					{
						// The reader runs before the finally block frees the buffer, so the value
						// is copied out while the memory is still valid.
						return bufferReader(buffer);
					}
				}
				finally
				{
					PInvoke.WTSFreeMemory(buffer);
				}
			}
			catch (System.DllNotFoundException)
			{
				// no WTSClientName on this Win32 flavor
			}
			catch (System.MissingMemberException)
			{
				// no WTSClientName on this Win32 flavor
			}

			return defaultValue;
		}
	}
}
