/*
 * Gives the viewer's small dialogs a common frame. Setup titles and sizes a form and puts a body
 * above a row with OK and an optional Cancel button. Grid builds a table of captions and controls
 * to use as such a body.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>Builds the plain layout the viewer's small dialogs share: a body above OK/Cancel buttons.</summary>
    internal static class DialogLayout
    {
        public static void Setup(Form f, string title, Control body, Size size, bool cancel = true)
        {
            f.Text = title;
            f.ClientSize = size;
            f.StartPosition = FormStartPosition.CenterParent;
            f.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            f.ShowInTaskbar = false;
            // Right-to-left flow puts OK, which is added first, at the far right, with Cancel to
            // its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // A button's DialogResult closes a modal dialog with that result, which is what the
            // column dialog's FormClosing handler tests for.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(ok);
            f.AcceptButton = ok;
            if (cancel)
            {
                Button c = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                buttons.Controls.Add(c);
                f.CancelButton = c;
            }
            body.Dock = DockStyle.Fill;
            f.Controls.Add(body);
            f.Controls.Add(buttons);
        }

        /// <summary>A two-column table of captions and edit controls.</summary>
        public static TableLayoutPanel Grid(params object[] captionsAndControls)
        {
            TableLayoutPanel t = new TableLayoutPanel { ColumnCount = 2, Padding = new Padding(8), AutoScroll = true };
            t.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            t.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Items are read as caption and control pairs; with five items the last one has no
            // partner and is ignored.
            for (int i = 0; i + 1 < captionsAndControls.Length; i += 2)
            {
                t.Controls.Add(new Label { Text = (string)captionsAndControls[i], AutoSize = true, Anchor = AnchorStyles.Left });
                Control c = (Control)captionsAndControls[i + 1];
                c.Dock = DockStyle.Fill;
                t.Controls.Add(c);
            }
            return t;
        }
    }
}
