/*
 * Keeps a map from interaction id string to its InteractionDetails, so details fetched once can be
 * looked up again. Every read and write of the dictionary happens under one lock object. Callers
 * on different threads therefore see a consistent map, and a check-then-read such as in
 * GetInteractionDetails cannot be split by another thread's removal. Add stores or replaces an
 * entry, and the two Remove overloads drop a single id or every id in a RelatedInteraction
 * collection. Lookups return false or null when an id is absent.
 */
using PELMEDEX.IceLib.Tracker;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    internal class InteractionDetailsCache
    {
        /// <summary>
        /// No comparer is passed, so ids are matched with the default ordinal, case-sensitive
        /// string comparison.
        /// </summary>
        private Dictionary<string, InteractionDetails> _InteractionMap = new Dictionary<string, InteractionDetails>();
        /// <summary>
        /// This is the only object used to guard _InteractionMap. It is private, so no outside code
        /// can lock on it.
        /// </summary>
        private object _InteractionMapLock = new object();

        public void Add(string interactionId, InteractionDetails interaction)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                PELMEDEX.Guard.ArgumentNotNullOrEmptyString(interactionId, "interactionId");
                PELMEDEX.Guard.ArgumentNotNull(interaction, "interaction");

                lock (_InteractionMapLock)
                {
                    try
                    {
                        // Indexer assignment replaces any entry already stored for this id, so
                        // adding the same id twice keeps the later details. An exception here is
                        // traced and not passed on to the caller.
                        _InteractionMap[interactionId] = interaction;
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex);
                    }
                }
            }
        }

        public void Remove(string interactionId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                PELMEDEX.Guard.ArgumentNotNullOrEmptyString(interactionId, "interactionId");

                lock (_InteractionMapLock)
                {
                    // Removing an id that is not in the cache does nothing.
                    if (_InteractionMap.ContainsKey(interactionId))
                    {
                        try
                        {
                            _InteractionMap.Remove(interactionId);
                        }
                        catch (Exception ex)
                        {
                            TraceTopics.RelatedInteractions.exception(ex);
                        }
                    }
                }
            }
        }

        public void Remove(Collection<RelatedInteraction> interactions)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (interactions == null)
                {
                    TraceTopics.RelatedInteractions.status("interactions param is null, nothing to remove from the interaction details cache.  Returning no-op.");
                    return;
                }

                lock (_InteractionMapLock)
                {
                    TraceTopics.RelatedInteractions.status("Removing {} interactions from the interaction details cache (if they exist in the cache).", interactions.Count);

                    try
                    {
                        foreach (RelatedInteraction relatedInteraction in interactions)
                        {
                            // If an item or its InteractionId is null, this line throws. The catch
                            // below traces the exception and ends the loop, so items before it
                            // stay removed and the rest stay cached.
                            if (_InteractionMap.ContainsKey(relatedInteraction.InteractionId))
                            {
                                TraceTopics.RelatedInteractions.note("Removing interaction with id {} from the interaction details cache.", relatedInteraction.InteractionId);

                                _InteractionMap.Remove(relatedInteraction.InteractionId);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex);
                    }
                }
            }
        }

        public bool ContainsKey(string interactionId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                lock (_InteractionMapLock)
                {
                    // A null id makes Dictionary.ContainsKey throw ArgumentNullException, and
                    // nothing in this method catches it, so the exception reaches the caller.
                    return _InteractionMap.ContainsKey(interactionId);
                }
            }
        }

        public InteractionDetails GetInteractionDetails(string interactionId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                lock (_InteractionMapLock)
                {
                    // Returns null for an unknown id, so callers must check the result. The same
                    // null-id rule as in ContainsKey applies.
                    if (_InteractionMap.ContainsKey(interactionId))
                    {
                        return _InteractionMap[interactionId];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }
    }
}
