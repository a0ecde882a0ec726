// Stand-in for the vendor client SDK (PELMEDEX.IceLib): phone number details of InteractionsManager.
using System.Collections.ObjectModel;
using System.Linq;

namespace PELMEDEX.IceLib.Interactions
{
    public partial class InteractionsManager
    {
        /// <summary>
        /// The dial plan's display form of each number: 10 digits as (NPA) NXX-XXXX, +1 and 10 digits as +1 (NPA) NXX-XXXX,
        /// other numbers with only their spaces tidied.
        /// </summary>
        public ReadOnlyCollection<PhoneNumber> QueryPhoneNumberDetails(string[] numbers)
        {
            Session.CheckSession();
            return numbers.Select(n =>
            {
                string t = (n ?? string.Empty).Trim(), d = new string(t.Where(char.IsDigit).ToArray());
                bool plain = t.All(c => char.IsDigit(c) || " -().+".IndexOf(c) >= 0);
                string shown = !plain ? string.Join(" ", t.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
                    : d.Length == 10 && !t.StartsWith("+") ? string.Format("({0}) {1}-{2}", d.Substring(0, 3), d.Substring(3, 3), d.Substring(6))
                    : d.Length == 11 && d[0] == '1' ? string.Format("+1 ({0}) {1}-{2}", d.Substring(1, 3), d.Substring(4, 3), d.Substring(7))
                    : (t.StartsWith("+") ? "+" : "") + d;
                return new PhoneNumber(n, shown);
            }).ToList().AsReadOnly();
        }
    }
}
