/*
 * Lists every IPv4 address on the network interfaces that are up and not loopback, in two
 * drop-down lists, so the user can pick one address for SIP and one for RTP. A caller may set
 * SIPAdapterInfo and RTPAdapterInfo before showing the form; OnLoad fills both lists and
 * preselects the entries whose IP matches those presets. Each selection change writes the chosen
 * entry straight back into the matching field, and OK reads both selections again before setting
 * DialogResult.OK. The caller then reads the two properties once the dialog returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using PELMEDEX.SIPSoftStation.Provision;
using PELMEDEX.SIPSoftStation.Internal;



namespace PELMEDEX.SIPSoftStation.Desktop
{
    /// <summary>
    /// Form used to select SIP/RTP IP addresses
    /// </summary>
    public partial class OptionsForm : Form
    {
        #region Private Members

        /// <summary>
        /// Holds the preset from the caller before load, then whatever entry the SIP list currently
        /// shows.
        /// </summary>
        private NetworkAdapterInfo _SIPAdapterInfo;
        private NetworkAdapterInfo _RTPAdapterInfo;
        /// <summary>
        /// Collects the same entries that are added to both lists.
        /// </summary>
        private Collection<NetworkAdapterInfo> _NetworkAdapters;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the sip adapter info.
        /// </summary>
        /// <value>The sip adapter info.</value>
        /// <returns>A <see cref="NetworkAdapterInfo"/> if a valid SIP network interface is selected.</returns>
        public NetworkAdapterInfo SIPAdapterInfo
        {
            get { return _SIPAdapterInfo; }
            set { _SIPAdapterInfo = value; }
        }

        /// <summary>
        /// Gets the RTP adapter info.
        /// </summary>
        /// <value>The RTP adapter info.</value>
        /// <returns>A <see cref="NetworkAdapterInfo"/> if a valid RTP network intefaced is selected.</returns>
        public NetworkAdapterInfo RTPAdapterInfo
        {
            get { return _RTPAdapterInfo; }
            set { _RTPAdapterInfo = value; }
        }
        #endregion

        #region C'tor

        public OptionsForm()
        {
            InitializeComponent();
            _NetworkAdapters = new Collection<NetworkAdapterInfo>();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Setting SelectedIndex at the end raises the SelectedIndexChanged handlers, which
        /// overwrite both fields with the selected entries. With no matching preset, the fields
        /// become the first entry.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            int index = 0;
            int indexRemember = 0;
            int indexRemember1 = 0;
            string name;
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback && adapter.OperationalStatus == OperationalStatus.Up)
                {
                    name = adapter.Name;

                    foreach (UnicastIPAddressInformation ipAddress in adapter.GetIPProperties().UnicastAddresses)
                    {
                        // An object is built for every unicast address, but only IPv4 ones are
                        // filled and kept, so IPv6 addresses never appear in the lists.
                        NetworkAdapterInfo adaptInfo = new NetworkAdapterInfo();
                        if (ipAddress.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            adaptInfo.Name = name;
                            adaptInfo.IPAddress = ipAddress.Address.ToString();
                            adaptInfo.Description = adapter.Description;
                            if (_SIPAdapterInfo != null)
                            {
                                // Matching compares address strings, ignoring case. If several
                                // entries match, the last one wins.
                                if (string.Compare(adaptInfo.IPAddress, _SIPAdapterInfo.IPAddress, true) == 0)
                                {
                                    indexRemember1 = index;
                                }
                            }
                            if (_RTPAdapterInfo != null)
                            {
                                if (string.Compare(adaptInfo.IPAddress, _RTPAdapterInfo.IPAddress, true) == 0)
                                {
                                    indexRemember = index;
                                }
                            }
                            index += 1;
                            _NetworkAdapters.Add(adaptInfo);
                            _ComboBoxRTPInterface.Items.Add(adaptInfo);
                            _ComboBoxSIPInterface.Items.Add(adaptInfo);
                        }
                    }
                }
            }
            // Setting SelectedIndex on an empty ComboBox throws, so selection is skipped when no
            // usable address exists.
            if (_ComboBoxRTPInterface.Items.Count > 0)
            {
                _ComboBoxRTPInterface.SelectedIndex = indexRemember;
            }
            if (_ComboBoxSIPInterface.Items.Count > 0)
            {
                _ComboBoxSIPInterface.SelectedIndex = indexRemember1;
            }

            // The base call raises Load only after the lists are filled, so Load subscribers see
            // the final items.
            base.OnLoad(e);
        }
        #endregion

        #region Events 


        private void _ButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// A null SelectedItem gives null through 'as'. Setting DialogResult closes the modal
        /// dialog.
        /// </summary>
        private void _ButtonOK_Click_1(object sender, EventArgs e)
        {
            _RTPAdapterInfo = _ComboBoxRTPInterface.SelectedItem as NetworkAdapterInfo;
            _SIPAdapterInfo = _ComboBoxSIPInterface.SelectedItem as NetworkAdapterInfo;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The designer also sets this button's DialogResult to Cancel and makes it the form's
        /// CancelButton, so Esc takes the same path.
        /// </summary>
        private void _ButtonCancel_Click_1(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Stores the new RTP selection as soon as it changes, including the change made by OnLoad.
        /// </summary>
        private void _ComboBoxRTPInterface_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                TraceTopics.Application.status("Combo Box for RTP Interface changing to ({}).", (_ComboBoxRTPInterface.SelectedItem as NetworkAdapterInfo).Name);
                _RTPAdapterInfo = _ComboBoxRTPInterface.SelectedItem as NetworkAdapterInfo;
            }
        }

        private void _ComboBoxSIPInterface_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                TraceTopics.Application.status("Combo Box for SIP Interface changing to ({}).", (_ComboBoxSIPInterface.SelectedItem as NetworkAdapterInfo).Name);
                _SIPAdapterInfo = _ComboBoxSIPInterface.SelectedItem as NetworkAdapterInfo;
            }
        }

        #endregion
    }
}
