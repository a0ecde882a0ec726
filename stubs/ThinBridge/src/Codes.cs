// Stand-in for the vendor bridge's message and protocol codes (PELMEDEX.ThinBridge). Numeric request codes the client
// writes as literals (1 logon, 40-43 queue watch, 47 item watch, 52/53 history/screen-pop watch, 70 user-settings watch,
// 111 directory rows, 150 plug-ins, 154/170 download, 210 message light, 250/251 licences, 290-292 statistics,
// 450/451 server parameters, 521/522 OCS status maps) are answered as such; the named codes below avoid them.
namespace PELMEDEX.ThinBridge
{
	public static class Constants
	{
		public const int S_OK = 0;
		public const int E_FAIL = unchecked((int)0x80004005);
		/// <summary>Licence not available.</summary>
		public const int E_NOLICENSE = unchecked((int)0x80040011);
	}

	public enum MessageType
	{
		StationGetSystemInfo = 600, CallHistoryGet, GetConferenceParties, SessionGetUserSettings, SessionUserSettingsPutFeed,
		MakeCall, MakeNewConference, PlayDigits, GetCSTAVolume, SetCSTAVolume
	}

	public enum MessageTypeCodes
	{
		ProfileGetRequest = 620, ProfileSetRequest, ProfileDeleteRequest, SetUserSettingsRequest, VoicePromptManageRequest
	}

	public enum NotificationTag
	{
		ClientWatchDirectories = 640, ClientDirectoryRefresh, ClientDirectoryUpdate, ClientDirectoryDelete, ClientDirectoryUpdateLinked,
		ClientDirectoryCompare, ClientDirectoryCreateSpeedDial, ClientDirectoryDeleteSpeedDial, ClientDirectoryRenameSpeedDial
	}

	/// <summary>Voicemail requests; the list comes back as event 211, a play result as event 212.</summary>
	public enum MessageId
	{
		RefreshMessageList = 211, VoiceMessagePlay, VoiceMessageStop, VoiceMessageDelete
	}

	public enum AppCmdId
	{
		INTERACTION = 660, CONFIG_INTERACTION, MAKE_CHAT, CONFIG_EXTSM, CONFIG_EXTSMW
	}

	public enum AppActionCode : uint
	{
		TOGGLE_OFF = 0, TOGGLE_ON = 1
	}

	public enum ConfigManagementCommand
	{
		GET_CALLINFO = 1
	}

	public enum QueueMonitorType
	{
		QueueStartWatch = 0, QueueStopWatch = 1
	}

	/// <summary>Interaction action codes of AppCmdId.INTERACTION; the same numbers as Protocol.Warp.InteractionActions.</summary>
	public static class SecondaryVerbs
	{
		// the interaction's capability bits (Eic_Capabilities) where the action has one: the client's action handlers test these numbers
		public const int Pickup = 256, Disconnect = 2, Hold = 4, Mute = 32, Park = 64, Pause = 128, Private = 512, Record = 1024, Listen = 8192,
			Coach = 16384, Join = 32768, BlindTransfer = 4096, ConsultTransfer = 1, TransferToVoicemail = 16, RequestHelp = 2048;
	}
}

namespace PELMEDEX.Protocol.Warp
{
	public enum WarpMessageTypes : long
	{
		AGENTSWORKGROUPSACTIVEINIT = 310, ALERTINQUEUERESOURCELIST = 680, CHANGEWORKGROUPSACTIVESTATE, SELECTEDINTERACTIONSETATTRIBUTESAPPENDVALUELIST
	}

	public enum InteractionActions
	{
		Pickup = 256, Drop = 2, Hold = 4, Mute = 32, Park = 64, Pause = 128, Private = 512, Record = 1024, Listen = 8192, Coach = 16384, Join = 32768,
		TransferBlind = 4096, TransferConsult = 1, TransferVoicemail = 16, Voicemail = 65536
	}
}
