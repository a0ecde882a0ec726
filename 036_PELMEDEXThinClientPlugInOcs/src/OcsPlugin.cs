/*
 * Holds the static Communicator and the integration flag that the config plugin, page factory and
 * dock page read; both setters are internal.
 */
using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	public static class OcsPlugin
	{
		static Communicator m_Communicator;
		static bool m_IsOCSIntegrationEnabled;

		public static Communicator Communicator
		{
			get
			{
				return m_Communicator;
			}
			internal set
			{
				m_Communicator = value;
			}
		}

		public static bool IsOCSIntegrationEnabled
		{
			get
			{
				return m_IsOCSIntegrationEnabled;
			}
			internal set
			{
				m_IsOCSIntegrationEnabled = value;
			}
		}
	}
}
