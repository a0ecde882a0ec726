using System;
using System.Windows.Forms;
using System.Xml;

namespace PELMEDEX.ThinClient.Docking
{
	/// <summary>
	/// Tab page that can be dragged between zones and saved to and restored from XML. Subclasses
	/// override the virtual members to add their own content.
	/// </summary>
	public class DockTabPage : TabPage
	{
		private bool m_bIsHighlighted = false;

		private Boolean	_Selected = false;

		private EventHandler m_SelectedChangedDelegate = null;

		public DockTabPage()
		{
		}

		#region Public Properties

		public Boolean IsHighlighted
		{
			get
			{
				return m_bIsHighlighted;
			}
			set
			{
				m_bIsHighlighted = value;
			}
		}

		public virtual bool AllowDrag
		{
			get
			{
				return true;
			}
		}

		public DockZone ParentDockZone
		{
			get
			{
				DockZone dzToReturn = null;

				DockTabControl dtcParent = this.Parent as DockTabControl;
				if (dtcParent != null)
				{
					dzToReturn = dtcParent.ParentDockZone;
				}

				return dzToReturn;
			}
		}
		#endregion

		#region Save and Retrieval of DockTabPage from XML

		/// <summary>
		/// Saves all necessary information to persist this DockTabPage to XML and return an instance of
		/// this DockTabPage type when retrieved.
		/// </summary>
		/// <param name="xtw">The XML text stream into which to save the information.</param>
		/// <returns>A boolean indicating whether or not the save to XML succeeded or failed.</returns>
		public bool SaveDockTabPageToXML(XmlTextWriter xtw)
		{
			if (xtw == null)
			{
				return false;
			}

			// Any exception while writing is caught and reported as false. Elements already
			// written stay in the writer, so the output can be partial.
			bool bSavedSuccessfully = true;
			try
			{
				xtw.WriteStartElement("DockTabPage");

				// The type attribute is written only when a subclass opts in, because the base
				// returns false.
				if (SaveTypeInformationToXML)
				{
					xtw.WriteAttributeString ("type", GetType().AssemblyQualifiedName);
				}

				xtw.WriteAttributeString ("label", Text);

				// The CustomData element is always written, even when the subclass writes nothing
				// into it.
				xtw.WriteStartElement ("CustomData");
				SaveDockTabPageContentsToCustomDataXML (xtw);
				xtw.WriteEndElement();

				xtw.WriteEndElement();
			}
			catch(Exception e)
			{
				string strDummy = e.Message;
				bSavedSuccessfully = false;
			}

			return bSavedSuccessfully;
		}

		public virtual void ItemDragOver (object sender, DragEventArgs e)
		{}

		public virtual void ItemDragHover (object sender, DragEventArgs e)
		{}

		public virtual void ItemDragEnter (object sender, DragEventArgs e)
		{}

		public virtual void ItemDragDrop (object sender, DragEventArgs e)
		{}


		public virtual bool SaveTypeInformationToXML
		{
			get
			{
				return false;
			}
		}

		protected virtual bool	SaveDockTabPageContentsToCustomDataXML(XmlTextWriter xtw)
		{
			return true;
		}

		/// <summary>
		/// The base replaces Tag and always reports success.
		/// </summary>
		public virtual bool UpdateTag(object NewItemTag)
		{
			Tag = NewItemTag;
			return true;
		}

		protected virtual void TagUpdated()
		{}

		/// <summary>
		/// Configure this DockTabPage to look like the state reflected in the reader.
		/// </summary>
		/// <param name="xtr">The XML text reader containing the configuration information.
		/// Reader must be pre-configured and ready to use when calling this.</param>
		/// <returns>True or False indicating whether or not configuration succeeded.</returns>
		public bool ConfigureDockTabPageFromXML(DockXmlTextReader xtr,
												DockArea DockAreaAddingTo,
												DockZoneTabControl TabControlAddingTo)
		{
			if (xtr == null)
			{
				return false;
			}

			// This stays false if an exception is thrown, so a throw looks the same to callers as
			// a failed configure.
			bool bConfiguredSuccessfully = false;

			try
			{
				// General Parameters
				Text = xtr.GetAttributeAsString ("label", "");

				// CustomData

				bool bCustomDataElementIsEmpty = false;
				// Advance to the CustomData start element. The clone hands the subclass only that
				// element's subtree, and ReadOuterXml moves this reader past it.
				xtr.ReadToNextStartElement ("CustomData", ref bCustomDataElementIsEmpty);

				bConfiguredSuccessfully = ConfigureDockTabPageContentsFromCustomDataXML (xtr.GetCloneOfCurrentNode(),
																						DockAreaAddingTo,
																						TabControlAddingTo);
				if (bConfiguredSuccessfully == false)
				{
					TraceTopics.Docking.error ("Configuration of DockTabPage contents from XML returned failure.  Not adding DockTabPage.");
				}
			}
			catch(Exception e)
			{
				TraceTopics.Docking.exception (e, "Exception caught in ConfigureDockTabPageFromXML");
			}

			return bConfiguredSuccessfully;
		}
	
		protected virtual bool		ConfigureDockTabPageContentsFromCustomDataXML
										(
											DockXmlTextReader			xtr,
											DockArea			DockAreaAddingTo,
											DockZoneTabControl			TabControlAddingTo
										)
		{
			return true;
		}
		#endregion

		public Boolean		Selected
		{
			get
			{
				return _Selected;
			}
			set
			{
				// Setting the same value raises nothing, so SelectedChanged fires only on a real
				// change.
				if	(	_Selected != value
					)
				{
					_Selected = value;
					OnSelectedChanged (EventArgs.Empty);
				}
			}
		}

		#region Event Handling

		public event EventHandler SelectedChanged
		{
			add
			{
				m_SelectedChangedDelegate += value;
			}
			remove
			{
				m_SelectedChangedDelegate -= value;
			}
		}

		/// <summary>
		/// Handler exceptions are logged and not rethrown, so a failing subscriber does not
		/// interrupt selection updates.
		/// </summary>
		private void OnSelectedChanged(EventArgs e)
		{
			try
			{
				EventHandler eh = m_SelectedChangedDelegate;
				if	(	eh != null
					)
				{
					eh (this, e);
				}
			}
			catch(Exception x)
			{
				TraceTopics.Docking.exception (x, "An exception occurred while firing the SelectedChanged() event.");
			}
		}
		#endregion
	}
}
