/*
 * Computes week-of-year numbers in two ways. One uses a fixed rule of Monday-based weeks, where
 * the first week must hold at least four days of the new year. The other uses the calendar, week
 * rule and first weekday of a named culture.
 */
using System;

namespace Zalvevik.PIM
{
	public class zalvevikFunctions
	{
		public zalvevikFunctions( )
		{
		}

		/// <summary>
		/// Functions to calculate the week numbers are from :
		/// http://www.ibm.com/developerworks/library/l-dtfunc.html
		/// IBM gives credit to an article in the Jan/Feb 2001 issue of
		/// "Business Times" from CRFDigest.
		/// </summary>
		public int WeekNumber_FourDayWeek( System.DateTime date )
		{
			bool blnFourthDayOfYear = false;
			int daynum = date.DayOfYear;
			int dayofjanfirst = ( int )( ( new System.DateTime( date.Year, 1, 1 ) ).DayOfWeek );
			int dayofdecfirst = ( int )( ( new System.DateTime( date.Year, 12, 31 ) ).DayOfWeek );

			if ( dayofjanfirst == 0 ) dayofjanfirst = 7;
			if ( dayofdecfirst == 0 ) dayofdecfirst = 7;

			int daystonextmonday = 8 - dayofjanfirst;
			if ( dayofjanfirst == 4 || dayofdecfirst == 4 )
				blnFourthDayOfYear = true;
			// If 1 January is a Wednesday, daystonextmonday is 5, so day 10 gives Ceiling(5 / 7) =
			// 1; the five-day first week then counts as week 1, giving week 2. If 1 January is a
			// Friday, day 1 gives Ceiling(-2 / 7) = 0 and there is no bump.
			int weekslater = ( int )System.Math.Ceiling( ( daynum - ( double )daystonextmonday ) / 7 );
			int week = weekslater;
			if ( daystonextmonday >= 4 )
				week++;
			if ( week > 52 && blnFourthDayOfYear == false )
				week = 1;
			// Week 0 means the date falls in the last week of the previous year, so that year's 31
			// December is numbered instead.
			if ( week == 0 )
				week = WeekNumber_FourDayWeek( new System.DateTime( date.Year - 1, 12, 31 ) );
			return week;
		}

		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Bindable( false )]
		[System.ComponentModel.Localizable( true )]
		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public int WeekNumber_Culture( System.DateTime dtDate, string strCulture )
		{
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CreateSpecificCulture( strCulture );
			System.Globalization.Calendar cal = ci.Calendar;
			return cal.GetWeekOfYear( dtDate, ci.DateTimeFormat.CalendarWeekRule, ci.DateTimeFormat.FirstDayOfWeek );
		}
	}
}
