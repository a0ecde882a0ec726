using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using Zalvevik.Conversion;

namespace Zalvevik.PIM
{
	///<summary>zalvevikAppointmentItem object. Contains all data for the appointment.</summary>
	[DefaultEvent("PropertyChanged"),
		DefaultProperty("Title"),
		Description("Appointment Item Description"),
		DesignTimeVisible(false), ToolboxItem(false),
		TypeConverter(typeof(AppointmentItemConverter))]
	public partial class zalvevikAppointmentItem : ICloneable
	{
	#region Events
		/// <summary>Enumeration of possible properties that could be changed for an appointment.</summary>
		public enum Property { AllDayEvent, BackColor, BackColorTo, Body, BorderColor, BorderType, 
			Cargo, ContactID, Data, End, EntryID, FillType, Font, Font2, ForeColor, HatchStyle, 
			Image, IsRecurring, Location, LocationID, Locked, MaxTime, MinTime, ReadOnly, RecordID, 
			ReminderMinutesBeforeStart, ReminderPlaySound, ReminderSet, ReminderSetEnd, ReminderSoundFile, 
			Selected, Start, Subject, Style, Tag, TaskBarColor, TaskID, Text }
		/// <summary>Delegate to notify when a property of an appointment changes.</summary>
		public delegate void PropChangeHandler(zalvevikAppointmentItem item, Property prop);
		/// <summary>Event triggered when a property of an appointment changes.</summary>
		public event PropChangeHandler PropertyChanged;
	#endregion
	#region Constructors
		/// <summary>Default constructor.</summary>
		public zalvevikAppointmentItem()
		{
			SetDefaults();
			CreateEntryID();
		}

		/// <summary>Constructor for an appointment with starting and ending times.</summary>
		///<param name="dtStart">Starting date/time of the appointment.</param>
		///<param name="dtEnd">Ending date/time of the appointment.</param>
		public zalvevikAppointmentItem(DateTime dtStart, DateTime dtEnd)
		{
			SetDefaults();
			CreateEntryID();
			// Reversed times are swapped rather than rejected, so Start is never after End on
			// return.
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
			// Runs after the times are set, but MinTime and MaxTime are still zero from
			// SetDefaults here, so no adjustment can happen yet.
			SetMinMaxTimes();
		}

		/// <summary>Constructor for an appointment with starting and ending times, plus text display.</summary>
		///<param name="dtStart">Starting date/time of the appointment.</param>
		///<param name="dtEnd">Ending date/time of the appointment.</param>
		///<param name="strText">Text to be displayed for the appointment item.</param>
		public zalvevikAppointmentItem(DateTime dtStart, DateTime dtEnd, string strText)
		{
			SetDefaults();
			CreateEntryID();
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
			m_strText = strText;
			SetMinMaxTimes();
		}

		/// <summary>Constructor for an appointment with starting and ending times, text display, and entry ID.</summary>
		///<param name="dtStart">Starting date/time of the appointment.</param>
		///<param name="dtEnd">Ending date/time of the appointment.</param>
		///<param name="strText">Text to be displayed for the appointment item.</param>
		///<param name="strEntryID">Unique identifier for an appointment item.</param>
		public zalvevikAppointmentItem(DateTime dtStart, DateTime dtEnd, string strText, string strEntryID)
		{
			SetDefaults();
			// EntryID comes from the caller, so CreateEntryID is skipped. An empty or duplicate
			// value is stored as given.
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
			m_strText = strText;
			m_strEntryID = strEntryID;
			SetMinMaxTimes();
		}

