/*
 * Gives each notification a session can receive a fixed int id, used as the key when event
 * handlers are registered. Values are written partly in hex and partly in decimal, but they follow
 * decimal bands close to those of ThinManagerEventIds: 0x0028 is 40, the start of the queue
 * request band there, and 0x0172 is 370, the value of eThinManagerReq_ChatSendText. No two
 * constants here share a value, so each one can be a distinct switch case or dictionary key. Like
 * any C# const, a value is compiled into its callers and only changes for them after a rebuild.
 */
namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// This contains the values for all of the known manager notification event ids that can be
    /// received by the ThinSessionSupport object. This is only for event handler registration.
    /// </summary>
    public class ThinSessionEventIds
    {
        // Communication Control
        public const int eThinSessionEvt_RequestKeepAlivePings = 0x0002;
        /// <summary>
        /// Ids 0x0002 to 0x000a, that is 2 to 10, cover communication control, user messages and
        /// failure notices; no constant here equals 1.
        /// </summary>
        public const int eThinSessionEvt_SessionForceLogout = 0x0003;
        public const int eThinSessionEvt_NewICServer = 0x0004;

        // User Messages
        public const int eThinSessionEvt_GeneralMessage = 0x0005;
        public const int eThinSessionEvt_NewClientTraceLevel = 0x0006;
        public const int eThinSessionEvt_GeneralMessageDelete = 0x0007;

        // Notification of communication loss
        public const int eThinSessionEvt_CommunicationFailure = 0x0008;
        public const int eThinSessionEvt_ServerParametersChanged = 0x0009;
        public const int eThinSessionEvt_CustomNotificationReceived = 0x000a;

        // Status
        public const int eThinSessionEvt_StatusMessageListChanged = 0x0014;
        /// <summary>
        /// Status events are 0x14 to 0x18, or 20 to 24 in decimal.
        /// </summary>
        public const int eThinSessionEvt_StatusChanged = 0x0015;
        public const int eThinSessionEvt_NewExtraStatusData = 0x0016;
        public const int eThinSessionEvt_UsersStatusMessageListChanged = 0x0017;
        public const int eThinSessionEvt_PresenceServerStateChanged = 0x0018;

        // Queue status
        public const int eThinSessionEvt_QueueAttributesChanged = 0x0028;
        /// <summary>
        /// Queue and interaction events run from 0x28 to 0x3a, which is 40 to 58, the same span as
        /// the queue and interaction requests in ThinManagerEventIds.
        /// </summary>
        public const int eThinSessionEvt_QueueItemRemoved = 0x0029;
        public const int eThinSessionEvt_QueueItemAdded = 0x002a;
        public const int eThinSessionEvt_QueueLostRights = 0x002b;
        public const int eThinSessionEvt_QueueConferenceItemUpdated = 0x002c;
        public const int eThinSessionEvt_QueueConferenceItemRemoved = 0x002d;
        public const int eThinSessionEvt_QueueConferenceItemAdded = 0x002e;
        public const int eThinSessionEvt_InteractionUpdated = 0x002f;
        public const int eThinSessionEvt_InteractionDeallocated = 0x0030;
        public const int eThinSessionEvt_InteractionLostRights = 0x0031;
        public const int eThinSessionEvt_InteractionConsultMorphed = 0x0032;
        public const int eThinSessionEvt_InteractionAutoAnswer = 0x0033;
        public const int eThinSessionEvt_HistNewCallHistoryItem = 0x0034;
        public const int eThinSessionEvt_ScreenPop = 0x0035;
        public const int eThinSessionEvt_InteractionAlert = 0x0036;
        /// <summary>
        /// The attribute monitor events at 0x37 to 0x3a are 55 to 58, the top of the queue band.
        /// </summary>
        public const int eThinSessionEvt_AttributeMonitorAttributeSet = 0x0037;
        public const int eThinSessionEvt_AttributeMonitorAttributeUnset = 0x0038;
        public const int eThinSessionEvt_AttributeMonitorUpdate = 0x0039;
        public const int eThinSessionEvt_AttributeMonitorLostRights = 0x003a;

        // My profile events
        public const int eThinSessionEvt_UserSettingsChanged = 0x0046;
        /// <summary>
        /// Profile events are 0x46 and 0x47, which is 70 and 71.
        /// </summary>
        public const int eThinSessionEvt_VoicePromptsResult = 0x0047;

        // Misc events
        public const int eThinSessionEvt_ExecuteAsyncResult = 0x005A;
        /// <summary>
        /// Misc events are 0x5A to 0x5F, or 90 to 95 without a gap.
        /// </summary>
        public const int eThinSessionEvt_MakeCallResult = 0x005B;
        public const int eThinSessionEvt_CustomButtonDefs = 0x005C;
        public const int eThinSessionEvt_MakeStationConnectionResult = 0x005D;
        public const int eThinSessionEvt_MakeRemoteNumberConnectionResult = 0x005E;
        public const int eThinSessionEvt_PlayWavAudioResult = 0x005F;

        // directory events
        public const int eThinSessionEvt_DirectoryRowsAvailable = 0x006E;
        /// <summary>
        /// Directory events run from 0x6E to 0x78, which is 110 to 120.
        /// </summary>
        public const int eThinSessionEvt_DirectoryContactsAdded = 0x006F;
        public const int eThinSessionEvt_DirectoryContactsRemoved = 0x0070;
        public const int eThinSessionEvt_DirectoryContactsChanged = 0x0071;
        public const int eThinSessionEvt_DirectoryAdded = 0x0072;
        public const int eThinSessionEvt_DirectoryChanged = 0x0073;
        public const int eThinSessionEvt_DirectoryRemoved = 0x0074;
        /// <summary>
        /// These four use an eThinManagerEvt_ prefix unlike the rest of this class, but their
        /// values 117 to 120 continue the directory run without a gap.
        /// </summary>
        public const int eThinManagerEvt_DirectoryFilterCreated = 0x0075;
        public const int eThinManagerEvt_FilteredContactAdded = 0x0076;
        public const int eThinManagerEvt_FilteredContactUpdated = 0x0077;
        public const int eThinManagerEvt_FilteredContactDeleted = 0x0078;

        // server side monitors and operations
        public const int eThinSessionEvt_SharedAppearancesChanged = 0x0082;
        /// <summary>
        /// These are 0x82 and 0x84, or 130 and 132; no constant here has 0x83.
        /// </summary>
        public const int eThinSessionEvt_WorkgroupDetailsChanged = 0x0084;

        // patching
        public const int eThinSessionEvt_RecvComponentList = 0x0096;
        /// <summary>
        /// Patching events are 0x96 and 0x97, which is 150 and 151.
        /// </summary>
        public const int eThinSessionEvt_RecvComponentList2 = 0x0097;

        // User file updates
        public const int eThinSessionEvt_UserFileUpdated = 0xaa;

        // message light events
        public const int eThinSessionEvt_MessageLightEvent = 0xD2; // v2.1
        /// <summary>
        /// These message events are 210, 211, 212, 215 and 216 in decimal, so no constant here has
        /// 213 or 214.
        /// </summary>
        public const int eThinSessionEvt_VoiceMessageList = 0xD3; // v2.1
        public const int eThinSessionEvt_VoiceMessagePlayResult = 0xD4; // v2.1
        public const int eThinSessionEvt_VoiceMessageDownloadResult = 0xD7; // v2.1
        public const int eThinSessionEvt_UMMessageList = 0xD8;

        // license operations
        public const int eThinSessionEvt_LicenseEvent = 0xFD;

        // stats events
        public const int eThinSessionEvt_GroupStats = 0x0122;	// v2.101
        /// <summary>
        /// Stats events are 0x122 and 0x123, or 290 and 291.
        /// </summary>
        public const int eThinSessionEvt_AgentStats = 0x0123;	// v2.101

        // Agent Activation events
        public const int eThinSessionEvt_AgentActivated = 0x0136;		// v2.2
        /// <summary>
        /// Activation events are 0x136 and 0x137, or 310 and 311.
        /// </summary>
        public const int eThinSessionEvt_AgentActivateResult = 0x0137;	// v2.2

        // Fax events
        public const int eThinSessionEvt_FaxSubmitResult = 0x014a;		// v2.3
        /// <summary>
        /// Fax events are 0x14a and 0x14b, or 330 and 331.
        /// </summary>
        public const int eThinSessionEvt_FaxMonitorUpdate = 0x014b;		// v2.3

        // Chat events
        public const int eThinSessionEvt_ChatNewText = 0x0172;			// v2.4
        /// <summary>
        /// Chat events fill 0x172 to 0x17B, which is 370 to 379 with no gap, unlike the chat
        /// requests, which skip 374.
        /// </summary>
        public const int eThinSessionEvt_ChatNewURL = 0x0173;			// v2.4
        public const int eThinSessionEvt_ChatNewFile = 0x0174;			// v2.4
        public const int eThinSessionEvt_ChatHistoryResult = 0x0175;	// v2.4
        public const int eThinSessionEvt_ChatSendFileResult = 0x0176;	// v2.4
        public const int eThinSessionEvt_ChatGetMembersResult = 0x0177;	// v2.4
        public const int eThinSessionEvt_ChatPartyAdded = 0x0178;		// v2.4
        public const int eThinSessionEvt_ChatPartyRemoved = 0x0179;		// v2.4
        public const int eThinSessionEvt_ChatTypingIndicator = 0x017A;	// v2.4
        public const int eThinSessionEvt_ChatModifyMembersResult = 0x017B;	// v2.4

        // Email Events
        public const int eThinSessionEvt_EmailResolveResult = 0x0186;
        /// <summary>
        /// Email events run from 0x186 to 0x18C, which is 390 to 396.
        /// </summary>
        public const int eThinSessionEvt_EmailSendResult = 0x0187;
        public const int eThinSessionEvt_EmailResponseUpdated = 0x0188;
        public const int eThinSessionEvt_EmailSetResponseResult = 0x0189;
        public const int eThinSessionEvt_EmailDownloadAttachmentResult = 0x018A;
        public const int eThinSessionEvt_EmailUploadAttachmentResult = 0x018B;
        public const int eThinSessionEvt_EmailRemoveAttachmentResult = 0x018C; // v2.6.0
        
        //Agent help events
        public const int eThinSessionEvt_AgentHelpRequest = 0x19A; // 0x19A - 410
        public const int eThinSessionEvt_AgentHelpSupvResponse = 0x19B; // 0x19B - 411 

        // Response Management events (v2.5)
        public const int eThinSessionEvt_RxDataUpdated = 0x1A5;

        // Temporary user entry events.
        public const int eThinSessionEvt_UserEntryModified = 0x1A6;

		// Tracker
		public const int eThinSessionEvt_TrackerMetaDataUpdated = 0x1AF;

        // Login session events.
        public const int eThinSessionEvt_UserSessionChanged = 0x1b8;
        /// <summary>
        /// Session events are 0x1b8 to 0x1ba, or 440 to 442.
        /// </summary>
        public const int eThinSessionEvt_UserSessionAdded = 0x1b9;
        public const int eThinSessionEvt_UserSessionRemoved = 0x1ba;

        // Admin object notifications.
        public const int eThinSessionEvt_AdminObjectsFound = 0x1c3;

        // My Interactions (8.5)
		public const int eThinSessionEvt_eFaqListChanged = 460;

        // Global events
        public const int eThinSessionEvt_GlobalUserStatusChange = 0x1f5;
        /// <summary>
        /// Global events 0x1f5 to 0x1f9 are 501 to 505, and the EIC pair 0x1FA and 0x1FB continues
        /// at 506 and 507.
        /// </summary>
        public const int eThinSessionEvt_GlobalGroupStats = 0x1f6;
        public const int eThinSessionEvt_UserPasswordExpired = 0x1F7;
        public const int eThinSessionEvt_UserPasswordEnteredNagPeriod = 0x1f8;
        public const int eThinSessionEvt_PublicKeyChanged = 0x1f9;

        // EIC Events
        public const int eThinSessionEvt_ICToOCSStatusMapChanged = 0x1FA;
        public const int eThinSessionEvt_OCSToICStatusMapChanged = 0x1FB;

        // Dialer Events
        public const int eThinSessionEvt_DialerServerRestarted = 509;
        /// <summary>
        /// Dialer events are written in decimal from 509 to 517. Since 0x1FB is 507, 508 is the
        /// only unused value between the EIC and dialer groups, and optimizer events follow at 518.
        /// </summary>
        public const int eThinSessionEvt_DialerPreviewCallAdded = 510;
        public const int eThinSessionEvt_DialerWorkflowStarted = 511;
        public const int eThinSessionEvt_DialerWorkflowStopped = 512;
        public const int eThinSessionEvt_DialerDataPop = 513;
        public const int eThinSessionEvt_DialerCampaignTransition = 514;
        public const int eThinSessionEvt_DialerBreakGranted = 515;
        public const int eThinSessionEvt_DialerLogoutGranted = 516;
        public const int eThinSessionEvt_DialerSetFormDefinition = 517;

        // Optimizer events
        public const int eThinSessionEvt_OptimizerSchedulableAgentsChanged = 518;
        /// <summary>
        /// Optimizer events take 518 to 520.
        /// </summary>
        public const int eThinSessionEvt_OptimizerStaffingGroupsChanged = 519;
        public const int eThinSessionEvt_OptimizerDSAttributesChanged = 520;

        // Survey events
        public const int eThinSessionEvt_SurveyCacheRefreshed = 0x213;	// 531

        // Web PromptManager events
        public const int eThinSessionEvt_PromptActionCompleted = 0x214;	// 532
        /// <summary>
        /// These follow the survey event at 0x213 with no gap.
        /// </summary>
        public const int eThinSessionEvt_PromptsAdded = 0x215;			// 533
        public const int eThinSessionEvt_PromptsUpdated = 0x216;			// 534
        public const int eThinSessionEvt_PromptsDeleted = 0x217;			// 535

		// Recording Operations
		public const int eThinSessionEvt_RecorderDBChange = 540;
		/// <summary>
		/// Recording events are 540 to 542, followed by the campaign server event at 550.
		/// </summary>
		public const int eThinSessionEvt_DisplayNameFormatsChange = 541;
		public const int eThinSessionEvt_RecorderEmailSettingsChanged = 542;

        // Campaign Server Events
		public const int eThinSessionEvt_CampaignServerEvent = 550;

        // Process Automation Events
        public const int eThinSessionEvt_ProcessAutomationServerStateChanged = 601;
        /// <summary>
        /// Process automation events start at 601 and then jump to 603, so no constant here equals
        /// 602. From there the run has no gaps up to 622.
        /// </summary>
        public const int eThinSessionEvt_WorkItemShowPage = 603;
        public const int eThinSessionEvt_WorkItemPageClosed = 604;
        public const int eThinSessionEvt_LaunchableWorkflowsChanged = 605;
        public const int eThinSessionEvt_RunningWorkflowAdded = 606;
        public const int eThinSessionEvt_RunningWorkflowChanged = 607;
        public const int eThinSessionEvt_RunningWorkflowDeleted = 608;
        public const int eThinSessionEvt_ProcessTaskAdded = 609;
        public const int eThinSessionEvt_ProcessTaskChanged = 610;
        public const int eThinSessionEvt_ProcessTaskDeleted = 611;
        public const int eThinSessionEvt_ProcessActionAdded = 612;
        public const int eThinSessionEvt_ProcessActionChanged = 613;
        public const int eThinSessionEvt_ProcessActionDeleted = 614;
        public const int eThinSessionEvt_ExistingProcessInstances = 615;
        public const int eThinSessionEvt_ExistingProcessTasks = 616;
        public const int eThinSessionEvt_ExistingProcessActions = 617;
        public const int eThinSessionEvt_ProcessInstanceDataDefinition = 618;
        public const int eThinSessionEvt_ProcessInstanceDataComplete = 619;
        public const int eThinSessionEvt_ProcessInstanceDataPartial = 620;
        public const int eThinSessionEvt_SavedWorkflowsListChanged = 621;
        public const int eThinSessionEvt_SavedWorkflowChanged = 622;

        // Multiplexed Dialer Events
        public const int eThinSessionEvt_DialerMultiplexed = 630;
    }
}
