using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Specialized;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Windows.Forms.Infragistics;
using PELMEDEX.Client.Common.UI.DynamicGridView;
using Infragistics.Excel;

using PELMEDEX.ThinBridge.Types;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Docking;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// Inherited from <c>DockArea</c>, this class serves as a base client configuration class used for dealing with
	/// client docking regions and docking settings serialization / deserialization.
	/// </summary>
	public class ClientDockArea : DockArea
	{
		/// <summary>
		/// Static string used to test if a Client dock layout has been defined for the user.
		/// </summary>
		private const	string			PAGES_LAYOUT_UNDEFINED = @"*||**NOT DEFINED**||*";

		// Keep track of all the client dock areas we've created.  This should just be
		// the one under the main client form and the one hosted in the explorer bar.
		// This is in case we want to add/remove pages for each dock area (like when
		// the user is logging in and out).
		private static		ClientDockAreaArrayList		s_clientDockAreas;

		/// <summary>
		/// Event delegate used for the <c>ConfigureFromSettingsComplete</c> event raised by this class.
		/// </summary>
		public delegate void ConfigureFromSettingsCompleteDelegate(ClientDockArea DockArea);
		/// <summary>
		/// Event raised when the dock area has finished configuring itself from settings saved in LocalSettings.
		/// </summary>
		public static event ConfigureFromSettingsCompleteDelegate ConfigureFromSettingsComplete;

		/// <summary>
		/// Delegate used to marshal <c>SetPageLabel</c> calls onto the UI thread.
		/// </summary>
		private delegate void SetPageLabelDelegate(PageDescription pd, string NewLabel);

		/// <summary>
		/// Static property accessor to get the complete list of dock area's (client DockArea objects) 
		/// that have been instantiated on startup.  This call retruns a list of <c>ClientDockArea</c> items.
		/// </summary>
		/// <value>A <c>ClientDockAreaArrayList</c> object containing a full list of the known
		/// dock areas by the client.</value>
		public static ClientDockAreaArrayList DockAreas
		{
			get {return s_clientDockAreas;}
		}

		/// <summary>
		/// Static function to reactivate the My Interactions page in all of the client dock areas.
		/// This will also reactivate the My Interactions page even if the system is locked.
		/// </summary>
		public static void ActivateAllMyInteractions()
		{
			foreach (ClientDockArea cda in DockAreas)
			{
				cda.ActivateMyInteractions();
			}
		}

		/// <summary>
		/// Static function to reactivate the DialPad page in all of the client dock areas.
		/// </summary>
		public static void ActivateAllDialPads()
		{
			foreach (ClientDockArea cda in DockAreas)
			{
				cda.ActivateDialPad();
			}
		}

		/// <summary>
		/// Static function to reactivate the My Workitems page in all of the client dock areas.
		/// This will also reactivate the My Workitems page even if the system is locked.
		/// </summary>
		public static void ActivateAllMyWorkItems()
		{
			foreach (ClientDockArea cda in DockAreas)
			{
				cda.ActivateMyWorkItems();
			}
		}

		/// <summary>
		/// Allow you to call the built in page management dialog. This dialog allows users to 
		/// add or subtract pages from the client.
		/// </summary>
		/// <param name="InitialDockZone">
		/// The dockzone the user should be left with when they're finished adding or removing pages.
		/// Can be null.
		/// </param>
		/// <returns>Boolean result indicating whether the dialog ran or not.</returns>
		public bool RunClientPageManagementDialog(ClientDockZoneTabControl InitialDockZone)
		{
			return (s_clientPageSupport != null) && s_clientPageSupport.RunClientPageManagementDialog(this, InitialDockZone);
		}//RunClientPageManagementDialog

		//---------------------------------------------------------------------------
		#region ADDITIONAL PUBLIC PROPERTIES / FUNCTIONS

		/// <summary>
		/// Used to return a string representation of the <c>XmlSerializer</c> class instance that should be passed
		/// around in all of the <see cref="PELMEDEX.ThinClient.Docking.DockArea"/> related classes to facilitate
		/// saving and loading of client DockArea / layout information in XML format.
		/// </summary>
		public static XmlSerializer PageDescriptionSerializer
		{
			get {return s_pageDescriptionSerializer;}
		}

		// Name says it all
		private static XmlSerializer	s_pageDescriptionSerializer = null;

		// Static object we'll use to perform all of our custom page management stuff (subclass of ClientPageImpl in
		// the main client).  Anything that's "client-specific" that DockArea defines a property for should use an instance of this.
		private static IClientPageSupport	s_clientPageSupport = null;

		/// <summary>
		/// Static property accessor into the client page block.  This can be used by outside parties 
		/// like the client to customize client page support.
		/// </summary>
		/// <value>An instance of an ClientPageSupport class that implements the 
		/// IClientPageSupport</value>
		public static IClientPageSupport ClientPageSupport
		{
			get	{return s_clientPageSupport;}
			set {s_clientPageSupport = value;}
		}

		/// <summary>
		/// Call this function to 'reactivate' the My Interactions page column when it mysteriously disappears during configuration or page reset.
		/// This will always work regardless of whether the zone is locked or not.
		/// </summary>
		public void ActivateMyInteractions()
		{
			if (this.InvokeRequired)
			{
				// BeginInvoke queues the call on the UI thread and returns at once, so the page is
				// not yet active when this returns.
				this.BeginInvoke(new MethodInvoker(ActivateMyInteractions));
				return;
			}
			this.ActivateDockZoneItemForTag(PageDescription.CreateMyInteractionsPageDescription());
		}

		/// <summary>
		/// Call this function to 'reactivate' the My DialPage page column.
		/// </summary>
		public void ActivateDialPad()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(ActivateDialPad));
				return;
			}
			this.ActivateDockZoneItemForTag(PageDescription.CreateDialPadPageDescription());
		}

		/// <summary>
		/// Call this function to 'reactivate' the My Workitems page column when it mysteriously disappears during configuration or page reset.
		/// This will always work regardless of whether the zone is locked or not.
		/// </summary>
		public void ActivateMyWorkItems()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(ActivateMyWorkItems));
				return;
			}
			this.ActivateDockZoneItemForTag(PageDescription.CreateWorkItemsPageDescription(ConnManager.User));
		}

		/// <summary>
		/// Ensure the client page specified by the I3 page description object is visible, creating the page (if
		/// possible) if it doesn't exist.
		/// </summary>
		/// <param name="pd">The page description that you want to be sure is visible.</param>
		/// <param name="PreferredDockZoneID">The preferred dockzone ID to add the page to. This can be null.</param>
		/// <param name="PageWasAdded">[ref] Boolean to indicate that the page was added to the dock area.</param>
		/// <returns>The boolean value true if the page was visible in the dock area when finished or was created and added.</returns> 
		public static bool EnsureClientPageVisibleInDockAreas(PageDescription pd, string PreferredDockZoneID, ref bool PageWasAdded)
		{
			bool					bReturnValue	= false;
			PageWasAdded = false;

			using (ScopeTrace st = TraceTopics.Desktop.scope("EnsureClientPageVisibleInDockAreas"))
			{
				if (pd == null)
				{
					TraceTopics.Desktop.error("null PageDescription passed to EnsureClientPageVisibleInDockAreas");
                    // This throws before any area is touched, so PageWasAdded is already false.
                    throw new ArgumentNullException("pd", "The page description cannot be null.");
				}

				// Get all of our client dock areas
				ClientDockAreaArrayList		ar	= ClientDockArea.DockAreas;

				// We should have at least one...
				if (ar.Count > 0)
				{
					TraceTopics.Desktop.status("Processing {} client dock areas.", ar.Count);
					for(int i = 0; i < ar.Count; i++)
					{
						// Do we have this page?
						ClientDockArea	cda	= ar.Item(i);
						// Each area that lacks the page gets it added. Areas that already contain
						// it are left alone.
						if (!cda.ContainsDockZoneItemForTag(pd))
						{
							// No page in this dock area that matches that page description...
							TraceTopics.Desktop.status("DockArea ( ID: '{}') does not contain page '{}'.  Adding.", cda.ID, pd.PageID);

							// Look for preferred zone first...
							ClientDockZoneTabControl	ndz	= null;
							// An empty preferred ID is treated like null, and the page goes to the
							// top zone.
							if (PreferredDockZoneID != null && PreferredDockZoneID.Length > 0)
							{
								// Get dock zone object...
								ndz	= cda.GetDockZoneForID(PreferredDockZoneID) as ClientDockZoneTabControl;
								if (ndz == null)
								{
									TraceTopics.Desktop.status("Unable to locate client dock zone with id '{}', reverting to ClientDockAreaTop", PreferredDockZoneID);
								}
							}

							// Look for a new dock zone if we still haven't found the preferred zone...
							if (ndz == null)
							{
								// We're going into the top zone by default...
								ndz	= cda.ClientDockZoneTop;
								if (ndz == null)
								{
									TraceTopics.Desktop.error("The ClientDockZoneTop property on the ClientDockArea returned null.  There is no place to add the page.");
								}
							}

							// Add the page...
							if (ndz != null)
							{
								// Found a dock zone to add to...
								ndz.AddPageFromPageDescription(pd, ClientDockArea.ClientPageSupport);
								// This becomes true if the page was added to any area, even if the
								// check below turns out false.
								PageWasAdded	= true;
							}
							else
							{
								TraceTopics.Desktop.error("No client dock zones to add the page to.");
							}
						}
					}

					// Did all that work...
					bReturnValue	= ar.Item(0).ContainsDockZoneItemForTag(pd); 
					TraceTopics.Desktop.status("Check for page existence in dock area ( ID : '{}' ) returned {}", ar.Item(0).ID, bReturnValue);
				}
				else
				{
					TraceTopics.Desktop.status("No ClientDockAreas available for processing.  Setting return value to false.");
					bReturnValue	= false;
				}
			}//using

			return bReturnValue;
		}//EnsureClientPageVisibleInDockAreas

		/// <summary>
		/// Call this function to set the new label on the tab page (if any) that has the specified page description,
		/// ultimately setting the page label in the dockarea and any dockarea that WOULD have a page with the exact page description 
		/// supplied in <c>pd</c>.
		/// </summary>
		/// <param name="pd">A PageDescription object that is used to find interested client dock areas and call their 
		/// <c>SetPageLabel</c> function
		/// with the new page label.</param>
		/// <param name="NewPageLabel">A string value containing the page label you wish to assign.  Ironically, 
		/// I use the <c>PageLabel</c>
		///  property in the PageDescription class to figure out the page label - which is not assigned when user 
		/// HotKeys actions.</param>
		public void SetPageLabel(PageDescription pd, string NewPageLabel)
		{
			if (this.InvokeRequired)
			{
				TraceTopics.Desktop.note("SetPageLabel (invoke)");
				// The relabel is queued on the UI thread and happens asynchronously after this
				// returns.
				this.BeginInvoke(new ClientDockArea.SetPageLabelDelegate(this.SetPageLabel), new object[]{pd, NewPageLabel});
				return;
			}

			// Count items changed just for trace debugging...
			int					c	= 0;
			using (ScopeTrace st = TraceTopics.Desktop.scope("SetPageLabel"))
			{
				try
				{
					if (pd != null)
					{
						// Get all the items that have this page description...
						ArrayList arl		= null;
						// The final false is passed through to GetDockZoneItemsForTag; when
						// nothing matches, no page changes and c stays 0.
						if (this.GetDockZoneItemsForTag(pd, ref arl, false) > 0)
						{
							TraceTopics.Desktop.note("Found {} pages in the client dock area.", arl.Count);

							// Process each item...
							for(int i = 0; i < arl.Count; i++)
							{
								// Get the page...
								ClientDockTabPage ctb	= arl[i] as ClientDockTabPage;
								if (ctb != null)
								{
									// Set the page label...will update the actual tab text when dock page is next drawn...
									ctb.ContainedDockPage.PageDescription.Label	= NewPageLabel;
									ctb.Text	= NewPageLabel;
									c++;
								}
							}
						}
						else
						{
							TraceTopics.Desktop.verbose("Did not find any pages that match the page description of '{}'", pd.ToString());
						}
					}
					else
					{
						TraceTopics.Desktop.warning("Incoming page description was null.  Nothing to do.");
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Desktop.exception(ex, "Exception caught trying to assign a new page label.");
				}
				TraceTopics.Desktop.note("{} page(s) set in ClientDockArea '{}' to label of '{}'", c, base.ID, NewPageLabel);
			}//using
		}//SetPageLabel

		/// <summary>
		/// Overridden from DockArea => lets you disallow dragging of client zone items.  Silly
		/// people...
		/// </summary>
		/// <param name="ItemUserWantsToDrag">The item the user wants to drag within the client dock area.</param>
		/// <returns>A boolean response indicating whether the item can be dragged.</returns>
		public override bool CanItemBeDragged(object ItemUserWantsToDrag)
		{
			bool					bReturnValue	= false;

			try
			{
				using (ScopeTrace st = TraceTopics.Desktop.scope("CanItemBeDragged"))
				{
					// Make sure item isn't null...
					if (ItemUserWantsToDrag == null)
					{
						TraceTopics.Desktop.error("Item passed in to CanItemBeDragged is null.  Not allowing drag.");
					}
					else
					{
						// Make sure item is the correct type...
						PELMEDEX.ThinClient.Docking.DockTabPage	dtp	= ItemUserWantsToDrag as PELMEDEX.ThinClient.Docking.DockTabPage;
						if (dtp != null)
						{
							// While LockClientPages is true, no page can be dragged, whatever its
							// own AllowDrag says.
							if (LockClientPages == false)
							{
								// Get the indicator...
								if (dtp.AllowDrag == true)
								{
									bReturnValue	= true;
								}
								else
								{
									TraceTopics.Desktop.always("The page '{}' cannot be dragged.  The AllowDrag property returned false.", dtp.Text);
								}
							}
							else
							{
								TraceTopics.Desktop.always("Client pages are locked which means the user cannot drag & drop pages within the client.");
							}
						}
						else
						{
							TraceTopics.Desktop.error("Item passed in to CanItemBeDragged is not of type DockTabPage.  Not allowing drag.");
						}
					}
				}//using
			}
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in CanItemBeDragged");
			}

			return bReturnValue;
		}//CanItemBeDragged

		// Value we'll use for the client page lockdown
		public static bool LockClientPages
		{
			// Read from LocalSettings on every access, so a change made elsewhere takes effect at
			// once.
			get {return LocalSettings.GetValue("LockClientPages", false);}
			set 
			{
				LocalSettings.SetValue("LockClientPages", value);
				// Splitter locking follows this value only when the "LockLayout" config option is
				// on.
				UpdateLockSplitters();
			}
		}//LockClientPages

		private static void UpdateLockSplitters()
		{
			// With LockLayout off, DockSplitter.Locked is never changed from here.
			if (LocalSettings.GetConfigValue("LockLayout", false))
			{
				PELMEDEX.ThinClient.Docking.DockSplitter.Locked	= LockClientPages;
			}
		}//UpdateLockSplitters

		//---------------------------------------------------------------------------
		/// <summary>
		/// <para>
		/// Raised because subscribed form is supposed to take a look at the keys pressed and check them against the 
		/// trigger keys for the page drop zones you have subscribed to this events.  This event is also the time to trigger 
		/// the drop zone UI visual feedback (triggering the draw of the visual docking cues).
		/// </para>
		/// </summary>
		/// <param name="keyData">Key not processed by the control</param>
		/// <returns>True or false based on indication of another process?</returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			try
			{
				// Key handling runs only inside the client process. Otherwise every key goes to
				// the base handler.
				if (ProcessInfo.RunningInDotNetClient() == ProcessInfo.RIPResult.YES)
				{
					// ALT + (ARROW KEY) to move focus (only works for main window)...
					if ((ModifierKeys & Keys.Alt) == Keys.Alt)
					{
						// Make sure everything is okay first...
						ClientDockZoneTabControl		newDZ	= null;
						// The Alt bit is stripped so that Alt+Left matches Keys.Left. Alt itself
						// is detected through ModifierKeys above.
						switch (keyData & ~Keys.Alt)
						{
							case Keys.Left:		newDZ	= this.FindNextDockZoneForActiveDockZone(DockZone.FindStartPosition.MiddleLeft,  DockZone.FindDirection.Left)	as ClientDockZoneTabControl; break;
							case Keys.Right:	newDZ	= this.FindNextDockZoneForActiveDockZone(DockZone.FindStartPosition.MiddleRight, DockZone.FindDirection.Right)	as ClientDockZoneTabControl; break;
							case Keys.Up:		newDZ	= this.FindNextDockZoneForActiveDockZone(DockZone.FindStartPosition.UpperMiddle,    DockZone.FindDirection.Up)		as ClientDockZoneTabControl; break;
							case Keys.Down:		newDZ	= this.FindNextDockZoneForActiveDockZone(DockZone.FindStartPosition.LowerMiddle,  DockZone.FindDirection.Down)	as ClientDockZoneTabControl; break;
						}
						// Move (I'm not worried about removing the MoveFocus function yet)...
						if (newDZ != null)
						{
	                        newDZ.DockingPanel.Focus();
							// Returning true consumes the key. An unhandled direction falls
							// through to the other mappings.
							return true;
						}
					}

					// Another keyboard directive...get quick keys
					bool			bAllowQuickKeys	= LocalSettings.GetConfigValue("EnableQuickKeys", true);

					// Get the key...
					if (ConnManager.OperatorConsole)
					{
						// Quick keys apply only to operator consoles, and only when
						// "EnableQuickKeys" is not turned off. It defaults to on.
						if (bAllowQuickKeys)
						{
							PageDescription		pd			= QuickKeyManager.Get(QuickKeyManager.TranslateKeys(keyData));
							if (pd != null)
							{
								// Found a keymapping...
								TraceTopics.Desktop.verbose("ProcessDialogKey: Quick key mapping found for {}{}{}", keyData.ToString(), Environment.NewLine, pd);
								// If activation fails, the key still goes on to F2/F3 and then to
								// the base handler.
								if (base.ActivateDockZoneItemForTag(pd) == true)
								{
									// We're done...
									return true;
								}
							}//if (pd != null)
						}//
					}
					
					// Direct key mappings
					if (keyData == Keys.F2)
					{
						// Explicity key mapping...
						if (base.ActivateDockZoneItemForTag(PageDescription.CreateMyInteractionsPageDescription()) == true)
						{
							// We're done...
							return true;
						}
					}
					else if (keyData == Keys.F3)
					{
						// The directory...
						PageDescription		pd	= PageDescription.CreateCompanyPageDescription();
						// F3 does nothing extra when no company description is available.
						if (pd != null && base.ActivateDockZoneItemForTag(pd) == true)
						{
							// Done!
							return true;
						}
					}
				}//if
			}
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in ProcessialogKey");
			}

			return base.ProcessDialogKey (keyData);
		}

		//---------------------------------------------------------------------------
		/// <summary>
		/// <para>
		/// Attempts to activate the specified quick key shortcut if available.  If the dockzone 
		/// for the page isn't active or the page itself isn't selected, this function will select it
		/// and make it active/visible.
		/// </para>
		/// </summary>
		/// <param name="Shortcut">A string representation of the shortcut key mapping.</param>
		/// <returns>The bool result of the activation (True for activated and False for not).</returns>
		public bool ActivateClientPageForShortcut(string Shortcut)
		{
			try
			{
				// Get the descriptions...explicitly get the PageDescription objects
				// so the manager can see if the page is active.  Yeah, sloppy...must be
				// a better way to manage all this UserControl stuff...
				PageDescriptionArrayList	pdal	= null;
				if (GetPageDescriptions(ref pdal) > 0)
				{
					for (int i = 0; i < pdal.Count; i++)
					{
						// The match is exact, and only the first page with that shortcut is
						// activated.
						if (pdal.Item(i).Shortcut == Shortcut)
						{
							return base.ActivateDockZoneItemForTag(pdal.Item(i));
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in ActivateClientPageForShortcut");
			}

			return false;
		}//ActivateClientPageForShortcut

		//---------------------------------------------------------------------------
		/// <summary>
		/// <para>
		/// Returns a count of the number of <c>PageDescription</c> objects found in the dockarea.
		/// </para>
		/// </summary>
		/// <param name="Pages">The list of <c>PageDescription</c> objects in the dockarea.</param>
		/// <returns>An integer count of items assigned to the ref parameter.</returns>
		public int GetPageDescriptions(ref PageDescriptionArrayList Pages)
		{
			Pages	= new PageDescriptionArrayList();
			
			if (base.DockAreaLayout != null)
			{
				// Force namespace...
				PageDescription		pdReference	= new PageDescription();

				// Get all the matching page tags in the dock area...
				ArrayList		alFoundTags		= new ArrayList();
				// This search runs over the whole layout and matches by the PageDescription type.
				if (base.DockAreaLayout.GetDockZoneItemsForTagType(pdReference.GetType(), ref alFoundTags, false, true) > 0)
				{
					// Turn the arraylist into the certain type...
					Pages.PopulateFromArrayList(alFoundTags);
				}

				// Done!
				pdReference	= null;
			}

			// Done!
			return Pages.Count;
		}//GetPageDescriptions

		//---------------------------------------------------------------------------
		/// <summary>
		/// <para>
		/// Gets all the ClientDockTabPage objects found recursively in the controls of the dock area's docking panel.
		/// </para>
		/// </summary>
		/// <param name="Pages">The ClientDockTabPages found in the panel recursively.</param>
		/// <returns>An integer count of the client dock tab pages found.</returns>
		public int GetClientDockTabPages(ref ClientDockTabPageArrayList Pages)
		{
			Pages	= new ClientDockTabPageArrayList();
			
			if ((this.DockAreaLayout != null) && (this.DockAreaLayout.DockingPanel != null))
			{
				// Get all the controls and recusively check for ClientDockTabPage controls...
				this.AddClientDockTabPagesFromControls(this.DockAreaLayout.DockingPanel.Controls, ref Pages);
			}

			// Done!
			return Pages.Count;
		}//GetClientDockTabPages

		//---------------------------------------------------------------------------
		/// <summary>
		/// <para>
		/// Recursive function to iterate through a controls collection object and check all the controls inside 
		/// the container for ClientDockTabPage objects.
		/// </para>
		/// </summary>
		/// <param name="ctrls">Controls collection (usually from another control instance).</param>
		/// <param name="Pages">[in, out] List of ClientDockTabPages in the control tree with <c>ctrls</c> at the root.</param>
		private void AddClientDockTabPagesFromControls(System.Windows.Forms.Control.ControlCollection ctrls, ref ClientDockTabPageArrayList Pages)
		{
			if (ctrls != null)
			{
				foreach (Control c in ctrls)
				{
					// Check to see if this guy has additional levels...
					if ((c.Controls != null) && (c.Controls.Count > 0))
					{
						// Recursively search...
						this.AddClientDockTabPagesFromControls(c.Controls, ref Pages);
					}
				}
			}

			// Direct children are added after the deeper levels have been searched, so nested
			// pages come before their containers' siblings in the list.
			foreach (Control c in ctrls)
			{
				// Check to see if its a dock zone item...
				if (c is ClientDockTabPage)
				{
					// Found a window control derived from the type we're looking for...
					Pages.Add(c as ClientDockTabPage);
				}
			}
		}//AddClientDockTabPagesFromControls
    
		//---------------------------------------------------------------------------
		/// <summary>
		/// <para>
		/// Saves custom data associated with the client dock area in XML so that any settings you may have added 
		/// to the base DockArea class get saved / restored.
		/// </para>
		/// </summary>
		/// <param name="xtw">A <c>XmlTextWriter</c> object which is passed in to allow you to save settings.</param>
		/// <returns>Boolean result indicating whether an error occurred.</returns>
		public override bool SaveDockAreaToCustomDataXML(System.Xml.XmlTextWriter xtw)
		{
			// Initialize return value...
			bool			bReturnValue	= false;

			try
			{
				// Start the Quick Key stuff...
				xtw.WriteStartElement("QuickKeyMappings");

				// Get the mappings...
				DictionaryEntry[]		arMappings	= QuickKeyManager.GetMappings();
				// mappingCount is written only when mappings exist. The reader then defaults to 0
				// and reads no mappings.
				if (arMappings != null && arMappings.Length > 0)
				{
					// Write the count item...
					xtw.WriteAttributeString("mappingCount", arMappings.Length.ToString());

					// Look at each mapping...
					for(int i = 0; i < arMappings.Length; i++)
					{
						// We need to write the start....
						bool			bWriteEnd	= false;

						// Put the repeated mapping stuff here so I can be sure Mapping end is written
						try
						{
							// Translate...
							Keys			keys	= (Keys) arMappings[i].Key;
							PageDescription	pd		= arMappings[i].Value as PageDescription;
							if (pd != null)
							{
								// Write the high level element...
								xtw.WriteStartElement("Mapping");
								// Recording that Mapping was opened lets the finally block close
								// it even when pd.ToXML throws, keeping the element nesting
								// balanced.
								bWriteEnd			= true;

								// Hot key...
								xtw.WriteStartElement("Keys");
								// Keys.ToString gives the enum name form, for example "F5,
								// Control", which Enum.Parse reads back below.
								xtw.WriteAttributeString("Data", keys.ToString());
								xtw.WriteEndElement();

								// Output page description strings...
								pd.ToXML(xtw);

							}//if
						}
						catch (Exception caughtEx)
						{
							TraceTopics.Desktop.exception(caughtEx, "Error saving Keys => PageDescription mapping");
						}
						finally
						{
							// End the element if requested...
							if (bWriteEnd)
							{
								xtw.WriteEndElement();
							}
						}//finally
					}//for
				}//if

				// Complete overall element...
				xtw.WriteEndElement();

				// Done...
				bReturnValue	= true;
			}//try
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in SaveCustomDataToXML");
			}//catch

			// Done!
			return bReturnValue;
		}//SaveDockAreaToCustomDataXML

		//---------------------------------------------------------------------------
		/// <summary>
		/// <para>
		/// Configures the client dockarea object with XML saved from a previous client session.
		/// Usually you would save the state / layout information of the DockArea by calling
		/// the <c>SaveLayout()</c> function when your client is shutting down.
		/// </para>
		/// </summary>
		/// <param name="xtr">
		/// A wrapper object around the .NET <c>XmlTextReader</c> object that contains helper functionality to aid in
		/// position the XML reader properly with regard to element level.  You can also interrogate the level from
		/// this <c>XmlTextReader</c> wrapper.
		/// </param>
		public override void ConfigureDockAreaFromCustomDataXML(PELMEDEX.ThinClient.Docking.DockXmlTextReader xtr)
		{
			if (xtr != null)
			{
				bool bProcessedEndZone = false;

				// Get all the keys...
				xtr.ReadToNextStartElement("QuickKeyMappings", ref bProcessedEndZone);

				// Get count...
				int iMaximum	= xtr.GetAttributeAsInt("mappingCount", 0);

				// Move past...
				if (xtr.EOF == false)
				{
					HybridDictionary	hd	= new HybridDictionary();

					// Parse the mappings...
					for(int i = 0; i < iMaximum; i++)
					{
						// Get all the keys...
						bool	bProcessedEndMapping		= false;
						xtr.ReadToNextStartElement("Mapping", ref bProcessedEndMapping);

						// Reconstruct keys...
						Keys	kMapping					= Keys.None;

						// Reconstruct PageDescription...
						PageDescription	pd					= null;
						
						// Get out container for mapping from XML...
						bool	bProcessedEndKeys			= false;
						bool	bSkip						= false;
						try
						{
							xtr.ReadToNextStartElement("Keys", ref bProcessedEndKeys);

							// Translate...
							string	strKeys		= xtr.GetAttributeAsString("Data", string.Empty);
							// The parse ignores case. A bad value marks the mapping as skipped,
							// but the page description is still read, so the reader stays in step.
							kMapping			= (Keys) Enum.Parse(typeof(Keys), strKeys, true);
						}
						catch (Exception caughtEx)
						{
							TraceTopics.Desktop.exception(caughtEx, "DockComponents.ConfigureDockAreaFromCustomDataXML Exception caught reading System.Windows.Forms.Keys information from the XML stream.");
							bSkip				= true;
						}
						finally
						{
							// Check...
							if (bProcessedEndKeys == false) {xtr.ReadToNextEndElement("Keys");}
						}

						// Use the objects builtin XML methods...
						PageDescription.CreateFromXML(xtr, ref pd);

						// Send to hashtable...
						if (bSkip == false && pd != null)
						{
							// HybridDictionary.Add throws on a duplicate key, and that ends the
							// rest of the parse.
							hd.Add(kMapping, pd);
						}

						// look at it again...
						if (bProcessedEndMapping == false)
						{
							xtr.ReadToNextEndElement("Mapping");
						}
					}//for
					
					// Initialize the manager with the old stuff...
					if (hd.Count > 0)
					{
						// Existing mappings are kept when nothing was parsed.
						QuickKeyManager.InitializeMappings(hd);
					}

					// Close it out...
					if (bProcessedEndZone == false)
					{
						// The reader is moved to the end of the block, so whatever follows is read
						// from the right position.
						xtr.ReadToNextEndElement("QuickKeyMappings");
					}
				}//if (xtr.EOF == false)
			}//if
		}//ConfigureDockAreaFromCustomDataXML

		#endregion ADDITIONAL PUBLIC PROPERTIES / FUNCTIONS
		//---------------------------------------------------------------------------

		//---------------------------------------------------------------------------
		#region PRIVATE UI WORK

		//---------------------------------------------------------------------------
		/// <summary>
		/// <para>
		/// Holds default dock zone configuration information and is initialized in the 
		/// constructor unless it is overridden by passing in a <c>DockLayout</c> object which
		/// may or may not have already been configured elsewhere.
		/// </para>
		/// </summary>
		private ClientDockZoneTabControl			m_defaultDockZoneLeft	= null;
		private ClientDockZoneTabControl			m_defaultDockZoneTop	= null;
		private ClientDockZoneTabControl			m_defaultDockZoneRight	= null;
		private ClientDockZoneTabControl			m_defaultDockZoneBottom	= null;

		/// <summary>
		/// <para>
		/// Clears a dockzone out and removes all it's docking TabPages.  The ZoneToClear variable
		/// is passed by ref so it is set to <c>null</c> after completing.
		/// </para>
		/// </summary>
		/// <param name="ZoneToClear">The dockzone to clear and destroy.</param>
		private void DisposeZone(ref PELMEDEX.ThinClient.Docking.DockZone ZoneToClear)
		{
			if (ZoneToClear != null)
			{
				// Nulling the caller's reference keeps later code from using a zone that has been
				// disposed.
				ZoneToClear.Dispose();
				ZoneToClear	= null;
			}
		}

		private void CorrectTabOrder()
		{
		}
		
		// Given a list of controls and a starting tab index, set the tab indexes
		// of the controls.
		
		private int CorrectTabIndex(int iStartIndex, ArrayList arrControls)
		{
			// Check to see this guy is a control...
			foreach(Object obj in arrControls)
			{						
				System.Windows.Forms.Control c	= obj as Control;

				if (c != null)
				{
					// Indexes are handed out in order, and the next free one is returned. For
					// example, start 3 with two controls sets 3 and 4 and returns 5.
					c.TabIndex	= iStartIndex++;
				}
			}

			return iStartIndex;
		}						

		#endregion PRIVATE UI WORK
		//---------------------------------------------------------------------------

		//---------------------------------------------------------------------------
		#region ABSTRACT AND VIRTUAL IMPLEMENTATION OF DOCK LAYOUT CLASS

		//---------------------------------------------------------------------------
		/// <summary>
		/// <para>
		/// This is the original implementation of the docking code...I'm using 
		/// shadowed instances of the base class dock zones here to make it easier
		/// to drill down into the client panel objects (so we don't have to do a lot
		/// of casting in the main form).
		/// </para>
		/// </summary>
		public override DockZone DockZoneLeft
		{
			get
			{
				// While one of the default overrides is set, it hides the base zone.
				// ClearDefaultDockZoneOverrides brings the base zone back.
				if (m_defaultDockZoneLeft != null)
				{
					return m_defaultDockZoneLeft;
				}

				return base.DockZoneLeft;
			}
		}

		/// <summary>
		/// <para>
		/// This is the original implementation of the docking code...I'm using 
		/// shadowed instances of the base class dock zones here to make it easier
		/// to drill down into the client panel objects (so we don't have to do a lot
		/// of casting in the main form).
		/// </para>
		/// </summary>
		public override DockZone DockZoneTop
		{
			get
			{
				if (m_defaultDockZoneTop != null)
				{
					return m_defaultDockZoneTop;
				}

				return base.DockZoneTop;
			}
		}

		/// <summary>
		/// <para>
		/// This is the original implementation of the docking code...I'm using 
		/// shadowed instances of the base class dock zones here to make it easier
		/// to drill down into the client panel objects (so we don't have to do a lot
		/// of casting in the main form).
		/// </para>
		/// </summary>
		public override DockZone DockZoneRight
		{
			get
			{
				if (m_defaultDockZoneRight != null)
				{
					return m_defaultDockZoneRight;
				}

				return base.DockZoneRight;
			}
		}

		/// <summary>
		/// <para>
		/// This is the original implementation of the docking code...I'm using 
		/// shadowed instances of the base class dock zones here to make it easier
		/// to drill down into the client panel objects (so we don't have to do a lot
		/// of casting in the main form).
		/// </para>
		/// </summary>
		public override DockZone DockZoneBottom
		{
			get
			{
				if (m_defaultDockZoneBottom != null)
				{
					return m_defaultDockZoneBottom;
				}

				return base.DockZoneBottom;
			}
		}

		// Simplified for client docking....
		public virtual ClientDockZoneTabControl ClientDockZoneTop		{get {return DockZoneTop as ClientDockZoneTabControl;}}
		public ClientDockZoneTabControl ClientDockZoneBottom			{get {return DockZoneBottom as ClientDockZoneTabControl;}}
		public ClientDockZoneTabControl ClientDockZoneRight				{get {return DockZoneRight as ClientDockZoneTabControl;}}
		public ClientDockZoneTabControl ClientDockZoneLeft				{get {return DockZoneLeft as ClientDockZoneTabControl;}}
 
		/// <summary>
		///	<para>
		///	Saves the current page layout of the dock area.
		///	</para>
		/// </summary>
		public void SavePositions (string strStorageLocation)
		{
			using(TraceTopics.Desktop.scope("ClientDockArea.SavePositions"))
			{
				if (this.SaveSettings() == false)
				{
					TraceTopics.Desktop.error("Unable to save ClientDockArea layout.");
				}
			}
		}//SavePositions

		// Reusable, asserts, creates, and configures the client docking panel zones
		private bool ConfigureDefaultClientDockZoneSetup(ref ClientDockZoneTabControl LeftZone, ref ClientDockZoneTabControl TopZone, ref ClientDockZoneTabControl RightZone, ref ClientDockZoneTabControl BottomZone)
		{
			try
			{
				using (TraceTopics.Desktop.scope("ConfigureDefaultClientDockZoneSetup"))
				{
					TraceTopics.Desktop.status("Setting up default client setup with left, top, bottom and right dockzones in the dock area.");

					LeftZone	= null;
					TopZone		= null;
					RightZone	= null;
					BottomZone	= null;

					// Testing a new dock layout type for the client...custom classes...
					ClientDockLayout cl	= base.DockAreaLayout as ClientDockLayout;
					if (cl == null)
					{
						TraceTopics.Desktop.error("Unable to get a ClientDockLayout from the DockArea.");
						return false;
					}

					// Clear out anything that's currently in the layout before proceeding
					// This also takes care of segregating the dock zones with unlinked references
					// so we don't have some sort of memory leak...
					TraceTopics.Desktop.status("Clearing out any existing layouts / dock zones in the current dock area.");
					// Clearing first means that calling this again replaces the zones instead of
					// adding a second set.
					cl.Clear();

					// Set the direction...
					TraceTopics.Desktop.status("Setting the main layout to horizontal.");
					cl.Direction	= DockLayout.DockDirection.Horizontal;

					// Now add the dock zones...it goes LEFT, TOP, BOTTOM & RIGHT for the id's
					LeftZone		= cl.AddDockZone("DOCK_ZONE_LEFT")		as ClientDockZoneTabControl;
					LeftZone.PercentAllocation	= 20;

					DockLayout	vertLayout		= cl.GetNewDockLayout(String.Empty);
					vertLayout.PercentAllocation= 60;
					vertLayout.Direction		= DockLayout.DockDirection.Vertical;
					// Inserting at index 1 places the vertical column after the left zone. The
					// right zone, added afterwards, ends up third.
					cl.InsertDockLayout(vertLayout, 1);
					
					TopZone			= vertLayout.AddDockZone("DOCK_ZONE_TOP")		as ClientDockZoneTabControl;
					// Top and bottom each take 50 of the middle column's height.
					TopZone.PercentAllocation	= 50;				
					BottomZone		= vertLayout.AddDockZone("DOCK_ZONE_BOTTOM")	as ClientDockZoneTabControl;
					BottomZone.PercentAllocation= 50;

					RightZone		= cl.AddDockZone("DOCK_ZONE_RIGHT")		as ClientDockZoneTabControl;
					RightZone.PercentAllocation	= 20;
				}//using
			}
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in ConfigureDefaultClientDockZoneSetup");
				return false;
			}

			// Okay!
			return true;
		}//ConfigureDefaultClientDockZoneSetup

		/// <summary>
		/// <para>
		/// Creates the basic rules a client should follow - constructs the default dock zone which includes My Interactions
		/// and My Workitems.
		/// </para>
		/// </summary>
		private void BuildBaseClient()
		{
			try
			{
				// Clear out the layout
				base.Clear();

				// Testing a new dock layout type for the client...custom classes...
				ClientDockLayout cl	= base.DockAreaLayout as ClientDockLayout;

				// Set the direction...
				cl.Direction	= DockLayout.DockDirection.Vertical;

				// Create our initial visible zone...
				ClientDockZoneTabControl top	= cl.AddDockZone("DOCK_ZONE_TOP")		as ClientDockZoneTabControl;
				// 50 leaves the other half of the height for the row that the basic and operator
				// layouts add.
				top.PercentAllocation	= 50;

				// Create and add our special "needed" pages
				top.AddPageFromPageDescription(PageDescription.CreateMyInteractionsPageDescription(),  ClientDockArea.ClientPageSupport);
				top.AddPageFromPageDescription(PageDescription.CreateWorkItemsPageDescription(ConnManager.User),         ClientDockArea.ClientPageSupport);

			}
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in BuildBaseClient"); 
			}
		}

		/// <summary>
		/// Called by the client CLR setup code to configure a default client layout and lockdown all possible user defined settings
		/// for configurations.
		/// </summary>
		public void ConfigureForBaseClient()
		{
			try
			{
				// Drawing is held off until the whole layout is built, so no half-built layout is
				// painted.
				using (new PELMEDEX.ThinClient.Common.ControlRedrawLock(this))
				{
					this.BuildBaseClient();
				}//using
			}
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in ConfigureForBaseClient"); 
			}
			finally
			{
				// UpdateDocks runs in finally, so the docks are refreshed even if building threw
				// partway through.
				UpdateDocks();
			}
		}//ConfigureForBaseClient

		/// <summary>
		/// Called by the client CLR setup code to configure a default client layout for basic users. Basic users are 
		/// users that don't have the supervisor license enabled.
		/// </summary>
		public void ConfigureForBasicClient()
		{
			try
			{
				using (new PELMEDEX.ThinClient.Common.ControlRedrawLock(this))
				{
					// Construct the base client
					this.BuildBaseClient();

					// Basic layout: the top zone (50) holds My Interactions and Work Items, and
					// the bottom zone (50) holds the company directory.
					ClientDockZoneTabControl bottom = base.DockAreaLayout.AddDockZone("DOCK_ZONE_BOTTOM") as ClientDockZoneTabControl;
					bottom.PercentAllocation = 50;

					bottom.AddPageFromPageDescription(PageDescription.CreateCompanyPageDescription(),  ClientDockArea.ClientPageSupport);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in ConfigureForBasicClient"); 
			}
			finally
			{
				UpdateDocks();
			}
		}//ConfigureForBasicClient

		/// <summary>
		/// Called by the client CLR setup code to configure a default client layout for Operator users. Operator useres are 
		/// users that have the supervisor license enabled. 
		/// </summary>
		public void ConfigureForOperatorClient()
		{
			try
			{
				using (new PELMEDEX.ThinClient.Common.ControlRedrawLock(this))
				{
					this.BuildBaseClient();

					ClientDockLayout path = base.DockAreaLayout.GetNewDockLayout(String.Empty) as ClientDockLayout;
					path.PercentAllocation = 50;

					path.Direction = DockLayout.DockDirection.Horizontal;

					// Index 1 puts this horizontal row directly below the top zone created by
					// BuildBaseClient.
					base.DockAreaLayout.InsertDockLayout(path, 1);

					ClientDockZoneTabControl left = path.AddDockZone(String.Empty) as ClientDockZoneTabControl;
					// The operator row is split 75/25: the company directory on the left and the
					// queue page on the right.
					left.PercentAllocation = 75;

					left.AddPageFromPageDescription(PageDescription.CreateCompanyPageDescription(), ClientDockArea.ClientPageSupport);

					ClientDockZoneTabControl right = path.AddDockZone(String.Empty) as ClientDockZoneTabControl;
					right.PercentAllocation = 25;

					right.AddPageFromPageDescription(PageDescription.CreateOrbitQueuePageDescription(), ClientDockArea.ClientPageSupport);
				}
			}
            catch (System.Exception caughtEx)
			{
				TraceTopics.Desktop.exception(caughtEx, "Exception caught in ConfigureForOperatorClient"); 
			}
			finally
			{
				UpdateDocks();
			}
		}//ConfigureForOperatorClient

		private void AddCompanyDirectoryForFirstTimers()
		{
			using (TraceTopics.Desktop.scope("AddCompanyDirectoryForFirstTimers"))
			{
				try
				{
					// See if this is the first time we've run...
					if (LocalSettings.GetValue("RunOnce", false) == false)
					{
						TraceTopics.Desktop.status("RunOnce is set to false.  This is the first time the user is running the client against this host.  Checking to see if the connection is up so we can automatically add the company directory.");
						if (ConnManager.Up)
						{
							TraceTopics.Desktop.status("Connection is up.  SessionManager is '{}', IC Server is '{}'.  Getting company page description.", ConnManager.Session.SessionManagerName, ConnManager.Session.ICServer);

							// Get the page description to see if we've already got one...
							PageDescription	 pdCompany						= PageDescription.CreateCompanyPageDescription();
							if (pdCompany != null)
							{
								TraceTopics.Desktop.status("Company directory page description created.  Searching for it in the set of existing client pages.");
								ArrayList		alItems						= null;
								// Any existing company page, in any zone of this area, prevents a
								// second one.
								if (this.GetDockZoneItemsForTag(pdCompany, ref alItems, true) == 0)
								{
									TraceTopics.Desktop.status("Adding company page to bottom dock zone.  Company page description is '{}'", pdCompany.ToString());
									// If there is no bottom zone this throws, and the catch below
									// logs it. RunOnce then stays false.
									this.ClientDockZoneBottom.AddPageFromPageDescription(pdCompany, ClientDockArea.ClientPageSupport);
								}
								else
								{
									TraceTopics.Desktop.status("Company directory already exists.  Not adding.  Page description is '{}'", pdCompany.ToString());
								}

								// Set this to indicate we've already run once...
								TraceTopics.Desktop.status("Setting RunOnce to true.");
								LocalSettings.SetValue("RunOnce", true);
							}
							else
							{
								TraceTopics.Desktop.warning("The company directory page description could not be determined.");
							}
						}
						else
						{
							TraceTopics.Desktop.status("The connection to the server is down.  We can't get the company page description unless there is a connection to the server.");
						}
					}//if (LocalSettings.GetValue("RunOnce", false) == false)
					else
					{
						TraceTopics.Desktop.note("First time company directory processing has already been done for this user/server.  Nothing to do.");
					}//else
				}
				catch (Exception ex)
				{
					TraceTopics.Desktop.exception(ex, "Exception caught in AddCompanyDirectoryForFirstTimers");
				}
			}//using
		}//AddCompanyDirectoryForFirstTimers
		
		public bool ConfigureDockAreaFromFourZoneLocalSettings()
		{
			try
			{
				using (TraceTopics.Desktop.scope("ConfigureDockAreaFromFourZoneLocalSettings"))
				{
					// Set it up...
					this.ConfigureDefaultClientDockZoneSetup(ref m_defaultDockZoneLeft, ref m_defaultDockZoneTop, ref m_defaultDockZoneRight, ref m_defaultDockZoneBottom);

					///////////////////////////////////////////////////////////////////////////////////
					// My Interactions => always here...now add auto-generated My Interactions page
					PageDescription pdMyInteractions			= PageDescription.CreateMyInteractionsPageDescription();
					DockPage newDockPage						= null;
					// My Interactions goes in first, so AddPageNextToMyInteractions below has a
					// zone to find.
					if (ClientDockArea.ClientPageSupport.CreateDockPage(pdMyInteractions, out newDockPage) == true)
					{
						TraceTopics.Desktop.status("My Interactions created.  Now adding to default top zone.");
						this.ClientDockZoneTop.AddPage(newDockPage);
					}

					// Add workitems after my interations...
					PageDescription pdWorkItems			= PageDescription.CreateWorkItemsPageDescription(ConnManager.User);
					// This acts on every known dock area, not just this one.
					AddPageNextToMyInteractions(pdWorkItems);

					// Add company directory stuff for first time runners...
					this.AddCompanyDirectoryForFirstTimers();

					// Now go for the rest of the pages...
					ArrayList arlCreatedPages = new ArrayList();

					// See what's there for the default layout...
					for(int i = 0; i < 4; i++)
					{
						// Make me a defaults...
						ClientDockZoneTabControl	dzc	= null;
						string			ldzID	= String.Empty;

						// 'switch:' rather than if's and else's because the switch looks more organized & readable
						switch (i)
						{
							case 0:	dzc = this.ClientDockZoneLeft;		ldzID = "Pages_drop_zone_left"; break;
							case 1:	dzc = this.ClientDockZoneTop;		ldzID = "Pages_drop_zone_top"; break;
							case 2:	dzc = this.ClientDockZoneRight;		ldzID = "Pages_drop_zone_right"; break;
							case 3:	dzc = this.ClientDockZoneBottom;	ldzID = "Pages_drop_zone_bottom"; break;
						}//close switch

						//////////////////////////
						// Prepare the settings...
						string[]		arPages		= LocalSettings.GetValues(ldzID, new string[0]);
						// A null result counts as zero pages, so the zone is left empty.
						int				iPages		= (arPages != null) ? arPages.Length : 0;
						if (iPages > 0)
						{
							if (dzc != null)
							{
								// Create each page description and add the client page based off that description...
								for(int j = 0; j < iPages; j++)
								{
									PageDescription		pdSaved	= null;
									// Each saved page is tried on its own. A string that cannot be
									// parsed, or a page that cannot be created, is logged and the
									// remaining pages are still added.
									try
									{
										// Create the page description...
										pdSaved	= new PageDescription(arPages[j]);
										if (pdSaved != null)
										{
											TraceTopics.Desktop.status("Attempting to create/add DockPage with PageDescription of '{}'", pdSaved.ToString());
											dzc.AddPageFromPageDescription(pdSaved, ClientDockArea.ClientPageSupport);
										}
										else
										{
											TraceTopics.Desktop.error("Unable to create a PageDescription class instance from the string '{}'", arPages[j]);
										}
									}//try
									catch (Exception caughtEx)
									{
										TraceTopics.Desktop.exception(caughtEx, "Unable to add client page.  Description: '{}'", pdSaved != null ? pdSaved.ToString() : "No PageDescription available.");
									}//catch
								}//for(int j = 0; j < iPages; j++)
							}//if (dzc != null)
							else
							{
								TraceTopics.Desktop.error("No dock zone specified to add client pages to.  Not good.");
							}//else
						}//if (iPages > 0)
					}//for(int i = 0; i < 4; i++)

					// Listen for changes...
					LocalSettings.Events.ValueChanged += new LocalSettings.ValueChangedDelegate(Events_ValueChanged);
				}//using
			}//try
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in ConfigureDockAreaFromFourZoneLocalSettings");
				return false;
			}//catch
			finally
			{
				// Clear out the default zone overrides...
				TraceTopics.Desktop.status("Cleaning up client dock area.");
				// This runs even when setup throws, so the overrides never outlive configuration.
				this.ClearDefaultDockZoneOverrides();
				this.UpdateDocks();
			}//finally

			// Okay!
			return true;
		}//ConfigureDockAreaFromFourZoneLocalSettings
		
		private void ClearDefaultDockZoneOverrides()
		{
			m_defaultDockZoneLeft	= null;
			m_defaultDockZoneTop	= null;
			m_defaultDockZoneRight	= null;
			m_defaultDockZoneBottom	= null;
		}//ClearDefaultDockZoneOverrides

		protected override PELMEDEX.ThinClient.Docking.DockLayout GetNewCoreDockLayout()
		{
			// Every layout created by the base class is a ClientDockLayout.
			// ConfigureDefaultClientDockZoneSetup and BuildBaseClient cast to that type.
			return new  ClientDockLayout();
		}//GetNewCoreDockLayout
		#endregion ABSTRACT AND VIRTUAL IMPLEMENTATION OF DOCK LAYOUT CLASS
		//---------------------------------------------------------------------------

		//---------------------------------------------------------------------------
		#region SETTINGS MANAGEMENT (SAVING AND CONFIGURING)

		//---------------------------------------------------------------------------
		/// <summary>
		/// <para>
		/// This method saves the places coordinates and names of the current pages.
		/// </para>
		/// </summary>
		public bool SaveSettings()
		{
			try
			{
				using (TraceTopics.Desktop.scope("SaveSettings"))
				{
					// While this flag is true, Events_ValueChanged can recognise the
					// "Pages_dock_area" write below as this object's own. The finally block resets
					// it on every exit, including the early return for the file path.
					this.m_bAmInSaveSettings	= true;
					// Get coords from the docking panel
					string				strLayout	= string.Empty;

					// Check...
					string				strFilePath	= LocalSettings.GetConfigValue("DockAreaLayoutXMLFilePath", string.Empty);
					if (strFilePath != null && strFilePath.Length > 0)
					{
						// Use the file...==>
						TraceTopics.Desktop.status("Saving dock area layout to file -> '{}'", strFilePath);
						// When a layout file path is configured, only the file is written and
						// "Pages_dock_area" is left untouched. The result of the file save becomes
						// the result of the call.
						return this.SaveConfigToFile(strFilePath);
					}

					// Check to see if requested...
					if (base.SaveConfigToString(ref strLayout) == true)
					{
						
						// Writing this value raises LocalSettings.ValueChanged while
						// m_bAmInSaveSettings is still true.
						LocalSettings.SetValue("Pages_dock_area", strLayout); 

						// Done okay...
						return true;
					}
					else
					{
						TraceTopics.Desktop.error("Unable to write dock area layout to string.");
					}
				}//using
			}
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in SaveSettings.  The client page layout was probably not saved for the user.  :-(");
			}
			finally
			{
				this.m_bAmInSaveSettings = false;
			}

			return false;
		}//SaveSettings
		#endregion SETTINGS MANAGEMENT (SAVING AND CONFIGURING)
		//---------------------------------------------------------------------------

		//---------------------------------------------------------------------------
		#region ADDITIONAL MANAGEMENT OF CONTAINED PAGES / DOCK AREA

		/// <summary>
		/// Private delegate used to pass variable type to the main form so as the worker thread doesn't hang UI
		/// threads while docking panel work is going on.
		/// </summary>
		/// <param name="Result"></param>
		private delegate void ConfigureFromSettingsDelegate(ClientDockArea.BoolParmPasser Result);

		/// <summary>
		/// Simple boolean wrapper class to help us pass around booleans to UIThreads using MethodInvokers which
		/// need an object there to hold the bool we actually return.
		/// </summary>
		private class BoolParmPasser
		{
			public bool parm;
		}

		/// <summary>
		/// <para>
		/// This method configures a Page Column using information saved for the current user in the Local 
		/// Settings folder.  This will initialize surface area and behavior for a particular user.
		/// </para>
		/// </summary>
		public bool ConfigureFromSettings()
		{
			ClientDockArea.BoolParmPasser		bpp		= new ClientDockArea.BoolParmPasser();

			// Need to call the function on the thread that created it, so call the UIThread here...
			if (this.InvokeRequired)
			{
				ClientDockArea.ConfigureFromSettingsDelegate		cd		= new ClientDockArea.ConfigureFromSettingsDelegate(this.InternalConfigureFromSettings);
				// Invoke blocks until the UI thread has finished, so bpp.parm is set before it is
				// read below. BeginInvoke would return before the result exists.
				this.Invoke(cd, new object[] {bpp}); // no return value...we return anything to question asker bpp!
			}
			else
			{
				this.InternalConfigureFromSettings(bpp); // no return value...we return anything to question asker bpp!
			}

			// Done with it...
			return bpp.parm;
		}//ConfigureFromSettings

		// Used to supress reset of local settings save configuration...
		private		bool		m_bAmInSaveSettings	= false;

		/// <summary>
		/// This is the code that is called from the ConfigureFromSettings() call.  This is called on the client UIThread so 
		/// notifications within the client setup will be thread-safe for UI manipulations.
		/// </summary>
		private void InternalConfigureFromSettings(ClientDockArea.BoolParmPasser Result)
		{
			// Defaults to false, so an exception thrown before any success leaves the caller with
			// false.
			Result.parm	= false;

			try
			{
				// Paired with ResumeLayout in the finally block, so layout resumes even when
				// configuration throws.
				this.SuspendLayout();

				using (TraceTopics.Desktop.scope("InternalConfigureFromSettings"))
				{
					TraceTopics.Desktop.verbose("Clearing the DockArea");
					// Clear out the existing dock zone & info
					ClientDockArea cda = this;
					cda.Clear();


					// Check the conditions...
					bool bFailed			= false;

					// See if this setting is there first...
					string strValue			= LocalSettings.GetConfigValue("DockAreaLayoutXMLFilePath", string.Empty);
					if (strValue != null && strValue.Length > 0)
					{
						// Use the file...
						TraceTopics.Desktop.status("DockAreaLayoutXMLFilePath setting specified of '{}'.  Using that path (if it exists) to load dock area configuration.", strValue);
						if (System.IO.File.Exists(strValue))
						{
							TraceTopics.Desktop.status("{} file exists.  Loading...", strValue);
							try
							{
								if (base.ConfigureFromFile(strValue) == false)
								{
									TraceTopics.Desktop.error("Unable to configure client from .XML file.  Resorting to base layout.");
									bFailed	= true;
								}
								else
								{
									Result.parm	= true;
								}
							}
							catch (Exception ex)
							{
								TraceTopics.Desktop.exception(ex, "Exception caught trying to configure the dock area from the file '{}'", strValue);
								bFailed	= true;
							}
						}
						else
						{
							TraceTopics.Desktop.warning("No DockArea layout XML file found at '{}'.  Reverting to LocalSettings '{}'.", strValue, "Pages_dock_area");
						}
					}

					// The layout file, when configured and found, takes priority. A missing file
					// is not treated as a failure, so loading falls through to the
					// "Pages_dock_area" setting. A file that exists but fails to load marks the
					// attempt as failed and skips the setting.
					if (Result.parm == false)
					{
						// Need the default layout?
						TraceTopics.Desktop.status("Loading DockArea layout configuration from LocalSettings '{}'", "Pages_dock_area");

						// This part of the stuff is here for backwards Compatibility.
						// Has the user got any formatting stored at this location, if they have... use that, else
						// go ahead and use something else.

						// Get the layout values...
						string strLayout = LocalSettings.GetValue("Pages_dock_area", PAGES_LAYOUT_UNDEFINED);

						// The sentinel default lets "never saved" be told apart from a saved
						// layout. Only a missing value falls through to the older four-zone
						// settings. A value that is present but fails to parse goes to the
						// operator or basic defaults instead.
						if (strLayout != null && strLayout.Length > 0 && strLayout != PAGES_LAYOUT_UNDEFINED)
						{
							TraceTopics.Desktop.status("DockArea retrieved from LocalSettings -> {}", strLayout);
							// We've got a layout
							// reconstruct it via this neato new objects.
							if (strLayout != null && strLayout.Length > 0)
							{
								TraceTopics.Desktop.status("Attempting to configure layout from string.");

								try
								{
									if (base.ConfigureFromString(strLayout) == false)
									{
										TraceTopics.Desktop.error("Unable to configure client layout from LocalSettings.  Resorting to base layout.");
										bFailed	= true;
									}
									else
									{
										Result.parm	= true;
									}
								}
								catch (Exception ex)
								{
									TraceTopics.Desktop.exception(ex, "Exception caught trying to configure dock area from XML text '{}'.  Resorting to base layout.", strLayout);
									bFailed	= true;
								}
							}//
							else
							{
								TraceTopics.Desktop.error("Layout configuration text is blank.  Resorting to default client layout.");
								bFailed	= true;
							}//else
						}//if
						else
						{
							// No settings for the Pages_dock_area 
							TraceTopics.Desktop.status("No settings retrieved from the LocalSetting '{}'.", "Pages_dock_area");

							// So try this setting...
							if (this.ConfigureDockAreaFromFourZoneLocalSettings() == false)
							{
								bFailed			= true;
							}
							else
							{
								Result.parm		= true;
							}
						}
					}//if (Result.parm == false)
					
					// Check for no dock zones...
					if (base.HasDockZones == false)
					{
						TraceTopics.Desktop.error("The dock area has no dock zones!  Reverting back to basic client setup.");
						Result.parm	= false;
						bFailed		= true;
					}

					// Did it fail?
					if (Result.parm == false)
					{
						// Force the ad-hoc backwards compatible version - using old client settings to create a Default Zone Settings.
						if (bFailed == false)
						{
							// If we've gotten this far it probably means that this is the first time the user has gotten into the main
							// client screen. The LocalSettings XML isn't configured so we need to try to reload the values off of the disk 
							// in the application startup path as defined by the thick installation. The real users of the client should
							// have these settings configured via our company installer already...so this level of code merely saves the pixels from 
							// being blank on the client screen.

							TraceTopics.Desktop.status("Loading DockArea configuration from previous client version's LocalSettings (top, left, bottom right dock zones).");
							this.ConfigureDockAreaFromFourZoneLocalSettings();
						}
						else
						{
							// Now we're down to validating users..operator or basic...
							if (ConnManager.OperatorConsole)
							{
								TraceTopics.Desktop.status("Configuring for operator client since operator licesnse is enabled.");
								this.ConfigureForOperatorClient();
							}
							else
							{
								TraceTopics.Desktop.status("Configuring for basic client since operator licesnse is not enabled.");
								this.ConfigureForBasicClient();
							}
						}
					}

					// Check for company directory stuff for first timers...
					this.AddCompanyDirectoryForFirstTimers();

					// This check runs after every path above, so My Interactions is always put
					// back into the top zone if it is missing from the area.
					TraceTopics.Desktop.status("Verifying that My Interactions is somewhere in the dock area.");
					PageDescription pdMyInteractions		= PageDescription.CreateMyInteractionsPageDescription();
					ArrayList alFound						= null;
					if (this.GetDockZoneItemsForTag(pdMyInteractions, ref alFound, true) == 0)
					{
						TraceTopics.Desktop.status("My Interactions could not be found in the client dock area.  Attempting to re-add and correct this problem.");

						// No tabs of this type found...add it to the top dock zone control...
						DockPage dpNewPage		= null;
						if (ClientDockArea.ClientPageSupport.CreateDockPage(pdMyInteractions, out dpNewPage))
						{
							if (this.ClientDockZoneTop != null)
							{
								this.ClientDockZoneTop.AddPage(dpNewPage);
							}
							else
							{
								TraceTopics.Desktop.error("Something is really wrong here.  We should have at least one ClientDockZoneTabControl in which to put the My Interactions page.");
							}
						}
					}
					else
					{
						TraceTopics.Desktop.status("My Interactions found.  :-)");
					}

					// Configuration complete...broadcast the event...
					if (ConfigureFromSettingsComplete != null)
					{
						using (TraceTopics.Desktop.scope("Firing event ConfigureFromSettingsComplete"))
						{
							ConfigureFromSettingsComplete(this);
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Desktop.exception(ex, "Exception caught in InternalConfigureFromSettings.  The client page layout is probably not going to display properly to the user.");
			}
			finally
			{
				this.ResumeLayout();
			}
		}//InternalConfigureFromSettings

		/// <summary>
		/// Adds the specified page to all known client dock areas.
		/// </summary>
		/// <param name="pageToAdd"></param>
		public static void AddPageForPageDescriptionToAllAreas(PageDescription pageToAdd)
		{
			ClientDockAreaArrayList areas = ClientDockArea.DockAreas;

			if (areas != null)
			{
				bool focused = false;

				foreach (ClientDockArea cda in areas)
				{
					ArrayList descriptions = null;
					if (cda.GetDockZoneItemsForTag(pageToAdd, ref descriptions, true) < 1)
					{
						// Get the client dock zone top...
						ClientDockZoneTabControl dzd = cda.ClientDockZoneTop;

						DockPage page = null;
						// A failed creation shows an error box once for each area that lacks the
						// page.
						if (ClientDockArea.ClientPageSupport.CreateDockPage(pageToAdd, out page) && page != null)
						{
							dzd.AddPage(page);

							// Focus and activation apply only to the first area that receives the
							// page.
							if (focused == false)
							{
								// Activate the queue right away...
								int count = dzd.GetDockZoneItemCount();
								if (count > 0)
								{
									// Focusing the panel first makes the activated item become the
									// active one in the area.
									dzd.DockingPanel.Focus();
									dzd.ActivateDockZoneItem(count - 1);
								}
								focused = true;
							}
						}
						else
						{
							TraceTopics.ThinClient.warning("Unable to add the page {} to the client.", pageToAdd.Label);
							LocalizedMessageBox.Show(Localization.LoadString("ERROR_UNABLE_TO_ADD_PAGE"), Localization.LoadString("APP_TITLE"),
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes from all docking areas the given page desciption.
		/// </summary>
		/// <param name="pageToRemove"></param>
		public static void RemovePageForPageDescriptionFromAllAreas(PageDescription pageToRemove)
		{
			ClientDockAreaArrayList areas = ClientDockArea.DockAreas;

			if (areas != null)
			{
				foreach (ClientDockArea cda in areas)
				{
					cda.RemoveDockZoneItemsForTag(pageToRemove, false);
				}
			}
		}

        // Adds a company directory to the client, new method...
		/// <summary>
		/// Adds the company directory to the client.
		/// </summary>
		/// <returns>True if directory was added,  False if no change.</returns>
		public bool AddCompanyDirectory()
		{
			using(TraceTopics.Desktop.scope("AddCompanyDirectory"))
			{
				try	
				{
					if (s_clientPageSupport != null)
					{
						// This uses the same "RunOnce" setting as
						// AddCompanyDirectoryForFirstTimers, so whichever of the two runs first
						// disables both.
						if (LocalSettings.GetValue("RunOnce", false) == false)
						{	
							// Get the bottom zone...
							ClientDockZoneTabControl cdzutc = this.ClientDockZoneBottom;
							if (cdzutc != null)
							{
								// Find the directory...
								if (ConnManager.Directories.GetAvailableDirectories(out DirectoryInfo[] di2) == true)
								{
									foreach (DirectoryInfo di in di2)
									{
										if (di.Category == DirectoryCategoryType.eDirectoryCategoryCompany)
										{
											// Mark run once...
											LocalSettings.SetValue("RunOnce", true);

											// Create a page for the given directory...
											DockPage dp = null;
											if (s_clientPageSupport.CreateDockPage(PageDescription.CreateDirectoryPageDescription(di), out dp))
											{
												// Save stuff...
												dp.Text				= di.DisplayName;
												// The description is assigned after CreateDockPage,
												// so the page carries a fresh description built from
												// the same DirectoryInfo.
												dp.PageDescription	= PageDescription.CreateDirectoryPageDescription(di);

												// Look at it...
												TraceTopics.Desktop.note("Company Directory Added...");
												cdzutc.AddPage(dp);

												// Remember...
												this.SaveSettings();

												// Done...
												return true;
											}
											else
											{
												TraceTopics.Desktop.warning("Unable to create company directory.");
											}
										}
									}
								}
								else
								{
									TraceTopics.Desktop.warning("Unable to get the available directories.");
								}
							}
							else
							{
								TraceTopics.Desktop.warning("Unable to find default bottom dock zone.");
							}

							// Show error...
							TraceTopics.Desktop.warning("AddCompanyDirectory failed to find CD to add");
						}
						else
						{
							TraceTopics.Desktop.note("RunOnce set to true.  We've been run before.  No company directory processing for you.");
						}
					}//if
					else
					{
						TraceTopics.Desktop.error("No page factory interface pointer assigned to ClientDockArea.");
					}
				}
				catch(Exception ex)
				{
					TraceTopics.Desktop.exception(ex, "MainForm.AddCompanyDirectory exception");
				}		
			}//using

			// Done...
			return false;
		}//AddCompanyDirectory

		/// <summary>
		/// <para>
		/// Called to add a new page to the user a controller, new method...
		/// </para>
		/// </summary>
		/// <param name="pageToAdd"></param>
		public static void AddPageNextToMyInteractions(PageDescription pageToAdd)
		{
			// Get the areas...
			ClientDockAreaArrayList areas = ClientDockArea.DockAreas;

			if (areas != null)
			{
				bool focused = false;

				foreach (ClientDockArea cda in areas)
				{
					// Find our IM tab..
					ClientDockZoneTabControl myInteractionsDockZone = ClientDockArea.FindMyInteractionsDockZone(cda);
					if (myInteractionsDockZone == null)
					{
						TraceTopics.Desktop.warning("No My Interactions dock zone found in dock area '{}'.  Page not added there.", cda.ID);
						continue;
					}

					// The page is first removed from every other zone in the area, so after adding
					// it sits only in the My Interactions zone.
					ClientDockArea.DockZoneControlToExclude(pageToAdd, cda, myInteractionsDockZone);
					// focused is shared across areas, so only the first area that receives the
					// page gets focus.
					ClientDockArea.AddPageToDockZone(pageToAdd, myInteractionsDockZone, ref focused);
					ClientDockArea.MovePageNextToMyInteractions(myInteractionsDockZone, pageToAdd);
				}
			}
		}//AddPageNextToMyInteractions

		/// <summary>
		/// Moves the specified tab to the spot next to the My Interactions tab.
		/// </summary>
		/// <param name="tabZone"></param>
		/// <param name="pageToReorder"></param>
		private static void MovePageNextToMyInteractions(ClientDockZoneTabControl tabZone, PageDescription pageToReorder)
		{
			using (TraceTopics.Desktop.scope("DockComponents.MovePageNextToMyInteractions"))
			{
				DockPage[]	pages = tabZone.DockPages;

				// Is it where it needs to be?
				if (pages.Length >= 2 && pages[0].PageDescription.IsMyInteractions && pages[1].PageDescription.Equals(pageToReorder))
				{
					return;
				}

				DockPage myInteractionsPage = null;
				DockPage pageToMove = null;

				foreach (DockPage page in pages)
				{
					PageDescription pd = page.PageDescription;
					if (pd.Equals(pageToReorder))
					{
						TraceTopics.Desktop.verbose("Found the page to move: {}", page);
						pageToMove = page;
					}
					else if (pd.IsMyInteractions)
					{
						TraceTopics.Desktop.verbose("Found the MyInteractions page: {}", page);
						myInteractionsPage = page;
					}
				}

				// Without a My Interactions page in this zone, the order is left as it is.
				if (myInteractionsPage != null)
				{
					if (pageToMove != null)
					{
						// Moving the target to 0 and then My Interactions to 0 leaves My
						// Interactions at index 0 and the target at index 1. For example, pages
						// [A, MI, P] become [P, A, MI] and then [MI, P, A].
						tabZone.MovePage(pageToMove, 0);
					}

					tabZone.MovePage(myInteractionsPage, 0);

					//we know we've just added the page move, so we should activate it...
					tabZone.DockingTabControl.SelectedIndex = 1;
				}
			}//using
		}

        /// <summary>
        /// Adds a page to the specified dock zone and focuses it if requested.
        /// </summary>
        /// <param name="pageToAdd"></param>
        /// <param name="myInteractionsDockZone"></param>
        /// <param name="focused"></param>
        private static void AddPageToDockZone(PageDescription pageToAdd, ClientDockZoneTabControl myInteractionsDockZone, ref bool focused)
		{
			ArrayList foundPages = new ArrayList();

			// A page that is already present in the My Interactions zone is not added again.
			if (myInteractionsDockZone != null && myInteractionsDockZone.GetDockZoneItemsForTag(pageToAdd, ref foundPages, true) < 1)
			{
				TraceTopics.Desktop.verbose("There are no pages in the my interaction zone, adding.");

				DockPage page;
				if (ClientDockArea.ClientPageSupport.CreateDockPage(pageToAdd, out page) && page != null)
				{
					myInteractionsDockZone.AddPage(page);

					if (focused == false)
					{
						int count = myInteractionsDockZone.GetDockZoneItemCount();
						if (count > 0)
						{
							myInteractionsDockZone.DockingPanel.Focus();
							// count - 1 targets the last item in the zone, which is the page just
							// added when AddPage appends.
							myInteractionsDockZone.ActivateDockZoneItem(count - 1);
						}
						focused = true;
					}
				}
				else
				{
					TraceTopics.ThinClient.warning("Unable to add the page {} ID: {} to the client.", pageToAdd.Label, pageToAdd.PageID);
					LocalizedMessageBox.Show(Localization.LoadString("ERROR_UNABLE_TO_ADD_PAGE"), Localization.LoadString("APP_TITLE"),
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Removes the given page description from all dock zones except the my interactions dock zone.
		/// </summary>
		/// <param name="pageToRemove">Page description to remove from dock zones.</param>
		/// <param name="cda">Client dock area in which to look for the page.</param>
		/// <param name="myInteractionsDockZone">Dock zone in which we should exclude page removal.</param>
		private static void DockZoneControlToExclude(PageDescription pageToRemove, ClientDockArea cda, ClientDockZoneTabControl myInteractionsDockZone)
		{
			ArrayList pages = null;

			// Get a list of pages corresponding to the page description...
			cda.GetDockZoneItemsForTag(pageToRemove, ref pages, false);

			foreach (object item in pages)
			{
				ClientDockTabPage pageToRemove2 = item as ClientDockTabPage;
				// The first item that is not a ClientDockTabPage, or has no client parent zone,
				// ends the whole loop. Items after it are not looked at.
				if (pageToRemove2 == null)
					return;

				ClientDockZoneTabControl pageToRemoveFrom = pageToRemove2.ParentDockZone as ClientDockZoneTabControl;
				if (pageToRemoveFrom == null)
					return;

				if (pageToRemoveFrom.Equals(myInteractionsDockZone) == false)    // Rule for user IM'ing self???
				{
					TraceTopics.Desktop.verbose("Removing page from excluded zone {}", pageToRemoveFrom);
					pageToRemoveFrom.RemoveDockZoneItemsForTag(pageToRemove, true);
				}
			}
		}

		/// <summary>
		/// Finds the dock zone in which the my interactions page resides for the given dock area.
		/// </summary>
		/// <param name="cda">The dock area to look in for my interactions.</param>
		/// <returns>Dock zone in which my interactions are housed.</returns>
		private static ClientDockZoneTabControl FindMyInteractionsDockZone(ClientDockArea cda)
		{
			ArrayList foundItems = null;

			if (cda.GetDockZoneItemsForTag(PageDescription.CreateMyInteractionsPageDescription(), ref foundItems, true) >= 1)
			{
				TraceTopics.Desktop.verbose("Found my interactions tab {}", foundItems[0]);

				ClientDockTabPage myInteractionsTab = foundItems[0] as ClientDockTabPage;
				if (myInteractionsTab != null)
				{
					// Only the zone of the first My Interactions match is used, even if several
					// exist.
					return myInteractionsTab.ParentDockZone as ClientDockZoneTabControl;
				}
			}
			return null;
		}

		#endregion ADDITIONAL MANAGEMENT OF CONTAINED PAGES / DOCK AREA
		//---------------------------------------------------------------------------

		//---------------------------------------------------------------------------
		#region CONFIGURATION SETTINGS

		/// <summary>
		/// <para>
		/// Resets the page lock-downs to the preferences sent down by the admin in the server database.
		/// This is done by interrogating the user settings object.
		/// </para>
		/// </summary>
		public void ResetLockdown()
		{
			// Make sure we have setting for the user...
			if (ConnManager.UserSettings != null)
			{
				// Get the package...
				string[]			strValues;
				if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.QUEUE_PAGES_ALLOW_CHANGE, out strValues) == true)
				{
					// Do we think they should be locked or not...
					this._bQueuesLocked	= (UserSettings.IsValueTrue(strValues, true) == true) ? false : true;
					LocalSettings.SetValue(UserSettings.QUEUE_PAGES_ALLOW_CHANGE, this._bQueuesLocked); 
				}
				else
				{
					// Get the backup...
					this._bQueuesLocked		= LocalSettings.GetValue(UserSettings.QUEUE_PAGES_ALLOW_CHANGE, false);
				}

				// Directories...
				if (ConnManager.UserSettings.UserSettingsGetValue(UserSettings.DIRECTORY_PAGES_ALLOW_CHANGE, out strValues) == true)
				{
					// Do we think they should be locked or not...
					this._bDirectoriesLocked	= (UserSettings.IsValueTrue(strValues, true) == true) ? false : true;
					LocalSettings.SetValue(UserSettings.DIRECTORY_PAGES_ALLOW_CHANGE, this._bDirectoriesLocked); 
				}
				else
				{
					// Get the backup...
					this._bDirectoriesLocked				= LocalSettings.GetValue(UserSettings.DIRECTORY_PAGES_ALLOW_CHANGE, false);
				}
			}//if (ConnManager.UserSettings != null)
		}//ResetLockdown

		private bool				_bQueuesLocked				= false;
		private bool				_bDirectoriesLocked			= false;

		#endregion CONFIGURATION SETTINGS
		//---------------------------------------------------------------------------

		#region Component Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ClientDockArea
			// 
			this.Name = "ClientDockArea";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				try
				{
					// This unsubscribes, which keeps the static settings event from holding this
					// control after disposal.
					LocalSettings.Events.ValueChanged -= new LocalSettings.ValueChangedDelegate(Events_ValueChanged);

					// Remove us from the list of client page areas if we need to...
					lock (ClientDockArea.s_clientDockAreas)
					{
						ClientDockArea.s_clientDockAreas.Remove(this);
					}//lock
				}
				catch (Exception ex)
				{
					TraceTopics.Desktop.exception(ex, "Exception caught in ClientDockArea.Dispose()");
				}
			}
			base.Dispose( disposing );
		}

		static ClientDockArea()
		{
			// Allocate the array list we'll use to keep track of these things...
			s_clientDockAreas						= new ClientDockAreaArrayList();
			s_clientPageSupport						= null;

			// Allocate the serializer so we only have to do it once and make it available to all docking
			// related classes...
			s_pageDescriptionSerializer				= null;

			new PageDescription();
			// Get the serializers...
			s_pageDescriptionSerializer				= new PageDescriptionSerializer();
		}//static constructor

		public ClientDockArea()
		{
			// Assert the UI elements
			this.InitializeComponent();

			// Add us to the list of client dock areas...
			lock (ClientDockArea.s_clientDockAreas)
			{
				// Every instance registers itself, so the static helpers above act on all live
				// areas.
				s_clientDockAreas.Add(this);
			}//lock

			LocalSettings.Events.ValueChanged += new LocalSettings.ValueChangedDelegate(Events_ValueChanged);

			// Applies the current lock state to the splitters as soon as an area exists.
			UpdateLockSplitters();
		}//ClientDockArea

		void Events_ValueChanged(string p_strName, EventArgs e)
		{
			using(TraceTopics.Desktop.scope("Events_ValueChanged"))
			{
				if (string.Compare(p_strName, "Pages_dock_area") == 0)
				{
					// We watch for changes in the setting of our settings in the local settings.  As long as we're not the one changing
					// them (since that could lead to an infinite loop) we'll cause the dock zones to re-configure themselves...
					TraceTopics.Desktop.note("LocalSetting '{}' changed.  We're interested in that.", "Pages_dock_area");

					// Were we the ones <.<,>.> ...
					if (this.m_bAmInSaveSettings == true)
					{
						TraceTopics.Desktop.note("But not that interested since it's us saving the value.");
					}
					else
					{
						TraceTopics.Desktop.note("Might be interested some day but not now.");
					}
				}
			}//using
		}//Events_ValueChanged
	}//ClientDockArea
}//PELMEDEX.ThinClient.Desktop
