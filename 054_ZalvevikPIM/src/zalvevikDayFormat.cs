/*
 * Holds the formatting for one day or a run of days: a start and end date, colors, fill type,
 * font, image index, text and three ID strings. Each constructor first calls SetDefaults, then
 * overlays either a date pair or values read from XML child elements. Each property setter stores
 * its value and raises PropertyChanged with the matching Property entry. XMLString writes a
 * DAYFORMAT element using the same element names the XmlNodeList constructor matches after
 * upper-casing, and it leaves out any field still at its SetDefaults value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using Zalvevik;
using Zalvevik.Conversion;

namespace Zalvevik.PIM
{
	/// <summary>
	/// Day format class for the calendar application. This allows individual
	/// days, or a contiguous block of days, to be formatted with start, end,
	/// text, image, and color information.
	/// </summary>
	[
	ToolboxItem( false ),
	DesignTimeVisible( false ),
	DefaultEvent( "PropertyChanged" ),
	DefaultProperty( "Start" ),
	Description( "Day Format Description" ),
	TypeConverter( typeof( Zalvevik.PIM.DayFormatConverter ) )
	]
	public class zalvevikDayFormat
	{
		#region Publics
		//
		// enums
		//
		/// <summary>
		/// Enumeration of the properties of the DayFormat class.
		/// </summary>
		public enum Property
		{
			/// <summary>
			/// Passed to PropertyChanged handlers so one handler can tell which setter fired;
			/// XMLString has no entry because it raises no event.
			/// </summary>
			BackColor,
			BackColorTo,
			ContactID,
			Enabled,
			End,
			FillType,
			Font,
			ForeColor,
			Image,
			LocationID,
			Start,
			TaskID,
			Text
		}
		//
		// delegates
		//
		/// <summary>
		/// Delegate for the Property Change event of the class.
		/// </summary>
		/// <param name="item">The instance of the class that raised the event.</param>
		/// <param name="prop">The property that changed.</param>
		public delegate void PropChangeHandler( zalvevikDayFormat item, Property prop );
		// events
		//
		/// <summary>
		/// Event that is raised when a property is changed in the class.
		/// </summary>
		public event PropChangeHandler	PropertyChanged;
		
		//
		// Constructors
		//
		/// <summary>
		/// Constructor for the class.
		/// </summary>
		public zalvevikDayFormat() 
		{
			//
			// set defaults
			//
			SetDefaults();
		}
		/// <summary>
		/// Constructor that takes date arguments.
		/// </summary>
		/// <param name="dtStart">Starting date.</param>
		/// <param name="dtEnd">Ending date.</param>
		public zalvevikDayFormat( DateTime dtStart, DateTime dtEnd )
		{
			//
			// set defaults
			//
			SetDefaults();
			//
			// apply settings
			//
			if( dtEnd < dtStart )
			{
				// The dates are swapped so that Start is never after End, e.g. (Mar 5, Mar 1)
				// gives Start Mar 1 and End Mar 5; the fields are written directly, so no
				// PropertyChanged is raised.
				m_dtStart	= dtEnd;
				m_dtEnd		= dtStart;
			}
			else
			{
				m_dtStart	= dtStart;
				m_dtEnd		= dtEnd;
			}

		}

		/// <summary>
		/// Parses an XML xmlNodes.
		/// </summary>
		public zalvevikDayFormat( XmlNodeList xmlNodes )
		{
			int i, imax;
			string strNode_Name;
			string strNode_Value;
			XmlNode xmlNode_Cur = null;

			//
			// set defaults
			//
			SetDefaults();

			//
			// loop through the child nodes and set properties
			//
			imax = xmlNodes.Count;
			// Each node is checked against every name with independent ifs; unknown names are
			// ignored, and a repeated name simply calls the setter again, so the last occurrence
			// wins.
			for( i = 0; i < imax; i++ )
			{
				xmlNode_Cur = xmlNodes[ i ];
				// Upper-casing makes the match case-insensitive, so the "Start" that XMLString
				// writes and "START" both match.
				strNode_Name = xmlNode_Cur.Name.ToUpper();
				strNode_Value = xmlNode_Cur.InnerText;
				if( strNode_Name == "BACKCOLOR" )
					BackColor = zalvevikConvert.StringToColor( strNode_Value );
				if( strNode_Name == "BACKCOLORTO" )
					BackColorTo = zalvevikConvert.StringToColor( strNode_Value );
				if( strNode_Name == "CONTACTID" )
					ContactID = strNode_Value;
				if( strNode_Name == "ENABLED" )
					Enabled = Convert.ToBoolean( strNode_Value );
				if( strNode_Name == "END" )
					End = zalvevikConvert.XMLToDate( xmlNode_Cur.ChildNodes );
				if( strNode_Name == "FILLTYPE" )
					FillType = zalvevikConvert.StringToFillType( strNode_Value );
				if( strNode_Name == "FONT" )
					Font = zalvevikConvert.StringToFont( strNode_Value );
				if( strNode_Name == "FORECOLOR" )
					ForeColor = zalvevikConvert.StringToColor( strNode_Value );
				// Convert.ToInt16 limits the index to -32768..32767; a larger number throws an
				// OverflowException before it reaches the int property.
				if( strNode_Name == "IMAGE" )
					Image = Convert.ToInt16( strNode_Value );
				if( strNode_Name == "LOCATIONID" )
					LocationID = strNode_Value;
				// Unlike the date-pair constructor, this path does not reorder the dates, so an
				// End earlier than Start is kept as read.
				if( strNode_Name == "START" )
					Start = zalvevikConvert.XMLToDate( xmlNode_Cur.ChildNodes );
				if( strNode_Name == "TASKID" )
					TaskID = strNode_Value;
				if( strNode_Name == "TEXT" )
					Text = strNode_Value;
			}
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Base method for raising the PropertyChanged event.
		/// </summary>
		/// <param name="prop">Property that was changed</param>
		public virtual void	OnPropertyChanged( Property prop )
		{
			// With no subscribers the delegate is null and nothing is called; this is the only
			// place the event is raised.
			if( PropertyChanged != null )
				PropertyChanged( this, prop );
		}
		/// <summary>
		/// Method for setting to default values.
		/// </summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Bindable( false ), EditorBrowsable( EditorBrowsableState.Never ), Localizable( true ) ]
		public void		SetDefaults()
		{
			//
			// setup default values for the item
			//
			DateTime Now = DateTime.Now;
			// default start/end times for format: midnight today
			m_dtStart		= new DateTime( Now.Year, Now.Month, Now.Day, 0, 0, 0 );
			// Start and End both default to midnight today, so a default format covers exactly one
			// day. SetDefaults writes fields directly, so calling it on a live object resets
			// values without raising PropertyChanged.
			m_dtEnd			= new DateTime( Now.Year, Now.Month, Now.Day, 0, 0, 0 );
			// XMLString compares against -1 and omits the Image element for it.
			m_nImage		= -1;	// default to no image
			m_bEnabled		= true; // default to enabled day format
			// Color.Empty marks an unset color; XMLString skips any color that is still Empty.
			m_clrBackColor	= Color.Empty; // default to system color as background
			m_clrBackColorTo = Color.Empty; // default to system color as secondary background
			m_clrForeColor	= Color.Empty; // default to system color as foreground
			m_enumFillType	= enumFillType.BACKCOLOR; // default to backcolor fill type
			m_strText		= "";
			m_strContactID	= "";
			m_strLocationID = "";
			m_strTaskID		= "";
			// A null font is skipped by XMLString, so no Font element is written.
			m_fntFont		= null; // let day objects use default font
		}
		#endregion
		
		#region Properties
		[ Description( "Determines the background color of the day." ), Category( "Day Format" ) ]
		public Color			BackColor
		{
			get
			{
				return m_clrBackColor;
			}
			set
			{
				// Assigning the current value does nothing, so handlers only see real changes; the
				// string, color, date and int setters below follow the same pattern.
				if( m_clrBackColor != value )
				{
					m_clrBackColor = value;
					OnPropertyChanged( Property.BackColor );
				}
			}
		}
		[ Description( "Determines the secondary background color of the day." ), Category( "Day Format" ) ]
		public Color			BackColorTo
		{
			get
			{
				return m_clrBackColorTo;
			}
			set
			{
				if( m_clrBackColorTo != value )
				{
					m_clrBackColorTo = value;
					OnPropertyChanged( Property.BackColorTo );
				}
			}
		}
		[ Description( "Determines the Contact ID for the day(s)." ), Category( "Day Format" ) ]
		public string			ContactID
		{
			get
			{
				return m_strContactID;
			}
			set
			{
				if( m_strContactID != value )
				{
					m_strContactID = value;
					OnPropertyChanged( Property.ContactID );
				}
			}
		}

		[ Description( "Determines whether the day is enabled or not." ), Category( "Day Format" ) ]
		public bool				Enabled
		{
			get
			{
				return m_bEnabled;
			}
			set
			{
				if( m_bEnabled != value )
				{
					m_bEnabled = value;
					OnPropertyChanged( Property.Enabled );
				}
			}
		}

		[ Description( "Determines the ending date of the format." ), Category( "Day Format" ) ]
		public DateTime			End
		{
			get
			{
				return m_dtEnd;
			}
			set
			{
				if( m_dtEnd != value )
				{
					m_dtEnd = value;
					OnPropertyChanged( Property.End );
				}
			}
		}
		[ Description( "Determines the fill type for the day." ), Category( "Day Format" ) ]
		virtual public enumFillType			FillType
		{
			get
			{
				return m_enumFillType;
			}
			set
			{
				// A value of zero is replaced by BACKCOLOR, so assigning (enumFillType)0 stores
				// BACKCOLOR instead.
				if( m_enumFillType != value )
				{
					// enum must be 1 or higher to be valid
					if( value == (enumFillType)0 )
					{
						m_enumFillType = enumFillType.BACKCOLOR;
					}
					else
					{
						m_enumFillType = value;
					}
				}
				// This call sits outside the change test, so every assignment to FillType raises
				// PropertyChanged, even when the value is unchanged.
				OnPropertyChanged( Property.FillType );
			}
		}
		[ Description( "Determines the default font for the text in the day." ), Category( "Day Format" ) ]
		public Font				Font
		{
			get
			{
				return m_fntFont;
			}
			set
			{
				if( m_fntFont != value )
				{
					m_fntFont = value;
					OnPropertyChanged( Property.Font );
				}
			}
		}
		[ Description( "Determines the text color of the day." ), Category( "Day Format" ) ]
		public Color			ForeColor
		{
			get
			{
				return m_clrForeColor;
			}
			set
			{
				if( m_clrForeColor != value )
				{
					m_clrForeColor = value;
					OnPropertyChanged( Property.ForeColor );
				}
			}
		}
		[ Description( "Image index for an image associated with the day." ), Category( "Day Format" ) ]
		public int				Image
		{
			get
			{
				return m_nImage;
			}
			set
			{
				if( m_nImage != value )
				{
					m_nImage = value;
					OnPropertyChanged( Property.Image );
				}
			}
		}
		[ Description( "Determines the Location ID for the day(s)." ), Category( "Day Format" ) ]
		public string			LocationID
		{
			get
			{
				return m_strLocationID;
			}
			set
			{
				if( m_strLocationID != value )
				{
					m_strLocationID = value;
					OnPropertyChanged( Property.LocationID );
				}
			}
		}
		[ Description( "Determines the starting date of the format." ), Category( "Day Format" ) ]
		public DateTime			Start
		{
			get
			{
				return m_dtStart;
			}
			set
			{
				if( m_dtStart != value )
				{
					m_dtStart = value;
					OnPropertyChanged( Property.Start );
				}
			}
		}
		[ Description( "Determines the Task ID for the day(s)." ), Category( "Day Format" ) ]
		public string			TaskID
		{
			get
			{
				return m_strTaskID;
			}
			set
			{
				if( m_strTaskID != value )
				{
					m_strTaskID = value;
					OnPropertyChanged( Property.TaskID );
				}
			}
		}
		[ Description( "Determines the main text for the day." ), Category( "Day Format" ) ]
		public string			Text
		{
			get
			{
				return m_strText;
			}
			set
			{
				if( m_strText != value )
				{
					m_strText = value;
					OnPropertyChanged( Property.Text );
				}
			}
		}
		[
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false ),
		Category( "XML" ),
		Bindable( false ),
		Localizable( true ),
		Description( "Determines the XML based description of the class." )
		]
		public string XMLString
		{
			get
			{
				// The XML is built by string concatenation, with each element on its own line
				// ending in "\r\n".
				string strXML = "";

				strXML +=	"<DAYFORMAT>\r\n";
				// Start and End are always written; every other element is conditional.
				strXML +=	"<Start>" + zalvevikConvert.DateToXML( Start ) + "</Start>\r\n";
				strXML +=	"<End>" + zalvevikConvert.DateToXML( End ) + "</End>\r\n";
				if( BackColor != Color.Empty )
					strXML +=	"<BackColor>" + zalvevikConvert.ColorToString( BackColor ) + "</BackColor>\r\n";
				if( BackColorTo != Color.Empty )
					strXML +=	"<BackColorTo>" + zalvevikConvert.ColorToString( BackColorTo ) + "</BackColorTo>\r\n";
				// SecurityElement.Escape turns &, <, >, " and ' into entities, e.g. "A&B" becomes
				// "A&amp;B", so free text cannot break the surrounding markup.
				if( ContactID.Length > 0 )
					strXML +=	"<ContactID>" + System.Security.SecurityElement.Escape( ContactID ) + "</ContactID>\r\n";
				// Enabled is written only when it is false, since true is the default that
				// SetDefaults restores when reading back.
				if( !Enabled )
					strXML +=	"<Enabled>" + Enabled.ToString() + "</Enabled>\r\n";
				// The fill type is written by its enum name through ToString and is read back with
				// StringToFillType.
				if( FillType != enumFillType.BACKCOLOR )
					strXML +=	"<FillType>" + FillType.ToString() + "</FillType>\r\n";
				if( Font != null )
					strXML +=	"<Font>" + zalvevikConvert.FontToString( Font ) + "</Font>\r\n";
				if( ForeColor != Color.Empty )
					strXML +=	"<ForeColor>" + zalvevikConvert.ColorToString( ForeColor ) + "</ForeColor>\r\n";
				if( Image != -1 )
					strXML +=	"<Image>" + Image.ToString() + "</Image>\r\n";
				if( LocationID.Length > 0 )
					strXML +=	"<LocationID>" + System.Security.SecurityElement.Escape( LocationID ) + "</LocationID>\r\n";
				if( TaskID.Length > 0 )
					strXML +=	"<TaskID>" + System.Security.SecurityElement.Escape( TaskID ) + "</TaskID>\r\n";
				if( Text.Length > 0 )
					strXML +=	"<Text>" + System.Security.SecurityElement.Escape( Text ) + "</Text>\r\n";
				strXML +=	"</DAYFORMAT>\r\n";

				return strXML;
			}
			set{}
		}
		#endregion
		
		#region Private members
		/// <summary>
		/// These backing fields are written directly only by the constructors and SetDefaults;
		/// other code goes through the properties, which raise PropertyChanged.
		/// </summary>
		private DateTime		m_dtStart;
		private DateTime		m_dtEnd;
		private string			m_strText;
		private string			m_strContactID;
		private string			m_strLocationID;
		private string			m_strTaskID;
		private Color			m_clrBackColor;
		private Color			m_clrBackColorTo;
		private Color			m_clrForeColor;
		private bool			m_bEnabled;
		private int				m_nImage;
		private Font			m_fntFont;
		private enumFillType	m_enumFillType;
		#endregion
	}
}
