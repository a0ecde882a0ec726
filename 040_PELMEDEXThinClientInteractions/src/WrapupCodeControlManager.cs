using System;
using System.Collections.Generic;
using System.Collections;
using System.Timers;
using System.Threading;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.IceLib.People;
using System.ComponentModel;

namespace PELMEDEX.ThinClient.Interactions
{
	class WrapupCodeControlManager : IDisposable
	{
		/// <summary>
		/// Timer to give the user a little bit of time to change the selection before getting set out to the server
		/// </summary>
		System.Timers.Timer _timer;
		// helps determine if a wrrapup code is required
		IntcHelpers _intch;
		// The context in which we update the control
		SynchronizationContext _context;
		// Combo box that we are working with
		ComboBox _combobox;
		// The interaction the current list and selection were built for
		Interaction _listIntc;
		// The interaction in which we'll get wrapup codes from
		Interaction _intc;
		/// <summary>
		/// Sets the wrap-up codes for the queue and workgroup, although typically only once event after disconnect
		/// </summary>
		bool _setOnce = false;

		/// <summary>
		/// Must be built on the UI thread: the captured SynchronizationContext is used later to
		/// post updates before the combo box has a handle.
		/// </summary>
		public WrapupCodeControlManager(ComboBox combobox)
		{
			_context = SynchronizationContext.Current;

			_combobox = combobox;
			_combobox.SelectedValueChanged += new EventHandler(Combobox_SelectedValueChanged);
			
			_combobox.DisplayMember = "Description";

			// Initialize the timer.  We will use this to interrupt if the user quickly changes
			// the selection
			_timer = new System.Timers.Timer();
			// One-shot 1.5 s debounce; each selection change restarts it and only the last pick is
			// sent. SynchronizingObject makes Elapsed run on the combo box thread.
			_timer.Interval = 1500.0;
			_timer.AutoReset = false;
			_timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
			_timer.SynchronizingObject = combobox;
			WorkgroupDetailsManager.MemberOf.WorkgroupsChanged += new EventHandler(WorkgroupsDetailsChanged);

			_intch = new IntcHelpers(ConnManager.Interactions);
		}
		ArrayList _arrayVisibleBound = new ArrayList();
		public void AddVisibleBoundControl(Control c)
		{
			_arrayVisibleBound.Add(c);
			UpdateVisibleControls();
		}

		string _scopedQueueName = string.Empty;
		public void SetInteractionAndQueue(Interaction interaction, string scopedQueueName)
		{
			_intc = interaction;
			_scopedQueueName = scopedQueueName;
			UpdateControl();
		}
		public Interaction Interaction
		{
			get
			{
				return _intc;
			}
			set
			{
				_intc = value;
				UpdateControl();
			}
		}

		public bool SetOnce
		{
			get
			{
				return _setOnce;
			}
			set
			{
				_setOnce = value;
			}
		}

		

		void UpdateSelection()
		{
			try
			{
				if (ConnManager.Up && _intc != null)
				{
					string wrapupCode;
					if (ConnManager.Interactions.QueryWatchedAttribute(_intc, "Eic_WrapUpCode", out wrapupCode))
					{
						UpdateSelection(wrapupCode);
					}
				}
				else
				{
					TraceTopics.Interactions.warning("WrapupCodeControlManager.UpdateSelection conn is down or no intc is set {}", _intc);
				}
			}
			catch (Exception ex)
			{ TraceTopics.Interactions.exception(ex, "WrapupCodeControlManager.UpdateSelection {}", _intc); }
		}

		//sometimes the selection is cleared yet the selected value is also dispatched to this handler
		bool _bUpdatingList = false;
		void Combobox_SelectedValueChanged(object sender, EventArgs e)
		{
			// Set while code changes the selection, so programmatic changes are not sent back to
			// the server.
			if (_bUpdatingList)
				return;

			if (_intc == null)
				return;

			// Restart the timer.  This insures not too many calls out to the
			// server are made if the user changes the selection quickly
			_timer.Stop();
			_timer.Start();
		}

        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            TraceTopics.Interactions.verbose("The timer has elapsed.  Set the wrapup code.");
            SetWrapupCode();
        }

        /// <summary>
        /// Saves the currently selected wrap-up code on the interaction
        /// </summary>
        public void SaveSelectedWrapupCode()
        {
            TraceTopics.Interactions.status("WrapupCodeControlManager.SaveSelectedWrapupCode saving the currently selected wrapup code");
            SetWrapupCode();
        }

