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
        /// <summary>Every queue the interaction has been on (call history of users).</summary>
        public List<string> Visited = new List<string>();
        public Dictionary<string, string> Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>What was written in a chat, oldest first.</summary>
        public List<ServerChatText> Transcript = new List<ServerChatText>();

        /// <summary>A alerting, O offering, R proceeding, C connected, H held, P parked, S system, I/E disconnected here/far end.</summary>
        public string State { get { return this["Eic_State"]; } set { Attributes["Eic_State"] = value; } }
        public bool IsDisconnected { get { return State == "I" || State == "E"; } }
        public bool Muted { get { return this["Eic_Muted"] == "1"; } }
        public bool Recorded { get { return this["Eic_Recorders"].Length > 0; } }
        public bool Private { get { return this["Eic_Private"] == "1"; } }

        public string this[string name]
        {
            get { string v; return Attributes.TryGetValue(name, out v) ? v : string.Equals(name, "Eic_Capabilities", StringComparison.OrdinalIgnoreCase) ? Capabilities().ToString()
                : string.Equals(name, "Eic_CallStateString", StringComparison.OrdinalIgnoreCase) ? StateString()
                : Kind == InteractionKind.Call && (string.Equals(name, "Eic_RemoteAddress", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "Eic_RemoteId", StringComparison.OrdinalIgnoreCase)) ? this["Eic_RemoteTn"] // a call's remote address and id: its number
                : string.Equals(name, "Eic_UserQueueNames", StringComparison.OrdinalIgnoreCase) ? string.Join(",", Queues.FindAll(q => q.StartsWith("User:")).ConvertAll(q => q.Substring(5)).ToArray()) // the users whose queues hold it
                : string.Empty; }
        }

        /// <summary>Eic_CallStateString: the state as a real server words it for the queue's State column.</summary>
        string StateString()
        {
            switch (State)
            {
                case "A": return "Alerting"; case "O": return "Offering"; case "R": return "Proceeding"; case "C": return "Connected";
                case "H": return "Held"; case "P": return "Parked"; case "S": return "System";
                case "I": return "Disconnected [Local Disconnect]"; case "E": return "Disconnected [Remote Disconnect]";
                default: return string.Empty;
            }
        }

        /// <summary>Eic_Capabilities bits: what the state allows (1 consult, 2 disconnect, 4 hold, 16 voicemail, 32 mute, 64 park, 128 pause, 256 pick up, 512 private, 1024 record, 2048 assistance, 4096 transfer).</summary>
        uint Capabilities()
        {
            switch (State)
            {
                case "A": case "O": case "H": return 256 | 2 | 4 | 16 | 4096;
                case "P": return 256 | 2 | 16 | 4096;
                case "R": return 2; // a call still ringing at the far end can be hung up
                case "C": return 1 | 2 | 4 | 16 | 32 | 64 | 512 | 1024 | 2048 | 4096 | (Recorded ? 128u : 0u);
                default: return 0;
            }
        }

        public override string ToString() { return Kind + " " + Id + " [" + State + "] " + string.Join(",", Queues.ToArray()); }
    }
}
