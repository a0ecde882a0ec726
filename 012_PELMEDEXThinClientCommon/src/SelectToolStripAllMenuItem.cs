/*
 * Select All item for the shared clipboard menu: IsEnabled and PerformAction both try an
 * IClipboardMenuSupport control first, then a ComboBox, then any TextBoxBase, so a control's own
 * support overrides the built-in handling.
 */
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	class SelectToolStripAllMenuItem : ClipboardToolStripMenuItem
	{
		private static readonly string LABEL = Localization.LoadString("MENU_LABEL_SELECTALL");

		public SelectToolStripAllMenuItem()
		{
			Text = LABEL;
		}

		public override bool IsEnabled(Control c)
		{
			IClipboardMenuSupport support = c as IClipboardMenuSupport;
			if (support != null)
				return support.CanSelectAll;
			ComboBox cb = c as ComboBox;
			if (cb != null)
				return cb.Enabled && cb.DropDownStyle != ComboBoxStyle.DropDownList && cb.Text.Length > 0;
			TextBoxBase t = c as TextBoxBase;
			return t != null && t.Enabled && t.TextLength > 0;
		}

		public override void PerformAction(Control c)
		{
			IClipboardMenuSupport support = c as IClipboardMenuSupport;
			if (support != null)
				support.PerformSelectAll();
			else if (c is ComboBox)
				((ComboBox)c).SelectAll();
			else if (c is TextBoxBase)
				((TextBoxBase)c).SelectAll();
		}
	}
}
