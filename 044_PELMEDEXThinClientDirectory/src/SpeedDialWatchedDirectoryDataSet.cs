/*
 * Extends the watched directory table with a speed dial display name column, sorts the default
 * view by it, and fills it from each contact entry's displayable identifier before the base row
 * update runs.
 */
using System.Data;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.ThinClient.Directory
{
	internal class SpeedDialWatchedDirectoryDataSet : WatchedDirectoryDataSet
	{
		private const string SPEED_DIAL_DISPLAY_NAME_COLUMN = "SpeedDialDisplayName";

		private DataColumn m_displayNameColumn;


		public SpeedDialWatchedDirectoryDataSet()
		{
			// Add the speed dial display name column
			m_displayNameColumn = Directory.Columns.Add(SPEED_DIAL_DISPLAY_NAME_COLUMN, typeof(string));
			m_displayNameColumn.Caption = Localization.LoadString("SPEEDDIALDISPEED_DIAL_DISPLAY_NAME_COLUMN");

			// Sort on the speed dial display name column by default
			Directory.DefaultView.Sort = string.Format("{0} ASC", SPEED_DIAL_DISPLAY_NAME_COLUMN);
		}

		protected override void UpdateDirectoryRow(DirectoryDataSet.DirectoryRow row, ContactEntry entry, UserStatus status)
		{
			if (row != null)
			{
				// A null entry writes an empty string, clearing any earlier name left in the row.
				row[SPEED_DIAL_DISPLAY_NAME_COLUMN] = (entry != null) ? entry.GetDisplayableIdentifier() : string.Empty;
			}

			// The base update still runs when the row is null.
			base.UpdateDirectoryRow(row, entry, status);
		}
	}
}
