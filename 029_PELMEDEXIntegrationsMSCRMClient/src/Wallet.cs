/*
 * Keeps one shared Wallet that chooses and holds the CRM adapter matching the server's CRM
 * version. SetupAdapter builds the server base URL from the CRM configuration and takes the
 * version from that configuration. When no version is configured, it probes two page URLs over
 * HTTP through CheckURL, then creates the matching adapter. The crmAdapter and crmVer getters run
 * SetupAdapter lazily while no adapter exists, and both setters ignore null, so once set the
 * adapter is only ever replaced.
 */
using System;
using System.IO;
using System.Net;

namespace PELMEDEX.Integrations.MSCRMClient
{
    public sealed class Wallet
    {
        private string _baseURL = string.Empty;
        /// <summary>
        /// Created eagerly; SetupAdapter writes through Instance, which is this same object.
        /// </summary>
        private static Wallet _instance = new Wallet();
        
        private CRMAdapter _crmAdapter = null;

        #region CRM Version/Server data detection

        public bool SetupAdapter()
        {
			using (TraceTopics.CRM_Main.scope("CRMCallbarStartup.SetupAdapter"))
			{
				TraceTopics.CRM_Main.status("Getting configuration information");
				// Reset first so a failure while building the URL leaves it empty rather than
				// holding a value from an earlier run.
				Wallet.Instance.baseURL = string.Empty;
				try
				{
					string serverURL = string.Empty;
					if (string.IsNullOrEmpty(CAppContext.AppContext.CRMConfig.AddedServerURL))
					{
						serverURL = CAppContext.AppContext.CRMConfig.CRMServerName;
					}
					else
					{
						serverURL = string.Format("{0}{1}", CAppContext.AppContext.CRMConfig.CRMServerName, CAppContext.AppContext.CRMConfig.AddedServerURL);
					}
					Wallet.Instance.baseURL = string.Format("http://{0}/{1}/", serverURL, CAppContext.AppContext.CRMConfig.CRMVirtualDirectory);
					TraceTopics.CRM_Adapter.note("CRMAdapter baseURL = '{}'", Wallet.Instance.baseURL);
				}
				catch (Exception ex)
				{
					TraceTopics.CRM_Adapter.exception(ex, "Exception caught in CRMCallbarStartup.SetupAdapter");
				}

				CRMVersion ver = CRMVersion.UNDEFINED;

				// Detection runs only when the configured version is unset or marked as a
				// detection error; any other configured version is used as is, and the method then
				// returns true.
				if (CAppContext.AppContext.CRMConfig.CRM_Version == CRMVersion.UNDEFINED || CAppContext.AppContext.CRMConfig.CRM_Version == CRMVersion.DETECTIONERROR)
				{
					TraceTopics.CRM_Main.status("Detecting CRM Version, as one was not found in the '{}' server parameter", "CRM Version");
					
					string v40url = Wallet.Instance.baseURL + "CRMAccount.srf";
					string v20url = Wallet.Instance.baseURL + "CRMActivity.srf";

					TraceTopics.CRM_Adapter.note("Attempting to detect CRM version by looking for '{}' first. 404 would indicate a 4.0 server.", v40url);

					try
					{
						// A 404 on the first page means 4.0. Otherwise the second page decides:
						// 404, SeeOther or 401 give 3.0, and any other code gives 1.2. An
						// unreachable server yields SeeOther twice and ends as 3.0.
						HttpStatusCode statCode = CheckURL(v40url);
						if (statCode == HttpStatusCode.NotFound)
							ver = CRMVersion.CRMv40;
						else
						{
                            if (statCode == HttpStatusCode.Unauthorized)
                            {
                                TraceTopics.CRM_Adapter.error("We were unauthorized trying to connect to '{}' - this looks to be a configuration error, but we'll continue on with detection for now.", v40url);
                            }
							TraceTopics.CRM_Adapter.note("URL '{}' was located.  Now checking if URL '{}' exists.  If it does, then we have a 1.2 version", v20url);

							statCode = CheckURL(v20url);
							TraceTopics.CRM_Adapter.note("Checkcode is '{}'.", statCode.ToString());
							if (statCode == HttpStatusCode.NotFound || statCode == HttpStatusCode.SeeOther)
							{
								TraceTopics.CRM_Adapter.note("URL '{}' was not found.  Setting version to 3.0.", v20url);
								ver = CRMVersion.CRMv30;
							}
							else if (statCode == HttpStatusCode.Unauthorized)
							{
								TraceTopics.CRM_Adapter.error("We were unauthorized trying to connect to '{}' - this looks to be a configuration error, but it may still be there.", v40url);
								ver = CRMVersion.CRMv30;
							}
							else
							{
								TraceTopics.CRM_Adapter.note("URL '{}' was located.  Setting version to 3.0.", v20url);
								ver = CRMVersion.CRMv12;
							}
						}
					}
					catch (Exception ex)
					{
						// An exception escaping the probes (CheckURL catches only WebException)
						// leaves ver UNDEFINED, which selects the 3.0 default and makes the method
						// return false.
						TraceTopics.CRM_Adapter.error("Caught unexpected exception : '{}'", ex.Message);
					}
				}
				else
				{
					ver = CAppContext.AppContext.CRMConfig.CRM_Version;
				}
				TraceTopics.CRM_Main.status("CRM Version set to '{}'", ver.ToString());
				switch (ver)
				{
					case CRMVersion.CRMv12:
						Wallet.Instance.crmAdapter = new CRMAdapter_v12();
						break;
					case CRMVersion.CRMv30:
						Wallet.Instance.crmAdapter = new CRMAdapter_v30();
						break;
					case CRMVersion.CRMv40:
						Wallet.Instance.crmAdapter = new CRMAdapter_v40();
						break;
					default:
						TraceTopics.CRM_Main.error(
							"Could not determine the CRM version. Defaulting to 3.0.");
						Wallet.Instance.crmAdapter = new CRMAdapter_v30();
						break;
				}
				return (
					   (ver != CRMVersion.DETECTIONERROR) &&
					   (ver != CRMVersion.UNDEFINED)
					   );
			}
        }

