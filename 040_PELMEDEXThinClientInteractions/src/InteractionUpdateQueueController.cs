namespace PELMEDEX.ThinClient.Interactions
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using PELMEDEX.IceLib.Interactions;
    using PELMEDEX.InteractionClient.AddIn;

    /// <summary>
    /// The InteractionUpdateQueueController type manages InteractionUpdate queues.
    /// </summary>
    internal class InteractionUpdateQueueController
    {
        /// <summary>
        /// This dictionary holds InteractionUpdateQueue objects.
        /// Each InteractionUpdateQueue contains InteractionUpdateRequest objects.
        /// The key to the dictionary is the Interaction.InteractionId.
        /// </summary>
        private Dictionary<long, InteractionUpdateQueue> _queues;

        /// <summary>
        /// Initializes a new instance of the InteractionUpdateQueueController class.
        /// </summary>
        internal InteractionUpdateQueueController()
        {
            // The dictionary is the lock for lookups, adds and removes; each queue is locked on
            // its own while its requests change.
            _queues = new Dictionary<long, InteractionUpdateQueue>();
        }

        /// <summary>
        /// Utility method used for tracing.
        /// </summary>
        /// <param name="stringArray">The string array converted to a string.</param>
        /// <returns>A string formatted for tracing.</returns>
        public static string StringArrayToString(string[] stringArray)
        {
            // Returns "null" and "{}" so that trace output tells a null array apart from an empty
            // one.
            if (stringArray == null)
            {
                return "null";
            }

            if (stringArray.Length == 0)
            {
                return "{}";
            }

            return "{" + string.Join(",", stringArray) + "}";
        }

        /// <summary>
        //// Creates a new InteractionUpdateQueue assigns it a key and stores it in the _queues member
        //// of the InteractionUpdateController type.
        /// </summary>
        /// <param name="id">The interactionId.</param>
        /// <returns>The newly created InteractionUpdateQueue that is now held in the _queues member of the InteractionUpdateController.</returns>
        private InteractionUpdateQueue CreateAndAddNewQueue(long id)
        {
            InteractionUpdateQueue queue;

            // Lock the dictionary so we can add a queue.
            lock (_queues)
            {
                queue = new InteractionUpdateQueue();
                // Dictionary.Add throws on a duplicate id, so callers must check TryGetValue first
                // while holding the same lock.
                _queues.Add(id, queue);
            }

            return queue;
        }

        /// <summary>
        /// Adds a InteractionUpdateRequest to an InteractionUpdateQueue with the provided id.
        /// </summary>
        /// <param name="id">The id representing the InteractionUpdateQueue.</param>
        /// <param name="attributeNames">The string array of InteractionUpdateRequest attribute names. May be null.</param>
        /// <returns>Returns a value indicating if the state of the queue items is such that 
        /// the queue must be started. The return value is false if the queue items are being
        /// aggregated and a previous Enqueue operation has already indicated that the items must
        /// be started. The return value is true if processing of Dequeue is required.</returns>
        public bool Enqueue(long id, string[] attributeNames)
        {
            using (ScopeTrace gaurd = TraceTopics.Interactions.scope("InteractionUpdateQueueController::Enqueue"))
            {
                TraceTopics.Interactions.note("InteractionId = {}, AttributeNames = {}", id, StringArrayToString(attributeNames));

                InteractionUpdateQueue queue = null;

                try
                {
                    // Lock the dictionary so we can get/add the appropriate InteractionUpdateQueue.
                    bool isNewInteractionId;
                    lock (_queues)
                    {
                        // The caller gets true only for the first request on an id; later requests
                        // return false until RemoveQueue drops the queue.
                        isNewInteractionId = !(_queues.TryGetValue(id, out queue));
                        if (isNewInteractionId)
                        {
                            // The nested lock on _queues re-enters, since Monitor locks are
                            // reentrant on the same thread.
                            queue = this.CreateAndAddNewQueue(id);
                        }

                        // Lock the queue so we can Add an InteractionUpdateRequest.
                        // We now release the dictionary lock so other InteractionUpdateQueues 
                        // can be accessed but we continue to limit access to the current queue.
                        Monitor.Enter(queue);
                    }

                    // Only the request that created the queue carries IsAdded = true, and a later
                    // aggregated Dequeue passes that flag on.
                    InteractionUpdateRequest request = new InteractionUpdateRequest(isNewInteractionId, attributeNames);
                    queue.Add(request);

                    TraceTopics.Interactions.status("Returning isNewInteractionId = {}.", isNewInteractionId);
                    return isNewInteractionId;
                }
                finally
                {
                    // Unlock the queue.
                    if (queue != null)
                    {
                        // Runs only once Monitor.Enter has run, because queue is still null if
                        // TryGetValue or creation threw earlier.
                        Monitor.Exit(queue);
                    }
                }
            }
        }

        /// <summary>
        /// Removes an InteractionUpdateRequest from an InteractionUpdateQueue with the provided id with an option to aggregate
        /// requests if multiple requests are present in the queue.
        /// </summary>
        /// <param name="id">The id representing the InteractionUpdateQueue.</param>
        /// <param name="aggregate">The value indicating whether requests should be aggregated.</param>
        /// <param name="isAdded">The value indicating whether the InteractionId associate with a queue is new.</param>
        /// <param name="attributeNames">The string array of attribute names contained in the requests.</param>
        /// <param name="queueListItem">The QueueListItem associated to a queue.</param>
        /// <param name="pendingCount">The number of pending InteractionUpdateRequests after processing. Will be zero if queue is aggregated.</param>
        /// <returns>A value indicating if the removal were successful.
        /// The value is false if there was an error locating the queue or if the queue was empty.
        /// Considerations for aggregation should be made before invoking this method in order to prevent
        /// strange results (i.e. the out parameters indicating failure when the method could actually still succeed).
        /// The value is true if the operation was able to at least locate the queue and remove at least one item from it.
        /// </returns>
        public bool Dequeue(long id, bool aggregate, out bool isAdded, out string[] attributeNames, out QueueListItem queueListItem, out int pendingCount)
        {
            using (ScopeTrace guard = TraceTopics.Interactions.scope("InteractionUpdateQueueController::Dequeue"))
            {
                TraceTopics.Interactions.note("InteractionId = {}", id);

                InteractionUpdateQueue queue = null;
                InteractionUpdateRequest[] requests;

                try
                {
                    // Lock the dictionary so we can get the appropriate InteractionUpdateQueue.
                    lock (_queues)
                    {
                        // A missing queue and an empty queue both return false with default
                        // outputs, so callers cannot tell the two apart.
                        if (!_queues.TryGetValue(id, out queue))
                        {
                            isAdded = false;
                            attributeNames = null;
                            queueListItem = null;
                            pendingCount = 0;
                            return false;
                        }

                        // Lock the queue so we can Remove an InteractionUpdateRequest.
                        // We release the dictionary lock so other InteractionUpdateQueues 
                        // can be accessed but we continue to limit access to the current queue.
                        Monitor.Enter(queue);
                    }

                    // There are a variety of reasons why we can get into a situation where the queue hasn't been filled yet
                    // but we want to update data associated with the interaction. 
                    // Just return true and the caller will not run another instance and the remaining instance count will be 0. 
                    // If we get in a situation where we have multiple instances of an InteractionUpdateRequest being ran in this scenario,
                    // we need to look at changing this.
                    if (queue.Count < 1)
                    {
                        // This can happen after an earlier aggregate emptied the queue while the
                        // caller still expected work.
                        isAdded = false;
                        attributeNames = null;
                        queueListItem = null;
                        pendingCount = 0;

                        TraceTopics.Interactions.status("Returning false.  The queue is empty.");
                        return false;
                    }

                    // Dequeue only one InteractionUpdateRequest
                    // if we have only one instance in the InteractionUpdateQueue. 
                    // Or if we we are not aggregating the InteractionUpdateRequests.
                    if (queue.Count == 1 || !aggregate)
                    {
                        TraceTopics.Interactions.note("The queue items are NOT being aggregated: Count = {}, Aggregate = {}", queue.Count, aggregate);
                        // FIFO: the oldest request goes first, and pendingCount tells the caller
                        // how many are left to run.
                        InteractionUpdateRequest request = queue[0];
                        queue.RemoveAt(0);

                        isAdded = request.IsAdded;
                        attributeNames = request.AttributeNames;
                        queueListItem = queue.QueueListItem;
                        pendingCount = queue.Count;

                        TraceTopics.Interactions.note("Returning true: isAdded = {}, pendingCount = {}, attributeNames = {}", isAdded, pendingCount, StringArrayToString(attributeNames));
                        return true;
                    }

                    // Create and copy the all the InteractionUpdateRequests from the queue, calling some methods again to be safe, and wipe out the queue. 
                    // We want to keep the ArrayList items collection = 0 as long as possible.
                    TraceTopics.Interactions.note("Aggregating {} update requests.", queue.Count);
                    requests = new InteractionUpdateRequest[queue.Count];
                    // The requests are copied and the queue cleared under the lock, and merging
                    // happens after the lock is released, so new Enqueue calls block only briefly.
                    queue.CopyTo(requests);
                    queue.Clear();

                    // Not dependent on any queue items; just release the lock.
                    // We've removed them and have a copy of all the details.
                }
                finally
                {
                    // Unlock the queue.
                    if (queue != null)
                    {
                        Monitor.Exit(queue);
                    }
                }

                // Aggregate the requests and create a single result.
                bool addedFlag = false;
                List<string> attributeNameList = new List<string>();
                foreach (InteractionUpdateRequest request in requests)
                {
                    if (request.IsAdded)
                    {
                        // Flags are ORed: if any merged request was a new-interaction request, the
                        // merged result is too.
                        addedFlag = true;
                    }

                    if (request.AttributeNames != null)
                    {
                        foreach (string attributeName in request.AttributeNames)
                        {
                            // Names are deduplicated by exact case-sensitive match, keeping
                            // first-seen order. Example: {A,B} and {B,C} give {A,B,C}.
                            if (!attributeNameList.Contains(attributeName))
                            {
                                attributeNameList.Add(attributeName);
                            }
                        }
                    }
                }

                // Set the out parameters so they can be returned.
                isAdded = addedFlag;
                attributeNames = new string[attributeNameList.Count];
                attributeNameList.CopyTo(attributeNames);
                // QueueListItem is read with no lock held, so it can reflect a SetQueueListItem
                // made after the merge.
                queueListItem = queue.QueueListItem;
                lock (queue)
                {
                    // Counts requests added after the clear, so a caller seeing a non-zero value
                    // has more to process.
                    pendingCount = queue.Count;
                }

                TraceTopics.Interactions.note("Returning true: isAdded = {}, pendingCount = {}, attributeNames = {}", isAdded, pendingCount, StringArrayToString(attributeNames));
                return true;
            }
        }

        /// <summary>
        /// Returns a count of the InteractionUpdateRequests in the InteractionUpdateQueue.
        /// </summary>
        /// <param name="id">The id of the InteractionUpdateQueue.</param>
        /// <returns>A count of InteractionUpdateRequests in the InteractionUpdateQueue or -1 if the queue does not exist.</returns>
        public int GetCount(long id)
        {
            using (ScopeTrace guard = TraceTopics.Interactions.scope("InteractionUpdateQueueController::GetCount"))
            {
                TraceTopics.Interactions.note("InteractionId = {}", id);
                int result;

                lock (_queues)
                {
                    InteractionUpdateQueue queue;
                    // -1 means the queue does not exist, as distinct from 0 for an empty queue.
                    if (!_queues.TryGetValue(id, out queue))
                    {
                        result = -1;
                    }
                    else
                    {
                        result = queue.Count;
                    }
                }

                TraceTopics.Interactions.status("Returning {}.", result);
                return result;
            }
        }

        /// <summary>
        /// Removes an InteractionUpdateQueue.
        /// </summary>
        /// <param name="id">The id of the InteractionUpdateQueue.</param>
        /// <returns>The QueueListItem of the InteractionUpdateQueue removed or null if the queue does not exist.</returns>
        public QueueListItem RemoveQueue(long id)
        {
            using (ScopeTrace guard = TraceTopics.Interactions.scope("InteractionUpdateQueueController::RemoveQueue"))
            {
                TraceTopics.Interactions.note("InteractionId = {}", id);
                lock (_queues)
                {
                    InteractionUpdateQueue queue;
                    if (!_queues.TryGetValue(id, out queue))
                    {
                        TraceTopics.Interactions.status("Returning null: The queue does not exist.");
                        return null;
                    }

                    // Pending requests are dropped with the queue, and the next Enqueue for this
                    // id reports it as new again.
                    _queues.Remove(id);
                    return queue.QueueListItem;
                }
            }
        }

        /// <summary>
        /// Sets the QueueListItem of the InteractionUpdateQueue.
        /// </summary>
        /// <param name="id">The id of the InteractionUpdateQueue.</param>
        /// <param name="queueListItem">The QueueListItem association with the InteractionUpdateQueue.</param>
        public void SetQueueListItem(long id, QueueListItem queueListItem)
        {
            using (ScopeTrace guard = TraceTopics.Interactions.scope("InteractionUpdateQueueController::SetQueueListItem"))
            {
                TraceTopics.Interactions.note("InteractionId = {}", id);

                // Lock the dictionary so we can add a queue if necessary.
                InteractionUpdateQueue queue;
                lock (_queues)
                {
                    if (!_queues.TryGetValue(id, out queue))
                    {
                        // Setting an item on an unknown id creates its queue, so a later Enqueue
                        // for that id returns false and its request is not flagged as added.
                        queue = this.CreateAndAddNewQueue(id);
                    }
                }

                queue.QueueListItem = queueListItem;
            }
        }

        /// <summary>
        /// Retrieves the QueueListItem of the InteractionUpdateQueue.
        /// </summary>
        /// <param name="id">The id of the InteractionUpdateQueue.</param>
        /// <returns>The QueueListItem associated to the InteractionUpdateQueue or null if the queue does not exist.</returns>
        public QueueListItem GetQueueListItem(long id)
        {
            using (ScopeTrace guard = TraceTopics.Interactions.scope("InteractionUpdateQueueController::GetQueueListItem"))
            {
                TraceTopics.Interactions.note("InteractionId = {}", id);
                InteractionUpdateQueue queue;

                lock (_queues)
                {
                    if (!_queues.TryGetValue(id, out queue))
                    {
                        TraceTopics.Interactions.status("Returning null: The queue does not exist.");
                        return null;
                    }
                }

                return queue.QueueListItem;
            }
        }

        /// <summary>
        /// This method clears all update queues.
        /// </summary>
        public void ClearAllUpdateQueues()
        {
            using (ScopeTrace guard = TraceTopics.Interactions.scope("InteractionUpdateQueueController::ClearAllUpdateQueues"))
            {
                // Lock the dictionary so we can clear the queue.
                lock (_queues)
                {
                    // Existing queues are dropped, so every id is treated as new on its next
                    // Enqueue.
                    _queues.Clear();
                }
            }
        }
    }
}
