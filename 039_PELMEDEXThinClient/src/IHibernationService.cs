namespace PELMEDEX.ThinClient
{
    using System;

    /// <summary>
    /// Interface definition of an object that is listening for notification of client hibernation.
    /// </summary>
    public interface IHibernationService
    {
        /// <summary>
        /// Event to receive notification that the client is being placed into hibernation.
        /// </summary>
        event EventHandler Hibernate;

        /// <summary>
        /// Perform client activation procedures.
        /// </summary>
        void Activate();
    }
}
