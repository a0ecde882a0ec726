/*
 * MonitoredQueue holds the notification settings for one monitored queue (ringing, client pop,
 * desktop alerts, ring sound) and converts them to and from a pipe-delimited settings string.
 * GetDSString writes five positional fields followed by label/value pairs, and SetFromDSString
 * reads the same layout back, starting from Reset defaults. Among the settings, only RingPhone and
 * FriendlyName raise change events, and only when their value actually changes.
 * MyInteractionsMonitoredQueue is a System-type queue placed first in the list (Order 0), and it
 * narrows ShouldPopClient so that work items pop only when a separate flag allows it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Interactions = PELMEDEX.ThinClient;

namespace PELMEDEX.ThinClient.Desktop
{
    public class MonitoredQueue
    {
        #region Constructors

        /// <summary>
        /// Starts from the Reset defaults: order -1, type None, visible and active, every ring and
        /// alert flag off, and all strings null.
        /// </summary>
        public MonitoredQueue()
        {
            Reset();
        }

        /// <summary>
        /// Assigns the fields directly, so Order is copied too and no change events fire. Copy, by
        /// contrast, skips Order and goes through the setters.
        /// </summary>
        public MonitoredQueue(MonitoredQueue copy)
        {
            this.m_bVisible = copy.m_bVisible;
            this.m_nOrder = copy.m_nOrder;
            this.m_QueueType = copy.m_QueueType;
            this.m_bActive = copy.m_bActive;
            this.m_bRingPhone = copy.m_bRingPhone;
            this.m_bRingPC = copy.m_bRingPC;
            this.m_bRingWhenOnPhone = copy.m_bRingWhenOnPhone;
            this.m_bPopClient = copy.m_bPopClient;
            this.m_bDisplayDesktopAlerts = copy.m_bDisplayDesktopAlerts;
            this.m_strCallRingSound = copy.m_strCallRingSound;
            this.m_strQueueName = copy.m_strQueueName;
            this.m_strFriendlyName = copy.m_strFriendlyName;
        }

        /// <summary>
        /// Reset runs first so that any label missing from dsValue keeps its default. The
        /// constructor throws if parsing fails, and parsing fails for an empty queue name or a type
        /// code other than 15005–15007.
        /// </summary>
        public MonitoredQueue(string dsValue)
        {
            Reset();
            if (!(SetFromDSString(dsValue)))
                throw (new Exception("Invalid dsValue:" + dsValue));
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Order is not compared by Equals and not copied by Copy, so two queues that differ only
        /// in position count as equal.
        /// </summary>
        internal int Order
        {
            get { return this.m_nOrder; }
            set { this.m_nOrder = value; }
        }

        public MonitoredQueueType QueueType
        {
            get { return this.m_QueueType; }
            set { this.m_QueueType = value; }
        }

        internal bool Visible
        {
            get { return this.m_bVisible; }
            set { this.m_bVisible = value; }
        }

        public bool Active
        {
            get { return this.m_bActive; }
            set { this.m_bActive = value; }
        }

        public event EventHandler RingPhoneChanged;

        public bool RingPhone
        {
            get { return this.m_bRingPhone; }
            set 
            {
                // The event is raised only on a real transition, so assigning the current value
                // again notifies nobody.
                if (this.m_bRingPhone != value)
                {
                    this.m_bRingPhone = value;
                    if (this.RingPhoneChanged != null)
                        this.RingPhoneChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool RingPC
        {
            get { return this.m_bRingPC; }
            set { this.m_bRingPC = value; }
        }

        public bool RingWhenOnPhone
        {
            get { return this.m_bRingWhenOnPhone; }
            set { this.m_bRingWhenOnPhone = value; }
        }

        public bool PopClient  
        {
            get { return this.m_bPopClient; }
            set { this.m_bPopClient = value; }
        }

        /// <summary>
        /// The base rule ignores the interaction and returns the PopClient flag. The subclass
        /// overrides this to look at the interaction.
        /// </summary>
        public virtual bool ShouldPopClient(Interactions.Interaction interaction)
        {
            return this.m_bPopClient;
        }

        public bool DisplayDesktopAlerts
        {
            get { return this.m_bDisplayDesktopAlerts; }
            set { this.m_bDisplayDesktopAlerts = value; }
        }

        public string CallRingSound
        {
            get { return this.m_strCallRingSound; }
            set { this.m_strCallRingSound = value; }
        }

        public string QueueName
        {
            get { return this.m_strQueueName; }
            set { this.m_strQueueName = value; }
        }

        public event EventHandler FriendlyNameChanged;

        public string FriendlyName
        {
            get { return this.m_strFriendlyName; }
            set
            {
                // Ordinal string comparison: a change of case alone counts as a change and raises
                // FriendlyNameChanged.
                if (this.m_strFriendlyName != value)
                {
                    this.m_strFriendlyName = value;
                    if (this.FriendlyNameChanged != null)
                        this.FriendlyNameChanged(this, EventArgs.Empty);
                }
            }
        }

        public string ScopedQueueName
        {
            get
            {
                // Example: a Workgroup queue named Sales gives "Workgroup Queue:Sales". System and
                // WorkItems both take the "System Queue:" prefix, and None returns the bare name,
                // which may be null.
                switch(this.m_QueueType)
                {
                    case MonitoredQueueType.User:
                        return string.Format("User Queue:{0}", this.m_strQueueName);
                    case MonitoredQueueType.Station:
                        return string.Format("Station Queue:{0}", this.m_strQueueName);
                    case MonitoredQueueType.Workgroup:
                        return string.Format("Workgroup Queue:{0}", this.m_strQueueName);
                    case MonitoredQueueType.System:
                    case MonitoredQueueType.WorkItems:
                        return string.Format("System Queue:{0}", this.m_strQueueName);
                    default:
                        return m_strQueueName;
                }
            }
        }

        public string ScopedQueueNameTarget
        {
            get
            {
                // Only System is rescoped as a user queue, so a System queue named Sales targets
                // "User Queue:Sales". WorkItems still goes through ScopedQueueName and gets the
                // "System Queue:" prefix.
                if (this.m_QueueType == MonitoredQueueType.System)
                    return string.Format("User Queue:{0}", this.m_strQueueName);
                return this.ScopedQueueName;
            }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// This is an overload, not an override of object.Equals, so collections that call
        /// object.Equals do not use it. It compares every field except Order, and passing null
        /// throws NullReferenceException.
        /// </summary>
        public virtual bool Equals(MonitoredQueue monitoredQueue)
        {
            return (this.m_bVisible == monitoredQueue.m_bVisible
                    &&this.m_QueueType == monitoredQueue.m_QueueType
                    && this.m_bActive == monitoredQueue.m_bActive
                    && this.m_bRingPhone == monitoredQueue.m_bRingPhone 
                    && this.m_bRingPC == monitoredQueue.m_bRingPC
                    && this.m_bRingWhenOnPhone == monitoredQueue.m_bRingWhenOnPhone 
                    && this.m_bPopClient == monitoredQueue.m_bPopClient 
                    && this.m_bDisplayDesktopAlerts == monitoredQueue.m_bDisplayDesktopAlerts 
                    && this.m_strCallRingSound == monitoredQueue.m_strCallRingSound 
                    && this.m_strQueueName == monitoredQueue.m_strQueueName 
                    && this.m_strFriendlyName == monitoredQueue.m_strFriendlyName);
        }

        /// <summary>
        /// Every assignment goes through a property setter, so RingPhoneChanged and
        /// FriendlyNameChanged fire on this instance when those values differ. Order is left
        /// unchanged.
        /// </summary>
        public void Copy(MonitoredQueue monitoredQueue)
        {
            this.Visible = monitoredQueue.Visible;
            this.QueueType = monitoredQueue.QueueType;
            this.Active = monitoredQueue.Active;
            this.RingPhone = monitoredQueue.RingPhone;
            this.RingPC = monitoredQueue.RingPC;
            this.RingWhenOnPhone = monitoredQueue.RingWhenOnPhone;
            this.PopClient = monitoredQueue.PopClient;
            this.DisplayDesktopAlerts = monitoredQueue.DisplayDesktopAlerts;
            this.CallRingSound = monitoredQueue.CallRingSound;
            this.QueueName = monitoredQueue.QueueName;
            this.FriendlyName = monitoredQueue.FriendlyName;
        }

        public void Reset()
        {
            m_nOrder = -1;
            m_QueueType = MonitoredQueueType.None;
            m_bVisible = true;
            m_bActive = true;
            m_bRingPhone = false;
            m_bRingPC = false;
            m_bRingWhenOnPhone = false;
            m_bPopClient = false;
            m_bDisplayDesktopAlerts = false;
            m_strCallRingSound = null;
            m_strQueueName = null;
            m_strFriendlyName = null;
        }

        public string GetDSString()
        {
            string strCallRingSound = this.m_strCallRingSound;
            // The default sound is stored as an empty field, and SetFromDSString turns an empty
            // field back into the default. A null sound also concatenates as empty.
            if (strCallRingSound == RingSoundHelper.DefaultMonitoredQueueRingSound)
                strCallRingSound = string.Empty;

            // Example: a User queue Sales, friendly name Sales Line, order 2, active, all flags
            // off and the default sound gives "15006|Sales|Sales Line|2|Yes|Ring Phone|No|Ring
            // Computer|No|Ring When on Phone|No|Pop Client|No|Call Sound||Desktop Alerts
            // Display|No|". The type code is "-1" for System, WorkItems and None.
            return (
                ConvertQueueTypeToString(this.m_QueueType) + "|"
                + this.m_strQueueName + "|"
                + this.m_strFriendlyName + "|"
                + this.m_nOrder + "|"
                + ConvertBoolToString(this.m_bActive) + "|"
                + RING_PHONE + "|" + ConvertBoolToString(this.m_bRingPhone) + "|"
                + RING_COMPUTER + "|" + ConvertBoolToString(this.m_bRingPC) + "|"
                + RING_WHEN_ON_PHONE + "|" + ConvertBoolToString(this.m_bRingWhenOnPhone) + "|"
                + POP_CLIENT + "|" + ConvertBoolToString(this.m_bPopClient) + "|"
                + CALL_SOUND + "|" + strCallRingSound + "|"
                + DISPLAY_DESKTOP_ALERTS + "|" + ConvertBoolToString(this.m_bDisplayDesktopAlerts) + "|");
        }

        public bool SetFromDSString(string dsValue)
        {
            // note: cannot default m_strCallRingSound to same value as associated queue since queue may not have been found yet
            string[] values = dsValue.Split(CHAR_DELIMITER);
            // Fewer than five fields means the positional part is incomplete, so the method
            // returns false before changing any field.
            if (values.GetLength(0) < 5)
                return false;
            for (int index = 0; index < values.GetLength(0); index++)
            {
                // Fields 0–4 are positional: type code, queue name, friendly name, order and
                // active flag. Everything after them is read as label/value pairs.
                if (index == 0)
                    ConvertStringToQueueType(values[index], out this.m_QueueType);
                else if (index == 1)
                    this.m_strQueueName = values[index];
                else if (index == 2)
                    this.m_strFriendlyName = values[index];
                else if (index == 3)
                    this.m_nOrder = Convert.ToInt32(values[index], 10);
                else if (index == 4)	// enabled/active
                    ConvertStringToBool(values[index], out this.m_bActive);
                else 
                {
                    // Labels are matched case-insensitively under the invariant culture. An
                    // unknown label is skipped together with the value after it, so newer labels
                    // do not break older readers. A known label in the last position has no
                    // following value, and reading it throws IndexOutOfRangeException.
                    if (string.Compare(values[index], RING_PHONE, true, CultureInfo.InvariantCulture) == 0)
                        ConvertStringToBool(values[index + 1], out this.m_bRingPhone);
                    else if (string.Compare(values[index], RING_COMPUTER, true, CultureInfo.InvariantCulture) == 0)
                        ConvertStringToBool(values[index + 1], out this.m_bRingPC);
                    else if (string.Compare(values[index], RING_WHEN_ON_PHONE, true, CultureInfo.InvariantCulture) == 0)
                        ConvertStringToBool(values[index + 1], out this.m_bRingWhenOnPhone);
                    else if (string.Compare(values[index], POP_CLIENT, true, CultureInfo.InvariantCulture) == 0)
                        ConvertStringToBool(values[index + 1], out this.m_bPopClient);
                    else if (string.Compare(values[index], CALL_SOUND, true, CultureInfo.InvariantCulture) == 0)
                    {
                        // An empty sound maps to the default, which mirrors GetDSString writing
                        // the default as empty.
                        this.m_strCallRingSound = values[index + 1];
                        if (this.m_strCallRingSound.Length == 0)
                        {
                            this.m_strCallRingSound = RingSoundHelper.DefaultMonitoredQueueRingSound;
                        }
                    }
                    else if (string.Compare(values[index], DISPLAY_DESKTOP_ALERTS, true, CultureInfo.InvariantCulture) == 0)
                        ConvertStringToBool(values[index + 1], out this.m_bDisplayDesktopAlerts);
                    // This skips the value just consumed so the loop lands on the next label. The
                    // trailing pipe from GetDSString leaves one empty last element; it matches no
                    // label, so it is stepped over without reading past the end.
                    index++;
                }
            }

            // Split never yields null elements, so Length is safe here. The result is false when
            // the type code was empty or unrecognised, including the "-1" that GetDSString writes
            // for System queues. Fields already assigned by this point keep their parsed values.
            if (this.m_strQueueName.Length == 0 || this.m_QueueType == MonitoredQueueType.None)
                return false;
            return true;
        }

        #endregion Methods

        #region Private Methods

        private static string ConvertBoolToString(bool boolValue)
        {
            // Produces the "Yes"/"No" tokens that ConvertStringToBool accepts on the way back in.
            if (Convert.ToBoolean(boolValue))
                return ("Yes");
            return ("No");
        }

        private static bool ConvertStringToBool(string stringValue, out bool outputBool)
        {
            bool valueParsedCorrectly = true;
            // The comparison is case-insensitive because of the upper-casing. "-1" is accepted as
            // true and an empty value as false, so a blank field reads as off.
            switch (stringValue.ToUpperInvariant())
            {
                case "YES":
                case "TRUE":
                case "1":
                case "-1":
                    outputBool = true;
                    break;
                case "NO":
                case "FALSE":
                case "0":
                case "":
                    outputBool = false;
                    break;
                default:
                    try
                    {
                        // Convert.ToBoolean accepts only true/false text, including forms padded
                        // with whitespace such as " true ". Any other text lands in the catch
                        // block.
                        outputBool = Convert.ToBoolean(stringValue);
                    }
                    catch (Exception)
                    {
                        // Unparseable text becomes false and is logged, and the method returns
                        // false. The callers in SetFromDSString ignore that return value, so a bad
                        // field silently reads as off.
                        outputBool = false;
                        valueParsedCorrectly = false;

                        if (stringValue != null)
                        {
                            TraceTopics.Desktop.error("Unable to convert the value of '{}' to a boolean.  Defaulting to false.", stringValue);
                        }
                        else
                        {
                            TraceTopics.Desktop.error("Unable to convert the value to a boolean because the value was null.  Defaulting to false.");
                        }
                    }
                    break;
            }
            return (valueParsedCorrectly);
        }

        private static string ConvertQueueTypeToString(MonitoredQueueType monitoredQueueType)
        {
            // Only the three scoped types have numeric codes. Every other type is written as "-1",
            // which reads back as None.
            switch (monitoredQueueType)
            {
                case MonitoredQueueType.User:
                    return (MONITORED_USER_QUEUE.ToString());
                case MonitoredQueueType.Station:
                    return (MONITORED_STATION_QUEUE.ToString());
                case MonitoredQueueType.Workgroup:
                    return (MONITORED_WORKGROUP_QUEUE.ToString());
                default:
                    return ("-1");
            }
        }

        private static bool ConvertStringToQueueType(string stringValue, out MonitoredQueueType outputMonitoredQueueType)
        {
            // An empty value becomes -1 and so maps to None. Non-numeric text makes
            // Convert.ToInt32 throw FormatException instead of returning false.
            int intValue = (string.IsNullOrEmpty(stringValue)) ? -1 : Convert.ToInt32(stringValue, 10);
            switch (intValue)
            {
                case MONITORED_USER_QUEUE:
                    outputMonitoredQueueType = MonitoredQueueType.User;
                    return (true);
                case MONITORED_STATION_QUEUE:
                    outputMonitoredQueueType = MonitoredQueueType.Station;
                    return (true);
                case MONITORED_WORKGROUP_QUEUE:
                    outputMonitoredQueueType = MonitoredQueueType.Workgroup;
                    return (true);
                default:
                    outputMonitoredQueueType = MonitoredQueueType.None;
                    return (false);
            }
        }
        #endregion Private Methods

        #region Private Variables

        /// <summary>
        /// These labels are both written and matched in the settings string, so renaming one would
        /// make previously saved strings lose that setting on load.
        /// </summary>
        private const string RING_PHONE = "Ring Phone";
        private const string RING_COMPUTER = "Ring Computer";
        private const string RING_WHEN_ON_PHONE = "Ring When on Phone";
        private const string POP_CLIENT = "Pop Client";
        private const string CALL_SOUND = "Call Sound";
        private const string DISPLAY_DESKTOP_ALERTS = "Desktop Alerts Display";
        private const char CHAR_DELIMITER = '|';
        private const string STRING_DELIMITER = "|";
        /// <summary>
        /// These are the numeric type codes stored in field 0 of the settings string.
        /// ConvertQueueTypeToString and ConvertStringToQueueType must agree on them.
        /// </summary>
        private const int MONITORED_WORKGROUP_QUEUE = 15005;
        private const int MONITORED_USER_QUEUE = 15006;
        private const int MONITORED_STATION_QUEUE = 15007;

        /// <summary>
        /// Reset sets this to -1. MyInteractionsMonitoredQueue uses 0 so that it sorts first.
        /// </summary>
        private int m_nOrder;
        private MonitoredQueueType m_QueueType;
        private bool m_bVisible;
        private bool m_bActive;
        private bool m_bRingPhone;
        private bool m_bRingPC;
        private bool m_bRingWhenOnPhone;
        private bool m_bPopClient;
        private bool m_bDisplayDesktopAlerts;
        /// <summary>
        /// This holds the default ring sound when the stored field was empty, but stays null after
        /// Reset until a settings string is parsed.
        /// </summary>
        private string m_strCallRingSound;
        private string m_strQueueName;
        private string m_strFriendlyName;

        #endregion Private Variables
    }

    public class MyInteractionsMonitoredQueue : MonitoredQueue
    {
        #region Constructors

        public MyInteractionsMonitoredQueue()
        {
            // Setting the type to System with an empty name means GetDSString writes "-1" and an
            // empty name for this queue, and SetFromDSString would reject that string.
            this.QueueType = MonitoredQueueType.System;
            this.QueueName = string.Empty;
            // The friendly name setter raises FriendlyNameChanged here, but nothing can have
            // subscribed yet inside the constructor.
            this.FriendlyName = Localization.LoadString("MY_INTERACTIONS");
            this.Active = true;
            this.Visible = true;
            this.Order = 0; // MyInteractionsQueue should always appear first in the list
        }
        
        #endregion Constructors

        #region Properties
        /// <summary>
        /// This flag is consulted only by ShouldPopClient below, and only after PopClient has been
        /// checked.
        /// </summary>
        private bool _PopClientForWorkItems = false;
        /// <summary>
        /// When true, The client popped for a Work Item. (Pop Client must also be enabled)
        /// </summary>
        public bool PopClientForWorkItems
        {
            get { return this._PopClientForWorkItems; }
            set { this._PopClientForWorkItems = value; }
        }
        #endregion Properties

        #region Methods

        public override bool ShouldPopClient(Interactions.Interaction interaction)
        {
            // The master PopClient flag gates every case: when it is off, nothing pops, whatever
            // PopClientForWorkItems says.
            if (!PopClient) return false;

            // A helper is built on every call over ConnManager.Interactions to classify the
            // interaction.
            ClientHelpers.IntcHelpers WorkItemHelpers = new ClientHelpers.IntcHelpers(ConnManager.Interactions);
                        
            bool isWorkItem = WorkItemHelpers.IsWorkItem(interaction);

            // Ordinary interactions pop whenever PopClient is on, but work items pop only if
            // PopClientForWorkItems is also true. For example, PopClient on with the work-item
            // flag off pops calls but not work items.
            return ((!isWorkItem) || (PopClientForWorkItems));
        }

        #endregion Methods
    }
}
