namespace PELMEDEX.ThinClient
{
    using System;

    ///<summary>
    ///Enumeration indicating the type of connection
    ///</summary>
    public enum ConnectionState
    {
        None = 0,
        /// <summary>
        /// A connection is up
        /// </summary>
        Up = 1,

        /// <summary>
        /// All connections are down
        /// </summary>
        Down,

        /// <summary>
        /// All down due to server
        /// </summary>
        eConnectionDownServerDown,

        /// <summary>
        /// Connection down due to session timeout.
        /// </summary>
        eConnectionDownSessionTimeout,

        /// <summary>
        /// Application was logged out as an admin.
        /// </summary>
        eConnectionDownAdminLogout,

        /// <summary>
        /// Connection down due to user or workgroup being deleted.
        /// </summary>
        eConnectionDownUserDeleted,

        /// <summary>
        /// Connection down due to station being deleted.
        /// </summary>
        eConnectionDownStationDeleted,

        /// <summary>
        /// Connection down due to station being deactivated.
        /// </summary>
        eConnectionDownStationDeactivated,

        /// <summary>
        /// Connection down due to another user or client logging into same user and/or station.
        /// </summary>
        eConnectionDownAnotherLogin,

        /// <summary>
        /// Connection was down at some point because of heartbeat packets were not returned properly, we should auto-re-connect.
        /// </summary>
        eConnectionLost,

        /// <summary>
        /// Application was logged out by user.
        /// </summary>
        eConnectionDownUserLogout,

        /// <summary>
        /// Application not diconnected, but did switch over to a new Interaction Server.
        /// </summary>
        eConnectionDownSwitchover,
        Disconnected, Connecting, Disconnecting, ConnectionTimeout, NoLicense, NoUserInService, ApproveTimeout,
        BadServerAddress, UnsupportedClient, WrongUserIDorPW, BadStationAddress,
    }

    /// <summary>
    /// Enumeration for how to append text when Set label is called
    /// </summary>
    public enum AppendMode
    {
        /// <summary>
        /// Replace any existing label with new text
        /// </summary>
        Replace = 0,

        /// <summary>
        /// Append the new text to the end of the existing label
        /// </summary>
        Append,

        /// <summary>
        /// Append the new text onto existing label separated with 
        /// the static separator string on the SimpleTextLabel
        /// </summary>
        AppendWithSeparator
    }

    #region FaxStatus
    /// <summary>
    /// Fax Status
    /// </summary>
    public enum FaxStatus
    {
        /// <summary>
        /// eFaxStatusInvalid
        /// </summary>
        eFaxStatusInvalid = -1,

        /// <summary>
        /// eFaxStatusHolding
        /// </summary>
        eFaxStatusHolding = 0,

        /// <summary>
        /// eFaxStatusQueuedForSend
        /// </summary>
        eFaxStatusQueuedForSend = 1,

        /// <summary>
        /// eFaxStatusConnecting
        /// </summary>
        eFaxStatusConnecting = 2,

        /// <summary>
        /// eFaxStatusTransmitting
        /// </summary>
        eFaxStatusTransmitting = 3,

        /// <summary>
        /// eFaxStatusSuccessful
        /// </summary>
        eFaxStatusSuccessful = 4,

        /// <summary>
        /// eFaxStatusFailed
        /// </summary>
        eFaxStatusFailed = 5
    }
    #endregion

    #region DirectoryResult
    /// <summary>
    /// Directory Result Code
    /// </summary>
    public enum DirectoryResult
    {
        /// <summary>
        /// eDirectoryResultFailure
        /// </summary>
        Failed = 61,

        /// <summary>
        /// eDirectoryResultData
        /// </summary>
        Contacts = 62,

        /// <summary>
        /// eDirectoryResultHash
        /// </summary>
        Hash = 63,

        /// <summary>
        /// eDirectoryResultBounds
        /// </summary>
        Bounds = 64,
        GENERAL_FAILURE, ConnectionError, NoOp
    }
    #endregion

    #region DirectoryDisplay
    /// <summary>
    /// Directory Display Type
    /// </summary>
    public enum DirectoryDisplayType
    {
        /// <summary>
        /// eDirectoryDisplayList
        /// </summary>
        eDirectoryDisplayList = 5,

        /// <summary>
        /// eDirectoryDisplayFilter
        /// </summary>
        eDirectoryDisplayFilter = 6,

        /// <summary>
        /// eDirectoryDisplaySpeed
        /// </summary>
        eDirectoryDisplaySpeed = 7,

        /// <summary>
        /// eDirectoryDisplayTracker
        /// </summary>
        eDirectoryDisplayTracker = 8,
        CompanyDirectory, PrivateContacts, PublicContacts
    }
    #endregion

    #region DirectoryCategoryType
    /// <summary>
    /// DirectoryCategoryType
    /// </summary>
    public enum DirectoryCategoryType
    {
        /// <summary>
        /// Company
        /// </summary>
        eDirectoryCategoryCompany = 15,

        /// <summary>
        /// Workgroup
        /// </summary>
        eDirectoryCategoryWorkgroup,

        /// <summary>
        /// General
        /// </summary>
        eDirectoryCategoryGeneral,

        /// <summary>
        /// Station Group
        /// </summary>
        eDirectoryCategoryStationGroup,

        /// <summary>
        /// Speed
        /// </summary>
        eDirectoryCategorySpeedDial,

        /// <summary>
        /// Group
        /// </summary>
        eDirectoryCategoryGroupAndProfile,

        /// <summary>
        /// Tracker
        /// </summary>
        eDirectoryCategoryTracker
    }
    #endregion

