using System;

namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Replacement for DateTime.Now that allows implementation swapping for better testability.
    /// </summary>
    public static class SystemTime
    {
        /// <summary>
        /// Defaults to local DateTime.Now. Tests swap the source and should call Reset afterwards,
        /// because the setting is process-wide.
        /// </summary>
        private static Function<DateTime> _Source = CurrentDateTime;

        /// <summary>
        /// Gets or sets a custom source of the current time. This is useful when mocking the 
        /// current time for testing scenarios. Returns the default source (DateTime.Now) if 
        /// a custom one is not set.
        /// </summary>
        public static Function<DateTime> Source
        {
            get { return _Source; }
            // Accepts null, and after that Now would throw when invoked.
            set { _Source = value; }
        }

        /// <summary>
        /// Gets the current time from the src provider.
        /// </summary>
        public static DateTime Now
        {
            // Evaluated on every read, so a replaced source takes effect immediately.
            get { return _Source(); }
        }

        /// <summary>
        /// Resets SystemTime to use the default time provider (DateTime.Now)
        /// </summary>
        public static void Reset()
        {
            _Source = CurrentDateTime;
        }

        private static DateTime CurrentDateTime()
        {
            return DateTime.Now;
        }
    }
}
