/*
 * Shows a small window with one email interaction's id, decryption status, encryption algorithm
 * and certificate, and keeps at most one such window open per interaction id. Callers go through
 * ShowCommonForm, which checks a static cache and either reactivates a live form or builds a new
 * one. The constructor fills the labels once through UpdateControls. When a form is disposed, its
 * Disposed handler removes the cache entry, so the next request creates a fresh window. Load and
 * FormClosing restore and save the window position under one settings name that all instances
 * share.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using PELMEDEX.IceLib.Interactions;
namespace PELMEDEX.ThinClient.Interactions
{
	public class EmailEncryptionInfoForm : Form
	{
		/// <summary>
		/// Cache of open forms keyed by the interaction id (a long). It is shared by all instances
		/// and guarded by its SyncRoot; ShowCommonForm adds entries and the Disposed handler
		/// removes them.
		/// </summary>
		private static ListDictionary s_Forms;
		/// <summary>
		/// Kept for the form's lifetime so the Disposed handler can read the interaction id and
		/// find the cache entry.
		/// </summary>
		private EmailInteraction _interaction;
		private IContainer components;
		private Label _lblInterationId;
		private Label _lblEncryptionStatus;
		private Label _lblEncryptionAlgo;
		private Label _dispInteractionId;
		private Label _dispEncryptionStatus;
		private Label _dispEncryptionAlgorithm;
		private Button _btnClose;
		private SecurityCertificate _Certificate;

		static EmailEncryptionInfoForm()
		{
		    // Need a static ListDictionary in an attempt to lessen the number of open EmailEncryptionInfoForm instances.
		    s_Forms = new ListDictionary();
		}
		private EmailEncryptionInfoForm(EmailInteraction interaction)
		{
			// InitializeComponent must run first because UpdateControls writes to the labels and
			// the certificate control, which are null until they are created here; their
			// placeholder texts are then overwritten.
			InitializeComponent();
            _interaction = interaction;
            UpdateControls();
		}
        /// <summary>
        /// The controls are filled only when this runs, which here is from the constructor, so the
        /// window shows the interaction's state at the time it was created.
        /// </summary>
        private void UpdateControls()
        {
            if (_interaction == null)
                _dispInteractionId.Text = "";
            else
                _dispInteractionId.Text = _interaction.InteractionId.Id.ToString();
            EmailResponse emailResponse = (_interaction == null) ? null : _interaction.GetResponse();
            EmailEncryptionCertificate emailEncryptionCertificate = (emailResponse == null) ? null : emailResponse.OriginalEncryptionCertificate;
            // A missing interaction, response or certificate, or a None status, blanks both labels
            // and clears the certificate control, so None never reaches
            // EmailEncryptionStatusToString from here.
            if ((emailEncryptionCertificate == null) || emailEncryptionCertificate.Status == EmailEncryptionStatus.None)
            {
                _dispEncryptionStatus.Text = "";
                _dispEncryptionAlgorithm.Text = "";
                _Certificate.Certificate = null;
            }
            else
            {
                _dispEncryptionStatus.Text = EmailEncryptionStatusToString(emailEncryptionCertificate.Status);
                _dispEncryptionAlgorithm.Text = emailEncryptionCertificate.Algorithm;
                _Certificate.Certificate = emailEncryptionCertificate.Certificate;
            }
        }
        /// <summary>
        /// Maps each known status to a localized string. An unlisted enum value throws
        /// InvalidEnumArgumentException; that exception, or any failure of Localization.LoadString,
        /// is traced and rethrown, so it propagates through UpdateControls and the constructor and
        /// out of ShowCommonForm.
        /// </summary>
        private string EmailEncryptionStatusToString(EmailEncryptionStatus status)
        {
            string encryptionStatus;
            try
            {
                switch (status)
                {
                    case EmailEncryptionStatus.None:
                        encryptionStatus = Localization.LoadString("EMAIL_ENCRYPTION_STATUS_NONE");
                        break;
                    case EmailEncryptionStatus.Ok:
                        encryptionStatus = Localization.LoadString("EMAIL_ENCRYPTION_STATUS_OK");
                        break;
                    case EmailEncryptionStatus.Denied:
                        encryptionStatus = Localization.LoadString("EMAIL_ENCRYPTION_STATUS_DENIED");
                        break;
                    case EmailEncryptionStatus.Failed:
                        encryptionStatus = Localization.LoadString("EMAIL_ENCRYPTION_STATUS_FAILED");
                        break;
                    default:
                        string message = string.Format("EmailEncryptionInfoForm.EmailEncryptionStatusToString, Unexpected EmailEncryptionStatus value ({0})", status.ToString());
                        throw new InvalidEnumArgumentException(message);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "EmailEncryptionInfoForm.EmailEncryptionStatusToString({})", status.ToString());
                throw;
            }
            return encryptionStatus;
        }
		/// <summary>
		/// Returns null for a null interaction without showing anything. A cached form for the same
		/// id that is still alive is reactivated, given the new icon and returned; a missing or
		/// disposed entry leads to a new form that replaces the entry. Lookup and insert both run
		/// under the cache lock, so concurrent callers are serialized and a second caller finds the
		/// first caller's form.
		/// </summary>
		public static EmailEncryptionInfoForm ShowCommonForm(EmailInteraction interaction, System.Drawing.Icon icon)
		{
		    EmailEncryptionInfoForm resultForm;
		    if (interaction == null)
		        return null;
		    long id = interaction.InteractionId.Id;
		    // Can only have 1 of these forms per unique interaction id (don't need to limit both agent and customer grid).
		    lock (s_Forms.SyncRoot)
		    {
		        if (s_Forms.Contains(id)) // Found a cached form.
		        {
		            // The as cast yields null for a value that is not a form; like a disposed
		            // form, that falls through to the creation path below.
		            resultForm = (s_Forms[id] as EmailEncryptionInfoForm);
                    if (resultForm != null
		                && !resultForm.IsDisposed)
		            {
                        TraceTopics.Interactions.note("EmailEncryptionInfoForm.ShowCommonForm Found form for intc:{}", id);
		                resultForm.Activate();
                        // The icon is reset on every reuse, so the most recent caller's icon wins.
                        resultForm.Icon = icon;
						resultForm.Show();
		                return resultForm;
		            }
		        }
		        // New form.
                TraceTopics.Interactions.note("EmailEncryptionInfoForm.ShowCommonForm Creating new form for intc:{}", id);
                resultForm = new EmailEncryptionInfoForm(interaction);
                // Hooking Disposed before caching makes sure the entry is dropped when the window
                // goes away, since closing a form shown with Show disposes it.
                resultForm.Disposed += new EventHandler(EmailEncryptionInfoForm_FormDisposed);
                resultForm.Icon = icon;
		        // The indexer overwrites any stale entry for the same id, where Add would throw on
		        // a duplicate key.
		        s_Forms[id] = resultForm;
                resultForm.Show();
		        return resultForm;
		    }
		}

        /// <summary>
        /// Runs for every form created by ShowCommonForm. Any failure is caught and traced, so it
        /// does not escape from the form's disposal.
        /// </summary>
        protected static void EmailEncryptionInfoForm_FormDisposed(object sender, EventArgs e)
        {
            try
            {
                EmailEncryptionInfoForm infoForm = (sender as EmailEncryptionInfoForm);
                if (infoForm == null) return;
                long id = infoForm._interaction.InteractionId.Id;
                // Remove cached form.
                lock (s_Forms.SyncRoot)
                {
                    // Removal is by id only, so it drops whatever entry that id currently holds.
                    if (s_Forms.Contains(id)) // Special case, cached form.
                    {
                        TraceTopics.Interactions.note("EmailEncryptionInfoForm.EmailEncryptionInfoForm_FormDisposed Remove form from cache intc:{}", id);
                        s_Forms.Remove(id);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "EmailEncryptionInfoForm.EmailEncryptionInfoForm_FormDisposed");
            }
        }
        #region Non-Generated Methods
        #region Event Handlers
        private void _btnClose_Click(Object sender, System.EventArgs e)
        {
            try
            {
                // Close raises FormClosing, which saves the position, and then disposes a window
                // shown with Show, which clears its cache entry.
                this.Close();
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex, "EmailEncryptionInfoForm._btnClose_Click");
            }
        }
        #endregion
        #region Window Management Event Handlers
        private void EmailEncryptionInfoForm_Load(Object sender, System.EventArgs e)
        {
            try
            {
                // Every instance uses the same settings name, so all windows of this kind share
                // one stored position.
                PELMEDEX.ThinClient.Desktop.LocalSettings.LoadFormPosition(this, "EmailEncryptionInfo");
            }
            catch (Exception ex)
            { TraceTopics.Interactions.exception(ex, "EmailEncryptionInfoForm.EmailEncryptionInfoForm_Load"); }
        }
        private void EmailEncryptionInfoForm_FormClosing(Object sender, FormClosingEventArgs e)
        {
            try
            {
                PELMEDEX.ThinClient.Desktop.LocalSettings.SaveFormPosition(this, "EmailEncryptionInfo");
            }
            catch (Exception ex)
            { TraceTopics.Interactions.exception(ex, "EmailEncryptionInfoForm.EmailEncryptionInfoForm_FormClosing"); }
        }
        #endregion
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailEncryptionInfoForm));
            this._lblInterationId = new System.Windows.Forms.Label();
            this._lblEncryptionStatus = new System.Windows.Forms.Label();
            this._lblEncryptionAlgo = new System.Windows.Forms.Label();
            this._dispInteractionId = new System.Windows.Forms.Label();
            this._dispEncryptionStatus = new System.Windows.Forms.Label();
            this._dispEncryptionAlgorithm = new System.Windows.Forms.Label();
            this._btnClose = new System.Windows.Forms.Button();
            this._Certificate = new SecurityCertificate();
            this.SuspendLayout();
            // 
            // _lblInterationId
            // 
            this._lblInterationId.AutoSize = true;
            this._lblInterationId.Location = new System.Drawing.Point(8, 9);
            this._lblInterationId.Name = "_lblInterationId";
            this._lblInterationId.Size = new System.Drawing.Size(69, 13);
            this._lblInterationId.TabIndex = 1;
            this._lblInterationId.Text = "Interaction Id";
            // 
            // _lblEncryptionStatus
            // 
            this._lblEncryptionStatus.AutoSize = true;
            this._lblEncryptionStatus.Location = new System.Drawing.Point(8, 31);
            this._lblEncryptionStatus.Name = "_lblEncryptionStatus";
            this._lblEncryptionStatus.Size = new System.Drawing.Size(91, 13);
            this._lblEncryptionStatus.TabIndex = 2;
            this._lblEncryptionStatus.Text = "Decryption Status";
            // 
            // _lblEncryptionAlgo
            // 
            this._lblEncryptionAlgo.AutoSize = true;
            this._lblEncryptionAlgo.Location = new System.Drawing.Point(8, 54);
            this._lblEncryptionAlgo.Name = "_lblEncryptionAlgo";
            this._lblEncryptionAlgo.Size = new System.Drawing.Size(103, 13);
            this._lblEncryptionAlgo.TabIndex = 3;
            this._lblEncryptionAlgo.Text = "Encryption Algorithm";
            // 
            // _dispInteractionId
            // 
            this._dispInteractionId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._dispInteractionId.AutoSize = true;
            this._dispInteractionId.Location = new System.Drawing.Point(119, 9);
            this._dispInteractionId.Name = "_dispInteractionId";
            this._dispInteractionId.Size = new System.Drawing.Size(81, 13);
            this._dispInteractionId.TabIndex = 5;
            this._dispInteractionId.Text = "<Interaction Id>";
            // 
            // _dispEncryptionStatus
            // 
            this._dispEncryptionStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._dispEncryptionStatus.AutoSize = true;
            this._dispEncryptionStatus.Location = new System.Drawing.Point(119, 31);
            this._dispEncryptionStatus.Name = "_dispEncryptionStatus";
            this._dispEncryptionStatus.Size = new System.Drawing.Size(103, 13);
            this._dispEncryptionStatus.TabIndex = 6;
            this._dispEncryptionStatus.Text = "<Decryption Status>";
            // 
            // _dispEncryptionAlgorithm
            // 
            this._dispEncryptionAlgorithm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._dispEncryptionAlgorithm.AutoSize = true;
            this._dispEncryptionAlgorithm.Location = new System.Drawing.Point(119, 54);
            this._dispEncryptionAlgorithm.Name = "_dispEncryptionAlgorithm";
            this._dispEncryptionAlgorithm.Size = new System.Drawing.Size(115, 13);
            this._dispEncryptionAlgorithm.TabIndex = 7;
            this._dispEncryptionAlgorithm.Text = "<Encryption Algorithm>";
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnClose.Location = new System.Drawing.Point(168, 273);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 23);
            this._btnClose.TabIndex = 8;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _Certificate
            // 
            this._Certificate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._Certificate.Location = new System.Drawing.Point(11, 79);
            this._Certificate.MinimumSize = new System.Drawing.Size(232, 186);
            this._Certificate.Name = "_Certificate";
            this._Certificate.Size = new System.Drawing.Size(232, 186);
            this._Certificate.TabIndex = 9;
            // 
            // EmailEncryptionInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(255, 308);
            this.Controls.Add(this._Certificate);
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._dispEncryptionAlgorithm);
            this.Controls.Add(this._dispEncryptionStatus);
            this.Controls.Add(this._dispInteractionId);
            this.Controls.Add(this._lblEncryptionAlgo);
            this.Controls.Add(this._lblEncryptionStatus);
            this.Controls.Add(this._lblInterationId);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(263, 342);
            this.Name = "EmailEncryptionInfoForm";
            this.Text = "Email Encryption Details";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EmailEncryptionInfoForm_FormClosing);
            this.Load += new System.EventHandler(this.EmailEncryptionInfoForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
