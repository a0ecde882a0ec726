/*
 * Hosts a toolbar band whose CRM buttons follow the current call. The constructor starts a 500 ms
 * timer, and its tick creates the call-control proxy and base on a pool thread; those objects then
 * call back through the public interface methods. Callbacks that arrive off the UI thread are
 * posted with BeginInvoke to private On* handlers, which keep the current interaction, caller,
 * session, and CRM contact and lead IDs in fields. A caller-ID change clears the CRM IDs, then
 * either reads them from interaction attributes or queues a background phone-number lookup. That
 * lookup's result is applied only if the remote ID is still current. The buttons act on the stored
 * IDs through the CRM adapter, and CheckLicense sets m_bLicenseOK and attaches this object to the
 * proxy or detaches it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.Integrations.Windows.Base;

namespace PELMEDEX.Integrations.MSCRMClient
{
    [ComVisible(true)]
    [System.Runtime.InteropServices.Guid("1E8D99C5-58BB-49ad-8215-B772174132A9")]
    public partial class CallControl : DeskBandWithToolStrip, PELMEDEX.Integrations.Windows.Base.IPersistStream, ICallControlLicenseImpl, ICallControlImpl, IConnectionStateChange
    {
        /// <summary>
        /// Leaves pstm unread, so no band settings are restored from the stream.
        /// </summary>
        public void Load(System.Runtime.InteropServices.ComTypes.IStream pstm)
        {
        }

        /// <summary>
        /// Writes nothing to pstm and ignores fClearDirty.
        /// </summary>
        public void Save(System.Runtime.InteropServices.ComTypes.IStream pstm, int fClearDirty)
        {
        }

        /// <summary>
        /// Returned unchanged by GetAppName.
        /// </summary>
        const string s_AppName = "PELMEDEX.Integrations.MSCRMClient";
        /// <summary>
        /// URL to POP
        /// </summary>
        const string s_AttributeCRMBaseURL = "Eic_CRMPop_BaseURL";
        /// <summary>
        /// ID to POP to URL
        /// </summary>
        const string s_AttributeCRMID = "Eic_CRMPop_ID";
        /// <summary>
        /// Contact ID of remote CRM Contact for call (and later outbound calls)
        /// </summary>
        const string s_AttributeCRMContactID = "ATTR_CRM_CONTACTID";
        /// <summary>
        /// Lead ID of remote CRM Lead for call (and later outbound calls)
        /// </summary>
        const string s_AttributeCRMLeadID = "ATTR_CRM_LEADID";
        /// <summary>
        /// Handed out by GetWatchedAttributes. It holds the pop URL and ID read in PopInteraction,
        /// the direction read in CurrentCallIsOutgoing, and the contact and lead IDs read in
        /// OnUpdateCallerID; the same array instance is returned on every call.
        /// </summary>
        readonly static string[] s_CRMWatchedAttributes = new string[] { s_AttributeCRMBaseURL, s_AttributeCRMID, "Eic_CallDirection", s_AttributeCRMContactID, s_AttributeCRMLeadID };
        
        // see comment in static constructor
        Timer m_timerInitRemoting = new Timer();

        /// <summary>
        /// These delegate types match EnableLicensedFeatures, UpdateCRMInfo and the On* handlers,
        /// so those methods can be posted to the UI thread with BeginInvoke or Invoke.
        /// </summary>
        private delegate void EnableLicensedFeaturesDelegate(bool p_bEnable);
        private delegate void Invoke_UpdateButtonState(ButtonStateParams p_Params);
        private delegate void Invoke_UpdateButtonVisibility(int p_Capabilities);
        private delegate void Invoke_UpdateCRMInfo(string p_remoteID, string p_contactID, string p_leadID);
        private delegate void Invoke_UpdateCallerID(string p_RemoteID, string p_RemoteName);
        private delegate void Invoke_UpdateLoginInfo(bool p_bConnected, PELMEDEX.ThinClient.ClientLib.Session p_Session);

        /// <summary>
        /// Written only by EnableLicensedFeatures; it is true after a granted license and false
        /// after a refused request or a failed check.
        /// </summary>
        bool m_bLicenseOK = false;
        /// <summary>
        /// Read from m_callControl in OnUpdateCallerID; its ID is compared on the next caller-ID
        /// update to detect a new call.
        /// </summary>
        Interaction m_curInteraction;
        /// <summary>
        /// UpdateCRMInfo compares its argument against this field, so lookup results for an earlier
        /// caller are dropped.
        /// </summary>
        string m_curRemoteID = string.Empty;
        string m_curRemoteName = string.Empty;

        /// <summary>
        /// Once UpdateCRMInfo has set them, these are trimmed and never null; both button handlers
        /// use the contact ID first and fall back to the lead ID.
        /// </summary>
        string m_curCRMcontactID = string.Empty;
        string m_curCRMleadID = string.Empty;


        /// <summary>
        /// Created on a pool thread by InitializeRemotingInterface, and disposed and nulled by
        /// Dispose or CloseDW. It is null before the timer fires and after close.
        /// </summary>
        CallControlBase m_callControl;
        /// <summary>
        /// Created before m_callControl and passed to it; CheckLicense sets its CallControlImpl to
        /// this object or to null.
        /// </summary>
        CallControlProxy m_proxy;
        /// <summary>
        /// Session from the last connected login update, or null after a disconnect; it is used to
        /// query interaction attributes.
        /// </summary>
        Session m_Session;

        /// <summary>
        /// Builds the designer UI. Outside design mode it then starts the remoting timer, sets
        /// tooltips and attaches the toolstrip to the band. In both modes it sets the button texts
        /// and applies the layout once for the starting size.
        /// </summary>
        public CallControl()
        {
            using (TraceTopics.CRM_Main.scope("CallControl ctor"))
            {
                //
                // Required for Windows Form Designer support
                //
                this.InitializeComponent();

                FixDeskBandUIForToolstrip( crmToolstrip );

                // The designer skips the timer, so no proxy or call-control objects are created
                // there.
                if (DesignMode == false)
                {
                    TraceTopics.CRM_Main.note("Creating timer to initialize remoting.");
                    // Remoting setup waits 500 ms and then runs on a pool thread instead of in the
                    // constructor; the static constructor comment gives the deadlock reason.
                    m_timerInitRemoting.Interval = 500;
                    m_timerInitRemoting.Tick += new EventHandler(OnTimerInitRemoting_Tick);
                    m_timerInitRemoting.Start();
                    // Tooltips come from the app context's string table and are set only outside
                    // design mode, while the button texts below come from resources in both modes.
                    this._btnNewCRMActivity.ToolTipText = CAppContext.AppContext.GetString("IDS_NEWCRMACTIVITYBTN_TOOLTIP");
                    this._btnShowContactLead.ToolTipText = CAppContext.AppContext.GetString("IDS_SHOWCONTACTLEADBTN_TOOLTIP");

                    DeskBandToolStrip = crmToolstrip;
                }

                this._btnNewCRMActivity.Text = Properties.Strings.CRM_TSB_NEW_ACTIVITY;
                this._btnShowContactLead.Text = Properties.Strings.CRM_TSB_CONTACT;

                // Registers for size changes, then calls the handler directly so the first layout
                // matches the starting size.
                this.SizeChanged += new EventHandler( CallControl_SizeChanged );
                this.CallControl_SizeChanged(null, EventArgs.Empty);
            }
        }

        private void CallControl_SizeChanged(object sender, EventArgs e)
        {
            // Any exception while choosing the layout style is swallowed, and the previous style
            // stays in place.
            try
            {
                this.crmToolstrip.LayoutStyle = this.GetToolStripLayoutForDeskBand();
            }
            catch (Exception _ex)
            {
            }
        }

        /// <summary>
        /// Disposes the designer components and the call-control base. m_callControl is set to null
        /// so a later CloseDW does not dispose it a second time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (m_callControl != null)
                {
                    m_callControl.Dispose();
                    m_callControl = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// On the UI thread this runs OnUpdateLoginInfo directly. Otherwise it posts the call with
        /// BeginInvoke and returns without waiting, so m_Session may not yet reflect the change
        /// when this returns.
        /// </summary>
        public void UpdateLoginInfo( bool p_Connected, Session p_Session )
        {
            using ( TraceTopics.CRM_Main.scope("CallControl.UpdateLoginInfo"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.CRM_Main.note("Invoking call to OnUpdateLoginInfo onto UI thread.");
                    Invoke_UpdateLoginInfo dlgt = new Invoke_UpdateLoginInfo(this.OnUpdateLoginInfo);
                    this.BeginInvoke(dlgt, new object[] { p_Connected, p_Session });
                }
                else
                {
                    this.OnUpdateLoginInfo( p_Connected, p_Session );
                }
            }
        }

        /// <summary>
        /// Uses the same marshalling as UpdateLoginInfo: OnUpdateCallerID runs later on the UI
        /// thread when this is called from another thread.
        /// </summary>
        public void UpdateCallerID( string p_RemoteID, string p_RemoteName )
        {
            using (TraceTopics.CRM_Main.scope("CallControl.UpdateCallerID"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.CRM_Main.note("Invoking call to OnUpdateCallerID onto UI thread.");
                    Invoke_UpdateCallerID dlgt = new Invoke_UpdateCallerID(this.OnUpdateCallerID);
                    this.BeginInvoke(dlgt, new object[] { p_RemoteID, p_RemoteName });
                }
                else
                {
                    this.OnUpdateCallerID(p_RemoteID, p_RemoteName);
                }
            }
        }

        /// <summary>
        /// Reads the base URL and ID attributes of the interaction, joins them, and launches the
        /// browser with the result. For example, base "crm/pop?id=" and ID "42" give
        /// "crm/pop?id=42". It returns true once the launch call completes without an exception,
        /// and false for a null argument or any exception.
        /// </summary>
        public bool PopInteraction( Session p_Session, Interaction p_Interaction )
        {
            bool bRet = false;

            using (TraceTopics.CRM_Main.scope("CallControl.PopInteraction"))
            {
                try
                {
                    if( p_Interaction == null )
                        TraceTopics.CRM_Main.error("null interaction passed in to CallControl.PopInteraction.");
                    else
                        if( p_Session == null )
                            TraceTopics.CRM_Main.error("null session passed in to CallControl.PopInteraction.");
                        else
                        {
                            TraceTopics.CRM_Main.note("Interaction ID: {}", p_Interaction.ID);

                            string sURL = string.Empty;
                            p_Session.QueryWatchedAttribute(p_Interaction, s_AttributeCRMBaseURL, out sURL);
                            TraceTopics.CRM_Main.note("Retrieved URL of '{}'", sURL);

                            string sID = string.Empty;
                            p_Session.QueryWatchedAttribute(p_Interaction, s_AttributeCRMID, out sID);

                            TraceTopics.CRM_Main.note("Retrieved ID of '{}'", sID);

                            // Other code that locks the same Session object is held off while the
                            // URL is built and launched.
                            lock (p_Session)
                            {
                                string sFullURL = sURL + sID;

                                TraceTopics.CRM_Main.note("Screenpopping {}", sFullURL);
                                // Double quotes are stripped from the URL and the whole string is
                                // wrapped in one pair of quotes, so it reaches the browser as a
                                // single argument; the final 1 is the show-window mode for a
                                // normal window.
                                Win32API.ShellExecuteA(System.IntPtr.Zero, "", "iexplore.exe", "\"" + sFullURL.Replace("\"", string.Empty) + "\"", "", 1 );
                            }

                            bRet = true;
                        }
                }
                catch (Exception ex)
                {
                    TraceTopics.CRM_Main.exception(ex, "Exception caught in CallControl.PopInteraction");
                }
                    
                TraceTopics.CRM_Main.verbose("Return: {}", bRet);
            }

            return bRet;
        }

        /// <summary>
        /// Returns the shared static array itself, not a copy.
        /// </summary>
        public string[] GetWatchedAttributes()
        {
            string[] ret = null;

            using (TraceTopics.CRM_Main.scope("CallControl.GetWatchedAttributes"))
            {
                ret = s_CRMWatchedAttributes;
            }

            return ret;
        }

        /// <summary>
        /// Posts capability changes to OnUpdateButtonVisibility on the UI thread, using the same
        /// pattern as the other update entry points.
        /// </summary>
        public void UpdateButtonVisibility( int p_Capabilities )
        {
            using (TraceTopics.CRM_Main.scope("CallControl.UpdateButtonVisibility"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.CRM_Main.note("Invoking call to OnUpdateButtonVisibility onto UI thread.");
                    Invoke_UpdateButtonVisibility dlgt = new Invoke_UpdateButtonVisibility(this.OnUpdateButtonVisibility);
                    this.BeginInvoke(dlgt, new object[] { p_Capabilities });
                }
                else
                {
                    this.OnUpdateButtonVisibility(p_Capabilities);
                }
            }
        }

        public string GetAppName()
        {
            string ret = string.Empty;

            using (TraceTopics.CRM_Main.scope("CallControl.GetAppName"))
            {
                TraceTopics.CRM_Main.verbose("Return: {}", s_AppName);
                ret = s_AppName;
            }

            return ret;
        }

        public void UpdateButtonState(ButtonStateParams p_Params)
        {
            using (TraceTopics.CRM_Main.scope("CallControl.UpdateButtonState"))
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.CRM_Main.note("Invoking call to OnUpdateButtonState onto UI thread.");
                    Invoke_UpdateButtonState dlgt = new Invoke_UpdateButtonState(this.OnUpdateButtonState);
                    this.BeginInvoke(dlgt, new object[] { p_Params });
                }
                else
                {
                    this.OnUpdateButtonState(p_Params);
                }
            }
        }

        public void PerformCustomAction( string p_Command, Session p_Session)
        {
            using (TraceTopics.CRM_Main.scope("CallControl.PerformCustomAction"))
            {
                TraceTopics.CRM_Main.note("PerformCustomAction cmd = '{}'", p_Command);
            }
        }

        // "Implementation Details"
        private void OnUpdateLoginInfo(bool p_bConnected, Session p_Session)
        {
            // Runs on the UI thread. A connected update stores the session even when it is null,
            // and in that case only traces an error. A disconnect clears m_Session, which makes
            // CurrentCallIsOutgoing stop querying attributes.
            using (TraceTopics.CRM_Main.scope("CallControl.OnUpdateLoginInfo"))
            {
                TraceTopics.CRM_Main.note("p_Connected={}", p_bConnected);

                if (p_bConnected)
                {
                    m_Session = p_Session;

                    if (p_Session == null)
                        TraceTopics.CRM_Main.error("p_Session is null but p_bConnected is true.");
                    else
                        TraceTopics.CRM_Main.status("Logged in UserID='{}', SessionManager Name='{}'", p_Session.UserId, p_Session.SessionManagerName);
                }
                else
                {
                    TraceTopics.CRM_Main.status("Clearing session since p_bConnected is false.");
                    m_Session = null;
                }
            }
        }

        
        /// <summary>
        /// Refreshes the current interaction and caller, then recomputes the CRM IDs when either
        /// the interaction ID or the remote ID changed. The IDs are cleared first, then taken from
        /// the contact and lead attributes if either is set, and otherwise looked up by phone
        /// number on a pool thread. For example, a new call from remote ID 5551234 with no CRM
        /// attributes disables both buttons and queues BackgroundLookupCallerID with "5551234".
        /// </summary>
        private void OnUpdateCallerID( string p_RemoteID, string p_RemoteName )
        {
            using (TraceTopics.CRM_Main.scope("CallControl.OnUpdateCallerID"))
            {
                TraceTopics.CRM_Main.note("p_RemoteID='{}', p_RemoteName='{}'", p_RemoteID, p_RemoteName);

                // Both values are captured before the fields are overwritten; old_id is 0 when
                // there was no previous interaction.
                bool bDifferent = (m_curRemoteID != p_RemoteID);
                long old_id = m_curInteraction != null ?  m_curInteraction.ID : 0;

                m_curInteraction = m_callControl.CurrentInteraction();              
                m_curRemoteID = p_RemoteID;
                m_curRemoteName = p_RemoteName;

                // An empty caller ID and name clear the CRM IDs and disable the buttons, even when
                // nothing else changed.
                if ( p_RemoteID.Length == 0 && p_RemoteName.Length == 0 )
                    UpdateCRMInfo(m_curRemoteID, string.Empty, string.Empty);
        
                if ( old_id != m_curInteraction.ID || bDifferent )
                {
                    // Clearing first disables the buttons, so they never act on the previous
                    // caller's IDs while the new ones are found.
                    UpdateCRMInfo(m_curRemoteID, string.Empty, string.Empty);
                   
                    string sContactID = string.Empty;
                    string sLeadID = string.Empty;

                    // Attributes are queried only for a non-zero interaction ID. An exception
                    // stops the queries and keeps whatever was read before it, which can send the
                    // code on to the phone lookup.
                    try
                    {
                        // query the interaction when there is one              
                        if ( m_curInteraction.ID != 0 )
                        {
                            TraceTopics.CRM_Main.note("Querying contact and lead ID.");
                            m_Session.QueryAttribute(m_curInteraction, s_AttributeCRMContactID, out sContactID);
                            m_Session.QueryAttribute(m_curInteraction, s_AttributeCRMLeadID, out sLeadID);                    
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControl.OnUpdateCallerID" );
                    }

                    // Attribute IDs take priority over a phone lookup. The lookup is queued only
                    // when neither attribute is set and there is a remote ID to search on.
                    if ( sContactID.Length > 0 || sLeadID.Length > 0 )
                        UpdateCRMInfo( m_curRemoteID, sContactID, sLeadID );
                    else
                        if( m_curRemoteID.Length > 0 )
                        {
                            TraceTopics.CRM_Main.note("Queueing up call to look up caller ID of '{}'", m_curRemoteID);
                            // The remote ID is passed as the work item's state, so UpdateCRMInfo
                            // can check it against m_curRemoteID when the result comes back.
                            System.Threading.ThreadPool.QueueUserWorkItem( new System.Threading.WaitCallback( this.BackgroundLookupCallerID ), m_curRemoteID );
                        }
                }
            }
        }

        private void OnUpdateButtonVisibility( int p_Capabilities )
        {
            using (TraceTopics.CRM_Main.scope("OnUpdateButtonVisibility"))
            {
            }
        }

        private void OnUpdateButtonState(ButtonStateParams p_Params)
        {
            using (TraceTopics.CRM_Main.scope("OnUpdateButtonState"))
            {
            }
        }

        /// <summary>
        /// Requests one license. When both the call and its single result succeed, it points the
        /// proxy at this object and enables features. A refused request or an exception detaches
        /// this object from the proxy and disables them.
        /// </summary>
        public void CheckLicense(PELMEDEX.ThinClient.ILicense p_License)
        {
            using ( TraceTopics.CRM_Main.scope("CallControl.CheckLicense") )
            {
                try
                {
                    PELMEDEX.ThinClient.LicenseRequest[] LicenseRequests = new PELMEDEX.ThinClient.LicenseRequest[1];

                    LicenseRequests[0] = new PELMEDEX.ThinClient.LicenseRequest( "I3_LICENSE_AWL_MSCRM_INTEGRATION", true, true, false );
                    bool[] LicenseResults = null;

                    TraceTopics.CRM_Main.status("Requesting license (Licenses.MSCRM)");

                    // The && means LicenseResults is only indexed after RequestLicenses has
                    // returned true and filled it.
                    if( p_License.RequestLicenses(LicenseRequests, out LicenseResults) && LicenseResults[0] == true )
                    {
                        TraceTopics.CRM_Main.status("RequestLicenses succeeded.");

                        if (m_proxy != null)
                        {
                            TraceTopics.CRM_Main.note("Enabling features");
                            // Setting CallControlImpl routes the proxy's calls to this object;
                            // both failure paths set it to null instead.
                            m_proxy.CallControlImpl = (ICallControlImpl)this;
                            EnableLicensedFeatures(true);
                        }
                        else
                            TraceTopics.CRM_Main.note("m_proxy was null, there is nothing to enable.");
                    }
                    else
                    {
                        TraceTopics.CRM_Main.error("RequestLicenses failed.  Disabling CRM functionality.");
                        m_proxy.CallControlImpl = null;
                        EnableLicensedFeatures(false);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControl.CheckLicense" );
                    m_proxy.CallControlImpl = null;
                    EnableLicensedFeatures(false);
                }
            }
        }

        /// <summary>
        /// Fires once: the timer stops on its first tick, then remoting setup moves to a pool
        /// thread so the UI thread is not blocked by it.
        /// </summary>
        void OnTimerInitRemoting_Tick(object sender, EventArgs args)
        {
            using (TraceTopics.CRM_Main.scope("CallControl.OnTimerInitRemoting_Tick"))
            {
                TraceTopics.CRM_Main.note("Stopping timer.");
                m_timerInitRemoting.Stop();

                TraceTopics.CRM_Main.note("Queuing up work item to initialize the remoting interface.");
                System.Threading.ThreadPool.QueueUserWorkItem(this.InitializeRemotingInterface);
            }
        }

        /// <summary>
        /// Runs on a pool thread. The proxy must exist before CallControlBase, which receives it
        /// together with this control; until this finishes, m_proxy and m_callControl stay null.
        /// </summary>
        void InitializeRemotingInterface(object p_State)
        {
            using (TraceTopics.CRM_Main.scope("CallControl.InitializeRemotingInterface"))
            {
                TraceTopics.CRM_Main.note("Creating call control proxy.");
                this.m_proxy = new CallControlProxy(this);

                TraceTopics.CRM_Main.note("Creating call control base.");
                this.m_callControl = new CallControlBase(m_proxy, this);
            }
        }

        /// <summary>
        /// Reads the current interaction's direction attribute and returns true only when it equals
        /// exactly "O". A null session, an interaction ID of 0 or any exception gives false.
        /// </summary>
        private bool CurrentCallIsOutgoing()
        {
            using (TraceTopics.CRM_Main.scope("CallControl.CurrentCallIsOutgoing"))
            {
                bool bRet = false;

                if ( m_Session != null )
                {
                    try
                    {
                        Interaction inter = m_callControl.CurrentInteraction();
                        
                        if (inter.ID != 0)
                        {
                            string sDirection = string.Empty;
                            m_Session.QueryAttribute(inter, "Eic_CallDirection", out sDirection);
                            bRet = sDirection == "O";
                        }
                    }
                    catch (Exception ex)
                    {
                    	TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControl.CurrentCallIsOutgoing" );
                    }
                }
                else
                    TraceTopics.CRM_Main.warning("CurrentCallIsOutgoing: m_Session is null.");

                TraceTopics.CRM_Main.verbose("Return: {}", bRet);
                return bRet;
            }
        }
        
        /// <summary>
        /// Runs on a pool thread. It turns the remote ID into a query number, asks the CRM for a
        /// contact and, only if none is found, for a lead, then applies the result on the UI
        /// thread. Invoke blocks until UpdateCRMInfo returns, and UpdateCRMInfo discards the result
        /// if the caller changed in the meantime.
        /// </summary>
        void BackgroundLookupCallerID(object p_remoteID)
        {
            using (TraceTopics.CRM_Main.scope("BackgroundLookupCallerID"))
            {
                string sRemoteID = p_remoteID as string;
                if ( sRemoteID != null && sRemoteID.Length > 0 )
                {
                    TraceTopics.CRM_Main.note("p_remoteID='{}'", p_remoteID);
                
                    CRMAdapter crm = null;

                    if( GetInitializedCRMAdapter(out crm) )
                    {
                        // after getting the raw tn, we need to query the crm
                        // server to check for the existance of a remote entity
                        try
                        {
                        // A remote ID that yields no raw number skips the CRM queries entirely,
                        // leaving the buttons as OnUpdateCallerID cleared them.
                        string sRTN = Helpers.GetRawTN(sRemoteID);
                        if( sRTN != null && sRTN.Length > 0 )
                        {
                            string sQueryNbr = Helpers.GetQueryTN(sRTN);
                            string sContactID = crm.GetContactIDByPhoneNbr(sQueryNbr);
                            string sLeadID = string.Empty;

                            // A found contact skips the lead query, so at most one of the two IDs
                            // is non-empty at this point.
                            if (sContactID == null || sContactID.Length == 0)
                                sLeadID = crm.GetLeadIDByPhoneNbr(sQueryNbr);

                            if ( this.InvokeRequired )
                            {
                                TraceTopics.CRM_Main.note("Invoking call to UpdateCRMInfo onto UI thread.");
                                Invoke_UpdateCRMInfo dlgt = new Invoke_UpdateCRMInfo(this.UpdateCRMInfo);
                                this.Invoke(dlgt, new object[] { sRemoteID, sContactID, sLeadID });
                            }
                            else
                            {
                                this.UpdateCRMInfo(sRemoteID, sContactID, sLeadID);
                            }
                        }
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.CRM_Main.exception(ex, "Exception caught in CallControl.BackgroundLookupCallerID");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies CRM IDs only if they belong to the current caller, turning nulls into empty
        /// strings and trimming both. Both buttons are enabled when either ID is set, and the show
        /// button's label uses the lead text when a lead ID exists and the contact text otherwise.
        /// For example, contact " " and lead "L1" give an empty contact, lead "L1", enabled buttons
        /// and the lead label. It changes controls, so every caller reaches it on the UI thread.
        /// </summary>
        private void UpdateCRMInfo( string p_remoteID, string p_contactID, string p_leadID )
        {
            using (TraceTopics.CRM_Main.scope("CallControl.UpdateCRMInfo"))
            {
                // Check to see if the remote ID has changed.  If it has we don't want to set
                // the CRM info since it's not correct anymore.
                if (p_remoteID == m_curRemoteID)
                {
                    TraceTopics.CRM_Main.note("Updating CRM info for remote ID of '{}'", m_curRemoteID);
                    m_curCRMcontactID = (p_contactID ?? string.Empty).Trim();
                    m_curCRMleadID = (p_leadID ?? string.Empty).Trim();

                    bool bEnable = m_curCRMcontactID.Length > 0 || m_curCRMleadID.Length > 0;
                    _btnNewCRMActivity.Enabled = _btnShowContactLead.Enabled = bEnable;

                    _btnShowContactLead.Text = CAppContext.AppContext.GetString(m_curCRMleadID.Length > 0 ? "IDS_LABEL_SHOWLEAD" : "IDS_LABEL_SHOWCONTACT");
                }
                else
                    TraceTopics.CRM_Main.note("Not updating since current remote ID of '{}' doesn't equal the remote ID passed in of '{}'",
                        m_curRemoteID,
                        p_remoteID);
            }
        }

        /// <summary>
        /// Re-posts itself to the UI thread with BeginInvoke when needed, then stores the flag in
        /// m_bLicenseOK; no buttons are changed here.
        /// </summary>
        private void EnableLicensedFeatures( bool p_bEnable )
        {
            if ( this.InvokeRequired )
            {
                TraceTopics.CRM_Main.status("EnableLicensedFeatures (invoke)");
                EnableLicensedFeaturesDelegate dlgt = new EnableLicensedFeaturesDelegate(EnableLicensedFeatures);
                BeginInvoke(dlgt, new object[] { p_bEnable });
            }
            else
            {
                using (TraceTopics.CRM_Main.scope("EnableLicensedFeatures"))
                {
                    TraceTopics.CRM_Main.status("Enable={}", p_bEnable);
                    m_bLicenseOK = p_bEnable;
                }
            }
        }

        
        /// <summary>
        /// Runs during COM registration. It registers the band under its display title, with the
        /// resource DLL that sits beside this assembly; the final 100 is passed through to
        /// RegisterBand.
        /// </summary>
        [ComRegisterFunction()]
        public static void Register( Type BandType)
        {
            if (BandType != null)
            {                
                String resourceFile = "PELMEDEX.Integrations.MSCRMClient.ResourcesU.dll";

                DeskBand.RegisterBand(BandType,
                    "Interaction Client Microsoft CRM Toolbar",
                    Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), resourceFile),
                    100);
            }
        }

        /// <summary>
        /// Runs during COM unregistration; like Register, it ignores a null type.
        /// </summary>
        [ComUnregisterFunction()]
        public static void Unregister( Type BandType )
        {
            if ( BandType != null)
            {
                DeskBand.UnregisterBand(BandType);
            }
        }

        /// <summary>
        /// Called when the Window was closed down by Explorer.
        /// </summary>
        public override void CloseDW(uint dwReserved)
        {
            // Releases the call-control base when the host closes the band, before the base class
            // handles the close. The null check keeps this method and Dispose from disposing it
            // twice.
            if (m_callControl != null)
            {
                m_callControl.Dispose();
                m_callControl = null;
            }

            base.CloseDW(dwReserved);
        }
        
        /// <summary>
        /// Runs once, before any instance exists, and hooks assembly resolution for the whole
        /// AppDomain, so loads that fail normal probing go to RemoteAssemblyResolver.
        /// </summary>
        static CallControl()
        {
            // If the remoting doesn't return control to namespace's static constructor
            // there is a chance we could cause a deadlock here.  This is another reason
            // for the timer logic in the constructor above.  
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(RemoteAssemblyResolver.ResolveAssemblyHandler);
        }
 
        /// <summary>
        /// Creates a phone activity for the stored contact, or for the lead when no contact ID is
        /// set, and marks it outgoing according to the current call's direction. It passes 2 for a
        /// contact and 4 for a lead, then opens the activity if a non-empty activity ID comes back.
        /// </summary>
        private void _btnNewCRMActivity_Click(object sender, EventArgs e)
        {
            using (TraceTopics.CRM_Main.scope("CallControl._btnNewCRMActivity_Click"))
            {
                CRMAdapter crm = null;
                if ( GetInitializedCRMAdapter(out crm) )
                {
                    TraceTopics.CRM_Main.note("CRMAdapter initialization succeeded.");

                    bool bOutgoing = this.CurrentCallIsOutgoing();
                    string aid = string.Empty;
                    if (m_curCRMcontactID.Length > 0)
                    {
                        TraceTopics.CRM_Main.note("Creating phone activity for contact '{}'", m_curCRMcontactID);
                        aid = crm.CreatePhoneActivity( m_curRemoteID, m_curCRMcontactID, 2, bOutgoing );
                    }
                    else if (m_curCRMleadID.Length > 0)
                    {
                        TraceTopics.CRM_Main.note("Creating phone activity for lead '{}'", m_curCRMleadID);
                        aid = crm.CreatePhoneActivity( m_curRemoteID, m_curCRMleadID, 4, bOutgoing );
                    }
                    else
                        TraceTopics.CRM_Main.note("Both the contact ID and lead ID were either blank or null.  No activity to create.");

                    if (aid != null && aid.Length > 0)
                        crm.PopActivity(aid);
                }
            }
        }

        /// <summary>
        /// Opens the stored contact, or the lead when no contact ID is set. Nothing happens when
        /// both IDs are empty or no adapter is available.
        /// </summary>
        private void _btnShowContactLead_Click(object sender, EventArgs e)
        {
            using (TraceTopics.CRM_Main.scope("CallControl._btnShowContactLead_Click"))
            {
                CRMAdapter crm = null;
                if ( GetInitializedCRMAdapter(out crm) )
                {
                    if (m_curCRMcontactID.Length > 0)
                    {
                        TraceTopics.CRM_Main.note("Popping contact with ID '{}'", m_curCRMcontactID);
                        crm.PopContact(m_curCRMcontactID);
                    }
                    else if (m_curCRMleadID.Length > 0)
                    {
                        TraceTopics.CRM_Main.note("Popping lead with ID '{}'", m_curCRMleadID);
                        crm.PopLead(m_curCRMleadID);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the shared adapter from Wallet.Instance and returns true whenever it is non-null.
        /// That includes the case where the adapter was read and the version trace then threw,
        /// which is only logged.
        /// </summary>
        private bool GetInitializedCRMAdapter( out CRMAdapter crm )
        {
            crm = null;

            using (TraceTopics.CRM_Main.scope("CallControl.GetInitializedCRMAdapter"))
            {
                try
                {
                    TraceTopics.CRM_Main.note("Getting reference to existing CRMAdapater");
                    crm = Wallet.Instance.crmAdapter;
                    TraceTopics.CRM_Main.note("Adapter for CRM : {}", Wallet.Instance.crmVer.ToString());
                }
                catch (Exception ex)
                {
                	TraceTopics.CRM_Main.exception( ex, "Exception caught in CallControl.GetInitializedCRMAdapter" );
                }

                return ( crm != null );
            }
        }

        /// <summary>
        /// Hands m_callControl to the CRM configuration to refresh the server settings, and uses
        /// the boolean it returns to enable the info button. An exception leaves the button's state
        /// unchanged.
        /// </summary>
        public void ConnectionStateChanged()
        {
            using (TraceTopics.CRM_Main.scope("CallControl.ConnectionStateChanged"))
            {
                try
                {
                    TraceTopics.CRM_Main.status("Updating the CRM server settings.");
                    bool bEnable = CAppContext.AppContext.CRMConfig.SetCRMInfoFromCallControlBase(this.m_callControl);
                    TraceTopics.CRM_Main.status("Setting the enabled state of the CRM information button to {}", bEnable);
                    _btnInfo.Enabled = bEnable;
                }
                catch (Exception ex)
                {
                    TraceTopics.CRM_Main.exception(ex, "Exception caught in CallControl.ConnectionStateChanged");
                }
            }         
        }

        /// <summary>
        /// Shows CRM server details. With Ctrl held it shows server name, virtual directory and
        /// phone regex; otherwise it shows name and directory, or a no-info message when both are
        /// null or empty.
        /// </summary>
        private void _btnInfo_Click(object sender, EventArgs e)
        {
            try
            {
                // ModifierKeys must equal Control exactly, so Ctrl held together with Shift or Alt
                // shows the basic message.
                string sMessage;

                // Ctrl-Clicking this brings up the advanced version of this dialog.  Yes, it's
                // sort of hoken but this isn't exactly something we want advertising and there
                // will only be sales engineers and techheads using it.
                if (Control.ModifierKeys == Keys.Control)
                {
                    sMessage = String.Format(
                        Properties.Strings.CRM_SERVER_INFO_ADVANCED,
                        CAppContext.AppContext.CRMConfig.CRMServerName,
                        CAppContext.AppContext.CRMConfig.CRMVirtualDirectory,
                        CAppContext.AppContext.CRMConfig.PhoneRegex);
                }
                else
                {
                    string name = CAppContext.AppContext.CRMConfig.CRMServerName;
                    string vd = CAppContext.AppContext.CRMConfig.CRMVirtualDirectory;

                    if ((name == null || name.Length == 0) && (vd == null || vd.Length == 0))
                        sMessage = Properties.Strings.NO_CRM_SERVER_INFO_AVAILABLE_3_0;
                    else
                        sMessage = String.Format(
                            Properties.Strings.CRM_SERVER_INFO_BASIC,
                            name,
                            vd);
                }

                PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(
                    sMessage,
                    Properties.Strings.MESSAGE_BOX_TITLE);
            }
            catch (Exception ex)
            {
                TraceTopics.CRM_Main.exception( ex, "Exception caught trying to display MS CRM server information." );
            }
        }

        protected override bool ShouldClickBecauseMouseIsOverItem(ToolStripItem tsi)
        {
            // Let the tool strip get the focus.
            return false;
        }

        /// <summary>
        /// Moves focus to the toolstrip when the pointer enters any of the three buttons; off the
        /// UI thread it re-runs itself with a synchronous Invoke.
        /// </summary>
        private void _button_MouseEnter(object sender, EventArgs e)
        {
            if( this.InvokeRequired )
                this.Invoke( new EventHandler( this._button_MouseEnter ), sender, e );
            else
            {
                TraceTopics.CRM_Main.note_at_level( 100, "Got a mouse enter event.  Setting the focus on the toolstrip." );
                this.crmToolstrip.Focus();
            }
        }

        /// <summary>
        /// The three explicit IPersistStream members here forward to the base class
        /// implementations.
        /// </summary>
        void PELMEDEX.Integrations.Windows.Base.IPersistStream.GetClassID(ref Guid pClassID)
        {
            base.GetClassID(ref pClassID);
        }

        void PELMEDEX.Integrations.Windows.Base.IPersistStream.IsDirty()
        {
            base.IsDirty();
        }

        void PELMEDEX.Integrations.Windows.Base.IPersistStream.GetSizeMax(ref ulong pcbSize)
        {
            base.GetSizeMax(ref pcbSize);
        }
    }
}
