using System;
using Zalvevik.PIM;
using System.IO;
using System.Text;
using System.ComponentModel;

namespace Zalvevik.PIM
{
	public class zalvevikDayFormatCollection : CollectionBaseEvents
	{
		public new event System.EventHandler Changed = null;
		public event zalvevikDayFormat.PropChangeHandler  ItemPropertyChanged = null;


		/// <summary>
		/// class constructor
		/// </summary>
		public zalvevikDayFormatCollection() : base()
		{
		}

		/// <summary>
		/// gets/sets the item at the requested indes
		/// </summary>
		public zalvevikDayFormat this[int nIndex] 
		{
			get {return ((zalvevikDayFormat) List[nIndex]);}
			set{List[nIndex] = value;}
		}

		public int Add(zalvevikDayFormat item) 
		{
			return List.Add(item);
		}

		public bool Contains(zalvevikDayFormat item) 
		{
			return List.Contains(item);
		}

		public int IndexOf(zalvevikDayFormat item) 
		{
			return List.IndexOf(item);
		}

		public void Insert(int nIndex, zalvevikDayFormat item) 
		{
			List.Insert(nIndex, item);
		}

		public void Remove(zalvevikDayFormat item) 
		{
			List.Remove(item);
		}

		/// <summary>
		/// gets the formatted XML for the day format collection
		/// </summary>
		[Localizable(true), Browsable(false), Bindable(false), Description("Returns the day format collection based on an XML format."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string XMLString()
		{
			int nIndex, nCount;
			// The header declares utf-8, matching the encoding WriteXMLFile uses for the text.
			string strXML = "<?xml version=\"1.0\" encoding=\"" + "utf-8" + "\" ?><zalvevikDayFormatItemXML>\r\n";
			strXML += "<VER>1</VER>\r\n";

			nCount = List.Count;
			for(nIndex = 0; nIndex < nCount; nIndex++)
				strXML += this[nIndex].XMLString;

			strXML += "</" + "zalvevikDayFormatItemXML" + ">";

			return strXML;
		}

		/// <summary>
		/// writes the XML based document to a disk file
		/// </summary>
		/// <param name="strFileName"></param>
		/// <returns></returns>
		public bool WriteXMLFile(string strFileName)
		{
			// Returns false only for an empty name; IO failures propagate as exceptions.
			bool	bWrite = false;
			string	strBuffer = string.Empty;

			if( strFileName.Length > 0 ) 
			{
				if( strFileName.Length == 0  )
					strFileName = "zalvevikDayFormatItem.xml";

				// A name with no dot gets .xml appended, e.g. "formats" becomes "formats.xml"; any
				// dot, even in a folder name, suppresses this.
				if( strFileName.IndexOf( "." ) == -1 )
					strFileName += ".xml";

				// An existing file is deleted before writing, so an exception during the write
				// leaves no file at all.
				if( File.Exists( strFileName ) )
					File.Delete( strFileName );

				strBuffer = this.XMLString();
				using( FileStream FS = File.Create(strFileName) )
				{
					// UTF8Encoding(true) only affects GetPreamble; GetBytes does not emit a
					// byte-order mark.
					Byte[] baData = new UTF8Encoding( true ).GetBytes( strBuffer );
					FS.Write( baData, 0, baData.Length );
					FS.Close();
				}

				bWrite = true;
			}

			return bWrite;
		}

		/// <summary>
		/// raises the collection changed event
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnChanged(EventArgs e) 
		{
			// Notify anyone who cares that this event occured.
			if(Changed != null)Changed(this, e);
		}

		/// <summary>
		/// raises the item property changed event
		/// </summary>
		/// <param name="item"></param>
		/// <param name="prop"></param>
		protected virtual void OnItemPropertyChanged(zalvevikDayFormat item, zalvevikDayFormat.Property prop) 
		{
			// Notify anyone who cares that this event occured.
			if(ItemPropertyChanged != null)ItemPropertyChanged(item, prop);
		}

		#region Override base events
		
		/// <summary>
		/// base event to handle OnClear
		/// </summary>
		protected override void OnClear() 
		{
			// Clear all the event handlers
			foreach (zalvevikDayFormat item in List) 
				item.PropertyChanged -= new zalvevikDayFormat.PropChangeHandler (OnItemPropertyChanged);

			// Inform collection has been changed
			OnChanged(EventArgs.Empty);
			// Handlers are detached from every item before the list empties, so cleared items no
			// longer raise ItemPropertyChanged through this collection.
			base.OnClear();
		}

		/// <summary>
		/// base event to handle OnClearComplete
		/// </summary>
		protected override void OnClearComplete() 
		{
			// Inform collection has been changed
			OnChanged(EventArgs.Empty);
		}
		
		/// <summary>
		/// base event to handle OnInsertComplete
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnInsertComplete(int index, object value) 
		{
			zalvevikDayFormat item = (zalvevikDayFormat) value;

			// Hook into the item's changed event handler
			item.PropertyChanged += new zalvevikDayFormat.PropChangeHandler (OnItemPropertyChanged);

			// Inform collection has been changed
			OnChanged(EventArgs.Empty);
			// Each inserted item is subscribed once here; Changed fires after the item is hooked.
			base.OnInsertComplete(index, value);
		}

		/// <summary>
		/// base event to handle OnRemoveComplete
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnRemoveComplete(int index, object value) 
		{
			zalvevikDayFormat item = (zalvevikDayFormat) value;

			// Remove event handler
			item.PropertyChanged -= new zalvevikDayFormat.PropChangeHandler (OnItemPropertyChanged);

			// Inform collection has been changed
			OnChanged(EventArgs.Empty);
			base.OnRemoveComplete(index, value);
		}

		/// <summary>
		/// base event to handle OnSetComplete
		/// </summary>
		/// <param name="index"></param>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected override void OnSetComplete(int index, object oldValue, object newValue) 
		{
			zalvevikDayFormat oldItem = (zalvevikDayFormat) oldValue;
			zalvevikDayFormat newItem = (zalvevikDayFormat) newValue;

			// Remove event handler from the old value and add handler to the new
			oldItem.PropertyChanged -= new zalvevikDayFormat.PropChangeHandler (this.OnItemPropertyChanged);
			// On replacement the old item is unsubscribed and the new one subscribed, keeping
			// exactly one handler per item in the list.
			newItem.PropertyChanged += new zalvevikDayFormat.PropChangeHandler (this.OnItemPropertyChanged);

			// Inform collection has been changed
			OnChanged(EventArgs.Empty);
			// Calls the base OnSet, not OnSetComplete.
			base.OnSet(index, oldValue, newValue);
		}

		#endregion Override base events
	}
}
