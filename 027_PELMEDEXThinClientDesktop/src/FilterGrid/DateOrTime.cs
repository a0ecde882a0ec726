/*
 * Holds a DateTime with flags saying whether its date, its time or both are meaningful, and
 * formats it for the grid. Set clears the unused part, so comparison and equality look only at
 * what is kept. ToString picks one of the localized format strings by how many days the value is
 * from DateTime.Now. It then adds the culture's short time without seconds. CompareTo orders by
 * the stored DateTime, and the IConvertible members return fixed defaults apart from ToString.
 */
using System;
using System.Text;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
    /// <summary>
    /// This is used in the Queues and Delegates grid to 
    /// represent a date and a time. We do not display the seconds
    /// in these grids
    /// </summary>
    public class DateOrTime : IComparable, IConvertible
    {
		private DateTime _datetime;
        private bool _bHasTime;
        private bool _bHasDate;
        
		public DateOrTime(DateTime dt, bool HasTime, bool HasDate)
		{
			Set(dt, HasTime, HasDate);
		}

		public DateOrTime(DateTime dt )
		{
			Set(dt, true, true);
		}

		/// <summary>
		/// A time-only value is pinned to 1 January of year 1, and a date-only value to midnight.
		/// With neither flag set, _datetime keeps whatever it held before, which is the default on
		/// construction.
		/// </summary>
		public void Set(DateTime dt, bool HasTime, bool HasDate)
		{
			_bHasTime = HasTime;
            _bHasDate = HasDate;
            if (HasTime && HasDate)
            {
                _datetime = dt;
            }
            else 

            if (HasTime)
            {
                _datetime = new DateTime(DateTime.MinValue.Year, 1, 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
            }
            else if (HasDate)
            {
                _datetime = new DateTime(dt.Year, dt.Month, dt.Day); 
            }
		}

		/// <summary>
		/// These are loaded once when the type is initialized and used as custom DateTime format
		/// strings.
		/// </summary>
		public static string DATE = Localization.LoadString("GRID_DATE");
        public static string DATE_TODAY = Localization.LoadString("GRID_DATE_TODAY");
		public static string DATE_RECENT = Localization.LoadString("GRID_DATE_RECENT");
        public static string DATE_SOON = Localization.LoadString("GRID_DATE_SOON");
        public static string DATE_DIFF_YEAR = Localization.LoadString("GRID_DATE_YEAR");
        public static string DATE_TIME_SEPERATOR = Localization.LoadString("GRID_DATE_TIME_SEPERATOR");

        public override string ToString()
		{
			try
			{
				if(!_bHasTime && !_bHasDate)
				{
					return string.Empty;
				}

				StringBuilder strBuilder = new StringBuilder();

				// Days truncates toward zero. With now at 15:00, tomorrow at 09:00 is 18 hours
				// away, so Days is 0 and the value takes DATE_RECENT. A date three days ahead at
				// midnight is 2 days 9 hours away, so Days is 2 and it takes DATE_SOON. As a
				// result, DATE_SOON covers only 1 to 4 days.
				int daysAway = DaysAway;
				if(_bHasDate && IsSameDay)
				{
					strBuilder.Append(_datetime.ToString(DATE_TODAY));
				}
				else if(_bHasDate && (daysAway > -5) && (daysAway <=  0))
				{
					strBuilder.Append(_datetime.ToString(DATE_RECENT));
				}
				else if(_bHasDate && (daysAway >=  0) && (daysAway <  5))
				{
					strBuilder.Append(_datetime.ToString(DATE_SOON));
				}
				else if(_bHasDate && IsSameYear)
				{
					strBuilder.Append(_datetime.ToString(DATE));
				}
				else if(_bHasDate)
				{
					strBuilder.Append(_datetime.ToString(DATE_DIFF_YEAR));
				}

				if(_bHasTime)
				{
					if(strBuilder.Length > 0)
						strBuilder.Append(DATE_TIME_SEPERATOR);
					// "t" is the current culture's short time pattern, which leaves out seconds.
					strBuilder.Append(_datetime.ToString("t"));
				}

				return strBuilder.ToString();
			}
			catch(Exception e)
			{
				// A bad localized format string ends up here, and the cell shows nothing.
				TraceTopics.Desktop.exception(e, "DateOrTime.ToString");
				return string.Empty;
			}

	    }

		private bool IsSameDay
		{
			get
			{
				if(_bHasDate)
				{
					DateTime dt = DateTime.Now;
					if((_datetime.DayOfYear == dt.DayOfYear) && (_datetime.Year == dt.Year))
						return true;
					else
						return false;
				}
				else
					return true;
			}
		}

		private int DaysAway
		{
			get
			{
				if(_bHasDate)
				{
					return (_datetime - DateTime.Now).Days;
				}
				return 0;
			}
		}

		private bool IsSameYear
		{
			get
			{
				if(_bHasDate)
				{
					if(DateTime.Now.Year == _datetime.Year)
						return true;
				}
				return false;
			}
		}

		#region IComparable Members

		public override int GetHashCode()
		{
			return _datetime.GetHashCode ();
		}

		/// <summary>
		/// A raw DateTime is equal only when both date and time are kept. Otherwise both flags and
		/// the stored value must match, which agrees with GetHashCode using _datetime alone.
		/// </summary>
		public override bool Equals(object obj)
		{
			if((obj is DateTime) && _bHasDate && _bHasTime)
				return _datetime.Equals(obj);
			else
			{
				DateOrTime compareObj = obj as DateOrTime;
				if(null == compareObj)
				{
					return false;
				}
				else
				{
					return (
						(compareObj._bHasDate == _bHasDate) && 
						(compareObj._bHasTime == _bHasTime) && 
						_datetime.Equals(compareObj._datetime)
					);
				}
			}
		}

        /// <summary>
        /// Flags are ignored once either side is non-empty, so a time-only value, stored in year 1,
        /// sorts before any dated value.
        /// </summary>
        public int CompareTo(object obj)
        {
            DateOrTime da = obj as DateOrTime;
            if (da == null)    
                return 1;       // all actual iteminfo's are greater than empty

            // if both empty, then equal
            if ((!da._bHasDate && !_bHasDate) && (!da._bHasTime && !_bHasTime))
                return 0;

            return _datetime.CompareTo(da._datetime);
        }

        #endregion

        #region IConvertible Members

        /// <summary>
        /// Every numeric, char, bool and DateTime conversion returns a zero or default value,
        /// ToType returns null, and GetTypeCode reports Empty.
        /// </summary>
        public UInt64 ToUInt64(IFormatProvider provider)
		{
			return 0;
		}

		public sbyte ToSByte(IFormatProvider provider)
		{
			return 0;
		}

		public double ToDouble(IFormatProvider provider)
		{
			return 0F;
		}

		public DateTime ToDateTime(IFormatProvider provider)
		{
			return new DateTime();
		}

		public float ToSingle(IFormatProvider provider)
		{
			return 0F;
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

		String IConvertible.ToString(IFormatProvider provider)
		{
			return ToString();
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

		public Decimal ToDecimal(IFormatProvider provider)
		{
			return new Decimal();
		}

		public object ToType(Type conversionType, IFormatProvider provider)
		{
			return null;
		}

		public UInt32 ToUInt32(IFormatProvider provider)
		{
			return 0;
		}

		#endregion
	}
}
