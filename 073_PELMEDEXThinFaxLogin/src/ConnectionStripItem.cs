using System;
using System.Windows.Forms;
using PELMEDEX.ThinFax.Desktop;
using PELMEDEX.ThinFax.Resources;

namespace PELMEDEX.ThinFax.Login
{
	/// <summary>
	/// Status bar item of a window that shows whether the program is connected, and as whom; it follows ConnManager.
	/// </summary>
	public class ConnectionStripItem : ToolStripStatusLabel, IConnManagerCallback
	{
		private readonly Form _owner;

		public ConnectionStripItem(Form owner)
		{
			_owner = owner;
			Spring = true;
			TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			UpdateText();
			ConnManager.Subscribe(this);
			owner.FormClosed += delegate { ConnManager.Unsubscribe(this); };
		}

		private void UpdateText()
		{
			if (_owner.InvokeRequired) { _owner.BeginInvoke(new MethodInvoker(UpdateText)); return; }
			Text = ConnManager.Up ? string.Format("Connected to {0} as {1}", ConnManager.IceLibSession.ICServer, ConnManager.User) : "Not connected";
			ToolTipText = Text;
		}

		public void NewConn() { UpdateText(); }
		public void ConnUp() { UpdateText(); }
		public void ConnDown() { UpdateText(); }
		public void ConnKilled() { UpdateText(); }
	}
}
