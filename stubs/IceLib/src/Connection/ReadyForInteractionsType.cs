// Stand-in for the vendor client SDK (PELMEDEX.IceLib): which parties must say "ready" before the server routes interactions.
using System;

namespace PELMEDEX.IceLib.Connection
{
    [Flags]
    public enum ReadyForInteractionsType { None = 0, IceLib = 1, Application = 2 }
}
