/*
 * Keeps the Outlook client's settings in memory and reads or writes them through LocalSettings.
 * ConfigureFromSettings reloads every setting when given null or "", or only the one whose key
 * matches. Reloads happen at construction, when the config dialog is applied, when LocalSettings
 * reports a changed value, and when ConnManager reports a new or restored connection. A lost or
 * killed connection puts the fields back to their defaults. Auto-logon, the Outlook version
 * override and WasLoggedIn are kept under the "OutlookStartup" subkey, which is switched in and
 * then restored. Dispose must run to unhook the static events and the ConnManager subscription.
 */
using System;
using PELMEDEX.ThinClient.Desktop;
using System.Collections.Specialized;
using System.Globalization;

namespace PELMEDEX.Integrations.MSOutlook.Runtime {
    /// <summary>
    /// Each public setter writes to the field and also saves to LocalSettings, so the stored value
    /// and the cached value stay the same without a reload.
    /// </summary>
    public class ConfigSettings : IConnManagerCallback, IDisposable {
        public const string SETTING_POP_CONTACT_INCOMING_STR = "MinevelOutlookClient_PopContact_Incoming";
        public const string SETTING_POP_CONTACT_OUTGOING_STR = "MinevelOutlookClient_PopContact_Outgoing";
        public const string SETING_ENABLED_CONTACT_POP_ENGINES = "MinevelOutlookClient_ContactPopEngines";
        public const string SETTING_AUTO_LOGON = "MinevelOutlookClient_AutoLogon";
        public const string SETTING_WAS_LOGGED_IN = "MinevelOutlookClient_WasLoggedIn";
        private const string SETTING_OVERRIDE_OUTLOOK_VERSION = "OverrideOutlookVersion";
        public const string MAKE_CALL_ANSWERED_STR = "MakeCall_Answered_History_Item_Count";
        public const string MAKE_CALL_MISSED_STR = "MakeCall_Missed_History_Item_Count";
        public const string MAKE_CALL_OUTBOUND_STR = "MakeCall_Outbound_History_Item_Count";        
        public const string CALLS_FOLDER_STORE_ID = "Calls_Folder_StoreID";
        public const string CALLS_FOLDER_ENTRY_ID = "Calls_Folder_EntryID";
        public const string SETTING_HAVE_RUN_V3 = "Have_Run_Version_30";

        /// <summary>
        /// This default and the ones below match what ResetSettings sets, so a new instance and a
        /// reset instance begin the same way.
        /// </summary>
        private bool m_bPopContactIncoming = false;  //False if not set in settings file.
        private bool m_bPopContactOutgoing = true;    //True by default.
        /// <summary>
        /// Guards the replacement and lookup of m_EnabledContactPopEngineNames, which
        /// ConfigureFromSettings and the setter swap for a new collection.
        /// </summary>
        private string m_contactPopLock = "enginelock";
        private StringCollection m_EnabledContactPopEngineNames = new StringCollection();
        /// <summary>
        /// Saved as its int value: 0 is NEVER, 1 is ALWAYS and 2 is ONLY_IF_LOGGED_IN.
        /// </summary>
        public enum eAutoLoginMode { ATTEMPT_LOGIN_NEVER, ATTEMPT_LOGIN_ALWAYS, ATTEMPT_LOGIN_ONLY_IF_LOGGED_IN };
        private eAutoLoginMode m_AutoLoginMode = eAutoLoginMode.ATTEMPT_LOGIN_NEVER;      //False if not set in settings file

        /// <summary>
        /// Null means no override. It is loaded from the "OutlookStartup" subkey and ResetSettings
        /// does not clear it.
        /// </summary>
        private string m_overrideOutlookVersion = null;
        /// <summary>
        /// The three history counts default to 3 here, in ResetSettings and in
        /// LoadMakeCallHistoryItemSetting when a read fails.
        /// </summary>
        private int m_makeCallHistoryItemAnsweredCount = 3;
        private int m_makeCallHistoryItemMissedCount = 3;
        private int m_makeCallHistoryItemOutboundCount = 3;

