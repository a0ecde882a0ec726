using System;
using Zalvevik.PIM;
using System.IO;
using System.Text;
using System.ComponentModel;

namespace Zalvevik.PIM
{
	/// <summary>
	/// Tasks collection
	/// </summary>
	public class zalvevikTaskCollection : CollectionBaseEvents
	{
		/// <summary>
		/// Changed here is raised only by the indexer setter, with the index and new item; adding,
		/// removing and clearing do not raise it.
		/// </summary>
		public event zalvevikTaskCollectionChange  Changed = null;
		public event zalvevikTaskItem.PropChangeHandler  ItemPropertyChanged = null;


		/// <summary>
		/// class constructor
		/// </summary>
		public zalvevikTaskCollection() : base()
		{
		}

		/// <summary>
		/// gets/sets the Task at the specified index
		/// </summary>
		public zalvevikTaskItem this[int nIndex] 
		{
			get {return ((zalvevikTaskItem) List[nIndex]);}
			set
			{
				List[nIndex] = value;
				if(Changed != null)
					Changed(nIndex, value);
			}
		}

		/// <summary>
		/// adds the Task into the collection
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public int Add(zalvevikTaskItem item) 
		{
			return List.Add(item);
		}

		/// <summary>
		/// handles the removal of the Task from the collection
		/// </summary>
		/// <param name="item"></param>
		public void Remove(zalvevikTaskItem item) 
		{
			List.Remove(item);
		}

		/// <summary>
		/// checks the existence of the Task within the collection
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool Contains(zalvevikTaskItem item) 
		{
			return List.Contains(item);
		}

		/// <summary>
		/// finds the index of the Task item within the collection
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public int IndexOf(zalvevikTaskItem item) 
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// gets the formatted XML for the Task collection
		/// </summary>
		[Browsable(false), Description("Returns the Task collection based on an XML format."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false), Localizable(true)]
		public string XMLString()
		{
			int nIndex;
			string strXML = "<?xml version=\"1.0\" encoding=\"" + "utf-8" + "\" ?><zalvevikTaskXML>\r\n";
			strXML += "<VER>1</VER>\r\n";

			for(nIndex = 0; nIndex < List.Count; nIndex++)
				strXML += this[nIndex].XMLString;

			strXML += "</" + "zalvevikTaskXML" + ">";

			return strXML;
		}

		/// <summary>
		/// writes the XML based document to a disk file
		/// </summary>
		/// <param name="strFileName"></param>
		/// <returns></returns>
		public bool WriteXMLFile(string strFileName)
		{
			bool	bWrite = false;
			string	strBuffer = string.Empty;

			// Returns false only for an empty name; the default-name branch inside cannot run
			// because the length is already known to be non-zero.
			if( strFileName.Length > 0 ) 
			{
				if( strFileName.Length == 0 )
					strFileName = "zalvevikTask.xml";

				// A name with no dot gets .xml appended, so "tasks" is written as "tasks.xml".
				if( strFileName.IndexOf( "." ) == -1 )
					strFileName += ".xml";

				// Deleting first means a failed write leaves no file, not the previous one.
				if( File.Exists( strFileName ) )
					File.Delete( strFileName );

				strBuffer = this.XMLString();
				using( FileStream FS = File.Create( strFileName ) )
				{
					Byte[] baData = new UTF8Encoding( true ).GetBytes( strBuffer );
					FS.Write( baData, 0, baData.Length );
					FS.Close();
				}

				bWrite = true;
			}

			return bWrite;
		}

		#region Override base events

		/// <summary>
		/// raises the item property changed event
		/// </summary>
		/// <param name="item"></param>
		/// <param name="prop"></param>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false), Localizable(true), EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnItemPropertyChanged(zalvevikTaskItem item, zalvevikTaskItem.Property prop) 
		{
			// Notify anyone who cares that this event occured.
			if(ItemPropertyChanged != null)ItemPropertyChanged(item, prop);
		}
		
		/// <summary>
		/// base event to handle OnInsertComplete
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnInsertComplete(int index, object value) 
		{
			zalvevikTaskItem item = (zalvevikTaskItem) value;

			// Hook into the item's changed event handler
			item.PropertyChanged += new zalvevikTaskItem.PropChangeHandler (OnItemPropertyChanged);
			
			base.OnInsertComplete(index, value);
		}

		/// <summary>
		/// base event to handle OnRemoveComplete
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnRemoveComplete(int index, object value) 
		{
			zalvevikTaskItem item = (zalvevikTaskItem) value;

			// Remove event handler
			item.PropertyChanged -= new zalvevikTaskItem.PropChangeHandler (OnItemPropertyChanged);

			base.OnRemoveComplete(index, value);
		}

		/// <summary>
		/// base event to handle OnClear
		/// </summary>
		protected override void OnClear() 
		{
			// Clear all the event handlers
			foreach (zalvevikTaskItem item in List) 
				item.PropertyChanged -= new zalvevikTaskItem.PropChangeHandler (OnItemPropertyChanged);

			base.OnClear();
		}

		/// <summary>
		/// base event to handle OnSetComplete
		/// </summary>
		/// <param name="index"></param>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected override void OnSetComplete(int index, object oldValue, object newValue) 
		{
			zalvevikTaskItem oldItem = (zalvevikTaskItem) oldValue;
			zalvevikTaskItem newItem = (zalvevikTaskItem) newValue;

			// Remove event handler from the old value and add handler to the new
			oldItem.PropertyChanged -= new zalvevikTaskItem.PropChangeHandler (OnItemPropertyChanged);
			newItem.PropertyChanged += new zalvevikTaskItem.PropChangeHandler (OnItemPropertyChanged);

			base.OnSetComplete(index, oldValue, newValue);
		}

		#endregion Override base events
	}
}
