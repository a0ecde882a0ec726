/*
 * Small dialog that turns a provisioning server URL into a Provision object. OK runs Download,
 * which builds the request URL from the server's scheme, host and port plus SIPSoftPhoneId. It
 * downloads that URL, deserializes the body and requires at least one proxy; any failure writes
 * its reason into the red label and leaves the dialog open. On success, ProvisionData and
 * ConfigurationUrl hold the result and DialogResult becomes OK. SIPSoftPhoneId must be set before
 * the form loads, since OnLoad shows it.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using PELMEDEX.SIPSoftStation.Configuration;
using PELMEDEX.SIPSoftStation.Internal;

namespace PELMEDEX.SIPSoftStation.Provision
{
    /// <summary>
    /// Asks for the provisioning server and loads this station's configuration from it (server/&lt;station id&gt;.xml).
    /// OK closes the wizard only when the download and the XML are good.
    /// </summary>
    public class ProvisioningWizardForm : Form
    {
        readonly TextBox _Server = new TextBox { Left = 130, Top = 45, Width = 300 };
        readonly Label _Id = new Label { Left = 10, Top = 15, Width = 420 }, _Error = new Label { Left = 10, Top = 80, Width = 420, Height = 40, ForeColor = System.Drawing.Color.DarkRed };

        public string SIPSoftPhoneId { get; set; }
        public Provision ProvisionData { get; set; }
        public NetworkAdapterInfo SIPAdapterInfo { get; set; }
        public NetworkAdapterInfo RTPAdapterInfo { get; set; }
        public Certificates Certificates { get; set; }
        public AudioDeviceSettings SelectedMicrophoneDevice { get; set; } = new AudioDeviceSettings();  // none chosen: the client takes the first device
        public AudioDeviceSettings SelectedSpeakersDevice { get; set; } = new AudioDeviceSettings();
        public string ConfigurationUrl { get; private set; }

        public ProvisioningWizardForm()
        {
            Text = "SIP Soft Phone Provisioning";
            Width = 460; Height = 200;
            FormBorderStyle = FormBorderStyle.FixedDialog; MaximizeBox = false; MinimizeBox = false;
            Button ok = new Button { Text = "OK", Left = 270, Top = 125 }, cancel = new Button { Text = "Cancel", Left = 355, Top = 125, DialogResult = DialogResult.Cancel };
            // DialogResult is set only on success; otherwise the form stays open showing the
            // error.
            ok.Click += (s, e) => { if (Download()) DialogResult = DialogResult.OK; };
            Controls.AddRange(new Control[] { _Id, new Label { Text = "Provisioning server:", Left = 10, Top = 48, Width = 120 }, _Server, _Error, ok, cancel });
            AcceptButton = ok; CancelButton = cancel;
            // The server box starts from the PELMEDEX_DHCP_OPTION_160 environment variable, or
            // from a local default when it is unset.
            _Server.Text = Environment.GetEnvironmentVariable("PELMEDEX_DHCP_OPTION_160") ?? "http://localhost:8160/";
        }

        protected override void OnLoad(EventArgs e)
        {
            _Id.Text = "Station id: " + SIPSoftPhoneId;
            base.OnLoad(e);
        }

        /// <summary>Loads the station's configuration from the server; false with the reason shown.</summary>
        public bool Download()
        {
            Uri server;
            if (!Uri.TryCreate(_Server.Text.Trim(), UriKind.Absolute, out server)) { _Error.Text = "The server must be a URL such as http://host:port/."; return false; }
            HttpWebRequest_BeginGetResponse request = new HttpWebRequest_BeginGetResponse { Url = ConfigurationFileHelper.GetSipConfigFile(server.GetLeftPart(UriPartial.Authority) + "/" + SIPSoftPhoneId) };
            request.Certificate = LoadConfigurationPage.RequestCertificate(server.Host);
            StringBuilder content = new StringBuilder(), error = new StringBuilder();
            System.Net.WebException webException;
            // DownloadSynchronous is called from the OK click, so the dialog waits on it. When it
            // returns false, the collected error text is shown together with the URL.
            if (!request.DownloadSynchronous(content, error, out webException)) { _Error.Text = "Could not load " + request.Url + ": " + error; return false; }
            try
            {
                // A DTD is refused and no resolver is used, so such a document fails to read.
                // XmlSerializer wraps read errors in InvalidOperationException, which is why the
                // catch shows the inner exception's message when there is one.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(new StringReader(content.ToString()), settings))
                    ProvisionData = (Provision)new XmlSerializer(typeof(Provision)).Deserialize(reader);
            }
            catch (InvalidOperationException e) { _Error.Text = "The configuration is not valid: " + (e.InnerException ?? e).Message; return false; }
            // A document without a Proxies element keeps the empty default collection, so it is
            // rejected here too, even though ProvisionData already holds the parsed document.
            if (ProvisionData.Proxies.Count == 0) { _Error.Text = "The configuration names no SIP proxy."; return false; }
            // Set only after every check passes, so a failed attempt leaves the previous value in
            // place.
            ConfigurationUrl = request.Url;
            return true;
        }
    }
}
