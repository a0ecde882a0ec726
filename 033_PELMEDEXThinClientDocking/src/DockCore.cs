using System;
using System.Drawing;

using System.Windows.Forms;
using System.Xml;

namespace PELMEDEX.ThinClient.Docking
{
	/// <summary>
	/// DockCore is a base class for all dockable items.
	/// </summary>
	public abstract class DockCore : IDisposable
	{
        // constants
        public const int DOCK_AT_END = -1;              // this is used in a parameter area to InsertDock
        /// <summary>
        /// Both values are negative so they can never clash with a real zero-based insert position.
        /// </summary>
        public const int DOCK_AT_BEGINNING = -2;        // this is used in a parameter area to InsertDock

		// this tag identifier is used for controls dockable in our shortcut bar.  we don't actually hold dockable controls in the
		// control's tag, but we need this tag identifier in case the bar is dragged into our window.
		public static readonly string TAB_DATA_ID = "iiiDockCoreDockTab";

		// identifier to find this one again.  it's a guid identifier so that we know it's always going to be unique.
		// If we pass this information to a docking area, when the user goes to remove a docked item, it can go look
		// on its dock core for an item with the same identifier and if it's not there it means the user wants to
		// undock this item, so we can tell the dock core it's okay to undock this item.
		private string m_guidIdentifier = Guid.NewGuid().ToString();

		// The panel holds it's controls in the DockingPanel.
		private DockPanel m_panel;

		// This is just for dock areas for the percentage that should be allocated for when the user docks it into a bigger dock area.
		private decimal m_percentAllocation = 100.0m;

	    // for the beginning/divider strategy
        public enum DockAreaPanelResizeOperations
        {
            Enabled = 0,
            Disabled,
            Unknown
        }

		/// <summary>
		/// Every DockCore starts with a fresh DockPanel from GetNewDockPanel, so a derived class
		/// override runs during base construction, before the derived constructor.
		/// </summary>
		public DockCore()
		{
			ResetDockPanel();
		}

		/// <summary>
		/// Resets a DockCore's DockPanel.  Called when you want to clear a DockCore without
		/// removing it from a DockArea.
		/// </summary>
		public void ResetDockPanel()
		{
			// The old panel is unhooked and disposed first, so its handlers never call into this
			// core after the swap.
			ClearDockPanel();
			m_panel = GetNewDockPanel();

			// A derived GetNewDockPanel may return null, which leaves this core with no panel and
			// no handlers.
			if(m_panel != null)
			{
				m_panel.Dock = DockStyle.Fill;
				m_panel.MouseEnter += new EventHandler(DockingPanel_MouseEnter);
				m_panel.MouseLeave += new EventHandler(DockingPanel_MouseLeave);
				m_panel.DragEnter += new DragEventHandler(DockingPanel_DragEnter);
				m_panel.DragOver += new DragEventHandler(DockingPanel_DragOver);
				m_panel.DragLeave += new EventHandler(DockingPanel_DragLeave);
				m_panel.DragDrop += new DragEventHandler(DockingPanel_DragDrop);
			}
		}

		#region Members and Properties

		/// <summary>
		/// True if this dock core is a dock zone.
		/// </summary>
		public abstract bool IsDockZone
		{
			get;
		}

		/// <summary>
		/// True if this dock core is a dock layout.
		/// </summary>
		public abstract bool IsDockLayout
		{
			get;
		}

		/// <summary>
		/// Gets or sets the identifier for this dock core.  If you set it to null,
		/// String.Empty is used.
		/// </summary>
		public virtual string ID
		{
			get { return m_guidIdentifier; }
			set
			{
				// Null is stored as String.Empty, so ID never returns null and SaveToXML can
				// always write it.
				if(value == null)
				{
					m_guidIdentifier = String.Empty;
				}
				else
				{
					m_guidIdentifier = value;
				}
			}
		}

		/// <summary>
		/// The parent DockArea of this DockCore
		/// </summary>
		/// <returns>A DockArea if there is a parent, null otherwise</returns>
		public DockArea GetDockArea()
		{
			return GetDockArea(this.DockingPanel);
		}

