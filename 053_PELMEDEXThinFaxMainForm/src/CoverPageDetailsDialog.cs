/*
 * Collects the sender's cover page details in five text boxes. Each property reads or writes its
 * text box directly, so values set before ShowDialog appear as the starting text. Reading them
 * after the dialog closes returns whatever was typed, whichever button closed it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>The sender's details printed on the cover page.</summary>
	internal class CoverPageDetailsDialog : Form
	{
		private readonly TextBox _from = new TextBox(), _company = new TextBox(), _fax = new TextBox(), _phone = new TextBox(), _comments = new TextBox { Multiline = true };

		public CoverPageDetailsDialog()
		{
			Text = "Cover Page Details";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(360, 270);
			// Rows sit 30 pixels apart from y 12: From 12, Company 42, Fax 72, Phone 102, Comments
			// 132. The 80-pixel comments box ends at 212, above the buttons at 235.
			int y = 12;
			foreach (var row in new[] { new { L = "From:", C = _from }, new { L = "Company:", C = _company }, new { L = "Fax:", C = _fax }, new { L = "Phone:", C = _phone }, new { L = "Comments:", C = _comments } })
			{
				Controls.Add(new Label { Text = row.L, Location = new Point(12, y + 3), AutoSize = true });
				row.C.SetBounds(90, y, 255, row.C.Multiline ? 80 : 22);
				Controls.Add(row.C);
				y += 30;
			}
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(189, 235) }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(270, 235) };
			Controls.AddRange(new Control[] { ok, cancel });
			AcceptButton = ok; CancelButton = cancel;
		}

		public string From { get { return _from.Text; } set { _from.Text = value; } }
		public string Company { get { return _company.Text; } set { _company.Text = value; } }
		public string Fax { get { return _fax.Text; } set { _fax.Text = value; } }
		public string Phone { get { return _phone.Text; } set { _phone.Text = value; } }
		public string Comments { get { return _comments.Text; } set { _comments.Text = value; } }
	}
}
