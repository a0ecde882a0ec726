/*
 * Defines the flag sets and callback interfaces for connection handling: connect options, the
 * ready-for-interactions status bits, connection-event callbacks, a station-change callback and
 * start/end hooks around new and ended connections.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.ThinClient.Desktop
{
	[Flags]
	public enum ConnManagerConnectOptions
	{
		None = 0,
		Quiet = 0x01,
		RequireReadyForInteractionsNotification = 0x02,
		All = Quiet | RequireReadyForInteractionsNotification,
	}

	[Flags]
	public enum ReadyForInteractionsStatus
	{
		None = 0,
		MainFormLoaded = 0x01,
		ConnectionUp = 0x02,
		AllNewConnsCompleted = 0x04,
		ApplicationHasIdled = 0x08,
		/// <summary>
		/// All equals the OR of the four status bits above (0x01 | 0x02 | 0x04 | 0x08 = 0x0F), so a
		/// value equals All only once every condition is set.
		/// </summary>
		All = 0x0F,
	}

	public interface IConnManagerCallback
	{
		void NewConn();
		void ConnUp();
		void ConnDown();
		void ConnKilled();
	}

	public interface IConnManagerStationChanged
	{
		void StationChanged();
	}

	public interface IConnManangerCallbackExtended
	{
		void StartNewConnection();
		void EndNewConnection();
		void StartEndConnection();
		void EndEndConnection();
	}
}