		/// <summary>
		/// The docking panel holds the controls for a given DockCore, so it's important
		/// for a user to be able to get to that.
		/// </summary>
		public DockPanel DockingPanel
		{
			get { return m_panel; }
		}

		/// <summary>
		/// The desired percent that should be allocated when being dragged into a larger
		/// panel.
		/// </summary>
		public virtual decimal PercentAllocation
		{
			get { return m_percentAllocation; }
			set
			{
				// Values 0 and 100 are allowed; anything outside throws and leaves the old value
				// in place.
				if(value < 0.0m || value > 100.0m)
				{
					throw new ArgumentException(String.Format("the percent allocation of {0} is not valid.  It cannot be less than 0 or greater than 100.", value), "value");
				}
				else
				{
					m_percentAllocation = value;
				}
			}
		}
		#endregion

		#region Virtuals
		#region For Dragging

		/// <summary>
		/// Returns a rectangle or rectangles in which to draw in order to simulate dragging this dockable item.
		/// The size of the *smallest* item in the rectangle array must exceed the rectangle of the namespace
		/// item's icon because that is how the code will detect when the user hovers over a dock area.
		/// </summary>
		/// <param name="DesiredDock">The dock style requested</param>
		/// <param name="DesiredPercentage">The percentage allocation requested (in the range [0 .. 100]</param>
		/// <returns>The rectangle to be drawn (in screen coordinates), or null if no rectangle is valid</returns>
		public virtual Rectangle[] GetRectanglesForDragOperation(DockStyle DesiredDock, decimal DesiredPercentage)
		{
            // The default returns one rectangle sized from the panel display area and the
            // requested share, e.g. a 400 pixel high panel at 25 percent docked Bottom gives a 100
            // pixel strip along its lower edge.
            Rectangle [] rRect = new Rectangle[1];
			Rectangle rPanel = DockingPanel.DisplayRectangle;

			switch(DesiredDock)
			{
				case DockStyle.Bottom:
					rRect[0].Width = rPanel.Width;
					// Convert.ToInt32 rounds half to even, so 50 percent of 201 pixels gives 100,
					// not 101.
					rRect[0].Height = Convert.ToInt32(rPanel.Height * DesiredPercentage / 100.0m);
					rRect[0].Location = new Point(rPanel.Left, rPanel.Bottom - rRect[0].Height);
					break;

				case DockStyle.Top:
					rRect[0].Location = new Point(rPanel.Left, rPanel.Top);
					rRect[0].Width = rPanel.Width;
					rRect[0].Height = Convert.ToInt32(rPanel.Height * DesiredPercentage / 100.0m);
					break;

				case DockStyle.Left:
					rRect[0].Location = new Point(rPanel.Left, rPanel.Top);
					rRect[0].Width = Convert.ToInt32(rPanel.Width * DesiredPercentage / 100.0m);
					rRect[0].Height = rPanel.Height;
					break;

				case DockStyle.Right:
					rRect[0].Width = Convert.ToInt32(rPanel.Width * DesiredPercentage / 100.0m);
					rRect[0].Location = new Point(rPanel.Right - rRect[0].Width, rPanel.Top);
					rRect[0].Height = rPanel.Height;
					break;

				case DockStyle.Fill:
					rRect[0].Location = new Point(rPanel.Left, rPanel.Top);
					rRect[0].Width = rPanel.Width;
					rRect[0].Height = rPanel.Height;
					break;
                
				case DockStyle.None:
				// For None the rectangle stays empty at the origin, and after conversion it sits
				// at the panel's screen origin rather than being null.
				default:
					break;	// we cannot return a valid value, this is the default case
			}

            // render rectangles in screen coordinates
            for(int i = 0; i < rRect.Length; i++)
            {
                // Rectangles are built in client coordinates, then converted so callers can draw
                // them over any window.
                rRect[i] = DockingPanel.RectangleToScreen(rRect[i]);
            }
			return rRect;
		}

		/// <summary>
		/// This function is for DockCore derived classes to install special code when the drag for this
		/// dockable item is starting.
		/// </summary>
		public virtual void BeginDragOperation() {}

