/*
 * Wraps an IceLib interaction so callers can read and write string attributes and are told when
 * one of a chosen set of attributes changes. The constructor starts a watch at once if the session
 * is up and subscribes to connection-state events, restarting the watch on Up and stopping it on
 * Down. IceLib attribute-change notifications are filtered against the chosen names before
 * InteractionChanged is raised. A null interaction is accepted: no watch starts, nothing is
 * subscribed, and attribute reads and the id return empty strings.
 */
using System;
using System.Collections.Generic;

using PELMEDEX.Client.Common;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.InteractionClient.AddIn;

namespace PELMEDEX.ThinClient.Interactions.AddIn
{
    using ConnectionState = PELMEDEX.IceLib.Connection.ConnectionState;
    public class WatchedInteraction : Disposable, IWatchedInteraction
    {
        /// <summary>
        /// May be null; every member that touches it checks first, except the watch helpers, which
        /// are reached only when it is non-null.
        /// </summary>
        private readonly PELMEDEX.IceLib.Interactions.Interaction _Interaction;
        private readonly Session _Session;
        private readonly List<string> _Attributes;
        
        public WatchedInteraction(IEnumerable<string> attributes, PELMEDEX.IceLib.Interactions.Interaction interaction, Session session)
        {
            Guard.ArgumentNotNull(session, "session");

            _Interaction = interaction;
            _Session = session;
            _Attributes = new List<string>(attributes ?? new string[0]);

            // The connection-state subscription depends on a non-null interaction, so the state
            // handler never works with a null _Interaction.
            if (_Interaction != null)
            {
                StartInteractionWatch();
                _Session.ConnectionStateChanged += OnConnectionStateChanged;
            }
        }

        private void StartInteractionWatch()
        {
            // Skipped while the connection is down; the Up branch of the state handler calls this
            // again.
            if (_Session.ConnectionState == ConnectionState.Up)
            {
                try
                {
                    // The handler is attached before StartWatching; if either step throws, the
                    // exception is traced and StopInteractionWatch detaches the handler again.
                    _Interaction.AttributesChanged += OnIceLibInteractionAttributesChanged;
                    _Interaction.StartWatching(_Attributes.ToArray());
                }
                catch (Exception exception)
                {
                    TraceTopics.Interactions.exception(exception);
                    StopInteractionWatch();
                }
            }
        }

        private void StopInteractionWatch()
        {
            // Failures are traced and swallowed, so stopping during a disconnect or a disposal
            // never throws to the caller.
            try
            {
                _Interaction.AttributesChanged -= OnIceLibInteractionAttributesChanged;
                _Interaction.StopWatching();
            }
            catch (Exception exception)
            {
                TraceTopics.Interactions.exception(exception);
            }
        }

        private void OnConnectionStateChanged(Object sender, ConnectionStateChangedEventArgs e)
        {
            switch (e.State)
            {
                case ConnectionState.Up:
                    {
                        StartInteractionWatch();
                    
                        break;
                    }
                case ConnectionState.Down:
                    {
                        StopInteractionWatch();
                    
                        break;
                    }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_Interaction != null)
                {
                    StopInteractionWatch();
                }

                // Removing a handler that was never added has no effect, so this line runs even
                // for a null interaction.
                _Session.ConnectionStateChanged -= OnConnectionStateChanged;
            }

            base.Dispose(disposing);   
        }

        /// <summary>
        /// Allows you to set the value of an attribute.
        /// </summary>
        /// <param name="name">The name of the attribute.</param>
        /// <param name="value">The value to set the attribute.</param>
        public void SetAttribute(string name, string value)
        {
            if (_Interaction != null)
            {
                try
                {
                    // Errors are traced and swallowed, so the caller gets no sign that the write
                    // failed.
                    _Interaction.SetStringAttribute(name, value);
                }
                catch (Exception exception)
                {
                    TraceTopics.Interactions.exception(exception);
                }
            }
        }

        /// <summary>
        /// Returns a string description of the specified attribute
        /// </summary>
        /// <param name="name">The name of the interaction attribute.</param> 
        /// <returns>The string description of the specified interaction attribute.</returns>
        public string GetAttribute(string name)
        {
            if (_Interaction != null)
            {
                try
                {
                    return _Interaction.GetStringAttribute(name);
                }
                catch (Exception exception)
                {
                    TraceTopics.Interactions.exception(exception);
                }
            }

            // The empty string covers a null interaction, a failed read and an empty attribute
            // alike, so callers cannot tell these cases apart.
            return "";
        }

        public string InteractionId
        {
            get
            {
                if (_Interaction != null)
                {
                    try
                    {
                        // As with attribute reads, a failure here yields an empty id rather than
                        // an exception.
                        return _Interaction.InteractionId.ToString();
                    }
                    catch (Exception exception)
                    {
                        TraceTopics.Interactions.exception(exception);
                    }
                }

                return "";
            }
        }

        public string this[string attributeName]
        {
            get
            {
                return GetAttribute(attributeName);
            }

            set
            {
                SetAttribute(attributeName, value);
            }
        }

        /// <summary>
        /// Occurs when an embedded attribute value on an Interaction changes
        /// </summary>
        public event EventHandler InteractionChanged;

        /// <summary>
        /// Raises the <see cref="InteractionChanged"/> event.
        /// </summary>
        /// <param name="e">Arguments sent into the event.</param>
        protected virtual void OnInteractionChanged(EventArgs e)
        {
            EventsHelper.Raise(InteractionChanged, this, e);
        }

        private void OnIceLibInteractionAttributesChanged(object sender, PELMEDEX.IceLib.Interactions.AttributesEventArgs e)
        {
            // Example: watching ["A"], a change to ["B"] raises nothing, while a change to
            // ["A","B"] raises one event; only the fact of a change is reported, through
            // EventArgs.Empty.
            if (InteractionsAddInUtilities.OurAttributesDidNotChange(e.InteractionAttributeNames, _Attributes))
            {
                return;
            }

            OnInteractionChanged(EventArgs.Empty);
        }
    }
}
