// Stand-in server for the vendor client SDK (PELMEDEX.IceLib): an interaction: kind, state letter (Eic_State), the queues it is on and its attributes.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Server
{
    public class ServerInteraction
    {
        public long Id;
        public InteractionKind Kind;
        public long PeerId;
        public List<string> Queues = new List<string>();
        public Dictionary<string, string> Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A alerting, O offering, R proceeding, C connected, H held, P parked, S system, I/E disconnected here/far end.</summary>
        public string State { get { return this["Eic_State"]; } set { Attributes["Eic_State"] = value; } }
        public bool IsDisconnected { get { return State == "I" || State == "E"; } }
        public bool Muted { get { return this["Eic_Muted"] == "1"; } }
        public bool Recorded { get { return this["Eic_Recorders"].Length > 0; } }
        public bool Private { get { return this["Eic_Private"] == "1"; } }

        public string this[string name]
        {
            get { string v; return Attributes.TryGetValue(name, out v) ? v : string.Empty; }
        }

        public override string ToString() { return Kind + " " + Id + " [" + State + "] " + string.Join(",", Queues.ToArray()); }
    }
}
