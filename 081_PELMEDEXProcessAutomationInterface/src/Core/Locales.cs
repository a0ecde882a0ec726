/*
 * Lazily builds a sorted, read-only list of the machine's specific cultures as locales, then
 * answers lookups against it. The default locale comes from the user's interface culture, made
 * specific if it is neutral. If that name is not in the list, the default falls back to en-US. An
 * id is valid only if it is a member of the same list, compared without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>
    /// The locales a flow can run in: the specific cultures of the machine, sorted by name. The default is the user's
    /// interface culture (or, if that is neutral, its specific culture).
    /// </summary>
    public static class Locales
    {
        /// <summary>
        /// Filled on the first read of AvailableLocales and kept; later reads return the same
        /// instance and never rebuild it.
        /// </summary>
        private static ReadOnlyCollection<ILocale> _available;

        public static ReadOnlyCollection<ILocale> AvailableLocales
        {
            get
            {
                if (_available == null)
                {
                    List<ILocale> list = new List<ILocale>();
                    foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
                    {
                        // Skips any culture whose name is empty, such as the invariant culture.
                        if (!string.IsNullOrEmpty(culture.Name))
                        {
                            list.Add(new Locale(culture));
                        }
                    }
                    // Ordinal, case-insensitive order by id, so de-DE sorts before en-US.
                    list.Sort((a, b) => string.Compare(a.Id, b.Id, StringComparison.OrdinalIgnoreCase));
                    _available = list.AsReadOnly();
                }
                return _available;
            }
        }

        public static ILocale DefaultLocale
        {
            get
            {
                ILocale locale;
                return TryGetDefaultLocale(out locale) ? locale : null;
            }
        }

        public static bool TryGetDefaultLocale(out ILocale locale)
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            if (culture.IsNeutralCulture)
            {
                // For example, a neutral "de" interface culture becomes "de-DE" before the lookup.
                culture = CultureInfo.CreateSpecificCulture(culture.Name);
            }
            locale = Find(culture.Name);
            if (locale == null)
            {
                // Used when the interface culture is not listed. If en-US is also absent, locale
                // stays null and the method returns false.
                locale = Find("en-US");
            }
            return locale != null;
        }

        public static bool IsLocaleIdValid(string localeId)
        {
            // Null or empty is rejected before the linear scan of the cached list.
            return !string.IsNullOrEmpty(localeId) && Find(localeId) != null;
        }

        private static ILocale Find(string localeId)
        {
            foreach (ILocale locale in AvailableLocales)
            {
                if (string.Equals(locale.Id, localeId, StringComparison.OrdinalIgnoreCase))
                {
                    return locale;
                }
            }
            return null;
        }
    }
}
