using System;
using System.Xml;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.ThinClient.Docking;
using System.Text;
using System.Collections;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary> Summary description for PageDescription. </summary>
	public class PageDescription
	{
		#region Public Members

		/// <summary>
		/// Fields default to empty strings so the Length checks in Valid, IsSpeedDialDirectory and
		/// IsSearchProcesses never meet null unless a caller assigns null.
		/// </summary>
		public string		Category = string.Empty;
		public string		CategoryEx = string.Empty;
		public string		PageID = string.Empty;
		public string		Label = string.Empty;
		public string		Shortcut = string.Empty;
		public bool			Locked;
		/// <summary>
		/// Null by default, unlike the other strings; ToXML writes it as given, and CreateFromXML
		/// reads a missing attribute back as an empty string.
		/// </summary>
		public string		OriginalDescrption = null;
		public string	    Configuration = string.Empty;

		public static PageDescription CreateDirectoryPageDescription(string DirectoryIdentifier, bool DirectoryIsLocked, string DirectoryLabel)
		{
			PageDescription	pdTmp = new PageDescription();

			pdTmp.Category = "Directory";
			if (DirectoryIdentifier != null && DirectoryIdentifier.Length > 0)
			{
				pdTmp.PageID = DirectoryIdentifier;
			} // end if

			if (DirectoryLabel != null && DirectoryLabel.Length > 0)
			{
				pdTmp.Label = DirectoryLabel;
			} // end if

			pdTmp.Locked = DirectoryIsLocked;
			// Pipe-separated form Category|PageID|LOCKED-or-empty|Label, the same layout the
			// string constructor parses, e.g. "Directory|abc|LOCKED|Sales".
			pdTmp.OriginalDescrption = string.Format("Directory|{0}|{1}|{2}",
				pdTmp.PageID,
				pdTmp.Locked ? "LOCKED" : "",
				pdTmp.Label);
			return pdTmp;
		} // end CreateDirectoryPageDescription()

		/// <summary> Returns a page description that can be used to create a Speed Dials page (DirectoryCategoryType.SpeedDial). </summary>
		public static PageDescription CreateSpeedDialPageDescription(string SpeedDialIdentifier, bool SpeedDialIsLocked, string SpeedDialLabel)
		{
			PageDescription pdTmp = PageDescription.CreateDirectoryPageDescription(SpeedDialIdentifier, SpeedDialIsLocked, SpeedDialLabel);
			
			pdTmp.CategoryEx = DirectoryCategoryType.eDirectoryCategorySpeedDial.ToString();
			// Overrides the pipe string set by CreateDirectoryPageDescription, so speed dial pages
			// carry an empty original description.
			pdTmp.OriginalDescrption = string.Empty;		// no original description since this isn't passed to connect anymore.
			return pdTmp;
		} // end CreateSpeedDialPageDescription()

		/// <summary> Creates a page description for the current user's queue (as a Directory). </summary>
		public static PageDescription CreateMyInteractionsPageDescription()
		{
			return CreateMyInteractionsPageDescription(null);
		} // end CreateMyInteractionsPageDescription()

		public static PageDescription CreateMyInteractionsPageDescription(string alternateLabel)
		{
			PageDescription		pdTmp = new PageDescription();
			
			pdTmp.Category = "MyInteractions";
			pdTmp.Locked = true;
			if (alternateLabel != null && alternateLabel.Length > 0)
			{
				pdTmp.Label = alternateLabel;
			} // end if
			else
			{
				pdTmp.Label = Localization.LoadString("MY_INTERACTIONS");
			} // end else
			// Fixed string: PageID stays empty here, so Valid is false for this description.
			pdTmp.OriginalDescrption = string.Format("MyInteractions||LOCKED|");
			// F2 is stored by name; QuickKeyManager maps Keys values, so whatever reads Shortcut
			// must parse the name back.
			pdTmp.Shortcut = System.Windows.Forms.Keys.F2.ToString();

			return pdTmp;
		} // end CreateMyInteractionsPageDescription()

		public static PageDescription CreateDialPadPageDescription()
		{
			PageDescription		pdTmp = new PageDescription();
			
			pdTmp.Category = "DialPad";
			pdTmp.Label = Localization.LoadString("DIAL_PAD");

			return pdTmp;
		} // end CreateDialPadPageDescription()

		public static PageDescription CreateWorkItemsPageDescription(string userName)
		{
			bool isUser = false;
			// Case-insensitive user match; only the signed-in user's own work items page is
			// locked.
			isUser = string.Compare(userName, ConnManager.User, true) == 0;
			PageDescription pdTmp = new PageDescription();

			pdTmp.Category = "Work Items Queue";
			pdTmp.Locked = isUser;
			pdTmp.Label = Localization.LoadString("WORK_ITEMS");
			// PageID carries a "Work Items Queue:" prefix, while OriginalDescrption holds the bare
			// user name in its second field.
			pdTmp.PageID = "Work Items Queue:" + userName;
			pdTmp.OriginalDescrption = string.Format("Work Items Queue|{0}|{1}|", userName, isUser ? "LOCKED" : "");
			return pdTmp;
		} // end CreateWorkItemsPageDescription()

		public static PageDescription CreateSearchProcessesPageDescription()
		{
			PageDescription pdTmp = new PageDescription();

			pdTmp.Category = "Process Automation";
			pdTmp.PageID = "Search Processes";
			pdTmp.Label = Localization.LoadString("SEARCH_PROCESSES");

			return pdTmp;
		}
		
		/// <summary>
		/// Does not set Locked or OriginalDescrption; CategoryEx holds the directory category name,
		/// which IsSpeedDialDirectory parses back.
		/// </summary>
		public static PageDescription CreateDirectoryPageDescription(DirectoryInfo di)
		{
			PageDescription pdTmp = new PageDescription();

			pdTmp.Category = "Directory";
			// di is dereferenced without a null check, so a null argument throws.
			pdTmp.CategoryEx = di.Category.ToString();
			pdTmp.PageID = di.IdentityName;
			pdTmp.Label = di.DisplayName;

			return pdTmp;
		} // end CreateDirectoryPageDescription()

		/// <summary> Will search available directories (if connection is up) and return a directory that matches the given description. Null if not found. </summary>
		/// <returns> the directory (DirectoryInfo) that matches the description or null if not found. </returns>
		public static DirectoryInfo GetDirectoryInfoForPageDescription(PageDescription pd)
		{
			DirectoryInfo diRetVal = null;

			using (ScopeTrace st = TraceTopics.Desktop.scope("GetDirectoryInfoForPageDescription"))
			{
				try
				{
					if (pd != null)
					{
						// if this is a directory
						if (pd.IsDirectory)
						{
							if (pd.PageID != null && pd.PageID.Length > 0)
							{
								// Query available directories if connection is up
								DirectoryInfo[]	diFoundDirectories;
								if (ConnManager.Up)
								{
									if (ConnManager.Directories.GetAvailableDirectories(out diFoundDirectories))
									{
										// Look at each available directory and look for a mach
										foreach (DirectoryInfo diTmp in diFoundDirectories)
										{
											if (diTmp.IdentityName == pd.PageID)
											{
												diRetVal = diTmp;
                        TraceTopics.Desktop.note("Found match with directory identifier '{}'", diTmp.IdentityName);
												break;
											} // end if
										} // end foreach
									} // end if
								} // end if
								else
								{
                  TraceTopics.Desktop.status("Connection is not up.  Not queryiung available directories.");
								} // end else
							} // end if
							else
							{
                TraceTopics.Desktop.error("PageID in page description is either null or blank.  Not querying available directories.");
							} // end else
						} // end if
						else
						{
              TraceTopics.Desktop.status("PageDescription is not a directory.  Not searching directories.");
						} // end else
					} // end if
					else
					{
            TraceTopics.Desktop.error("null PageDescription passed in to GetDirectoryInfoForPageDescription");
					} // end else

				}
				catch (Exception e)
				{
          TraceTopics.Desktop.exception(e, "Exception caught looking up DirectoryInfo for PageDescription");
				} // end catch
			}
			return diRetVal;
		} // end GetDirectoryInfoForPageDescription()

		/// <summary> Creates a page description for the company directory (with the F3 shortcut). Null if the directory can't be found or the connection is down. </summary>
		/// <returns> PageDescription for the company directory, null if unsuccessful. </returns>
		public static PageDescription CreateCompanyPageDescription()
		{
			try
			{
				if (ConnManager.Up)
				{
					DirectoryInfo[] diAvailableDirectories;

					if (ConnManager.Directories.GetAvailableDirectories(out diAvailableDirectories))
					{
						foreach (DirectoryInfo di in diAvailableDirectories)
						{
							if (di.Category == DirectoryCategoryType.eDirectoryCategoryCompany)
							{
								PageDescription pd = CreateDirectoryPageDescription(di);
                                pd.Shortcut = System.Windows.Forms.Keys.F3.ToString();
								return pd;
							} // end if
						} // end foreach
            TraceTopics.Desktop.warning("No company directory in available directory list.  Returning null.");
					} // end if
					else
					{
            TraceTopics.Desktop.warning("Call to GetAvailableDirectories failed.  Unable to create company page description.");
					} // end else
				} // end if
				else
				{
          TraceTopics.Desktop.warning("Unable to generate company page description with connection down.");
				} // end else
			} // end try
			catch (Exception e)
			{
        TraceTopics.Desktop.exception(e, "Exception caught in CreateCompanyPageDescription");
			} // end catch
			return null;
		} // end CreateCompanyPageDescription()

        public static PageDescription CreateOrbitQueuePageDescription()
        {
            PageDescription	pdTmp = new PageDescription();
			pdTmp.Category = "General Page";
			pdTmp.PageID = "Orbit Queue";
			pdTmp.Label = Localization.LoadString("ORBIT_QUEUE_LABEL");
			return pdTmp;
        }
		#endregion // Public members

		#region Constructors

		public PageDescription()
		{
		}

		/// <summary> Copy constructor. </summary>
		public PageDescription(PageDescription SrcPageDesc)
		{
			if (SrcPageDesc == null)
			{
				// Both constructors from another description copy every field through CopyFrom.
				throw new ArgumentNullException("StrPageDesc", "Source page description cannot be null for copy constructor.");
			} // end if

			CopyFrom(SrcPageDesc);
		} // end PageDescription()
		#endregion // Constructors

		#region Public Methods

		/// <summary> Copies the contents of the given source page description to this instance. Returns true if successfully copied, fals if SrcPageDesc was null. </summary>
		public bool		CopyFrom(PageDescription SrcPageDesc)
		{
			if (SrcPageDesc != null)
			{
				Category = SrcPageDesc.Category;
				CategoryEx = SrcPageDesc.CategoryEx;
				PageID = SrcPageDesc.PageID;
				Label = SrcPageDesc.Label;
				Locked = SrcPageDesc.Locked;
                Configuration = SrcPageDesc.Configuration;
				OriginalDescrption = SrcPageDesc.OriginalDescrption;
				Shortcut = SrcPageDesc.Shortcut;
				return true;
			} // end if
			return false;
		} // end CopyFrom()

		/// <summary> Static method to synthesize a PageDescription instance given an XML text reader positioned before a PageDocument element. </summary>
		/// <param name="xtr"> the XML text reader to pull information from (instance of PageDocument). </param>
		/// <param name="pd">  out parameter, synthesized instance of PageDescription. </param>
		/// <returns> true if successful, pd isn't valid if false is returned. </returns>
		public static bool CreateFromXML(DockXmlTextReader xtr, ref PageDescription pd)
		{
			bool retVal = false;

			if (xtr != null)
			{
				bool	isEndElement = false;

				try
				{
					pd = new PageDescription();
					xtr.ReadToNextStartElement("PageDescription", ref isEndElement);
					pd.Category = xtr.GetAttributeAsString("Category", String.Empty);
					pd.CategoryEx = xtr.GetAttributeAsString("CategoryEx", String.Empty);
					pd.PageID = xtr.GetAttributeAsString("PageID", String.Empty);
					pd.Label = xtr.GetAttributeAsString("Label", String.Empty);
					pd.Locked = xtr.GetAttributeAsBool("Locked", false);
					pd.OriginalDescrption = xtr.GetAttributeAsString("OriginalDescription", String.Empty);
					pd.Shortcut = xtr.GetAttributeAsString("Shortcut", String.Empty);
                    pd.Configuration = xtr.GetAttributeAsString("Configuration", String.Empty);
					retVal = true;
				} // end try
				catch (Exception e)
				{
          TraceTopics.Desktop.exception(e, "Exception caught in FromXML when synthesizing a PageDescription instance.");
				} // end catch
				finally
				{
					// Moves the reader past the closing PageDescription tag even after a failure,
					// so the next call starts on the following element.
					if (!isEndElement)
					{
						xtr.ReadToNextEndElement("PageDescription");
					} // end if
				} // end finally
			} // end if
			else
			{
        TraceTopics.Desktop.error("Null DockXmlTextReader passed in to FromXML");
			} // end else

			return retVal;
		} // end FromXML()

		/// <summary> Packs this page's information as an XML element of PageDocument to the given XMLTextWriter. Fals if unsuccessful. </summary>
		public bool ToXML(XmlTextWriter xtw)
		{
			if (xtw != null)
			{
				try
				{
					xtw.WriteStartElement("PageDescription");
					xtw.WriteAttributeString("Category", Category);
					xtw.WriteAttributeString("CategoryEx", CategoryEx);
					xtw.WriteAttributeString("PageID", PageID);
					xtw.WriteAttributeString("Label", Label);
					xtw.WriteAttributeString("Locked", Locked.ToString());
					xtw.WriteAttributeString("OriginalDescription", OriginalDescrption);
					xtw.WriteAttributeString("Shortcut", Shortcut);
                    xtw.WriteAttributeString("Configuration", Configuration);
					xtw.WriteEndElement();
					return true;
				} // end try
				catch (Exception e)
				{
          TraceTopics.Desktop.exception(e, "Exception caught in ToXML (writing PageDescription to XmlTextWriter)");
				} // end catch
			} // end if
			else
			{
        TraceTopics.Desktop.error("No XmlTextWriter passed to ToXML");
			} // end else

			return false;
		} // end ToXML()

		#endregion // Public methods

		#region Private Methods

		#region Construction Related Methods (Private)

		/// <summary> Constructor that takes a description string. </summary>
		public PageDescription(string strDesc)
		{
			this.OriginalDescrption = strDesc;
			char[] chSeperator = { '|' };
			string[] DescSplit = strDesc.Split(chSeperator);
			for (int i = 0; i < DescSplit.Length; i++)
			{
				switch (i)
				{
					case 0: // pageCategory
						int iIndex = DescSplit[i].IndexOf(':');

						if (iIndex >= 0)
						{
							// When a colon is present the category part is upper-cased, e.g.
							// "dir:Speed" gives Category "DIR" and CategoryEx "Speed"; without a
							// colon the case is kept. The Is* properties compare
							// case-insensitively.
							Category = DescSplit[i].Substring(0, iIndex).ToUpper();
							CategoryEx = DescSplit[i].Substring(iIndex + 1);
						}
						else
						{
							Category = DescSplit[i];
						}
						break;

					case 1: // queueName
						this.PageID = DescSplit[i];
						break;

					case 2: // Locked
						// Any text other than "LOCKED" in any case, including empty, means
						// unlocked.
						this.Locked = string.Compare(DescSplit[i], "LOCKED", true, System.Globalization.CultureInfo.InvariantCulture) == 0;
						break;

					case 3: // Label
						this.Label = DescSplit[i];
						break;
				}
			}
		}

		/// <summary> Outputs the contents of this class in an easy to read format. Overrides object.ToString(). </summary>
		/// <returns> A dump of this class. </returns>
		public override string ToString()
		{
			try
			{
				return string.Format("PageDescription(Category='{0}', CategoryEx='{1}', PageID='{2}', Label='{3}', Locked='{4}', OriginalDescription='{5}', Shortcut='{6}')", Category, CategoryEx, PageID, Label, Locked.ToString(), OriginalDescrption, Shortcut);
			} // end try
			catch
			{
				// do nothing (ignor all exceptions)
			} // end catch

			return base.ToString ();
		} // end ToString()

		#endregion // Private Methods (Construction Related)

		#endregion // Private Methods

		#region Data Type Accessors

		/// <summary> True if this page description represents MyInteractions. </summary>
		public bool IsMyInteractions
		{
			get
			{
				if (string.Compare("MyInteractions", this.Category, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					return true;
				}
				// A user queue whose PageID equals the signed-in user, ignoring case, also counts
				// as MyInteractions.
				return this.IsUserQueue && this.PageID.ToLower() == ConnManager.User.ToLower();
			}
		} // end IsMyInteractions
		
		public bool IsDialPad
		{
			get
			{
				return string.Compare("DialPad", this.Category, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
			}
		} // end IsDialPad
		
		public bool IsWorkItems
		{
			get
			{
				return string.Compare("Work Items Queue", this.Category, true) == 0;
			}
		} // end isWorkItems

		/// <summary> True if this is a directory (DirectoryCategoryType). </summary>
		public bool IsDirectory
		{
			get
			{
				return string.Compare("Directory", this.Category, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
			} // end get Property IsDirectory
		} // end isDirectory

		/// <summary> True if this is a directory (DirectoryCategoryType) and the category is Speed Dial. </summary>
		public bool IsSpeedDialDirectory
		{
			get
			{
				// if this is a directory
				if (this.IsDirectory)
				{
					try
					{
						// if there is a category string specified
						if (this.CategoryEx.Length > 0)
						{
							// parse category ex (if fails, throw and return false in the catch)
							DirectoryCategoryType dct = (DirectoryCategoryType)Enum.Parse(typeof(DirectoryCategoryType), this.CategoryEx, true);

							return dct == DirectoryCategoryType.eDirectoryCategorySpeedDial;
						} // end if
					} // end try
					catch
					{
						// just in case (we'll just return false)
					} // end catch
				} // end if

				return false;
			} // end get Property IsSpeedDialDirectory
		} // end isSpeedDialDirectory

		#region Queue Related

		/// <summary> True if this reprensents a user queue. </summary>
		public bool IsUserQueue
		{
			get
			{
				return string.Compare("User Queue", this.Category, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
			} // end get property isUserQueue
		} // end isUserQueue

		/// <summary> True if this represents a work items queue. </summary>
		public bool IsWorkItemsQueue
		{
			get
			{
				return string.Compare("Work Items Queue", this.Category, true) == 0;
			}
		}

		/// <summary> True if this represents a station queue. </summary>
		public bool IsStationQueue
		{
			get
			{
				return string.Compare("Station Queue", this.Category, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
			} // end get property isStationQueue
		} // end isStationQueue

		/// <summary> True if this represents a workgroup queue. </summary>
		public bool IsWorkgroupQueue
		{
			get
			{
				return string.Compare("Workgroup Queue", this.Category, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
			} // end get property isWorkgroupQueue
		} // end IsWorkgroupQueue
		#endregion // Queue Related

		public bool IsGeneralPage
		{
			get
			{
				return string.Compare("General Page", this.Category, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
			} // end get property IsGeneralPage
		} // end IsGeneralPage

		#endregion

		#region Data Access Properties

		public bool IsQueue
		{
			get
			{
				return this.IsUserQueue || this.IsWorkItemsQueue || this.IsStationQueue || this.IsWorkgroupQueue;
			} // end get property IsQueue
		} // end IsQueue

		/// <summary> True if this represents the "Search Processes" page. </summary>
		public bool IsSearchProcesses
		{
			get
			{
				// Checks PageID only, ordinal and case-sensitive, regardless of Category.
				return this.PageID.Equals("Search Processes", StringComparison.Ordinal);
			} // end get property IsSearchProcesses
		} // end IsSearchProcesses

		/// <summary> True if this Page Description is valid.  The Category and pageID must both have a length > 0. </summary>
		public bool	Valid
		{
			get
			{
				// Throws if Category or PageID has been set to null.
				return this.Category.Length > 0 && this.PageID.Length > 0;
			} // end get property bValid
		} // end get Property Valid

		/// <summary> Returns the description of this DescItem (as a string). </summary>
		public string	Description
		{
			get
			{
				// CategoryEx, Shortcut and Configuration are left out, so this string cannot
				// rebuild a full description.
				StringBuilder	sb = new StringBuilder();
				sb.Append(this.Category);
				sb.Append("|");
				sb.Append(this.PageID);
				sb.Append("|");
				if (this.Locked)
				{
					sb.Append("LOCKED");
				} // end if
				sb.Append("|");
				sb.Append(this.Label);

				return sb.ToString();
			}
		}
		

		#endregion // Data Access Properties

		#region Object Overrides

		/// <summary> Overrides the Equals method. </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			
			PageDescription	dataObj = null;

			if (obj is PageDescription)
			{
				dataObj = obj as PageDescription;
			}
			else
			{
				if (obj is string)
				{
					// A string argument is parsed with the pipe-separated constructor before
					// comparing.
					dataObj = new PageDescription((string)obj);
				}
				else
				{
					return false;
				}
			}

			// Equality uses only Category and PageID, ignoring case; label, lock state and
			// CategoryEx do not matter.
			if (string.Compare(this.Category, dataObj.Category, true) != 0)
			{
				return false;
			}

			if (string.Compare(this.PageID, dataObj.PageID, true) != 0)
			{
				return false;
			}

			return true;
		}

		/// <summary> Overrides the GetHashCode method. </summary>
		public override int GetHashCode()
		{
			// Hashes Category and PageID ignoring case, matching the fields Equals compares.
			int hash = this.Category == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.Category);
			return hash ^ (this.PageID == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.PageID));
		}

		#endregion
	} // end class PageDescription
} // end namespace PELMEDEX.ThinClient.Desktop
