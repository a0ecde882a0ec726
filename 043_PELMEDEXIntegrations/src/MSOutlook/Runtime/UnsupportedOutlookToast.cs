using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	/// <summary>
	/// Toast telling the user that this Outlook version is not supported by the add-in. It closes itself after a
	/// few seconds or when clicked.
	/// </summary>
	internal class UnsupportedOutlookToast : Form
	{
		private const int SHOW_MS = 10000;
		private readonly Label m_message;
		private readonly Timer m_closeTimer;

		public UnsupportedOutlookToast()
		{
			Text = OCRuntime.MessageBoxTitle;
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			TopMost = true;
			Size = new Size(300, 110);
			m_message = new Label();
			m_message.Dock = DockStyle.Fill;
			m_message.TextAlign = ContentAlignment.MiddleCenter;
			m_message.Text = Localization.LoadString("UNSUPPORTED_VERSION_OF_OUTLOOK");
			m_message.Click += new EventHandler(Toast_Click);
			Controls.Add(m_message);
			m_closeTimer = new Timer();
			m_closeTimer.Interval = SHOW_MS;
			m_closeTimer.Tick += new EventHandler(Toast_Click);
			m_closeTimer.Start();
		}

		/// <summary>The message shown.</summary>
		public string Message
		{
			get { return m_message.Text; }
		}

		private void Toast_Click(object sender, EventArgs e)
		{
			m_closeTimer.Stop();
			Close();
		}
	}
}