        /// <summary>
        /// Read straight from LocalSettings on every access and never cached. Both an unset value
        /// and a cleared value come back as "".
        /// </summary>
        public String CallsFolderEntryID {
            get {
                return LocalSettings.GetValue(CALLS_FOLDER_ENTRY_ID,"");
            }
            set {
                // Null is saved as "" so the getter's "" default covers both cases the same way.
                if( value == null ) {
                    LocalSettings.SetValue( CALLS_FOLDER_ENTRY_ID, "" );
                } else {
                    LocalSettings.SetValue( CALLS_FOLDER_ENTRY_ID, value );
                }
            }

        }
        public String CallsFolderStoreID {
            get {
                return LocalSettings.GetValue( CALLS_FOLDER_STORE_ID, "" );
            }
            set {
                if( value == null ) {
                    LocalSettings.SetValue( CALLS_FOLDER_STORE_ID, "" );
                } else {
                    LocalSettings.SetValue( CALLS_FOLDER_STORE_ID, value );
                }
            }

        }
        /// <summary>
        /// Saved flag that reads false until it is set.
        /// </summary>
        public bool HaveWeRunIn30 {
            get {
                return LocalSettings.GetValue( SETTING_HAVE_RUN_V3, false );
            }
            set {
                LocalSettings.SetValue( SETTING_HAVE_RUN_V3, value );
            }

        }
        /// <summary>
        /// Exact, case-sensitive match against the names most recently loaded or assigned. It
        /// returns false when the collection is empty.
        /// </summary>
        public bool IsContactPopEngineEnabled( String ContactPopEngineName ) {
            using( TraceTopics.OutlookClientConfigSettings.scope("IsContactPopEngineEnabled") ) {
                lock( m_contactPopLock ) {
                    return m_EnabledContactPopEngineNames.Contains( ContactPopEngineName );
                }
            }
        }
        /// <summary>
        /// The dialog's apply does not say what changed, so every setting is reloaded.
        /// </summary>
        private void SettingsMain_SettingValuesApplied(object sender, EventArgs e) {
            using( TraceTopics.OutlookClientConfigSettings.scope("SettingsMain_SettingValuesApplied - User saved changes on config dialog.  We're updating.") ) {
                ConfigureFromSettings(null);
            }
        }
        /// <summary>
        /// Each block below runs when RestrictToSetting is "" or equals that block's key, so a name
        /// such as MAKE_CALL_MISSED_STR reloads only the missed count. An unknown name matches no
        /// block and does nothing. Every read is caught separately, so one failed setting does not
        /// stop the ones after it.
        /// </summary>
        public void ConfigureFromSettings(String RestrictToSetting) {
            using (TraceTopics.OutlookClientConfigSettings.scope("ConfigureFromSettings"))
            {
                // Null is turned into "" so that the checks below treat both as "reload
                // everything".
                if (RestrictToSetting == null) RestrictToSetting = "";
                if (RestrictToSetting == "" || RestrictToSetting == SETTING_POP_CONTACT_INCOMING_STR) {
                    try {
                        m_bPopContactIncoming = LocalSettings.GetValue( SETTING_POP_CONTACT_INCOMING_STR, false );
                    } catch( Exception ex ) {
                        TraceTopics.OutlookClientConfigSettings.exception( ex, "Exception caught obtaining incoming pop contact setting.  Setting to false." );
                        m_bPopContactIncoming = false;
                    }
                    TraceTopics.OutlookClientConfigSettings.status( "Setting {} to {}", SETTING_POP_CONTACT_INCOMING_STR, m_bPopContactIncoming );                    
                }
                
                if (RestrictToSetting == "" || RestrictToSetting == SETTING_POP_CONTACT_OUTGOING_STR) {
                    try {
                        m_bPopContactOutgoing = LocalSettings.GetValue( SETTING_POP_CONTACT_OUTGOING_STR, false );
                    } catch( Exception ex ) {
                        TraceTopics.OutlookClientConfigSettings.exception( ex, "Exception caught obtaining outgoing pop contact setting.  Setting to false." );
                        m_bPopContactOutgoing = false;
                    }
                    TraceTopics.OutlookClientConfigSettings.status( "Setting {} PopContact {}", SETTING_POP_CONTACT_OUTGOING_STR, m_bPopContactOutgoing );
                }

                if (RestrictToSetting == "" || RestrictToSetting == SETTING_AUTO_LOGON) {
                    // The current subkey is saved first because the finally block must put it back
                    // even if the read throws. Otherwise later LocalSettings calls elsewhere would
                    // read from "OutlookStartup".
                    String strOldSubKey = LocalSettings.LocalStorageSubkey;                
                    try {
                        LocalSettings.LocalStorageSubkey = "OutlookStartup";
                        // The stored int is cast straight to the enum. For example, 1 gives
                        // ATTEMPT_LOGIN_ALWAYS, and a missing value gives 0, which is NEVER.
                        m_AutoLoginMode = (eAutoLoginMode)LocalSettings.GetValue(SETTING_AUTO_LOGON, 0);
                    } catch( Exception ex ) {
                        TraceTopics.OutlookClientConfigSettings.exception( ex, "Exception caught obtaining auto logon setting.  Setting to false." );
                        m_AutoLoginMode = eAutoLoginMode.ATTEMPT_LOGIN_NEVER;
                    } finally {
                        LocalSettings.LocalStorageSubkey = strOldSubKey;
                    }
                    TraceTopics.OutlookClientConfigSettings.status( "Setting {} to {}", SETTING_AUTO_LOGON, m_AutoLoginMode );
                }

                if (RestrictToSetting == "" || RestrictToSetting == SETTING_OVERRIDE_OUTLOOK_VERSION) {
                    String strOldSubKey = LocalSettings.LocalStorageSubkey;
                    try {
                        LocalSettings.LocalStorageSubkey = "OutlookStartup";
                        // The null default leaves the override unset when the key is missing.
                        m_overrideOutlookVersion = LocalSettings.GetValue(SETTING_OVERRIDE_OUTLOOK_VERSION, null);
                    } catch (Exception ex) {
                        TraceTopics.OutlookClientConfigSettings.exception(ex, "Exception caught obtaining overridden Outlook version string.  Setting to null.");
                        m_overrideOutlookVersion = null;
                    } finally {
                        LocalSettings.LocalStorageSubkey = strOldSubKey;
                    }
                    TraceTopics.OutlookClientConfigSettings.status("Setting {} to {}", SETTING_OVERRIDE_OUTLOOK_VERSION, m_overrideOutlookVersion );
                }

                if( RestrictToSetting == "" || RestrictToSetting == SETING_ENABLED_CONTACT_POP_ENGINES ) {
                    try {
                        lock( m_contactPopLock ) {
                            // A new collection is built and then swapped in under the lock, so a
                            // lookup never sees a half-filled list. If GetValues throws, the
                            // assignment is skipped and the previous collection stays in place.
                            string[] strArrayEnabledPopEngines = LocalSettings.GetValues( SETING_ENABLED_CONTACT_POP_ENGINES, new String[]{} );
                            m_EnabledContactPopEngineNames = new StringCollection();
                            // A null array from LocalSettings gives an empty collection, so no
                            // engine counts as enabled.
                            if( strArrayEnabledPopEngines != null ) {
                                foreach( string s in strArrayEnabledPopEngines ) {
                                    m_EnabledContactPopEngineNames.Add( s );
                                }
                            }
                        }
                    } catch( Exception ex ) {
                        TraceTopics.OutlookClientConfigSettings.exception( ex, "Exception caught obtaining enabled engines settings.  Setting to false." );
                    }
                    TraceTopics.OutlookClientConfigSettings.status( "Setting {} to {}", SETING_ENABLED_CONTACT_POP_ENGINES, m_AutoLoginMode );
                }

                // The three counts share one loader. The ref parameter lets it write to the
                // matching field.
                if( RestrictToSetting == "" || RestrictToSetting == MAKE_CALL_ANSWERED_STR ) {
                    LoadMakeCallHistoryItemSetting( MAKE_CALL_ANSWERED_STR, ref m_makeCallHistoryItemAnsweredCount );
                }
                if( RestrictToSetting == "" || RestrictToSetting == MAKE_CALL_MISSED_STR ) {
                    LoadMakeCallHistoryItemSetting( MAKE_CALL_MISSED_STR, ref m_makeCallHistoryItemMissedCount );
                }
                if( RestrictToSetting == "" || RestrictToSetting == MAKE_CALL_OUTBOUND_STR ) {
                    LoadMakeCallHistoryItemSetting( MAKE_CALL_OUTBOUND_STR, ref m_makeCallHistoryItemOutboundCount );
                }
            }
        }

