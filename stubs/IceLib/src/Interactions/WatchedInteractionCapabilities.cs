// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the bits of the watched attribute Eic_Capabilities (what the state allows now).
using System;

namespace PELMEDEX.IceLib.Interactions
{
    [Flags]
    public enum WatchedInteractionCapabilities : long
    {
        None = 0, Consult = 1, Disconnect = 2, Hold = 4, Voicemail = 16, Mute = 32, Park = 64, Pause = 128, Pickup = 256, Private = 512,
        Record = 1024, Assistance = 2048, Transfer = 4096
    }
}
