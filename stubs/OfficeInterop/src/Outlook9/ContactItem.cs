// Stand-in for the Outlook interop assembly (Outlook9): a contact. Phone numbers set on it are formatted as Outlook
// does for North American numbers ("(317) 555-0101", "+1 (317) 555-0101"); other numbers stay as given.
using System.Text;

namespace Outlook9
{
	public class ContactItem : OutlookItem
	{
		internal ContactItem(MailStore store) : base(store) { }

		internal override void SetField(string name, string value)
		{
			base.SetField(name, name.EndsWith("TelephoneNumber") ? FormatPhone(value) : value);
		}

		internal static string FormatPhone(string number)
		{
			if (string.IsNullOrEmpty(number)) return number;
			StringBuilder d = new StringBuilder();
			foreach (char c in number)
			{
				if (char.IsDigit(c)) d.Append(c);
				else if (char.IsLetter(c)) return number;
			}
			string s = d.ToString();
			if (s.Length == 10) return string.Format("({0}) {1}-{2}", s.Substring(0, 3), s.Substring(3, 3), s.Substring(6));
			if (s.Length == 11 && s[0] == '1') return string.Format("+1 ({0}) {1}-{2}", s.Substring(1, 3), s.Substring(4, 3), s.Substring(7));
			return number;
		}

		internal override string Caption { get { return FullName; } }
		/// <summary>
		/// Setting FullName here only stores the string; Outlook also splits it into FirstName,
		/// LastName and its other name parts.
		/// </summary>
		public string FullName { get { return GetField("FullName"); } set { SetField("FullName", value); } }
		public string CompanyName { get { return GetField("CompanyName"); } set { SetField("CompanyName", value); } }
		public string BusinessTelephoneNumber { get { return GetField("BusinessTelephoneNumber"); } set { SetField("BusinessTelephoneNumber", value); } }
		public string Business2TelephoneNumber { get { return GetField("Business2TelephoneNumber"); } set { SetField("Business2TelephoneNumber", value); } }
		public string HomeTelephoneNumber { get { return GetField("HomeTelephoneNumber"); } set { SetField("HomeTelephoneNumber", value); } }
		public string Home2TelephoneNumber { get { return GetField("Home2TelephoneNumber"); } set { SetField("Home2TelephoneNumber", value); } }
		public string MobileTelephoneNumber { get { return GetField("MobileTelephoneNumber"); } set { SetField("MobileTelephoneNumber", value); } }
		public string PrimaryTelephoneNumber { get { return GetField("PrimaryTelephoneNumber"); } set { SetField("PrimaryTelephoneNumber", value); } }
	}
}