        /// <summary>
        /// Writes the stored value, or 3 if the read throws, into the field passed by reference,
        /// then logs the result.
        /// </summary>
        void LoadMakeCallHistoryItemSetting( string settingName, ref int val ) {
            try {
                val = LocalSettings.GetValue( settingName, 3 );
            } catch( Exception ex ) {
                TraceTopics.OutlookClientConfigSettings.exception( ex, "Exception caught obtaining MakeCallHistoryItemCount for setting '{}'.  Setting to 3.", settingName );
                val = 3;
            }
            TraceTopics.OutlookClientConfigSettings.status( "Setting {} to {}", settingName, val );
        }

        /// <summary>
        /// Only read here. It is filled by ConfigureFromSettings and has no setter.
        /// </summary>
        internal string OverrideOutlookVersion {
            get {
                using( TraceTopics.OutlookClientConfigSettings.scope("OverrideOutlookVersion (get)") ) {
                    return m_overrideOutlookVersion;
                }
            }
        } 

        public bool PopContactIncoming {
            get {
                using( TraceTopics.OutlookClientConfigSettings.scope("PopContactIncoming (get)") ) {
                    return m_bPopContactIncoming;
                }
            }
            // Updates the cache straight away and saves the value, so a later reload of this key
            // returns the same value.
            set {
                using( TraceTopics.OutlookClientConfigSettings.scope("PopContactIncoming (set)") ) {
                    m_bPopContactIncoming = value;
                    LocalSettings.SetValue( SETTING_POP_CONTACT_INCOMING_STR, value );
                }
            }
        }
        public int MakeCall_HistoryItem_AnsweredCount {
            get {
                using( TraceTopics.OutlookClientConfigSettings.scope("MakeCall_HistoryItem_AnsweredCount (get)") ) {
                    return m_makeCallHistoryItemAnsweredCount;
                }
            }
            // Any int is accepted here without a range check, and it is saved as given.
            set {
                using( TraceTopics.OutlookClientConfigSettings.scope("MakeCall_HistoryItem_AnsweredCount (set)") ) {
                    m_makeCallHistoryItemAnsweredCount = value;
                    LocalSettings.SetValue( MAKE_CALL_ANSWERED_STR, m_makeCallHistoryItemAnsweredCount );
                }
            }
        }
        public int MakeCall_HistoryItem_MissedCount {
            get {
                using( TraceTopics.OutlookClientConfigSettings.scope("MakeCall_HistoryItem_MissedCount (get)") ) {
                    return m_makeCallHistoryItemMissedCount;
                }
            }
            set {
                using( TraceTopics.OutlookClientConfigSettings.scope("MakeCall_HistoryItem_MissedCount (set)") ) {
                    m_makeCallHistoryItemMissedCount = value;
                    LocalSettings.SetValue( MAKE_CALL_MISSED_STR, m_makeCallHistoryItemMissedCount );
                }
            }
        }
        public int MakeCall_HistoryItem_OutboundCount {
            get {
                using( TraceTopics.OutlookClientConfigSettings.scope("MakeCall_HistoryItem_OutboundCount (get)") ) {
                    return m_makeCallHistoryItemOutboundCount;
                }
            }
            set {
                using( TraceTopics.OutlookClientConfigSettings.scope("MakeCall_HistoryItem_OutboundCount (set)") ) {
                    m_makeCallHistoryItemOutboundCount = value;
                    LocalSettings.SetValue( MAKE_CALL_OUTBOUND_STR, m_makeCallHistoryItemOutboundCount );
                }
            }
        }
        public bool PopContactOutgoing {
            get {
                using( TraceTopics.OutlookClientConfigSettings.scope("PopContactOutgoing (get)") ) {
                    return m_bPopContactOutgoing;
                }
            }
            set {
                using( TraceTopics.OutlookClientConfigSettings.scope("PopContactOutgoing (set)") ) {
                    m_bPopContactOutgoing = value;
                    LocalSettings.SetValue( SETTING_POP_CONTACT_OUTGOING_STR, value );
                }
            }
        }
        /// <summary>
        /// Returns the live collection rather than a copy, so callers see a later swap only if they
        /// fetch the property again.
        /// </summary>
        public StringCollection EnabledContactPopEngineNames {
            get {
                using( TraceTopics.OutlookClientConfigSettings.scope("EnabledContactPopEngineNames (get)") ) {
                    return m_EnabledContactPopEngineNames;
                }
            }                      
            set {
                using( TraceTopics.OutlookClientConfigSettings.scope("EnabledContactPopEngineNames (set)") ) {
                    lock( m_contactPopLock ) {
                        string[] strings;
                        if( value == null ) {
                            m_EnabledContactPopEngineNames = new StringCollection();
                            strings = new string[0];
                        } else {
                            // Keeps the caller's collection object itself. Later changes made by
                            // the caller affect IsContactPopEngineEnabled but are not saved until
                            // the property is set again.
                            m_EnabledContactPopEngineNames = value;
                            strings = new string[value.Count];
                            value.CopyTo( strings, 0 );
                        }
                        // Null is saved as an empty array, so a reload also gives an empty
                        // collection.
                        LocalSettings.SetValues( SETING_ENABLED_CONTACT_POP_ENGINES, strings );
                    }
                }
            }
        }

