namespace PELMEDEX.ThinClient.Interactions
{
    using System.Collections.Generic;
    using PELMEDEX.IceLib.Interactions;
    using PELMEDEX.InteractionClient.AddIn;

    /// <summary>
    /// The InteractionUpdateQueue type contains InteractionUpdateRequest objects.
    /// </summary>
    internal class InteractionUpdateQueue : List<InteractionUpdateRequest>
    {
        /// <summary>
        /// The <see cref="QueueListItem"/> associated to the interaction through the current queue.
        /// </summary>
        private QueueListItem _queueListItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionUpdateQueue"/> class.
        /// </summary>
        internal InteractionUpdateQueue()
        {
            // Null until SetQueueListItem assigns one, so readers of QueueListItem must allow for
            // null.
            _queueListItem = null;
        }

        /// <summary>
        /// Gets or sets the <see cref="QueueListItem"/> associated to the interaction through the current queue.
        /// </summary>
        internal QueueListItem QueueListItem
        {
            // The property itself does no locking; the controller takes a lock on this list only
            // while adding or removing requests.
            get { return _queueListItem; }

            set { _queueListItem = value; }
        }
    }
}
