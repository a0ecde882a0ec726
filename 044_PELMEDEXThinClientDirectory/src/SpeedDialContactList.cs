/*
 * Holds speed dial contacts and finds the first one whose contact entry ID matches a given ID.
 */
using System.Collections.Generic;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.ThinClient.ClientLib;

namespace PELMEDEX.ThinClient.Directory
{
	internal class SpeedDialContactList : List<SpeedDialContact>
	{
		public SpeedDialContact SpeedDialContactForEntryId(string entryId)
		{
			if (entryId != null)
			{
				foreach (SpeedDialContact contact in this)
				{
					// The comparison is case-sensitive; a null or unmatched ID returns null.
					if (string.Compare(contact.ContactEntry.EntryId, entryId) == 0)
					{
						return contact;
					}
				}
			}

			return null;
		}
	}
}
