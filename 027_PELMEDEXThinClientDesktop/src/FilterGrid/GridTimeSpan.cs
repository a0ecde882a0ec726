/*
 * Wraps a TimeSpan so a grid can show and sort durations. ToString gives a short
 * minutes-and-seconds text below one hour and leaves longer spans to
 * DateTimeHelpers.FormatDuration. CompareTo orders instances by the wrapped TimeSpan.
 */
using System;
using System.Globalization;

using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
	public class GridTimeSpan : IComparable, IConvertible
	{
		private TimeSpan m_ts;
		public GridTimeSpan(TimeSpan TS)
		{
			m_ts = TS;
		}

		/// <summary>
		/// Returns a string representation of the GridTimeSpan
		/// </summary>
		/// <returns>A string.</returns>
		public override string ToString()
		{
			try 
			{
				// Below 3600 seconds the hour part is zero, so minutes and zero-padded seconds
				// suffice: 125 seconds gives Minutes 2 and Seconds 5, shown as "2:05" when the
				// culture's time separator is a colon.
				return m_ts.TotalSeconds < 3600d ?
					String.Format("{1}{0}{2}", CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, m_ts.Minutes, m_ts.Seconds.ToString("D2")) :
					DateTimeHelpers.FormatDuration(m_ts);
			}
			catch 
			{}
			// Any exception while formatting falls through to here and yields an empty cell text.
			return string.Empty;
		}

		public int CompareTo(object obj)
		{
			GridTimeSpan rhs = obj as GridTimeSpan;
			// A null or non-GridTimeSpan argument counts as smaller, so this instance sorts after
			// it.
			if (rhs == null)
			{
				return 1;
			}
			return m_ts.CompareTo(rhs.m_ts);
		}

		public UInt64 ToUInt64(IFormatProvider provider)
		{
			return 0;
		}

		public SByte ToSByte(IFormatProvider provider)
		{
			return 0;
		}

		public Double ToDouble(IFormatProvider provider)
		{
			return 0;
		}

		public DateTime ToDateTime(IFormatProvider provider)
		{
			return new DateTime();
		}

		public Single ToSingle(IFormatProvider provider)
		{
			return 0;
		}

		public Boolean ToBoolean(IFormatProvider provider)
		{
			return false;
		}

		public Int32 ToInt32(IFormatProvider provider)
		{
			return 0;
		}

		public UInt16 ToUInt16(IFormatProvider provider)
		{
			return 0;
		}

		public Int16 ToInt16(IFormatProvider provider)
		{
			return 0;
		}

		string IConvertible.ToString(IFormatProvider provider)
		{
			// The explicit IConvertible string conversion reuses the display format above.
			return this.ToString();
		}

		public Byte ToByte(IFormatProvider provider)
		{
			return 0;
		}

		public Char ToChar(IFormatProvider provider)
		{
			return '\0';
		}

		public Int64 ToInt64(IFormatProvider provider)
		{
			return 0;
		}

		public TypeCode GetTypeCode()
		{
			return TypeCode.Empty;
		}

		public decimal ToDecimal (IFormatProvider provider)
		{
			return 0;
		}

		public object ToType (Type conversionType, IFormatProvider provider)
		{
			return null;
		}

		public UInt32 ToUInt32 (IFormatProvider provider)
		{
			return 0;
		}
	}
}
