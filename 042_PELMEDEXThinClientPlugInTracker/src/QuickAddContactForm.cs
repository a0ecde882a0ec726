using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// The one quick-add form for a contact from an interaction: first and last name (taken from the remote name), business
    /// phone (the remote address) and e-mail. OK raises OkButtonClicked with the entered contact in Individual.
    /// </summary>
    public class QuickAddContactForm : Form
    {
        private static QuickAddContactForm _Instance;

        private readonly TextBox _FirstNameTextBox = new TextBox();
        private readonly TextBox _LastNameTextBox = new TextBox();
        private readonly TextBox _PhoneTextBox = new TextBox();
        private readonly TextBox _EmailTextBox = new TextBox();

        private QuickAddContactForm()
        {
            Text = "Quick Add Contact";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 180);
            int y = 12;
            foreach (var row in new[] { Tuple.Create("First name:", _FirstNameTextBox), Tuple.Create("Last name:", _LastNameTextBox),
                Tuple.Create("Business phone:", _PhoneTextBox), Tuple.Create("E-mail:", _EmailTextBox) })
            {
                Controls.Add(new Label { Text = row.Item1, Location = new Point(12, y + 3), Size = new Size(100, 18) });
                row.Item2.SetBounds(116, y, 250, 22);
                Controls.Add(row.Item2);
                y += 30;
            }
            Button ok = new Button { Text = "OK", Location = new Point(200, y + 6), Size = new Size(80, 26) };
            Button cancel = new Button { Text = "Cancel", Location = new Point(286, y + 6), Size = new Size(80, 26), DialogResult = DialogResult.Cancel };
            ok.Click += delegate
            {
                if (_LastNameTextBox.Text.Trim().Length == 0 && _FirstNameTextBox.Text.Trim().Length == 0) return;
                Individual = new Individual { FirstName = _FirstNameTextBox.Text.Trim(), LastName = _LastNameTextBox.Text.Trim(), OwnerId = Desktop.ConnManager.User };
                Hide();
                OkButtonClicked?.Invoke(this, EventArgs.Empty);
            };
            cancel.Click += delegate { Hide(); };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public static QuickAddContactForm GetInstance()
        {
            if (_Instance == null || _Instance.IsDisposed) _Instance = new QuickAddContactForm();
            return _Instance;
        }

        public event EventHandler<EventArgs> OkButtonClicked;

        /// <summary>The contact as entered (null before OK).</summary>
        public Individual Individual { get; private set; }

        /// <summary>Attributes to give the new contact (the quick form asks for none).</summary>
        public Collection<TrackerAttribute> ContactAttributes { get; private set; }

        /// <summary>The phone number with only its digits (and a leading +).</summary>
        public string NormalizedBusinessPhone
        {
            get
            {
                string t = _PhoneTextBox.Text.Trim();
                return (t.StartsWith("+") ? "+" : string.Empty) + new string(t.Where(char.IsDigit).ToArray());
            }
        }

        public string BusinessEmail { get { return _EmailTextBox.Text.Trim(); } }

        /// <summary>Fills the form from an interaction: the remote name split into first and last name, the remote address as phone
        /// (or e-mail when it has an @).</summary>
        public void SetData(long interactionId, string remoteAddress, string remoteId, string remoteName)
        {
            Individual = null;
            string name = (remoteName ?? string.Empty).Trim();
            int space = name.LastIndexOf(' ');
            _FirstNameTextBox.Text = space > 0 ? name.Substring(0, space) : string.Empty;
            _LastNameTextBox.Text = space > 0 ? name.Substring(space + 1) : name;
            string address = string.IsNullOrEmpty(remoteAddress) ? remoteId ?? string.Empty : remoteAddress;
            _PhoneTextBox.Text = address.Contains("@") ? string.Empty : address;
            _EmailTextBox.Text = address.Contains("@") ? address : string.Empty;
            ContactAttributes = new Collection<TrackerAttribute>();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); }
        }
    }
}
