using System.Reflection;

namespace PELMEDEX.Reflection
{
    public static class ReflectionUtilities
    {
        /// <summary>The first attribute of type T on the assembly, type or member, or null.</summary>
        public static T GetCustomAttribute<T>(ICustomAttributeProvider provider) where T : class
        {
            object[] attributes = provider.GetCustomAttributes(typeof(T), true);
            return attributes.Length > 0 ? (T)attributes[0] : null;
        }

        /// <summary>All attributes of type T on the assembly, type or member.</summary>
        public static T[] GetCustomAttributes<T>(ICustomAttributeProvider provider, bool inherit) where T : class
        {
            object[] attributes = provider.GetCustomAttributes(typeof(T), inherit);
            T[] result = new T[attributes.Length];
            attributes.CopyTo(result, 0);
            return result;
        }
    }
}
