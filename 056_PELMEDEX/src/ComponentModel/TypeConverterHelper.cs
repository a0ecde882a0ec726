using System.ComponentModel;
using System.Globalization;

namespace PELMEDEX.ComponentModel
{
    /// <summary>Converts text to a type with the type's TypeConverter (invariant culture).</summary>
    public static class TypeConverterHelper
    {
        public static T Convert<T>(this string value)
        {
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, value);
        }
    }
}
