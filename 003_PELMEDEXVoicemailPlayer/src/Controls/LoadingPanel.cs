using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.Voicemail.Player;

namespace PELMEDEX.Voicemail.Controls
{
	/// <summary>
	/// Covers the player with a spinner and a "loading" text while it waits for the playback device.
	/// </summary>
	public class LoadingPanel : Panel
	{
		public LoadingPanel()
		{
			BackColor = SystemColors.Control;
			Label text = new Label { Text = Localization.LoadString("LOADING"), Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.TopCenter };
			WaitLoader spinner = new WaitLoader { Dock = DockStyle.Fill, CircleColor = SystemColors.Highlight };
			Controls.Add(spinner);
			Controls.Add(text);
		}

		/// <summary>Shown panels come to the front, over the player's controls.</summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible) BringToFront();
		}
	}
}
