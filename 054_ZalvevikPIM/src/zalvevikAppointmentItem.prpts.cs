using System;
using System.Drawing;
using System.ComponentModel;
using Zalvevik.Conversion;

namespace Zalvevik.PIM
{
	public partial class zalvevikAppointmentItem
	{
	#region Properties
		private DateTime                m_dtStart;
		private DateTime                m_dtEnd;
		private string                  m_strCargo;
		private string                  m_strEntryID;
		private string                  m_strLocation;
		private string                  m_strReminderSoundFile;
		private string                  m_strBody;
		private string                  m_strText;
		private string                  m_strContactID;
		private string                  m_strTaskID;
		private string                  m_strLocationID;
		private bool                    m_bIsRecurring;
		private bool                    m_bAllDayEvent;
		private bool                    m_bReminderSet;
		private bool                    m_bReminderSetEnd;
		private bool                    m_bReminderPlaySound;
		private bool                    m_bReadOnly;
		private bool                    m_bLocked;
		private bool                    m_bSelected;
		private bool                    m_bHorzLock;
		private int                     m_nImage1;
		private int                     m_nImage2;
		private int                     m_nImage3;
		private int                     m_nReminderMinBeforeStart;
		private int                     m_nStyle;
		private int                     m_nColumn;
		private int                     m_nData;
		private int                     m_nRecordID;
		private Color                   m_clrBackColor;
		private Color                   m_clrBackColorTo;
		private Color                   m_clrBorderColor;
		private Color                   m_clrForeColor;
		private Color                   m_clrTaskBarColor;
		private Font                    m_fntFont;
		private Font                    m_fntFont2;
		private TimeSpan                m_tsMinTime;
		private TimeSpan                m_tsMaxTime;
		private enumFillType            m_enumFillType;
		private enumBorderType          m_enumBorderType;
		private System.Drawing.Drawing2D.HatchStyle m_enumHatchStyle;
		private object                  m_objTag;
		private Rectangle               m_rcAppoint;

	/// <summary>Determines is a reminder or alarm will be associated with the start of an appointment.</summary>
	[Localizable(true), Description("Determines is a reminder or alarm will be associated with the start of an appointment."),
		Category("Appointments")]
	[Browsable(false)]
	[Bindable(false)]
		public virtual bool AlarmStart
		{
			// AlarmStart shares its field and event with ReminderSet.
			get { return m_bReminderSet; }
			set
			{
				if (m_bReminderSet != value) 
				{ 
					m_bReminderSet = value; 
					OnPropertyChanged(Property.ReminderSet);
				}
			}
		}//Close BOX property AlarmStart

	/// <summary>Determines is a reminder or alarm will be associated with the end of an appointment.</summary>
	[Localizable(true), Description("Determines is a reminder or alarm will be associated with the end of an appointment."), 
		Category("Appointments")]
	[Browsable(false)]
	[Bindable(false)]
		public virtual bool AlarmEnd
		{
			// AlarmEnd shares its field and event with ReminderSetEnd.
			get { return m_bReminderSetEnd; }
			set
			{
				if (m_bReminderSetEnd != value) 
				{ 
					m_bReminderSetEnd = value; 
					OnPropertyChanged(Property.ReminderSetEnd);
				}
			}
		}//Close BOX property AlarmEnd

	/// <summary>Determines whether the appointment is an all day event.</summary>
	[Category("Appointments"), DefaultValue(false), 
		Description("Determines whether the appointment is an all day event.")]
		public virtual bool AllDayEvent
		{
			get { return m_bAllDayEvent; }
			set
			{
				if (m_bAllDayEvent != value) 
				{ 
					m_bAllDayEvent = value; 
					OnPropertyChanged(Property.AllDayEvent);
				}
			}
		}//Close BOX property AllDayEvent

	/// <summary>Determines the background color of the appointment.</summary>
	[DefaultValue(typeof(Color), "Empty"), Category("Appointments"), 
		Description("Determines the background color of the appointment.")]
		public virtual Color BackColor
		{
			get { return m_clrBackColor; }
			set
			{
				if (m_clrBackColor != value)
				{
					m_clrBackColor = value;
					OnPropertyChanged(Property.BackColor);
				}
			}
		}//Close BOX property BackColor
	
