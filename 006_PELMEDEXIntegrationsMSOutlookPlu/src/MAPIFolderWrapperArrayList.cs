using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.Integrations.MSOutlook.Interfaces;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
	/// <summary>Represents a folder wrapper array list.</summary>
	public class MAPIFolderWrapperArrayList : ArrayList
	{
		/// <summary>Implementation of virtual Add method from ArrayList object.</summary>
		/// <param name="value">Either a MAPIFolderWrapper object or an
		/// Outlook9.MAPIFolder object.</param>
		public override int Add(object value)
		{
			// Verify that the value we were given is not null
			if(value == null) throw new System.ArgumentNullException("value", "items in a MAPIFolderWrapper ArrayList cannot be null");

			// Add MAPIFolderWrapper entries w/o taking any more action
			if(value is MAPIFolderWrapper) return base.Add (value);

			// Convert Outlook9.MAPIFolder entries into MAPIFolderWrapper objects
			if(value is Outlook9.MAPIFolder) return base.Add (new MAPIFolderWrapper(value as Outlook9.MAPIFolder));

			// Anything else we were given is invalid
			throw new ArgumentException("When adding an element to a MAPIFolderWrapperArrayList, the new element must be of type MAPIFolderWrapper or Outlook9.MAPIFolder");
		}// Add

		/// <summary>Gets the element at the specified index.</summary>
		/// <param name="index">The value of the element to retrieve.</param>
		/// <returns>Element at the specified index.</returns>
		public MAPIFolderWrapper Item(int index)
		{
			// Add only ever stores MAPIFolderWrapper objects, so for entries added through it this
			// cast does not yield null.
			return this[index] as MAPIFolderWrapper;
		}// Item

		/// <summary>Determines whether the array list contains a specific folder.</summary>
		/// <param name="item">The folder to search for.  MAPIFolderWrapper objects are compared
		/// with their Equals method; anything else is handled by the base class.</param>
		/// <returns>True if the folder is in the array list, false if not.</returns>
		public override bool Contains(object item)
		{
			// MAPIFolderWrapper objects are compared entry by entry
			if(item is MAPIFolderWrapper)
			{
				// A wrapper is matched by its Equals method rather than by reference, so a
				// separate wrapper instance that Equals a stored one counts as already present.
				MAPIFolderWrapper mapiFolderWrapper = item as MAPIFolderWrapper;

				// Use the MAPIFolderWrapper's Equals method to determine whether any object
				// in this ArrayList instance contains the specified item
				foreach(MAPIFolderWrapper entry in this)
				{
					// Every entry is treated as a MAPIFolderWrapper here; a stored entry of any
					// other type would make the foreach cast throw.
					if (entry.Equals(mapiFolderWrapper)) return true;
				}// foreach

				// Reached this point, the mapiFolderWrapper object we are looking for is not
				// in our ArrayList
				return false;
			}// if(item is MAPIFolderWrapper)

			// Item is not a MAPIFolderWrapper reference.... use base class method
			// to handle it
			return base.Contains (item);
		}// Contains

		/// <summary>Returns an XML string that represents the contents of the MAPIFolderWrapperArrayList</summary>
		/// <returns>an XML string that represents the contents of the MAPIFolderWrapperArrayList</returns>
		public string GetXmlStr()
		{
			using(ScopeTrace scopeTrace = TraceTopics.ContactPopOutlookPlugin.scope("MapiFolderWrapper.ToXML"))
			{
				string xmlStr = string.Empty;

				try
				{
					// Obtain a string writer and an XML text writer we can use to write to it.
					TraceTopics.ContactPopOutlookPlugin.note("Creating objects needed to save Xml text");
					// The StringWriter appends into this builder, so the finished XML is read back
					// from sb rather than from the writer.
					StringBuilder sb = new StringBuilder(xmlStr);

					// Move the pointer to the end of the string and then obtain an XML text writer
					XmlTextWriter xw = new XmlTextWriter(new StringWriter(sb));

					// Write the start tag for the MAPI folder ourselves
					TraceTopics.ContactPopOutlookPlugin.note("Writing start document element to text writer");
					// A StringWriter reports UTF-16 as its encoding, so the declaration written
					// here names utf-16 and not utf-8.
					xw.WriteStartDocument();
					TraceTopics.ContactPopOutlookPlugin.note("We have {} folder(s) in the array.", Count);
					xw.WriteStartElement("MAPIFolders");
					// CreateFromXmlStr reads exactly this many folder entries back, so the
					// attribute must equal the number of entries written below.
					xw.WriteAttributeString("count", Count.ToString());

					// Write each individual MAPI folder entry
					bool status = true;
					for(int curItemIdx=0; curItemIdx<this.Count; curItemIdx++)
					{
						TraceTopics.ContactPopOutlookPlugin.verbose("Writing folder at position {} to XmlTextWriter", curItemIdx);

						// Find the element in the array and pass the XmlTextWriter reference to
						// the method of the object to allow it to populate it
						status = this.Item(curItemIdx).SaveToXml(xw);

						// Check status for problems
						if(!status)
						{
							// Stopping at the first failure means xmlStr keeps its empty value, so
							// a caller never gets a partial list, only an empty string.
							TraceTopics.ContactPopOutlookPlugin.error("Unable to save the folder at element {} to the XmlTextWriter.", curItemIdx);
							break;
						}// if
					}// for(int curItemIdx=0; curItemIdx<this.Count; curItemIdx++)

					if(status)
					{
						// Well... we are almost done.  Close out the XML tag
						TraceTopics.ContactPopOutlookPlugin.note("Successfully wrote individual folder entries to XML.  Writing end element to XmlTextWriter.");
						// This closes MAPIFolders, the only element this method opens; each
						// folder's own elements are written by SaveToXml.
						xw.WriteEndElement();

						// OK... get the formed XML and save it.
						TraceTopics.ContactPopOutlookPlugin.verbose("Obtaining XML as string.");
						// xmlStr is only assigned on full success, so an exception or a failed
						// entry both return an empty string.
						xmlStr = sb.ToString();
					}// if
				}// try
				catch(System.Exception ex)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught obtaining XML string.");
				}// catch

				TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", xmlStr);
				return xmlStr;
			}
		}// GetXmlStr

		/// <summary>Replaces the contents of the array list with info from the XML string passed in</summary>
		/// <param name="AppIntf">Interface pointer to the remote application object instance.</param>
		/// <param name="XML">XML to use to populate the array list with</param>
		/// <returns>true/false depending on whether the operation was successful.</returns>
		public bool CreateFromXmlStr(Outlook9Interface AppIntf, string XML)
		{
			using(ScopeTrace scopeTrace = TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapperArrayList.FromXML"))
			{
				bool retVal = false;

				// This check runs outside the try, so whatever it throws reaches the caller
				// instead of being logged and turned into false.
				ParmChecker.CheckApplicationInterfacePointer(AppIntf);

				// Attempt so we can process any errors that may occur.
				try
				{
					// First, clear the array so we don't appear to return some partial list upon
					// exceptions.
					this.ClearArray();

					TraceTopics.ContactPopOutlookPlugin.status("Configuring array from XML string of '{}'", XML);

					// Only bother if the XML isn't null and has more than zero characters.
					if(XML != null && XML.Length > 0)
					{
						// Setup to parse the xml stream
						TraceTopics.ContactPopOutlookPlugin.note("Creating XML text reader");
						DockXmlTextReader xtr = new DockXmlTextReader(new StringReader(XML));
						// Prohibiting DTDs and clearing the resolver stops XML read from local
						// settings from pulling in entity definitions or external resources.
						xtr.DtdProcessing = DtdProcessing.Prohibit;
						xtr.XmlResolver = null;
						xtr.WhitespaceHandling = WhitespaceHandling.None;

						// Verify the XML structure we were give matches what we expect and get the count
						// of MAPI folders we expect to see in this XML string.
						bool reachedEOF = false;
						xtr.ReadToNextStartElement("MAPIFolders", ref reachedEOF);
						// A missing count attribute gives 0, so the loop does nothing and the
						// method returns true with an empty list.
						int count  = xtr.GetAttributeAsInt("count", 0);

						// Loop through the expected folders reading each one from the XML.
						TraceTopics.ContactPopOutlookPlugin.note("Processing {} folder(s).", count);
						// Each pass reads one folder entry from the reader, in the order GetXmlStr
						// wrote them. An entry that fails is skipped, but the reader still moves
						// on.
						for(int i=0; i<count; i++)
						{
							// make sure our arraylist isn't pointing at anything
							MAPIFolderWrapper thisFolder = null;

							// Reconstitute folder from XML.
							if(MAPIFolderWrapper.CreateFromXml(AppIntf, xtr, out thisFolder) && thisFolder != null)
								this.Add(thisFolder);
						}// for

						// Make sure our list has the number of items the XML
						// indicated.  Otherwise, set to failed.
						if(this.Count != count)
						{
							// For example, if count is 3 and only 2 folders come back, the list is
							// emptied below and false is returned, so callers see all folders or
							// none.
							TraceTopics.ContactPopOutlookPlugin.error("MAPIFolderWrapperArrayList that was created has {} element(s).  The XML indicates it should have {} element(s).  Still returning list with what we were able to reconstitute.", this.Count, count);
							this.ClearArray();
							retVal = false;
						}
						else
						{
							retVal = true;
						}
					}
				}// try
				catch(Exception e)
				{
					// retVal is still false here. Folders added before the exception remain in the
					// list.
					TraceTopics.ContactPopOutlookPlugin.exception(e, "Exception caught trying to reconstitute page description array list form XML '{}'", XML);
				}
				// catch

				TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", retVal);
				return retVal;
			}
		} // CreateFromXmlStr


		/// <summary>Safely clears the array list.</summary>
		private void ClearArray()
		{
			TraceTopics.ContactPopOutlookPlugin.status("Clearing MAPI folder array list.");
			// Clearing drops the wrappers only; nothing here releases the COM folders they hold.
			this.Clear();
		}// ClearArray

		/// <summary>Recursive method internally called by the PopulateFromMAPIFolder method.</summary>
		/// <param name="StartFolder">The MAPI folder in the organization graph we want to walk from.</param>
		/// <param name="RestrictToContainedItemType">True if you want to only return folders
		/// of a certain contained item type, false if you want to return any.</param>
		/// <param name="ContainedItemType">Outlook item type to restrict to.  Ignored if
		/// <param name="RestrictToContainedItemType"> is set to false</param>.</param>
		private bool InternalPopulateFromMAPIFolder(Outlook9.MAPIFolder StartFolder, bool RestrictToContainedItemType, Outlook9.OlItemType ContainedItemType)
		{
			using(ScopeTrace scopeTrace = TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapperArrayList.InternalPopulateFromMAPIFolder"))
			{
				bool bRetVal = true;

				try
				{
					// Sanity
					if(StartFolder != null)
					{
						// Retrieve the folder collection in and set up an index we can iterate through.
						Outlook9.Folders folders = StartFolder.Folders;
						if(folders != null)
						{
							// Outlook collections are 1-based, so the loop below runs from 1 to
							// Count inclusive.
							int numFolders = folders.Count;
							if(numFolders > 0)
							{
								// Walk through each of the folders in the collection calling this method recursively
								// with the folder object.  When that call returns, compare the default item type of
								// the folder to determine whether it should be added to our collection.
								for(int i=1; i<=numFolders; i++)
								{
									Outlook9.MAPIFolder iteratedFolder = folders.Item(i);
									if(iteratedFolder != null)
									{
										// Recursive call to get contents of child folders
										bRetVal = InternalPopulateFromMAPIFolder(iteratedFolder, RestrictToContainedItemType, ContainedItemType);
										// On a child failure the remaining siblings are not
										// walked, and the false result passes up through every
										// level of recursion.
										if(!bRetVal)
											break;
									}// if(iteratedFolder != null)
								}// for(int i=1; i<=numFolders; i++)
							}// if(numFolders > 0)

							// Don't forget to release the collection interface
							if (Marshal.IsComObject(folders)) Marshal.ReleaseComObject(folders);
							// The collection is released only after every child has been walked,
							// because folders.Item(i) is read from it on each pass.
							folders = null;
						}// if(folders != null)

						// If we aren't restricting result set to a particular item type, or the item type
						// of the starting folder matches our search criteria, then we add it to the list
						if(!RestrictToContainedItemType || StartFolder.DefaultItemType == ContainedItemType)
						{
							// Children are visited before their parent, so descendants appear in
							// the list ahead of the folder they sit under. The folder reference is
							// kept by the wrapper and so is not released.
							Add (StartFolder);
						}//if (!RestrictToContainedItemType || StartFolder.DefaultItemType == ContainedItemType)
						else
						{
							// Otherwise, release the local object reference since
							// we won't be storing it.
							if (Marshal.IsComObject(StartFolder)) Marshal.ReleaseComObject(StartFolder);
							// Folders that do not match the item type are released at once, since
							// nothing else here holds them.
							StartFolder = null;
						}// else - if (!RestrictToContainedItemType || StartFolder.DefaultItemType == ContainedItemType)
					}// if(StartFolder != null)
				}// try
				catch(System.Exception ex)
				{
					// An exception is logged but does not change bRetVal, so the caller can still
					// get true from a partly walked branch.
					TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in MAPIFolderWrapperArrayList.PopulateFromMAPIFolder");
				}// catch

				TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", bRetVal);
				return bRetVal;
			}
		}// InternalPopulateFromMAPIFolder


		/// <summary>Instantiates an array list of all folders in the MAPI folder graph below a starting folder.</summary>
		/// <param name="StartFolder">The MAPI folder to start walking the folder hierarchy from.</param>
		/// <param name="RestrictToContainedItemType">True if you want to only return folders
		/// of a certain contained item type, false if you want to return any.</param>
		/// <param name="ContainedItemType">Outlook item type to restrict to.  Ignored if
		/// <param name="RestrictToContainedItemType"> is set to false</param>.</param>
		/// <returns>true/false depending upon whether the operation succeeded.</returns>
		public bool PopulateFromMAPIFolder(Outlook9.MAPIFolder StartFolder, bool RestrictToContainedItemType, Outlook9.OlItemType ContainedItemType)
		{
			using(ScopeTrace scopeTrace = TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapperArrayList.PopulateFromMAPIFolder"))
			{
				bool bRetVal = false;

				try
				{
					// Clear the existing list, if any, before we try to get new entries from the local
					// client configuration.
					ClearArray();

					// Check starting folder.  If it is null, there is really nothing to do since we
					// can't even get to the client configuration
					if(StartFolder != null)
					{
						TraceTopics.ContactPopOutlookPlugin.status("Starting folder is not null.  Starting from '{}' and working our way down through the folder hierarchy.", StartFolder.Name);
						// The starting folder itself is subject to the same item-type test as its
						// descendants.
						bRetVal = InternalPopulateFromMAPIFolder(StartFolder, RestrictToContainedItemType, ContainedItemType);
					}// if(StartFolder != null)
					else
					{
						TraceTopics.ContactPopOutlookPlugin.error("StartFolder is null.  Nothing to do.");
					}// else - if(StartFolder != null)
				}// try
				catch(System.Exception ex)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught in MAPIFolderWrapperArrayList.PopulateFromMAPIFolder");
				}// catch

				TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", bRetVal);
				return bRetVal;
			}
		}// PopulateFromMAPIFolder

		/// <summary>Instantiates an array list of all available folders in the MAPI folder graph.</summary>
		/// <param name="AppIntf">Outlook interface that we can use to obtain the available
		/// top level MAPI folders from the Outlook application object.</param>
		/// <param name="RestrictToContainedItemType">True if you want to only return folders
		/// of a certain contained item type, false if you want to return any.</param>
		/// <param name="ContainedItemType">Outlook item type to restrict to.  Ignored if
		/// <param name="RestrictToContainedItemType"> is set to false</param>.</param>
		/// <returns>true/false depending upon whether the operation succeeded.</returns>
		public bool PopulateFromOutlookApp(Outlook9Interface AppIntf, bool RestrictToContainedItemType, Outlook9.OlItemType ContainedItemType)
		{
			using(ScopeTrace scopeTrace = TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapperArrayList.PopulateFromOutlookApp"))
			{
				bool bRetVal = false;

				// As in CreateFromXmlStr, this check throws to the caller instead of returning
				// false.
				ParmChecker.CheckApplicationInterfacePointer(AppIntf);

				try
				{
					// The hourglass cursor stays up for the whole walk of every store, which can
					// take a while on large folder trees.
					using(new Hourglass())
					{
						// Clear the existing list, if any, before we try to get new entries from the local
						// client configuration.
						ClearArray();

						// Only the MAPI namespace is available from GetNamespace, and its Folders
						// collection holds one top-level folder per open store.
						Outlook9.NameSpace MAPINamespace = AppIntf.GetApp().GetNamespace("MAPI");
						if(MAPINamespace != null)
						{
							TraceTopics.ContactPopOutlookPlugin.note("Retrieved MAPI namespace.");

							// Obtain the top level folders
							Outlook9.Folders TopLevelFolders = MAPINamespace.Folders;
							if(TopLevelFolders != null)
							{
								TraceTopics.ContactPopOutlookPlugin.note("Processing {} top level folders", TopLevelFolders.Count);

								// Start walking the top level MAPI folders.  For each of them, we will
								// need to work down the heirarchy walking them until we get a full
								// folder graph with no more children.
								for(int i=1; i<=TopLevelFolders.Count; i++)
								{
									Outlook9.MAPIFolder StartFolder = TopLevelFolders.Item(i);
									if(StartFolder != null)
									{
										// Start processing this folder and everything below it
										TraceTopics.ContactPopOutlookPlugin.status("Processing top level folder '{}'.", StartFolder.Name);
										// The result is ignored, so a failure in one store does
										// not stop the walk of the others.
										InternalPopulateFromMAPIFolder(StartFolder, RestrictToContainedItemType, ContainedItemType);
										// The walk has either stored this folder in a wrapper or released it already
										StartFolder = null;
									}// if(StartFolder != null)
								}// for(int i=1; i<=TopLevelFolders.Count; i++)

								// Release the interface pointer to this instance of the
								// folders collection
								if (Marshal.IsComObject(TopLevelFolders)) Marshal.ReleaseComObject(TopLevelFolders);
								TopLevelFolders = null;
							}// if(TopLevelFolders != null)
							else
							{
								TraceTopics.ContactPopOutlookPlugin.error("No folders returned from MAPI namespace.");
							}// else - if(TopLevelFolders != null)

							// Don't forget to release our interface pointer to the namespace object
							if (Marshal.IsComObject(MAPINamespace)) Marshal.ReleaseComObject(MAPINamespace);
							MAPINamespace = null;

							// Success only means the namespace was reached; it holds even when no
							// top-level folders came back or some stores failed.
							bRetVal = true;
						}// if(MAPINamespace != null)
					}
				}// try
				catch(System.Exception ex)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(ex, "Exception caught populating folder list from Outlook administration interface.");
				}// catch

				TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", bRetVal);
				return bRetVal;
			}
		}//PopulateFromOutlookApp		


		/// <summary>Attempts to populate the MAPIFolderWrapperArrayList from some data stored in the user's local settings.</summary>
		/// <param name="AppIntf">Outlook9Interface interface reference that we can use to retrieve the
		/// Outlook application object.</param>
		/// <param name="LocalSettingName">Name of the local setting we should be attempting to retrieve
		/// the configuration data from.</param>
		/// <param name="DefaultFolderIfLocalSettingUndefined">MAPI folder object to be added to the
		/// popultated list if the attempt to retrieve the MAPIFolderWrapperArrayList XML from local settings fails.</param>
		/// <returns>true/false depending upon whether the operation succeeded.</returns>
		public bool PopulateFromLocalSetting(Outlook9Interface AppIntf, string LocalSettingName, Outlook9.MAPIFolder DefaultFolderIfLocalSettingUndefined)
		{
			using(ScopeTrace scopeTrace = TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapperArrayList.PopulateFromLocalSetting"))
			{
				bool bRetVal = false;

				// Check parmeters
				ParmChecker.CheckApplicationInterfacePointer(AppIntf);
				ParmChecker.CheckValidStringParameter(LocalSettingName, "LocalSettingName");

				// Attempt so we can process any errors that may occur.
				try
				{
					// Clear the existing list, if any, before we try to get new entries from the local
					// client configuration.
					ClearArray();

					// Create a bogus GUID the user shouldn't be able to enter that we can use to compare
					// the value of the requested local setting to.
					string strValueNotExists = System.Guid.NewGuid().ToString();

					// Retrieve our special local setting
					string val = LocalSettings.GetValue(LocalSettingName, strValueNotExists);

					// Check to see if the configuration data was not stored in local settings
					if(val == strValueNotExists)
					{
						// GetValue only returns the per-call random GUID when the setting is
						// absent. A stored empty string goes to PopulateFromXmlStr instead and
						// returns false with an empty list.
						TraceTopics.ContactPopOutlookPlugin.status("The LocalSetting of '{}' does not have a value.  Entering default processing.", LocalSettingName);

						// If a default folder was given, add it to the list and set success
						if(DefaultFolderIfLocalSettingUndefined != null)
						{
							TraceTopics.ContactPopOutlookPlugin.status("Adding default folder of '{}' to list.", DefaultFolderIfLocalSettingUndefined.Name);
							// Add wraps the raw folder, so the list holds a MAPIFolderWrapper here
							// just as it does for entries read from XML.
							this.Add(DefaultFolderIfLocalSettingUndefined);
							bRetVal = true;
						}// if(DefaultFolderIfLocalSettingUndefined != null)
						else
						{
							// bRetVal stays false here, so a missing setting with no default reads
							// as a failure.
							TraceTopics.ContactPopOutlookPlugin.status("No default folder was specified.  Returned list will be blank.");
						}// else - if(DefaultFolderIfLocalSettingUndefined != null)
					}// if(val == strValueNotExists)
					else
					{
						// Otherwise, process the XML provided.
						TraceTopics.ContactPopOutlookPlugin.status("Populating from LocalSetting string of '{}'", val);
						// PopulateFromXmlStr clears the list again before parsing, so nothing
						// added above can survive into its result.
						bRetVal = this.PopulateFromXmlStr(AppIntf, val);
					}// else - if(val == strValueNotExists)
				}// try
				catch(Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e, "Exception caught populating folder list from LocalSetting.");
					bRetVal = false;
				}// catch

				TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", bRetVal);
				return (bRetVal);
			}
		}// PopulateFromLocalSetting

		/// <summary>Attempts to populate the MAPIFolderWrapperArrayList for another Listbox instance.</summary>
		/// <param name="lb">ListBox instance that contains MAPIFolderWrapper items to retrieve.</param>
		/// <returns>true/false depending upon whether the operation succeeded.</returns>
		public bool PopulateFromListBox(ListBox lb)
		{
			using(ScopeTrace scopeTrace = TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapperArrayList.PopulateFromListBox"))
			{
				// A null list box leaves the list empty and still returns true.
				bool bRetVal = true;

				// Attempt so we can process any errors that may occur.
				try
				{
					// Clear the existing list, if any, before we try to get new entries from the local
					// client configuration.
					ClearArray();

					// Walk through the lb.Items collection.
					if(lb != null)
					{
						// The foreach casts every item to MAPIFolderWrapper. Any other item type
						// throws, and the catch returns false with the folders added so far still
						// in the list.
						foreach (MAPIFolderWrapper mFW in lb.Items)
							this.Add(mFW);
					}// if(lb != null)
				}// try
				catch(Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e, "Exception caught populating folder list from Outlook administration interface.");
					bRetVal = false;
				}// catch

				TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", bRetVal);
				return (bRetVal);
			}
		}// PopulateFromListBox

		/// <summary>Instantiates an array list of folder entries from an
		/// XML string that was saved by the GetXmlStr method.</summary>
		/// <param name="AppIntf">Interface shim to the Outlook application object.</param>
		/// <param name="MAPIFolderWrapperArrayListXmlStr">XML to use to populate the array list with</param>
		/// <returns>true/false depending upon whether the operation succeeded.</returns>
		public bool PopulateFromXmlStr(Outlook9Interface AppIntf, string MAPIFolderWrapperArrayListXmlStr)
		{
			using(ScopeTrace scopeTrace = TraceTopics.ContactPopOutlookPlugin.scope("MAPIFolderWrapperArrayList.PopulateFromXmlStr"))
			{
				bool bRetVal = false;

				ParmChecker.CheckApplicationInterfacePointer(AppIntf);

				// Attempt so we can process any errors that may occur.
				try
				{
					ClearArray();

					TraceTopics.ContactPopOutlookPlugin.status("Populating from MAPIFolderWrapperArrayListXmlStr='{}'", MAPIFolderWrapperArrayListXmlStr);
					// Null and empty input both give an empty list and false, matching what
					// GetXmlStr returns after a failed save.
					if(MAPIFolderWrapperArrayListXmlStr == null || MAPIFolderWrapperArrayListXmlStr.Length == 0)
					{
						TraceTopics.ContactPopOutlookPlugin.status("String to populate from is either null or blank.  Nothing to do.");
					}
					else
					{
						// CreateFromXmlStr clears the list once more and returns true only when
						// every counted folder was rebuilt.
						bRetVal = this.CreateFromXmlStr(AppIntf, MAPIFolderWrapperArrayListXmlStr);
					}// if
				}// try
				catch(Exception e)
				{
					TraceTopics.ContactPopOutlookPlugin.exception(e, "Exception caught populating folder list from string '{}'.", MAPIFolderWrapperArrayListXmlStr);
				}
				// catch

				TraceTopics.ContactPopOutlookPlugin.verbose("Return: {}", bRetVal);
				return (bRetVal);
			}
		}// PopulateFromXmlStr
	}// MAPIFolderWrapperArrayList
}// PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
