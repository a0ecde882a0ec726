/*
 * Builds the softphone engine's station and its SIP lines from the provisioned settings, and
 * registers the station object with COM. CreateStation rebuilds the station from provisioning and
 * then calls CreateLines. CreateLines groups proxies by protocol and port, resolving zero-port
 * proxies through DNS SRV lookups, and calls CreateLine once per group. CreateLine passes each new
 * line handle into _Lines, _ServerName, the tray icon text and a per-station registry key.
 * AddToRunningObjectTable and RemoveFromRunningObjectTable share _RegisterCookie and
 * _dwActiveObject, so the remove call needs the values the add call stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Reflection;
using System.Resources;

using Microsoft.Win32;
using PELMEDEX.Windows.Forms;

using System.Runtime.InteropServices;

using PELMEDEX.Interop.Windows;
using PELMEDEX.Interop.SoftphoneEngine;
using PELMEDEX.Interop.AudioTuningWizard;
using PELMEDEX.SIPSoftStation.Internal;
using PELMEDEX.SIPSoftStation.Provision;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    public partial class SIPSoftstationClient : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns true when the station is built, or when only the later setup steps fail. Engine
        /// errors return false from inside the using block, so the trace scope is still disposed.
        /// Any exception thrown on the way is traced and gives false.
        /// </summary>
        private bool CreateStation()
        {
            bool bSuccess = false;
            using(ScopeTrace trace = TraceTopics.Application.scope())
            {
                TraceTopics.Application.status("Creating station...");
                try
                {
                    // A station handle that is already set is destroyed first, so calling this
                    // again replaces the station instead of leaving the old one alive beside the
                    // new one.
                    if (_StationHandle != IntPtr.Zero)
                        DestroyStation();

                    // These receive the engine's output. Only the error is checked; the returned
                    // property list is not read.
                    ReadOnlyCollection<SpeProperty> result;
                    SpeErrorInfo error;
                    Collection<SpeProperty> stationProperties = new Collection<SpeProperty>();

                    SpeProperty stationDisplayNameProperty = new SpeProperty();
                    SpeProperty stationQosProperty         = new SpeProperty();
                    SpeProperty stationRtpAddressProperty  = new SpeProperty();
                    SpeProperty stationRtpMaskProperty     = new SpeProperty();
                    SpeProperty stationRtpPortProperty     = new SpeProperty();
                    SpeProperty stationCryptoSuitesProperty= new SpeProperty();
                    SpeProperty stationRtpCaptureProperty  = new SpeProperty();
                   
                    // The station callbacks object is passed to the engine without any handlers
                    // being assigned to it.
                    SpeCallbacks stationCallbacks          = new SpeCallbacks();

                    stationQosProperty.Name   = "rtpQosEnabled";
                    // Booleans are passed as their ToString text. The engine takes every property
                    // value as a string.
                    stationQosProperty.Values = Array.AsReadOnly(new String[] { Provision.RTPQoSEnabled.ToString() });
                    
                    stationDisplayNameProperty.Name   = "displayName";
                    stationDisplayNameProperty.Values = Array.AsReadOnly(new String[] { _Provision.DisplayName });

                    stationRtpCaptureProperty.Name    = "rtpDiagnosticCaptureEnabled";
                    stationRtpCaptureProperty.Values  = Array.AsReadOnly(new String[] { _Provision.RTPDiagnosticCaptureEnabled.ToString() });

                    stationRtpAddressProperty.Name   = "rtpAddressLocal";
                    // The local RTP address comes from the chosen RTP adapter, not from
                    // provisioning.
                    stationRtpAddressProperty.Values = Array.AsReadOnly(new String[] { _RTPAdapterInfo.IPAddress });

                    stationRtpPortProperty.Name   = "rtpPortRange";
                    // All provisioned port ranges go into one multi-valued property rather than
                    // one property per range.
                    stationRtpPortProperty.Values = Array.AsReadOnly(_Provision.RTPPortRanges);

                    // Crypto suites are sent only when at least one is provisioned. When they are,
                    // they are added to the list ahead of the fixed properties.
                    if (_Provision.SRTPCryptoSuites != null && _Provision.SRTPCryptoSuites.Length > 0)
                    {
                        stationCryptoSuitesProperty.Name   = "srtpCryptoSuites";
                        stationCryptoSuitesProperty.Values = Array.AsReadOnly(_Provision.SRTPCryptoSuites);

                        stationProperties.Add(stationCryptoSuitesProperty);
                    }

                    stationRtpMaskProperty.Name     = "rtpAddressLocalMask";
                    stationRtpMaskProperty.Values   = Array.AsReadOnly(new String[] { _Provision.RTPAddressLocalMask });
                    
                    stationProperties.Add(stationQosProperty);
                    stationProperties.Add(stationDisplayNameProperty);
                    stationProperties.Add(stationRtpCaptureProperty);
                    stationProperties.Add(stationRtpAddressProperty);
                    stationProperties.Add(stationRtpMaskProperty);
                    stationProperties.Add(stationRtpPortProperty);

                    // The DSCP value is optional and is sent only when provisioning gives one.
                    if (_Provision.RTPQosDscpValue.HasValue)
                    {
                        SpeProperty stationQosDscpValueProperty = new SpeProperty();
                        stationQosDscpValueProperty.Name   = "rtpQosDscpValue";
                        stationQosDscpValueProperty.Values = Array.AsReadOnly(new String[] { _Provision.RTPQosDscpValue.ToString() });

                        stationProperties.Add(stationQosDscpValueProperty);
                    }
                    
                    // create a property for each provisioned custom attribute.
                    if (_Provision.CustomAttributes != null)
                    {
                        // Each custom attribute becomes one single-valued property under its own
                        // name, added after the built-in ones. A custom name equal to a built-in
                        // one produces a second property with that name in the list.
                        foreach (Provision.CustomAttribute customAttribute in _Provision.CustomAttributes)
                        {
                            SpeProperty attributeProperty = new SpeProperty();
                            attributeProperty.Name   = customAttribute.Name;
                            attributeProperty.Values = Array.AsReadOnly(new String[] { customAttribute.Value });

                            stationProperties.Add(attributeProperty);
                        }
                    }

                    // create the station.
                    _StationHandle = SoftphoneEngine.spe_create_station(
                                            new ReadOnlyCollection<SpeProperty>(stationProperties),
                                            stationCallbacks, IntPtr.Zero, 
                                            out result, out error);
                    // When the engine reports an error, the failure is traced and reported to the
                    // caller, and no audio devices, lines or call form handles are set up for this station.
                    if (error != null)
                    {
                        TraceTopics.Application.error("Unable to create a station. \nError = {} [{}]", error.ErrorCode, error.ErrorMessage);
                        error = null;
                        return false;
                    }
                    else
                    {
                        // Audio devices are applied only when both a microphone and speakers have
                        // been chosen. If either is missing, the devices are left unset.
                        if(_SelectedSpeakers != null && _SelectedMicrophone != null)
                            SetAudioDevices(_SelectedMicrophone, _SelectedSpeakers);
                        
                        // Create lines for registration on resulting servers
                        CreateLines();

                        // report that the station registration is complete.
                        if(_SIPStationImpl != null)
                            _SIPStationImpl.DoStationRegistrationComplete(Provision.StationName);

                        // The call form gets the station handle and the first nonzero line handle
                        // that the _Lines enumeration yields. If no line was created, its line
                        // handle is left unchanged.
                        CallForm.Instance.StationHandle = _StationHandle;
                        foreach(KeyValuePair<string, IntPtr> kvp in _Lines)
                        {
                            if (kvp.Value != IntPtr.Zero)
                            {
                                CallForm.Instance.LineHandle = kvp.Value;
                                break;
                            }
                        }
                    }

                    bSuccess = true;
                }
                catch (Exception exception)
                {
                    TraceTopics.Application.exception(exception);
                    bSuccess = false;
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Collects the proxies into one group per protocol/port key, and then creates one engine
        /// line per group. For example, udp proxies a and b on port 5060 and a tcp proxy c on port
        /// 5061 give the keys "udp|5060" and "tcp|5061", so two lines are made.
        /// </summary>
        private void CreateLines()
        {
            Dictionary<String, Collection<Proxy>> serversByProtPort = new Dictionary<string, Collection<Proxy>>();
            Collection<Proxy> servers;

            // Loop through the proxies and separate them by protocol and port.
            foreach (Provision.Proxy proxy in _Provision.Proxies)
            {
                String sProtPort;

                // A proxy with an explicit port goes directly into its group. A port of zero means
                // the port, and possibly the hosts, must come from DNS SRV records.
                if (proxy.Port > 0)
                {
                    // The key is the protocol text, a pipe, then the decimal port. CreateLine
                    // splits on the pipe, so the two halves must stay in this order.
                    sProtPort = proxy.Protocol + "|" + String.Format("{0:D}", proxy.Port);
                    if (!serversByProtPort.ContainsKey(sProtPort))
                    {
                        serversByProtPort.Add(sProtPort, new Collection<Proxy>());
                    }
                    if (serversByProtPort.TryGetValue(sProtPort, out servers))
                    {
                        servers.Add(proxy);
                    }
                }
                else if (proxy.Port == 0)
                {
                    // resolve any names..
                    StringBuilder sbName = new StringBuilder();
                    // These are the standard SIP SRV service prefixes. The query name is the
                    // prefix followed by the proxy's configured address, for example "_sip._udp."
                    // plus the domain for udp.
                    string SipHS = "_sips._tcp.";
                    string SipTcp = "_sip._tcp.";
                    string SipUdp = "_sip._udp.";

                    if (String.Compare(proxy.Protocol, "tcp", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        sbName.Append(SipTcp).Append(proxy.IPAddress);
                    }
                    else if (String.Compare(proxy.Protocol, "udp", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        sbName.Append(SipUdp).Append(proxy.IPAddress);
                    }
                    else if (String.Compare(proxy.Protocol, "tls", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        sbName.Append(SipHS).Append(proxy.IPAddress);
                    }

                    // The lookup uses only the DNS servers of the adapter whose name matches the
                    // SIP adapter, and only while that adapter is up and not a loopback. If no
                    // adapter matches, nothing is resolved for this proxy.
                    foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.OperationalStatus == OperationalStatus.Up)
                        {
                            if(String.Compare(nic.Name, _SIPAdapterInfo.Name, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                IPInterfaceProperties ipProperties = nic.GetIPProperties();
                                // Every DNS server on that adapter is queried in turn, so results
                                // from several servers are merged into the groups.
                                foreach (IPAddress addr in ipProperties.DnsAddresses)
                                {
                                    TraceTopics.Application.status("DNS SRV record lookup for service = {} on Server = {}.", sbName.ToString(), addr.ToString());
                                    try
                                    {
                                        // A failed lookup on one DNS server is traced and skipped.
                                        // The loop then moves on to the next server, so one bad
                                        // server does not stop resolution.
                                        SRVRecord[] recs = Resolver.SRVLookup(sbName.ToString(), addr);
                                        foreach (SRVRecord rec in recs)
                                        {
                                            TraceTopics.Application.status("DNS Server returns: {}", rec.ToString());
                                            // Each SRV record is grouped under its own port, so
                                            // records with different ports for the same protocol
                                            // produce separate lines.
                                            sProtPort = proxy.Protocol + "|" + String.Format("{0:D}", rec.Port);
                                            if (!serversByProtPort.ContainsKey(sProtPort))
                                            {
                                                serversByProtPort.Add(sProtPort, new Collection<Proxy>());
                                            }
                                            if (serversByProtPort.TryGetValue(sProtPort, out servers))
                                            {
                                                // The record's target host becomes the proxy
                                                // address, and the protocol is copied from the
                                                // configured proxy. The Contains check keeps an
                                                // equal proxy from being added twice when several
                                                // DNS servers return the same record.
                                                Proxy newProxy = new Proxy();
                                                newProxy.IPAddress = rec.DomainName;
                                                newProxy.Protocol = proxy.Protocol;
                                                newProxy.Port = (uint)rec.Port;  
                                                if(!servers.Contains(newProxy))
                                                    servers.Add(newProxy);
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        TraceTopics.Application.exception(e);
                                    }
                                }
                            }
                        }
                    }

                }

            }

            // create callback functions.

            _LineCallbacks.Error  = new ErrorDelegate(LineHandler.Instance().HandleLineError);
            // Every line shares these two callback sets. Line and call events therefore reach the
            // single LineHandler and CallHandler instances no matter which line raised them.
            _LineCallbacks.Notify = new NotifyDelegate(LineHandler.Instance().HandleLine);

            _CallCallbacks.Error  = new ErrorDelegate(CallHandler.Instance().HandleCallError);
            _CallCallbacks.Notify = new NotifyDelegate(CallHandler.Instance().HandleCall);
            
            // Lines are created in the dictionary's enumeration order. A line that fails is only
            // traced, so the remaining groups still get their lines.
            foreach (KeyValuePair<String, Collection<Proxy>> dummy in serversByProtPort)
            {
                TraceTopics.Application.note("Creating a line for the prototol/port pair ({}).", dummy.Key);
                CreateLine(dummy.Key, dummy.Value);
            }
        }

        /// <summary>
        /// Builds the engine properties for one protocol/port group, creates the line on the
        /// current station, and on success records it and updates the station's status. Every
        /// failure is traced rather than thrown.
        /// </summary>
        private void CreateLine(String strProtocolPort, Collection<Proxy> proxies)
        {
            using (ScopeTrace trace = TraceTopics.Application.scope())
            {
                TraceTopics.Application.status("Creating a line...");
                try
                {
                    // all of the servers can have different line parameters.
                    Collection<SpeProperty> lineProperties = new Collection<SpeProperty>();

                    SpeProperty lineIdProperty      = new SpeProperty();
                    SpeProperty dtmfProperty        = new SpeProperty();
                    SpeProperty maxCallsProperty    = new SpeProperty();
                    SpeProperty maxInviteRetryProperty
                                                        = new SpeProperty();
                    SpeProperty maxRetryProperty    = new SpeProperty();
                    SpeProperty nwInterfaceProperty = new SpeProperty();
                    SpeProperty protocolProperty    = new SpeProperty();
                    SpeProperty portProperty        = new SpeProperty();
                    SpeProperty proxyProperty       = new SpeProperty();
                    SpeProperty registrarProperty   = new SpeProperty();
                    SpeProperty sipIdProperty       = new SpeProperty();

                    SpeProperty sipQosProperty      = new SpeProperty();

                    SpeProperty tcpConnectProperty  = new SpeProperty();
                    SpeProperty timerT1Property     = new SpeProperty();
                    SpeProperty timerT2Property     = new SpeProperty();

                    SpeProperty sipUsernameProperty = new SpeProperty();
                    SpeProperty sipPasswordProperty = new SpeProperty();

                    SpeProperty audioProtocolProperty= new SpeProperty();

                    lineIdProperty.Name     = "lineId";
                    // _LineIndex is incremented before formatting, so successive lines get
                    // successive ids. For example, starting from 0 the first line is "line1" and
                    // the next is "line2".
                    lineIdProperty.Values   = Array.AsReadOnly(new String[] { "line" + String.Format("{0:D}", ++_LineIndex) });
                    lineProperties.Add(lineIdProperty);
                    
                    dtmfProperty.Name       = "DTMFPayload";
                    dtmfProperty.Values     = Array.AsReadOnly(new String[] { _Provision.DTMFPayload.ToString() });
                    lineProperties.Add(dtmfProperty);

                    maxCallsProperty.Name   = "maxCombinedCalls";
                    // The limit on combined calls is fixed here rather than read from
                    // provisioning.
                    maxCallsProperty.Values = Array.AsReadOnly(new String[] { "10" });

                    maxInviteRetryProperty.Name = "maxInviteRetry";
                    maxInviteRetryProperty.Values = Array.AsReadOnly(new String[] { _Provision.MaxInviteRetry.ToString() });

                    lineProperties.Add(maxCallsProperty);
                    lineProperties.Add(maxInviteRetryProperty);
                    
                    maxRetryProperty.Name   = "maxRetry";
                    maxRetryProperty.Values = Array.AsReadOnly(new String[] { _Provision.MaxRetry.ToString() });
                    lineProperties.Add(maxRetryProperty);

                    // The network interface is named only when a SIP adapter is known. Otherwise
                    // the engine receives no interface property.
                    if (this._SIPAdapterInfo != null)
                    {
                        nwInterfaceProperty.Name   = "networkInterface";
                        nwInterfaceProperty.Values = Array.AsReadOnly(new String[] { _SIPAdapterInfo.Name });
                        lineProperties.Add(nwInterfaceProperty);
                    }
                    
                    // The key is split back into its parts. Index 1 requires the "protocol|port"
                    // form built in CreateLines; a key without a pipe would throw here, and the
                    // catch below would trace it.
                    String [] protPort = strProtocolPort.Split('|');
                    String protocol = protPort[0];
                    String port     = protPort[1];

                    protocolProperty.Name   = "protocol";
                    protocolProperty.Values = Array.AsReadOnly(new String[] { protocol });
                    lineProperties.Add(protocolProperty);

                    portProperty.Name       = "port";
                    // The local SIP receive port comes from provisioning. The port taken from the
                    // key is used only for the remote proxy addresses below.
                    portProperty.Values     = Array.AsReadOnly(new String[] { _Provision.SIPReceivePort });
                    lineProperties.Add(portProperty);

                    proxyProperty.Name      = "proxy";
                    Collection<String> serverNames = new Collection<String>();
                    // Each proxy is written as host:port using the group's port. For key
                    // "tcp|5061" with hosts a and b, the values are "a:5061" and "b:5061", in
                    // group order.
                    foreach (Proxy proxy in proxies)
                    {
                        StringBuilder sbProxy = new StringBuilder();
                        sbProxy.Append(proxy.IPAddress).Append(":").Append(port);
                        serverNames.Add(sbProxy.ToString());
                    }
                    proxyProperty.Values    = new ReadOnlyCollection<String>(serverNames);
                    lineProperties.Add(proxyProperty);

                    registrarProperty.Name   = "registrarInterval";
                    registrarProperty.Values = Array.AsReadOnly(new String[] { _Provision.RegisterInterval.ToString() });
                    lineProperties.Add(registrarProperty);

                    sipIdProperty.Name      = "sipAddress";
                    sipIdProperty.Values    = Array.AsReadOnly(new String[] { _Provision.SIPAddress });
                    lineProperties.Add(sipIdProperty);

                    // The SIP DSCP value is optional and is sent as its integer text only when
                    // present.
                    if (null != _Provision.SIPQosDscpValue)
                    {
                        sipQosProperty.Name     = "sipQosDscpValue";
                        sipQosProperty.Values   = Array.AsReadOnly(new String[] { ((int)this._Provision.SIPQosDscpValue).ToString() });
                        lineProperties.Add(sipQosProperty);
                    }

                    tcpConnectProperty.Name     = "tcpConnectTimeout";
                    tcpConnectProperty.Values   = Array.AsReadOnly(new String[] { _Provision.TCPConnectTimeout.ToString() });
                    lineProperties.Add(tcpConnectProperty);

                    timerT1Property.Name        = "timerT1";
                    timerT1Property.Values      = Array.AsReadOnly(new String[] { _Provision.TimerT1.ToString() });
                    lineProperties.Add(timerT1Property);

                    timerT2Property.Name        = "timerT2";
                    timerT2Property.Values      = Array.AsReadOnly(new String[] { _Provision.TimerT2.ToString() });
                    lineProperties.Add(timerT2Property);

                    sipUsernameProperty.Name        = "sipAuthUsername";
                    sipUsernameProperty.Values      = Array.AsReadOnly(new String[] { _Provision.SIPAuthUserName });
                    lineProperties.Add(sipUsernameProperty);

                    sipPasswordProperty.Name        = "sipAuthPassword";
                    sipPasswordProperty.Values      = Array.AsReadOnly(new String[] { _Provision.SIPAuthPassword });
                    lineProperties.Add(sipPasswordProperty);

                    audioProtocolProperty.Name      = "audioProtocol";
                    audioProtocolProperty.Values    = Array.AsReadOnly(new String[] { _Provision.AudioProtocol });
                    lineProperties.Add(audioProtocolProperty);                    
                    
                    String ProxyServerName = String.Empty;
                    if (serverNames.Count > 0)
                    {
                       ProxyServerName = GetHostName(serverNames[0]);
                    }
                    
                    // Certificates are needed when SIP runs over TLS or when the audio protocol is
                    // SRTP. Both comparisons ignore case.
                    if (String.Compare(protocol, "TLS", true) == 0
                        || String.Compare(_Provision.AudioProtocol, "SRTP", true) == 0)
                    {
                        Collection<String> trustedCertPaths = new Collection<String>();
                        Collection<String> privateKeyPaths = new Collection<String>();
                        Collection<String> certPaths = new Collection<String>();
                        IDictionary<string, Provision.Certificate> CertificatesByThumbprint = _Certificates.DeviceCertificates;

                        if(CertificatesByThumbprint.Count > 0)
                        {
                            ICollection<Provision.Certificate> deviceCertificates = CertificatesByThumbprint.Values;

                            // One certificate's three paths are added to the three lists together,
                            // so the same position in each array refers to the same certificate.
                            foreach(Provision.Certificate certificate in deviceCertificates)
                            {
                                trustedCertPaths.Add(certificate.TrustedCertificatePath);
                                privateKeyPaths.Add(certificate.PrivateKeyPath);
                                certPaths.Add(certificate.CertificatePath);
                            }
                        }
                        	    
                        // When no device certificates exist, the lists stay empty and no
                        // certificate properties are sent, even if TLS or SRTP was asked for.
                        if (trustedCertPaths.Count > 0 && privateKeyPaths.Count > 0 && certPaths.Count > 0)
                        {
                            String[] trustedCertPathsToPass = new String[trustedCertPaths.Count];
                            String[] privateKeyPathsToPass = new String[privateKeyPaths.Count];
                            String[] certPathsToPass = new String[certPaths.Count];

                            trustedCertPaths.CopyTo(trustedCertPathsToPass, 0);
                            privateKeyPaths.CopyTo(privateKeyPathsToPass, 0);
                            certPaths.CopyTo(certPathsToPass, 0);

                            SpeProperty spePropertyCertPaths = new SpeProperty();
                            spePropertyCertPaths.Name = "rootCertificateFiles";
                            spePropertyCertPaths.Values = Array.AsReadOnly(trustedCertPathsToPass);
                            lineProperties.Add(spePropertyCertPaths);

                            SpeProperty spePropertyKeyPaths = new SpeProperty();
                            spePropertyKeyPaths.Name = "privateKeyFile";
                            spePropertyKeyPaths.Values = Array.AsReadOnly(privateKeyPathsToPass);
                            lineProperties.Add(spePropertyKeyPaths);

                            SpeProperty spePropertyCertFiles = new SpeProperty();
                            spePropertyCertFiles.Name = "certificateFile";
                            spePropertyCertFiles.Values = Array.AsReadOnly(certPathsToPass);
                            lineProperties.Add(spePropertyCertFiles);
                        }
                    }

                    // create a line
                    SpeErrorInfo error;
                    ReadOnlyCollection<SpeProperty> result;
                    IntPtr hLine;

                    hLine = SoftphoneEngine.spe_create_line(_StationHandle, 
                                            new ReadOnlyCollection<SpeProperty>(lineProperties),
                                            _LineCallbacks, IntPtr.Zero,
                                            _CallCallbacks, IntPtr.Zero,
                                            out result, out error);
                    // When the engine reports an error, the line is traced only. It is not added
                    // to _Lines, and the rest of the status updates are skipped.
                    if (error != null)
                    {
                        TraceTopics.Application.error("Unable to create a line.\nError = {} [{}]", error.ErrorCode, error.ErrorMessage);
                        error = null;
                    }
                    else
                    {
                        System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("PELMEDEX.SIPSoftStation.Desktop.Strings", System.Reflection.Assembly.GetExecutingAssembly());

                        // The line is stored under its protocol/port key. Dictionary.Add throws if
                        // that key is already present, and the outer catch traces the exception.
                        _Lines.Add(strProtocolPort, hLine);

                        if (resourceManager != null)
                        {
                            String strConnected           = resourceManager.GetString("strConnected");
                            String strServer              = String.Empty;
                            StringBuilder sbNotification  = new StringBuilder();
                            ReadOnlyCollection<SpeProperty> results = null;

                            // query the SPE for the current line properties to see what server we connected to 
                            SoftphoneEngine.spe_query_line(hLine, null, ref results, ref error);
                            if (error == null)
                            {
                                foreach (SpeProperty result2 in results)
                                {
                                    if (result2.Name == "proxy")
                                    {
                                        strServer       = result2.Values[0];
                                        _ServerName     = GetHostName(strServer);                                        
                                        break;
                                    }
                                }

                                TraceTopics.Application.status("Successfully created a line connected to {}", strServer);
                                
                                sbNotification.Append(strConnected);
                                sbNotification.Append(" - ").Append(_Provision.StationName);
                                // The tray text is "connected text - station name". It is cut to
                                // its first 63 characters whenever the full text reaches 64, so it
                                // never goes over 63.
                                if (sbNotification.Length >= 64)
                                    _NotifyIcon.Text = sbNotification.ToString().Substring(0, 63);
                                else
                                    _NotifyIcon.Text = sbNotification.ToString();
                                
                                RegistryKey currentUser = Registry.CurrentUser;
                                // The key is opened for writing only if it already exists. When it
                                // is missing, no registration values are written, but the menu
                                // item is still enabled.
                                RegistryKey key = currentUser.OpenSubKey(@"Software\Interactive Intelligence\SIP Soft Phone", true);
                                if (key != null)
                                {
                                    try
                                    {
                                        TraceTopics.Application.verbose("Station Key: {}", key.ToString());
                                        // A subkey named by the station id is created or opened.
                                        // It stores the resolved host, the station name and the
                                        // configuration URL, and each value is overwritten on
                                        // every successful line.
                                        RegistryKey key2 = key.CreateSubKey(this._StationId);
                                        if (key2 != null)
                                        {
                                            SIPSoftPhoneRegistrationKey registration = new SIPSoftPhoneRegistrationKey();
                                            registration.StationName  = _Provision.StationName;
                                            registration.ServerName = this._ServerName;
                                            key2.SetValue("Host", registration.ServerName, RegistryValueKind.String);
                                            key2.SetValue("Station", registration.StationName, RegistryValueKind.String);
                                            key2.SetValue("ConfigUrl", _ConfigurationUrl, RegistryValueKind.String);
                                            key2.Close();
                                        }
                                    }
                                    catch (System.Exception exception)
                                    {
                                        TraceTopics.Application.exception(exception);
                                    }
                                    finally
                                    {
                                        // The parent key is closed in finally, so it is released
                                        // even when writing the subkey throws.
                                        key.Close();
                                    }
                                }

                                // Calls can be made only after a line was created and its
                                // properties were queried without error.
                                makeCallToolStripMenuItem.Enabled = true;
                            }
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    TraceTopics.Application.exception(exception);
                }
            }
        }

        /// <summary>
        /// Adds _SIPStationImpl to the active object table and registers its type for
        /// out-of-process COM clients. Both registrations return cookies that are stored, so
        /// RemoveFromRunningObjectTable can undo them.
        /// </summary>
        private void AddToRunningObjectTable()
        {
            using (ScopeTrace trace = TraceTopics.Application.scope())
            {
                try
                {
                    // The CLSID is derived from the implementation type. Clients looking up the
                    // active object must use a GUID derived the same way.
                    Guid clsidTelecomNamespace = Marshal.GenerateGuidForType(typeof(SIPSoftStationImpl));
                    Ole32.RegisterActiveObject(_SIPStationImpl, ref clsidTelecomNamespace, 0, ref _RegisterCookie);

                    RegistrationServices rs = new RegistrationServices();
                    // The class is registered as a local server with multiple use, so one
                    // registration serves every client that connects. Any exception here is
                    // traced, and whatever registration already succeeded stays in place.
                    _dwActiveObject = rs.RegisterTypeForComClients(typeof(SIPSoftStationImpl), RegistrationClassContext.LocalServer, RegistrationConnectionType.MultipleUse);

                }
                catch (System.Exception exception)
                {
                    TraceTopics.Application.exception(exception);
                }
            }
        }

        /// <summary>
        /// Undoes both registrations made by AddToRunningObjectTable using the cookies it stored.
        /// </summary>
        private void RemoveFromRunningObjectTable()
        {
            using (ScopeTrace trace = TraceTopics.Application.scope())
            {
                int hr = 0;
                IRunningObjectTable runningObjectTable;
                hr = Ole32.GetRunningObjectTable(0, out runningObjectTable);
                // An HRESULT of zero is S_OK. Any other value means the table could not be
                // reached, and nothing is revoked or unregistered.
                if (hr == 0)
                {
                    TraceTopics.Application.status("Removing {} from the Running Object Table", String.Format("{0:D}", _RegisterCookie));
                    runningObjectTable.Revoke(this._RegisterCookie);
                    // The class registration is undone only when _dwActiveObject is not the -1
                    // value, which marks it as never registered.
                    if (this._dwActiveObject != -1)
                    {
                        RegistrationServices rs = new RegistrationServices();
                        rs.UnregisterTypeForComClients(this._dwActiveObject);
                    }
                    
                    // The table's COM reference is released once the revocations are done.
                    Marshal.ReleaseComObject(runningObjectTable);
                }
                else
                {
                    // The HRESULT is turned into an exception only to read its message for the
                    // warning. The exception is never thrown.
                    TraceTopics.Application.warning("Error accessing the running object table. Error={} [{}]", hr, Marshal.GetExceptionForHR(hr).Message);
                }
            }
        }
    }


}
