namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Perforce settings shared by all source views (set from the preferences on the interface
    /// thread, read by the fetching thread through a copy): the default server and a special one
    /// used for source paths under one of the ';'-separated TIERS.
    /// </summary>
    public class SharedPerforceSettings
    {
        public bool s_Perforce_UsePerforce;
        public bool s_Perforce_UsePerforceWeb;
        public string s_Perforce_Default_P4USER;
        public string s_Perforce_Default_P4CLIENT;
        public string s_Perforce_Default_P4PORT;
        public string s_Perforce_Default_WEB;
        public string s_Perforce_Special_P4USER;
        public string s_Perforce_Special_P4CLIENT;
        public string s_Perforce_Special_P4PORT;
        public string s_Perforce_Special_TIERS;
        public string s_Perforce_Special_WEB;

        public SharedPerforceSettings ThreadSafeClone()
        {
            lock (this)
                return (SharedPerforceSettings)MemberwiseClone();
        }
    }
}
