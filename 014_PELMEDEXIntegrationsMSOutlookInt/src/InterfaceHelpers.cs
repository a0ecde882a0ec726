using System;
using System.Diagnostics;
using PELMEDEX.Integrations.MSOutlook.Interfaces;

namespace PELMEDEX.Integrations.MSOutlook.Interfaces
{
	/// <CodeDoc>
	/// <remarks runat="server">
	/// Call GetOutlookClientAdministration to obtain an object that lets you register your assembly with the Outlook Client.
	/// <para>You should do this in class that inherits <see cref="AContactPopEngineRegistrar"/>.</para>
	/// <para>You should only call GetOutlookClientAdministration within your <see cref="AContactPopEngineRegistrar"/> derived class's 
	/// <see cref="AContactPopEngineRegistrar.RegisterContactPopEngine"/> method implementation.</para>
	/// <para>The resulting <see cref="OutlookClientAdministration"/> object will determine what gets set in the registry for your Contact Pop engine.
	/// You do not need to do any further registering in the class method overrides for COM-invisible methods (such as those found
	/// in System.Configuration.Install.Installer). You do need to set up the post-build event as described elsewhere in the ISR Developer Pack.</para>
	/// </remarks>
	/// </CodeDoc>
	public class InterfaceHelpers
	{
		/// <summary>
		/// Every member is static, so creating an instance gives nothing beyond calling the static
		/// members directly.
		/// </summary>
		public InterfaceHelpers() {}
	
		public static bool RunningInOutlook 
		{
			get
			{
				/*
				 * Returns true if this process is inside Outlook.exe.  This can be used
				 * to determine if this process is running a contact pop engine from within Outlook.
				 */
				bool RunningIn = false;

				Process CurrentProcess;
				
				using(ScopeTrace _st = TraceTopics.OutlookClientInterfaceHelpers.scope("RunningInOutlook (get)"))
				{
					try
					{
						// Any failure here, such as being denied access to the main module, is
						// caught below and the result stays false.
						CurrentProcess = Process.GetCurrentProcess();

						// Case-insensitive match on the executable's file name without extension,
						// so "Outlook.exe" and "OUTLOOK.EXE" both become "OUTLOOK".
						string ProcessName = System.IO.Path.GetFileNameWithoutExtension(CurrentProcess.MainModule.ModuleName).ToUpperInvariant();

						TraceTopics.OutlookClientInterfaceHelpers.verbose("Process name is '{}'.  Comparing to 'OUTLOOK' to see if we're running in Outlook.", ProcessName);

						RunningIn = (ProcessName == "OUTLOOK");
					}
					catch (Exception e)
					{
						TraceTopics.OutlookClientInterfaceHelpers.exception(e, "Exception caught in RunningInOutlook (get)");
					}
				}

				TraceTopics.OutlookClientInterfaceHelpers.note("Returning {}", RunningIn);

				return RunningIn;
			}
		}

		/// <summary>
		/// Returns null, never throws, when the ProgID is not registered or creating the object
		/// fails, so callers must check for null.
		/// </summary>
		public static OutlookClientAdministration GetOutlookClientAdministration()
		{
			OutlookClientAdministration Admin = null;
			Type RuntimeType;

			using(ScopeTrace _st = TraceTopics.OutlookClientInterfaceHelpers.scope("GetOutlookClientAdministration"))
			{
				try
				{
					// The runtime class is resolved by its COM ProgID, so this library needs no
					// compile-time reference to the runtime assembly.
					RuntimeType	= Type.GetTypeFromProgID("PELMEDEX.Integrations.Outlook.Administration");
					if (null != RuntimeType)
					{
						// The cast throws if the registered class does not implement
						// OutlookClientAdministration; the catch below then leaves Admin null.
						Admin = (OutlookClientAdministration) Activator.CreateInstance(RuntimeType);
					}
					else
					{
						TraceTopics.OutlookClientInterfaceHelpers.error("The Outlook Client's Administration COM object is not registered.  Re-register the "+
							"Interaction Client Outlook Edition's main assembly (PELMEDEX.Integrations.MSOutlook.Runtime.dll) with regasm.");
					}
				}
				catch (Exception e)
				{
					TraceTopics.OutlookClientInterfaceHelpers.exception(e, "Exception caught in GetOutlookClientAdministration.");
				}
			}
			
			return Admin;
		}
	}
}
