/*
 * Holds the MS CRM connection settings (server, virtual directory, organization, CRM version,
 * phone number pattern and form URL templates) and fills them from server parameters.
 * SetCRMInfoFromSession reads the parameters through ConnManager, and
 * SetCRMInfoFromCallControlBase reads them through a CallControlBase. Both look up the same four
 * named parameters and blank every value unless the server name and virtual directory were both
 * found. Both then pass the result to SetCRMInfo, which splits any path off the server name, maps
 * the version string to a CRMVersion and overwrites the stored server, directory, pattern,
 * organization and version.
 */
using PELMEDEX.Integrations.Windows.Base;
using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.Desktop;
using System;

namespace PELMEDEX.Integrations.MSCRMClient
{
    [Serializable]
    public class CRMConfig
    {
        /// <summary>
        /// Names of the server parameters queried by both SetCRMInfoFrom methods; the server name
        /// and virtual directory are required for success, while the organization name and version
        /// are optional and only logged when missing.
        /// </summary>
        public const string ServerParm_CRMServerName = "MSCRMIntegrationCRMServerName";
        public const string ServerParm_CRMVirtualDir = "MSCRMIntegrationCRMVirtualDirectory";
        public const string ServerParm_CRMOrganizationName = "MSCRMOrganizationName";
        public const string ServerParm_CRMVersion = "CRM Version";

        #region Private Member Variables
        string m_CRMServerName = string.Empty;

        // for CRM 3.0 support of ASP.NET
        string m_addedServerUrl = string.Empty;

        string m_CRMVirtualDirectory = string.Empty;
        string m_CRMOrganizationName = string.Empty;
        string m_PhoneNumberRegularExpression = string.Empty;
        /// <summary>
        /// Composite format strings with two slots, {0} and {1}; these are defaults that the
        /// matching public properties can replace.
        /// </summary>
        string m_CRMActivityFormURL = "http://{0}/Activities/phone/edit.aspx?id={1}";
        string m_CRMContactFormURL = "http://{0}/SFA/conts/edit.aspx?id={1}";
        string m_CRMLeadFormURL    = "http://{0}/SFA/leads/edit.aspx?id={1}";
        string m_CRMPhoneActivitySubject = string.Empty;
        /// <summary>
        /// Stays UNDEFINED until SetCRMInfo maps a version string through its switch.
        /// </summary>
        CRMVersion m_CRMVersion = CRMVersion.UNDEFINED;
        #endregion

        #region Public Properties
        /// <summary>
        /// Plain read/write wrappers over the fields; setting CRMServerName or CRM_Version directly
        /// bypasses the path split and version mapping done in SetCRMInfo.
        /// </summary>
        public string CRMServerName
        {
            get { return m_CRMServerName; }
            set { m_CRMServerName = value; }
        }

        public string CRMVirtualDirectory
        {
            get { return m_CRMVirtualDirectory; }
            set { m_CRMVirtualDirectory = value; }
        }
        public string CRMOrganizationName
        {
            get { return m_CRMOrganizationName; }
            set { m_CRMOrganizationName = value; }
        }

        public string CRMActivityFormURL
        {
            get { return m_CRMActivityFormURL; }
            set { m_CRMActivityFormURL = value; }
        }

        public string AddedServerURL
        {
            get { return m_addedServerUrl; }
            set { m_addedServerUrl = value; }
        }

        public string CRMContactFormURL
        {
            get { return m_CRMContactFormURL; }
            set { m_CRMContactFormURL = value; }
        }

        public string CRMLeadFormURL
        {
            get { return m_CRMLeadFormURL; }
            set { m_CRMLeadFormURL = value; }
        }

        public string CRMPhoneActivitySubject
        {
            get { return m_CRMPhoneActivitySubject; }
            set { m_CRMPhoneActivitySubject = value; }
        }

        public string PhoneRegex
        {
            get { return m_PhoneNumberRegularExpression; }
            set { m_PhoneNumberRegularExpression = value; }
        }

        public CRMVersion CRM_Version
        {
            get { return m_CRMVersion; }
            set { m_CRMVersion = value; }
        }
        #endregion


