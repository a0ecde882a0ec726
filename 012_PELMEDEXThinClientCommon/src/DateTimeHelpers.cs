using System;
namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// A grab bag of date time helpers.
	/// </summary>
	public abstract class DateTimeHelpers
	{
		/// <summary>
		/// Standard numeric format that pads to two digits, so 5 minutes renders as "05".
		/// </summary>
		private static readonly string D2 = "D2";

		/// <summary>
		/// A method to format durations.
		/// </summary>
		/// <param name="start">Start time to calculate from.</param>
		/// <returns>A <see cref="string"/> duration formatted as specified by the <see cref="DURATION_FORMAT"/> field.</returns>
		public static string FormatDuration(DateTime start)
		{
			TimeSpan runTime;
			string runTimeString;
			
			// Any failure, such as a bad localized format string, yields an empty string, not an
			// exception.
			try 
			{
				// A start time later than now gives a negative span, which the overload below
				// clamps to zero.
				runTime = DateTime.Now.Subtract(start);
				runTimeString = FormatDuration(runTime);
			}
			catch 
			{
				runTimeString = String.Empty;
			}
			
			return runTimeString;
		}

		/// <summary>
		/// A method to format durations.
		/// </summary>
		/// <param name="span">Time span to format.</param>
		/// <returns>A <see cref="string"/> duration formatted as specified by the 
		/// <see cref="DURATION_FORMAT"/> field.  Leading days are formatted as specified by 
		/// the <see cref="ONE_DAY_DURATION_FORMAT"/> or the <see cref="MULTIUPLE_DAY_DURATION_FORMAT"/>
		/// <see langword="string"/>.</returns>
		public static string FormatDuration(TimeSpan span)
		{
			string timeString;
			string runTimeString;
			
			try 
			{
				// Negative spans are clamped to zero, so they format as no elapsed time.
				if (span.Ticks < 0)
				{
					span = new TimeSpan(0);
				}			
			
				// Arguments are {0} separator, {1} hours, {2} padded minutes and {3} padded
				// seconds; the localized format decides their layout. Hours are unpadded and never
				// exceed 23, because whole days are split off.
				timeString = String.Format(DURATION_FORMAT, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, span.Hours, span.Minutes.ToString(D2), span.Seconds.ToString(D2));
			
				// Exactly one day uses the singular format. For example, 1 day 2:05:09 passes 1
				// and the time string to ONE_DAY_DURATION_FORMAT.
				if (span.Days == 1)
				{
					runTimeString = String.Format(ONE_DAY_DURATION_FORMAT, span.Days, timeString);
				} 
				else if (span.Days > 1) 
				{
					runTimeString = String.Format(MULTIUPLE_DAY_DURATION_FORMAT, span.Days, timeString);
				}
				else 
				{
					runTimeString = timeString;	
				}
			}
			catch 
			{
				runTimeString = String.Empty;
			}
			
			return runTimeString;
		}

		/// <summary>
		/// Duration format.
		/// </summary>
		public static readonly string DURATION_FORMAT = Localization.LoadString("DURATION_FORMAT");

		/// <summary>
		/// One day duration format.
		/// </summary>
		public static readonly string ONE_DAY_DURATION_FORMAT = Localization.LoadString("ONE_DAY_DURATION_FORMAT");

		/// <summary>
		/// Multiple day duration format.
		/// </summary>
		public static readonly string MULTIUPLE_DAY_DURATION_FORMAT = Localization.LoadString("MULTIUPLE_DAY_DURATION_FORMAT");
	}
}
