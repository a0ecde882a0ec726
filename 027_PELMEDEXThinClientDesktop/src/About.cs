/*
 * Shows an About window and opens localized web links from it. Only Display can create the form,
 * because the constructor is private; it builds a new form when none exists or the last one was
 * disposed, and otherwise reuses it. On construction, if the connection is up, a server-supplied
 * statement is fetched and appended to the layout. Link and picture clicks route to public static
 * Goto methods, which look up a localized URL and hand it to LaunchURL.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.Client.Common;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ThinClient.Desktop
{
    public class About : System.Windows.Forms.Form
    {
        private System.Windows.Forms.LinkLabel _linkFeedback;
        private System.Windows.Forms.LinkLabel _linkCommunity;
        private System.Windows.Forms.LinkLabel _linkSupport;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.LinkLabel _linkInteractive;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label _lbDevAge1;
        private System.Windows.Forms.Label _lbDevAge2;
        private System.Windows.Forms.Label _lbDevAge3;
        private System.ComponentModel.Container components;
        private PELMEDEX.ThinClient.Common.AutoHeightRichTextBox _adhocText;
        private System.Windows.Forms.Label _lbIC;
        private System.Windows.Forms.Label _lbRights;
        private System.Windows.Forms.Label _lbLEAD;
        private System.Windows.Forms.Label _lbCaere;
        private System.Windows.Forms.Label _lbIBM;
        private System.Windows.Forms.Label _lbApache;
        private System.Windows.Forms.Label _lbWarning;
        private System.Windows.Forms.LinkLabel _linkI3;
        private System.Windows.Forms.Panel _panelThirdParty;
        private System.Windows.Forms.Button _btOK;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label _lbAppName;

        /// <summary>
        /// Guards only the null/disposed check and the creation, so two threads cannot build
        /// separate instances; Show runs after the lock is released.
        /// </summary>
        static private readonly object padlock = new object();
        static private About _instance = null;
        /// <summary>
        /// Static, so it outlives each form: if a later construction is offline or its query fails,
        /// the text from an earlier successful query is still shown.
        /// </summary>
        static private string _strAdHocMessage = string.Empty;

        public static void Display()
        {
            lock (padlock)
            {
                // A closed modeless form is disposed, so reopening after a close builds a fresh
                // instance rather than showing a dead one.
                if ((_instance == null) || (_instance.IsDisposed))
                {
                    _instance = new About();
                    // As an owned form, it stays above its owner and minimizes with it.
                    _instance.Owner = PrimeForm.Form;
                }
            }
            _instance.Show();
        }

        private About() : base()
        {
            InitializeComponent();
            if (ConnManager.Up)
            {
                SystemInfo[] sysInfo;
                // Only the first returned SystemInfo is used, and its Values are joined one per
                // line; for example {"a","b"} becomes "a", newline, "b".
                if (ConnManager.Connection.QuerySystemInfo(new string[] { "Additional Client About Statement" }, out sysInfo) && sysInfo != null && sysInfo.Length > 0)
                {
                    _strAdHocMessage = String.Join(Environment.NewLine, sysInfo[0].Values);
                }
            }
            // The form grows by the text box height, and the warning label moves down by the same
            // amount, so the warning stays below the inserted text. For example, a 40-pixel box
            // makes the form 40 taller and moves the warning 40 lower.
            if (_strAdHocMessage != null && _strAdHocMessage.Length > 0)
            {
                _adhocText.Text = _strAdHocMessage;
                Height += _adhocText.Height;
                _lbWarning.Top += _adhocText.Height;
                _adhocText.Visible = true;
            }
        }

        public string AppName
        {
            get { return _lbAppName.Text; }
            set { _lbAppName.Text = value; }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Almost every property comes from this form's resources. _btOK is both AcceptButton and
        /// CancelButton, so Enter and Escape both reach OnOk. pictureBox1, _linkI3 and
        /// _linkInteractive all lead to GotoI3Home.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(About));
            this._lbIC = new System.Windows.Forms.Label();
            this._lbRights = new System.Windows.Forms.Label();
            this._lbLEAD = new System.Windows.Forms.Label();
            this._lbCaere = new System.Windows.Forms.Label();
            this._lbIBM = new System.Windows.Forms.Label();
            this._lbApache = new System.Windows.Forms.Label();
            this._lbWarning = new System.Windows.Forms.Label();
            this._adhocText = new PELMEDEX.ThinClient.Common.AutoHeightRichTextBox();
            this._linkI3 = new System.Windows.Forms.LinkLabel();
            this._panelThirdParty = new System.Windows.Forms.Panel();
            this._btOK = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._lbAppName = new System.Windows.Forms.Label();
            this._linkFeedback = new System.Windows.Forms.LinkLabel();
            this._linkCommunity = new System.Windows.Forms.LinkLabel();
            this._linkSupport = new System.Windows.Forms.LinkLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this._linkInteractive = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this._lbDevAge1 = new System.Windows.Forms.Label();
            this._lbDevAge2 = new System.Windows.Forms.Label();
            this._lbDevAge3 = new System.Windows.Forms.Label();
            this._panelThirdParty.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lbIC
            // 
            this._lbIC.AccessibleDescription = resources.GetString("_lbIC.AccessibleDescription");
            this._lbIC.AccessibleName = resources.GetString("_lbIC.AccessibleName");
            this._lbIC.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbIC.Anchor")));
            this._lbIC.AutoSize = ((bool)(resources.GetObject("_lbIC.AutoSize")));
            this._lbIC.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbIC.Dock")));
            this._lbIC.Enabled = ((bool)(resources.GetObject("_lbIC.Enabled")));
            this._lbIC.Font = ((System.Drawing.Font)(resources.GetObject("_lbIC.Font")));
            this._lbIC.Image = ((System.Drawing.Image)(resources.GetObject("_lbIC.Image")));
            this._lbIC.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbIC.ImageAlign")));
            this._lbIC.ImageIndex = ((int)(resources.GetObject("_lbIC.ImageIndex")));
            this._lbIC.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbIC.ImeMode")));
            this._lbIC.Location = ((System.Drawing.Point)(resources.GetObject("_lbIC.Location")));
            this._lbIC.Name = "_lbIC";
            this._lbIC.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbIC.RightToLeft")));
            this._lbIC.Size = ((System.Drawing.Size)(resources.GetObject("_lbIC.Size")));
            this._lbIC.TabIndex = ((int)(resources.GetObject("_lbIC.TabIndex")));
            this._lbIC.Text = resources.GetString("_lbIC.Text");
            this._lbIC.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbIC.TextAlign")));
            this._lbIC.Visible = ((bool)(resources.GetObject("_lbIC.Visible")));
            // 
            // _lbRights
            // 
            this._lbRights.AccessibleDescription = resources.GetString("_lbRights.AccessibleDescription");
            this._lbRights.AccessibleName = resources.GetString("_lbRights.AccessibleName");
            this._lbRights.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbRights.Anchor")));
            this._lbRights.AutoSize = ((bool)(resources.GetObject("_lbRights.AutoSize")));
            this._lbRights.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbRights.Dock")));
            this._lbRights.Enabled = ((bool)(resources.GetObject("_lbRights.Enabled")));
            this._lbRights.Font = ((System.Drawing.Font)(resources.GetObject("_lbRights.Font")));
            this._lbRights.Image = ((System.Drawing.Image)(resources.GetObject("_lbRights.Image")));
            this._lbRights.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbRights.ImageAlign")));
            this._lbRights.ImageIndex = ((int)(resources.GetObject("_lbRights.ImageIndex")));
            this._lbRights.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbRights.ImeMode")));
            this._lbRights.Location = ((System.Drawing.Point)(resources.GetObject("_lbRights.Location")));
            this._lbRights.Name = "_lbRights";
            this._lbRights.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbRights.RightToLeft")));
            this._lbRights.Size = ((System.Drawing.Size)(resources.GetObject("_lbRights.Size")));
            this._lbRights.TabIndex = ((int)(resources.GetObject("_lbRights.TabIndex")));
            this._lbRights.Text = resources.GetString("_lbRights.Text");
            this._lbRights.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbRights.TextAlign")));
            this._lbRights.Visible = ((bool)(resources.GetObject("_lbRights.Visible")));
            // 
            // _lbLEAD
            // 
            this._lbLEAD.AccessibleDescription = resources.GetString("_lbLEAD.AccessibleDescription");
            this._lbLEAD.AccessibleName = resources.GetString("_lbLEAD.AccessibleName");
            this._lbLEAD.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbLEAD.Anchor")));
            this._lbLEAD.AutoSize = ((bool)(resources.GetObject("_lbLEAD.AutoSize")));
            this._lbLEAD.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbLEAD.Dock")));
            this._lbLEAD.Enabled = ((bool)(resources.GetObject("_lbLEAD.Enabled")));
            this._lbLEAD.Font = ((System.Drawing.Font)(resources.GetObject("_lbLEAD.Font")));
            this._lbLEAD.Image = ((System.Drawing.Image)(resources.GetObject("_lbLEAD.Image")));
            this._lbLEAD.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbLEAD.ImageAlign")));
            this._lbLEAD.ImageIndex = ((int)(resources.GetObject("_lbLEAD.ImageIndex")));
            this._lbLEAD.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbLEAD.ImeMode")));
            this._lbLEAD.Location = ((System.Drawing.Point)(resources.GetObject("_lbLEAD.Location")));
            this._lbLEAD.Name = "_lbLEAD";
            this._lbLEAD.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbLEAD.RightToLeft")));
            this._lbLEAD.Size = ((System.Drawing.Size)(resources.GetObject("_lbLEAD.Size")));
            this._lbLEAD.TabIndex = ((int)(resources.GetObject("_lbLEAD.TabIndex")));
            this._lbLEAD.Text = resources.GetString("_lbLEAD.Text");
            this._lbLEAD.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbLEAD.TextAlign")));
            this._lbLEAD.Visible = ((bool)(resources.GetObject("_lbLEAD.Visible")));
            // 
            // _lbCaere
            // 
            this._lbCaere.AccessibleDescription = resources.GetString("_lbCaere.AccessibleDescription");
            this._lbCaere.AccessibleName = resources.GetString("_lbCaere.AccessibleName");
            this._lbCaere.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbCaere.Anchor")));
            this._lbCaere.AutoSize = ((bool)(resources.GetObject("_lbCaere.AutoSize")));
            this._lbCaere.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbCaere.Dock")));
            this._lbCaere.Enabled = ((bool)(resources.GetObject("_lbCaere.Enabled")));
            this._lbCaere.Font = ((System.Drawing.Font)(resources.GetObject("_lbCaere.Font")));
            this._lbCaere.Image = ((System.Drawing.Image)(resources.GetObject("_lbCaere.Image")));
            this._lbCaere.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbCaere.ImageAlign")));
            this._lbCaere.ImageIndex = ((int)(resources.GetObject("_lbCaere.ImageIndex")));
            this._lbCaere.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbCaere.ImeMode")));
            this._lbCaere.Location = ((System.Drawing.Point)(resources.GetObject("_lbCaere.Location")));
            this._lbCaere.Name = "_lbCaere";
            this._lbCaere.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbCaere.RightToLeft")));
            this._lbCaere.Size = ((System.Drawing.Size)(resources.GetObject("_lbCaere.Size")));
            this._lbCaere.TabIndex = ((int)(resources.GetObject("_lbCaere.TabIndex")));
            this._lbCaere.Text = resources.GetString("_lbCaere.Text");
            this._lbCaere.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbCaere.TextAlign")));
            this._lbCaere.Visible = ((bool)(resources.GetObject("_lbCaere.Visible")));
            // 
            // _lbIBM
            // 
            this._lbIBM.AccessibleDescription = resources.GetString("_lbIBM.AccessibleDescription");
            this._lbIBM.AccessibleName = resources.GetString("_lbIBM.AccessibleName");
            this._lbIBM.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbIBM.Anchor")));
            this._lbIBM.AutoSize = ((bool)(resources.GetObject("_lbIBM.AutoSize")));
            this._lbIBM.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbIBM.Dock")));
            this._lbIBM.Enabled = ((bool)(resources.GetObject("_lbIBM.Enabled")));
            this._lbIBM.Font = ((System.Drawing.Font)(resources.GetObject("_lbIBM.Font")));
            this._lbIBM.Image = ((System.Drawing.Image)(resources.GetObject("_lbIBM.Image")));
            this._lbIBM.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbIBM.ImageAlign")));
            this._lbIBM.ImageIndex = ((int)(resources.GetObject("_lbIBM.ImageIndex")));
            this._lbIBM.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbIBM.ImeMode")));
            this._lbIBM.Location = ((System.Drawing.Point)(resources.GetObject("_lbIBM.Location")));
            this._lbIBM.Name = "_lbIBM";
            this._lbIBM.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbIBM.RightToLeft")));
            this._lbIBM.Size = ((System.Drawing.Size)(resources.GetObject("_lbIBM.Size")));
            this._lbIBM.TabIndex = ((int)(resources.GetObject("_lbIBM.TabIndex")));
            this._lbIBM.Text = resources.GetString("_lbIBM.Text");
            this._lbIBM.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbIBM.TextAlign")));
            this._lbIBM.Visible = ((bool)(resources.GetObject("_lbIBM.Visible")));
            // 
            // _lbApache
            // 
            this._lbApache.AccessibleDescription = resources.GetString("_lbApache.AccessibleDescription");
            this._lbApache.AccessibleName = resources.GetString("_lbApache.AccessibleName");
            this._lbApache.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbApache.Anchor")));
            this._lbApache.AutoSize = ((bool)(resources.GetObject("_lbApache.AutoSize")));
            this._lbApache.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbApache.Dock")));
            this._lbApache.Enabled = ((bool)(resources.GetObject("_lbApache.Enabled")));
            this._lbApache.Font = ((System.Drawing.Font)(resources.GetObject("_lbApache.Font")));
            this._lbApache.Image = ((System.Drawing.Image)(resources.GetObject("_lbApache.Image")));
            this._lbApache.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbApache.ImageAlign")));
            this._lbApache.ImageIndex = ((int)(resources.GetObject("_lbApache.ImageIndex")));
            this._lbApache.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbApache.ImeMode")));
            this._lbApache.Location = ((System.Drawing.Point)(resources.GetObject("_lbApache.Location")));
            this._lbApache.Name = "_lbApache";
            this._lbApache.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbApache.RightToLeft")));
            this._lbApache.Size = ((System.Drawing.Size)(resources.GetObject("_lbApache.Size")));
            this._lbApache.TabIndex = ((int)(resources.GetObject("_lbApache.TabIndex")));
            this._lbApache.Text = resources.GetString("_lbApache.Text");
            this._lbApache.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbApache.TextAlign")));
            this._lbApache.Visible = ((bool)(resources.GetObject("_lbApache.Visible")));
            // 
            // _lbWarning
            // 
            this._lbWarning.AccessibleDescription = resources.GetString("_lbWarning.AccessibleDescription");
            this._lbWarning.AccessibleName = resources.GetString("_lbWarning.AccessibleName");
            this._lbWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbWarning.Anchor")));
            this._lbWarning.AutoSize = ((bool)(resources.GetObject("_lbWarning.AutoSize")));
            this._lbWarning.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbWarning.Dock")));
            this._lbWarning.Enabled = ((bool)(resources.GetObject("_lbWarning.Enabled")));
            this._lbWarning.Font = ((System.Drawing.Font)(resources.GetObject("_lbWarning.Font")));
            this._lbWarning.Image = ((System.Drawing.Image)(resources.GetObject("_lbWarning.Image")));
            this._lbWarning.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbWarning.ImageAlign")));
            this._lbWarning.ImageIndex = ((int)(resources.GetObject("_lbWarning.ImageIndex")));
            this._lbWarning.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbWarning.ImeMode")));
            this._lbWarning.Location = ((System.Drawing.Point)(resources.GetObject("_lbWarning.Location")));
            this._lbWarning.Name = "_lbWarning";
            this._lbWarning.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbWarning.RightToLeft")));
            this._lbWarning.Size = ((System.Drawing.Size)(resources.GetObject("_lbWarning.Size")));
            this._lbWarning.TabIndex = ((int)(resources.GetObject("_lbWarning.TabIndex")));
            this._lbWarning.Text = resources.GetString("_lbWarning.Text");
            this._lbWarning.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbWarning.TextAlign")));
            this._lbWarning.Visible = ((bool)(resources.GetObject("_lbWarning.Visible")));
            // 
            // _adhocText
            // 
            this._adhocText.AccessibleDescription = resources.GetString("_adhocText.AccessibleDescription");
            this._adhocText.AccessibleName = resources.GetString("_adhocText.AccessibleName");
            this._adhocText.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_adhocText.Anchor")));
            this._adhocText.AutoScroll = ((bool)(resources.GetObject("_adhocText.AutoScroll")));
            this._adhocText.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_adhocText.AutoScrollMargin")));
            this._adhocText.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_adhocText.AutoScrollMinSize")));
            this._adhocText.BackColor = System.Drawing.SystemColors.Control;
            this._adhocText.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_adhocText.BackgroundImage")));
            this._adhocText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._adhocText.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_adhocText.Dock")));
            this._adhocText.DockPadding.Left = 5;
            this._adhocText.DockPadding.Right = 5;
            this._adhocText.DockPadding.Top = 5;
            this._adhocText.Enabled = ((bool)(resources.GetObject("_adhocText.Enabled")));
            this._adhocText.Font = ((System.Drawing.Font)(resources.GetObject("_adhocText.Font")));
            this._adhocText.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_adhocText.ImeMode")));
            this._adhocText.Location = ((System.Drawing.Point)(resources.GetObject("_adhocText.Location")));
            this._adhocText.MaxHeight = -1;
            this._adhocText.Name = "_adhocText";
            this._adhocText.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_adhocText.RightToLeft")));
            this._adhocText.Size = ((System.Drawing.Size)(resources.GetObject("_adhocText.Size")));
            this._adhocText.TabIndex = ((int)(resources.GetObject("_adhocText.TabIndex")));
            this._adhocText.Visible = ((bool)(resources.GetObject("_adhocText.Visible")));
            // 
            // _linkI3
            // 
            this._linkI3.AccessibleDescription = resources.GetString("_linkI3.AccessibleDescription");
            this._linkI3.AccessibleName = resources.GetString("_linkI3.AccessibleName");
            this._linkI3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_linkI3.Anchor")));
            this._linkI3.AutoSize = ((bool)(resources.GetObject("_linkI3.AutoSize")));
            this._linkI3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_linkI3.Dock")));
            this._linkI3.Enabled = ((bool)(resources.GetObject("_linkI3.Enabled")));
            this._linkI3.Font = ((System.Drawing.Font)(resources.GetObject("_linkI3.Font")));
            this._linkI3.Image = ((System.Drawing.Image)(resources.GetObject("_linkI3.Image")));
            this._linkI3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkI3.ImageAlign")));
            this._linkI3.ImageIndex = ((int)(resources.GetObject("_linkI3.ImageIndex")));
            this._linkI3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_linkI3.ImeMode")));
            this._linkI3.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_linkI3.LinkArea")));
            this._linkI3.Location = ((System.Drawing.Point)(resources.GetObject("_linkI3.Location")));
            this._linkI3.Name = "_linkI3";
            this._linkI3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_linkI3.RightToLeft")));
            this._linkI3.Size = ((System.Drawing.Size)(resources.GetObject("_linkI3.Size")));
            this._linkI3.TabIndex = ((int)(resources.GetObject("_linkI3.TabIndex")));
            this._linkI3.Text = resources.GetString("_linkI3.Text");
            this._linkI3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkI3.TextAlign")));
            this._linkI3.Visible = ((bool)(resources.GetObject("_linkI3.Visible")));
            this._linkI3.Click += new System.EventHandler(this.OnI3Click);
            // 
            // _panelThirdParty
            // 
            this._panelThirdParty.AccessibleDescription = resources.GetString("_panelThirdParty.AccessibleDescription");
            this._panelThirdParty.AccessibleName = resources.GetString("_panelThirdParty.AccessibleName");
            this._panelThirdParty.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_panelThirdParty.Anchor")));
            this._panelThirdParty.AutoScroll = ((bool)(resources.GetObject("_panelThirdParty.AutoScroll")));
            this._panelThirdParty.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_panelThirdParty.AutoScrollMargin")));
            this._panelThirdParty.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_panelThirdParty.AutoScrollMinSize")));
            this._panelThirdParty.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_panelThirdParty.BackgroundImage")));
            this._panelThirdParty.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._panelThirdParty.Controls.Add(this._lbDevAge3);
            this._panelThirdParty.Controls.Add(this._lbDevAge2);
            this._panelThirdParty.Controls.Add(this._lbDevAge1);
            this._panelThirdParty.Controls.Add(this._lbLEAD);
            this._panelThirdParty.Controls.Add(this._lbCaere);
            this._panelThirdParty.Controls.Add(this._lbIBM);
            this._panelThirdParty.Controls.Add(this._lbApache);
            this._panelThirdParty.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_panelThirdParty.Dock")));
            this._panelThirdParty.Enabled = ((bool)(resources.GetObject("_panelThirdParty.Enabled")));
            this._panelThirdParty.Font = ((System.Drawing.Font)(resources.GetObject("_panelThirdParty.Font")));
            this._panelThirdParty.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_panelThirdParty.ImeMode")));
            this._panelThirdParty.Location = ((System.Drawing.Point)(resources.GetObject("_panelThirdParty.Location")));
            this._panelThirdParty.Name = "_panelThirdParty";
            this._panelThirdParty.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_panelThirdParty.RightToLeft")));
            this._panelThirdParty.Size = ((System.Drawing.Size)(resources.GetObject("_panelThirdParty.Size")));
            this._panelThirdParty.TabIndex = ((int)(resources.GetObject("_panelThirdParty.TabIndex")));
            this._panelThirdParty.Text = resources.GetString("_panelThirdParty.Text");
            this._panelThirdParty.Visible = ((bool)(resources.GetObject("_panelThirdParty.Visible")));
            // 
            // _btOK
            // 
            this._btOK.AccessibleDescription = resources.GetString("_btOK.AccessibleDescription");
            this._btOK.AccessibleName = resources.GetString("_btOK.AccessibleName");
            this._btOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_btOK.Anchor")));
            this._btOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btOK.BackgroundImage")));
            this._btOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_btOK.Dock")));
            this._btOK.Enabled = ((bool)(resources.GetObject("_btOK.Enabled")));
            this._btOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_btOK.FlatStyle")));
            this._btOK.Font = ((System.Drawing.Font)(resources.GetObject("_btOK.Font")));
            this._btOK.Image = ((System.Drawing.Image)(resources.GetObject("_btOK.Image")));
            this._btOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btOK.ImageAlign")));
            this._btOK.ImageIndex = ((int)(resources.GetObject("_btOK.ImageIndex")));
            this._btOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_btOK.ImeMode")));
            this._btOK.Location = ((System.Drawing.Point)(resources.GetObject("_btOK.Location")));
            this._btOK.Name = "_btOK";
            this._btOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_btOK.RightToLeft")));
            this._btOK.Size = ((System.Drawing.Size)(resources.GetObject("_btOK.Size")));
            this._btOK.TabIndex = ((int)(resources.GetObject("_btOK.TabIndex")));
            this._btOK.Text = resources.GetString("_btOK.Text");
            this._btOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btOK.TextAlign")));
            this._btOK.Visible = ((bool)(resources.GetObject("_btOK.Visible")));
            this._btOK.Click += new System.EventHandler(this.OnOk);
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = resources.GetString("pictureBox1.AccessibleDescription");
            this.pictureBox1.AccessibleName = resources.GetString("pictureBox1.AccessibleName");
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBox1.Anchor")));
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBox1.Dock")));
            this.pictureBox1.Enabled = ((bool)(resources.GetObject("pictureBox1.Enabled")));
            this.pictureBox1.Font = ((System.Drawing.Font)(resources.GetObject("pictureBox1.Font")));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBox1.ImeMode")));
            this.pictureBox1.Location = ((System.Drawing.Point)(resources.GetObject("pictureBox1.Location")));
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBox1.RightToLeft")));
            this.pictureBox1.Size = ((System.Drawing.Size)(resources.GetObject("pictureBox1.Size")));
            this.pictureBox1.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBox1.SizeMode")));
            this.pictureBox1.TabIndex = ((int)(resources.GetObject("pictureBox1.TabIndex")));
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Text = resources.GetString("pictureBox1.Text");
            this.pictureBox1.Visible = ((bool)(resources.GetObject("pictureBox1.Visible")));
            this.pictureBox1.Click += new System.EventHandler(this.OnI3Click);
            // 
            // _lbAppName
            // 
            this._lbAppName.AccessibleDescription = resources.GetString("_lbAppName.AccessibleDescription");
            this._lbAppName.AccessibleName = resources.GetString("_lbAppName.AccessibleName");
            this._lbAppName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbAppName.Anchor")));
            this._lbAppName.AutoSize = ((bool)(resources.GetObject("_lbAppName.AutoSize")));
            this._lbAppName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbAppName.Dock")));
            this._lbAppName.Enabled = ((bool)(resources.GetObject("_lbAppName.Enabled")));
            this._lbAppName.Font = ((System.Drawing.Font)(resources.GetObject("_lbAppName.Font")));
            this._lbAppName.Image = ((System.Drawing.Image)(resources.GetObject("_lbAppName.Image")));
            this._lbAppName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbAppName.ImageAlign")));
            this._lbAppName.ImageIndex = ((int)(resources.GetObject("_lbAppName.ImageIndex")));
            this._lbAppName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbAppName.ImeMode")));
            this._lbAppName.Location = ((System.Drawing.Point)(resources.GetObject("_lbAppName.Location")));
            this._lbAppName.Name = "_lbAppName";
            this._lbAppName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbAppName.RightToLeft")));
            this._lbAppName.Size = ((System.Drawing.Size)(resources.GetObject("_lbAppName.Size")));
            this._lbAppName.TabIndex = ((int)(resources.GetObject("_lbAppName.TabIndex")));
            this._lbAppName.Text = resources.GetString("_lbAppName.Text");
            this._lbAppName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbAppName.TextAlign")));
            this._lbAppName.Visible = ((bool)(resources.GetObject("_lbAppName.Visible")));
            // 
            // _linkFeedback
            // 
            this._linkFeedback.AccessibleDescription = resources.GetString("_linkFeedback.AccessibleDescription");
            this._linkFeedback.AccessibleName = resources.GetString("_linkFeedback.AccessibleName");
            this._linkFeedback.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_linkFeedback.Anchor")));
            this._linkFeedback.AutoSize = ((bool)(resources.GetObject("_linkFeedback.AutoSize")));
            this._linkFeedback.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_linkFeedback.Dock")));
            this._linkFeedback.Enabled = ((bool)(resources.GetObject("_linkFeedback.Enabled")));
            this._linkFeedback.Font = ((System.Drawing.Font)(resources.GetObject("_linkFeedback.Font")));
            this._linkFeedback.Image = ((System.Drawing.Image)(resources.GetObject("_linkFeedback.Image")));
            this._linkFeedback.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkFeedback.ImageAlign")));
            this._linkFeedback.ImageIndex = ((int)(resources.GetObject("_linkFeedback.ImageIndex")));
            this._linkFeedback.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_linkFeedback.ImeMode")));
            this._linkFeedback.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_linkFeedback.LinkArea")));
            this._linkFeedback.Location = ((System.Drawing.Point)(resources.GetObject("_linkFeedback.Location")));
            this._linkFeedback.Name = "_linkFeedback";
            this._linkFeedback.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_linkFeedback.RightToLeft")));
            this._linkFeedback.Size = ((System.Drawing.Size)(resources.GetObject("_linkFeedback.Size")));
            this._linkFeedback.TabIndex = ((int)(resources.GetObject("_linkFeedback.TabIndex")));
            this._linkFeedback.TabStop = true;
            this._linkFeedback.Text = resources.GetString("_linkFeedback.Text");
            this._linkFeedback.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkFeedback.TextAlign")));
            this._linkFeedback.Visible = ((bool)(resources.GetObject("_linkFeedback.Visible")));
            this._linkFeedback.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnFeedbackClicked);
            // 
            // _linkCommunity
            // 
            this._linkCommunity.AccessibleDescription = resources.GetString("_linkCommunity.AccessibleDescription");
            this._linkCommunity.AccessibleName = resources.GetString("_linkCommunity.AccessibleName");
            this._linkCommunity.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_linkCommunity.Anchor")));
            this._linkCommunity.AutoSize = ((bool)(resources.GetObject("_linkCommunity.AutoSize")));
            this._linkCommunity.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_linkCommunity.Dock")));
            this._linkCommunity.Enabled = ((bool)(resources.GetObject("_linkCommunity.Enabled")));
            this._linkCommunity.Font = ((System.Drawing.Font)(resources.GetObject("_linkCommunity.Font")));
            this._linkCommunity.Image = ((System.Drawing.Image)(resources.GetObject("_linkCommunity.Image")));
            this._linkCommunity.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkCommunity.ImageAlign")));
            this._linkCommunity.ImageIndex = ((int)(resources.GetObject("_linkCommunity.ImageIndex")));
            this._linkCommunity.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_linkCommunity.ImeMode")));
            this._linkCommunity.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_linkCommunity.LinkArea")));
            this._linkCommunity.Location = ((System.Drawing.Point)(resources.GetObject("_linkCommunity.Location")));
            this._linkCommunity.Name = "_linkCommunity";
            this._linkCommunity.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_linkCommunity.RightToLeft")));
            this._linkCommunity.Size = ((System.Drawing.Size)(resources.GetObject("_linkCommunity.Size")));
            this._linkCommunity.TabIndex = ((int)(resources.GetObject("_linkCommunity.TabIndex")));
            this._linkCommunity.TabStop = true;
            this._linkCommunity.Text = resources.GetString("_linkCommunity.Text");
            this._linkCommunity.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkCommunity.TextAlign")));
            this._linkCommunity.Visible = ((bool)(resources.GetObject("_linkCommunity.Visible")));
            this._linkCommunity.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnCommunityClicked);
            // 
            // _linkSupport
            // 
            this._linkSupport.AccessibleDescription = resources.GetString("_linkSupport.AccessibleDescription");
            this._linkSupport.AccessibleName = resources.GetString("_linkSupport.AccessibleName");
            this._linkSupport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_linkSupport.Anchor")));
            this._linkSupport.AutoSize = ((bool)(resources.GetObject("_linkSupport.AutoSize")));
            this._linkSupport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_linkSupport.Dock")));
            this._linkSupport.Enabled = ((bool)(resources.GetObject("_linkSupport.Enabled")));
            this._linkSupport.Font = ((System.Drawing.Font)(resources.GetObject("_linkSupport.Font")));
            this._linkSupport.Image = ((System.Drawing.Image)(resources.GetObject("_linkSupport.Image")));
            this._linkSupport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkSupport.ImageAlign")));
            this._linkSupport.ImageIndex = ((int)(resources.GetObject("_linkSupport.ImageIndex")));
            this._linkSupport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_linkSupport.ImeMode")));
            this._linkSupport.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_linkSupport.LinkArea")));
            this._linkSupport.Location = ((System.Drawing.Point)(resources.GetObject("_linkSupport.Location")));
            this._linkSupport.Name = "_linkSupport";
            this._linkSupport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_linkSupport.RightToLeft")));
            this._linkSupport.Size = ((System.Drawing.Size)(resources.GetObject("_linkSupport.Size")));
            this._linkSupport.TabIndex = ((int)(resources.GetObject("_linkSupport.TabIndex")));
            this._linkSupport.TabStop = true;
            this._linkSupport.Text = resources.GetString("_linkSupport.Text");
            this._linkSupport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkSupport.TextAlign")));
            this._linkSupport.Visible = ((bool)(resources.GetObject("_linkSupport.Visible")));
            this._linkSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnSupportClicked);
            // 
            // pictureBox2
            // 
            this.pictureBox2.AccessibleDescription = resources.GetString("pictureBox2.AccessibleDescription");
            this.pictureBox2.AccessibleName = resources.GetString("pictureBox2.AccessibleName");
            this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBox2.Anchor")));
            this.pictureBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.BackgroundImage")));
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBox2.Dock")));
            this.pictureBox2.Enabled = ((bool)(resources.GetObject("pictureBox2.Enabled")));
            this.pictureBox2.Font = ((System.Drawing.Font)(resources.GetObject("pictureBox2.Font")));
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBox2.ImeMode")));
            this.pictureBox2.Location = ((System.Drawing.Point)(resources.GetObject("pictureBox2.Location")));
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBox2.RightToLeft")));
            this.pictureBox2.Size = ((System.Drawing.Size)(resources.GetObject("pictureBox2.Size")));
            this.pictureBox2.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBox2.SizeMode")));
            this.pictureBox2.TabIndex = ((int)(resources.GetObject("pictureBox2.TabIndex")));
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Text = resources.GetString("pictureBox2.Text");
            this.pictureBox2.Visible = ((bool)(resources.GetObject("pictureBox2.Visible")));
            this.pictureBox2.Click += new System.EventHandler(this.OnVonexusClick);
            // 
            // _linkInteractive
            // 
            this._linkInteractive.AccessibleDescription = resources.GetString("_linkInteractive.AccessibleDescription");
            this._linkInteractive.AccessibleName = resources.GetString("_linkInteractive.AccessibleName");
            this._linkInteractive.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_linkInteractive.Anchor")));
            this._linkInteractive.AutoSize = ((bool)(resources.GetObject("_linkInteractive.AutoSize")));
            this._linkInteractive.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_linkInteractive.Dock")));
            this._linkInteractive.Enabled = ((bool)(resources.GetObject("_linkInteractive.Enabled")));
            this._linkInteractive.Font = ((System.Drawing.Font)(resources.GetObject("_linkInteractive.Font")));
            this._linkInteractive.Image = ((System.Drawing.Image)(resources.GetObject("_linkInteractive.Image")));
            this._linkInteractive.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkInteractive.ImageAlign")));
            this._linkInteractive.ImageIndex = ((int)(resources.GetObject("_linkInteractive.ImageIndex")));
            this._linkInteractive.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_linkInteractive.ImeMode")));
            this._linkInteractive.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("_linkInteractive.LinkArea")));
            this._linkInteractive.Location = ((System.Drawing.Point)(resources.GetObject("_linkInteractive.Location")));
            this._linkInteractive.Name = "_linkInteractive";
            this._linkInteractive.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_linkInteractive.RightToLeft")));
            this._linkInteractive.Size = ((System.Drawing.Size)(resources.GetObject("_linkInteractive.Size")));
            this._linkInteractive.TabIndex = ((int)(resources.GetObject("_linkInteractive.TabIndex")));
            this._linkInteractive.TabStop = true;
            this._linkInteractive.Text = resources.GetString("_linkInteractive.Text");
            this._linkInteractive.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_linkInteractive.TextAlign")));
            this._linkInteractive.Visible = ((bool)(resources.GetObject("_linkInteractive.Visible")));
            this._linkInteractive.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnI3Clicked);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
            this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
            this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
            this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
            this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
            this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
            this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
            this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
            this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
            this.label1.Name = "label1";
            this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
            this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
            this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
            this.label1.Text = resources.GetString("label1.Text");
            this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
            this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
            // 
            // _lbDevAge1
            // 
            this._lbDevAge1.AccessibleDescription = resources.GetString("_lbDevAge1.AccessibleDescription");
            this._lbDevAge1.AccessibleName = resources.GetString("_lbDevAge1.AccessibleName");
            this._lbDevAge1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbDevAge1.Anchor")));
            this._lbDevAge1.AutoSize = ((bool)(resources.GetObject("_lbDevAge1.AutoSize")));
            this._lbDevAge1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbDevAge1.Dock")));
            this._lbDevAge1.Enabled = ((bool)(resources.GetObject("_lbDevAge1.Enabled")));
            this._lbDevAge1.Font = ((System.Drawing.Font)(resources.GetObject("_lbDevAge1.Font")));
            this._lbDevAge1.Image = ((System.Drawing.Image)(resources.GetObject("_lbDevAge1.Image")));
            this._lbDevAge1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbDevAge1.ImageAlign")));
            this._lbDevAge1.ImageIndex = ((int)(resources.GetObject("_lbDevAge1.ImageIndex")));
            this._lbDevAge1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbDevAge1.ImeMode")));
            this._lbDevAge1.Location = ((System.Drawing.Point)(resources.GetObject("_lbDevAge1.Location")));
            this._lbDevAge1.Name = "_lbDevAge1";
            this._lbDevAge1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbDevAge1.RightToLeft")));
            this._lbDevAge1.Size = ((System.Drawing.Size)(resources.GetObject("_lbDevAge1.Size")));
            this._lbDevAge1.TabIndex = ((int)(resources.GetObject("_lbDevAge1.TabIndex")));
            this._lbDevAge1.Text = resources.GetString("_lbDevAge1.Text");
            this._lbDevAge1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbDevAge1.TextAlign")));
            this._lbDevAge1.Visible = ((bool)(resources.GetObject("_lbDevAge1.Visible")));
            // 
            // _lbDevAge2
            // 
            this._lbDevAge2.AccessibleDescription = resources.GetString("_lbDevAge2.AccessibleDescription");
            this._lbDevAge2.AccessibleName = resources.GetString("_lbDevAge2.AccessibleName");
            this._lbDevAge2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbDevAge2.Anchor")));
            this._lbDevAge2.AutoSize = ((bool)(resources.GetObject("_lbDevAge2.AutoSize")));
            this._lbDevAge2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbDevAge2.Dock")));
            this._lbDevAge2.Enabled = ((bool)(resources.GetObject("_lbDevAge2.Enabled")));
            this._lbDevAge2.Font = ((System.Drawing.Font)(resources.GetObject("_lbDevAge2.Font")));
            this._lbDevAge2.Image = ((System.Drawing.Image)(resources.GetObject("_lbDevAge2.Image")));
            this._lbDevAge2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbDevAge2.ImageAlign")));
            this._lbDevAge2.ImageIndex = ((int)(resources.GetObject("_lbDevAge2.ImageIndex")));
            this._lbDevAge2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbDevAge2.ImeMode")));
            this._lbDevAge2.Location = ((System.Drawing.Point)(resources.GetObject("_lbDevAge2.Location")));
            this._lbDevAge2.Name = "_lbDevAge2";
            this._lbDevAge2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbDevAge2.RightToLeft")));
            this._lbDevAge2.Size = ((System.Drawing.Size)(resources.GetObject("_lbDevAge2.Size")));
            this._lbDevAge2.TabIndex = ((int)(resources.GetObject("_lbDevAge2.TabIndex")));
            this._lbDevAge2.Text = resources.GetString("_lbDevAge2.Text");
            this._lbDevAge2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbDevAge2.TextAlign")));
            this._lbDevAge2.Visible = ((bool)(resources.GetObject("_lbDevAge2.Visible")));
            // 
            // _lbDevAge3
            // 
            this._lbDevAge3.AccessibleDescription = resources.GetString("_lbDevAge3.AccessibleDescription");
            this._lbDevAge3.AccessibleName = resources.GetString("_lbDevAge3.AccessibleName");
            this._lbDevAge3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lbDevAge3.Anchor")));
            this._lbDevAge3.AutoSize = ((bool)(resources.GetObject("_lbDevAge3.AutoSize")));
            this._lbDevAge3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lbDevAge3.Dock")));
            this._lbDevAge3.Enabled = ((bool)(resources.GetObject("_lbDevAge3.Enabled")));
            this._lbDevAge3.Font = ((System.Drawing.Font)(resources.GetObject("_lbDevAge3.Font")));
            this._lbDevAge3.Image = ((System.Drawing.Image)(resources.GetObject("_lbDevAge3.Image")));
            this._lbDevAge3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbDevAge3.ImageAlign")));
            this._lbDevAge3.ImageIndex = ((int)(resources.GetObject("_lbDevAge3.ImageIndex")));
            this._lbDevAge3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lbDevAge3.ImeMode")));
            this._lbDevAge3.Location = ((System.Drawing.Point)(resources.GetObject("_lbDevAge3.Location")));
            this._lbDevAge3.Name = "_lbDevAge3";
            this._lbDevAge3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lbDevAge3.RightToLeft")));
            this._lbDevAge3.Size = ((System.Drawing.Size)(resources.GetObject("_lbDevAge3.Size")));
            this._lbDevAge3.TabIndex = ((int)(resources.GetObject("_lbDevAge3.TabIndex")));
            this._lbDevAge3.Text = resources.GetString("_lbDevAge3.Text");
            this._lbDevAge3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_lbDevAge3.TextAlign")));
            this._lbDevAge3.Visible = ((bool)(resources.GetObject("_lbDevAge3.Visible")));
            // 
            // About
            // 
            this.AcceptButton = this._btOK;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this._btOK;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.label1);
            this.Controls.Add(this._linkInteractive);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this._linkSupport);
            this.Controls.Add(this._linkCommunity);
            this.Controls.Add(this._linkFeedback);
            this.Controls.Add(this._linkI3);
            this.Controls.Add(this._lbIC);
            this.Controls.Add(this._lbRights);
            this.Controls.Add(this._lbAppName);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this._btOK);
            this.Controls.Add(this._panelThirdParty);
            this.Controls.Add(this._adhocText);
            this.Controls.Add(this._lbWarning);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "About";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this._panelThirdParty.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Associations

        private void OnI3Click( object sender, System.EventArgs e)
        {
            GotoI3Home();
        }

        private void OnVonexusClick(object sender, EventArgs e)
        {
            GotoVonexusHome();
        }

        private void OnOk( object sender, System.EventArgs e)
        {
            Close();
        }

        private void OnI3Clicked( object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            GotoI3Home();
        }

        /// <summary>
        /// Public and static, so other code can open these pages without an About instance.
        /// </summary>
        public static void GotoI3Home()
        {
            LaunchURL(Localization.LoadString("URL_HOME"));
        }

        public static void GotoVonexusHome()
        {
            LaunchURL(Localization.LoadString("URL_VONEXUS_HOME"));
        }

        public static void GotoI3Support()
        {
            LaunchURL(Localization.LoadString("URL_SUPPORT"));
        }

        public static void GotoI3Community()
        {
            LaunchURL(Localization.LoadString("URL_COMMUNITY"));
        }

        public static void GotoI3Feedback()
        {
            LaunchURL(Localization.LoadString("URL_FEEDBACK"));
        }

        /// <summary>
        /// The URL is traced before Process.Start, so it is logged even if the start throws.
        /// </summary>
        private static void LaunchURL( string url)
        {
            TraceTopics.Desktop.note("About.LaunchURL {}",url);
            Process.Start(url);
        }

        #endregion

        private void OnSupportClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            GotoI3Support();
        }

        private void OnCommunityClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            GotoI3Community();
        }

        private void OnFeedbackClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            GotoI3Feedback();
        }
    }
}
