namespace PELMEDEX.ThinClient.ClientLib
{
    /// <summary>
    /// Used to signify the fact that an ICE callback can trigger stuff ICE
    /// stuff, across the way, which might trigger callbacks into ClientLib again.  Unfortunately
    /// many ClientLib routines referres to critical shared member variables usually modified
    /// after a successful request, inside a synchronized block.  For this reason
    /// if ICE callback occur while waiting for the request to finish, we'll get deadlock.
    /// > ClientLib calls ICE to modify user-setting watches (e.g.QueueWatch)
    /// > NEW (from another thread) ICE is called with a user-setting changed callback
    /// > NEW ClientLib is called
    /// > NEW modification of the same member variables modified inside a synchronized block
    /// > NEW previous ICE call set to complete, and return ClientLib back to the 1st stage setting a member variable which resulted in a deadlock
    /// The purpose of this class holders the runtime required for above process to be invoked
    /// and then a second that sets the ClientLib shared member variables AFTER above process
    /// was complete.
    /// </summary>
    abstract class CallbackAdder
    {
        /// <summary>
        /// Performs any ClientLib state variables necessary after receiving a super graceful (almost too good to be true)
        /// completion ICE callback.
        /// </summary>
        public abstract void Perform();
        /// <summary>
        /// Sends the original ICE request that resulted in the Watcher callback.
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public abstract bool SendRequest(SessionConnection server);
        /// <summary>
        /// Should reverse any client lib states and internal member variables changed in the Perform method.
        /// <see cref="Perform"/>
        /// </summary>
        public abstract void Revert();
    }
}
