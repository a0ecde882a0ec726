/*
 * Arranges docked panes as a tree: each layout keeps an ordered list of child cores, which are
 * zones or nested layouts. The children sit side by side when the layout is horizontal and are
 * stacked when it is vertical, and each one holds a percent share of the layout's panel.
 * InsertDockCore and DocksToPanel copy that list into the WinForms panel as alternating
 * splitter/panel pairs. FixSplitters hides the splitter of the last child and makes that child
 * fill the remaining space, and SetDockCoreHeightAndWidthsToAllocation turns the percents into
 * pixel sizes. Splits, compaction and XML loading edit the list and the percents, then rebuild the
 * controls through DocksToPanel. Queries, tag operations and drag events walk the tree
 * recursively, and most of them visit nested layouts before direct zones.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

namespace PELMEDEX.ThinClient.Docking
{
	public class DockLayout : DockCore
	{
		/// <summary>
		/// Written to XML by name through ToString in SaveToXMLCustom. The reader compares it in
		/// upper case, so "Horizontal" and "Vertical" round-trip.
		/// </summary>
		public enum DockDirection : int 
		{
			Horizontal = 1,
			Vertical = 2
		}

		/// <summary>
		/// Control that hosts this layout's DockingPanel. When it is a DockArea, this layout is the
		/// top of the tree (see IsTopmostDockLayout).
		/// </summary>
		private Control m_parent = null;
		/// <summary>
		/// Ordered children. Entry 0 is placed leftmost (horizontal) or topmost (vertical), and the
		/// last entry fills what space remains.
		/// </summary>
		private DockCoreArrayList m_docks = new DockCoreArrayList();
		/// <summary>
		/// Picks the WinForms dock style for every child through DockStyleForDirection: Left for
		/// Horizontal, Top for Vertical.
		/// </summary>
		private DockDirection m_dockDirection = DockDirection.Horizontal;


		public DockLayout()
		{
		}

		/// <summary>
		/// Each nested level is dumped with three more spaces of indentation than its parent.
		/// </summary>
		public override void DumpLayoutData(string prefix, bool Recurse)
		{
			base.DumpLayoutData (prefix, Recurse);

			if (Recurse == true)
			{
				for (int iDock = 0; iDock < m_docks.Count; iDock++)
				{
					m_docks.Item(iDock).DumpLayoutData("   " + prefix, Recurse);
				}
			}
		}
		
		/// <summary>
		/// Loads the layout only when the element carries isDockLayout="true". The
		/// containedDockCoreCount attribute, not the number of elements present, decides how many
		/// DockCore elements are read.
		/// </summary>
		protected override bool ConfigureFromXMLCustom(DockXmlTextReader xtr, DockArea DockAreaAddingTo)
		{
			using(ScopeTrace scope = TraceTopics.Docking.scope("DockLayout.ConfigureFromXMLCustom"))
			{
				if (!xtr.GetAttributeAsBool("isDockLayout", false))
				{
					TraceTopics.Docking.error("XML is not a DockLayout!");
					return false;
				}

				int iContainedDockCores = xtr.GetAttributeAsInt("containedDockCoreCount", 0);
				TraceTopics.Docking.verbose("{} DockCore item(s) contained in this DockLayout", iContainedDockCores);
			
				// The comparison is case-insensitive because the value is upper-cased with the
				// invariant culture. An unrecognised value is logged and the current Direction is
				// kept.
				string DockDirection = xtr.GetAttributeAsString("dockDirection", "Horizontal").ToUpper(System.Globalization.CultureInfo.InvariantCulture);
				switch (DockDirection)
				{
					case "VERTICAL":
						this.Direction = Docking.DockLayout.DockDirection.Vertical;
						break;
					case "HORIZONTAL":
						this.Direction = Docking.DockLayout.DockDirection.Horizontal;
						break;
					default:
						TraceTopics.Docking.error("The dockDirection XML attribute has an invalid value of '{}'", DockDirection);
						break;
				}

				bool AlreadyAtStartElementOfType = false;
				// The ref flag set here decides later whether the matching DockCores end element
				// still has to be consumed.
				xtr.ReadToNextStartElement("DockCores", ref AlreadyAtStartElementOfType);

				for (int iDock = 0; iDock < iContainedDockCores; iDock++)
				{
					bool AlreadyAtStartElementOfType2 = false;
					xtr.ReadToNextStartElement("DockCore", ref AlreadyAtStartElementOfType2);

					string type = xtr.GetAttributeAsString("type", string.Empty);
					TraceTopics.Docking.verbose("Read in type information of '{}'", type);

					// The virtual hook gets the first chance to build the child. Only when it
					// returns null is the type attribute used to create an instance by name.
					DockCore Core = CreateDockCoreInstanceFromCustomXML(xtr);

					if (Core == null)
					{
						TraceTopics.Docking.verbose("CreateDockCoreInstanceFromXML did not return a valid DockCore.  Using type information in XML.");
						if ((type != null) && (type.Length > 0))
						{
							object Obj = DockCore.CreateInstanceFromType(type);
					
							if (Obj != null)
							{
								if (Obj is DockCore)
								{
									Core = Obj as DockCore;
								}
								else
								{
									TraceTopics.Docking.error("When creating the object with type '{}', the object created was not of type DockCore.", xtr.GetAttributeAsString("type", string.Empty));
								}
							}
							else
							{
								TraceTopics.Docking.error("Unable to create the DockCore object with thype '{}'.", xtr.GetAttributeAsString("type", string.Empty));
							}
						}
						else
						{
							TraceTopics.Docking.error("No type information for DockCore in XML.");
						}
					}

					if (Core != null)
					{
						TraceTopics.Docking.verbose("Created DockCore object of type '{}'", Core.GetType().AssemblyQualifiedName);

						DockCore DockCoreToAdd = Core;
						// A child that fails to configure aborts the whole load with false, and
						// any children already inserted stay in place. A child that cannot be
						// constructed at all is only logged and skipped.
						if (DockCoreToAdd.ConfigureFromXML(xtr, DockAreaAddingTo) == true)
						{
							// Index -1 appends, so the children keep the order in which they
							// appear in the XML.
							this.InsertDockCore(DockCoreToAdd, -1);
						}
						else
						{
							return false;
						}
					}
					else
					{
						TraceTopics.Docking.error("Not adding DockCore because no DockCore could be constructed from the XML.");
					}

					// The end element is consumed only when ReadToNextStartElement left the flag
					// false. This keeps the reader positioned correctly for the next DockCore.
					if (AlreadyAtStartElementOfType2 == false)
					{
						xtr.ReadToNextEndElement("DockCore");
					}
				}

				if (AlreadyAtStartElementOfType == false)
				{
					xtr.ReadToNextEndElement("DockCores");
				}

				return true;
			}	
		}

		/// <summary>
		/// Returning null, as this base version does, makes ConfigureFromXMLCustom fall back to the
		/// type attribute. Overrides can build cores from the custom XML instead.
		/// </summary>
		public virtual DockCore CreateDockCoreInstanceFromCustomXML(DockXmlTextReader xtr)
		{
			return null;
		}
		
		/// <summary>
		/// Exchanges direction and child lists with SrcDockLayout. With SwapParent false, the
		/// source panel's controls are also moved into this panel. Index 0 is taken each time and
		/// Add appends, so the controls keep their order.
		/// </summary>
		public void Swap(DockLayout SrcDockLayout, bool SwapParent)
		{
			DockLayout.DockDirection TempDirection = SrcDockLayout.Direction;
			SrcDockLayout.Direction = this.Direction;
			this.m_dockDirection = TempDirection;

			DockCoreArrayList TempDocks = SrcDockLayout.m_docks;
			SrcDockLayout.m_docks = this.m_docks;
			this.m_docks = TempDocks;

			if (SwapParent == true)
			{
				Control TempParent = SrcDockLayout.m_parent;
				SrcDockLayout.m_parent = this.m_parent;
				this.m_parent = TempParent;
			}
			else
			{
				while (SrcDockLayout.DockingPanel.Controls.Count > 0)
				{
					Control Temp = SrcDockLayout.DockingPanel.Controls[0];
					SrcDockLayout.DockingPanel.Controls.Remove(Temp);
					this.DockingPanel.Controls.Add(Temp);
				}
			}
		}

		/// <summary>
		/// Clears only when this layout's panel sits directly in a DockArea and returns whether it
		/// did. Nested layouts return false and are left unchanged.
		/// </summary>
		public bool Clear()
		{
			if (this.DockingPanel.Parent is DockArea)
			{
				this.InternalClear();
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Children are cleared and disposed from last to first before the list is emptied and the
		/// base state is cleared.
		/// </summary>
		public override void InternalClear()
		{
			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				m_docks.Item(i).InternalClear();
				m_docks.Item(i).Dispose();
			}
			m_docks.Clear();

			base.InternalClear();
		}

		/// <summary>
		/// Returns the layout whose own list holds CoreToFind, or null when it is not in this
		/// subtree. For a layout target, the recursive call returns that layout itself through the
		/// first check.
		/// </summary>
		public DockLayout GetDockLayoutForDockCore(DockCore CoreToFind)
		{
			if (CoreToFind == this)
			{
				return this;
			}

			foreach (DockCore Core in m_docks)
			{
				if (Core is DockZone)
				{
					if (Core == CoreToFind)
					{
						return this;
					}
				}
				else if (Core is DockLayout)
				{
					DockLayout FoundLayout = ((DockLayout)Core).GetDockLayoutForDockCore(CoreToFind);

					if (FoundLayout != null)
					{
						return FoundLayout;
					}
				}
			}

			return null;
		}

		public DockLayout GetDockLayoutForDockZone(DockZone ZoneToFind)
		{
			return GetDockLayoutForDockCore(ZoneToFind);
		}
		
		/// <summary>
		/// Each of the three drag callbacks runs the base handling first and then forwards the same
		/// call to every child, so the whole subtree sees each drag phase.
		/// </summary>
		public override void BeginDragOperation()
		{
			base.BeginDragOperation();
			foreach (DockCore Core in m_docks)
			{
				Core.BeginDragOperation();
			}
		}
		
		public override void EndDragOperation()
		{
			base.EndDragOperation();
			foreach (DockCore Core in m_docks)
			{
				Core.EndDragOperation();
			}
		}

		public override void UpdateDragOperation(DockArea DockAreaForDragOperation, bool MouseInDockAreaRect, bool FirstUpdate)
		{
			base.UpdateDragOperation(DockAreaForDragOperation, MouseInDockAreaRect, FirstUpdate);
			foreach (DockCore Core in m_docks)
			{
				Core.UpdateDragOperation(DockAreaForDragOperation, MouseInDockAreaRect, FirstUpdate);
			}
		}

		/// <summary>
		/// Adds a new layout of NewLayoutPercent beside DockZoneToSplitAt and returns it. If this
		/// layout is already horizontal, the new layout joins the existing row. Otherwise a
		/// horizontal layout is built in its place: either around all current children (zone not
		/// found) or around the zone alone. Example: two 50% zones split with 20 become 40, 40 and
		/// 20.
		/// </summary>
		public DockLayout SplitHorizontal(DockZone DockZoneToSplitAt, bool KeepCurrentLayoutAtLeft, decimal NewLayoutPercent)
		{
			DockLayout NewLayout = GetNewDockLayout(string.Empty);
			NewLayout.ParentControl = this.DockingPanel;
			NewLayout.PercentAllocation = NewLayoutPercent;
			int Index = m_docks.IndexOf(DockZoneToSplitAt);
			
			if (Direction == DockLayout.DockDirection.Horizontal)
			{
				// Scales the existing shares down to make room. Example: 50 and 50 with
				// NewLayoutPercent 30 become 35 and 35.
				SetPercentAllocations(100.0M - NewLayoutPercent);

				// Keeping the current content on the left means inserting after the zone, so the
				// index moves one place right.
				if ((Index != -1) && (KeepCurrentLayoutAtLeft == true))
					Index += 1;
                
				// When the zone is not found or the target index is past the end, -1 appends the
				// new layout on the right and -2 puts it first on the left.
				if ((Index < 0) || (Index >= m_docks.Count))
				{
                    InsertDockLayout(NewLayout, KeepCurrentLayoutAtLeft ? -1 : -2);
				}
				else
				{
					InsertDockLayout(NewLayout, Index);
				}
			}
			else
			{
				// The zone is in a vertical layout, so a horizontal DissectingLayout is introduced
				// to hold the side-by-side pieces.
				NewLayout.Direction = this.Direction;
				DockLayout DissectingLayout = GetNewDockLayout(string.Empty);
				DissectingLayout.ParentControl = this.DockingPanel;

				if (Index == -1)
				{
					// Zone not in this list: DissectingLayout takes every current child, the
					// vertical direction and the panel's controls. DocksToPanel then clears this
					// now-empty panel before this layout turns horizontal.
					DissectingLayout.Swap(this, false);
					DocksToPanel(false);
					Direction = DockDirection.Horizontal;
					// NewLayout goes in first. DissectingLayout is then put before it (-2) when
					// the current content stays on the left, or after it (-1) otherwise.
					InsertDockLayout(NewLayout, -2);
                    InsertDockLayout(DissectingLayout, KeepCurrentLayoutAtLeft ? -2 : -1);

					DissectingLayout.DockingPanel.Height = NewLayout.DockingPanel.Height;

					DissectingLayout.DocksToPanel(false);
					DissectingLayout.PercentAllocation = 100.0M - NewLayoutPercent;
				}
				else
				{
					// Zone found: DissectingLayout takes the zone's slot and its share, and the
					// zone moves into it as the first child. The new layout is appended after the
					// zone or inserted before it.
					m_docks.Insert(Index, DissectingLayout);
					m_docks.Remove(DockZoneToSplitAt);
					DissectingLayout.Direction = DockDirection.Horizontal;

					DissectingLayout.PercentAllocation = DockZoneToSplitAt.PercentAllocation;
					DissectingLayout.InsertDockZone(DockZoneToSplitAt, -2);

					DockZoneToSplitAt.PercentAllocation = 100.0M - NewLayoutPercent;
					NewLayout.PercentAllocation = NewLayoutPercent;
                    
					DissectingLayout.InsertDockLayout(NewLayout, KeepCurrentLayoutAtLeft ? -1 : -2);
				}
			}

			// Renormalises the shares to 100 and rebuilds this panel's splitter/panel pairs.
			// Nested layouts are not rebuilt here.
			SetPercentAllocationsTo100();
			DocksToPanel(false);

			return NewLayout;
		}

		/// <summary>
		/// Vertical counterpart of SplitHorizontal, with top taking the role of left and widths
		/// taking the role of heights. If this layout is already vertical, the new layout joins the
		/// existing column. Otherwise a vertical DissectingLayout wraps either all current children
		/// or the single zone.
		/// </summary>
		public DockLayout SplitVertical(DockZone DockZoneToSplitAt, bool KeepCurrentLayoutAtTop, decimal NewLayoutPercent)
		{
			DockLayout NewLayout = GetNewDockLayout(string.Empty);
			NewLayout.ParentControl = this.DockingPanel;
			NewLayout.PercentAllocation = NewLayoutPercent;
			int Index = m_docks.IndexOf(DockZoneToSplitAt);
			
			if (Direction == DockDirection.Vertical)
			{
				SetPercentAllocations(100.0M - NewLayoutPercent);

				// Keeping the current content on top places the new layout after the zone.
				if ((Index != -1) && (KeepCurrentLayoutAtTop == true))
					Index += 1;

				if ((Index < 0) || (Index >= m_docks.Count))
				{
					InsertDockLayout(NewLayout, KeepCurrentLayoutAtTop ? -1 : -2);
				}
				else
				{
					InsertDockLayout(NewLayout, Index);
				}
			}
			else
			{
				NewLayout.Direction = this.Direction;
				DockLayout DissectingLayout = GetNewDockLayout(string.Empty);
				DissectingLayout.ParentControl = this.DockingPanel;

				if (Index == -1)
				{
					// All current children move into DissectingLayout, which keeps the horizontal
					// direction, before this layout becomes vertical. NewLayout and
					// DissectingLayout are then stacked in the order chosen by
					// KeepCurrentLayoutAtTop.
					DissectingLayout.Swap(this, false);
					DocksToPanel(false);
					Direction = DockDirection.Vertical;
					InsertDockLayout(NewLayout, -2);
					InsertDockLayout(DissectingLayout, KeepCurrentLayoutAtTop ? -2 : -1);

					DissectingLayout.DockingPanel.Width = NewLayout.DockingPanel.Width;

					DissectingLayout.DocksToPanel(false);
					DissectingLayout.PercentAllocation = 100.0M - NewLayoutPercent;
				}
				else
				{
					// Replaces the zone in place with a vertical DissectingLayout that inherits
					// the zone's share. The zone and the new layout are then stacked inside it.
					m_docks.Insert(Index, DissectingLayout);
					m_docks.Remove(DockZoneToSplitAt);
					DissectingLayout.Direction = DockDirection.Vertical;

					DissectingLayout.PercentAllocation = DockZoneToSplitAt.PercentAllocation;
					DissectingLayout.InsertDockZone(DockZoneToSplitAt, -2);
					
					DockZoneToSplitAt.PercentAllocation = 100.0M - NewLayoutPercent;
					NewLayout.PercentAllocation = NewLayoutPercent;

					DissectingLayout.InsertDockLayout(NewLayout, KeepCurrentLayoutAtTop ? -1 : -2);
				}
			}

			SetPercentAllocationsTo100();
			DocksToPanel(false);

			return NewLayout;
		}
		
		public Control ParentControl
		{
			get
			{
				return m_parent;
			}
			set
			{
				m_parent = value;
			}
		}
		
		/// <summary>
		/// True only when the hosting control is a DockArea. InsertDockCore then adds this layout's
		/// own panel to that control.
		/// </summary>
		public bool IsTopmostDockLayout
		{
			get
			{
				return ((m_parent as DockArea) != null);
			}
		}

		public DockCoreArrayList Docks
		{
			get
			{
				return m_docks;
			}
		}
		
		public override bool IsDockLayout
		{
			get
			{
				return true;
			}
		}

		public override bool IsDockZone
		{
			get
			{
				return false;
			}
		}
		
		public DockLayout.DockDirection Direction
		{
			get
			{
				return m_dockDirection;
			}
			set
			{
				m_dockDirection = value;
			}
		}
		
		/// <summary>
		/// Creates a zone through the overridable factory and appends it as the last (rightmost or
		/// bottom) child.
		/// </summary>
		public virtual DockZone AddDockZone(string ContextInfo)
		{
			return InsertDockCore(GetNewDockZone(ContextInfo), -1) as DockZone;
		}

		public virtual DockLayout AddDockLayout(DockLayout Layout)
		{
			return null;
		}

		public virtual DockZone AppendDockZone(string ContextInfo)
		{
			return InsertDockCore(GetNewDockZone(ContextInfo), -1) as DockZone;
		}
		
		/// <summary>
		/// Sets the parent control before inserting so the new layout's ParentControl is its host
		/// panel, then appends it at the end.
		/// </summary>
		public virtual DockLayout AppendDockLayout(string ContextInfo)
		{
			DockLayout Layout = GetNewDockLayout(ContextInfo);
            Layout.ParentControl = this.DockingPanel;
			return InsertDockCore(Layout, -1) as DockLayout;
		}
		
		public virtual bool AppendDockZone(DockZone DockZoneToAppend)
		{
			return (InsertDockCore(DockZoneToAppend, -1) != null);
		}
		
		public virtual bool AppendDockLayout(DockZone DockLayoutToAppend)
		{
			return (InsertDockCore(DockLayoutToAppend, -1) != null);
		}
		
		public virtual bool InsertDockLayout(DockLayout DockLayoutToAdd, int Index)
		{
			return (InsertDockCore(DockLayoutToAdd, Index) != null);
		}
		
		public virtual bool InsertDockZone(DockZone DockZoneToAdd, int Index)
		{
			return (InsertDockCore(DockZoneToAdd, Index) != null);
		}
		
		/// <summary>
		/// Adds the core to m_docks and puts a splitter/panel pair into this panel at the matching
		/// z-order position. WinForms lays out docked controls starting from the end of the
		/// Controls collection, so list entry k's pair sits at control indices (Count-1-k)*2 and
		/// +1. Index -1 or any index at or past Count appends. -2 or any other negative index
		/// inserts at the front.
		/// </summary>
		protected virtual DockCore InsertDockCore(DockCore DockCoreToAdd, int Index)
		{
			DockStyle StyleToUse = this.DockStyleForDirection;
			Control PanelToAddTo = this.DockingPanel;

			// A layout inserted without a host gets this panel as its parent control.
			if ((DockCoreToAdd is DockLayout) && (((DockLayout)DockCoreToAdd).ParentControl == null))
			{
				((DockLayout)DockCoreToAdd).ParentControl = this.DockingPanel;
			}

			if (this.IsTopmostDockLayout)
			{
				ParentControl.Controls.Add(this.DockingPanel);
			}
			

			DockCoreToAdd.DockingPanel.Dock = StyleToUse;

			int ChildIndex = 0;
			if (m_docks.Count == 0)
			{
				m_docks.Add(DockCoreToAdd);
				Index = 0;
			}
			else if (Index == -1)
			{
				m_docks.Add(DockCoreToAdd);
				Index = 0;
			}
			else if ((Index >= m_docks.Count))
			{
				m_docks.Add(DockCoreToAdd);
				Index = 0;
			}
			else if ((Index == -2) || (Index < 0))
			{
				// Front of the list means the end of the control collection, which is docked first
				// and so lands at the left or top.
				ChildIndex = m_docks.Count * 2;
				Index = m_docks.Count;
				m_docks.Insert (0, DockCoreToAdd);
			}
			else
			{
				// Example: with 3 children (controls s2,p2,s1,p1,s0,p0) and Index 1, ChildIndex is
				// 4. The new pair goes between p1 and s0, so it is laid out right after child 0,
				// matching list position 1.
				ChildIndex = (m_docks.Count - Index) * 2;
				m_docks.Insert(Index, DockCoreToAdd);
			}

			DockSplitter Splitter = GetNewDockSplitter();
			Splitter.Dock = StyleToUse;
			Splitter.OwningDockLayout = this;
			// Layout is suspended while both controls are added and the splitters are fixed, so
			// the panel is laid out once on ResumeLayout.
			PanelToAddTo.SuspendLayout();
			PanelToAddTo.Controls.Add(Splitter);
			PanelToAddTo.Controls.SetChildIndex(Splitter, ChildIndex);
			PanelToAddTo.Controls.Add(DockCoreToAdd.DockingPanel);
			PanelToAddTo.Controls.SetChildIndex(DockCoreToAdd.DockingPanel, ChildIndex + 1);
			
			FixSplitters(PanelToAddTo);

			PanelToAddTo.ResumeLayout();

			return DockCoreToAdd;
		}
		
		/// <summary>
		/// Nested layouts are searched first, in list order, and return the first zone found there.
		/// Only then are direct zones tested. Each zone's screen rectangle is grown by 5 pixels per
		/// side, so points just outside a zone still hit it.
		/// </summary>
		public DockZone GetDockZoneForPoint(Point PointInScreenCoords)
		{
			DockZone FoundZone = null;

			for (int i = 0; i < m_docks.Count; i++)
			{
				if (m_docks.Item(i).IsDockLayout == true)
				{
					FoundZone = m_docks.ItemAsDockLayout(i).GetDockZoneForPoint(PointInScreenCoords);

					if (FoundZone != null)
					{
						break;
					}
				}
			}

			if (FoundZone == null)
			{
				for (int i = 0; i < m_docks.Count; i++)
				{
					if (m_docks.Item(i).IsDockZone == true)
					{
						DockZone TempDockZone = (m_docks.Item(i) as DockZone);

						if (TempDockZone != null)
						{
							Rectangle TempRect = TempDockZone.DockingPanel.RectangleToScreen(TempDockZone.DockingPanel.DisplayRectangle);
							TempRect.Inflate(5, 5);
							if (TempRect.Contains(PointInScreenCoords))
							{
								FoundZone = TempDockZone;
								break;
							}
						}
					}
				}
			}

			return FoundZone;
		}

		/// <summary>
		/// Sums item counts over all zones in the subtree. With ShortCircuit, the method returns as
		/// soon as any item is found, which is enough for the emptiness test in
		/// ClearBlankDockCores.
		/// </summary>
		public int GetDockZoneItemCount (bool Recurse, bool ShortCircuit)
		{
			int Count = 0;

			if (Recurse == true)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					if (m_docks.Item(i).IsDockLayout == true)
					{
						Count += m_docks.ItemAsDockLayout(i).GetDockZoneItemCount(Recurse, ShortCircuit);
					}
					else if (m_docks.Item(i).IsDockZone == true)
					{
						Count += m_docks.ItemAsDockZone(i).GetDockZoneItemCount();
					}
				
					if ((ShortCircuit == true) && (Count > 0))
					{
						return Count;
					}
				}
			}

			return Count;
		}
		
		/// <summary>
		/// A null or empty ID matches nothing. Otherwise nested layouts are searched before this
		/// layout's direct zones, and the first match by ID wins.
		/// </summary>
		public DockZone GetDockZoneForID(string ID)
		{
			if ((ID == null) || (ID.Length == 0))
			{
				return null;
			}

			DockZone FoundZone = null;

			for (int i = 0; i < m_docks.Count; i++)
			{
				if (m_docks.Item(i).IsDockLayout == true)
				{
					FoundZone = m_docks.ItemAsDockLayout(i).GetDockZoneForID(ID);

					if (FoundZone != null)
					{
						break;
					}
				}
			}

			if (FoundZone == null)
			{
				for (int i = 0; i < m_docks.Count; i++)
				{
					if (m_docks.Item(i).IsDockZone == true)
					{
						DockZone TempDockZone = (m_docks.Item(i) as DockZone);

						if ((TempDockZone != null) && (TempDockZone.ID == ID))
						{
							FoundZone = TempDockZone;
							break;
						}
					}
				}
			}

			return FoundZone;
		}
		
		/// <summary>
		/// Returns the first zone whose IsActive is true. Nested layouts are searched before this
		/// layout's direct zones, and null is returned when none is active.
		/// </summary>
		public DockZone GetActiveDockZone()
		{
			DockZone FoundZone = null;

			for (int i = 0; i < m_docks.Count; i++)
			{
				if (m_docks.Item(i).IsDockLayout == true)
				{
					FoundZone = m_docks.ItemAsDockLayout(i).GetActiveDockZone();

					if (FoundZone != null)
					{
						break;
					}
				}
			}

			if (FoundZone == null)
			{
				for (int i = 0; i < m_docks.Count; i++)
				{
					if (m_docks.Item(i).IsDockZone == true)
					{
						if (m_docks.ItemAsDockZone(i).IsActive)
						{
							FoundZone = m_docks.Item(i) as DockZone;
							break;
						}
					}
				}
			}

			return FoundZone;
		}

		/// <summary>
		/// Children are compacted first, deepest levels first. Afterwards this layout drops every
		/// child that holds no items. Removal only edits m_docks and disposes the core; the
		/// controls are rebuilt by DocksToPanel, as UpdateDocks does. The method returns true if
		/// anything was removed at any level.
		/// </summary>
		public bool CompactAndClearDockZonesWithNoDockItems(bool Recurse)
		{
			bool CoresCleared = false;

			if(Recurse)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					if (m_docks.Item(i) is DockLayout)
					{
						DockLayout Layout = m_docks.ItemAsDockLayout(i);
						if (Layout.CompactAndClearDockZonesWithNoDockItems(Recurse))
						{
							CoresCleared = true;
						}
					}
				}
			}

			bool CoresCompacted = false;
			this.ClearBlankDockCores(ref CoresCompacted);
			if (CoresCompacted == true)
			{
				CoresCleared = true;
			}

			return CoresCleared;
		}

		/// <summary>
		/// Replaces each child layout that, after its own compaction, holds exactly one zone with
		/// that zone. The zone keeps the layout's percent share and takes its position.
		/// </summary>
		public bool CompactSingletonDockLayouts(bool Recurse)
		{
			bool CoresCompacted = false;

			if(Recurse)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					if (m_docks.Item(i) is DockLayout)
					{
						DockLayout Layout = m_docks.ItemAsDockLayout(i);
						if (Layout.CompactSingletonDockLayouts(true))
						{
							CoresCompacted = true;
						}

						if (Layout.ContainsOneDockZone == true)
						{
							DockZone ZoneToAdd = Layout.m_docks.ItemAsDockZone(0);
                            ZoneToAdd.PercentAllocation = Layout.PercentAllocation;
							// The layout's list is emptied first so the zone is no longer held by
							// both lists.
							Layout.m_docks.Clear();
							// Inserting at i pushes the now-empty layout to i+1, which is then
							// removed. Walking from the end keeps the indices not yet visited
							// valid.
							this.InsertDockZone(ZoneToAdd, i);
							m_docks.RemoveAt(i + 1);
						}
					}
				}
			}
			
			return CoresCompacted;
		}

		/// <summary>
		/// Walks backwards so RemoveAt does not shift entries that have not been checked yet. A
		/// layout counts as blank when its whole subtree holds no items.
		/// </summary>
		private void ClearBlankDockCores(ref bool CoresCleared)
		{
			CoresCleared = false;
		
			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				bool Clear = false;

				if (m_docks.Item(i).IsDockLayout == true)
				{
					Clear = (m_docks.ItemAsDockLayout(i).GetDockZoneItemCount(true, true) == 0);
				}
				else if (m_docks.Item(i).IsDockZone == true)
				{
					Clear = (m_docks.ItemAsDockZone(i).GetDockZoneItemCount() == 0);
				}

				if (Clear == true)
				{
					DockCore Core = m_docks.Item(i);
					m_docks.RemoveAt(i);
					Core.Dispose();
					Core = null;

					CoresCleared = true;
				}
			}
		}

		public bool ContainsOneDockZone
		{
			get
			{
				return ((m_docks.Count == 1) && (m_docks.Item(0).IsDockZone == true));
			}
		}

		/// <summary>
		/// Merges each pair of adjacent child layouts that share a direction. Layout2's children
		/// are sized to its allocation and then moved onto the end of Layout1, which leaves Layout2
		/// empty in the list.
		/// </summary>
		private void CompactSameDirectionLayouts(ref bool CoresCompacted)
		{
			CoresCompacted = false;
		
			for (int i = m_docks.Count - 2; i >= 0; i--)
			{
				if ((m_docks.Item(i).IsDockLayout == true) && (m_docks.Item(i + 1).IsDockLayout == true))
				{
					DockLayout Layout1 = (m_docks.Item(i) as DockLayout);
					DockLayout Layout2 = (m_docks.Item(i+1) as DockLayout);
				
					if (Layout1.Direction == Layout2.Direction)
					{
						bool Temp = false;
						Layout2.SetDockCoreHeightAndWidthsToAllocation(false, Layout2.PercentAllocation, ref Temp);
					
						Layout1.m_docks.AddRange(Layout2.m_docks);
						Layout2.m_docks.Clear();
						CoresCompacted = true;
					}
				}
			}
		}

		/// <summary>
		/// Expects the controls as splitter/panel pairs with the splitter first. The pair at index
		/// 0 belongs to the last list entry, so its splitter is hidden and its panel fills the
		/// remaining space. Every other pair keeps a visible splitter and the direction's dock
		/// style. With one control or none, nothing is changed.
		/// </summary>
		private void FixSplitters(Control ControlToProcess)
		{
			if (ControlToProcess != null)
			{
				int DockCoresToFix = ControlToProcess.Controls.Count;

				if (DockCoresToFix > 1)
				{
					if (DockCoresToFix > 3)
					{
						DockStyle StyleToUse = this.DockStyleForDirection;

						for (int i = 0; i < DockCoresToFix; i += 2)
						{
							if (i == 0)
							{
								ControlToProcess.Controls[i].Visible = false;
								ControlToProcess.Controls[i + 1].Dock = DockStyle.Fill;
							}
							else
							{
								ControlToProcess.Controls[i].Visible = true;
								ControlToProcess.Controls[i + 1].Dock = StyleToUse;
							}
						}

						return;
					}
					else
					{
						ControlToProcess.Controls[0].Visible = false;
						ControlToProcess.Controls[1].Dock = DockStyle.Fill;
					}
				}
			}
		}
		
		/// <summary>
		/// Horizontal maps to DockStyle.Left, which places the children in a row, and Vertical maps
		/// to DockStyle.Top, which stacks them. Any other value gives None.
		/// </summary>
		private DockStyle DockStyleForDirection
		{
			get
			{
				DockStyle StyleToUse = DockStyle.None;
				
				switch (this.Direction)
				{
					case Docking.DockLayout.DockDirection.Horizontal :
						StyleToUse = DockStyle.Left;
						break;
					case Docking.DockLayout.DockDirection.Vertical :
						StyleToUse = DockStyle.Top;
						break;
				}

				return StyleToUse;
			}
		}
		

		/// <summary>
		/// Sizes the children against the full 100% of this layout's panel.
		/// </summary>
		public override void ScaleDockCoreHeightAndWidthsToParent(bool Recurse, ref bool WidthOrHeightChanged)
		{
			this.SetDockCoreHeightAndWidthsToAllocation(Recurse, 100.0M, ref WidthOrHeightChanged);
		}
		
		/// <summary>
		/// The inverse of SetDockCoreHeightAndWidthsToAllocation: reads the current pixel sizes
		/// back into percents, then normalises them to 100. Example: width 200 out of a dockable
		/// width of 800 gives 25.
		/// </summary>
		public void CalculatePercentAllocationsFromControls()
		{
			DockStyle StyleToUse = this.DockStyleForDirection;
			
			if ((StyleToUse == DockStyle.Left) || (StyleToUse == DockStyle.Right))
			{
				decimal DockableWidth = Convert.ToDecimal(this.DockingPanel.DockableWidth);
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					DockCore Core = m_docks.Item(i);
					Core.PercentAllocation = (Convert.ToDecimal(Core.DockingPanel.Width) / DockableWidth) * 100.0M;
				}
			}
			else
			{
				decimal DockableHeight = Convert.ToDecimal(this.DockingPanel.DockableHeight);
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					DockCore Core = m_docks.Item(i);
					Core.PercentAllocation = (Convert.ToDecimal(Core.DockingPanel.Height) / DockableHeight) * 100.0M;
				}
			}

			SetPercentAllocationsTo100();
		}

		/// <summary>
		/// Child subtrees are resized first, measured against their panels as they are before this
		/// level changes them. Then each direct child gets DockableWidth (or DockableHeight) ×
		/// DockCorePercentAllocation/100 × its own percent/100, rounded by Convert.ToInt32.
		/// Example: 800 × 100% × 25% = 200. The flag is set only when a size actually changes.
		/// </summary>
		public override void SetDockCoreHeightAndWidthsToAllocation(bool Recurse, decimal DockCorePercentAllocation , ref bool WidthOrHeightChanged)
		{
			if (Recurse == true)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					m_docks.Item(i).SetDockCoreHeightAndWidthsToAllocation (Recurse, DockCorePercentAllocation, ref WidthOrHeightChanged);
				}
			}
			
			DockStyle StyleToUse = this.DockStyleForDirection;
			int iControl;
			DockCore Core;
			decimal DockableWidth;
			decimal DockableHeight;

			if ((StyleToUse == DockStyle.Left) || (StyleToUse == DockStyle.Right))
			{
				DockableWidth = Convert.ToDecimal(this.DockingPanel.DockableWidth) * DockCorePercentAllocation / 100.0M;
				for (iControl = m_docks.Count - 1; iControl >= 0; iControl--)
				{
					Core = m_docks.Item(iControl);
					if (Core.DockingPanel != null)
					{
						int CorrectedWidth;
						CorrectedWidth = Convert.ToInt32(DockableWidth * Core.PercentAllocation / 100.0M);

						if (Core.DockingPanel.Width != CorrectedWidth)
						{
							Core.DockingPanel.Width = CorrectedWidth;
							WidthOrHeightChanged = true;
						}
					}
				}
			}
			else
			{
				DockableHeight = Convert.ToDecimal(this.DockingPanel.DockableHeight) * DockCorePercentAllocation / 100.0M;
				for (iControl = m_docks.Count - 1; iControl >= 0; iControl--)
				{
					Core = m_docks.Item(iControl);
					if (Core.DockingPanel != null)
					{
						int CorrectedHeight;
						CorrectedHeight = Convert.ToInt32(DockableHeight * Core.PercentAllocation / 100.0M);

						if (CorrectedHeight != Core.DockingPanel.Height)
						{
							Core.DockingPanel.Height = CorrectedHeight;
							WidthOrHeightChanged = true;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the whole control tree only when compaction removed something or the caller
		/// forces it.
		/// </summary>
		public virtual void UpdateDocks(bool AlwaysCallDocksToPanel)
		{
			if (this.CompactAndClearDockZonesWithNoDockItems(true) || AlwaysCallDocksToPanel)
			{
				this.DocksToPanel(true);
			}
		}

		/// <summary>
		/// Rebuilds this panel from m_docks. The panel is emptied, the shares are normalised, and
		/// the splitter/panel pairs are re-added from the last child to the first so that child 0
		/// ends up left or top. The splitters are fixed, the children are sized, and child layouts
		/// are optionally rebuilt the same way.
		/// </summary>
		protected virtual void DocksToPanel(bool Recurse)
		{
			DockStyle StyleToUse = this.DockStyleForDirection;
			Control PanelToUse = this.DockingPanel;
			
			// The children are copied to an array first so that removing them does not alter the
			// collection being looped over.
			Control[] Children = new Control[PanelToUse.Controls.Count];
			PanelToUse.Controls.CopyTo(Children, 0);
			foreach (Control Child in Children)
			{
				PanelToUse.Controls.Remove(Child);
			}

			PanelToUse.Controls.Clear();

			this.SetPercentAllocationsTo100();

			// Add DockCore children here
			int Index = 0;

			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				DockCore CoreToAdd = m_docks.Item(i);

				CoreToAdd.DockingPanel.Dock = StyleToUse;

                DockSplitter splitter = GetNewDockSplitter();
                splitter.Dock = StyleToUse;
                splitter.OwningDockLayout = this;

                // Add Splitters here
                PanelToUse.Controls.Add(splitter);
				PanelToUse.Controls.SetChildIndex(splitter, Index++);

                PanelToUse.Controls.Add(m_docks.Item(i).DockingPanel);
				PanelToUse.Controls.SetChildIndex(m_docks.Item(i).DockingPanel, Index++);
			}

			this.FixSplitters(PanelToUse);

			bool WidthOrHeightChanged = false;
			this.ScaleDockCoreHeightAndWidthsToParent(false, ref WidthOrHeightChanged);

			if (Recurse == true)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					DockLayout Layout = m_docks.Item(i) as DockLayout;

					if (Layout != null)
					{
						Layout.DocksToPanel(true);
					}
				}
			}
		}
	
		/// <summary>
		/// Writes the count and the direction in the form ConfigureFromXMLCustom reads them, then
		/// one DockCore element per child inside DockCores. A failing child is logged but the rest
		/// are still written. Any exception turns the result into false.
		/// </summary>
		protected override bool SaveToXMLCustom(XmlTextWriter xtw)
		{
			bool Success = true;

			try
			{
				xtw.WriteAttributeString("containedDockCoreCount", m_docks.Count.ToString());
				xtw.WriteAttributeString("dockDirection", m_dockDirection.ToString());
                
				xtw.WriteStartElement("DockCores");

				for (int i = 0; i < m_docks.Count; i++)
				{
					if (!m_docks.Item(i).SaveToXML(xtw))
					{
						Success = false;
						TraceTopics.Docking.error("DockCore (ID: '{}') reported an error when saving to the XmlTextWriter.", m_docks.Item(i).ID);
					}
				}

				xtw.WriteEndElement();
			}
			catch(Exception exception)
			{
				TraceTopics.Docking.exception(exception, "Exception caught in SaveToXMLCustom.  Setting return to false.");
				Success = false;
			}

			return Success;
		}

		private void SetPercentAllocationsTo100()
		{
			SetPercentAllocations(100.0M);
		}

		/// <summary>
		/// Makes the shares sum to PercentToAllocate. Negative values are flipped first, then the
		/// shares are scaled proportionally. If decimal rounding leaves the sum off, the difference
		/// is spread evenly and the shares are scaled once more. Example: 20 and 30 scaled to 100
		/// become 40 and 60 in the first step. A single child simply takes the whole amount.
		/// </summary>
		private bool SetPercentAllocations(decimal PercentToAllocate)
		{
			if (m_docks.Count == 0)
			{
				return true;
			}
			else if (m_docks.Count == 1)
			{
				m_docks.Item(0).PercentAllocation = PercentToAllocate;
				return true;
			}

			this.CorrectNegativeAllocations();
			if (CorrectAllocationsByMultiplyingExistingAllocations(PercentToAllocate) != PercentToAllocate)
				if (CorrectPercentAllocationsByAddingDiffPercentages(PercentToAllocate) != PercentToAllocate)
					return (CorrectAllocationsByMultiplyingExistingAllocations(PercentToAllocate) == PercentToAllocate);

			return true;
		}

		private decimal GetPercentsAllocated()
		{
			decimal PercentDocksAreAllocated = 0.0M;

			foreach (DockCore Core in m_docks)
			{
				PercentDocksAreAllocated += Core.PercentAllocation;
			}

			return PercentDocksAreAllocated;
		}
		
		private bool CorrectNegativeAllocations()
		{
			bool WereAnyNegative = false;

			foreach (DockCore Core in m_docks)
			{
				if (Core.PercentAllocation < 0)
				{
					Core.PercentAllocation = Core.PercentAllocation * -1.0M;
					WereAnyNegative = true;
				}
			}

			return WereAnyNegative;
		}

		/// <summary>
		/// Multiplies every share by target/current and returns the new sum. Example: a sum of 80
		/// with target 100 uses a factor of 1.25.
		/// </summary>
		private decimal CorrectAllocationsByMultiplyingExistingAllocations(decimal PercentToAllocate)
		{
			decimal PercentAllocated = GetPercentsAllocated();
			
			if (PercentAllocated != PercentToAllocate)
			{
				foreach (DockCore Core in m_docks)
				{
					Core.PercentAllocation *= PercentToAllocate / PercentAllocated;
				}
			}

			return GetPercentsAllocated();
		}
		
		/// <summary>
		/// Spreads the difference evenly across the children, but skips any child that would drop
		/// to zero or below. The returned sum can therefore still miss the target.
		/// </summary>
		private decimal CorrectPercentAllocationsByAddingDiffPercentages(decimal PercentToAllocate)
		{
			decimal PercentAllocated = GetPercentsAllocated();
			
			if (PercentAllocated != PercentToAllocate)
			{
				decimal PercentDifference = (PercentToAllocate - PercentAllocated) / m_docks.Count;
				foreach (DockCore Core in m_docks)
				{
					if ((Core.PercentAllocation + PercentDifference) > 0)
					{
						Core.PercentAllocation += PercentDifference;
					}
				}
			}

			return GetPercentsAllocated();
		}

		/// <summary>
		/// Factory for the layouts created by splits and AppendDockLayout. Overriding this and the
		/// two factories below changes the types the layout builds.
		/// </summary>
		public virtual DockLayout GetNewDockLayout(string ContextInfo)
		{
			return new DockLayout();
		}
		
		public virtual DockZone GetNewDockZone(string ContextInfo)
		{
			return new DockZone();
		}
		
		public virtual DockSplitter GetNewDockSplitter()
		{
			return new DockSplitter();
		}

		/// <summary>
		/// Nested layouts are processed before direct zones (when Recurse is set), and the result
		/// is the total number of items removed across all of them.
		/// </summary>
		public int RemoveDockZoneItemsForTag(object ItemTag, bool AttemptToDeleteRemovedObjects, bool Recurse)
		{
			int ItemsRemoved = 0;

			if (Recurse == true)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					if (m_docks.Item(i).IsDockLayout == true)
					{
						ItemsRemoved += m_docks.ItemAsDockLayout(i).RemoveDockZoneItemsForTag(ItemTag, AttemptToDeleteRemovedObjects, Recurse);
					}
				}
			}

			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				if (m_docks.Item(i).IsDockZone == true)
				{
					ItemsRemoved += m_docks.ItemAsDockZone(i).RemoveDockZoneItemsForTag(ItemTag, AttemptToDeleteRemovedObjects);
				}
			}

			return ItemsRemoved;
		}
		
		/// <summary>
		/// Always descends into every nested layout, then updates the direct zones, and returns the
		/// total number of tags replaced.
		/// </summary>
		public virtual int UpdateDockZoneItemTags(object OriginalItemTag, object NewItemTag)
		{
			int ItemsUpdated = 0;

			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				if (m_docks.Item(i).IsDockLayout == true)
				{
					ItemsUpdated += m_docks.ItemAsDockLayout(i).UpdateDockZoneItemTags(OriginalItemTag, NewItemTag);
				}
			}

			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				if (m_docks.Item(i).IsDockZone == true)
				{
					ItemsUpdated += m_docks.ItemAsDockZone(i).UpdateDockZoneItemTags(OriginalItemTag, NewItemTag);
				}
			}

			return ItemsUpdated;
		}

		/// <summary>
		/// Stops at the first zone that reports success. Nested layouts are tried before direct
		/// zones, each list from last to first.
		/// </summary>
		public bool ActivateDockZoneItemForTag(object ItemTag, bool Recurse)
		{
			if (Recurse == true)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					if (m_docks.Item(i).IsDockLayout == true)
					{
						if (m_docks.ItemAsDockLayout(i).ActivateDockZoneItemForTag(ItemTag, Recurse) == true)
						{
							return true;
						}
					}
				}
			}

			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				if (m_docks.Item(i).IsDockZone == true)
				{
					if (m_docks.ItemAsDockZone(i).ActivateDockZoneItemForTag(ItemTag) == true)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Matches are appended to the shared FoundDockZoneItems list. With StopAtFirstMatch, the
		/// method returns after the first nested layout or zone that contributes any match, and
		/// Found is the count of matches added.
		/// </summary>
		public int GetDockZoneItemsForTag(object ItemTag, ref ArrayList FoundDockZoneItems, bool StopAtFirstMatch, bool Recurse)
		{
			int Found = 0;

			if (Recurse == true)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					if (m_docks.Item(i).IsDockLayout == true)
					{
						Found += m_docks.ItemAsDockLayout(i).GetDockZoneItemsForTag(ItemTag, ref FoundDockZoneItems, StopAtFirstMatch, Recurse);

						if ((StopAtFirstMatch == true) && (Found > 0))
						{
							return Found;
						}
					}
				}
			}

			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				if (m_docks.Item(i).IsDockZone == true)
				{
					Found += m_docks.ItemAsDockZone(i).GetDockZoneItemsForTag(ItemTag, ref FoundDockZoneItems, StopAtFirstMatch);
					
					if ((StopAtFirstMatch == true) && (Found > 0))
					{
						return Found;
					}
				}
			}

			return Found;
		}


		/// <summary>
		/// Returns true as soon as any zone exists in this layout or, with Recurse, in any nested
		/// layout.
		/// </summary>
		public bool HasDockZones(bool Recurse)
		{
			if (Recurse == true)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					if (m_docks.Item(i).IsDockLayout == true)
					{
						if (m_docks.ItemAsDockLayout(i).HasDockZones(true))
						{
							return true;
						}
					}
				}
			}

			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				if (m_docks.Item(i).IsDockZone == true)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same walk and early exit as GetDockZoneItemsForTag, but each zone matches items by the
		/// type of their tag.
		/// </summary>
		public int GetDockZoneItemsForTagType(Type ItemTagType, ref ArrayList FoundDockZoneItems, bool StopAtFirstMatch, bool Recurse)
		{
			int Found = 0;

			if (Recurse == true)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					if (m_docks.Item(i).IsDockLayout == true)
					{
						Found += m_docks.ItemAsDockLayout(i).GetDockZoneItemsForTagType(ItemTagType, ref FoundDockZoneItems, StopAtFirstMatch, Recurse);

						if ((StopAtFirstMatch == true) && (Found > 0))
						{
							return Found;
						}
					}
				}
			}

			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				if (m_docks.Item(i).IsDockZone == true)
				{
					Found += m_docks.ItemAsDockZone(i).GetDockZoneItemsForTagType(ItemTagType, ref FoundDockZoneItems, StopAtFirstMatch);
					
					if ((StopAtFirstMatch == true) && (Found > 0))
					{
						return Found;
					}
				}
			}

			return Found;
		}

		/// <summary>
		/// A null type finds nothing. IsInstanceOfType means zones of derived types also match, and
		/// every match is appended to FoundDockZones.
		/// </summary>
		public int GetDockZonesForType(Type DockZoneType, ref DockZoneArrayList FoundDockZones, bool StopAtFirstMatch, bool Recurse)
		{
			if (DockZoneType == null)
			{
				return 0;
			}

			int Found = 0;

			if (Recurse == true)
			{
				for (int i = m_docks.Count - 1; i >= 0; i--)
				{
					if (m_docks.Item(i).IsDockLayout == true)
					{
						Found += m_docks.ItemAsDockLayout(i).GetDockZonesForType(DockZoneType, ref FoundDockZones, StopAtFirstMatch, Recurse);

						if ((StopAtFirstMatch == true) && (Found > 0))
						{
							return Found;
						}
					}
				}
			}

			for (int i = m_docks.Count - 1; i >= 0; i--)
			{
				if ((m_docks.Item(i).IsDockZone == true) && DockZoneType.IsInstanceOfType(m_docks.ItemAsDockZone(i)))
				{
					FoundDockZones.Add(m_docks.ItemAsDockZone(i));
					Found++;

					if ((StopAtFirstMatch == true) && (Found > 0))
					{
						return Found;
					}
				}
			}

			return Found;
		}
	}
}
