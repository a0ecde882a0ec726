/*
 * Formats a user's status as text and decides whether the user is available. StatusDetailsLong
 * joins the until-time from StatusUntilTime, the forward number and the notes with two spaces.
 * When there is nothing to show, it returns a localized default or an empty string.
 * IsUserAvailable applies ordered checks to the status flags.
 */
namespace PELMEDEX.ThinClient.ClientHelpers
{
	using System;
	using System.Text;
	using IceLib=PELMEDEX.IceLib.People;

	public class Status
	{

		/// <summary>
		/// Build a verbose statement
		/// </summary>
		/// <param name="status">status to build from</param>
		/// <returns>String representing status</returns>
		public static string StatusDetailsLong(IceLib.UserStatus status)
		{
			return StatusDetailsLong(status, true);
		}
		/// <summary>
		/// Example: an until date, forward number "555" and no notes give the STATUS_UNTIL text
		/// with the formatted time, two spaces, then STATUS_AT followed by "555". The default
		/// description (or "") is returned both for a null status and when all three parts are
		/// empty.
		/// </summary>
		public static string StatusDetailsLong(IceLib.UserStatus status, bool AllowDefaultStatusDescriptionReturn)
		{
			//check parameters
			if (null == status)
			{
				if (AllowDefaultStatusDescriptionReturn == true)
					return Localization.LoadString("STATUS_DESC_DEFAULT");
				else
					return string.Empty;
			}

			//create variables
			System.Text.StringBuilder sb = new StringBuilder();
			// Always uses the long date format.
			string tmp = StatusUntilTime(status, true);

			//create output
			if (tmp.Length > 0)
			{
				sb.Append(string.Format(Localization.LoadString("STATUS_UNTIL"), tmp));
			}
			if (!string.IsNullOrEmpty(status.ForwardNumber))
			{
				if (sb.Length > 0)
				{
					sb.Append("  ");
				}
				sb.Append(Localization.LoadString("STATUS_AT"));
				sb.Append(status.ForwardNumber);
			}
			if (!string.IsNullOrEmpty(status.Notes))
			{
				if (sb.Length > 0)
				{
					sb.Append("  ");
				}
				sb.Append(status.Notes);
			}
			if (sb.Length == 0)
			{
				if (AllowDefaultStatusDescriptionReturn == true)
					return Localization.LoadString("STATUS_DESC_DEFAULT");
				else 
					return string.Empty;
			}

			//return
			return sb.ToString();
		}

		/// <summary>
		/// The date uses the LONG_DATE or SHORT_DATE resource pattern and the time uses the short
		/// time pattern. TIME_SEPERATOR is added only when both are present. Returns "" when
		/// neither is set.
		/// </summary>
		public static string StatusUntilTime(IceLib.UserStatus status, bool longDate)
		{
			if (null == status)
			{
				return string.Empty;
			}
			System.Text.StringBuilder sb = new StringBuilder();
			if (status.UntilDate != null)
			{
				if (longDate)
				{
					sb.Append(status.UntilDate.Value.ToString(Localization.LoadString("LONG_DATE")));
				}
				else
				{
					sb.Append(status.UntilDate.Value.ToString(Localization.LoadString("SHORT_DATE")));
				}
			}

			if (status.UntilTime != null)
			{
				if (sb.Length > 0)
				{
					sb.Append(Localization.LoadString("TIME_SEPERATOR"));
				}

				sb.Append(status.UntilTime.Value.ToShortTimeString());
			}

			return sb.ToString();
		}

		/// <summary>
		/// The order of checks matters. Do-not-disturb and on-phone make the user unavailable
		/// before forwarding is considered. A forward status, or a status.UserId starting with
		/// "x-pelmedex-", counts as available even when the user is not logged in. userId is used
		/// only for tracing, while the checks read status.UserId.
		/// </summary>
		public static bool IsUserAvailable(string userId, IceLib.UserStatus status)
		{
			if (null == status)
			{
				TraceTopics.Status.verbose("Status.IsUserAvailable invalid status or status message user:{} status{}statusmessage:{}", userId, status);
				// Error or no status?
				return false;
			}
			// Grab the status message details based on the user id and their current status
			if (status.StatusMessageDetails.IsDoNotDisturbStatus)
			{
				// Do not disturb
				TraceTopics.Status.verbose("Status.IsUserAvailable user is in DND status user:{} status{} statusmessage:{}", userId, status);
				return false;
			}
			if (status.OnPhone)
			{
				// On Phone
				TraceTopics.Status.verbose("Status.IsUserAvailable user is in on phone user:{} status{}", userId, status);
				return false;
			}
			if (status.StatusMessageDetails.IsForwardStatus)
			{
				// Calls forwarded
				TraceTopics.Status.verbose("Status.IsUserAvailable user is in forward status user:{} status{} statusmessage:{}", userId, status);
				return true;
			}
			if (status.UserId.StartsWith("x-pelmedex-", StringComparison.OrdinalIgnoreCase))
			{
				// The status aggregator gives no time restrictions.
				TraceTopics.Status.verbose("Status.IsUserAvailable user status is from status aggregator user:{} status{}", userId, status);
				return true;
			}
			// Not in an available state
			if (!status.LoggedIn)
			{
					TraceTopics.Status.verbose("Status.IsUserAvailable user is not logged in user:{} status{}", userId, status);
					return false;
			}

			TraceTopics.Status.verbose("Status.IsUserAvailable user must be available user:{} status{}", userId, status);
			// Everything checks out, they are available
			return true;
		}
	}
}
