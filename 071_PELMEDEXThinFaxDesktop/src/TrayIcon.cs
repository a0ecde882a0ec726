using System;
using System.Windows.Forms;
using PELMEDEX.ThinFax.Resources;

namespace PELMEDEX.ThinFax.Desktop
{
	/// <summary>
	/// The program's notification-area icon: a double click pops the main window; its menu opens it or exits.
	/// </summary>
	public class TrayIcon : IDisposable
	{
		private readonly PrimeForm _form;
		private readonly NotifyIcon _icon;

		public TrayIcon(PrimeForm form)
		{
			_form = form;
			_icon = new NotifyIcon();
			_icon.Icon = Misc.FaxStatusIcon;
			_icon.Text = form.Text;
			_icon.ContextMenu = new ContextMenu(new[] {
				new MenuItem("&Open", delegate { _form.Pop(); }) { DefaultItem = true },
				new MenuItem("-"),
				new MenuItem("E&xit", delegate { _form.Exit(); }) });
			_icon.DoubleClick += delegate { _form.Pop(); };
			_icon.Visible = true;
		}

		public NotifyIcon NotifyIcon { get { return _icon; } }

		public void Dispose()
		{
			_icon.Visible = false;
			_icon.Dispose();
		}
	}
}