		/// <summary>
		/// This function is for DockCore derived classes to install special code when the drag for this
		/// dockable item is stopping.  In this function, the DockAreaForDragOperation may be in the process
		/// of being disposed for some reason, so if you need to use it, do not check the disposing flag and
		/// if the dock area is being disposed you should simply reset that object and close any drag windows
		/// that you may have opened.
		/// </summary>
		public virtual void EndDragOperation() {}

		/// <summary>
		/// Function is for DockCore derived classes to do something special when an update comes in while dragging.
		/// </summary>
		/// <param name="DockAreaForDragOperation">The DockArea in which the user's mouse is hovering above.</param>
		/// <param name="MouseInDockAreaRect">True if the mouse is in the DockArea.</param>
		/// <param name="FirstUpdate">True if this is the first update during the drag operation.</param>
		public virtual void UpdateDragOperation(DockArea DockAreaForDragOperation, bool MouseInDockAreaRect, bool FirstUpdate) {}
		#endregion

		#region Base Behaviors
		/// <summary>
		/// Overridden to give special panels back for special DockCore objects
		/// </summary>
		/// <returns>A DockPanel object with (this) as it's DockCore</returns>
		public virtual DockPanel GetNewDockPanel()
		{
			return new DockPanel();
		}

		/// <summary>
		/// Builds a line describing the location and size of this dock core's DockPanel.
		/// </summary>
		/// <param name="prefix">Text placed before the panel description</param>
		/// <param name="Recurse">True to recurse down the dock core tree</param>
		public virtual void DumpLayoutData(string prefix, bool Recurse)
		{
			if(m_panel != null)
			{
				string typeTag = "";
				if(IsDockLayout)
				{
					typeTag = "DL-";
					// The cast is sound only while IsDockLayout is true just for DockLayout
					// objects; otherwise it gives null and throws.
					if((this as DockLayout).Direction == DockLayout.DockDirection.Horizontal)
					{
						typeTag += "H";
					}
					else
					{
						typeTag += "V";
					}
				}
				else if(IsDockZone)
				{
					typeTag = "DZ  ";
				}

				// The formatted text is not stored or written anywhere, and Recurse is not used
				// here.
				String.Format("{0}{1}DockPanel (X,Y) {2},{3}  (Width,Height) {4},{5}", typeTag, prefix, m_panel.Location.X, m_panel.Location.Y, m_panel.Width, m_panel.Height);
			}
		}

		/// <summary>
		/// If the item is dragged over from a docking area, what the item would be in the drop zone.
		/// </summary>
		/// <returns>Returns the item, by default just a Panel.  This does not need to be docked to your core yet.</returns>
		public virtual Control GetNewDockZoneItem()
		{
			return null;
		}

		/// <summary>
		/// InternalClear is NOT the same thing as Clear.  Clear will (or should) clear
		/// the inner item of a class.  If you use this object to hold a large docking tree,
		/// then your Clear should go clear all the docked items in the tree.  However,
		/// InternalClear by comparison is only supposed to clear only your dock core's
		/// DockPanel of specific items.  For example, if DockPanel has various controls
		/// in it and should cleanup and use another panel, then your InternalClear method
		/// is where you'll cleanup and set to null this objects DockPanel.  Clear is
		/// called in your code if you wish to clear this entire docking tree.  An object
		/// such as DockArea or a special DockCore derived class may call InternalClear
		/// to remove your core's DockPanel on its own to make room for their own.
		/// </summary>
		public virtual void InternalClear()
		{
			if(m_panel != null)
			{
				// Child controls are removed but not disposed here.
				m_panel.Controls.Clear();

				// A panel still hosted by a DockArea is kept so the area can keep using it; a
				// panel outside one is disposed and set to null.
				if(!(m_panel.Parent is DockArea))
				{
					ClearDockPanel();	// if we don't have it in our parent then we probably should throw it away
				}
			}
		}

