namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>Fixed ids of the system's own variables and data providers (the runtime knows them by these ids).</summary>
    public static class ReservedId
    {
        public const string PROCESS_DATA_PROVIDER_NAME = "__Process_Data__";
        public const string STATE_DATA_PROVIDER_NAME = "__State_Data__";
        public const string TASK_DATA_PROVIDER_NAME = "__Task_Data__";
        public const string CURRENT_STATE = "__Current_State__";
        public const string INITIATING_USER_QUEUE = "__Initiating_User_Queue__";
        public const string START_DATE_TIME = "__Start_Date_Time__";
        public const string START_DATE = "__Start_Date__";
        public const string START_TIME = "__Start_Time__";
        public const string IS_TEST = "__Is_Test__";
        public const string LOCALE_ID = "__Locale_Id__";
        public const string ID = "__Id__";
    }
}
