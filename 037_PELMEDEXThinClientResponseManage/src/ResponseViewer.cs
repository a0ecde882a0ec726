/*
 * Shows a response item's value in a read-only text box, and styles the text as a clickable link
 * when the item is a URL. Setting ResponseItem calls UpdateResponseItem, which fills the text and
 * then calls either Url or NonUrl; those two methods switch the font, colour, cursor and mouse
 * handlers. Mouse events go through IsOverText for hit testing. A click that hits reaches
 * ActivateUrl, which starts the address only if TryGetWebUri yields an http or https URI.
 * InitializeComponent must run first, because every method uses the text box it creates.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.People.ResponseManagement;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    /// <summary>
    /// User control to display a <see cref="ResponseItem" />.
    /// </summary>
    public class ResponseViewer : UserControl
    {
        /// <summary>
        /// The current item; null means the box is cleared and shown as plain text.
        /// </summary>
        private ResponseItem responseItem;
        private IContainer components;
        private TextBox txtResponseText;
        private Panel titlePanel;
        private Label labelTitle;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ResponseViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The response item being viewed.
        /// </summary>
        public ResponseItem ResponseItem
        {
            get
            {
                return responseItem;
            }

            set
            {
                // Every assignment, including the same item or null, refreshes the text and
                // styling at once.
                responseItem = value;
                UpdateResponseItem();
            }
        }

        private void UpdateResponseItem()
        {
            using (TraceTopics.ResponseManagement.scope("ResponseViewer.UpdateResponseItem"))
            {
                // A null item empties the box and removes any link styling left over from an
                // earlier URL item.
                if (responseItem == null)
                {
                    TraceTopics.ResponseManagement.verbose("responseItem null, clearing text");
                    txtResponseText.Clear();
                    NonUrl();
                }
                else
                {
                    txtResponseText.Text = responseItem.Value;

                    // Only the Url type gets link behaviour; every other type gets the plain
                    // styling.
                    switch (responseItem.ResponseItemType)
                    {
                        case ResponseItemType.Url:
                            Url();
                            break;
                        default:
                            NonUrl();
                            break;
                    }
                }
            }
        }

        private void Url()
        {
            txtResponseText.Font = new Font(txtResponseText.Font, FontStyle.Underline);
            txtResponseText.ForeColor = Color.Blue;
            txtResponseText.Cursor = Cursors.Hand;
            // The handlers are removed before being added, so showing URL items repeatedly never
            // attaches them twice and a click never opens the address twice.
            txtResponseText.MouseMove -= OnTextBoxMouseMove;
            txtResponseText.MouseClick -= OnTextBoxMouseClick;
            txtResponseText.MouseMove += OnTextBoxMouseMove;
            txtResponseText.MouseClick += OnTextBoxMouseClick;
        }

        private void NonUrl()
        {
            // Restores the control defaults, so the underline, blue colour and hand cursor of an
            // earlier URL item don't stay.
            txtResponseText.Font = DefaultFont;
            txtResponseText.ForeColor = DefaultForeColor;
            txtResponseText.Cursor = Cursors.Default;
            txtResponseText.MouseMove -= OnTextBoxMouseMove;
            txtResponseText.MouseClick -= OnTextBoxMouseClick;
        }

        private void OnTextBoxMouseMove(object sender, MouseEventArgs e)
        {
            // The hand cursor shows only while IsOverText reports a hit; elsewhere in the box the
            // default cursor returns.
            if (IsOverText(e.Location))
            {
                txtResponseText.Cursor = Cursors.Hand;
            }
            else
            {
                txtResponseText.Cursor = Cursors.Default;
            }
        }

        private void OnTextBoxMouseClick(object sender, MouseEventArgs e)
        {
            if (IsOverText(e.Location))
            {
                ActivateUrl(txtResponseText.Text);
            }
        }

        /// <summary>
        /// Returns false for an empty box; otherwise it tests the pointer against the character
        /// nearest to it.
        /// </summary>
        private bool IsOverText(Point pt)
        {
            if (txtResponseText.Text.Length > 0)
            {
                using (TraceTopics.ResponseManagement.scope("ResponseViewer.IsOverText"))
                {
                    try
                    {
                        int index = txtResponseText.GetCharIndexFromPosition(pt);
                        Point point = txtResponseText.GetPositionFromCharIndex(index);
                        Size textSize;
                        // The Graphics used for measuring comes from this control's handle and is
                        // disposed after the single measurement.
                        using (Graphics graphics = Graphics.FromHwnd(Handle))
                        {
                            textSize = graphics.MeasureString(txtResponseText.Text, txtResponseText.Font).ToSize();
                        }
                        // A hit needs the pointer to be within the measured text height below the
                        // character's top, and within 5 pixels of its left edge; for example, a
                        // character at x=40 accepts x from 35 to 45.
                        if (pt.Y >= point.Y && pt.Y <= point.Y + textSize.Height && pt.X >= point.X - 5 && pt.X <= point.X + 5)
                        {
                            return true;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure in the hit test is logged and counts as a miss.
                        TraceTopics.ResponseManagement.exception(e, "Exception caught in ResponseViewer.IsOverText");
                    }
                }
            }

            return false;
        }

        public static void ActivateUrl(string url)
        {
            using (TraceTopics.ResponseManagement.scope("ResponseViewer.ActivateUrl"))
            {

                if (url.Length > 0)
                {
                    try
                    {
                        Uri uri;
                        // Text that is not an http or https address is logged and not started.
                        if (!TryGetWebUri(url, out uri))
                        {
                            TraceTopics.ResponseManagement.verbose("Not a web address, not opened: " + url);
                            return;
                        }

                        Process.Start(uri.AbsoluteUri);
                    }
                    catch (Exception e)
                    {
                        // Failures from Process.Start are logged, not passed on to the caller.
                        TraceTopics.ResponseManagement.exception(e, "Error executing URL: {}", url);
                    }
                }
            }
        }

        private static bool TryGetWebUri(string url, out Uri uri)
        {
            string text = url.Trim();
            if (!Uri.TryCreate(text, UriKind.Absolute, out uri))
            {
                Uri.TryCreate("http://" + text, UriKind.Absolute, out uri);
            }

            // uri is null when both parses fail.
            return uri != null && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not on the finalizer
            // path.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code; the resource file supplies each control's size, position and text,
        /// and the text box is added before the title panel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ResponseViewer));
            txtResponseText = new TextBox();
            titlePanel = new Panel();
            labelTitle = new Label();
            titlePanel.SuspendLayout();
            SuspendLayout();
            //
            // txtResponseText
            //
            txtResponseText.AcceptsReturn = true;
            txtResponseText.AcceptsTab = true;
            txtResponseText.BackColor = SystemColors.Control;
            resources.ApplyResources(txtResponseText, "txtResponseText");
            txtResponseText.Name = "txtResponseText";
            txtResponseText.ReadOnly = true;
            //
            // titlePanel
            //
            resources.ApplyResources(titlePanel, "titlePanel");
            titlePanel.Controls.Add(labelTitle);
            titlePanel.Name = "titlePanel";
            //
            // labelTitle
            //
            resources.ApplyResources(labelTitle, "labelTitle");
            labelTitle.BackColor = Color.Transparent;
            labelTitle.ForeColor = Color.White;
            labelTitle.Name = "labelTitle";
            //
            // ResponseViewer
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(txtResponseText);
            Controls.Add(titlePanel);
            Name = "ResponseViewer";
            titlePanel.ResumeLayout(false);
            titlePanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
