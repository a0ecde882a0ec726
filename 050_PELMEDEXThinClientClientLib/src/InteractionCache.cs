using System;
using System.Collections;
using System.Collections.Specialized;

namespace PELMEDEX.ThinClient.ClientLib
{
	/// <summary>
	/// Caches the watched attributes of an interaction and the watchers interested in them.
	/// </summary>
	internal class InteractionCache
	{
		private Interaction m_Interaction;			// the interaction
		public Interaction Interaction { get { return m_Interaction; } }
		public int WatchCount { get { return m_Watchers.Count; } }

		/// <summary>
		/// Keys are compared by identity or Equals, so a watcher that starts again replaces its
		/// earlier attribute list rather than adding to it.
		/// </summary>
		private HybridDictionary m_Watchers = new HybridDictionary();				// watcher --> attributes[],    HybridDictionary = Object --> string[]
		private HybridDictionary m_WatchedAttributes = new HybridDictionary(true);	// attr-name --> attr-value     case-insensitive, HybridDictionary = string --> string

		public InteractionCache(long p_ID)
		{
			m_Interaction = new Interaction(p_ID);
			TraceTopics.ClientLibSession.note("InteractionCache.InteractionCache Int64 ctor {}", m_Interaction);
		}

		[System.CLSCompliant(false)]
		public InteractionCache(uint p_WireID)
		{
			m_Interaction = new Interaction(p_WireID);
			TraceTopics.ClientLibSession.note("InteractionCache.InteractionCache UInt32 ctor {}", m_Interaction);
		}

		public bool IsWatching(Object p_Watcher)
		{
			bool watching;

			lock (m_Watchers)
			{
				// check that the specified watcher is watching this interaction
				watching = m_Watchers.Contains(p_Watcher);
			}

			return watching;
		}

		public void StartWatch(Object p_Watcher, string[] p_AttributeNames)
		{
			// first check the parameters
			if (p_Watcher == null)
				throw new ArgumentNullException("p_Watcher");

			// Update runs under the same lock as the change to m_Watchers, so the watched set
			// always matches the current watchers.
			lock (m_Watchers)
			{
				// add the watcher
				m_Watchers[p_Watcher] = p_AttributeNames;

				// update the lookup
				Update();
			}
		}

		public void StopWatch(Object p_Watcher)
		{
			// first check the parameters
			if (p_Watcher == null)
				throw new ArgumentNullException("p_Watcher");

			lock (m_Watchers)
			{
				// remove the watcher
				m_Watchers.Remove(p_Watcher);

				// update the lookup
				Update();
			}
		}

		/// <summary>
		/// This and SetAttribute take the m_Watchers lock, under which Update changes
		/// m_WatchedAttributes on another thread.
		/// </summary>
		public bool QueryAttribute(String p_Name, ref String p_Value)
		{
			bool found = false;

			lock (m_Watchers)
			{
				// check to see if it is in the watched list
				if (m_WatchedAttributes.Contains(p_Name))
				{
					// flag that the attribute was found
					found = true;

					// get the value
					p_Value = (String)m_WatchedAttributes[p_Name];
				}
			}

			return found;
		}

		public void SetAttribute(String p_Name, String p_Value)
		{
			// A null value is stored as String.Empty, so QueryAttribute returns null for a found
			// attribute only if a watcher list is null.
			lock (m_Watchers)
			{
				m_WatchedAttributes[p_Name] = (p_Value != null) ? p_Value : String.Empty;
			}
		}

		/// <summary>
		/// Updates the list of watched attributes.
		/// </summary>
		private void Update()
		{
			// get the union of the watched attributes
			HybridDictionary watchedAttributes = new HybridDictionary(true);

			// Attribute names are matched case-insensitively, so "Name" and "name" from two
			// watchers count once; a null attribute array would throw here.
			foreach (String[] attributes in m_Watchers.Values)
			{
				foreach (String attribute in attributes)
					watchedAttributes[attribute] = null;
			}

			// remove attributes that are no longer watched
			ArrayList remove = new ArrayList();

			// Removals are gathered first because a HybridDictionary cannot be changed while its
			// keys are enumerated.
			foreach (String attribute in m_WatchedAttributes.Keys)
			{
				if (watchedAttributes.Contains(attribute) == false)
					remove.Add(attribute);
			}

			foreach (String attribute in remove)
				m_WatchedAttributes.Remove(attribute);

			// add new attributes to watched attributes
			foreach (String attribute in watchedAttributes.Keys)
			{
				// Attributes kept from before retain their values; only new ones start as
				// String.Empty until SetAttribute fills them.
				if (m_WatchedAttributes.Contains(attribute) == false)
					m_WatchedAttributes[attribute] = String.Empty;
			}
		}
	}
}
