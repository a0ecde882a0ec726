using System;
using System.Text;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.Net.NetworkInformation;
using PELMEDEX.Windows.Forms;
using PELMEDEX.SIPSoftStation.Provision;
using PELMEDEX.SIPSoftStation.Internal;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    /// <summary>
    /// Provides a Windows Forms property page for configuring the SIP Soft Phone Desktop Client's network adapter properties.
    /// </summary>
    public partial class NetworkAdapterConfiguration : PropertyPage, IPropertyProvider
    {
        /// <summary>
        /// Both hold the chosen adapter; on load they are matched to the listed adapters by IP
        /// address alone, ignoring case.
        /// </summary>
        private NetworkAdapterInfo _SIPAdapterInfo, _RTPAdapterInfo;
        private Collection<NetworkAdapterInfo> _NetworkAdapters;

        /// <summary>
        /// Gets or sets the SIP interface. The property page will pre-select this in the UI if it is in the list of 
        /// locally available network interfaces to the Soft Phone.
        /// </summary>
        public NetworkAdapterInfo SIPAdapterInfo
        {
            get
            {
                return _SIPAdapterInfo;
            }
            set
            {
                _SIPAdapterInfo = value;
            }
        }

        /// <summary>
        /// Gets or sets the RTP interface. The property page will pre-select this in the UI if it is in the list of 
        /// locally available network interfaces to the Soft Phone.
        /// </summary>
        public NetworkAdapterInfo RTPAdapterInfo
        {
            get
            {
                return _RTPAdapterInfo;
            }
            set
            {
                _RTPAdapterInfo = value;
            }
        }

        /// <summary>
        /// Instantiates the network adapter configuration page.
        /// </summary>
        public NetworkAdapterConfiguration()
        {
            InitializeComponent();
            // Filled once per OnLoad and never cleared, so a page that is loaded twice would list
            // its adapters twice.
            _NetworkAdapters = new Collection<NetworkAdapterInfo>();
            _Children = new Collection<IPropertyProvider>();

            Stream stream
                = Assembly.GetExecutingAssembly().GetManifestResourceStream("PELMEDEX.SIPSoftStation.Desktop.Network.ico");
            if (stream != null)
            {
                _Image = Image.FromStream(stream);
            }         
        }

        /// <summary>
        /// Occurs when the network adapter configuration is loaded.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Counts only the IPv4 entries that are added, so it matches the item index in both
            // combo boxes.
            int i = 0;
            // Stays 0 when there is no match, so the first listed adapter is chosen by default.
            int rtpIndex = 0;
            int sipIndex = 0;
            String interfaceName;
            NetworkAdapterInfo networkAdapterInfo;

            // Enumerate all the available interfaces.
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Loopback and adapters that are not Up are skipped, so a configured adapter that
                // is down cannot be pre-selected.
                if
                    (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                    adapter.OperationalStatus != OperationalStatus.Up)
                        continue;

                // The network adapter name does not contain network address information so grab it here.
                interfaceName = adapter.Name;

                // Iterate the IP address collection for the adapter.
                foreach (var ip in adapter.GetIPProperties().UnicastAddresses)
                {
                    // Allocate a new object for storage of this information
                    networkAdapterInfo = new NetworkAdapterInfo();

                    // Only IPv4 addresses are listed; an adapter with several IPv4 addresses gives
                    // one entry per address, all with the same name.
                    if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        // Store the network adapter name and address information.
                        networkAdapterInfo.Name = interfaceName;
                        networkAdapterInfo.IPAddress = ip.Address.ToString();
                        networkAdapterInfo.Description = adapter.Description;

                        // If the SIP Soft Phone's configured interface is the same as the current, select it.
                        if (_SIPAdapterInfo != null && String.Compare(networkAdapterInfo.IPAddress, _SIPAdapterInfo.IPAddress, true) == 0)
                        {
                            sipIndex = i;
                        }
                        if (_RTPAdapterInfo != null && String.Compare(networkAdapterInfo.IPAddress, _RTPAdapterInfo.IPAddress, true) == 0)
                        {
                            rtpIndex = i;
                        }
                        i++;

                        // Cache the network adapter object.
                        _NetworkAdapters.Add(networkAdapterInfo);

                        // Add to the combo boxes.
                        _ComboBoxRTPInterface.Items.Add(networkAdapterInfo);
                        _ComboBoxSIPInterface.Items.Add(networkAdapterInfo);
                    }
                }
            }

            // Select the index in the combo boxes.
            if (_ComboBoxRTPInterface.Items.Count > 0)
                _ComboBoxRTPInterface.SelectedIndex = rtpIndex;
            // Setting SelectedIndex raises SelectedIndexChanged, which overwrites the stored
            // adapter info with the selected item even when there was no match.
            if (_ComboBoxSIPInterface.Items.Count > 0)
                _ComboBoxSIPInterface.SelectedIndex = sipIndex;

            // Load the base window.
            base.OnLoad(e);
        }

        /// <summary>
        /// Occurs when the user requests help.
        /// </summary>
        public override void OnHelp()
        {
            StringBuilder sb;
            using (TraceTopics.Application.scope())
            {
                // Locate the help file.
                if (ApplicationInternals.LocateHelpFile("SIPSoftPhone.chm", out sb))
                {
                    Help.ShowHelp(this, sb.ToString(), HelpNavigator.TableOfContents);
                }
            }
            base.OnHelp();
        }        

        /// <summary>
        /// Occurs when the RTP combo box has selected a new index.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void _ComboBoxRTPInterface_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                // SelectedItem is dereferenced without a null check, so this handler expects a
                // selection to exist whenever the index changes.
                TraceTopics.Application.status(
                    "Combo Box for RTP Interface changing to ({}).",
                    (_ComboBoxRTPInterface.SelectedItem as NetworkAdapterInfo).Name);
                _RTPAdapterInfo = _ComboBoxRTPInterface.SelectedItem as NetworkAdapterInfo;
            }
        }

        /// <summary>
        /// Occurs when the SIP combo box has selected a new index.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void _ComboBoxSIPInterface_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (TraceTopics.Application.scope())
            {
                TraceTopics.Application.status(
                    "Combo Box for SIP Interface changing to ({}).",
                    (_ComboBoxSIPInterface.SelectedItem as NetworkAdapterInfo).Name);
                _SIPAdapterInfo = _ComboBoxSIPInterface.SelectedItem as NetworkAdapterInfo;
            }
        }

        /// <summary>
        /// Gets the child property pages.
        /// </summary>
        Collection<IPropertyProvider> IPropertyProvider.Children
        {
            get
            {
                return _Children;
            }
        }
        /// <summary>
        /// Commits/applies the currently set values to the permanent storage.
        /// </summary>
        public void CommitChanges()
        {
            using (TraceTopics.Application.scope())
            {
                // Changes take effect only through CommitChanges; reading the properties before it
                // may give the value set by the last index change instead.
                _RTPAdapterInfo = _ComboBoxRTPInterface.SelectedItem as NetworkAdapterInfo;
                _SIPAdapterInfo = _ComboBoxSIPInterface.SelectedItem as NetworkAdapterInfo;
            }
        }
        #region Private Members

        /// <summary>
        /// Gets the name of the property page.
        /// </summary>
        string IPropertyProvider.Name
        {
            get
            {
                return Localization.Instance().GetString("strNetworkAdapterTitle");
            }
        }

        /// <summary>
        /// Gets the property page.
        /// </summary>
        public PropertyPage Page
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets the image to represent this property page.
        /// </summary>
        public Image Image
        {
            get
            {
                return _Image;
            }
        }

        private Collection<IPropertyProvider> _Children;
        private Image _Image;

        #endregion
    }
}
