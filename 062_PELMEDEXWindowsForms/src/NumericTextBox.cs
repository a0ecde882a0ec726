using System;
using System.Globalization;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>
    /// A text box for whole numbers: keys that cannot make a number of its Mode are refused, and text that is not such a
    /// number (pasted) shows ErrorString in a balloon for ErrorMessageDisplayDuration milliseconds when AutoShowErrorString is set.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private readonly ToolTip m_Tip = new ToolTip();

        public NumericTextBox()
        {
            ErrorMessageDisplayDuration = 3000;
            AutoShowErrorString = true;
        }

        public NumericTextBoxMode Mode { get; set; }
        public string ErrorString { get; set; }
        public int ErrorMessageDisplayDuration { get; set; }
        public bool AutoShowErrorString { get; set; }

        /// <summary>True if the text is empty or a number that the Mode allows.</summary>
        public bool IsValid(string text)
        {
            if (string.IsNullOrEmpty(text)) return true;
            long n;
            if (!long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture, out n)) return Mode == NumericTextBoxMode.Integer && text == "-";
            return Mode == NumericTextBoxMode.Integer || (Mode == NumericTextBoxMode.PositiveInteger ? n >= 0 : n > 0) && !text.StartsWith("-") && !text.StartsWith("+");
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (char.IsControl(e.KeyChar)) return;
            string next = Text.Substring(0, SelectionStart) + e.KeyChar + Text.Substring(SelectionStart + SelectionLength);
            if (!IsValid(next) && !(Mode == NumericTextBoxMode.UnsignedIntegerGreaterThanZero && next.Trim('0').Length == 0 && char.IsDigit(e.KeyChar)))
            {
                e.Handled = true;
                ShowError();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!IsValid(Text)) ShowError();
            base.OnTextChanged(e);
        }

        private void ShowError()
        {
            if (AutoShowErrorString && !string.IsNullOrEmpty(ErrorString) && IsHandleCreated)
                m_Tip.Show(ErrorString, this, 0, Height, ErrorMessageDisplayDuration);
        }
    }
}
