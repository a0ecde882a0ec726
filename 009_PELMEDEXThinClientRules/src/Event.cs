using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.Rules
{
	// EventArrayList
	//
	// The purpose of this class is to provide the exterior layer an escape valve in case the abstract
	// class model gets broken. This class holds a list of Events. This class also hides the fact that
	// it needs to serialize Event subclasses.


	[XmlInclude(typeof(Event))]
	internal class EventArrayList : ArrayList
	{
	}


	/// <summary>
	/// Event.
	/// </summary>
	[Serializable()]
	public class Event
	{
		/// <summary>
		/// Catalog back-pointer.  Used when saving the rule to write out the namespace catalog URIs that are in use.
		/// </summary>
		[XmlIgnore()]
		private Catalog m_Catalog;

		/// <summary>
		/// string Name.  The internal base name for this event.
		/// </summary>
		[XmlAttribute("name")]
		public string Name;

		/// <summary>
		/// string Label.  The display text for this event.
		/// </summary>
		[XmlAttribute("label")]
		public string Label;

		/// <summary>
		/// Event Constructor
		/// </summary>
		public Event()
		{
		}

		/// <summary>
		/// Event Constructor with parameters.
		/// </summary>
		/// <param name="p_Name">string. Name.</param>
		/// <param name="p_Label">string. Label.</param>
		public Event(string p_Name, string p_Label)
		{
			// Both Name and Label must be non-empty. The parameterless constructor skips these
			// checks so XML deserialization can fill the fields afterwards.
			if (p_Name == null)
			{
				throw new ArgumentNullException("p_Name");
			}
			if (p_Name.Length == 0)
			{
				throw new ArgumentException("Empty", "p_Name");
			}
			if (p_Label == null)
			{
				throw new ArgumentNullException("p_Label");
			}
			if (p_Label.Length == 0)
			{
				throw new ArgumentException("Empty", "p_Label");
			}
			Name = p_Name;
			Label = p_Label;
		}

		/// <summary>
		/// When the object is displayed using a string cast this method will be called
		/// to provide the displayable string.
		/// </summary>
		/// <returns>Returns the display string for this object.</returns>
		public override string ToString()
		{
			// Returns null for an instance built by the parameterless constructor whose label was
			// never set.
			return Label;
		}

		/// <summary>
		/// Catalog Property (read-only).
		/// </summary>
		public Catalog Catalog
		{
			get
			{
				return m_Catalog;
			}
		}

		/// <summary>
		/// SetCatalog Method.  Assigns the back-pointer.
		/// </summary>
		/// <param name="p_Catalog">Catalog. The Catalog.</param>
		internal void SetCatalog(Catalog p_Catalog)
		{
			// The catalog is not serialized, so it has to be set again after loading.
			m_Catalog = p_Catalog;
		}
	}
}
