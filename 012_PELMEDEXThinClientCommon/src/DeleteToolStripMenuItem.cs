/*
 * Menu item that deletes the selected text of the focused control. Controls implementing
 * IClipboardMenuSupport decide and act for themselves. Editable combo boxes and text boxes are
 * enabled only while they have a selection, and are sent WM_CLEAR.
 */
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common.Win32;

namespace PELMEDEX.ThinClient.Common
{
	class DeleteToolStripMenuItem : ClipboardToolStripMenuItem
	{
		/// <summary>
		/// Loaded once for all instances.
		/// </summary>
		private static readonly string LABEL = Localization.LoadString("MENU_LABEL_DELETE");

		public DeleteToolStripMenuItem()
		{
			Text = LABEL;
		}

		public override bool IsEnabled(Control c)
		{
			IClipboardMenuSupport support = c as IClipboardMenuSupport;
			if (support != null)
				return support.CanDelete;
			ComboBox cb = c as ComboBox;
			if (cb != null)
				return cb.Enabled && cb.DropDownStyle != ComboBoxStyle.DropDownList && cb.SelectionLength > 0;
			TextBoxBase t = c as TextBoxBase;
			// Read-only or disabled text boxes, and any other control type, keep Delete disabled.
			return t != null && t.Enabled && !t.ReadOnly && t.SelectionLength > 0;
		}

		public override void PerformAction(Control c)
		{
			IClipboardMenuSupport support = c as IClipboardMenuSupport;
			if (support != null)
				support.PerformDelete();
			else
				PInvoke.SendMessage(c.Handle, (int)WMessages.WM_CLEAR, 0, 0);
		}
	}
}
