using System;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    /// Delegate for getting an interaction from the server.
    /// </summary>
    public delegate InteractionDetails GetInteractionDetailsDelegate(string interactionId, string individualId);
}
