/*
 * Holds one task's fields and raises PropertyChanged with the matching Property member whenever a
 * setter stores a value different from the current one. The parameterless and subject-only
 * constructors fill defaults and then generate an entry ID. The subject-plus-ID and XML
 * constructors keep the ID they are given or read. XMLString writes only fields that differ from
 * the SetDefaults values, under element names the XmlNodeList constructor matches after
 * upper-casing, so output from one can be read by the other. Tag is never written.
 */
using System;

namespace Zalvevik.PIM
{
	
	/// <summary>
	/// Ties the class to TaskItemConverter, which gives the designer the parameterless constructor
	/// to emit when it serializes an item.
	/// </summary>
	[System.ComponentModel.TypeConverter( typeof( TaskItemConverter ) )]
	[System.ComponentModel.Description( "Task Item Description" )]
	[System.ComponentModel.DesignTimeVisible( false )]
	[System.ComponentModel.DefaultEvent( "PropertyChanged" )]
	[System.ComponentModel.ToolboxItem( false )]
	[System.ComponentModel.DefaultProperty( "Subject" )]
	public class zalvevikTaskItem
	{
		#region CONSTRUCTOR
		/// <summary>
		/// SetDefaults must run before CreateEntryID, because SetDefaults clears m_strEntryID to an
		/// empty string; the reverse order would discard the generated ID.
		/// </summary>
		public zalvevikTaskItem( )
		{
			SetDefaults( );
			CreateEntryID( );
		}

		public zalvevikTaskItem( string strSubject )
		{
			SetDefaults( );
			CreateEntryID( );
			// The subject goes straight into the field, so no PropertyChanged is raised; a new
			// item has no handlers at this point anyway.
			m_strSubject = strSubject;
		}