		/// <summary>Copy of another appointment.</summary>
		///<param name="objAppoint">zalvevikAppointmentItem to be copied is the parameter.</param>
		public zalvevikAppointmentItem(zalvevikAppointmentItem objAppoint)
		{
			// Copies fields directly, so no events fire. Selected is not copied and stays false.
			// Font, Font2 and Tag are shared references, not duplicates.
			SetDefaults();
			m_dtStart = objAppoint.Start;
			m_dtEnd = objAppoint.End;
			m_strBody = objAppoint.Body;
			m_strText = objAppoint.Subject;
			m_strLocation = objAppoint.Location;
			// The source EntryID is kept, so the copy and the original carry the same ID.
			m_strEntryID = objAppoint.EntryID;
			m_strReminderSoundFile = objAppoint.ReminderSoundFile;
			m_strContactID = objAppoint.ContactID;
			m_strLocationID = objAppoint.LocationID;
			m_strTaskID = objAppoint.TaskID;
			m_strCargo = objAppoint.Cargo;
			m_bIsRecurring = objAppoint.IsRecurring;
			m_bAllDayEvent = objAppoint.AllDayEvent;
			m_bReminderSet = objAppoint.ReminderSet;
			m_bReminderSetEnd = objAppoint.ReminderSetEnd;
			m_bReminderPlaySound = objAppoint.ReminderPlaySound;
			m_bReadOnly = objAppoint.ReadOnly;
			m_bLocked = objAppoint.Locked;
			m_bHorzLock = objAppoint.HorzLock;
			m_nData = objAppoint.Data;
			m_nImage1 = objAppoint.Image1;
			m_nImage2 = objAppoint.Image2;
			m_nImage3 = objAppoint.Image3;
			m_nStyle = objAppoint.Style;
			m_nColumn = objAppoint.Column;
			m_tsMaxTime = objAppoint.MaxTime;
			m_tsMinTime = objAppoint.MinTime;
			m_nRecordID = objAppoint.RecordID;
			m_clrBackColor = objAppoint.BackColor;
			m_clrBackColorTo = objAppoint.BackColorTo;
			m_clrForeColor = objAppoint.ForeColor;
			m_clrBorderColor = objAppoint.BorderColor;
			m_clrTaskBarColor = objAppoint.TaskBarColor;
			m_enumFillType = objAppoint.FillType;
			m_enumBorderType = objAppoint.BorderType;
			m_enumHatchStyle = objAppoint.HatchStyle;
			m_fntFont = objAppoint.Font;
			m_fntFont2 = objAppoint.Font2;
			m_objTag = objAppoint.Tag;
			m_rcAppoint = objAppoint.RectApp;
			m_nReminderMinBeforeStart = objAppoint.ReminderMinutesBeforeStart;
			SetMinMaxTimes();
		}

		/// <summary>Constructor based on valid VCalendar formatted text.</summary>
		///<param name="strVCalendar">String parameter containing valid VCalendar information.</param>
		public zalvevikAppointmentItem(string strVCalendar)
		{
			SetDefaults();
			// Only the presence of the four markers is checked, not their order. Text without all
			// of them leaves every field at its SetDefaults value, including an empty EntryID.
			if(strVCalendar.IndexOf("BEGIN:VCALENDAR") >= 0 &&
				strVCalendar.IndexOf("END:VCALENDAR") > 0 &&
				strVCalendar.IndexOf("BEGIN:VEVENT") >= 0 &&
				strVCalendar.IndexOf("END:VEVENT") >= 0)
			{
				// A missing DTSTART or DTEND gives midnight on January 1 of year 2000, the
				// fallback in ReadVCalDate.
				m_dtStart = ReadVCalDate(strVCalendar, "DTSTART");
				m_dtEnd = ReadVCalDate(strVCalendar, "DTEND");
				// DESCRIPTION maps to Text and SUMMARY to Body. This is the same pairing the
				// VCalendar getter writes, so a round trip keeps each string in its own field.
				m_strText = ReadVCalProperty(strVCalendar, "DESCRIPTION");
				m_strLocation = ReadVCalProperty(strVCalendar, "LOCATION");
				// EntryID is taken only from UID. CreateEntryID is not called here, so text
				// without UID leaves the ID empty.
				m_strEntryID = ReadVCalProperty(strVCalendar, "UID");
				m_strBody = ReadVCalProperty(strVCalendar, "SUMMARY");
			}
		}

