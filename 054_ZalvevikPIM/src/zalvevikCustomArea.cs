/*
 * Describes a date-and-time span drawn with its own background colors and fill style. It can be
 * marked daily or as a dead zone, and it can be tied to contact, location and task ID strings.
 * Instances come from the constructors, which order the two dates, or from XML child nodes, which
 * ReadXMLNodeData maps onto the properties after SetDefaults has reset the fields. XMLString
 * writes the same element names back, leaving out optional values equal to those defaults so a
 * reload restores them. Property setters raise PropertyChanged with a Property value naming what
 * changed, and CustomAreaConverter lets designers recreate instances through the parameterless
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using Zalvevik.Conversion;

namespace Zalvevik.PIM
{
	/// <summary>
	/// The TypeConverter attribute ties this class to CustomAreaConverter for design-time code
	/// generation.
	/// </summary>
	[TypeConverter(typeof(CustomAreaConverter)), DefaultProperty("BackColor"), DefaultEvent("PropertyChanged"), DesignTimeVisible(false), ToolboxItem(false), Description("Custom Area Description")]
	public class zalvevikCustomArea
	{
		/// <summary>
		/// Handlers receive the area and the Property member naming the changed value.
		/// </summary>
		public delegate void PropChangeHandler(zalvevikCustomArea item, zalvevikCustomArea.Property prop);
		public event PropChangeHandler  PropertyChanged = null;

		
		/// <summary>
		/// The constructors and SetDefaults write these fields directly, bypassing the setters, so
		/// those paths raise no PropertyChanged.
		/// </summary>
		private DateTime m_dtStart;
		private DateTime m_dtEnd;
		private string m_strContactID;
		private string m_strLocationID;
		private string m_strTaskID;
		private bool m_bDaily;
		private bool m_bDeadZone;
		private Color m_clrBackColor;
		private Color m_clrBackColorTo;
		private enumFillType m_enumFillType;

		/// <summary>
		/// class constructor
		/// </summary>
		public zalvevikCustomArea()
		{
			this.SetDefaults();
		}

		/// <summary>
		/// class constructor
		/// </summary>
		public zalvevikCustomArea(System.DateTime dtStart, System.DateTime dtEnd, System.Drawing.Color clrColor)
		{
			this.SetDefaults();
			// Dates given in reverse are swapped so Start never follows End; e.g. start 10:00, end
			// 09:00 yields Start 09:00, End 10:00. The XML path sets Start and End through the
			// properties with no such swap.
			if(dtEnd < dtStart)
			{
				m_dtStart = dtEnd;
				m_dtEnd = dtStart;
			}
			else
			{
				m_dtStart = dtStart;
				m_dtEnd = dtEnd;
			}
			
			m_clrBackColor = clrColor;
		}
		
		/// <summary>
		/// class constructor
		/// </summary>
		public zalvevikCustomArea(System.DateTime dtStart, System.DateTime dtEnd, System.Drawing.Color clrColor, bool bDeadZone)
		{
			this.SetDefaults();
			if(dtEnd < dtStart)
			{
				m_dtStart = dtEnd;
				m_dtEnd = dtStart;
			}
			else
			{
				m_dtStart = dtStart;
				m_dtEnd = dtEnd;
			}

			m_clrBackColor = clrColor;
			m_bDeadZone = bDeadZone;
		}

		/// <summary>
		/// Same ordering as the constructors above, but the back color keeps the Empty value from
		/// SetDefaults.
		/// </summary>
		public zalvevikCustomArea(System.DateTime dtStart, System.DateTime dtEnd, bool bDeadZone)
		{
			this.SetDefaults();

			if(dtEnd < dtStart)
			{
				m_dtStart = dtEnd;
				m_dtEnd = dtStart;
			}
			else
			{
				m_dtStart = dtStart;
				m_dtEnd = dtEnd;
			}

			m_bDeadZone = bDeadZone;
		}

		
		/// <summary>
		/// class constructor
		/// </summary>
		public zalvevikCustomArea(XmlNodeList xmlNodes)
		{
			int nCount, nIndex;
			string strName;
			string strValue;
			XmlNode node = null;
			
			// Defaults go first, so every element missing from the list keeps its default value.
			this.SetDefaults();
			nCount = xmlNodes.Count;
			for(nIndex = 0; nIndex < nCount; nIndex++)
			{
				node = xmlNodes[nIndex];
				// Names are upper-cased here, as in SetXMLValues, so ReadXMLNodeData can match its
				// upper-case keys.
				strName = node.Name.ToUpper();
				strValue = node.InnerText;
		
				ReadXMLNodeData(strName, strValue, node);
			}
		}

		#region SetXMLValues

		/// <summary>
		/// sets the xml values for this class
		/// </summary>
		/// <param name="xmlNodes"></param>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(true)]
		[Bindable(false)]
		public void SetXMLValues(XmlNodeList xmlNodes)
		{
			int nCount, nIndex;
			string strName;
			string strValue;
			XmlNode node = null;
			
			// Resetting first makes elements absent from the new list revert to defaults instead
			// of keeping earlier values. That reset goes through fields and raises no event, while
			// each element read afterwards goes through a setter and raises PropertyChanged when
			// it changes the value.
			this.SetDefaults();
			nCount = xmlNodes.Count;
			for(nIndex = 0; nIndex < nCount; nIndex++)
			{
				node = xmlNodes[nIndex];
				strName = node.Name.ToUpper();
				strValue = node.InnerText;
		
				ReadXMLNodeData(strName, strValue, node);
			}	
		}

		/// <summary>
		/// reads in individual note
		/// </summary>
		/// <param name="strName"></param>
		/// <param name="strValue"></param>
		/// <param name="xmlNode"></param>
		private void ReadXMLNodeData(string strName, string strValue, XmlNode xmlNode)
		{
			// Names are compared exactly, so callers must upper-case them. Unknown names are
			// ignored, and a name matches at most one test.
			if(strName == "BACKCOLOR")
				this.BackColor =  zalvevikConvert.StringToColor(strValue);

			if(strName == "BACKCOLORTO")
				this.BackColorTo =  zalvevikConvert.StringToColor(strValue);

			if(strName == "CONTACTID")
				this.ContactID =  strValue;

			// Convert.ToBoolean accepts only True or False, ignoring case and surrounding white
			// space, and throws FormatException otherwise; the bool.ToString text written by
			// XMLString reads back.
			if(strName == "DAILY")
				this.Daily =  Convert.ToBoolean(strValue);

			if(strName == "DEADZONE")
				this.DeadZone =  Convert.ToBoolean(strValue);

			// Dates are parsed from the element's child nodes rather than from its inner text.
			if(strName == "END")
				this.End =  zalvevikConvert.XMLToDate(xmlNode.ChildNodes);

			if(strName == "FILLTYPE")
				this.FillType =  zalvevikConvert.StringToFillType(strValue);

			if(strName == "LOCATIONID")
				this.LocationID =  strValue;

			if(strName == "START")
				this.Start =  zalvevikConvert.XMLToDate(xmlNode.ChildNodes);
			
			if(strName == "TASKID")
				this.TaskID =  strValue;		
		}

		#endregion

		/// <summary>
		/// raises the property changed event
		/// </summary>
		/// <param name="prop"></param>
		public virtual void OnPropertyChanged(Property prop)
		{
			// Virtual, so a derived class can intercept every change notification raised by the
			// setters.
			if (PropertyChanged != null) 
			{ 
				PropertyChanged(this, prop);
			}
		}

		/// <summary>
		/// sets the default values
		/// </summary>
		private void SetDefaults()
		{
			// Start and End each take the current time. The optional values set below are the
			// baseline XMLString compares against: their elements are omitted while the value
			// still equals the one set here.
			m_dtStart = DateTime.Now;
			m_dtEnd = DateTime.Now;
			m_clrBackColor = Color.Empty;
			m_clrBackColorTo = Color.White;
			m_bDeadZone = false;
			m_bDaily = false;
			m_enumFillType = enumFillType.S;
			m_strContactID = "";
			m_strLocationID = "";
			m_strTaskID = "";
		}

		#region Properties

		/// <summary>
		/// gets/sets the primary background color for the custom area
		/// </summary>
		[DefaultValue(typeof(Color), "Empty"), Category("Area"), Description("Determines the primary background color for the custom area.")]
		public Color BackColor
		{
			get{return m_clrBackColor;}
			// Each setter below raises PropertyChanged only when the new value differs; assigning
			// the same value is silent.
			set
			{	if(m_clrBackColor != value)
				{
					m_clrBackColor = value;
					this.OnPropertyChanged(Property.BackColor);
				}
			}
		}

		/// <summary>
		/// gets/sets the secondary background color for the custom area
		/// </summary>
		[DefaultValue(typeof(Color), "White"), Category("Area"), Description("Determines the secondary background color for the custom area.")]
		public Color BackColorTo
		{
			get{return m_clrBackColorTo;}
			set
			{	if(m_clrBackColorTo != value)
				{
					m_clrBackColorTo = value;
					this.OnPropertyChanged(Property.BackColorTo);
				}
			}
		}

		/// <summary>
		/// gets/sets the ContactID for the custom area
		/// </summary>
		[DefaultValue(""), Category("Area"), Description("Determines the ContactID for the custom area.")]
		public string ContactID
		{
			get{return m_strContactID;}
			set
			{	if(m_strContactID != value)
				{
					m_strContactID = value;
					this.OnPropertyChanged(Property.ContactID);
				}
			}
		}

		/// <summary>
		/// gets/sets whether the custom area occurs daily
		/// </summary>
		[DefaultValue(false), Category("Area"), Description("Determines whether the custom area occurs daily.")]
		public bool Daily
		{
			get{return m_bDaily;}
			set
			{	if(m_bDaily != value)
				{
					m_bDaily = value;
					this.OnPropertyChanged(Property.Daily);
				}
			}
		}

		/// <summary>
		/// gets/sets whether the custom area is a dead zone
		/// </summary>
		[DefaultValue(false), Category("Area"), Description("Determines whether the custom area is a dead zone.")]
		public bool DeadZone
		{
			get{return m_bDeadZone;}
			set
			{	if(m_bDeadZone != value)
				{
					m_bDeadZone = value;
					this.OnPropertyChanged(Property.DeadZone);
				}
			}
		}

		/// <summary>
		/// gets/sets the ending date for the custom area
		/// </summary>
		[Category("Area"), Description("Determines the ending date and time for the custom area.")]
		public DateTime End
		{
			get{return m_dtEnd;}
			set
			{	if(m_dtEnd != value)
				{
					m_dtEnd = value;
					this.OnPropertyChanged(Property.End);
				}
			}
		}

		/// <summary>
		/// gets/sets the fill style for the custom area
		/// </summary>
		[DefaultValue(enumFillType.S), Category("Area"), Description("Determines the fill style for the custom area.")]
		public enumFillType FillType
		{
			get{return m_enumFillType;}
			// Unlike the other setters, this one raises PropertyChanged on every assignment, even
			// when the value is unchanged.
			set
			{
				m_enumFillType = value;
				this.OnPropertyChanged(Property.FillType);
			}
		}

		/// <summary>
		/// gets/sets the LocationID for the custom area
		/// </summary>
		[DefaultValue(""), Category("Area"), Description("Determines the LocationID for the custom area.")]
		public string LocationID
		{
			get{return m_strLocationID;}
			set
			{	if(m_strLocationID != value)
				{
					m_strLocationID = value;
					this.OnPropertyChanged(Property.LocationID);
				}
			}
		}

		/// <summary>
		/// gets/sets the starting date for the custom area
		/// </summary>
		[Category("Area"), Description("Determines the starting date and time for the custom area.")]
		public DateTime Start
		{
			get{return m_dtStart;}
			set
			{	if(m_dtStart != value)
				{
					m_dtStart = value;
					this.OnPropertyChanged(Property.Start);
				}
			}
		}

		/// <summary>
		/// gets/sets the TaskID for the custom area
		/// </summary>
		[DefaultValue(""), Category("Area"), Description("Determines the TaskID for the custom area.")]
		public string TaskID
		{
			get{return m_strTaskID;}
			set
			{	if(m_strTaskID != value)
				{					
					m_strTaskID = value;
					this.OnPropertyChanged(Property.TaskID);
				}
			}
		}

		/// <summary>
		/// gets the XML format for the custom area
		/// </summary>
		[Category("XML"), Browsable(false), Localizable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Determines the XML based description of the class."), Bindable(false)]
		public string XMLString
		{
			get
			{
				// Start, End and BackColor are always written. The remaining elements appear only
				// when they differ from SetDefaults, and the reader restores the defaults for any
				// that are missing. Element names are mixed case because ReadXMLNodeData compares
				// upper-cased names.
				string strXML = "<CUSTOMAREA>";
				strXML += "<Start>" + zalvevikConvert.DateToXML(this.Start) + "</Start>\r\n";
				strXML += "<End>" + zalvevikConvert.DateToXML(this.End) + "</End>\r\n";
				strXML += "<BackColor>" + zalvevikConvert.ColorToString(this.BackColor) + "</BackColor>\r\n";
			
				if(this.BackColorTo != Color.White)
					strXML += "<BackColorTo>" + zalvevikConvert.ColorToString(this.BackColorTo) + "</BackColorTo>\r\n";

				if(this.ContactID.Length > 0)
					strXML += "<ContactID>" + System.Security.SecurityElement.Escape(this.ContactID) + "</ContactID>\r\n";

				if(this.Daily != false)
					strXML += "<Daily>" + this.Daily.ToString() + "</Daily>\r\n";

				if(this.DeadZone)
					strXML += "<DeadZone>" + this.DeadZone.ToString() + "</DeadZone>\r\n";

				if(this.FillType != enumFillType.S)
					strXML += "<FillType>" + this.FillType.ToString() + "</FillType>\r\n";

				if(this.LocationID.Length > 0)
					strXML += "<LocationID>" + System.Security.SecurityElement.Escape(this.LocationID) + "</LocationID>\r\n";
			
				if(this.TaskID.Length > 0)
					strXML += "<TaskID>" + System.Security.SecurityElement.Escape(this.TaskID) + "</TaskID>\r\n";

				strXML += "</CUSTOMAREA>\r\n";

				return strXML;
			}
			set
			{
			}
		}
		#endregion

		/// <summary>
		/// Names each property reported through PropertyChanged, one member for each setter that
		/// raises it.
		/// </summary>
		public enum Property : int
		{
			BackColor,
			BackColorTo,
			ContactID,
			Daily,
			DeadZone,
			End,
			FillType,
			LocationID,
			Start,
			TaskID
		}
	}
}
