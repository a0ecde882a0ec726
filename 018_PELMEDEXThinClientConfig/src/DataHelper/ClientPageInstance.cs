/*
 * Models a client page that is its own PageDescription and adds an icon, read-only and private
 * flags, and a link to its page category. Answers that depend on the category, such as locked
 * display and the contained item identifier and label, are read from the linked category, and fall
 * back to false or an empty string when no category is linked. Owner tracking is handed to an
 * inner ObjectWithOwners, whose internal flag SetCategoryInfo copies from the category.
 */
using System.Collections;
using System.Drawing;

using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Config.DataHelper
{
	internal class ClientPageInstance : PageDescription, 
		IConfigClientPageInfo2,
		IConfigClientPageInfo,
		IObjectWithOwners
	{
		private Icon m_icon = null;
		/// <summary>
		/// Set through SetCategoryInfo, which also copies the internal flag and can copy the
		/// category fields; assigning this public field directly skips both.
		/// </summary>
		public ClientPageCategoryInternal m_catInfo;
		private bool m_bPrivate = false;

		/// <summary>
		/// Pages start read-only until a caller sets this to false.
		/// </summary>
		private bool m_bReadOnly = true;
		private CIdentifierLabel m_info = new CIdentifierLabel();
		/// <summary>
		/// Holds the owner list; every IObjectWithOwners member below forwards to it.
		/// </summary>
		private ObjectWithOwners m_obj = new ObjectWithOwners();

		/// <summary>
		/// Constructor
		/// </summary>
		public ClientPageInstance()
			: base("")
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pd"></param>
		public ClientPageInstance(PageDescription pd)
		: base(pd)
		{
		}

		public PageDescription ClientPageDescription
		{
			get
			{
				// The instance is itself the PageDescription, so this returns this instance.
				return this;
			}
		}

		public string ClientPageDescriptionTraceString
		{
			get
			{
				PageDescription pd = this.ClientPageDescription;
				if (pd != null)
				{
					return pd.ToString();
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public System.Drawing.Icon PageIcon
		{
			get
			{
				return this.m_icon;
			}

			set
			{
				this.m_icon = value;
			}
		}

		public string PageIdentifier
		{
			get
			{
				return PageID;
			}

			set
			{
				
				// Null is stored as an empty string, so this setter never leaves PageID null.
				if (value != null)
				PageID = value;
				else
				PageID = string.Empty;
			}
		}

		public bool DisplayAsLocked
		{
			get
			{
				// For example, Locked false with a category whose ClientPagesAreLocked is true
				// gives true.
				return Locked || (m_catInfo != null && m_catInfo.ClientPagesAreLocked);
			}
		}

		public string PageLabel
		{
			get
			{
				return Label;
			}

			set
			{
				if (value != null)
				Label = value;
				else
				Label = string.Empty;

			}
		}

		public string PageDelimitedIdentifier
		{
			get
			{
				return this.Description;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return m_bReadOnly;
			}

			set
			{
				m_bReadOnly = value;
			}
		}

		public bool Private
		{
			get
			{
				return m_bPrivate;
			}

			set
			{
				m_bPrivate = value;
			}
		}

		public IConfigClientPageCategoryInfo CategoryInformation
		{
			get
			{
				return this.m_catInfo;
			}
		}

		public IConfigClientPageCategoryInfo2 CategoryInformation2
		{
			get
			{
				return this.m_catInfo;
			}
		}

		/// <summary>
		/// When SetCategoryAndCategoryEx is false, only the link and the internal flag change. A
		/// null catInfo leaves m_obj.IsInternal at its last value, and with the flag true it clears
		/// Category and CategoryEx to null.
		/// </summary>
		public void SetCategoryInfo(ClientPageCategoryInternal catInfo, bool SetCategoryAndCategoryEx)
		{
			m_catInfo = catInfo;
			if (m_catInfo != null)
				m_obj.IsInternal = m_catInfo.IsInternal;
			if (SetCategoryAndCategoryEx)
			{
				if (catInfo != null)
				{
					this.Category = catInfo.CategoryIdentifier;
					this.CategoryEx = catInfo.CategoryEx;
				}
				else
				{
					this.Category = null;
					this.CategoryEx = null;
				}
			}
		}

		public ClientPageCategoryInternal CategoryInfo
		{
			get
			{
				return this.m_catInfo;
			}
		}

		public string ContainedItemIdentifier
		{
			get
			{
				string ret = "";
				// Yields an empty string when no category is linked.
				if (m_catInfo != null) ret = m_catInfo.ContainedItemIdentifier;
				return ret;
			}
		}

		public string ContainedItemLabel
		{
			get
			{
				string ret = "";
				if (m_catInfo != null) ret = m_catInfo.ContainedItemLabel; 
				return ret;
			}
		}

		public bool CanBeRemoved
		{
			get
			{
				// Decided by the owner tracking in m_obj.
				return m_obj.CanBeRemoved;
			}
		}

		public bool AddOwner(string AssemblyName)
		{
			return m_obj.AddOwner(AssemblyName);
		}

		public bool RemoveOwner(string AssemblyName)
		{
			return m_obj.RemoveOwner(AssemblyName);
		}

		public bool AppendOwners(IObjectWithOwners OtherObject)
		{
			return m_obj.AppendOwners(OtherObject);
		}

		public bool CopyOwners(IObjectWithOwners OtherObject)
		{
			return m_obj.CopyOwners(OtherObject);
		}

		public ArrayList Owners
		{
			get
			{
				return m_obj.Owners;
			}
		}
	}
}
