using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Docking;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary> PageDescriptionArrayList represents a list of page description objects. </summary>
	public class PageDescriptionArrayList : ArrayList
	{
		/// <summary> Adds a page description castable to PageDescription and adds it to the collection. </summary>
		/// <param name="value"> The value. </param>
		public override int Add(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value", "items in a PageDescription ArrayList cannot be null");
			} // end if
			// Only Add is checked; the indexer, Insert and AddRange can still store other types,
			// which Item then returns as null.
			if (!(value is PageDescription))
			{
				throw new ArgumentException("Elements in a PageDescriptionArrayList must be of type PageDescription");
			} // end if
			return base.Add(value);
		} // end Add()

		/// <summary> Friendly accesor for array list item in this collection. </summary>
		public PageDescription	Item(int index)
		{
			return this[index] as PageDescription;
		} // end PageDescription Item()

		/// <summary> Adds the page descriptions found in the passed in ArrayList (accepts ArrayList of ClientDockTabPages) to the list. </summary>
		public void PopulateFromArrayList(ArrayList Items)
		{
			if (Items != null)
			{
				foreach (object item in Items)
				{
					ClientDockTabPage ctbpItem = item as ClientDockTabPage;
					if (ctbpItem != null)
					{
						DockPage dp = ctbpItem.ContainedDockPage;
						if (dp != null && dp.PageDescription != null)
						{
							// The same PageDescription instances are stored, so later changes to a
							// page's description show in this list.
							this.Add(dp.PageDescription);
						} // end if
					} // end if
				} // end foreach
			} // end if
		} // end PopulateFromArrayList()

		/// <summary> Packs the contents of this array list (of page descriptions) as a PageDescriptions element holding one PageDescription element per item. </summary>
		public string	ToXML()
		{
			string			strRetVal = string.Empty;
			StringBuilder		sb = new StringBuilder(strRetVal);
			XmlTextWriter		xtw = new XmlTextWriter(new StringWriter(sb));

			xtw.WriteStartDocument();
			xtw.WriteStartElement("PageDescriptions");
			// The count attribute tells FromXML how many PageDescription elements to read.
			xtw.WriteAttributeString("count", this.Count.ToString());
			
			for (int i=0; i < this.Count; i++)
			{
				// A false result from ToXML is not checked, so the count attribute can disagree
				// with the elements written.
				this.Item(i).ToXML(xtw);
			} // end for
			xtw.WriteEndElement();		// </PageDescriptions>

			// The document element is left open; the StringBuilder already holds the text, so the
			// writer is not flushed or closed.
			return sb.ToString();
		} // end ToXML()

		/// <summary> Synthesizes an instance of this class given the XML string (created by ToXML()). </summary>
		public static PageDescriptionArrayList	FromXML(string XML)
		{
			PageDescriptionArrayList pdalTmp = null;

			using (ScopeTrace st = TraceTopics.Desktop.scope("PageDescriptionArrayList.FromXML"))
			{
				try
				{
					pdalTmp = new PageDescriptionArrayList();

					// Null or empty input gives an empty list, not null.
					if (XML != null && XML.Length > 0)
					{
						DockXmlTextReader		xtr = new DockXmlTextReader(new StringReader(XML));
						bool		isEndElement = false;

						xtr.WhitespaceHandling = System.Xml.WhitespaceHandling.None;

						// position on the PageDescriptions element
						xtr.ReadToNextStartElement("PageDescriptions", ref isEndElement);
						// A missing count gives 0 and an empty list, whatever elements follow.
						int nc = xtr.GetAttributeAsInt("count", 0);

						// read until done with the XML
						for (int i = 0; i < nc; i++)
						{
							PageDescription pdTmp = null;

							if (PageDescription.CreateFromXML(xtr, ref pdTmp))
							{
								pdalTmp.Add(pdTmp);
							} // end if
							else
							{
                TraceTopics.Desktop.error("Couldn't reconstitute PageDescriptionArrayList. Unable to create page description, position: {}", i);
								// Any element that fails to read makes the whole result null, not
								// a partial list.
								pdalTmp = null;
								break;
							} // end else
						} // end for

						if (pdalTmp != null && pdalTmp.Count != nc)
						{
              TraceTopics.Desktop.error("PageDescriptionArrayList that was created has {} element(s).  The XML indicates it should have {} element(s).  Still returning list with what we were able to reconstitute.", pdalTmp.Count, nc);
							// A list shorter than count is discarded, despite the logged message;
							// the caller receives null.
							pdalTmp = null;
						} // end if
					} // end if
				} // end try
				catch (Exception e)
				{
          TraceTopics.Desktop.exception(e, "Exception caught trying to reconstitute page description array list form XML '{}'", XML);
				} // end catch
			} // end using
      
			return pdalTmp;
		} // end FromXML()
	} // end class PageDescriptionArrayList
} // end namespace PELMEDEX.ThinClient.Desktop