	/// <summary>Determines the secondary background color of the appointment.</summary>
	[DefaultValue(typeof(Color), "Empty"), Category("Appointments"),
		Description("Determines the secondary background color of the appointment.")]
		public virtual Color BackColorTo
		{
			get { return m_clrBackColorTo; }
			set
			{
				if (m_clrBackColorTo != value)
				{
					m_clrBackColorTo = value;
					OnPropertyChanged(Property.BackColorTo);
				}
			}
		}//Close BOX property BackColorTo

	/// <summary>Determines the body of the appointment.</summary>
	[Category("Appointments"), Description("Determines the body of the appointment."),
		DefaultValue("")]
		public virtual string Body
		{
			get { return m_strBody; }
			set
			{
				if (m_strBody != value)
				{
					m_strBody = value;
					OnPropertyChanged(Property.Body);
				}
			}
		}//Close BOX property Body
			
	/// <summary>Determines the border color of the appointment.</summary>
	[DefaultValue(typeof(Color), "Empty"), Category("Appointments"),
		Description("Determines the border color of the appointment.")]
		public virtual Color BorderColor
		{
			get { return m_clrBorderColor; }
			set
			{
				if (m_clrBorderColor != value)
				{
					m_clrBorderColor = value;
					OnPropertyChanged(Property.BorderColor);
				}
			}
		}//Close BOX property BorderColor

	/// <summary>Determines the border type for the appointment.</summary>
	[DefaultValue(enumBorderType.zalvevikSunken3D), Description("Determines the border type for the appointment."),
		Category("Appointments")]
		public virtual enumBorderType BorderType
		{
			get { return m_enumBorderType; }
			set
			{
				// The zalvevikBorderDefault value is never stored; it is mapped to zalvevikSunken3D.
				// In that case the event fires even when the stored value does not change.
				if (value == enumBorderType.zalvevikBorderDefault) 
				{ 
					m_enumBorderType = enumBorderType.zalvevikSunken3D;
					OnPropertyChanged(Property.BorderType);
				}
				else if (m_enumBorderType != value)
				{
					m_enumBorderType = value;
					OnPropertyChanged(Property.BorderType);
				}	
			}
		}//Close BOX property BorderType

	/// <summary>Determines the generic text data for the appointment.</summary>
	[DefaultValue(""), Category("Appointments"), 
		Description("Determines the generic text data for the appointment.")]
		public virtual string Cargo
		{
			get { return m_strCargo; }
			set
			{
				if (m_strCargo != value) 
				{ 
					m_strCargo = value; 
					OnPropertyChanged(Property.Cargo);
				}
			}
		}//Close BOX property Cargo

