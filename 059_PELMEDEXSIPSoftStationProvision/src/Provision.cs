/*
 * Plain settings object that ProvisioningWizardForm fills with XmlSerializer. Each element in the
 * downloaded XML sets the property of the same name, and the initializers here are what a missing
 * element leaves in place. Proxies and CustomAttributes are read from wrapper elements whose
 * children are named Proxy and CustomAttribute.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace PELMEDEX.SIPSoftStation.Provision
{
    /// <summary>A station's provisioning, as the provisioning server sends it (XML root "Provision").</summary>
    public class Provision
    {
        public bool ProvisioningFile { get; set; }
        public string StationName { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public string SIPAddress { get; set; } = string.Empty;
        public string SIPAuthUserName { get; set; } = string.Empty;
        public string SIPAuthPassword { get; set; } = string.Empty;
        public string SIPReceivePort { get; set; } = "5060";
        public string AudioProtocol { get; set; } = "RTP";
        public string RTPAddressLocalMask { get; set; } = string.Empty;
        /// <summary>
        /// Each entry is a port range written as text, in the same form as the default.
        /// </summary>
        public string[] RTPPortRanges { get; set; } = { "16384-32767" };
        public string[] SRTPCryptoSuites { get; set; }
        public bool RTPQoSEnabled { get; set; }
        public bool RTPDiagnosticCaptureEnabled { get; set; }
        /// <summary>
        /// Nullable, so a missing DSCP element stays null rather than becoming 0.
        /// </summary>
        public int? RTPQosDscpValue { get; set; }
        public int? SIPQosDscpValue { get; set; }
        public int DTMFPayload { get; set; } = 101;
        public int MaxInviteRetry { get; set; } = 3;
        public int MaxRetry { get; set; } = 3;
        public int RegisterInterval { get; set; } = 3600;
        public int TCPConnectTimeout { get; set; } = 5000;
        public int TimerT1 { get; set; } = 500;
        public int TimerT2 { get; set; } = 4000;
        [XmlArrayItem("Proxy")] public Collection<Proxy> Proxies { get; set; } = new Collection<Proxy>();
        [XmlArrayItem("CustomAttribute")] public Collection<CustomAttribute> CustomAttributes { get; set; } = new Collection<CustomAttribute>();
    }
}
