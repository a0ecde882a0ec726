namespace PELMEDEX.Integrations.MSCRMClient
{
    /// <summary>
    /// Enumeration of supported CRM versions supported by this adapter
    /// </summary>
    public enum CRMVersion
    {
        /// <summary>
        /// Undefined CRM version
        /// </summary>
        UNDEFINED = 0, CRMv12 = 12, CRMv30 = 30, CRMv40 = 40, DETECTIONERROR = -1
    }    

    /// <summary>
    /// Base abstract class that defines the command interface for the adapter classes
    /// </summary>
    public abstract class CRMAdapter
    {
        /// <summary>
        /// Every Pop method launches this executable directly rather than the user's default
        /// browser, despite the summaries below.
        /// </summary>
        public const string BROWSER_EXECUTABLE_NAME = "iexplore.exe";
        
        /// <summary>
        /// Returns XML for all the contacts which have a specified phone number
        /// </summary>
        /// <param name="p_phoneNbr">Phone number as string</param>
        /// <param name="p_astrColumns">XML column names to return</param>
        /// <returns>XML results as string</returns>
        public abstract string QueryContactsByPhoneNbr(string p_phoneNbr, string[] p_astrColumns);

        /// <summary>
        /// Returns first contact ID for the specfied phone number
        /// </summary>
        /// <param name="p_phoneNbr">Phone number as string</param>
        /// <returns>CRM ID as string</returns>
        public abstract string GetContactIDByPhoneNbr(string p_phoneNbr);

        /// <summary>
        /// Returns first lead ID for the specfied phone number
        /// </summary>
        /// <param name="p_phoneNbr">Phone number as string</param>
        /// <returns>CRM ID as string</returns>
        public abstract string GetLeadIDByPhoneNbr(string p_phoneNbr);

        /// <summary>
        /// Creates a <c>PhoneCall</c> activity using supplied data
        /// </summary>
        /// <param name="p_phoneNbr">Remote phone number</param>
        /// <param name="p_ID">Regarding object ID as string</param>
        /// <param name="p_EntityType">EntityType integer from EntityNames</param>
        /// <param name="bOutgoing">true if activity relates to an outgoing call</param>
        /// <returns>CRM ID as string</returns>
        public abstract string CreatePhoneActivity(string p_phoneNbr, string p_ID, int p_EntityType, bool bOutgoing);

        /// <summary>
        /// Displays the activity form in the user's default browser
        /// </summary>
        /// <param name="p_activityID">Activity ID as string</param>
        /// <returns>true if execution of browser succeeded</returns>
        public abstract bool PopActivity(string p_activityID);

        /// <summary>
        /// Displays the contact form in the user's default browser
        /// </summary>
        /// <param name="p_contactID">Contact ID as string</param>
        /// <returns>true if execution of browser succeeded</returns>
        public abstract bool PopContact(string p_contactID);

        /// <summary>
        /// Displays the lead form in the user's default browser
        /// </summary>
        /// <param name="p_leadID">Lead ID as string</param>
        /// <returns>true if execution of browser succeeded</returns>
        public abstract bool PopLead(string p_leadID);

        /// <summary>
        /// CRM software version
        /// </summary>
        public virtual CRMVersion crmVersion { get { return CRMVersion.UNDEFINED; } }

        /// <summary>
        /// Unused in the shown code; derived adapters build URLs from Wallet and CRMConfig instead.
        /// </summary>
        private string m_baseURL = string.Empty;
        /// <summary>
        /// Off by default, so StoreError discards messages until StoreErrors is set to true.
        /// </summary>
        private bool m_bStoreErrors = false;
        /// <summary>
        /// Accumulates messages by plain concatenation with no separator and no size limit; cleared
        /// only by ClearStoredErrors.
        /// </summary>
        private string m_strErrors = string.Empty;

        /// <summary>
        /// True if any errors are to be entered into the stored error string.
        /// </summary>
        public bool StoreErrors
        {
            get
            {
                return m_bStoreErrors;
            }
            set
            {
                m_bStoreErrors = value;
            }
        }

        /// <summary>
        /// All the store errors.
        /// </summary>
        public string StoredErrors
        {
            get
            {
                return m_strErrors;
            }
        }

        /// <summary>
        /// Clear all the stored errors.
        /// </summary>
        public void ClearStoredErrors()
        {
            m_strErrors = string.Empty;
        }

        /// <summary>
        /// If error storage is turned on, this error will be appended
        /// to the current error stack.
        /// </summary>
        /// <param name="p_strError">Error string to store.</param>
        public void StoreError(string p_strError)
        {
            // Messages passed while storage is off are dropped, not buffered for later.
            if (m_bStoreErrors)
            {
                m_strErrors += p_strError;
            }
        }

    } // CRMAdapter class
}
