/*
 * Collects a host, user id, password and two options for logging in. When the form loads, the
 * fields are prefilled from ConfigurationManager.Settings, and the values entered are exposed
 * through read-only properties. Every text or checkbox change reruns DoValidate, which enables the
 * login button only when a host is given and, unless Windows authentication is checked, the user
 * id and password are both non-empty. Checking Windows authentication fills in the current user
 * name, clears the password, and disables the user id, password and save-password inputs. The
 * checkbox caption gets the domain and user appended, is cut to fit with a localized ellipsis, and
 * keeps its full text in a tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Voicemail.Player
{
    public class LoginDialog : DialogForm
    {
        private System.Windows.Forms.Label lblUserId;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblHost;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.CheckBox chkWindowsAuth;
        private WatermarkTextBox txtUserId;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtHost;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox chkSavePassword;
        private System.Windows.Forms.ToolTip connectAsToolTip;
        private System.ComponentModel.IContainer components;

        private string completeCheckBoxText = string.Empty;
        private string ellipses = Localization.LoadString("ELLIPSES");
        public LoginDialog()
        {
            InitializeComponent();
            completeCheckBoxText = chkWindowsAuth.Text + Environment.UserDomainName + "\\" + Environment.UserName;
            connectAsToolTip.SetToolTip(chkWindowsAuth, completeCheckBoxText);
            chkWindowsAuth.CheckedChanged += new EventHandler(OnUseWindowsAuthChanged);
            txtUserId.TextChanged += new EventHandler(OnUserIdChanged);
            txtPassword.TextChanged += new EventHandler(OnPasswordChanged);
            txtHost.TextChanged += new EventHandler(OnHostChanged);
            chkSavePassword.CheckedChanged += new EventHandler(OnSavePasswordChanged);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Set before base.OnLoad, because base.OnLoad raises Load, and Load runs
            // LoginDialog_Load.
            chkWindowsAuth.Text = GetWindowsAuthCheckboxText(completeCheckBoxText);
            base.OnLoad(e);
        }

        /// <summary>
        /// Measures the text in the form's font. If it is wider than the checkbox less 16 pixels,
        /// it asks MeasureString how many characters fit; that count comes back in the out value
        /// named stringWidth. It then keeps that many characters minus the ellipsis length and
        /// appends the ellipsis. For example, if 40 characters fit and the ellipsis has 3, the
        /// result is the first 37 characters plus the ellipsis. Any exception returns the text
        /// unchanged.
        /// </summary>
        private string GetWindowsAuthCheckboxText(string text)
        {
            string returnValue = text;
            try
            {
                Graphics g = Graphics.FromHwnd(this.Handle);
                int paddingAndBorderSize = 13;
                int padding = 3;
                Size size = g.MeasureString(text, this.Font, int.MaxValue).ToSize();
                // For example, a checkbox 200 pixels wide gives a maxWidth of 200 - 13 - 3 = 184.
                int maxWidth = chkWindowsAuth.Width - paddingAndBorderSize - padding;
                if (size.Width > maxWidth)
                {
                    int stringWidth;
                    int stringHeight;
                    Size constrainingSize = new Size(maxWidth, size.Height);
                    size = g.MeasureString(text, this.Font, constrainingSize, StringFormat.GenericDefault, out stringWidth, out stringHeight).ToSize();
                    // If fewer characters fit than the ellipsis has, the full text is kept rather
                    // than taking a negative-length substring.
                    if ((stringWidth - ellipses.Length) > 0)
                    {
                        returnValue = text.Substring(0, (stringWidth - ellipses.Length)) + ellipses;
                    }
                }
            }
            catch (Exception)
            {
                // There is nothing we can really do
            }
            return returnValue;
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginDialog));
            this.lblUserId = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblHost = new System.Windows.Forms.Label();
            this.btnLogin = new System.Windows.Forms.Button();
            this.chkWindowsAuth = new System.Windows.Forms.CheckBox();
            this.txtUserId = new WatermarkTextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtHost = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.chkSavePassword = new System.Windows.Forms.CheckBox();
            this.connectAsToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.lblUserId, "lblUserId");
            this.lblUserId.Name = "lblUserId";
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            resources.ApplyResources(this.lblHost, "lblHost");
            this.lblHost.Name = "lblHost";
            resources.ApplyResources(this.btnLogin, "btnLogin");
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            resources.ApplyResources(this.chkWindowsAuth, "chkWindowsAuth");
            this.chkWindowsAuth.Name = "chkWindowsAuth";
            resources.ApplyResources(this.txtUserId, "txtUserId");
            this.txtUserId.Name = "txtUserId";
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            resources.ApplyResources(this.txtHost, "txtHost");
            this.txtHost.Name = "txtHost";
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            resources.ApplyResources(this.chkSavePassword, "chkSavePassword");
            this.chkSavePassword.Name = "chkSavePassword";
            this.connectAsToolTip.AutoPopDelay = 10000;
            this.connectAsToolTip.InitialDelay = 250;
            this.connectAsToolTip.ReshowDelay = 100;
            this.connectAsToolTip.StripAmpersands = true;
            this.AcceptButton = this.btnLogin;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.chkSavePassword);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtHost);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtUserId);
            this.Controls.Add(this.chkWindowsAuth);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.lblHost);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblUserId);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "LoginDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.LoginDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        void LoginDialog_Load(object sender, EventArgs e)
        {
            // The password is never prefilled; only the user id, host and the two checkbox states
            // are restored.
            txtUserId.Text = ConfigurationManager.Settings.UserId;
            txtHost.Text = ConfigurationManager.Settings.Host;
            chkSavePassword.Checked = ConfigurationManager.Settings.SavePassword;
            // Assigned last. If this changes the checkbox to checked, OnUseWindowsAuthChanged
            // runs: it overwrites the user id just loaded with the system user name and unchecks
            // save password.
            chkWindowsAuth.Checked = ConfigurationManager.Settings.UseWindowsAuthentication;
            DoValidate();
        }



        /// <summary>
        /// Checking fills the user id with the system user name, clears the password and unchecks
        /// save password. Unchecking clears the user id rather than restoring an earlier value.
        /// Either way the three inputs are enabled only when Windows authentication is off, and the
        /// form is revalidated.
        /// </summary>
        void OnUseWindowsAuthChanged(object sender, EventArgs e)
        {
            if (chkWindowsAuth.Checked)
            {
                txtUserId.Text = SystemInformation.UserName;
                txtPassword.Text = string.Empty;
                chkSavePassword.Checked = false;
            }
            else
            {
                txtUserId.Text = string.Empty;
            }
            txtUserId.Enabled = !chkWindowsAuth.Checked;
            txtPassword.Enabled = !chkWindowsAuth.Checked;
            chkSavePassword.Enabled = !chkWindowsAuth.Checked;
            DoValidate();
        }

        void btnLogin_Click(object sender, EventArgs e)
        {
            // Validated again here, so DialogResult.OK, which closes the modal dialog, is set only
            // when the fields pass.
            if (DoValidate())
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Host is always required; user id and password are required only without Windows
        /// authentication. The button state and the return value always agree.
        /// </summary>
        bool DoValidate()
        {
            bool invalid = false;
            if (txtHost.Text.Length == 0)
            {
                invalid = true;
            }
            if (!chkWindowsAuth.Checked && txtUserId.Text.Length == 0)
            {
                invalid = true;
            }
            if (!chkWindowsAuth.Checked && txtPassword.Text.Length == 0)
            {
                invalid = true;
            }
            // Save password has no effect on validity; its change handler revalidates only for
            // consistency.
            btnLogin.Enabled = !invalid;
            return !invalid;
        }

        /// <summary>
        /// These properties read the controls directly, so they reflect whatever is in the fields
        /// at the time of the call.
        /// </summary>
        public bool UseWindowsAuth
        {
            get
            {
                return chkWindowsAuth.Checked;
            }
        }

        public bool SavePassword
        {
            get
            {
                return chkSavePassword.Checked;
            }
        }

        public string UserId
        {
            get
            {
                return txtUserId.Text;
            }
        }

        public string Password
        {
            get
            {
                return txtPassword.Text;
            }
        }
        public string Host
        {
            get
            {
                return txtHost.Text;
            }
        }

        private void OnUserIdChanged(object sender, EventArgs e)
        {
            DoValidate();
        }

        private void OnPasswordChanged(object sender, EventArgs e)
        {
            DoValidate();
        }

        private void OnHostChanged(object sender, EventArgs e)
        {
            DoValidate();
        }

        private void OnSavePasswordChanged(object sender, EventArgs e)
        {
            DoValidate();
        }
    }
}
