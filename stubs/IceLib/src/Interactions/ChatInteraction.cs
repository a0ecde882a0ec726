// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ChatInteraction.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public class ChatInteraction
    {
    }
}
