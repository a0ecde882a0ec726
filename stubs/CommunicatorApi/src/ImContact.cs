// Stand-in for a contact object of the IM client (CommunicatorAPI interop): a person with a sign-in name, a status,
// presence properties and phone numbers, held in memory by the stand-in IM client.
using System;
using System.Collections.Generic;
using CommunicatorAPI;

namespace Interop.CommunicatorAPI
{
    public class ImContact : IMessengerContact, IMessengerContactAdvanced
    {
        private const int Slots = 11, ComputerStateSlot = 0, AvailabilitySlot = 1, BlockedSlot = 2, CustomStatusSlot = 6;

        private readonly ImClient m_Client;
        private readonly object[] m_Presence = new object[Slots];
        private readonly Dictionary<MPHONE_TYPE, string> m_Phones = new Dictionary<MPHONE_TYPE, string>();
        private string m_FriendlyName;

        internal ImContact(ImClient client, string signinName, string friendlyName, bool isSelf)
        {
            m_Client = client;
            SigninName = signinName;
            m_FriendlyName = friendlyName;
            IsSelf = isSelf;
            m_Presence[ComputerStateSlot] = (int)MISTATUS.MISTATUS_OFFLINE;
            m_Presence[AvailabilitySlot] = AvailabilityOf(MISTATUS.MISTATUS_OFFLINE);
            m_Presence[BlockedSlot] = false;
            Status = MISTATUS.MISTATUS_OFFLINE;
        }

        public string SigninName { get; private set; }
        public bool IsSelf { get; private set; }
        public bool IsTagged { get; set; }
        public MISTATUS Status { get; private set; }
        public string ServiceId { get { return m_Client.ServiceId; } }
        public string ServiceName { get { return m_Client.ServiceName; } }

        public string FriendlyName { get { return m_FriendlyName; } }

        /// <summary>Renames the contact and tells the messengers.</summary>
        public void Rename(string friendlyName)
        {
            string previous = m_FriendlyName;
            m_FriendlyName = friendlyName;
            m_Client.Raise(m => m.RaiseContactFriendlyNameChange(0, this, previous));
        }

        public bool Blocked
        {
            get { lock (m_Presence) return (bool)m_Presence[BlockedSlot]; }
            set
            {
                lock (m_Presence) m_Presence[BlockedSlot] = value;
                m_Client.Raise(m => m.RaiseContactBlockChange(0, this, value));
            }
        }

        public string get_PhoneNumber(MPHONE_TYPE phoneType)
        {
            string number;
            lock (m_Phones) return m_Phones.TryGetValue(phoneType, out number) ? number : string.Empty;
        }

        public void SetPhoneNumber(MPHONE_TYPE phoneType, string number)
        {
            lock (m_Phones) m_Phones[phoneType] = number;
        }

        public object PresenceProperties
        {
            get { lock (m_Presence) return m_Presence.Clone(); }
            set
            {
                object[] update = (object[])value;
                if (IsSelf && !m_Client.SignedIn) throw new System.Runtime.InteropServices.COMException("The IM client is not signed in.", unchecked((int)0x8100031E));
                lock (m_Presence)
                {
                    for (int i = 0; i < Slots && i < update.Length; i++)
                        if (update[i] != null) m_Presence[i] = update[i];
                }
                // The status follows what was set: a custom state keeps the availability it had, a new availability
                // gives the status of its range.
                MISTATUS status = update.Length > AvailabilitySlot && update[AvailabilitySlot] != null
                    ? StatusOf(Convert.ToInt32(update[AvailabilitySlot]))
                    : (MISTATUS)Convert.ToInt32(m_Presence[ComputerStateSlot]);
                SetStatus(status, Convert.ToInt32(m_Presence[AvailabilitySlot]), update.Length <= CustomStatusSlot || update[CustomStatusSlot] == null);
            }
        }

        /// <summary>Sets the status and availability, clears a custom status if asked, and tells the messengers.</summary>
        internal void SetStatus(MISTATUS status, int availability, bool clearCustom = true)
        {
            lock (m_Presence)
            {
                if (status != MISTATUS.MISTATUS_CUSTOM) m_Presence[ComputerStateSlot] = (int)status;
                m_Presence[AvailabilitySlot] = availability;
                if (clearCustom) m_Presence[CustomStatusSlot] = null;
            }
            Status = status == MISTATUS.MISTATUS_CUSTOM ? StatusOf(availability) : status;
            if (IsSelf) m_Client.Raise(m => m.RaiseMyStatusChange(0, Status));
            m_Client.Raise(m => m.RaiseContactStatusChange(this, Status));
        }

        /// <summary>Changes this contact's presence as the contact's own client would (status, and a custom text or null).</summary>
        public void SetPresence(MISTATUS status, string customStatus)
        {
            lock (m_Presence) m_Presence[CustomStatusSlot] = customStatus;
            SetStatus(status, AvailabilityOf(status), false);
        }

        /// <summary>The availability the IM client gives a status (the value it sets within the status's range).</summary>
        public static int AvailabilityOf(MISTATUS status)
        {
            switch (status)
            {
                case MISTATUS.MISTATUS_ONLINE: return 3500;
                case MISTATUS.MISTATUS_IDLE: return 5000;
                case MISTATUS.MISTATUS_BUSY: case MISTATUS.MISTATUS_ON_THE_PHONE: case MISTATUS.MISTATUS_IN_A_CONFERENCE:
                case MISTATUS.MISTATUS_IN_A_MEETING: return 6500;
                case MISTATUS.MISTATUS_DO_NOT_DISTURB: return 9500;
                case MISTATUS.MISTATUS_BE_RIGHT_BACK: return 12500;
                case MISTATUS.MISTATUS_AWAY: case MISTATUS.MISTATUS_OUT_TO_LUNCH: case MISTATUS.MISTATUS_OUT_OF_OFFICE: return 15500;
                case MISTATUS.MISTATUS_OFFLINE: case MISTATUS.MISTATUS_INVISIBLE: return 18500;
                default: return 0;
            }
        }

        /// <summary>The status of an availability's range.</summary>
        public static MISTATUS StatusOf(int availability)
        {
            if (availability < 3000) return MISTATUS.MISTATUS_UNKNOWN;
            if (availability < 4500) return MISTATUS.MISTATUS_ONLINE;
            if (availability < 6000) return MISTATUS.MISTATUS_IDLE;
            if (availability < 9000) return MISTATUS.MISTATUS_BUSY;
            if (availability < 12000) return MISTATUS.MISTATUS_DO_NOT_DISTURB;
            if (availability < 15000) return MISTATUS.MISTATUS_BE_RIGHT_BACK;
            if (availability < 18000) return MISTATUS.MISTATUS_AWAY;
            return MISTATUS.MISTATUS_INVISIBLE;
        }

        public override string ToString() { return m_FriendlyName + " <" + SigninName + ">"; }
    }
}
