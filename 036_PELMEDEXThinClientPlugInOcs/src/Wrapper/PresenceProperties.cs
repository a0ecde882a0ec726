/*
 * Reads and writes a contact's presence through the raw object array the client exposes, indexing
 * the array by PresenceProperty values and converting each slot into a typed value. Reads come
 * from the array captured at construction. Writes send a new array back through the owning
 * contact, so this instance keeps reporting the old values, and a fresh read of
 * Contact.PresenceProperties is needed to see the change.
 */
using System;


namespace PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper
{
    public class PresenceProperties
    {
        private object[] m_RawArray;
        private Contact m_Contact;

        public PresenceProperties(
            Contact contact,
            object[] internalArray)
        {
            m_RawArray = internalArray;
            m_Contact = contact;
        }

        private object GetProperty(PresenceProperty property)
        {
            // The enum value is the array index, so PresenceProperty values must match the
            // client's slot order; an index past the end of the array throws.
            var ret = m_RawArray[(int)property];
            TraceTopics.OcsPlugin.verbose("Getting property {}: {}", property, ret);
            return ret;
        }

        private void SetProperty(
            PresenceProperty property,
            object value)
        {
            TraceTopics.OcsPlugin.verbose("Setting property {} to {}", property, value);
            // The new array is sized like the captured one so every slot exists; m_RawArray itself
            // is left untouched.
            object[] rawArray = new object[m_RawArray.Length];
            rawArray[(int)property] = value;
            // When you set a contacts presence properties what happens is you have to set these, only the indexes you want will change
            // since by default they are NULL in the array.
            m_Contact.InternalContactAdvanced.PresenceProperties = rawArray;
        }

        public Availability Availability
        {
            get
            {
                // Convert.ToInt32 maps a null slot to 0, so an unset availability reads as the
                // member numbered 0.
                return (Availability)Convert.ToInt32(
                    GetProperty(PresenceProperty.Availability));
            }
            set
            {
                SetProperty(PresenceProperty.Availability, (int)value);
            }
        }

        public ComputerState ComputerState
        {
            get
            {
                return (ComputerState)Convert.ToInt32(
                        GetProperty(PresenceProperty.ComputerState));
            }
            set
            {
                SetProperty(PresenceProperty.ComputerState, (int)value);
            }
        }

        public string PresenceNote
        {
            get { return (String)GetProperty(PresenceProperty.PresenceNote); }
        }

        public bool IsBlocked
        {
            get { return Convert.ToBoolean(GetProperty(PresenceProperty.IsBlocked)); }
        }

        public string OutOfOfficeMessage
        {
            // Convert.ToBoolean turns a null flag into false. When the out-of-office flag is set,
            // the presence note is returned as the message; otherwise the result is null.
            get { return Convert.ToBoolean(GetProperty(PresenceProperty.IsOof)) ? PresenceNote : null; }
        }

        public string ToolTip
        {
            get { return GetProperty(PresenceProperty.ToolTip) as string; }
        }

        public string CustomStatus
        {
            get { return GetProperty(PresenceProperty.CustomStatusString) as string; }
            set
            {
                TraceTopics.OcsPlugin.verbose("Setting custom status to '{}'", value);
                object[] rawArray = new object[m_RawArray.Length];
                // Writes two slots directly: slot 0 gets the Custom computer state and slot 6 gets
                // the text, and every other slot stays null.
                rawArray[0] = Wrapper.ComputerState.Custom;
                rawArray[6] = value;
                m_Contact.InternalContactAdvanced.PresenceProperties = rawArray;
            }
        }

        // Calendar integration

        public CalendarState CurrentCalendarState
        {
            get { return (CalendarState)GetProperty(PresenceProperty.CurrentCalendarState); }
        }

        public CalendarState NextCalendarState
        {
            get { return (CalendarState)GetProperty(PresenceProperty.NextCalendarState); }
        }

        public DateTime NextCalendarStateTime
        {
            get
            {
                object dt = GetProperty(PresenceProperty.NextCalendarStateTime);
                if (dt == null)
                {
                    // A null slot reads as DateTime.MaxValue, which sorts after any real time, so
                    // callers can compare against it without a null check.
                    return DateTime.MaxValue;
                }

                return (DateTime)dt;
            }
        }
    }
}