        void SetWrapupCode()
        {
            try
            {
                if (!ConnManager.Up)
                {
                    TraceTopics.Interactions.warning("Connection is down.  Unable to set wrapup code.");
                    return;
                }

                if (!_combobox.Enabled || !_combobox.Visible)
                {
                    TraceTopics.Interactions.status("WrapUpCode combox box is disabled or not visible, not setting wrap-up code");
                    return;
                }

                string code = string.Empty;
                WrapUpCode item = _combobox.SelectedItem as WrapUpCode;
                if (item != null)
                {
                    code = item.Id;
                }

                bool bDoSetWrapup = false;
                // An interaction listed as needing a survey wrap-up is sent once without the
                // equality check, even when the code matches, and is removed from the list so
                // later saves take the normal path.
                lock (SurveyWrapupList.SyncRoot)
                {
                    if (SurveyWrapupList.Items.ContainsKey(_intc))
                    {
                        SurveyWrapupList.Items.Remove(_intc);
                        bDoSetWrapup = true;
                    }
                }

                if (bDoSetWrapup)
                {
                    TraceTopics.Interactions.status("Survey Wrapup Required. Setting wrapup for intc: {} to {}", _intc, code);
                    ConnManager.Interactions.SetAttribute(_intc, "Eic_WrapUpCode", code);
                    _timer.Stop();
                    return;
                }

                // Check to see if current wrapup code value is the same as the "new" value
                // to avoid infinite status update/notification loops...
                TraceTopics.Interactions.note("Checking current WRAPUP_CODE attribute value");
                string currentWrapupValue;
                if (!ConnManager.Interactions.QueryWatchedAttribute(_intc, "Eic_WrapUpCode", out currentWrapupValue))
                {
                    TraceTopics.Interactions.status("NOT setting wrapup code for {} to {}, unable to retrieve current wrapup code attribute value", _intc, code);
                    return;
                }
                // Skipping an unchanged value stops the attribute change notification from
                // triggering another set. An empty selection sends an empty code.
                if (string.Equals(currentWrapupValue, code, StringComparison.OrdinalIgnoreCase))
                {
                    TraceTopics.Interactions.status("Current wrapup value equals 'new' value for intc: {} current: {}, new: {}", _intc, currentWrapupValue, code);
                    return;
                }

                TraceTopics.Interactions.status("Setting wrapup for intc: {} to {}", _intc, code);
                ConnManager.Interactions.SetAttribute(_intc, "Eic_WrapUpCode", code);
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex);
            }
            
        }

		void UpdateVisibleControls()
		{
			// The combo box always holds a blank first entry, so more than one item means at least
			// one real code.
			bool enabled = _combobox.Items.Count > 1;
			foreach (Control c in _arrayVisibleBound)
			{
				c.Visible = enabled;
			}
		}

		/// <summary>
		/// Update the control with the current interaction
		/// </summary>
		void UpdateControl()
		{
			using (TraceTopics.Interactions.scope())
			{
				if (_combobox == null)
				{
					TraceTopics.Interactions.error("No combo box set.  Not updating the control.");
					return;
				}

				// From a worker thread the update is marshalled with BeginInvoke; before the
				// handle exists BeginInvoke is not usable, so the captured context is posted to
				// instead.
				if (_combobox.InvokeRequired)
				{
					TraceTopics.Interactions.verbose("Combo box InvokeRequired, calling BeginInvoke.");
					_combobox.BeginInvoke(new MethodInvoker(UpdateControlImpl));
					return;
				}
				
				// If we are here, then we are on the UI thread
				if (!_combobox.IsHandleCreated)
				{
					TraceTopics.Interactions.verbose("Combo box handle is not yet created.  Posting onto the UI thread.");
					_context.Post(new SendOrPostCallback(UpdateControlImpl), null);
					return;
				}

				UpdateControlImpl();
			}
		}

		void UpdateControlImpl()
		{
			UpdateControlImpl(null);
		}

		/// <summary>
		/// Impl method, used by PostMessage
		/// </summary>
		/// <param name="notUsedState"></param>
		private void UpdateControlImpl(object notUsedState)
		{
			// If the combo box is null here, we've been cleared.  Ignore.
			if (_combobox == null)
			{
				TraceTopics.Interactions.status("Combo box has been cleared, ignoring request to update control");
				return;
			}

			//if the combo box has been disposed, dispose our combo box manager as well.
			if (_combobox.IsDisposed)
			{
				TraceTopics.Interactions.status("Combo box is disposed. Disposing.");
				this.Dispose();
				return;
			}

			using (TraceTopics.Interactions.scope())
			{
				try
				{
					// Save our previous selection, we are going to clear the
					// combo here
					WrapUpCode existingSelection = _combobox.SelectedItem as WrapUpCode;
					if (!object.Equals(_listIntc, _intc))
						existingSelection = null;

					// Clearing fires no server call because _bUpdatingList is set; the earlier
					// selection of the same interaction is restored by Id below, since the new list
					// holds new objects.
					_bUpdatingList = true;
					try
					{
						_combobox.Items.Clear();
					}
					finally
					{
						_bUpdatingList = false;
					}
					WorkgroupDetails workgroup;
					// May replace _intc through the ref argument.
					if (WrapupCodeHelper.IsValidForWrapup(out workgroup, ref _intc, _intch, _scopedQueueName, false, _setOnce))
					{
						if (workgroup == null)
						{
							TraceTopics.Interactions.warning("Valid for wrapup, but workgroup not found in WorkgroupDetails cache. Intc: {}", _intc);
						}
						else
						{
							TraceTopics.Interactions.note("Found workgroup {}", workgroup.Name);
							// We need to sort the codes, let's add them to an arraylist to sort
							ArrayList list = new ArrayList();
							if (workgroup.IsWrapUpActive)
							{
								list.AddRange(workgroup.WrapUpCodes);
								list.Sort(new WrapupCodeSorter());
								// Copy them to the combo box
								_combobox.Items.AddRange(list.ToArray());
									
								// Insert an option for null
								_combobox.Items.Insert(0, "");

								// Set the selection to the previous selection if we had one
								if (existingSelection != null)
								{
									UpdateSelection(existingSelection.Id);
								}
								// Else if we have an interaction, set it to the wrapup code for the current intc
								else if (_intc != null)
								{
									UpdateSelection();
								}
							}
						}
					}
					else
					{
						TraceTopics.Interactions.status("WrapupCodeControlManager.UpdateSelection interaction is not valid for wrapup");
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex, "WrapupCodeCombo.UpdateList");
				}
				finally
				{
					_listIntc = _intc;
					// Enable the combo box, it has items
					_combobox.Enabled = (_combobox.Items.Count > 1);
					UpdateVisibleControls();
				}
			}
		}

		public void UpdateSelection(string code)
		{
			try
			{
				_bUpdatingList = true;
				bool found = false;
				foreach (object item in _combobox.Items)
				{
					WrapUpCode current = item as WrapUpCode;
					// Ordinal, case-sensitive match on Id, unlike the case-insensitive check
					// before saving; if Ids repeat, the last match wins.
					if (current != null && string.Equals(current.Id, code))
					{
						_combobox.SelectedItem = current;
						found = true;
					}
				}

				if (!found && _combobox.Items.Count > 0)
				{
					_combobox.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "WrapupCodeControlManager.UpdateSelection");
			}
			finally
			{
				_bUpdatingList = false;
			}
		}

		public void Dispose()
		{
			// Afterwards every update path sees a null combo box and returns; the timer is neither
			// stopped nor disposed here.
			_combobox.SelectedValueChanged -= new EventHandler(Combobox_SelectedValueChanged);
			_combobox = null;
			WorkgroupDetailsManager.MemberOf.WorkgroupsChanged -= new EventHandler(WorkgroupsDetailsChanged);
		}

		private void WorkgroupsDetailsChanged(object sender, EventArgs e)
		{
			UpdateControl();
		}

		/// <summary>
		/// Sorter to sort two wrapup codes
		/// </summary>
		public class WrapupCodeSorter : IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				// Nulls sort after all codes. Both non-null items are assumed to be WrapUpCode;
				// the comparison uses the current culture.
				if (x == null && y == null)
					return 0;
				else if (x == null)
					return 1;
				else if (y == null)
					return -1;
				else
				{
					WrapUpCode first = x as WrapUpCode;
					WrapUpCode second = y as WrapUpCode;

					return string.Compare(first.Description, second.Description);
				}
			}
		}
	}
}
