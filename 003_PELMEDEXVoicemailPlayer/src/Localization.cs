/*
 * Supplies localized strings and key bindings from the assembly's
 * "PELMEDEX.Voicemail.Player.Strings" resources, using a UI culture built from the configured
 * language. The first read of UICulture calls ConfigurationManager.LoadSettings, and even if
 * loading throws and is logged, it still rebuilds the culture from whatever Settings.Language then
 * holds.
 */
using System;
using System.Globalization;
using System.Resources;

namespace PELMEDEX.Voicemail.Player
{
    class Localization
    {
		private Localization()
		{
			m_Resman = new ResourceManager("PELMEDEX.Voicemail.Player.Strings", GetType().Assembly);
		}

		static Localization m_Instance = new Localization();
		ResourceManager m_Resman;

		public static CultureInfo UICulture
		{
			get 
			{ 
				//If you haven't updated the Settings yet, you need to do it now.
				if (!hasUpdatedSettings)
				{
					try
					{
						ConfigurationManager.LoadSettings();
					}
					catch (Exception ex)
					{
						TraceTopics.VoicemailPlayer.exception(ex);
					}
				
					m_CurrentCulture = new CultureInfo(ConfigurationManager.Settings.Language);
					hasUpdatedSettings = true;
				}
				
				return m_CurrentCulture; 
			}
			set	{ m_CurrentCulture = value; }
		}

		public static CultureInfo Culture
		{
			get { return System.Threading.Thread.CurrentThread.CurrentCulture; }
		}

		public static string LoadString(string resourceId)
		{
			string strString;
			strString = m_Instance.m_Resman.GetString(resourceId, UICulture);
			return strString;
		}

        public static System.Windows.Forms.Keys LoadKeys(string resourceId)
        {
            return PELMEDEX.Client.Common.UI.KeysParser.Parse(LoadString(resourceId));
        }

		static bool hasUpdatedSettings = false;
		/// <summary>
		/// Built from Settings before any LoadSettings call; the first UICulture read replaces it
		/// with a culture built after loading.
		/// </summary>
		static CultureInfo m_CurrentCulture = new CultureInfo(ConfigurationManager.Settings.Language);
    }
}