        /// <summary>
        /// Always read from storage and never cached. If the read throws, the getter returns false.
        /// </summary>
        public bool WasLoggedIn {
            get {
                using( TraceTopics.OutlookClientConfigSettings.scope("WasLoggedIn (get)") ) {
                    bool bRet = false;
                    String strOldSubKey = LocalSettings.LocalStorageSubkey;
                    try {
                        LocalSettings.LocalStorageSubkey = "OutlookStartup";
                        bRet = LocalSettings.GetValue( SETTING_WAS_LOGGED_IN, false );
                    } catch {
                    } finally {
                        LocalSettings.LocalStorageSubkey = strOldSubKey;
                    }
                    return bRet;
                }
            }
            set {
                // During shutdown the write is skipped, so a connection dropping then leaves the
                // saved flag with its last value.
                if( ! OCRuntime.Instance.ShuttingDown ) {
                    using( TraceTopics.OutlookClientConfigSettings.scope("WasLoggedIn (set)") ) {
                        String strOldSubKey = LocalSettings.LocalStorageSubkey;
                        try {
                            LocalSettings.LocalStorageSubkey = "OutlookStartup";
                            LocalSettings.SetValue( SETTING_WAS_LOGGED_IN, value );
                        } catch {
                        } finally {
                            LocalSettings.LocalStorageSubkey = strOldSubKey;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The getter returns the cached mode, but the setter only saves and does not update
        /// m_AutoLoginMode. The cache follows only if a reload happens, such as through a
        /// ValueChanged event for this key.
        /// </summary>
        public eAutoLoginMode AutoLoginMode {
            get {
                using (TraceTopics.OutlookClientConfigSettings.scope("AutoLoginMode (get)"))
                {
                    return m_AutoLoginMode;
                }
            }
            set {
                using (TraceTopics.OutlookClientConfigSettings.scope("AutoLoginMode (set)"))
                {
                    String strOldSubKey = LocalSettings.LocalStorageSubkey;
                    try {
                        LocalSettings.LocalStorageSubkey = "OutlookStartup";
                        // Saved as an int so that the cast in ConfigureFromSettings can read it
                        // back.
                        LocalSettings.SetValue(SETTING_AUTO_LOGON, (int)value );
                    } catch {
                    } finally {
                        LocalSettings.LocalStorageSubkey = strOldSubKey;
                    }
                }
            }
        }

        /// <summary>
        /// These static caches are shared by all instances. Language is filled lazily and UICulture
        /// is rebuilt when Language changes.
        /// </summary>
        static String m_Language;
        static CultureInfo m_Culture;
        public static String Language {
            get {
                // The first read maps the current thread's culture name to a language-pack culture
                // and keeps that name. Setting Language to null makes the next read do this again.
                if(m_Language==null) {
                    CultureInfo cul = System.Threading.Thread.CurrentThread.CurrentCulture;
                    m_Language = PELMEDEX.Globalization.CultureUtilities.GetLanguagePackCultureInfo( cul.Name ).Name;
                }
                return m_Language;
            }
            set {
                m_Language = value;
            }
        }

        /// <summary>
        /// Stays in step with Language. When Language changes, for example from "en-US" to "de-DE",
        /// the names no longer match and a new culture is built.
        /// </summary>
        public static CultureInfo UICulture {
            get {
                if (m_Culture == null) {
                    m_Culture = new CultureInfo(Language);
                }
                // If building the culture throws for an invalid name, the error is logged and the
                // previous culture is returned.
                if( m_Culture.Name != Language ) {
                    try {
                        m_Culture = new CultureInfo(Language);
                    } catch( ArgumentNullException ex ) {
                        TraceTopics.OutlookInteractionClientConfig.exception( ex, "Language is null" );
                    } catch( ArgumentException ex ) {
                        TraceTopics.OutlookInteractionClientConfig.exception( ex, "Language is not a valid culture name" );
                    }
                }
                return m_Culture;
            }
        }

        /// <summary>
        /// Not cached: it always returns the calling thread's current culture, which may differ
        /// from UICulture.
        /// </summary>
        public static CultureInfo Culture {
            get {
                return System.Threading.Thread.CurrentThread.CurrentCulture;
            }
        }

        /// <summary>
        /// Passes on the name of the changed value so that only the matching setting is reloaded.
        /// Names this class does not handle do nothing.
        /// </summary>
        private void Events_ValueChanged(string p_strName, EventArgs e) {
            ConfigureFromSettings(p_strName);
        }

        #region IConnManagerCallback Members
        /// <summary>
        /// NewConn and ConnUp reload every setting and then save the logged-in flag as true.
        /// </summary>
        public void NewConn() {
            ConfigureFromSettings("");
            WasLoggedIn = true;
        }

        /// <summary>
        /// ConnKilled and ConnDown drop the cached values back to defaults and save the logged-in
        /// flag as false.
        /// </summary>
        public void ConnKilled() {
            ResetSettings();
            WasLoggedIn=false;
        }

        public void ConnDown()  {
            ResetSettings();
            WasLoggedIn = false;
        }

        public void ConnUp() {
            ConfigureFromSettings("");
            WasLoggedIn = true;
        }

        /// <summary>
        /// Sets the cached fields back to their defaults without touching storage. The Outlook
        /// version override is left unchanged.
        /// </summary>
        void ResetSettings() {
            m_bPopContactIncoming = false;        
            m_bPopContactOutgoing = true;    
            m_AutoLoginMode = eAutoLoginMode.ATTEMPT_LOGIN_NEVER;      
            m_makeCallHistoryItemAnsweredCount = 3;
            m_makeCallHistoryItemMissedCount = 3;
            m_makeCallHistoryItemOutboundCount = 3;
            lock( m_contactPopLock ) {
                m_EnabledContactPopEngineNames = new StringCollection();
            }
        }

        #endregion

        /// <summary>
        /// Defaults are set first, then the events are hooked before the first full load, so a
        /// change that arrives during setup still causes a reload. ConnManager is subscribed last,
        /// once the fields are filled.
        /// </summary>
        public ConfigSettings() {
            using (TraceTopics.OutlookClientConfigSettings.scope("MinevelOutlookSettings Constructor"))
            {
                ResetSettings();
                PELMEDEX.ThinClient.Config.SettingsMain.SettingValuesApplied += new EventHandler(SettingsMain_SettingValuesApplied);
                LocalSettings.Events.ValueChanged += new LocalSettings.ValueChangedDelegate(Events_ValueChanged);         
                ConfigureFromSettings(null);
                ConnManager.Subscribe(this);                
            }
        }

        /// <summary>
        /// Removes the same handlers and subscription that the constructor added. Without this, the
        /// static events keep calling into this instance.
        /// </summary>
        public void Dispose()  {
            using( TraceTopics.OutlookClientConfigSettings.scope("ConfigSettings::Dispose") ) {
                PELMEDEX.ThinClient.Config.SettingsMain.SettingValuesApplied -= new EventHandler( SettingsMain_SettingValuesApplied );
                LocalSettings.Events.ValueChanged -= new LocalSettings.ValueChangedDelegate( Events_ValueChanged );
                ConnManager.Unsubscribe( this );                                                
            }
        }
    }
}
