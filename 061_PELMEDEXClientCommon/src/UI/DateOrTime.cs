using System;
using System.Globalization;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// Short text of when a status holds: until its end if it has one, else since it was set (time today, else date).
    /// </summary>
    public static class DateOrTime
    {
        public static string GetDateOrTimeString(UserStatus status)
        {
            if (status == null)
            {
                return string.Empty;
            }
            if (status.UntilDate.HasValue || status.UntilTime.HasValue)
            {
                DateTime until = status.UntilDate.HasValue ? status.UntilDate.Value.Date + (status.UntilTime.HasValue ? status.UntilTime.Value.TimeOfDay : TimeSpan.Zero) : status.UntilTime.Value;
                return until.Date == DateTime.Today ? until.ToString("t", CultureInfo.CurrentCulture) : until.ToString("g", CultureInfo.CurrentCulture);
            }
            if (status.StatusChanged == DateTime.MinValue)
            {
                return string.Empty;
            }
            DateTime since = status.StatusChanged;
            return since.Date == DateTime.Today ? since.ToString("t", CultureInfo.CurrentCulture) : since.ToString("d", CultureInfo.CurrentCulture);
        }
    }
}