        /// <summary>
        /// Stores the given values in the properties. Server must not be null, because Contains is
        /// called on it before any check. Both SetCRMInfoFrom methods call this with all five
        /// values blanked when the required parameters are missing, which resets the server,
        /// directory, pattern, organization and version rather than keeping earlier values.
        /// </summary>
        public void SetCRMInfo(string Server, string VirtualDirectory, string PhoneNumberRecognizerExpression, String sCRMVersion, String OrganizationName)
        {
            using (ScopeTrace trace = TraceTopics.CRM_Main.scope("CRMConfig.SetCRMInfo"))
            {
                TraceTopics.CRM_Main.status("Setting the configured MS CRM server to '{}'", Server);
                // for CRM 3.0 /AppWeb support
                if (Server.Contains("/"))
                {
                    // Everything from the first slash on becomes the added URL and the part before
                    // it becomes the host; for example "crmhost/AppWeb" gives index 7,
                    // m_addedServerUrl "/AppWeb" and Server "crmhost". The split must happen
                    // before CRMServerName is assigned so that the property holds only the host.
                    int iTemp = Server.IndexOf("/");
                    m_addedServerUrl = Server.Substring(iTemp);
                    Server = Server.Substring(0, iTemp);
                    TraceTopics.CRM_Main.note("Server argument contains added URL. Spliting server value: Server: '{}'  Added URL: '{}", Server, m_addedServerUrl);
                }
                CRMServerName = Server;
                TraceTopics.CRM_Main.status("Setting the configured MS CRM virtual directory to '{}'", VirtualDirectory);
                CRMVirtualDirectory = VirtualDirectory;

                TraceTopics.CRM_Main.status("Setting the phone number recognizer expression to '{}'", PhoneNumberRecognizerExpression);
                PhoneRegex = PhoneNumberRecognizerExpression;

                TraceTopics.CRM_Main.status("Setting the organization name to '{}'", OrganizationName);
                CRMOrganizationName = OrganizationName;

                // Only the exact strings "1.2", "3.0" and "4.0" map to a version, and an empty
                // string maps to UNDEFINED. Anything else, such as "4" or "4.0 ", and also a null
                // string, falls to DETECTIONERROR.
                switch (sCRMVersion)
                {
                    case "1.2":
                        CRM_Version = CRMVersion.CRMv12;
                        break;

                    case "3.0":
                        CRM_Version = CRMVersion.CRMv30;
                        break;

                    case "4.0":
                        CRM_Version = CRMVersion.CRMv40;
                        break;

                    case "":
                        CRM_Version = CRMVersion.UNDEFINED;
                        break;
                    default:
                        CRM_Version = CRMVersion.DETECTIONERROR;
                        break;
                }
                TraceTopics.CRM_Main.status("Setting the MS CRM Version to '{}' from retrieved string '{}'", CRM_Version.ToString(), sCRMVersion);
            }
        }


