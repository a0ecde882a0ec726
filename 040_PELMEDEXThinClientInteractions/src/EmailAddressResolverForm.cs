/*
 * Dialog that resolves a typed name into an email address and adds it to an address control on an
 * email form. The user edits the seed text and presses Check, which starts an asynchronous lookup
 * on EmailResolver. The resolver's EmailResolved event fills the list with the matches plus a
 * final entry for the raw text. Add, or a double-click on the list, turns the selected entry into
 * an EmailAddress. It either replaces the token held in Tag or appends a new address, then resets
 * the dialog for another lookup. AcceptButton is moved between Check, Add and Close to follow that
 * flow.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Resources;
// using PELMEDEX.ThinClient.Platform;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Summary description for EmailAddressResolverForm.
	/// </summary>
	internal class EmailAddressResolverForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// List entry standing for the literal typed text; its ToString appends the localized
        /// no-match suffix so it reads differently from resolved addresses.
        /// </summary>
        private class NoMatch
        {
            public string Address;
            public override string ToString()
            {
                return Address + NO_MATCH;
            }
        }

		private ListBox _listMatches;
		private TextBox _textAddress;
		private Button _btCheck;
		private Button _btAdd;
		private Button _btClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private EmailResolver _resolver;
        private AutoCompleteSquiggleRichTextBox _addressControl;
	    private EmailForm _emailform;
        /// <summary>
        /// A single instance is reused for every lookup; its Address is overwritten each time
        /// results arrive.
        /// </summary>
        private NoMatch _noMatch = new NoMatch();
        private static readonly string NO_MATCH = Localization.LoadString("NO_EMAIL_ADDRESS_MATCH");

		public EmailAddressResolverForm(EmailForm emailform, AutoCompleteSquiggleRichTextBox addressControl, string seed)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_textAddress.Text = seed;

			// Position the caret at the end of the text.
			_textAddress.SelectionStart = _textAddress.TextLength;
            _addressControl = addressControl;
            _emailform = emailform;
            
            InteractionsManager im = InteractionsManager.GetInstance(ConnManager.IceLibSession);
            _resolver = new EmailResolver(im);
            // Attached once here; matches arrive through this handler, not through the completion
            // callback passed in OnCheck.
            _resolver.EmailResolved += new EventHandler<EmailAddressesEventArgs>(Resolver_EmailResolved);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailAddressResolverForm));
			this._listMatches = new System.Windows.Forms.ListBox();
			this._textAddress = new System.Windows.Forms.TextBox();
			this._btCheck = new System.Windows.Forms.Button();
			this._btAdd = new System.Windows.Forms.Button();
			this._btClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _listMatches
			// 
			resources.ApplyResources(this._listMatches, "_listMatches");
			this._listMatches.DisplayMember = "DisplayName";
			this._listMatches.Name = "_listMatches";
			this._listMatches.DoubleClick += new System.EventHandler(this.OnAdd);
			this._listMatches.SelectedValueChanged += new System.EventHandler(this.OnMatchSelectionChanged);
			// 
			// _textAddress
			// 
			resources.ApplyResources(this._textAddress, "_textAddress");
			this._textAddress.Name = "_textAddress";
			this._textAddress.TextChanged += new System.EventHandler(this.OnTextChanged);
			// 
			// _btCheck
			// 
			resources.ApplyResources(this._btCheck, "_btCheck");
			this._btCheck.Name = "_btCheck";
			this._btCheck.Click += new System.EventHandler(this.OnCheck);
			// 
			// _btAdd
			// 
			resources.ApplyResources(this._btAdd, "_btAdd");
			this._btAdd.Name = "_btAdd";
			this._btAdd.Click += new System.EventHandler(this.OnAdd);
			// 
			// _btClose
			// 
			resources.ApplyResources(this._btClose, "_btClose");
			this._btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btClose.Name = "_btClose";
			this._btClose.Click += new System.EventHandler(this.OnClose);
			// 
			// EmailAddressResolverForm
			// 
			this.AcceptButton = this._btCheck;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._btClose;
			this.Controls.Add(this._btClose);
			this.Controls.Add(this._btAdd);
			this.Controls.Add(this._btCheck);
			this.Controls.Add(this._textAddress);
			this.Controls.Add(this._listMatches);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "EmailAddressResolverForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void OnTextChanged(object sender, System.EventArgs e)
		{
			// Empty text disables Check and makes Enter close the dialog instead.
			if (_textAddress.Text.Length > 0)
			{
				AcceptButton = _btCheck;
				_btCheck.Enabled = true;
			}
			else
			{
				_btCheck.Enabled = false;
				AcceptButton = _btClose;
			}
		}

		private void OnCheck(object sender, System.EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				// The text box is re-enabled when results arrive, but Check becomes enabled again
				// only through OnTextChanged.
				_textAddress.Enabled = false;
				_btCheck.Enabled = false;
				AcceptButton = null;

                _resolver.ResolveNameAsync(this._textAddress.Text, new AsyncCompletedEventHandler(ResolveNameCompleted), null);
			}
			catch (Exception ex)
			{
				TraceTopics.Interactions.exception(ex, "EmailAddressResolverForm.OnCheck ");
				// If starting the lookup throws, the failure is traced and Enter is pointed at
				// Close.
				AcceptButton = _btClose;
				Cursor = Cursors.Default;
			}
		}

        /// <summary>
        /// Only reports errors; the matches themselves are delivered by the EmailResolved event.
        /// </summary>
        void ResolveNameCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                TraceTopics.Interactions.exception(e.Error, "ResolveNameCompleted");
            }
        }

        #region Events from EmailResolver

        void Resolver_EmailResolved(object sender, EmailAddressesEventArgs e)
        {
            // Results that arrive after the dialog has been disposed are ignored.
            if (this.IsDisposed)
            {
                return;
            }

            // The event may come from a non-UI thread; it is re-posted to the form's thread and
            // this method runs again there.
            if (this.InvokeRequired)
            {
                EventHandler<EmailAddressesEventArgs> delegated = new EventHandler<EmailAddressesEventArgs>(Resolver_EmailResolved);
                this.BeginInvoke(delegated, new object[] { sender, e });
            }
            else
            {
                try
                {
                    _listMatches.Items.Clear();

                    foreach (EmailAddress match in e.Results)
                    {
                        _listMatches.Items.Add(match);
                    }

                    // The no-match entry always goes last, after every resolved match, so even an
                    // empty result leaves one item and SelectedIndex 0 is valid.
                    _noMatch.Address = _textAddress.Text;
                    _listMatches.Items.Add(_noMatch);

                    _listMatches.Enabled = true;
                    _listMatches.SelectedIndex = 0;
                    _listMatches.Focus();
                    // From here Enter adds the selected entry.
                    AcceptButton = _btAdd;
                }
                catch (Exception ex)
                {
                    TraceTopics.Interactions.exception(ex, "Resolver_EmailResolved");
                    AcceptButton = _btClose;
                }
                finally
                {
                    _textAddress.Enabled = true;
                    Cursor = Cursors.Default;
                }
            }
        }
        #endregion Events from EmailResolver


        private void OnAdd(object sender, System.EventArgs e)
        {
            // A double-click on the list also routes here, so the Add button's enabled state gates
            // both paths.
            if (!_btAdd.Enabled)
            {
                return;
            }

            EmailAddress address;

            if (_listMatches.SelectedItem is NoMatch)
            {
                // The typed text is passed as both constructor arguments.
                address = new EmailAddress(_noMatch.Address, _noMatch.Address);
            }
            else
            {
                address = _listMatches.SelectedItem as EmailAddress;
            }
            
            // With no email form, Add does nothing and the dialog keeps its current state.
            if (_emailform != null)
            {
                // A TokenItem in Tag selects replacing that token; anything else appends a new
                // address.
                if (Tag is TokenItem)
                {
                    TokenItem item = Tag as TokenItem;
                    _emailform.UpdateTokenAddress(_addressControl, item, address);
                }
                else
                {
                    _emailform.AddAddress(address, _addressControl);
                }

                _emailform.UpdatePanelSizes();

                // Resets the dialog for another lookup: the list is cleared and disabled, and the
                // text is selected so new typing replaces it.
                AcceptButton = _btClose;
                _listMatches.Enabled = false;
                _listMatches.Items.Clear();
                _btAdd.Enabled = false;

                _textAddress.SelectAll();
                _textAddress.Focus();
            }
        }

		private void OnClose(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OnMatchSelectionChanged(object sender, System.EventArgs e)
		{
			// Clearing the list can leave SelectedIndex at -1; the Add button state is then left
			// as it was.
			if (_listMatches.SelectedIndex >= 0)
			{
				bool valid = _listMatches.SelectedItem is EmailAddress;
                if (_listMatches.SelectedItem is NoMatch)
                {
                    NoMatch nm = _listMatches.SelectedItem as NoMatch;
                    if (nm != null)
                    {
                        // The typed text can only be added when IsEmailAddress accepts it;
                        // resolved EmailAddress entries are always allowed.
                        valid = ((PELMEDEX.StringUtilities.IsEmailAddress(nm.Address)));
                    }
                }
				_btAdd.Enabled = valid;
			}
		}
	}
}
