using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.People;
using PELMEDEX.Windows.Forms.Html;
using PELMEDEX.Windows.Forms.SpellCheck;
using System.IO;
using System.Globalization;
// using PELMEDEX.Windows.Forms.Html.Gui;  // binds nothing in the tree
using PELMEDEX.Windows.Forms.Html.Interfaces;


namespace PELMEDEX.ThinClient.Interactions
{
    /// <summary>
    /// Defines the HTML editor user control for Email Interactions.
    /// </summary>
    /// <threadsafety instance="false" static="false" />
    public class HtmlTextControl : UserControl, IEmailTextControl
    {
        /// <summary>
        /// Defines the standard HTML content type.
        /// </summary>
        public static readonly string HtmlContentType = "text/html";

        /// <summary>
        /// Defines the default HTML document.
        /// </summary>
        public static readonly string HtmlDefaultDocument = "<HTML></HTML>";

        /// <summary>
        /// Defines the temporary arguments used to store the latest spell check information.
        /// </summary>
        ProcessDocumentEventArgs _TempArgs = null;
        /// <summary>
        /// Defines the email interaction for this control.
        /// </summary>
        private EmailInteraction _Email = null;

        #region VisualStudio Designer Code
        private IContainer components = null;
        private HtmlEditor _htmlEditor;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HtmlTextControl));
            this._htmlEditor = new PELMEDEX.Windows.Forms.Html.HtmlEditor();
            this.SuspendLayout();
            // 
            // _htmlEditor
            // 
            resources.ApplyResources(this._htmlEditor, "_htmlEditor");
            this._htmlEditor.Name = "_htmlEditor";
            this._htmlEditor.ShowOpenFileButton = false;
            // 
            // HtmlTextControl
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._htmlEditor);
            this.Name = "HtmlTextControl";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Gets the HTML editor control.
        /// </summary>
        public HtmlEditor HtmlControl
        {
            get
            {
                return this._htmlEditor;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlTextControl"/> class.
        /// </summary>
        public HtmlTextControl()
        {
            InitializeComponent();

            // The spell check engine is only queried outside of design mode.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // Spell check appears in the editor menu only when the engine is available under
                // the install directory.
                _htmlEditor.ShowSpellCheckMenuOption = PELMEDEX.Windows.Forms.SpellCheck.SpellcheckEngineFactory.Create(ServiceLocator.Current.GetInstance<IApplicationConfiguration>().InstallDirectory).IsAvailable;
            }

            // Starts from an empty HTML document so the editor always holds a valid document
            // before any body is set.
            _htmlEditor.SetHtml(HtmlDefaultDocument);
            // The editor raises this when it needs the inline images fetched again.
            _htmlEditor.OnImageDownloadRequest += new EventHandler<ProcessDocumentEventArgs>(HtmlControl_OnImageDownloadRequest);
            _htmlEditor.OnHtmlTextChanged += new EventHandler(_htmlEditor_OnTextChanged);
            
        }


        #region IEmailTextControl Members

        /// <summary>
        /// Gets the text control.
        /// </summary>
        public Control TextControl
        {
            get
            {
                return this._htmlEditor as Control;
            }
        }

        /// <summary>
        /// Gets and sets the text body.
        /// </summary>
        public string Body
        {
            get
            {
                // The getter returns the text view while the setter takes HTML, so a read does not
                // give back what was written.
                return _htmlEditor.TextView;
            }
            set
            {
                _htmlEditor.SetHtml(value);
            }
        }

        /// <summary>
        /// Inserts text to body.
        /// </summary>
        /// <param name="insert">The text to insert.</param>
        /// <param name="selectInsertText">If true; selects the text after insert.</param>
        /// <param name="replaceLineBreaks">If true replaces line breaks.</param>
        void IEmailTextControl.InsertText(string insert, bool selectInsertText, bool replaceLineBreaks)
        {
            try
            {
                // Null or empty text is ignored; exceptions are only traced so the caller is never
                // interrupted.
                if (String.IsNullOrEmpty(insert)) return;

                _htmlEditor.InsertText(insert, selectInsertText, replaceLineBreaks);
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex);
            }
        }

        /// <summary>
        /// Inserts text to body.
        /// </summary>
        /// <param name="insert">The text to insert.</param>
        /// <param name="selectInsertText">If true; selects the text after insert.</param>
        void IEmailTextControl.InsertText(string insert, bool selectInsertText)
        {
            try
            {
                if (String.IsNullOrEmpty(insert)) return;

                _htmlEditor.InsertText(insert, selectInsertText);
            }
            catch (Exception ex)
            {
                TraceTopics.Interactions.exception(ex);
            }
        }

        /// <summary>
        /// Gets and sets the Enabled state.
        /// </summary>
        bool IEmailTextControl.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }


        /// <summary>
        /// Event that is thrown when the text has changed.
        /// </summary>
        public event EventHandler TextModified;

        /// <summary>
        /// The method that is internally called to raise the TextModified event.
        /// If the control has any listeners to the event.
        /// </summary>
        protected virtual void OnTextModified()
        {
            using (ScopeTrace scope = TraceTopics.Interactions.scope())
            {
                try
                {
                    EventHandler e = this.TextModified;

                    if (e != null)
                    {
                        TraceTopics.Interactions.note("Calling event handler");
                        // Each handler is called on its own so one that throws does not stop the
                        // rest from running.
                        Delegate[] ea = e.GetInvocationList();
                        foreach (Delegate d in ea)
                        {
                            EventHandler eh = (EventHandler)d;
                            try
                            {
                                eh(this, new EventArgs());
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.Interactions.exception(ex, "Ignoring exception in event handler.");
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.Interactions.note("Event handler was not set by anything");
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.Interactions.exception(exc, "Problem raising TextcHanged event");
                }
            }
        }

        /// <summary>
        /// Gets and sets the <see cref="EmailInteraction"/>.
        /// </summary>
        public EmailInteraction EmailInteraction
        {
            get
            {
                return _Email;
            }
            set
            {
                // Assigning the same interaction again is a no-op.
                if (_Email != value)
                {
                    _Email = value;
                }
            }
        }

        /// <summary>
        /// Sets the input focus on the inner text control.
        /// </summary>
        public void SetFocus()
        {
            _htmlEditor.Focus();
        }


        /// <summary>
        /// Processes the Handle Spell Check Replace.
        /// </summary>
        /// <param name="args">The spell check action args.</param>
        public void HandleSpellCheckReplace(SpellCheckActionArgs args)
        {
            using (ScopeTrace scope = TraceTopics.Interactions.scope())
            {
                try
                {
                    if (args == null)
                    {
                        TraceTopics.Interactions.note("args param is null; no further action required");
                        return;
                    }

                    // Both the checked word and its misspelled word are needed to locate the text
                    // to replace.
                    if (args.CheckedWord == null || args.CheckedWord.MispelledWord == null)
                    {
                        TraceTopics.Interactions.status("args.CheckedWord==null; cannot process spellCheck action");
                        return;
                    }

                    if (args.MispelledSuggestionWord != null)
                    {
                        TraceTopics.Interactions.note("have MispelledSuggestion");
                        // The spell checker's start index counts newline characters that the
                        // editor's replace position does not, so they are subtracted.
                        int iOffsetMispelled = CalcLineOffset(args.MispelledSuggestionWord.iWordStart);

                        if (iOffsetMispelled == -1)
                        {
                            TraceTopics.Interactions.error("error occurred calculating line offset in the HtmlEditor for a spellcheck replace action; canceling the spellcheck");
                            // Setting Cancel stops the spell check rather than replacing text at a
                            // wrong position.
                            args.Cancel = true;
                        }
                        else if (!_htmlEditor.StringReplace((args.MispelledSuggestionWord.iWordStart - iOffsetMispelled), args.MispelledSuggestionWord.Word, args.Suggestion, false, false))
                        {
                            TraceTopics.Interactions.error("error occurred calling HtmlEditor.StringReplace for a spellcheck replace action; canceling the spellcheck");
                            args.Cancel = true;
                        }
                    }
                    else
                    {
                        int iOffset = CalcLineOffset(args.CheckedWord.MispelledWord.iWordStart);

                        if (iOffset == -1)
                        {
                            TraceTopics.Interactions.error("error occurred calculating line offset in the HtmlEditor for a spellcheck replace action; canceling the spellcheck");
                            args.Cancel = true;
                        }
                        else if (!_htmlEditor.StringReplace((args.CheckedWord.MispelledWord.iWordStart - iOffset), args.CheckedWord.Word, args.Suggestion, true, false))
                        {
                            TraceTopics.Interactions.error("error occurred calling HtmlEditor.StringReplace for a spellcheck replace action; canceling the spellcheck");
                            args.Cancel = true;
                        }
                    }
                }
                catch (Exception exc)
                {
                    TraceTopics.Interactions.exception(exc);
                    // Any exception also cancels the spell check.
                    args.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Sets the html body with email interaction content images.
        /// </summary>
        /// <param name="contentAttachments">The content attachments.</param>
        /// <param name="htmlText">The html text.</param>
        public void SetContent(IList<EmailAttachment> contentAttachments, string htmlText)
        {
            HtmlContentAttachment cAttachment;

            using (ScopeTrace scopeTrace = TraceTopics.Interactions.scope())
            {
                try
                {
                    List<IContentAttachment> list = new List<IContentAttachment>();
                    // A null contentAttachments list throws here and is caught below, leaving the
                    // body unchanged.
                    foreach (EmailAttachment attachment in contentAttachments)
                    {
                        cAttachment = new HtmlContentAttachment();
                        cAttachment.ContentID = attachment.ContentId;
                        cAttachment.Name = attachment.Name;
                        // Images are downloaded up front only when an interaction is set and the
                        // editor is not doing its browser image check; otherwise the path stays
                        // null until a download request arrives.
                        if (_Email != null && !_htmlEditor.PerformBrowserOptionImageCheck)
                        {
                            cAttachment.AttachmentPath = DownloadContentImage(attachment);
                        }
                        // The Tag keeps the source attachment so a later image download request
                        // can find it.
                        cAttachment.Tag = attachment;
                        list.Add(cAttachment);
                    }

                    _htmlEditor.SetHtmlWithContent(htmlText, list);
                    // Loading content is not a user edit, so the changed flag is cleared
                    // afterwards.
                    _htmlEditor.TextHasChanged = false;
                }
                catch (Exception exc)
                {
                    TraceTopics.Interactions.exception(exc);
                }
            }
        }

        /// <summary>
        /// Gets the HTML text with content images.
        /// </summary>
        /// <param name="contentAttachments">The content attachments.</param>
        /// <returns>The Html with content images.</returns>
        public string GetHtmlwithContent(ref IList<IContentAttachment> contentAttachments)
        {
            using (ScopeTrace scopeTrace = TraceTopics.Interactions.scope())
            {
                try
                {
                    // The delegate stores the editor's result in _TempArgs, which is read right
                    // after this call.
                    _htmlEditor.GetHtmlWithContent(new HtmlEditor.GetDocHtmlWithContentDelegate(GetHtmlTextWithContentDelegate));

                    // The processed HTML is used only when images exist and it is non-empty;
                    // otherwise the plain HTML is returned.
                    if (_TempArgs != null && _TempArgs.HasImages && !String.IsNullOrEmpty(_TempArgs.Html))
                    {
                        // The list is replaced only when the caller passed a non-null one.
                        if (contentAttachments != null)
                        {
                            contentAttachments = _TempArgs.ContentAttachments;
                        }
                        return _TempArgs.Html;
                    }
                    return _htmlEditor.GetHtml();
                }
                catch (Exception exc)
                {
                    TraceTopics.Interactions.exception(exc);
                }
                // Null is returned only when an exception was thrown.
                return null;
            }
        }


        /// <summary>
        /// Prints the html text contents.
        /// </summary>
        /// <param name="headerText">The header.</param>
        /// <param name="footerText">The footer.</param>
        /// <param name="userDisplayName">The user display name.</param>
        public void Print(Hashtable headerText, Hashtable footerText, string userDisplayName)
        {
            try
            {
                // The last argument selects preview; false prints directly.
                _htmlEditor.Print(headerText, footerText, userDisplayName, true, false);
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc);
            }
        }

        /// <summary>
        /// Shows the print preview.
        /// </summary>
        /// <param name="headerText">The header.</param>
        /// <param name="footerText">The footer.</param>
        /// <param name="userDisplayName">The user display name.</param>
        public void PrintPreview(Hashtable headerText, Hashtable footerText, string userDisplayName)
        {
            try
            {
                // Same call as Print with preview set to true.
                _htmlEditor.Print(headerText, footerText, userDisplayName, true, true);
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc);
            }
        }

        #endregion

        /// <summary>
        /// Downloads the content image.
        /// </summary>
        /// <param name="attachment">The attachment.</param>
        /// <returns>The path of the downloaded content image.</returns>
        string DownloadContentImage(EmailAttachment attachment)
        {
            TraceTopics.Interactions.verbose("Downloading content image: {}", attachment != null ? attachment.Name : null);
            try
            {
                if (attachment == null)
                {
                    TraceTopics.Interactions.always("attachment is null; cannot download content image");
                    return null;
                }

                if (_Email == null)
                {
                    TraceTopics.Interactions.always("_email interaction is null; cannot download content image");
                    return null;
                }
                EmailResponse emailResponse = this._Email.GetResponse();
                if (emailResponse != null)
                {
                    // The matching original attachment, compared by content id ignoring case,
                    // replaces the one passed in; the last match wins.
                    foreach (EmailAttachment a in emailResponse.OriginalAttachments)
                    {
                        if (String.Compare(attachment.ContentId, a.ContentId, true, CultureInfo.InvariantCulture) == 0)
                        {
                            attachment = a;
                        }
                    }
                }

                // GetTempFileName creates an empty file; the attachment name is appended, e.g.
                // "tmp1A.tmp" and "logo.png" give "tmp1A.tmp.logo.png", so the download goes to a
                // second file.
                string path = System.IO.Path.GetTempFileName();
                // GetFileName takes only the last path segment of the name.
                path = path + "." + System.IO.Path.GetFileName(attachment.Name);

                _Email.DownloadAttachment(attachment, path);

                return path;
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "EmailForm.DownloadAttachment {}", _Email);
                // Null is returned on failure, so the image keeps no local path.
                return null;
            }
        }

        /// <summary>
        /// Handles the method that retrieves the spell check html text modifications.
        /// </summary>
        /// <param name="sender">The object sending the args.</param>
        /// <param name="args">The spell check args.</param>
        void GetHtmlTextWithContentDelegate(object sender, ProcessDocumentEventArgs args)
        {
            if (args == null) return;
            // The latest args replace any earlier ones; null args keep the previous value.
            _TempArgs = args;
        }


        /// <summary>
        /// Note: Html text in the HtmlEditor always begins with either of the most common newline combinations, \r\n, \r, or \n.
        /// In the RichTextControl or normal OnSpellCheckMispelledWord method, the word index start
        /// is determined by counting the number of lines (newline) at the beginning, subtracting this number from the WordIndexStart
        /// of SpellCheckMispelledWord passed in which factors out these leading newlines found by the spell checker.For html if 
        /// we just search for the word wordcontents, we may come up with an index that corresponds to a word found in the html or 
        /// javascript (if scripting is in the html) tags prior to the body. So we must not count these newlines and instead only
        /// remove the same number of newlines in the text view of the html document in both to account for the difference.
        /// Also note that we must count the a newline of HtmlEditor.Text char array chars '\r'or '\n' for Offset to account for
        /// font/break changes which appear in the html as 2 '\n' or 2 '\r'
        /// </summary>
        int CalcLineOffset(int wordPosition)
        {
            // Returns the number of newline characters before wordPosition, or -1 on error.
            try
            {
                // A word at position zero has no newlines before it.
                if (0 == wordPosition)
                {
                    return 0;
                }
                string srcDoc = _htmlEditor.TextView;
                bool keepGoing = true;
                int index = 0;
                int oldindex = 0;
                int newlineCount = 0;
                while (keepGoing)
                {
                    // Only "\r\n" pairs are counted, two characters per pair; lone '\r' or '\n'
                    // are not.
                    index = srcDoc.IndexOf("\r\n", oldindex);
                    // Pairs starting after the word are not counted. Example: text
                    // "a\r\nb\r\nword" with wordPosition 6 counts both pairs and returns 4.
                    if (index > wordPosition)
                    {
                        keepGoing = false;
                        continue;
                    }
                    if (-1 != index)
                    {
                        newlineCount += 2;
                        oldindex = index + 2;
                    }
                    // Stops when no pair is left or the scan has passed the word.
                    if (-1 == index || oldindex > wordPosition)
                    {
                        keepGoing = false;
                    }
                }

                return newlineCount;
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc, "returning -1 from CalcLineOffset as an exception was thrown");
                return -1;
            }
        }

        private void _htmlEditor_OnTextChanged(object sender, EventArgs e)
        {
            // Editor text changes are passed on as TextModified.
            OnTextModified();
        }

        #region event handlers

        /// <summary>
        /// Handles the _htmlEditor_OnImageDownloadRequest event.
        /// This is handled when preferences are changed and an email is open.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void HtmlControl_OnImageDownloadRequest(object sender, ProcessDocumentEventArgs e)
        {
            try
            {
                // Only requests that carry images and a list are handled; otherwise nothing is
                // downloaded.
                if (e.HasImages && e.ContentAttachments != null)
                {
                    EmailAttachment anAtt;
                    foreach (IContentAttachment c in e.ContentAttachments)
                    {
                        anAtt = c.Tag as EmailAttachment;
                        // Entries whose Tag is not an EmailAttachment keep their current path.
                        if (anAtt != null)
                        {
                            c.AttachmentPath = DownloadContentImage(anAtt);
                        }
                    }
                    // The editor reloads its images only after every path has been updated.
                    _htmlEditor.ResetHtmlContent(e.ContentAttachments);
                }
            }
            catch (Exception exc)
            {
                TraceTopics.Interactions.exception(exc);
            }
        }
        #endregion
    }
}
