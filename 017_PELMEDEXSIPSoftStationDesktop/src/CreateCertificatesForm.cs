/*
 * Modal dialog that collects a user name and password; after an OK result the caller reads
 * UserName and Password, which hold the text box contents captured when OK was clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    public partial class CreateCertificatesForm : Form
    {
        private string _UserName;
        private string _Password;

        public string UserName
        {
            get { return _UserName; }
        }

        public string Password
        {
            get { return _Password; }
        }

        public CreateCertificatesForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The picture is an embedded resource; if it is missing the stream is null and the
            // label shows no image.
            Stream imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.Certificate.png");
            if (imageStream != null)
            {
                _LabelImage.Image = Image.FromStream(imageStream);
            }
        }

        private void _ButtonOk_Click(object sender, EventArgs e)
        {
            _Password = _TextBoxPassword.Text;
            _UserName = _TextBoxUserName.Text;
            // The fields are copied before DialogResult is set, because setting it closes the
            // modal form; after Cancel both properties stay null.
            DialogResult = DialogResult.OK;
        }

        private void _ButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