	/// <summary>Column number for the appointment</summary>
	[Localizable(true), EditorBrowsable(EditorBrowsableState.Never),
	Browsable(false), Bindable(false), 
	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Column
		{
			// Column, HorzLock and RectApp raise no PropertyChanged when set.
			get { return m_nColumn; }
			set { m_nColumn = value;}
		}//Close BOX property Column

	/// <summary>Determines the contact ID of the appointment.</summary>
	[DefaultValue(""), Category("Appointments"), 
		Description("Determines the contact ID of the appointment.")]
		public virtual string ContactID
		{
			get { return m_strContactID; }
			set
			{
				if (m_strContactID != value) 
				{ 
					m_strContactID = value; 
					OnPropertyChanged(Property.ContactID);
				}
			}
		}//Close BOX property ContactID

	/// <summary>Determines the generic numeric data for the appointment.</summary>
	[DefaultValue(0), Category("Appointments"), 
		Description("Determines the generic numeric data for the appointment.")]
		public virtual int Data
		{
			get { return m_nData; }
			set 
			{
				if (m_nData != value) 
				{ 
					m_nData = value; 
					OnPropertyChanged(Property.Data);
				}
			}
		}//Close BOX property Data

	/// <summary>Determines the ending time of the appointment.</summary>
	[Description("Determines the ending time of the appointment."),
		Category("Appointments")]
		public virtual DateTime End
		{
			get { return m_dtEnd; }
			set
			{
				if (m_dtEnd != value) 
				{ 
					// The new End may at once be moved by SetMinMaxTimes, so handlers see the
					// adjusted value rather than the one assigned.
					m_dtEnd = value; 
					SetMinMaxTimes();
					OnPropertyChanged(Property.End);
				}
			}
		}//Close BOX property End

	/// <summary>Determines the unique ID of the appointment.</summary>
	[DefaultValue(""), Category("Appointments"), 
		Description("Determines the unique ID of the appointment.")]
		public virtual string EntryID
		{
			get { return m_strEntryID; }
			set
			{
				if (m_strEntryID != value) 
				{ 
					m_strEntryID = value; 
					OnPropertyChanged(Property.EntryID);
				}
			}
		}//Close BOX property EntryID

	/// <summary>Determines the fill type for the appointment.</summary>
	[Category("Appointments"), DefaultValue(enumFillType.zalvevikFillDefault), 
		Description("Determines the fill type for the appointment.")]
		public virtual enumFillType FillType
		{
			get { return m_enumFillType; }
			set
			{
				// The event fires on every assignment, including one that changes nothing.
				if (m_enumFillType != value) 
				{
					m_enumFillType = value; 
				}
				OnPropertyChanged(Property.FillType);
			}
		}//Close BOX property FillType

	/// <summary>Determines the default font for the text in the appointment.</summary>
	[Category("Appointments"), 
		Description("Determines the default font for the text in the appointment.")]
		public virtual Font Font
		{
			get { return m_fntFont; }
			set 
			{
				// Font does not overload ==, so this compares references. A distinct but equal
				// Font still counts as a change and raises the event.
				if (m_fntFont != value) 
				{ 
					m_fntFont = value; 
					OnPropertyChanged(Property.Font);
				}
			}
		}//Close BOX property Font

	/// <summary>Determines the secondary font for the text in the appointment.</summary>
	[Category("Appointments"), 
		Description("Determines the secondary font for the text in the appointment.")]
		public virtual Font Font2
		{
			get { return m_fntFont2; }
			set 
			{
				if (m_fntFont2 != value) 
				{ 
					m_fntFont2 = value; 
					OnPropertyChanged(Property.Font2);
				}
			}
		}//Close BOX property Font2

	/// <summary>Determines the text color of the appointment.</summary>
	[DefaultValue(typeof(Color), "Empty"), Category("Appointments"),
		Description("Determines the text color of the appointment.")]
		public virtual Color ForeColor
		{
			get { return m_clrForeColor; }
			set
			{
				if (m_clrForeColor != value)
				{
					m_clrForeColor = value;
					OnPropertyChanged(Property.ForeColor);
				}
			}
		}//Close BOX property ForeColor

	/// <summary>Determines the type of hatch style or fill for the appointment.</summary>
	[DefaultValue(System.Drawing.Drawing2D.HatchStyle.Cross), Category("Appointments"), 
		Description("Determines the hatch style or fill pattern for the appointment.")]
		public virtual System.Drawing.Drawing2D.HatchStyle HatchStyle
		{
			get { return m_enumHatchStyle; }
			set
			{
				// There is no change check; every assignment raises the event.
				m_enumHatchStyle = value; 
				OnPropertyChanged(Property.HatchStyle);
			}
		}//Close BOX property HatchStyle

	/// <summary>Determines whether the appointment is locked horizontally.</summary>
	[Localizable(true), EditorBrowsable(EditorBrowsableState.Never),
	Browsable(false), Bindable(false), 
	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HorzLock
		{
			get { return m_bHorzLock; }
			set { m_bHorzLock = value; }
		}//Close BOX property HorzLock
		
	/// <summary>Image index for an image associated with the appointment.</summary>
	[Category("Appointments"), DefaultValue(-1), 
		Description("Image index for an image associated with the appointment.")]
		public virtual int Image1
		{
			get { return m_nImage1; }
			set
			{
				if (m_nImage1 != value) 
				{ 
					m_nImage1 = value; 
					// Image1, Image2 and Image3 all report Property.Image, so a handler cannot
					// tell which index changed.
					OnPropertyChanged(Property.Image);
				}
			}
		}//Close BOX property Image1

	/// <summary>Image index for an image associated with the appointment.</summary>
	[Category("Appointments"), DefaultValue(-1), 
		Description("Image index for an image associated with the appointment.")]
		public virtual int Image2
		{
			get { return m_nImage2; }
			set
			{
				if (m_nImage2 != value) 
				{ 
					m_nImage2 = value; 
					OnPropertyChanged(Property.Image);
				}
			}
		}//Close BOX property Image2

	/// <summary>Image index for an image associated with the appointment.</summary>
	[Category("Appointments"), DefaultValue(-1), 
		Description("Image index for an image associated with the appointment.")]
		public virtual int Image3
		{
			get { return m_nImage3; }
			set
			{
				if (m_nImage3 != value) 
				{ 
					m_nImage3 = value; 
					OnPropertyChanged(Property.Image);
				}
			}
		}//Close BOX property Image3

	/// <summary>Determines the secondary font for the text in the appointment.</summary>
	[Category("Appointments"), 
		Description("Determines the secondary font for the text in the appointment.")]
		public virtual Font InfoFont
		{
			// InfoFont and SubTextFont are aliases for Font2 and raise Property.Font2.
			get { return Font2; }
			set { Font2 = value; }
		}//Close BOX property InfoFont
		
	/// <summary>Determines the maximum amount of time for an appointment.</summary>
	[Description("Determines the maximum amount of time for an appointment."),
		Category("Appointments")]
		public virtual TimeSpan MaxTime
		{
			get { return m_tsMaxTime; }
			set
			{
				if (m_tsMaxTime != value) 
				{ 
					// Setting a limit can move End at once through SetMinMaxTimes. Only MaxTime is
					// reported in that case, not End.
					m_tsMaxTime = value; 
					SetMinMaxTimes();
					OnPropertyChanged(Property.MaxTime);
				}
			}
		}//Close BOX property MaxTime

	/// <summary>Determines the minimum amount of time for an appointment.</summary>
	[Description("Determines the minimum amount of time for an appointment."),
		Category("Appointments")]
		public virtual TimeSpan MinTime
		{
			get { return m_tsMinTime; }
			set
			{
				if (m_tsMinTime != value) 
				{ 
					// The minimum takes effect only while it is below MaxTime. It is not applied
					// while MaxTime is still zero.
					m_tsMinTime = value; 
					SetMinMaxTimes();
					OnPropertyChanged(Property.MinTime);
				}
			}
		}//Close BOX property MinTime

	/// <summary>Determines whether this appointment is a recurring appointment.</summary>
	[Category("Appointments"), Description("Determines whether this appointment is a recurring appointment."),
		DefaultValue(false)]
		public virtual bool IsRecurring
		{
			get { return m_bIsRecurring; }
			set
			{
				if (value != m_bIsRecurring) 
				{ 
					m_bIsRecurring = value; 
					OnPropertyChanged(Property.IsRecurring);
				}
			}
		}//Close BOX property IsRecurring

	/// <summary>Determines the location of an appointment.</summary>
	[Description("Determines the location of an appointment."),
		Category("Appointments"), DefaultValue("")]
		public virtual string Location
		{
			get { return m_strLocation; }
			set
			{
				if (m_strLocation != value) 
				{ 
					m_strLocation = value; 
					OnPropertyChanged(Property.Location);
				}
			}
		}//Close BOX property Location

	/// <summary>Determines the location ID of an appointment.</summary>
	[Category("Appointments"), DefaultValue(""), 
		Description("Determines the location ID of an appointment.")]
		public virtual string LocationID
		{
			get { return m_strLocationID; }
			set
			{
				if (m_strLocationID != value) 
				{ 
					m_strLocationID = value; 
					OnPropertyChanged(Property.LocationID);
				}
			}
		}//Close BOX property LocationID

	/// <summary>Determines if an appointment can be moved with the mouse.</summary>
	[DefaultValue(false), Category("Appointments"), 
		Description("Determines if an appointment can be moved with the mouse.")]
		public virtual bool Locked
		{
			get { return m_bLocked; }
			set
			{
				if (m_bLocked != value) 
				{ 
					m_bLocked = value; 
					OnPropertyChanged(Property.Locked);
				}
			}
		}//Close BOX property Locked

	/// <summary>Determines if an appointment is read only.</summary>
	[Category("Appointments"), DefaultValue(false), 
		Description("Determines if an appointment is read only.")]
		public virtual bool ReadOnly
		{
			get { return m_bReadOnly; }
			set
			{
				if (m_bReadOnly != value) 
				{ 
					m_bReadOnly = value; 
					OnPropertyChanged(Property.ReadOnly);
				}
			}
		}//Close BOX property ReadOnly

	/// <summary>Determines the record ID for the appointment.</summary>
	[Description("Determines the record ID for the appointment."),
		Category("Appointments"), DefaultValue(0)]
		public virtual int RecordID
		{
			get { return m_nRecordID; }
			set
			{
				if (m_nRecordID != value) 
				{
					m_nRecordID = value; 
					OnPropertyChanged(Property.RecordID);
				}
			}
		}//Close BOX property RecordID

	/// <summary>Determines the display rectangle of the appoint.</summary>
	[Localizable(true), EditorBrowsable(EditorBrowsableState.Never),
	Browsable(false), Bindable(false), 
	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle RectApp
		{
			get { return m_rcAppoint; }
			set { m_rcAppoint = value; }
		}//Close BOX property RectApp

	/// <summary>Determines amount of minutes before an appointment to fire alarm.</summary>
	[Description("Determines amount of minutes before an appointment to fire alarm."),
		Category("Appointments"), DefaultValue(0)]
		public virtual int ReminderMinutesBeforeStart
		{
			get { return m_nReminderMinBeforeStart; }
			set
			{
				if (m_nReminderMinBeforeStart != value) 
				{ 
					m_nReminderMinBeforeStart = value; 
					OnPropertyChanged(Property.ReminderMinutesBeforeStart);
				}
			}
		}//Close BOX property ReminderMinutesBeforeStart

	/// <summary>Determines if sound should be played when the appointment is active.</summary>
	[DefaultValue(false), Category("Appointments"), 
		Description("Determines if sound should be played when the appointment is active.")]
		public virtual bool ReminderPlaySound
		{
			get { return m_bReminderPlaySound; }
			set
			{
				if (m_bReminderPlaySound != value) 
				{ 
					m_bReminderPlaySound = value; 
					OnPropertyChanged(Property.ReminderPlaySound);
				}
			}
		}//Close BOX property ReminderPlaySound

	/// <summary>Determines is a reminder or alarm will be associated with the start of an appointment.</summary>
	[Category("Appointments"), DefaultValue(false), 
		Description("Determines is a reminder or alarm will be associated with the start of an appointment.")]
		public virtual bool ReminderSet
		{
			get { return m_bReminderSet; }
			set
			{
				if (m_bReminderSet != value) 
				{ 
					m_bReminderSet = value; 
					OnPropertyChanged(Property.ReminderSet);
				}
			}
		}//Close BOX property ReminderSet

	/// <summary>Determines is a reminder or alarm will be associated with the end of an appointment.</summary>
	[Category("Appointments"), DefaultValue(false), 
		Description("Determines is a reminder or alarm will be associated with the end of an appointment.")]
		public virtual bool ReminderSetEnd
		{
			get { return m_bReminderSetEnd; }
			set
			{
				if (m_bReminderSetEnd != value) 
				{ 
					m_bReminderSetEnd = value; 
					OnPropertyChanged(Property.ReminderSetEnd);
				}
			}
		}//Close BOX property ReminderSetEnd

	/// <summary>Determines the sound file to be used as an alarm for the appointment.</summary>
	[DefaultValue(""), Category("Appointments"), 
		Description("Determines the sound file to be used as an alarm for the appointment.")]
		public virtual string ReminderSoundFile
		{
			get { return m_strReminderSoundFile; }
			set
			{
				if (m_strReminderSoundFile != value) 
				{ 
					m_strReminderSoundFile = value; 
					OnPropertyChanged(Property.ReminderSoundFile);
				}
			}
		}//Close BOX property ReminderSoundFile

	/// <summary>Determines the selected status of an appointment.</summary>
	[Category("Appointments"), 
		Description("Determines the selected status of an appointment."),
		Localizable(true), EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false), Bindable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Selected
		{
			get { return m_bSelected; }
			set 
			{
				if (m_bSelected != value) 
				{ 
					m_bSelected = value; 
					OnPropertyChanged(Property.Selected);
				}
			}
		}//Close BOX property Selected
		
	/// <summary>Determines the starting time of the appointment.</summary>
	[Description("Determines the starting time of the appointment."),
		Category("Appointments")]
		public virtual  DateTime Start
		{
			get { return m_dtStart; }
			set
			{
				if (m_dtStart != value)	
				{ 
					// Changing Start can move End through SetMinMaxTimes, but only Property.Start
					// is raised.
					m_dtStart = value; 
					SetMinMaxTimes();
					OnPropertyChanged(Property.Start);
				}
			}
		}//Close BOX property Start

	/// <summary>Determines the style object for the appointment.</summary>
	[Category("Appointments"), 
		Description("Determines the style object for the appointment."),
		DefaultValue(-1)]
		public virtual int Style
		{
			get { return m_nStyle; }
			set
			{
				// There is no change check; every assignment raises the event.
				m_nStyle = value;
				OnPropertyChanged(Property.Style);
			}
		}//Close BOX property Style

	/// <summary>Determines the main text or subject of the appointment.</summary>
	[Category("Appointments"), Description("Determines the main text or subject of the appointment."),
	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
	Localizable(true), EditorBrowsable(EditorBrowsableState.Never), 
	Browsable(false), Bindable(false)]
		public virtual string Subject
		{
			// Subject is an alias for Text, so both names read and write the same field.
			get { return Text; }
			set { Text = value; }
		}//Close BOX property Subject

	/// <summary>Determines the secondary font for the text in the appointment.</summary>
	[Category("Appointments"), 
		Description("Determines the secondary font for the text in the appointment."),
		Localizable(true), Browsable(false), Bindable(false)]
		public virtual Font SubTextFont
		{
			get { return Font2; }
			set { Font2 = value; }
		}//Close BOX property SubTextFont

	/// <summary>Determines the object that contains data about the appointment.</summary>
	[Category("Appointments"), DefaultValue(null), 
		Description("Determines the object that contains data about the appointment."),
		Localizable(false), TypeConverter(typeof(StringConverter)), Bindable(true)]
		public virtual object Tag
		{
			get { return m_objTag; }
			set
			{
				// Compares object references, so a newly boxed value type always counts as a
				// change.
				if (m_objTag != value)
				{
					m_objTag = value;
					OnPropertyChanged(Property.Tag);
				}
			}
		}//Close BOX property Tag
			
	/// <summary>Determines the task bar color of the appointment.</summary>
	[DefaultValue(typeof(Color), "Empty"), Category("Appointments"), 
		Description("Determines the task bar color of the appointment.")]
		public virtual Color TaskBarColor
		{
			get { return m_clrTaskBarColor; }
			set
			{
				if (m_clrTaskBarColor != value)
				{
					m_clrTaskBarColor = value;
					OnPropertyChanged(Property.TaskBarColor);
				}
			}
		}//Close BOX property TaskBarColor

	/// <summary>Determines the main task ID of the appointment.</summary>
	[Category("Appointments"), DefaultValue(""), 
		Description("Determines the main task ID of the appointment.")]
		public virtual string TaskID
		{
			get { return m_strTaskID; }
			set
			{
				if (m_strTaskID != value)
				{
					m_strTaskID = value;
					OnPropertyChanged(Property.TaskID);
				}
			}
		}//Close BOX property TaskID
			
	/// <summary>Determines the main text or subject of the appointment.</summary>
	[Category("Appointments"), Description("Determines the main text or subject of the appointment."),
		DefaultValue("")]
		public virtual string Text
		{
			get { return m_strText; }
			set
			{
				if (m_strText != value)
				{
					// Text raises Subject and then Text, so handlers keyed to either name see the
					// change.
					m_strText = value;
					OnPropertyChanged(Property.Subject);
					OnPropertyChanged(Property.Text);
				}
			}
		}//Close BOX property Text

	/// <summary>Determines the appointment info based on VCalendar formatted text.</summary>
	[Category("Appointments"), 
		Description("Determines the appointment info based on VCalendar formatted text."),
		Localizable(true), Browsable(false), Bindable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string VCalendar
		{
			get
			{
				string strRet;
				strRet = "BEGIN:VCALENDAR\r\n";
				strRet += "PRODID://ZALVEVIK Technologies Inc.//zalvevikAppointmentItem\r\n";
				strRet += "VERSION:2.0\r\n";
				strRet += "METHOD:PUBLISH\r\n";
				strRet += "BEGIN:VEVENT\r\n";
				// Start and End are always written. Location, UID, DESCRIPTION and SUMMARY lines
				// are left out when empty, and the parser then reads them back as empty strings.
				strRet += "DTSTART:" + VCalendarDate(Start) + "\r\n";
				strRet += "DTEND:" + VCalendarDate(End) + "\r\n";
				if (Location.Length > 0) { strRet += "LOCATION:" + Location + "\r\n"; }
				if (EntryID.Length > 0) { strRet += "UID:" + EntryID + "\r\n"; }
				if (Text.Length > 0) { strRet += "DESCRIPTION:" + Text + "\r\n"; }
				if (Body.Length > 0) { strRet += "SUMMARY:" + Body + "\r\n"; }
				strRet += "END:VEVENT\r\n";
				strRet += "END:VCALENDAR\r\n";
				return strRet;
			}
			set
			{
				string strString = value;
				// Unlike the text constructor, this assigns through the setters, so every changed
				// field raises its event and the limits are reapplied. Start is set before End, so
				// it is first checked against the old End; the parsed End then overwrites any
				// adjustment and is checked again.
				if (strString.IndexOf("BEGIN:VCALENDAR") >= 0 &&
					strString.IndexOf("END:VCALENDAR") > 0 &&
					strString.IndexOf("BEGIN:VEVENT") >= 0 &&
					strString.IndexOf("END:VEVENT") >= 0)
				{
					Start = ReadVCalDate(strString, "DTSTART");
					End = ReadVCalDate(strString, "DTEND");
					Text = ReadVCalProperty(strString, "DESCRIPTION");
					Location = ReadVCalProperty(strString, "LOCATION");
					EntryID = ReadVCalProperty(strString, "UID");
					Body = ReadVCalProperty(strString, "SUMMARY");	
				}
			}
		}//Close BOX property VCalendar

	/// <summary>Determines the XML based description of the class.</summary>
	[Category("XML"), Description("Determines the XML based description of the class."),
	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
	Localizable(true), Browsable(false), Bindable(false)]
		public string XMLString
		{
			get
			{
				string strTemp;
				strTemp = "";
				strTemp += "<APPOINTMENT>\r\n";
				strTemp += XMLProperties();
				strTemp += "</APPOINTMENT>\r\n";
				return strTemp;
			}
			set
			{
			}
		}//Close BOX property XMLString
		
	/// <summary>Determines the XML based description of the properties.</summary>
	[Localizable(true), Description("Determines the XML based description of the properties."),
	Browsable(false), Bindable(false), 
	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string XMLProperties()
		{
			string strRet;
			strRet = "";

			// Only values that differ from SetDefaults are written, except Start and End, which
			// are always present. The XML constructor restores the omitted values from its
			// defaults.
			strRet += "<Start>" + zalvevikConvert.DateToXML(Start) + "</Start>\r\n";
			strRet += "<End>" + zalvevikConvert.DateToXML(End) + "</End>\r\n";
			if (AllDayEvent) { strRet += "<AllDayEvent>" + AllDayEvent.ToString() + "</AllDayEvent>\r\n"; }
			if (BackColor != Color.Empty) { strRet += "<BackColor>" + zalvevikConvert.ColorToString(BackColor) + "</BackColor>\r\n"; }
			if (BackColorTo != Color.Empty) { strRet += "<BackColorTo>" + zalvevikConvert.ColorToString(BackColorTo) + "</BackColorTo>\r\n"; }
			if (Body.Length > 0) { strRet += "<Body>" + System.Security.SecurityElement.Escape(Body) + "</Body>\r\n"; }
			if (BorderColor != Color.Empty) { strRet += "<BorderColor>" + zalvevikConvert.ColorToString(BorderColor) + "</BorderColor>\r\n"; }
			// A border type of zalvevikSunken3D is treated as the default and is left out.
			if (BorderType != enumBorderType.zalvevikSunken3D) { strRet += "<BorderType>" + BorderType.ToString() + "</BorderType>\r\n"; }
			if (Cargo.Length > 0) { strRet += "<Cargo>" + System.Security.SecurityElement.Escape(Cargo) + "</Cargo>\r\n"; }
			if (ContactID.Length > 0) { strRet += "<ContactID>" + System.Security.SecurityElement.Escape(ContactID) + "</ContactID>\r\n"; }
			if (Data != 0) { strRet += "<Data>" + Data.ToString() + "</Data>\r\n"; }
			if (EntryID.Length > 0) { strRet += "<EntryID>" + System.Security.SecurityElement.Escape(EntryID) + "</EntryID>\r\n"; }
			if (FillType != enumFillType.zalvevikFillDefault) { strRet += "<FillType>" + FillType.ToString() + "</FillType>\r\n"; }
			if (Font != null) { strRet += "<Font>" + zalvevikConvert.FontToString(Font) + "</Font>\r\n"; }
			if (Font2 != null) { strRet += "<Font2>" + zalvevikConvert.FontToString(Font2) + "</Font2>\r\n"; }
			if (ForeColor != Color.Empty) { strRet += "<ForeColor>" + zalvevikConvert.ColorToString(ForeColor) + "</ForeColor>\r\n"; }
			if (HatchStyle != System.Drawing.Drawing2D.HatchStyle.Cross) { strRet += "<HatchStyle>" + HatchStyle.ToString() + "</HatchStyle>\r\n"; }
			if (Image1 != -1) { strRet += "<Image1>" + Image1.ToString() + "</Image1>\r\n"; }
			if (Image2 != -1) { strRet += "<Image2>" + Image2.ToString() + "</Image2>\r\n"; }
			if (Image3 != -1) { strRet += "<Image3>" + Image3.ToString() + "</Image3>\r\n"; }
			if (IsRecurring) { strRet += "<IsRecurring>" + IsRecurring.ToString() + "</IsRecurring>\r\n"; }
			if (Location.Length > 0) { strRet += "<Location>" + System.Security.SecurityElement.Escape(Location) + "</Location>\r\n"; }
			if (LocationID.Length > 0) { strRet += "<LocationID>" + System.Security.SecurityElement.Escape(LocationID) + "</LocationID>\r\n"; }
			if (Locked) { strRet += "<Locked>" + Locked.ToString() + "</Locked>\r\n"; }
			// A zero limit is omitted. The reader then keeps zero, which disables that limit.
			if (MaxTime.TotalSeconds > 0) { strRet += "<MaxTime>" + MaxTime.ToString() + "</MaxTime>\r\n"; }
			if (MinTime.TotalSeconds > 0) { strRet += "<MinTime>" + MinTime.ToString() + "</MinTime>\r\n"; }
			if (ReadOnly) { strRet += "<ReadOnly>" + ReadOnly.ToString() + "</ReadOnly>\r\n"; }
			if (RecordID != 0) { strRet += "<RecordID>" + RecordID.ToString() + "</RecordID>\r\n"; }
			if (ReminderMinutesBeforeStart != 0) { strRet += "<ReminderMinutesBeforeStart>" + ReminderMinutesBeforeStart.ToString() + "</ReminderMinutesBeforeStart>\r\n"; }
			if (ReminderPlaySound) { strRet += "<ReminderPlaySound>" + ReminderPlaySound.ToString() + "</ReminderPlaySound>\r\n"; }
			if (ReminderSet) { strRet += "<ReminderSet>" + ReminderSet.ToString() + "</ReminderSet>\r\n"; }
			if (ReminderSetEnd) { strRet += "<ReminderSetEnd>" + ReminderSetEnd.ToString() + "</ReminderSetEnd>\r\n"; }
			if (ReminderSoundFile.Length > 0) { strRet += "<ReminderSoundFile>" + System.Security.SecurityElement.Escape(ReminderSoundFile) + "</ReminderSoundFile>\r\n"; }
			if (Style != -1) { strRet += "<Style>" + Style.ToString() + "</Style>\r\n"; }
			if (TaskBarColor != Color.Empty) { strRet += "<TaskBarColor>" + zalvevikConvert.ColorToString(TaskBarColor) + "</TaskBarColor>\r\n"; }
			if (TaskID.Length > 0) { strRet += "<TaskID>" + System.Security.SecurityElement.Escape(TaskID) + "</TaskID>\r\n"; }
			if (Text.Length > 0) { strRet += "<Text>" + System.Security.SecurityElement.Escape(Text) + "</Text>\r\n"; }

			return strRet;
		}//Close BOX method XMLProperties
		
		/// <summary>Sets fonts back to their default values.</summary>
		public void ResetFonts()
		{
			// Clears each font only when it is set, so an event fires only for a font that was
			// actually cleared.
			if (m_fntFont != null) 
			{ 
				m_fntFont = null;
				OnPropertyChanged(Property.Font);
			}
			if (m_fntFont2 != null) 
			{ 
				m_fntFont2 = null; 
				OnPropertyChanged(Property.Font2);
			}
		}//Close BOX method ResetFonts
		#endregion
	}//Close BOX class zalvevikAppointmentItem
}//Close BOX namespace Zalvevik.PIM
