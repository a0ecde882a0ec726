//------------------------------------------------------------------------------
// PropertiesForm.cs
//
// Manages a small window to allow the properties of a call to be viewed and
// modified if applicable. 
//------------------------------------------------------------------------------

using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Text;

using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.eFAQ;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// The properties form allows access to the properties associated with an interaction.
    /// It also shows current interactions that support this form. It is used by CallControl from status panel,
	///  and PropertiesAction for softui.
	/// </summary>
	public class PropertiesForm : System.Windows.Forms.Form
	{
		#region Delegates

        private delegate void UpdateDisplayDelegate(string[] p_ChangedAttributeNames);

        #endregion

		#region Instance Members

        #region UI Members

        private System.Windows.Forms.TabControl _tabcontrol;
		private System.Windows.Forms.TabPage    _tabNotes;
		private System.Windows.Forms.TabPage    _tabLog;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private System.Windows.Forms.RichTextBox _richtextNotes;
		private System.Windows.Forms.RichTextBox _richtextLog;
		private System.Windows.Forms.Button _btAddNote;
		private System.Windows.Forms.TextBox _textAddNotes;

		private System.Windows.Forms.Panel _panelWrapupCode;
		private System.Windows.Forms.ComboBox _cbWrapupCode;
		private System.Windows.Forms.Label _lbWrapupCode;

		private System.Windows.Forms.ComboBox _cbAccountCode;
		private System.Windows.Forms.Label _lbAccountCode;
		private System.Windows.Forms.Panel _panelAccountCode;

		private System.Windows.Forms.Panel panel1;
		
		private PELMEDEX.ThinClient.Desktop.AccountCodeControlManager _accm;
		private WrapupCodeControlManager _wuccm;

		private System.Windows.Forms.Panel _panelNotes;
		private System.Windows.Forms.Panel _panelAddNote;
		private System.Windows.Forms.Panel _addNoteSpacerPanel;
		private System.Windows.Forms.Panel _panelStatusBar;
		private System.Windows.Forms.TabPage _eFAQTab;
		private StatusStrip _statusbar;
		private ToolStripStatusLabel _panelIcon;
		private ToolStripStatusLabel _panelName;
		private ToolStripStatusLabel _panelNumber;
		private ToolStripStatusLabel _panelID;
		private ToolStripStatusLabel _panelState;

        #endregion

        #region Other members

		
        private static ListDictionary _dictCommonForms = new ListDictionary();
        

        private PropertiesFormActionManager _actionManager = null;
        private static readonly string[] InterestingAttributes =
            new string[] {"Eic_Note", "CallLog", "Eic_RemoteId", "Eic_RemoteName", "Eic_CallStateString",
			"Eic_State", "Eic_AccountCode", "Eic_WrapUpCode", 
			"Eic_WrapupConnectionSegments", "Eic_WrapupWorkgroupUserSegments"
		};

		private PELMEDEX.IceLib.Interactions.Interaction    _iceIntc    = null;
        private string _scopedQueueName = "";
		private Interaction                             _thinIntc   = null;
		private CallHistoryInfo                         _hist       = null;  // you better null check this
		private long                                    m_interactionID;

		#region Titlebar resources

		private static string TITLE_BAR_FORMAT			= Localization.LoadString("PROPERTIES_FORM_TITLE");
		private static string OBJECT_UNKNOWN			= Localization.LoadString("OBJECT_UNKNOWN");
		private static string OBJECT_CALL				= Localization.LoadString("OBJECT_CALL");
		private static string OBJECT_CHAT				= Localization.LoadString("OBJECT_CHAT");
		private static string OBJECT_EMAIL				= Localization.LoadString("OBJECT_EMAIL");
		private static string OBJECT_CALLBACK			= Localization.LoadString("OBJECT_CALLBACK");
		private static string OBJECT_GENERIC_OBJECT		= Localization.LoadString("OBJECT_GENERIC_OBJECT");
		private static string OBJECT_MONITOR			= Localization.LoadString("OBJECT_MONITOR");
		private static string OBJECT_RECORDER			= Localization.LoadString("OBJECT_RECORDER");
		private static string OBJECT_WORK_ITEM			= Localization.LoadString("OBJECT_WORK_ITEM");

		#endregion

        /// <summary>
        ///  The form keeps track of if the interaction has gone away.  This value gets set every time one of our 
        ///  InteractionLostRights or InteractionDeallocated functions is called.
        /// </summary>
        private bool _bCallUnavailable = false;

        #endregion

        #endregion

        #region Public functions

        /// <summary>
        /// Makes sure only one instance of a PropertiesForm dialog box exists per interaction. If another request
        /// is made for an already created dialog box, it will show the existing dialog instead.
        /// This is called by CallControl and PropertiesAction.
        /// </summary>
        /// <param name="intc"></param>
        public static void ShowCommonForm(Interaction intc, string scopedQueueName)
        {
            using (TraceTopics.Interactions.scope("PropertiesForm.ShowCommonForm"))
            {
                if (null == intc)
                {
                    return;
                }

                // The key is a new InteractionId. OnClosing removes the entry with
                // _iceIntc.InteractionId, a different instance, so lookup and removal depend on
                // InteractionId comparing equal by value.
                InteractionId intcId = new InteractionId(intc.ID);

                // ListDictionary is not thread-safe. The check and the insert stay under one lock
                // so that a key never gets two forms.
                lock (_dictCommonForms.SyncRoot)
                {
                    if (!ShowCommonFormInternal(intcId))
                    {
                        PELMEDEX.IceLib.Interactions.Interaction _iceLibIntc;

                        try
                        {
                            PELMEDEX.IceLib.Interactions.InteractionsManager _iceInteractions =
                                PELMEDEX.IceLib.Interactions.InteractionsManager.GetInstance(ConnManager.IceLibSession);

                            // create and shoe the dialog
                            _iceLibIntc = _iceInteractions.CreateInteraction(intcId);
                        }
                        catch (Exception exc)
                        {
                            TraceTopics.Interactions.exception(exc);
                            _iceLibIntc = null;
                        }

                        if (_iceLibIntc != null)
                        {
                            PropertiesForm frm = new PropertiesForm(_iceLibIntc, intc, scopedQueueName);
                            _dictCommonForms[intcId] = frm;
                            frm.Show();
                        }
                    }
                }
            }
        }

	    public static void ShowCommonForm(CallHistoryInfo hist)
	    {
	        if(hist == null)
	        {
	            return;
	        }

	        lock(_dictCommonForms.SyncRoot)
	        {
	            if (!ShowCommonFormInternal(hist))
	            {
	                // create and shoe the dialog
	                PropertiesForm frm = new PropertiesForm(hist);
	                // The key is the history object itself, so a later request finds this form
	                // only if it passes an object equal to this one.
	                _dictCommonForms[hist] = frm;
	                frm.Show();
	            }
	        }
	    }

        /// <summary>
        /// Returns false when there is no entry or the entry holds a disposed form. The caller then
        /// overwrites that entry with a new form.
        /// </summary>
        private static bool ShowCommonFormInternal(object obj)
        {
            // if the dialog exists just activate it
            if (_dictCommonForms.Contains(obj))
            {
                PropertiesForm frm = _dictCommonForms[obj] as PropertiesForm;
                if (frm != null && !frm.IsDisposed)
                {
                    frm.Activate();
                    frm.Show();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Closes the common form if it is around.
        /// </summary>
        /// <param name="intc"></param>
        public static void CloseCommonForm(Interaction intc)
        {
            using (TraceTopics.Interactions.scope("PropertiesForm.CloseCommonForm"))
            {
                if (null == intc)
                {
                    return;
                }

                InteractionId intcId = new InteractionId(intc.ID);

                lock (_dictCommonForms.SyncRoot)
                {
                    CloseCommonFormInternal(intcId);
                }
            }
        }

		private static void CloseCommonFormInternal(object obj)
		{
			if (_dictCommonForms.Contains(obj))
			{
				PropertiesForm frm = _dictCommonForms[obj] as PropertiesForm;
				if (frm != null && !frm.IsDisposed)
				{
					if (frm.InvokeRequired)
					{
						// BeginInvoke does not wait. That matters because OnClosing takes the same
						// lock on the UI thread while this thread still holds it, and a waiting
						// Invoke would block both threads.
						frm.BeginInvoke(new MethodInvoker(frm.Close));
					}
					else
					{
						// On the UI thread Close runs OnClosing at once. OnClosing takes the lock
						// again on the same thread, which a Monitor lock allows.
						frm.Close();
					}
				}
			}
		}

        #endregion

        #region Constructors and overridden methods

		private PropertiesForm(CallHistoryInfo hist)
		{
			TraceTopics.Interactions.note("PropertiesDialog new form for call history item:{}", hist.CallId);

			InitializeComponent();
            SetBorderSides();

			// Hack for a bug involving the last tab.
			_tabcontrol.TabIndex = 0;
			
			_actionManager = null;
			_hist = hist;

			if (_hist == null)
			{
				throw new ArgumentNullException("hist", "null history passed in to PropertiesForm.");
			}

			m_interactionID = (uint)_hist.CallId;
			_panelID.Text = m_interactionID.ToString();
			// History entries cannot take new notes. The controls stay off, so OnAddNote never
			// runs without an interaction.
			_btAddNote.Enabled = false;
			_textAddNotes.Enabled = false;
            // Removing the log tab moves every later tab down one index. A saved SelectedTab index
            // can then select a different tab than it did when it was saved.
            if (!_hist.Attributes.Contains("CallLog"))
                _tabcontrol.Controls.Remove(_tabLog);

			// The knowledge-base tab is always added last, and only when its control can be
			// created.
			AddeFAQTab();
		}

		private PropertiesForm(PELMEDEX.IceLib.Interactions.Interaction iceIntc, Interaction thinIntc, string scopedQueueName)
		{
			TraceTopics.Interactions.note("PropertiesDialog new form for intc:{}", iceIntc);
			InitializeComponent();
            SetBorderSides();

			_iceIntc = iceIntc;
			_thinIntc = thinIntc;
            _scopedQueueName = scopedQueueName;

			// Hack for a bug involving the last tab.
			_tabcontrol.TabIndex = 0;
			// Only live forms get an action manager. On history forms ProcessDialogKey hits the
			// null manager, logs the exception and reports the key unhandled.
			_actionManager = new PropertiesFormActionManager(this, iceIntc, scopedQueueName);
			m_interactionID = _iceIntc.InteractionId.Id;
			_panelID.Text = m_interactionID.ToString();
			AddeFAQTab();
		}

        private void SetBorderSides()
        {
            // The designer sets the separators on the right edge. Right-to-left layout mirrors
            // them to the left.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                //Reverse direction for RTL.
                _panelIcon.BorderSides = _panelName.BorderSides =
                    _panelNumber.BorderSides = _panelID.BorderSides =
                    _panelState.BorderSides = ToolStripStatusLabelBorderSides.Left;
            }
        }

		private void AddeFAQTab()
		{
			AskEFaqControl eFAQ = AskEFaqControl.CreateAskEFaqControl(eFAQInteractionFormType.Properties);
			if (eFAQ != null)
			{
				this._eFAQTab = new TabPage(eFAQActions.EFAQTabText);
				this._eFAQTab.Controls.Add(eFAQ);

				this._tabcontrol.TabPages.Add(this._eFAQTab);
			}
			else
			{
				TraceTopics.Interactions.always("PropertiesForm.InitializeComponentEx() - " +
					"AskEFaqControl.CreateAskEFaqControl() returned null; eFAQ tab will not be displayed");
			}
		}

		/// <summary>
		/// Dispose of all our resources
        /// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					// check ConnectionUp == true, otherwise we get an attachment exception
					if (ConnManager.Up && (null != _iceIntc))
					{
						// Unsub from everything when we leave
						try
						{
							// Removing a new delegate instance still works, because delegates
							// compare equal by target and method.
							_iceIntc.AttributesChanged -= new EventHandler<AttributesEventArgs>(InteractionUpdated);
							_iceIntc.LostRights -= new EventHandler(InteractionLostRights);
							_iceIntc.Deallocated -= new EventHandler(InteractionDeallocated);
							_iceIntc.StopWatching();
						}
						catch (Exception e)
						{
							TraceTopics.Interactions.exception(e, "PropertiesForm.Dispose intc:{}", _iceIntc);
						}
					}
				}
				catch (Exception e)
				{
					TraceTopics.Interactions.exception(e, "PropertiesForm.Dispose");
				}

				// History forms have no action manager.
				if (_actionManager != null)
				{
					_actionManager.Dispose();
				}

				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesForm));
            this._tabcontrol = new System.Windows.Forms.TabControl();
            this._tabNotes = new System.Windows.Forms.TabPage();
            this._panelNotes = new System.Windows.Forms.Panel();
            this._richtextNotes = new System.Windows.Forms.RichTextBox();
            this._panelAddNote = new System.Windows.Forms.Panel();
            this._textAddNotes = new System.Windows.Forms.TextBox();
            this._addNoteSpacerPanel = new System.Windows.Forms.Panel();
            this._btAddNote = new System.Windows.Forms.Button();
            this._tabLog = new System.Windows.Forms.TabPage();
            this._richtextLog = new System.Windows.Forms.RichTextBox();
            this._panelWrapupCode = new System.Windows.Forms.Panel();
            this._cbWrapupCode = new System.Windows.Forms.ComboBox();
            this._lbWrapupCode = new System.Windows.Forms.Label();
            this._panelAccountCode = new System.Windows.Forms.Panel();
            this._cbAccountCode = new System.Windows.Forms.ComboBox();
            this._lbAccountCode = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this._panelStatusBar = new System.Windows.Forms.Panel();
            this._statusbar = new System.Windows.Forms.StatusStrip();
            this._panelIcon = new System.Windows.Forms.ToolStripStatusLabel();
            this._panelName = new System.Windows.Forms.ToolStripStatusLabel();
            this._panelNumber = new System.Windows.Forms.ToolStripStatusLabel();
            this._panelID = new System.Windows.Forms.ToolStripStatusLabel();
            this._panelState = new System.Windows.Forms.ToolStripStatusLabel();
            this._tabcontrol.SuspendLayout();
            this._tabNotes.SuspendLayout();
            this._panelNotes.SuspendLayout();
            this._panelAddNote.SuspendLayout();
            this._tabLog.SuspendLayout();
            this._panelWrapupCode.SuspendLayout();
            this._panelAccountCode.SuspendLayout();
            this.panel1.SuspendLayout();
            this._panelStatusBar.SuspendLayout();
            this._statusbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabcontrol
            // 
            resources.ApplyResources(this._tabcontrol, "_tabcontrol");
            this._tabcontrol.Controls.Add(this._tabNotes);
            this._tabcontrol.Controls.Add(this._tabLog);
            this._tabcontrol.Multiline = true;
            this._tabcontrol.Name = "_tabcontrol";
            this._tabcontrol.SelectedIndex = 0;
            // 
            // _tabNotes
            // 
            this._tabNotes.Controls.Add(this._panelNotes);
            this._tabNotes.Controls.Add(this._panelAddNote);
            resources.ApplyResources(this._tabNotes, "_tabNotes");
            this._tabNotes.Name = "_tabNotes";
            // 
            // _panelNotes
            // 
            this._panelNotes.Controls.Add(this._richtextNotes);
            resources.ApplyResources(this._panelNotes, "_panelNotes");
            this._panelNotes.Name = "_panelNotes";
            // 
            // _richtextNotes
            // 
            resources.ApplyResources(this._richtextNotes, "_richtextNotes");
            this._richtextNotes.HideSelection = false;
            this._richtextNotes.Name = "_richtextNotes";
            this._richtextNotes.ReadOnly = true;
            // 
            // _panelAddNote
            // 
            this._panelAddNote.Controls.Add(this._textAddNotes);
            this._panelAddNote.Controls.Add(this._addNoteSpacerPanel);
            this._panelAddNote.Controls.Add(this._btAddNote);
            resources.ApplyResources(this._panelAddNote, "_panelAddNote");
            this._panelAddNote.Name = "_panelAddNote";
            // 
            // _textAddNotes
            // 
            this._textAddNotes.AcceptsReturn = true;
            resources.ApplyResources(this._textAddNotes, "_textAddNotes");
            this._textAddNotes.HideSelection = false;
            this._textAddNotes.Name = "_textAddNotes";
            this._textAddNotes.TextChanged += new System.EventHandler(this.OnAddNotesTextChanged);
            // 
            // _addNoteSpacerPanel
            // 
            resources.ApplyResources(this._addNoteSpacerPanel, "_addNoteSpacerPanel");
            this._addNoteSpacerPanel.Name = "_addNoteSpacerPanel";
            // 
            // _btAddNote
            // 
            resources.ApplyResources(this._btAddNote, "_btAddNote");
            this._btAddNote.Name = "_btAddNote";
            this._btAddNote.Click += new System.EventHandler(this.OnAddNote);
            // 
            // _tabLog
            // 
            this._tabLog.Controls.Add(this._richtextLog);
            resources.ApplyResources(this._tabLog, "_tabLog");
            this._tabLog.Name = "_tabLog";
            // 
            // _richtextLog
            // 
            resources.ApplyResources(this._richtextLog, "_richtextLog");
            this._richtextLog.HideSelection = false;
            this._richtextLog.Name = "_richtextLog";
            this._richtextLog.ReadOnly = true;
            // 
            // _panelWrapupCode
            // 
            this._panelWrapupCode.Controls.Add(this._cbWrapupCode);
            this._panelWrapupCode.Controls.Add(this._lbWrapupCode);
            resources.ApplyResources(this._panelWrapupCode, "_panelWrapupCode");
            this._panelWrapupCode.Name = "_panelWrapupCode";
            // 
            // _cbWrapupCode
            // 
            resources.ApplyResources(this._cbWrapupCode, "_cbWrapupCode");
            this._cbWrapupCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbWrapupCode.Name = "_cbWrapupCode";
            // 
            // _lbWrapupCode
            // 
            resources.ApplyResources(this._lbWrapupCode, "_lbWrapupCode");
            this._lbWrapupCode.Name = "_lbWrapupCode";
            // 
            // _panelAccountCode
            // 
            this._panelAccountCode.Controls.Add(this._cbAccountCode);
            this._panelAccountCode.Controls.Add(this._lbAccountCode);
            resources.ApplyResources(this._panelAccountCode, "_panelAccountCode");
            this._panelAccountCode.Name = "_panelAccountCode";
            // 
            // _cbAccountCode
            // 
            resources.ApplyResources(this._cbAccountCode, "_cbAccountCode");
            this._cbAccountCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbAccountCode.Name = "_cbAccountCode";
            // 
            // _lbAccountCode
            // 
            resources.ApplyResources(this._lbAccountCode, "_lbAccountCode");
            this._lbAccountCode.Name = "_lbAccountCode";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._tabcontrol);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _panelStatusBar
            // 
            this._panelStatusBar.Controls.Add(this._statusbar);
            resources.ApplyResources(this._panelStatusBar, "_panelStatusBar");
            this._panelStatusBar.Name = "_panelStatusBar";
            // 
            // _statusbar
            // 
            resources.ApplyResources(this._statusbar, "_statusbar");
            this._statusbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._panelIcon,
            this._panelName,
            this._panelNumber,
            this._panelID,
            this._panelState});
            this._statusbar.Name = "_statusbar";
            this._statusbar.ShowItemToolTips = true;
            // 
            // _panelIcon
            // 
            resources.ApplyResources(this._panelIcon, "_panelIcon");
            this._panelIcon.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this._panelIcon.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this._panelIcon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._panelIcon.Name = "_panelIcon";
            // 
            // _panelName
            // 
            this._panelName.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this._panelName.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this._panelName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._panelName.Name = "_panelName";
            resources.ApplyResources(this._panelName, "_panelName");
            // 
            // _panelNumber
            // 
            this._panelNumber.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this._panelNumber.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this._panelNumber.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._panelNumber.Name = "_panelNumber";
            resources.ApplyResources(this._panelNumber, "_panelNumber");
            // 
            // _panelID
            // 
            this._panelID.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this._panelID.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this._panelID.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._panelID.Name = "_panelID";
            resources.ApplyResources(this._panelID, "_panelID");
            // 
            // _panelState
            // 
            this._panelState.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this._panelState.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._panelState.Name = "_panelState";
            resources.ApplyResources(this._panelState, "_panelState");
            this._panelState.Spring = true;
            // 
            // PropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._panelAccountCode);
            this.Controls.Add(this._panelWrapupCode);
            this.Controls.Add(this._panelStatusBar);
            this.MaximizeBox = false;
            this.Name = "PropertiesForm";
            this.Load += new System.EventHandler(this.OnLoad);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this._tabcontrol.ResumeLayout(false);
            this._tabNotes.ResumeLayout(false);
            this._panelNotes.ResumeLayout(false);
            this._panelAddNote.ResumeLayout(false);
            this._panelAddNote.PerformLayout();
            this._tabLog.ResumeLayout(false);
            this._panelWrapupCode.ResumeLayout(false);
            this._panelWrapupCode.PerformLayout();
            this._panelAccountCode.ResumeLayout(false);
            this._panelAccountCode.PerformLayout();
            this.panel1.ResumeLayout(false);
            this._panelStatusBar.ResumeLayout(false);
            this._panelStatusBar.PerformLayout();
            this._statusbar.ResumeLayout(false);
            this._statusbar.PerformLayout();
            this.ResumeLayout(false);

		}
		
		#endregion
		#endregion

		private void InteractionLostRights(object sender, EventArgs e)
		{
			PELMEDEX.IceLib.Interactions.Interaction intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
			TraceTopics.Interactions.note("PropertiesForm InteractionLostRights intc:{}", intc);
			// OnAddNote reads this flag to refuse new notes once rights are lost or the
			// interaction is deallocated.
			_bCallUnavailable = true;
			DisableDialog();
		}

		private void InteractionDeallocated(object sender, EventArgs e)
		{
			PELMEDEX.IceLib.Interactions.Interaction intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
			TraceTopics.Interactions.note("PropertiesForm InteractionDeallocated intc:{}", intc);
			_bCallUnavailable = true;
			DisableDialog();
		}

		private void InteractionUpdated(object sender, PELMEDEX.IceLib.Interactions.AttributesEventArgs e)
		{
			PELMEDEX.IceLib.Interactions.Interaction intc = sender as PELMEDEX.IceLib.Interactions.Interaction;
			TraceTopics.Interactions.note("PropertiesForm InteractionUpdated intc:{}", intc);

			// Since we probably just changed the queue, we need to tell teh WrapupCodeControlManager which queue we're updating with.
			if (_wuccm != null)
			_wuccm.Interaction = _thinIntc;

			// Copies the names into an array, because UpdateDisplay may run later through
			// BeginInvoke, after this event has returned.
			string[] allAttributes = new string[e.InteractionAttributeNames.Count];
			e.InteractionAttributeNames.CopyTo(allAttributes, 0);
			UpdateDisplay(allAttributes);
		}

		private void DisableDialog()
		{
			// Lost-rights and deallocation events can arrive off the UI thread, so the method
			// reposts itself through BeginInvoke.
			if (this.InvokeRequired == true)
			{
				MethodInvoker miDisDlg = new MethodInvoker(DisableDialog);
				this.BeginInvoke(miDisDlg);
			}
			else
			{
				this._panelAccountCode.Enabled = this._panelWrapupCode.Enabled = 
					this._btAddNote.Enabled = this._textAddNotes.Enabled = false;
			}
		}

		/// <summary>
		/// Exceptions are logged and give an empty string. Callers treat null and empty the same
		/// way.
		/// </summary>
		private string GetUpdateAttributeValue(string AttributeName)
		{
			string val = string.Empty;
			if (_iceIntc != null)
			{
				try
				{
					val = _iceIntc.GetStringAttribute(AttributeName);
				}
				catch (Exception ex)
				{
					TraceTopics.Interactions.exception(ex, "GetUpdateAttributeValue intc:{}", _iceIntc);
				}
			}
			else if (_hist != null)
				val = (string)_hist.Attributes[AttributeName];
			TraceTopics.Interactions.verbose("PropertiesForm Update name intc:{} new title:{}", m_interactionID, val);
			return val;
		}

		/// <summary>
		///	Updates the title bar on the form with the new values for name, id and status.
		/// </summary>
		/// <param name="p_ChangedAttributeNames">Which attributes to update.</param>
		private void UpdateDisplay(string[] p_ChangedAttributeNames)
		{
			if (this.InvokeRequired)
			{
				UpdateDisplayDelegate ei = new UpdateDisplayDelegate(UpdateDisplay);
				object[] args = new object[] { p_ChangedAttributeNames };
				this.BeginInvoke(ei, args);
			}
			else
			{
				try
				{
					// Live forms skip updates while the connection is down. History forms keep
					// updating, because they read only local attributes.
					if (!ConnManager.Up)
						if (_iceIntc != null)
							return;	// Bail if we are not up and dial is active, not history dialog

					// Applies to one batch only. When both wrap-up segment attributes arrive
					// together, the wrap-up manager is refreshed once.
					bool bWrapUpSet = false;	// Add support for refresh the wrapup codes, if any changed.

					foreach (string changedName in p_ChangedAttributeNames)
						switch (changedName)
					{
						case "Eic_AccountCode":
							// _accm and _wuccm exist only on live forms once OnLoad has run, so
							// history forms skip the code selections.
							if (_accm != null)
								this._accm.UpdateSelection(this._iceIntc.AccountCodeId);
							break;
						case "Eic_WrapUpCode" :
							if (_wuccm != null)
								_wuccm.UpdateSelection(_iceIntc.WrapUpCodeId);
							break;
						case	"Eic_WrapupConnectionSegments":
						case	"Eic_WrapupWorkgroupUserSegments":
							TraceTopics.Interactions.note("WRAPUP attribute changed ({}), updating wrap up control manager", changedName);
							if ( bWrapUpSet )
								break;	// we only need to handle one of two cases

							TraceTopics.Interactions.note("WRAPUP attribute changed, updating wrap up control manager (for real)");
							if (_wuccm != null)
							{
								_wuccm.Interaction = _thinIntc;

								bWrapUpSet	= true;	// Because we only care about one update
							}
							break;

						case "Eic_RemoteName":
							string RemoteName = GetUpdateAttributeValue("Eic_RemoteName");
							this._panelName.Text = RemoteName;
							UpdateTitlebar();
							break;
						case "Eic_RemoteId":
							string RemoteId = GetUpdateAttributeValue("Eic_RemoteId");
							this._panelNumber.Text = RemoteId;
							UpdateTitlebar();
							break;
						case "Eic_CallStateString":
							string status = GetUpdateAttributeValue("Eic_CallStateString");
							this._panelState.Text = status;
							break;
						case "Eic_State":
							if (_iceIntc != null)
							{
								this._panelIcon.Image = PELMEDEX.ThinClient.Resources.InteractionIcons.GetImage(new Interaction(_iceIntc.InteractionId.Id), eIntcSize.e16);
							}
							else
							{
								/** I'm not really sure if we should use this or the code above.  The above doesn't
						 *  get a chance to run since PropertiesForms is created by the CallControl when it
						 *  gets the interactionadded event (as the activecall control)
						 */
								this._panelIcon.Image = PELMEDEX.ThinClient.Resources.InteractionIcons.GetImage(eIntcType.eNone, eIntcState.eNormal, eIntcSize.e16);
							}
							// Forces the status bar to repaint with the new icon.
							_statusbar.Invalidate();
							break;
						case "Eic_Note":
							string note = GetUpdateAttributeValue("Eic_Note");
							if (note != null && note.Length > 0)
							{
								_richtextNotes.Text = note;
								TraceTopics.Interactions.note("PropertiesDialog updated note received intc:{}", m_interactionID);
								TraceTopics.Interactions.verbose("PropertiesDialog new notes {}", note);
							}
							else
							{
								_richtextNotes.Text = String.Empty;
								TraceTopics.Interactions.note("PropertiesDialog no notes set intc:{}", m_interactionID);
							}
							// update the enabled state of the notes controls
							SetAddNoteMaxLength();
							break;
						case "CallLog":
							string log = GetUpdateAttributeValue("CallLog");
							if (log != null && log.Length > 0)
							{
								_richtextLog.Text = log;
								TraceTopics.Interactions.note("PropertiesDialog updated log received intc:{}", m_interactionID);
								TraceTopics.Interactions.verbose("PropertiesDialog new log {}",log);
							}
							else
							{
								_richtextLog.Text = String.Empty;
								TraceTopics.Interactions.note("PropertiesDialog no log set intc:{}", m_interactionID);
							}
							break;
					} // switch (changedName)
				} //try
				catch (Exception exc)
				{
					TraceTopics.Interactions.exception(exc, "PropertiesForm.UpdateDisplay");
				} //catch
			} //else
		} //updateDisplay

        /// <summary>
        /// Displays the remote name for the interaction, or the id if there is no available
        /// remote name-
        /// </summary>
        private void UpdateTitlebar()
        {
            try
            {
                string remoteNameOrId = String.Empty;
                string objectStr = String.Empty;

			if ( _iceIntc != null )
			{
				remoteNameOrId = _iceIntc.RemoteDisplay;
				objectStr = ObjectDisplayName( _iceIntc );
			}
			else if ( _hist != null )
			{
				remoteNameOrId = (string)_hist.Attributes["Eic_RemoteName"];
				// Falls back to the numeric id when the history entry has no remote name.
				if ( remoteNameOrId == null || remoteNameOrId.Length == 0 )
					remoteNameOrId = m_interactionID.ToString();
			}

			// Filled with the remote name or id first and the object type second. A history form
			// passes an empty type. A format error is logged and the title stays as it was.
			this.Text = String.Format(TITLE_BAR_FORMAT,
				remoteNameOrId,				/* Didn't know what else to do so I used the id */
				objectStr					/* Figure out the obj type string */
				);
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "Exception caught in UpdateTitlebar");
            }
        }

		/// <summary>
		/// The first matching type test wins, so a subtype must be tested before any base type
		/// listed here. A null interaction fails every test, throws at InteractionType, and gives
		/// an empty string.
		/// </summary>
		public static string ObjectDisplayName(PELMEDEX.IceLib.Interactions.Interaction intc)
		{
			try
			{
				// This is the right test!
				if ( intc is CallInteraction )
					return OBJECT_CALL;

				if ( intc is ChatInteraction )
					return OBJECT_CHAT;

				if ( intc is EmailInteraction )
					return OBJECT_EMAIL;

				if ( intc is CallbackInteraction )
					return OBJECT_CALLBACK;

				if ( intc is GenericInteraction )
					return OBJECT_GENERIC_OBJECT;

				if ( intc is MonitorInteraction )
					return OBJECT_MONITOR;

				if ( intc is RecorderInteraction )
					return OBJECT_RECORDER;

				if ( intc is PELMEDEX.IceLib.ProcessAutomation.WorkItemInteraction )
					return OBJECT_WORK_ITEM;

				// OBJECT_UNKNOWN takes the interaction type name as its only argument.
				return String.Format( OBJECT_UNKNOWN, intc.InteractionType.ToString() );
			}
			catch (Exception exc)
			{
				TraceTopics.Interactions.exception(exc, "PropertiesForm.ObjectType");
			}

			return String.Empty;
		}

		//sets the max length the Add a note has to be based on text already entered in the notes window
		//note may only be 1024 chars long
		private void SetAddNoteMaxLength()
		{
			// Leaves room for the dated header and a line break within the 1024-character note
			// limit. For example, a 30-character header and 500 characters of existing notes give
			// 1024 - 30 - 500 - 2 = 492. The header holds the current time, so its length can
			// change between this calculation and OnAddNote.
			int remainingTextLength = 1024 - GetPrependText().Length - _richtextNotes.Text.Length - 2; // Account for the crlf
			if (remainingTextLength > 0)
			{
				_textAddNotes.MaxLength = remainingTextLength;
                TraceTopics.Interactions.note("PropertiesForm setting max note length to {} for intc:{}", remainingTextLength, m_interactionID);
			}
			else
			{
				//this should really only happen when a user incorrectly modifies the note by adding new line characters
                _textAddNotes.MaxLength = 256;
				// MaxLength limits only what the user types, so this message can be longer than
				// the 256 set just above.
				_textAddNotes.Text = Localization.LoadString("MAX_NOTE_LENTH_HIT");
				_textAddNotes.Enabled = false;
				// This must follow the Text assignment above, because setting Text raises
				// OnAddNotesTextChanged, which enables the button again for any non-empty text.
				_btAddNote.Enabled = false;
                TraceTopics.Interactions.note("PropertiesForm disabling notes because of max length intc:{}", m_interactionID);
			}
		}

		/// <summary>
		/// Builds the header line: user id, " - ", short date, a space, short time, then a newline.
		/// Its length depends on the user id and the current culture.
		/// </summary>
		private string GetPrependText()
		{
			StringBuilder tb = new StringBuilder();
			tb.Append(ConnManager.LastKnownUserID);
			tb.Append(" - ");
			tb.Append(System.DateTime.Now.ToShortDateString());
			tb.Append(" ");
			tb.Append(System.DateTime.Now.ToShortTimeString());
			tb.Append(System.Environment.NewLine);
			return tb.ToString();
		}

		private void OnAddNote(object sender, System.EventArgs e)
		{
            TraceTopics.Interactions.note("PropertiesDialog adding new note intc:{}", m_interactionID);
			// When the connection is down or the call is gone, nothing is sent and the typed text
			// stays in the box.
			if (ConnManager.Up && !_bCallUnavailable)
			{
				StringBuilder tb = new StringBuilder();
				tb.Append(GetPrependText());
				tb.Append(_textAddNotes.Text);
				tb.Append(System.Environment.NewLine);
				// The two newlines end the entry and leave a blank line before the next one.
				tb.Append(System.Environment.NewLine);
				// Clearing the box raises OnAddNotesTextChanged, which disables the button until
				// more text is typed.
				_textAddNotes.Text = String.Empty;
				try
				{
					_iceIntc.AppendNote(tb.ToString());
				}
				catch (Exception exc)
				{
					TraceTopics.Interactions.exception(exc, "PropertiesForm.OnAddNote intc:{}", _iceIntc);
				}
				TraceTopics.Interactions.verbose("PropertiesForm note ", tb.ToString());
			}
		}

		private void OnAddNotesTextChanged(object sender, System.EventArgs e)
		{
			_btAddNote.Enabled = _textAddNotes.Text.Length > 0;
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			// Load previous location and size, if any are set.
			LocalSettings.LoadFormPosition( this, "InteractionProperties" );
			int tabNumber = LocalSettings.GetValue ( "InteractionProperties\\SelectedTab", 0 );
			// Checks only the upper bound of the saved index. The index refers to whatever tabs
			// this form actually has.
			if(tabNumber < _tabcontrol.TabCount)
				_tabcontrol.SelectedIndex = tabNumber;

			if (_iceIntc != null && _hist == null)
			{
				// Sub to change events
				_iceIntc.AttributesChanged += new EventHandler<AttributesEventArgs>(InteractionUpdated);
				_iceIntc.LostRights += new EventHandler(InteractionLostRights);
				_iceIntc.Deallocated += new EventHandler(InteractionDeallocated);

				/*	This is important because the CallControl below is going to call UpdateSelection, which will cause us
				 *  to query the intc.AccountCodeId property and try to fetch the attribute.  If this call is not complete
				 *  you'll get some KeyNotFoundExceptions when trying to read the AccountCodeId and WrapUpCodeId properties.
				 *  This attribute probably hasn't been cached in the Interaction object unless this dialog has already been
				 *  opened.
				 */
				Interaction thinIntc = new Interaction(_iceIntc.InteractionId.Id);

				//inits the CallControl for setting Account and WrapupCodes and SetTransferQueue
				_accm = new AccountCodeControlManager(_cbAccountCode);
				_accm.AddVisibleBoundControl(_panelAccountCode);
				_accm.Interaction = thinIntc;

				_wuccm = new WrapupCodeControlManager(_cbWrapupCode);
				_wuccm.AddVisibleBoundControl(_panelWrapupCode);
				_wuccm.SetInteractionAndQueue(thinIntc, _scopedQueueName);

				// Now start watching.  Our call backs will then be run.
				_iceIntc.StartWatchingAsync(InterestingAttributes, new System.ComponentModel.AsyncCompletedEventHandler(IceIntc_StartWatchingAsync_Completed), null);

				// WARNING: we can't do much initialization here. We should wait for the IceIntc_StartWatchingAsync
				// to be done and then update controls accordingly.
				// For example, adding log or note info to the fields. If that is done here, later when
				// IceIntc_StartWatchingAsync_Completed is called I go throug AttributesChanged event for each attribute
				// in the interesting attributes list and read props from the interaction object. That is causing order
				// problems and even crashes when we assign the new note or log into the control.
			}
			else
			{
				// History forms do not watch for changes. They fill their fields once, from the
				// attributes stored with the history entry.
				SetFocusNext();
			}
		}

		private void IceIntc_StartWatchingAsync_Completed(object sender, AsyncCompletedEventArgs e)
		{
			try
			{
				// Set initial state of account and wrapup code controls
				_accm.UpdateSelection(_iceIntc.AccountCodeId);
				_wuccm.UpdateSelection(_iceIntc.WrapUpCodeId);
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "Exception caught in IceIntc_StartWatchingAsync_Completed");
			}
			finally
			{
				// Runs even if reading the codes fails, so the notes, log and status fields are
				// still filled in.
				SetFocusNext();
			}
		}

		private void SetFocusNext()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(SetFocusNext));
				return;
			}

			_textAddNotes.Focus();

			// we want to call resume layout so that that function doesn't override this assignment
			int tabNumber = LocalSettings.GetValue ( "InteractionProperties\\SelectedTab", 0 );
			if(tabNumber < _tabcontrol.TabCount)
				_tabcontrol.SelectedIndex = tabNumber;

			// Update display so that notes and logs are added
			// since their events computed earlier (before we set event handlers) were missed.
			// If we depend on events instead of properties in UpdateDisplay, that would not be needed.
			UpdateDisplay(InterestingAttributes);
		}

		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			LocalSettings.SaveFormPosition( this, "InteractionProperties" );
			// The tab is saved by position under one key shared by all these forms. The form
			// closed last decides which tab the next one opens on.
			LocalSettings.SetValue( "InteractionProperties\\SelectedTab", _tabcontrol.SelectedIndex );

            //remove the form from the list of current forms
            try
            {
                lock (_dictCommonForms.SyncRoot)
                {
                    if (_iceIntc != null)
                    {
                        // remove the entry if this is the form registered
                        if (_dictCommonForms.Contains(_iceIntc.InteractionId) &&
                            _dictCommonForms[_iceIntc.InteractionId] == this)
                            _dictCommonForms.Remove(_iceIntc.InteractionId);
                    }
                    else if (_hist != null)
                    {
                        if (_dictCommonForms.Contains(_hist) && _dictCommonForms[_hist] == this)
                            _dictCommonForms.Remove(_hist);
                    }
                }
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "Exception caught in OnClosing");
            }
        }
		
		/// <summary>
		/// This function allows the form to absorb and keypress event that might otherwise be passed on to user-configurable
		/// keyboard shortcuts. This is the event driven portion of the solution; the other is setting the e.Handled parameter
		/// to false in that function, so other controls could still respond to the keypress event.
		/// </summary>
		/// <param name="keyData"> The key data of the key pressed that fired the event.</param>
		/// <returns></returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			bool ret = false;
			try
			{
				// ApplyShortcut decides whether the key is consumed. Any exception counts as not
				// handled.
				ret = _actionManager.ApplyShortcut(keyData);
			}
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, "PropertiesForm.ProcessDialogKey: Caught an exception calling ApplyShortcut");
			}
			return ret;
		}
	} // class Form

}
