using System;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
    /// <summary>
    /// Provides common methods and constants for validating parameters and object states.
    /// </summary>
    internal static class ValidationHelper
    {
        #region Constants

        /// <summary>
        /// Represents a null string value.
        /// </summary>
        public const string NULL_STRING = "<null>";

        #endregion Constants

        #region Public Methods

        /// <summary>
        /// Checks if the specified object is <c>null</c>.
        /// </summary>
        /// <param name="obj">The object to be checked.</param>
        /// <param name="className">The name of the class that contains the parameter to be validated.</param>
        /// <param name="methodName">The name of the method that contains the parameter to be validated.</param>
        /// <param name="paramName">The name of the parameter to be validated.</param>
        /// <param name="ex">An exception that indicates a validation failure.</param>
        /// <returns>True if the specified object is <c>null</c>; otherwise, returns false.</returns>
        public static bool IsNull(object obj, string className, string methodName, string paramName, out Exception ex)
        {
            // This returns true only when obj is null. A non-null value gives false, together with
            // an ArgumentNullException whose message says the parameter must be null.
            if (obj != null)
            {
                // Any null name is shown as "<null>", so the formatted message never has empty
                // gaps.
                string exMessage = string.Format("{0}.{1}: The parameter '{2}' must be null.", className ?? NULL_STRING, methodName ?? NULL_STRING, paramName ?? NULL_STRING);
                ex = new ArgumentNullException(paramName, exMessage);
                return false;
            }

            ex = null;
            return true;
        }

        /// <summary>
        /// Checks if the specified object is not <c>null</c>.
        /// </summary>
        /// <param name="obj">The object to be checked.</param>
        /// <param name="className">The name of the class that contains the parameter to be validated.</param>
        /// <param name="methodName">The name of the method that contains the parameter to be validated.</param>
        /// <param name="paramName">The name of the parameter to be validated.</param>
        /// <param name="ex">An exception that indicates a validation failure.</param>
        /// <returns>True if the specified object is not <c>null</c>; otherwise, returns false.</returns>
        public static bool IsNotNull(object obj, string className, string methodName, string paramName, out Exception ex)
        {
            // Pattern shared by every method here: return true with ex set to null, or false with
            // ex set to an exception the caller decides whether to throw.
            if (obj == null)
            {
                string exMessage = string.Format("{0}.{1}: The parameter '{2}' cannot be null.", className ?? NULL_STRING, methodName ?? NULL_STRING, paramName ?? NULL_STRING);
                ex = new ArgumentNullException(paramName, exMessage);
                return false;
            }

            ex = null;
            return true;
        }

        /// <summary>
        /// Checks if the specified string is neither <c>null</c> nor empty.
        /// </summary>
        /// <param name="str">The string to be checked.</param>
        /// <param name="className">The name of the class that contains the parameter to be validated.</param>
        /// <param name="methodName">The name of the method that contains the parameter to be validated.</param>
        /// <param name="paramName">The name of the parameter to be validated.</param>
        /// <param name="ex">An exception that indicates a validation failure.</param>
        /// <returns>True if the specified string is neither <c>null</c> nor empty; otherwise, returns false.</returns>
        public static bool IsNotNullOrEmpty(string str, string className, string methodName, string paramName, out Exception ex)
        {
            //check for null
            if (!IsNotNull(str, className, methodName, paramName, out ex))
            {
                return false;
            }

            // A string of only whitespace passes. Only a zero length is rejected.
            if (str.Length < 1)
            {
                string exMessage = string.Format("{0}.{1}: The parameter '{2}' cannot be an empty string.", className ?? NULL_STRING, methodName ?? NULL_STRING, paramName ?? NULL_STRING);
                // An empty string gets ArgumentOutOfRangeException, while null gets
                // ArgumentNullException from IsNotNull.
                ex = new ArgumentOutOfRangeException(paramName, exMessage);
                return false;
            }

            ex = null;
            return true;
        }

        /// <summary>
        /// Checks if the specified integer value is within a specified range.
        /// </summary>
        /// <param name="value">The integer value to be checked.</param>
        /// <param name="minValue">The minimum accepted value in the range.</param>
        /// <param name="maxValue">The maximum accepted value in the range.</param>
        /// <param name="className">The name of the class that contains the parameter to be validated.</param>
        /// <param name="methodName">The name of the method that contains the parameter to be validated.</param>
        /// <param name="paramName">The name of the parameter to be validated.</param>
        /// <param name="ex">An exception that indicates a validation failure.</param>
        /// <returns>
        /// True if <paramref name="value"/> is within <paramref name="minValue"/> and <paramref name="maxValue"/>; otherwise, returns false.
        /// </returns>
        public static bool IsInRange(int value, int minValue, int maxValue, string className, string methodName, string paramName, out Exception ex)
        {
            // Both bounds are inclusive. For example, with min 1 and max 10, the values 1 and 10
            // pass and 0 and 11 fail.
            if (value < minValue)
            {
                string exMessage = string.Format("{0}.{1}: The parameter '{2}' value [{3}] is less than the minimum value [{4}].", className ?? NULL_STRING, methodName ?? NULL_STRING, paramName ?? NULL_STRING, value, minValue);
                // Out-of-range values are reported with ArgumentNullException, on both the lower
                // and the upper bound.
                ex = new ArgumentNullException(paramName, exMessage);
                return false;
            }
            
            if (value > maxValue)
            {
                string exMessage = string.Format("{0}.{1}: The parameter '{2}' value [{3}] is greater than the maximum value [{4}].", className ?? NULL_STRING, methodName ?? NULL_STRING, paramName ?? NULL_STRING, value, maxValue);
                ex = new ArgumentNullException(paramName, exMessage);
                return false;
            }

            ex = null;
            return true;
        }

        #endregion Public Methods
    }
}
