using System;

namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Contains information for a particular directory view
	/// </summary>
	[System.Serializable()]
	public class DirectoryInfo
	{
		/// <summary>
		/// The unique name of the directory view within the system.
		/// </summary>
		public string IdentityName;

		/// <summary>
		/// A user friendly name of the directory view.
		/// </summary>
		public string DisplayName;

		/// <summary>
		/// A number indicating the type of icon that should be associated with the directory view to represent its type.
		/// </summary>
		public DirectoryDisplayType DisplayType;

		/// <summary>
		/// Specifies if the number of attributes can change.
		/// </summary>
		public bool DynamicFields;

		/// <summary>
		/// Specifies if the directory can be refreshed.
		/// </summary>
		public bool CanRefresh;

		/// <summary>
		/// The approximate size of the directory.
		/// </summary>
		public int ApproximateSize;

		/// <summary>
		/// Whether the directory is a private one.
		/// </summary>
		public bool Private;

		/// <summary>
		/// The category of directory this is.
		/// </summary>
		public DirectoryCategoryType Category;

		/// <summary>
		/// The schema for this directory.
		/// </summary>
		public DirectorySchema Schema;

		/// <summary>
		/// The current Owner
		/// </summary>
		public string Owner;

		/// <summary>
		/// Bit flags read below: 2 allows insert, 4 change, 8 delete and 16384 set primary number.
		/// Owners bypass 2, 4 and 8 but not 16384.
		/// </summary>
		public int Access;

		public bool AllowInsertEntry( string User)
		{
			if (this.IsOwner(User))
			{
				return true;
			}

			bool allow = (this.Access & 2) == 2;

			return allow;
		}

		public bool AllowDeleteEntry( string User, DirectoryContact contact)
		{
			// The directory-level delete right is checked first. Speed-dial entries need nothing
			// more, and other entries also need the contact's own consent.
			if (!this.AllowDeleteEntry(User))
			{
				return false;
			}
			else if (this.Category == DirectoryCategoryType.eDirectoryCategorySpeedDial)
			{
				return true;
			}
			else if (contact != null && contact.CanDelete(User))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		private bool AllowDeleteEntry( string User)
		{
			if (this.IsOwner(User))
			{
				return true;
			}

			bool allow = (this.Access & 8) == 8;

			return allow;
		}

		public bool AllowChangeEntry( string User, DirectoryContact contact)
		{
			if (!this.AllowChangeEntry(User))
			{
				return false;
			}
			else if (this.Category == DirectoryCategoryType.eDirectoryCategorySpeedDial)
			{
				// Speed-dial entries are never changed through this overload, even by the owner.
				return false;
			}
			else if (contact != null && contact.CanChange(User))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		private bool AllowChangeEntry( string User)
		{
			if (this.IsOwner(User))
			{
				return true;
			}

			bool allow = (this.Access & 4) == 4;

			return allow;
		}

		public bool AllowSetPrimaryNumber( string User, DirectoryContact contact)
		{
			bool allow;
			// Speed dial uses the user-level change right because the contact overload always
			// refuses speed dial. An owner returns true before Access is looked at.
			if (this.Category == DirectoryCategoryType.eDirectoryCategorySpeedDial)
			{
				if (this.IsOwner(User))
				{
					return true;
				}
				allow =  this.AllowChangeEntry(User);
			}
			else
			{
				allow = this.AllowChangeEntry( User, contact);
			}

			// Every other path also needs bit 16384. For example, Access 4 alone allows change but
			// not set primary number.
			if (allow)
			{
				allow = (this.Access & 16384) == 16384;
			}
			return allow;
		}


		public string TraceString()
		{
			return string.Format(
@"[{0}:IdentityName={1}, DisplayName={2}, DisplayType={3}, DynamicFields={4}, CanRefresh={5}, ApproximateSize={6}, Private={7}, Category={8}, Owner={9}, Access={10}]",
				this.GetType().FullName, this.IdentityName, this.DisplayName, this.DisplayType, this.DynamicFields, this.CanRefresh, this.ApproximateSize, this.Private, this.Category, this.Owner, this.Access);
		}

		public bool IsOwner(string User)
		{
			// A null or empty Owner means nobody is owner, not even an empty user name. The
			// compare ignores case.
			if (this.Owner != null &&
				this.Owner.Length > 0 &&
				String.Compare(this.Owner, User, true) == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

	} // end of public class DirectoryInfo
}
