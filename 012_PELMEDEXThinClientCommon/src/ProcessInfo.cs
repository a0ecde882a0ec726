/*
 * Identifies the host process by comparing its name, without case, against a few fixed names, and
 * reports YES, NO or UNKNOWN. UNKNOWN comes from an exception while reading the name.
 * RunningInInteractionClient combines two of these checks.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace PELMEDEX.ThinClient.Common
{
	public class ProcessInfo
	{
		public enum RIPResult{ YES, NO, UNKNOWN }
		public static string GetProcessName()
		{
			Process p = Process.GetCurrentProcess();
			// MainModule can throw. RunningInProcess turns that into UNKNOWN.
			// Under Mono the process module is the runtime itself, so the program is the entry assembly.
			Assembly entry = Assembly.GetEntryAssembly();
			String strName = Type.GetType("Mono.Runtime") != null && entry != null ? entry.GetName().Name : Path.GetFileNameWithoutExtension(p.MainModule.ModuleName);
			if( strName == null)
				strName = string.Empty;
			return strName;
		}

		public static RIPResult RunningInProcess(string ProcessNameWithoutExtension)
		{
			try
			{
				// A null or empty name gives NO without looking up the process.
				if( ProcessNameWithoutExtension != null
					&& ProcessNameWithoutExtension.Length > 0 
					&& String.Compare(ProcessNameWithoutExtension , GetProcessName(),true) == 0)
					return RIPResult.YES;
				return RIPResult.NO;
			}
			catch{}
			return RIPResult.UNKNOWN;            
		}

		public static RIPResult RunningInOutlookClient()
		{
			return RunningInProcess( "Outlook");
		}
		public static RIPResult RunningInDotNetClient()
		{
			return RunningInProcess("InteractionClient");
		}
		public static RIPResult RunningInInteractionClient()
		{
			RIPResult dc = RunningInDotNetClient();
			if( dc == RIPResult.YES )
				return RIPResult.YES;
			RIPResult oc = RunningInOutlookClient();
			if( oc == RIPResult.YES )
				return RIPResult.YES;
			// YES from either check wins. Otherwise, when one check is UNKNOWN the other's result
			// is returned. For example, UNKNOWN with NO gives NO, and UNKNOWN with UNKNOWN gives
			// UNKNOWN.
			if( dc == RIPResult.UNKNOWN )
				return oc;
			if( oc == RIPResult.UNKNOWN )
				return dc;
			return RIPResult.NO;
		}
		public static RIPResult RunningInOutlookInitialUpdate()
		{
			return RunningInProcess( "OutlookInitialUpdate");
		}

		/// <summary>
		/// For DotNet client only
		/// <remarks>Does Not work for outlook client</remarks>
		/// </summary>
		/// <returns>Directory name</returns>
		public static string GetInteractionClientDirectory()
		{
			// Returns the folder of this library's assembly file, which is not necessarily the
			// folder of the running executable.
			return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		}
	}
}
