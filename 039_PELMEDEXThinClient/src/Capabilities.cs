namespace PELMEDEX.ThinClient
{
    // Must match enum in Common/Client/Client.h
    public enum Sensitivity
    {
        eSensitivityUnknown = 0x00,
        eSensitivityNone = 0x01,
        eSensitivityPersonal = 0x02,
        eSensitivityPrivate = 0x04,
        eSensitivityConfidential = 0x08,
        /// <summary>
        /// Sensitivity values are single bits, so they can be combined; eSensitivityAny is the OR
        /// of all four, 0x01|0x02|0x04|0x08 = 0x0F.
        /// </summary>
        eSensitivityAny = 0x0F
    }

    // Must match enum in Common/Client/Client.h
    public enum Importance
    {
        eImportanceUnknown = 0x00,
        eImportanceNormal = 0x01,
        eImportanceLow = 0x02,
        eImportanceHigh = 0x04,
        /// <summary>
        /// Importance values are single bits; eImportanceAny is 0x01|0x02|0x04 = 0x07, so a new
        /// level needs the next free bit and an updated Any.
        /// </summary>
        eImportanceAny = 0x07
    }

    // Must match enums in Common/Client/Client.h
    public enum ToggleParams
    {
        /// <summary>
        /// Values start at 6, not 0, so they must stay equal to the native numbering rather than
        /// being renumbered.
        /// </summary>
        eToggleFirst = 6,
        eToggleOn = 7,
        eToggleOff = 8,
        eToggleLast = 9,
    }

    // Must match enum in Common/Client/Client.h
    public enum StationType
    {
        /// <summary>
        /// Unknown is -1 so the remaining members count up from 0: Local is 0, Remote 1, SIP 2,
        /// TAPI 3.
        /// </summary>
        eStationTypeUnknown = -1,
        eStationTypeLocal,
        eStationTypeRemote,
        eStationTypeSIP,
        eStationTypeTAPI,
        Personal, Reserved, Transient, User
    }

    // Must match enum in Common/Users/VoicePrompts.h
    public enum VoicePromptType
    {        
        /// <summary>
        /// Numbering starts at 19 to line up with the native prompt ids; eVoicePromptTypeAll uses
        /// 999 so it cannot clash with a real prompt.
        /// </summary>
        eVoicePromptTypeOutOfOffice = 19,
        eVoicePromptTypeNoAnswer = 20, 
        eVoicePromptTypeFollowMe = 21,
        eVoicePromptTypeName = 22,
        eVoicePromptTypeGreeting = 23,
        eVoicePromptTypeAvailableForward = 24,
        eVoicePromptTypeQuickHold = 25,
        eVoicePromptTypeAll = 999
    }
    
    public enum eNameFormat
    {
        eNameFormat_IADefault,  //ApplicationSettings Server Based
        eNameFormat_FML,
        eNameFormat_LFM,
        eNameFormat_LF,
        eNameFormat_LF_FML,
        eNameFormat_LF_LFM
    }

    public enum eCompanyFormat
    {
        eCompanyFormat_IADefault,  //ApplicationSettings Server Based
        eCompanyFormat_Included,
        eCompanyFormat_NotIncluded
    }

    public enum RecordingMediaType
    {
        /// <summary>
        /// PrimaryRecordingMedia is 0, so a defaulted field of this type reads as primary media.
        /// </summary>
        PrimaryRecordingMedia,
        ScreenRecording,
        EmailAttachment
    }

    // Identifies the type of voice prompt, which is used to determine the correct user setting to update on the server.
    public enum PromptType
    {
        /// <summary>
        /// ePromptType_None is 0, which is also the default value of an unset field.
        /// </summary>
        ePromptType_None        = 0,
        ePromptType_Personal    = 1,
        ePromptType_CSatSurvey    = 2
    }
}
