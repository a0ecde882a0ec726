// Written for the tree's copy of the vendor's Zalvevik.PIM (the vendor's file is absent): a location (room, site)
// that appointments name by LocationID; raises PropertyChanged when a value changes.
using System.ComponentModel;
using System.Drawing;

namespace Zalvevik.PIM
{
    /// <summary>
    /// Hidden from the designer surface and toolbox; PropertyChanged is the default event an editor
    /// wires up.
    /// </summary>
    [DefaultEvent("PropertyChanged"), DesignTimeVisible(false), ToolboxItem(false)]
    public class zalvevikLocationItem
    {
        /// <summary>
        /// Names the value that changed; handlers receive it together with the item, so one handler
        /// can serve every property.
        /// </summary>
        public enum Property { BackColor, ForeColor, LocationID, Tag, Text }
        public delegate void PropChangeHandler(zalvevikLocationItem item, Property prop);
        public event PropChangeHandler PropertyChanged;

        /// <summary>
        /// Both strings start empty, and the setters and the two-argument constructor turn null
        /// into empty, so LocationID and Text never return null.
        /// </summary>
        private string m_strLocationID = string.Empty;
        private string m_strText = string.Empty;
        private Color m_clrBackColor = Color.Empty;
        private Color m_clrForeColor = Color.Empty;
        private object m_objTag;

        public zalvevikLocationItem()
        {
        }

        /// <summary>
        /// Sets the fields directly, so no PropertyChanged is raised during construction.
        /// </summary>
        public zalvevikLocationItem(string strLocationID, string strText)
        {
            m_strLocationID = strLocationID ?? string.Empty;
            m_strText = strText ?? string.Empty;
        }

        /// <summary>
        /// Virtual, so a subclass can react to a change or suppress the event by not calling the
        /// base; with no subscribers nothing happens.
        /// </summary>
        public virtual void OnPropertyChanged(Property prop)
        {
            if (PropertyChanged != null) PropertyChanged(this, prop);
        }

        public string LocationID
        {
            get { return m_strLocationID; }
            // Assigning the current value again raises nothing; any other value is stored and
            // reported.
            set { if (m_strLocationID != value) { m_strLocationID = value ?? string.Empty; OnPropertyChanged(Property.LocationID); } }
        }

        public string Text
        {
            get { return m_strText; }
            set { if (m_strText != value) { m_strText = value ?? string.Empty; OnPropertyChanged(Property.Text); } }
        }

        public Color BackColor
        {
            get { return m_clrBackColor; }
            set { if (m_clrBackColor != value) { m_clrBackColor = value; OnPropertyChanged(Property.BackColor); } }
        }

        public Color ForeColor
        {
            get { return m_clrForeColor; }
            set { if (m_clrForeColor != value) { m_clrForeColor = value; OnPropertyChanged(Property.ForeColor); } }
        }

        public object Tag
        {
            get { return m_objTag; }
            // For object, != compares references, so a different but equal object still counts as
            // a change.
            set { if (m_objTag != value) { m_objTag = value; OnPropertyChanged(Property.Tag); } }
        }
    }
}
