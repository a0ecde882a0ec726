using System.Text;

namespace PELMEDEX.Client.Common
{
    /// <summary>A phone number as typed (Number) and its dialable characters only (Digits: digits, '*', '#', a leading '+').</summary>
    public class PhoneNumberHelper
    {
        public PhoneNumberHelper(string phoneNumber) { Number = phoneNumber ?? string.Empty; }

        public string Number { get; set; }

        public string Digits
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in Number.Trim())
                    if (char.IsDigit(c) || c == '*' || c == '#' || (c == '+' && sb.Length == 0)) sb.Append(c);
                return sb.ToString();
            }
        }
    }
}
