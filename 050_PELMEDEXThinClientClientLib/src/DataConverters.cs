using System;

namespace PELMEDEX.ThinClient.ClientLib
{
    /// <summary>
    /// Static class with methods to convert between C#'s int and uint.
    /// </summary>
    /// <remarks>These routines were needed because our assembly needs to be CLSCompliant but
    /// Sandstorm still needs to be able to call these routines with its Int64 value.
    /// </remarks>
	public static class DataConverters
	{
		/// <summary>
		/// Convert an int to a uint.
		/// </summary>
		/// <param name="inValue">An int.</param>
		/// <returns>A uint.</returns>
		[System.CLSCompliant(false)]
		public static uint ToUInt(int inValue)
		{
			// The bits are reinterpreted and not range-checked, so -1 becomes 4294967295 and
			// int.MinValue becomes 2147483648.
			return (uint)inValue;
		}

		/// <summary>
		/// Convert a string to a uint.
		/// </summary>
		/// <param name="inValue">A string.</param>
		/// <returns>A uint.</returns>
		[System.CLSCompliant(false)]
		public static uint ToUInt(String inValue)
		{
			if (inValue == null)
				throw new ArgumentNullException("inValue");
			// Trimming first lets " -5 " take the signed branch; an empty or whitespace-only
			// string raises ArgumentException, not FormatException.
			String value = inValue.Trim();
			if (value.Length == 0)
				throw new ArgumentException("inValue");

			// handle the - sign specially
			if (value[0] == '-')
			{
				// let Parse throw any exceptions, then return our function's value
				int intValue = Int32.Parse(value);
				// Negative text is parsed as int and reinterpreted, so "-1" gives 4294967295,
				// while "-2147483649" overflows in Int32.Parse.
				return ToUInt(intValue);
			}

			// parse the original string. this will throw System.OverflowException,
			// System.FormatException or System.ArgumentNullException on error
			uint retVal = UInt32.Parse(value);

			return retVal;
		}

		/// <summary>
		/// Convert a uint to an int.
		/// </summary>
		/// <param name="inValue">A uint.</param>
		/// <returns>An int.</returns>
		[System.CLSCompliant(false)]
		public static int ToInt(uint inValue)
		{
			// Values above int.MaxValue wrap into negatives, so 4294967295 gives -1 and 2147483648
			// gives int.MinValue.
			return (int)inValue;
		}

		/// <summary>
		/// Convert a string to an int.
		/// </summary>
		/// <param name="inValue">A string.</param>
		/// <returns>An int.</returns>
		[System.CLSCompliant(false)]
		public static int ToInt(String inValue)
		{
			if (inValue == null)
				throw new ArgumentNullException("inValue");
			String value = inValue.Trim();
			if (value.Length == 0)
				throw new ArgumentException("inValue");

			// handle the - sign specially
			if (value[0] == '-')
			{
				// parse the original string. this will throw System.OverflowException,
				// System.FormatException or System.ArgumentNullException on error
				return Int32.Parse(value);
			}

			// let Parse throw any exceptions, then return our function's value
			uint uintValue = UInt32.Parse(value);
			// Positive text is parsed as uint, so "4294967295" gives -1 rather than an overflow;
			// only values above 4294967295 throw.
			return ToInt(uintValue);
		}

        // Don't need a To(uint value) method, because a C# "int" cannot contain any
        // CLSCompliant(false) "uint" values.

        /// <summary>
        /// Convert an int into a positive long value that is guaranteed to never overflow.
        /// <para>This is a safe way to convert a non-CLSCompliant <see cref="uint"/>, that Trace topics need to be an <see cref="Int64"/>, into our assembly.</para>
        /// <para>This needs to be here so that the Topics compile test target can use it.</para>
        /// </summary>
        /// <param name="inValue">A signed 32-bit integer.</param>
        /// <returns>This integer as an unsigned 32-bit value accomodated as a 64-bit value.</returns>
        public static long ToPositiveLong(int inValue)
        {
            // converting a signed integer to an unsigned integer will "reinterpret cast"
            // the bits as expected. that won't overflow the destination variable
            long longValue = DataConverters.ToUInt(inValue);
            // The result is always 0 to 4294967295, so -1 becomes 4294967295L rather than -1L.
            return longValue;
        }
	}
}
