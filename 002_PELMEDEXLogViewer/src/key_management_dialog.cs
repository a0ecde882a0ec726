/*
 * Lists each key id in KnownKeys with whether the reader context already holds a key for it, and
 * lets the user enter a passphrase for the selected row. The caller must set EncryptionContext and
 * KnownKeys before the form loads, because Fill runs on Load and reads both. An accepted
 * passphrase becomes a CryptoKey that is stored in the context at once, and its id is appended to
 * NewKeys. The list is then rebuilt, so that row shows "known".
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// Lists the encryption key ids found in the open logs with whether a passphrase is known for
    /// each, and takes passphrases for them; keys entered go straight into the reader context and
    /// are listed in NewKeys.
    /// </summary>
    public class key_management_dialog : Form
    {
        public LogReaderContext EncryptionContext;
        public List<CryptoKeyId> KnownKeys = new List<CryptoKeyId>();
        public List<CryptoKeyId> NewKeys = new List<CryptoKeyId>();
        private ListView m_list = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = false };

        public key_management_dialog()
        {
            m_list.Columns.Add("Category", 120);
            m_list.Columns.Add("Instance", 160);
            m_list.Columns.Add("Passphrase", 90);
            Button set = new Button { Text = "Set &Passphrase...", Dock = DockStyle.Bottom };
            set.Click += (s, e) => SetPassphrase();
            Panel p = new Panel();
            m_list.Dock = DockStyle.Fill;
            p.Controls.Add(m_list);
            p.Controls.Add(set);
            DialogLayout.Setup(this, "Key Management", p, new System.Drawing.Size(400, 260), false);
            Load += (s, e) => Fill();
        }

        /// <summary>
        /// Matches on category and instance values rather than object identity, so an id from
        /// KnownKeys matches the context's own id object for the same key.
        /// </summary>
        private bool IsKeyed(CryptoKeyId id)
        {
            foreach (CryptoKeyId k in EncryptionContext.get_keyed_crypto_key_ids())
                if (k.category() == id.category() && k.instance() == id.instance())
                    return true;
            return false;
        }

        private void Fill()
        {
            m_list.Items.Clear();
            foreach (CryptoKeyId id in KnownKeys)
                m_list.Items.Add(new ListViewItem(new string[] { id.category(), id.instance(), IsKeyed(id) ? "known" : "missing" }) { Tag = id });
        }

        private void SetPassphrase()
        {
            if (m_list.SelectedItems.Count == 0)
                return;
            // Tag holds the CryptoKeyId that Fill attached to the row.
            CryptoKeyId id = (CryptoKeyId)m_list.SelectedItems[0].Tag;
            using (InputStringDialog d = new InputStringDialog())
            {
                d.Text = "Passphrase for " + id.category() + "/" + id.instance();
                d.labelInputLabel.Text = "Passphrase:";
                d.textInputString.UseSystemPasswordChar = true;
                // Cancelling leaves both the context and NewKeys unchanged.
                if (d.ShowDialog(this) != DialogResult.OK)
                    return;
                EncryptionContext.set_crypto_key(id, new CryptoKey(d.textInputString.Text));
                // Setting a passphrase for the same id twice appends that id twice.
                NewKeys.Add(id);
            }
            Fill();
        }
    }
}
