using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.Rules
{
	// ExtendedPropertyArrayList
	//
	// The purpose of this class is to provide the exterior layer an escape valve in case the abstract
	// class model gets broken. This class holds a list of ExtendedProperties. This class also hides the fact that
	// it needs to serialize ExtendedProperty subclasses.


	[XmlInclude(typeof(ExtendedProperty))]
	internal class ExtendedPropertyArrayList : ArrayList
	{
	}


	/// <summary>
	/// ExtendedProperty.
	/// </summary>
	[Serializable()]
	public class ExtendedProperty : ICloneable
	{
		/// <summary>
		/// string Name.  The extended property name.
		/// </summary>
		[XmlAttribute("name")]
		public string Name;

		/// <summary>
		/// string Value.  The extended property value.
		/// </summary>
		[XmlAttribute("value")]
		public string Value;

		/// <summary>
		/// ExtendedProperty Constructor.
		/// </summary>
		public ExtendedProperty()
		{
		}

		/// <summary>
		/// ExtendedProperty Constructor with parameters.
		/// </summary>
		/// <param name="p_Name">string Name. The extended property name.</param>
		/// <param name="p_Value">string Value. The extended property value.</param>
		public ExtendedProperty(string p_Name, string p_Value)
		{
			// Only Name must be non-empty. Value may be null or empty.
			if (p_Name == null)
			{
				throw new ArgumentNullException("p_Name");
			}
			if (p_Name.Length == 0)
			{
				throw new ArgumentException("Empty", "p_Name");
			}
			Name = p_Name;
			Value = p_Value;
		}

		/// <summary>
		/// clone the object.
		/// </summary>
		/// <returns>Returns a cloned copy of the object.</returns>
		public object Clone()
		{
			// Clone goes through the checking constructor, so it throws if Name is null or empty.
			// That can happen on an instance made with the parameterless constructor.
			return new ExtendedProperty(Name, Value);
		}
	}
}
