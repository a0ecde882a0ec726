/*
 * Hosts one email interaction as an editable reply pane inside an interaction form, and keeps the
 * pane in step with the server copy of the response. CreateInteractionObject starts watching the
 * email asynchronously. Once watching has started, every ResponseUpdated event goes through
 * UpdateResponse, which fills the attachment lists, picks the HTML or RTF editor once, and fills
 * the subject, addresses and security icons. Edits set a dirty flag that a server-tunable timer
 * saves while the interaction is monitored. Sending is a chain: optional spell check, then
 * SaveResponse, SetResponseAsync, SendEmailAsync, and a final close decided by the save options.
 * Attachment uploads and downloads run asynchronously, and shared counters show or hide a wait
 * panel while they run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PELMEDEX;
using PELMEDEX.IO;
using PELMEDEX.IceLib;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.People.ResponseManagement;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Common;
using static PELMEDEX.ThinClient.Common.InteractionHelp;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ResponseManagement;
using PELMEDEX.Windows.Forms;
using PELMEDEX.Windows.Forms.Html;
using PELMEDEX.Windows.Forms.Html.Interfaces;
using PELMEDEX.Windows.Forms.SpellCheck;
using PELMEDEX.Windows.Forms.SpellCheck.Dictionary;
using PELMEDEX.ThinClient.eFAQ;

namespace PELMEDEX.ThinClient.Interactions
{
	class EmailForm : InteractionFormGuts, IResponseItemTarget
	{
		#region variables
		/// <summary>
		/// These four values match the image indexes of the security icon list: 0 and 1 are the
		/// signature states, 2 and 3 the encryption states. ConfigureSignatureButton and
		/// ConfigureEncryptionButton write the same numbers as literals.
		/// </summary>
		private const int SIGNATURE_OK = 0;
		private const int SIGNATURE_PROBLEMS = 1;
		private const int ENCRYPTION_OK = 2;
		private const int ENCRYPTION_PROBLEMS = 3;
		/// <summary>
		/// Name of the server parameter that GetUpdateTimerSettings reads. Its value is expected to
		/// be five '|'-separated whole numbers that tune the autosave interval against body size.
		/// </summary>
		private const string UPDATE_TIMER_SETTINGS = "EmailInteractionUpdateTimerSettings";

		private System.Windows.Forms.Panel _panelFrom;
		private System.Windows.Forms.Label _lblFrom;
		private System.Windows.Forms.Panel _panelBcc;
		private System.Windows.Forms.Panel _panelSubject;
		private System.Windows.Forms.Panel _panelAttachments;
		private System.Windows.Forms.Panel _panelCc;
		private System.Windows.Forms.Label _lblSubject;
		private System.Windows.Forms.ImageList _imagelistFileIcons;
        private System.Windows.Forms.TextBox _textSubject;
		private System.Windows.Forms.ListView _listAttachments;
		private System.Windows.Forms.ToolTip _tooltip;
		private System.Windows.Forms.ContextMenu _contextMenuAttachments;
		private System.Windows.Forms.MenuItem _menuitemSaveAttachment;
		private System.Windows.Forms.MenuItem _menuitemOpenAttachment;
		private System.Windows.Forms.SaveFileDialog _saveAttachmentDialog;
		private System.Windows.Forms.FolderBrowserDialog _folderBrowser;
		private System.Windows.Forms.OpenFileDialog _openFileInsertAttachment;
		private System.Windows.Forms.MenuItem _menuitemRemoveAttachment;
		private System.Windows.Forms.Button _btAttachments;
		private System.Windows.Forms.Button _btBcc;
		private System.Windows.Forms.Button _btCc;
		/// <summary>
		/// Profile keys stored under StorageLocation. The first two remember whether the CC and BCC
		/// panels are shown; CLOSE_ON_SEND remembers whether a successful send also closes the
		/// form.
		/// </summary>
		private static readonly string SHOW_CC = "Show CC";
		private static readonly string SHOW_BCC = "Show BCC";
		private static readonly string CLOSE_ON_SEND = "Close On Send";

		private System.ComponentModel.IContainer components;
		private TabPage _responseManagementTab;
		/// <summary>
		/// One-shot System.Timers timer (AutoReset off, 500 ms, synchronized to this form) that
		/// moves keyboard focus into the active editor after load or after the first response fill.
		/// </summary>
		private System.Timers.Timer _timerFocus;
		private System.Windows.Forms.Panel _panelContentsPadder;
		private System.Windows.Forms.Panel _panelContents;
		private RTFTextControl _rtfTextControl;
		private HtmlTextControl _htmlTextControl;
		/// <summary>
		/// Autosave timer. Each tick saves the response if it is dirty. Its interval is chosen by
		/// SetUpdateInterval from the body length, and it only runs while the interaction has
		/// monitors.
		/// </summary>
		private System.Windows.Forms.Timer _updateTimer;
		/// <summary>
		/// Set by OnEmailChanged on any subject, body or recipient edit, and cleared after the
		/// timer tick has issued a save.
		/// </summary>
		private bool _isDirty = false;
		/// <summary>
		/// Becomes true after the first UpdateResponse, so the voicemail auto-play check runs at
		/// most once per form.
		/// </summary>
		private bool _checkedForVoicemails;
		/// <summary>
		/// Compared case-insensitively with the attachment file extension, so ".WAV" also matches.
		/// </summary>
		private static readonly string VOICEMAIL_ATTACHMENT_EXT = ".wav";
		private System.Windows.Forms.Panel _panelWait;
		private System.Windows.Forms.Label _lbUploadingAttachment;
		private System.Windows.Forms.Label _lbDownloadAttachment;
		private System.Windows.Forms.PictureBox _pbSpinner;
		private System.Windows.Forms.Panel _panelTo;
		private System.Windows.Forms.Button _btTo;
		private AutoCompleteSquiggleRichTextBox _tokenTextBoxTo;
		private AutoCompleteSquiggleRichTextBox _tokenTextBoxBcc;
		private AutoCompleteSquiggleRichTextBox _tokenTextBoxCc;
		private System.Windows.Forms.ListView _listFrom;
		private System.Windows.Forms.Panel _panelOriginalEmail;
		private System.Windows.Forms.Panel _panelEncryption;
		private System.Windows.Forms.Button _btEncryption;
		private System.Windows.Forms.Panel _panelSigned;
		private System.Windows.Forms.Button _btDigitalSignature;
		private System.Windows.Forms.Panel _panelOriginalEmailText;
		private System.Windows.Forms.Label _lblOriginalEmail;
		private System.Windows.Forms.ImageList _imglstSecurityIcons;
		/// <summary>
		/// Localized message texts are loaded once, when the type is first used, and shared by
		/// every instance.
		/// </summary>
		private static readonly string EMAIL_SAVE_ERROR_TITLE = Localization.LoadString("EMAIL_SAVE_ERROR_TITLE");
		private static readonly string EMAIL_SAVE_ERROR_MESSAGE = Localization.LoadString("EMAIL_SAVE_ERROR_MESSAGE");
		private static readonly string EMAIL_SAVE_ERROR_PROMPT = Localization.LoadString("EMAIL_SAVE_ERROR_PROMPT");
		private static readonly string EMAIL_SEND_ERROR_TITLE = Localization.LoadString("EMAIL_SEND_ERROR_TITLE");
		private static readonly string EMAIL_SEND_ERROR_MESSAGE = Localization.LoadString("EMAIL_SEND_ERROR_MESSAGE");
		private static readonly string EMAIL_SEND_ERROR_PROMPT = Localization.LoadString("EMAIL_SEND_ERROR_PROMPT");
        private static readonly string EMAIL = Localization.LoadString("EMAIL");
        private static readonly string HELP_LABEL = Localization.LoadString("EMAIL_HELP");
		private static string FILE_OPEN_ERROR = Localization.LoadString("FILE_OPEN_ERROR");
		private static readonly string FILE_SAVE_FORMAT = Localization.LoadString("ERROR_SAVING_FILE");
		private static readonly string MESSAGE_BOX_TITLE = Localization.LoadString("MESSAGE_BOX_TITLE");
		/// <summary>
		/// A tab is appended so that, in printed output, the value after a label such as "Subject"
		/// lines up at a tab stop.
		/// </summary>
		private static readonly string LABEL_SEPERATOR = Localization.LoadString("EMAIL_LABEL_SEPERATOR") + "\t";
		private static readonly string RESPONSE_LABEL = Localization.LoadString("EMAIL_RESPONSE_LABEL");
		private static readonly string ID_FORMAT = Localization.LoadString("ID_FORMAT");
		private static readonly string ID_LABEL = Localization.LoadString("ID_LABEL");
		private static string SEND_SPELLCHECK_NOTFINISHED = Localization.LoadString("INTERACTION_ACTION_SEND_EMAIL_SPELLCHECKNOTFINISHED");
		private static string SPELLCHECK_TITLE = Localization.LoadString("INTERACTION_ACTION_SPELL_CHECK_SHORT");

		#region properties
		private TabPage _eFAQTab;
		/// <summary>
		/// Cached editor reference. UpdateResponse and EnableHtmlControl assign it directly; the
		/// ActiveTextControl getter fills it lazily when it is still null.
		/// </summary>
		private IEmailTextControl _activeTextControl;

		/// <summary>
		/// The first read picks whichever editor is visible, HTML before RTF, and caches it. Later
		/// reads return the cache until UpdateResponse switches editors.
		/// </summary>
		[Browsable(false)]
		public IEmailTextControl ActiveTextControl
		{
			get 
			{
				if (_activeTextControl == null)
				{
					if (_htmlTextControl.Visible == true)
					{
						_activeTextControl = _htmlTextControl;
					}
					else
					{
						_activeTextControl = _rtfTextControl;
					}
				}
				return _activeTextControl;
			}
			private set { _activeTextControl = value; }
		}

		/// <summary>
		/// Chains to the mailbox constructor, which in turn runs the default constructor, and then
		/// remembers the address the reply is meant for.
		/// </summary>
		public EmailForm(ACDRoutingOutboundMailbox outboundMailBox, EmailAddress targetAddress):this(outboundMailBox)
		{
			_targetAddress = targetAddress;
		}

		/// <summary>
		/// Runs after the default constructor has finished. The default constructor's
		/// GetEmailUserSettings may have set PerformBrowserOptionImageCheck from the user setting;
		/// this constructor then forces it to false.
		/// </summary>
		public EmailForm(PELMEDEX.IceLib.People.ACDRoutingOutboundMailbox outboundMailbox)
			: this()
		{
			_outboundMailbox = outboundMailbox;
            _htmlTextControl.HtmlControl.PerformBrowserOptionImageCheck = false;
		}

		/// <summary>
		/// Autosave defaults: 5000 ms for bodies shorter than 2000 characters, 10000 ms for bodies
		/// shorter than 5000, and 30000 ms otherwise. GetUpdateTimerSettings may replace any of
		/// these.
		/// </summary>
		private int _updateTimerIntervalDefault = 5000;
		private int _emailSizeTresholdLow = 2000;
		private int _emailSizeTresholdHigh = 5000;
		private int _updateTimerIntervalLow = 10000;
		private int _updateTimerIntervalHigh = 30000;
		#endregion //end properties

		/// <summary>
		/// May stay null for inbound replies. For an outgoing interaction, UpdateResponse builds a
		/// mailbox from the response sender when none was given.
		/// </summary>
		private ACDRoutingOutboundMailbox _outboundMailbox;
		private EmailAddress _targetAddress;
		/// <summary>
		/// Last sender and recipient collections written into the address controls. UpdateAddresses
		/// compares against these so a server update only rewrites a field when its addresses
		/// actually changed.
		/// </summary>
		private EmailAddress _senderCache;
		private Collection<EmailAddress> _toRecipientsCache;
		private Collection<EmailAddress> _ccRecipientsCache;
		private Collection<EmailAddress> _bccRecipientsCache;


		/// <summary>
		/// inline attachments of the response that carry a content id, handed to the Html editor
		/// </summary>
		private IList<EmailAttachment> _contentIdAttachments = new List<EmailAttachment>();

		/// <summary>
		/// this property tracks image attachments (local and remote) that we have uploaded
		/// </summary>
		private List<IContentAttachment> _attachmentsUploaded = new List<IContentAttachment>();

		/// <summary>
		/// this property tracks original attachments from the sender (whether it is a file or an Html attachment)
		/// </summary>
		private List<IContentAttachment> _originalattachments = new List<IContentAttachment>();

		/// <summary>
		/// this properties tracks content attachments that are in the editors Html
		/// </summary>
		private List<IContentAttachment> _contentAttachments = new List<IContentAttachment>();
		/// <summary>
		/// Used only while the RTF editor is active. OnBeginPrint rebuilds its Text from the header
		/// fields and body at the start of each print job.
		/// </summary>
		private MultiPageTextPrintDocument _printdocument = new MultiPageTextPrintDocument();

		/// <summary>
		/// Kept in fields, not only in the action list, because other methods enable or disable
		/// them as the form state changes.
		/// </summary>
		private SpellCheckEmailAction _spellCheckEmailAction;
		private CheckNamesEmailAction _checkNamesEmailAction;

		private ContextMenuStrip _contextMenuStripAddresses;
		private ToolStripMenuItem _deleteToolStripMenuItem;
		private ToolStripMenuItem _addAddressToolStripMenuItem;

        /// <summary>
        /// File and Options menu entries. UpdateForm and DisableForm switch them on and off as the
        /// connection and interaction state change.
        /// </summary>
        private SimpleAction _actionSaveResponse = new SimpleAction(Localization.LoadString("SAVE_RESPONSE"));
        private SimpleAction _actionSaveAttachments = new SimpleAction(Localization.LoadString("SAVE_ATTACHMENTS"));
        private SimpleAction _actionInsertAttachment = new SimpleAction(Localization.LoadString("INSERT_ATTACHMENT"));
        private SimpleAction _actionCloseOnSend = new SimpleAction(Localization.LoadString("CLOSE_ON_SEND"));

		/// <summary>
		/// Temporary download paths created for opening attachments. Dispose deletes any of them
		/// that still exist.
		/// </summary>
		private StringCollection _tempFileNames = new StringCollection();

		private System.Windows.Forms.ColumnHeader fileNameAttachment;
		private System.Windows.Forms.ColumnHeader fileNameOriginalAttachment;
		private ListView _listOrigAttachments;
		private System.Windows.Forms.Panel _panelOriginalAttachments;
		private Panel _panelTopPadder;
        private SendEmailAction _sendEmailAction;
        private ResponseManagementAction _actionResponseManagement;
		/// <summary>
		/// Becomes true only in CloseForm. Until then OnClosing cancels the close and routes it
		/// through a Save_Close save.
		/// </summary>
		private bool _closing;

		/// <summary>
		/// Baseline heights taken in the constructor from the resource-applied layout.
		/// UpdatePanelSize grows controls relative to these; LIST_ATTACHMENT_MAXHEIGHT (40) caps
		/// how much extra height a list view may get.
		/// </summary>
		private readonly int LIST_ATTACHMENT_HEIGHT;
		private readonly int PANEL_ATTACHMENT_HEIGHT;
		private readonly int LIST_ATTACHMENT_MAXHEIGHT;
		private readonly int PANEL_ADDRESS_HEIGHT;
		private readonly int LIST_ADDRESS_HEIGHT;

		/// <summary>
		/// The interaction being edited. It is replaced whenever CreateInteractionObject runs, and
		/// stale asynchronous completions are recognised by comparing against it.
		/// </summary>
		private EmailInteraction _email;
		/// <summary>
		/// True from the start of watching until StopWatching has actually issued the stop.
		/// </summary>
		private bool _bWatching;
		/// <summary>
		/// Null means the subject or body has not yet been loaded into the controls. UpdateResponse
		/// writes the editor body only while _lastBody is null, so later server updates do not
		/// overwrite what the agent typed.
		/// </summary>
		private string _lastSubject;
		private string _lastBody;
		/// <summary>
		/// True from the moment a send-type save is issued until SendEmailCompleted runs or the
		/// save fails. While it is set, SaveResponse and StopWatching do nothing.
		/// </summary>
		private bool _bSending;
		private EmailAddress _lastTooltipAddress;
		/// <summary>
		/// Counts of asynchronous attachment transfers still running. When a count reaches zero,
		/// its label on the wait panel is hidden.
		/// </summary>
		private int _iFilesDownloading;
		private int _iFilesUploading;

		/// <summary>
		/// Spell-check engine, checker and dialog are created lazily on first use and reused,
		/// except that the dialog is recreated after it has been disposed.
		/// </summary>
		private ISpellChecker _SpellCheckingEngine;
		private SpellCheck _SpellCheck;
		private SpellCheckForm _SpellCheckForm;
		/// <summary>
		/// Set by the results handler when any word fails. The completion handler only shows a
		/// message or continues a send when no word failed.
		/// </summary>
		private bool _foundMispelledWord;
		/// <summary>
		/// When true, finishing or accepting the spell check continues into
		/// SaveResponse(Save_Send). SaveResponse clears it on every call.
		/// </summary>
		private bool _pendingSendAction;
		private bool _downloadHtmlPictures;
		private InteractionForm _interactionForm;

		/// <summary>
		/// Installation directory handed to SpellcheckEngineFactory when the engine is first
		/// created.
		/// </summary>
		private string _CurrentInstallationPath = ServiceLocator.Current.GetInstance<IApplicationConfiguration>().InstallDirectory;
		private readonly string SpellingCheckComplete = Localization.LoadString("SPELLCHECK_COMPLETE");
		private readonly string SpellingCheckTitle = Localization.LoadString("INTERACTION_ACTION_SPELL_CHECK_SHORT");
		private readonly string SpellingCheckError = Localization.LoadString("INTERACTION_ACTION_SEND_EMAIL_SPELLCHECKERROR");
		/// <summary>
		/// Names of the server-side user settings fetched by GetEmailUserSettings. A fetched value
		/// counts as on only when it equals CheckedValue, ignoring case.
		/// </summary>
		private readonly string CheckEmailBeforeSendSetting = "CheckEmailBeforeSend";
		private readonly string DownloadHtmlPicturesSetting = "DownloadHtmlPictures";
		private readonly string CheckedValue = "Yes";
		/// <summary>
		/// Stays true until GetEmailUserSettings reads the server setting. It is reset to true
		/// whenever the connection is down or the fetch throws.
		/// </summary>
		private bool _checkEmailSpellingBeforeSending = true;
		#endregion //End variables


		#region constructors
        /// <summary>
        /// The order matters. InitializeComponent must create the controls before
        /// InitializeComponentEx and the action builders refer to them, and the baseline heights
        /// below are captured before any resize logic can alter them.
        /// </summary>
        public EmailForm()
		{
			InitializeComponent();
			InitializeComponentEx();

			CreateMainActions();
			CreateMenuActions();

            // Check names stays disabled until a token is clicked or text is selected in an
            // address box.
            _checkNamesEmailAction.Enabled = false;

            // Files dragged onto either editor go through the same handlers as the attachment
            // list, so they are uploaded as attachments rather than pasted into the body.
            _rtfTextControl.TextControl.DragDrop             += new System.Windows.Forms.DragEventHandler(OnDragDrop);
            _rtfTextControl.TextControl.DragOver             += new System.Windows.Forms.DragEventHandler(OnDragOver);
            // The RTF editor may expose no spell-check menu item, so the handler is only attached
            // when one exists.
            if (_rtfTextControl.SpellCheckMenuItem != null)  _rtfTextControl.SpellCheckMenuItem.Click += new System.EventHandler(this.SpellCheckMenuItem_Click);

			_htmlTextControl.TextControl.DragDrop            += new System.Windows.Forms.DragEventHandler(OnDragDrop);
            _htmlTextControl.TextControl.DragOver            += new System.Windows.Forms.DragEventHandler(OnDragOver);
            _htmlTextControl.HtmlControl.OnSpellCheckRequest += new System.EventHandler(this.HtmlControl_OnSpellCheckRequest);
			// Images that appear in the HTML document come back as content attachments and are
			// uploaded with their content IDs.
			_htmlTextControl.HtmlControl.OnImagesChanged += new EventHandler<ProcessDocumentEventArgs>(HtmlControl_OnImagesChanged);
            _htmlTextControl.HtmlControl.OnFileDragDropEvent += new EventHandler<HtmlEditorFileDragDropEventArgs>(HtmlControl_OnFileDragDropEvent);

			// A folder configured locally wins; otherwise save dialogs open on the user's desktop.
			string defaultDir = LocalSettings.GetConfigValue("DefaultEmailAttachmentFolder", Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory));
			_saveAttachmentDialog.InitialDirectory = defaultDir;

			_pbSpinner.Image = PELMEDEX.ThinClient.Resources.Misc.LoadingSpinner;

			// Captured here because readonly fields can only be set in a constructor, and because
			// OnSizeChanged treats a zero PANEL_ATTACHMENT_HEIGHT as "not captured yet".
			LIST_ATTACHMENT_HEIGHT = _listAttachments.Height;
			LIST_ATTACHMENT_MAXHEIGHT = 40;
			PANEL_ATTACHMENT_HEIGHT = _panelAttachments.Height;
			LIST_ADDRESS_HEIGHT = _listFrom.Height;
			PANEL_ADDRESS_HEIGHT = _panelTo.Height;

			// Restores the CC and BCC panel visibility before the form is shown.
			LoadSavedSettings();
			((System.Drawing.Printing.PrintDocument) _printdocument).BeginPrint += new System.Drawing.Printing.PrintEventHandler(OnBeginPrint);
			// Printed RTF text uses the same font as the editor.
			_printdocument.Font = _rtfTextControl.Font;

			//Recipient hookups
			_tokenTextBoxTo.SetProvider(new EmailAddressAutoCompleteProvider(EmailMruManager.ProviderId), _panelTo);
            // All three recipient boxes get their own autocomplete provider over the same MRU
            // store, and all three share one token-click handler that drives the check-names
            // action.
            _tokenTextBoxTo.TokenItemClicked += new EventHandler<TokenItemClickEventArgs>(_tokentextbox_TokenItemClicked);

            _tokenTextBoxCc.SetProvider(new EmailAddressAutoCompleteProvider(EmailMruManager.ProviderId), _panelCc);
            _tokenTextBoxCc.TokenItemClicked += new EventHandler<TokenItemClickEventArgs>(_tokentextbox_TokenItemClicked);

            _tokenTextBoxBcc.SetProvider(new EmailAddressAutoCompleteProvider(EmailMruManager.ProviderId), _panelBcc);
            _tokenTextBoxBcc.TokenItemClicked += new EventHandler<TokenItemClickEventArgs>(_tokentextbox_TokenItemClicked);

            // Reads the spelling-before-send and HTML-picture settings. When offline it falls back
            // to the client defaults.
            GetEmailUserSettings();
        }

        /// <summary>
        /// Each file dropped on the HTML editor is uploaded as an ordinary attachment, without a
        /// content ID. A null file list is ignored.
        /// </summary>
        private void HtmlControl_OnFileDragDropEvent(object sender, HtmlEditorFileDragDropEventArgs e)
        {
            if(e.FileList == null)
            {
                return;
            }

            foreach (string fileName in e.FileList)
            {
                UploadAttachment(fileName);
            }
        }
			
        /// <summary>
        /// Forwards images found in the HTML document to UploadAttachments, which skips any content
        /// ID already uploaded or already known from the response.
        /// </summary>
        private void HtmlControl_OnImagesChanged(object sender, ProcessDocumentEventArgs e)
		{
			if(e.ContentAttachments != null)
			{
				UploadAttachments(e.ContentAttachments);
			}
		}
		
        #endregion //End constructors

        #region properties
        /// <summary>
        /// Read by UpdateResponse when it initializes an outgoing response's sender.
        /// </summary>
        public ACDRoutingOutboundMailbox OutboundMailbox
            {
                get { return _outboundMailbox; }
                set { _outboundMailbox = value; }
            }
        #endregion //end properties

		#region public methods
		/// <summary>
		/// Builds the response-management tab, holding a pinned-responses list that targets this
		/// form. A failure there is only traced, so the form still loads. The tab is attached to
		/// the host form later, in SetOwner.
		/// </summary>
		private void InitializeComponentEx()
		{
			using(ScopeTrace trace = TraceTopics.Interactions.scope("EmailForm.InitializeComponentEx"))
            {
                try
                {
                    this._responseManagementTab = new TabPage(Localization.LoadString("RESPONSE_MANAGEMENT_TAB_TEXT"));
                    PinnedResponsesListView responseControl = new PinnedResponsesListView();
                    this._responseManagementTab.Controls.Add(responseControl);
                    responseControl.Dock = DockStyle.Fill;
                    // The pinned list works without a response tree, so its "find in tree" option
                    // is hidden.
                    responseControl.ResponseTreeView = null;
                    responseControl.ShowFindInTree = false;
                    responseControl.ResponseItemTarget = this;
                    // Keeps the embedded list's mirroring in step with this form's right-to-left
                    // setting.
                    responseControl.RightToLeftLayout = (this.RightToLeft == RightToLeft.Yes);
                }
                catch (Exception e)
                {
                    TraceTopics.Interactions.exception(e, "Exception caught in EmailForm.InitializeComponentEx");
                }

                // Sits outside the try block, so the eFAQ tab is still attempted when building the
                // response-management tab failed.
                AddEFaqTab();
            }
        }
        /// <summary>
        /// Creates a tab control to display the AskeFAQ
        /// </summary>
        private void AddEFaqTab()
        {
            try
            {
				AskEFaqControl askeFAQCtrl = AskEFaqControl.CreateAskEFaqControl(eFAQInteractionFormType.Email);
				if (askeFAQCtrl != null)
				{
					_eFAQTab = new TabPage(eFAQActions.EFAQTabText);
					_eFAQTab.Controls.Add(askeFAQCtrl);
					askeFAQCtrl.eFAQEntrySelected += new AskEFaqControl.EFAQEntrySelectedEventHandler(askeFAQCtrl_eFAQEntrySelected);
				}
				else
				{
					TraceTopics.Interactions.always("EmailForm.InitializeComponentEx() - AskEFaqControl.CreateAskEFaqControl() returned NULL; eFAQ tab will not be displayed");
				}
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "Exception caught in EmailForm.AddEFaqTab");
            }
        }

        /// <summary>
        /// Matches the event handler's signature so the handler can re-post itself through
        /// BeginInvoke.
        /// </summary>
        private delegate void askeFAQCtrl_eFAQEntrySelectedDel(object sender, eFAQSelectedEventArgs args);

        /// <summary>
        /// The selection event may arrive off the UI thread. The handler then re-posts itself
        /// asynchronously, and once on the UI thread it inserts the entry's text into whichever
        /// editor is active.
        /// </summary>
        private void askeFAQCtrl_eFAQEntrySelected(object sender, eFAQSelectedEventArgs args)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                else if (InvokeRequired)
                {
                    askeFAQCtrl_eFAQEntrySelectedDel del = new askeFAQCtrl_eFAQEntrySelectedDel(askeFAQCtrl_eFAQEntrySelected);
                    BeginInvoke(del, new object[] { sender, args });
                }
                else if ((args != null) && (args.EFAQResult != null))
                {
                    TraceTopics.Interactions.verbose("Inserting eFAQ entry into the active text control");
                    this.ActiveTextControl.InsertText(args.EFAQResult.GetInsertText(args.Type), true);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "Exception caught in EmailForm.askeFAQCtrl_eFAQEntrySelected");
            }
        }
		/// <summary>
		/// With no stored value, CC is shown and BCC is hidden, because those are the fallbacks
		/// passed to ToBool.
		/// </summary>
		private void LoadSavedSettings()
		{
			String str;
			ProfileManager.GetValue(StorageLocation, SHOW_CC, out str);
			_panelCc.Visible = ProfileManager.ToBool(str, true);
			ProfileManager.GetValue(StorageLocation, SHOW_BCC, out str);
			_panelBcc.Visible = ProfileManager.ToBool(str, false);		
		}

		/// <summary>
		/// The order of Add calls is the order of the toolbar, separators included. Send, response
		/// management, check names and spell check are also kept in fields so they can be toggled
		/// later.
		/// </summary>
		private void CreateMainActions()
		{
            _sendEmailAction = new SendEmailAction(this);
			ActionsMain.Add(_sendEmailAction);
			ActionsMain.Add(new SeparatorAction());
			ActionsMain.Add(new PickupInteractionAction());
			ActionsMain.Add(new HoldInteractionAction());
			ActionsMain.Add(new SeparatorAction());
			ActionsMain.Add(new EmailTransferFormInteractionAction(this));
			ActionsMain.Add(new DisconnectInteractionAction());
			ActionsMain.Add(new SeparatorAction());
			ActionsMain.Add(new RecordInteractionAction());
			ActionsMain.Add(new SeparatorAction());
			ActionsMain.Add(new AssistanceInteractionAction());

            _actionResponseManagement = new ResponseManagementAction();
            ActionsMain.Add(_actionResponseManagement);

			_checkNamesEmailAction = new CheckNamesEmailAction(this);
			ActionsMain.Add(_checkNamesEmailAction);
			
			_spellCheckEmailAction = new SpellCheckEmailAction(this);
			ActionsMain.Add(_spellCheckEmailAction);
		}

		/// <summary>
		/// The View actions toggle the CC and BCC panels and persist the result. "Save attachments"
		/// starts disabled until ConfigureOriginalEmailAttachments finds original attachments. The
		/// close-on-send check mark comes from the stored profile value.
		/// </summary>
		public void CreateMenuActions()
		{
			ViewControlAction act;
			
			act = new ViewControlAction("VIEW_CC", _panelCc, Localization.LoadString("SHOW_CC"));
			act.ActionPerformed += new EventHandler(ViewCCActionPerformed);
			ActionsView.Add(act);
			
			act = new ViewControlAction("VIEW_BCC", _panelBcc, Localization.LoadString("SHOW_BCC"));
			act.ActionPerformed += new EventHandler(ViewBccActionPerformed);
			ActionsView.Add(act);


			_actionSaveAttachments.ActionPerformed += new EventHandler(OnSaveOriginalAttachments);
			_actionSaveAttachments.Enabled = false;

			_actionInsertAttachment.ActionPerformed += new EventHandler(OnInsertAttachment);
			_actionSaveResponse.ActionPerformed += new EventHandler(OnSaveResponse);
			ActionsFile.Add(_actionSaveAttachments);
			ActionsFile.Add(_actionInsertAttachment);
			ActionsFile.Add(new SeparatorAction());
			ActionsFile.Add(_actionSaveResponse);

			_actionCloseOnSend.ActionPerformed += new EventHandler(OnCloseOnSend);
			_actionCloseOnSend.Checked = GetCloseOnSendValue();
			ActionsOptions.Add(_actionCloseOnSend);
		}

		/// <summary>
		/// Stores the CC panel's visibility as it stands when the view action reports it was
		/// performed.
		/// </summary>
		private void ViewCCActionPerformed(object sender, EventArgs e)
		{
			ProfileManager.SetValue(StorageLocation, SHOW_CC, _panelCc.Visible.ToString());
		}

		/// <summary>
		/// Same as the CC handler, for the BCC panel.
		/// </summary>
		private void ViewBccActionPerformed(object sender, System.EventArgs e)
		{
			ProfileManager.SetValue(StorageLocation, SHOW_BCC, _panelBcc.Visible.ToString());
		}

		/// <summary>
		/// Computes the flipped value once and uses it for both the profile and the check mark, so
		/// the two cannot drift apart.
		/// </summary>
		private void OnCloseOnSend(object sender, EventArgs e)
		{
			bool newValue = !_actionCloseOnSend.Checked;
			ProfileManager.SetValue( StorageLocation, CLOSE_ON_SEND, newValue.ToString() );
			_actionCloseOnSend.Checked = newValue;
		}

		/// <summary>
		/// A missing entry and an entry ToBool cannot read both mean true, so the form closes after
		/// a send unless the user has turned this off.
		/// </summary>
		private bool GetCloseOnSendValue()
		{
			string strValue;
			if( ProfileManager.GetValue( StorageLocation, CLOSE_ON_SEND, out strValue ) == true)
				return ProfileManager.ToBool(strValue, true);

			return true;
		}


		/// <summary>
		/// Server-side user setting; IsValueTrue falls back to false when the value is missing or
		/// unrecognised.
		/// </summary>
		private bool GetAutoPlayVoicemailValue()
		{
			String value;
			ConnManager.UserSettings.UserSettingsGetValue(UserSettings.AUTO_PLAY_VOICEMAIL, out value);
			return UserSettings.IsValueTrue(value, false);
		}
		#endregion //end public methods

		#region public InteractionFormGuts overrides
		/// <summary>
		/// Stops watching any earlier email first, so its attribute events and server watch are
		/// released. The new interaction's watch is started asynchronously, with the interaction
		/// itself as user state. _bWatching is set before the async call so a later StopWatching
		/// can undo it even before completion arrives.
		/// </summary>
		public override PELMEDEX.IceLib.Interactions.Interaction CreateInteractionObject(Interaction intc)
		{
			StopWatching();
			InteractionsManager manager = InteractionsManager.GetInstance( ConnManager.IceLibSession );
			InteractionId id = new InteractionId( intc.ID );
			_email = new EmailInteraction(manager, id);
			_email.AttributesChanged += new EventHandler<AttributesEventArgs>( EmailObject_AttributesChanged );
			_bWatching = true;
			_email.EmailStartWatchingAsync(new AsyncCompletedEventHandler(EmailStartWatchingCompleted), _email);
			_htmlTextControl.EmailInteraction = _email;
			return _email;
		}


		/// <summary>
		/// A completion from an interaction that has since been replaced fails the sender check and
		/// is ignored. For the current one, ResponseUpdated is hooked and the first fill is posted
		/// to the UI thread.
		/// </summary>
		private void EmailStartWatchingCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.Interactions.exception(e.Error, "EmailForm.EmailStartWatchingCompleted {}", _email);
				return;
			}

			if ((_email != null) && (_email == sender))
			{
				_email.ResponseUpdated += new System.EventHandler(this.ResponseUpdated);
                this.BeginInvoke
                (
                    new System.Windows.Forms.MethodInvoker(UpdateAndEnable)
                );
			}
		}

		/// <summary>
		/// The form is enabled only after the first response has been loaded into the controls.
		/// </summary>
		private void UpdateAndEnable()
		{
			UpdateResponse();

			this.Enabled = true;
		}

		/// <summary>
		/// Only the first .wav attachment is handled, and the loop returns right after starting its
		/// download. For example, an attachment named "msg\greeting.WAV" matches, is saved as the
		/// temp name plus ".greeting.WAV", and opens when the download ends. The temp path is
		/// recorded so Dispose removes it.
		/// </summary>
		private void HandleVoicemailAttachment(ReadOnlyCollection<EmailAttachment> attachments)
		{
			try
			{
				string tempFileName;
				foreach (EmailAttachment attachment in attachments)
				{
					if (string.Equals(Path.GetExtension(attachment.Name), VOICEMAIL_ATTACHMENT_EXT, StringComparison.OrdinalIgnoreCase))
					{
						TraceTopics.Interactions.verbose("Found voicemail attachment: {}", attachment.Name);

						if (PathUtilities.TryGetSafeTempFileName(out tempFileName))
						{
							tempFileName = tempFileName + "." + AttachmentFileName(attachment.Name);
							_tempFileNames.Add(tempFileName);

							DownloadAttachment(attachment, tempFileName, true);

							return;
						}
						else
						{
							TraceTopics.Interactions.error("Unable to create temp file");
							return;
						}

					}
				}
				TraceTopics.Interactions.verbose("No voicemail attachments found.");
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "Exception in EmailForm.HandleVoicemailAttachment");
			}
		}

		/// <summary>
		/// Does nothing while a send is in flight, so the send's asynchronous completion still
		/// arrives on a watched interaction. Otherwise it detaches the attribute handler and asks
		/// the server to stop watching.
		/// </summary>
		private void StopWatching()
		{
			if (_bWatching && !_bSending && _email != null)
			{
				_email.AttributesChanged -= new EventHandler<AttributesEventArgs>(EmailObject_AttributesChanged);
				_email.EmailStopWatchingAsync(new AsyncCompletedEventHandler(EmailStopWatchingCompleted), null);
				_bWatching = false;
			}
		}

		/// <summary>
		/// Only traces failures; a failed stop leaves nothing for the form to undo.
		/// </summary>
		private void EmailStopWatchingCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				EmailInteraction intc = sender as EmailInteraction;
				TraceTopics.Interactions.exception(e.Error, "EmailForm.EmailStopWatchingCompleted {}", intc);
			}
		}
		#endregion //End public InteractionFormGuts overrides

		#region private methods
		/// <summary>
		/// A state change re-evaluates registration with response management. A change in the
		/// combined monitor count starts or stops the autosave timer.
		/// </summary>
		private void EmailObject_AttributesChanged(object sender, AttributesEventArgs e)
		{
			foreach (string attrib in e.InteractionAttributeNames)
			{
				if (string.Equals(attrib, InteractionAttributeName.State, StringComparison.OrdinalIgnoreCase))
				{
					UpdateResponseManagement();
				}
				else if (string.Equals(attrib, InteractionAttributeName.MonitorsCombinedCount, StringComparison.OrdinalIgnoreCase))
				{
					ResetUpdateTimer();
				}
			}
		}

		/// <summary>
		/// Parses exactly five fields: default interval, low size threshold, low interval, high
		/// size threshold and high interval, each multiplied by 1000. For example "5|2|10|5|30"
		/// gives intervals of 5000, 10000 and 30000 ms and thresholds of 2000 and 5000 characters.
		/// Empty fields keep their current value, and intervals accept 0 while thresholds must be
		/// positive. A non-numeric field throws, which stops parsing but keeps the fields already
		/// applied.
		/// </summary>
		private void GetUpdateTimerSettings()
		{
			string timerSettings = "";
			bool success = ConnManager.ServerParameters.GetServerParameter(UPDATE_TIMER_SETTINGS, out timerSettings);
			if (success &&
				(!string.IsNullOrEmpty(timerSettings)))
			{
				string[] timerSettingArray = timerSettings.Split(new char[] { '|' });
				if (timerSettingArray.Length == 5)
				{
					try
					{
						int intValue = 0;
						if (!string.IsNullOrEmpty(timerSettingArray[0]))
						{
							intValue = Convert.ToInt32(timerSettingArray[0]);
							if (intValue >= 0)
							{
								// If the server includes 0, just disable the timer for default setting.
								_updateTimerIntervalDefault = intValue * 1000; //in seconds - we need ms
							}
						}
						if (!string.IsNullOrEmpty(timerSettingArray[1]))
						{
							intValue = Convert.ToInt32(timerSettingArray[1]);
							if (intValue > 0)
							{
								_emailSizeTresholdLow = intValue * 1000;
							}
						}
						if (!string.IsNullOrEmpty(timerSettingArray[2]))
						{
							intValue = Convert.ToInt32(timerSettingArray[2]);
							if (intValue >= 0)
							{
								// If the server includes 0, just disable the timer for low setting.
								_updateTimerIntervalLow = intValue * 1000; //in seconds - we need ms
							}
						}
						if (!string.IsNullOrEmpty(timerSettingArray[3]))
						{
							intValue = Convert.ToInt32(timerSettingArray[3]);
							if (intValue > 0)
							{
								_emailSizeTresholdHigh = intValue * 1000;
							}
						}
						if (!string.IsNullOrEmpty(timerSettingArray[4]))
						{
							intValue = Convert.ToInt32(timerSettingArray[4]);
							if (intValue >= 0)
							{
								// If the server includes 0, just disable the timer for high setting.
								_updateTimerIntervalHigh = intValue * 1000; //in seconds - we need ms
							}
						}
					}
					catch (Exception ex)
					{
						TraceTopics.Interactions.exception(ex, "Error converting retrieved server parameter value ({}).", timerSettings);
					}
				}
			}
		}

		/// <summary>
		/// Marshals onto the UI thread and does nothing before the window handle exists. While
		/// anyone is monitoring the interaction, it rereads the server settings and restarts the
		/// timer, unless the interval for the current body size is 0. With no monitors the timer is
		/// stopped.
		/// </summary>
		private void ResetUpdateTimer()
		{
			if (this.InvokeRequired)
			{
				TraceTopics.Interactions.verbose("InvokeRequired, invoking");
				this.BeginInvoke(new System.Windows.Forms.MethodInvoker(ResetUpdateTimer));
				return;
			}

			if (!this.IsHandleCreated)
			{
				TraceTopics.Interactions.note("InvokeRequired is false, but IsHandleCreated is false, no action taken.");
				return;
			}

			if (_email.MonitorsCombinedCount > 0)
			{
				_updateTimer.Stop();
				GetUpdateTimerSettings();

				if (SetUpdateInterval())
				{
					_updateTimer.Start();
				}
			}
			else
			{
				_updateTimer.Stop();
			}
		}

		/// <summary>
		/// The dirty flag is cleared right after the save is issued, not when it completes. The
		/// interval is recalculated on every tick because the body may have grown past a threshold.
		/// </summary>
		private void OnUpdateTimerTick(object sender, EventArgs e)
		{
			if (_isDirty)
			{
				SaveResponse(EmailSaveOptions.SaveOnly);
				_isDirty = false;
			}
			//Changing the timer interval to meet a certain size tresholds, if the email is too big we need to wait longer between polling and vice versa
			if (!SetUpdateInterval())
			{
				_updateTimer.Stop();
			}
		}

		/// <summary>
		/// For example, with default settings a 3000-character body fails the first test (3000 &lt;
		/// 2000) and passes the second (3000 &lt; 5000), so the interval becomes 10000 ms. It
		/// returns false when the chosen interval is below 1 ms, and callers then stop the timer.
		/// </summary>
		private bool SetUpdateInterval()
		{
			//Changing the timer interval to meet a certain size tresholds, if the email is too big we need to wait longer between polling and vice versa
			//Checking also for the _updateTimer value to avoid starting it in the case somebody put a zero into a server parameter field (that means the admin does not want the timer enabled)
			if (ActiveTextControl.Body.Length < _emailSizeTresholdLow)
			{
				if (_updateTimerIntervalDefault < 1)
				{
					return false;
				}
				_updateTimer.Interval = _updateTimerIntervalDefault;
			}
			else if (ActiveTextControl.Body.Length < _emailSizeTresholdHigh)
			{
				if (_updateTimerIntervalLow < 1)
				{
					return false;
				}
				_updateTimer.Interval = _updateTimerIntervalLow;
			}
			else
			{
				if (_updateTimerIntervalHigh < 1)
				{
					return false;
				}
				_updateTimer.Interval = _updateTimerIntervalHigh;
			}
			return true;
		}

		/// <summary>
		/// Wires every subject, body and recipient edit source to OnEmailChanged. It runs only
		/// after watching has started, so the initial fill by UpdateResponse does not mark the
		/// email dirty.
		/// </summary>
		private void AttachTimerEvents()
		{
			if (this.InvokeRequired)
			{
				TraceTopics.Interactions.verbose("InvokeRequired, invoking");
				this.BeginInvoke(new MethodInvoker(AttachTimerEvents));
				return;
			}

            _textSubject.TextChanged              += new EventHandler(OnEmailChanged);
            _rtfTextControl.TextModified          += new EventHandler(OnEmailChanged);
            _htmlTextControl.TextModified         += new EventHandler(OnEmailChanged);
            _btTo.Click                           += new EventHandler(OnEmailChanged);
            _tokenTextBoxTo.KeyDown               += new KeyEventHandler(OnEmailChanged);
            _btCc.Click                           += new EventHandler(OnEmailChanged);
            _tokenTextBoxCc.KeyDown               += new KeyEventHandler(OnEmailChanged);
            _btBcc.Click                          += new EventHandler(OnEmailChanged);
            _tokenTextBoxBcc.KeyDown              += new KeyEventHandler(OnEmailChanged);
		}

		/// <summary>
		/// Registers this form as an insert target with the shared response-management window only
		/// while the form is visible and undisposed and the email is watched and connected.
		/// Otherwise the form is unregistered. Both the visibility change and the state change call
		/// in here.
		/// </summary>
		private void UpdateResponseManagement()
		{
			using (ScopeTrace trace = TraceTopics.Interactions.scope("EmailForm.UpdateResponseManagement"))
			{
				try
				{
					if (this.InvokeRequired)
					{
						TraceTopics.Interactions.verbose("InvokeRequired, invoking");
						this.BeginInvoke(new MethodInvoker(UpdateResponseManagement));
						return;
					}

					if (!this.IsHandleCreated)
					{
						TraceTopics.Interactions.note("InvokeRequired is false, but IsHandleCreated is false, no action taken.");
						return;
					}

					try
					{
						if (!this.IsDisposed && this.Visible && _email != null && _email.IsWatching() && _email.IsConnected)
						{
							TraceTopics.Interactions.verbose("Registering email with ResponseManagement Form");
							ResponseManagementForm.Instance.Register(this);
						}
						else
						{
							TraceTopics.Interactions.verbose("Un-registering email with ResponseManagement Form");
							ResponseManagementForm.Instance.Unregister(this);
						}
					}
					catch (NotCachedException ex)
					{
						// If the connection state is not cached on the client, the form
						// unregisters rather than guessing.
						TraceTopics.Interactions.exception(ex);
						// the attribute we requested is not cached since the server didn't report it back
						ResponseManagementForm.Instance.Unregister(this);
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex, "Exception caught in EmailForm.UpdateResponseManagement");
				}
			}
		}

		/// <summary>
		/// Raised by the watched interaction whenever the server copy of the response changes.
		/// </summary>
		private void ResponseUpdated(object sender, EventArgs e)
		{
			UpdateResponse();
		}

		/// <summary>
		/// The main refresh from the server. Attachments are processed before the body, because
		/// EnableHtmlControl hands _contentIdAttachments to the HTML editor. Body and subject are
		/// loaded only on the first pass. Addresses, voicemail, security icons, panel sizes and
		/// send enablement are refreshed on every pass. The redraw lock prevents flicker while many
		/// controls change.
		/// </summary>
		private void UpdateResponse()
		{
			if (this.InvokeRequired)
			{
				MethodInvoker method = new MethodInvoker(UpdateResponse);
				this.BeginInvoke(method);
				return;
			}

			if (_email == null || this.IsDisposed)
			{
				return;
			}

			EmailResponse response = null;
			try
			{
				// A failed fetch leaves every control as it was.
				response = _email.GetResponse();
			}
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, "EmailForm.UpdateResponse() failed to call _email.GetResponse()");
				return;
			}

			try
			{
				using (ControlRedrawLock redrawLock = new ControlRedrawLock(this))
				{
					bool startTimer = false;

					// Fills _contentIdAttachments, which the HTML editor needs below, and shows or
					// hides the response attachment panel.
					ProcessAttachments(response);

					ProcessOriginalAttachments(response);
					ReadOnlyCollection<EmailAttachment> origAttachments = response.OriginalAttachments;

					// Only an outgoing interaction has its response sender initialized from the
					// outbound mailbox; every other direction leaves the response unchanged.
					Interaction interactionObject = new Interaction(_email.InteractionId.Id);
					if (interactionObject != null)
					{
						IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
						IntcHelpers.InteractionDirection intcDir = intcHelpers.Direction(interactionObject);
						switch (intcDir)
						{
							case IntcHelpers.InteractionDirection.eOutgoing:
								{
									if (_outboundMailbox == null)
									{
										// The sender's display name is used for both of the first
										// two constructor arguments, and the sender's address for
										// the third.
										_outboundMailbox = new ACDRoutingOutboundMailbox(response.Sender.DisplayName, response.Sender.DisplayName, response.Sender.Address);
									}

									response.InitializeResponseForOutbound(new EmailAddress(OutboundMailbox.Address, OutboundMailbox.DisplayName));
								}
								break;
							default:
								break;
						}
					}

					bool rtfChanged = false;
					// Only the first pass chooses the editor and loads the body. Afterwards
					// _lastBody is non-null, so server updates never replace what the agent has
					// typed.
					if (_lastBody == null)
					{
						if (response.Bodies != null &&
							response.Bodies.Count > 0)
						{
							// The first body whose content type equals the HTML content type,
							// ignoring case, decides the mode; the loop stops there.
							foreach (EmailBody body in response.Bodies)
							{
								if (string.Equals(body.ContentType, HtmlTextControl.HtmlContentType, StringComparison.InvariantCultureIgnoreCase))
								{
									TraceTopics.Interactions.status("html content-type found in bodies; assuming Html email");
									rtfChanged = EnableHtmlControl(body);
									break;
								}
							}
							startTimer = true;
						}
						
						// Runs when no HTML body exists or EnableHtmlControl failed. The RTF
						// editor is shown with the plain Body, and the content panel's single
						// border is restored.
						if (!rtfChanged)
						{
							TraceTopics.Interactions.status("did not find Html content; forcing to RTF");
							TraceTopics.Interactions.note("response.Body={}", response.Body);
							_rtfTextControl.Visible = true;
							_panelContents.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
							_htmlTextControl.Visible = false;
							_activeTextControl = _rtfTextControl;
							_activeTextControl.Body = response.Body;
							startTimer = true;
	                        _lastBody = response.Body;
						}

					}

					// Fills the original-attachment list and toggles the "save attachments"
					// action. The result feeds the visibility of the whole original-email strip
					// below.
					bool attachmentVisible = ConfigureOriginalEmailAttachments(origAttachments);

					if (_lastSubject == null)
					{
						// The subject is written only on the first pass, for the same reason as
						// the body.
						_textSubject.Text = response.Subject;
						startTimer = true;
					}
					if (startTimer)
					{
						StartTimer();
					}
					_lastSubject = response.Subject;

					// Update the addresses only if needed.  The addresses cause rich text changes that set the isdirty flag. BUG #36618
					UpdateAddresses(response);

					// The voicemail check runs only on the first pass. The flag is set even when
					// auto-play is off, so switching the setting on later does not replay older
					// voicemails.
					if (!_checkedForVoicemails && GetAutoPlayVoicemailValue())
					{
						HandleVoicemailAttachment(response.OriginalAttachments);
					}

					_checkedForVoicemails = true;

					ReadOnlyCollection<EmailSignatureCertificate> sigCerts = response.OriginalDigitalSignatures;
					bool sigCertsVisible = ConfigureSignatureButton(sigCerts);
					
					EmailEncryptionCertificate encryptCert = response.OriginalEncryptionCertificate;
					bool encryptCertVisible = ConfigureEncryptionButton(encryptCert);
                    
					// The original-email strip is shown when any one of its three parts
					// (attachments, signature, encryption) is visible.
					_panelOriginalEmail.Visible = attachmentVisible || sigCertsVisible || encryptCertVisible;

					UpdatePanelSizes();
					// Runs last, after the recipient boxes hold their tokens, so the Send action
					// reflects them.
					CanSend();
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.UpdateResponse() failed to update the form.");
			}
		}

		/// <summary>
		/// Rebuilds _originalattachments from the sender's attachments, so UploadAttachments can
		/// recognise content IDs that already exist on the server. An empty or missing list returns
		/// before clearing, which keeps the previous entries.
		/// </summary>
		private void ProcessOriginalAttachments(EmailResponse response)
		{
			using (ScopeTrace trace = TraceTopics.Interactions.scope())
			{
				try
				{
					if (response == null || response.OriginalAttachments == null || response.OriginalAttachments.Count < 1)
					{
						TraceTopics.Interactions.note("no response original attachments to process");
						return;
					}

					if (_originalattachments != null && _originalattachments.Count > 0)
					{
						_originalattachments.Clear();
					}

					foreach (EmailAttachment attachment in response.OriginalAttachments)
					{
						if (_originalattachments != null)
							_originalattachments.Add(new HtmlContentAttachment(attachment.Name, attachment.ContentId, attachment.Name));
					}

				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e, "EmailForm.ProcessAttachments() failed to process the attachments.");
				}
			}
		}

		/// <summary>
		/// Switches the visible editor to HTML and removes the panel border before loading content,
		/// with the inline attachments supplying images by content ID. Any exception returns false,
		/// and UpdateResponse then switches back to RTF.
		/// </summary>
		private bool EnableHtmlControl(EmailBody body)
		{
			using (ScopeTrace trace = TraceTopics.Interactions.scope())
			{
				try
				{
					_panelContents.BorderStyle = BorderStyle.None;
					_htmlTextControl.Visible = true;
					_activeTextControl = _htmlTextControl;
					_rtfTextControl.Visible = false;

					_htmlTextControl.SetContent(_contentIdAttachments, body.Content);
					_lastBody = body.Content;
					return true;
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex);
				}
				return false;
			}
		}

		/// <summary>
		/// Sorts the response's attachments. Inline ones go to _contentIdAttachments (rebuilt on
		/// each call) and to _contentAttachments (appended to across calls). All others are listed
		/// in the attachment panel, which is shown only when there are file attachments.
		/// </summary>
		private void ProcessAttachments(EmailResponse response)
		{
			using (ScopeTrace trace = TraceTopics.Interactions.scope())
			{

				try
				{
					if (response == null || response.Attachments == null || response.Attachments.Count < 1)
					{
						TraceTopics.Interactions.note("no response attachments to process");
						_panelAttachments.Visible = false;
						return;
					}

					List<EmailAttachment> fileAttachments = new List<EmailAttachment>();

					if (_contentIdAttachments != null && _contentIdAttachments.Count > 0)
					{
						_contentIdAttachments.Clear();
					}

					foreach (EmailAttachment attachment in response.Attachments)
					{
						if (_contentIdAttachments != null && attachment.HasInlineAttachment)
						{
							_contentIdAttachments.Add(attachment);
							_contentAttachments.Add(new HtmlContentAttachment(attachment.Name, attachment.ContentId, attachment.Name));
						}
						else
						{
							fileAttachments.Add(attachment);
						}
					}

					AddAttachments(new ReadOnlyCollection<EmailAttachment>(fileAttachments), _listAttachments);
					_panelAttachments.Visible = (fileAttachments.Count > 0);
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e, "EmailForm.ProcessAttachments() failed to process the attachments.");
				}
			}
		}

		/// <summary>
		/// Visible means at least one original attachment exists. The same flag enables the "save
		/// attachments" menu action.
		/// </summary>
		private bool ConfigureOriginalEmailAttachments(ReadOnlyCollection<EmailAttachment> origAttach)
		{
			AddAttachments(origAttach, _listOrigAttachments);		
			bool visible = origAttach.Count > 0;
			_actionSaveAttachments.Enabled = visible;
			return visible;
		}


		/// <summary>
		/// Any certificate whose status is not Ok selects the problems icon (index 1) and tooltip.
		/// Only when every certificate is Ok is the plain signed icon (index 0) used. For example,
		/// with two certificates where the second is not Ok, the loop returns on the second. A null
		/// or empty list hides the panel and returns false.
		/// </summary>
		private bool ConfigureSignatureButton(ReadOnlyCollection<EmailSignatureCertificate> sigCerts)
		{
			if (sigCerts == null || sigCerts.Count < 1)
			{
				_panelSigned.Visible = false;
				_btDigitalSignature.Enabled = false;
				_btDigitalSignature.Visible = false;	
				return false;
			}
			foreach (EmailSignatureCertificate certObj in sigCerts)
			{
				if (certObj.Status != EmailSignatureStatus.Ok)
				{
					_btDigitalSignature.ImageIndex = 1;
					_tooltip.SetToolTip(_btDigitalSignature, Localization.LoadString("EMAIL_SIGNATURE_PROBLEMS"));
					_panelSigned.Visible = true;
					_btDigitalSignature.Enabled = true;
					_btDigitalSignature.Visible = true;
					return true;
				}
			}
			_btDigitalSignature.ImageIndex = 0;
			_tooltip.SetToolTip(_btDigitalSignature, Localization.LoadString("EMAIL_SIGNED"));
			_panelSigned.Visible = true;
			_btDigitalSignature.Enabled = true;
			_btDigitalSignature.Visible = true;
			return true;

		}

		/// <summary>
		/// A null certificate or status None hides the encryption panel. OK selects icon 2; every
		/// other status selects icon 3 with the problem tooltip.
		/// </summary>
		private bool ConfigureEncryptionButton(EmailEncryptionCertificate encryptCert)
		{
			if ((encryptCert == null) || (encryptCert.Status == EmailEncryptionStatus.None))
			{
				_panelEncryption.Visible = false;
				_btEncryption.Enabled = false;
				_btEncryption.Visible = false;
				return false;
			}
			if (encryptCert.Status == EmailEncryptionStatus.OK)
			{
				_btEncryption.ImageIndex = 2;
				_tooltip.SetToolTip(_btEncryption, Localization.LoadString("EMAIL_ENCRYPTED"));
			}
			else
			{
				_btEncryption.ImageIndex = 3;
				_tooltip.SetToolTip(_btEncryption, Localization.LoadString("EMAIL_ENCRYPTION_PROBLEM"));
			}
			_panelEncryption.Visible = true;
			_btEncryption.Enabled = true;
			_btEncryption.Visible = true;
			return true;

		}

		/// <summary>
		/// The base class validity, an up connection and a non-null email must all hold. Menu
		/// popups, saving and form updates depend on this.
		/// </summary>
		private bool ValidInteraction
		{
			get
			{
				return IsValidInteraction && ConnManager.Up && _email != null;
			}
		}

		/// <summary>
		/// The single path for every save, close and send. The editor body and recipients are
		/// copied into the response, which is then sent to the server asynchronously with the save
		/// options as user state; SetResponseCompleted continues from there. If the interaction is
		/// disconnected or invalid, nothing is saved, and only Save_Close still closes the form.
		/// </summary>
		internal void SaveResponse( EmailSaveOptions saveOptions)
		{
			using (ScopeTrace trace = TraceTopics.Interactions.scope("EmailForm.SaveResponse intc: {}", _email))
			{
				try
				{
					// Any save ends a pending spell-check send, so a later spell-check completion
					// cannot trigger a second send.
					_pendingSendAction = false;

					// A save while a send is in flight would overwrite the response being sent, so
					// it is dropped.
					if (_bSending)
					{
						TraceTopics.Interactions.note("Not saving email because it is currently in process of being sent.", _email);
						return;
					}

					if ((ValidInteraction) && (!_email.IsDisconnected))
					{
						if ((saveOptions == EmailSaveOptions.Save_Send) || (saveOptions == EmailSaveOptions.Save_Send_Close))
						{
							// VerifyAddresses may open check-names dialogs. If any token cannot be
							// resolved, nothing is saved or sent.
							if (!VerifyAddresses())
							{
								TraceTopics.Interactions.status("VerifyAddressess returned false; do not proceed with the save/send operation");
								return;
							}
						}
						TraceTopics.Interactions.note("Starting save...", _email);
					
						EmailResponse response = _email.GetResponse();
						response.Subject = _textSubject.Text;

						//CR 36564 - for Html Email, we need to perform the text swap here before saving
						if (ActiveTextControl is HtmlTextControl)
						{
							TraceTopics.Interactions.note("HTMLTextControl active - setting plain text version of Html text into response.Body");

							// The plain-text version is kept in Body alongside the HTML body added
							// below.
							response.Body = ActiveTextControl.Body;

							TraceTopics.Interactions.note("activeTextControl is HTMLTextControl; calling GetHtmlContent() to retrieve html string and contentId attachments");

							IList<IContentAttachment> contentIdList = new List<IContentAttachment>();
							// Returns the HTML markup and fills contentIdList with the images it
							// refers to, so they can be uploaded under matching content IDs.
							string htmlToSave = _htmlTextControl.GetHtmlwithContent(ref contentIdList);

							if (response.Bodies != null)
							{
								if (response.Bodies.Count > 0)
								{
									// Existing bodies are removed so the response carries exactly
									// one HTML body.
									response.Bodies.Clear();
								}

								TraceTopics.Interactions.note("adding new HtmlContentType email body to response.Bodies");
								response.Bodies.Add(new EmailBody(HtmlTextControl.HtmlContentType, htmlToSave));
							}

							if ((contentIdList != null) && (contentIdList.Count > 0))
							{
								TraceTopics.Interactions.note("Uploading {} content Attachments...", contentIdList.Count);
								// UploadAttachments skips content IDs already known, so saving
								// repeatedly does not re-upload the same image.
								UploadAttachments((List<IContentAttachment>)contentIdList);
							}
						}
						else
						{
							TraceTopics.Interactions.note("RTFTextControl active - setting response.Body with plain text");
							
							response.Body = ActiveTextControl.Body;
						}

						// Each response recipient list is cleared and refilled from its token box.
						// Tokens without a tag are not copied.
						GetAddresses(response.ToRecipients, _tokenTextBoxTo);
						GetAddresses(response.CcRecipients, _tokenTextBoxCc);
						GetAddresses(response.BccRecipients, _tokenTextBoxBcc);

						// When close-on-send is on, a plain send is upgraded here, so every
						// completion handler sees the close variant.
						if( saveOptions == EmailSaveOptions.Save_Send )
						{
							if( GetCloseOnSendValue() == true )
								saveOptions = EmailSaveOptions.Save_Send_Close;
						}

						switch (saveOptions)
						{
							case EmailSaveOptions.SaveOnly:
							case EmailSaveOptions.Save_Close:
								_bSending = false;
								break;
							case EmailSaveOptions.Save_Send:
							case EmailSaveOptions.Save_Send_Close:
								// Set before the asynchronous call, so autosave ticks and
								// StopWatching are blocked until SendEmailCompleted clears it.
								_bSending = true;
								break;
							default:
								string message = "Unexpected EmailSaveOptions value '" + saveOptions + "'.";
								TraceTopics.Interactions.warning(message);
								_bSending = false;
								break;
						}
						// The options travel as user state, because the completion handler decides
						// between closing, sending or doing nothing.
						_email.SetResponseAsync(response, new AsyncCompletedEventHandler(SetResponseCompleted), saveOptions);
					}
					else
					{ //interaction is dead, but user wants to save and close.  just close.
						// Only an explicit save-and-close still closes a dead interaction; other
						// options are dropped silently.
						if (saveOptions == EmailSaveOptions.Save_Close)
						{
							TraceTopics.Interactions.note("Not saving email because the interaction is dead.", _email);
							CloseForm();
						}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex);
				}
			}
		}

		/// <summary>
		/// After a failed save, sending is cleared and an error is shown. For the close variants
		/// the user may choose to close anyway. After a successful save, Save_Close closes the
		/// form, the send variants start the asynchronous send, and SaveOnly ends here.
		/// </summary>
		private void SetResponseCompleted(object sender, AsyncCompletedEventArgs e)
		{
			EmailSaveOptions saveOptions = (EmailSaveOptions)e.UserState;
			Exception error = e.Error;

			if (error != null)
			{
				TraceTopics.Interactions.exception(error, "EmailForm.SetResponseCompleted {}", _email);
				_bSending = false;
				switch (saveOptions)
				{
					case EmailSaveOptions.SaveOnly:
					case EmailSaveOptions.Save_Send:
						// Save_Send also lands here: the save failed before any send began, so the
						// save error text is used.
						LocalizedMessageBox.Show(this, EMAIL_SAVE_ERROR_MESSAGE, EMAIL_SAVE_ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					case EmailSaveOptions.Save_Close:
					case EmailSaveOptions.Save_Send_Close:
						DialogResult result = LocalizedMessageBox.Show(this, EMAIL_SAVE_ERROR_PROMPT, EMAIL_SAVE_ERROR_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Error);
						if (result == DialogResult.Yes)
						{   //close despite error.
							CloseForm();
						}
						break;
					default:
						string message = "Unexpected EmailSaveOptions value '" + saveOptions + "'.";
						TraceTopics.Interactions.warning(message);
						break;
				}
			}
			else
			{
				try
				{
					switch (saveOptions)
					{
						case EmailSaveOptions.Save_Close:
							CloseForm();
							break;
						case EmailSaveOptions.Save_Send:
						case EmailSaveOptions.Save_Send_Close:
							// send has to be async due to timer-based status polling
							_email.SendEmailAsync(new AsyncCompletedEventHandler(SendEmailCompleted), saveOptions);
							break;
						case EmailSaveOptions.SaveOnly:
							break;
						default:
							string message = "Unexpected EmailSaveOptions value '" + saveOptions + "'.";
							TraceTopics.Interactions.warning(message);
							break;
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex, "EmailForm.SetResponseCompleted {}", _email);
				}
            }
        }

        /// <summary>
        /// Clears the sending flag first, so saves and StopWatching work again whatever the
        /// outcome. On error, a plain send shows a message, while the close variant asks whether to
        /// close anyway. On success, only the close variant closes the form.
        /// </summary>
        private void SendEmailCompleted(object sender, AsyncCompletedEventArgs e)
        {
            _bSending = false;

            EmailSaveOptions saveOptions = (EmailSaveOptions)e.UserState;
            Exception error = e.Error;

            if (error != null)
            {
                TraceTopics.Interactions.exception(error, "EmailForm.SendEmailCompleted {}", _email);
                switch (saveOptions)
                {
                    case EmailSaveOptions.Save_Send:
                        LocalizedMessageBox.Show(
                            this, EMAIL_SEND_ERROR_MESSAGE, EMAIL_SEND_ERROR_TITLE,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case EmailSaveOptions.Save_Send_Close:
                        DialogResult result = LocalizedMessageBox.Show(
                            this, EMAIL_SEND_ERROR_PROMPT, EMAIL_SEND_ERROR_TITLE,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        if (result == DialogResult.Yes)
                        {   //close despite error.
                            CloseForm();
                        }
                        break;

                    default:
                        string message = "Unexpected EmailSaveOptions value '" + saveOptions + "'.";
                        TraceTopics.Interactions.warning(message);
                        break;
                }
            }
            else
            {
                TraceTopics.Interactions.note("EmailForm.SendEmailCompleted {}", _email);
                switch (saveOptions)
                {
                    case EmailSaveOptions.Save_Send_Close:
                        CloseForm();
                        break;
                    case EmailSaveOptions.Save_Send:
                        break;
                    case EmailSaveOptions.SaveOnly:
                    case EmailSaveOptions.Save_Close:
                    default:
                        string message = "Unexpected EmailSaveOptions value '" + saveOptions + "'.";
                        TraceTopics.Interactions.warning(message);
                        break;
                }
            }
        }

		/// <summary>
		/// Send is enabled when at least one To, Cc or Bcc token is either resolved (has a tag) or
		/// looks like an email address.
		/// </summary>
		private void CanSend()
		{
			_sendEmailAction.Enabled = HasValidAddresses();
		}

		/// <summary>
		/// Menu "Save response"; it neither closes nor sends.
		/// </summary>
		private void OnSaveResponse(object sender, EventArgs e)
		{
			TraceTopics.Interactions.note("EmailForm.OnSaveResponse {}", _email);
			SaveResponse(EmailSaveOptions.SaveOnly);
		}
		#endregion //end private methods

		#region private overrides
		/// <summary>
		/// Visibility is part of the registration condition, so registration is re-evaluated before
		/// the base class raises the event.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			UpdateResponseManagement();
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// PANEL_ATTACHMENT_HEIGHT is still 0 while InitializeComponent applies resources. Resize
		/// events in that window are skipped, because the baselines are not known yet.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);

			if (PANEL_ATTACHMENT_HEIGHT > 0)
			{
				UpdatePanelSizes();
			}
		}

		/// <summary>
		/// Recomputes the heights of all six header panels. Hidden panels are skipped and keep
		/// whatever height they had.
		/// </summary>
		internal void UpdatePanelSizes()
		{
			UpdatePanelSize(_panelAttachments, _listAttachments, PANEL_ATTACHMENT_HEIGHT, LIST_ATTACHMENT_HEIGHT);
			UpdatePanelSize(_panelOriginalAttachments, _listOrigAttachments, PANEL_ATTACHMENT_HEIGHT, LIST_ATTACHMENT_HEIGHT);
			UpdatePanelSize(_panelFrom, _listFrom, PANEL_ADDRESS_HEIGHT, LIST_ADDRESS_HEIGHT);
            UpdatePanelSize(_panelTo, _tokenTextBoxTo, PANEL_ADDRESS_HEIGHT, LIST_ADDRESS_HEIGHT);
            UpdatePanelSize(_panelCc, _tokenTextBoxCc, PANEL_ADDRESS_HEIGHT, LIST_ADDRESS_HEIGHT);
            UpdatePanelSize(_panelBcc, _tokenTextBoxBcc, PANEL_ADDRESS_HEIGHT, LIST_ADDRESS_HEIGHT);
		}

		/// <summary>
		/// Each item whose rectangle reaches below the list's original height, or is wider than the
		/// list, adds its own height plus 10 pixels. The total is capped at
		/// LIST_ATTACHMENT_MAXHEIGHT. For example, two overflowing 16-pixel items give 52, capped
		/// to 40, so a panel with baseline 30 becomes 70. A parent that is itself a Panel grows by
		/// the same amount.
		/// </summary>
		private void UpdatePanelSize(Panel panel, ListView listview, int panelOrigHeight, int listOrigHeight)
		{
			if (panel == null)
			{
				return;
			}

			if (!panel.Visible)
			{
				return;
			}

			int height = 0;

			for (int i = 0; i < listview.Items.Count; i++)
			{
				System.Drawing.Rectangle itemRect = listview.GetItemRect(i);
				if ((itemRect.Top + itemRect.Height > listOrigHeight) || (itemRect.Width > listview.Width))
				{
					height += (itemRect.Height + 10);
				}
			}

			if (height > LIST_ATTACHMENT_MAXHEIGHT)
			{
				height = LIST_ATTACHMENT_MAXHEIGHT;
			}

			if (height > 0)
			{
				if (panel.Parent is Panel)
				{
					SetHeight(panel.Parent, panelOrigHeight + height);
				}
				SetHeight(panel, panelOrigHeight + height);
				SetHeight(listview, listOrigHeight + height);
			}
			else
			{
				SetHeight(panel, panelOrigHeight);
				SetHeight(listview, listOrigHeight);
			}
		}

		/// <summary>
		/// The token box's display rectangle tells how tall its wrapped text is. If that exceeds
		/// the baseline, the box takes that height and the panel gets 3 pixels more. For example, a
		/// baseline of 22 and a display height of 40 give a box of 40 and a panel of 43. Otherwise
		/// both return to their baselines.
		/// </summary>
		private void UpdatePanelSize(Panel panel, AutoCompleteSquiggleRichTextBox tokenBox, int panelOrigHeight, int tokenOrigHeight)
		{
			if (panel == null)
			{
				return;
			}

			if (!panel.Visible)
			{
				return;
			}

			int height = tokenBox.DisplayRectangle.Height;

			if (height > tokenOrigHeight)
			{
				SetHeight(tokenBox, height);
				SetHeight(panel, height + 3);   // +3 because of the panels inset that is embedded into the bordence line of the panel.
			}
			else
			{
				SetHeight(tokenBox, tokenOrigHeight);
				SetHeight(panel, panelOrigHeight);
			}
		}


		/// <summary>
		/// Assigning the current height again is skipped, so unchanged controls cause no layout
		/// pass.
		/// </summary>
		private void SetHeight(Control c, int height)
		{
			if (c.Height != height)
			{
				c.Height = height;
			}
		}

		/// <summary>
		/// The first close request is cancelled and turned into a Save_Close. When that save
		/// completes, CloseForm sets _closing, and the next close request is no longer intercepted.
		/// </summary>
		protected internal override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (!_closing)
			{
				e.Cancel = true;
				SaveResponse(EmailSaveOptions.Save_Close);
			}
		}


		/// <summary>
		/// Stops watching and unregisters from response management before the controls go away.
		/// Each temporary download is deleted inside its own try, so one locked file does not stop
		/// the others from being removed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && !this.IsDisposed)
			{
				StopWatching();

				ResponseManagementForm.Instance.Unregister(this);

				//  Delete the files that were downloaded to temp but not deleted.
				foreach (string tempFile in _tempFileNames)
				{
					try
					{
						if (File.Exists(tempFile))
						{
							File.Delete(tempFile);
							TraceTopics.Interactions.note("EmailForm.Dispose email:{} deleted:{}", _email, tempFile);
						}
					}
					catch (Exception e)
					{
						TraceTopics.Interactions.exception(e, "EmailForm.Dispose {} failed to delete {}", _email, tempFile);
					}
				}


				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Open and Save need a selected item and an up connection. Remove is shown only for the
		/// response's own attachment list, and only while the email is connected; original
		/// attachments can be opened or saved but not removed.
		/// </summary>
		private void OnAttachmentMenuPopup(object sender, EventArgs e)
		{
			ContextMenu cm = sender as ContextMenu;
			if (ValidInteraction && cm != null && cm.SourceControl is ListView)
			{
				bool enabled = (((ListView)cm.SourceControl).SelectedItems.Count > 0) && (ConnManager.Up);
				foreach (MenuItem menuitem in cm.MenuItems)
				{
					menuitem.Enabled = enabled;
				}
				_menuitemRemoveAttachment.Visible = ((cm.SourceControl == _listAttachments) && (_email != null) && !_email.IsDisconnected);
			}
		}

		/// <summary>
		/// Same enabling rule for a ListView-sourced address menu, which also requires a connected
		/// email.
		/// </summary>
		private void OnAddressMenuPopup(object sender, EventArgs e)
		{
			ContextMenu cm = sender as ContextMenu;
			if (ValidInteraction && cm != null && cm.SourceControl is ListView)
			{
				bool enabled = (((ListView)cm.SourceControl).SelectedItems.Count > 0) && (ConnManager.Up) && (_email != null) && !_email.IsDisconnected;
				foreach (MenuItem menuitem in cm.MenuItems)
				{
					menuitem.Enabled = enabled;
				}
			}
		}

		/// <summary>
		/// Cancels the menu when the interaction is not live, or when anything throws. "Add" is
		/// always enabled otherwise, while "Delete" depends on the caret being over a token.
		/// </summary>
		private void _contextMenuStripAddresses_Opening(object sender, CancelEventArgs e)
		{
			try
			{
				// Because of operator precedence, the last test reads as (!IsDisconnected) ==
				// true.
				if (ValidInteraction && ConnManager.Up && (_email != null) && !_email.IsDisconnected == true)
				{
					_addAddressToolStripMenuItem.Enabled = true;
					// Enable the menu if the control is visible and enabled and there is selected text
					if (_contextMenuStripAddresses.SourceControl is AutoCompleteSquiggleRichTextBox)
					{
						AutoCompleteSquiggleRichTextBox tb = _contextMenuStripAddresses.SourceControl as AutoCompleteSquiggleRichTextBox;

						// Use the line at the cursor position to determine if text is selected.
						// If not, anything typed after completing a token name will also be
						// turned into a token.
						// Because the click down cleared the selected text, this must be the current location
						Point p = tb.GetPositionFromCharIndex(tb.SelectionStart);

						//Determine if what is selected is an existing token.  If not, then disable the delete option.
						//The delete option rebuilds the entire autocomplete field, which sets the edit event and flags the email as dirty even if nothing is deleted.
						//This ensures that the context menu is only turned on if the selection is over a token.
						string strTokenizedSelection = tb.GetSelectedTokenizedString(p);
						{
							// An empty tokenized selection means the caret is not on a token, so
							// Delete stays disabled.
							_deleteToolStripMenuItem.Enabled = string.IsNullOrEmpty(strTokenizedSelection) == false;
						}
					}
				}
				else
				{
					e.Cancel = true;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex);
				e.Cancel = true;
			}
		}
		#endregion //End private overrides

		#region Windows Form Designer generated code
		/// <summary>
		/// Creates every control, applies the localized resources from the form's resource file,
		/// and wires the handlers. Every field the constructor touches afterwards is created here,
		/// so this must run first.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailForm));
			this._panelFrom = new System.Windows.Forms.Panel();
			this._listFrom = new System.Windows.Forms.ListView();
			this._lblFrom = new System.Windows.Forms.Label();
			this._imagelistFileIcons = new System.Windows.Forms.ImageList(this.components);
			this._panelBcc = new System.Windows.Forms.Panel();
			this._tokenTextBoxBcc = new PELMEDEX.Windows.Forms.AutoCompleteSquiggleRichTextBox();
			this._contextMenuStripAddresses = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._addAddressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._btBcc = new System.Windows.Forms.Button();
			this._lblSubject = new System.Windows.Forms.Label();
			this._panelSubject = new System.Windows.Forms.Panel();
			this._textSubject = new System.Windows.Forms.TextBox();
			this._panelAttachments = new System.Windows.Forms.Panel();
			this._btAttachments = new System.Windows.Forms.Button();
			this._listAttachments = new System.Windows.Forms.ListView();
			this._contextMenuAttachments = new System.Windows.Forms.ContextMenu();
			this._menuitemOpenAttachment = new System.Windows.Forms.MenuItem();
			this._menuitemSaveAttachment = new System.Windows.Forms.MenuItem();
			this._menuitemRemoveAttachment = new System.Windows.Forms.MenuItem();
			this._panelCc = new System.Windows.Forms.Panel();
			this._tokenTextBoxCc = new PELMEDEX.Windows.Forms.AutoCompleteSquiggleRichTextBox();
			this._btCc = new System.Windows.Forms.Button();
			this._tooltip = new System.Windows.Forms.ToolTip(this.components);
			this._btDigitalSignature = new System.Windows.Forms.Button();
			this._imglstSecurityIcons = new System.Windows.Forms.ImageList(this.components);
			this._btEncryption = new System.Windows.Forms.Button();
			this._saveAttachmentDialog = new System.Windows.Forms.SaveFileDialog();
			this._folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this._openFileInsertAttachment = new System.Windows.Forms.OpenFileDialog();
			this._timerFocus = new System.Timers.Timer();
			this._panelContents = new System.Windows.Forms.Panel();
			this._rtfTextControl = new PELMEDEX.ThinClient.Interactions.RTFTextControl();
			this._htmlTextControl = new PELMEDEX.ThinClient.Interactions.HtmlTextControl();
			this._panelWait = new System.Windows.Forms.Panel();
			this._lbUploadingAttachment = new System.Windows.Forms.Label();
			this._lbDownloadAttachment = new System.Windows.Forms.Label();
			this._pbSpinner = new System.Windows.Forms.PictureBox();
			this._panelContentsPadder = new System.Windows.Forms.Panel();
			this._panelTo = new System.Windows.Forms.Panel();
			this._tokenTextBoxTo = new PELMEDEX.Windows.Forms.AutoCompleteSquiggleRichTextBox();
			this._btTo = new System.Windows.Forms.Button();
			this._panelOriginalEmail = new System.Windows.Forms.Panel();
			this._panelOriginalAttachments = new System.Windows.Forms.Panel();
			this._listOrigAttachments = new System.Windows.Forms.ListView();
			this._panelEncryption = new System.Windows.Forms.Panel();
			this._panelSigned = new System.Windows.Forms.Panel();
			this._panelOriginalEmailText = new System.Windows.Forms.Panel();
			this._lblOriginalEmail = new System.Windows.Forms.Label();
			this._panelTopPadder = new System.Windows.Forms.Panel();
			this._updateTimer = new System.Windows.Forms.Timer(this.components);
			this.fileNameAttachment = new System.Windows.Forms.ColumnHeader();
			this.fileNameOriginalAttachment = new System.Windows.Forms.ColumnHeader();
			this._panelFrom.SuspendLayout();
			this._panelBcc.SuspendLayout();
			this._contextMenuStripAddresses.SuspendLayout();
			this._panelSubject.SuspendLayout();
			this._panelAttachments.SuspendLayout();
			this._panelCc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._timerFocus)).BeginInit();
			this._panelContents.SuspendLayout();
			this._panelWait.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pbSpinner)).BeginInit();
			this._panelContentsPadder.SuspendLayout();
			this._panelTo.SuspendLayout();
			this._panelOriginalEmail.SuspendLayout();
			this._panelOriginalAttachments.SuspendLayout();
			this._panelEncryption.SuspendLayout();
			this._panelSigned.SuspendLayout();
			this._panelOriginalEmailText.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelFrom
			// 
			this._panelFrom.Controls.Add(this._listFrom);
			this._panelFrom.Controls.Add(this._lblFrom);
			resources.ApplyResources(this._panelFrom, "_panelFrom");
			this._panelFrom.Name = "_panelFrom";
			// 
			// _listFrom
			// 
			resources.ApplyResources(this._listFrom, "_listFrom");
			this._listFrom.BackColor = System.Drawing.SystemColors.Control;
			this._listFrom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._listFrom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._listFrom.Name = "_listFrom";
			this._listFrom.Scrollable = false;
			this._listFrom.UseCompatibleStateImageBehavior = false;
			this._listFrom.View = System.Windows.Forms.View.SmallIcon;
			this._listFrom.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnAddressMouseView);
			// 
			// _lblFrom
			// 
			resources.ApplyResources(this._lblFrom, "_lblFrom");
			this._lblFrom.Name = "_lblFrom";
			// 
			// _imagelistFileIcons
			// 
			this._imagelistFileIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this._imagelistFileIcons, "_imagelistFileIcons");
			this._imagelistFileIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// _panelBcc
			// 
			this._panelBcc.Controls.Add(this._tokenTextBoxBcc);
			this._panelBcc.Controls.Add(this._btBcc);
			resources.ApplyResources(this._panelBcc, "_panelBcc");
			this._panelBcc.Name = "_panelBcc";
			// 
			// _tokenTextBoxBcc
			// 
			resources.ApplyResources(this._tokenTextBoxBcc, "_tokenTextBoxBcc");
			this._tokenTextBoxBcc.AutoCompleteProvider = null;
			this._tokenTextBoxBcc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._tokenTextBoxBcc.ContextMenuStrip = this._contextMenuStripAddresses;
			this._tokenTextBoxBcc.DropDownMaxItems = 15;
			this._tokenTextBoxBcc.ForeColor = System.Drawing.SystemColors.WindowText;
			this._tokenTextBoxBcc.KeyTimerDelay = 150;
			this._tokenTextBoxBcc.LinkColor = System.Drawing.SystemColors.WindowText;
			this._tokenTextBoxBcc.MaxQueryLookupEntries = 50;
			this._tokenTextBoxBcc.Name = "_tokenTextBoxBcc";
			this._tokenTextBoxBcc.ShowLink = true;
			this._tokenTextBoxBcc.ShowSquiggle = false;
			this._tokenTextBoxBcc.SquiggleColor = System.Drawing.Color.Red;
			this._tokenTextBoxBcc.TokenizeTextbox = true;
			this._tokenTextBoxBcc.TokenSeparator = ';';
			this._tokenTextBoxBcc.SelectionChanged += new System.EventHandler(this._tokentextboxAddress_SelectionChanged);
			this._tokenTextBoxBcc.TextChanged += new System.EventHandler(this._tokentextbox_TextChanged);
			this._tokenTextBoxBcc.Leave += new System.EventHandler(this._tokentextboxAddress_Leave);
			// 
			// _contextMenuStripAddresses
			// 
			this._contextMenuStripAddresses.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._deleteToolStripMenuItem,
            this._addAddressToolStripMenuItem});
			this._contextMenuStripAddresses.Name = "_contextMenuStripAddresses";
			resources.ApplyResources(this._contextMenuStripAddresses, "_contextMenuStripAddresses");
			this._contextMenuStripAddresses.Opening += new System.ComponentModel.CancelEventHandler(this._contextMenuStripAddresses_Opening);
			// 
			// _deleteToolStripMenuItem
			// 
			this._deleteToolStripMenuItem.Name = "_deleteToolStripMenuItem";
			resources.ApplyResources(this._deleteToolStripMenuItem, "_deleteToolStripMenuItem");
			this._deleteToolStripMenuItem.Click += new System.EventHandler(this.OnDeleteAddress);
			// 
			// _addAddressToolStripMenuItem
			// 
			this._addAddressToolStripMenuItem.Name = "_addAddressToolStripMenuItem";
			resources.ApplyResources(this._addAddressToolStripMenuItem, "_addAddressToolStripMenuItem");
			this._addAddressToolStripMenuItem.Click += new System.EventHandler(this.OnAddAddress);
			// 
			// _btBcc
			// 
			resources.ApplyResources(this._btBcc, "_btBcc");
			this._btBcc.Name = "_btBcc";
			this._btBcc.Click += new System.EventHandler(this.OnBccButton);
			// 
			// _lblSubject
			// 
			resources.ApplyResources(this._lblSubject, "_lblSubject");
			this._lblSubject.Name = "_lblSubject";
			// 
			// _panelSubject
			// 
			this._panelSubject.Controls.Add(this._textSubject);
			this._panelSubject.Controls.Add(this._lblSubject);
			resources.ApplyResources(this._panelSubject, "_panelSubject");
			this._panelSubject.Name = "_panelSubject";
			// 
			// _textSubject
			// 
			resources.ApplyResources(this._textSubject, "_textSubject");
			this._textSubject.Name = "_textSubject";
			// 
			// _panelAttachments
			// 
			this._panelAttachments.Controls.Add(this._btAttachments);
			this._panelAttachments.Controls.Add(this._listAttachments);
			resources.ApplyResources(this._panelAttachments, "_panelAttachments");
			this._panelAttachments.Name = "_panelAttachments";
			// 
			// _btAttachments
			// 
			resources.ApplyResources(this._btAttachments, "_btAttachments");
			this._btAttachments.Name = "_btAttachments";
			this._btAttachments.Click += new System.EventHandler(this.OnInsertAttachment);
			// 
			// _listAttachments
			// 
			resources.ApplyResources(this._listAttachments, "_listAttachments");
			this._listAttachments.AllowDrop = true;
			this._listAttachments.BackColor = System.Drawing.SystemColors.Window;
			this._listAttachments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.fileNameAttachment});
			this._listAttachments.ContextMenu = this._contextMenuAttachments;
			this._listAttachments.ForeColor = System.Drawing.SystemColors.WindowText;
			this._listAttachments.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this._listAttachments.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("_listAttachments.Items")))});
			this._listAttachments.MultiSelect = false;
			this._listAttachments.Name = "_listAttachments";
			this._listAttachments.SmallImageList = this._imagelistFileIcons;
			this._listAttachments.UseCompatibleStateImageBehavior = false;
			this._listAttachments.View = System.Windows.Forms.View.Details;
			this._listAttachments.DoubleClick += new System.EventHandler(this.OnOpenAttachment);
			this._listAttachments.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
			this._listAttachments.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnAttachmentKeyDown);
			this._listAttachments.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
			// 
			// _contextMenuAttachments
			// 
			this._contextMenuAttachments.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this._menuitemOpenAttachment,
            this._menuitemSaveAttachment,
            this._menuitemRemoveAttachment});
			this._contextMenuAttachments.Popup += new System.EventHandler(this.OnAttachmentMenuPopup);
			// 
			// _menuitemOpenAttachment
			// 
			this._menuitemOpenAttachment.DefaultItem = true;
			this._menuitemOpenAttachment.Index = 0;
			resources.ApplyResources(this._menuitemOpenAttachment, "_menuitemOpenAttachment");
			this._menuitemOpenAttachment.Click += new System.EventHandler(this.OnOpenAttachment);
			// 
			// _menuitemSaveAttachment
			// 
			this._menuitemSaveAttachment.Index = 1;
			resources.ApplyResources(this._menuitemSaveAttachment, "_menuitemSaveAttachment");
			this._menuitemSaveAttachment.Click += new System.EventHandler(this.OnSaveAttachment);
			// 
			// _menuitemRemoveAttachment
			// 
			this._menuitemRemoveAttachment.Index = 2;
			resources.ApplyResources(this._menuitemRemoveAttachment, "_menuitemRemoveAttachment");
			this._menuitemRemoveAttachment.Click += new System.EventHandler(this.OnRemoveAttachment);
			// 
			// _panelCc
			// 
			this._panelCc.Controls.Add(this._tokenTextBoxCc);
			this._panelCc.Controls.Add(this._btCc);
			resources.ApplyResources(this._panelCc, "_panelCc");
			this._panelCc.Name = "_panelCc";
			// 
			// _tokenTextBoxCc
			// 
			resources.ApplyResources(this._tokenTextBoxCc, "_tokenTextBoxCc");
			this._tokenTextBoxCc.AutoCompleteProvider = null;
			this._tokenTextBoxCc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._tokenTextBoxCc.ContextMenuStrip = this._contextMenuStripAddresses;
			this._tokenTextBoxCc.DropDownMaxItems = 15;
			this._tokenTextBoxCc.ForeColor = System.Drawing.SystemColors.WindowText;
			this._tokenTextBoxCc.KeyTimerDelay = 150;
			this._tokenTextBoxCc.LinkColor = System.Drawing.SystemColors.WindowText;
			this._tokenTextBoxCc.MaxQueryLookupEntries = 50;
			this._tokenTextBoxCc.Name = "_tokenTextBoxCc";
			this._tokenTextBoxCc.ShowLink = true;
			this._tokenTextBoxCc.ShowSquiggle = false;
			this._tokenTextBoxCc.SquiggleColor = System.Drawing.Color.Red;
			this._tokenTextBoxCc.TokenizeTextbox = true;
			this._tokenTextBoxCc.TokenSeparator = ';';
			this._tokenTextBoxCc.SelectionChanged += new System.EventHandler(this._tokentextboxAddress_SelectionChanged);
			this._tokenTextBoxCc.TextChanged += new System.EventHandler(this._tokentextbox_TextChanged);
			this._tokenTextBoxCc.Leave += new System.EventHandler(this._tokentextboxAddress_Leave);
			// 
			// _btCc
			// 
			resources.ApplyResources(this._btCc, "_btCc");
			this._btCc.Name = "_btCc";
			this._btCc.Click += new System.EventHandler(this.OnCcButton);
			// 
			// _tooltip
			// 
			this._tooltip.AutomaticDelay = 750;
			// 
			// _btDigitalSignature
			// 
			this._btDigitalSignature.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this._btDigitalSignature, "_btDigitalSignature");
			this._btDigitalSignature.ImageList = this._imglstSecurityIcons;
			this._btDigitalSignature.Name = "_btDigitalSignature";
			this._tooltip.SetToolTip(this._btDigitalSignature, resources.GetString("_btDigitalSignature.ToolTip"));
			this._btDigitalSignature.UseVisualStyleBackColor = false;
			this._btDigitalSignature.Click += new System.EventHandler(this._btDigitalSignature_Click);
			// 
			// _imglstSecurityIcons
			// 
			this._imglstSecurityIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imglstSecurityIcons.ImageStream")));
			this._imglstSecurityIcons.TransparentColor = System.Drawing.Color.Lime;
			this._imglstSecurityIcons.Images.SetKeyName(0, "signature_ok.bmp");
			this._imglstSecurityIcons.Images.SetKeyName(1, "signature_problems.bmp");
			this._imglstSecurityIcons.Images.SetKeyName(2, "encryption_ok.bmp");
			this._imglstSecurityIcons.Images.SetKeyName(3, "encryption_problem.bmp");
			// 
			// _btEncryption
			// 
			this._btEncryption.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this._btEncryption, "_btEncryption");
			this._btEncryption.ImageList = this._imglstSecurityIcons;
			this._btEncryption.Name = "_btEncryption";
			this._tooltip.SetToolTip(this._btEncryption, resources.GetString("_btEncryption.ToolTip"));
			this._btEncryption.UseVisualStyleBackColor = false;
			this._btEncryption.Click += new System.EventHandler(this._btEncryption_Click);
			// 
			// _saveAttachmentDialog
			// 
			resources.ApplyResources(this._saveAttachmentDialog, "_saveAttachmentDialog");
			// 
			// _folderBrowser
			// 
			resources.ApplyResources(this._folderBrowser, "_folderBrowser");
			// 
			// _openFileInsertAttachment
			// 
			resources.ApplyResources(this._openFileInsertAttachment, "_openFileInsertAttachment");
			this._openFileInsertAttachment.Multiselect = true;
			// 
			// _timerFocus
			// 
			this._timerFocus.AutoReset = false;
			this._timerFocus.Interval = 500;
			this._timerFocus.SynchronizingObject = this;
			this._timerFocus.Elapsed += new System.Timers.ElapsedEventHandler(this.OnFocusTimerElapsed);
			// 
			// _panelContents
			// 
			resources.ApplyResources(this._panelContents, "_panelContents");
			this._panelContents.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._panelContents.Controls.Add(this._rtfTextControl);
			this._panelContents.Controls.Add(this._htmlTextControl);
			this._panelContents.Controls.Add(this._panelWait);
			this._panelContents.Name = "_panelContents";
			// 
			// _rtfTextControl
			// 
			this._rtfTextControl.AllowDrop = true;
			this._rtfTextControl.Body = "  ";
			resources.ApplyResources(this._rtfTextControl, "_rtfTextControl");
			this._rtfTextControl.Name = "_rtfTextControl";
			// 
			// _htmlTextControl
			// 
			this._htmlTextControl.AllowDrop = true;
			this._htmlTextControl.Body = null;
			resources.ApplyResources(this._htmlTextControl, "_htmlTextControl");
			this._htmlTextControl.EmailInteraction = null;
			this._htmlTextControl.Name = "_htmlTextControl";
			// 
			// _panelWait
			// 
			resources.ApplyResources(this._panelWait, "_panelWait");
			this._panelWait.BackColor = System.Drawing.SystemColors.Info;
			this._panelWait.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._panelWait.Controls.Add(this._lbUploadingAttachment);
			this._panelWait.Controls.Add(this._lbDownloadAttachment);
			this._panelWait.Controls.Add(this._pbSpinner);
			this._panelWait.ForeColor = System.Drawing.SystemColors.InfoText;
			this._panelWait.Name = "_panelWait";
			// 
			// _lbUploadingAttachment
			// 
			resources.ApplyResources(this._lbUploadingAttachment, "_lbUploadingAttachment");
			this._lbUploadingAttachment.Name = "_lbUploadingAttachment";
			// 
			// _lbDownloadAttachment
			// 
			resources.ApplyResources(this._lbDownloadAttachment, "_lbDownloadAttachment");
			this._lbDownloadAttachment.Name = "_lbDownloadAttachment";
			// 
			// _pbSpinner
			// 
			resources.ApplyResources(this._pbSpinner, "_pbSpinner");
			this._pbSpinner.Name = "_pbSpinner";
			this._pbSpinner.TabStop = false;
			// 
			// _panelContentsPadder
			// 
			this._panelContentsPadder.Controls.Add(this._panelContents);
			resources.ApplyResources(this._panelContentsPadder, "_panelContentsPadder");
			this._panelContentsPadder.Name = "_panelContentsPadder";
			// 
			// _panelTo
			// 
			this._panelTo.Controls.Add(this._tokenTextBoxTo);
			this._panelTo.Controls.Add(this._btTo);
			resources.ApplyResources(this._panelTo, "_panelTo");
			this._panelTo.Name = "_panelTo";
			// 
			// _tokenTextBoxTo
			// 
			resources.ApplyResources(this._tokenTextBoxTo, "_tokenTextBoxTo");
			this._tokenTextBoxTo.AutoCompleteProvider = null;
			this._tokenTextBoxTo.AutoWordSelection = true;
			this._tokenTextBoxTo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._tokenTextBoxTo.ContextMenuStrip = this._contextMenuStripAddresses;
			this._tokenTextBoxTo.DropDownMaxItems = 15;
			this._tokenTextBoxTo.ForeColor = System.Drawing.SystemColors.WindowText;
			this._tokenTextBoxTo.KeyTimerDelay = 150;
			this._tokenTextBoxTo.LinkColor = System.Drawing.SystemColors.WindowText;
			this._tokenTextBoxTo.MaxQueryLookupEntries = 50;
			this._tokenTextBoxTo.Name = "_tokenTextBoxTo";
			this._tokenTextBoxTo.ShowLink = true;
			this._tokenTextBoxTo.ShowSelectionMargin = true;
			this._tokenTextBoxTo.ShowSquiggle = false;
			this._tokenTextBoxTo.SquiggleColor = System.Drawing.Color.Red;
			this._tokenTextBoxTo.TokenizeTextbox = true;
			this._tokenTextBoxTo.TokenSeparator = ';';
			this._tokenTextBoxTo.SelectionChanged += new System.EventHandler(this._tokentextboxAddress_SelectionChanged);
			this._tokenTextBoxTo.TextChanged += new System.EventHandler(this._tokentextbox_TextChanged);
			this._tokenTextBoxTo.Leave += new System.EventHandler(this._tokentextboxAddress_Leave);
			// 
			// _btTo
			// 
			resources.ApplyResources(this._btTo, "_btTo");
			this._btTo.Name = "_btTo";
			this._btTo.Click += new System.EventHandler(this.OnToButton);
			// 
			// _panelOriginalEmail
			// 
			this._panelOriginalEmail.Controls.Add(this._panelOriginalAttachments);
			this._panelOriginalEmail.Controls.Add(this._panelEncryption);
			this._panelOriginalEmail.Controls.Add(this._panelSigned);
			this._panelOriginalEmail.Controls.Add(this._panelOriginalEmailText);
			resources.ApplyResources(this._panelOriginalEmail, "_panelOriginalEmail");
			this._panelOriginalEmail.Name = "_panelOriginalEmail";
			// 
			// _panelOriginalAttachments
			// 
			this._panelOriginalAttachments.Controls.Add(this._listOrigAttachments);
			resources.ApplyResources(this._panelOriginalAttachments, "_panelOriginalAttachments");
			this._panelOriginalAttachments.Name = "_panelOriginalAttachments";
			// 
			// _listOrigAttachments
			// 
			resources.ApplyResources(this._listOrigAttachments, "_listOrigAttachments");
			this._listOrigAttachments.BackColor = System.Drawing.SystemColors.Control;
			this._listOrigAttachments.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._listOrigAttachments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.fileNameOriginalAttachment});
			this._listOrigAttachments.ContextMenu = this._contextMenuAttachments;
			this._listOrigAttachments.ForeColor = System.Drawing.SystemColors.ControlText;
			this._listOrigAttachments.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this._listOrigAttachments.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("_listOrigAttachments.Items")))});
			this._listOrigAttachments.MultiSelect = false;
			this._listOrigAttachments.Name = "_listOrigAttachments";
			this._listOrigAttachments.SmallImageList = this._imagelistFileIcons;
			this._listOrigAttachments.UseCompatibleStateImageBehavior = false;
			this._listOrigAttachments.View = System.Windows.Forms.View.Details;
			this._listOrigAttachments.DoubleClick += new System.EventHandler(this.OnOpenAttachment);
			// 
			// _panelEncryption
			// 
			this._panelEncryption.Controls.Add(this._btEncryption);
			resources.ApplyResources(this._panelEncryption, "_panelEncryption");
			this._panelEncryption.Name = "_panelEncryption";
			// 
			// _panelSigned
			// 
			this._panelSigned.Controls.Add(this._btDigitalSignature);
			resources.ApplyResources(this._panelSigned, "_panelSigned");
			this._panelSigned.Name = "_panelSigned";
			// 
			// _panelOriginalEmailText
			// 
			this._panelOriginalEmailText.Controls.Add(this._lblOriginalEmail);
			resources.ApplyResources(this._panelOriginalEmailText, "_panelOriginalEmailText");
			this._panelOriginalEmailText.Name = "_panelOriginalEmailText";
			// 
			// _lblOriginalEmail
			// 
			resources.ApplyResources(this._lblOriginalEmail, "_lblOriginalEmail");
			this._lblOriginalEmail.Name = "_lblOriginalEmail";
			// 
			// _panelTopPadder
			// 
			resources.ApplyResources(this._panelTopPadder, "_panelTopPadder");
			this._panelTopPadder.Name = "_panelTopPadder";
			// 
			// _updateTimer
			// 
			this._updateTimer.Interval = 5000;
			this._updateTimer.Tick += new System.EventHandler(this.OnUpdateTimerTick);
			// 
			// EmailForm
			// 
			this.Controls.Add(this._panelContentsPadder);
			this.Controls.Add(this._panelAttachments);
			this.Controls.Add(this._panelSubject);
			this.Controls.Add(this._panelFrom);
			this.Controls.Add(this._panelBcc);
			this.Controls.Add(this._panelCc);
			this.Controls.Add(this._panelTo);
			this.Controls.Add(this._panelOriginalEmail);
			this.Controls.Add(this._panelTopPadder);
			this.DoubleBuffered = true;
			resources.ApplyResources(this, "$this");
			this.Name = "EmailForm";
			this._panelFrom.ResumeLayout(false);
			this._panelFrom.PerformLayout();
			this._panelBcc.ResumeLayout(false);
			this._contextMenuStripAddresses.ResumeLayout(false);
			this._panelSubject.ResumeLayout(false);
			this._panelSubject.PerformLayout();
			this._panelAttachments.ResumeLayout(false);
			this._panelCc.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._timerFocus)).EndInit();
			this._panelContents.ResumeLayout(false);
			this._panelWait.ResumeLayout(false);
			this._panelWait.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._pbSpinner)).EndInit();
			this._panelContentsPadder.ResumeLayout(false);
			this._panelTo.ResumeLayout(false);
			this._panelOriginalEmail.ResumeLayout(false);
			this._panelOriginalAttachments.ResumeLayout(false);
			this._panelEncryption.ResumeLayout(false);
			this._panelSigned.ResumeLayout(false);
			this._panelOriginalEmailText.ResumeLayout(false);
			this._panelOriginalEmailText.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion //End Windows Form Designer generated code

		#region red overloads
		/// <summary>
		/// Adds the response-management tab, and the eFAQ tab when one was built, to the host form
		/// before remembering it. A null host skips the tabs but is still stored.
		/// </summary>
		internal override void SetOwner(InteractionForm form)
		{
			if (form != null)
			{
				form.AddTabPage(_responseManagementTab);
				if (_eFAQTab != null)
				{
					form.AddTabPage(_eFAQTab);
				}
			}

			_interactionForm = form;
			base.SetOwner (form);
		}

		public override eIntcType InteractionIcon
		{
			get { return eIntcType.eEmail; }
		}

		public override string StorageSuffix
		{
			get { return "EmailForm"; }
		}

		public override string Type
		{
			get { return EMAIL; }
		}

		/// <summary>
		/// Stops watching before _closing is set, so the OnClosing that the base close raises lets
		/// the close through without another save.
		/// </summary>
		protected internal override void CloseForm()
		{
			StopWatching();
			_closing = true;
			base.CloseForm();
		}

		/// <summary>
		/// If the email has disconnected and close-on-send is on, the form closes itself. Otherwise
		/// the form and its insert and save actions follow the connection and email state. "Save
		/// attachments" needs only a connection and an email, and this overrides the earlier
		/// per-response setting.
		/// </summary>
		public override void UpdateForm(EventArgs args)
		{
			if(this.IsDisposed || !ValidInteraction)
			{
				return;
			}

			if( ( _email.IsDisconnected == true ) && ( GetCloseOnSendValue() == true ) )
			{
				CloseForm();
				return;
			}

			if (ConnManager.Up && _email != null && !_email.IsDisconnected)
			{
				this.Enabled = true;
				_actionInsertAttachment.Enabled = true;
				_actionSaveResponse.Enabled = true;
			}
			else
			{
				this.Enabled = false;
				_actionInsertAttachment.Enabled = false;
				_actionSaveResponse.Enabled = false;
			}

			_actionSaveAttachments.Enabled = ((ConnManager.Up) && (_email != null));
		}
		/// <summary>
		/// Called once watching is confirmed. Response management is re-evaluated, the autosave
		/// timer is started or stopped from the monitor count, and only then are edit events
		/// hooked, so the initial fill is not counted as an edit.
		/// </summary>
		public override void InteractionStartWatchingCompleted()
		{
			UpdateResponseManagement();
			ResetUpdateTimer();
			AttachTimerEvents();
		}

		/// <summary>
		/// Applies the same auto-close rule as UpdateForm, then disables every editing control in
		/// one chained assignment before the base class disables the rest.
		/// </summary>
		public override void DisableForm(EventArgs args)
		{
			if(this.IsDisposed || !ValidInteraction)
			{
				return;
			}

			if ((_email.IsDisconnected == true) && (GetCloseOnSendValue() == true))
			{
				CloseForm();
				return;
			}

			_actionInsertAttachment.Enabled =
			_actionSaveResponse.Enabled         =
			_btAttachments.Enabled              =
			_btBcc.Enabled                      =
			_btTo.Enabled                       =
			_btCc.Enabled						=
			_listAttachments.Enabled			=
			_listFrom.Enabled                   =
			_listOrigAttachments.Enabled        =
			_tokenTextBoxTo.Enabled             =
			_tokenTextBoxCc.Enabled             =
			_tokenTextBoxBcc.Enabled            =
			_rtfTextControl.Enabled             =
			_htmlTextControl.Enabled            = false;

			base.DisableForm (args);
		}

		public override HelpIds HelpID
		{
			get { return HelpIds.EmailForm; }
		}

		public override string HelpMenuLabel
		{
			get { return HELP_LABEL; }
		}
		#endregion //End red overloads

		/// <summary>
		/// The list is cleared first, then refilled from item tags that are EmailAddress; other
		/// items are skipped.
		/// </summary>
		private void GetAddresses(Collection<EmailAddress> addresses, ListView listview)
		{
			addresses.Clear();

			foreach (ListViewItem item in listview.Items)
			{
				//item.Tag will always be an email address here, see AddAddress
				if (item.Tag is EmailAddress)
				{
					addresses.Add(item.Tag as EmailAddress);
				}
			}
		}

        /// <summary>
        /// Tagged tokens are copied, with MRU entries converted to EmailAddress. Untagged tokens
        /// (typed but never resolved) are left out, which is why VerifyAddresses tags them before a
        /// send.
        /// </summary>
        private void GetAddresses(Collection<EmailAddress> addresses, AutoCompleteSquiggleRichTextBox tokenTextBox)
        {
            addresses.Clear();

            if (tokenTextBox.TokenItems.Count > 0)
            {
                foreach (TokenItem ti in tokenTextBox.TokenItems)
                {
                    if (ti.Tag != null)
                    {
                        if (ti.Tag is EmailAddress)
                        {
                            EmailAddress tag = ti.Tag as EmailAddress;

                            if (tag != null)
                            {
                                addresses.Add(tag);
                            }
                        }
                        else if (ti.Tag is EmailAddressMru)
                        {
                            EmailAddressMru tag = ti.Tag as EmailAddressMru;

                            if (tag != null)
                            {
                                addresses.Add(new EmailAddress(tag.EmailAddress, tag.DisplayName));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The sender goes into the From list only when it differs from the cached one. Each
        /// recipient field is rewritten only when its collection differs, because rewriting a token
        /// box would fire edit events and mark the email dirty.
        /// </summary>
        private void UpdateAddresses(EmailResponse response)
        {
            if (_senderCache == null || !_senderCache.Equals(response.Sender))
            {
                _senderCache = response.Sender;
                AddAddress(response.Sender, _listFrom);
            }

            if (!CollectionEquals(_toRecipientsCache, response.ToRecipients))
            {
                _toRecipientsCache = response.ToRecipients;
                AddAddresses(response.ToRecipients, _tokenTextBoxTo);
            }

            if (!CollectionEquals(_ccRecipientsCache, response.CcRecipients))
            {
                _ccRecipientsCache = response.CcRecipients;
                AddAddresses(response.CcRecipients, _tokenTextBoxCc);
            }

            if (!CollectionEquals(_bccRecipientsCache, response.BccRecipients))
            {
                _bccRecipientsCache = response.BccRecipients;
                AddAddresses(response.BccRecipients, _tokenTextBoxBcc);
            }
        }

		/// <summary>
		/// Two nulls are equal, one null is not, and otherwise the counts must match and every item
		/// of the second must be found in the first. Order is ignored, and membership is checked
		/// only one way: {a, a, b} and {a, b, b} compare equal.
		/// </summary>
		private bool CollectionEquals(ICollection<EmailAddress> first, ICollection<EmailAddress> second)
		{
			if (first == null || second == null)
			{
				return first == second;
			}

			if (first.Count != second.Count)
			{
				return false;
			}

			foreach (EmailAddress address in second)
			{
				if (!first.Contains(address))
				{
					return false;
				}
			}

			return true;
		}

        /// <summary>
        /// Adds addresses as tokens. The To panel is always made visible; Cc and Bcc panels appear
        /// only when the field will hold something. Addresses without a display name are skipped.
        /// Existing tokens with the same name and address (ignoring case) are not added twice, but
        /// every named address is still recorded in the MRU list.
        /// </summary>
        internal void AddAddresses(Collection<EmailAddress> addresses, AutoCompleteSquiggleRichTextBox tokenTextBox)
        {
            using (ScopeTrace trace = TraceTopics.Interactions.scope())
            {
                try
                {
                    if (tokenTextBox == null)
                    {
                        TraceTopics.Interactions.status("tokenTextBox param null; cannot add addresses");
                        return;
                    }

                    if (addresses == null)
                    {
                        TraceTopics.Interactions.status("addresses param null; no addresses to add");
                        return;
                    }

                    TraceTopics.Interactions.status("Adding {} addresses to tokenTextBox={}", addresses.Count, tokenTextBox.Name);

                    // Make sure it's visible
                    Panel parent = tokenTextBox.Parent as Panel;
                    if (parent != null)
                    {
                        if (tokenTextBox.Name == _tokenTextBoxTo.Name)
                        {
                            parent.Visible = true;
                        }
                        else
                        {
                            if ((addresses.Count + tokenTextBox.TokenItems.Count) > 0)
                            {
                                parent.Visible = true;
                            }
                        }
                    }

                    if (addresses.Count > 0)
                    {
                        bool addedItem = false;

                        tokenTextBox.SuspendLayout();

                        foreach (EmailAddress address in addresses)
                        {
                            // displayname = token text = the item that shows up first in the box.
                            string displayName = address.DisplayName;

                            // An address without a display name gets neither a token nor an MRU
                            // entry.
                            if (!string.IsNullOrEmpty(displayName))
                            {
                                //see if the name is already part of our field. if so, don't add it twice.
                                TokenItem existingItem = null;
                                if (tokenTextBox.TokenItems != null &&
                                    tokenTextBox.TokenItems.Count > 0)
                                {
                                    TokenItem temp = null;
                                    
                                    //intermediate expression needed because the compiler wouldn't figure out which Find to use
                                    List<TokenItem> list = tokenTextBox.TokenItems;

                                    // A token matches when both its display name and its address
                                    // equal the incoming address's, ignoring case, whether the tag
                                    // is an EmailAddress or an MRU entry.
                                    existingItem = list.Find(
                                                                delegate(TokenItem token)
                                                                    {
                                                                        temp = token as TokenItem;

                                                                        string tempName = string.Empty;
                                                                        string tempAddress = string.Empty;

                                                                        if (temp.Tag is EmailAddress)
                                                                        {
                                                                            var tag = (temp.Tag as EmailAddress);
                                                                            tempName = tag.DisplayName;
                                                                            tempAddress = tag.Address;

                                                                        }
                                                                        else if (temp.Tag is EmailAddressMru)
                                                                        {
                                                                            var tag = (temp.Tag as EmailAddressMru);
                                                                            tempName = tag.DisplayName;
                                                                            tempAddress = tag.EmailAddress;
                                                                        }
                                                                        else
                                                                        {
                                                                            // Untagged tokens and other tag types never count as
                                                                            // duplicates.
                                                                            return false;
                                                                        }

                                                                        return string.Equals(tempName, address.DisplayName, StringComparison.CurrentCultureIgnoreCase) &&
                                                                            string.Equals(tempAddress, address.Address, StringComparison.CurrentCultureIgnoreCase);
                                                                    });
                                }

                                if (existingItem == null)
                                {
                                    TraceTopics.Interactions.note("adding {} <{}> to TokenItems", address.DisplayName, address.Address);
                                    tokenTextBox.TokenItems.Add(new TokenItem(address.DisplayName, address));
                                    addedItem = true;
                                }
                                else
                                {
                                    TraceTopics.Interactions.note("found a match for {} <{}> in the tokenTextBox", address.DisplayName, address.Address);
                                }

                                TraceTopics.Interactions.note("calling AddMru for {} <{}>", address.DisplayName, address.Address);
                                EmailMruManager.AddMru(address);


                            }
                        }

                        if (addedItem)
                        {
                            // The box text is rebuilt only when a token was actually added, so a
                            // pass with nothing new does not fire text-change events.
                            tokenTextBox.SetTokenText(tokenTextBox.TokenItems, false);
                        }

                        tokenTextBox.ResumeLayout();
                    }
                    else
                    {
                        TraceTopics.Interactions.scope("addresses.Count=0; nothing to add");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ThinClient.exception(ex);
                }
            }
        }

        /// <summary>
        /// Addresses already in the list (by Equals) get the newer object as their tag; new ones
        /// are added as "Name;". The view is switched to List and back to SmallIcon, and the colors
        /// saved beforehand are restored.
        /// </summary>
        internal void AddAddresses(Collection<EmailAddress> addresses, ListView listview)
		{
			//Make sure it's visible
			Panel parent = listview.Parent as Panel;
			if (parent != null)
			{
				if ((addresses.Count + listview.Items.Count) > 0)
				{
					parent.Visible = true;
				}
			}

			listview.SuspendLayout();
			Color foreColor = listview.ForeColor;
			Color backColor = listview.BackColor;
			listview.View = View.List;

            foreach (EmailAddress address in addresses)
            {
                bool found = false;
                foreach (ListViewItem item in listview.Items)
                {
                    if (address.Equals(item.Tag))
                    {
                        item.Tag = address;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    ListViewItem nextItem = new ListViewItem(address.DisplayName + ";");
                    nextItem.Tag = address;
                    listview.Items.Add(nextItem);
                }
            }

			listview.ForeColor = foreColor;
			listview.BackColor = backColor;
			listview.View = View.SmallIcon;
			listview.ResumeLayout();
		}

        /// <summary>
        /// Wraps one address for the list overload, re-arranges the icons and refreshes the Send
        /// action's state.
        /// </summary>
        internal void AddAddress(EmailAddress address, ListView listview)
        {
            Collection<EmailAddress> addr = new Collection<EmailAddress>();
            addr.Add(address);
            AddAddresses(addr, listview);
            listview.ArrangeIcons();
            _sendEmailAction.Update();
        }

        /// <summary>
        /// Add address to token text box
        /// </summary>
        /// <param name="address"></param>
        /// <param name="addressControl"></param>
        internal void AddAddress(EmailAddress address, AutoCompleteSquiggleRichTextBox addressControl)
        {
            // Single-address form of the token overload; the Send action is refreshed afterwards.
            Collection<EmailAddress> addr = new Collection<EmailAddress>();
            addr.Add(address);
            AddAddresses(addr, addressControl);
            _sendEmailAction.Update();
        }

        /// <summary>
        /// Used after an address is resolved for an existing token. The token takes the resolved
        /// name and address, the box text is rebuilt, and Send is re-evaluated even when nothing
        /// changed.
        /// </summary>
        internal void UpdateTokenAddress(AutoCompleteSquiggleRichTextBox addressControl, TokenItem token, EmailAddress address)
        {
            if ((token != null) && (address != null))
            {
                token.Text = address.DisplayName;
                token.Tag = address;
                
                if (addressControl != null)
                {
                    addressControl.SetTokenText(addressControl.TokenItems, false);
                }
            }
            _sendEmailAction.Update();
        }

        /// <summary>
        /// True when any of the three recipient boxes has at least one token that counts as valid.
        /// CanSend uses this to enable Send.
        /// </summary>
        internal bool HasValidAddresses()
        {
            return (this.ValidTokenEmailAddresses(_tokenTextBoxTo.TokenItems) > 0) ||
                   (this.ValidTokenEmailAddresses(_tokenTextBoxCc.TokenItems) > 0) ||
                   (this.ValidTokenEmailAddresses(_tokenTextBoxBcc.TokenItems) > 0);
        }

        /// <summary>
        /// For simply checking that there are valid token addresses.
        /// </summary>
        /// <param name="tokenItems"></param>
        /// <returns></returns>
        private int ValidTokenEmailAddresses(List<TokenItem> tokenItems)
        {
            if (tokenItems == null || tokenItems.Count == 0)
            {
                return 0;
            }

            int count = 0;
            foreach (TokenItem tempToken in tokenItems)
            {
                if ((tempToken.Tag != null) || (StringUtilities.IsEmailAddress(tempToken.Text)))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// For check names - will allow name resolution.
        /// </summary>
        /// <param name="tokenControl"></param>
        /// <param name="promptCheckNames"></param>
        /// <returns></returns>
        private int ValidTokenEmailAddresses(AutoCompleteSquiggleRichTextBox tokenControl, bool promptCheckNames)
        {
            //If no token addresses were entered, then return zero.
            if (tokenControl == null || tokenControl.TokenItems.Count == 0)
            {
                // Unlike the counting overload, this one resolves tokens. An untagged token that
                // looks like an address is tagged with itself as both address and name; any other
                // untagged token goes through the check-names dialog. Returns -1 as soon as one
                // cannot be resolved, leaving tags set on earlier tokens, and otherwise returns
                // the total token count.
                return 0;
            }

            //Validate the addresses.
            bool checkedNames = false;
            foreach (TokenItem tempToken in tokenControl.TokenItems)
            {
                //Validate token items.
                if (tempToken.Tag == null)
                {
                    //Create email address
                    EmailAddress addr = null;
                    if (StringUtilities.IsEmailAddress(tempToken.Text))
                    {
                        addr = new EmailAddress(tempToken.Text, tempToken.Text);
                    }
                    else
                    {
                        // Null also comes back when the user asks for the full resolver instead,
                        // so that path reports -1 as well.
                        addr = CheckName(tokenControl, tempToken);
                        if (addr == null)
                        {
                            return -1;
                        }
                    }

                    //Validation passed - update the token to have the email address in its tag.
                    tempToken.Tag = addr;
                    checkedNames = true;
                    EmailMruManager.AddMru(addr);
                }
            }

            if (checkedNames)
            {
                // The box text is rebuilt only if some token was newly tagged.
                tokenControl.SetTokenText(tokenControl.TokenItems, true);
                tokenControl.SelectionStart = tokenControl.TextLength;   // Move the cursor to the end since the token tag has been updated.
            }

            return tokenControl.TokenItems.Count;
        }

        /// <summary>
        /// The To, Cc and Bcc buttons each open the resolver for their own box, with no seed text.
        /// </summary>
        private void OnToButton(object sender, EventArgs e)
        {
            ShowResolver(_tokenTextBoxTo);
        }

        private void OnCcButton(object sender, EventArgs e)
        {
            ShowResolver(_tokenTextBoxCc);
        }

        private void OnBccButton(object sender, EventArgs e)
        {
            ShowResolver(_tokenTextBoxBcc);
        }

        private void ShowResolver(AutoCompleteSquiggleRichTextBox tokenBox)
        {
            EmailAddressResolverForm dialog = new EmailAddressResolverForm(this, tokenBox, string.Empty);
            dialog.ShowDialog(this);
        }

        /// <summary>
        /// The seed token goes into the dialog's Tag, and its text pre-fills the search.
        /// </summary>
        private void ShowResolver(AutoCompleteSquiggleRichTextBox tokenBox, TokenItem tokenSeed)
        {
            EmailAddressResolverForm dialog = new EmailAddressResolverForm(this, tokenBox, (tokenSeed != null) ? tokenSeed.Text : string.Empty);
            dialog.Tag = tokenSeed;
            dialog.ShowDialog(this);
        }

        /// <summary>
        /// Works only when the menu was opened from a token box.
        /// </summary>
        private void OnDeleteAddress(object sender, EventArgs e)
        {
            if (_contextMenuStripAddresses.SourceControl is AutoCompleteSquiggleRichTextBox)
            {
                DeleteSelectedAddresses((AutoCompleteSquiggleRichTextBox)_contextMenuStripAddresses.SourceControl);
            }
        }

        private void OnAddAddress(object sender, EventArgs e)
        {
            if (_contextMenuStripAddresses.SourceControl is AutoCompleteSquiggleRichTextBox)
            {
                ShowResolver((AutoCompleteSquiggleRichTextBox)_contextMenuStripAddresses.SourceControl);
            }
        }

        /// <summary>
        /// Clearing the selected text removes the selected tokens; the panels are resized because
        /// the box may have shrunk.
        /// </summary>
        private void DeleteSelectedAddresses(AutoCompleteSquiggleRichTextBox tokenBox)
        {
            tokenBox.SuspendLayout();
            tokenBox.SelectedText = string.Empty;

            UpdatePanelSizes();

            tokenBox.PerformLayout();
            _sendEmailAction.Update();
        }

		/// <summary>
		/// Shows the hovered item's address as a tooltip. The tooltip is reassigned only when the
		/// hovered address changes, and cleared when the pointer is over no address item.
		/// </summary>
		private void OnAddressMouseView(object sender, MouseEventArgs e)
		{
			ListView lv = sender as ListView;
			ListViewItem item = lv.GetItemAt(e.X, e.Y);
			if (item != null && item.Tag is EmailAddress)
			{
				EmailAddress address = item.Tag as EmailAddress;
				if (!address.Equals(_lastTooltipAddress))
				{
					_lastTooltipAddress = address;
					_tooltip.SetToolTip(lv, address.Address);
				}
			}
			else
			{
				_tooltip.SetToolTip(lv, null);
			}
		}

		/// <summary>
		/// Replaces the list's items and hides its panel when there is nothing to show. While the
		/// HTML editor is active, inline attachments are skipped because they appear in the body.
		/// Each icon found is appended to the shared image list; when none is found the item uses
		/// index -1.
		/// </summary>
		private void AddAttachments(ReadOnlyCollection<EmailAttachment> attachments, ListView listview)
		{
			//Make sure it's visible
			Panel parent = listview.Parent as Panel;
			if (parent != null)
			{
				parent.Visible = (attachments.Count > 0);
			}

			listview.SuspendLayout();
			listview.Items.Clear();
			foreach (EmailAttachment attachment in attachments)
			{
				if (!(ActiveTextControl is HtmlTextControl) || !attachment.HasInlineAttachment)
				{
					int idx = -1;
					Icon icon = IconHelpers.AssociatedFileSystemIcon(attachment.Name, IconSize.Small);
					if (icon != null)
					{
						_imagelistFileIcons.Images.Add(icon);
						idx = _imagelistFileIcons.Images.Count - 1;
					}
					ListViewItem nextItem = new ListViewItem(attachment.Name, idx);
					nextItem.Tag = attachment;
					listview.Items.Add(nextItem);
					TraceTopics.Interactions.verbose("EmailForm.AddAttachments adding attachment to list email:{} file:{}", _email, attachment.Name);
				}
			}

			// Sizes the single column to the longest file name.
			listview.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
			listview.ResumeLayout();
		}

		/// <summary>
		/// Saves the selected attachment under a name chosen in a save dialog, defaulting to the
		/// attachment's own name.
		/// </summary>
		private void OnSaveAttachment(object sender, EventArgs e)
		{
			try
			{
				EmailAttachment attachment;
				if (GetAttachment(sender, out attachment))
				{
					_saveAttachmentDialog.FileName = attachment.Name;
					DialogResult result = _saveAttachmentDialog.ShowDialog(this);
					if (result == DialogResult.OK)
					{
						SaveAttachment(attachment, _saveAttachmentDialog.FileName);
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.OnSaveAttachment {}", _email);
			}
		}

		/// <summary>
		/// Saves every original attachment into one chosen folder. Each file name is stripped of
		/// any path first, so a name containing directories cannot place a file outside that
		/// folder.
		/// </summary>
		private void OnSaveOriginalAttachments(object sender, EventArgs e)
		{
			try
			{
				DialogResult result = _folderBrowser.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					EmailResponse response = _email.GetResponse();
					foreach (EmailAttachment attachment in response.OriginalAttachments)
					{
						String filename = Path.Combine(_folderBrowser.SelectedPath, AttachmentFileName(attachment.Name));
						SaveAttachment(attachment, filename);
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.OnSaveOriginalAttachments {}", _email);
			}
		}

		/// <summary>
		/// Keeps only the text after the last directory or volume separator. For example
		/// "C:\docs\a.pdf" gives "a.pdf", while "a.pdf" is returned unchanged. Null and empty names
		/// come back as they were.
		/// </summary>
		private static string AttachmentFileName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return name;
			}
			int index = name.LastIndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar });
			return (index >= 0) ? name.Substring(index + 1) : name;
		}

		/// <summary>
		/// An existing file is deleted before the download. If it cannot be deleted (for example,
		/// it is in use), the error is shown and no download starts.
		/// </summary>
		private void SaveAttachment(EmailAttachment attachment, string filename)
		{
			try
			{
				File.Delete(filename);
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.OnSaveAttachment {} {}", _email, filename);
				ShowFileErrorDialog(filename, ex.Message);
				return;
			}
			DownloadAttachment(attachment, filename, false);
		}

		/// <summary>
		/// Downloads the attachment to a temporary path and opens it. Appending the attachment name
		/// gives the path the attachment's extension, so the shell can open it with the associated
		/// program. That path is recorded for deletion in Dispose.
		/// </summary>
		private void OnOpenAttachment(object sender, EventArgs e)
		{
			try
			{
				EmailAttachment attachment;
				if (GetAttachment(sender, out attachment))
				{
					string file = System.IO.Path.GetTempFileName();
					file = file + "." + AttachmentFileName(attachment.Name);
					_tempFileNames.Add(file);
					DownloadAttachment(attachment, file, true);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.OnOpenAttachment {}", _email);
			}
		}

		/// <summary>
		/// The wait counter goes up before the asynchronous call. The completion handler decides
		/// whether the file is then opened, and the file name travels as user state for its error
		/// message.
		/// </summary>
		private void DownloadAttachment(EmailAttachment attachment, string filename, bool open)
		{
			TraceTopics.Interactions.verbose("Downloading attachment: {} to file: {} open:{}", attachment.Name, filename, open);
			try
			{
				IncrementDownloadCount();
				if (open)
				{
					_email.DownloadAttachmentAsync(attachment, filename, new AsyncCompletedEventHandler(DownloadCompletedAndLaunch), filename);
				}
				else
				{
					_email.DownloadAttachmentAsync(attachment, filename, new AsyncCompletedEventHandler(DownloadCompletedNoLaunch), filename);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.DownloadAttachment {}", _email);
			}
		}

		/// <summary>
		/// Process.Start opens the file with its associated program. If that fails, the user sees
		/// the file name and the reason.
		/// </summary>
		private void DownloadCompletedAndLaunch(object sender, AsyncCompletedEventArgs e)
		{
			if (DownloadCompleted(e))
			{
				string filename = e.UserState as string;
				try
				{
					System.Diagnostics.Process.Start(filename);
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex, "EmailForm.DownloadCompletedAndLaunch");
					string text = string.Format(FILE_OPEN_ERROR, filename, ex.Message);
					LocalizedMessageBox.Show(text, MESSAGE_BOX_TITLE);
				}
			}
		}

		private void DownloadCompletedNoLaunch(object sender, AsyncCompletedEventArgs e)
		{
			DownloadCompleted(e);
		}

		/// <summary>
		/// Decrements the download count on both paths, so the wait panel clears even after a
		/// failure. Returns true only on success.
		/// </summary>
		private bool DownloadCompleted(AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.Interactions.exception(e.Error, "EmailForm.DownloadCompleted {}", _email);
				DecrementDownloadCount();
				ShowFileErrorDialog((string)e.UserState, e.Error.Message);
				return false;
			}
			DecrementDownloadCount();
			return true;
		}

		/// <summary>
		/// Asks the server to remove the selected attachment. The list itself is not edited here;
		/// it changes when UpdateResponse runs again.
		/// </summary>
		private void OnRemoveAttachment(object sender, EventArgs e)
		{
			try
			{
				EmailAttachment attachment;
				if (GetAttachment(sender, out attachment))
				{
					_email.RemoveAttachmentAsync(attachment, new AsyncCompletedEventHandler(RemoveAttachmentCompleted), null);
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.OnRemoveAttachment {}", _email);
			}
		}

		private void RemoveAttachmentCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.Interactions.exception(e.Error, "EmailForm.RemoveAttachmentCompleted {}", _email);
			}
			else
			{
				UpdatePanelSizes();
			}
		}

		/// <summary>
		/// Backspace or Delete with no modifier keys removes the selected attachment. KeyData
		/// includes modifiers, so Shift+Delete does not match.
		/// </summary>
		private void OnAttachmentKeyDown(Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData == System.Windows.Forms.Keys.Back || e.KeyData == System.Windows.Forms.Keys.Delete)
			{
				OnRemoveAttachment(sender, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The sender is either the list itself (double-click, keys) or a context menu item, whose
		/// menu's source control gives the list. Only the first selected item is used, and the
		/// result is false when nothing suitable is selected.
		/// </summary>
		private bool GetAttachment(object sender, out EmailAttachment attachment)
		{
			attachment = null;

			try
			{
				ListView lv;
				if (sender is ListView)
				{
					lv = sender as ListView;
				}
				else
				{
					lv = ((MenuItem)sender).GetContextMenu().SourceControl as ListView;
				}
				if (lv.SelectedItems.Count > 0)
				{
					attachment = lv.SelectedItems[0].Tag as EmailAttachment;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.GetAttachment {}", _email);
			}
			return attachment != null; 
		}

		/// <summary>
		/// The format receives the bare file name, a line break and the error text as arguments 0,
		/// 1 and 2.
		/// </summary>
		private void ShowFileErrorDialog(string filename, string error)
		{
			string name = System.IO.Path.GetFileName(filename);
			string text = string.Format(FILE_SAVE_FORMAT,name, Environment.NewLine, error);
			LocalizedMessageBox.Show(text, MESSAGE_BOX_TITLE);
		}

		//returns the attachment (if any) for the passed in contentId.
		private IContentAttachment ContentToUpload(List<List<IContentAttachment>> contentLists, string contentId)
		{
			IContentAttachment attachment = null;
			if (contentLists != null)
			{
				//contentLists is supposed to be our collection of content collections. 
				//If you're replying to an email with images that are stored remotely (on the email server)
				//then we will have to download them from the server. They are then put in the 'original attachments' collection,
				//allowing you to re-insert them into your response email.
				foreach (List<IContentAttachment> list in contentLists)
				{
					attachment = list.Find(delegate(IContentAttachment item) 
						{ return item.ContentID.ToLowerInvariant() == contentId.ToLowerInvariant(); 
					});

					if (attachment != null)
					{
						break;
					}
				}
			}

			return attachment;
		}

		/// <summary>
		/// Each content attachment is uploaded only if its content ID is absent from the uploaded,
		/// original and inline lists. It is added to _attachmentsUploaded before the upload starts,
		/// so repeated image-change events or saves do not upload it twice.
		/// </summary>
		private void UploadAttachments(List<IContentAttachment> attachments)
		{
			Guard.ArgumentNotNull(attachments, "attachments");

			foreach (IContentAttachment attachment in attachments)
			{
				string contentId = attachment.ContentID;
				List<List<IContentAttachment>> contentList = new List<List<IContentAttachment>>();
				contentList.Add(_attachmentsUploaded);
				contentList.Add(_originalattachments);
				contentList.Add(_contentAttachments);
				IContentAttachment contentAttachment = ContentToUpload(contentList, contentId);
				if (contentAttachment == null)
				{
					_attachmentsUploaded.Add(attachment);
					UploadAttachment(attachment.AttachmentPath, attachment.ContentID);
				}
			}
		}

		/// <summary>
		/// Invoke runs the counter increment on the UI thread whether the caller is on it or not,
		/// so the wait panel is updated before the asynchronous upload begins.
		/// </summary>
		private void UploadAttachment(string file)
		{
			try
			{
				this.Invoke( new MethodInvoker( IncrementUploadCount ) );
				TraceTopics.Interactions.note("Uploading attachment file={}", file);
				_email.UploadAttachmentAsync(file, new AsyncCompletedEventHandler(FileUploadCompleted), file);
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.UploadAttachment email:{} file:{}", _email, file);
			}
		}

		/// <summary>
		/// Same as the file-only overload, but the content ID is sent with the file so the HTML
		/// body can refer to it.
		/// </summary>
		private void UploadAttachment(string file, string contentId)
		{
			try
			{
				this.Invoke(new MethodInvoker(IncrementUploadCount));
				TraceTopics.Interactions.note("Uploading attachment file={}, ContentId={}", file, contentId);
				_email.UploadAttachmentAsync(file, contentId, new AsyncCompletedEventHandler(FileUploadCompleted), file);
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.UploadAttachment email:{} file:{}", _email, file);
			}
		}


		/// <summary>
		/// The count goes down whether or not the upload failed. Failures are only traced, not
		/// shown to the user.
		/// </summary>
		private void FileUploadCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.Interactions.exception(e.Error, "EmailForm.FileUploadCompleted email:{} file:{}", _email, e.UserState);
			}
			DecrementUploadCount();
		}

		/// <summary>
		/// The dialog allows several files, and each is uploaded separately.
		/// </summary>
		private void OnInsertAttachment(object sender, EventArgs e)
		{
			try
			{
				DialogResult result = _openFileInsertAttachment.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					foreach (string file in _openFileInsertAttachment.FileNames)
					{
						UploadAttachment(file);
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.OnInsertAttachment {}", _email);
			}
		}

		/// <summary>
		/// The wait panel stays visible while either label is visible. For example, with two
		/// downloads and one upload running, finishing one download keeps the download label; the
		/// panel hides only when both counts reach zero.
		/// </summary>
		private void IncrementDownloadCount()
		{
			_iFilesDownloading++;
			_panelWait.Visible = true;
			_lbDownloadAttachment.Visible = true;
		}

		private void IncrementUploadCount()
		{
			_iFilesUploading++;
			_panelWait.Visible = true;
			_lbUploadingAttachment.Visible = true;
		}

		private void DecrementDownloadCount()
		{
			_iFilesDownloading--;
			if (_iFilesDownloading <= 0)
			{
				_lbDownloadAttachment.Visible = false;
			}
			if (!_lbDownloadAttachment.Visible && !_lbUploadingAttachment.Visible)
			{
				_panelWait.Visible = false;
			}
		}

		private void DecrementUploadCount()
		{
			_iFilesUploading--;
			if (_iFilesUploading <= 0)
			{
				_lbUploadingAttachment.Visible = false;
			}
			if (!_lbDownloadAttachment.Visible && !_lbUploadingAttachment.Visible)
			{
				_panelWait.Visible = false;
			}
		}

		/// <summary>
		/// File drops are checked first. The rich text editor also accepts plain text in any of the
		/// three text formats.
		/// </summary>
		private void OnDragOver(object sender, DragEventArgs e)
		{
			VerifyValidFile(e);
            if (sender is SpellinRichTextBoxEx)
            {
                VerifyValidText(e);
            }
		}

		/// <summary>
		/// Dropped paths that no longer exist are traced and skipped; every other file is uploaded
		/// as an attachment.
		/// </summary>
		private void OnDragDrop(object sender, DragEventArgs e)
		{
			if (VerifyValidFile(e))
			{
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
				foreach (string file in files)
				{
					if (!File.Exists(file))
					{
						TraceTopics.Interactions.warning("EmailForm.OnDragDrop {} can't find file {}", _email, file);
					}
					else
					{
						TraceTopics.Interactions.note("EmailForm.OnDragDrop attaching file {} to {}", file, _email);
						UploadAttachment(file);
					}
				}
			}
		}

		/// <summary>
		/// Returns false whenever Effect is already something other than None, or the email is not
		/// live. Otherwise a file drop sets the effect to Copy and is accepted.
		/// </summary>
		private bool VerifyValidFile(DragEventArgs e)
		{
			try
			{
				if (e.Effect != DragDropEffects.None || !ConnManager.Up || _email == null || _email.IsDisconnected)
				{
					return false;
				}
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					e.Effect = DragDropEffects.Copy;
					return true;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.VerifyValidFile");
			}
			return false;
		}

        /// <summary>
        /// Does not look at the current Effect. It only requires a live email and text data in one
        /// of the three formats.
        /// </summary>
        private bool VerifyValidText(DragEventArgs e)
        {
            try
            {
                if (!ConnManager.Up || _email == null || _email.IsDisconnected)
                {
                    return false;
                }
                if (e.Data.GetDataPresent(DataFormats.UnicodeText) ||
                    e.Data.GetDataPresent(DataFormats.Text) ||
                    e.Data.GetDataPresent(DataFormats.StringFormat))
                {
                    e.Effect = DragDropEffects.Copy;
                    return true;
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "EmailForm.VerifyValidText");
            }
            return false;
        }

		/// <summary>
		/// Starts the focus timer so the editor gets focus after the form appears, and evaluates
		/// response-management registration for the first time.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			StartTimer();
			UpdateResponseManagement();
			base.OnLoad (e);
		}
		/// <summary>
		/// Stop then Start restarts the full 500 ms countdown, so repeated calls only move focus
		/// once, after the last one.
		/// </summary>
		private void StartTimer()
		{
			_timerFocus.Stop();
			_timerFocus.Start();
		}
		/// <summary>
		/// Runs on the UI thread because the timer is synchronized to this form. It still checks
		/// that the handle exists and the form is not disposed before moving focus.
		/// </summary>
		private void OnFocusTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (this.IsHandleCreated && !this.IsDisposed)
			{
				this.ActiveTextControl.SetFocus();
			}
		}
        /// <summary>
        /// Handles printing only for the HTML editor. For RTF nothing happens here; the
        /// PrintDocument property supplies _printdocument instead.
        /// </summary>
        protected internal override void OnFilePrint(object sender, System.EventArgs e)
        {
            try
            {
                if ((ActiveTextControl is HtmlTextControl))
                {
                    PrintHtmlEmail(false);
                }
            }    
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex);
            }
        }

        protected internal override void OnFilePrintPreview(object sender, EventArgs e)
        {
            try
            {
                if ((ActiveTextControl is HtmlTextControl))
                {
                    PrintHtmlEmail(true);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex);
            }
        }

        public override bool SupportsPrinting
        {
            get { return true; }
        }

        /// <summary>
        /// Null while the HTML editor is active, so only the RTF path uses the print-event
        /// mechanism.
        /// </summary>
        public override System.Drawing.Printing.PrintDocument PrintDocument
		{
			get 
            {
                if (ActiveTextControl is HtmlTextControl)
                {
                    // Html can't work with this mechanism - this mechanism is forcible to fire the GDI+ printing events.
                    // Since the HtmlControl is not RichText, we use the HtmlControl.Print mechanism instead.
                    return null;
                }

                return _printdocument; 
            }
		}

        /// <summary>
        /// Builds a table of field label to address text, with the '&amp;' mnemonic marker removed
        /// from each label, plus a header table holding the interaction ID. Both go to the HTML
        /// editor's print or preview together with the remote party's name. Empty address fields
        /// are left out.
        /// </summary>
        private void PrintHtmlEmail(bool isPreview)
        {
            try
            {
                if (this._email == null)
                {
                    TraceTopics.Interactions.error("EmailForm.PrintHtmlEmail - _email is null; aborting print action");
                    return;
                }
                Hashtable hashtable = new Hashtable();

                StringBuilder sb;
                if (_listFrom.Items.Count > 0)
                {
                    sb = new StringBuilder();
                    GetAddressesForPrinting(_listFrom, sb);
                    hashtable.Add(_lblFrom.Text.Replace("&", ""), sb.ToString().Trim());
                }

                if (_tokenTextBoxTo.TextLength > 0)
                {
                    sb = new StringBuilder();
                    GetAddressesForPrinting(_tokenTextBoxTo, sb);
                    hashtable.Add(_btTo.Text.Replace("&", ""), sb.ToString().Trim());
                }

                if (_tokenTextBoxCc.TextLength > 0)
                {
                    sb = new StringBuilder();
                    GetAddressesForPrinting(_tokenTextBoxCc, sb);
                    hashtable.Add(_btCc.Text.Replace("&", ""), sb.ToString().Trim());
                }

                if (_tokenTextBoxBcc.TextLength > 0)
                {
                    sb = new StringBuilder();
                    GetAddressesForPrinting(_tokenTextBoxBcc, sb);
                    hashtable.Add(_btBcc.Text.Replace("&", ""), sb.ToString().Trim());
                }

                Hashtable headerdata = new Hashtable();

                //CR 36694, adding additional items to the email print headers to make it more usable. 
                headerdata.Add(ID_LABEL, _email.InteractionId);

                if (isPreview)
                {
                    _htmlTextControl.PrintPreview(hashtable, headerdata, _email.RemoteName);
                }
                else
                {
                    _htmlTextControl.Print(hashtable, headerdata, _email.RemoteName);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex);
            }
        }

		/// <summary>
		/// Appends a line such as "From" + separator + "Ann; Bob; ". For example, label "&amp;From"
		/// with items "Ann;" and "Bob;" yields "From", the separator, "Ann; Bob; " and a newline.
		/// An empty or null list appends nothing.
		/// </summary>
		private static void GetAddressesForPrinting(Control label, ListView list, StringBuilder sb)
		{
			if (list == null || list.Items.Count == 0 || sb == null)
			{
				return;
			}
			if (label != null)
			{
				sb.Append(label.Text.Trim().Replace("&", ""));
				sb.Append(LABEL_SEPERATOR);
			}
			foreach (ListViewItem item in list.Items)
			{
				sb.Append(item.Text);
				sb.Append(" ");
			}
			sb.Append(System.Environment.NewLine);
		}


        /// <summary>
        /// Token-box form: label, separator, the box's trimmed text, then a newline; an empty box
        /// appends nothing.
        /// </summary>
        private static void GetAddressesForPrinting(Control label, AutoCompleteSquiggleRichTextBox tokenBox, StringBuilder sb)
        {
            if (tokenBox == null || tokenBox.TextLength == 0 || sb == null)
            {
                return;
            }

            if (label != null)
            {
                sb.Append(label.Text.Trim().Replace("&", ""));
                sb.Append(LABEL_SEPERATOR);
            }

            sb.Append(tokenBox.Text.Trim());

            sb.Append(System.Environment.NewLine);
        }

        /// <summary>
        /// Label-free form used for the HTML print table; item texts are joined by spaces with no
        /// trailing newline.
        /// </summary>
        private static void GetAddressesForPrinting(ListView list, StringBuilder sb)
		{
			if (list.Items.Count == 0)
			{
				return;
			}
			foreach (ListViewItem item in list.Items)
			{
				sb.Append(item.Text);
				sb.Append(" ");
			}
		}

        /// <summary>
        /// Label-free token-box form for the HTML print table; it appends the trimmed text only.
        /// </summary>
        private static void GetAddressesForPrinting(AutoCompleteSquiggleRichTextBox tokenBox, StringBuilder sb)
        {
            if (tokenBox == null || tokenBox.TextLength == 0 || sb == null)
            {
                return;
            }

            sb.Append(tokenBox.Text.Trim());
        }

		/// <summary>
		/// Composes the entire RTF printout: the address lines, the subject line, a response
		/// heading, the body, then the interaction ID. If anything throws, the print job gets empty
		/// text rather than a partial page.
		/// </summary>
		private void OnBeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			try
			{
				TraceTopics.Interactions.note("EmailForm.OnBeginPrint {}", _email);
				StringBuilder stringBuilder = new StringBuilder();

				GetAddressesForPrinting(_lblFrom, _listFrom, stringBuilder);
				GetAddressesForPrinting(_btTo, _tokenTextBoxTo, stringBuilder);
				GetAddressesForPrinting(_btCc, _tokenTextBoxCc, stringBuilder);
				GetAddressesForPrinting(_btBcc, _tokenTextBoxBcc, stringBuilder);

				stringBuilder.Append(_lblSubject.Text.Trim().Replace("&", ""));
				stringBuilder.Append(LABEL_SEPERATOR);
				stringBuilder.Append(_textSubject.Text);
				stringBuilder.Append(System.Environment.NewLine);
				stringBuilder.Append(System.Environment.NewLine);
				stringBuilder.Append(RESPONSE_LABEL);
				stringBuilder.Append(System.Environment.NewLine);
				// Bare "\n" line breaks in the editor text are turned into Environment.NewLine so
				// the print layout breaks lines as on screen.
				stringBuilder.Append(_activeTextControl.TextControl.Text.TrimEnd().Replace("\n", System.Environment.NewLine));
				stringBuilder.Append(System.Environment.NewLine);
				stringBuilder.Append(System.Environment.NewLine);
				stringBuilder.Append(System.Environment.NewLine);
                stringBuilder.AppendFormat(ID_FORMAT, _email.InteractionId);
				_printdocument.Text = stringBuilder.ToString();
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailForm.OnBeginPrint");
				_printdocument.Text = string.Empty;
			}
		}


		/// <summary>
		/// Converts the button's current icon (ok or problem) into an Icon so the details dialog
		/// shows the same state.
		/// </summary>
		private void _btDigitalSignature_Click(object sender, EventArgs e)
		{
			try
			{
				Bitmap bitm = new Bitmap(_btDigitalSignature.Image);
				Icon icon = Icon.FromHandle(bitm.GetHicon());
				EmailDigitalSignatureForm.ShowCommonForm(_email, icon);
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "An exception occurred in EmailForm._btDigitalSignature_Click");
			}
		}

		/// <summary>
		/// Same as the signature button, for the encryption details dialog.
		/// </summary>
		private void _btEncryption_Click(object sender, EventArgs e)
		{
			try
			{
				Bitmap bitm = new Bitmap(_btEncryption.Image);
				Icon icon = Icon.FromHandle(bitm.GetHicon());
				EmailEncryptionInfoForm.ShowCommonForm(_email, icon);
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "An exception occurred in EmailForm._btEncryption_Click");
			}
		}
		#region IResponseItemTarget Members

        /// <summary>
        /// Text shown in the response-management window; it names the reply by its To field when an
        /// email is attached.
        /// </summary>
        public string Description
        {
            get
            {
                if (_email != null)
                {
                    return string.Format(Localization.LoadString("EMAIL_RESPONSE_MANAGEMENT_FORMAT_DESCRIPTION"), _tokenTextBoxTo.Text.Trim());
                }
                else
                {
                    return Localization.LoadString("EMAIL_RESPONSE_MANAGEMENT_GENERIC_DESCRIPTION");
                }
            }
        }

		/// <summary>
		/// Called by response management to insert a response item. An item naming an existing file
		/// is uploaded as an attachment; any other item is inserted as text. Nothing happens while
		/// the editor is disabled, which includes the time a spell check is running.
		/// </summary>
		public void InsertResponse(ResponseItem item)
		{
			using (ScopeTrace scope = TraceTopics.Interactions.scope("EmailForm.InsertResponse"))
			{
				try
				{
					if (!ConnManager.Up || _email == null || _email.IsDisconnected)
					{
						TraceTopics.Interactions.warning("InsertResponse failed because email is ConnManager is not up, or email is null, or email is disconnected");

						return;
					}

                    if ((item != null) && ActiveTextControl.Enabled)
                    {
                        if (item.ResponseItemType == ResponseItemType.File &&
                                System.IO.File.Exists(item.Value))
                        {
                            TraceTopics.Interactions.note("EmailForm.InsertResponse attaching file {} to {}", item.Value, _email);
                            UploadAttachment(item.Value);
                        }
                        else
                        {
                            TraceTopics.Interactions.note("Inserting response value={} into the active text control ({}) replacing line breaks.", item.Value, ActiveTextControl.ToString());
                            ActiveTextControl.InsertText(item.Value, true, true);
                        }
                    }
				}
                catch (Exception ex)
                {
                    TraceTopics.Interactions.exception(ex, "Exception caught in EmailForm.InsertResponse");
                }
			}
		}

		/// <summary>
		/// Short label for response management, built from the trimmed To text.
		/// </summary>
		public string ShortName
		{
			get { return string.Format(Localization.LoadString("EMAIL_RESPONSE_MANAGEMENT_SHORT_NAME"),  _tokenTextBoxTo.Text.Trim()); }
		}

		/// <summary>
		/// Icon follows the interaction state; null before an email exists.
		/// </summary>
		public Image SmallImage
		{
			get
			{
				Image image = null;
				if (_email != null)
				{
					image = GetInteractionImage(_email.State);
				}
				return image;
			}
		}

		#endregion
		/// <summary>
		/// Every edit marks the email dirty, but only edits to the active editor's body can restart
		/// a stopped autosave timer, and only while the interaction is monitored and the current
		/// interval is non-zero.
		/// </summary>
		private void OnEmailChanged(object sender, EventArgs e)
		{
			_isDirty = true;
			if (sender.Equals(this.ActiveTextControl))
			{
				if (!_updateTimer.Enabled && _email.MonitorsCombinedCount > 0 && SetUpdateInterval())
				{
					_updateTimer.Start();
				}
			}
		}


        /// <summary>
        /// Check names is offered only when a real token was clicked.
        /// </summary>
        private void _tokentextbox_TokenItemClicked(object sender, TokenItemClickEventArgs e)
        {
            // Only allow the check names against token items.  Empty token boxes cannot be checked.
            _checkNamesEmailAction.Enabled = e.Token != null; 
        }

		private void _tokentextboxAddress_SelectionChanged(object sender, EventArgs e)
		{
			this.EnableCheckNamesAction();
		}

        /// <summary>
        /// Besides updating check names, Send is re-evaluated on every address text change.
        /// </summary>
        private void _tokentextbox_TextChanged(object sender, EventArgs e)
		{
			this.EnableCheckNamesAction();
			_sendEmailAction.Update();
        }

		//Determines if the selection is in one of the three address field categories (to, cc, or bcc)
		private void EnableCheckNamesAction()
		{
			// Enabled only when the focused control is a token box whose text is not blank; any
			// exception leaves the action disabled.
			try
			{
                bool enabled = false;
                if (this.ActiveControl is AutoCompleteSquiggleRichTextBox)
                {
                    AutoCompleteSquiggleRichTextBox rtb = this.ActiveControl as AutoCompleteSquiggleRichTextBox;
                    enabled =
                        rtb.TextLength > 0 &&
                        !string.IsNullOrEmpty(rtb.Text.Trim());
                }

				_checkNamesEmailAction.Enabled = enabled;
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex);
				_checkNamesEmailAction.Enabled = false;
			}
		}

		/// <summary>
		/// Focus leaving a token box disables check names, so it cannot run against a box that is
		/// no longer active.
		/// </summary>
		private void _tokentextboxAddress_Leave(object sender, EventArgs e)
		{
			//Don't allow check names to function when focus is lost from the text control.
			_checkNamesEmailAction.Enabled = false;
		}

		#region Spell check

		/// <summary>
		/// Starts an asynchronous spell check of the active body. It returns false when no engine
		/// is available or checking cannot start, and true once checking is under way; the result
		/// events, the dialog and the completion handler carry on from there. When a send is
		/// pending, the dialog's "complete" message is suppressed.
		/// </summary>
		public bool SpellCheck(bool pendingSendAction)
		{
			try
			{
				_pendingSendAction = pendingSendAction;

				if (_SpellCheckingEngine == null)
				{
					_SpellCheckingEngine = SpellcheckEngineFactory.Create(_CurrentInstallationPath);
				}

				if (_SpellCheckingEngine.IsAvailable == false)
				{
                    TraceTopics.Interactions.status("spellChecking is not available; return false");
					return false;
				}

				if (_SpellCheck == null)
				{
					// Created once, so its result and completion handlers are attached only once.
					_SpellCheck = new SpellCheck(_SpellCheckingEngine, string.Empty);
					_SpellCheck.SpellCheckResults += new EventHandler<SpellCheck.SpellResultArgs>(spellChecking_SpellCheckResults);
					_SpellCheck.SpellCheckCompleted += new EventHandler<SpellCheck.SpellCompletedArgs>(_spellChecking_SpellCheckCompleted);
				}

				_foundMispelledWord = false;

				_SpellCheck.SpellcheckText = ActiveTextControl.Body;

				if ((_SpellCheckForm == null) || (_SpellCheckForm.IsDisposed == true))
				{
					_SpellCheckForm = new SpellCheckForm(this.ActiveTextControl.Body);
					_SpellCheckForm.HandleSpellCheckReplace += new EventHandler<SpellCheckActionArgs>(_spellCheckForm_HandleSpellCheckReplace);
					_SpellCheckForm.FormClosed += new FormClosedEventHandler(_spellCheckForm_FormClosed);
				}

				_SpellCheckForm.DisplayCompletedMessage = !_pendingSendAction;

				// The editor is locked so the text cannot change under the checker. The
				// dialog-closed and completion handlers unlock it again.
				ActiveTextControl.Enabled = false;

				if (_SpellCheck.StartChecking() == false)
				{
					TraceTopics.Interactions.always("SpellChecking.StartChecking returned false; unable to complete spell checking");

					ActiveTextControl.Enabled = true;
					return false;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex);
				return false;
			}

			return true;
		}

        /// <summary>
        /// Cancelling the dialog stops the checker. When a send was pending, a cancelled check asks
        /// whether to send anyway: "No" stops, while "Yes" or a finished check continues with
        /// Save_Send. The editor is re-enabled on every path.
        /// </summary>
        private void _spellCheckForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if ((_SpellCheck != null) && (_SpellCheckForm.DialogResult == DialogResult.Cancel))
                {
                    _SpellCheck.StopChecking();
                }

                if (_pendingSendAction)
                {
                    if ((_SpellCheckForm.DialogResult == DialogResult.Cancel) &&
                        (LocalizedMessageBox.Show(SEND_SPELLCHECK_NOTFINISHED, SPELLCHECK_TITLE,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No))
                    {
                        TraceTopics.Interactions.status("_spellCheckForm_FormClosed - spellCheck was canceled; user chose not to continue with sending the email");
                        return;
                    }
                    else
                    {
                        TraceTopics.Interactions.status("SpellCheck form has closed; pendingSendAction=true so calling SaveResponse()");

                        // The spelling check was complete which closed the window, continue with send.
                        SaveResponse(EmailSaveOptions.Save_Send);
                    }
                }
                else
                {
                    TraceTopics.Interactions.status("SpellCheck form has closed; pendingSendAction=false");
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex);
            }
            finally
            {
                this.ActiveTextControl.Enabled = true;
            }

        }

		/// <summary>
		/// Shows the dialog modelessly, owned by this form, on the first misspelling. Invoke is
		/// synchronous, so the dialog exists before the caller passes it the word.
		/// </summary>
		private void DisplaySpellCheck()
		{
			try
			{
				if (this.InvokeRequired)
				{
					this.Invoke(new MethodInvoker(DisplaySpellCheck));
				}
				else
				{
					if ((_SpellCheckForm != null) && (_SpellCheckForm.Visible == false))
					{
						_SpellCheckForm.Show(this);
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex);
			}
		}

		/// <summary>
		/// Correct words are ignored. The first wrong word sets the flag that keeps the completion
		/// handler from acting on its own.
		/// </summary>
		private void spellChecking_SpellCheckResults(object sender, SpellCheck.SpellResultArgs e)
		{
			if ((e.ToCheck.IsWordOK == false))
			{
				_foundMispelledWord = true;

				DisplaySpellCheck();
				_SpellCheckForm.SetMispelledWord(e.ToCheck);
			}
		}

		private delegate void _spellChecking_SpellCheckCompletedDel(object sender, SpellCheck.SpellCompletedArgs e);

		/// <summary>
		/// Re-posts itself to the UI thread. It acts only when no word failed, because the dialog
		/// manages the end of the check otherwise. EndOfText leaves without further action.
		/// NoMistakesFound and SpellCheckAborted either show the done message or, if a send is
		/// pending, continue with Save_Send; other reasons show the message.
		/// </summary>
		private void _spellChecking_SpellCheckCompleted(object sender, SpellCheck.SpellCompletedArgs e)
		{
			try
			{
				if (this.InvokeRequired)
				{
					TraceTopics.SpellCheck.always("_spellingChecking_SpellCheckCompleted - invokeRequired; calling BeginInvoke now...");
					this.BeginInvoke(new _spellChecking_SpellCheckCompletedDel(_spellChecking_SpellCheckCompleted), new object[] { sender, e });
					return;
				}

				if ((_foundMispelledWord == false))
				{
					TraceTopics.Interactions.note("SpellCheckCompleted Reason {}, Cancelled {}", e.Reason, e.WasCanceled);

					switch (e.Reason)
					{
						case PELMEDEX.Windows.Forms.SpellCheck.SpellCheck.SpellCompletedReason.EndOfText:
							return;

						case PELMEDEX.Windows.Forms.SpellCheck.SpellCheck.SpellCompletedReason.NoMistakesFound:
						case PELMEDEX.Windows.Forms.SpellCheck.SpellCheck.SpellCompletedReason.SpellCheckAborted:
							if (_pendingSendAction == false)
							{
								ShowSpellCheckCompletedMessage();
							}
							else
							{
								SaveResponse(EmailSaveOptions.Save_Send);
							}
							break;

						default:
							ShowSpellCheckCompletedMessage();
							break;
					}

					this.ActiveTextControl.Enabled = true;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.SpellCheck.exception(ex);
				this.ActiveTextControl.Enabled = true;
			}
		}

		private void ShowSpellCheckCompletedMessage()
		{
			try
			{
				LocalizedMessageBox.Show(SpellingCheckComplete, SpellingCheckTitle);
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex);
			}
		}

		/// <summary>
		/// Refreshes the user settings, then either sends directly or starts a spell check that
		/// defers the send to its handlers. A null body, an unavailable engine or the check being
		/// turned off all go straight to Save_Send. If the check cannot start, the user decides
		/// whether to send anyway. Returns false only when the user declines or an exception
		/// occurs.
		/// </summary>
		public bool SpellCheckAndSend()
		{
			try
			{
				GetEmailUserSettings();

				if (_activeTextControl.Body == null)
				{
					_pendingSendAction = false;

					SaveResponse(EmailSaveOptions.Save_Send);

					return true;
				}

				if (_checkEmailSpellingBeforeSending == true)
				{
					if (_SpellCheckingEngine == null)
					{
						_SpellCheckingEngine = SpellcheckEngineFactory.Create(_CurrentInstallationPath);
					}

					if (_SpellCheckingEngine.IsAvailable == false)
					{
						TraceTopics.Interactions.always("_SpellCheckingEngine.StartChecking failed; _SpellCheckingEngine.SpellChecker is null; assuming no spell check engine is available");
					}
					else
					{
						if (SpellCheck(true) == false)
						{
							if (LocalizedMessageBox.Show(SpellingCheckError, SpellingCheckTitle,
								MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
							{
								TraceTopics.Interactions.status("SpellCheckAndSend - spellCheck was not finished and the user chose not to continue with sending the email");
								return false;
							}
						}
						else
						{
							TraceTopics.Interactions.status("SpellCheck has started...waiting to process the Send action util the spell check is complete");
							return true;
						}
					}
				}
				else
				{
					_pendingSendAction = false;
				}

				SaveResponse(EmailSaveOptions.Save_Send);
				return true;
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex);
				_pendingSendAction = false;
				return false;
			}
		}

        private delegate void _spellCheckForm_HandleSpellCheckReplaceDel(object sender, SpellCheckActionArgs e);

		/// <summary>
		/// Invoke is synchronous, so the dialog waits until the editor has applied the replacement.
		/// Unless the replacement was cancelled, the dialog's copy of the body is then refreshed to
		/// match the edited text.
		/// </summary>
		private void _spellCheckForm_HandleSpellCheckReplace(object sender, SpellCheckActionArgs e)
		{
			try
			{
				if (this.InvokeRequired)
				{
					TraceTopics.Interactions.status("_spellCheckForm_HandleSpellCheckReplace - invokeRequired; calling Invoke now...");
                    _spellCheckForm_HandleSpellCheckReplaceDel del = _spellCheckForm_HandleSpellCheckReplace;
					this.Invoke(del, new object[] { sender, e });
					return;
				}

				if (e != null)
				{
					this.ActiveTextControl.HandleSpellCheckReplace(e);

					if (e.Cancel == false && _SpellCheckForm != null)
					{
						_SpellCheckForm.BodyText = ActiveTextControl.Body;
					}
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex);
			}
		}

		/// <summary>
		/// The HTML editor's own spell-check request runs a check that does not send afterwards.
		/// </summary>
		private void HtmlControl_OnSpellCheckRequest(object sender, EventArgs e)
		{
			this.SpellCheck(false);
		}

		private void SpellCheckMenuItem_Click(object sender, System.EventArgs e)
		{
			this.SpellCheck(false);
		}

		#endregion

		#region verify names

		/// <summary>
		/// Each visible, non-empty recipient box must resolve all of its tokens; a failure in any
		/// one returns false at once. Empty or hidden boxes are skipped, and at least one box must
		/// contribute. For example, if To resolves but Cc holds a name the user cancels in check
		/// names, Cc gives -1 and the save or send is abandoned.
		/// </summary>
		public bool VerifyAddresses()
		{
			try
			{
				bool hasValidAddresses = false;

				if ((_tokenTextBoxTo.Visible == true) && (_tokenTextBoxTo.TextLength > 0))
				{
					if (ValidTokenEmailAddresses(_tokenTextBoxTo, true) > 0)
					{
						hasValidAddresses = true;
					}
					else
					{
						return false;
					}
				}

				if ((_tokenTextBoxCc.Visible == true) && (_tokenTextBoxCc.TextLength > 0))
				{
					if (ValidTokenEmailAddresses(_tokenTextBoxCc, true) > 0)
					{
						hasValidAddresses = true;
					}
					else
					{
						return false;
					}
				}

				if ((_tokenTextBoxBcc.Visible == true) && (_tokenTextBoxBcc.TextLength > 0))
				{
					if (ValidTokenEmailAddresses(_tokenTextBoxBcc, true) > 0)
					{
						hasValidAddresses = true;
					}
					else
					{
						return false;
					}
				}

				return hasValidAddresses;
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex);
				return false;
			}
		}

		/// <summary>
		/// Checks the selected token textbox control.
		/// </summary>
		/// <remarks></remarks>
		public void CheckNames()
		{
			// Resolves the tokens of whichever token box has focus. The result is only traced;
			// tokens resolved before a failure keep their new tags.
			using (ScopeTrace scope = TraceTopics.Interactions.scope())
			{
				try
				{
					//Find the focused control.
					if (this.ActiveControl is AutoCompleteSquiggleRichTextBox)
					{
						AutoCompleteSquiggleRichTextBox autoCompleteTextBox = this.ActiveControl as AutoCompleteSquiggleRichTextBox;
						TraceTopics.Interactions.status("active control={}; checking names", autoCompleteTextBox.Name);

						//Make sure that tokens have been entered.
						if (autoCompleteTextBox.TokenItems.Count > 0)
						{
							//Check the names.
							int ctProcessed = ValidTokenEmailAddresses(autoCompleteTextBox, true);
							if (ctProcessed > 0)
							{
								TraceTopics.Interactions.note("ValidTokenEmailAddresses succeeded and names have been validated");
							}
							else
							{
								TraceTopics.Interactions.note("ValidTokenEmailAddresses return -1 indicating an error");
							}
						}
					}
					else
					{
						TraceTopics.Interactions.status("active control is not a token control; not checking names");
					}
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex);
				}
			}
		}

		/// <summary>
		/// Shows the check-names dialog seeded with the token text. OK with a selection rewrites
		/// the token's text and tag and returns the address. Retry opens the full resolver for that
		/// token and returns null. Any other result, or an exception, also returns null.
		/// </summary>
		private EmailAddress CheckName(AutoCompleteSquiggleRichTextBox tokenControl, TokenItem token)
		{
			try
			{
				if (token == null)
				{
					TraceTopics.Interactions.status("token param is null; cannot check name");
					return null;
				}

				CheckNamesForm form = new CheckNamesForm(token.Text);

				DialogResult result = form.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					//Update the token
					EmailAddress emailAddress = form.SelectedEmailAddress;
					if (emailAddress != null)
					{
						//Update the View. (Okay to call because we are not in an enumeration loop.)
						token.Text = emailAddress.DisplayName;
						//Update the Model. (Okay to call because we are not in an enumeration loop.)
						token.Tag = emailAddress;

						return emailAddress;
					}
				}
				else if (result == DialogResult.Retry)
				{
					//Ctrls the name resolution box
					this.ShowResolver(tokenControl, token);
					//Return null to indicate end of processing while not setting the error flag.
					return null;
				}
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex);
			}
			return null;
		}

		/// <summary>
		/// Compares by control name, so it is true only while one of the three recipient boxes has
		/// focus.
		/// </summary>
		internal bool IsCheckNameValid()
		{
			return (this.ActiveControl.Name == _tokenTextBoxTo.Name) ||
				(this.ActiveControl.Name == _tokenTextBoxCc.Name) ||
				(this.ActiveControl.Name == _tokenTextBoxBcc.Name);
		}

		#endregion

		#region public properties
		/// <summary>
		/// The host form given to SetOwner; null until then.
		/// </summary>
		public InteractionForm HostInteractionForm
		{
			get { return _interactionForm; }
		}
		#endregion //end public properties

		#region private helper methods

		/// <summary>
		/// Fetches both settings in one call. Each counts as on only when its first value equals
		/// "Yes", ignoring case, so "yes" is on and anything else is off. If the server returns
		/// other than two entries, the previous values stay and the method still returns true. When
		/// offline or on an exception, spelling-before-send is on and picture download is off, and
		/// the result is false.
		/// </summary>
		private bool GetEmailUserSettings()
		{
			try
			{
				using (ScopeTrace scope = TraceTopics.Interactions.scope())
				{
					//If there is a connection, then try to get the settings from the connection.
					if (ConnManager.Up == true)
					{
						//String array that contains the user settings that are retrieved from the server.
						string[] SettingsToFetch = { CheckEmailBeforeSendSetting, DownloadHtmlPicturesSetting };

						// Go fetch the settings from the server
						string[][] FetchedValues;
						if (ConnManager.UserSettings.UserSettingsGetValues(SettingsToFetch, out FetchedValues) == true)
						{
							TraceTopics.Interactions.note("FetchedValues.Length = {}", FetchedValues.Length);

							if (FetchedValues.Length == 2)
							{
								//CheckEmailBeforeSend
								string checkEmailBeforeSendUserSetting = FetchedValues[0][0];
								TraceTopics.Interactions.note("CheckEmailBeforeSend FetchedValue = {}", checkEmailBeforeSendUserSetting);
								if (String.Equals(checkEmailBeforeSendUserSetting, CheckedValue, StringComparison.InvariantCultureIgnoreCase))
								{
									_checkEmailSpellingBeforeSending = true;
								}
								else
								{
									_checkEmailSpellingBeforeSending = false;
								}

								//DownloadHtmlPictures
								string downloadHtmlPicturesUserSetting = FetchedValues[1][0];
								TraceTopics.Interactions.note("CheckEmailBeforeSend FetchedValue = {}", downloadHtmlPicturesUserSetting);
								if (String.Equals(downloadHtmlPicturesUserSetting, CheckedValue, StringComparison.InvariantCultureIgnoreCase))
								{
									_downloadHtmlPictures = true;
								}
								else
								{
									_downloadHtmlPictures = false;
								}

								// Since the value is set as download on initialization, just negate the value set in the settings
								_htmlTextControl.HtmlControl.PerformBrowserOptionImageCheck = !_downloadHtmlPictures;
							}

							return true;
						}

						TraceTopics.Interactions.always("call to UserSettingsGetValues failed; return false");
						return false;

					}
					else
					{ //connection does not appear to be up, so set these values to the client defaults instead
						TraceTopics.Interactions.status("connection down; using default email user settings values (checkEmailBeforeSending=true, downloadHtmlPictures=false");
						_checkEmailSpellingBeforeSending = true;
						_downloadHtmlPictures = false;
						return false;
					}
				}

			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "UserSettings throw an exception; resetting to default values (checkEmailBeforeSending=true, downloadHtmlPictures=false");
				_checkEmailSpellingBeforeSending = true;
				_downloadHtmlPictures = false;
				return false;
			}
		}

		#endregion //end private helper methods
	}
}
