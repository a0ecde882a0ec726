using System;
using PELMEDEX.Interop.Windows;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Detects system state through the "SystemMetrics" DLL.  Currently (as of Windows XP SP2)
	/// this only returns stuff about Remote Desktop/Terminal Services, you'll have to go elsewhere
	/// for other sorts of metrics.
	/// </summary>
	internal static class SystemMetrics
	{
		private const int SM_REMOTESESSION = 0x1000;

		/// <summary>
		/// Gets a value indicating whether this is a remote (Terminal Services or Remote Desktop) session.
		/// </summary>
		public static bool IsRemoteSession
		{
			get {
				// Any nonzero GetSystemMetrics result counts as a remote session.
				return IsEnabled(SM_REMOTESESSION);
			} 
		}

		private static bool IsEnabled(int metric)
		{
			// PRB7912: If there's a missing SystemMetrics DLL, assume that the metric isn't active
			// This is a strong signal that we're on Windows 95/98.
			Exception e;

			try 
			{
				// A missing DLL or entry point surfaces as one of the two exceptions below, and
				// both are logged and treated as "not enabled".
				int result = PELMEDEX.Interop.Windows.Win32.GetSystemMetrics(metric);
				return result != 0;
			}
			catch (DllNotFoundException noDll) 
			{
				e = noDll;
			}
			catch (MissingMethodException noMethod) 
			{
				e = noMethod;
			}
 
			TraceTopics.Common.exception(
				e, "System metrics DLL not found, assuming not remote session."
				);
			
			return false;
		}
	}
}
