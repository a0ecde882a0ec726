using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// A phone number entry: number and extension boxes. When the number is left, the server's dial plan reads it
    /// (ResolvedPhoneNumber) and the box shows its display form; a number the server cannot read shows an error mark.
    /// </summary>
    public class PhoneNumberFormat : UserControl
    {
        private readonly TextBox m_Number = new TextBox();
        private readonly TextBox m_Extension = new TextBox();
        private readonly Label m_ExtensionLabel = new Label();
        private readonly ErrorProvider m_Error = new ErrorProvider();
        private ReadOnlyCollection<PhoneNumber> m_Resolved = new ReadOnlyCollection<PhoneNumber>(new PhoneNumber[0]);

        public PhoneNumberFormat()
        {
            m_ExtensionLabel.Text = "Ext.";
            m_ExtensionLabel.AutoSize = true;
            m_Number.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_Extension.Anchor = m_ExtensionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Controls.AddRange(new Control[] { m_Number, m_ExtensionLabel, m_Extension });
            Size = new Size(300, 24);
            m_Number.Leave += delegate { Resolve(); };
            m_Extension.Leave += delegate { Resolve(); };
            IsErrorProviderVisible = true;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            m_Extension.SetBounds(Width - 60, 0, 60, 22);
            m_ExtensionLabel.Location = new Point(Width - 92, 3);
            m_Number.SetBounds(0, 0, Math.Max(40, Width - 98), 22);
        }

        /// <summary>The session whose dial plan reads the number (none: the number is taken as typed).</summary>
        public Session Session { get; set; }

        public bool IsErrorProviderVisible { get; set; }

        public string PhoneNumberText
        {
            get { return m_Number.Text; }
            set { m_Number.Text = value ?? string.Empty; Resolve(); }
        }

        public string ExtensionNumber
        {
            get { return m_Extension.Text; }
            set { m_Extension.Text = value ?? string.Empty; }
        }

        /// <summary>The number (with its extension) as the dial plan read it; empty while no number is entered.</summary>
        public ReadOnlyCollection<PhoneNumber> ResolvedPhoneNumber
        {
            get { Resolve(); return m_Resolved; }
        }

        /// <summary>Shows a stored number in its display form.</summary>
        public void DisplayFormattedPhoneNumber(string phoneNumber)
        {
            PhoneNumberText = phoneNumber;
            if (m_Resolved.Count > 0) m_Number.Text = m_Resolved[0].DisplayText;
        }

        private void Resolve()
        {
            string number = m_Number.Text.Trim();
            m_Error.SetError(m_Number, string.Empty);
            if (number.Length == 0)
            {
                m_Resolved = new ReadOnlyCollection<PhoneNumber>(new PhoneNumber[0]);
                return;
            }
            string full = m_Extension.Text.Trim().Length > 0 ? number + " x" + m_Extension.Text.Trim() : number;
            try
            {
                m_Resolved = Session != null ? InteractionsManager.GetInstance(Session).QueryPhoneNumberDetails(new[] { full })
                    : new ReadOnlyCollection<PhoneNumber>(new[] { new PhoneNumber(full, full) });
            }
            catch (Exception ex)
            {
                m_Resolved = new ReadOnlyCollection<PhoneNumber>(new PhoneNumber[0]);
                if (IsErrorProviderVisible) m_Error.SetError(m_Number, ex.Message);
            }
        }
    }
}