		/// <summary>
		/// Frees the memory associated with the DockPanel
		/// </summary>
		private void ClearDockPanel()
		{
			// Failures while unhooking or disposing are logged, not thrown, so Dispose and
			// ResetDockPanel always carry on.
			try
			{
				if(m_panel != null)
				{
					// get rid of registered events
					m_panel.MouseEnter -= new EventHandler(DockingPanel_MouseEnter);
					m_panel.MouseLeave -= new EventHandler(DockingPanel_MouseLeave);
					m_panel.DragEnter -= new DragEventHandler(DockingPanel_DragEnter);
					m_panel.DragOver -= new DragEventHandler(DockingPanel_DragOver);
					m_panel.DragDrop -= new DragEventHandler(DockingPanel_DragDrop);
					m_panel.DragLeave -= new EventHandler(DockingPanel_DragLeave);

					m_panel.Dispose();
					m_panel = null;
				}
			}
			catch(Exception e)
			{
				TraceTopics.Docking.exception(e, "Exception caught in ClearDockPanel");
			}
		}

		/// <summary>
		/// Configures data from XML
		/// </summary>
		/// <param name="xtr">A special XML text reader</param>
		/// <returns>True if configuration worked, false if it didn't</returns>
		public bool ConfigureFromXML(DockXmlTextReader xtr, DockArea DockAreaAddingTo)
		{
			if(xtr == null)
			{
				return false;
			}

			bool bWorked = false;
			try
			{
				// this tag is to find dropped things back into our window, we can identify it and give it back to the doc core
				ID = xtr.GetAttributeAsString("id", "");
				// A missing percentAllocation gives 100; an out-of-range value throws, is logged,
				// and the method returns false.
				PercentAllocation = xtr.GetAttributeAsDecimal("percentAllocation", 100.0m);

				// Base attributes are read first so the custom reader sees the restored ID and
				// share.
				bWorked = ConfigureFromXMLCustom(xtr, DockAreaAddingTo);
			}
			catch(Exception se)
			{
				TraceTopics.Docking.exception(se, "Exception caught in DockCore.ConfigureFromXML");
			}

			return bWorked;
		}

		/// <summary>
		/// Will save content to the Xml file, but does not save the last Xml tag (the </DockCore> tag
		/// because it didn't write a beginning tag), so in your derived class overload of this function
		/// make sure that super the first line and always call the DockCore version first
		/// </summary>
		/// <param name="xtw"></param>
		/// <returns></returns>
		public virtual bool SaveToXML(XmlTextWriter xtw)
		{
			if(xtw == null)
			{
				return false;
			}

			// Any exception while writing is swallowed and reported only by the false return,
			// which may leave a start element open in the writer.
			bool bWorked = true;
			try
			{
				xtw.WriteStartElement("DockCore");
				xtw.WriteAttributeString("id", ID);
				// decimal.ToString uses the current culture, so a layout saved under one decimal
				// separator may not parse under another.
				xtw.WriteAttributeString("percentAllocation", m_percentAllocation.ToString());

				if(this.SaveTypeInformationToXML)
				{
					// The assembly-qualified name lets CreateInstanceFromType rebuild the type
					// from another assembly when the layout is loaded.
					xtw.WriteAttributeString("type", this.GetType().AssemblyQualifiedName);
				}

				xtw.WriteAttributeString("isDockLayout", this.IsDockLayout.ToString());
				xtw.WriteAttributeString("isDockZone", this.IsDockZone.ToString());

				// Derived content is written inside the DockCore element, before it is closed.
				SaveToXMLCustom(xtw);
				xtw.WriteEndElement();
			}
			catch(Exception e)
			{
				string s = e.Message;
				bWorked = false;
			}
			return bWorked;
		}

		protected virtual bool SaveToXMLCustom(XmlTextWriter xtw)
		{
			return true;
		}
		protected virtual bool ConfigureFromXMLCustom(DockXmlTextReader xtr, DockArea DockAreaAddingTo)
		{
			return true;
		}
		#endregion

		#region Type creation stuff
		/// <summary>
		/// Returns true if the DockCore derived object should be saved with type information in the XML configuration file.
		/// If this is set to true it means anytime layouts are configured, the type string will be used to create the object
		/// first and throwing an exception if it doesn't return a value instead of attempting to get the values from
		/// the node.
		/// </summary>
		public virtual bool SaveTypeInformationToXML
		{
			get { return false; }
		}

