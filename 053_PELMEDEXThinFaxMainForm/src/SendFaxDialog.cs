/*
 * Collects fax recipients, a cover page, account codes and delivery settings in a modal Windows
 * Forms dialog before a fax is sent. The constructor seeds the cover page, notification, schedule
 * and transmit options from ConfigurationManager defaults, then fills the account code and cover
 * page combos and watches the user's account code list for changes. Each recipient is a
 * FaxAddressee held in the Tag of a ListViewItem; the four text boxes and the account code combo
 * write straight into the selected item's addressee as the user edits. AddNewRecipient reuses or
 * appends a blank entry for new input, and an expandable directory selector lets address book
 * contacts be added in bulk. Callers read the public properties after the Send button sets
 * DialogResult.OK, which it does only once every remaining recipient has a fax number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.ThinFax.Desktop;
using PELMEDEX.ThinFax.Config;
using PELMEDEX.ThinClient.Common;

using PELMEDEX.ThinFax.Resources;
using Skybound.VisualStyles;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace PELMEDEX.ThinFax.MainForm
{
	/// <summary>
	/// Modal send dialog; the caller reads CoverPageTemplate, DeliveryNotification,
	/// DeliverySchedule, TransmitOptions and Recipients after it closes.
	/// </summary>
	public class SendFaxDialog : Form
	{
		/// <summary>
		/// Source of the allowed account codes; watched for changes from construction until Dispose
		/// calls StopWatching.
		/// </summary>
		private UserAccessListsSettings _UserAccessListsSettings;
		/// <summary>
		/// Used by the Leave handlers of the fax and phone boxes to turn typed numbers into their
		/// display form through QueryPhoneNumberDetails.
		/// </summary>
		private InteractionsManager _interactionsManager;

		/// <summary>
		/// The control that the expander shows and hides; the constructor sets it to the directory
		/// contact selector.
		/// </summary>
		private Control _controlToExpand;

		private Button _cancelButton;
		private FaxCoverPageTemplate _CoverPageTemplate;
		private FaxDeliveryNotification _DeliveryNotification;
		private FaxDeliverySchedule _DeliverySchedule;
		private Button _helpButton;
		private Label label1;
		private ColumnHeader Fax;
		private Label label3;
		private Panel panel2;
		private ErrorProvider _FieldErrorProvider;
		private Label label6;
		private Label label7;
		private Label label2;
		private ExpanderPanel _expanderPanel;
		private DividerPanel _buttonPanel;
		private Button _sendButton;
		private DirectoryContactSelector directoryContactSelector;
		private Button _removeRecipientButton;
		private Button _configureCoverButton;
		private TextBox _companyText;
		private TextBox _phoneText;
		private TextBox _toText;
		private ComboBox _coverPageCombo;
		private ComboBox _accountCodeCombo;
		private ListView _recipientList;
		private Panel _acctCodePanel;
		private GroupBox groupBox2;
		private Button _addAdditionalButton;
		private EdgePanel _recipientsPanel;
		private Panel _addresseePanel;
		private GroupBox recipientsGroupBox;
		private VisualStyleFilter _VisualStyleFilter;
		private TextBox _nameText;
		private ImageList _recipientImages;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Selector size captured in the constructor so that expanding restores the designer size
		/// even if it was changed while hidden.
		/// </summary>
		private Size directorySize;
		/// <summary>
		/// Designer height of the selector; OnExpandedChanged adds it to the form height on expand
		/// and subtracts it on collapse, so both steps move by the same amount.
		/// </summary>
		private int height;

		public SendFaxDialog()
		{
			InitializeComponent();

			// Must run after InitializeComponent, because the group boxes and the style filter are
			// created there.
			FixGroupBoxVisualStyles();

			// These two handlers swap the form's AcceptButton, so Enter adds contacts while the
			// address book has focus.
			directoryContactSelector.GotFocus += new EventHandler(OnAddressBookGotFocus);
			directoryContactSelector.LostFocus += new EventHandler(OnAddressBookLostFocus);

			_controlToExpand = directoryContactSelector;
			this.directorySize = _controlToExpand.Size;

			height = _controlToExpand.Height;
		
			_expanderPanel.ExpandedChanged += new EventHandler(OnExpandedChanged);

			_CoverPageTemplate = new FaxCoverPageTemplate();

			// Do these first - they are the most sacred to user's would-be knowledge
			_DeliveryNotification = new FaxDeliveryNotification();

			// Setup Cover Page values
			if (ConfigurationManager.Instance.DefaultCoverPage != null)
			{
				// Each configured default replaces a template value only when it is non-null;
				// otherwise the value set by the FaxCoverPageTemplate constructor stays.
				_CoverPageTemplate.Name = ConfigurationManager.Instance.DefaultCoverPage;
			}
			if (ConfigurationManager.Instance.DefaultFromName != null)
			{
				_CoverPageTemplate.FromName = ConfigurationManager.Instance.DefaultFromName;
			}
			if (ConfigurationManager.Instance.DefaultFromFax != null)
			{
				_CoverPageTemplate.FromFax = ConfigurationManager.Instance.DefaultFromFax;
			}
			if (ConfigurationManager.Instance.DefaultFromVoice != null)
			{
				_CoverPageTemplate.FromPhone = ConfigurationManager.Instance.DefaultFromVoice;
			}
			if (ConfigurationManager.Instance.DefaultFromCompany != null)
			{
				_CoverPageTemplate.FromCompany = ConfigurationManager.Instance.DefaultFromCompany;
			}
			if (ConfigurationManager.Instance.DefaultComment != null)
			{
				_CoverPageTemplate.Comments = ConfigurationManager.Instance.DefaultComment;
			}

			// The Valid flags decide whether the setting applies at all; when it does,
			// notification is on only if the flag is set and the matching address is non-empty,
			// e.g. NotifyOnFailure true with FailureEmail "" gives false.
			if (ConfigurationManager.Instance.NotifyOnFailureValid == true)
			{
				_DeliveryNotification.NotifyOnFailure = ConfigurationManager.Instance.NotifyOnFailure && 
					ConfigurationManager.Instance.FailureEmail != null && ConfigurationManager.Instance.FailureEmail != String.Empty;
			}
			if (ConfigurationManager.Instance.NotifyOnSuccessValid == true)
			{
				_DeliveryNotification.NotifyOnSuccess = ConfigurationManager.Instance.NotifyOnSuccess && 
					ConfigurationManager.Instance.NotificationEmail != null && ConfigurationManager.Instance.NotificationEmail != String.Empty;
			}
			// The addresses are copied whether or not notification ended up enabled.
			if (ConfigurationManager.Instance.NotificationEmail != null)
			{
				_DeliveryNotification.NotifyEmail = ConfigurationManager.Instance.NotificationEmail;
			}
			if (ConfigurationManager.Instance.FailureEmail != null)
			{
				_DeliveryNotification.FailureEmail = ConfigurationManager.Instance.FailureEmail;
			}
			
			// Setup Delivery Schedule
			_DeliverySchedule = new FaxDeliverySchedule();
			// Nothing in this dialog changes the delivery type after this point.
			_DeliverySchedule.Type = FaxDeliveryType.Immediate;
			
			// Setup Transmit Options
			_TransmitOptions = new FaxTransmitOptions();

			// The transmit options follow the same rule: a value is applied only when it is
			// non-null or its Valid flag is set.
			if (ConfigurationManager.Instance.DefaultFaxGroup != null)
			{
				_TransmitOptions.DeviceGroup = ConfigurationManager.Instance.DefaultFaxGroup;
			}
			if (ConfigurationManager.Instance.TransmissionSpeedValid == true)
			{
				_TransmitOptions.MaxTransmissionRate = ConfigurationManager.Instance.TransmissionSpeed;
			}
			if (ConfigurationManager.Instance.PageHeader != null)
			{
				_TransmitOptions.PageHeader = ConfigurationManager.Instance.PageHeader;
			}
			if (ConfigurationManager.Instance.RetryAttemptsValid == true)
			{
				_TransmitOptions.Retries = ConfigurationManager.Instance.RetryAttempts;
			}
			if (ConfigurationManager.Instance.RetryDelayValid == true)
			{
				_TransmitOptions.RetryDelay = ConfigurationManager.Instance.RetryDelay;
			}
			if (ConfigurationManager.Instance.StationId != null)
			{
				_TransmitOptions.StationId = ConfigurationManager.Instance.StationId;
			}
             
			PeopleManager pm = PeopleManager.GetInstance(ConnManager.IceLibSession);
			// Must be created before StartWatching and PopulateAccountCodes run below, because
			// both of them use it.
			_UserAccessListsSettings = new UserAccessListsSettings(pm);

			_interactionsManager = InteractionsManager.GetInstance(ConnManager.IceLibSession);

			// start watching for changes
			StartWatching();

			// Populate the account code list
			PopulateAccountCodes();

			// Populate the cover page list
			PopulateCoverPages();
		
		}

		/// <summary>
		/// Applies the Skybound text-control style to both group boxes so their captions render
		/// with the visual style.
		/// </summary>
		private void FixGroupBoxVisualStyles()
		{
			this._VisualStyleFilter.SetVisualStyleEnhanced(this.recipientsGroupBox, Skybound.VisualStyles.VisualStyleEnhanced.TextControl);
			this._VisualStyleFilter.SetVisualStyleEnhanced(this.groupBox2, Skybound.VisualStyles.VisualStyleEnhanced.TextControl);
		}

		/// <summary>
		/// StopWatching detaches UserSettingsChanged before the controls go away, so a late account
		/// code change no longer rebuilds a disposed combo.
		/// </summary>
		protected override void Dispose( bool disposing ) 
		{
			if (disposing) 
			{
				StopWatching();

				directoryContactSelector.Dispose();

				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Keeps the dialog on screen when it grows, for example after the directory expands: with
		/// a working area 1000 high, Top 700 and Height 400, Top becomes 600; Math.Max stops Top
		/// from going negative when the form is taller than the area.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);

			// Make sure dialog is on entirely visible
			Screen scr = Screen.FromHandle(this.Handle);
			if ( (this.Top + this.Height) > scr.WorkingArea.Height)
			{
				this.Top = Math.Max(0, scr.WorkingArea.Height - this.Height);
			}
		}

		/// <summary>
		/// Send stays disabled only when the list is empty or holds a single blank entry; with two
		/// or more items it is enabled, and the Send click then drops blanks and checks fax
		/// numbers.
		/// </summary>
		private void EvaluateSendButtonCondition()
		{
			if ( _recipientList.Items.Count == 0 || (_recipientList.Items.Count == 1 && FaxAddresseeEmpty(_recipientList.Items[0].Tag as FaxAddressee)) )
			{
				_sendButton.Enabled = false;
			}
			else
			{
				_sendButton.Enabled = true;
			}
		}

		/// <summary>
		/// Walks SelectedItems backwards because each Remove shrinks that collection;
		/// AddNewRecipient then selects a blank entry, reusing one or creating one.
		/// </summary>
		private void RemoveSelectedRecipients()
		{
			for (int i = _recipientList.SelectedItems.Count - 1; i >= 0 ; --i)
			{
				ListViewItem item = _recipientList.SelectedItems[i];
				_recipientList.Items.Remove(item);
			}

			AddNewRecipient();
			EvaluateSendButtonCondition();
		}

		/// <summary>
		/// Adds each contact that is not listed yet as a ContactFaxAddressee, then leaves one fresh
		/// blank entry selected for typing.
		/// </summary>
		private void AddAddressBookRecipients(List<ContactEntry> entries)
		{
			// Remove any "blank" items first
			int i;
			// Blanks are removed first so that the new contacts come before the single blank entry
			// that AddNewRecipient adds at the end; the loop runs backwards so RemoveAt does not
			// shift items it has yet to check.
			for (i = _recipientList.Items.Count - 1; i >= 0; --i)
			{
				FaxAddressee faxAddressee = _recipientList.Items[i].Tag as FaxAddressee;
				if (FaxAddresseeEmpty(faxAddressee))
				{
					_recipientList.Items.RemoveAt(i);
				}
			}

			// Use the user's default account-code, if it has on
			string defaultCode = ( (ConfigurationManager.Instance.DefaultAccountCode != null) ? ConfigurationManager.Instance.DefaultAccountCode : String.Empty );

			// If it's empty, though, that means we should eventually use the first item in the items list,
			//  which should be blank.  If there are more items than that, we should use the first.
			if ( String.IsNullOrEmpty(defaultCode) && _accountCodeCombo.Items.Count > 0)
			{
				// Item 0 is the "none" entry added by PopulateAccountCodes, whose Id is
				// String.Empty, so in that case the code stays empty.
				defaultCode = ( (AccountCodeComboBoxItem)_accountCodeCombo.Items[0] ).Id;
			}

			ContactFaxAddressee entryAddressee = null;
			bool bAlreadyHas;
			foreach (ContactEntry entry in entries)
			{
				bAlreadyHas = false;
				foreach (ListViewItem item in _recipientList.Items)
				{
					ContactFaxAddressee addressee = item.Tag as ContactFaxAddressee;
					// A contact counts as already listed when an existing ContactFaxAddressee
					// holds the same ContactEntry under ==; hand-typed FaxAddressee items never
					// match.
					if ( (addressee != null) && (addressee.ContactEntry == entry) )
					{
						bAlreadyHas = true;
						break;
					}
				}
				if ( ! bAlreadyHas )
				{
					entryAddressee = new ContactFaxAddressee();
					entryAddressee.ContactEntry = entry;

					entryAddressee.AccountCode = defaultCode;

					entryAddressee.Company = entry.Company;
					entryAddressee.Fax = entry.Fax.PhoneNumber;
					entryAddressee.Name = entry.DisplayName;
					// Uses the second business phone when the first business phone number is null
					// or empty.
					entryAddressee.Phone = String.IsNullOrEmpty(entry.BusinessPhone.PhoneNumber)? entry.BusinessPhone2.PhoneNumber: entry.BusinessPhone.PhoneNumber; 

					ListViewItem item = new ListViewItem();
					item.Tag = entryAddressee;
					item.Text = FormatAddresseDisplayInfo(entryAddressee);
					_recipientList.Items.Add(item);
				}
			}
			// Clears the directory selection so the same contacts are not offered again on the
			// next Add click.
			this.directoryContactSelector.ClearSelectedEntries();

			// Create a new blank recipient
			AddNewRecipient();
		}

		/// <summary>
		/// Prepares the list for a new manual recipient: it resets the account combo to the
		/// configured default, selects the first blank item or appends one, and clears and focuses
		/// the edit boxes.
		/// </summary>
		private void AddNewRecipient()
		{
			// Clearing raises SelectedIndexChanged, which empties the edit boxes and resets the
			// combo; this is done first so the account code chosen next is not wiped by that
			// handler.
			_recipientList.SelectedItems.Clear();

			// Select the correct account code
			string accountCode = ( (ConfigurationManager.Instance.DefaultAccountCode != null) ? ConfigurationManager.Instance.DefaultAccountCode : String.Empty );
			// SetSelectedAccountCode sets index -1 when the default is not in the list, and the
			// check below then falls back to item 0.
			SetSelectedAccountCode(accountCode);

			// Make sure something's selected before we move on
			if (_accountCodeCombo.SelectedIndex == -1 && _accountCodeCombo.Items.Count > 0 )
			{
				_accountCodeCombo.SelectedIndex = 0;
			}

			// Try to look for a blank one
			FaxAddressee addressee = null;
			int i = 0;
			for (; i < _recipientList.Items.Count; ++i)
			{
				ListViewItem item = _recipientList.Items[i];
				FaxAddressee tmpAddressee = item.Tag as FaxAddressee;
				if (FaxAddresseeEmpty(tmpAddressee))
				{
					addressee  = tmpAddressee;
					break;
				}
			}
			// The loop ends with i below Count only when it broke on a blank item, so i then
			// points at the entry to reuse.
			if (i < _recipientList.Items.Count)
			{
				// The reused blank takes the account code now selected in the combo, which
				// replaces any code it held before.
				SetAddresseeAccountCode(addressee);

				// Select it
				_recipientList.Items[i].Selected = true;
				_recipientList.Items[i].EnsureVisible();
			}
			else
			{
				addressee = new FaxAddressee();

				SetAddresseeAccountCode(addressee);

				// Create Def One
				ListViewItem item = new ListViewItem();
				item.Selected = true;
				item.Focused = true;
				item.Tag = addressee;
				_recipientList.Items.Add(item);
				item.EnsureVisible();
			}

			EvaluateSendButtonCondition();

			// Clear and focus the fax field
			_toText.Clear();
			_nameText.Clear();
			_companyText.Clear();
			_phoneText.Clear();

			// Focus
			_toText.Focus();
		}

		/// <summary>
		/// An addressee is blank when it is null or when Name, Fax, Company and Phone all equal
		/// String.Empty; any other value in a field, including null or a space, makes it non-blank.
		/// </summary>
		private bool FaxAddresseeEmpty(FaxAddressee listAddressee)
		{
			if ( listAddressee == null || (listAddressee.Name == String.Empty && listAddressee.Fax == String.Empty && listAddressee.Company == String.Empty && listAddressee.Phone == String.Empty) )
			{
				return true;
			}
			return false;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendFaxDialog));
			this._buttonPanel = new PELMEDEX.ThinClient.Common.DividerPanel();
			this._helpButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._sendButton = new System.Windows.Forms.Button();
			this._coverPageCombo = new System.Windows.Forms.ComboBox();
			this._accountCodeCombo = new System.Windows.Forms.ComboBox();
			this._recipientList = new System.Windows.Forms.ListView();
			this.Fax = new System.Windows.Forms.ColumnHeader();
			this._recipientImages = new System.Windows.Forms.ImageList(this.components);
			this._removeRecipientButton = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this._configureCoverButton = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this._companyText = new System.Windows.Forms.TextBox();
			this._phoneText = new System.Windows.Forms.TextBox();
			this._toText = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this._nameText = new System.Windows.Forms.TextBox();
			this._recipientsPanel = new PELMEDEX.ThinClient.Common.EdgePanel();
			this._addAdditionalButton = new System.Windows.Forms.Button();
			this._acctCodePanel = new System.Windows.Forms.Panel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this._addresseePanel = new System.Windows.Forms.Panel();
			this.recipientsGroupBox = new System.Windows.Forms.GroupBox();
			this._expanderPanel = new PELMEDEX.ThinFax.MainForm.ExpanderPanel();
			this.directoryContactSelector = new PELMEDEX.ThinFax.MainForm.DirectoryContactSelector();
			this._FieldErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this._VisualStyleFilter = new Skybound.VisualStyles.VisualStyleFilter();
			this._buttonPanel.SuspendLayout();
			this.panel2.SuspendLayout();
			this._recipientsPanel.SuspendLayout();
			this._acctCodePanel.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this._addresseePanel.SuspendLayout();
			this.recipientsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._FieldErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// _buttonPanel
			// 
			this._buttonPanel.BorderSide = System.Windows.Forms.Border3DSide.Top;
			this._buttonPanel.Controls.Add(this._helpButton);
			this._buttonPanel.Controls.Add(this._cancelButton);
			this._buttonPanel.Controls.Add(this._sendButton);
			resources.ApplyResources(this._buttonPanel, "_buttonPanel");
			this._buttonPanel.Name = "_buttonPanel";
			// 
			// _helpButton
			// 
			resources.ApplyResources(this._helpButton, "_helpButton");
			this._helpButton.Name = "_helpButton";
			this._helpButton.Click += new System.EventHandler(this._helpButton_Click);
			// 
			// _cancelButton
			// 
			resources.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Name = "_cancelButton";
			// 
			// _sendButton
			// 
			resources.ApplyResources(this._sendButton, "_sendButton");
			this._sendButton.Name = "_sendButton";
			this._sendButton.Click += new System.EventHandler(this._sendButton_Click);
			// 
			// _coverPageCombo
			// 
			this._coverPageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this._coverPageCombo, "_coverPageCombo");
			this._coverPageCombo.Name = "_coverPageCombo";
			this._coverPageCombo.SelectionChangeCommitted += new System.EventHandler(this._coverPageCombo_SelectionChangeCommitted);
			// 
			// _accountCodeCombo
			// 
			resources.ApplyResources(this._accountCodeCombo, "_accountCodeCombo");
			this._accountCodeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._accountCodeCombo.Name = "_accountCodeCombo";
			this._accountCodeCombo.SelectionChangeCommitted += new System.EventHandler(this._accountCodeCombo_SelectionChangeCommitted);
			// 
			// _recipientList
			// 
			resources.ApplyResources(this._recipientList, "_recipientList");
			this._recipientList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Fax});
			this._recipientList.FullRowSelect = true;
			this._recipientList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this._recipientList.HideSelection = false;
			this._recipientList.Name = "_recipientList";
			this._recipientList.SmallImageList = this._recipientImages;
			this._recipientList.UseCompatibleStateImageBehavior = false;
			this._recipientList.View = System.Windows.Forms.View.Details;
			this._recipientList.SelectedIndexChanged += new System.EventHandler(this._recipientList_SelectedIndexChanged);
			this._recipientList.KeyDown += new System.Windows.Forms.KeyEventHandler(this._recipientList_KeyDown);
			// 
			// Fax
			// 
			resources.ApplyResources(this.Fax, "Fax");
			// 
			// _recipientImages
			// 
			this._recipientImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_recipientImages.ImageStream")));
			this._recipientImages.TransparentColor = System.Drawing.Color.Transparent;
			this._recipientImages.Images.SetKeyName(0, "");
			// 
			// _removeRecipientButton
			// 
			resources.ApplyResources(this._removeRecipientButton, "_removeRecipientButton");
			this._removeRecipientButton.Name = "_removeRecipientButton";
			this._removeRecipientButton.Click += new System.EventHandler(this._removeRecipientButton_Click);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// _configureCoverButton
			// 
			resources.ApplyResources(this._configureCoverButton, "_configureCoverButton");
			this._configureCoverButton.Name = "_configureCoverButton";
			this._configureCoverButton.Click += new System.EventHandler(this._configureCoverButton_Click);
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.label6);
			this.panel2.Controls.Add(this._companyText);
			this.panel2.Controls.Add(this._phoneText);
			this.panel2.Controls.Add(this._toText);
			this.panel2.Controls.Add(this.label7);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this._nameText);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// _companyText
			// 
			resources.ApplyResources(this._companyText, "_companyText");
			this._companyText.Name = "_companyText";
			this._companyText.TextChanged += new System.EventHandler(this._companyText_TextChanged);
			// 
			// _phoneText
			// 
			resources.ApplyResources(this._phoneText, "_phoneText");
			this._phoneText.Name = "_phoneText";
			this._phoneText.TextChanged += new System.EventHandler(this._phoneText_TextChanged);
			this._phoneText.Leave += new System.EventHandler(this._phoneText_Leave);
			// 
			// _toText
			// 
			resources.ApplyResources(this._toText, "_toText");
			this._toText.Name = "_toText";
			this._toText.TextChanged += new System.EventHandler(this._toText_TextChanged);
			this._toText.Leave += new System.EventHandler(this._toText_Leave);
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// _nameText
			// 
			resources.ApplyResources(this._nameText, "_nameText");
			this._nameText.Name = "_nameText";
			this._nameText.TextChanged += new System.EventHandler(this._nameText_TextChanged);
			// 
			// _recipientsPanel
			// 
			resources.ApplyResources(this._recipientsPanel, "_recipientsPanel");
			this._recipientsPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this._recipientsPanel.Controls.Add(this._recipientList);
			this._recipientsPanel.Controls.Add(this._removeRecipientButton);
			this._recipientsPanel.Controls.Add(this._addAdditionalButton);
			this._recipientsPanel.EdgeRadius = 8;
			this._recipientsPanel.Name = "_recipientsPanel";
			// 
			// _addAdditionalButton
			// 
			resources.ApplyResources(this._addAdditionalButton, "_addAdditionalButton");
			this._addAdditionalButton.Name = "_addAdditionalButton";
			this._addAdditionalButton.Click += new System.EventHandler(this._addAdditionalButton_Click);
			// 
			// _acctCodePanel
			// 
			this._acctCodePanel.Controls.Add(this._accountCodeCombo);
			this._acctCodePanel.Controls.Add(this.label3);
			resources.ApplyResources(this._acctCodePanel, "_acctCodePanel");
			this._acctCodePanel.Name = "_acctCodePanel";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this._configureCoverButton);
			this.groupBox2.Controls.Add(this._coverPageCombo);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// _addresseePanel
			// 
			this._addresseePanel.Controls.Add(this._acctCodePanel);
			this._addresseePanel.Controls.Add(this.panel2);
			resources.ApplyResources(this._addresseePanel, "_addresseePanel");
			this._addresseePanel.Name = "_addresseePanel";
			// 
			// recipientsGroupBox
			// 
			resources.ApplyResources(this.recipientsGroupBox, "recipientsGroupBox");
			this.recipientsGroupBox.Controls.Add(this._expanderPanel);
			this.recipientsGroupBox.Controls.Add(this._addresseePanel);
			this.recipientsGroupBox.Controls.Add(this._recipientsPanel);
			this.recipientsGroupBox.Controls.Add(this.directoryContactSelector);
			this.recipientsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.recipientsGroupBox.Name = "recipientsGroupBox";
			this.recipientsGroupBox.TabStop = false;
			// 
			// _expanderPanel
			// 
			resources.ApplyResources(this._expanderPanel, "_expanderPanel");
			this._expanderPanel.Cursor = System.Windows.Forms.Cursors.Hand;
			this._expanderPanel.Expanded = false;
			this._expanderPanel.HoverColor = System.Drawing.SystemColors.Info;
			this._expanderPanel.MaximumSize = new System.Drawing.Size(9999, 18);
			this._expanderPanel.MinimumSize = new System.Drawing.Size(0, 18);
			this._expanderPanel.Name = "_expanderPanel";
			// 
			// directoryContactSelector
			// 
			resources.ApplyResources(this.directoryContactSelector, "directoryContactSelector");
			this.directoryContactSelector.MinimumSize = new System.Drawing.Size(363, 224);
			this.directoryContactSelector.Name = "directoryContactSelector";
			// 
			// _FieldErrorProvider
			// 
			this._FieldErrorProvider.ContainerControl = this;
			resources.ApplyResources(this._FieldErrorProvider, "_FieldErrorProvider");
			// 
			// SendFaxDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this._sendButton;
			this.CancelButton = this._cancelButton;
			this.Controls.Add(this.recipientsGroupBox);
			this.Controls.Add(this._buttonPanel);
			this.Controls.Add(this.groupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SendFaxDialog";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.SendFaxDialog_Load);
			this._buttonPanel.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this._recipientsPanel.ResumeLayout(false);
			this._acctCodePanel.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this._addresseePanel.ResumeLayout(false);
			this.recipientsGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._FieldErrorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Transmit options built in the constructor from configuration; nothing else in this
		/// dialog writes to them.
		/// </summary>
		private FaxTransmitOptions _TransmitOptions;

		public FaxCoverPageTemplate CoverPageTemplate
		{
			get
			{
				return _CoverPageTemplate;
			}
		}

		public FaxDeliveryNotification DeliveryNotification
		{
			get
			{
				return _DeliveryNotification;
			}
		}

		public FaxDeliverySchedule DeliverySchedule
		{
			get
			{
				return _DeliverySchedule;
			}
		}

		public FaxTransmitOptions TransmitOptions
		{
			get
			{
				return _TransmitOptions;
			}
		}

		/// <summary>
		/// Builds a new collection on every read from the FaxAddressee objects in the item Tags;
		/// items whose Tag is not a FaxAddressee are skipped, and blanks are included unless the
		/// Send click has already removed them.
		/// </summary>
		public AddresseeCollection Recipients
		{
			get
			{
				AddresseeCollection recipients = new AddresseeCollection();

				foreach (ListViewItem item in _recipientList.Items)
				{
					FaxAddressee addressee = item.Tag as FaxAddressee;
					if (addressee != null)
					{
						recipients.Add(addressee);
					}
				}

				return recipients;
			}
		}

		// Populates the cover page combo box
		private void PopulateCoverPages()
		{
            // Keeps the current choice across a rebuild: it starts from the template name and uses
            // the combo's SelectedText when something is already selected.
            string selectedCoverPage = _CoverPageTemplate.Name;
			if (_coverPageCombo.SelectedIndex > -1 )
			{
				selectedCoverPage = _coverPageCombo.SelectedText;
			}
			_coverPageCombo.Items.Clear();

            // Index 0 is the "none" entry: its Name is null, so it shows COVER_PAGE_NONE, and its
            // Id is String.Empty.
            _coverPageCombo.Items.Add(new CoverPageComboBoxItem(null, String.Empty));

			try
			{
				foreach (string coverPage in ConfigurationManager.Instance.CoverPages)
				{
                    // A configured cover page uses its name as both Name and Id, so a match
                    // against the remembered name selects it.
                    CoverPageComboBoxItem item = new CoverPageComboBoxItem(coverPage, coverPage);
					int newIndex = _coverPageCombo.Items.Add(item);
					if (coverPage == selectedCoverPage)
					{
						_coverPageCombo.SelectedIndex = newIndex;
					}
				}
			}
			catch (Exception ex)
			{
				// A failure while reading the configured pages is only traced; the pages added so
				// far stay in the combo.
				TraceTopics.MainForm.exception(ex, "PopulateCoverPages");
			}

			if (_coverPageCombo.SelectedIndex == -1)
			{
				// Falls back to the "none" entry when no configured page matched.
				_coverPageCombo.SelectedIndex = 0;
			}
			// The configure button is enabled only for a real cover page; index 0 is "none".
			_configureCoverButton.Enabled = (_coverPageCombo.SelectedIndex > 0);
		}

        //Populates the account code combo box
        void PopulateAccountCodes()
        {
            // The current selection's Id wins over the configured default, so a rebuild caused by
            // UserSettingsChanged keeps the user's choice.
            string selectedAccountCode = ((ConfigurationManager.Instance.DefaultAccountCode != null) ? ConfigurationManager.Instance.DefaultAccountCode : String.Empty);
            if (_accountCodeCombo.SelectedIndex > -1)
            {
                AccountCodeComboBoxItem item = (AccountCodeComboBoxItem)_accountCodeCombo.SelectedItem;
                selectedAccountCode = item.Id;
            }

            _accountCodeCombo.Items.Clear();

            // Index 0 is the "none" entry, whose Id is String.Empty; code elsewhere relies on it
            // being first.
            _accountCodeCombo.Items.Add(new AccountCodeComboBoxItem(null));

            try
            {
                ReadOnlyCollection<AccountCode> accountCodes = _UserAccessListsSettings.AccountCodesList;

                foreach(AccountCode accountCode in accountCodes)
                {
                    AccountCodeComboBoxItem item = new AccountCodeComboBoxItem(accountCode);
                    int newIndex = _accountCodeCombo.Items.Add(item);
                    // Codes are matched by Id; when none matches, the selection stays at -1 until
                    // the fallback below.
                    if (accountCode.Id == selectedAccountCode)
                    {
                        _accountCodeCombo.SelectedIndex = newIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while reading the list is only traced, leaving the "none" entry and
                // any codes added before it.
                TraceTopics.MainForm.exception(ex, "PopulateAccountCodes");
            }

            // If there are zero or one accounts codes allowed outside of the empty account code
            if (_accountCodeCombo.Items.Count < 2)
            {
                // Makes sure the account code for this fax is the "local" account code
                _acctCodePanel.Visible = false;
            }
            else
            {
                // The panel shows when at least one real code exists besides "none", e.g. one
                // allowed code gives Count 2; with fewer it is hidden, leaving only the "none"
                // entry to pick.
                _acctCodePanel.Visible = true;
                if (_accountCodeCombo.SelectedIndex == -1)
                {
                    _accountCodeCombo.SelectedIndex = 0;
                }
            }
        }

		/// <summary>
		/// Copies the Id of the selected combo item onto the addressee; when the addressee is null
		/// or nothing is selected, the addressee keeps its previous code.
		/// </summary>
		private void SetAddresseeAccountCode(FaxAddressee addressee)
		{
			// Make sure there's something selected in the combo
			if (addressee != null && _accountCodeCombo.SelectedIndex >= 0)
			{
				AccountCodeComboBoxItem selectedItem = (AccountCodeComboBoxItem)_accountCodeCombo.SelectedItem;
				addressee.AccountCode = selectedItem.Id;
			}
		}

		/// <summary>
		/// A linear search by Id; an unknown code leaves selectIndex at -1, which clears the combo
		/// selection, while "" selects the "none" entry at index 0.
		/// </summary>
		private void SetSelectedAccountCode(string codeToSelect)
		{
			int selectIndex = -1;
			foreach (AccountCodeComboBoxItem item in _accountCodeCombo.Items)
			{
				if (item.Id == codeToSelect)
				{
					selectIndex = _accountCodeCombo.Items.IndexOf(item);
					break;
				}
			}
			_accountCodeCombo.SelectedIndex = selectIndex;
		}

		/// <summary>
		/// Builds the list row text as the fax number plus the name in parentheses when one is
		/// given, e.g. Fax "555-0100" and Name "Ann" give "555-0100 (Ann)"; a null addressee gives
		/// "".
		/// </summary>
		private string FormatAddresseDisplayInfo(FaxAddressee addressee)
		{
			StringBuilder sb = new StringBuilder();

			if (addressee != null)
			{
				// Return the fax number and the inputted name, if there is any
				sb.Append(addressee.Fax);

				// Only if the user's given a name, though
				if (addressee.Name != String.Empty)
				{
					sb.AppendFormat(" ({0})", addressee.Name);
				}
			}

			return sb.ToString();
		}

		private void StartWatching()
		{
			// The handler is attached before watching starts, so no change notification is missed;
			// only the account code list attribute is watched.
			_UserAccessListsSettings.WatchedAttributesChanged += new EventHandler<WatchedAttributesEventArgs>(UserSettingsChanged);
			try
			{
				ArrayList attributes = new ArrayList();
				attributes.Add(UserAccessListsAttributes.AccountCodesList);

				_UserAccessListsSettings.StartWatching((string[])attributes.ToArray(typeof(string)));
			}
			catch (Exception ex)
			{
				// A failure to start watching is only traced, so the combo then keeps the list
				// read at construction.
				TraceTopics.MainForm.exception(ex, "StartWatching");
			}
		}

		private void StopWatching()
		{
			// The null check covers a Dispose that runs before the settings object was created.
			if (_UserAccessListsSettings != null)
			{
				_UserAccessListsSettings.WatchedAttributesChanged -= new EventHandler<WatchedAttributesEventArgs>(UserSettingsChanged);
				try
				{
					// Stopping is asynchronous; errors from it reach
					// UserAccessStopWatchingCompleted and are traced there.
					_UserAccessListsSettings.StopWatchingAsync(new AsyncCompletedEventHandler(UserAccessStopWatchingCompleted), null);
				}
				catch (Exception ex)
				{
					TraceTopics.MainForm.exception(ex, "StopWatching");
				}
			}
		}

		private void UserAccessStopWatchingCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				TraceTopics.MainForm.exception(e.Error, "UserAccessStopWatchingCompleted");
			}
		}

		#region Event Handlers

        /// <summary>
        /// Rebuilds the account code combo when the watched list changes; PopulateAccountCodes
        /// keeps the current selection when its Id is still present.
        /// </summary>
        void UserSettingsChanged(object sender, WatchedAttributesEventArgs e)
        {

            string[] changedAttributes = e.AttributeNames;
            foreach (string attribute in changedAttributes)
            {
                if (attribute == UserAccessListsAttributes.AccountCodesList)
                {
                    PopulateAccountCodes();
                }
            }
        }


		/// <summary>
		/// Runs once the form loads: it selects or creates the first blank recipient and starts
		/// with the directory selector hidden.
		/// </summary>
		private void SendFaxDialog_Load(object sender, EventArgs e)
		{
			// Set active controls
			this.ActiveControl = this._toText;

			AddNewRecipient();

			// Hide the control
			this._controlToExpand.Visible = false;
			// The selector is already hidden, so the collapse branch of OnExpandedChanged does not
			// run and the form height is not reduced.
			this._expanderPanel.Expanded = false;
		}

		/// <summary>
		/// Edits the sender details of the template through a child dialog; the values are written
		/// back only on OK, so Cancel leaves the template unchanged.
		/// </summary>
		private void _configureCoverButton_Click(object sender, System.EventArgs e)
		{
			CoverPageDetailsDialog dialog = new CoverPageDetailsDialog();

			dialog.Company = this._CoverPageTemplate.FromCompany;
			dialog.Phone = this._CoverPageTemplate.FromPhone;
			dialog.From = this._CoverPageTemplate.FromName;
			dialog.Fax = this._CoverPageTemplate.FromFax;
			dialog.Comments = this._CoverPageTemplate.Comments;

			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				this._CoverPageTemplate.FromCompany = dialog.Company;
				this._CoverPageTemplate.FromPhone = dialog.Phone;
				this._CoverPageTemplate.FromName = dialog.From;
				this._CoverPageTemplate.FromFax = dialog.Fax;
				this._CoverPageTemplate.Comments = dialog.Comments;
			}
		}

		private void _removeRecipientButton_Click(object sender, EventArgs e)
		{
			RemoveSelectedRecipients();
		}

		private void _recipientList_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete removes every selected recipient, the same as the remove button.
			if (e.KeyCode == Keys.Delete)
			{
				RemoveSelectedRecipients();
			}
		}

		/// <summary>
		/// Loads the first selected addressee into the edit boxes only while the list has focus,
		/// meaning the user picked it; selections made in code leave the boxes as they are.
		/// </summary>
		private void _recipientList_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListView.SelectedIndexCollection indexes = _recipientList.SelectedIndices;
			int selectedIndex = indexes.Count > 0 ? _recipientList.SelectedIndices[0] : -1;

			ListViewItem selectedItem = null;

			if (selectedIndex > -1)
			{
				selectedItem = _recipientList.Items[selectedIndex];
				if (_recipientList.Focused)
				{
					FaxAddressee addressee = selectedItem.Tag as FaxAddressee;
					if (addressee != null)
					{
						_toText.Text = addressee.Fax;
						if (_toText.Text == String.Empty)
						{
							// A selected recipient with no fax number shows the missing-number
							// error right away.
							this._FieldErrorProvider.SetError(_toText, Localization.LoadString("MISSING_FAX_NUMBER"));
						}
						_nameText.Text = addressee.Name;
						_companyText.Text = addressee.Company;
						_phoneText.Text = addressee.Phone;
						SetSelectedAccountCode(addressee.AccountCode);
					}
				}
			}
			else
			{
				// Clear the text-boxes
				this._FieldErrorProvider.SetError(_toText, String.Empty);
				_toText.Clear();
				_nameText.Clear();
				_companyText.Clear();
				_phoneText.Clear();

				_accountCodeCombo.SelectedIndex = -1;
			}

			// Only allow editing on textboxes if one is selected
			bool enabled = (indexes.Count == 1);
			// Editing is allowed only with exactly one item selected; with several, the boxes show
			// the first one but stay disabled.
			_toText.Enabled = _nameText.Enabled = _companyText.Enabled = _phoneText.Enabled = _accountCodeCombo.Enabled = enabled;

			// Image 0 marks the selected row and -1 clears the others; the list is refreshed only
			// if some icon actually changed.
			bool refresh = false;
			foreach (ListViewItem item in _recipientList.Items)
			{
				if (item == selectedItem)
				{
					if (item.ImageIndex != 0)
					{
						item.ImageIndex = 0;
						refresh = true;
					}
				}
				else
				{
					if (item.ImageIndex != -1)
					{
						item.ImageIndex = -1;
						refresh = true;
					}
				}
			}
			if (refresh)
			{
				_recipientList.Refresh();
			}
		}

		/// <summary>
		/// Acts only while the box has focus, so text set in code by SelectedIndexChanged does not
		/// write back into the addressee; user typing updates the addressee's Fax and its row text
		/// on every keystroke.
		/// </summary>
		private void _toText_TextChanged(object sender, EventArgs e)
		 	{
		 		if (_toText.Focused)
		 		{
		 			// On user-entered input, remove the error icon and reset the string
		 			this._FieldErrorProvider.SetError(_toText, "");

		 			// User has typed into the fax text-box
		 			ListView.SelectedIndexCollection indexes = _recipientList.SelectedIndices;
		 			int selectedIndex = indexes.Count > 0 ? _recipientList.SelectedIndices[0] : -1;
		 			if (selectedIndex >= 0)
		 			{
		 				ListViewItem selectedItem = _recipientList.Items[selectedIndex];
		 
		 				FaxAddressee addressee = selectedItem.Tag as FaxAddressee;
		 				if (addressee != null)
		 				{
		 					addressee.Fax = _toText.Text;
		 				}
		 				selectedItem.Text = FormatAddresseDisplayInfo(addressee);
		 			}
		 
		 			EvaluateSendButtonCondition();
		 		}
		 	}

		/// <summary>
		/// Same write-through as the fax box, for the addressee's Name.
		/// </summary>
		private void _nameText_TextChanged(object sender, EventArgs e)
		{
			if (_nameText.Focused)
			{
				// User has typed into the name text-box
				ListView.SelectedIndexCollection indexes = _recipientList.SelectedIndices;
				int selectedIndex = indexes.Count > 0 ? _recipientList.SelectedIndices[0] : -1;
				if (selectedIndex >= 0)
				{
					ListViewItem selectedItem = _recipientList.Items[selectedIndex];

					FaxAddressee addressee = selectedItem.Tag as FaxAddressee;
					if (addressee != null)
					{
						addressee.Name = _nameText.Text;
					}
					selectedItem.Text = FormatAddresseDisplayInfo(addressee);
				}

				EvaluateSendButtonCondition();
			}
		}

		/// <summary>
		/// Same write-through as the fax box, for the addressee's Company.
		/// </summary>
		private void _companyText_TextChanged(object sender, EventArgs e)
		{
			if (_companyText.Focused)
			{
				// User has typed into the company text-box
				ListView.SelectedIndexCollection indexes = _recipientList.SelectedIndices;
				int selectedIndex = indexes.Count > 0 ? _recipientList.SelectedIndices[0] : -1;
				if (selectedIndex >= 0)
				{
					ListViewItem selectedItem = _recipientList.Items[selectedIndex];

					FaxAddressee addressee = selectedItem.Tag as FaxAddressee;
					if (addressee != null)
					{
						addressee.Company = _companyText.Text;
					}
					selectedItem.Text = FormatAddresseDisplayInfo(addressee);
				}

				EvaluateSendButtonCondition();
			}
		}

		/// <summary>
		/// Same write-through as the fax box, for the addressee's Phone.
		/// </summary>
		private void _phoneText_TextChanged(object sender, EventArgs e)
		{
			if (_phoneText.Focused)
			{
				// User has typed into the phone text-box
				ListView.SelectedIndexCollection indexes = _recipientList.SelectedIndices;
				int selectedIndex = indexes.Count > 0 ? _recipientList.SelectedIndices[0] : -1;
				if (selectedIndex >= 0)
				{
					ListViewItem selectedItem = _recipientList.Items[selectedIndex];

					FaxAddressee addressee = selectedItem.Tag as FaxAddressee;
					if (addressee != null)
					{
						addressee.Phone = _phoneText.Text;
					}
					selectedItem.Text = FormatAddresseDisplayInfo(addressee);
				}

				EvaluateSendButtonCondition();
			}
		}

		/// <summary>
		/// Stores the chosen code on the selected addressee; the focus check skips commits that
		/// happen while the combo does not have focus.
		/// </summary>
		private void _accountCodeCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (_accountCodeCombo.Focused)
			{
				ListView.SelectedIndexCollection indexes = _recipientList.SelectedIndices;
				int selectedIndex = indexes.Count > 0 ? _recipientList.SelectedIndices[0] : -1;
				if (selectedIndex >= 0)
				{
					ListViewItem selectedItem = _recipientList.Items[selectedIndex];

					FaxAddressee addressee = selectedItem.Tag as FaxAddressee;
					SetAddresseeAccountCode(addressee);
					selectedItem.Text = FormatAddresseDisplayInfo(addressee);
				}
			}
		}

		/// <summary>
		/// With the directory expanded and contacts selected, this adds those contacts; otherwise
		/// it prepares a blank recipient for manual entry.
		/// </summary>
		private void _addAdditionalButton_Click(object sender, EventArgs e)
		{
			List<ContactEntry> contactEntries = this.directoryContactSelector.SelectedContactEntries;
			if ((this._controlToExpand.Visible == true) &&
				(contactEntries != null) && (contactEntries.Count > 0))
			{
				AddAddressBookRecipients(contactEntries);
			}
			else
			{
				AddNewRecipient();
			}
		}

		/// <summary>
		/// The "none" entry's Id is String.Empty, so picking it sets the template Name to ""; the
		/// button state is recomputed on every commit.
		/// </summary>
		private void _coverPageCombo_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if ( this._coverPageCombo.Focused && (this._coverPageCombo.SelectedIndex >= 0) )
			{
				CoverPageComboBoxItem item = (CoverPageComboBoxItem)this._coverPageCombo.SelectedItem;
				this._CoverPageTemplate.Name = item.Id;
			}

			this._configureCoverButton.Enabled = (this._coverPageCombo.SelectedIndex > 0);
		}

		private void _toText_Leave(object sender, EventArgs e)
		{
			ListView.SelectedIndexCollection indexes = _recipientList.SelectedIndices;
			int selectedIndex = indexes.Count > 0 ? _recipientList.SelectedIndices[0] : -1;
			// The error shows only when a recipient is selected and the fax box was left empty.
			if (selectedIndex >= 0 && _toText.Text == String.Empty)
			{
				this._FieldErrorProvider.SetError(_toText, Localization.LoadString("MISSING_FAX_NUMBER"));
			}
			else
			{
				this._FieldErrorProvider.SetError(_toText, "");
			}
			// Queries only after a user edit; Modified is cleared afterwards so leaving the box
			// again does not query again.
			if (_toText.Modified)
			{
				try
				{
					if (selectedIndex >= 0)
					{
						ListViewItem selectedItem = _recipientList.Items[selectedIndex];

						FaxAddressee addressee = selectedItem.Tag as FaxAddressee;
						if (addressee != null)
						{
							if (this._toText.Text != String.Empty)
							{
								string[] phoneNumbers = new string[1];
								phoneNumbers[0] = _toText.Text;
								ReadOnlyCollection<PhoneNumber> numberDetails = _interactionsManager.QueryPhoneNumberDetails(phoneNumbers);
	
								if (numberDetails != null && numberDetails.Count > 0)
								{
									// The addressee and the row take the number's DisplayText,
									// while the text box keeps what the user typed.
									addressee.Fax = numberDetails[0].DisplayText;
									selectedItem.Text = FormatAddresseDisplayInfo(addressee);
								}
							}
							_toText.Modified = false;
						}
					}
				}
				catch (Exception)
				{
					// When the lookup throws, Modified stays set, so the next Leave tries again.
					TraceTopics.MainForm.warning("Failed to retrieve phone number details for {}", _toText.Text);
				}
			}
		}

		/// <summary>
		/// Same lookup as for the fax box, but applied to Phone and run without checking for empty
		/// text.
		/// </summary>
		private void _phoneText_Leave(object sender, EventArgs e)
		{
			if (_phoneText.Modified)
			{
				try
				{
					ListView.SelectedIndexCollection indexes = _recipientList.SelectedIndices;
					int selectedIndex = indexes.Count > 0 ? _recipientList.SelectedIndices[0] : -1;
					if (selectedIndex >= 0)
					{
						ListViewItem selectedItem = _recipientList.Items[selectedIndex];
	
						FaxAddressee addressee = selectedItem.Tag as FaxAddressee;
						if (addressee != null)
						{
							string[] phoneNumbers = new string[1];
							phoneNumbers[0] = _phoneText.Text;
							ReadOnlyCollection<PhoneNumber> numberDetails = _interactionsManager.QueryPhoneNumberDetails(phoneNumbers);
	
							if (numberDetails != null && numberDetails.Count > 0)
							{
								addressee.Phone = numberDetails[0].DisplayText;
								selectedItem.Text = FormatAddresseDisplayInfo(addressee);
							}
							_phoneText.Modified = false;
						}
					}
				}
				catch (Exception)
				{
					TraceTopics.MainForm.warning("Failed to retrieve phone number details for {}", _phoneText.Text);
				}
			}
		}

		/// <summary>
		/// Drops blank entries, adding one back if the list becomes empty, then either flags the
		/// first recipient that has no fax number or closes the dialog with OK.
		/// </summary>
		private void _sendButton_Click(object sender, EventArgs e)
		{
			// Remove extraneous items
			int i = _recipientList.Items.Count - 1;
			for (; i >= 0; --i)
			{
				ListViewItem item = _recipientList.Items[i];
				FaxAddressee addressee = item.Tag as FaxAddressee;
				if (FaxAddresseeEmpty(addressee))
				{
					// Remove it
					_recipientList.Items.Remove(item);
				}
			}
			
			// Make sure there's at least one item
			if (_recipientList.Items.Count == 0)
			{
				// The new blank has no fax number, so the check below selects it and shows the
				// error rather than closing.
				AddNewRecipient();
			}

			i = 0;
			for (; i < _recipientList.Items.Count; ++i)
			{
				ListViewItem item = _recipientList.Items[i];
				FaxAddressee addressee = item.Tag as FaxAddressee;
				if (addressee.Fax == String.Empty)
				{
					break;
				}
			}
			if (i < _recipientList.Items.Count)
			{
				_recipientList.SelectedItems.Clear();
				_recipientList.Items[i].Selected = true;

				// Show the error tooltip
				this._toText.Focus();
				String error = Localization.LoadString("MISSING_FAX_NUMBER");
				// Setting a different text first with blinking off, then the real message with
				// BlinkIfDifferentError, makes the provider treat it as a new error, so the icon
				// blinks even when the same message is already showing.
				this._FieldErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
				this._FieldErrorProvider.SetError(this._toText, error + " ");	// Needed if they try to "send" the same one twice consecutively
				this._FieldErrorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
				this._FieldErrorProvider.SetError(this._toText, error);
			}
			else
			{
				// Setting DialogResult closes the modal dialog and returns OK to the caller.
				DialogResult = DialogResult.OK;
			}
		}

		private void _helpButton_Click(object sender, System.EventArgs e)
		{
			PrimeForm.ShowHelp("/hid_file_send_fax.htm");
		}

		/// <summary>
		/// The Visible checks make each direction act only on a real change, so the form never
		/// grows or shrinks twice; growing triggers OnSizeChanged, which pulls the form back onto
		/// the screen.
		/// </summary>
		private void OnExpandedChanged(object sender, EventArgs e)
		{
			if (this._expanderPanel.Expanded == true && this._controlToExpand.Visible == false)
			{
				this._controlToExpand.Visible = true;
				this._controlToExpand.Size = this.directorySize;
				this.Height = this.Height + this.height;
				this.ActiveControl = this._controlToExpand;
			}
			else if (this._expanderPanel.Expanded == false && this._controlToExpand.Visible == true)
			{
				this._controlToExpand.Visible = false;
				this.Height = this.Height - this.height;
				this.ActiveControl = this._toText;
			}
		}

		private void OnAddressBookLostFocus(object sender, EventArgs e)
		{
			// Restores Send as the Enter-key action once focus leaves the address book.
			this.AcceptButton = this._sendButton;
		}

		private void OnAddressBookGotFocus(object sender, EventArgs e)
		{
			// While the address book has focus, Enter adds the selected contacts instead of
			// sending.
			this.AcceptButton = this._addAdditionalButton;
		}

		#endregion Event Handlers

		/// <summary>
		/// Combo entry around an AccountCode; a null code is the "none" entry, whose Id and
		/// Description are String.Empty and whose text is the ACCOUNT_CODE_NONE string.
		/// </summary>
		private class AccountCodeComboBoxItem
		{
			AccountCode _AccountCode;

			/// <summary>
			/// Loaded once for the type and shared by every item.
			/// </summary>
			static string accountCodeNone = Localization.LoadString("ACCOUNT_CODE_NONE");

			public AccountCodeComboBoxItem(AccountCode accountCode)
			{
				_AccountCode = accountCode;
			}

			public AccountCode AccountCode
			{
				get
				{
					return _AccountCode;
				}
			}

			public string Id
			{
				get
				{
					if (_AccountCode == null)
					{
						return String.Empty;
					}
					return _AccountCode.Id;
				}
			}

			public string Description
			{
				get
				{
					if (_AccountCode == null)
					{
						return String.Empty;
					}
					return _AccountCode.Description;
				}
			}

			public override string ToString()
			{
				if (_AccountCode == null)
				{
					return accountCodeNone;
				}

				// Real codes display as "[Id] Description", e.g. Id "42" and Description "Legal"
				// give "[42] Legal".
				return String.Format("[{0}] {1}", _AccountCode.Id, _AccountCode.Description);
			}
		}

		/// <summary>
		/// Combo entry for a cover page; a null Name marks the "none" entry, and Id is what the
		/// template stores as its cover page name.
		/// </summary>
		private class CoverPageComboBoxItem
		{
            static string coverPageNone = Localization.LoadString("COVER_PAGE_NONE");

            string _Name;
            string _Id;
            
            /// <summary>
            /// Do not pass Id as null.
            /// </summary>
            public CoverPageComboBoxItem(string name, string Id)
            {
                // Id must not be null, because the selection handler copies it straight into the
                // template Name.
                if (Id == null)
                {
                    throw new ArgumentNullException("Id");
                }

                _Name = name;
				_Id = Id;
			}

			public string Name
			{
				get
				{
					// A null Name reads as String.Empty here, while ToString shows the
					// COVER_PAGE_NONE string for it.
					if (_Name == null)
					{
						return String.Empty;
					}
					return _Name;
				}
			}

			public string Id
			{
				get
				{
					return _Id;
				}
			}

            public override string ToString()
            {
                if (_Name == null)
                {
                    return coverPageNone;
                }

                return Name;
            }
        }
    }
}
