/*
 * Maps a long interaction id to the collection of interactions related to it. Every read and write
 * goes through a single lock object, so concurrent callers are serialised. Add overwrites any
 * existing entry for the same id. Remove and GetRelatedInteractions treat an absent id as a normal
 * case rather than an error. Exceptions raised inside the lock are passed to the trace topic and
 * swallowed, and the lookups then return false or null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
	internal class RelatedInteractionsCache
	{
		/// <summary>
		/// The map stores the caller's collection instance itself, and GetRelatedInteractions hands
		/// back that same instance.
		/// </summary>
		private Dictionary<long, Collection<RelatedInteraction>> _InteractionMap = new Dictionary<long,Collection<RelatedInteraction>>();
		/// <summary>
		/// A private dedicated lock object, so no outside code can take this lock.
		/// </summary>
		private object _InteractionMapLock = new object();

		public RelatedInteractionsCache()
		{
		}

		public void Add(long interactionId, Collection<RelatedInteraction> relatedInteractions)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				Guard.ArgumentNotNull(interactionId, "interactionId");
				Guard.ArgumentNotNull(relatedInteractions, "relatedInteractions");

				lock (_InteractionMapLock)
				{
					try
					{
						// Uses the indexer rather than Dictionary.Add, so a second Add for an id
						// replaces the earlier collection instead of throwing.
						_InteractionMap[interactionId] = relatedInteractions;
					}
					catch (System.Exception exc)
					{
						TraceTopics.RelatedInteractions.exception(exc);
					}
				}
			}
		}

		public void Remove(long interactionId)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				Guard.ArgumentNotNull(interactionId, "interactionId");

				lock (_InteractionMapLock)
				{
					// The ContainsKey check and the removal sit in one lock, so the key cannot
					// vanish between them. An unknown id is a silent no-op.
					if (_InteractionMap.ContainsKey(interactionId))
					{
						try
						{
							_InteractionMap.Remove(interactionId);
						}
						catch (System.Exception exc)
						{
							TraceTopics.RelatedInteractions.exception(exc);
						}
					}
				}
			}
		}

        public bool ContainsKey(long interactionId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                lock (_InteractionMapLock)
                {
                    try
                    {
                        return _InteractionMap.ContainsKey(interactionId);
                    }
                    catch (System.Exception exc)
                    {
                        // A false result here can mean either that the key is absent or that the
                        // lookup threw.
                        TraceTopics.RelatedInteractions.exception(exc, "Returning false from RelatedInteractionsCache.ContainsKey");
                        return false;
                    }
                }
            }
        }

		/// <summary>
		/// Returns null both when the id is not cached and when the lookup fails, so callers must
		/// null-check the result.
		/// </summary>
		public Collection<RelatedInteraction> GetRelatedInteractions(long interactionId)
		{
			using (TraceTopics.RelatedInteractions.scope())
			{
				lock (_InteractionMapLock)
				{
					if (_InteractionMap.ContainsKey(interactionId))
					{
						try
						{
							return _InteractionMap[interactionId];
						}
						catch (System.Exception exc)
						{
							TraceTopics.RelatedInteractions.exception(exc);
							return null;
						}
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
