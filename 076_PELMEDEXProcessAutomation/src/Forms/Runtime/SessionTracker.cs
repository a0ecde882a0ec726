/*
 * Stores values in a two-level map, session first and then key, guarded by the public SyncLock,
 * which callers may also hold to make several calls atomic. With auto-unregistration, the tracker
 * subscribes to a session's ConnectionStateChanged on its first Register and unsubscribes when the
 * whole session is unregistered. A Down state removes the session and raises
 * SessionAutoUnregistered with the objects it held.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ProcessAutomation.Forms.Runtime
{
    /// <summary>
    /// Objects kept per session and key. With auto-unregistration, a session that goes down loses all its objects and
    /// SessionAutoUnregistered hands them over.
    /// </summary>
    public class SessionTracker<TKey, TValue> where TValue : class
    {
        /// <summary>
        /// An inner map stays behind, possibly empty, after single keys are removed; only
        /// Unregister(Session) drops it.
        /// </summary>
        private readonly Dictionary<Session, Dictionary<TKey, TValue>> _sessions = new Dictionary<Session, Dictionary<TKey, TValue>>();
        private readonly bool _autoUnregister;

        public SessionTracker() : this(false) { }
        public SessionTracker(bool autoUnregisterSession) { _autoUnregister = autoUnregisterSession; }

        /// <summary>
        /// Every method here locks this object, and Monitor locks are reentrant, so a caller
        /// holding it can still call them.
        /// </summary>
        public readonly object SyncLock = new object();
        public event EventHandler<SessionAutoUnregisteredEventArgs<TKey, TValue>> SessionAutoUnregistered;

        public TValue GetInstance(Session session, TKey key)
        {
            lock (SyncLock)
            {
                Dictionary<TKey, TValue> map;
                TValue value;
                // A null session, an unknown session and an unknown key all give null, so a stored
                // null cannot be told apart from a missing entry.
                return session != null && _sessions.TryGetValue(session, out map) && map.TryGetValue(key, out value) ? value : null;
            }
        }

        public void Register(Session session, TKey key, TValue value)
        {
            Guard.ArgumentNotNull(session, "session");
            lock (SyncLock)
            {
                Dictionary<TKey, TValue> map;
                if (!_sessions.TryGetValue(session, out map))
                {
                    _sessions[session] = map = new Dictionary<TKey, TValue>();
                    // Subscribed once per session, when its inner map is created.
                    if (_autoUnregister) session.ConnectionStateChanged += Session_ConnectionStateChanged;
                }
                // An existing key is overwritten.
                map[key] = value;
            }
        }

        public void Unregister(Session session, TKey key)
        {
            lock (SyncLock)
            {
                Dictionary<TKey, TValue> map;
                // The session stays registered, and subscribed, even when its last key goes.
                if (session != null && _sessions.TryGetValue(session, out map)) map.Remove(key);
            }
        }

        /// <summary>Forgets the session and everything kept for it.</summary>
        public Dictionary<TKey, TValue> Unregister(Session session)
        {
            lock (SyncLock)
            {
                Dictionary<TKey, TValue> map;
                // An unknown or null session gets a new empty map, never null.
                if (session == null || !_sessions.TryGetValue(session, out map)) return new Dictionary<TKey, TValue>();
                _sessions.Remove(session);
                if (_autoUnregister) session.ConnectionStateChanged -= Session_ConnectionStateChanged;
                // Returns the removed map itself, which the tracker no longer holds.
                return map;
            }
        }

        public void ReKey(Session session, TKey oldKey, TKey newKey)
        {
            lock (SyncLock)
            {
                // The three steps run under one lock, so no other thread sees the value under
                // neither key. A missing old key makes this a no-op, and a value already at newKey
                // is overwritten.
                TValue value = GetInstance(session, oldKey);
                if (value == null) return;
                Unregister(session, oldKey);
                Register(session, newKey, value);
            }
        }

        public ReadOnlyCollection<TKey> GetKeysForSession(Session session)
        {
            lock (SyncLock)
            {
                Dictionary<TKey, TValue> map;
                // Returns a copied key list that later changes do not alter; an unknown session
                // gives null, not an empty list.
                return session != null && _sessions.TryGetValue(session, out map) ? map.Keys.ToList().AsReadOnly() : null;
            }
        }

        /// <summary>The key under which the value is kept; default(TKey) if it is not kept.</summary>
        public TKey GetKeyForValue(Session session, TValue value)
        {
            lock (SyncLock)
            {
                Dictionary<TKey, TValue> map;
                if (session != null && _sessions.TryGetValue(session, out map))
                    foreach (KeyValuePair<TKey, TValue> pair in map)
                        if (ReferenceEquals(pair.Value, value)) return pair.Key;
                return default(TKey);
            }
        }

        private void Session_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Only Down matters; other states leave everything in place.
            if (e.State != ConnectionState.Down) return;
            Dictionary<TKey, TValue> objects = Unregister((Session)sender);
            // Raised after Unregister has released the lock, so handlers may call back into the
            // tracker.
            EventsHelper.Raise(SessionAutoUnregistered, this, new SessionAutoUnregisteredEventArgs<TKey, TValue>((Session)sender, objects));
        }
    }

    public class SessionAutoUnregisteredEventArgs<TKey, TValue> : EventArgs
    {
        public SessionAutoUnregisteredEventArgs(Session session, Dictionary<TKey, TValue> objects) { Session = session; Objects = objects; }
        public Session Session { get; private set; }
        public Dictionary<TKey, TValue> Objects { get; private set; }
    }
}
