/*
 * Gives each request a client can send a fixed int id, grouped into bands that start at round
 * decimal values (1, 20, 40, 70, 90, 110 and on up to 667), mostly numbered in steps of one inside
 * each band. The class holds only const fields and no state, so nothing here needs an instance or
 * an order of calls. C# copies const values into every assembly that reads them at compile time,
 * so a changed value here reaches a caller only after that caller is rebuilt; until then it keeps
 * the old number. ThinSessionEventIds holds notification ids in similar bands, and the two sets
 * overlap in value (370 appears in both), so a bare number does not tell which class it came from.
 */
using System;


namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// This contains the values for all of the known manager request event ids that can be
	/// passed to the ThinSessionSupport object or filtered upon a ThinSessionError object.
	/// </summary>
    public class ThinManagerEventIds
    {
        // Session management
        public const int eThinManagerReq_CreateSession = 1;
        /// <summary>
        /// Session ids run from 1 to 18, and no constant has the value 12, so 11 is followed by 13.
        /// A new id should take an unused number, because renumbering shifts every later value that
        /// callers have already compiled in.
        /// </summary>
        public const int eThinManagerReq_DestroySession = 2;
        public const int eThinManagerReq_ConnectSession = 3;
        public const int eThinManagerReq_ChangeStation = 4;
        public const int eThinManagerReq_GetServerTime = 5;
        public const int eThinManagerReq_IdentifyServer = 6;
        /// <summary>
        /// Get and Watch forms sit as adjacent pairs here, 7 and 8 and then 13 and 14. The pattern
        /// recurs in later bands, though not always in that order.
        /// </summary>
        public const int eThinManagerReq_GetClientTraceLevels = 7;
        public const int eThinManagerReq_WatchClientTraceLevels = 8;
        public const int eThinManagerReq_QuerySystemInfo = 9;
        public const int eThinManagerReq_QueryConnectionSupport = 10;
        public const int eThinManagerReq_ChangePassword = 11;
        public const int eThinManagerReq_GetServerParameters = 13;
        public const int eThinManagerReq_WatchServerParameters = 14;
        public const int eThinManagerReq_SendCustomNotification = 15;
        public const int eThinManagerReq_WatchCustomNotification = 16;        
        public const int eThinManagerReq_GetPasswordPolicy = 17;
        /// <summary>
        /// At 18 this is the top of the session band; status starts at 20, so 19 has no constant.
        /// </summary>
        public const int eThinManagerReq_CreateProxySession = 18;

        // Status management
        public const int eThinManagerReq_GetCurrentStatus = 20;
        /// <summary>
        /// A synchronous id plus one gives its Async partner in each of the three cases in this
        /// class: 20 and 21 here, 90 and 91 for ExecuteAction, and 92 and 93 for MakeCall.
        /// </summary>
        public const int eThinManagerReq_GetCurrentStatusAsync = 21;
        public const int eThinManagerReq_SetCurrentStatus = 22;
        public const int eThinManagerReq_GetStatusMessages = 23;
        public const int eThinManagerReq_WatchStatusMessages = 24;
        public const int eThinManagerReq_ModifyUserWatchList = 25;
        public const int eThinManagerReq_GetExtraStatusData = 26;
        public const int eThinManagerReq_WatchExtraStatusData = 27;
        /// <summary>
        /// The two watch-list edits are 25 and 28, with the extra-status Get and Watch pair at 26
        /// and 27 between them.
        /// </summary>
        public const int eThinManagerReq_ModifyUserStatusMessagesWatchList = 28;

        // Queue management
        public const int eThinManagerReq_QueueStartWatch = 40;
        public const int eThinManagerReq_QueueStopWatch = 41;
        public const int eThinManagerReq_QueueChangeCols = 42;
        public const int eThinManagerReq_QueueGetContents = 43;
        /// <summary>
        /// Conference party requests take 44, 45 and 46 in add, delete, get order. They continue
        /// the queue band with no heading of their own.
        /// </summary>
        public const int eThinManagerReq_ConfAddParties = 44;
        public const int eThinManagerReq_ConfDelParties = 45;
        public const int eThinManagerReq_ConfGetParties = 46;

        /// <summary>
        /// Interaction requests continue from 47 with no new heading, so the run from 40 to 58 has
        /// no gaps across queue, conference, interaction, history, screen pop, alerting and
        /// attribute monitor ids.
        /// </summary>
        public const int eThinManagerReq_InteractionStartWatch = 47;
        public const int eThinManagerReq_InteractionStopWatch = 48;
        public const int eThinManagerReq_GetInteractionAttributes = 49;
        public const int eThinManagerReq_SetInteractionAttributes = 50;
        /// <summary>
        /// Call history has Get at 51 and Watch at 52, following the Get-then-Watch order used at 7
        /// and 8.
        /// </summary>
        public const int eThinManagerReq_HistGetCallHistory = 51;
        public const int eThinManagerReq_HistWatchCallHistory = 52;
        public const int eThinManagerReq_ScreenPopWatch = 53;
        public const int eThinManagerReq_QueueSetAlerting = 54;
        public const int eThinManagerReq_WatchInteractionAlert = 55;
        /// <summary>
        /// At 58 this closes the band, and the next one begins at 70, so no constant in this class
        /// uses 59 to 69.
        /// </summary>
        public const int eThinManagerReq_AttributeMonitor = 56;

        // User-based service commands
        public const int eThinManagerReq_WatchUserSettings = 70;
        /// <summary>
        /// User settings put Watch at 70, ahead of Get at 71 and Set at 72. This is the reverse of
        /// the order at 7 and 8, so position in a band does not tell a getter from a watcher.
        /// </summary>
        public const int eThinManagerReq_GetUserSettings = 71;
        public const int eThinManagerReq_SetUserSettings = 72;
        public const int eThinManagerReq_GetProfileInfo = 73;
        /// <summary>
        /// Profile info uses Get, Set and Delete at 73, 74 and 75.
        /// </summary>
        public const int eThinManagerReq_SetProfileInfo = 74;
        public const int eThinManagerReq_DeleteProfileInfo = 75;
        public const int eThinManagerReq_ManageVoicePrompts = 76;
        /// <summary>
        /// Text-to-speech and speech recognition each come as a Manage id followed by a Get id: 77
        /// and 78, then 79 and 80.
        /// </summary>
        public const int eThinManagerReq_ManageNameTextToSpeech = 77;
        public const int eThinManagerReq_GetNameTextToSpeechInfo = 78;
        public const int eThinManagerReq_ManageNameSpeechRecognition = 79;
        public const int eThinManagerReq_GetNameSpeechRecognitionInfo = 80;

        // miscellaneous commands
        public const int eThinManagerReq_ExecuteAction = 90;
        public const int eThinManagerReq_ExecuteActionAsync = 91;
        public const int eThinManagerReq_MakeCall = 92;
        public const int eThinManagerReq_MakeCallAsync = 93;
        public const int eThinManagerReq_PlayDigits = 94;
        public const int eThinManagerReq_GetStationVolume = 95;
        public const int eThinManagerReq_SetStationVolume = 96;
        public const int eThinManagerReq_CustomButtonsConfig = 97;
        public const int eThinManagerReq_CustomButtonsWatch = 98;
        public const int eThinManagerReq_PlayWavAudio = 99;
        /// <summary>
        /// Station and remote-number connections are 100 and 101. Because these sit between them,
        /// StopWavAudio at 102 is three above PlayWavAudio at 99 rather than next to it.
        /// </summary>
        public const int eThinManagerReq_MakeStationConnection = 100;
        public const int eThinManagerReq_MakeRemoteNumberConnection = 101;
        public const int eThinManagerReq_StopWavAudio = 102;
        /// <summary>
        /// At 103 this ends the miscellaneous band; directory ids restart at 110.
        /// </summary>
        public const int eThinManagerReq_ProcessMessageLight = 103;

        // directory commands
        public const int eThinManagerReq_GetDirectoryConfig = 110;
        /// <summary>
        /// Directory ids use every value from 110 to 126. Within that run, speed dial create,
        /// rename and delete are 119, 120 and 121, and filter create, erase and watch are 122, 123
        /// and 124.
        /// </summary>
        public const int eThinManagerReq_GetDirectoryRows = 111;
        public const int eThinManagerReq_DirectoryDataSubscribe = 112;
        public const int eThinManagerReq_DirectoryUpdateContact = 113;
        public const int eThinManagerReq_WatchAvailableDirectories = 114;
        public const int eThinManagerReq_DirectoryDeleteContact = 115;
        public const int eThinManagerReq_DirectoryCompareKeys = 116;
        public const int eThinManagerReq_DirectoryRefreshContacts = 117;
        public const int eThinManagerReq_DirectoryUpdateContactLink = 118;
        public const int eThinManagerReq_DirectoryCreateSpeedDial = 119;
        public const int eThinManagerReq_DirectoryRenameSpeedDial = 120;
        public const int eThinManagerReq_DirectoryDeleteSpeedDial = 121;
        public const int eThinManagerReq_CreateDirectoryFilter = 122;
        public const int eThinManagerReq_EraseDirectoryFilter = 123;
        public const int eThinManagerReq_WatchDirectoryFilter = 124;
        /// <summary>
        /// This filtered-row id, 125, is distinct from GetDirectoryRows at 111, so code that routes
        /// on the id has to handle each one.
        /// </summary>
        public const int eThinManagerReq_GetFilteredDirectoryRows = 125;
        public const int eThinManagerReq_ChangeDirectoryFilterSort = 126;

        // new admin commands
        public const int eThinManagerReq_QueryStationDetails = 130;
        /// <summary>
        /// Admin query ids take 130 to 134, with 133 used twice just below.
        /// </summary>
        public const int eThinManagerReq_QueryNumberDetails = 131;
        public const int eThinManagerReq_QueryWorkgroupDetails = 132;
        public const int eThinManagerReq_WatchSharedAppearances = 133;
		/// <summary>
		/// Both names evaluate to 133, so either one may be passed and they compare equal. A C#
		/// switch cannot list both as separate case labels, since the compiler rejects duplicate
		/// case values.
		/// </summary>
		public const int eThinManagerReq_GetSharedAppearances = 133; // this is duplicated because 8.0 called it this, but 8.1 calls it eThinManagerReq_WatchSharedAppearances
		/// <summary>
		/// This id, 134, is separate from QueryNumberDetails at 131, not an alias of it.
		/// </summary>
		public const int eThinManagerReq_QueryNumberDetails2 = 134;

        // patching commands
        public const int eThinManagerReq_DownloadComponentList = 150;
        /// <summary>
        /// Patching ids are 150, 151, 153 and 154; no constant in this class has the value 152.
        /// </summary>
        public const int eThinManagerReq_DownloadComponentList2 = 151;
        public const int eThinManagerReq_DownloadComponentBegin = 153;
        public const int eThinManagerReq_DownloadComponentBlock = 154;

        // message management commands (v1.1)
        public const int eThinManagerReq_GetUserFile = 170;
        /// <summary>
        /// User file Get and Put are 170 and 171.
        /// </summary>
        public const int eThinManagerReq_PutUserFile = 171;

        // voice message management commands (v2.100)
        public const int eThinManagerReq_WatchMessageLightEvents = 210;
        /// <summary>
        /// Voice and unified-message ids fill 210 to 218. The UM list, download and delete at 216
        /// to 218 follow the voice list, download and delete at 211, 215 and 214.
        /// </summary>
        public const int eThinManagerReq_GetVoiceMessageList = 211;
        public const int eThinManagerReq_VoiceMessagePlay = 212;
        public const int eThinManagerReq_VoiceMessageStop = 213;
        public const int eThinManagerReq_VoiceMessageDelete = 214;
        public const int eThinManagerReq_VoiceMessageDownload = 215;
        public const int eThinManagerReq_GetUMMessageList = 216;
        public const int eThinManagerReq_UMMessageDownload = 217;
        public const int eThinManagerReq_UMMessageDelete = 218;

        // license operations
        public const int eThinManagerReq_LicenseOperation = 250;
        /// <summary>
        /// The license ids are 250 and 251.
        /// </summary>
        public const int eThinManagerReq_WatchLicenseEvents = 251;

        // eFaq commands (v2.100)
        public const int eThinManagerReq_EfaqQuery = 270;
        /// <summary>
        /// The eFaq ids are 270 to 272.
        /// </summary>
        public const int eThinManagerReq_EfaqMarkUsed = 271;
        public const int eThinManagerReq_EfaqGetFaqs = 272;

        // stats commands (v2.101)
        public const int eThinManagerReq_GroupStatsQuery = 290;
        /// <summary>
        /// Each stop id is its query id plus one: group stats at 290 and 291, agent stats at 292
        /// and 293.
        /// </summary>
        public const int eThinManagerReq_GroupStatsStop = 291;
        public const int eThinManagerReq_AgentStatsQuery = 292;
        public const int eThinManagerReq_AgentStatsStop = 293;

        // Agent Activation commands
        public const int eThinManagerReq_AgentActivateSelf = 310;
        /// <summary>
        /// Agent activation uses 310 to 313, one activate id followed by one query and two watch
        /// ids.
        /// </summary>
        public const int eThinManagerReq_AgentActivationQuery = 311;
        public const int eThinManagerReq_AgentActivationWatchGroups = 312;
        public const int eThinManagerReq_AgentActivationWatchAgents = 313;

        // Fax commands
        public const int eThinManagerReq_FaxSubmit = 330;
        /// <summary>
        /// Fax ids fill 330 to 336 with no gap.
        /// </summary>
        public const int eThinManagerReq_FaxMonitor = 331;
        public const int eThinManagerReq_FaxQueryUserConfig = 332;
        public const int eThinManagerReq_FaxUpdateUserConfig = 333;
        public const int eThinManagerReq_FaxGetServerSettings = 334;
        public const int eThinManagerReq_FaxCancel = 335;
        public const int eThinManagerReq_FaxViewProperties = 336;

        /// <summary>
        /// This 350 stands alone between the fax band and the single-value ids at 360 and 361.
        /// </summary>
        public const int eThinManagerReq_I3DBTranExecTran = 350;

        // New ICWS/Admin Object creation command
        public const int eThinManagerReq_GenericObjectCreate = 360;

        // Ad-hoc reporting commands
        public const int eThinManagerReq_GetAdHocReportingConfig = 361;

        // New ICWS chat functionality (v2.4)
        public const int eThinManagerReq_ChatSendText = 370;
        /// <summary>
        /// Chat ids run from 370 to 379, but no constant uses 374, so ChatGetMembers is 375.
        /// </summary>
        public const int eThinManagerReq_ChatSendURL = 371;
        public const int eThinManagerReq_ChatSendFile = 372;
        public const int eThinManagerReq_ChatGetHistory = 373;
        public const int eThinManagerReq_ChatGetMembers = 375;
        public const int eThinManagerReq_ChatCreate = 376;
        public const int eThinManagerReq_ChatModifyMembers = 377;
        public const int eThinManagerReq_ChatSetTypingIndicator = 378;
        public const int eThinManagerReq_ChatModifyUsers = 379;

        // Email commands
        public const int eThinManagerReq_EmailResolveName = 390;
        /// <summary>
        /// Email ids fill 390 to 397, with the attachment download, upload and remove ids at 394 to
        /// 396.
        /// </summary>
        public const int eThinManagerReq_EmailSend = 391;
        public const int eThinManagerReq_EmailGetResponse = 392;
        public const int eThinManagerReq_EmailSetResponse = 393;
        public const int eThinManagerReq_EmailDownloadAttachment = 394;
        public const int eThinManagerReq_EmailUploadAttachment = 395;
        public const int eThinManagerReq_EmailRemoveAttachment = 396;
        public const int eThinManagerReq_EmailCreate = 397;

        //Agent help commands
        public const int eThinManagerReq_AgentHelpResponse = 410;

        // Callback (v2.5)	 
        public const int eThinManagerReq_CallbackAttempt = 430;
        /// <summary>
        /// Callback ids are 430 to 432. No constant has 433, and response management resumes at
        /// 434.
        /// </summary>
        public const int eThinManagerReq_CallbackCompletion = 431;
        public const int eThinManagerReq_CallbackPhoneChange = 432;

        // Response Management (v2.5)
        public const int eThinManagerReq_RespMgmtGetData = 434;
        /// <summary>
        /// Response management takes 434 to 436.
        /// </summary>
        public const int eThinManagerReq_RespMgmtSaveUserData = 435;
        public const int eThinManagerReq_RespMgmtWatchChanges = 436;

        // Work-item Sidebar Chat
        public const int eThinManagerReq_CreateSidebarChat = 440;

        // Tracker
        public const int eThinManagerReq_TrackerDirectoryCreate = 450;
        /// <summary>
        /// Tracker ids fill 450 to 454.
        /// </summary>
        public const int eThinManagerReq_TrackerDirectoryDelete = 451;
        public const int eThinManagerReq_TrackerDirectoryModify = 452;
        public const int eThinManagerReq_TrackerMetaDataWatch = 453;
        public const int eThinManagerReq_TrackerViewLoad = 454;

        // Login session watches
        public const int eThinManagerReq_SessionWatchUser = 461;
        /// <summary>
        /// Session watches are 461 to 463; this band has no constant at 460.
        /// </summary>
        public const int eThinManagerReq_SessionWatchStation = 462;
        public const int eThinManagerReq_SessionWatchMachine = 463;

        // Temporary user entries.
        public const int eThinManagerReq_WatchUserEntries = 471;
        /// <summary>
        /// User entry Watch and Get are 471 and 472, in Watch-then-Get order.
        /// </summary>
        public const int eThinManagerReq_GetUserEntries = 472;

		// My Interactions (8.5)
		public const int eThinManagerReq_SetCSLoginExpiration = 480;
		/// <summary>
		/// These three take 480 to 482, and route lookup follows at 486.
		/// </summary>
		public const int eThinManagerReq_SendLoginNotification = 481;
		public const int eThinManagerReq_SetEfaqWatch = 482;

        // Route lookup
        public const int eThinManagerReq_GetLookupEntries = 486;

        // Optimizer commands
        public const int eThinManagerReq_OptimizerQueryStaffingGroups = 490;
        /// <summary>
        /// Optimizer ids fill 490 to 494.
        /// </summary>
        public const int eThinManagerReq_OptimizerQueryAgentsForStaffingGroup = 491;
        public const int eThinManagerReq_OptimizerQuerySchedulableAgents = 492;
        public const int eThinManagerReq_OptimizerNotifySchedulePublish = 493;
        public const int eThinManagerReq_OptimizerQueryDSAttributes = 494;

        // Dialer commands
        public const int eThinManagerReq_DialerAvailableWorkflows = 500;
        /// <summary>
        /// Dialer requests take every value from 500 to 515. DialerMultiplexed here is 515, while
        /// ThinSessionEventIds gives its own DialerMultiplexed the value 630, so the same name does
        /// not mean the same number.
        /// </summary>
        public const int eThinManagerReq_DialerLogon = 501;
        public const int eThinManagerReq_DialerStartReceivingCalls = 502;
        public const int eThinManagerReq_DialerCallComplete = 503;
        public const int eThinManagerReq_DialerUpdateStage = 504;
        public const int eThinManagerReq_DialerPlacePreviewCall = 505;
        public const int eThinManagerReq_DialerUpdateCallData = 506;
        public const int eThinManagerReq_DialerSetAgentType = 507;
        public const int eThinManagerReq_DialerMarkCallForFinishing = 508;
        public const int eThinManagerReq_DialerRequestBreak = 509;
        public const int eThinManagerReq_DialerRequestLogout = 510;
        public const int eThinManagerReq_DialerEndBreak = 511;
        public const int eThinManagerReq_DialerGetFormDefinition = 512;
        public const int eThinManagerReq_DialerEstablishConnection = 513;
        public const int eThinManagerReq_DialerTransferToAttendant = 514;
        public const int eThinManagerReq_DialerMultiplexed = 515;

        // EIC command
        public const int eThinManagerReq_GetICToOCSStatusMap = 521;
        /// <summary>
        /// The status-map pair is 521 and 522.
        /// </summary>
        public const int eThinManagerReq_GetOCSToICStatusMap = 522;

        // Survey commands
        public const int eThinManagerReq_WatchSurveyCacheRefresh = 572;
		/// <summary>
		/// The survey ids are 572 and 573.
		/// </summary>
		public const int eThinManagerReq_PlaySurveyAnswerRecording = 573;

        // Web Promptmanager commands
        public const int eThinManagerReq_WatchPromptList = 580;
        /// <summary>
        /// Prompt ids fill 580 to 584.
        /// </summary>
        public const int eThinManagerReq_GetPromptList = 581;
        public const int eThinManagerReq_FetchPromptFiles = 582;
        public const int eThinManagerReq_UploadPromptFiles = 583;
        public const int eThinManagerReq_ExecutePromptAction = 584;

        // Silverlight Admin Commands
        public const int eThinManagerReq_AdminGetObjectList = 591;
        /// <summary>
        /// Admin object ids fill 591 to 598.
        /// </summary>
        public const int eThinManagerReq_AdminCreateObjects = 592;
        public const int eThinManagerReq_AdminModifyObjects = 593;
        public const int eThinManagerReq_AdminDeleteObjects = 594;
        public const int eThinManagerReq_AdminGetObjectDefaults = 595;
        public const int eThinManagerReq_AdminGetObjectValidators = 596;
        public const int eThinManagerReq_AdminChangePassword = 597;
        public const int eThinManagerReq_AdminExecuteFunction = 598;

        // ICon
        public const int eThinManagerReq_IConGetDefinitions = 600;
        /// <summary>
        /// ICon ids use all 15 values from 600 to 614. Each plural list id sits one below its
        /// single-item form: 600 and 601, 606 and 607, 608 and 609.
        /// </summary>
        public const int eThinManagerReq_IConGetDefinition = 601;
        public const int eThinManagerReq_IConSetDefinition = 602;
        public const int eThinManagerReq_IConRemoveDefinition = 603;
        public const int eThinManagerReq_IConGetOccurrenceDates = 604;
        public const int eThinManagerReq_IConGetOccurrence = 605;
        public const int eThinManagerReq_IConGetInvitees = 606;
        public const int eThinManagerReq_IConGetInvitee = 607;
        public const int eThinManagerReq_IConGetRooms = 608;
        public const int eThinManagerReq_IConGetRoom = 609;
        public const int eThinManagerReq_IConGetAttendees = 610;
        public const int eThinManagerReq_IConGetSiteSettings = 611;
        public const int eThinManagerReq_IConGetResources = 612;
        public const int eThinManagerReq_IConControlAttendee = 613;
        public const int eThinManagerReq_IConMessage = 614;

		// Recording Operations
		public const int eThinManagerReq_GetRecordingPlaybackUri = 620;
		/// <summary>
		/// Recording ids fill 620 to 629, and dialer configuration begins directly at 630.
		/// </summary>
		public const int eThinManagerReq_GetRecordingExportUri = 621;
		public const int eThinManagerReq_ExecuteArchivePrep = 622;
		public const int eThinManagerReq_ExecuteArchiveRun = 623;
		public const int eThinManagerReq_RecategorizeRecordings = 624;
		public const int eThinManagerReq_WatchRecorderDBChange = 625;
		public const int eThinManagerReq_SendRecordingsEmail = 626;
		public const int eThinManagerReq_GetDisplayNameFormats = 627;
		public const int eThinManagerReq_GetRecorderEmailSettings = 628;
		public const int eThinManagerReq_RecorderRegisterUser = 629;

        // Web-based Dialer Config Commands
        public const int eThinManagerReq_DialerConfigPutXML = 630;
        /// <summary>
        /// Dialer configuration ids take every value from 630 to 651.
        /// </summary>
        public const int eThinManagerReq_DialerConfigGetXML = 631;
        public const int eThinManagerReq_DialerConfigListDSNs = 632;
        public const int eThinManagerReq_DialerConfigListUDLs = 633;
        public const int eThinManagerReq_DialerConfigListTables = 634;
        public const int eThinManagerReq_DialerConfigListFields = 635;
        public const int eThinManagerReq_DialerConfigTestConnection = 636;
        public const int eThinManagerReq_DialerConfigTestCampaign = 637;
        public const int eThinManagerReq_DialerConfigRunDNCFilter = 638;
        public const int eThinManagerReq_DialerConfigQuickValidate = 639;
        public const int eThinManagerReq_DialerConfigBulkDNCScrub = 640;
        public const int eThinManagerReq_DialerConfigForceCampaignTimezoneMap = 641;
        public const int eThinManagerReq_DialerConfigRestartWorkflow = 642;
        public const int eThinManagerReq_DialerConfigRestartCampaign = 643;
        public const int eThinManagerReq_DialerConfigResetCampaign = 644;
        public const int eThinManagerReq_DialerConfigRecycleCampaign = 645;
        public const int eThinManagerReq_DialerConfigTransitionCampaign = 646;
        public const int eThinManagerReq_DialerConfigRemoveHistoryTables = 647;
        public const int eThinManagerReq_DialerConfigGetScheduledAgents = 648;
        public const int eThinManagerReq_DialerConfigManageScheduleTable = 649;
        public const int eThinManagerReq_DialerConfigEncryption = 650;
        public const int eThinManagerReq_DialerConfigGetUDLContents = 651;
        // Process Automation (v9.0)
		public const int eThinManagerReq_GetLaunchableWorkflows = 652;
        /// <summary>
        /// Process automation continues straight from 651 to 652, so 630 to 667 is one unbroken run
        /// across two headings. A new dialer configuration id cannot take 652 without colliding
        /// with GetLaunchableWorkflows.
        /// </summary>
        public const int eThinManagerReq_WatchLaunchableWorkflows = 653;
        public const int eThinManagerReq_StartWorkflow = 654;
        public const int eThinManagerReq_SendWorkflowCommand = 655;
        public const int eThinManagerReq_GetCachedObjectList = 656;
        public const int eThinManagerReq_UpdateCachedObjectList = 657;
        public const int eThinManagerReq_ProcessInstanceWatch = 658;
        public const int eThinManagerReq_CancelRunningWorkflows = 659;
        public const int eThinManagerReq_WorkItemInteractionWatch = 660;
        public const int eThinManagerReq_WatchRunningWorkflows = 661;
        public const int eThinManagerReq_FindWorkflows = 662;
        public const int eThinManagerReq_AssociateInteractionWithWorkflow = 663;
        public const int eThinManagerReq_AssociateNotesWithWorkflow = 664;
        public const int eThinManagerReq_RetryFailedWorkflows = 665;
        public const int eThinManagerReq_GetNotesAndAssociatedInteractions = 666;
        /// <summary>
        /// At 667 this is the highest value in the class.
        /// </summary>
        public const int eThinManagerReq_WatchSavedWorkflows = 667;
    }
}
