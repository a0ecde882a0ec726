/*
 * Base docking zone: a DockCore that hooks its DockingPanel for right-click context menus and
 * focus tracking. It holds per-zone settings for which sides may be docked to, and finds
 * neighbouring zones by probing points in the DockArea. Its item operations are virtual defaults
 * that do nothing or return zero, null or false, for subclasses to fill in. Dispose raises
 * DockZoneDisposing, then unhooks the panel, then hands off to DockCore; InternalClear does the
 * unhooking without the event. XML configuration reads the base settings first and then the dock
 * UI settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Xml;

namespace PELMEDEX.ThinClient.Docking
{
	public class DockZone : DockCore
	{
		/// <summary>
		/// Pixels stepped past the zone's edge when probing for a neighbour; also the sideways
		/// nudge used when the first probe misses.
		/// </summary>
		private const	int									FIND_OFFSET_AMOUNT = 18;

		/// <summary>
		/// Tracks whether the constructor's hooks are still attached, so Cleanup unhooks only once.
		/// </summary>
		private bool									m_bDockingPanelHooked = false;
		public delegate void							DockZoneDisposingDelegate(DockZone DockZoneBeingDisposed);
		private DockZoneDisposingDelegate				m_DockZoneDisposingDelegate = null;

		private bool									m_bIsActive = false;

		protected Point									_pointDragStart = new Point (0, 0);

		private DockUISettings							m_dockUISettings = new DockUISettings();

		public DockZone()
		{
			// The panel comes from DockCore, whose constructor has already run. MouseUp drives the
			// context menu, and Enter/Leave drive IsActive.
			this.DockingPanel.MouseUp += new MouseEventHandler (this.DockingPanel_MouseUp);
			this.DockingPanel.Enter += new EventHandler (this.DockingPanel_Enter);
			this.DockingPanel.Leave += new EventHandler (this.DockingPanel_Leave);
			m_bDockingPanelHooked = true;
		}

		private void	Cleanup()
		{
			// Errors here are logged rather than thrown, so Dispose and InternalClear always go on
			// to their base calls.
			try
			{
				using	(	TraceTopics.Docking.scope ("DockZone.Cleanup")
						)
				{
					// Cleanup is used to un-hook any event handlers that the DockZone added to
					// internal child core objects, such as the DockingPanel.  This cleanup must
					// occur before dispose, because dispose will lead to potential Access Violations
					// if the core child objects get to be visited after the DockZone is Disposed.
					if	(	m_bDockingPanelHooked
						  &&
							DockingPanel != null
						)
					{
						this.DockingPanel.MouseUp -= new MouseEventHandler (this.DockingPanel_MouseUp);
						m_bDockingPanelHooked = false;
					}
				}
			}
			catch(Exception e)
			{
				TraceTopics.Docking.exception (e, "Exception caught in DockZone.Cleanup");
			}
		}

		#region Delegate Event Handling

		public event DockZoneDisposingDelegate		DockZoneDisposing
		{
			add
			{
				m_DockZoneDisposingDelegate += value;
			}
			remove
			{
				m_DockZoneDisposingDelegate -= value;
			}
		}
		#endregion

		#region Public Overrides

		/// <summary>
		/// Unhooks before the base clears, the same order Dispose uses.
		/// </summary>
		public override void		InternalClear()
		{
			// Remove event handers etc.
			Cleanup();

			// Call the base
			base.InternalClear();
		}


		public override void			Dispose()
		{
			// Subscribers are told before Cleanup and base.Dispose, so the zone and its panel are
			// still intact while they run. An exception from a handler is logged and disposal
			// continues.
			if	(	m_DockZoneDisposingDelegate != null
				)
			{
				TraceTopics.Docking.note ("Firing DockZoneDisposing event");
				try
				{
					m_DockZoneDisposingDelegate (this);
				}
				catch(Exception e)
				{
					TraceTopics.Docking.exception (e, "Exception caught in DockZone dispose when calling DockZoneDisposing event.");
				}
			}

			// Remove event handers etc.
			Cleanup();

			// Call the base
			base.Dispose();
		}

		public override Boolean		IsDockLayout
		{
			get
			{
				return false;
			}
		}

		public override Boolean		IsDockZone
		{
			get
			{
				return true;
			}
		}



		#endregion

		#region Virtual methods that provide basic DockZone services


		/// <summary>
		/// Does nothing here; subclasses that hold items override this and the members below, which
		/// by default describe an empty zone.
		/// </summary>
		public virtual void		AppendDockZoneItemToDockZone
									(
										Object				sender,
										DragEventArgs	e,
										Boolean				ActivateItem
									)
		{}

		public virtual int		GetDockZoneItemCount()
		{
			return 0;
		}

		public virtual Control	DockZoneItemAtIndex(int index)
		{
			return null;
		}

		/// <summary>
		/// The default finds nothing, leaves the ref list untouched and returns a count of 0.
		/// </summary>
		public virtual Int32	GetDockZoneItemsForTag(
											Object					ItemTag,
											ref ArrayList	FoundDockZoneItems,
											Boolean					StopAtFirstMatch
										)
		{
			return 0;
		}

		public virtual Int32	GetDockZoneItemsForTagType
									(
										Type					ItemTagType,
										ref ArrayList	FoundDockZoneItems,
										Boolean					StopAtFirstMatch
									)
		{
			return 0;
		}


		public virtual int		UpdateDockZoneItemTags
									(
										Object	OriginalItemTag,
										Object	NewItemTag
									)
		{
			return 0;
		}

		public virtual Boolean	ActivateDockZoneItem(int index)
		{
			return false;
		}

		public virtual Control	SelectedDockZoneItem
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The default removes nothing but still reports success, with the count reset to 0.
		/// </summary>
		public virtual Boolean	RemoveDockZoneItem(
												Control	DockZoneItemToRemove,
												Boolean			AttemptToDeleteRemovedObjects,
												ref Int32		ItemsRemovedCount
											)
		{
			ItemsRemovedCount = 0;
			return true;
		}

		/// <summary>
		/// Overload that discards the removed-item count; it dispatches to the virtual overload, so
		/// subclass overrides apply.
		/// </summary>
		public Boolean			RemoveDockZoneItem(
												Control	DockZoneItemToRemove,
												Boolean			AttemptToDeleteRemovedObjects
											)
		{
			Int32	intDummy = 0;
			return RemoveDockZoneItem (DockZoneItemToRemove,
										AttemptToDeleteRemovedObjects,
										ref intDummy);
		}

		public virtual Boolean	ActivateDockZoneItemForTag(Object ItemTag)
		{
			return false;
		}

		public virtual int		RemoveDockZoneItemsForTag
									(
										Object ItemTag,
										Boolean AttemptToDeleteRemovedObjects
									)
		{
			return 0;
		}

		/// <summary>
		/// The default reports no drag-drop support and sets the ref image to null so callers never
		/// keep a stale one.
		/// </summary>
		public virtual Boolean	DockZoneContentsSupportsDragDrop(ref Image ButtonImageToUse)
		{
			ButtonImageToUse = null;
			return false;
		}

		public virtual void		VerifyDrag(Object droppedtargert, DragEventArgs e)
		{
			// Rejects every drag by default.
			e.Effect = DragDropEffects.None;
		}

		#endregion
		
		#region Public Methods

		/// <summary>
		/// The four Allow flags read and write the DockUISettings instance, which is also what this
		/// zone's XML saves and loads.
		/// </summary>
		public Boolean	AllowDockLeft
		{
			get
			{
				return (m_dockUISettings.AllowDockLeft);
			}
			set
			{
				m_dockUISettings.AllowDockLeft = value;
			}
		}
		
		public Boolean	AllowDockTop
		{
			get
			{
				return (m_dockUISettings.AllowDockTop);
			}
			set
			{
				m_dockUISettings.AllowDockTop = value;
			}
		}

		public Boolean	AllowDockRight
		{
			get
			{
				return (m_dockUISettings.AllowDockRight);
			}
			set
			{
				m_dockUISettings.AllowDockRight = value;
			}
		}

		public Boolean	AllowDockBottom
		{
			get
			{
				return (m_dockUISettings.AllowDockBottom);
			}
			set
			{
				m_dockUISettings.AllowDockBottom = value;
			}
		}
		#endregion
		
		#region Save DockZone to XML Methods

		public virtual bool SaveDockZoneItemsToXML(XmlTextWriter xtw)
		{
			return true;
		}

		#endregion

		#region Override of ConfigureFromXML
		protected override bool		ConfigureFromXMLCustom
										(
											DockXmlTextReader	xtr,
											DockArea	DockAreaAddingTo
										)
		{
			// Dock UI settings are read only when the base configuration succeeded, so the first
			// failure is what gets returned.
			Boolean	bConfiguredSuccessfully = base.ConfigureFromXMLCustom (xtr, DockAreaAddingTo);

			// Get DockingUISettings

			if	(	bConfiguredSuccessfully
				)
			{
				bConfiguredSuccessfully = m_dockUISettings.ConfigureFromXMLTextReader (xtr);
			}

			return bConfiguredSuccessfully;
		}
		#endregion

		protected override Boolean	SaveToXMLCustom
											(
												XmlTextWriter xtw
											)
		{
			// The writer call's outcome is not used, so this returns true whatever it does.
			m_dockUISettings.SaveToXMLTextWriter (xtw);

			return true;
		}

		/// <summary>
		/// Null by default, which makes the right-click handler show nothing.
		/// </summary>
		public virtual ContextMenu			ContextMenuForDockZone
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Clamps pt inside the dock area layout's panel, inset by DockPadding, one axis at a time.
		/// For example, with padding 4 on every side and a 300-wide panel, X = 2 becomes 4 and X =
		/// 299 becomes 296.
		/// </summary>
		private void		EnsurePointIsInsideDockAreaDockingPanel(
																DockArea da,
																ref Point pt
															)
		{

			if	(	pt.X < da.DockPadding.Left
				)
			{
				pt.X = da.DockPadding.Left;
			}

			if	(	pt.X > da.DockAreaLayout.DockingPanel.Width - da.DockPadding.Right
				)
			{
				pt.X = da.DockAreaLayout.DockingPanel.Width - da.DockPadding.Right;
			}

			if	(	pt.Y < da.DockPadding.Top
				)
			{
				pt.Y = da.DockPadding.Top;
			}

			if	(	pt.Y > da.DockAreaLayout.DockingPanel.Height - da.DockPadding.Bottom
				)
			{
				pt.Y = da.DockAreaLayout.DockingPanel.Height - da.DockPadding.Bottom;
			}
		}

		/// <summary>
		/// Points on the edge of this zone's DockingPanel where a neighbour search starts, in that
		/// panel's own client coordinates.
		/// </summary>
		public enum FindStartPosition
		{
			UpperLeft,
			UpperMiddle,
			UpperRight,
			MiddleLeft,
			MiddleRight,
			LowerLeft,
			LowerMiddle,
			LowerRight
		}

		public enum FindDirection
		{
			Left,
			Up,
			Right,
			Down
		}
		
		public DockZone	FindNextDockZone(
											FindStartPosition	StartingPosition,
											FindDirection		SearchDirection
										)
		{
			DockZone	dzToReturn = null;

			try
			{
				if	(	DockingPanel != null
					)
				{
					DockArea	dArea = GetDockArea (DockingPanel);
					if	(	dArea != null
						)
					{
						Point		ptToVisit = new Point (0, 0);

						// Each start point sits on the panel's border. For example, a 200x100
						// panel with MiddleRight starts at (200, 50).
						switch(StartingPosition)
						{
							case FindStartPosition.UpperLeft:
								ptToVisit = new Point (0, 0);
								break;
							case FindStartPosition.UpperMiddle:
								ptToVisit = new Point (DockingPanel.Width / 2, 0);
								break;
							case FindStartPosition.UpperRight:
								ptToVisit = new Point (DockingPanel.Width, 0);
								break;
							case FindStartPosition.MiddleLeft:
								ptToVisit = new Point (0, DockingPanel.Height / 2);
								break;
							case FindStartPosition.MiddleRight:
								ptToVisit = new Point (DockingPanel.Width,
															DockingPanel.Height / 2);
								break;
							case FindStartPosition.LowerLeft:
								ptToVisit = new Point (0, DockingPanel.Height);
								break;
							case FindStartPosition.LowerMiddle:
								ptToVisit = new Point (DockingPanel.Width / 2, 
														DockingPanel.Height);
								break;
							case FindStartPosition.LowerRight:
								ptToVisit = new Point (DockingPanel.Width,
														DockingPanel.Height);
								break;
							default:
								TraceTopics.Docking.error ("Unsupported find starting position passed in to FindDockZone");
								return (null);
						}

						// Translate the original point to DockArea coordinates
						ptToVisit = DockingPanel.PointToScreen (ptToVisit);
						// Moved from this panel's client space, through screen coordinates, into
						// the client space of the dock area layout's panel, which is where zone
						// hit tests are made.
						ptToVisit = dArea.DockAreaLayout.DockingPanel.PointToClient (ptToVisit);

						// Steps FIND_OFFSET_AMOUNT pixels outward. For example, a start mapped to
						// (350, 120) searching Right probes (368, 120). A probe that then falls
						// outside the layout panel skips every hit test, so a zone at the area's
						// edge finds no neighbour that way.
						switch(SearchDirection)
						{
							case FindDirection.Down:
								ptToVisit.Offset (0, FIND_OFFSET_AMOUNT);
								break;
							case FindDirection.Left:
								ptToVisit.Offset (0 - FIND_OFFSET_AMOUNT, 0);
								break;
							case FindDirection.Right:
								ptToVisit.Offset (FIND_OFFSET_AMOUNT, 0);
								break;
							case FindDirection.Up:
								ptToVisit.Offset (0, 0 - FIND_OFFSET_AMOUNT);
								break;
						}

						// Check that ptToVisit is within bounds
						if	(	dArea.DockAreaLayout.DockingPanel.ClientRectangle.Contains (ptToVisit)
							)
						{
							// Make sure that the point is inside the border of the dock area
							EnsurePointIsInsideDockAreaDockingPanel (dArea, ref ptToVisit);

							// Try the point
							dzToReturn = dArea.GetDockZoneForPoint (ptToVisit);
							if	(	dzToReturn == null
								)
							{
								// If it does not find a match, try moving the position a few pixels along the other axis.
								// We use pixels in the X and Y axes to address the problem that a hit might occur
								// at the bottom or top border of the dock zone
								int	intXConstant = 0;
								// Up or Down retries shift along X, and Left or Right retries
								// shift along Y. For example, a Right probe at (368, 120) that
								// misses retries (368, 138) and then (368, 102), each clamped
								// inside the padding.
								int	intYConstant = 0;
								if	(	SearchDirection == FindDirection.Up
									||	SearchDirection == FindDirection.Down
									)
								{
									// We are working in the vertical axis, i.e. up or down, so use X offsets
									intXConstant = FIND_OFFSET_AMOUNT;
								}
								else
								{
									// We are working in the horizontal axis, i.e. left or right.
									intYConstant = FIND_OFFSET_AMOUNT;
								}

								Point	ptCopy = new Point (ptToVisit.X, ptToVisit.Y);
								ptCopy.Offset (intXConstant, intYConstant);
								EnsurePointIsInsideDockAreaDockingPanel (dArea, ref ptCopy);
								dzToReturn = dArea.GetDockZoneForPoint (ptCopy);

								if	(	dzToReturn == null
									)
								{
									// If it still doesn't find a match, try moving the position a few pixels
									// in the opposite direction.
									ptCopy = new Point (ptToVisit.X, ptToVisit.Y);
									ptCopy.Offset (0 - intXConstant, 0 - intYConstant);
									EnsurePointIsInsideDockAreaDockingPanel (dArea, ref ptCopy);
									dzToReturn = dArea.GetDockZoneForPoint (ptCopy);
								}
							}
						}

						// Make sure that we don't return This as the found dock zone
						if	(	dzToReturn == this
							)
						{
							// A probe that lands on this zone itself counts as no neighbour.
							dzToReturn = null;
						}
					}
				}
			}
			catch(Exception e)
			{
				// Any exception is logged and the method returns whatever was found before it,
				// normally null.
				TraceTopics.Docking.exception (e, "Exception caught in FindNextDockZone");
			}

			return dzToReturn;
		}

		#region Event handlers

		private void DockingPanel_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				// Only a right-button release shows the menu, placed at the click point on the
				// DockingPanel.
				if	(	e.Button == MouseButtons.Right
					)
				{
					ContextMenu	cmDockZone = ContextMenuForDockZone;
					if	(	cmDockZone != null
						)
					{
						cmDockZone.Show (DockingPanel, new Point(e.X, e.Y));
					}
				}
			}
			catch(Exception x)
			{
				TraceTopics.Docking.exception (x, "Exception caught in DockingPanel_MouseUp");
			}
		}

		/// <summary>
		/// True between the DockingPanel's Enter and Leave events, that is, while focus is inside
		/// the panel.
		/// </summary>
		public virtual Boolean	IsActive
		{
			get
			{
				return m_bIsActive;
			}
		}

		private void DockingPanel_Enter(object sender, EventArgs e)
		{
			m_bIsActive = true;
		}

		private void DockingPanel_Leave(object sender, EventArgs e)
		{
			m_bIsActive = false;
		}
		#endregion
	}
}
