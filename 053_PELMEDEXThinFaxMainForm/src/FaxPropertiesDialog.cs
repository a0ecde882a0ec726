/*
 * Shows a read-only two-column list of one fax envelope's fields. Each value is turned into a
 * string up front, with empty text wherever a nested part is missing. The dialog has a single
 * Close button.
 */
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>What the server knows of a sent fax envelope.</summary>
	internal class FaxPropertiesDialog : Form
	{
		public FaxPropertiesDialog(FaxEnvelopeProperties p)
		{
			Text = "Fax Properties";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(380, 330);
			ListView list = new ListView { View = View.Details, Location = new Point(8, 8), Size = new Size(364, 280), HeaderStyle = ColumnHeaderStyle.Nonclickable, FullRowSelect = true };
			list.Columns.Add("Property", 130); list.Columns.Add("Value", 225);
			// A missing addressee is replaced by a blank one, so its rows show that object's
			// default values instead of throwing.
			FaxAddressee a = p.Addressee ?? new FaxAddressee();
			string[,] rows = {
				{ "Envelope", p.EnvelopeId.ToString() }, { "Sender", p.SenderId }, { "Fax", a.Fax }, { "Name", a.Name }, { "Company", a.Company }, { "Phone", a.Phone },
				{ "Account code", a.AccountCode }, { "Cover page", p.CoverPage != null ? p.CoverPage.Name : string.Empty }, { "Pages", p.PageCount.ToString() },
				{ "Submitted", p.TimeSent.ToString("g") }, { "Status", p.Status != null ? p.Status.Code.ToString() : string.Empty },
				{ "Pages sent", p.Status != null ? p.Status.PagesTransmitted.ToString() : string.Empty },
				{ "Device group", p.TransmitOptions != null ? p.TransmitOptions.DeviceGroup : string.Empty }, { "Retries", p.TransmitOptions != null ? p.TransmitOptions.Retries.ToString() : string.Empty } };
			// Any null value, such as a missing sender ID, is shown as an empty cell.
			for (int i = 0; i < rows.GetLength(0); i++) list.Items.Add(new ListViewItem(new[] { rows[i, 0], rows[i, 1] ?? string.Empty }));
			Button ok = new Button { Text = "Close", DialogResult = DialogResult.OK, Location = new Point(297, 296) };
			Controls.AddRange(new Control[] { list, ok });
			// The one button serves as both accept and cancel, so either Enter or Esc closes the
			// dialog.
			AcceptButton = CancelButton = ok;
		}
	}
}
