/*
 * Wraps Outlook MAPI folders so they can be compared, hashed, and saved to and restored from dock
 * XML, and groups them into search requests. MAPIFolderWrapper's static creators first pass their
 * arguments through ParmChecker, which throws on null or empty values. CreateFromXml reads a
 * MAPIFolder element's StoreID and EntryID, then CreateFromIdentifiers resolves them through the
 * MAPI namespace into a new wrapper. SaveToXml writes the same attributes plus the folder name, so
 * a saved folder can be read back. FolderSearch pairs one wrapper with one or more SearchType
 * values, FolderSearchArrayList's Add accepts only non-null FolderSearch items, and each wrapper's
 * Dispose releases its COM folder reference.
 */
using System;
using System.Collections;
using System.Xml;

using PELMEDEX.Integrations.MSOutlook.Interfaces;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Docking;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
	/// <summary>
	/// Does some basic checking on function params
	/// </summary>
	class ParmChecker
	{
		/// <summary>
		/// Checks to make sure the Outlook9 Interface pointer is valid.  Throws exception if not.
		/// </summary>
		/// <param name="AppIntf"></param>
		public static void CheckApplicationInterfacePointer(Outlook9Interface AppIntf)
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapper.CheckApplicationInterfacePointer"))
			{
				if (AppIntf == null)
				{
					throw new ArgumentNullException("AppIntf", "The Outlook9Interface cannot be null.");
				}
			}
		} // end CheckApplicationInterfacePointer()


		/// <summary>
		/// Checks that the dock xml text reader is a valid pointer. Throws an exception if not.
		/// </summary>
		/// <param name="xtr"></param>
		public static void CheckDockXmlTextReader(DockXmlTextReader xtr)
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapper.CheckDockXmlTextReader"))
			{
				if (xtr == null)
				{
					throw new ArgumentNullException("xtr", "The xml text reader cannot be null");
				}
			}
		} // end CheckDockXmlTextReader()


		/// <summary>
		/// Checks that the dock xml text writer is a valid pointer. Throws an exception if not.
		/// </summary>
		/// <param name="xtw"></param>
		public static void CheckDockXmlTextWriter(XmlTextWriter xtw)
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapper.CheckDockXmlTextWriter"))
			{
				if (xtw == null)
				{
					throw new ArgumentNullException("xtw", "The xml text writer cannot be null");
				}
			}
		} // end CheckDockXmlTextWriter()



		/// <summary>
		/// Checks that a string parameter is both valid and has a length greater than 0. Throws exception and logs event if invalid.
		/// </summary>
		/// <param name="ParmValue">The string entity to test</param>
		/// <param name="ParmName">The name of the parameter (mainly for diagnostics)</param>
		public static void CheckValidStringParameter(string ParmValue, string ParmName)
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapper.CheckValidStringParm"))
			{
				// A null value gives ArgumentNullException and "" gives ArgumentException; both
				// are logged before throwing. A string of only spaces passes.
				if (ParmValue == null)
				{
					string strMessage = string.Format("The string parameter '{0}' is null.", ParmName);
					TraceTopics.ContactPopOutlookPlugin.error("{}", strMessage);
					throw new ArgumentNullException(ParmName, strMessage);
				}
				if (ParmValue.Length == 0)
				{
					string strMessage = string.Format("The string parameter '{0}' is blank.", ParmName);
					TraceTopics.ContactPopOutlookPlugin.error("{}", strMessage);
					throw new ArgumentException(strMessage, ParmName);
				}
			}
		} // end CheckValidStringParm()
	} // end class ParmChecker{}

	/// <summary>
	/// Summary description for FolderSearch.
	/// </summary>
	internal class FolderSearch
	{
		public enum SearchType : int {SEARCH_NUMERIC = 0, SEARCH_ALPHANUMERIC = 1};

		private MAPIFolderWrapper	m_folderToSearch;
		private SearchType[] m_searches;


		/// <summary>
		/// A single search is wrapped in a one-element array, so Searches always returns an array.
		/// </summary>
		public FolderSearch(MAPIFolderWrapper FolderToSearch, SearchType SearchToPerform)
		{
			if (FolderToSearch == null)
			{
				throw new ArgumentNullException("FolderToSearch", "The folder to search cannot be null.");
			}
			this.m_folderToSearch = FolderToSearch;
			this.m_searches	= new SearchType[]{SearchToPerform};

		}

		/// <summary>
		/// The array is kept by reference, not copied, so later changes to the caller's array show
		/// through Searches.
		/// </summary>
		public FolderSearch(MAPIFolderWrapper FolderToSearch, SearchType[] SearchesToPerform)
		{
			if (FolderToSearch == null)
			{
				throw new ArgumentNullException("FolderToSearch", "The folder to search cannot be null.");
			}
			if (SearchesToPerform == null || SearchesToPerform.Length == 0)
			{
				throw new ArgumentException("You must specify at least one search to perform", "SearchesToPerform");
			}
			this.m_folderToSearch = FolderToSearch;
			this.m_searches	= SearchesToPerform;

		}


		public SearchType[] Searches
		{
			get
			{
				return this.m_searches;
			}
		}

		public MAPIFolderWrapper FolderToSearch
		{
			get
			{
				return this.m_folderToSearch;
			}
		}

	}
	#region FolderSearch functions

	/// <summary>
	/// Summary description for FolderSearchArrayList.
	/// </summary>
	internal class FolderSearchArrayList : ArrayList
	{
		#region methods

		/// <summary>
		/// Both checks run before the base Add, so a rejected value never reaches the list.
		/// </summary>
		public override int Add(Object value)
		{
			// nullcheck
			if (value == null)
			{
				throw new ArgumentNullException("value", "items in a FolderSearchArrayList cannot be null");
			}
			// type check
			if (!(value is FolderSearch))
			{
				throw new ArgumentException("When adding an element to a FolderSearchArrayList, the element must be of type FolderSearch");
			}
			return base.Add (value);
		}

		/// <summary>
		/// Zero based indexed based accessor
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public FolderSearch Item(int index)
		{
			// Returns null through "as" if the element is not a FolderSearch. An out-of-range
			// index throws from ArrayList.
			return this[index] as FolderSearch;
		}
		#endregion
	}

	#endregion

	public class MAPIFolderWrapper : IDisposable
	{

		private Outlook9.MAPIFolder m_folder;
		/// <summary>
		/// Computed once in the constructor, so GetHashCode still returns the same value after
		/// Dispose nulls m_folder.
		/// </summary>
		private int m_hashVal = 0;
		/// <summary>
		/// Built on first read and cached. If first read after Dispose, it stays null.
		/// </summary>
		private string m_traceString = null;

		/// <summary>
		/// MAPIFolderWrapper constructor that takes an existing MAPI Folder item
		/// </summary>
		/// <param name="Folder"></param>
		public MAPIFolderWrapper(Outlook9.MAPIFolder Folder)
		{
			if (Folder == null)
			{
				throw new ArgumentNullException("Folder", "The folder cannot be null.");
			}
			this.m_folder = Folder;
			// For example, StoreID "S" and EntryID "E" give the string "*SE*", whose hash is
			// stored.
			this.m_hashVal = string.Format("*{0}{1}*",this.m_folder.StoreID, this.m_folder.EntryID).GetHashCode();
		}

		public string TraceIdentifierString
		{
			get
			{
				if (this.m_traceString == null)
				{
					if (this.m_folder != null)
					{
						this.m_traceString = string.Format("'{0}' (EntryID: {1})", this.m_folder.Name, this.m_folder.EntryID);
					}
				}
				return this.m_traceString;
			}
		}

		public Outlook9.MAPIFolder Folder
		{
			get
			{
				return m_folder;
			}
		}

		/// <summary>
		/// Two wrappers are equal when both have been disposed, or when their StoreID and EntryID
		/// both match ignoring case; if only one is disposed, they are unequal. Objects of other
		/// types fall back to Object.Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is MAPIFolderWrapper)
			{
				MAPIFolderWrapper comp = obj as MAPIFolderWrapper;
				if (comp.m_folder == null && this.m_folder == null)
				{
					return true;
				}
				else if (comp.m_folder != null && this.m_folder != null)
				{
					if (string.Compare(comp.m_folder.StoreID, this.m_folder.StoreID, true) == 0)
					{
						if (string.Compare(comp.m_folder.EntryID, this.m_folder.EntryID, true) == 0)
						{
							return true;
						}
					}
				}
				return false;
			}
			else
			{
				return base.Equals (obj);
			}
		}

		public override int GetHashCode()
		{
			return this.m_hashVal;
		}

		public override string ToString()
		{
			// Returns an empty string once Dispose has nulled the folder.
			if (this.m_folder != null)
			{
				return this.m_folder.Name;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// The argument checks throw before the try block. Any Outlook failure after that is logged
		/// and reported by returning false with Folder left null.
		/// </summary>
		public static bool CreateFromIdentifiers(Outlook9Interface AppIntf, string StoreID, string EntryID, out MAPIFolderWrapper Folder)
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapper.CreateFromIdentifiers"))
			{
				bool bRet = false;
				ParmChecker.CheckValidStringParameter(StoreID , "StoreID");
				ParmChecker.CheckValidStringParameter(EntryID, "EntryID");
				ParmChecker.CheckApplicationInterfacePointer(AppIntf);

				Folder = null;

				// try to get the folders and add them
				try
				{
					Outlook9._Application app  = AppIntf.GetApp();
					if (app != null)
					{
						Outlook9.NameSpace MapiNameSpace = (Outlook9.NameSpace)AppIntf.GetApp().GetNamespace("MAPI");
						if (MapiNameSpace != null)
						{
							// GetFolderFromID takes EntryID first and StoreID second. The returned
							// folder's COM reference is owned by the new wrapper from here on.
							Outlook9.MAPIFolder OutlookFolder = MapiNameSpace.GetFolderFromID(EntryID, StoreID);
							if (OutlookFolder != null)
							{
								Folder = new MAPIFolderWrapper(OutlookFolder);
								bRet = true;
							}
							// Only the namespace is released here, since the folder now belongs to
							// the wrapper.
							if (System.Runtime.InteropServices.Marshal.IsComObject(MapiNameSpace)) System.Runtime.InteropServices.Marshal.ReleaseComObject(MapiNameSpace);
							MapiNameSpace = null;
						}
						else
						{
							TraceTopics.ContactPopOutlookPlugin.error("Unable to get the MAPI namespace");
						}
					}
					else
					{
						TraceTopics.ContactPopOutlookPlugin.error("Unable to get the application interface pointer.");
					}
				} // end try
				catch(Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e,"Exception caught in CreateFromIdentifiers");
				}

				TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", bRet);
				return bRet;
			}
		} // end CreateFromIdentifiers()



		/// <summary>
		/// Creates an instance of this class from its saved XML representation. Throws exceptions if unable to create the instance.
		/// </summary>
		/// <param name="xtr"></param>
		/// <returns></returns>
		public static bool CreateFromXml(Outlook9Interface AppIntf, DockXmlTextReader xtr, out MAPIFolderWrapper Folder)
		{
			// Argument checks throw; anything that fails while reading or resolving is logged and
			// gives false with Folder null.
			bool bRet = false;
			using (TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapper.CreateFromXml"))
			{
				ParmChecker.CheckApplicationInterfacePointer(AppIntf);
				ParmChecker.CheckDockXmlTextReader(xtr);
				Folder = null;

				bool AdvancedPastStart = false;
				try
				{
					// ReadToNextStartElement reports through AdvancedPastStart. When the flag is
					// still false, the finally block reads to the MAPIFolder end element, even
					// after a logged exception.
					xtr.ReadToNextStartElement("MAPIFolder", ref AdvancedPastStart);

					string storeID = xtr.GetAttributeAsString("StoreID", string.Empty), 
						entryID = xtr.GetAttributeAsString("EntryID", string.Empty);

					// A missing attribute reads as "", so it follows the same path as an invalid
					// one: logged, and false returned.
					if (storeID == null || storeID.Length == 0)
					{
						TraceTopics.ContactPopOutlookPlugin.status("Unable to create folder from XML because the StoreID was not valid.");
					}
					else if (entryID == null || entryID.Length == 0)
					{
						TraceTopics.ContactPopOutlookPlugin.status("Unable to create folder from XML because the EntryID was not valid.");
					}
					else 
					{
						bRet = CreateFromIdentifiers(AppIntf, storeID, entryID, out Folder);
					}
				} // end try
				catch(Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e,"Exception caught in CreateFromXml when synthesizing a PageDescription instance.");
				}
				finally
				{
					if (AdvancedPastStart == false)
					{
						xtr.ReadToNextEndElement("MAPIFolder");
					}
				} // end finally
			}
			return bRet;
		}


		/// <param name="xtw"></param>
		/// <returns></returns>
		public bool SaveToXml(XmlTextWriter xtw)
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("MapiFolderWrapper.SaveToXml"))
			{
				ParmChecker.CheckDockXmlTextWriter(xtw);
				try
				{
					// All three properties are read before the start element is written, so an
					// Outlook failure here leaves nothing in the XML. After Dispose, m_folder is
					// null; the exception is logged and false returned.
					string storeID = this.m_folder.StoreID, entryID = this.m_folder.EntryID, folderName = this.m_folder.Name;

					TraceTopics.ContactPopOutlookPlugin.note_at_level(90, "Writing MAPFolder start element");
					// Writes an element of the form <MAPIFolder StoreID=".." EntryID=".."
					// FolderName=".."/>, which CreateFromXml reads back; FolderName is not read
					// back.
					xtw.WriteStartElement("MAPIFolder");

					TraceTopics.ContactPopOutlookPlugin.note_at_level(90, "Writing folder identifiers");
					xtw.WriteAttributeString("StoreID", storeID);
					xtw.WriteAttributeString("EntryID", entryID);

					TraceTopics.ContactPopOutlookPlugin.note_at_level(90, "Writing folder name");
					xtw.WriteAttributeString("FolderName", folderName);

					TraceTopics.ContactPopOutlookPlugin.note_at_level(90, "Writing MAPFolder end element");
					xtw.WriteEndElement();  

					return true;
				}
				catch(Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e,"Exception caught in MapiFolderWrapper.SaveToXml");
				}
				return false;
			}
		}

		public void Dispose()
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("MapiFolderWrapper.Dispose"))
			{
				try
				{
					// Nulling the field means a second Dispose call finds nothing to release.
					if (this.m_folder != null)
					{
						if (System.Runtime.InteropServices.Marshal.IsComObject(this.m_folder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_folder);
						this.m_folder = null;
					}
				}
				catch(Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e,"Exception caught disposing MapiFolderWrapper instance data.");
				}

			}
		}
	} //end class MAPIFolderWrapper
}