		/// <summary>Constructor based on XmlNode. Used to read from XML files or XML strings.</summary>
		///<param name="xmlNodes">The xmlNodes parameter contains all child nodes that apply to zalvevikAppointmentItem class.</param>
		public zalvevikAppointmentItem(XmlNodeList xmlNodes)
		{
			// Reads child elements by name, ignoring case. Unknown names are skipped. Empty or
			// malformed text for a numeric or boolean element makes Convert throw, which aborts
			// construction.
			int i, n;
			XmlNode i_Node = null;
			string strName, strValue;
			SetDefaults();

			n = xmlNodes.Count;

			for (i = 0; i < n; i++)
			{
				i_Node = xmlNodes[i];
				strName = i_Node.Name.ToUpper();
				strValue = i_Node.InnerText;

				// These assignments go through the property setters. No handler can be attached
				// yet, so no PropertyChanged event fires from here.
				if (strName == "ALLDAYEVENT") { AllDayEvent = Convert.ToBoolean(strValue); }
				if (strName == "BACKCOLOR") { BackColor = zalvevikConvert.StringToColor(strValue); }
				if (strName == "BACKCOLORTO") { BackColorTo = zalvevikConvert.StringToColor(strValue); }
				if (strName == "BORDERCOLOR") { BorderColor = zalvevikConvert.StringToColor(strValue); }
				if (strName == "BORDERTYPE") { BorderType = zalvevikConvert.StringToBorder(strValue); }
				if (strName == "BODY") { Body = strValue; }
				if (strName == "CARGO") { Cargo = strValue; }
				if (strName == "CONTACTID") { ContactID = strValue; }
				if (strName == "DATA") { Data = Convert.ToInt32(strValue); }
				// START and END are read from the element's child nodes, not its inner text,
				// matching the nested form that zalvevikConvert.DateToXML produces.
				if (strName == "END") { End = zalvevikConvert.XMLToDate(i_Node.ChildNodes); }
				if (strName == "ENTRYID") { EntryID = strValue; }
				if (strName == "FILLTYPE") { FillType = zalvevikConvert.StringToFillType(strValue); }
				if (strName == "FONT") { Font = zalvevikConvert.StringToFont(strValue); }
				if (strName == "FONT2") { Font2 = zalvevikConvert.StringToFont(strValue); }
				if (strName == "FORECOLOR") { ForeColor = zalvevikConvert.StringToColor(strValue); }
				if (strName == "HATCHSTYLE") { HatchStyle = zalvevikConvert.StringToHatchStyle(strValue); }
				if (strName == "IMAGE1") { Image1 = Convert.ToInt16(strValue); }
				if (strName == "IMAGE2") { Image2 = Convert.ToInt16(strValue); }
				if (strName == "IMAGE3") { Image3 = Convert.ToInt16(strValue); }
				if (strName == "ISRECURRING") { IsRecurring = Convert.ToBoolean(strValue); }
				if (strName == "LOCATION") { Location = strValue; }
				if (strName == "LOCATIONID") { LocationID = strValue; }
				if (strName == "LOCKED") { Locked = Convert.ToBoolean(strValue); }
				if (strName == "MAXTIME") { MaxTime = zalvevikConvert.StringToTimeSpan(strValue); }
				if (strName == "MINTIME") { MinTime = zalvevikConvert.StringToTimeSpan(strValue); }
				if (strName == "READONLY") { ReadOnly = Convert.ToBoolean(strValue); }
				if (strName == "RECORDID") { RecordID = Convert.ToInt32(strValue); }
				if (strName == "REMINDERMINUTESBEFORESTART") { ReminderMinutesBeforeStart = Convert.ToInt16(strValue); }
				if (strName == "REMINDERPLAYSOUND") { ReminderPlaySound = Convert.ToBoolean(strValue); }
				if (strName == "REMINDERSET") { ReminderSet = Convert.ToBoolean(strValue); }
				if (strName == "REMINDERSETEND") { ReminderSetEnd = Convert.ToBoolean(strValue); }
				if (strName == "REMINDERSOUNDFILE") { ReminderSoundFile = strValue; }
				// Each Start or End setter runs SetMinMaxTimes against whatever MinTime and
				// MaxTime have been read so far. The call after the loop reapplies the limits once
				// every element is in.
				if (strName == "START") { Start = zalvevikConvert.XMLToDate(i_Node.ChildNodes); }
				if (strName == "STYLE") { Style = Convert.ToInt16(strValue); }
				if (strName == "TASKBARCOLOR") { TaskBarColor = zalvevikConvert.StringToColor(strValue); }
				if (strName == "TASKID") { TaskID = strValue; }
				if (strName == "TEXT") { Text = strValue; }
			}
			SetMinMaxTimes();
		}

		/// <summary>Clone method.</summary>
		///<returns>Returns a new object that is a copy of this instance.</returns>
		public object Clone()
		{
			// Goes through the copy constructor, so the clone shares the ID, fonts and Tag of this
			// instance and starts unselected.
			return new zalvevikAppointmentItem(this);
		}
	#endregion
	#region Functions
		private static readonly Random s_rndEntryID = new Random();

