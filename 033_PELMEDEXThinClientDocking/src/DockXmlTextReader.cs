/*
 * An XmlTextReader with helpers for docking layout XML. It can scan forward to a named start or
 * end element, read typed attributes that fall back to a caller's default, and copy the current
 * element into a separate reader. All name comparisons ignore case. Every constructor sets
 * XmlResolver to null, so external resources are not resolved.
 */
using System;
using System.IO;
using System.Xml;

namespace PELMEDEX.ThinClient.Docking
{
	public class DockXmlTextReader : XmlTextReader
	{
		public DockXmlTextReader()
		{
			XmlResolver = null;
		}

		public DockXmlTextReader(Stream s) : base(s)
		{
			XmlResolver = null;
		}

		public DockXmlTextReader(TextReader tr) : base (tr)
		{
			XmlResolver = null;
		}

		public void	ReadToNextStartElement(
											String NextElementName,
											ref Boolean	ElementIsEmpty
									  )
		{
			ReadToNextElementInternal (NextElementName, XmlNodeType.Element);
			ElementIsEmpty = IsEmptyElement;
		}

		public void	ReadToNextEndElement(String NextElementName)
		{
			ReadToNextElementInternal (NextElementName, XmlNodeType.EndElement);
		}

		private void ReadToNextElementInternal(
												String NextElementName,
												XmlNodeType SpecifiedNodeType
										  )
		{
			// Stops on the first node with that name and the requested node type, or at end of
			// input, in which case nothing was found and the caller must check. If the current
			// node already matches, the reader does not move, so two calls in a row find the same
			// element.
			while	(		(	String.Compare (Name, NextElementName, true) != 0
							||	NodeType != SpecifiedNodeType
							)
					&&	!EOF
					)
			{
				// Move to next node; a reader left in error by malformed XML reads nothing more
				// and never reaches EOF, so that ends the search too.
				if (!Read())
					break;
			}
		}

		public void	CompareElementName(String ElementName)
		{
			if	(	String.Compare (Name, ElementName, true) != 0
				)
			{
				throw new ArgumentException (String.Format ("Xml element not of expected name of '{0}'.  It is '{1}'", ElementName, Name));
			}
		}

		public int GetAttributeAsInt(
									String AttributeName,
									Int32 DefaultValue
									)
		{
			// When the attribute is missing, MoveToAttribute leaves the reader where it is. The
			// name comparison below is therefore the found test. On success the reader stays on
			// the attribute node.
			MoveToAttribute(AttributeName);
			if	(	String.Compare (Name, AttributeName, true) != 0
				)
			{
				return DefaultValue;
			}
			else
			{
				try
				{
					// Any conversion failure, such as "abc" or a number beyond Int32, returns the
					// default instead of throwing.
					return Convert.ToInt32(Value);
				}
				catch
				{
					return DefaultValue;
				}
			}
		}

		public decimal GetAttributeAsDecimal(
									String AttributeName,
									decimal DefaultValue
									)
		{
			MoveToAttribute(AttributeName);
			if	(	String.Compare (Name, AttributeName, true) != 0
				)
			{
				return DefaultValue;
			}
			else
			{
				try
				{
					return Convert.ToDecimal(Value);
				}
				catch
				{
					return DefaultValue;
				}
			}
		}		
				
		public Boolean	GetAttributeAsBool(
									String AttributeName,
									Boolean DefaultValue
									)
		{
			MoveToAttribute(AttributeName);
			if	(	String.Compare (Name, AttributeName, true) != 0
				)
			{
				return DefaultValue;
			}
			else
			{
				try
				{
					// Convert.ToBoolean accepts only "true" or "false" in any case, so values like
					// "1" or "yes" yield the default.
					return Convert.ToBoolean(Value);
				}
				catch
				{
					return DefaultValue;
				}
			}
		}

		public String GetAttributeAsString(
									String AttributeName,
									String DefaultValue
									)
		{
			MoveToAttribute (AttributeName);
			// A missing attribute returns DefaultValue, or an empty string when that default is
			// null. A present attribute returns its value.
			if	(	String.Compare (Name, AttributeName, true) != 0
				)
			{
				if	(	DefaultValue != null
					)
				{
					return DefaultValue;
				}
			}
			else
			{
				if	(	Value != null
					)
				{
					return Value;
				}
			}
			return String.Empty;
		}

		public Boolean	HasAttribute(String AttributeName)
		{
			MoveToAttribute (AttributeName);
			return (String.Compare (Name, AttributeName, true) == 0);
		}

		public DockXmlTextReader GetCloneOfCurrentNode()
		{
			DockXmlTextReader xtrCurrentNodeClone = null;
			if	(	!EOF
				)
			{
				// ReadOuterXml consumes the current element and its children, leaving this reader
				// past the node. The copy is a new reader over that text, positioned before its
				// first node.
				string strCurrentNode = ReadOuterXml();
				if	(	strCurrentNode != null
					&&	strCurrentNode.Length > 0
					)
				{
					xtrCurrentNodeClone = new DockXmlTextReader(new StringReader (strCurrentNode));
				}
			}

			return xtrCurrentNodeClone;
		}
	}
}
