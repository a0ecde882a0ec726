using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using PELMEDEX.InteractionClient.AddIn; 
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.Common.Win32;
// using PELMEDEX.ThinClient.ClientTypes;  // binds nothing in the tree
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.Alerting
{ 
	public class Toaster : IDisposable, IConnManagerCallback
	{
		#region Constructors (1)

		// singleton pattern
		static readonly object padlock = new object();

		static Toaster _instance = null;

		// toast windows currently shown
		ArrayList _arrToastForms = new ArrayList();

		// the single work item toast, if one is shown
		WorkItemToast _workItemToast;
        
		private Toaster()
        {
            TraceTopics.Alerting.note("Toast ctor");

            // The singleton subscribes for its whole life. NewConn then attaches the memo handlers
            // on each new connection.
            ConnManager.Subscribe(this);

			// interaction required to pop new toast window
            MonitoredQueuesEvents.Instance.OnInteractionAlerting += new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionAlerting);
        }

		#endregion Constructors

        #region Methods (25)

		/// <summary>
		/// Pops a new toast form
		/// </summary>
		/// <param name="formNewToast"></param>
		public static void PopNewToast(Form formNewToast)
		{
			Instance.PopNewToastInternal(formNewToast);
		}

		/// <summary>
		/// This is used by the ExtendedInteractions addin to know when a work item was held
		/// So that we can play our alert sound if one is configured on an agent's workstation
		/// </summary>
		public event EventHandler<InteractionEventArgs> WorkItemHeld;
        public void InvokeWorkItemHeldEvent(InteractionEventArgs e)
        {
            try
            {
                TraceTopics.Alerting.note("Invoking WorkItemHeld event");
                // The delegate is copied to a local so an unsubscribe between the null check and
                // the call cannot cause a null call.
                EventHandler<InteractionEventArgs> wiHeld = WorkItemHeld;
                if (wiHeld != null)
                {
                    // An exception from a subscriber is logged, not thrown, so the remaining
                    // subscribers may not run.
                    wiHeld(this, e);
                }
                else
                {
                    TraceTopics.Alerting.note("No subscribers to WorkItemHeld event, continuing");
                }
            }
            catch (Exception generalException)
            {
                TraceTopics.Alerting.exception(generalException);
            }
        }

		/// <summary>
		/// Dispose of my instance
		/// </summary>
        public void Dispose()
        {
            TraceTopics.Alerting.note("Toast Dispose");
            // The connection subscription and the memo handlers are not undone here.
            MonitoredQueuesEvents.Instance.OnInteractionAlerting -= new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionAlerting);
            m_OnRequestUpdate = null;
            m_BeforeToast = null;
        }

        /// <summary>
        /// Raised when a toast is shown, before it's made visible
        /// </summary>
        public event EventHandler<InteractionCancelEventArgs> BeforeToast
        {
            add { m_BeforeToast += value; }
            remove { m_BeforeToast -= value; }
        }
        event EventHandler<InteractionCancelEventArgs> m_BeforeToast;

        /// <summary>
        /// Returns our single instance, creating it as needed.
        /// </summary>
        public static Toaster Instance
		{
			get
			{
				lock (padlock)
				{
					// Creation is under the lock, so threads racing on first access all get the
					// same instance.
					if (_instance == null)
					{
						_instance = new Toaster();
					}
					return _instance;
				}
			}
		}

		/// <summary>
		/// Pop a memo toast
		/// </summary>
		/// <param name="Message">Message to display</param>
		/// <param name="Timeout">how long to display in seconds</param>
		public static void PopMemoToast(string Message, int Timeout)
		{
			PopMemoToast(Message, Timeout, null);
		}

		/// <summary>
		/// Pop a memo toast
		/// </summary>
		/// <param name="message">Message to display</param>
		/// <param name="timeoutSeconds">how long to display in seconds</param>
        /// <param name="icon">icon to display on the toast, or null for the default</param>
		/// <param name="actions">Actions to display on the toast</param>
		public static void PopMemoToast(string message, int timeoutSeconds, Icon icon, params ToastAction[] actions)
		{
			ClientMemoStruct memo = new ClientMemoStruct
			{
                MessageText = message,
                Icon = icon,
                PopupType = true,
                DisplayTime = timeoutSeconds,
                MemoActions = actions
			};

			// This uses Instance, so a memo popped before anything else creates the singleton
			// creates it here.
			Instance.GeneralEvents_NewClientMemo(memo);
		}

		/// <summary>
		/// Pop an Error memo toast
		/// </summary>
		/// <param name="message">Message to display</param>
		/// <param name="timeoutSeconds">how long to display in seconds</param>
		/// <param name="actions">Actions to display on the toast</param>
		public static void PopErrorMemoToast(string message, int timeoutSeconds, params ToastAction[] actions)
		{
			PopMemoToast(message, timeoutSeconds, SystemIcons.Error, actions);
		}

		/// <summary>
		/// Pop an Information memo toast
		/// </summary>
		/// <param name="message">Message to display</param>
		/// <param name="timeoutSeconds">how long to display in seconds</param>
		/// <param name="actions">Actions to display on the toast</param>
		public static void PopInformationMemoToast(string message, int timeoutSeconds, params ToastAction[] actions)
		{
			PopMemoToast(message, timeoutSeconds, SystemIcons.Information, actions);
		}

		/// <summary>
		/// Pop an Question memo toast
		/// </summary>
		/// <param name="message">Message to display</param>
		/// <param name="timeoutSeconds">how long to display in seconds</param>
		/// <param name="actions">Actions to display on the toast</param>
		public static void PopQuestionMemoToast(string message, int timeoutSeconds, params ToastAction[] actions)
		{
			PopMemoToast(message, timeoutSeconds, SystemIcons.Question, actions);
		}

		/// <summary>
		/// Pop an Exclamation memo toast
		/// </summary>
		/// <param name="message">Message to display</param>
		/// <param name="timeoutSeconds">how long to display in seconds</param>
		/// <param name="actions">Actions to display on the toast</param>
		public static void PopExclamationMemoToast(string message, int timeoutSeconds, params ToastAction[] actions)
		{
			PopMemoToast(message, timeoutSeconds, SystemIcons.Exclamation, actions);
		}

        /// <summary>
        /// IConnManagerCallback member
        /// </summary>
        public event EventHandler OnRequestUpdate
        {
            add { m_OnRequestUpdate += value; }
            remove { m_OnRequestUpdate -= value; }
        }
        event EventHandler m_OnRequestUpdate;

        /// <summary>
        /// IConnManagerCallback member
        /// </summary>
        public void RequestUpdate()
        {
            EventsHelper.Raise(m_OnRequestUpdate, this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Tests whether the given queue name is for the current user's system queue.
        /// </summary>
        /// <param name="queueName">Queue name to test.</param>
        /// <returns>True if the given queue name is for the current user's system queue.</returns>
        private bool IsMyInteractions(string queueName)
        {
            // The comparison ignores case and uses the invariant culture, so queue name casing
            // from the server does not matter.
            return string.Compare(queueName, "System Queue:" + ConnManager.Connection.UserId, true, CultureInfo.InvariantCulture) == 0;
        }

        /// <summary>
		/// Calculates the toast form for a given interaction.  This function also handles setting up interaction for work item displays
		/// </summary>
		/// <param name="interaction">Interaction being evaluated</param>
		/// <returns></returns>
        private Form CreateToastForInteraction(Interaction interaction, MonitoredQueue monitoredQueue)
        {
            string strInteractionType;
            ConnManager.Interactions.QueryWatchedAttribute(interaction, InteractionAttributeName.InteractionType, out strInteractionType);

            if (strInteractionType == "Chat")
            {
                //var's for the conf id's
                string strConferenceID;
                string strTransferParentConferenceID;

                //check for CONFERENCEID, if it doesn't exist, error out, otherwise just assume it's -1
                if (!ConnManager.Interactions.QueryWatchedAttribute(interaction, InteractionAttributeName.ConferenceId, out strConferenceID))
                {
                    TraceTopics.Alerting.error("Toaster.CreateToastForInteraction: Could not get the Conference ID.");
                }

                int nConfId = -1;
                if (strConferenceID != null && strConferenceID.Length > 0)
                {
                    nConfId = Convert.ToInt32(strConferenceID);
                }

                //check if transfer parent conf id is there for when pickup conference could cause a transient error
                //if it doesn't exist, error out, otherwise just assume it's -1
                if (!ConnManager.Interactions.QueryWatchedAttribute(interaction, ChatInteractionAttributeName.ParentConferenceId, out strTransferParentConferenceID))
                { 
                    TraceTopics.Alerting.error("Toaster.CreateToastForInteraction: Could not get the Parent Conference Id.");
                }

                int nTransferParentConfId = -1;
                if (strTransferParentConferenceID != null && strTransferParentConferenceID.Length > 0)
                {
                    nTransferParentConfId = Convert.ToInt32(strTransferParentConferenceID);
                }

                //a chat with both a conference and a transfer parent conference is picked up directly
                if (nConfId > 0 && nTransferParentConfId > 0)
                {
                    //pick it up
                    ConnManager.Interactions.BeginPickup(interaction, null, null);

                    //results in not popping up the toast
                    return null;
                }
            }

            //create the toast window
            InteractionToast interactionToast = null;

            //regular interaction, proceed as normal
            interactionToast = new InteractionToast(interaction, monitoredQueue);

            return interactionToast;
        }

        /// <summary>
        /// Callback when a memo is deleted
        /// </summary>
        /// <param name="MsgName"></param>
        private void GeneralEvents_ClientMemoDeleted(string MsgName)
        {
            // make sure this happens on the GUI thread
            if (PrimeForm.Form.InvokeRequired)
            {
                // The handler is re-posted to the main form so that closing forms happens on the
                // GUI thread. BeginInvoke returns at once, and the deletion runs later.
                ClientMemoDeletedEvent del = (test) => GeneralEvents_ClientMemoDeleted(test);
                PrimeForm.Form.BeginInvoke(del, MsgName);
                return;
            }

            using (TraceTopics.Alerting.scope("Toaster: GeneralEvents_ClientMemoDeleted"))
            {
                if (MsgName == null || MsgName.Length == 0)
                {
                    TraceTopics.Alerting.note("Toaster: GeneralEvents_ClientMemoDeleted can't delete memo with no name");
                    return;
                }

                ClientMemoToast popupforThis = null;

                bool bFound = false;
                // The lock covers only the search. Close runs outside it, because Closed removes
                // the form from this same list.
                lock (_arrToastForms.SyncRoot)
                {
                    TraceTopics.Alerting.note("Toaster: GeneralEvents_ClientMemoDeleted looking for memo:{}", MsgName);
                    //find the form to close, if we can
                    foreach (object oForm in _arrToastForms)
                    {
                        popupforThis = oForm as ClientMemoToast;
                        if (popupforThis != null && MsgName == popupforThis.MemoName)
                        {
                            TraceTopics.Alerting.note("Toaster: GeneralEvents_ClientMemoDeleted found it");
                            bFound = true;
                            break;
                        }
                    }
                }
                if (bFound)
                {
                    // Only the first memo toast with this name is closed. Duplicates are already
                    // blocked when memos are popped.
                    popupforThis.Close();
                }
            }
        }
        
		/// <summary>
		/// Callback for when a new memo is delivered from the server
		/// </summary>
		/// <param name="memo"></param>
        void GeneralEvents_NewClientMemo(ClientMemoStruct memo)
        {
            // make sure this happens on the GUI thread
            if (PrimeForm.Form.InvokeRequired)
            {
                // Memo events may come from a connection thread, so the memo is handled again on
                // the GUI thread.
                ClientMemoEvent del = (test) => GeneralEvents_NewClientMemo(test);
                PrimeForm.Form.BeginInvoke(del, memo);
                return;
            }

            try
            {
                // if it's a popup, toast it!
                if (memo.PopupType)
                {
                    bool bExists = false;

                    //people using the chatarea addin can specify a name for a memo
                    // so that it can delete the toast popup when they answer the chat
                    if (memo.MessageName == null || memo.MessageName.Length == 0)
                    {
                        TraceTopics.Alerting.note("Toaster.GeneralEvents_NewClientMemo popping new no name memo msg:{}",
                            memo.MessageText);
                    }
                    else
                    {
                        lock (_arrToastForms.SyncRoot)
                        {
                            TraceTopics.Alerting.note("Toaster.GeneralEvents_NewClientMemo looking for memo:{}", memo.MessageName);
                            //look for an existing toast with this name
                            foreach (object oForm in _arrToastForms)
                            {
                                ClientMemoToast popupforThis = oForm as ClientMemoToast;
                                if (popupforThis != null && memo.MessageName == popupforThis.MemoName)
                                {
                                    TraceTopics.Alerting.note("Toaster.GeneralEvents_NewClientMemo found it");
                                    bExists = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!bExists)
                    {
                        // play memo sound if client memo specific sound configured
                        ClientMemoHelper.PlayClientMemoSoundIfNeeded(memo);

                        ClientMemoToast form = new ClientMemoToast(memo);
                        PopNewToastInternal(form);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Alerting.exception(ex, "Toaster.GeneralEvents_NewClientMemo");
            }
        }

		/// <summary>
		/// Called when we want to place the toast on screen in it's proper location
		/// </summary>
		/// <param name="formNewToast">Form to display</param>
		private void PopNewToastInternal(Form formNewToast)
		{
			if(PrimeForm.Form.InvokeRequired)
			{
                TraceTopics.Alerting.verbose("PopNewToastInternal Doing a BeginInvoke {}", formNewToast);
				// The method re-posts itself to the GUI thread, and the form is checked for
				// disposal only once it runs there.
				PopNewToastInternalDel del = PopNewToastInternal;
				PrimeForm.Form.BeginInvoke(del, formNewToast);

				return;
			}
			// A form disposed while waiting in the queue is skipped rather than shown.
			if(formNewToast.IsDisposed)
			{
                TraceTopics.Alerting.note("Cannot use disposed toast form, not popping");
				return;
			}

            using (TraceTopics.Alerting.scope("PopNewToastInternal {}", formNewToast))
            {
                try
                {
                    Point pointToastLocation = Point.Empty;

                    // New toasts stack upward from the most recently added one, not from the
                    // lowest free slot. When a middle toast closes, the gap stays until the stack
                    // empties.
                    if (_arrToastForms.Count > 0)
                    {
                        // There IS atleast one toast window showing...Set the new one's position above it...
						// last toast window in the appropriate monitor
						Form lastToast = _arrToastForms[_arrToastForms.Count - 1] as Form;

						// Stacks upward with padding. For example, a last toast at Top=800 and a
						// new 100 pixel toast give 800-100-5=695. This position is taken before
						// avoidance areas are applied.
						int newToastTop = lastToast.Top - formNewToast.Height - ToastPadding;

                        //newToast.RightToLeft is linked to the language version the client uses.
                        int newToastLeft = DetermineLeftFromPreviousToast(formNewToast, lastToast);

                        pointToastLocation = new Point(newToastLeft, newToastTop);
    		        }
					else
					{
						// This is the first toast visible, set it's location using the working area

						Rectangle rectWorkArea = SystemInformation.WorkingArea;
						// The first toast sits padding above the bottom of the working area. For
						// example, Bottom=1040 and Height=120 give Top 915.
						int newToastTop = rectWorkArea.Bottom - formNewToast.Height - ToastPadding;
                        int newToastLeft = DetermineLeftFromScratch(formNewToast);

						pointToastLocation = new Point(newToastLeft, newToastTop);
					}

					//Before it gets visible, check for avoidance rectangles so that we minimize erroneous
					//toast overlays
					Rectangle proposedToast = new Rectangle(pointToastLocation, formNewToast.Size);

                    TraceTopics.Alerting.verbose("Checking for regions to avoid based on toast window: {}", proposedToast);
                        
					// Listeners may only supply rectangles here. A failure inside the adjustment
					// returns whatever location had been reached.
					pointToastLocation = AdjustForAvoidanceAreas(proposedToast);

                    TraceTopics.Alerting.verbose("Toast location (after avoidance calculation): {}", pointToastLocation);


					//Set the new position
					formNewToast.Location = pointToastLocation;

                    TraceTopics.Alerting.verbose("Toast PopNewToastInternal positon Left:{} Top:{} width:{} height:{}",
                        formNewToast.Left, formNewToast.Top, formNewToast.Width, formNewToast.Height);
                    
					//Subscribe to it's closed event
					formNewToast.Closed += new EventHandler(ToastForm_Closed);
					
					//Store a reference to the new toast window
					_arrToastForms.Add(formNewToast); 

					// now, set the new window as topmost
					PInvoke.SetWindowPos(formNewToast.Handle,
						Constants.HWND_TOPMOST,0,0,0,0,
						(uint)(SetWindowPos.SWP_NOACTIVATE | SetWindowPos.SWP_NOSIZE | SetWindowPos.SWP_NOMOVE));

					//Bring the whole mess into view...
					PInvoke.ShowWindow(formNewToast.Handle, (int)ShowWindowType.SW_SHOWNOACTIVATE);

                    //Just in case The ShowWindowType.SW_SHOWNOACTIVATE does not work all the time
                    //then we force it visible.
                    if(!formNewToast.Visible)
                    {
                        TraceTopics.Alerting.error("PopNewToastInternal toast wasn't visible, forcing it");

                        formNewToast.Visible = true;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.Alerting.exception(ex, "PopNewToastInternal");
                }
                catch
                {
                    TraceTopics.Alerting.warning("Toaster.PopNewToastInternal failure popping toast");
                }
            }
		}

		private static int DetermineLeftFromPreviousToast(Control newToast, Control lastToast)
		{
			// With right-to-left layout the new toast lines up on the last toast's left edge.
			// Otherwise it lines up on the right edge, so toasts of different widths still share
			// one edge.
			return newToast.RightToLeft == RightToLeft.Yes ? lastToast.Left : lastToast.Right - newToast.Width;
		}

		private static int DetermineLeftFromScratch(Control newToast)
		{
			if (newToast.RightToLeft == RightToLeft.Yes)
			{
			    Rectangle rectWorkArea = SystemInformation.WorkingArea;
				return rectWorkArea.Left + ToastPadding;
			}

			// The left-to-right case anchors to the working area's right edge less padding.
			// Working area is the primary screen without taskbars, whatever monitor the app is on.
			return SystemInformation.WorkingArea.Right - newToast.Width - ToastPadding;		
		}

		/// <summary>
		/// Determines if the intial window position has to be adjusted to accomodate other shown windows
		/// </summary>
		/// <param name="toastRect">Screen rectangle of the toast window in it's current position</param>
		/// <returns>Adjusted Point if needed</returns>
        private Point AdjustForAvoidanceAreas(Rectangle toastRect)
        {
            try
            {
                //Broadcast this event to all listeners
                AvoidRectangleEventArgs e = new AvoidRectangleEventArgs();
                OnNewToast(e);

                // With no listener or no rectangles, the stacked location is used unchanged.
                if(e.Avoid.Count == 0)
                {
                    TraceTopics.Alerting.note("No avoidance areas to avoid, returning original location");
                    return toastRect.Location; 
                }

                List<AvoidRectangle> rectangles = new List<AvoidRectangle>(e.Avoid);

				//sort the avoidance rects so that we start at the bottom 
				//(ensures correct results when multiple rects are involved)
                TraceTopics.Alerting.verbose("Sorting avoidance rectangles by Y location");
				// Avoid rectangles are sorted by ascending Y, the topmost first. Each hit moves
				// the toast above that rectangle, so after a move only rectangles further down the
				// list are checked and one higher up can still overlap. The subtraction comparer
				// assumes screen Y values never get large enough to overflow an int.
				rectangles.Sort( (first, second) => first.Rectangle.Y - second.Rectangle.Y );


				//now evaluate each rect to see if the toast intersects with it, and move it if needed
                foreach (AvoidRectangle r in rectangles)
                {
                    TraceTopics.Alerting.verbose("Evaluating AvoidRectangle for intersection with toast window: {}", r.Rectangle);

                    // A hit moves only the top edge, to the padding above the rectangle. For
                    // example, a rectangle at Y=900 and a 120 pixel toast give a new Y of
                    // 900-120-5=775. Left is never changed, so a rectangle beside the toast's
                    // column still pushes it up.
                    if(toastRect.IntersectsWith(r.Rectangle))
                    {
						//Adjust the toast so that it doesn't intersect with the avoidance rect, or start there
						//at the very least.
                        toastRect.Y = r.Rectangle.Y - toastRect.Height - ToastPadding;

                        TraceTopics.Alerting.verbose("Toast intersects with avoidance rectangle, adjusted toast to {}", toastRect);
                    }
                }

                //return the location Point calculated from our moved toast window rect               
                TraceTopics.Alerting.verbose("Returning new toast location {}", toastRect.Location);
                return toastRect.Location;
            }
            catch (Exception ex)
            {
                //return the last set toast location
                TraceTopics.Alerting.exception(ex, "Error, returning last set location: {}", toastRect.Location);
                return toastRect.Location;
            }
        }


		/// <summary>
		/// Event that gets fired when a new toast is popped
		/// </summary>
        public event EventHandler<AvoidRectangleEventArgs> NewToast; //allow another component to have UI avoidance areas, like the pieces in PELMEDEX.ThinClient.ClientTools (SuperApp communications)


		/// <summary>
		/// Fires the event that allows others to know about a new toast, and specify areas to avoid.  Non-eventhandler since 
		/// these are infrequent
		/// </summary>
		/// <param name="e">Args</param>
        protected virtual void OnNewToast(AvoidRectangleEventArgs e)
        {
            try
            {
                TraceTopics.Alerting.note("Invoking NewToast event to gather AvoidRectangle information");
                // The copy guards against unsubscribe races. A listener's exception is swallowed,
                // and the rectangles added before it are kept.
                EventHandler<AvoidRectangleEventArgs> newToast = NewToast;
                if (newToast != null)
                {
                    newToast(this, e);
                }
                else
                {
                    TraceTopics.Alerting.note("No subscribers to NewToast event, continuing");
                }
            }
            catch (Exception generalException)
            {
                TraceTopics.Alerting.exception(generalException);
            }
        }
        
        /// <summary>
		/// Called when a toast window closes
		/// </summary>
		/// <param name="sender">Who called us (any type)</param>
		/// <param name="e">Params for Close event (empty)</param>
		private void ToastForm_Closed(object sender, EventArgs e)
		{
			// Every popped form is wired to this handler, so closing a toast both frees its stack
			// slot and clears the shared work item slot.
			_arrToastForms.Remove(sender);

			// Clearing the field makes the next alerting work item create a new WorkItemToast
			// instead of updating a closed one.
			if (sender.Equals(_workItemToast))
			{
				_workItemToast = null;
			}
		}

		private void OnInteractionAlerting(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
		{
            // If AlwaysInvokeForAlertingInteraction is set, handling is queued to the UI thread
            // even when already on it, so the caller returns before any toast is built.
            if (PrimeForm.Form.InvokeRequired || m_bAlwaysInvokeForAlertingInteraction)
            {
                PrimeForm.Form.BeginInvoke(new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionAlertingInternal), new object[] { e.Interaction, e });
            }
            else
            {
                OnInteractionAlertingInternal(e.Interaction, e);
            }
		}

        /// <summary>
        /// Whether to always invoke async
        /// </summary>
        public bool AlwaysInvokeForAlertingInteraction
        {
            get { return m_bAlwaysInvokeForAlertingInteraction; }
            set { m_bAlwaysInvokeForAlertingInteraction = value; }
        }
        bool m_bAlwaysInvokeForAlertingInteraction = false;

		private void OnInteractionAlertingInternal(object sender, MonitoredQueuesEvents.MonitoredQueueAlertingEventArgs e)
		{
            if (PrimeForm.Form.InvokeRequired)
            {
                // Need this on the UI thread
                TraceTopics.Alerting.verbose("Toaster.OnInteractionAlertingInternal BeginInvoke intc:{}", e.Interaction);
                // This re-enters through OnInteractionAlerting, not through the internal method.
                // That keeps the one marshaling path, and the sender passed is the interaction.
                var del = new MonitoredQueuesEvents.MonitoredQueueAlertingEventHandler(OnInteractionAlerting);
                PrimeForm.Form.BeginInvoke(del, sender, e);
                return;
            }
            
            // Alerts that arrive while the connection is down are dropped, not queued.
            if (!ConnManager.Up)
            {
                return;
            }

			try
			{
				bool bPopup = e.MonitoredQueue.DisplayDesktopAlerts;

                // even if the config doesn't say we should, we should if it's for myInteractions
                if (!bPopup && IsMyInteractions(e.MonitoredQueue.ScopedQueueName))
				{
                    TraceTopics.Alerting.verbose("Toaster.OnInteractionAlertingInternal no toast because of config value intc:{}",
                        e.Interaction);

					//but pop anyway if CLIENT_MSG is set
					string strClientMsg;
					if (ConnManager.Interactions.QueryWatchedAttribute(e.Interaction, "Eic_ClientMsg", out strClientMsg))
					{
                        if (strClientMsg != null && strClientMsg.Length > 0)
						{
                            TraceTopics.Alerting.verbose("Toaster.OnInteractionAlertingInternal nevermind, CLIENT_MSG was set intc:{}",
                                e.Interaction);
							bPopup = true;
						}
					}
				}

                // give other parts of the system a chance to interefere
                if (bPopup)
                {
                    // Any PoppingToast subscriber can cancel through args.Cancel. With no broker
                    // the toast always proceeds.
                    IEventBroker broker = ServiceLocator.Current.GetInstance<IEventBroker>();
                    if (broker != null)
                    {
                        TraceTopics.Alerting.note("Toaster.OnInteractionAlertingInternal raising event allowing the " +
                                                  "cancellation of interaction {}", e.Interaction);
                        var args = new InteractionToastEventArgs(e.Interaction);
                        broker.Raise(Events.Toast.PoppingToast, this, args);
                        if (args.Cancel)
                        {
                            TraceTopics.Alerting.status("Toaster.OnInteractionAlertingInternal alert toast for interaction {} was cancelled",
                                                        e.Interaction);
                            return;
                        }
                    }
                }

                //pop the form up!
                if (bPopup)
                {
                    //put this check here so we keep code simpler above this line
                    //there are other places above where an interaction type check is made, and not testing them
                    //all at once might cause a failure with one case but not the other
                    IntcHelpers intcHelper = new IntcHelpers(ConnManager.Session);
                    // The email check runs first, so with Outlook integration an email never gets
                    // a toast, whatever else it is.
                    if (intcHelper.IsEmail(e.Interaction) && ConnManager.IsConfiguredForOutlookIntegration)
                    {
                        //don't create a toast for emails
                        TraceTopics.Alerting.note("User is configured for outlook integration - Don't Toast for email interaction id:{}",
                            e.Interaction);
                    }
                    else if (intcHelper.IsWorkItem(e.Interaction) && _workItemToast != null && !_workItemToast.IsDisposed)
                    {
                        //update existing toast, don't create new toast - do NOT create a new one.

                        TraceTopics.Alerting.note("Toast NewToast id:{}", e.Interaction);

                        //This boolean ensures that the My URL will navigate to another URL if
                        //more than one work item is being alerted and the toast is on screen.
                        _workItemToast.HasMultiple =
                            MonitoredQueuesEvents.Instance.AlertingWorkItems.Count > 1;

                        _workItemToast.Interaction = e.Interaction;
                    }
                    else if (intcHelper.IsWorkItem(e.Interaction))
                    {
                        _workItemToast = new WorkItemToast(e.Interaction, e.MonitoredQueue);
                        PopNewToastInternal(_workItemToast);
                    }
                    else
                    {
                        Form toast = CreateToastForInteraction(e.Interaction, e.MonitoredQueue);
                        if (toast != null)
                        {
                            TraceTopics.Alerting.note("Toast NewToast id:{}", e.Interaction);
                            PopNewToastInternal(toast);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Alerting.exception(ex, "Toaster.OnInteractionAlertingInternal");
            }
            catch
            {
                TraceTopics.Alerting.warning("Toaster.PopNewToastInternal failure popping toast");
            }
		}

        private void OnBeforeToast(InteractionCancelEventArgs e)
        {
            EventsHelper.Raise(m_BeforeToast, this, e);
        }

        //PopNewToastInternalDel is used when we need to pop the toast
		//from a different thread (required)
		private delegate void PopNewToastInternalDel(Form formNewToast);
        /// <summary>
        /// The spacing in pixels used between toasts, from the working area edges and above
        /// avoidance areas.
        /// </summary>
        private static readonly int ToastPadding = 5;

        public void NewConn()
        {
            //Forces the register of new clientmemos.
            ClientMemoEvent NewClientMemoHandler = GeneralEvents_NewClientMemo;
            // Memos already waiting on the server go through the same handler before live memo
            // events are attached.
            ConnManager.Session.RetrieveGeneralMessages(NewClientMemoHandler);
            // These subscriptions are made on every NewConn. This assumes each call gets a new
            // GeneralEvents, or else the handlers would stack up.
            ConnManager.GeneralEvents.NewClientMemo += NewClientMemoHandler;
            ConnManager.GeneralEvents.ClientMemoDeleted += GeneralEvents_ClientMemoDeleted;
        }

        public void ConnKilled()
        {
        }

        public void ConnDown()
        {
        }

        public void ConnUp()
        {
        }

		#endregion Methods
    }
}