        /// <summary>
        /// Refreshes the settings from the server parameters of the current ConnManager connection.
        /// Returns true only when both the server name and the virtual directory parameters were
        /// retrieved; a missing organization name or version is logged but does not change the
        /// result.
        /// </summary>
        public bool SetCRMInfoFromSession()
        {
            bool ret = false;
            using (ScopeTrace trace = TraceTopics.CRM_Main.scope("CRMConfig.SetCRMInfoFromSession"))
            {
                try
                {
                    string CRMServer = string.Empty;
                    string VirtualDirectory = string.Empty;
                    string PhoneNumberRecognizerExpression = string.Empty;
                    string organizationName = string.Empty;
                    string sCRMVersion = string.Empty;

                    // With no connection nothing is queried, ret stays false, and the blanking
                    // step below clears the settings.
                    if (ConnManager.Up)
                    {
                        // Grab the CRM server name for this connection
                        if (ConnManager.ServerParameters.GetServerParameter(ServerParm_CRMServerName, out CRMServer))
                        {
                            TraceTopics.CRM_Main.status("Retrieved '{}' for server parameter '{}'", CRMServer, ServerParm_CRMServerName);
                            // Grab the CRM virtual directory for this connection
                            if (ConnManager.ServerParameters.GetServerParameter(ServerParm_CRMVirtualDir, out VirtualDirectory))
                            {
                                TraceTopics.CRM_Main.status("Retrieved '{}' for server parameter '{}'", VirtualDirectory, ServerParm_CRMVirtualDir);
                                // ret becomes true as soon as both required values are in hand,
                                // before the optional lookups. The phone pattern is read from
                                // WindowsHelpersConfig only on this path, so it is blank whenever
                                // ret is false.
                                ret = true;

                                if (ConnManager.ServerParameters.GetServerParameter(ServerParm_CRMOrganizationName, out organizationName))
                                {
                                    TraceTopics.CRM_Main.status("Retrieved '{}' for server parameter '{}'", organizationName, ServerParm_CRMOrganizationName);
                                }
                                else
                                {
                                    TraceTopics.CRM_Main.error("Unable to retrieve the value for the server parameter '{}'", ServerParm_CRMOrganizationName);
                                }
                                // The version string read here is mapped by the switch in
                                // SetCRMInfo, so a value outside the known set ends as
                                // DETECTIONERROR.
                                if (ConnManager.ServerParameters.GetServerParameter(ServerParm_CRMVersion, out sCRMVersion))
                                {
                                    TraceTopics.CRM_Main.status("Retrieved '{}' for server parameter '{}'", sCRMVersion, ServerParm_CRMVersion);
                                }
                                else
                                {
                                    TraceTopics.CRM_Main.error("Unable to retrieve the value for the server parameter '{}'", ServerParm_CRMVersion);
                                }
                                
                                // Now, grab the phone number recognizer expression
                                PhoneNumberRecognizerExpression = WindowsHelpersConfig.PhoneNumberRecognizerExpression;
                            }
                            else
                            {
                                TraceTopics.CRM_Main.error("Unable to retrieve the value for the server parameter '{}'", ServerParm_CRMVirtualDir);
                            }
                        }
                        else
                        {
                            TraceTopics.CRM_Main.error("Unable to retrieve the value for the server parameter '{}'", ServerParm_CRMServerName);
                        }
                    }
                    else
                    {
                        TraceTopics.CRM_Main.status("There is no connection to the server.  Clearing CRM settings.");
                    }

                    // Set the server and virtual directory to blank if they could not be retrieved
                    if (!ret)
                    {
                        // Discards partial values, so that a server name found without its virtual
                        // directory is never stored.
                        CRMServer = string.Empty;
                        VirtualDirectory = string.Empty;

                        PhoneNumberRecognizerExpression = string.Empty;
                        organizationName = string.Empty;
                        sCRMVersion = string.Empty;
                    }

                    // Update the CRM configuration information
                    SetCRMInfo(CRMServer, VirtualDirectory, PhoneNumberRecognizerExpression, sCRMVersion, organizationName);
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, and ret keeps the value it had when
                    // the exception was thrown.
                    TraceTopics.CRM_Main.exception(ex, "Exception caught in CRMConfig.SetCRMInfoFromSession");
                }

                TraceTopics.CRM_Main.note("Returning {}", ret);
            }

            return ret;
        }

