/*
 * Implements the chat body of an interaction window: it shows the running conversation, the other
 * members and who is typing, and sends the agent's text, typing state and files.
 * CreateInteractionObject binds a ChatInteraction, subscribes to its events and starts watching
 * asynchronously; when watching completes, the stored history is replayed into the read-only
 * conversation box. Chat events may arrive off the UI thread, so every UI update is marshalled
 * with BeginInvoke. Three user settings (pop, sound, timestamp) are cached in fields and refreshed
 * whenever the settings service reports a change. Response-management and eFAQ tabs are built here
 * and handed to the owning form in SetOwner.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms; using PELMEDEX.Interop.Windows;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Timers;

using PELMEDEX.ThinClient.Interactions;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ResponseManagement;
using PELMEDEX.ThinClient.eFAQ;

using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.People.ResponseManagement;

using Action = PELMEDEX.ThinClient.Common.Action;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// ChatForm.
	/// </summary>
	internal class ChatForm : InteractionFormGuts, IUserSettingsCallback, IResponseItemTarget
	{
#region Private Classes

		/// <summary>
		/// Menu action that toggles one boolean user setting on the server and mirrors the new
		/// value in its own Checked state.
		/// </summary>
		private class SettingAction : Action
		{
#region Private Members

			/// <summary>
			/// Name of the user setting written when the action runs.
			/// </summary>
			private string _settingName;

#endregion

#region Construction

			public SettingAction(string title, string settingName)
			{
				// The same text serves as both the long and short title, and ID returns the short
				// one, so the title also identifies the action.
				TitleLong = TitleShort = title;

				_settingName = settingName;

				Enabled = true;
			}

#endregion

#region Public Properties

			public override string ID
			{
				get
				{
					return this.TitleShort;
				}
			}

#endregion

#region Implementation

			/// <summary>
			/// Flips the current Checked value and stores it through ConnManager.UserSettings.
			/// Returns false and leaves Checked unchanged when the connection is down.
			/// </summary>
			protected override bool OnActionPerformed()
			{
				if (ConnManager.Up)
				{
					bool bValue = !this.Checked;

					TraceTopics.Interactions.note("SettingAction.OnActionPerformed setting {} to {}", _settingName, bValue);

					// A true value is stored as UserSettings.VALUE_TRUE and a false value as the
					// literal "No".
					if (bValue)
						ConnManager.UserSettings.UserSettingsSetValue(_settingName, UserSettings.VALUE_TRUE);
					else
						ConnManager.UserSettings.UserSettingsSetValue(_settingName, "No");

					Checked = bValue;

					return true;
				}

				return false;
			}

#endregion
		}

		/// <summary>
		/// Immutable bundle of one conversation entry: the text colour, the name shown in the
		/// header line, and the message body.
		/// </summary>
		private class TextFormat
		{
#region Private Members

			Color _color = SystemColors.WindowText;
			string _message = string.Empty;
			string _display = string.Empty;

#endregion

#region Construction

			public TextFormat(Color color, string display, string message)
			{
				_color = color;
				_message = message;
				_display = display;
			}

#endregion

#region Public Properties

			public Color Color
			{
				get
				{
					return _color;
				}
			}

			public string Message
			{
				get
				{
					return _message;
				}
			}

			public string Display
			{
				get
				{
					return _display;
				}
			}

#endregion
		}

#endregion

#region Private Members

		/// <summary>
		/// Localized strings are loaded once per type, when the class is first used, and are shared
		/// by all chat forms.
		/// </summary>
		private static readonly string SEND_FILE_LABEL = Localization.LoadString("SEND_FILE_LABEL");

		private static readonly string CHAT = Localization.LoadString("CHAT");

		private static readonly string HELP_LABEL = Localization.LoadString("CHAT_HELP");

		private static readonly string FORMAT_DISPLAY = Localization.LoadString("CHAT_DISPLAY_FORMAT");
		private static readonly string FORMAT_TIMESTAMP = Localization.LoadString("CHAT_TIMESTAMP_FORMAT");

		private static readonly string CHAT_MEMBER_FORMAT = Localization.LoadString("CHAT_MEMBER_FORMAT");
		private static readonly string CHAT_MEMBER_FORMAT_TYPING = Localization.LoadString("CHAT_MEMBER_FORMAT_TYPING");
		private static readonly string CHAT_MEMBER_LIST_FORMAT = Localization.LoadString("CHAT_MEMBER_LIST_FORMAT");
		private static readonly string CHAT_MEMBER_LIST_SEPERATOR = Localization.LoadString("CHAT_MEMBER_LIST_SEPERATOR");

		private static readonly string SOUND_NEW_TEXT = Localization.LoadString("SOUND_NEW_TEXT");
		private static readonly string POP_NEW_TEXT = Localization.LoadString("POP_NEW_TEXT");
		private static readonly string SHOW_TIMESTAMP_TEXT = Localization.LoadString("SHOW_TIMESTAMP_TEXT");

		/// <summary>
		/// These actions are static, so every ChatForm instance shares them; UpdateUserSettings on
		/// any form sets their Checked and Enabled state.
		/// </summary>
		private static SettingAction _popAction = new SettingAction(POP_NEW_TEXT, UserSettings.CHAT_NEW_TEXT_POP);
		private static SettingAction _soundAction = new SettingAction(SOUND_NEW_TEXT, UserSettings.CHAT_NEW_TEXT_PLAY_SOUND);
		private static SettingAction _timestampAction = new SettingAction(SHOW_TIMESTAMP_TEXT, UserSettings.CHAT_SHOW_TIMESTAMP);

		private static readonly string ID_FORMAT = Localization.LoadString("ID_FORMAT");
		private static readonly string CHAT_MEMBERS = Localization.LoadString("CHAT_MEMBERS");
		private static readonly string CHAT_MEMBER_SEPERATOR = Localization.LoadString("CHAT_MEMBER_SEPERATOR");

		private System.Windows.Forms.Button _btAddText;
		private System.Windows.Forms.Panel _panelConversation;
		private System.Windows.Forms.RichTextBox _rtbConversation;
		private SpellinRichTextBoxEx _rtbNewText;
		private System.Windows.Forms.Panel _panelNewText;
		private System.Windows.Forms.Panel _panelTop;
		private System.Windows.Forms.Panel _panelSpacer;
		private System.Timers.Timer _timerTyping;
		private System.Timers.Timer _timerLoad;
		private PELMEDEX.Windows.Forms.MultiPageTextPrintDocument _printdocument = new PELMEDEX.Windows.Forms.MultiPageTextPrintDocument();
		private System.Windows.Forms.OpenFileDialog _sendFileDialog;
		private AutoHeightRichTextBox _rtbMembers;
		private System.Windows.Forms.TabPage _responseManagementTab;
		private System.Windows.Forms.TabPage _eFAQTab;

		/// <summary>
		/// State of the last timestamp header that was written. AddTextToConversation uses it to
		/// fade a repeated header from the same sender within the same minute.
		/// </summary>
		private string _lastPostedDisplay = "";
		private DateTime _lastPostedTime = DateTime.MinValue;
		private Color _lastUsedColor = Color.Empty;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Actions

		private SimpleAction _actionSendFile;
		private ResponseManagementAction _actionResponseManagement;

		#endregion

		/// <summary>
		/// The watched chat interaction. It is null until CreateInteractionObject runs and again
		/// after StopWatching, so most handlers check it first.
		/// </summary>
		private ChatInteraction _chat;

		/// <summary>
		/// True while the member list contains at least one External member. It gates file sending
		/// from drag-drop, the Send File action and file responses.
		/// </summary>
		private bool _bHasExternalChatter = false;
		private bool _bPopNewText = false;
		private bool _bRingNewText = false;
		private bool _bShowTimestamp = false;

		/// <summary>
		/// Set by the load timer 2 seconds after the form is parented. Until then, incoming text
		/// does not pop, flash or beep the window, so replaying history on open stays quiet.
		/// </summary>
		private bool _bLoadedDelay = false;

#endregion

#region Construction

		/// <summary>
		/// Builds the controls, then the actions, context menus and drag-drop wiring, and finally
		/// reads the user settings. InitializeComponent must run first because every later step
		/// uses its controls. Any exception is logged and leaves the form partly set up, without
		/// rethrowing.
		/// </summary>
		public ChatForm()
		{
			using(ScopeTrace trace = TraceTopics.Interactions.scope("ChatForm ctor"))
			{
				try
				{
					//
					// Required for Windows Form Designer support.
					//
					InitializeComponent();

					// Creates the response-management and eFAQ tab pages; they are attached to the
					// owner later in SetOwner.
					InitializeComponentEx();

					#region Actions

					ActionsMain.Add(new PickupInteractionAction());
					ActionsMain.Add(new HoldInteractionAction());
					ActionsMain.Add(new SeparatorAction());
					ActionsMain.Add(new TransferFormInteractionAction());
					ActionsMain.Add(new VoicemailInteractionAction());
					ActionsMain.Add(new DisconnectInteractionAction());
					ActionsMain.Add(new SeparatorAction());
					ActionsMain.Add(new RecordInteractionAction());
					ActionsMain.Add(new PauseInteractionAction());
					ActionsMain.Add(new SeparatorAction());
					ActionsMain.Add(new PrivateInteractionAction());
					ActionsMain.Add(new SeparatorAction());
					ActionsMain.Add(new AssistanceInteractionAction());
					
					_actionResponseManagement = new ResponseManagementAction();
					ActionsMain.Add(_actionResponseManagement);
					
					_actionSendFile = new SimpleAction(SEND_FILE_LABEL);
					_actionSendFile.ActionPerformed += new EventHandler(OnSendFile);
					ActionsFile.Add(_actionSendFile);

					#endregion

					#region Context Menus

					// The conversation box is read-only, so it only gets a clipboard menu; the
					// entry box gets a spelling menu and starts live checking, which Dispose
					// stops.
					_rtbConversation.ContextMenuStrip = new ClipboardContextMenuStrip(_rtbConversation);	
					
					// create a new SpellinContextMenuStrip
					_rtbNewText.ContextMenuStrip = new SpellinContextMenuStrip(_rtbNewText);
					_rtbNewText.StartChecking();
					#endregion
								 
					// Starts with the list format filled with an empty member list until
					// UpdateMemberList has real members.
					_rtbMembers.Text = string.Format(Localization.LoadString("CHAT_MEMBER_LIST_FORMAT"), string.Empty);
					_rtbMembers.DockPadding.All = 0;
				
					_rtbConversation.DragDrop += new DragEventHandler(OnDragDrop);
					_rtbConversation.DragOver += new DragEventHandler(OnDragOver);
					_rtbConversation.AllowDrop = true;
				
					_rtbMembers.RichTextBox.DragDrop += new DragEventHandler(OnDragDrop);
					_rtbMembers.RichTextBox.DragOver += new DragEventHandler(OnDragOver);
					_rtbMembers.RichTextBox.AllowDrop = true;

					_rtbNewText.DragOver += new DragEventHandler(NewText_DragOver);
					_rtbNewText.DragDrop += new DragEventHandler(NewText_DragDrop);
					_rtbNewText.AllowDrop = true;

					_rtbConversation.BackColor = SystemColors.Window;
					_rtbConversation.ForeColor = SystemColors.WindowText;

					// Registers for settings-change callbacks, then loads the current values once
					// so the flags are correct before any callback arrives.
					ConnManager.UserSettings.WatchUserSettingsChanges(this, true, true);
					UpdateUserSettings();

					_printdocument.BeginPrint += new PrintEventHandler(OnBeginPrint);
					_printdocument.Font = _rtbConversation.Font;
				}
				catch(Exception e)
				{
					TraceTopics.Interactions.exception(e, "ChatForm.ChatForm");
				}
			}
		}

		/// <summary>
		/// Detaches from the chat and the settings service, leaves the response-management
		/// registry, and disposes the timers.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				StopWatching();

				if (_rtbNewText != null)
				{
					_rtbNewText.StopChecking();
				}

				// The settings watch is cancelled only while the connection is up.
				if (ConnManager.Up)
				{
					ConnManager.UserSettings.WatchUserSettingsChanges(this, false, true);
				}

				// Unregistering here keeps the response-management form from holding a disposed
				// target.
				ResponseManagementForm.Instance.Unregister(this);

				if(components != null)
				{
					components.Dispose();
				}

				_timerLoad.Dispose();
				_timerTyping.Dispose();
			}

			base.Dispose(disposing);
		}

#endregion

		/// <summary>
		/// Builds a pinned-responses list whose selections are sent to this form through
		/// IResponseItemTarget. A failure here is logged, and the eFAQ tab is still attempted.
		/// </summary>
		private void InitializeComponentEx()
		{
			using (ScopeTrace trace = TraceTopics.Interactions.scope("ChatForm.InitializeComponentEx"))
			{
				try
				{
					_responseManagementTab = new TabPage(Localization.LoadString("RESPONSE_MANAGEMENT_TAB_TEXT"));
					PinnedResponsesListView prlv = new PinnedResponsesListView();
					_responseManagementTab.Controls.Add(prlv);
					prlv.Dock = DockStyle.Fill;
					// The list is used stand-alone, with no linked tree view and no find-in-tree
					// command.
					prlv.ResponseTreeView = null;
					prlv.ShowFindInTree = false;
					prlv.ResponseItemTarget = this;
					prlv.RightToLeftLayout = (RightToLeft == RightToLeft.Yes);
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e, "Exception caught in ChatForm.InitializeComponentEx - adding ResponseManagement tab");
				}

				CreateEFaqTab();
			}
		}

		/// <summary>
		/// AskEFaqControl.CreateAskEFaqControl can return null; _eFAQTab then stays null and
		/// SetOwner skips it.
		/// </summary>
		private void CreateEFaqTab()
		{
			try
			{
				AskEFaqControl askeFAQCtrl = AskEFaqControl.CreateAskEFaqControl(eFAQInteractionFormType.Chat);

				if (askeFAQCtrl != null)
				{
					_eFAQTab = new TabPage(eFAQActions.EFAQTabText);
					_eFAQTab.Controls.Add(askeFAQCtrl);
					askeFAQCtrl.eFAQEntrySelected += new AskEFaqControl.EFAQEntrySelectedEventHandler(askeFAQCtrl_eFAQEntrySelected);
				}
				else
				{
					TraceTopics.Interactions.always("ChatForm.AddEFaqTab() - AskEFaqControl.CreateAskEFaqControl() returned null; eFAQ tab will not be displayed");
				}
			}
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, "Exception caught in ChatForm.AddEFaqTab - adding eFaq TAB");
			}
		}

		private delegate void askeFAQCtrl_eFAQEntrySelectedDel(object sender, eFAQSelectedEventArgs args);

		/// <summary>
		/// Inserts the chosen eFAQ entry text at the caret of the entry box, replacing any
		/// selection. It does nothing when the entry panel is disabled.
		/// </summary>
		private void askeFAQCtrl_eFAQEntrySelected(object sender, eFAQSelectedEventArgs args)
		{
			try
			{
				if (IsDisposed)
				{
					return;
				}

				// The event can be raised off the UI thread; the call is re-posted to this
				// control's thread and the current call ends.
				if (InvokeRequired)
				{
					askeFAQCtrl_eFAQEntrySelectedDel del = new askeFAQCtrl_eFAQEntrySelectedDel(this.askeFAQCtrl_eFAQEntrySelected);
					BeginInvoke(del, new object[] { sender, args });
				}
				else
				{
					if (args != null
						&& args.EFAQResult != null
						&& _panelNewText.Enabled)
					{
						TraceTopics.Interactions.verbose("Inserting eFAQ entry into chat at current selection");
						string insertText = args.EFAQResult.GetInsertText(args.Type);
						if (!string.IsNullOrEmpty(insertText))
						{
							this._rtbNewText.ReplaceSel(insertText, true);
						}
					}
				}
			}
			catch (Exception excep)
			{
				TraceTopics.Interactions.exception(excep, "Exception caught in ChatForm.askeFAQCtrl_EFAQSelected");
			}
		}

#region Initialize Windows Form

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatForm));
			this._rtbConversation = new System.Windows.Forms.RichTextBox();
			this._rtbNewText = new PELMEDEX.ThinClient.Interactions.SpellinRichTextBoxEx();
			this._btAddText = new System.Windows.Forms.Button();
			this._panelNewText = new System.Windows.Forms.Panel();
			this._panelConversation = new System.Windows.Forms.Panel();
			this._panelTop = new System.Windows.Forms.Panel();
			this._panelSpacer = new System.Windows.Forms.Panel();
			this._rtbMembers = new PELMEDEX.ThinClient.Common.AutoHeightRichTextBox();
			this._timerTyping = new System.Timers.Timer();
			this._timerLoad = new System.Timers.Timer();
			this._sendFileDialog = new System.Windows.Forms.OpenFileDialog();
			this._panelNewText.SuspendLayout();
			this._panelConversation.SuspendLayout();
			this._panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._timerTyping)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._timerLoad)).BeginInit();
			this.SuspendLayout();
			// 
			// _rtbConversation
			// 
			this._rtbConversation.AllowDrop = true;
			this._rtbConversation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this._rtbConversation, "_rtbConversation");
			this._rtbConversation.HideSelection = false;
			this._rtbConversation.Name = "_rtbConversation";
			this._rtbConversation.ReadOnly = true;
			this._rtbConversation.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.OnLinkClicked);
			// 
			// _rtbNewText
			// 
			this._rtbNewText.AllowDrop = true;
			resources.ApplyResources(this._rtbNewText, "_rtbNewText");
			this._rtbNewText.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._rtbNewText.EventMask = 79626255;
			this._rtbNewText.Name = "_rtbNewText";
			this._rtbNewText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnNewTextKeyDown);
			this._rtbNewText.EnabledChanged += new System.EventHandler(this.OnNewTextEnabledChanged);
			this._rtbNewText.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.OnLinkClicked);
			this._rtbNewText.TextChanged += new System.EventHandler(this.OnNewTextChanged);
			// 
			// _btAddText
			// 
			resources.ApplyResources(this._btAddText, "_btAddText");
			this._btAddText.BackColor = System.Drawing.SystemColors.Control;
			this._btAddText.Name = "_btAddText";
			this._btAddText.UseVisualStyleBackColor = false;
			this._btAddText.Click += new System.EventHandler(this.OnButtonAddText);
			// 
			// _panelNewText
			// 
			resources.ApplyResources(this._panelNewText, "_panelNewText");
			this._panelNewText.BackColor = System.Drawing.SystemColors.Window;
			this._panelNewText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._panelNewText.Controls.Add(this._rtbNewText);
			this._panelNewText.Controls.Add(this._btAddText);
			this._panelNewText.Name = "_panelNewText";
			// 
			// _panelConversation
			// 
			this._panelConversation.BackColor = System.Drawing.SystemColors.Window;
			this._panelConversation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._panelConversation.Controls.Add(this._rtbConversation);
			resources.ApplyResources(this._panelConversation, "_panelConversation");
			this._panelConversation.Name = "_panelConversation";
			// 
			// _panelTop
			// 
			resources.ApplyResources(this._panelTop, "_panelTop");
			this._panelTop.Controls.Add(this._panelConversation);
			this._panelTop.Controls.Add(this._panelSpacer);
			this._panelTop.Controls.Add(this._rtbMembers);
			this._panelTop.Name = "_panelTop";
			// 
			// _panelSpacer
			// 
			resources.ApplyResources(this._panelSpacer, "_panelSpacer");
			this._panelSpacer.Name = "_panelSpacer";
			// 
			// _rtbMembers
			// 
			this._rtbMembers.AllowDrop = true;
			this._rtbMembers.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this._rtbMembers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this._rtbMembers, "_rtbMembers");
			this._rtbMembers.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this._rtbMembers.MaxHeight = -1;
			this._rtbMembers.Name = "_rtbMembers";
			// 
			// _timerTyping
			// 
			this._timerTyping.AutoReset = false;
			this._timerTyping.Interval = 10000;
			this._timerTyping.SynchronizingObject = this;
			this._timerTyping.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTypingTimerElapsed);
			// 
			// _timerLoad
			// 
			this._timerLoad.AutoReset = false;
			this._timerLoad.Interval = 2000;
			this._timerLoad.SynchronizingObject = this;
			this._timerLoad.Elapsed += new System.Timers.ElapsedEventHandler(this.OnLoadTimerElapsed);
			// 
			// _sendFileDialog
			// 
			resources.ApplyResources(this._sendFileDialog, "_sendFileDialog");
			this._sendFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.OnFileOpen);
			// 
			// ChatForm
			// 
			this.Controls.Add(this._panelTop);
			this.Controls.Add(this._panelNewText);
			this.DoubleBuffered = true;
			this.Name = "ChatForm";
			resources.ApplyResources(this, "$this");
			this.ParentChanged += new System.EventHandler(this.OnParentChanged);
			this._panelNewText.ResumeLayout(false);
			this._panelConversation.ResumeLayout(false);
			this._panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._timerTyping)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._timerLoad)).EndInit();
			this.ResumeLayout(false);
		}
#endregion

#region Overloads

		/// <summary>
		/// Adds whichever of the two extra tab pages were created to the owning form before the
		/// base class records the owner. A null form skips the tabs but is still passed on.
		/// </summary>
		internal override void SetOwner(InteractionForm form)
		{
			if (form != null)
			{
				if (_responseManagementTab != null)
				{
					form.AddTabPage(_responseManagementTab);
				}

				if (_eFAQTab != null)
				{
					form.AddTabPage(_eFAQTab);
				}
			}

			base.SetOwner(form);
		}

		/// <summary>
		/// Creates the IceLib chat object for the thin-client interaction and subscribes to its
		/// events. Watching starts asynchronously, and history is loaded only when that completes.
		/// </summary>
		public override PELMEDEX.IceLib.Interactions.Interaction CreateInteractionObject(PELMEDEX.ThinClient.Interaction intc)
		{
			// Detaches any previously bound chat first, so its events stop reaching this form
			// before _chat is replaced.
			StopWatching();

			InteractionsManager manager = InteractionsManager.GetInstance(ConnManager.IceLibSession);
			_chat = new ChatInteraction(manager, new InteractionId(intc.ID));
			_chat.TextAdded += new EventHandler<ChatUpdateEventArgs>(ChatObject_TextAdded);
			_chat.ChatMemberAdded += new EventHandler<ChatMemberEventArgs>(ChatObject_ChatMemberAdded);
			_chat.ChatMemberRemoved += new EventHandler<ChatMemberEventArgs>(ChatObject_ChatMemberRemoved);
			_chat.ChatMemberChanged += new EventHandler<ChatMemberEventArgs>(ChatObject_ChatMemberChanged);
			_chat.UrlAdded += new EventHandler<ChatUpdateEventArgs>(ChatObject_UrlAdded);
			_chat.TypingChanged += new EventHandler<ChatMemberEventArgs>(ChatObject_TypingChanged);
			_chat.AttributesChanged += new EventHandler<AttributesEventArgs>(ChatObject_AttributesChanged);
			_chat.ChatStartWatchingAsync(new AsyncCompletedEventHandler(ChatStartWatchingCompleted), null);

			// Registers for settings callbacks again; the constructor has already registered once.
			ConnManager.UserSettings.WatchUserSettingsChanges(this, true, true);
			return _chat;
		}

		/// <summary>
		/// Completion of ChatStartWatchingAsync. Errors are only logged.
		/// </summary>
		private void ChatStartWatchingCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.Interactions.exception(e.Error,
					"ChatForm.ChatStartWatchingCompleted {}", _chat);
				return;
			}

			// History is replayed only if the completing object is still the bound chat. A late
			// completion from a chat replaced by CreateInteractionObject is ignored.
			if (_chat != null && _chat == sender)
			{
				AddHistory();
			}
		}

		public override void InteractionStartWatchingCompleted()
		{
			UpdateResponseManagement();
		}

		/// <summary>
		/// Replays stored chat text under an hourglass cursor and then refreshes the member list,
		/// even if reading the history failed.
		/// </summary>
		private void AddHistory()
		{
			try
			{
				using (Hourglass hourglass = new Hourglass(this))
				{
					try
					{
						ReadOnlyCollection<ChatText> history = _chat.GetHistory();

						bool bHideNow = false;
						// count starts at 1 and is incremented before each test, and the flag
						// stays set once reached. With five entries, count reaches 5 on the
						// fourth, so the fourth and fifth are added with pop, sound and scroll.
						int count = 1;

						foreach (ChatText text in history)
						{
							if (++count == history.Count)
							{
								bHideNow = true;
							}

							AddMemberText(text.ChatMember, text.Text, bHideNow);
						}
					}
					catch (Exception e)
					{
						TraceTopics.Interactions.exception(e, "ChatForm.AddHistory");
					}

					UpdateMemberList();
				}
			}
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, "ChatForm.AddHistory");
			}
		}

		/// <summary>
		/// Removes every handler added in CreateInteractionObject, stops watching asynchronously
		/// and clears _chat. Calling it with no chat does nothing.
		/// </summary>
		private void StopWatching()
		{
			if (null != _chat)
			{
				_chat.TextAdded -= new EventHandler<ChatUpdateEventArgs>(ChatObject_TextAdded);
				_chat.ChatMemberAdded -= new EventHandler<ChatMemberEventArgs>(ChatObject_ChatMemberAdded);
				_chat.ChatMemberRemoved -= new EventHandler<ChatMemberEventArgs>(ChatObject_ChatMemberRemoved);
				_chat.ChatMemberChanged -= new EventHandler<ChatMemberEventArgs>(ChatObject_ChatMemberChanged);
				_chat.UrlAdded -= new EventHandler<ChatUpdateEventArgs>(ChatObject_UrlAdded);
				_chat.TypingChanged -= new EventHandler<ChatMemberEventArgs>(ChatObject_TypingChanged);
				_chat.AttributesChanged -= new EventHandler<AttributesEventArgs>(ChatObject_AttributesChanged);
				// _chat is cleared right after this call, so the completion handler logs whatever
				// _chat holds at that time.
				_chat.ChatStopWatchingAsync(new AsyncCompletedEventHandler(ChatStopWatchingCompleted), null);
				_chat = null;
			}
		}

		private void ChatStopWatchingCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.Interactions.exception(e.Error,
					"ChatForm.ChatStopWatchingCompleted {}", _chat);
			}
		}

		public override string StorageSuffix
		{
			get
			{
				return "ChatForm";
			}
		}

		public override string Type
		{
			get
			{
				return ChatForm.CHAT;
			}
		}

		public override void UpdateForm(EventArgs args)
		{
			// Text entry is allowed only while connected, bound to a chat, on a valid interaction,
			// and while the chat reports IsConnected. Any failure or missing condition disables
			// it.
			if (ConnManager.Up && _chat != null && IsValidInteraction)
			{
				try
				{
					// transfer the stored window state to the window
					_panelNewText.Enabled = _chat.IsConnected;
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e, "ChatForm.UpdateForm");
					DisableForm(EventArgs.Empty);
				}
			}
			else
			{
				DisableForm(EventArgs.Empty);
			}
		}

		public override void DisableForm(EventArgs args)
		{
			_panelNewText.Enabled = false;
		}

		public override eIntcType InteractionIcon
		{
			get
			{
				return eIntcType.eChat;
			}
		}

		public override InteractionHelp.HelpIds HelpID
		{
			get
			{
				return InteractionHelp.HelpIds.ChatForm;
			}
		}

		public override string HelpMenuLabel
		{
			get
			{
				return ChatForm.HELP_LABEL;
			}
		}

		private delegate void ShowSidebarChatDelegate(Interaction interaction);

		/// <summary>
		/// Opens the common "Chat" interaction window for an interaction. If called off the main
		/// form's thread, it re-posts itself there and returns at once.
		/// </summary>
		public static void ShowSidebarChatWindow(Interaction interaction)
		{
			if (PrimeForm.Form != null && PrimeForm.Form.InvokeRequired)
			{
				Delegate method = new ShowSidebarChatDelegate(ShowSidebarChatWindow);

				PrimeForm.Form.BeginInvoke(method, new object[] { interaction });

				return;
			}

			try
			{
				InteractionForm.ShowCommonForm(interaction, "Chat");
			}
			catch (Exception exception)
			{
				TraceTopics.Interactions.exception(exception,
					"CreateSidebarChatInteractionAction.Conference_CreateSidebarChatAsyncCompleted, An exception occurred.");
			}
		}

#endregion

#region Event Handlers

		/// <summary>
		/// Opens a clicked link in the shell only when it parses as an http, https, mailto or ftp
		/// URI. Anything else is logged and ignored.
		/// </summary>
		private void OnLinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			try
			{
				TraceTopics.Interactions.note("ChatForm.OnLinkClicked {}", e.LinkText);

				Uri linkUri;
				if (!Uri.TryCreate(e.LinkText, UriKind.Absolute, out linkUri)
					&& !Uri.TryCreate(Uri.UriSchemeHttp + Uri.SchemeDelimiter + e.LinkText, UriKind.Absolute, out linkUri))
				{
					TraceTopics.Interactions.warning("ChatForm.OnLinkClicked ignoring link {}", e.LinkText);
					return;
				}

				if (linkUri.Scheme != Uri.UriSchemeHttp
					&& linkUri.Scheme != Uri.UriSchemeHttps
					&& linkUri.Scheme != Uri.UriSchemeMailto
					&& linkUri.Scheme != Uri.UriSchemeFtp)
				{
					TraceTopics.Interactions.warning("ChatForm.OnLinkClicked ignoring link {}", e.LinkText);
					return;
				}

				// OriginalString is passed, so the launched text keeps the spelling that was
				// parsed.
				System.Diagnostics.Process.Start(linkUri.OriginalString);
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "ChatForm.OnLinkClicked");
			}
		}

		/// <summary>
		/// Own text (including a null member, which AddMyText uses for the local echo) is black,
		/// internal members are dim gray, and every other member type is blue.
		/// </summary>
		private Color GetChatColor(ChatMember member)
		{
			if(member == null || member.ChatMemberType == ChatMemberType.Myself)
			{
				return Color.Black;
			}
			else if(member.ChatMemberType == ChatMemberType.Internal)
			{
				return Color.DimGray;
			}
			else
			{
				return Color.Blue;
			}
		}

		/// <summary>
		/// Colours the text by member type. When popAndScroll is set it also pops or flashes the
		/// window and beeps, each subject to its setting and the load delay.
		/// </summary>
		private void AddMemberText(ChatMember member, string text, bool popAndScroll)
		{
			Color color = GetChatColor(member);
			if(popAndScroll)
			{
				PopForm();
				MakeSound();
			}

			TextFormat textFormat = new TextFormat(color, member.DisplayName, text);
			AddTextToConversation(textFormat, popAndScroll);
		}

		private delegate void AddTextToConversationDel(TextFormat textFormat, bool scroll);
		/// <summary>
		/// Appends one entry at the end of the conversation: an optional timestamp, the display
		/// header in the member's colour, then the message on its own line indented 10 pixels. Safe
		/// to call from any thread because it re-posts itself to the UI thread.
		/// </summary>
		private void AddTextToConversation(TextFormat textFormat, bool scroll)
		{
			if(IsDisposed)
			{
				return;
			}

			if(InvokeRequired)
			{
				AddTextToConversationDel del = new AddTextToConversationDel(AddTextToConversation);
				BeginInvoke(del, new object[]{textFormat, scroll});
				return;
			}

			if(scroll)
			{
				// make UI changes quickly to avoid flicker
				_rtbConversation.SuspendLayout();
			}

			// Saves the user's selection before moving the caret to the end to append, so it can
			// be restored afterwards.
			int iSaveStart = _rtbConversation.SelectionStart;
			int iSaveLen = _rtbConversation.SelectionLength;

			_rtbConversation.SelectionStart = _rtbConversation.TextLength;
			_rtbConversation.SelectionLength = 0;

			// if the rich text box contains at least one character, append a return to the end
			if(_rtbConversation.TextLength > 0)
			{
				_rtbConversation.AppendText(Environment.NewLine);
			}

			// add the color and display for the member
			_rtbConversation.SelectionColor = textFormat.Color;
			_rtbConversation.SelectionIndent = 0;
			
			// Timestamps are written only when the show-timestamp setting is on.
			if(_bShowTimestamp)
			{
				DateTime timestamp = SystemTime.Now;
				// Keeps only hour and minute on a fixed date, so the equality test below matches
				// messages within the same clock minute.
				timestamp = new DateTime(DateTime.MinValue.Year, DateTime.MinValue.Month, DateTime.MinValue.Day, timestamp.Hour, timestamp.Minute, 0);

				// A header repeated by the same sender (name compared case-insensitively), in the
				// same colour and minute, is drawn in a lightened colour. For example, two lines
				// from one member at 10:42 give a normal timestamp and then a faded one.
				if(_lastPostedDisplay.Equals(textFormat.Display, StringComparison.OrdinalIgnoreCase)
					&& _lastUsedColor == textFormat.Color
					&& _lastPostedTime == timestamp)
				{
					_rtbConversation.SelectionColor = ControlPaint.LightLight(textFormat.Color);
				}

				_rtbConversation.AppendText(string.Format(ChatForm.FORMAT_TIMESTAMP, timestamp.ToShortTimeString()));
				_rtbConversation.AppendText(" ");
				_rtbConversation.SelectionColor = textFormat.Color;

				_lastPostedTime = timestamp;
				_lastPostedDisplay = textFormat.Display;
				_lastUsedColor = textFormat.Color;
			}
			
			_rtbConversation.AppendText(string.Format(ChatForm.FORMAT_DISPLAY, textFormat.Display));

			_rtbConversation.AppendText(Environment.NewLine);
			_rtbConversation.SelectionColor = textFormat.Color;

			// indent 10 pixels
			_rtbConversation.SelectionIndent = 10;

			// add the message
			_rtbConversation.AppendText(textFormat.Message);

			if(scroll)
			{
				// If the user had text selected, the selection is put back and the view is not
				// scrolled. Otherwise the view is moved to the new bottom.
				if(iSaveLen == 0)
				{
					_rtbConversation.ScrollToCaret();
					ScrollTextBoxEnd(_rtbConversation);
				}
				else
				{
					_rtbConversation.SelectionStart = iSaveStart;
					_rtbConversation.SelectionLength = iSaveLen;
				}

				_rtbConversation.ResumeLayout();
			}
		}

		/// <summary>
		/// Forces the box to its last line by sending the WM_VSCROLL message with SB_BOTTOM to the
		/// native window. Errors are logged.
		/// </summary>
		private void ScrollTextBoxEnd(RichTextBox tb)
		{
			// scroll the text box to the end with the WM_VSCROLL Win32 message
			try
			{
				const int WM_VSCROLL = 0x115;
				const int SB_BOTTOM = 7;
				const int wParam = SB_BOTTOM;
				const int lParam = 0;
				Win32.SendMessage(tb.Handle, WM_VSCROLL, wParam, lParam);
			}
			catch(Exception e)
			{
				TraceTopics.Interactions.exception(e, "ChatForm.ScrollTextBoxEnd");
			}
		}

		/// <summary>
		/// KeyData includes modifier keys, so only an unmodified Enter is intercepted; Enter with
		/// Shift or Ctrl falls through to the text box.
		/// </summary>
		private void OnNewTextKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// key down rather than key up is handled so that the Enter can be marked as handled
			// so that it is not inserted into the text 
			if(e.KeyData == Keys.Return || e.KeyData == Keys.Enter)
			{
				// mark the key event so that it censored
				e.Handled = true;
				
				// The button is enabled only when the entry holds non-whitespace text, so a blank
				// Enter is swallowed without sending.
				if(_btAddText.Enabled)
				{
					AddMyText();
				}
			}
		}

		private void OnButtonAddText(object sender, EventArgs e)
		{
			AddMyText();
		}

		/// <summary>
		/// Sends the entry text, echoes it locally as the current user without scrolling, clears
		/// the box and reports not-typing.
		/// </summary>
		private void AddMyText()
		{
			if(_chat != null)
			{
				// The send is fire-and-forget; no completion handler is given. The local echo
				// below is added even when no chat is bound.
				_chat.SendTextAsync(_rtbNewText.Text, null, null);
			}
			
			TextFormat textFormat = new TextFormat(GetChatColor(null), ConnManager.User, _rtbNewText.Text);
			AddTextToConversation(textFormat, false);
			// Clearing raises TextChanged, which runs OnNewTextChanged before the explicit
			// not-typing indicator below is sent.
			_rtbNewText.Clear();

			// send the not typing indicator
			SendTypingIndicator(false);
		}

		/// <summary>
		/// Enables the send button only for non-whitespace text and keeps the typing indicator in
		/// step with editing.
		/// </summary>
		private void OnNewTextChanged(object sender, EventArgs e)
		{
			if(_rtbNewText.Text.Trim().Length > 0)
			{
				_btAddText.Enabled = true;
			}
			else
			{
				_btAddText.Enabled = false;
			}

			// While the timer runs, a restart extends the 10-second window without sending again.
			// Only the first change after an idle period sends typing = true.
			if(_timerTyping.Enabled)
			{
				_timerTyping.Stop();
				_timerTyping.Start();
			}
			else
			{
				// start the timer and indicate that you are typing
				_timerTyping.Start();
				SendTypingIndicator(true);
			}
		}

		private void OnTypingTimerElapsed(object sender, ElapsedEventArgs e)
		{
			// send the not typing indicator
			SendTypingIndicator(false);
		}

		/// <summary>
		/// Sends typing state asynchronously, without a completion handler. Nothing is sent without
		/// a chat or connection, and synchronous failures are logged.
		/// </summary>
		private void SendTypingIndicator(bool on)
		{
			if(_chat != null && ConnManager.Up)
			{
				try
				{
					_chat.SetTypingIndicatorAsync(on, null, null);
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e, "ChatForm.SendTypingIndicator {}", _chat);
				}
			}
		}

		private void OnNewTextEnabledChanged(object sender, EventArgs e)
		{
			if(_rtbNewText.Enabled)
			{
				_panelNewText.BackColor = SystemColors.Window;
			}
			else
			{
				_panelNewText.BackColor = SystemColors.Control;
			}
		}

		/// <summary>
		/// Remote text and URLs take the same path, with pop, sound and scroll enabled.
		/// </summary>
		private void ChatObject_TextAdded(object sender, ChatUpdateEventArgs e)
		{
			AddMemberText(e.ChatMember, e.Text, true);
		}

		private void ChatObject_UrlAdded(object sender, ChatUpdateEventArgs e)
		{
			AddMemberText(e.ChatMember, e.Url, true);
		}

		/// <summary>
		/// Handles drops on the conversation or member list in priority order: an interaction to
		/// conference in, then a contact to invite, then files to send.
		/// </summary>
		private void OnDragDrop(object sender, DragEventArgs e)
		{
			if (!ConnManager.Up || _chat == null)
			{
				return;
			}

			using (Hourglass hourglass = new Hourglass(this.FindForm()))
			{
				try
				{
					// Both checks run on every drop. The contact check always writes e.Effect in
					// its finally block, so the file check sees Effect None only when neither
					// matched.
					InteractionId draggedIntcId = VerifyValidNewChatConfIntc(e);
					ContactEntry draggedContact = VerifyValidContact(e);

					if (draggedIntcId != null)
					{
						TraceTopics.Interactions.note("ChatForm.OnDragDrop adding {} to {}", draggedIntcId, _chat);
						_chat.AddMembersAsync(new InteractionId[] { draggedIntcId }, new AsyncCompletedEventHandler(AddMembersCompleted), draggedIntcId);
					}
					else if (draggedContact != null)
					{
						TraceTopics.Interactions.note("ChatForm.OnDragDrop adding contact {} to {}", draggedContact, _chat);
						_chat.AddUserAsync(draggedContact.UserId, new AsyncCompletedEventHandler(AddUserCompleted), null);
					}
					else if (VerifyValidFile(e))
					{
						// Every dropped path is handled on its own: missing files are logged and
						// skipped, and each existing file starts its own asynchronous send with
						// the path as user state.
						string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
						foreach (string s in files)
						{
							if (!File.Exists(s))
							{
								TraceTopics.Interactions.warning("ChatForm.OnDragDrop {} can't find file {}", _chat, s);
							}
							else
							{
								TraceTopics.Interactions.note("ChatForm.OnDragDrop sending file {} to {}", s, _chat);
								_chat.SendFileAsync(s, new AsyncCompletedEventHandler(SendFileCompleted), s);
							}
						}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex, "ChatForm.OnDragDrop {}", _chat);
				}
			}
		}

		private void AddMembersCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.Interactions.exception(e.Error,
					"ChatForm.AddMembersCompleted chat:{} to be added:{}",
					_chat, e.UserState);
			}
		}

		private void AddUserCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.Interactions.exception(e.Error,
					"ChatForm.AddUserCompleted chat:{} to be added:{}",
					_chat, e.UserState);
			}
		}
		
		private void SendFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.Interactions.exception(e.Error,
					"ChatForm.SendFileCompleted chat:{} file:{}",
					_chat, e.UserState);
			}
		}

		/// <summary>
		/// Sets the drag cursor effect. The checks run in the same order as OnDragDrop, and each
		/// one sets e.Effect.
		/// </summary>
		private void OnDragOver(object sender, DragEventArgs e)
		{
			if (VerifyValidNewChatConfIntc(e) != null)
			{
				return;
			}

			if (VerifyValidContact(e) != null)
			{
				return;
			}

			VerifyValidFile(e);
		}

		/// <summary>
		/// Returns the id of a dragged interaction that can be conferenced into this chat and is
		/// not already a member, and sets Effect to Copy. Otherwise returns null with Effect None.
		/// </summary>
		private InteractionId VerifyValidNewChatConfIntc(System.Windows.Forms.DragEventArgs e)
		{
			// Preset the effect on whether or not a new interaction can be dropped
			e.Effect = DragDropEffects.None;

			if (ConnManager.Up && _chat != null && IsValidInteraction)
			{
				try
				{
					PELMEDEX.ThinClient.Interaction draggedIntc = e.Data.GetData("PELMEDEX.ThinClient.Interaction") as PELMEDEX.ThinClient.Interaction;
					if (draggedIntc != null)
					{
						// Make sure that the chat window and the new interaction are not the same
						IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
						Interaction chatInteraction = new Interaction(_chat.InteractionId.Id);
						// IntcHelpers.CanConference is asked about the pair formed by this chat
						// and the dragged interaction.
						if (intcHelpers.CanConference(new Interaction[] { chatInteraction, draggedIntc }))
						{
							InteractionId draggedInteractionId = new InteractionId(draggedIntc.ID);

							bool bValid = true;
							// A dragged interaction that is already a member of the chat is
							// rejected.
							ReadOnlyCollection<ChatMember> members = _chat.GetMembers();
							foreach (ChatMember member in members)
							{
								if (member.InteractionId.Equals(draggedInteractionId))
								{
									bValid = false;
									break;
								}
							}

							// If the new interaction is not in the chat already, then we can allow this move
							if (bValid)
							{
								e.Effect = DragDropEffects.Copy;
								return new InteractionId(draggedIntc.ID);
							}
						}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex, "ChatForm.VerifyValidNewChatConfIntc");
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the dragged contact when it can be invited and sets Effect to Link. Every early
		/// return leaves Effect as None, because the finally block writes the local value.
		/// </summary>
		private ContactEntry VerifyValidContact(System.Windows.Forms.DragEventArgs e)
		{
			// Preset the effect on whether or not a new interaction can be dropped
			DragDropEffects effect = DragDropEffects.None;

			try
			{
				if (!ConnManager.Up || _chat == null || _chat.IsDisconnected)
				{
					return null;
				}

				Interaction chatInteraction = new Interaction(_chat.InteractionId.Id);
				string parentConferenceId;
				// The attribute must be readable, and any non-empty parent conference id blocks
				// invites, so contacts can only be added to a chat that is not part of a
				// conference.
				if (!ConnManager.Interactions.QueryWatchedAttribute(chatInteraction, ChatInteractionAttributeName.ParentConferenceId, out parentConferenceId))
				{
					return null;
				}

				if ((parentConferenceId != null) && (parentConferenceId.Length > 0))
				{
					return null;
				}

				ContactEntryDragInfo dragInfo = e.Data.GetData(ContactEntryDragDropHandler.DataObjectIdentifier) as ContactEntryDragInfo;

				if (dragInfo == null)
				{
					return null;
				}

				ContactEntry contact = dragInfo.ContactEntry;
				if ((contact == null) || (contact.UserId == null))
				{
					return null;
				}

				// A valid contact is being dragged
				effect = DragDropEffects.Link;
				return contact;
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "ChatForm.VerifyValidContact");
				return null;
			}
			finally
			{
				e.Effect = effect;
			}
		}

		/// <summary>
		/// Accepts dropped files only when no earlier check claimed the drop (Effect still None)
		/// and the chat has an external member.
		/// </summary>
		private bool VerifyValidFile(System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				if (e.Effect != DragDropEffects.None || !ConnManager.Up || _chat == null || _chat.IsDisconnected)
				{
					return false;
				}

				if (_bHasExternalChatter && e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					e.Effect = DragDropEffects.Copy;
					return true;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "ChatForm.VerifyValidFile");
			}

			return false;
		}

		private void NewText_DragOver(object sender, DragEventArgs e)
		{
			VerifyText(e);
		}

		private void NewText_DragDrop(object sender, DragEventArgs e)
		{
			VerifyText(e);
		}

		/// <summary>
		/// The entry box accepts only drags that carry text, as Copy. Both the drag-over and drop
		/// handlers only set the effect through this method.
		/// </summary>
		private bool VerifyText(DragEventArgs e)
		{
			// Preset the effect on whether or not text can be dropped
			e.Effect = DragDropEffects.None;

			if (e.Data.GetDataPresent(DataFormats.Text))
			{
				e.Effect = DragDropEffects.Copy;
				return true;
			}

			return false;
		}

		private void ChatObject_ChatMemberAdded(object sender, ChatMemberEventArgs e)
		{
			TraceTopics.Interactions.verbose("ChatForm.ChatObject_ChatMemberAdded {}", _chat);
			UpdateMemberList();
		}

		private void ChatObject_ChatMemberRemoved(object sender, ChatMemberEventArgs e)
		{
			TraceTopics.Interactions.verbose("ChatForm.ChatObject_ChatMemberRemoved  {}", _chat);
			UpdateMemberList();
		}

		private void ChatObject_TypingChanged(object sender, ChatMemberEventArgs e)
		{
			TraceTopics.Interactions.verbose("ChatForm.ChatObject_TypingChanged  {}", _chat);
			UpdateMemberList();
		}

		private void ChatObject_ChatMemberChanged(object sender, ChatMemberEventArgs e)
		{
			TraceTopics.Interactions.verbose("ChatForm.ChatObject_ChatMemberChanged  {}", _chat);
			UpdateMemberList();
		}

		/// <summary>
		/// Only a change to the State attribute matters here; the name is compared
		/// case-insensitively and the loop stops at the first match.
		/// </summary>
		private void ChatObject_AttributesChanged(object sender, AttributesEventArgs e)
		{
			foreach (string attributeName in e.InteractionAttributeNames)
			{
				if (string.Compare(InteractionAttributeName.State, attributeName, true) == 0)
				{
					UpdateResponseManagement();
					break;
				}
			}
		}

#endregion

		/// <summary>
		/// Keeps the response-management registry in step with the form: registered only while
		/// visible, not disposed and connected, unregistered otherwise.
		/// </summary>
		private void UpdateResponseManagement()
		{
			using(ScopeTrace trace = TraceTopics.Interactions.scope("ChatForm.UpdateResponseManagement"))
			{
				try
				{
					// Re-posts itself to the UI thread, because Visible and the registry must be
					// read there.
					if (InvokeRequired)
					{
						TraceTopics.Interactions.verbose("InvokeRequired, invoking");

						MethodInvoker mi = new MethodInvoker(UpdateResponseManagement);

						BeginInvoke(mi);
					}
					else
					{
						try
						{
							if (!IsDisposed && Visible && _chat != null && _chat.IsConnected)
							{
								TraceTopics.Interactions.verbose("Registering chat with ResponseManagement Form");

								ResponseManagementForm.Instance.Register(this);
							}
							else
							{
								TraceTopics.Interactions.verbose("Un-registering chat with ResponseManagement Form");

								ResponseManagementForm.Instance.Unregister(this);
							}
						}
						catch (NotCachedException)
						{
							// A NotCachedException from reading the chat state is treated as not
							// connected.
							ResponseManagementForm.Instance.Unregister(this);
						}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex, "Exception caught in EmailForm.UpdateResponseManagement");
				}
			}
		}

		/// <summary>
		/// Rebuilds the member line with typing markers, refreshes the external-member flag, and
		/// shows or hides the Send File action to match.
		/// </summary>
		private void UpdateMemberList()
		{
			if(_chat != null)
			{
				_bHasExternalChatter = false;
				string memberList = GetMemberList(true, out _bHasExternalChatter);
				string str = string.Format(CHAT_MEMBER_LIST_FORMAT, memberList);

				TraceTopics.Interactions.verbose("ChatForm.UpdateMemberList {} memberlist:{}", _chat, str);

				SetMemberList(str);
				_actionSendFile.Visible = _actionSendFile.Enabled = _bHasExternalChatter;
			}
		}

		/// <summary>
		/// Formats every member except the user, using the typing format for members currently
		/// typing when asked, and joins them with the list separator. Returns an empty string when
		/// no chat is bound. hasExternalChatter is true if any listed member is External.
		/// </summary>
		private string GetMemberList(bool showTypingIndicator, out bool hasExternalChatter)
		{
			hasExternalChatter = false;
			if (_chat != null)
			{
				ReadOnlyCollection<ChatMember> members = _chat.GetMembers();

				ArrayList arData = new ArrayList();
				foreach (ChatMember member in members)
				{
					if (member.ChatMemberType != ChatMemberType.Myself)
					{
						if (member.ChatMemberType == ChatMemberType.External)
						{
							hasExternalChatter = true;
						}

						string str;
						if (member.IsTyping && showTypingIndicator)
						{
							str = string.Format(CHAT_MEMBER_FORMAT_TYPING, member.DisplayName);
						}
						else
						{
							str = string.Format(CHAT_MEMBER_FORMAT, member.DisplayName);
						}

						arData.Add(str);
					}
				}

				// For example, two other members with one typing give the typing-format entry and
				// the plain entry joined by CHAT_MEMBER_LIST_SEPERATOR.
				return string.Join(CHAT_MEMBER_LIST_SEPERATOR, (string[])arData.ToArray(typeof(string)));
			}

			return string.Empty;
		}

		private delegate void SetMemberListDel(string str);
		/// <summary>
		/// Writes the member line on the UI thread, re-posting itself when called from another
		/// thread.
		/// </summary>
		private void SetMemberList(string str)
		{
			if(InvokeRequired)
			{
				BeginInvoke(new SetMemberListDel(SetMemberList), new object[]{str});
				return;
			}

			_rtbMembers.Text = str;
		}

		private delegate void PopFormDel();
		/// <summary>
		/// Reacts to new text according to the pop setting: it brings the window forward and
		/// focuses the entry box, or only flashes it. Before the load delay has passed, it does
		/// neither.
		/// </summary>
		private void PopForm()
		{
			if(IsDisposed)
			{
				return;
			}

			if(InvokeRequired)
			{
				PopFormDel del = new PopFormDel(PopForm);
				BeginInvoke(del);
				return;
			}

			// ignore new text notifications on the creation of the window
			if(_bPopNewText && _bLoadedDelay)
			{
				// pop window in front
				try
				{
					// A minimized window is restored to Normal; otherwise it is shown, in case it
					// was hidden by OnClosing.
					Form form = FindForm();
					if (form.WindowState == FormWindowState.Minimized)
					{
						form.WindowState = FormWindowState.Normal;
					}
					else
					{
						form.Show();
					}

					form.Activate();
					_rtbNewText.Focus();
				}
				catch(Exception e)
				{
					TraceTopics.Interactions.exception(e, "ChatForm.PopForm {}", _chat);
				}
			}
			else if(_bLoadedDelay)
			{
				// don't want to forceably show the window since the user could've closed it, so just a flash will suffice
				StartFlashing();
			}
		}

		[DllImport("user32.dll", EntryPoint = "MessageBeep")]
		private static extern bool MessageBeep(int uType);

		/// <summary>
		/// Beeps only when the sound setting is on and the load delay has passed. A failed native
		/// call is logged.
		/// </summary>
		private void MakeSound()
		{
			if(_bRingNewText && _bLoadedDelay)
			{
				// play some music
				try
				{
					MessageBeep(48);
				}
				catch(Exception e)
				{
					TraceTopics.Interactions.exception(e, "ChatForm.MakeSound {}", _chat);
				}
			}
		}

#region IUserSettingsCallback

		/// <summary>
		/// Any one of the four watched names triggers a single full reload of all the settings.
		/// </summary>
		public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
		{
			for (int i = 0; i < p_Names.Length; i++)
			{
				if (p_Names[i] == UserSettings.CHAT_NEW_TEXT_PLAY_SOUND ||
					p_Names[i] == UserSettings.CHAT_NEW_TEXT_POP ||
					p_Names[i] == UserSettings.CHAT_SHOW_TIMESTAMP ||
					p_Names[i] == Permissions.CHAT_SETTINGS_ALLOW_CHANGE)
				{
					UpdateUserSettings();
					break;
				}
			}
		}

		public void UserSettingsFileChanged(string p_FileName)
		{
		}

#endregion

		/// <summary>
		/// Reads the three chat settings, each defaulting to false, and the change permission,
		/// which defaults to true. It then updates the shared option actions.
		/// </summary>
		private void UpdateUserSettings()
		{
			string valueTemp;
			ConnManager.UserSettings.UserSettingsGetValue(UserSettings.CHAT_NEW_TEXT_PLAY_SOUND, out valueTemp);
			_bRingNewText = UserSettings.IsValueTrue(valueTemp, false);

			ConnManager.UserSettings.UserSettingsGetValue(UserSettings.CHAT_NEW_TEXT_POP, out valueTemp);
			_bPopNewText = UserSettings.IsValueTrue(valueTemp, false);

			ConnManager.UserSettings.UserSettingsGetValue(UserSettings.CHAT_SHOW_TIMESTAMP, out valueTemp);
			_bShowTimestamp = UserSettings.IsValueTrue(valueTemp, false);

			ConnManager.UserSettings.UserSettingsGetValue(Permissions.CHAT_SETTINGS_ALLOW_CHANGE, out valueTemp);
			bool bAllowChange = Permissions.IsValueTrue(valueTemp, true);

			_popAction.Checked = _bPopNewText;
			_soundAction.Checked = _bRingNewText;
			_timestampAction.Checked = _bShowTimestamp;
			// The permission only locks the pop and sound actions; the timestamp action stays
			// enabled.
			_soundAction.Enabled = _popAction.Enabled = bAllowChange;
		}

		/// <summary>
		/// A new collection is built on every get, with each shared action in its own group.
		/// </summary>
		public override ActionCollection ActionsOptions
		{
			get
			{
				return new ActionCollection()
				{
					new Action[]{_popAction},
					new Action[]{_soundAction},
					new Action[]{_timestampAction}
				};
			}
		}

		/// <summary>
		/// Each reparenting, including the first one when the form is placed, restarts the 2-second
		/// load timer.
		/// </summary>
		private void OnParentChanged(object sender, EventArgs e)
		{
			if (this.Disposing || this.IsDisposed)
			{
				return;
			}

			_timerLoad.Start();
		}

		/// <summary>
		/// Only this handler sets the flag, and it never resets it, so the quiet period applies
		/// once per form.
		/// </summary>
		private void OnLoadTimerElapsed(object sender, ElapsedEventArgs e)
		{
			_bLoadedDelay = true;
		}

		/// <summary>
		/// While the chat is still live, closing is cancelled and the window is hidden, so the
		/// conversation keeps running. Otherwise closing proceeds normally.
		/// </summary>
		protected internal override void OnClosing(CancelEventArgs e)
		{
			try
			{
				if (_chat != null && IsValidInteraction && ConnManager.Up && !_chat.IsDisconnected)
				{
					TraceTopics.Interactions.note("ChatForm.ChatForm_Closing hiding {}", _chat);

					// Hiding changes visibility, so the response-management registration is then
					// refreshed.
					e.Cancel = true;
					FindForm().Hide();

					UpdateResponseManagement();
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "ChatForm.OnClosing {}", _chat);
			}

			base.OnClosing(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			UpdateResponseManagement();

			base.OnVisibleChanged(e);
		}

		#region File Transfer

		private void OnSendFile(object sender, EventArgs e)
		{
			_sendFileDialog.ShowDialog();
		}

		/// <summary>
		/// FileOk handler for the Send File dialog. Sends the chosen file if it exists; a missing
		/// file is ignored silently.
		/// </summary>
		private void OnFileOpen(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				string fileName = _sendFileDialog.FileName;
				if (File.Exists(fileName))
				{
					TraceTopics.Interactions.note("ChatForm.OnFileOpen sending file {} to {}", fileName, _chat);
					_chat.SendFileAsync(fileName, new AsyncCompletedEventHandler(SendFileCompleted), fileName);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "ChatForm.OnFileOpen");
			}
		}

		#endregion
#region Printing

		public override bool SupportsPrinting
		{
			get
			{
				return true;
			}
		}

		public override PrintDocument PrintDocument
		{
			get
			{
				return _printdocument;
			}
		}

		/// <summary>
		/// Rebuilds the whole print text at the start of each print job: a members header, the
		/// conversation, then the interaction id.
		/// </summary>
		private void OnBeginPrint(object sender, PrintEventArgs e)
		{
			// set the page count correctly before OnStartPage
			// has been called
			try
			{
				TraceTopics.Interactions.note("ChatForm.OnBeginPrint {}", _chat);

				// Build Members string
				StringBuilder sb = new StringBuilder();
				sb.Append(ChatForm.CHAT_MEMBERS);
				// The flag becomes true after the first name, so separators go only between names;
				// for example A, B, C gives A, separator, B, separator, C. All members are listed,
				// including the user.
				bool bFirst = false;
				foreach (ChatMember member in _chat.GetMembers())
				{
					if (bFirst)
					{
						sb.Append(ChatForm.CHAT_MEMBER_SEPERATOR);
					}

					sb.Append(member.DisplayName);

					bFirst = true;
				}
				sb.Append(Environment.NewLine);
				sb.Append(Environment.NewLine);
				sb.Append(Environment.NewLine);
				
				// Trailing whitespace is removed, and the bare line feeds in the text box are
				// turned into Environment.NewLine for the print document.
				sb.Append(_rtbConversation.Text.TrimEnd().Replace("\n", Environment.NewLine));

				sb.Append(Environment.NewLine);
				sb.Append(Environment.NewLine);
				sb.Append(Environment.NewLine);

				sb.AppendFormat(ID_FORMAT, _chat.InteractionId);

				_printdocument.Text = sb.ToString();
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "ChatForm.OnBeginPrint {}", _chat);
			}
		}

#endregion

		#region IResponseItemTarget Members

		/// <summary>
		/// Response-management label listing the other members without typing markers, or a generic
		/// label when no chat is bound.
		/// </summary>
		public string Description
		{
			get
			{
                if (_chat != null)
                {
                    bool bExternalMember;
                    string memberList = GetMemberList(false, out bExternalMember);
                    return string.Format(Localization.LoadString("CHAT_RESPONSE_MANAGEMENT_FORMAT_DESCRIPTION"), memberList);
                }
                else
                {
                    return Localization.LoadString("CHAT_RESPONSE_MANAGEMENT_GENERIC_DESCRIPTION");
                }
			}
		}

		/// <summary>
		/// A file response is sent as a file only when there is an external member and the file
		/// exists; otherwise the response text replaces the entry box's entire content. Nothing
		/// happens without a connected chat.
		/// </summary>
		public void InsertResponse(ResponseItem item)
		{
			using(ScopeTrace trace = TraceTopics.Interactions.scope("ChatForm.InsertResponse"))
			{
				try
				{
					if (item != null && ConnManager.Up && _chat != null && !_chat.IsDisconnected)
					{
						TraceTopics.Interactions.verbose("Response is valid, chat is connected, inserting response");

						if (item.ResponseItemType == ResponseItemType.File && 
							_bHasExternalChatter &&
							File.Exists(item.Value))
						{
							TraceTopics.Interactions.verbose("Response is a valid file, and chat has external chatters--sending file");

							_chat.SendFileAsync(item.Value, new AsyncCompletedEventHandler(SendFileCompleted), item.Value);
						}
						else if (_rtbNewText.Enabled)
						{
							TraceTopics.Interactions.verbose("Response is being inserted into the new text area");

							// This replaces all existing entry text, unlike the eFAQ path, which
							// inserts at the selection.
							_rtbNewText.Text = item.Value;
						}
						else
						{
							TraceTopics.Interactions.note("Inserting response failed: sending as a file is not valid, and the new text entry area is disabled.");
						}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex, "Exception caught in ChatForm.InsertResponse");
				}
			}
		}

		/// <summary>
		/// Icon for the chat's current state, or null when no chat is bound.
		/// </summary>
		public System.Drawing.Image SmallImage
		{
			get
			{
				Image imgRet = null;
				if (_chat != null)
				{
					imgRet = GetInteractionImage(_chat.State);
				}

				return imgRet;
			}
		}

		public string ShortName
		{
			get
			{
                bool bExternalMember;
                string memberList = GetMemberList(false, out bExternalMember);

                // Member lists longer than 25 characters are cut to their first 25 characters plus
                // "..."; for example, a 30-character list is shown as 28 characters.
                if (memberList.Length > 25)
                {
                    memberList = memberList.Substring(0, 25) + "...";
                }

				return string.Format(Localization.LoadString("CHAT_RESPONSE_MANAGEMENT_SHORT_NAME"), memberList);
			}
		}

		#endregion
	}
}