		public zalvevikTaskItem( string strSubject, string strEntryID )
		{
			// No entry ID is generated here; the caller's strEntryID is kept as given, even when
			// it is empty.
			SetDefaults( );
			m_strSubject = strSubject;
			m_strEntryID = strEntryID;
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		public zalvevikTaskItem( zalvevikTaskItem objTask )
		{
			// Fields are copied directly rather than through the setters, so no PropertyChanged
			// fires, and SetDefaults is not needed because every field is assigned. Handlers
			// subscribed to objTask are not carried over, and Tag ends up referring to the same
			// object as the source's Tag.
			m_strSubject = objTask.Subject;
			m_strOwner = objTask.Owner;
			m_strEntryID = objTask.EntryID;
			m_strBody = objTask.Body;
			m_strCategories = objTask.Categories;
			m_strCargo = objTask.Cargo;
			m_enumStatus = objTask.Status;
			m_bComplete = objTask.Complete;
			m_dtStartDate = objTask.StartDate;
			m_dtDueDate = objTask.DueDate;
			m_nImage = objTask.Image;
			m_nPercentComplete = objTask.PercentComplete;
			m_nRecordID = objTask.RecordID;
			m_nData = objTask.Data;
			m_clrBackColor = objTask.BackColor;
			m_clrBackColorTo = objTask.BackColorTo;
			m_clrForeColor = objTask.ForeColor;
			m_objTag = objTask.Tag;
		}

		public zalvevikTaskItem( System.Xml.XmlNodeList xmlNodes )
		{
			int nSize, nPos;
			string strName, strData;
			System.Xml.XmlNode xmlNode = null;

			// Defaults come first so that any element missing from xmlNodes leaves its field at
			// the value XMLString treats as unwritten. No entry ID is generated here, so a list
			// without an EntryID element yields an empty one.
			SetDefaults( );

			nSize = xmlNodes.Count;
			for ( nPos = 0; nPos < nSize; ++nPos )
			{
				xmlNode = xmlNodes[nPos];
				// Names are upper-cased before matching, so Body and BODY are read alike. Names
				// that match none of the tests below are skipped, and a repeated element
				// overwrites the earlier value.
				strName = xmlNode.Name.ToUpper();
				strData = xmlNode.InnerText;

				// Values pass through the public setters, which raise PropertyChanged, but an item
				// still under construction has no subscribers yet.
				if( strName == "BACKCOLOR" ) BackColor = Zalvevik.Conversion.zalvevikConvert.StringToColor( strData );
				if( strName == "BACKCOLORTO" ) BackColorTo = Zalvevik.Conversion.zalvevikConvert.StringToColor( strData );
				if( strName == "BODY" ) Body = strData;
				if( strName == "CARGO" ) Cargo = strData;
				if( strName == "CATEGORIES" ) Categories = strData;
				// Convert.ToBoolean accepts the True text that Complete.ToString() writes,
				// regardless of case; text it cannot parse throws FormatException and ends
				// construction.
				if( strName == "COMPLETE" ) Complete = Convert.ToBoolean( strData );
				if( strName == "DATA" ) Data = Convert.ToInt32( strData );
				// The date is rebuilt from the element's child nodes rather than its inner text,
				// matching the element XMLString fills from DateToXML.
				if( strName == "DUEDATE" ) DueDate = Zalvevik.Conversion.zalvevikConvert.XMLToDate( xmlNode.ChildNodes );
				if( strName == "ENTRYID" ) EntryID = strData;
				if( strName == "FORECOLOR" ) ForeColor = Zalvevik.Conversion.zalvevikConvert.StringToColor( strData );
				if( strName == "IMAGE" ) Image = Convert.ToInt16( strData );
				if( strName == "OWNER" ) Owner = strData;
				if( strName == "PERCENTCOMPLETE" ) PercentComplete = Convert.ToInt16( strData );
				if( strName == "RECORDID" ) RecordID = Convert.ToInt32( strData );
				if( strName == "STARTDATE" ) StartDate = Zalvevik.Conversion.zalvevikConvert.XMLToDate( xmlNode.ChildNodes );
				if( strName == "STATUS" )
				{
					// The comparisons are exact and case-sensitive against the enum names that
					// Status.ToString() writes, and any other text becomes Waiting. A missing
					// Status element leaves the NotStarted value set by SetDefaults.
					if( strData == "Complete" )
                         Status = enumStatus.Complete;
					else if( strData == "Deferred" )
					     Status = enumStatus.Deferred;
					else if( strData == "InProgress" )
					     Status = enumStatus.InProgress;
					else if( strData == "NotStarted" )
						 Status = enumStatus.NotStarted;
					else
						 Status = enumStatus.Waiting;
				}
				if( strName == "SUBJECT" ) Subject = strData;
			}
		}
		#endregion

		#region CONVENIENCE FUNCTIONS

		[System.ComponentModel.Bindable( false )]
		[System.ComponentModel.Localizable( true )]
		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public void SetDefaults( )
		{
			// These are exactly the values XMLString skips, so a new task from the parameterless
			// constructor writes only its EntryID element. Fields are set directly, so no event
			// fires. The two dates and Tag are not touched; on a new item the dates stay at the
			// DateTime default of year 1, which XMLString's Year > 10 test leaves out.
			m_nPercentComplete = 0;
			m_nImage = -1;
			m_nData = 0;
			m_nRecordID = 0;
			m_bComplete = false;

			m_enumStatus = enumStatus.NotStarted;
			m_strSubject = "";
			m_strOwner = "";
			m_strEntryID = "";
			m_strBody = "";
			m_strCategories = "";
			m_strCargo = "";

			m_clrBackColor = System.Drawing.Color.Empty;
			m_clrBackColorTo = System.Drawing.Color.Empty;
			m_clrForeColor = System.Drawing.Color.Empty;
		}

		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Bindable( false )]
		[System.ComponentModel.Localizable( true )]
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.ComponentModel.Browsable( false )]
		public void CreateEntryID( )
		{
			System.DateTime dtNow = DateTime.Now;
			// One Random is shared by all tasks, so calls made close together get different
			// sequences.
			System.Random rnd = s_rndEntryID;
			string str = string.Empty;

			// The ID is built from three characters from Next(65, 90), a number from Next(32000)
			// in the range 0 to 31999, and one more character. The current second and millisecond
			// are then appended without padding; for example, second 5 and millisecond 80 add
			// "580".
			str = str + ( char )rnd.Next( 65, 90 );
			str = str + ( char )rnd.Next( 65, 90 );
			str = str + ( char )rnd.Next( 65, 90 );
			str = str + rnd.Next( 32000 ).ToString( );
			str = str + ( char )rnd.Next( 65, 90 );

			str = str + dtNow.Second.ToString( ) + dtNow.Millisecond.ToString( );
			// The ID is stored in the field rather than through EntryID, so no PropertyChanged
			// fires.
			this.m_strEntryID = str;
		}
		#endregion

		#region PROPERTY EVENTS

