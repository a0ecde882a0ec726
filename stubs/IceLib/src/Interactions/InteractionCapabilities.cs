// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what may be done to an interaction now (ICAPS_* are the server's names).
using System;

namespace PELMEDEX.IceLib.Interactions
{
    [Flags]
    public enum InteractionCapabilities
    {
        None = 0, Connect = 1, Disconnect = 2, Hold = 4, Pickup = 8, Listen = 0x10, Speak = 0x20, Transfer = 0x40, Queue = 0x80,
        Direct = 0x100, TransferConsult = 0x200, EnterQueue = 0x400, Park = 0x800, Voicemail = 0x1000,
        ICAPS_BLINDTRANSFER = Transfer, ICAPS_CONSULT = TransferConsult, ICAPS_PARK = Park, ICAPS_VOICEMAIL = Voicemail
    }
}
