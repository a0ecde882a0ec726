/*
 * Shows a two-tab modal dialog. The constructor loads the sending defaults from
 * ConfigurationManager.Instance and the annotation defaults from LocalSettings, and OnOk is the
 * only place that writes either back. Index i of SendSettings, SendLabels and _send describes one
 * sending row, and index i of ColorKeys, ColorLabels and _colors describes one colour row, so the
 * constructor and OnOk walk the same indices in both directions. Cancel writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinFax.Desktop;

namespace PELMEDEX.ThinFax.Config
{
	/// <summary>
	/// Fax options: the user's sending defaults (kept at the server) and the annotation defaults (kept in LocalSettings,
	/// read by the viewers).
	/// </summary>
	public class FaxOptionsDialog : Form
	{
		/// <summary>
		/// Index 0 must stay the cover page, because the constructor builds a ComboBox for index 0
		/// and a TextBox for every other index.
		/// </summary>
		private static readonly string[] SendSettings = { "DefaultCoverPage", "DefaultFromName", "DefaultFromFax", "DefaultFromVoice", "DefaultFromCompany", "DefaultComment", "NotificationEmail", "FailureEmail" };
		private static readonly string[] SendLabels = { "Cover page:", "From name:", "From fax:", "From phone:", "From company:", "Comment:", "Success e-mail:", "Failure e-mail:" };
		private readonly Control[] _send = new Control[SendSettings.Length];
		private readonly CheckBox _notifySuccess = new CheckBox { Text = "Notify on success", AutoSize = true }, _notifyFailure = new CheckBox { Text = "Notify on failure", AutoSize = true };
		private readonly CheckBox _displayMonitor = new CheckBox { Text = "Show the fax monitor after sending", AutoSize = true };
		/// <summary>
		/// Each key's stored int is an ARGB colour, or -1 for not set; the colour button's Tag
		/// carries that int from load to save.
		/// </summary>
		private static readonly string[] ColorKeys = { @"AnnRectangle\BorderColor", @"AnnRectangle\FillColor", @"AnnLine\PenColor", @"AnnPolyline\PenColor" };
		private static readonly string[] ColorLabels = { "Rectangle border:", "Rectangle fill:", "Line:", "Freehand:" };
		private readonly Button[] _colors = new Button[ColorKeys.Length];
		private readonly TextBox _dateFormat = new TextBox(), _stampImage = new TextBox();

		public FaxOptionsDialog()
		{
			Text = "Fax Options";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(420, 400);
			TabControl tabs = new TabControl { Location = new Point(8, 8), Size = new Size(404, 350) };
			TabPage send = new TabPage("Sending"), ann = new TabPage("Annotations");
			tabs.TabPages.Add(send); tabs.TabPages.Add(ann);
			ConfigurationManager cm = ConfigurationManager.Instance;
			// Row advances y by 30, so the eight sending rows end at y = 250 and the check boxes
			// go at 250 and 274.
			int y = 10;
			for (int i = 0; i < SendSettings.Length; i++)
			{
				if (i == 0)
				{
					ComboBox cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
					// The leading empty item lets the user choose no cover page, and a stored null
					// maps to it.
					cb.Items.Add(string.Empty);
					foreach (string c in cm.CoverPages) cb.Items.Add(c);
					// A stored name that is not in CoverPages leaves nothing selected, and OnOk
					// then reads null for this row.
					cb.SelectedItem = cm.DefaultCoverPage ?? string.Empty;
					_send[i] = cb;
				}
				else _send[i] = new TextBox { Text = cm.Get(SendSettings[i]) ?? string.Empty };
				Row(send, SendLabels[i], _send[i], ref y);
			}
			_notifySuccess.Checked = cm.NotifyOnSuccess; _notifyFailure.Checked = cm.NotifyOnFailure; _displayMonitor.Checked = cm.DisplayMonitor;
			_notifySuccess.Location = new Point(10, y); _notifyFailure.Location = new Point(200, y); _displayMonitor.Location = new Point(10, y + 24);
			send.Controls.AddRange(new Control[] { _notifySuccess, _notifyFailure, _displayMonitor });
			y = 10;
			for (int i = 0; i < ColorKeys.Length; i++)
			{
				int v = LocalSettings.GetValue(ColorKeys[i], -1);
				// -1 shows as "(default)" on the system control colour, and any other value
				// becomes the button colour; Tag keeps the raw int so OnOk can write it back
				// unchanged.
				Button b = _colors[i] = new Button { Text = v == -1 ? "(default)" : string.Empty, BackColor = v == -1 ? SystemColors.Control : Color.FromArgb(v), Tag = v };
				b.Click += OnPickColor;
				Row(ann, ColorLabels[i], b, ref y);
			}
			// A missing format falls back to "d", the short date pattern, and a missing stamp path
			// falls back to empty.
			_dateFormat.Text = LocalSettings.GetValue(@"AnnDatestamp\Format", "d");
			_stampImage.Text = LocalSettings.GetValue(@"AnnStamp\Image", string.Empty);
			Row(ann, "Datestamp format:", _dateFormat, ref y);
			Row(ann, "Stamp image file:", _stampImage, ref y);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(256, 366) }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(337, 366) };
			// The OK button's DialogResult closes the dialog; this handler does the saving.
			ok.Click += OnOk;
			Controls.AddRange(new Control[] { tabs, ok, cancel });
			AcceptButton = ok; CancelButton = cancel;
		}

		private static void Row(Control parent, string label, Control c, ref int y)
		{
			parent.Controls.Add(new Label { Text = label, Location = new Point(10, y + 3), AutoSize = true });
			c.SetBounds(130, y, 250, 23);
			parent.Controls.Add(c);
			y += 30;
		}

		private void OnPickColor(object sender, EventArgs e)
		{
			Button b = (Button)sender;
			using (ColorDialog d = new ColorDialog { Color = b.BackColor })
				if (d.ShowDialog(this) == DialogResult.OK) { b.BackColor = d.Color; b.Text = string.Empty; b.Tag = d.Color.ToArgb(); }
		}

		private void OnOk(object sender, EventArgs e)
		{
			ConfigurationManager cm = ConfigurationManager.Instance;
			for (int i = 0; i < SendSettings.Length; i++)
			{
				// SelectedItem is null when nothing is selected, so v may be null here.
				string v = _send[i] is ComboBox ? (string)((ComboBox)_send[i]).SelectedItem : _send[i].Text;
				// Writes only real changes, and treats empty text over a missing setting as
				// unchanged, so confirming the dialog creates no empty entries. For example,
				// stored null with an empty box means no write, while stored "Sales" with an empty
				// box means Set writes the empty string.
				if (v != cm.Get(SendSettings[i]) && !(string.IsNullOrEmpty(v) && cm.Get(SendSettings[i]) == null)) cm.Set(SendSettings[i], v);
			}
			// The three flags are always written, as "True" or "False", whether or not they
			// changed.
			cm.Set("NotifyOnSuccess", _notifySuccess.Checked.ToString());
			cm.Set("NotifyOnFailure", _notifyFailure.Checked.ToString());
			cm.Set("DisplayMonitor", _displayMonitor.Checked.ToString());
			// Colours the user never picked write their -1 back, so they stay at default.
			for (int i = 0; i < ColorKeys.Length; i++) LocalSettings.SetValue(ColorKeys[i], (int)_colors[i].Tag);
			// An emptied format box stores "d" rather than an empty format.
			LocalSettings.SetValue(@"AnnDatestamp\Format", _dateFormat.Text.Length > 0 ? _dateFormat.Text : "d");
			LocalSettings.SetValue(@"AnnStamp\Image", _stampImage.Text);
		}
	}
}
