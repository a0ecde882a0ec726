/*
 * Shows the sender name, sender address and subject of an email interaction, plus the digital
 * signature certificates attached to its response, keeping at most one window per interaction id.
 * The constructor is private, so ShowCommonForm is the entry point: under a lock on s_Forms it
 * reuses a live form for the id or creates, registers and shows a new one. Each new form hooks a
 * static Disposed handler that removes its cache entry. The constructor fills the window through
 * UpdateControls, which hands the chosen certificate to SelectAndDisplayCertificate. That method
 * turns the certificate's status flags into localized text. Load and FormClosing restore and save
 * the window position under one shared key.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.Interactions
{
    #region public class EmailDigitalSignatureForm

    /// <summary>
    /// Represents the form that allows the user to select and view
    /// information about an email digital signature certificate.
    /// </summary>
    public class EmailDigitalSignatureForm : Form
    {
        #region Private Fields

        /// <summary>
        /// Cache of open forms keyed by boxed interaction id, shared by every instance;
        /// ShowCommonForm and the Disposed handler only touch it while holding its SyncRoot lock.
        /// </summary>
        private static ListDictionary s_Forms;

        /// <summary>
        /// Set once in the constructor; the Disposed handler reads its id to find this form's cache
        /// entry.
        /// </summary>
        private EmailInteraction _interaction;

        private IContainer components;

        private Panel _panelEmailHeader;
        private Label _dispEmailSubject;
        private Label _dispFromEmail;
        private Label _dispFromName;
        private Label _lblEmailSubject;
        private Label _lblFromEmail;
        private Label _lblFromName;
        private Panel _panelSelectCertificate;
        private Label _lblCertificate;
        private ComboBox _cmbCertificate;
        private Panel _panelCertificateContent;
        /// <summary>
        /// Custom control that renders the selected certificate; it is given null whenever there is
        /// nothing to show.
        /// </summary>
        private SecurityCertificate _Certificate;

        private Panel _panelButtons;

        private Button _btnClose;
        private Label _dispCertificateStatus;
        private Label _lblCertificateStatus;

        #endregion

        #region Construction

        /// <summary>
        /// Static constructor.
        /// </summary>
        static EmailDigitalSignatureForm()
        {
            s_Forms = new ListDictionary();
        }

        /// <summary>
        /// Initializes a new instance of the EmailDigitalSignatureForm class.
        /// </summary>
        /// <param name="interaction">The email interaction to show the certificate for.</param>
        private EmailDigitalSignatureForm(EmailInteraction interaction)
        {
            InitializeComponent();
            // The drop-down shows each EmailSignatureCertificate item by its Subject property.
            _cmbCertificate.DisplayMember = "Subject";
            _interaction = interaction;
            // Must follow the assignment of _interaction, because UpdateControls reads it.
            UpdateControls();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds the whole display from _interaction; a null interaction or null response leaves
        /// the matching labels empty rather than failing.
        /// </summary>
        private void UpdateControls()
        {
            // Update email header:
            if (_interaction == null)
            {
                _dispFromName.Text = "";
                _dispFromEmail.Text = "";
            }
            else
            {
                _dispFromName.Text = _interaction.RemoteDisplay;
                _dispFromEmail.Text = _interaction.RemoteAddress;
            }
            // The response is fetched once and used for both the subject and the signature list.
            EmailResponse response = _interaction == null ? null : _interaction.GetResponse();
            if (response == null)
            {
                _dispEmailSubject.Text = "";
            }
            else
            {
                _dispEmailSubject.Text = response.Subject;
            }

            // Update the certificate selection control:
            _cmbCertificate.Items.Clear();
            // Items were cleared just above, so repeated calls never append duplicates; with no
            // response, a null list or an empty list, the selector is hidden and disabled and the
            // certificate view is cleared.
            ReadOnlyCollection<EmailSignatureCertificate> digSig = response == null ? null : response.OriginalDigitalSignatures;
            if (digSig == null || digSig.Count < 1)
            {
                _panelSelectCertificate.Visible = false;
                _cmbCertificate.Enabled = false;
                _Certificate.Certificate = null;
                return;
            }
            // The read-only collection is copied into an array so all items can be added in one
            // AddRange call.
            EmailSignatureCertificate[] items = new EmailSignatureCertificate[digSig.Count];
            int i = 0;
            foreach (EmailSignatureCertificate cert in digSig)
                items[i++] = cert;
            // The selector panel appears only for two or more signatures; with exactly one it
            // stays hidden, but the combo is still filled so item 0 can be read below.
            _panelSelectCertificate.Visible = digSig.Count > 1;
            _cmbCertificate.Items.AddRange(items);
            _cmbCertificate.Enabled = true;
            // Index 0 is valid here because the count is at least 1; the first certificate is
            // shown directly because SelectionChangeCommitted does not fire for code-driven
            // changes.
            SelectAndDisplayCertificate(0);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows a single instance of the email digital signature form for
        /// the given email interaction.
        /// </summary>
        /// <param name="interaction">Email interaction to show the certificate for.</param>
        /// <param name="icon">The icon to use for the form.</param>
        /// <returns>The form shown, null if the interaction is null.</returns>
        public static EmailDigitalSignatureForm ShowCommonForm(EmailInteraction interaction, Icon icon)
        {
            // The trace scope brackets the whole call, including the early null return.
            using (ScopeTrace scope =
                TraceTopics.Interactions.scope("EmailDigitalSignatureForm.ShowCommonForm"))
            {
                if (interaction == null)
                    return null;
                // The numeric id is the cache key, so repeated requests for the same interaction
                // reach the same window.
                long interactionId = interaction.InteractionId.Id;

                // Holding the lock makes lookup and insert one step, so two callers for the same
                // id cannot both create a form.
                lock (s_Forms.SyncRoot)
                {
                    // Find existing form:
                    if (s_Forms.Contains(interactionId))
                    {
                        EmailDigitalSignatureForm existingForm =
                            s_Forms[interactionId] as EmailDigitalSignatureForm;
                        // An entry may still point at a disposed form; in that case control falls
                        // through and a new form replaces the entry.
                        if (existingForm != null && !existingForm.IsDisposed)
                        {
                            TraceTopics.Interactions.note(
                                "EmailDigitalSignatureForm.ShowCommonForm Found form for intc:{}",
                                interactionId);
                            // A live form is brought forward, given the caller's icon and returned
                            // instead of opening a second window.
                            existingForm.Activate();
                            existingForm.Icon = icon;
                            existingForm.Show();
                            return existingForm;
                        }
                    }

                    // Create new form:
                    TraceTopics.Interactions.note(
                        "EmailDigitalSignatureForm.ShowCommonForm Creating new form for intc:{}",
                        interactionId);
                    EmailDigitalSignatureForm form =
                        new EmailDigitalSignatureForm(interaction);
                    // Subscribed before the form is cached and shown, so every cached form removes
                    // itself when disposed.
                    form.Disposed += new EventHandler(EmailDigitalSignatureForm_FormDisposed);
                    form.Icon = icon;
                    // Indexer assignment adds the key or overwrites a stale entry for the same id.
                    s_Forms[interactionId] = form;
                    form.Show();
                    return form;
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handler for when the form is disposed, removes the form reference
        /// from the cache of email forms.
        /// </summary>
        /// <param name="sender">Standard sender object.</param>
        /// <param name="e">Empty event arguments.</param>
        protected static void EmailDigitalSignatureForm_FormDisposed(object sender, EventArgs e)
        {
            // Removes the disposed form's cache entry under the same lock; a missing entry is a
            // no-op, and any exception is logged rather than raised out of disposal.
            try
            {
                EmailDigitalSignatureForm form = sender as EmailDigitalSignatureForm;
                if (form == null)
                    return;
                long interactionId = form._interaction.InteractionId.Id;
                lock (s_Forms.SyncRoot)
                {
                    if (s_Forms.Contains(interactionId))
                    {
                        TraceTopics.Interactions.note(
                            "EmailDigitalSignatureForm.EmailDigitalSignatureForm_FormDisposed Remove form from cache intc:{}",
                            interactionId);
                        s_Forms.Remove(interactionId);
                    }
                }
            }
            catch (Exception err) { TraceTopics.Interactions.exception(err, "EmailForm.EmailDigitalSignatureForm_FormDisposed"); }
        }

        /// <summary>
        /// Called when the close button is clicked.
        /// </summary>
        /// <param name="sender">Standard sender object.</param>
        /// <param name="e">Empty event arguments.</param>
        private void _btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                // Close raises FormClosing, which saves the position; a form opened with Show is
                // then disposed, which fires the cache-removal handler.
                Close();
            }
            catch (Exception err) { TraceTopics.Interactions.exception(err, "EmailDigitalSignatureForm._btnClose_Click"); }
        }

        /// <summary>
        /// Called when the selected item is changed in the drop down.
        /// </summary>
        /// <param name="sender">Standard sender object.</param>
        /// <param name="e">Empty event arguments.</param>
        private void _cmbCertificate_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                // This event fires only for a user's choice, so the initial display is driven from
                // UpdateControls instead.
                SelectAndDisplayCertificate(_cmbCertificate.SelectedIndex);
            }
            catch (Exception err) { TraceTopics.Interactions.exception(err, "EmailDigitalSignatureForm._cmbCertificate_SelectionChangeCommitted"); }
        }

        /// <summary>
        /// The as-cast yields null for any item that is not an EmailSignatureCertificate, and that
        /// case clears both the status text and the certificate view.
        /// </summary>
        private void SelectAndDisplayCertificate(int itemNumber)
        {
            EmailSignatureCertificate cert = _cmbCertificate.Items[itemNumber] as EmailSignatureCertificate;
            if (cert == null)
            {
                _dispCertificateStatus.Text = "";
                _Certificate.Certificate = null;
                return;
            }
            _dispCertificateStatus.Text = this.EmailSignatureStatusToString(cert.Status);
            _Certificate.Certificate = cert.Certificate;
        }

        /// <summary>
        /// Ok and UnableToDetermine are matched as whole values; any other status is read as a set
        /// of failure flags joined in a fixed order: modified, not trusted, header mismatch.
        /// </summary>
        private string EmailSignatureStatusToString(EmailSignatureStatus status)
        {
            try
            {
                if (status == EmailSignatureStatus.Ok)
                {
                    return Localization.LoadString("EMAIL_SIGNATURE_STATUS_OK");
                }
                else if (status == EmailSignatureStatus.UnableToDetermine)
                {
                    return Localization.LoadString("EMAIL_SIGNATURE_STATUS_UNKNOWN");
                }

                // Build a string for the combinations of failure possibilities (eg. modified header and signer cert mismatch):
                StringBuilder message = new StringBuilder();
                string messageSep = Localization.LoadString("EMAIL_SIGNATURE_STATUS_SEPARATOR");
                // For example, EmailModified combined with CertificateNotTrusted yields the
                // modified text, the separator, and then the not-trusted text.
                if ((status & EmailSignatureStatus.EmailModified) == EmailSignatureStatus.EmailModified)
                {
                    message.Append(Localization.LoadString("EMAIL_SIGNATURE_STATUS_MESSAGE_MODIFIED"));
                }
                if ((status & EmailSignatureStatus.CertificateNotTrusted) == EmailSignatureStatus.CertificateNotTrusted)
                {
                    // The separator is added only after earlier text, so the message never begins
                    // with it.
                    if (message.Length > 0)
                        message.Append(messageSep);
                    message.Append(Localization.LoadString("EMAIL_SIGNATURE_STATUS_CERTIFICATE_NOT_TRUSTED"));
                }
                if ((status & EmailSignatureStatus.EmailHeaderMismatchWithSignerCert) == EmailSignatureStatus.EmailHeaderMismatchWithSignerCert)
                {
                    if (message.Length > 0)
                        message.Append(messageSep);
                    message.Append(Localization.LoadString("EMAIL_SIGNATURE_STATUS_EMAIL_HEADER_MISMATCH"));
                }
                // Reached when none of the three known flags is set; the raw bit value is traced
                // as an error and the unknown text is returned.
                if (message.Length < 1)
                {
                    // Should never get here...
                    string errorMessage = string.Format(
                        "EmailDigitalSignatureForm.EmailSignatureStatusToString: The email signature status string could not be determined for status bitcode {0}.",
                        (int)status);
                    TraceTopics.Interactions.error("{}", errorMessage);

                    return Localization.LoadString("EMAIL_SIGNATURE_STATUS_UNKNOWN");
                }
                return message.ToString();
            }
            catch (Exception ex)
            {
                // The status name is logged before the exception is rethrown, so the caller still
                // sees the failure.
                TraceTopics.Interactions.exception(ex, "EmailDigitalSignatureForm.EmailDigitalSignatureForm({})", status.ToString());
                throw;
            }
        }

        /// <summary>
        /// Called when the form is loaded, restores form position.
        /// </summary>
        /// <param name="sender">Standard sender object.</param>
        /// <param name="e">Empty event arguments.</param>
        private void EmailDigitalSignatureForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The same key is used for saving, so all instances of this form share one stored
                // position.
                PELMEDEX.ThinClient.Desktop.LocalSettings.LoadFormPosition(this, "EmailDigitalSignature");
            }
            catch (Exception err) { TraceTopics.Interactions.exception(err, "EmailDigitalSignatureForm.EmailDigitalSignatureForm_Load"); }
        }

        /// <summary>
        /// Called in response to the forms closing event, save the form position.
        /// </summary>
        /// <param name="sender">Standard sender object.</param>
        /// <param name="e">Form closing event arguments.</param>
        private void EmailDigitalSignatureForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                PELMEDEX.ThinClient.Desktop.LocalSettings.SaveFormPosition(this, "EmailDigitalSignature");
            }
            catch (Exception err) { TraceTopics.Interactions.exception(err, "EmailDigitalSignatureForm.EmailDigitalSignatureForm_FormClosing"); }
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region InitializeComponent
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailDigitalSignatureForm));
            this._panelEmailHeader = new System.Windows.Forms.Panel();
            this._dispEmailSubject = new System.Windows.Forms.Label();
            this._dispFromEmail = new System.Windows.Forms.Label();
            this._dispFromName = new System.Windows.Forms.Label();
            this._lblEmailSubject = new System.Windows.Forms.Label();
            this._lblFromEmail = new System.Windows.Forms.Label();
            this._lblFromName = new System.Windows.Forms.Label();
            this._panelSelectCertificate = new System.Windows.Forms.Panel();
            this._lblCertificate = new System.Windows.Forms.Label();
            this._cmbCertificate = new System.Windows.Forms.ComboBox();
            this._panelCertificateContent = new System.Windows.Forms.Panel();
            this._dispCertificateStatus = new System.Windows.Forms.Label();
            this._lblCertificateStatus = new System.Windows.Forms.Label();
            this._Certificate = new PELMEDEX.ThinClient.Interactions.SecurityCertificate();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._btnClose = new System.Windows.Forms.Button();
            this._panelEmailHeader.SuspendLayout();
            this._panelSelectCertificate.SuspendLayout();
            this._panelCertificateContent.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelEmailHeader
            // 
            this._panelEmailHeader.Controls.Add(this._dispEmailSubject);
            this._panelEmailHeader.Controls.Add(this._dispFromEmail);
            this._panelEmailHeader.Controls.Add(this._dispFromName);
            this._panelEmailHeader.Controls.Add(this._lblEmailSubject);
            this._panelEmailHeader.Controls.Add(this._lblFromEmail);
            this._panelEmailHeader.Controls.Add(this._lblFromName);
            this._panelEmailHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelEmailHeader.Location = new System.Drawing.Point(0, 0);
            this._panelEmailHeader.Name = "_panelEmailHeader";
            this._panelEmailHeader.Size = new System.Drawing.Size(255, 71);
            this._panelEmailHeader.TabIndex = 10;
            // 
            // _dispEmailSubject
            // 
            this._dispEmailSubject.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this._dispEmailSubject.AutoSize = true;
            this._dispEmailSubject.Location = new System.Drawing.Point(103, 52);
            this._dispEmailSubject.Name = "_dispEmailSubject";
            this._dispEmailSubject.Size = new System.Drawing.Size(83, 13);
            this._dispEmailSubject.TabIndex = 11;
            this._dispEmailSubject.Text = "<Email Subject>";
            // 
            // _dispFromEmail
            // 
            this._dispFromEmail.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this._dispFromEmail.AutoSize = true;
            this._dispFromEmail.Location = new System.Drawing.Point(103, 30);
            this._dispFromEmail.Name = "_dispFromEmail";
            this._dispFromEmail.Size = new System.Drawing.Size(70, 13);
            this._dispFromEmail.TabIndex = 9;
            this._dispFromEmail.Text = "<From Email>";
            // 
            // _dispFromName
            // 
            this._dispFromName.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this._dispFromName.AutoSize = true;
            this._dispFromName.Location = new System.Drawing.Point(103, 8);
            this._dispFromName.Name = "_dispFromName";
            this._dispFromName.Size = new System.Drawing.Size(73, 13);
            this._dispFromName.TabIndex = 7;
            this._dispFromName.Text = "<From Name>";
            // 
            // _lblEmailSubject
            // 
            this._lblEmailSubject.AutoSize = true;
            this._lblEmailSubject.Location = new System.Drawing.Point(9, 52);
            this._lblEmailSubject.Name = "_lblEmailSubject";
            this._lblEmailSubject.Size = new System.Drawing.Size(71, 13);
            this._lblEmailSubject.TabIndex = 10;
            this._lblEmailSubject.Text = "Email Subject";
            // 
            // _lblFromEmail
            // 
            this._lblFromEmail.AutoSize = true;
            this._lblFromEmail.Location = new System.Drawing.Point(9, 30);
            this._lblFromEmail.Name = "_lblFromEmail";
            this._lblFromEmail.Size = new System.Drawing.Size(58, 13);
            this._lblFromEmail.TabIndex = 8;
            this._lblFromEmail.Text = "From Email";
            // 
            // _lblFromName
            // 
            this._lblFromName.AutoSize = true;
            this._lblFromName.Location = new System.Drawing.Point(9, 8);
            this._lblFromName.Name = "_lblFromName";
            this._lblFromName.Size = new System.Drawing.Size(61, 13);
            this._lblFromName.TabIndex = 6;
            this._lblFromName.Text = "From Name";
            // 
            // _panelSelectCertificate
            // 
            this._panelSelectCertificate.Controls.Add(this._lblCertificate);
            this._panelSelectCertificate.Controls.Add(this._cmbCertificate);
            this._panelSelectCertificate.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelSelectCertificate.Location = new System.Drawing.Point(0, 71);
            this._panelSelectCertificate.Name = "_panelSelectCertificate";
            this._panelSelectCertificate.Size = new System.Drawing.Size(255, 26);
            this._panelSelectCertificate.TabIndex = 11;
            this._panelSelectCertificate.Visible = false;
            // 
            // _lblCertificate
            // 
            this._lblCertificate.AutoSize = true;
            this._lblCertificate.Location = new System.Drawing.Point(9, 3);
            this._lblCertificate.Name = "_lblCertificate";
            this._lblCertificate.Size = new System.Drawing.Size(54, 13);
            this._lblCertificate.TabIndex = 8;
            this._lblCertificate.Text = "Certificate";
            // 
            // _cmbCertificate
            // 
            this._cmbCertificate.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this._cmbCertificate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbCertificate.FormattingEnabled = true;
            this._cmbCertificate.Location = new System.Drawing.Point(74, 3);
            this._cmbCertificate.Name = "_cmbCertificate";
            this._cmbCertificate.Size = new System.Drawing.Size(171, 21);
            this._cmbCertificate.TabIndex = 9;
            this._cmbCertificate.SelectionChangeCommitted += new System.EventHandler(this._cmbCertificate_SelectionChangeCommitted);
            // 
            // _panelCertificateContent
            // 
            this._panelCertificateContent.Controls.Add(this._dispCertificateStatus);
            this._panelCertificateContent.Controls.Add(this._lblCertificateStatus);
            this._panelCertificateContent.Controls.Add(this._Certificate);
            this._panelCertificateContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelCertificateContent.Location = new System.Drawing.Point(0, 97);
            this._panelCertificateContent.Name = "_panelCertificateContent";
            this._panelCertificateContent.Size = new System.Drawing.Size(255, 226);
            this._panelCertificateContent.TabIndex = 12;
            // 
            // _dispCertificateStatus
            // 
            this._dispCertificateStatus.AutoSize = true;
            this._dispCertificateStatus.Location = new System.Drawing.Point(102, 3);
            this._dispCertificateStatus.Name = "_dispCertificateStatus";
            this._dispCertificateStatus.Size = new System.Drawing.Size(97, 13);
            this._dispCertificateStatus.TabIndex = 11;
            this._dispCertificateStatus.Text = "<Signature Status>";
            // 
            // _lblCertificateStatus
            // 
            this._lblCertificateStatus.AutoSize = true;
            this._lblCertificateStatus.Location = new System.Drawing.Point(9, 3);
            this._lblCertificateStatus.Name = "_lblCertificateStatus";
            this._lblCertificateStatus.Size = new System.Drawing.Size(85, 13);
            this._lblCertificateStatus.TabIndex = 10;
            this._lblCertificateStatus.Text = "Signature Status";
            // 
            // _Certificate
            // 
            this._Certificate.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this._Certificate.Location = new System.Drawing.Point(11, 28);
            this._Certificate.MinimumSize = new System.Drawing.Size(232, 186);
            this._Certificate.Name = "_Certificate";
            this._Certificate.Size = new System.Drawing.Size(234, 192);
            this._Certificate.TabIndex = 9;
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._btnClose);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 323);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Size = new System.Drawing.Size(255, 29);
            this._panelButtons.TabIndex = 13;
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this._btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnClose.Location = new System.Drawing.Point(170, 3);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 23);
            this._btnClose.TabIndex = 10;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // EmailDigitalSignatureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(255, 352);
            this.Controls.Add(this._panelCertificateContent);
            this.Controls.Add(this._panelButtons);
            this.Controls.Add(this._panelSelectCertificate);
            this.Controls.Add(this._panelEmailHeader);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(263, 386);
            this.Name = "EmailDigitalSignatureForm";
            this.Text = "Digital Signature Details";
            this.Load += new System.EventHandler(this.EmailDigitalSignatureForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EmailDigitalSignatureForm_FormClosing);
            this._panelEmailHeader.ResumeLayout(false);
            this._panelEmailHeader.PerformLayout();
            this._panelSelectCertificate.ResumeLayout(false);
            this._panelSelectCertificate.PerformLayout();
            this._panelCertificateContent.ResumeLayout(false);
            this._panelCertificateContent.PerformLayout();
            this._panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }

    #endregion
}
