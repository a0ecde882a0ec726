/*
 * Three public enumerations: a call's security level, how call security is shown, and the state of
 * a consult call. Every member has an explicit numeric value.
 */
using System.Windows.Forms;

using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.Interop.Windows;
using Microsoft.Win32;

namespace PELMEDEX.ThinClient.Interactions
{
	#region Public Enumerations
	public enum CallSecurity
	{
		None = 0,
		Trusted = 80,
		Encrypted = 100
	}

	public enum CallSecurityMode
	{
		None = 0,
		IconOnly = 1,
		AlertOnly = 2,
		Full = 3
	}

	public enum ConsultCallState
	{
		Unknown = 0,
		SpeakingToCaller = 1,
		SpeakingToConsult = 2,
		Disconnected = 3
	}
	#endregion Public Enumerations
}
