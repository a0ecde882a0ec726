using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Text.RegularExpressions;

namespace PELMEDEX.Integrations.MSCRMClient
{
	/// <summary>
	/// We need some global context in our plugin.
	/// </summary>
	public class CAppContext
	{
        /// <summary>Main context.</summary>
		private static CAppContext s_AppContext;

		/// <summary>Locale settings.</summary>
		private ResourceManager m_resources;
		/// <summary>Our CRM config.</summary>
		private CRMConfig m_CRMConfig;
		/// <summary>Dailing pattern.</summary>
		private Regex m_PhoneRegex;
		
        /// <summary>Ctor.</summary>
		private CAppContext()
		{
			using ( TraceTopics.CRM_Main.scope("CAppContext ctor") )
			{
				// The base name must match the embedded resource name in this assembly, or lookups
				// fail with MissingManifestResourceException.
				m_resources = new ResourceManager("PELMEDEX.Integrations.MSCRMClient.MainResources", this.GetType().Assembly);
				m_CRMConfig = new CRMConfig();
			}//eo trace scope
		}//eo Ctor

        /// <summary>For locking.</summary>
        private static object s_syncObject = "Locker";
		/// <summary>
		/// Instance of a context.
		/// </summary>
		public static CAppContext AppContext
		{
			get
			{
				// The check and the creation share one lock, so two threads asking at once cannot
				// each build a context; every caller gets the same instance.
				lock ( s_syncObject )
				{
					if ( s_AppContext == null )
					{
						s_AppContext = new CAppContext();
					}//eo set up a new context
				}//eo locked region
				return s_AppContext;
			}//eo property getter
		}//eo property AppContext

		/// <summary>
		/// Our locale settings.
		/// </summary>
		public ResourceManager ResourceMgr
		{
			get
			{
				// Uses the same lock object as the instance getter, so all lazy creation in this
				// class is serialized.
				lock ( s_syncObject )
				{
					if ( m_resources == null )
					{
						m_resources = new ResourceManager("PELMEDEX.Integrations.MSCRMClient.MainResources", this.GetType().Assembly);
					}
				}//eo locked region
				return m_resources;
			}
		}//eo property

		/// <summary>
		/// Get a string ressource.
		/// </summary>
		/// <param name="p_strID">ID.</param>
		public string GetString(string p_strID)
		{
			// Returns null when the ID is absent from both the current UI culture and the neutral
			// resources.
			return ResourceMgr.GetString(p_strID);
		}//eo GetString

		/// <summary>
		/// CRM config.
		/// </summary>
		public CRMConfig CRMConfig
		{
			get
			{
				lock ( s_syncObject )
				{
					// Rebuilt only if the field was never set; the constructor normally fills it
					// already.
					if ( m_CRMConfig == null )
					{
						m_CRMConfig = new CRMConfig();
					}//eo config not init
				}//eo synced
				return m_CRMConfig;
			}
		}

		/// <summary>
		/// The pattern for parsing phone numbers.
		/// </summary>
		public Regex PhoneRegex
		{
			get { return m_PhoneRegex; }
		}
	
	}//eo CAppContext

}//eo namespace