		/// <summary>Sets all default values for appointment item.</summary>
		[Localizable(true), EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false), Bindable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public void SetDefaults()
		{
			// Every field is reset here. XMLProperties omits any value equal to these defaults,
			// and the XML constructor relies on this method to restore them.
			m_nData = 0;
			m_nRecordID = 0;
			m_nImage1 = -1;
			m_nImage2 = -1;
			m_nImage3 = -1;
			m_nStyle = -1;
			// -1 marks no image, no style and no column. XMLProperties writes Image1 to Image3 and
			// Style only when they differ from it.
			m_nColumn = -1;
			m_nReminderMinBeforeStart = 0;
			m_bIsRecurring = false;
			m_bAllDayEvent = false;
			m_bReminderSet = false;
			m_bReminderSetEnd = false;
			m_bReminderPlaySound = false;
			m_bReadOnly = false;
			m_bLocked = false;
			m_bSelected = false;
			m_bHorzLock = false;
			m_clrBackColor = Color.Empty;
			m_clrBackColorTo = Color.Empty;
			m_clrForeColor = Color.Empty;
			m_clrBorderColor = Color.Empty;
			m_clrTaskBarColor = Color.Empty;
			m_enumFillType= enumFillType.zalvevikFillDefault;
			m_enumBorderType = enumBorderType.zalvevikSunken3D;
			m_enumHatchStyle = System.Drawing.Drawing2D.HatchStyle.Cross;
			m_strText = "";
			m_strLocation = "";
			m_strBody = "";
			m_strContactID = "";
			m_strEntryID = "";
			m_strCargo = "";
			m_strLocationID = "";
			m_strTaskID = "";
			m_strReminderSoundFile = "";
			// Zero MinTime and MaxTime turn off both limits in SetMinMaxTimes.
			m_tsMaxTime = new TimeSpan(0, 0, 0, 0, 0);
			m_tsMinTime = new TimeSpan(0, 0, 0, 0, 0);
			m_fntFont = null;
			m_fntFont2 = null;
			m_objTag = null;
			m_rcAppoint = new Rectangle(0, 0, 0, 0);
		}

		/// <summary>Creates the unique EntryID for an appointment.</summary>
		[Localizable(true), EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false), Bindable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public void CreateEntryID()
		{
			// Builds three letters, a number, one more letter, then the current second and
			// millisecond. Random.Next(65, 90) excludes 90, so the letters run from 'A' to 'Y'.
			// The parts are not padded, so the length varies. For example, letters "KQB", number
			// 417, letter "D", second 5 and millisecond 32 give "KQB417D532".
			DateTime date = DateTime.Now;
			// One Random is shared by all calls, so items created in quick succession still get
			// different random parts.
			Random rnd = s_rndEntryID;
			string strVal = string.Empty;

			strVal += (char)rnd.Next(65, 90);
			strVal += (char)rnd.Next(65, 90);
			strVal += (char)rnd.Next(65, 90);
			strVal += rnd.Next(32000).ToString();
			strVal += (char)rnd.Next(65, 90);
			strVal += date.Second.ToString() + date.Millisecond.ToString();

			m_strEntryID = strVal;
		}

		/// <summary>Validates appointment start and end times with min/max time.</summary>
		[Localizable(true), EditorBrowsable(EditorBrowsableState.Never), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false), Bindable(false)]
		public void SetMinMaxTimes()
		{
			// The span is measured once, before either adjustment, and only End is ever moved.
			// Start stays fixed.
			TimeSpan ts = m_dtEnd - m_dtStart;
			// Min time setting
			if((m_tsMinTime.TotalSeconds < 1) || (m_tsMinTime >= m_tsMaxTime))	{ }
			else if(ts < m_tsMinTime)
			{
				m_dtEnd = m_dtStart + m_tsMinTime;
			}
			// Max time setting
			if((m_tsMaxTime.TotalSeconds < 2) || (m_tsMinTime >= m_tsMaxTime))	{ }
			else if(ts > m_tsMaxTime)
			{
				m_dtEnd = m_dtStart + m_tsMaxTime;
			}
		}

