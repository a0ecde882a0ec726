/*
 * Holds one contact as private fields behind properties, each setter raising PropertyChanged only
 * when its value really changes. Every constructor calls SetDefaults first, because the fields
 * have no initializers. The constructors then add a generated entry ID, a title, a given ID, a
 * copy of another contact, or values read from XML child nodes. XMLString writes the non-default
 * fields as elements that the XmlNodeList constructor reads back by name. Label derives a display
 * text from the name fields.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace Zalvevik.PIM
{
    /// <summary>
    /// Contact PIM Item.
    /// </summary>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    [TypeConverter(typeof(ContactItemConverter))]
    [Description("Contact Item Description")]
    [DefaultProperty("Title")]
    [DefaultEvent("PropertyChanged")]
    public class zalvevikContactItem
    {
        /// <summary>
        /// Enumeration of properties that may change.
        /// </summary>
        public enum Property
        {
            /// <summary>
            /// Each member names one public property, so a single PropertyChanged handler can
            /// switch on it. The members are in alphabetical order, and inserting one shifts the
            /// numeric value of every member after it.
            /// </summary>
            Address
            ,BackColor
            ,BackColorTo
            ,Body
            ,Cargo
            ,City
            ,CompanyName
            ,Country
            ,Data
            ,Email
            ,EntryID
            ,FaxNumber
            ,FirstName
            ,ForeColor
            ,Image
            ,LastName
            ,PostalCode
            ,RecordID
            ,State
            ,Subject
            ,Tag
            ,TelephoneNumber
            ,Title
        }

        /// <summary>
        /// Handlers receive the changed item and which property changed, so one handler can serve
        /// many items.
        /// </summary>
        public delegate void PropChangeHandler(zalvevikContactItem item, zalvevikContactItem.Property prop);

        /// <summary>
        /// Event when a contact property is changed.
        /// </summary>
        public event PropChangeHandler PropertyChanged;

        /// <summary>
        /// A new contact starts with cleared fields and a freshly generated entry ID.
        /// </summary>
        public zalvevikContactItem()
        {
            // The order matters: SetDefaults blanks m_strEntryID, so calling it after
            // CreateEntryID would wipe the generated ID.
            SetDefaults();
            CreateEntryID();
        }

        public zalvevikContactItem(string strTitle)
        {
            SetDefaults();
            // create the entry ID
            CreateEntryID();
            // Stored after SetDefaults, which would otherwise reset it to an empty string.
            m_strTitle = strTitle;
        }

        /// <summary>
        /// The given entry ID is used as is and no new one is generated; the title and entry ID are
        /// set straight into the fields, so no PropertyChanged is raised.
        /// </summary>
        public zalvevikContactItem(string strTitle, string strEntryID)
        {
            SetDefaults();
            m_strTitle = strTitle;
            // CreateEntryID is not called here, so the item keeps exactly the ID it was given.
            m_strEntryID = strEntryID;
        }

        /// <summary>
        /// Copies every property except the label, which is computed; no handlers can be attached
        /// yet, so the setters raise no events. Tag is copied by reference.
        /// </summary>
        public zalvevikContactItem(zalvevikContactItem objContact)
        {
            // set defaults
            SetDefaults();
            // copy the props
            this.Address = objContact.Address;
            // These assignments go through the setters, which call the virtual OnPropertyChanged.
            // A derived class that overrides it therefore sees a call for every copied value that
            // differs from the defaults, even during construction.
            this.Body = objContact.Body;
            this.Cargo = objContact.Cargo;
            this.City = objContact.City;
            this.CompanyName = objContact.CompanyName;
            this.Country = objContact.Country;
            this.Email = objContact.Email;
            // The entry ID is copied, not regenerated, so the copy and the source share one
            // EntryID.
            this.EntryID = objContact.EntryID;
            this.FaxNumber = objContact.FaxNumber;
            this.FirstName = objContact.FirstName;
            this.LastName = objContact.LastName;
            this.PostalCode = objContact.PostalCode;
            this.State = objContact.State;
            this.Subject = objContact.Subject;
            this.TelephoneNumber = objContact.TelephoneNumber;
            this.Title = objContact.Title;
            this.Image = objContact.Image;
            this.Data = objContact.Data;
            this.RecordID = objContact.RecordID;
            // Colors are copied whole, including how each was created, so each copied color still
            // compares equal to the source's.
            this.BackColor = objContact.BackColor;
            this.BackColorTo = objContact.BackColorTo;
            this.ForeColor = objContact.ForeColor;
            this.Tag = objContact.Tag;
        }

        /// <summary>
        /// Reads a contact from the child nodes of a CONTACT element. Node names match
        /// case-insensitively, unknown names are ignored, and a name that appears twice keeps its
        /// last value.
        /// </summary>
        public zalvevikContactItem(XmlNodeList xmlNodes)
        {
            // local vars
            int nCt; int nIndex;
            string strNodeName;
            string strValue;
            // Only each node's name and InnerText are read, so attributes on the child elements
            // are ignored.
            XmlNode objNode = null;

            // set defaults items
            SetDefaults();

            // get the number of nodes
            nCt = xmlNodes.Count;
            // iterate through and set props
            for (nIndex = 0; nIndex < nCt; nIndex++)
            {
                objNode = xmlNodes[nIndex];
                // Upper-casing the name lets Address, ADDRESS and address all match the same
                // property.
                strNodeName = objNode.Name.ToUpper();
                // InnerText joins the text of all descendants and is not trimmed, so spaces or
                // line breaks inside an element stay in the value.
                strValue = objNode.InnerText;

                // Each name gets its own if rather than an else-if chain, so every node is tested
                // against all names even after a match. At most one can match, since the names
                // differ.
                if (strNodeName == "ADDRESS")
                {
                    this.Address = strValue;
                }

                if (strNodeName == "BACKCOLOR")
                {
                    // Color text is parsed with the same converter class whose ColorToString
                    // produces the BackColor, BackColorTo and ForeColor elements in XMLString.
                    this.BackColor = Zalvevik.Conversion.zalvevikConvert.StringToColor(strValue);
                }

                if (strNodeName == "BACKCOLORTO")
                {
                    this.BackColorTo = Zalvevik.Conversion.zalvevikConvert.StringToColor(strValue);
                }

                if (strNodeName == "BODY")
                {
                    this.Body = strValue;
                }

                if (strNodeName == "CARGO")
                {
                    this.Cargo = strValue;
                }

                if (strNodeName == "CITY")
                {
                    this.City = strValue;
                }

                if (strNodeName == "COMPANYNAME")
                {
                    this.CompanyName = strValue;
                }

                if (strNodeName == "COUNTRY")
                {
                    this.Country = strValue;
                }

                if (strNodeName == "DATA")
                {
                    // Convert.ToInt32 throws on text that is not a whole number or does not fit an
                    // int, so one bad Data node fails the whole constructor.
                    this.Data = Convert.ToInt32(strValue);
                }

                if (strNodeName == "EMAIL")
                {
                    this.Email = strValue;
                }

                if (strNodeName == "ENTRYID")
                {
                    // This constructor never calls CreateEntryID, so a contact read from XML
                    // without an EntryID element keeps the empty ID from SetDefaults.
                    this.EntryID = strValue;
                }

                if (strNodeName == "FAXNUMBER")
                {
                    this.FaxNumber = strValue;
                }

                if (strNodeName == "FIRSTNAME")
                {
                    this.FirstName = strValue;
                }

                if (strNodeName == "FORECOLOR")
                {
                    this.ForeColor = Zalvevik.Conversion.zalvevikConvert.StringToColor(strValue);
                }

                if (strNodeName == "IMAGE")
                {
                    // Parsed as a 16-bit value and widened to int, so an Image index outside
                    // -32768..32767 throws here even though the property is an int.
                    this.Image = Convert.ToInt16(strValue);
                }

                if (strNodeName == "LASTNAME")
                {
                    this.LastName = strValue;
                }

                if (strNodeName == "POSTALCODE")
                {
                    this.PostalCode = strValue;
                }

                if (strNodeName == "RECORDID")
                {
                    // Same parsing rule as Data: non-numeric or overflowing text throws.
                    this.RecordID = Convert.ToInt32(strValue);
                }

                if (strNodeName == "STATE")
                {
                    this.State = strValue;
                }

                if (strNodeName == "SUBJECT")
                {
                    this.Subject = strValue;
                }

                if (strNodeName == "TELEPHONENUMBER")
                {
                    this.TelephoneNumber = strValue;
                }

                if (strNodeName == "TITLE")
                {
                    this.Title = strValue;
                }
            }
        }

        /// <summary>
        /// Set the default properties.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void SetDefaults()
        {
            // Strings start empty rather than null, which Label and XMLString rely on when they
            // read Length.
            m_strTitle = "";
            m_strEntryID = "";
            m_strEmail = "";
            m_strAddress = "";
            m_strBody = "";
            m_strCargo = "";
            m_strCity = "";
            m_strCompanyName = "";
            m_strCountry = "";
            m_strFaxNumber = "";
            m_strFirstName = "";
            m_strLastName = "";
            m_strPostalCode = "";
            m_strState = "";
            m_strSubject = "";
            m_strTelephoneNumber = "";
            // -1 means no image; XMLString leaves the Image element out at this value.
            m_nImage = -1;
            // Data and RecordID at zero are treated as unset and are not written to XML.
            m_nData = 0;
            m_nRecordID = 0;
            // Tag starts as null. It is not written by XMLString and not read by the XmlNodeList
            // constructor, so it never survives an XML round trip.
            m_objTag = null;
            // clear the color variables
            m_clrBackColor = Color.Empty;
            m_clrBackColorTo = Color.Empty;
            m_clrForeColor = Color.Empty;
        }

        /// <summary>
        /// Created once for the type and shared by every CreateEntryID call; each call takes five
        /// values from it in a fixed order.
        /// </summary>
        private static readonly Random s_rndEntryID = new Random();

        /// <summary>
        /// Create the entry ID.
        /// </summary>
        [Browsable(false)]
        [Bindable(false)]
        [Localizable(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void CreateEntryID()
        {
            // local vars
            DateTime dteNow = DateTime.Now;
            // One Random is shared by all calls, so items created in quick succession still get
            // different random parts.
            Random objRand = s_rndEntryID;
            // The finished ID is written to m_strEntryID directly, bypassing the EntryID setter.
            // Calling this on an item that already has handlers therefore raises no
            // PropertyChanged.
            string strEntryID = string.Empty;

            // Next(65, 90) has an exclusive upper bound, so each letter is A to Y and never Z.
            strEntryID = strEntryID + (char)objRand.Next(65, 90);
            strEntryID = strEntryID + (char)objRand.Next(65, 90);
            strEntryID = strEntryID + (char)objRand.Next(65, 90);

            // Adds 0 to 31999 with no padding, so the ID length varies, for example "KQB" + "417"
            // + "M" + "5" + "83" gives "KQB417M583".
            strEntryID = strEntryID + objRand.Next(32000).ToString();

            // Neither part is padded, so this letter is what marks where the random number ends
            // and the time digits begin.
            strEntryID = strEntryID + (char)objRand.Next(65, 90);

            // Second and millisecond are unpadded, so different times can produce the same digits,
            // for example 1 and 23 versus 12 and 3.
            strEntryID = strEntryID + dteNow.Second.ToString() + dteNow.Millisecond.ToString();

            // set the entry id
            m_strEntryID = strEntryID;
        }

        /// <summary>
        /// Raise the PropertyChanged event.
        /// </summary>
        /// <param name="prop"></param>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual void OnPropertyChanged(zalvevikContactItem.Property prop)
        {
            // Raised only when a setter actually changes a value; assigning the same value raises
            // nothing.
            if (PropertyChanged != null)
                PropertyChanged(this, prop);
        }

        #region Public Properties

        /// <summary>
        /// The DefaultValue attributes here only inform designers and serializers; the values a new
        /// item actually holds come from SetDefaults.
        /// </summary>
        [DefaultValue("")]
        [Category("Contacts")]
        [Description("Determines the mailing address for the contact.")]
        public string Address
        {
            get { return m_strAddress; }
            set
            {
                // String != compares contents, so assigning an equal string held in another
                // instance raises nothing. Assigning null over an empty string does count as a
                // change.
                if (m_strAddress != value)
                {
                    m_strAddress = value;
                    OnPropertyChanged(zalvevikContactItem.Property.Address);
                }
            }
        }

        [DefaultValue(typeof(Color), "Empty")]
        [Description("Determines the background color of the contact.")]
        [Category("Contacts")]
        public Color BackColor
        {
            get { return m_clrBackColor; }
            set
            {
                // Color equality also compares how a color was made. Assigning Color.Red over
                // Color.FromArgb(255, 0, 0) counts as a change and raises the event, even though
                // both have the same ARGB value.
                if (m_clrBackColor != value)
                {
                    m_clrBackColor = value;
                    OnPropertyChanged(zalvevikContactItem.Property.BackColor);
                }
            }
        }

        [Category("Contacts")]
        [Description("Determines the secondary background color of the contact.")]
        [DefaultValue(typeof(Color), "Empty")]
        public Color BackColorTo
        {
            get { return m_clrBackColorTo; }
            set
            {
                if (m_clrBackColorTo != value)
                {
                    m_clrBackColorTo = value;
                    OnPropertyChanged(zalvevikContactItem.Property.BackColorTo);
                }
            }
        }

        [Description("Determines the body for the contact.")]
        [Category("Contacts")]
        [DefaultValue("")]
        public string Body
        {
            get { return m_strBody; }
            set
            {
                if (m_strBody != value)
                {
                    m_strBody = value;
                    OnPropertyChanged(zalvevikContactItem.Property.Body);
                }
            }
        }

        [Description("Determines the generic text data for the contact.")]
        [DefaultValue("")]
        [Category("Contacts")]
        public string Cargo
        {
            get { return m_strCargo; }
            set
            {
                if (m_strCargo != value)
                {
                    m_strCargo = value;
                    OnPropertyChanged(zalvevikContactItem.Property.Cargo);
                }
            }
        }

        [Category("Contacts")]
        [Description("Determines the city for the contact.")]
        public string City
        {
            get { return m_strCity; }
            set
            {
                if (m_strCity != value)
                {
                    m_strCity = value;
                    OnPropertyChanged(zalvevikContactItem.Property.City);
                }
            }
        }

        [Description("Determines the company name for the contact.")]
        [DefaultValue("")]
        [Category("Contacts")]
        public string CompanyName
        {
            get { return m_strCompanyName; }
            set
            {
                if (m_strCompanyName != value)
                {
                    m_strCompanyName = value;
                    OnPropertyChanged(zalvevikContactItem.Property.CompanyName);
                }
            }
        }

        [DefaultValue("")]
        [Description("Determines the country name for the contact.")]
        [Category("Contacts")]
		public string Country
		{
            get { return m_strCountry; }
            set
            {
                if (m_strCountry != value)
                {
                    m_strCountry = value;
                    OnPropertyChanged(zalvevikContactItem.Property.Country);
                }
            }
        }


        [DefaultValue(0)]
        [Category("Contacts")]
        [Description("Determines the generic numeric data for the contact.")]
        public int Data
        {
            get { return m_nData; }
            set
            {
                // Zero is the default and also the value XMLString treats as unset, so setting
                // Data back to 0 drops it from the XML.
                if (m_nData != value)
                {
                    m_nData = value;
                    OnPropertyChanged(zalvevikContactItem.Property.Data);
                }
            }
        }

        [Description("Determines the E-mail address for the contact.")]
        [DefaultValue("")]
        [Category("Contacts")]
        public string Email
        {
            get { return m_strEmail; }
            set
            {
                if (m_strEmail != value)
                {
                    m_strEmail = value;
                    OnPropertyChanged(zalvevikContactItem.Property.Email);
                }
            }
        }

        [Category("Contacts")]
        [Description("Determines the Entry ID for the contact.")]
        [DefaultValue("")]
		public string EntryID
		{
            get { return m_strEntryID; }
            set
            {
                // Unlike the constructors and CreateEntryID, this setter raises PropertyChanged
                // for EntryID whenever the value changes.
                if (m_strEntryID != value)
                {
                    m_strEntryID = value;
                    OnPropertyChanged(zalvevikContactItem.Property.EntryID);
                }
            }
        }

        [Description("Determines the fax number for the contact.")]
        [DefaultValue("")]
        [Category("Contacts")]
        public string FaxNumber
        {
            get { return m_strFaxNumber; }
            set
            {
                if (m_strFaxNumber != value)
                {
                    m_strFaxNumber = value;
                    OnPropertyChanged(zalvevikContactItem.Property.FaxNumber);
                }
            }
        }

        [Category("Contacts")]
        [DefaultValue("")]
        [Description("Determines the first name for the contact.")]
        public string FirstName
        {
            get { return m_strFirstName; }
            set
            {
                if (m_strFirstName != value)
                {
                    m_strFirstName = value;
                    OnPropertyChanged(zalvevikContactItem.Property.FirstName);
                }
            }
        }

        [DefaultValue(typeof(Color), "Empty")]
        [Category("Contacts")]
        [Description("Determines the foreground color of the contact.")]
        public Color ForeColor
        {
            get { return m_clrForeColor; }
            set
            {
                if (m_clrForeColor != value)
                {
                    m_clrForeColor = value;
                    OnPropertyChanged(zalvevikContactItem.Property.ForeColor);
                }
            }
        }

        /// <summary>
        /// -1 is the no-image value from SetDefaults. Every other value, including other negative
        /// numbers, is written to the XML.
        /// </summary>
        [Description("Image index for an image associated with the contact.")]
        [Category("Contacts")]
        [DefaultValue(-1)]
        public int Image
        {
            get { return m_nImage; }
            set
            {
                if (m_nImage != value)
                {
                    m_nImage = value;
                    OnPropertyChanged(zalvevikContactItem.Property.Image);
                }
            }
        }

        /// <summary>
        /// Returns the display text: Title first, then "First Last" or whichever name part exists,
        /// then CompanyName, otherwise an empty string.
        /// </summary>
        [Category("Contacts")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Returns the label for contact.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Bindable(false)]
        [Localizable(true)]
        public string Label()
        {
            // local vars
            string strLabel = "";
            
            // Throws if Title, FirstName, LastName or CompanyName has been set to null, since
            // Length is read directly.
            if (this.Title.Length > 0)
                strLabel = Title;
            else if (this.LastName.Length > 0 || this.FirstName.Length > 0)
            {
                // With Title empty, FirstName "Ann" and LastName "Lee" give "Ann Lee", and
                // LastName alone gives "Lee". A non-empty Title such as "Dr" wins over both names
                // and CompanyName.
                if (this.FirstName.Length > 0)
                {
                    strLabel = this.FirstName;
                    if (this.LastName.Length > 0)
                        strLabel += " " + this.LastName;
                }
                else
                    strLabel = this.LastName;
            }
            else if (this.CompanyName.Length > 0)
                strLabel = this.CompanyName;

            // return the label
            return strLabel;
        }

        [Category("Contacts")]
        [Description("Determines the last name for the contact.")]
        [DefaultValue("")]
        public string LastName
        {
            get { return m_strLastName; }
            set
            {
                if (m_strLastName != value)
                {
                    m_strLastName = value;
                    OnPropertyChanged(zalvevikContactItem.Property.LastName);
                }
            }
        }

        [DefaultValue("")]
        [Category("Contacts")]
        [Description("Determines the postal code for the contact.")]
        public string PostalCode
        {
            get { return m_strPostalCode; }
            set
            {
                if (m_strPostalCode != value)
                {
                    m_strPostalCode = value;
                    OnPropertyChanged(zalvevikContactItem.Property.PostalCode);
                }
            }
        }

        [DefaultValue(0)]
        [Category("Contacts")]
        [Description("Determines the record ID for the contact.")]
        public int RecordID
        {
            get { return m_nRecordID; }
            set
            {
                if (m_nRecordID != value)
                {
                    m_nRecordID = value;
                    OnPropertyChanged(zalvevikContactItem.Property.RecordID);
                }
            }
        }

        [Category("Contacts")]
        [DefaultValue("")]
        [Description("Determines the state or province for the contact.")]
        public string State
        {
            get { return m_strState; }
            set
            {
                if (m_strState != value)
                {
                    m_strState = value;
                    OnPropertyChanged(zalvevikContactItem.Property.State);
                }
            }
        }

        [DefaultValue("")]
        [Category("Contacts")]
        [Description("Determines the subject for the contact.")]
        public string Subject
        {
            get { return m_strSubject; }
            set
            {
                if (m_strSubject != value)
                {
                    m_strSubject = value;
                    OnPropertyChanged(zalvevikContactItem.Property.Subject);
                }
            }
        }

        [Bindable(true)]
        [Localizable(false)]
        [DefaultValue(null)]
        [Category("Appointments")]
        [Description("Determines the object that contains data about the contact.")]
        [TypeConverter(typeof(StringConverter))]
        public virtual object Tag
        {
            // The StringConverter lets a designer edit Tag as text, but Tag still holds any
            // object. Only Tag's reference is compared and stored.
            get { return m_objTag; }
            set
            {
                // Compared by reference, so assigning a different object that is equal in value
                // still raises PropertyChanged.
                if (m_objTag != value)
                {
                    m_objTag = value;
                    OnPropertyChanged(zalvevikContactItem.Property.Tag);
                }
            }
        }

        [DefaultValue("")]
        [Category("Contacts")]
        [Description("Determines the telephone number for the contact.")]
        public string TelephoneNumber
        {
            get { return m_strTelephoneNumber; }
            set
            {
                if (m_strTelephoneNumber != value)
                {
                    m_strTelephoneNumber = value;
                    OnPropertyChanged(zalvevikContactItem.Property.TelephoneNumber);
                }
            }
        }

        [Category("Contacts")]
        [DefaultValue("")]
        [Description("Determines the Entry ID for the task.")]
        public string Title
        {
            get { return m_strTitle; }
            set
            {
                // Label reads Title before any other field, so changing Title can change the label
                // text. No separate event exists for Label; handlers see this change only as
                // Property.Title.
                if (m_strTitle != value)
                {
                    m_strTitle = value;
                    OnPropertyChanged(zalvevikContactItem.Property.Title);
                }
            }
        }

        /// <summary>
        /// Browsable(false) and the Hidden serialization setting keep this computed text out of the
        /// property grid and out of designer-generated code.
        /// </summary>
        [Bindable(false)]
        [Browsable(false)]
        [Localizable(true)]
        [Category("XML")]
        [Description("Determines the XML based description of the class.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string XMLString
        {
            // Builds a CONTACT element that holds only the non-default fields, in the element
            // names that the XmlNodeList constructor reads back.
            get
            {   // local vars
                // A contact with only FirstName "Ann" and a generated ID gives "<CONTACT>", then
                // "<EntryID>…</EntryID>", then "<FirstName>Ann</FirstName>" and "</CONTACT>". Each
                // piece is followed by "\r\n".
                string strXMLString = "";

                // build the node
                strXMLString += "<" + "CONTACT" + ">" + "\r\n";

                // Text values are escaped, so text containing < or & reads back as written.
                if (this.Address.Length > 0)
                    strXMLString += "<Address>" + System.Security.SecurityElement.Escape(this.Address) + "</Address>" + "\r\n";

                // Empty colors are omitted, so reading the XML back leaves them at the Color.Empty
                // default.
                if (this.BackColor != Color.Empty)
                    strXMLString += "<BackColor>" + Zalvevik.Conversion.zalvevikConvert.ColorToString(this.BackColor) + "</BackColor>" + "\r\n";

                // Color.FromArgb(0, 0, 0, 0) does not equal Color.Empty, because equality includes
                // how a color was made, so it is written here even though its ARGB value is zero.
                if (this.BackColorTo != Color.Empty)
                    strXMLString += "<BackColorTo>" + Zalvevik.Conversion.zalvevikConvert.ColorToString(this.BackColorTo) + "</BackColorTo>" + "\r\n";

                if (this.Body.Length > 0)
                    strXMLString += "<Body>" + System.Security.SecurityElement.Escape(this.Body) + "</Body>" + "\r\n";

                if (this.Cargo.Length > 0)
                    strXMLString += "<Cargo>" + System.Security.SecurityElement.Escape(this.Cargo) + "</Cargo>" + "\r\n";

                if (this.City.Length > 0)
                    strXMLString += "<City>" + System.Security.SecurityElement.Escape(this.City) + "</City>" + "\r\n";

                if (this.CompanyName.Length > 0)
                    strXMLString += "<CompanyName>" + System.Security.SecurityElement.Escape(this.CompanyName) + "</CompanyName>" + "\r\n";

                if (this.Country.Length > 0)
                    strXMLString += "<Country>" + System.Security.SecurityElement.Escape(this.Country) + "</Country>" + "\r\n";

                if (this.Data != 0)
                    strXMLString += "<Data>" + this.Data.ToString() + "</Data>" + "\r\n";

                // EntryID is written between Data and Email, out of alphabetical order. The reader
                // matches by name, so element order does not matter.
                if (this.EntryID.Length > 0)
                    strXMLString += "<EntryID>" + System.Security.SecurityElement.Escape(this.EntryID) + "</EntryID>" + "\r\n";

                if (this.Email.Length > 0)
                    strXMLString += "<Email>" + System.Security.SecurityElement.Escape(this.Email) + "</Email>" + "\r\n";

                if (this.FaxNumber.Length > 0)
                    strXMLString += "<FaxNumber>" + System.Security.SecurityElement.Escape(this.FaxNumber) + "</FaxNumber>" + "\r\n";

                if (this.FirstName.Length > 0)
                    strXMLString += "<FirstName>" + System.Security.SecurityElement.Escape(this.FirstName) + "</FirstName>" + "\r\n";

                if (this.ForeColor != Color.Empty)
                    strXMLString += "<ForeColor>" + Zalvevik.Conversion.zalvevikConvert.ColorToString(this.ForeColor) + "</ForeColor>" + "\r\n";

                if (this.Image != -1)
                    strXMLString += "<Image>" + this.Image.ToString() + "</Image>" + "\r\n";

                if (this.LastName.Length > 0)
                    strXMLString += "<LastName>" + System.Security.SecurityElement.Escape(this.LastName) + "</LastName>" + "\r\n";

                if (this.PostalCode.Length > 0)
                    strXMLString += "<PostalCode>" + System.Security.SecurityElement.Escape(this.PostalCode) + "</PostalCode>" + "\r\n";

                if (this.RecordID != 0)
                    strXMLString += "<RecordID>" + this.RecordID.ToString() + "</RecordID>" + "\r\n";

                if (this.State.Length > 0)
                    strXMLString += "<State>" + System.Security.SecurityElement.Escape(this.State) + "</State>" + "\r\n";

                if (this.Subject.Length > 0)
                    strXMLString += "<Subject>" + System.Security.SecurityElement.Escape(this.Subject) + "</Subject>" + "\r\n";

                if (this.TelephoneNumber.Length > 0)
                    strXMLString += "<TelephoneNumber>" + System.Security.SecurityElement.Escape(this.TelephoneNumber) + "</TelephoneNumber>" + "\r\n";

                if (this.Title.Length > 0)
                    strXMLString += "<Title>" + System.Security.SecurityElement.Escape(this.Title) + "</Title>" + "\r\n";

                // end the node
                strXMLString += "</" + "CONTACT" + ">" + "\r\n";

                // return it
                return strXMLString;
            }
            // Assignments are ignored; the XML can only be read through this property and loaded
            // through the XmlNodeList constructor.
            set
            {
            }
        }
        #endregion

        #region Private Member Variables

        /// <summary>
        /// None of these fields has an initializer. SetDefaults assigns every one of them, so until
        /// it runs the strings and Tag are null and the colors and numbers are zero.
        /// </summary>
        private int m_nImage;
        private string m_strTitle;
        private string m_strEntryID;
        private string m_strEmail;
        private string m_strAddress;
        private string m_strBody;
        private string m_strCity;
        private string m_strCompanyName;
        private string m_strCountry;
        private string m_strFaxNumber;
        private string m_strFirstName;
        private string m_strLastName;
        private string m_strPostalCode;
        private string m_strState;
        private string m_strSubject;
        private string m_strTelephoneNumber;
        private string m_strCargo;
        private Color m_clrBackColor;
        private Color m_clrBackColorTo;
        private Color m_clrForeColor;
        private int m_nData;
        private int m_nRecordID;
        private object m_objTag;
        #endregion
    }
}
