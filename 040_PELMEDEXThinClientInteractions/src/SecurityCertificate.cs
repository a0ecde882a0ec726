/*
 * Shows an X509 certificate in a tabbed user control: a summary list of fixed name/value rows and
 * a list of the certificate's extensions. Setting the Certificate property drives everything. It
 * rebuilds the summary through CreateSummaryContents and refills the extension list, tagging each
 * row with its X509Extension. The mouse-move handler reads that tag to build a balloon tooltip
 * showing the multi-line form of the hovered extension. It remembers the last row in
 * _cachedListViewItem, so the tooltip is only reset when the hovered row changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace PELMEDEX.ThinClient.Interactions
{
    public class SecurityCertificate : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Row whose tooltip is currently set, or null when the tooltip is cleared; it is compared
        /// against the hovered row so the tooltip is only reassigned when the row changes.
        /// </summary>
        private ListViewItem _cachedListViewItem;

        public SecurityCertificate()
        {
            InitializeComponent();

            // Column sizing needs the columns created by InitializeComponent, and it runs only
            // here, before any rows have been added.
            AutoSizeListViewColumns(_lstSummary);
            AutoSizeListViewColumns(_lstAdditionalItems);
            // Removing the page from the tab control hides the extension list, although the
            // Certificate setter still fills it.
            _tab.TabPages.Remove(_tabAdditional);
        }

        /// <summary>
        /// Write-only: there is no getter, so callers must keep their own reference to the
        /// certificate.
        /// </summary>
        public X509Certificate2 Certificate
        {
            set
            {
                // Cleared before the null check so that a null certificate also leaves no old
                // extension rows behind.
                _lstAdditionalItems.Items.Clear();

                //  Summary
                if (value == null)
                {
                    // A null certificate disables the whole control and leaves the summary labels
                    // with empty values.
                    this.Enabled = false;
                    CreateSummaryContents(null);
                    return;
                }
                else
                {
                    if (!this.Enabled)
                    {
                        this.Enabled = true;
                    }

                    CreateSummaryContents(value);
                }

                X509ExtensionCollection extensions = value.Extensions;
                if ((extensions == null) ||
                    (extensions.Count < 1))
                {
                    return;
                }

                foreach (X509Extension extension in extensions)
                {
                    string criticalValue;
                    criticalValue = (extension.Critical)
                        ? Localization.LoadString("CERTIFICATE_EXTENSION_CRITICAL") 
                        : Localization.LoadString("CERTIFICATE_EXTENSION_NOT_CRITICAL");

                    // The cells go in the order Critical, Name, Value to match the column headers;
                    // Format(false) gives the single-line form, while the tooltip uses the
                    // multi-line form.
                    string[] values = new string[]
                    {
                        criticalValue,
                        extension.Oid.FriendlyName,
                        extension.Format(false)
                    };

                    ListViewItem item = new ListViewItem(values);
                    // The mouse-move handler reads this tag; rows without an X509Extension tag get
                    // no tooltip.
                    item.Tag = extension;

                    _lstAdditionalItems.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Always adds the same seven label rows in a fixed order; with a null certificate each
        /// value cell is an empty string, so the layout is the same whether or not a certificate is
        /// shown.
        /// </summary>
        private void CreateSummaryContents(X509Certificate2 cert)
        {
            _lstSummary.Items.Clear();

            _lstSummary.Items.Add(new ListViewItem(new string[] 
            {
                Localization.LoadString("CERTIFICATE_SUMMARY_VERSION"),
                (cert != null) ? cert.Version.ToString() : ""
            }));

            _lstSummary.Items.Add(new ListViewItem(new string[]
            {
                Localization.LoadString("CERTIFICATE_SUMMARY_SERIAL_NUMBER"),
                (cert != null) ? cert.SerialNumber : ""
            }));

            _lstSummary.Items.Add(new ListViewItem(new string[]
            {
                Localization.LoadString("CERTIFICATE_SUMMARY_SUBJECT"),
                (cert != null) ? cert.Subject : ""
            }));

            _lstSummary.Items.Add(new ListViewItem(new string[]
            {
                Localization.LoadString("CERTIFICATE_SUMMARY_ISSUER"),
                (cert != null) ? cert.Issuer : ""
            }));

            _lstSummary.Items.Add(new ListViewItem(new string[]
            {
                Localization.LoadString("CERTIFICATE_SUMMARY_VALID_FROM"),
                (cert != null) ? cert.GetEffectiveDateString() : ""
            }));

            _lstSummary.Items.Add(new ListViewItem(new string[]
            {
                Localization.LoadString("CERTIFICATE_SUMMARY_VALID_TO"),
                (cert != null) ? cert.GetExpirationDateString() : ""
            }));

            _lstSummary.Items.Add(new ListViewItem(new string[]
            {
                Localization.LoadString("CERTIFICATE_SUMMARY_SIGNATURE_ALGORITHIM"),
                (cert != null) ? cert.SignatureAlgorithm.FriendlyName : ""
            }));
        }

        private void _lstAdditionalItems_MouseMove(object sender, MouseEventArgs e)
        {
            string strToolTip = null;
            string strTitle = null;
            ListViewItem item = null;

            try
            {
                Point pos = _lstAdditionalItems.PointToClient(Cursor.Position);
                item = _lstAdditionalItems.GetItemAt(pos.X, pos.Y);
                // Returning with item equal to the cached row makes the finally block skip the
                // update, so moving within one row does not reset the tooltip.
                if ((item == null) ||
                    (item == _cachedListViewItem))
                {
                    return;
                }

                X509Extension extension = item.Tag as X509Extension;
                if (extension == null)
                {
                    // Setting item to null makes the finally block clear the tooltip for rows that
                    // carry no extension.
                    item = null;
                    return;
                }

                string criticalValue;
                if (extension.Critical)
                {
                    criticalValue = Localization.LoadString("CERTIFICATE_EXTENSION_CRITICAL");
                }
                else
                {
                    criticalValue = Localization.LoadString("CERTIFICATE_EXTENSION_NOT_CRITICAL");
                }

                strTitle = string.Format("{0} ({1})", extension.Oid.FriendlyName, criticalValue);
                strToolTip = extension.Format(true);
            }
            finally
            {
                // Runs on every exit path. Example: moving from extension row A to empty space
                // gives item null with cache A, so title and text are set to null and the cache
                // becomes null; moving again over empty space then changes nothing.
                if (item != _cachedListViewItem)
                {
                    _tooltopExtensions.ToolTipTitle = strTitle;
                    _tooltopExtensions.SetToolTip(_lstAdditionalItems, strToolTip);
                    _cachedListViewItem = item;
                }
            }
        }

        /// <summary>
        /// Sets each column to the autosize width; an empty column list is left alone, and the
        /// finally block resumes layout even on that early return.
        /// </summary>
        private void AutoSizeListViewColumns(ListView listView)
        {
            listView.SuspendLayout();
            try
            {
                int count = listView.Columns.Count;
                if (count < 1)
                {
                    return;
                }

                int width = 0;
                foreach (ColumnHeader column in listView.Columns)
                {
                    column.Width = -1; // -1 is the way to let the ListView autosize the Column width

                    width += column.Width;
                }
            }
            finally
            {
                listView.ResumeLayout();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The tooltip was created with this container, so disposing it releases the tooltip
            // too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tab = new System.Windows.Forms.TabControl();
            this._tabSummary = new System.Windows.Forms.TabPage();
            this._lstSummary = new System.Windows.Forms.ListView();
            this._colSummaryName = new System.Windows.Forms.ColumnHeader();
            this._colSummaryValue = new System.Windows.Forms.ColumnHeader();
            this._tabAdditional = new System.Windows.Forms.TabPage();
            this._lstAdditionalItems = new System.Windows.Forms.ListView();
            this._colAdditionalInfoCritical = new System.Windows.Forms.ColumnHeader();
            this._colAdditionalInfoName = new System.Windows.Forms.ColumnHeader();
            this._colAdditionalInfoValue = new System.Windows.Forms.ColumnHeader();
            this._tooltopExtensions = new System.Windows.Forms.ToolTip(this.components);
            this._tab.SuspendLayout();
            this._tabSummary.SuspendLayout();
            this._tabAdditional.SuspendLayout();
            this.SuspendLayout();
            this._tab.Controls.Add(this._tabSummary);
            this._tab.Controls.Add(this._tabAdditional);
            this._tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tab.Location = new System.Drawing.Point(0, 0);
            this._tab.Name = "_tab";
            this._tab.SelectedIndex = 0;
            this._tab.Size = new System.Drawing.Size(232, 186);
            this._tab.TabIndex = 13;
            this._tabSummary.Controls.Add(this._lstSummary);
            this._tabSummary.Location = new System.Drawing.Point(4, 22);
            this._tabSummary.Name = "_tabSummary";
            this._tabSummary.Padding = new System.Windows.Forms.Padding(3);
            this._tabSummary.Size = new System.Drawing.Size(224, 160);
            this._tabSummary.TabIndex = 0;
            this._tabSummary.Text = "Certificate Details";
            this._tabSummary.UseVisualStyleBackColor = true;
            this._lstSummary.Anchor = System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
            this._lstSummary.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._colSummaryName,
            this._colSummaryValue});
            this._lstSummary.FullRowSelect = true;
            this._lstSummary.Location = new System.Drawing.Point(3, 3);
            this._lstSummary.MultiSelect = false;
            this._lstSummary.Name = "_lstSummary";
            this._lstSummary.Size = new System.Drawing.Size(218, 154);
            this._lstSummary.TabIndex = 0;
            this._lstSummary.UseCompatibleStateImageBehavior = false;
            this._lstSummary.View = System.Windows.Forms.View.Details;
            this._colSummaryName.Text = "Name";
            this._colSummaryValue.Text = "Value";
            this._tabAdditional.Controls.Add(this._lstAdditionalItems);
            this._tabAdditional.Location = new System.Drawing.Point(4, 22);
            this._tabAdditional.Name = "_tabAdditional";
            this._tabAdditional.Padding = new System.Windows.Forms.Padding(3);
            this._tabAdditional.Size = new System.Drawing.Size(224, 160);
            this._tabAdditional.TabIndex = 1;
            this._tabAdditional.Text = "Certificate Extensions";
            this._tabAdditional.UseVisualStyleBackColor = true;
            this._lstAdditionalItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._colAdditionalInfoCritical,
            this._colAdditionalInfoName,
            this._colAdditionalInfoValue});
            this._lstAdditionalItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lstAdditionalItems.FullRowSelect = true;
            this._lstAdditionalItems.Location = new System.Drawing.Point(3, 3);
            this._lstAdditionalItems.MultiSelect = false;
            this._lstAdditionalItems.Name = "_lstAdditionalItems";
            this._lstAdditionalItems.Size = new System.Drawing.Size(218, 154);
            this._lstAdditionalItems.TabIndex = 0;
            this._lstAdditionalItems.UseCompatibleStateImageBehavior = false;
            this._lstAdditionalItems.View = System.Windows.Forms.View.Details;
            this._lstAdditionalItems.MouseMove += new System.Windows.Forms.MouseEventHandler(this._lstAdditionalItems_MouseMove);
            this._colAdditionalInfoCritical.Text = "Critical";
            this._colAdditionalInfoCritical.Width = 50;
            this._colAdditionalInfoName.Text = "Name";
            this._colAdditionalInfoName.Width = 50;
            this._colAdditionalInfoValue.Text = "Value";
            this._colAdditionalInfoValue.Width = 114;
            this._tooltopExtensions.AutoPopDelay = 5000;
            this._tooltopExtensions.InitialDelay = 500;
            this._tooltopExtensions.IsBalloon = true;
            this._tooltopExtensions.ReshowDelay = 0;
            this._tooltopExtensions.UseAnimation = false;
            this._tooltopExtensions.UseFading = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tab);
            this.MinimumSize = new System.Drawing.Size(232, 186);
            this.Name = "SecurityCertificate";
            this.Size = new System.Drawing.Size(232, 186);
            this._tab.ResumeLayout(false);
            this._tabSummary.ResumeLayout(false);
            this._tabAdditional.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.TabControl _tab;
        private System.Windows.Forms.TabPage _tabSummary;
        private TabPage _tabAdditional;
        private ListView _lstAdditionalItems;
        private ColumnHeader _colAdditionalInfoName;
        private ColumnHeader _colAdditionalInfoCritical;
        private ColumnHeader _colAdditionalInfoValue;
        private ToolTip _tooltopExtensions;
        private System.Windows.Forms.ListView _lstSummary;
        private System.Windows.Forms.ColumnHeader _colSummaryName;
        private System.Windows.Forms.ColumnHeader _colSummaryValue;
    }
}