		/// <summary>
		/// Returns the value of the first line holding the item, searching from BEGIN:VEVENT when
		/// present. "ITEM:value" is preferred.
		/// Otherwise "ITEM;params:value" is used, and the value is what follows the first colon. A
		/// missing item returns an empty string.
		/// </summary>
		private string ReadVCalProperty(string strText, string strItem)
		{
			int nPos, nLen, nStartPos;
			int i = 0;
			bool bStop = true;
			bool bMulti = false;
			string strRet1 = "";
			string strRet2 = "";

			int nEventPos = Math.Max(0, strText.IndexOf("BEGIN:VEVENT"));
			// Check first for property and value in one line
			nPos = strText.IndexOf(strItem + ":", nEventPos);
			// If not found then check for property and subproperties that need to be parsed
			if (nPos < 0) 
			{ 
				nPos = strText.IndexOf(strItem + ";", nEventPos); 
				bMulti = true;
			}
			if (nPos >= 0)
			{
				// nStartPos works out to nPos plus the item name plus its one-character separator,
				// so strRet1 starts right after ':' or ';'.
				nLen = strText.Length - nPos - (strItem.Length + 1);
				nStartPos = strText.Length - nLen;
				strRet1 = strText.Substring(nStartPos, nLen);
				// Parse value from text up to the first control character
				while ((i < strRet1.Length) && (bStop != false))
				{
					// Any character below 32 ends the value, which cuts it at the CR or LF closing
					// its line. Folded continuation lines are therefore not joined.
					if (strRet1[i] < 32) { bStop = false; }
					else { strRet2 += strRet1[i]; }
					i++;
				}
				// If property contains sub properties then parse out last value in returned text
				if (bMulti)
				{
					// For example, "LOCATION;LANGUAGE=en:Room 4" gives "LANGUAGE=en:Room 4" here
					// and "Room 4" after the cut. Without a colon the parameter text is returned
					// whole.
					nPos = strRet2.IndexOf(":");
					if (nPos >= 0)
					{
						nLen = strRet2.Length - nPos - 1;
						nStartPos = strRet2.Length - nLen;
						strRet2 = strRet2.Substring(nStartPos, nLen);
					}
				}
			}
			return strRet2;
		}//Close BOX method ReadVCalProperty

		/// <summary>
		/// Expects "YYYYMMDDTHHMMSS". Characters 0 to 7 are the date, 8 is the separator, and 9 to
		/// 14 are the time. Anything after that, such as a trailing 'Z', is ignored, so the result
		/// is not converted from UTC.
		/// </summary>
		private DateTime ReadVCalDate(string strText, string strItem)
		{
			int nYear = 2000;
			int nMonth = 1;
			int nDay = 1;
			int nHour = 0;
			int nMinute = 0;
			int nSecond = 0;
			string strTemp;

			string strVal = ReadVCalProperty(strText, strItem);
			// Fewer than 8 characters keeps the default date. Fewer than 15 keeps midnight.
			// Non-digit text makes Convert.ToInt16 throw.
			if (strVal.Length >= 8)
			{
				strTemp = strVal.Substring(0, 4);
				nYear = Convert.ToInt16(strTemp);
				strTemp = strVal.Substring(4, 2);
				nMonth = Convert.ToInt16(strTemp);
				// Month and day 0 are raised to 1. Out-of-range values like 13 still reach the
				// DateTime constructor, which throws.
				nMonth = Math.Max(1, nMonth);
				strTemp = strVal.Substring(6, 2);
				nDay = Convert.ToInt16(strTemp);
				nDay = Math.Max(1, nDay);
			}
			if (strVal.Length >= 15)
			{
				strTemp = strVal.Substring(9, 2);
				nHour = Convert.ToInt16(strTemp);
				strTemp = strVal.Substring(11, 2);
				nMinute = Convert.ToInt16(strTemp);
				strTemp = strVal.Substring(13, 2);
				nSecond = Convert.ToInt16(strTemp);
			}
			return new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond);
		}//Close BOX method ReadVCalDate

		/// <summary>
		/// Zero-pads each part by prefixing zeros and keeping the rightmost digits. Month 3 becomes
		/// "003", then "03". The clock values are written as stored, with a trailing 'Z' appended.
		/// </summary>
		private string VCalendarDate(DateTime dtValue)
		{
			string strTemp;
			string strRet = "";

			strTemp = "0000" + dtValue.Year.ToString();
			strRet += strTemp.Substring(strTemp.Length-4, 4);
			strTemp = "00" + dtValue.Month.ToString();
			strRet += strTemp.Substring(strTemp.Length-2, 2);
			strTemp = "00" + dtValue.Day.ToString();
			strRet += strTemp.Substring(strTemp.Length-2, 2);
			strRet += "T";
			strTemp = "00" + dtValue.Hour.ToString();
			strRet += strTemp.Substring(strTemp.Length-2, 2);
			strTemp = "00" + dtValue.Minute.ToString();
			strRet += strTemp.Substring(strTemp.Length-2, 2);
			strTemp = "00" + dtValue.Second.ToString();
			strRet += strTemp.Substring(strTemp.Length-2, 2);
			strRet += "Z";
			return strRet;
		}//Close BOX method VCalendarDate

		/// <summary>
		/// Raises PropertyChanged only when a handler is attached. Setters call it after the field
		/// is already updated.
		/// </summary>
		private void OnPropertyChanged(Property prop)
		{
			if (PropertyChanged != null) { PropertyChanged(this, prop); }
		}
	#endregion
	}//Close BOX class zalvevikAppointmentItem
}//Close BOX namespace Zalvevik.PIM