        /// <summary>
        /// Follows the same lookup and blanking sequence as SetCRMInfoFromSession, but reads the
        /// parameters through the given CallControlBase, whose GetServerParameter fills a ref
        /// argument. A null CallControl, or one that is not CurrentlyConnected, leaves ret false,
        /// which clears the settings.
        /// </summary>
        public bool SetCRMInfoFromCallControlBase(CallControlBase CallControl)
        {
            bool ret = false;

            using (ScopeTrace trace = TraceTopics.CRM_Main.scope("CRMConfig.SetCRMInfoFromCallControlBase"))
            {
                try
                {
                    string CRMServer = string.Empty;
                    string VirtualDirectory = string.Empty;
                    string PhoneNumberRecognizerExpression = string.Empty;
                    string organizationName = string.Empty;
                    string sCRMVersion = string.Empty;

                    if (CallControl != null)
                    {
                        TraceTopics.CRM_Main.verbose("CallControl is not null - look to see if we are connected");
                        // Checked before any query; when not connected, the settings are cleared
                        // rather than kept.
                        if (CallControl.CurrentlyConnected)
                        {
                            TraceTopics.CRM_Main.verbose("CallControl reports it is connected.  Querying server parameter values for MS CRM configuration information.");

                            // Grab the CRM server name for this connection
                            if (CallControl.GetServerParameter(ServerParm_CRMServerName, ref CRMServer))
                            {
                                TraceTopics.CRM_Main.status("Retrieved '{}' for server parameter '{}'", CRMServer, ServerParm_CRMServerName);

                                // Grab the CRM virtual directory for this connection
                                if (CallControl.GetServerParameter(ServerParm_CRMVirtualDir, ref VirtualDirectory))
                                {
                                    TraceTopics.CRM_Main.status("Retrieved '{}' for server parameter '{}'", VirtualDirectory, ServerParm_CRMVirtualDir);
                                    // As in the session variant, the result is true once the
                                    // server name and virtual directory are found; organization
                                    // and version lookup failures are only logged.
                                    ret = true;

                                    if (CallControl.GetServerParameter(ServerParm_CRMOrganizationName, ref organizationName))
                                    {
                                        TraceTopics.CRM_Main.status("Retrieved '{}' for server parameter '{}'", organizationName, ServerParm_CRMOrganizationName);
                                    }
                                    else
                                    {
                                        TraceTopics.CRM_Main.error("Unable to retrieve the value for the server parameter '{}'", ServerParm_CRMOrganizationName);
                                    }
                                    if (CallControl.GetServerParameter(ServerParm_CRMVersion, ref sCRMVersion))
                                    {
                                        TraceTopics.CRM_Main.status("Retrieved '{}' for server parameter '{}'", sCRMVersion, ServerParm_CRMVersion);
                                    }
                                    else
                                    {
                                        TraceTopics.CRM_Main.error("Unable to retrieve the value for the server parameter '{}'", ServerParm_CRMVersion);
                                    }

                                    // Now, grab the phone number recognizer expression
                                    PhoneNumberRecognizerExpression = WindowsHelpersConfig.PhoneNumberRecognizerExpression;
                                }
                                else
                                {
                                    TraceTopics.CRM_Main.error("Unable to retrieve the value for the server parameter '{}'", ServerParm_CRMVirtualDir);
                                }
                            }
                            else
                            {
                                TraceTopics.CRM_Main.error("Unable to retrieve the value for the server parameter '{}'", ServerParm_CRMServerName);
                            }
                        }
                        else
                        {
                            TraceTopics.CRM_Main.status("CallControl reports it is not currently connected.  Clearing CRM settings.");
                        }
                    }
                    else
                    {
                        TraceTopics.CRM_Main.warning("CallControl is null - Unable to query server parameter values for MS CRM configuration information.");
                    }

                    // Set the server and virtual directory to blank if they could not be retrieved
                    if (!ret)
                    {
                        TraceTopics.CRM_Main.status("Resetting the MSCRM server and virtual directory settings to blank since the values for these server parameters could not be obtained.");
                        // Clearing all five values means the call below resets the stored
                        // configuration instead of keeping values from an earlier connection.
                        CRMServer = string.Empty;
                        VirtualDirectory = string.Empty;
                        PhoneNumberRecognizerExpression = string.Empty;
                        organizationName = string.Empty;
                        sCRMVersion = string.Empty;
                    }

                    // Update the CRM configuration information
                    SetCRMInfo(CRMServer, VirtualDirectory, PhoneNumberRecognizerExpression, sCRMVersion, organizationName);
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, and the method returns ret as it
                    // stood when the exception was thrown.
                    TraceTopics.CRM_Main.exception(ex, "Exception caught in CallControl.ConnectionStateChanged");
                }

                TraceTopics.CRM_Main.note("Returning {}", ret);
            }

            return ret;
        }
    }
}
