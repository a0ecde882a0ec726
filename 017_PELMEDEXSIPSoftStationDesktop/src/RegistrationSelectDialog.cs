/*
 * Dialog that lists registration keys for the user to pick one; the caller assigns Registrations
 * before showing it and, after OK, reads Selection, the dictionary entry whose value matches the
 * chosen item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    public partial class RegistrationSelectDialog : Form
    {
        Dictionary<string, SIPSoftPhoneRegistrationKey> _Registrations = null;
        KeyValuePair<string, SIPSoftPhoneRegistrationKey> _Selection;
        
        public Dictionary<string, SIPSoftPhoneRegistrationKey> Registrations
        {
            get { return _Registrations; }
            set { _Registrations = value; }
        }
        
        public KeyValuePair<string, SIPSoftPhoneRegistrationKey> Selection
        {
            get { return _Selection; }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Registrations must be set before load; only the values are listed, so each item's
            // text comes from the key object's ToString.
            foreach (KeyValuePair<string, SIPSoftPhoneRegistrationKey> pair in _Registrations)
            {
                _ListBox.Items.Add(pair.Value);
            }
            // Selecting index 0 fires SelectedIndexChanged, so Selection is filled even if the
            // user clicks OK at once; the dictionary must not be empty.
            _ListBox.SelectedIndex = 0;
        }

        public RegistrationSelectDialog()
        {
            InitializeComponent();
        }

        private void _ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SIPSoftPhoneRegistrationKey key = (SIPSoftPhoneRegistrationKey)_ListBox.SelectedItem;
            foreach (KeyValuePair<string, SIPSoftPhoneRegistrationKey> pair in _Registrations)
            {
                // The entry is found by value equality; if two entries hold equal values, the
                // first in enumeration order wins.
                if (pair.Value.Equals(key))
                {
                    _Selection = pair;
                    break;
                }
            }
        }

        private void _ButtonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void _ButtonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
