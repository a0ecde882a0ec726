using System;
using System.Text;
using Microsoft.Win32;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	/// <summary>
	/// Watches one registry key and raises RegChanged (on a timer thread) when one of its values is added,
	/// removed or changed. A key that does not exist is watched until it appears.
	/// </summary>
	internal class RegistryMonitor
	{
		private const int POLL_MS = 1000;
		private readonly RegistryHive m_hive;
		private readonly string m_subKey;
		private System.Threading.Timer m_timer;
		private string m_lastSnapshot;

		public event EventHandler RegChanged;

		public RegistryMonitor(RegistryKey Key)
		{
			if (Key != null)
			{
				string name = Key.Name;
				int slash = name.IndexOf('\\');
				m_hive = name.StartsWith("HKEY_CURRENT_USER") ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
				m_subKey = slash < 0 ? "" : name.Substring(slash + 1);
				Key.Close();
			}
		}

		/// <summary>Starts watching from the key's current values.</summary>
		public void Start()
		{
			if (m_subKey == null)
			{
				TraceTopics.OutlookInteractionClient.note("RegistryMonitor: no key to watch.");
				return;
			}
			m_lastSnapshot = Snapshot();
			m_timer = new System.Threading.Timer(Poll, null, POLL_MS, POLL_MS);
		}

		public void Stop()
		{
			if (m_timer != null)
			{
				m_timer.Dispose();
				m_timer = null;
			}
		}

		private void Poll(object state)
		{
			string now = Snapshot();
			if (now != m_lastSnapshot)
			{
				m_lastSnapshot = now;
				if (RegChanged != null)
				{
					RegChanged(this, EventArgs.Empty);
				}
			}
		}

		private string Snapshot()
		{
			StringBuilder sb = new StringBuilder();
			using (RegistryKey baseKey = RegistryKey.OpenBaseKey(m_hive, RegistryView.Default))
			using (RegistryKey key = baseKey.OpenSubKey(m_subKey))
			{
				if (key != null)
				{
					foreach (string v in key.GetValueNames())
					{
						sb.Append(v).Append('=').Append(key.GetValue(v)).Append(';');
					}
				}
			}
			return sb.ToString();
		}
	}
}