        private HttpStatusCode CheckURL(string sURL)
        {
            // Stays SeeOther when no HTTP response is obtained, for example on a connection
            // failure.
            HttpStatusCode retcode = HttpStatusCode.SeeOther;
            
            try
            {
                HttpWebRequest rq = (HttpWebRequest)HttpWebRequest.Create(sURL);
				rq.KeepAlive = false;
                rq.Credentials = CredentialCache.DefaultCredentials;

                HttpWebResponse resp = (HttpWebResponse)rq.GetResponse();
                
                TraceTopics.CRM_Adapter.status("Response code on check of '{}' was '{} : {}'", sURL, resp.StatusCode.ToString(), resp.StatusDescription);
                retcode = resp.StatusCode;
                resp.Close();
            }
            catch (WebException ex)
            {
                // HttpWebRequest reports 4xx and 5xx answers as a ProtocolError WebException, so
                // the code is read from the attached response; this is how 404 and 401 reach
                // SetupAdapter.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    HttpWebResponse resp = (HttpWebResponse)ex.Response;
                    
                    TraceTopics.CRM_Adapter.status("Response code on check of '{}' was '{} : {}'", sURL, resp.StatusCode.ToString(), resp.StatusDescription);
                    retcode = resp.StatusCode;
                }
                else if (ex.Response != null)
                {
                    HttpWebResponse resp = (HttpWebResponse)ex.Response;

                    TraceTopics.CRM_Adapter.status("Response code on check of '{}' was '{} : {}'", sURL, resp.StatusCode.ToString(), resp.StatusDescription);
                    retcode = resp.StatusCode;
                }
            }

            return retcode;
        }
        
        #endregion

        public static Wallet Instance
        {
            get { return _instance; }
        }

        public CRMVersion crmVer
        {
            get 
            {
                if (_crmAdapter != null)
                    return _crmAdapter.crmVersion;
                else
                {
                    // On false the adapter set by SetupAdapter is still kept, so later reads
                    // return that adapter's version instead of UNDEFINED.
                    if (SetupAdapter())
                        return _crmAdapter.crmVersion;
                    else
                        return CRMVersion.UNDEFINED;
                }
            }
        }

        public string baseURL
        {
            get { return _baseURL; }
            set
            {
                if (value != null)
                    _baseURL = value;
            }
        }

        public CRMAdapter crmAdapter
        {
            get {
				// The first read may trigger HTTP probes; afterwards the stored adapter is
				// returned without detection.
				if (_crmAdapter == null)
					SetupAdapter();
				return _crmAdapter;
			}
            set
            {
                if (value != null)
                    _crmAdapter = value;
            }
        }
    }
}
