/*
 * Keeps a set of toolbar actions in step with the server's custom button list and runs those
 * buttons against interactions. CustomButtons owns the watched CustomButtonList, so StartWatch
 * must run before ResolveActionList or GetButtonIdList. Its asynchronous completion and
 * list-change events reach the callback only while callbacks are enabled; StopWatching turns
 * callbacks off, and the stop completion drops the list. ResolveActionList compares the watched
 * buttons with an existing ActionCollection by button ID and creates one CustomButtonAction per
 * button. Each action sets its enabled state from the button's availability settings and, for
 * deactivate-after-use buttons, from a per-interaction cache of used action IDs kept in
 * CustomButtons. Performing an action either launches a local application with button,
 * interaction, user and station arguments, or asks the session to send a custom notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;

using PELMEDEX.IceLib.People; using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using Action = PELMEDEX.ThinClient.Common.Action;
using PELMEDEX.Interop.Windows;

namespace PELMEDEX.ThinClient.Interactions
{
	using CustomButtonAvailability = PELMEDEX.IceLib.People.CustomButtonAvailability;  // not 039's PELMEDEX.ThinClient.CustomButtonAvailability
#pragma warning disable 1591
	/// <summary>
	/// Summary description for CustomButtons.
	/// </summary>
	internal class CustomButtons
	{
        #region Enums
        #endregion

        #region Constants
        /// <summary>
        /// Prefix that marks the action IDs built by MakeActionId and recognized by
        /// IsCustomButtonAction.
        /// </summary>
        internal static readonly string CUSTOM_BUTTON_PREFIX = "CUSTOM_BUTTON_";
        #endregion

        #region Events
        #endregion

        #region Data Members
        /// <summary>
        /// Created lazily by StartWatch and set back to null by StopWatchingCompleted, so the
        /// methods that read it need a watch that has been started and not yet stopped.
        /// </summary>
        private CustomButtonList _CustomButtonList;

        /// <summary>
        /// Receives CustomButtonsReady and CustomButtonsChanged; it may be null, and every call
        /// through it checks for that first.
        /// </summary>
        private ICustomButtonsCallback _CustomCallback = null;
        /// <summary>
        /// Volatile because StartWatch and TurnOffCallbacks change it while the asynchronous
        /// completion and change handlers read it, and those handlers may run on other threads.
        /// </summary>
        private volatile bool _CallbackEnabled = false;

        /// <summary>
        /// Maps an interaction ID to an ArrayList of the action IDs already used on that
        /// interaction; every access locks on this dictionary itself.
        /// </summary>
        private readonly HybridDictionary _activationCache = new HybridDictionary();
        #endregion

        #region Constructors/Destructors
        /// <summary>
        /// Callbacks start enabled, but nothing is watched until StartWatch is called.
        /// </summary>
        internal CustomButtons(ICustomButtonsCallback customCallback)
		{
			using (TraceTopics.Interactions.scope("CustomButtons.Constructor"))
			{
                _CustomCallback = customCallback;
                _CallbackEnabled = true;
			}
		}
		#endregion

		#region Event Handlers
		#endregion

		#region Methods
        /// <summary>
        /// Only stops forwarding to the callback; the watch itself keeps running, and StartWatch
        /// turns forwarding back on.
        /// </summary>
        internal void TurnOffCallbacks()
		{
			using (TraceTopics.Interactions.scope("CustomButtons.TurnOffCallbacks"))
			{
                _CallbackEnabled = false;
			}
		}

		/// <summary>
		/// Callbacks go off first so that no late change event reaches the callback while the
		/// asynchronous stop is pending; any exception is traced and not rethrown.
		/// </summary>
		internal void StopWatching()
		{
			using (TraceTopics.Interactions.scope("CustomButtons.StopWatching"))
			{
				try
				{
					TurnOffCallbacks();
					StopWatch();
				}
				catch (Exception error)
				{
					TraceTopics.Interactions.exception(error, "CustomButtons.StopWatching");
				}
			}
		}

        /// <summary>
        /// On a first call (current is null or empty), current is replaced by a new collection
        /// holding one action per button, and added receives all of it. Otherwise, buttons whose ID
        /// has no action in current go to added, actions whose button ID no longer appears go to
        /// removed, and current is updated in place. ID matching ignores case. An exception is
        /// traced and not rethrown, so added and removed hold whatever was collected before it.
        /// </summary>
        internal void ResolveActionList(ref ActionCollection current, out ActionCollection added, out ActionCollection removed)
        {
            Action action = null;
            added = new ActionCollection();
            removed = new ActionCollection();

            try
            {
                // get the collection of custom buttons from IceLib
                // and convert it to a list sorted alphabetically
                List<CustomButton> buttons = new List<CustomButton>(_CustomButtonList.GetList());
                // Sorting by button text puts the actions in alphabetical order.
                if (buttons.Count > 1)
                {
                    buttons.Sort(new CompareCustomButtons());
                }

                // if this is the first list, just create it
                if (current == null || current.Count == 0)
                {
                    // The reference itself is replaced, which is why current is passed by ref.
                    current = new ActionCollection();

                    // for each custom button, add an action
                    foreach (CustomButton button in buttons)
                    {
                        current.Add(new CustomButtonAction(this, button));
                    }
                    // wholesale add, nothing to remove
                    added.Add(current);
                }
                else
                {
                    // we have a current list, look for IDs in the new list that don't exist in the current list -- these are "added"
                    foreach (CustomButton button in buttons)
                    {
                        // lookup based on button ID, not action ID:
                        // the action ID might have been changed by an installer
                        action = GetActionByButtonId(current, button.Id);

                        // Example: current holds buttons A and B, and the server now lists B and
                        // C; C is added here, A is removed below, and current ends as B, C.
                        if (action == null)
                        {
                            added.Add(new CustomButtonAction(this, button));
                        }
                    }
                    // Find the ones in the current list that don't exist anymore, verify with the new list, based on button Id:
                    // the action ID might have been changed by an installer
                    foreach (CustomButtonAction currentAction in current)
                    {
                        if (!ActionExistsInButtonList(buttons, currentAction))
                        {
                            removed.Add(currentAction);
                        }
                    }
                    // Now take care of the current list
                    current.Add(added);
                    // New actions are appended after the existing ones; they are not sorted into
                    // place.
                    current.Remove(removed);
                }
            }
            catch (Exception error)
            {
                TraceTopics.Interactions.exception(error, "CustomButtons.GetActionByActionId");
            }
        }        

        /// <summary>
        /// Returns the first action whose ButtonId equals buttonId, ignoring case, or null when
        /// none matches; each entry in the list is taken as a CustomButtonAction. Failures are
        /// traced and give null.
        /// </summary>
        internal Action GetActionByButtonId(ActionCollection list, string buttonId)
        {
            Action action = null;
            try
            {
                foreach (CustomButtonAction a in list)
                {
                    if (string.Compare(a.ButtonId, buttonId, true) == 0)
                    {
                        action = a;
                        break;
                    }
                }
            }
            catch (Exception error)
            {
                TraceTopics.Interactions.exception(error, "CustomButtons.GetActionByActionId");
            }
            return action;
        }

        /// <summary>
        /// A linear search that ignores case; ResolveActionList uses it to decide which existing
        /// actions to remove.
        /// </summary>
        internal bool ActionExistsInButtonList(List<CustomButton> buttons, CustomButtonAction action)
        {
            foreach (CustomButton button in buttons)
            {
                if (string.Compare(button.Id, action.ButtonId, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Returns the prefixed action IDs in the list's own order, unsorted; for example, a button
		/// with ID "Foo" yields "CUSTOM_BUTTON_Foo".
		/// </summary>
		public ArrayList GetButtonIdList()
		{
			ReadOnlyCollection<CustomButton> buttons = _CustomButtonList.GetList();

			ArrayList buttonIds = new ArrayList();

			foreach (CustomButton templateButton in buttons)
			{
                buttonIds.Add(MakeActionId(templateButton.Id));
			}
			return buttonIds;
		}

        public static string MakeActionId(string buttonId)
        {
            return CUSTOM_BUTTON_PREFIX + buttonId;
        }

        /// <summary>
        /// Determines if the specified actionId represents a Custom Button action.
        /// Resumed so that it doesn't try to do a complete check + piece of the action id.
        /// It will avoid to do a new object and use less memory.
        /// Note : This method checks if the actionId Begins by the prefix.
        /// </summary>
        /// <param name="actionId">it is the global action Id.</param>
        /// <returns><c>true</c> if [is custom button action] [the specified action id]; otherwise, <c>false</c>.</returns>
        public static bool IsCustomButtonAction(string actionId)
        {
            // True only when the prefix sits at position 0, so "X_CUSTOM_BUTTON_1" gives false;
            // actionId must not be null.
            if (actionId.IndexOf(CUSTOM_BUTTON_PREFIX) == 0)
            {
                return true;
            }
                       
            return false;
        }
        
        // this method is public for testing
        public void CacheInteractionActivation(string actionId, Interaction interaction)
		{
			// A null interaction is ignored, so nothing is recorded as used.
			if (interaction == null)
			{
				return;
			}

			ArrayList customButtons = null;
			
			lock (_activationCache)
			{
                // The same action ID may be added more than once; HasInteractionBeenActivated only
                // checks Contains, so duplicates do not change its result.
                customButtons = _activationCache[interaction.ID] as ArrayList;

                if (customButtons != null)
                {
                    customButtons.Add(actionId);
                }
                else
                {
                    customButtons = new ArrayList();
                    customButtons.Add(actionId);
                    _activationCache[interaction.ID] = customButtons;
                }
			}
		}

        /// <summary>
        /// Drops every action ID recorded for the interaction, so its deactivate-after-use buttons
        /// can be enabled again on the next Update.
        /// </summary>
        public void CleanRemovedInteraction(Interaction removedInteraction)
        {
            if (removedInteraction == null)
            {
                return;
            }

            lock (_activationCache)
            {
                if (_activationCache.Contains(removedInteraction.ID))
                {
                    _activationCache.Remove(removedInteraction.ID);
                }
            }
        }
        
        // this method is public for testing
        public bool HasInteractionBeenActivated(string actionId, Interaction interaction)
		{
			// Without an interaction, nothing counts as used.
			if (interaction == null)
			{
				return false;
			}

			ArrayList customButtons = null;
			
			lock (_activationCache)
			{
                customButtons = _activationCache[interaction.ID] as ArrayList;

                if (customButtons != null)
                {
                    return customButtons.Contains(actionId);
                }
                else
                {
                    return false;
                }
			}
		}

		internal void StartWatch()
		{
			using (TraceTopics.Interactions.scope("CustomButtons.StartWatch"))
			{
				try
				{
					// Only the first start, or the first start after a completed stop, builds the
					// list and subscribes the change handler, so restarting an existing list does
					// not subscribe the handler twice.
					if (_CustomButtonList == null)
					{
						PeopleManager manager = PeopleManager.GetInstance(ConnManager.IceLibSession);
						_CustomButtonList = new CustomButtonList(manager);

                        _CustomButtonList.WatchedObjectsChanged += new EventHandler<WatchedObjectsEventArgs<CustomButtonProperty>>(CustomButtonListChanged);
					}

					// Turns forwarding back on in case TurnOffCallbacks or StopWatching ran
					// earlier.
					_CallbackEnabled = true;
					// Returns before the watch is established; readiness is signaled in
					// StartWatchingCompleted.
					_CustomButtonList.StartWatchingAsync(new AsyncCompletedEventHandler(StartWatchingCompleted), null);
				}
				catch (Exception error)
				{
                    TraceTopics.Interactions.exception(error);
				}
			}
		}

		/// <summary>
		/// On success, and only if the list still exists and callbacks are on, tells the callback
		/// that the buttons are ready to be read; errors from the watch or from the callback are
		/// traced.
		/// </summary>
		private void StartWatchingCompleted(System.Object sender, AsyncCompletedEventArgs e)
		{
			using (TraceTopics.Interactions.scope("CustomButtons.StartWatchingCompleted"))
			{
				if (e.Error != null)
				{
                    TraceTopics.Interactions.exception(e.Error);
				}
				else
				{
					if (_CustomButtonList != null)
					{
                        try
                        {
                            if (_CallbackEnabled && _CustomCallback != null)
                            {
                                _CustomCallback.CustomButtonsReady();
                            }
                        }
                        catch (Exception error)
                        {
                            TraceTopics.Interactions.exception(error);
                        }
					}
				}
			}
		}

		/// <summary>
		/// Without a list there is nothing to stop, so a warning is traced instead.
		/// </summary>
		private void StopWatch()
		{
			using (TraceTopics.Interactions.scope("CustomButtons.StopWatch"))
			{
				if (_CustomButtonList == null)
				{
					TraceTopics.Interactions.warning("StopWatch called, but no custom button list");
					return; // assume our work here is done
				}

				try
				{
					_CustomButtonList.StopWatchingAsync(
						new AsyncCompletedEventHandler(StopWatchingCompleted), null);
				}
				catch (Exception error)
				{
					TraceTopics.Interactions.exception(error);
				}
			}
		}

		private void StopWatchingCompleted(object sender, AsyncCompletedEventArgs e)
		{
			using (TraceTopics.Interactions.scope("CustomButtons.StopWatchingCompleted"))
			{
				if (e.Error != null)
				{
					TraceTopics.Interactions.exception(e.Error);
				}
				// Cleared even when stopping failed, so the next StartWatch builds and subscribes
				// a fresh list.
				_CustomButtonList = null;
			}
		}

		/// <summary>
		/// Passes the sender and event args through unchanged, but only while a list exists and
		/// callbacks are enabled.
		/// </summary>
		private void CustomButtonListChanged(Object sender, WatchedObjectsEventArgs<CustomButtonProperty> e)
		{
			using (TraceTopics.Interactions.scope("CustomButtons.CustomButtonListChanged"))
			{
				try
				{
                    if(_CustomButtonList != null && _CallbackEnabled && _CustomCallback != null)
                    {
                        _CustomCallback.CustomButtonsChanged(sender, e);
                    }
				}
				catch (Exception error)
				{
                    TraceTopics.Interactions.exception(error);
				}
			}
		}
		#endregion
    }

	class CompareCustomButtons : Comparer<CustomButton>
	{
		/// <summary>
		/// Orders by ButtonText, ignoring case; if the comparison throws, the error is traced and x
		/// is treated as the smaller value.
		/// </summary>
		public override int Compare(CustomButton x, CustomButton y)
		{
			try
			{
				// compare button text
				return String.Compare(x.ButtonText, y.ButtonText, true);
			}
			catch (Exception error)
			{
                TraceTopics.Interactions.exception(error, "CompareCustomButtons");
				return -1;
			}
		}
	}

	/// <summary>
	/// Compares the arguments as strings, ignoring case; anything that is not a string becomes
	/// null, which String.Compare orders before any string.
	/// </summary>
	class CompareCustomButtonActionIds : IComparer
	{
		public int Compare(Object x, Object y)
		{
			try
			{
				string idX = x as string;
				string idY = y as string;

				// compare button id
				return String.Compare(idX, idY, true);
			}
			catch (Exception error)
			{
                TraceTopics.Interactions.exception(error, "CompareCustomButtonActionIds");
				return -1;
			}
		}
	}

	class CompareCustomButtonActions : IComparer
	{
		public int Compare(Object x, Object y)
		{
			try
			{
				// An argument that is not a CustomButtonAction becomes null, the ID access then
				// throws, and the catch returns -1.
				CustomButtonAction actionX = x as CustomButtonAction;
                CustomButtonAction actionY = y as CustomButtonAction;

				// compare button id
				return String.Compare(actionX.ID, actionY.ID, true);
			}
			catch (Exception error)
			{
                TraceTopics.Interactions.exception(error, "CompareCustomButtonActions");
				return -1;
			}
		}
	}

	/// <summary>
	/// Summary description for CustomButtonAction.
	/// </summary>
	class CustomButtonAction : InteractionAction
	{
        #region Enums
		#endregion

        #region Constants
		#endregion

        #region Events
		#endregion

        #region Data Members
		/// <summary>
		/// The owning CustomButtons, used for the per-interaction activation cache.
		/// </summary>
		private CustomButtons _Manager;
        private CustomButton _CustomButton;
        /// <summary>
        /// The prefixed action ID from MakeActionId; it stays empty if construction fails before it
        /// is set.
        /// </summary>
        private string _Id = "";
        /// <summary>
        /// The title with all ampersands collapsed, used in toasts and as the fallback tooltip.
        /// </summary>
        string TitleToast = "";
        #endregion

        #region Constructors/Destructors
        /// <summary>
        /// Exceptions are traced and swallowed, so an action can exist with only some of its
        /// properties set.
        /// </summary>
        public CustomButtonAction(CustomButtons manager, CustomButton button)
        {
            using (TraceTopics.Interactions.scope("CustomButtonAction.CustomButtonAction ButtonId = {}", button.Id))
            {
                try
                {
                    _Manager = manager;
                    _CustomButton = button;

                    // now assign the unique Action Id
                    _Id = CustomButtons.MakeActionId(button.Id);

                    Visible = true;
                    // Starts from the server's enabled flag; Update later adjusts it for each
                    // interaction.
                    Enabled = _CustomButton.Enabled;

                    SetButtonAppearance();
                }
                catch (Exception error)
                {
                    TraceTopics.Interactions.exception(error);
                }
            }
        }

        void SetButtonAppearance()
        {
            using (TraceTopics.Interactions.scope("CustomButtonAction.SetButtonAppearance ButtonId = {}", _CustomButton.Id))
            {
                try
                {
                    // resolve title from Button text
                    var titleString = _CustomButton.ButtonText.Length != 0 ? _CustomButton.ButtonText : _CustomButton.Id;

                    // Titles come from ButtonText, or from the button ID when the text is empty;
                    // the short title keeps doubled ampersands for the toolbar, while the long
                    // title keeps the raw text.
                    TitleShort = StripAmpersands(titleString, true);
                    TitleLong = titleString;
                    // Runs on the already stripped short title; for example, the text "A &&& B"
                    // gives the short title "A && B" and the toast title "A & B".
                    TitleToast = StripAmpersands(TitleShort, false);

                    // The description is preferred as the tooltip; an empty description falls back
                    // to the toast title.
                    ToolTip = (_CustomButton.Description.Length != 0) ? _CustomButton.Description : TitleToast;
                    Image24 = (_CustomButton.Icon != null) ? _CustomButton.Icon.ToBitmap() : null;
                    if(Image24 == null)
                    {
                        // A shared missing-icon image is used when the button has no icon.
                        Image24 = PELMEDEX.ThinClient.Resources.Misc.MissingIcon24.ToBitmap();
                    }
                }
                catch (Exception error)
                {
                    TraceTopics.Interactions.exception(error);
                }
            }
        }

        // IC strings can have collapsed ampersands:
        // "A &&" ==> "A &", "A &&& B" ==> "A & B", "A &&&&" ==> "A &&" for toolbar buttons, where a single ampersand designates an accelerator
        // We parse them here
        //
        string StripAmpersands(string text, bool forButton)
        {
            // Each run of two ampersands emits "&&" when forButton is true and "&" otherwise. A
            // lone ampersand, and the odd one at the end of a run of three, is dropped. For
            // example, "&Save" becomes "Save", and "A &&" stays "A &&" for buttons but becomes "A
            // &" otherwise.
            string result = "";
            int ampersandCount = 0;
            foreach (char c in text)
            {
                if(c != '&')
                {
                    result += c;
                    ampersandCount = 0;
                }
                else // c == '&'
                {
                    ampersandCount++;
                    if(ampersandCount == 2)
                    {
                        // time to use the collapsed one
                        result += forButton ? "&&" : "&";
                        ampersandCount = 0;
                    }
                }
            }            
			return result;
        }
        #endregion

        #region Properties
        public override string ID
		{
			get
			{
				return _Id;
			}
		}
		/// <summary>
		/// Returns an empty string when no button is attached; this is the key that
		/// ResolveActionList matches on.
		/// </summary>
		public string ButtonId
		{
			get
			{
                if (_CustomButton == null)
                {
                    return "";
                }

                return _CustomButton.Id;
			}
		}
		#endregion

        #region Methods
		/// <summary>
		/// Dispatches on the button's configured action; any other action kind does nothing. For
		/// deactivate-after-use buttons, a handled action records the use in the manager's cache
		/// and calls Update, so the button disables itself for this interaction.
		/// </summary>
		protected override bool OnActionPerformed()
		{
			TraceTopics.Interactions.status("CustomButtonAction.OnActionPerformed {} intc:{}", ID, Interaction);
			
			bool success = true;

			switch (_CustomButton.Action)
			{
                case PELMEDEX.IceLib.People.CustomButtonAction.SpawnApplication:
                    SpawnApplication(Interaction);
                    break;
                case PELMEDEX.IceLib.People.CustomButtonAction.SendNotification:
                    SendCustomNotification(Interaction);
                    break;
                default:
					success = false;
					break;
			}

            if (success && _CustomButton.DeactivateAfterUse)
			{
				_Manager.CacheInteractionActivation(ID, Interaction);
				Update();
			}

            return true;
        }

        /// <summary>
        /// Sets the enabled state by priority. Buttons disabled on the server stay off, and Always
        /// buttons are on. Interaction-bound buttons need a selected interaction and are off after
        /// use when DeactivateAfterUse is set; in the remote-monitoring mode they are also off once
        /// the interaction is disconnected. Every other case, including an interaction-bound button
        /// with no interaction, falls through to Reset.
        /// </summary>
        public override void Update()
        {
            // we aren't visibile, do nothing.
            if (!Visible) 
            {
                return;
            }

            // first us disabled, then our "hold down" state.
            if (!_CustomButton.Enabled)
            {
                Enabled = false;
            }
            else if (_CustomButton.Availability == CustomButtonAvailability.Always)
            {
                Enabled = true;
            }
            else if (_CustomButton.Availability == CustomButtonAvailability.InteractionSelectedWithLocalMonitoring 
                       && Interaction != null)
            {
                if (_CustomButton.DeactivateAfterUse)
                {
                    Enabled = !_Manager.HasInteractionBeenActivated(ID, Interaction);
                }
                else
                {
                    Enabled = true;
                }
            }
            else if (_CustomButton.Availability == CustomButtonAvailability.InteractionSelectedWithLocalAndRemoteMonitoring 
                       && Interaction != null)
            {
                PELMEDEX.ThinClient.ClientHelpers.IntcHelpers helper = new PELMEDEX.ThinClient.ClientHelpers.IntcHelpers(ConnManager.Interactions);
                if (_CustomButton.DeactivateAfterUse)
                {
                    Enabled = !_Manager.HasInteractionBeenActivated(ID, Interaction);
                    if (Enabled)
                    {
                        // Checked only when the button has not been used yet; for example, an
                        // unused button on a disconnected interaction still ends up disabled.
                        Enabled = !helper.IsDisconnected(Interaction);
                    }
                }
                else
                {
                    Enabled = !helper.IsDisconnected(Interaction);
                }
            }
            else
            {
                // This is an invalid setting of button control, i.e. we're not visible,
                // so leave us off.
                Reset();
            }
        }

        /// <summary>
        /// Reapplies the titles, tooltip and icon from the button object, then recomputes the
        /// enabled state.
        /// </summary>
        public void UpdateAfterChangeNotification()
        {
            SetButtonAppearance();
            Update();
        }

        // This is designed for us to be able to call when the action is
        // removed in the temporary case where the interaction is deleted
        // so no other clean up happens and then the action is added
        // back and we display incorrectly.
        protected internal void Reset()
        {
            // Also clears Checked, so an action added back later starts unchecked and disabled.
            Enabled = false;
            Checked = false;
        }

        /// <summary>
        /// Launches the button's LocalApplication through the shell with quoted /BUTTON, /OBJECT,
        /// /USER and /STATION arguments; a failure to start is traced and not rethrown.
        /// </summary>
        public void SpawnApplication(Interaction selectedInteraction)
        {
            using (TraceTopics.Interactions.scope("CustomButtonAction.SpawnApplication"))
            {
                try
                {
                    // 0 stands for "no interaction" in both the arguments and the toast.
                    long interactionId = (selectedInteraction == null) ? 0 : selectedInteraction.ID;
                    string user = ConnManager.User;
                    string stationId = ConnManager.Session.StationId;
                    System.Diagnostics.Process proc = new System.Diagnostics.Process ();
                    proc.StartInfo.FileName = _CustomButton.LocalApplication;
                    // Example: button "B1", interaction 42, user "user1" and station "st1" give
                    // "/BUTTON=B1" "/OBJECT=42" "/USER=user1" "/STATION=st1", with each argument
                    // wrapped in quotes.
                    proc.StartInfo.Arguments = String.Format("\"/BUTTON={0}\" \"/OBJECT={1}\" \"/USER={2}\" \"/STATION={3}\"",
                        ShellEscape(_CustomButton.Id),
                        interactionId,
                        ShellEscape(user),
                        ShellEscape(stationId));
                    
                    TraceTopics.Interactions.status("Spawn application: {}, arguments={}", proc.StartInfo.FileName, proc.StartInfo.Arguments);

                    // The toast is shown before the process starts, so it appears even if the
                    // launch then fails.
                    if (_CustomButton.DisplayNotification)
                    {
                        var toastMessage = string.Format(TOAST_LAUNCH_012, TitleToast, interactionId, proc.StartInfo.FileName);
                        PELMEDEX.ThinClient.Alerting.Toaster.PopMemoToast(toastMessage, ToastTimeOut);
                    }
                    
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.ErrorDialog = true;
                    // With the shell, LocalApplication may name a document as well as a program,
                    // and ErrorDialog lets the shell show the user an error if the start fails.
                    proc.StartInfo.UseShellExecute = true;
                    proc.Start();
                }
                catch (Exception error)
                {
                    TraceTopics.Interactions.exception(error);
                }
            }
        }

        /// <summary>
        /// Doubles each quote, so a value such as a"b becomes a""b inside the quoted argument; a
        /// null text throws and is traced by the caller's catch.
        /// </summary>
        private string ShellEscape(string text)
        {
            return text.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Hands the interaction, which may be null, and the button ID to the session's custom
        /// action request; the optional toast is shown first.
        /// </summary>
        public void SendCustomNotification(Interaction selectedInteraction)
        {
			using (TraceTopics.Interactions.scope("CustomButtonAction.SendCustomNotification"))
            {
                try
                {
                    long interactionId = (selectedInteraction == null) ? 0 : selectedInteraction.ID;
                    if (_CustomButton.DisplayNotification)
                    {
                        string toastMessage = string.Format(TOAST_SEND_01, TitleToast, interactionId);
                        PELMEDEX.ThinClient.Alerting.Toaster.PopMemoToast(toastMessage, ToastTimeOut);
                    }

                    ConnManager.Session.RequestCustomAction(selectedInteraction, _CustomButton.Id);
				}
                catch (Exception error)
                {
                    TraceTopics.Interactions.exception(error);
                }
			}
		}

        #endregion

        #region Statics
        /// <summary>
        /// The timeout passed to every toast this class pops.
        /// </summary>
        static int ToastTimeOut = 5;
        /// <summary>
        /// Localized format strings loaded once for the type; the launch string receives the title,
        /// interaction ID and file name, and the send string receives the title and interaction ID.
        /// </summary>
        static string TOAST_LAUNCH_012 = Localization.LoadString("CUSTOMBUTTON_TOAST_LAUNCHAPPLICATION_012");
        static string TOAST_SEND_01 = Localization.LoadString("CUSTOMBUTTON_TOAST_SENDNOTIFICATION_01");
		#endregion
	}

	/// <summary>
	/// A menu entry that groups the custom buttons, titled with a localized string.
	/// </summary>
	class CustomButtonMenuAction : PELMEDEX.ThinClient.Common.AutoHideAction
	{
		public CustomButtonMenuAction()
			: base(MENU_TITLE, MENU_TITLE)
		{
		}
        #region Properties
        /// <summary>
        /// The localized title also serves as the action ID, so the ID follows the display
        /// language.
        /// </summary>
        static string MENU_TITLE = Localization.LoadString("CUSTOMBUTTON_MENUTITLE");
		public override string ID
		{
			get
			{
                return MENU_TITLE;
			}
		}
        #endregion
	}
#pragma warning restore 1591
}
