/*
 * Precondition checks that throw ArgumentNullException, ArgumentException or
 * ArgumentOutOfRangeException, each naming the offending argument.
 */
using System;

namespace PELMEDEX
{
    /// <summary>Argument checks that throw the standard argument exceptions.</summary>
    public static class Guard
    {
        public static void ArgumentNotNull(object argumentValue, string argumentName)
        {
            if (argumentValue == null) throw new ArgumentNullException(argumentName);
        }

        public static void ArgumentNotNullOrEmptyString(string argumentValue, string argumentName)
        {
            ArgumentNotNull(argumentValue, argumentName);
            // The null check runs first, so a null string gives ArgumentNullException rather than
            // the empty-string error; whitespace-only strings pass.
            if (argumentValue.Length == 0) throw new ArgumentException("The string may not be empty.", argumentName);
        }

        /// <summary>Throws unless minimum &lt;= argumentValue &lt;= maximum.</summary>
        public static void ArgumentInRange<T>(T argumentValue, string argumentName, T minimum, T maximum) where T : IComparable
        {
            // Both bounds are inclusive: with minimum 1 and maximum 10, both 1 and 10 pass, while
            // 0 or 11 throws.
            if (argumentValue.CompareTo(minimum) < 0 || argumentValue.CompareTo(maximum) > 0)
                throw new ArgumentOutOfRangeException(argumentName, argumentValue, "The value must lie between " + minimum + " and " + maximum + ".");
        }
    }
}
