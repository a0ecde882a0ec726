using System.Globalization;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>A locale flows can run in, over a .NET culture (its name is the id).</summary>
    public class Locale : ILocale
    {
        private readonly CultureInfo _culture;

        public Locale(CultureInfo culture)
        {
            _culture = culture;
        }

        public string Id { get { return _culture.Name; } }

        public string LongDisplayName { get { return string.Format("{0} ({1})", _culture.EnglishName, _culture.Name); } }

        public override string ToString()
        {
            return LongDisplayName;
        }
    }
}
