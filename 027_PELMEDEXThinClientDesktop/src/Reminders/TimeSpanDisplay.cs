using System;

namespace PELMEDEX.ThinClient.Desktop.Reminders
{
	/// <summary>
	/// Associates a snooze duration with a user-friendly snooze duration string
	/// </summary>
	public class TimeSpanDisplay
	{
		private readonly string _Display;
		private readonly TimeSpan _Duration;

		/// <summary>
		/// The label is not derived from the duration, so the caller must keep the two consistent.
		/// </summary>
		public TimeSpanDisplay(TimeSpan duration, string display)
		{
			_Duration = duration;
			_Display = display;
		}

		public string Display
		{
			get { return _Display; }
		}

		public TimeSpan Duration
		{
			get { return _Duration; }
		}
	}
}