		/// <summary>
		/// Handlers receive the changed item and the Property member naming which field changed;
		/// the new value is read from the item itself.
		/// </summary>
		public delegate void PropChangeHandler( zalvevikTaskItem item, Property prop );
		public event PropChangeHandler PropertyChanged;
		public enum Property { BackColor, BackColorTo, Body, Cargo, Categories, Complete, Data,
			DueDate, EntryID, ForeColor, Image, Owner, PercentComplete, RecordID, StartDate, Status, Subject, Tag };

		[System.ComponentModel.Bindable( false )]
		[System.ComponentModel.Localizable( true )]
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.ComponentModel.Browsable( false )]
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public virtual void OnPropertyChanged( Property prop )
		{
			// Handlers run synchronously inside the setter, after the field already holds the new
			// value; a subclass can override this to intercept every change.
			if( PropertyChanged != null ) PropertyChanged( this, prop );
		}
		#endregion

		#region PROPERTIES
		[System.ComponentModel.DefaultValue( typeof( System.Drawing.Color ), "Empty" )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the background color of the task." )]
		public System.Drawing.Color BackColor
		{
			set
			{
				// The != test means assigning the current value raises nothing; every setter in
				// this class follows the same pattern.
				if( m_clrBackColor != value )
				{
					m_clrBackColor = value;
					OnPropertyChanged( zalvevikTaskItem.Property.BackColor );
				}
			}
			get
			{
				return( m_clrBackColor );
			}
		}

		[System.ComponentModel.DefaultValue( typeof( System.Drawing.Color ), "Empty" )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the secondary background color of the task." )]
		public System.Drawing.Color BackColorTo
		{
			set
			{
				if( m_clrBackColorTo != value )
				{
					m_clrBackColorTo = value;
					OnPropertyChanged( zalvevikTaskItem.Property.BackColorTo );
				}
			}
			get
			{
				return( m_clrBackColorTo );
			}
		}

		[System.ComponentModel.DefaultValue( "" )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the body for the task." )]
		public string Body
		{
			set
			{
				// String != compares contents, so assigning an equal but distinct string raises no
				// event.
				if( m_strBody != value )
				{
					m_strBody = value;
					OnPropertyChanged( zalvevikTaskItem.Property.Body );
				}
			}
			get
			{
				return( m_strBody );
			}
		}

		[System.ComponentModel.DefaultValue( "" )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the generic text data for the task." )]
		public string Cargo
		{
			set
			{
				if( m_strCargo != value )
				{
					m_strCargo = value;
					OnPropertyChanged( zalvevikTaskItem.Property.Cargo );
				}
			}
			get
			{
				return( m_strCargo );
			}
		}

		[System.ComponentModel.DefaultValue( "" )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the categories for the task." )]
		public string Categories
		{
			set
			{
				if( m_strCategories != value )
				{
					m_strCategories = value;
					OnPropertyChanged( zalvevikTaskItem.Property.Categories );
				}
			}
			get
			{
				return( m_strCategories );
			}
		}

		[System.ComponentModel.DefaultValue( false )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines whether the task has been completed." )]
		public bool Complete
		{
			set
			{
				if( m_bComplete != value )
				{
					m_bComplete = value;
					OnPropertyChanged( zalvevikTaskItem.Property.Complete );
				}
			}
			get
			{
				return( m_bComplete );
			}
		}

		[System.ComponentModel.DefaultValue( 0 )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the generic numeric data for the task." )]
		public int Data
		{
			set
			{
				if( m_nData != value )
				{
					m_nData = value;
					OnPropertyChanged( zalvevikTaskItem.Property.Data );
				}
			}
			get
			{
				return( m_nData );
			}
		}

		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the due date for the task." )]
		public System.DateTime DueDate
		{
			set
			{
				// DueDate has no DefaultValue attribute, and SetDefaults never resets it.
				if( m_dtDueDate != value )
				{
					m_dtDueDate = value;
					OnPropertyChanged( zalvevikTaskItem.Property.DueDate );
				}
			}
			get
			{
				return( m_dtDueDate );
			}
		}

		[System.ComponentModel.DefaultValue( "")]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the Entry ID for the task." )]
		public string EntryID
		{
			set
			{
				if( m_strEntryID != value )
				{
					m_strEntryID = value;
					OnPropertyChanged( zalvevikTaskItem.Property.EntryID );
				}
			}
			get
			{
				return( m_strEntryID );
			}
		}

		[System.ComponentModel.DefaultValue( typeof( System.Drawing.Color ), "Empty" )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the foreground color of the task." )]
		public System.Drawing.Color ForeColor
		{
			set
			{
				if( m_clrForeColor != value )
				{
					m_clrForeColor = value;
					OnPropertyChanged( zalvevikTaskItem.Property.ForeColor );
				}
			}
			get
			{
				return( m_clrForeColor );
			}
		}

		[System.ComponentModel.DefaultValue( -1 )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Image index for an image associated with the contact." )]
		public int Image
		{
			set
			{
				// -1 matches both the SetDefaults value and the DefaultValue attribute, and
				// XMLString leaves it out.
				if( m_nImage != value )
				{
					m_nImage = value;
					OnPropertyChanged( zalvevikTaskItem.Property.Image );
				}
			}
			get
			{
				return( m_nImage );
			}
		}

		[System.ComponentModel.DefaultValue( "" )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the owner for the task." )]
		public string Owner
		{
			set
			{
				if( m_strOwner != value )
				{
					m_strOwner = value;
					OnPropertyChanged( zalvevikTaskItem.Property.Owner );
				}
			}
			get
			{
				return( m_strOwner );
			}
		}

		[System.ComponentModel.DefaultValue( 0 )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the percantage complete for the task." )]
		public int PercentComplete
		{
			set
			{
				if( m_nPercentComplete != value )
				{
					m_nPercentComplete = value;
					OnPropertyChanged( zalvevikTaskItem.Property.PercentComplete );
				}
			}
			get
			{
				return( m_nPercentComplete );
			}
		}

		[System.ComponentModel.DefaultValue( 0 )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the record ID for the task." )]
		public int RecordID
		{
			set
			{
				if( m_nRecordID != value )
				{
					m_nRecordID = value;
					OnPropertyChanged( zalvevikTaskItem.Property.RecordID );
				}
			}
			get
			{
				return( m_nRecordID );
			}
		}

		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the start date for the task." )]
		public System.DateTime StartDate
		{
			set
			{
				if( m_dtStartDate != value )
				{
					m_dtStartDate = value;
					OnPropertyChanged( zalvevikTaskItem.Property.StartDate );
				}
			}
			get
			{
				return( m_dtStartDate );
			}
		}

		[System.ComponentModel.DefaultValue( enumStatus.NotStarted )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the status for the task." )]
		public enumStatus Status
		{
			set
			{
				if( m_enumStatus != value )
				{
					m_enumStatus = value;
					OnPropertyChanged( zalvevikTaskItem.Property.Status );
				}
			}
			get
			{
				return( m_enumStatus );
			}
		}

		[System.ComponentModel.DefaultValue( "" )]
		[System.ComponentModel.Category( "Tasks" )]
		[System.ComponentModel.Description( "Determines the subject for the task." )]
		public string Subject
		{
			set
			{
				if( m_strSubject != value )
				{
					m_strSubject = value;
					OnPropertyChanged( zalvevikTaskItem.Property.Subject );
				}
			}
			get
			{
				return( m_strSubject );
			}
		}

		/// <summary>
		/// Tag is neither reset by SetDefaults nor written by XMLString, so only the copy
		/// constructor carries it to another item.
		/// </summary>
		[System.ComponentModel.DefaultValue( null )]
		[System.ComponentModel.Category( "Appointments" )]
		[System.ComponentModel.Description( "Determines the object that contains data about the task." )]
		[System.ComponentModel.TypeConverter( typeof( System.ComponentModel.StringConverter ) )]
		[System.ComponentModel.Bindable( true )]
		[System.ComponentModel.Localizable( false )]
		public virtual object Tag
		{ 
			set
			{
				// For object, != compares references, so assigning a different boxed copy of an
				// equal value still raises PropertyChanged.
				if( m_objTag != value )
				{
					m_objTag = value;
					OnPropertyChanged( zalvevikTaskItem.Property.Tag );
				}
			}
			get
			{
				return( m_objTag );
			}
		}

		[System.ComponentModel.Category( "XML" )]
		[System.ComponentModel.Description( "Determines the XML based description of the class." )]
		[System.ComponentModel.Bindable( false )]
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		[System.ComponentModel.Localizable( true )]
		[System.ComponentModel.Browsable( false )]
		public string XMLString
		{
			set
			{
			}
			// Writes only the fields that differ from their defaults, in the element names the XML
			// constructor reads. The text is escaped, so a "<" or "&" in a string field reads
			// back as written.
			get
			{
				string str;
				str = "";

				str = str + "<TASK>\r\n";

				if( BackColor != System.Drawing.Color.Empty ) str = str + "<BackColor>" + Zalvevik.Conversion.zalvevikConvert.ColorToString( BackColor ) + "</BackColor>\r\n";
				if( BackColorTo != System.Drawing.Color.Empty ) str = str + "<BackColorTo>" + Zalvevik.Conversion.zalvevikConvert.ColorToString( BackColorTo ) + "</BackColorTo>\r\n";
				if( Body.Length > 0 ) str = str + "<Body>" + System.Security.SecurityElement.Escape( Body ) + "</Body>\r\n";
				if( Cargo.Length > 0 ) str = str + "<Cargo>" + System.Security.SecurityElement.Escape( Cargo ) + "</Cargo>\r\n";
				if( Categories.Length > 0 ) str = str + "<Categories>" + System.Security.SecurityElement.Escape( Categories ) + "</Categories>\r\n";
				// Only true is written; a missing element reads back as the false default.
				if( Complete ) str = str + "<Complete>" + Complete.ToString() + "</Complete>\r\n";
				if( Data != 0 ) str = str + "<Data>" + Data.ToString() + "</Data>\r\n";

				System.DateTime dtDate = DueDate;
				// A DateTime left at its default has year 1, so this test omits unset dates; any
				// date in years 1 to 10 is omitted as well.
				if( dtDate.Year > 10 )
					str = str + "<DueDate>" + Zalvevik.Conversion.zalvevikConvert.DateToXML( DueDate ) + "</DueDate>\r\n";
				if( EntryID.Length > 0 ) str = str + "<EntryID>" + System.Security.SecurityElement.Escape( EntryID ) + "</EntryID>\r\n";
				if( ForeColor != System.Drawing.Color.Empty ) str = str + "<ForeColor>" + Zalvevik.Conversion.zalvevikConvert.ColorToString( ForeColor ) + "</ForeColor>\r\n";
				if( Image != -1 ) str = str + "<Image>" + Image.ToString() + "</Image>\r\n";
				if( Owner.Length > 0 ) str = str + "<Owner>" + System.Security.SecurityElement.Escape( Owner ) + "</Owner>\r\n";
				if( PercentComplete > 0 ) str = str + "<PercentComplete>" + PercentComplete.ToString() + "</PercentComplete>\r\n";
				if( RecordID != 0 ) str = str + "<RecordID>" + RecordID.ToString() + "</RecordID>\r\n";
				if( StartDate.Year > 10 ) str = str + "<StartDate>" + Zalvevik.Conversion.zalvevikConvert.DateToXML( StartDate ) + "</StartDate>\r\n";
				// Status.ToString() gives the enum member name that the XML constructor compares
				// against; NotStarted is omitted because it is the default.
				if( Status != enumStatus.NotStarted ) str = str + "<Status>" + Status.ToString() + "</Status>\r\n";
				if( Subject.Length > 0 ) str = str + "<Subject>" + System.Security.SecurityElement.Escape( Subject ) + "</Subject>\r\n";

				// The elements come out in alphabetical order, but the reader matches them by name
				// and does not rely on that order.
				str = str + "</TASK>\r\n";
				return ( str );
			}
		}
		#endregion

		#region CLASS ATTRIBUTES
		private string m_strOwner;
		private string m_strSubject;
		private string m_strEntryID;
		private string m_strBody;
		private string m_strCategories;
		private string m_strCargo;
		private System.Drawing.Color m_clrBackColor;
		private System.Drawing.Color m_clrBackColorTo;
		private System.Drawing.Color m_clrForeColor;
		private System.DateTime m_dtDueDate;
		private System.DateTime m_dtStartDate;
		private enumStatus m_enumStatus;
		private int m_nImage;
		private int m_nPercentComplete;
		private int m_nData;
		private int m_nRecordID;
		private bool m_bComplete;
		private object m_objTag;
		/// <summary>
		/// A single generator for the whole type, created when the class is first initialised and
		/// drawn on by CreateEntryID.
		/// </summary>
		private static readonly System.Random s_rndEntryID = new System.Random( );
		#endregion

		#region STATUS ENUMERATOR
		/// <summary>
		/// Complete is member 0 and so is the value of an unassigned enumStatus; new tasks read
		/// NotStarted only because SetDefaults assigns it.
		/// </summary>
		public enum enumStatus
		{
			Complete,
			Deferred,
			InProgress,
			NotStarted,
			Waiting
		};
		#endregion
	}
}
