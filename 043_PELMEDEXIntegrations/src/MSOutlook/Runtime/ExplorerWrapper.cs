/*
 * Attaches the add-in's toolbars to one Outlook explorer window and keeps them in step with the
 * server connection. When toolbars are wanted, the constructor subscribes to connection,
 * client-memo and background-login events. Event_Setup then builds the bars, and every later event
 * funnels into UpdateButtons, which sets enabled states on the UI thread. All main buttons,
 * recent-call items and status items share MainButton_Click, which dispatches on the control's Tag
 * and reads its Parameter for the number or status id. Dispose removes the subscriptions once.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Threading;
using Microsoft.Office.Core;
using PELMEDEX.IceLib.People;
using PELMEDEX.Integrations.MSOffice.Base;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.Integrations.MSOutlook.Runtime
{
	/// <summary>
	/// Wraps one Outlook explorer window for the add-in: puts the add-in's main toolbar (log in, new call, recent
	/// calls, status, Calls folder, client memos, help) and the call-control toolbar on it, keeps the buttons in
	/// step with the connection, and shows the Calls folder in it.
	/// </summary>
	internal class ExplorerWrapper : PELMEDEX.Integrations.MSOffice.Base.ExplorerWrapperCore, IConnManagerCallback
	{
		/// <summary>
		/// Every main-toolbar tag starts with this prefix, which is how the reset finds the
		/// add-in's own buttons already on the bar.
		/// </summary>
		internal const string TAG_PREFIX = "ICOE_MAIN_BUTTON_";
		internal const string TAG_LOGIN = TAG_PREFIX + "LOGIN";
		internal const string TAG_NEW_CALL = TAG_PREFIX + "NEW_CALL";
		internal const string TAG_RECENT_CALLS = TAG_PREFIX + "RECENT_CALLS";
		internal const string TAG_STATUS = TAG_PREFIX + "STATUS";
		internal const string TAG_CALLS_FOLDER = TAG_PREFIX + "CALLS_FOLDER";
		internal const string TAG_CLIENT_MEMOS = TAG_PREFIX + "CLIENT_MEMOS";
		internal const string TAG_HELP = TAG_PREFIX + "HELP";
		/// <summary>
		/// Prefixes for the generated recent-call and status menu items; MainButton_Click matches
		/// them with StartsWith because the rest of each tag varies per item.
		/// </summary>
		private const string TAG_RECENT_ITEM = "ICOE_RECENT_CALL_";
		private const string TAG_STATUS_ITEM = "ICOE_STATUS_";

		/// <summary>
		/// False for an uninstall-only wrapper: no events are hooked and Event_Setup builds
		/// nothing.
		/// </summary>
		private readonly bool m_bSetupToolbars;
		private Disp_CommandBar m_mainBar;
		/// <summary>
		/// The main-toolbar buttons that have MainButton_Click attached; UnhookButtons detaches
		/// from exactly this set.
		/// </summary>
		private readonly Disp_CommandBarButtonArray m_buttons = new Disp_CommandBarButtonArray();
		private Disp_CommandBarPopup m_recentPopup;
		private Disp_CommandBarPopup m_statusPopup;
		private CallControlToolbar m_callControlToolbar;
		private NewCall m_newCall;
		/// <summary>
		/// True while the constructor's subscriptions are in place; Dispose clears it first, so
		/// they are removed only once.
		/// </summary>
		private bool m_bHooked;
		/// <summary>
		/// Set once the status menu has been requested, so statuses load only the first time the
		/// connection is seen up. A full reset clears it so the rebuilt menu is filled again.
		/// </summary>
		private bool m_bStatusesLoaded;

		/// <summary>
		/// SetupToolbars false gives a wrapper that only removes the add-in from the explorer (uninstall).
		/// </summary>
		public ExplorerWrapper(Outlook9.Explorer Exp, bool SetupToolbars) : base(Exp, 200)
		{
			using (TraceTopics.OutlookInteractionClient.scope("ExplorerWrapper ctor"))
			{
				m_bSetupToolbars = SetupToolbars;
				if (SetupToolbars)
				{
					// These subscriptions are undone in Dispose; with SetupToolbars false nothing
					// is subscribed and m_bHooked stays false.
					ConnManager.Subscribe(this);
					OCRuntime.ClientMemoStatusChanged += new OCRuntime.ClientMemoStatusChangedDelegate(OCRuntime_ClientMemoStatusChanged);
					OCRuntime.BackgroundLoginAttemptComplete += new EventHandler(OCRuntime_BackgroundLoginAttemptComplete);
					m_bHooked = true;
				}
			}
		}

		#region Toolbars

		/// <summary>
		/// Runs once, shortly after the explorer is first activated: builds the toolbars.
		/// </summary>
		protected override void Event_Setup()
		{
			using (TraceTopics.OutlookInteractionClient.scope("ExplorerWrapper.Event_Setup"))
			{
				// Nothing is built while the add-in is uninstalling, even for a wrapper made with
				// toolbars.
				if (m_bSetupToolbars && !OCRuntime.Uninstalling)
				{
					SetupToolbars();
				}
			}
		}

		/// <summary>
		/// Puts the main toolbar (kept if the user already has it) and the call-control toolbar on the explorer.
		/// </summary>
		internal void SetupToolbars()
		{
			ResetICOECommandBarToDefaults(true);
			// The call-control toolbar is created at most once per wrapper. It is not created when
			// creation is not allowed or when the explorer's command bars already hold one.
			if (CallControlToolbar.CreationAllowed && m_callControlToolbar == null
				&& !CallControlToolbar.CommandBarsContainsCallControlToolbar(CommandBars))
			{
				m_callControlToolbar = new CallControlToolbar(CommandBars);
			}
		}

		/// <summary>
		/// Brings the add-in's main toolbar back to its default buttons. With OnlyAddMissing the buttons already
		/// on the bar stay and only the missing default buttons are added; otherwise the bar is rebuilt.
		/// </summary>
		public void ResetICOECommandBarToDefaults(bool OnlyAddMissing)
		{
			using (TraceTopics.OutlookInteractionClient.scope("ResetICOECommandBarToDefaults"))
			{
				try
				{
					bool created = false;
					m_mainBar = ToolbarHelpers.GetCommandBarByCommandBarName(CommandBars, OCRuntime.MainToolbarName,
						ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, false, ref created);
					// Null means the bar could be neither found nor created, and the reset stops
					// here.
					if (m_mainBar == null)
					{
						TraceTopics.OutlookInteractionClient.error("Unable to find or create the main toolbar.");
						return;
					}

					ArrayList onBar = new ArrayList();
					// Collects the add-in's buttons already on the bar by tag prefix, so an
					// existing toolbar is reused rather than duplicated.
					ToolbarHelpers.GetButtonsForTagSubstringFromCommandBar(m_mainBar, TAG_PREFIX, false, null, ref onBar);
					if (!OnlyAddMissing)
					{
						// Full reset: the old buttons and both popups are deleted and the status
						// flag is cleared. Everything below is then created fresh.
						foreach (Disp_CommandBarButton b in onBar)
						{
							b.Delete();
						}
						onBar.Clear();
						DeletePopup(ref m_recentPopup, TAG_RECENT_CALLS);
						DeletePopup(ref m_statusPopup, TAG_STATUS);
						m_bStatusesLoaded = false;
					}
					// Handlers are detached from the old set before it is replaced. Since
					// AddButton attaches one again to each button, no button ends up with two
					// MainButton_Click handlers.
					UnhookButtons();
					m_buttons.CopyFromArrayList(onBar);

					// Items are added in toolbar order; AddButton reuses a button already carrying
					// the tag and creates only missing ones.
					AddButton(Localization.LoadString("BUTTON_LOGIN"), TAG_LOGIN);
					AddButton(Localization.LoadString("BUTTON_NEW_CALL"), TAG_NEW_CALL);
					// The popups are fetched or created in place between the buttons. They are not
					// in m_buttons, so UpdateButtons sets their Enabled state separately.
					m_recentPopup = ToolbarHelpers.GetPopup(CommandBars, m_mainBar.Controls, Localization.LoadString("BUTTON_RECENT_CALLS"), TAG_RECENT_CALLS, false, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
					m_statusPopup = ToolbarHelpers.GetPopup(CommandBars, m_mainBar.Controls, Localization.LoadString("BUTTON_STATUS"), TAG_STATUS, false, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
					AddButton(Localization.LoadString("BUTTON_CALLS_FOLDER"), TAG_CALLS_FOLDER);
					AddButton(Localization.LoadString("BUTTON_CLIENT_MEMOS"), TAG_CLIENT_MEMOS);
					AddButton(Localization.LoadString("BUTTON_HELP"), TAG_HELP);
					m_mainBar.Visible = true;

					// Hands History_Updated to RefreshHistoryForDelegate, then subscribes to later
					// updates. Removing before adding keeps a single subscription however often
					// the bar is reset.
					CallHistory.RefreshHistoryForDelegate(new CallHistory.CallHistoryUpdatedDelegate(History_Updated));
					if (CallHistory.Instance() != null)
					{
						CallHistory.Instance().CallHistoryUpdated -= new CallHistory.CallHistoryUpdatedDelegate(History_Updated);
						CallHistory.Instance().CallHistoryUpdated += new CallHistory.CallHistoryUpdatedDelegate(History_Updated);
					}
					// Applies the current connection state to the new buttons right away, rather
					// than waiting for the next event.
					UpdateButtons();
				}
				catch (Exception e)
				{
					// Any failure is logged and swallowed, leaving the bar as far as it got.
					TraceTopics.OutlookInteractionClient.exception(e, "Exception caught in ResetICOECommandBarToDefaults");
				}
			}
		}

		private void AddButton(string Caption, string Tag)
		{
			Disp_CommandBarButton button = null;
			// If several buttons share the tag, the last one found is used.
			foreach (Disp_CommandBarButton b in m_buttons)
			{
				if (b.Tag == Tag)
				{
					button = b;
				}
			}
			if (button == null)
			{
				bool created = false;
				// Created only when no known button has this tag; if creation fails, the button is
				// simply missing and gets no handler.
				button = ToolbarHelpers.GetButton(null, m_mainBar.Controls, Caption, Tag, false, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
				if (button == null)
				{
					return;
				}
				button.Style = MsoButtonStyle.msoButtonCaption;
				button.TooltipText = Caption;
				m_buttons.Add(button);
			}
			// Reused and new buttons both get the handler here, which is why the reset calls
			// UnhookButtons beforehand.
			button.Button.Click += new _CommandBarButtonEvents_ClickEventHandler(MainButton_Click);
		}

		private void UnhookButtons()
		{
			foreach (Disp_CommandBarButton b in m_buttons)
			{
				b.Button.Click -= new _CommandBarButtonEvents_ClickEventHandler(MainButton_Click);
			}
		}

		private void DeletePopup(ref Disp_CommandBarPopup Popup, string Tag)
		{
			if (Popup != null)
			{
				Popup.Delete();
				Popup = null;
			}
			// The bar is also searched by tag, so a popup this field does not refer to is removed
			// too; FindControl returns a single match.
			Disp_CommandBarControl old = m_mainBar.FindControl(OfficeBase.omissing, OfficeBase.omissing, Tag, OfficeBase.omissing, OfficeBase.omissing);
			if (old != null)
			{
				old.Delete();
			}
		}

		/// <summary>
		/// Enables the buttons for the connection state: log in only when the background login is done and the
		/// client is not connected, the call buttons only when connected.
		/// </summary>
		private void UpdateButtons()
		{
			// Events may arrive off the UI thread; the update is then queued with BeginInvoke, and
			// this call returns without waiting.
			if (OfficeBase.InvokeRequired)
			{
				OfficeBase.BasePrimeForm.BeginInvoke(new ThreadStart(UpdateButtons));
				return;
			}
			bool up = ConnManager.Up;
			foreach (Disp_CommandBarButton b in m_buttons)
			{
				// Buttons with other tags (Calls folder, Help) are never disabled here.
				switch (b.Tag)
				{
					case TAG_LOGIN: b.Enabled = !up && OCRuntime.OKToEnableLoginButton; break;
					case TAG_NEW_CALL: b.Enabled = up; break;
					case TAG_CLIENT_MEMOS:
						b.Enabled = up;
						// Client Memos shows pressed while the memo status is modified; clicking
						// it clears the flag.
						b.State = OCRuntime.ClientMemoStatusIsModified ? MsoButtonState.msoButtonDown : MsoButtonState.msoButtonUp;
						break;
				}
			}
			if (m_recentPopup != null) m_recentPopup.Enabled = up;
			if (m_statusPopup != null) m_statusPopup.Enabled = up;
			// Statuses are requested once, on the first update that finds the connection up and
			// the status popup present.
			if (up && m_statusPopup != null && !m_bStatusesLoaded)
			{
				m_bStatusesLoaded = true;
				LoadStatuses();
			}
		}

		private void MainButton_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			using (TraceTopics.OutlookInteractionClient.scope("ExplorerWrapper.MainButton_Click"))
			{
				try
				{
					TraceTopics.OutlookInteractionClient.note("Button '{}' clicked.", Ctrl.Tag);
					// Fixed tags are matched exactly; generated menu items fall through to the
					// default branch.
					switch (Ctrl.Tag)
					{
						case TAG_LOGIN:
							OCRuntime.Instance.Connect(true);
							break;
						case TAG_NEW_CALL:
							ShowNewCall();
							break;
						case TAG_CALLS_FOLDER:
							// The explorer is shown, and restored if minimized, before switching
							// folders.
							DisplayEx();
							NavigateToCallsFolder(true);
							break;
						case TAG_CLIENT_MEMOS:
							// Clearing the flag makes the next UpdateButtons show the button
							// raised.
							OCRuntime.ClientMemoStatusIsModified = false;
							OCRuntime.PrimeForm.Pop();
							break;
						case TAG_HELP:
							OCRuntime.ShowHelp(null);
							break;
						default:
							if (Ctrl.Tag.StartsWith(TAG_RECENT_ITEM))
							{
								// Parameter holds the remote id stored on the item in AddHistory.
								PlaceCall(Ctrl.Parameter);
							}
							else if (Ctrl.Tag.StartsWith(TAG_STATUS_ITEM))
							{
								// Parameter holds the status id stored in FillStatuses.
								SetStatus(new StatusOp("SetStatus", NewStatusUpdate(Ctrl.Parameter)));
							}
							break;
					}
				}
				catch (Exception e)
				{
					// Errors are logged and not passed back to Outlook.
					TraceTopics.OutlookInteractionClient.exception(e, "Exception caught handling a main toolbar button.");
				}
			}
		}

		#endregion

		#region Calls

		/// <summary>The explorer's new-call window (one per explorer).</summary>
		internal NewCall ShowNewCall()
		{
			// Created lazily and kept for the life of the wrapper; Dispose disposes it.
			if (m_newCall == null)
			{
				m_newCall = new NewCall(this);
			}
			m_newCall.Show();
			m_newCall.Activate();
			return m_newCall;
		}

		/// <summary>Dials a number through the new-call window (as the user would type it and press Call).</summary>
		internal void PlaceCall(string Number)
		{
			// A null or empty number does nothing, not even open the window.
			if (Number == null || Number.Length == 0)
			{
				return;
			}
			TraceTopics.OutlookInteractionClient.note("Placing call to '{}'.", Number);
			// Goes through the new-call window, which is shown and activated first.
			NewCall nc = ShowNewCall();
			nc.AddDigits(Number);
			nc.MakeCall();
		}

		/// <summary>
		/// Fills the recent-calls menu: one sub-menu each for answered, missed and outbound calls, an item per call
		/// that dials its number.
		/// </summary>
		private void History_Updated(OutlookCallHistoryInfoArray AnsweredCalls, OutlookCallHistoryInfoArray MissedCalls, OutlookCallHistoryInfoArray OutboundCalls)
		{
			// May be raised off the UI thread; the same three arrays are then re-posted to the UI
			// thread.
			if (OfficeBase.InvokeRequired)
			{
				OfficeBase.BasePrimeForm.BeginInvoke(new CallHistory.CallHistoryUpdatedDelegate(History_Updated), new object[] { AnsweredCalls, MissedCalls, OutboundCalls });
				return;
			}
			if (m_recentPopup == null)
			{
				return;
			}
			Disp_CommandBarControls ctrls = m_recentPopup.Controls;
			// Office command bar collections are 1-based, so the first item is deleted repeatedly
			// until the old sub-menus are gone.
			while (ctrls.Count > 0)
			{
				ctrls.Item(1).Delete();
			}
			AddHistory(ctrls, Localization.LoadString("RECENT_ANSWERED"), "ANSWERED", AnsweredCalls);
			AddHistory(ctrls, Localization.LoadString("RECENT_MISSED"), "MISSED", MissedCalls);
			AddHistory(ctrls, Localization.LoadString("RECENT_OUTBOUND"), "OUTBOUND", OutboundCalls);
		}

		private void AddHistory(Disp_CommandBarControls Ctrls, string Caption, string Kind, OutlookCallHistoryInfoArray Calls)
		{
			bool created = false;
			// Each kind gets its own sub-menu. It is created even when Calls is null, in which
			// case it stays empty.
			Disp_CommandBarPopup sub = ToolbarHelpers.GetPopup(null, Ctrls, Caption, TAG_RECENT_CALLS + "_" + Kind, true, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
			if (sub == null || Calls == null)
			{
				return;
			}
			int n = 0;
			foreach (OutlookCallHistoryInfo info in Calls.ItemArray)
			{
				// Items are numbered per kind in order, which keeps tags unique within a sub-menu.
				// Example: the second missed call is tagged ICOE_RECENT_CALL_MISSED_1.
				Disp_CommandBarButton b = ToolbarHelpers.GetButton(null, sub.Controls, info.DisplayString, TAG_RECENT_ITEM + Kind + "_" + (n++), true, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
				if (b != null)
				{
					b.Parameter = info.RemoteID;
					b.Button.Click += new _CommandBarButtonEvents_ClickEventHandler(MainButton_Click);
				}
			}
		}

		#endregion

		#region Status

		/// <summary>Fills the status menu with the statuses the user may select.</summary>
		private void LoadStatuses()
		{
			string user = ConnManager.User;
			PeopleManager people = PeopleManager.GetInstance(ConnManager.IceLibSession);
			FilteredStatusMessageList list = new FilteredStatusMessageList(people);
			// The statuses arrive asynchronously. The watch is stopped once they are read, and the
			// menu is filled on the UI thread.
			list.StartWatchingAsync(new string[] { user }, delegate(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
			{
				if (e.Error != null)
				{
					// On error the menu stays empty and m_bStatusesLoaded stays set, so no retry
					// happens until a full toolbar reset.
					TraceTopics.OutlookInteractionClient.exception(e.Error, "Unable to read the statuses of '{}'", user);
					return;
				}
				ReadOnlyCollection<StatusMessageDetails> statuses = list[user];
				list.StopWatchingAsync(null, null);
				OfficeBase.BasePrimeForm.BeginInvoke(new ThreadStart(delegate { FillStatuses(statuses); }));
			}, null);
		}

		private void FillStatuses(ReadOnlyCollection<StatusMessageDetails> Statuses)
		{
			if (m_statusPopup == null)
			{
				return;
			}
			bool created = false;
			foreach (StatusMessageDetails s in Statuses)
			{
				// Statuses the user cannot select are left out; each tag carries the status id, so
				// tags stay unique and start with TAG_STATUS_ITEM.
				if (!s.IsSelectableStatus) continue;
				Disp_CommandBarButton b = ToolbarHelpers.GetButton(null, m_statusPopup.Controls, s.MessageText, TAG_STATUS_ITEM + s.Id, true, ToolbarHelpers.CreateModeIfNotFound.CREATE_DEFAULT, ref created);
				if (b != null)
				{
					b.Parameter = s.Id;
					b.Button.Click += new _CommandBarButtonEvents_ClickEventHandler(MainButton_Click);
				}
			}
		}

		private static UserStatusUpdate NewStatusUpdate(string StatusId)
		{
			PeopleManager people = PeopleManager.GetInstance(ConnManager.IceLibSession);
			UserStatusUpdate update = new UserStatusUpdate(people, ConnManager.User);
			// Only the Id is filled in on the status details that are sent.
			update.StatusMessageDetails = new StatusMessageDetails { Id = StatusId };
			return update;
		}

		/// <summary>Sends a status operation to the server in the background.</summary>
		internal static void SetStatus(StatusOp Op)
		{
			TraceTopics.OutlookInteractionClient.note("Status operation '{}' ({}).", Op.m_operation, Op.m_status);
			// Completion is checked only for an error, which is logged; the caller is not told the
			// outcome.
			Op.m_status.UpdateRequestAsync(delegate(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
			{
				if (e.Error != null)
				{
					TraceTopics.OutlookInteractionClient.exception(e.Error, "Status operation '{}' failed.", Op.m_operation);
				}
			}, Op);
		}

		#endregion

		#region Calls folder

		/// <summary>Shows the explorer window, restoring it when minimized.</summary>
		public void DisplayEx()
		{
			// A minimized window is set back to normal before Display is called.
			if (Explorer.WindowState == Outlook9.OlWindowState.olMinimized)
			{
				Explorer.WindowState = Outlook9.OlWindowState.olNormalWindow;
			}
			Explorer.Display();
		}

		/// <summary>
		/// Switches the explorer to the Calls folder (where the client is hosted); false if there is none.
		/// </summary>
		public bool NavigateToCallsFolder(bool FireChangeEventsIfFolderChanges)
		{
			using (TraceTopics.OutlookInteractionClient.scope("NavigateToCallsFolder"))
			{
				// With no Calls folder, the explorer stays where it is.
				Outlook9.MAPIFolder calls = OCRuntime.GetCallsFolder(FireChangeEventsIfFolderChanges);
				if (calls == null)
				{
					return false;
				}
				Explorer.CurrentFolder = calls;
				return true;
			}
		}

		/// <summary>
		/// Removes the add-in's toolbars from the explorer (uninstall); moves the explorer off the Calls folder
		/// first.
		/// </summary>
		public bool UninstallICOEFromExplorer()
		{
			using (TraceTopics.OutlookInteractionClient.scope("UninstallICOEFromExplorer"))
			{
				bool bResult = true;
				try
				{
					Outlook9.MAPIFolder calls = OCRuntime.GetCallsFolder(false);
					// Folders are compared by EntryID; an explorer showing the Calls folder is
					// moved to the Inbox before the toolbars go.
					if (calls != null && Explorer.CurrentFolder != null && Explorer.CurrentFolder.EntryID == calls.EntryID)
					{
						Explorer.CurrentFolder = OCRuntime.InboxFolder;
					}
					// Both bars are found by name and deleted if present; m_mainBar is then
					// cleared so the wrapper no longer refers to the deleted bar.
					Disp_CommandBar bar = CommandBars.GetCommandBarByName(OCRuntime.MainToolbarName);
					if (bar != null)
					{
						bar.Delete();
					}
					bar = CommandBars.GetCommandBarByName(OCRuntime.CallControlToolbarName);
					if (bar != null)
					{
						bar.Delete();
					}
					m_mainBar = null;
				}
				catch (Exception e)
				{
					// Any failure is logged and reported as false; bars deleted before the failure
					// stay deleted.
					TraceTopics.OutlookInteractionClient.exception(e, "Exception caught removing the toolbars.");
					bResult = false;
				}
				return bResult;
			}
		}

		#endregion

		#region Events

		public override void Event_ExplorerClose()
		{
			using (TraceTopics.OutlookInteractionClient.scope("ExplorerWrapper.Event_ExplorerClose"))
			{
				// The base handling runs first, then the runtime is told to drop this wrapper.
				base.Event_ExplorerClose();
				OCRuntime.ExplorerRemoved(this);
			}
		}

		private void OCRuntime_ClientMemoStatusChanged(bool ShouldAnimate)
		{
			UpdateButtons();
		}

		private void OCRuntime_BackgroundLoginAttemptComplete(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		/// <summary>
		/// Every connection change just refreshes the button states.
		/// </summary>
		public void ConnUp() { UpdateButtons(); }
		public void NewConn() { UpdateButtons(); }
		public void ConnKilled() { UpdateButtons(); }
		public void ConnDown() { UpdateButtons(); }

		#endregion

		protected override void Dispose(bool disposing)
		{
			// Subscriptions are removed whatever the value of disposing, and only once, since
			// m_bHooked is cleared first.
			if (m_bHooked)
			{
				m_bHooked = false;
				ConnManager.Unsubscribe(this);
				OCRuntime.ClientMemoStatusChanged -= new OCRuntime.ClientMemoStatusChangedDelegate(OCRuntime_ClientMemoStatusChanged);
				OCRuntime.BackgroundLoginAttemptComplete -= new EventHandler(OCRuntime_BackgroundLoginAttemptComplete);
				if (CallHistory.Instance() != null)
				{
					CallHistory.Instance().CallHistoryUpdated -= new CallHistory.CallHistoryUpdatedDelegate(History_Updated);
				}
			}
			// Button handlers, the call-control toolbar and the new-call window are released only
			// when disposing is true.
			if (disposing)
			{
				UnhookButtons();
				if (m_callControlToolbar != null)
				{
					m_callControlToolbar.Dispose();
					m_callControlToolbar = null;
				}
				if (m_newCall != null)
				{
					m_newCall.Dispose();
					m_newCall = null;
				}
			}
			base.Dispose(disposing);
		}
	}
}
