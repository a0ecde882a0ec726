using System;
using System.Collections.Generic;
using PELMEDEX.Collections;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.People;
using PELMEDEX.IO;
using System.IO;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// Provides methods to ease the retrieval and usage of outbound email mailboxes.
	/// </summary>
	public class AdvancedOutboundEmailHelper
	{
		#region Local Fields

		/// <summary>
		/// Global singleton instance of the AdvancedOutboundEmailHelper class.
		/// </summary>
		private static readonly AdvancedOutboundEmailHelper _HelperInstance;

		/// <summary>
		/// Name of the file that saves information about the outbound workgroup information used last.
		/// </summary>
		private const string _MruFileName = "PELMEDEX.OutboundEmailLastUsed";

		/// <summary>
		/// Name of the workgroup that the user is a member of that has only one outbound email mailbox. If the user is member of 
		/// more than one, its empty string. 
		/// </summary>
		private string _OutboundEmailWorkgroupName = string.Empty;

		/// <summary>
		/// The mailbox that represents the outbound email mailbox at the single workgroup the user is a member of. Null, if the
		/// user is a member of multiple workgroups.
		/// </summary>
		private ACDRoutingOutboundMailbox _OutboundEmailWorkgroupMailbox;

		/// <summary>
		/// Indicates if the user is a member of multiple outbound email workgroups.
		/// </summary>
		private bool _IsMemberOfMultipleOutboundEmailWorkgroups;

		/// <summary>
		/// Most recently used manager. Keeps track of the mailbox that the user last used as the outbound email mailbox.
		/// </summary>
		private MruManager<string, LastUsedOutboundMailboxConfiguration> _MruManager;

		#endregion

		/// <summary>
		/// Empty constructor.
		/// </summary>
		private AdvancedOutboundEmailHelper()
		{
			// Loading runs in the private constructor, so the most recently used file is read when
			// the singleton is first touched.
			InitializeLastUsed();		
		}

		/// <summary>
		/// Static constructor.
		/// </summary>
		static AdvancedOutboundEmailHelper()
		{
			_HelperInstance = new AdvancedOutboundEmailHelper();
		}


		/// <summary>
		/// Returns the static singleton of the AdvancedOutboundEmailHelper class.
		/// </summary>
		public static AdvancedOutboundEmailHelper Instance
		{
			get
			{
				return _HelperInstance;
			}
		}

		#region Members
		
		/// <summary>
		/// Returns the outbound email mailbox information used last.
		/// </summary>
        /// <returns>The outbound email mailbox configuration used last.</returns>
		public LastUsedOutboundMailboxConfiguration GetLastUsed()
		{
			if (this._MruManager == null)
			{
				this.InitializeLastUsed();
			}

			// The list holds at most one entry, so its first element is the only mailbox that was
			// used last.
			if (this._MruManager.MostRecentlyUsedList.ToList().Count >= 1)
			{
				SerializableKeyValuePair<string, LastUsedOutboundMailboxConfiguration> prmo = this._MruManager.MostRecentlyUsedList.ToList()[0];
				if (prmo != null)
				{
					return prmo.Value;
				}
			}
			// When nothing has been saved, an empty structure with null fields is returned instead
			// of null.
			return new LastUsedOutboundMailboxConfiguration();			
		}

		/// <summary>
		/// Updates the MRU list of workgroups and mailbox information.
		/// </summary>
		/// <param name="workgroupName">Name of the workgroup.</param>
		/// <param name="workgroupMailAddress">The email adress of the mailbox.</param>
		/// <param name="workgroupDisplayName">The disply name of the mailbox.</param>
		public void UpdateLastUsed(string workgroupName, string workgroupMailAddress, string workgroupDisplayName)
		{
			if (this._MruManager == null)
			{
				this.InitializeLastUsed();
			}

			LastUsedOutboundMailboxConfiguration lastUsedObj = new LastUsedOutboundMailboxConfiguration(workgroupName, workgroupMailAddress, workgroupDisplayName);
			// A workgroup that is already listed is overwritten in place rather than added twice.
			if (this._MruManager.MostRecentlyUsedList.Contains(workgroupName))
			{
				this._MruManager.MostRecentlyUsedList[workgroupName] = lastUsedObj;
			}
			else
			{
				this._MruManager.MostRecentlyUsedList.Add(workgroupName, lastUsedObj);
			}
			// FileMode.Create truncates the file, so every update rewrites the whole list.
			this._MruManager.Save(IsolatedStorageUtilities.GetIsolatedStorageFileStream(AdvancedOutboundEmailHelper._MruFileName, FileMode.Create));
		}

		/// <summary>
		/// Initializes the MRU file and structure.
		/// </summary>
		private void InitializeLastUsed()
		{
			// Both the constructor argument and MaxEntries limit the list to one entry, so only
			// the latest mailbox is kept.
			this._MruManager = new MruManager<string, LastUsedOutboundMailboxConfiguration>(AdvancedOutboundEmailHelper._MruFileName, 1);
			this._MruManager.MostRecentlyUsedList.MaxEntries = 1;
			// OpenOrCreate means a first run with no file still loads, starting with an empty
			// list.
			this._MruManager.Load( IsolatedStorageUtilities.GetIsolatedStorageFileStream( this._MruManager.Id, FileMode.OpenOrCreate ) );
		}

        #endregion

        #region Properties

        /// <summary>
        /// Returns the mailbox that represents the outbound email mailbox at the single 
		/// workgroup the user is a member of. Null, if the user is a member of multiple 
		/// workgroups.
        /// </summary>
        public ACDRoutingOutboundMailbox OutboundEmailWorkgroupMailbox
		{
			get
			{
				// This flag is set only by reading OutboundEmailWorkgroups, so its value can be
				// stale until that property has been read.
				if (this.IsMemberOfMultipleOutboundEmailWorkgroups)
				{
					return null;
				}
				else
				{
					return this._OutboundEmailWorkgroupMailbox;
				}
			}
		}

		/// <summary>
		/// Returns the name of the outbound email workgroup that the user is a member of. 
		/// Empty, if the user is a member of multiple outbound email workgroups.
		/// </summary>
		public string OutboundEmailWorkgroupName
		{
			get
			{
				if (this.IsMemberOfMultipleOutboundEmailWorkgroups)
				{
					return string.Empty;
				}
				else
				{
					return this._OutboundEmailWorkgroupName;
				}
			}
		}

		/// <summary>
		/// Indicates if the user is a member of multiple outbound email workgroups.
		/// </summary>
		public bool IsMemberOfMultipleOutboundEmailWorkgroups
		{
			get
			{
				return this._IsMemberOfMultipleOutboundEmailWorkgroups;
			}
		}

        /// <summary>
        /// Returns a list of all the outbound-email workgroups that the user is a member of. And their mailboxes.
        /// </summary>
        public SortedList<string, List<ACDRoutingOutboundMailbox>> OutboundEmailWorkgroups
		{
			get
			{
				// A SortedList orders workgroups by name, so index 0 is the alphabetically first
				// workgroup.
				SortedList<string, List<ACDRoutingOutboundMailbox>> dictWorkgroups = new SortedList<string, List<ACDRoutingOutboundMailbox>>();

				try
				{
					foreach (WorkgroupDetails workgroup in WorkgroupDetailsManager.MemberOf.WorkgroupDetails)
					{
						if ((workgroup.AcdRoutingOutboundMailboxes != null) && (workgroup.AcdRoutingOutboundMailboxes.Count > 0))
						{
							dictWorkgroups.Add(workgroup.Name, new List<ACDRoutingOutboundMailbox>(workgroup.AcdRoutingOutboundMailboxes));
						}
					}
				}
				catch (IceLibException ex)
				{
					// On an IceLib error the workgroups found so far are still returned and the
					// flags below are computed from them.
					TraceTopics.Desktop.exception(ex, "An IceLib error occurred while trying retreive outbound mailbox settings.");
				}

				// By default assume that the user is not a member of a workgroup that contains multiple
				this._IsMemberOfMultipleOutboundEmailWorkgroups = false;

				// Try and determine if this workgroup is a member of one or multiple workgroups.
				if (dictWorkgroups.Count > 0)
				{
					// The flag becomes true when there is more than one workgroup or the first
					// workgroup has more than one mailbox.
					if ((dictWorkgroups.Count > 1) || (dictWorkgroups.Values[0].Count > 1))
						this._IsMemberOfMultipleOutboundEmailWorkgroups = true;
				}

				// If the user is only a member of one workgroup that has outbound email mailboxes assigned, use that mailbox as the mailbox that's used.
				// Store the informatin in a global
				if ((this._IsMemberOfMultipleOutboundEmailWorkgroups == false) && (dictWorkgroups.Count > 0))
				{
					// Every read with one mailbox also rewrites the last-used file through
					// UpdateLastUsed.
					this._OutboundEmailWorkgroupMailbox = dictWorkgroups.Values[0][0];
					this._OutboundEmailWorkgroupName = dictWorkgroups.Keys[0];
					this.UpdateLastUsed(this._OutboundEmailWorkgroupName, this._OutboundEmailWorkgroupMailbox.Address, this._OutboundEmailWorkgroupMailbox.DisplayName);
				}

				return dictWorkgroups;
			}
		}

		/// <summary>
		/// Indicates if the user is a member of any workgroups with outbound email mailboxes.
		/// </summary>
		public bool IsOutboundEmailWorkgroupMember
        {
			get
			{
				// Each reading of OutboundEmailWorkgroups queries the workgroups again and can
				// save the file again, and this line reads it twice.
				if ((this.OutboundEmailWorkgroups != null) && (this.OutboundEmailWorkgroups.Count > 0))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		#endregion
		#region Nested Type: LastUsedOutboundMailboxConfiguration
		
        /// <summary>
        /// Serializable structure that holds information about the outbound email mailbox configurations last used
        /// </summary>
        [Serializable()]
		public struct LastUsedOutboundMailboxConfiguration
		{
			/// <summary>
			/// The email address of the outbound mailbox used
			/// </summary>
			private string _WorkgroupMailAddress;

			/// <summary>
			/// Email address of the outbound mailbox used last.
			/// </summary>
			public string WorkgroupMailAddress{
				get
				{
					return this._WorkgroupMailAddress;
				}
				set
				{
					this._WorkgroupMailAddress = value;
				}
			}

			/// <summary>
			/// The display name of the outbound mailbox used last.
			/// </summary>
			private string _WorkgroupMailDisplayName;

			/// <summary>
			/// The display name of the outbound mailbox used last.
			/// </summary>
			public string WorkgroupMailDisplayName{
				get
				{
					return this._WorkgroupMailDisplayName;
				}
				set
				{
					this._WorkgroupMailDisplayName = value;
				}
			}

			/// <summary>
			/// Name of the workgroup of the outbound mailbox that was used last.
			/// </summary>
			private string _WorkgroupName;

			/// <summary>
			/// Name of the workgroup of the outbound mailbox that was used last.
			/// </summary>
			public string WorkgroupName{
				get
				{
					return this._WorkgroupName;
				}
				set
				{
					this._WorkgroupName = value;
				}
			}

            /// <summary>
            /// Creates an instance of the structure based on the passed parameters.
            /// </summary>
            /// <param name="workgroupName">Name of the workgroup that contains the workgroup used last.</param>
            /// <param name="workgroupMailAddress">Email address of the outbound mailbox that was used last.</param>
            /// <param name="workgroupMailDisplayName">Display name of the outbound mailbox that was used last.</param>
			public LastUsedOutboundMailboxConfiguration(string workgroupName, string workgroupMailAddress, string workgroupMailDisplayName)
			{
				// A struct constructor must assign every field before it returns.
				_WorkgroupName = workgroupName;
				_WorkgroupMailAddress = workgroupMailAddress;
				_WorkgroupMailDisplayName = workgroupMailDisplayName;
			}
		}

		#endregion
	}
}
