/*
 * Acts as a non-visual Windows Forms component that owns collections of appointments, contacts,
 * locations, tasks and custom areas, plus a separate alarm list of appointment items checked by a
 * timer. Each data collection is created on first access through its property getter, which
 * subscribes private handlers to the collection's insert, remove, clear, set and item-change
 * notifications. Those handlers turn the notifications into the public PropertyChanged event, the
 * per-kind change events and, for appointments, the AfterAppointment events. The timer, started in
 * the constructor, calls OnTimer every AlarmInterval milliseconds to raise Alarm for due
 * reminders, play a sound, optionally show a modal reminder dialog and then drop spent alarms.
 * Event arguments are single shared instances refilled on every raise, and Dispose clears the
 * alarm list, stops the timer and detaches the collection handlers.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Zalvevik.PIM
{
    /// <summary>
    /// The class derives from Component rather than Control, so it has no drawing surface of its
    /// own. The toolbox picture comes from the embedded bitmap named here, and designer conversion
    /// goes through zalvevikPIMConverter.
    /// </summary>
    [ToolboxBitmap(typeof(zalvevikPIM), "zalvevikPIM.bmp")]
    [TypeConverter (typeof(zalvevikPIMConverter))]
	public class zalvevikPIM : System.ComponentModel.Component
    {
        /// <summary>
        /// Names the area that changed when PropertyChanged is raised. The collection handlers
        /// below pass Appointments, Locations, Contacts, Tasks or CustomAreas.
        /// </summary>
        public enum enumProperty
        {
            AlarmAutoClear,
            AlarmInterval,
            Alarms,
            Appointments,
            Locations,
            Tasks,
            Contacts,
            CustomAreas,
            ReminderDialog
        };

        #region Sound System 
        /// <summary>
        /// Native winmm entry point that OnTimer uses to play an appointment's reminder sound file.
        /// Its return value is ignored there.
        /// </summary>
        [DllImport("winmm.dll", SetLastError = true)]
        static extern bool PlaySound(string strSound, IntPtr nMod, enumSoundFlags nFlag);

        /// <summary>
        /// Bit flags for PlaySound that mirror the winmm constants and are combined with |. OnTimer
        /// passes SND_ASYNC | SND_FILENAME, so the first argument is read as a file path and the
        /// call returns without waiting for playback to end.
        /// </summary>
        [Flags()]
        enum enumSoundFlags //PlaySound flags
        {
            SND_SYNC = 0x0,
            SND_ASYNC = 0x1,
            SND_NODEFAULT = 0x2,
            SND_MEMORY = 0x4,
            SND_LOOP = 0x8,
            SND_NOSTOP = 0x10,
            SND_NOWAIT = 0x00002000,
            SND_ALIAS = 0x00010000,
            SND_ALIAS_ID = 0x00110000,
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004
        }
        #endregion

        #region Public Delegate Declarations
        /// <summary>
        /// The per-kind change delegates receive no sender, only the item's position in its
        /// collection and which item property changed.
        /// </summary>
        public delegate void AppointmentChangedHandler (int nIndex, zalvevikAppointmentItem.Property objProperty);
        public delegate void ContactChangedHandler (int nIndex, zalvevikContactItem.Property objProperty);
        public delegate void LocationChangedHandler (int nIndex, zalvevikLocationItem.Property objProperty);
        public delegate void TaskChangedHandler (int nIndex, zalvevikTaskItem.Property objProperty);
        public delegate void CustomAreaChangedHandler (int nIndex, zalvevikCustomArea.Property objProperty);

        /// <summary>
        /// PropertyChanged also carries no sender, only the enumProperty value naming the
        /// collection that changed.
        /// </summary>
        public delegate void PropertyChangedHandler(enumProperty objProperty);
        /// <summary>
        /// The Alarm and AfterAppointment delegates use the sender plus EventArgs shape, but the
        /// args objects they receive are reused from one raise to the next.
        /// </summary>
        public delegate void EventAlarmHandler (object sender, AlarmEventArgs e);
        public delegate void EventAfterAppointmentAddHandler (object sender, AfterAppointmentAddEventArgs e);
        public delegate void EventAfterAppointmentChangeHandler (object sender, AfterAppointmentChangeEventArgs e);
        public delegate void EventAfterAppointmentRemovedHandler (object sender, AfterAppointmentRemovedEventArgs e);
        #endregion

        #region Private Class Members 
        // private cache 
        private bool m_bReminderDialog = false;
        /// <summary>
        /// When true, each tick removes alarm items whose reminder time has passed and whose
        /// ReminderSet flag is off.
        /// </summary>
        private bool m_bAlarmAutoClear = true;
        /// <summary>
        /// Timer period in milliseconds. The AlarmInterval setter keeps it at 100 or more.
        /// </summary>
        private int m_nAlarmInterval = 5000;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// This is a Windows Forms timer, so ticks run on the UI thread, the same thread that shows
        /// the modal reminder dialog.
        /// </summary>
        private System.Windows.Forms.Timer m_objTimer;
        /// <summary>
        /// Appointments watched for reminders, filled by the caller through Alarms. Nothing in this
        /// class copies items from the Appointments collection into it.
        /// </summary>
        private AlarmItemCollection m_arrAlarmItems;
        /// <summary>
        /// The five data collections stay null until their property getter first runs, and that
        /// getter is also where the handlers are attached. Code must reach them through the
        /// properties, not these fields, to get a wired collection.
        /// </summary>
        private zalvevikAppointmentCollection m_arrAppointments;
        private zalvevikContactCollection m_arrContacts;
        private zalvevikLocationCollection m_arrLocations;
        private zalvevikTaskCollection m_arrTasks;
        private zalvevikCustomAreaCollection m_arrCustomAreas;

        /// <summary>
        /// There is one argument object per event, created once in the constructor and refilled by
        /// the Fire methods before every raise. A handler that keeps the args will therefore see
        /// later values.
        /// </summary>
        private AfterAppointmentAddEventArgs m_eventAfterAppointmentAddArgs;
        private AfterAppointmentChangeEventArgs m_eventAfterAppointmentChangeArgs;
        private AfterAppointmentRemovedEventArgs m_eventAfterAppointmentRemovedArgs;
        private AlarmEventArgs m_eventAlarmArgs;
        
        /// <summary>
        /// Private delegate fields behind the explicit event accessors below. Each is null while no
        /// handler is attached.
        /// </summary>
        private EventAfterAppointmentAddHandler m_eventAfterAppointmentAdd;
        private EventAfterAppointmentChangeHandler m_eventAfterAppointmentChange;
        private EventAfterAppointmentRemovedHandler m_eventAfterAppointmentRemoved;
        private EventAlarmHandler m_eventAlarm;
        private PropertyChangedHandler m_eventProperty;
        
        private AppointmentChangedHandler m_eventAppointment;
        private ContactChangedHandler m_eventContact;
        private LocationChangedHandler m_eventLocation;
        private TaskChangedHandler m_eventTask;
        private CustomAreaChangedHandler m_eventCustomArea;
        #endregion

        /// <summary>
        /// The reminder dialog is reused for every alarm. It is created in the constructor, and
        /// OnTimer builds a new one only if this public field has been set to null.
        /// </summary>
        public zalvevikReminderDialog m_objRemind = null;

        #region Constructor And Destructors
        /// <summary>
        /// Builds the alarm list and the shared event args, then starts the timer at the default
        /// 5000 ms period. Checking therefore begins as soon as the component exists, before any
        /// property is set.
        /// </summary>
        public zalvevikPIM() : base() 
        {
            m_arrAlarmItems = new AlarmItemCollection (this);

            m_eventAlarmArgs = new AlarmEventArgs();
            m_eventAfterAppointmentAddArgs = new AfterAppointmentAddEventArgs();
            m_eventAfterAppointmentChangeArgs = new AfterAppointmentChangeEventArgs();
            m_eventAfterAppointmentRemovedArgs = new AfterAppointmentRemovedEventArgs();

            m_objTimer = new System.Windows.Forms.Timer();
            m_objTimer.Tick += new System.EventHandler(this.OnTimer);
            m_objTimer.Interval = m_nAlarmInterval;
            // The timer is enabled at once rather than on demand. With an empty alarm list each
            // tick is just a pass that finds nothing.
            m_objTimer.Enabled = true;

            // Create the reminder dialog
            m_objRemind = new zalvevikReminderDialog();
        }

        /// <summary>
        /// Releases things in a fixed order: designer components, the alarm list, the timer, then
        /// the handlers on whichever data collections were created. Setting m_objTimer to null
        /// matters because OnTimer checks it before re-enabling the timer. Removing with new
        /// delegate instances works because delegate removal matches on target and method.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();

				// destroy our internal collection
				m_arrAlarmItems.Clear();

                // destroy our timer
                if(m_objTimer != null)
                {
                    m_objTimer.Dispose();
                    m_objTimer = null;
                }

                // remove our private event handlers
                if(m_arrAppointments != null)
                {
                    // Reached only if the Appointments getter ever ran. Each removal pairs with
                    // one subscription in that getter, including ItemPropertyChanged.
                    m_arrAppointments.Inserted -= new CollectionChange(this.OnAppointmentItemInserted);
                    m_arrAppointments.Removed -= new CollectionChange(this.OnAppointmentItemRemoved);
                    m_arrAppointments.Cleared -= new CollectionClear(this.OnAppointmentsCleared);
                    m_arrAppointments.SetComplete -= new CollectionSet(this.OnAppointmentItemSetComplete);
                    m_arrAppointments.ItemPropertyChanged -= new zalvevikAppointmentItem.PropChangeHandler(this.OnAppointmentsItemChanged);
                }

                // remove our private event handlers
                if(m_arrContacts != null)
                {
                    // Same pairing as for appointments, against the subscriptions made in the
                    // Contacts getter.
                    m_arrContacts.Inserted -= new CollectionChange(this.OnContactItemInserted);
                    m_arrContacts.Removed -= new CollectionChange(this.OnContactItemRemoved);
                    m_arrContacts.Cleared -= new CollectionClear(this.OnContactsCleared);
                    m_arrContacts.SetComplete -= new CollectionSet(this.OnContactItemSetComplete);
                    m_arrContacts.ItemPropertyChanged -= new zalvevikContactItem.PropChangeHandler(this.OnContactsItemChanged);
                }

                // remove our private event handlers
                if(m_arrLocations != null)
                {
                    // Same pairing against the subscriptions made in the Locations getter.
                    m_arrLocations.Inserted -= new CollectionChange(this.OnLocationItemInserted);
                    m_arrLocations.Removed -= new CollectionChange(this.OnLocationItemRemoved);
                    m_arrLocations.Cleared -= new CollectionClear(this.OnLocationsCleared);
                    m_arrLocations.SetComplete -= new CollectionSet(this.OnLocationItemSetComplete);
                    m_arrLocations.ItemPropertyChanged -= new zalvevikLocationItem.PropChangeHandler(this.OnLocationsItemChanged);
                }

                // remove our private event handlers
                if(m_arrTasks != null)
                {
                    // Same pairing against the subscriptions made in the Tasks getter.
                    m_arrTasks.Inserted -= new CollectionChange(this.OnTaskItemInserted);
                    m_arrTasks.Removed -= new CollectionChange(this.OnTaskItemRemoved);
                    m_arrTasks.Cleared -= new CollectionClear(this.OnTasksCleared);
                    m_arrTasks.SetComplete -= new CollectionSet(this.OnTaskItemSetComplete);
                    m_arrTasks.ItemPropertyChanged -= new zalvevikTaskItem.PropChangeHandler(this.OnTasksItemChanged);
                }

                // remove our private event handlers
                if(m_arrCustomAreas != null)
                {
                    m_arrCustomAreas.Inserted -= new CollectionChange(this.OnCustomAreaInserted);
                    m_arrCustomAreas.Removed -= new CollectionChange(this.OnCustomAreaRemoved);
                    m_arrCustomAreas.Cleared -= new CollectionClear(this.OnCustomAreasCleared);
                    m_arrCustomAreas.SetComplete -= new CollectionSet(this.OnCustomAreaSetComplete);
                    // Custom areas report item edits through AreaPropertyChanged instead of
                    // ItemPropertyChanged, matching the CustomAreas getter.
                    m_arrCustomAreas.AreaPropertyChanged -= new zalvevikCustomArea.PropChangeHandler(this.OnCustomAreaChanged);
                }
			}
			// Base disposal runs on both paths, including the finalizer path where disposing is
			// false and managed objects are left alone.
			base.Dispose( disposing );
		}
        #endregion

        #region Designer Generated Code
        private void InitializeComponent()
        {
        }
		#endregion

        #region Private Event Handlers Default Implementations
        /// <summary>
        /// Relays a collection-level item change as AppointmentChanged. The item is looked up
        /// again, so the index is its position at the moment of the change.
        /// </summary>
        private void OnAppointmentsItemChanged(zalvevikAppointmentItem objItem, zalvevikAppointmentItem.Property enumProp)
        {
            int nIndex = Appointments.IndexOf(objItem);
            this.OnAppointmentChanged(nIndex, enumProp);
        }

        /// <summary>
        /// Runs after an item enters Appointments and expects it to be a zalvevikAppointmentItem.
        /// It hooks the item's own PropertyChanged so later edits raise AfterAppointmentChange,
        /// raises PropertyChanged(Appointments), then raises AfterAppointmentAdd with the insert
        /// position.
        /// </summary>
        private void OnAppointmentItemInserted(int nIndex, object objValue)
        {
            zalvevikAppointmentItem objAppoint = objValue as zalvevikAppointmentItem;
            objAppoint.PropertyChanged += new zalvevikAppointmentItem.PropChangeHandler(this.OnAppointmentPropertyChanged);
            OnPropertyChanged(enumProperty.Appointments);

            // fire AfterAppointmentAdd
            this.FireAfterAppointmentAdd(nIndex, objAppoint);
        }

        /// <summary>
        /// Replacing an item in a slot raises only PropertyChanged(Appointments). No
        /// AfterAppointment event is raised for a set.
        /// </summary>
        private void OnAppointmentItemSetComplete(int nIndex, object objOldValue, object objNewValue)
        {
            OnPropertyChanged(enumProperty.Appointments);
        }

        /// <summary>
        /// Raises AfterAppointmentRemoved first, with the index the item had, then detaches the
        /// item handler. After that, a removed appointment no longer reaches AfterAppointmentChange
        /// through this component.
        /// </summary>
        private void OnAppointmentItemRemoved(int nIndex, object objValue)
        {
            zalvevikAppointmentItem objAppoint = objValue as zalvevikAppointmentItem;
            
            // fire AfterAppointmentRemoved
            this.FireAfterAppointmentRemoved(nIndex, objAppoint);
            
            objAppoint.PropertyChanged -= new zalvevikAppointmentItem.PropChangeHandler(this.OnAppointmentPropertyChanged);
            OnPropertyChanged(enumProperty.Appointments);
        }

        /// <summary>
        /// Clearing raises only PropertyChanged(Appointments), with no AfterAppointmentRemoved for
        /// each item.
        /// </summary>
        private void OnAppointmentsCleared()
        {
            OnPropertyChanged(enumProperty.Appointments);
        }

        /// <summary>
        /// Handler hooked on each inserted appointment, and protected virtual so a subclass can
        /// change how item edits map to AfterAppointmentChange. The changed property is not passed
        /// on, only the item and its current index.
        /// </summary>
        protected virtual void OnAppointmentPropertyChanged(zalvevikAppointmentItem item, zalvevikAppointmentItem.Property prop)
        {
            int nIndex = Appointments.IndexOf(item);

            // fire AfterAppointmentChange
            this.FireAfterAppointmentChange(nIndex, item);
        }


        /// <summary>
        /// Locations, contacts, tasks and custom areas follow a simpler pattern than appointments.
        /// Item edits relay to their own Changed event with the current index, and insert, set,
        /// remove and clear all collapse into one PropertyChanged value.
        /// </summary>
        private void OnLocationsItemChanged(zalvevikLocationItem objItem, zalvevikLocationItem.Property enumProp)
        {
            int nIndex = Locations.IndexOf(objItem);
            this.OnLocationChanged(nIndex, enumProp);
        }

        /// <summary>
        /// No per-item hook and no After event for locations. The collection's ItemPropertyChanged
        /// is the only path to LocationChanged.
        /// </summary>
        private void OnLocationItemInserted(int nIndex, object objValue)
        {
            OnPropertyChanged(enumProperty.Locations);
        }

        private void OnLocationItemSetComplete(int nIndex, object objOldValue, object objNewValue)
        {
            OnPropertyChanged(enumProperty.Locations);
        }

        private void OnLocationItemRemoved(int nIndex, object objValue)
        {
            OnPropertyChanged(enumProperty.Locations);
        }

        private void OnLocationsCleared()
        {
            OnPropertyChanged(enumProperty.Locations);
        }


        /// <summary>
        /// The index comes from Contacts at the time of the change, the same lookup the other kinds
        /// use.
        /// </summary>
        private void OnContactsItemChanged(zalvevikContactItem objItem, zalvevikContactItem.Property enumProp)
        {
            int nIndex = Contacts.IndexOf(objItem);
            this.OnContactChanged(nIndex, enumProp);
        }

        /// <summary>
        /// Contacts get no per-item hook either. ContactChanged comes only from the collection's
        /// ItemPropertyChanged.
        /// </summary>
        private void OnContactItemInserted(int nIndex, object objValue)
        {
            OnPropertyChanged(enumProperty.Contacts);
        }

        private void OnContactItemSetComplete(int nIndex, object objOldValue, object objNewValue)
        {
            OnPropertyChanged(enumProperty.Contacts);
        }

        private void OnContactItemRemoved(int nIndex, object objValue)
        {
            OnPropertyChanged(enumProperty.Contacts);
        }

        private void OnContactsCleared()
        {
            OnPropertyChanged(enumProperty.Contacts);
        }


        /// <summary>
        /// Task edits reach TaskChanged through this lookup, with the task's current position in
        /// Tasks.
        /// </summary>
        private void OnTasksItemChanged(zalvevikTaskItem objItem, zalvevikTaskItem.Property enumProp)
        {
            int nIndex = Tasks.IndexOf(objItem);
            this.OnTaskChanged(nIndex, enumProp);
        }

        /// <summary>
        /// Every task collection change, whatever its kind, surfaces as PropertyChanged(Tasks).
        /// </summary>
        private void OnTaskItemInserted(int nIndex, object objValue)
        {
            OnPropertyChanged(enumProperty.Tasks);
        }

        private void OnTaskItemSetComplete(int nIndex, object objOldValue, object objNewValue)
        {
            OnPropertyChanged(enumProperty.Tasks);
        }

        private void OnTaskItemRemoved(int nIndex, object objValue)
        {
            OnPropertyChanged(enumProperty.Tasks);
        }

        private void OnTasksCleared()
        {
            OnPropertyChanged(enumProperty.Tasks);
        }


        /// <summary>
        /// Custom-area insert, set, remove and clear all raise PropertyChanged(CustomAreas) and
        /// nothing else.
        /// </summary>
        private void OnCustomAreaInserted(int nIndex, object objValue)
        {
            OnPropertyChanged(enumProperty.CustomAreas);
        }
        
        private void OnCustomAreaSetComplete(int nIndex, object objOldValue, object objNewValue)
        {
            OnPropertyChanged(enumProperty.CustomAreas);
        }
        
        private void OnCustomAreaRemoved(int nIndex, object objValue)
        {
            OnPropertyChanged(enumProperty.CustomAreas);
        }
        
        private void OnCustomAreasCleared()
        {
            OnPropertyChanged(enumProperty.CustomAreas);
        }
        
        /// <summary>
        /// The call inside resolves by argument types to the int-index OnCustomAreaChanged further
        /// down, which raises CustomAreaChanged.
        /// </summary>
        private void OnCustomAreaChanged(zalvevikCustomArea objItem, zalvevikCustomArea.Property enumProp)
        {
            int nIndex = CustomAreas.IndexOf(objItem);
            this.OnCustomAreaChanged(nIndex, enumProp);
        }
        #endregion

        #region OnTimer
        /// <summary>
        /// Works in two passes. The first walks the alarm list front to back; for each armed item
        /// whose reminder time has come, it disarms the item, raises Alarm, plays its sound and, if
        /// ReminderDialog is on, shows the dialog and may re-arm the item on snooze. The second
        /// pass, run only with AlarmAutoClear, removes spent items working from the back. The
        /// method is public, so calling it directly forces a check.
        /// </summary>
        public void OnTimer(Object source, EventArgs e)
        {
            for(int nIndex=0;nIndex < m_arrAlarmItems.Count;nIndex++)
            {
                // get current Alarmitem
                zalvevikAppointmentItem objApp = m_arrAlarmItems[nIndex];
                // Items with ReminderSet off are skipped, which covers both items never armed and
                // items already fired.
                if(objApp.ReminderSet)
                {
                    
                    // do the math, and find if it's time to declare alarms
                    int nMinutes = objApp.ReminderMinutesBeforeStart - (objApp.ReminderMinutesBeforeStart*2);
                    DateTime dtTime = objApp.Start.AddMinutes(nMinutes);
                    // The comparison is against local DateTime.Now, so Start is treated as local
                    // time. A reminder time that is already past when the item is added fires on
                    // the next tick.
                    if(dtTime <= DateTime.Now)
                    {
                        // disable the alarm so we don't get fired over and over
                        objApp.ReminderSet = false;
                        
                        // fire our event
                        this.FireAlarm(nIndex, objApp);

                        // play sound for reminder
                        if (objApp.ReminderPlaySound && 
                            objApp.ReminderSoundFile.Length > 0 &&
                            System.IO.File.Exists(objApp.ReminderSoundFile))
                        {
                            // Sound plays only when requested, the path is non-empty and the file
                            // exists. ReminderSoundFile must not be null, since its Length is read
                            // first. Because playback is asynchronous, the tick goes straight on
                            // to the dialog.
                            PlaySound(objApp.ReminderSoundFile, 
                                      System.IntPtr.Zero, 
                                      enumSoundFlags.SND_ASYNC | enumSoundFlags.SND_FILENAME);
                        }

                        // if this control should display its own reminder dialog
                        if (m_bReminderDialog)
                        {
                            //
                            // Create dialog when dialog is null.
                            if (m_objRemind == null)
                                m_objRemind = new zalvevikReminderDialog (objApp);
                            else
                                m_objRemind.Appointment = objApp;

                            m_objRemind.ClearState();

                            // 
                            // Show dialog. The timer is paused while the modal dialog runs so
                            // that no nested tick changes the alarm list under this loop.
                            bool bTimerWasEnabled = m_objTimer != null && m_objTimer.Enabled;
                            // Records whether the timer was running so the finally block restores
                            // only that state, and restores it even if ShowDialog throws.
                            if (bTimerWasEnabled)
                                m_objTimer.Enabled = false;
                            try
                            {
                                // ShowDialog blocks this tick until the dialog closes, so later
                                // items in the list wait behind it.
                                m_objRemind.ShowDialog();
                            }
                            finally
                            {
                                if (bTimerWasEnabled && m_objTimer != null)
                                    m_objTimer.Enabled = true;
                            }

                            //
                            // Process user response to dialog.
                            if (m_objRemind.ReminderState == zalvevikReminderDialog.enumReminderState.Snooze)
                            {
                                //
                                // User clicked snooze.
                                nMinutes = m_objRemind.Appointment.ReminderMinutesBeforeStart;
                                // On snooze, the ReminderMinutesBeforeStart found on the dialog's
                                // Appointment goes through the same -R arithmetic. With Start
                                // 10:00 and a value of 5, dtTime is 9:55, and the item is re-armed
                                // only if 9:55 is still ahead of now.
                                nMinutes = nMinutes - (nMinutes * 2);
                                dtTime = objApp.Start.AddMinutes(nMinutes);

                                //
                                // Snooze time is still in the future.
                                if (dtTime > DateTime.Now)
                                {
                                    // Copies the value back and re-arms the item at nIndex. The
                                    // timer was paused during the dialog, so no nested tick ran
                                    // this loop in the meantime.
                                    this.m_arrAlarmItems[nIndex].ReminderMinutesBeforeStart = m_objRemind.Appointment.ReminderMinutesBeforeStart;
                                    this.m_arrAlarmItems[nIndex].ReminderSet = true;
                                }
                                else
                                {
                                    // Disable the reminder by doing nothing.
                                    // The alarm was disabled before the call to show the dialog box above.
                                }
                            }
                        }  // End If bReminderDialog
                    }  // End if dtDate <= Now
                }  // End if have a reminder
            } // End For Each item

            //
            // Auto clear the reminder items from the collection when the notification time has passed.
            if (m_bAlarmAutoClear == true)
            {
                // Walks backward so RemoveAt never shifts an item that has not been visited yet.
                // With spent items at 0, 1 and 2, removal goes 2, 1, 0 and none is skipped.
                for (int nIndex = m_arrAlarmItems.Count - 1; nIndex >= 0; nIndex--)
                {
                    zalvevikAppointmentItem objItem = m_arrAlarmItems[nIndex];
                    int nMinutes = objItem.ReminderMinutesBeforeStart - (objItem.ReminderMinutesBeforeStart * 2);
                    DateTime dtTime = objItem.Start.AddMinutes(nMinutes);

                    // An item goes only when its reminder time has been reached and ReminderSet is
                    // off. A snoozed item has been re-armed and stays; an item switched off before
                    // its time stays until that time passes.
                    if (dtTime <= DateTime.Now && objItem.ReminderSet == false)
                        this.Alarms.RemoveAt(nIndex);
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Draws one built-in bitmap at the rectangle's top-left corner and reports whether it
        /// drew. Codes -2 through -25 select embedded resources. Any other value, including 0, -1
        /// and positives, leaves the stream null and returns false without touching graphics. The
        /// image is drawn at its own size, and the rectangle's width and height are not used.
        /// </summary>
        public bool PaintPIMImage(System.Drawing.Graphics graphics, Rectangle rcImage, int nImage)
        {
            bool bPainted = false;

            System.IO.Stream objStream = null;
            // These are namespace-qualified manifest resource names. A name missing from the
            // assembly also yields a null stream and a false result.
            if (nImage == -2) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Reminder.bmp");

            else if (nImage == -3) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Reminder2.bmp");

            else if (nImage == -4) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Person1.bmp");

            else if (nImage == -5) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Person2.bmp");

            else if (nImage == -6) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Person3.bmp");

            else if (nImage == -7) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Clock.bmp");

            else if (nImage == -8) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Clock2.bmp");

            else if (nImage == -9) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Clock3.bmp");

            else if (nImage == -10) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Phone.bmp");

            else if (nImage == -11) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Phone2.bmp");

            else if (nImage == -12) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Phone3.bmp");

            else if (nImage == -13) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_World.bmp");

            else if (nImage == -14) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Journal.bmp");

            else if (nImage == -15) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Home.bmp");

            else if (nImage == -16) objStream =this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Inquire.bmp");

            else if (nImage == -17) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Question.bmp");

            else if (nImage == -18) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Idea.bmp");

            else if (nImage == -19) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Letter.bmp");

            else if (nImage == -20) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Mail.bmp");

            else if (nImage == -21) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_NotAllowed.bmp");

            else if (nImage == -22) objStream =this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_FolderClose.bmp");

            else if (nImage == -23) objStream =this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_FolderOpen.bmp");

            else if (nImage == -24) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Attatch.bmp");

            else if (nImage == -25) objStream = this.GetType().Assembly.GetManifestResourceStream("Zalvevik.PIM.Pim_Flag.bmp");

            // Only a found resource is decoded and drawn, so bPainted becomes true only on this
            // path.
            if (objStream != null)
            {
                Bitmap bitmap = new Bitmap(objStream);
                
                // replace Magenta color with transparency
                bitmap.MakeTransparent (Color.Magenta);

                // Position image in cell 
                graphics.DrawImageUnscaled(bitmap, rcImage.X, rcImage.Y);
                bPainted = true;

                // Destroy memory 
                bitmap.Dispose();
            }

            return bPainted;
        }
        #endregion

        #region Public Properties 
        /// <summary>
        /// Read on every tick, so a change takes effect at the next timer tick with no other side
        /// effect.
        /// </summary>
        [Category("Alarm")]
        [DefaultValue(true)]
        [Description("Determines if appointments will be removed from the collection after their alarm is triggered.")]
        public virtual bool AlarmAutoClear
        {
            get { return m_bAlarmAutoClear; }

            set { m_bAlarmAutoClear = value; }
        }

        [Category("Alarm")]
        [Description("Determines the frequency of the timer used to determine if an alarm has been triggered.")]
        [DefaultValue(5000)]
        public virtual int AlarmInterval
        { 
            get { return m_nAlarmInterval; }

            // Values below 100 are ignored without error and keep the previous period. An accepted
            // value updates the running timer at once: setting 50 leaves 5000 in place, while
            // setting 1000 makes ticks once a second.
            set { if(value >= 100) 
                  {
                      m_nAlarmInterval = value;
                      if(m_objTimer != null)
                        m_objTimer.Interval = value;
                  }
                }
        }

        /// <summary>
        /// Read-only, so callers edit the collection itself. It is created in the constructor and
        /// is never null before Dispose.
        /// </summary>
        [Category("Alarm")]
        [Description("The collection of the various contacts in the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        public AlarmItemCollection Alarms
        {
            get { return m_arrAlarmItems; }
        }

        [Category("Collections")]
        [Description("Determines the Appointments collection for the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public zalvevikAppointmentCollection Appointments
        {
            // First access creates the collection and wires all five notifications to this
            // component; later accesses return the same instance. Any read of the property creates
            // it, including the IndexOf lookups in the handlers above.
            get 
            {  if(m_arrAppointments == null)
               {
                   m_arrAppointments = new zalvevikAppointmentCollection();
                   m_arrAppointments.ItemPropertyChanged += new zalvevikAppointmentItem.PropChangeHandler(this.OnAppointmentsItemChanged);
                   m_arrAppointments.Inserted += new CollectionChange(this.OnAppointmentItemInserted);
                   m_arrAppointments.Removed += new CollectionChange(this.OnAppointmentItemRemoved);
                   m_arrAppointments.Cleared += new CollectionClear(this.OnAppointmentsCleared);
                   m_arrAppointments.SetComplete += new CollectionSet(this.OnAppointmentItemSetComplete);
                }
                return m_arrAppointments;
            }
        }

        [Category("Collections")]
        [Description("Determines the Contacts collection for the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public zalvevikContactCollection Contacts
        {
            // Same lazy creation and wiring as Appointments, but contact inserts raise only
            // PropertyChanged, not an After event.
            get 
            {  if(m_arrContacts == null)
               {
                   m_arrContacts = new zalvevikContactCollection();
                   m_arrContacts.ItemPropertyChanged += new zalvevikContactItem.PropChangeHandler(this.OnContactsItemChanged);
                   m_arrContacts.Inserted += new CollectionChange(this.OnContactItemInserted);
                   m_arrContacts.Removed += new CollectionChange(this.OnContactItemRemoved);
                   m_arrContacts.Cleared += new CollectionClear(this.OnContactsCleared);
                   m_arrContacts.SetComplete += new CollectionSet(this.OnContactItemSetComplete);
               }
               return m_arrContacts;
            }
        }

        [Category("Collections")]
        [Description("Determines the Appointments collection for the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public zalvevikCustomAreaCollection CustomAreas
        {
            // Same lazy creation as the other collections, except that item edits arrive through
            // AreaPropertyChanged.
            get
            {  if(m_arrCustomAreas == null)
               {
                   m_arrCustomAreas = new zalvevikCustomAreaCollection();
                   m_arrCustomAreas.AreaPropertyChanged += new zalvevikCustomArea.PropChangeHandler(this.OnCustomAreaChanged);
                   m_arrCustomAreas.Inserted += new CollectionChange(this.OnCustomAreaInserted);
                   m_arrCustomAreas.Removed += new CollectionChange(this.OnCustomAreaRemoved);
                   m_arrCustomAreas.Cleared += new CollectionClear(this.OnCustomAreasCleared);
                   m_arrCustomAreas.SetComplete += new CollectionSet(this.OnCustomAreaSetComplete);
               }
               return m_arrCustomAreas;
            }
        }

        [Category("Collections")]
        [Description("Determines the Locations collection for the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public zalvevikLocationCollection Locations
        {
            // Created and wired on first read. The handler set matches the removals done in
            // Dispose.
            get 
            {  if(m_arrLocations == null)
               {
                   m_arrLocations = new zalvevikLocationCollection();
                   m_arrLocations.ItemPropertyChanged += new zalvevikLocationItem.PropChangeHandler(this.OnLocationsItemChanged);
                   m_arrLocations.Inserted += new CollectionChange(this.OnLocationItemInserted);
                   m_arrLocations.Removed += new CollectionChange(this.OnLocationItemRemoved);
                   m_arrLocations.Cleared += new CollectionClear(this.OnLocationsCleared);
                   m_arrLocations.SetComplete += new CollectionSet(this.OnLocationItemSetComplete);
               }
               return m_arrLocations;
            }
        }

        [Category("Collections")]
        [Description("Determines the Tasks collection for the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public zalvevikTaskCollection Tasks
        {
            // Created and wired on first read, like the other four collections.
            get 
            {  if(m_arrTasks == null)
               {
                   m_arrTasks = new zalvevikTaskCollection();
                   m_arrTasks.ItemPropertyChanged += new zalvevikTaskItem.PropChangeHandler(this.OnTasksItemChanged);
                   m_arrTasks.Inserted += new CollectionChange(this.OnTaskItemInserted);
                   m_arrTasks.Removed += new CollectionChange(this.OnTaskItemRemoved);
                   m_arrTasks.Cleared += new CollectionClear(this.OnTasksCleared);
                   m_arrTasks.SetComplete += new CollectionSet(this.OnTaskItemSetComplete);
               }
               return m_arrTasks;
            }
        }

        /// <summary>
        /// Read by OnTimer at the moment an alarm fires. Turning it off does not affect the Alarm
        /// event or sound playback.
        /// </summary>
        [Category("Alarm")]
        [Description("Determines if the reminder dialog will be displayed when the alarm is triggered.")]
        [DefaultValue(false)]
        public virtual bool ReminderDialog
        {
            get { return m_bReminderDialog; }

            set { m_bReminderDialog = value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Explicit accessors keep handlers in private fields so the protected virtual On methods
        /// can raise them. Those On methods are the override point for subclasses and do nothing
        /// while no handler is attached.
        /// </summary>
        [Category("Action")]
        [Description("Event fired after an appointment is added.")]
        public event EventAfterAppointmentAddHandler AfterAppointmentAdd
        {
            add
            {
                m_eventAfterAppointmentAdd += value;
            }
            remove
            {
                m_eventAfterAppointmentAdd -= value;
            }
        }

        /// <summary>
        /// Called by FireAfterAppointmentAdd with the shared args object.
        /// </summary>
        protected virtual void OnAfterAppointmentAdd(AfterAppointmentAddEventArgs e)
        {
            if(m_eventAfterAppointmentAdd != null)
                m_eventAfterAppointmentAdd(this, e);
        }


        [Category("Action")]
        [Description("Event fired after the time or column an appointment changes.")]
        public event EventAfterAppointmentChangeHandler AfterAppointmentChange
        {
            add
            {
                m_eventAfterAppointmentChange += value;
            }
            remove
            {
                m_eventAfterAppointmentChange -= value;
            }
        }

        /// <summary>
        /// Called by FireAfterAppointmentChange, which runs for edits to appointments hooked at
        /// insert time.
        /// </summary>
        protected virtual void OnAfterAppointmentChange(AfterAppointmentChangeEventArgs e)
        {
            if(m_eventAfterAppointmentChange != null)
                m_eventAfterAppointmentChange(this, e);
        }


        [Category("Action")]
        [Description("Event is fired after a new appointment is removed.")]
        public event EventAfterAppointmentRemovedHandler AfterAppointmentRemoved
        {
            add
            {
                m_eventAfterAppointmentRemoved += value;
            }
            remove
            {
                m_eventAfterAppointmentRemoved -= value;
            }
        }

        /// <summary>
        /// Called by FireAfterAppointmentRemoved while the removed item is still hooked.
        /// </summary>
        protected virtual void OnAfterAppointmentRemoved(AfterAppointmentRemovedEventArgs e)
        {
            if(m_eventAfterAppointmentRemoved != null)
                m_eventAfterAppointmentRemoved(this, e);
        }


        [Category("Action")]
        [Description("Event fired when an alarm is triggered.")]
        public event EventAlarmHandler Alarm
        {
            add
            {
                m_eventAlarm += value;
            }
            remove
            {
                m_eventAlarm -= value;
            }
        }

        /// <summary>
        /// Called by FireAlarm from the tick handler, before any sound or dialog for that alarm.
        /// </summary>
        protected virtual void OnAlarm(AlarmEventArgs e)
        {
            if(m_eventAlarm != null)
                m_eventAlarm(this, e);
        }


        /// <summary>
        /// Raised by every insert, set, remove and clear handler of the five data collections.
        /// </summary>
        [Category("Action")]
        [Description("Event fired when a property is changed.")]
        public event PropertyChangedHandler PropertyChanged
        {
            add
            {
                m_eventProperty += value;
            }
            remove
            {
                m_eventProperty -= value;
            }
        }

        /// <summary>
        /// Passes only the enum value, so subscribers must re-read the matching collection to learn
        /// what changed.
        /// </summary>
        protected virtual void OnPropertyChanged(enumProperty objProperty)
        {
            if(m_eventProperty != null)
                m_eventProperty(objProperty);
        }


        /// <summary>
        /// Comes from the Appointments collection's ItemPropertyChanged. This is separate from
        /// AfterAppointmentChange, which comes from the per-item hook.
        /// </summary>
        public event AppointmentChangedHandler AppointmentChanged
        {
            add
            {
                m_eventAppointment += value;
            }
            remove
            {
                m_eventAppointment -= value;
            }
        }

        /// <summary>
        /// Receives the index found by IndexOf at the time of the change, together with the changed
        /// property.
        /// </summary>
        protected virtual void OnAppointmentChanged(int nIndex, zalvevikAppointmentItem.Property objProperty)
        {
            if(m_eventAppointment != null)
                m_eventAppointment(nIndex, objProperty);
        }

        public event ContactChangedHandler ContactChanged
        {
            add
            {
                m_eventContact += value;
            }
            remove
            {
                m_eventContact -= value;
            }
        }

        /// <summary>
        /// Raised from OnContactsItemChanged with the contact's current index.
        /// </summary>
        protected virtual void OnContactChanged(int nIndex, zalvevikContactItem.Property objProperty)
        {
            if(m_eventContact != null)
                m_eventContact(nIndex, objProperty);
        }

        public event LocationChangedHandler LocationChanged
        {
            add
            {
                m_eventLocation += value;
            }
            remove
            {
                m_eventLocation -= value;
            }
        }

        /// <summary>
        /// Raised from OnLocationsItemChanged with the location's current index.
        /// </summary>
        protected virtual void OnLocationChanged(int nIndex, zalvevikLocationItem.Property objProperty)
        {
            if(m_eventLocation != null)
                m_eventLocation(nIndex, objProperty);
        }

        public event TaskChangedHandler TaskChanged
        {
            add
            {
                m_eventTask += value;
            }
            remove
            {
                m_eventTask -= value;
            }
        }

        /// <summary>
        /// Raised from OnTasksItemChanged with the task's current index.
        /// </summary>
        protected virtual void OnTaskChanged(int nIndex, zalvevikTaskItem.Property objProperty)
        {
            if(m_eventTask != null)
                m_eventTask(nIndex, objProperty);
        }

        public event CustomAreaChangedHandler CustomAreaChanged
        {
            add
            {
                m_eventCustomArea += value;
            }
            remove
            {
                m_eventCustomArea -= value;
            }
        }

        /// <summary>
        /// Target of the two-argument call in the custom-area item handler.
        /// </summary>
        protected virtual void OnCustomAreaChanged(int nIndex, zalvevikCustomArea.Property objProperty)
        {
            if(m_eventCustomArea != null)
                m_eventCustomArea(nIndex, objProperty);
        }
        #endregion

        #region FireEvents
        /// <summary>
        /// Hidden from the designer and from IntelliSense, but public so outside code can raise the
        /// event. It overwrites the shared args, so handlers must copy Index and Appointment if
        /// they need them after returning.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(true)]
        public void FireAfterAppointmentAdd(int nIndex, zalvevikAppointmentItem objAppoint)
        {
            m_eventAfterAppointmentAddArgs.Index = nIndex;
            m_eventAfterAppointmentAddArgs.Appointment = objAppoint;

            OnAfterAppointmentAdd(m_eventAfterAppointmentAddArgs);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(true)]
        public void FireAfterAppointmentChange(int nIndex, zalvevikAppointmentItem objAppoint)
        {
            // Refills the single change args object; a change raised from inside a handler
            // overwrites the values the outer handler is still reading.
            m_eventAfterAppointmentChangeArgs.Index = nIndex;
            m_eventAfterAppointmentChangeArgs.Appointment = objAppoint;
            OnAfterAppointmentChange(m_eventAfterAppointmentChangeArgs);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(true)]
        public void FireAfterAppointmentRemoved(int nIndex, zalvevikAppointmentItem objApp)
        {
            // The index is the position the item had before removal, as passed by the collection's
            // Removed notification.
            m_eventAfterAppointmentRemovedArgs.Index = nIndex;
            m_eventAfterAppointmentRemovedArgs.Appointment = objApp;

            this.OnAfterAppointmentRemoved(m_eventAfterAppointmentRemovedArgs);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Localizable(true)]
        public void FireAlarm(int nIndex, zalvevikAppointmentItem objAppoint)
        {
            // The index is the item's position in the alarm list, not in Appointments, since
            // OnTimer passes its loop index.
            m_eventAlarmArgs.Index = nIndex;
            m_eventAlarmArgs.Appointment = objAppoint;
           
            OnAlarm(m_eventAlarmArgs);
        }
        #endregion
	}
}
