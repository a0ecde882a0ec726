/*
 * Pairs an activity text with a locale identifier. ActivityCulture turns the identifier into a
 * CultureInfo on first use and caches it. It falls back to the current culture when the identifier
 * is not a known culture.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
	[DebuggerDisplay("LCID = {LocaleId}, Text = {Text}")]
	internal class OcsActivity
	{
		private CultureInfo m_ActivityCulture;
		private int m_LocaleId;
		private string m_Text;

		public OcsActivity(int localeId, string text) {
			m_LocaleId = localeId;
			m_Text = text;
		}

		public CultureInfo ActivityCulture {
			get {
				if (m_ActivityCulture == null) {
					try {
						m_ActivityCulture = CultureInfo.GetCultureInfo(LocaleId);
					} catch (Exception) {
						m_ActivityCulture = CultureInfo.CurrentCulture;
					}
				}

				return m_ActivityCulture;
			}
		}

		public int LocaleId {
			get { return m_LocaleId; }
		}

		public string Text {
			get { return m_Text; }
		}
	}
}
