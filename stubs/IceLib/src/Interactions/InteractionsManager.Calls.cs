// Stand-in for the vendor client SDK (PELMEDEX.IceLib): consult calls and interaction objects by id of InteractionsManager.
using System;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Interactions
{
    public partial class InteractionsManager
    {
        /// <summary>The object of an interaction the server knows; an IceLibException if it does not.</summary>
        public Interaction CreateInteraction(InteractionId interactionId)
        {
            Session.CheckSession();
            if (StandInServer.Instance.Find(interactionId.Id) == null) throw new IceLibException("The interaction " + interactionId + " does not exist.");
            return Get(interactionId.Id);
        }

        /// <summary>
        /// Places a consult call to the number for this user; the callback gets the new interaction once it reaches
        /// the stage (the stand-in server makes calls at once), or the server's error.
        /// </summary>
        public void ConsultMakeCallAsync(string number, CallMadeStage stage, EventHandler<InteractionCompletedEventArgs> completed, object userState)
        {
            Interaction call = null;
            Exception error = null;
            try { Session.CheckSession(); call = Get(StandInServer.Instance.MakeCall(Session.UserId, number).Id); }
            catch (IceLibException e) { error = e; }
            if (completed != null) completed(this, new InteractionCompletedEventArgs(call, error, false, userState));
            else if (error != null) throw error;
        }
    }
}
