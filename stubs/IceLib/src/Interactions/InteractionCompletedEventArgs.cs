// Stand-in for the vendor client SDK (PELMEDEX.IceLib): completion of an asynchronous interaction request.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Interactions
{
    public class InteractionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public InteractionCompletedEventArgs(Interaction interaction, Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { Interaction = interaction; }
        public Interaction Interaction { get; private set; }
    }
}
