using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Asks for the passphrase of the key that encrypted a message. On OK the key is set in the
    /// reader context, and the dialog stays open while the passphrase does not decrypt the message.
    /// </summary>
    public class enter_passphrase_dialog : Form
    {
        public LogMessage LogMessage;
        public LogReaderContext EncryptionContext;
        private TextBox m_pass = new TextBox { UseSystemPasswordChar = true };
        private Label m_key = new Label { AutoSize = true };

        public enter_passphrase_dialog()
        {
            DialogLayout.Setup(this, "Enter Decryption Passphrase", DialogLayout.Grid("Key:", m_key, "Passphrase:", m_pass), new System.Drawing.Size(380, 120));
            Load += (s, e) => { CryptoKeyId k = LogMessage.crypto_key_id(); m_key.Text = k.category() + "/" + k.instance(); };
            FormClosing += OnClosing;
        }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                return;
            CryptoKeyId id = LogMessage.crypto_key_id();
            EncryptionContext.set_crypto_key(id, new CryptoKey(m_pass.Text));
            if (!LogMessage.decrypt())
            {
                EncryptionContext.remove_crypto_key(id);
                MessageBox.Show(this, "The passphrase does not decrypt this message.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }
    }
}