		/// <summary>
		/// Creates an instance of a given type string
		/// </summary>
		/// <param name="TypeString">A string that represents the type to create.  This is
		/// normally the assembly qualified names so we can create a control at runtime that
		/// is in another assembly (because obviously creating an object without referencing
		/// the assembly means we would need the qualified type name)</param>
		/// <returns>An object created from the assembly qualified type name, null
		/// if that type could not be found</returns>
		public static object CreateInstanceFromType(string TypeString)
		{
			if((TypeString == null) || (TypeString.Length == 0))
			{
				return null;
			}

			// Type.GetType returns null for an unknown name without throwing, which the overload
			// turns into a null result.
			return CreateInstanceFromType(Type.GetType(TypeString));
		}

		/// <summary>
		/// Creates an instance of a given type
		/// </summary>
		/// <param name="TypeToCreate">A Type object created from something like
		/// Type.GetType(or typeof) that represents the type to create from.  Normally
		/// this type already has a type registered for it and the type object would
		/// contain a reference to the assembly, in that case the exact version and
		/// work needed to create an instance of that type would be the Type's
		/// assembly.CreateInstance and Type.FullName to create the instance</param>
		/// <returns>An object created of the given type, null if the type was not found</returns>
		public static object CreateInstanceFromType(Type TypeToCreate)
		{
			if(TypeToCreate == null)
			{
				return null;
			}

			// because we are looking by type we should find it
			object oReturn = null;
			try
			{
				// CreateInstance needs a public parameterless constructor; any failure is logged
				// and gives null.
				oReturn = TypeToCreate.Assembly.CreateInstance(TypeToCreate.FullName);
			}
			catch(Exception e)
			{
				TraceTopics.Docking.exception(e, "Exception caught in CreateInstanceFromType");
			}
			return oReturn;
		}
		#endregion

		#region Events
		protected virtual void DockingPanel_MouseEnter(object sender, EventArgs e) {}

		protected virtual void DockingPanel_MouseLeave(object sender, EventArgs e) {}

		protected virtual void DockingPanel_DragEnter(object sender, DragEventArgs e) {}

		protected virtual void DockingPanel_DragDrop(object sender, DragEventArgs e) {}

		protected virtual void DockingPanel_DragOver(object sender, DragEventArgs e) {}

		protected virtual void DockingPanel_DragLeave(object sender, EventArgs e) {}
		#endregion
		#endregion

		#region IDisposable Members

		public virtual void Dispose()
		{
			ClearDockPanel();
		}

		#endregion

		/// <summary>
		/// Sets the height and width's of this dock core.  It will call the right dock core derived methods to use percentages and
		/// will go through all children to set their heights and widths too if the Recurse flag is set
		/// </summary>
		/// <param name="Recurse">True to recurse down the dock core tree</param>
		/// <param name="WidthOrHeightChanged">This is set to true if the width or height was changed on ths object</param>
		public virtual void ScaleDockCoreHeightAndWidthsToParent(bool Recurse, ref bool WidthOrHeightChanged) {}

		public virtual void SetDockCoreHeightAndWidthsToAllocation(bool Recurse, decimal DockCorePercentAllocation, ref bool WidthOrHeightChanged) {}

		#region Statics
		/// <summary>
		/// Finds a dock area in the parent of the passed parent
		/// </summary>
		/// <param name="StartingControl">A control such as the Parent of a DockPanel.  You can pass null, in which case no results will come
		/// back.</param>
		/// <returns></returns>
		public static DockArea GetDockArea(Control StartingControl)
		{
			if(StartingControl == null)
			{
				return null;
			}

			// if they pass in a dock area, hand it right back
			if(StartingControl is DockArea)
			{
				// A DockArea passed in is returned as is, before any parent is looked at.
				return StartingControl as DockArea;
			}

			// no dock area, work up higher in the tree
			while(StartingControl.Parent != null)
			{
				StartingControl = StartingControl.Parent;
				if(StartingControl is DockArea)
				{
					return StartingControl as DockArea;
				}
			}

			// he didn't pass in a dock area, and we didn't find one in the parent, so we couldn't find one at all
			return null;
		}
		#endregion
    }
}
