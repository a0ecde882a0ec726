/*
 * Supplies NTLM logon parameters through an SSPI client whose credentials are acquired in the
 * constructor. One SetParameters overload builds the opening token, and the overload that takes a
 * server challenge builds the response token. Each token is hex-encoded, cached for later calls
 * and written with the user name into the caller's dictionary.
 */
using System;
using System.Security.Principal;
using System.Collections;
using Interop.Sspi;

namespace PELMEDEX.ThinClient.ClientLib
{
	public class WindowsAuthParameters : PELMEDEX.ThinClient.IAuthParameters
    {
        public IAuthParameters Clone()
        {
            // The copy gets its own SSPI client and fresh credentials, and it starts with no
            // cached tokens.
            return new WindowsAuthParameters(this.Username);
        }

        /// <summary>
        /// Used to specify Windows NT authentication through Windows authentication. 
        /// </summary>
        public bool SetParameters(IDictionary p_Params)
        {
            // if do not have a cached token, create one.
            if (m_SavedStep1 == null)
            {
                using (SspiData buffer = m_SspiClient.PrepareOutboundPackage(null))
                {
                    m_SavedStep1 = buffer.GetHexString();
                }
            }
            // The key is nt-userid rather than userid, so SessionFactory.CreateSession, which
            // checks for userid, connects with Windows authentication settings.
            p_Params["nt-userid"] = Username;
            p_Params["passwd"] = m_SavedStep1;
            return true;
        }

        public bool SetParameters(IDictionary p_Params, string p_Challenge)
        {
            // if do not have a cached token, create one.
            if (m_SavedStep2 == null)
            {
                // The challenge is read only on the first call; later calls return the cached
                // response even if p_Challenge differs.
                using (SspiData data = new SspiData(p_Challenge))
                {
                    using (SspiData buffer = m_SspiClient.PrepareOutboundPackage(data))
                    {
                        m_SavedStep2 = buffer.GetHexString();
                    }
                }
            }

            p_Params["nt-userid"] = Username;
            p_Params["passwd"] = m_SavedStep2;
            return true;
        }

        /// <summary>
		/// Username.
		/// </summary>
		public string Username;

		private SspiClient m_SspiClient;
        private string m_SavedStep1 = null;
        private string m_SavedStep2 = null;


		/// <summary>
		/// A null user name throws ArgumentNullException before any SSPI credentials are acquired.
		/// </summary>
		public WindowsAuthParameters(string p_Username)
		{
			if (p_Username == null)
			{
				throw new System.ArgumentNullException("p_Username");
			}
		
            Username = p_Username;
            m_SspiClient = new SspiClient("NTLM");
            m_SspiClient.AcquireCredentials();
		}

		/// <summary>
		/// Overridden ToString method.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return String.Format("[{0}:UserName={1}", GetType().FullName, Username);
		}
	}
}
