// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what may be done to an interaction now (ICAPS_* are the server's names).
using System;

namespace PELMEDEX.IceLib.Interactions
{
    [Flags]
    public enum InteractionCapabilities
    {
        None = 0, Connect = 1, Disconnect = 2, Hold = 4, Pickup = 8, Listen = 0x10, Speak = 0x20, Transfer = 0x40, Queue = 0x80,
        Direct = 0x100, TransferConsult = 0x200, EnterQueue = 0x400, Park = 0x800, Voicemail = 0x1000,
        // The ICAPS_* names carry the server's Eic_Capabilities bits (1 consult, 16 voicemail, 64 park, 4096 transfer; see
        // ServerInteraction.Capabilities), which callers test against that attribute.
        ICAPS_BLINDTRANSFER = 0x1000, ICAPS_CONSULT = 0x1, ICAPS_PARK = 0x40, ICAPS_VOICEMAIL = 0x10
    }
}