    ///<summary>
    ///Enumeration of the different types of end devices
    ///</summary>
    public enum DeviceType
    {
        /// <summary>
        /// FIRST
        /// </summary>
        eDeviceTypeFirst = 0,

        /// <summary>
        /// General
        /// </summary>
        eDeviceTypeGeneral,

        /// <summary>
        /// WIN32
        /// </summary>
        eDeviceTypeWin32,

        /// <summary>
        /// PocketPC
        /// </summary>
        eDeviceTypePocketPC,

        /// <summary>
        /// WEB
        /// </summary>
        eDeviceTypeWeb,

        /// <summary>
        /// Phone
        /// </summary>
        eDeviceTypePhone,

        /// <summary>
        /// SIP
        /// </summary>
        eDeviceTypeSIP,

        /// <summary>
        /// Linux
        /// </summary>
        eDeviceTypeLinux,

        /// <summary>
        /// Mac
        /// </summary>
        eDeviceTypeMac,

        /// <summary>
        /// LAST
        /// </summary>
        eDeviceTypeLast,
        Full, Win, WinCE, PDA, Telephony, Web, Unknown, MobileDevice, NoOp
    }

    /// <summary>
    /// Class of Service
    /// </summary>
    public enum ClassOfService
    {
        /// <summary>
        /// General ClassOfService
        /// </summary>
        eClassOfServiceGeneral = 100,

        /// <summary>
        /// HighlyAvailable ClassOfService
        /// </summary>
        eClassOfServiceHighlyAvailable,

        /// <summary>
        /// SparselyAvailable ClassOfService
        /// </summary>
        eClassOfServiceSparselyAvailable,
        Supervisor, Agent, Scripter, NoOp
    }

    #region EmailImportance
    /// <summary>
    /// Email Importance Designation
    /// </summary>
    public enum EmailImportance : int
    {
        /// <summary>
        /// Unknown
        /// </summary>
        EmailImportance_Unknown = 0,

        /// <summary>
        /// Normal
        /// </summary>
        EmailImportance_Normal = 1,

        /// <summary>
        /// Low
        /// </summary>
        EmailImportance_Low = 2,

        /// <summary>
        /// High
        /// </summary>
        EmailImportance_High = 4,
    }
    #endregion

    #region CallAnalysisType
    /// <summary>
    /// Enumeration indiciatings types of call analysis on a connection
    /// </summary>
    public enum CallAnalysisType
    {
        /// <summary>
        /// Default
        /// </summary>
        Default = 1,

        /// <summary>
        /// Yes - Call Analysis is ON
        /// </summary>
        Yes,

        /// <summary>
        /// No - Call Analysis is OFF
        /// </summary>
        No


    }
    #endregion

    #region EfaqQueryMode
    /// <summary>
    /// eFAQ Query Mode
    /// </summary>
    public enum EfaqQueryMode
    {
        /// <summary>
        /// No options passed
        /// </summary>
        EfaqQueryModeNone = 255,

        /// <summary>
        /// 0 - Natural Language query will be submitted to the eFAQ
        /// </summary>
        EfaqQueryModeNaturalLanguage = 0,

        /// <summary>
        /// 1 - Boolean Expression query will be submitted to the eFAQ
        /// </summary>
        EfaqQueryModeBooleanExpression = 1,

        /// <summary>
        /// 2 - Wildcard query will be submitted to the eFAQ
        /// </summary>
        EfaqQueryModeWildcard = 2,

        /// <summary>
        /// 3 - eFAQ will attempt to determine the query type and perform the correct search
        /// </summary>
        EfaqQueryModeAutoDetect = 3,

        /// <summary>
        /// 4 - A list of entries in an eFAQ knowledge base will be returned
        /// </summary>
        EfaqQueryModeFetchEntries = 4,
    }
    #endregion

    #region COMMON CONST'S or ENUM'S

    /// <summary>
    /// Only None is fixed at 0 and User at 1. Each later member takes the previous value plus one,
    /// so SmdiPort is 12. Inserting or reordering members shifts every value after the change.
    /// </summary>
    public enum AdminObjectType
    {
        AdminObjectTypeNone = 0,
        AdminObjectTypeUser = 1,
        AdminObjectTypeWorkgroup,
        AdminObjectTypeRole,
        AdminObjectTypeStation,
        AdminObjectTypeSkill,
        AdminObjectTypeAction,
        AdminObjectTypePasswordPolicy,
        AdminObjectTypeStationTemplate,
        AdminObjectTypeSystem,
        AdminObjectTypeLicenseAllocation,
        AdminObjectTypeFeatureLicense,
        /// <summary>
        /// The trailing comma and the semicolon after the enum body are permitted by C# and have no
        /// effect on the values.
        /// </summary>
        AdminObjectTypeSmdiPort,
    };

    #endregion // COMMON CONST'S or ENUM'S
    #region CustomButtonActionType
    /// <summary>
    /// Custom Button Action Type
    /// </summary>
    public enum CustomButtonActionType
    {
        /// <summary>
        /// Handler
        /// </summary>
        eActionTypeHandler = 0,

        /// <summary>
        /// LaunchApp
        /// </summary>
        eActionTypeLaunchApp = 1
    }
    #endregion // CUSTOM BUTTON...

    #region CustomButtonAvailability
    /// <summary>
    /// Button Availabliity
    /// </summary>
    public enum CustomButtonAvailability
    {
        /// <summary>
        /// Always Enabled
        /// </summary>
        eAvailabilityAlways = 0,

        /// <summary>
        /// Only When an interaction window is open
        /// </summary>
        eAvailabilityWithInteraction = 1,

        /// <summary>
        /// Only when an active interaction window is open
        /// </summary>
        eAvailabilityWithActiveInteraction = 2
    }
    #endregion // CustomButtonAvailability
}
