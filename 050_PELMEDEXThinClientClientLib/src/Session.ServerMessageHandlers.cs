// using Change.Common; (stray: no such namespace)
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinBridge;
using PELMEDEX.ThinBridge.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace PELMEDEX.ThinClient.ClientLib
{
    /// <summary>
    /// This class provides a common interface by which to manage 
    /// interactions with the IC server.
    /// </summary>
    /// <remarks>
    /// <para>
    /// There can only be one instance of a Session object for each
    /// user connection.
    /// </para>
    /// <para>
    /// Multiple queues can be monitored simultaneously. 
    /// </para>
    /// <para>
    /// Once a monitor is started, it will continue to watch the
    /// queue until it is stopped or lost. <see cref="Stop" /> stops
    /// all queues monitoring.
    /// </para>
    /// </remarks>
    public partial class Session : MarshalByRefObject, ISessionSite, IDisposable, IErrorState, IConnection, IProfile,
        IUserSettings, IVoicePrompts, IQueue, IInteractions, IDirectories, IGeneralEvents, ILicense,
        IVoiceMessage, IServerParameters
    {
        /// <summary>
        /// Gets the OCS status for an IC status.
        /// </summary>
        /// <param name="strICStatus">The IC status to get the OCS status for.</param>
        /// <param name="ocsStatus">The OCS status corresponding to the IC status.</param>
        /// <returns>Whether we were able to get the OCS status for the IC status.</returns>
        public bool GetOcsStatusForICStatus(string strICStatus, out OcsStatus ocsStatus)
        {
            using (TraceTopics.ClientLibSession.scope("GetOcsStatusForICStatus"))
            {
                bool bReturn = false;

                lock (m_ICToOCSStatusMap)
                {
                    try
                    {
                        bool bGetStatus = false;

                        // See if we can get the OCS status first.
                        if (m_ICToOCSStatusMap.TryGetValue(strICStatus, out ocsStatus))
                        {
                            bGetStatus = true;
                            bReturn = true;

                            // The caller receives a copy so that changes it makes cannot alter the
                            // cached entry, which another thread may replace under this lock at
                            // any time.
                            ocsStatus = ocsStatus.Copy();
                            return bReturn;
                        }

                        // If we didn't get it, we need to request the IC to OCS map again from the server
                        // and see if we can get it then.
                        if (!bGetStatus)
                        {
                            // Request the list of names and values from the server
                            Message reqMessage = m_IceLibSession.CreateMessage(521);
                            Message replyMessage = m_IceLibSession.SendMessage(reqMessage);
                            // If the reply carries an error, the cache is left as it was and the
                            // second lookup below simply fails.
                            if (CheckLastError(replyMessage.Payload.Reader) == true)
                            {
                                PopulateICToOcsStatusMap(replyMessage);
                            }
                        }

                        // Try again.
                        if (m_ICToOCSStatusMap.TryGetValue(strICStatus, out ocsStatus))
                        {
                            bReturn = true;

                            // Make a copy.
                            ocsStatus = ocsStatus.Copy();
                        }
                        else
                        {
                            // The out parameter is null on every failure path, including an
                            // exception, so callers must test the return value before using it.
                            ocsStatus = null;
                        }
                    }
                    catch (Exception exc)
                    {
                        // Any failure, whether from the server call or from reading the reply, is
                        // traced and reported as false rather than thrown to the caller.
                        ocsStatus = null;
                        TraceTopics.ClientLibSession.exception(exc);
                    }
                }
                return bReturn;
            }
        }

        public bool GetICStatusForOcsStatus(int availability, out string strICStatus)
        {
            return GetICStatusForOcsStatus(availability, null, out strICStatus);
        }

        /// <summary>
        /// Gets the IC status for an OCS status.
        /// </summary>
        /// <param name="availability">The availability to match for.</param>
        /// <param name="descriptionTextArray">The description texts to match for.</param>
        /// <param name="strICStatus">The IC status corresponding to the OCS status.</param>
        /// <returns>Whether we were able to get the IC status for the OCS status.</returns>
        public bool GetICStatusForOcsStatus(int availability, string[] descriptionTextArray, out string strICStatus)
        {
            using (TraceTopics.ClientLibSession.scope("GetICStatusForOCSStatus"))
            {
                bool bReturn = false;

                // Initially say we don't have anything.
                strICStatus = String.Empty;

                lock (m_OCSToICStatusMap)
                {
                    try
                    {
                        bool bGetStatus = false;

                        // Since we are doing a best-are-match on availaiblity, it's too
                        //  expensive to check the cache to see if we could have a match in it.
                        //  So just check here, and if we need to ask the server, then say we need to
                        //  get it.
                        if (m_OCSToICStatusMap.Count > 0)
                        {
                            bGetStatus = true;
                        }
                        // If we didn't get it, we need to request the OCS to IC map again from the server
                        // and see if we can get it then.
                        if (!bGetStatus)
                        {
                            // Request the list of names and values from the server
                            Message reqMessage = m_IceLibSession.CreateMessage(522);
                            Message replyMessage = m_IceLibSession.SendMessage(reqMessage);
                            if (CheckLastError(replyMessage.Payload.Reader) == true)
                            {
                                PopulateOcsToICStatusMap(replyMessage);
                            }
                        }

                        // A null array selects best-match by availability alone; a non-null array
                        // selects an exact match on text and availability.
                        if (descriptionTextArray == null)
                        {
                            // Browse the collection to find the best-ranked choice based on given availability
                            KeyValuePair<OcsStatus, string> topPick = new KeyValuePair<OcsStatus, string>(null, null);
                            foreach (KeyValuePair<OcsStatus, string> statusPair in m_OCSToICStatusMap)
                            {
                                // Best match means the highest non-custom availability that does
                                // not exceed the requested one. For example, with map
                                // availabilities 3000, 6000 and 9000 and a request of 7500, the
                                // 6000 entry wins, and a request of 2000 finds nothing and returns
                                // false.
                                if (statusPair.Key.Availability <= availability && statusPair.Key.IsCustom == false)
                                {
                                    // Strict less-than keeps the first entry met when two statuses
                                    // share the same availability, so the winner among ties
                                    // depends on the dictionary's enumeration order rather than on
                                    // any ranking in the map.
                                    if (topPick.Key == null || topPick.Key.Availability < statusPair.Key.Availability)
                                    {
                                        TraceTopics.ClientLibSession.note("current best pair match has avail of {} mapping to '{}'", statusPair.Key.Availability, statusPair.Value);
                                        topPick = statusPair;
                                    }
                                }
                            }

                            // If none could be found, leave it at that.
                            if (topPick.Key != null)
                            {
                                strICStatus = topPick.Value;
                                bReturn = true;
                            }
                        }
                        else
                        {
                            // An empty description array is not treated like null: the loop runs
                            // zero times, the method returns false, and no best-match search by
                            // availability is made.
                            foreach (string descriptionText in descriptionTextArray)
                            {
                                foreach (KeyValuePair<OcsStatus, string> pair in m_OCSToICStatusMap)
                                {
                                    // With description texts, the text must match under
                                    // OcsStatusStringComparer and the availability must be equal,
                                    // not merely lower. The texts are tried in array order and the
                                    // first text with any match wins.
                                    if (OcsStatusStringComparer.Instance.Equals(pair.Key.Text, descriptionText) && pair.Key.Availability == availability)
                                    {
                                        strICStatus = pair.Value;
                                        bReturn = true;
                                        break;
                                    }
                                }
                                if (bReturn)
                                {
                                    break;
                                }
                            }                            
                        }
                    }
                    catch (Exception exc)
                    {
                        TraceTopics.ClientLibSession.exception(exc);
                        strICStatus = String.Empty;
                    }
                }
                return bReturn;
            }
        }

        /// <summary>
        /// Handles when the IC to OCS status map changed.
        /// </summary>
        /// <param name="p_Message">To message to receive.</param>
        private void HandleICToOCSStatusMapChanged(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleICToOCSStatusMapChanged"))
            {
                // This is the notification that the map between IC and OCS statuses has changed.
                // We need to update our map.
                lock (m_ICToOCSStatusMap)
                {
                    // Clear the current one out.
                    m_ICToOCSStatusMap.Clear();

                    // Populate it with the new one.
                    PopulateICToOcsStatusMap(p_Message);
                }
            }
        }

        /// <summary>
        /// Populates the OCS to IC status map.
        /// </summary>
        /// <param name="p_Message">Message to receive.</param>
        private void PopulateOcsToICStatusMap(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("PopulateOCSToICStatusMap"))
            {
                // The reply holds a count followed by that many pairs of status and IC status
                // name. Add throws on a duplicate status key, leaving the map partly filled with
                // the pairs read before it.
                uint uiCount = p_Message.Payload.Reader.ReadUInt32();
                // This does not clear the map itself. Callers either know it is empty or clear it
                // first while holding the same lock.
                for (uint uiIndex = 0; uiIndex < uiCount; uiIndex++)
                {
                    OcsStatus ocsStatus = OcsStatus.ReadFromMessage(p_Message.Payload.Reader);
                    string strICStatus = p_Message.Payload.Reader.ReadString();

                    TraceTopics.ClientLibSession.verbose("Adding the name value pair ({}, {}) to the OCS to IC status map.", ocsStatus.Key, strICStatus);
                    m_OCSToICStatusMap.Add(ocsStatus, strICStatus);
                }
            }
        }

        /// <summary>
        /// Handles when the OCS to IC status map changed.
        /// </summary>
        /// <param name="p_Message">The message received.</param>
        private void HandleOCSToICStatusMapChanged(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleOCSToICStatusMapChanged"))
            {
                // This is the notification that the map between IC and OCS statuses has changed.
                // We need to update our map.
                lock (m_OCSToICStatusMap)
                {
                    // Clear the current one out.
                    m_OCSToICStatusMap.Clear();

                    // Populate it with the new one.
                    PopulateOcsToICStatusMap(p_Message);
                }
            }
        }

        /// <summary>
        /// Callback method registered with the Session to support
        /// the PushType=CommunicationFailure messages.
        /// </summary>
        /// <param name="p_Message">The message sent from the server.</param>
        private void HandleCommunicationFailure(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleCommunicationFailure"))
            {
                // The message is stored before the event is set, so a thread that wakes on
                // m_CommunicationFailure can already read it.
                m_CommunicationFailureMessage = p_Message;
                m_CommunicationFailure.Set();
            }
        }

        /// <summary>
        /// Callback method registered with the Session to support
        /// the PushType=SessionForceLogout messages.
        /// </summary>
        /// <param name="p_Message">The message sent from the server.</param>
        private void HandleSessionForceLogout(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleSessionForceLogout"))
            {
                // The session id is zeroed before the payload is read, so the session counts as
                // logged out even if reading the code or text fails.
                _server.m_SessionID = 0;

                UInt32 Code = p_Message.Payload.Reader.ReadUInt32();
                String Text = p_Message.Payload.Reader.ReadString();
                TraceTopics.ClientLibSession.note("HandleSessionForceLogout: Code={}, Text={}", Code, Text);
            }
        }

        /// <summary>
        /// Callback method registered with the Session to support
        /// the PushType=NewICServer messages.
        /// </summary>
        /// <param name="p_Message">The message sent from the server.</param>
        private void HandleNewICServer(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleNewICServer"))
            {
                try
                {
                    // Get the count.
                    uint uiCount = p_Message.Payload.Reader.ReadUInt32();
                    TraceTopics.ClientLibSession.note("HandlerNewICServer: Count={}", uiCount);

                    // The array is sized from the server's count before any entry is read. A count
                    // of zero yields an empty array that is still passed on.
                    NewICServerInfo[] serverInfoArr = new NewICServerInfo[uiCount];
                    // Iterate.
                    for (uint uiIndex = 0; uiIndex < uiCount; uiIndex++)
                    {
                        serverInfoArr[uiIndex] = new NewICServerInfo();

                        // Get the information.
                        serverInfoArr[uiIndex].Name = p_Message.Payload.Reader.ReadString();
                        serverInfoArr[uiIndex].Port = p_Message.Payload.Reader.ReadInt32();
                        // The server type arrives as a raw Int32 and is cast without any range
                        // check, so values outside the enum are passed through unchanged.
                        serverInfoArr[uiIndex].Type = (NewICServerInfo.ServerType) p_Message.Payload.Reader.ReadInt32();
                        TraceTopics.ClientLibSession.status("OnNewICServer:Index={}, ServerInfo={}", uiIndex, serverInfoArr[uiIndex]);
                    }

                    // And prepare to fire the event.
                    if (f != null)
                        f(serverInfoArr);
                }
                catch (Exception exc)
                {
                    // Any error while reading the entries or inside f is traced here, and f is not
                    // called again for this message.
                    UnexpectedCallbackException("HandleNewICServer", exc);
                }
            }
        }

        private string TraceNameValuePairs(string[] p_Names, string[][] p_Values)
        {
            int i;
            // Only as many pairs as the shorter array are produced, so extra names or values are
            // dropped from the trace rather than causing an index error.
            int min = Math.Min(p_Names.Length, p_Values.Length);
            string[] cvPairs = new string[min];

            for (i = 0; i < min; i++)
            {
                // Each value list becomes "(a,b)", so a name with values a and b is traced as
                // "Name=>(a,b)".
                cvPairs[i] = "(" + string.Join(",", p_Values[i]) + ")";
            }

            return TraceNameValuePairs(p_Names, cvPairs);
        }

        private string TraceNameValuePairs(string[] p_Names, string[] p_Values)
        {
            int i;
            int min = Math.Min(p_Names.Length, p_Values.Length);
            string[] pairs = new string[min];

            for (i = 0; i < min; i++)
            {
                pairs[i] = string.Format("{0}=>{1}", p_Names[i], p_Values[i]);
            }

            return string.Join(Environment.NewLine, pairs);
        }
        /// <summary>
        /// Internalized version of the HandleUserSettingsChanged method.
        /// </summary>
        /// <param name="p_Message">The message to handle.</param>
        private void HandleUserSettingsChanged(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleUserSettingsChanged"))
            {
                string[] names;
                string[][] values;
                ReadNamesValues(p_Message.Payload.Reader, out names, out values);
                // The pair string is built only when note-level tracing is on, which avoids the
                // formatting cost on every settings push.
                if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_Note))
                {
                    TraceTopics.ClientLibSession.note("Names=>Values=({})", TraceNameValuePairs(names, values));
                }

                // Update our cache.
                lock (m_CachedUserSettings)
                {
                    for (int j = 0; j < names.Length; ++j)
                    {
                        m_CachedUserSettings[names[j]] = values[j];
                    }
                }

                // Get a copy of the callbacks.
                IUserSettingsCallback[] callbacks = null;
                // Listeners are copied under the lock and called outside it. A listener may then
                // add or remove registrations without deadlock or changing the collection while it
                // is enumerated.
                lock (m_UserSettingsCallbacks)
                {
                    callbacks =
                        (IUserSettingsCallback[])
                        Array.CreateInstance(typeof(IUserSettingsCallback), m_UserSettingsCallbacks.Values.Count);
                    m_UserSettingsCallbacks.Values.CopyTo(callbacks, 0);
                }

                // Now call each of the watchers' callback methods.
                foreach (IUserSettingsCallback callback in callbacks)
                {
                    // Each listener runs in its own try block, so one that throws does not keep
                    // the others from being notified.
                    try
                    {
                        callback.UserSettingsValuesChanged(names, values);
                    }
                    catch (Exception exc)
                    {
                        UnexpectedCallbackException("HandleUserSettingsChanged", exc);
                    }
                }
            }
        }

        /// <summary>
        /// Internalized version of the HandleUserFileUpdated method.
        /// </summary>
        /// <param name="p_Message">The message to handle.</param>
        private void HandleUserFileUpdated(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleUserFileUpdated"))
            {
                string fileName = p_Message.Payload.Reader.ReadString();

                //  Get a copy of the callbacks.
                IUserSettingsCallback[] callbacks = null;

                // The same snapshot rule as for settings values applies: copy under the lock, then
                // notify outside it.
                lock (m_UserSettingsCallbacks)
                {
                    callbacks =
                        (IUserSettingsCallback[])
                        Array.CreateInstance(typeof(IUserSettingsCallback), m_UserSettingsCallbacks.Values.Count);
                    m_UserSettingsCallbacks.Values.CopyTo(callbacks, 0);
                }

                // Now call each of the watchers' callback methods.
                foreach (IUserSettingsCallback callback in callbacks)
                {
                    try
                    {
                        callback.UserSettingsFileChanged(fileName);
                    }
                    catch (Exception exc)
                    {
                        UnexpectedCallbackException("HandleUserFileUpdated", exc);
                    }
                }
            }
        }

        /// <summary>
        /// Callback method registered with the Session to support
        /// the PushType=QueueItemAdded messages.
        /// </summary>
        /// <param name="p_Message">The message sent from the server.</param>
        private void HandleQueueItemAdded(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleQueueItemAdded (msg)"))
            {
                // Read the item from the message
                QueueItemInfo info = GetQueueItemInfo(p_Message.Payload.Reader);
                HandleQueueItemAdded(info);
            }
        }

        /// <summary>
        /// Handles the queue item added event.
        /// </summary>
        /// <param name="info">The queue item.</param>
        internal void HandleQueueItemAdded(QueueItemInfo info)
        {
            using (TraceTopics.ClientLibSession.scope("HandleQueueItemAdded (QueueItemInfo)"))
            {

                // Names comes back as an out param in order not to enforce a protocol-specific interface.
                string[] vcNames;

                // Populate our vars.
                Interaction interaction = null;
                // Updating the cache first gives listeners an interaction object that is already
                // tracked, together with the names of the values it carries.
                UpdateQueueItemCache(info, out interaction, out vcNames);

                m_QueueWatch.FireCallbacks(info.ScopedQueueName, interaction, vcNames);
            }
        }

        /// <summary>
        /// Internalized version of the HandleQueueAttributesChanged method.
        /// </summary>
        /// <param name="p_Message">The message to handle.</param>
        private void HandleQueueAttributesChanged(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleQueueAttributesChanged"))
            {
                // Populate our vars.
                string strScopedQueueName;
                Interaction interaction = null;
                string[] changedValueNames;
                UpdateQueueItem(p_Message.Payload.Reader, out strScopedQueueName, out interaction, out changedValueNames);

                if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_Note))
                {
                    TraceTopics.ClientLibSession.note("HandleQueueAttributesChanged: ScopedQueueName={}, Id={}, ChangedAttributeNames=({})",
                        strScopedQueueName,
                        interaction,
                        string.Join(",", changedValueNames));
                }

                // GetCallbacks returns an array, so listeners are called without holding the
                // watch's lock.
                IQueueWatchCallback[] callbacks = m_QueueWatch.GetCallbacks(strScopedQueueName);
                foreach (IQueueWatchCallback callback in callbacks)
                {
                    try
                    {
                        if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_Note))
                        {
                            // The guard checks note level but the output is verbose, so this line
                            // is formatted whenever note tracing is on.
                            TraceTopics.ClientLibSession.verbose("Firing InteractionModified for {}", callback.GetType());
                        }
                        callback.InteractionModified(interaction, strScopedQueueName, changedValueNames);
                    }
                    catch (Exception exc)
                    {
                        UnexpectedCallbackException("HandleQueueAttributesChanged", exc);
                    }
                }
            }
        }

        /// <summary>
        /// Internalized version of the HandleQueueItemRemove method.
        /// </summary>
        /// <param name="p_Message">The message to handle.</param>
        private void HandleQueueItemRemoved(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleQueueItemRemoved"))
            {
                // Populate our vars.
                string strScopedQueueName = string.Intern(p_Message.Payload.Reader.ReadString());
                uint uiWireId = p_Message.Payload.Reader.ReadUInt32();
                // The lookup is made before StopWatch below, so listeners still get the
                // interaction while it is being removed.
                Interaction interaction = m_WatchedInteractions.GetInteraction(uiWireId, false);
                TraceTopics.ClientLibSession.note("HandleQueueItemRemoved: ScopedQueueName={}, WireID={}",
                    strScopedQueueName,
                    uiWireId);

                // When the interaction is unknown, no listener is told, yet StopWatch still runs
                // so the queue's watch entry is released.
                if (interaction != null)
                {
                    // Get the callbacks for this queue. One per Monitor instance.
                    IQueueWatchCallback[] callbacks = m_QueueWatch.GetCallbacks(strScopedQueueName);
                    foreach (IQueueWatchCallback callback in callbacks)
                    {
                        try
                        {
                            if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_VerboseNote))
                            {
                                TraceTopics.ClientLibSession.verbose("Firing InteractionRemoved for {}", callback.GetType());
                            }
                            callback.InteractionRemoved(interaction, strScopedQueueName);
                        }
                        catch (Exception exc)
                        {
                            UnexpectedCallbackException("HandleQueueItemRemoved", exc);
                        }
                    }
                }
                else
                {
                    TraceTopics.ClientLibSession.error("HandleQueueItemRemoved failed to find interaction to remove");
                }

                // StopWatch runs whether or not the interaction was found. Its out value replaces
                // the one looked up above and is not used.
                interaction = null;
                m_WatchedInteractions.StopWatch(uiWireId, strScopedQueueName, out interaction);
            }
        }        

        /// <summary>
        /// Callback method registered with the Session to support
        /// the PushType=QueueConferenceItemAdded messages.
        /// </summary>
        /// <param name="p_Message">The message sent from the server.</param>
        private void HandleQueueConferenceItemAdded(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleQueueConferenceItemAdded"))
            {
                //  Populate our vars.
                string strScopedQueueName;
                Interaction interaction = null;
                Interaction conference = null;
                int conferenceId;
                AddQueueConferenceItem(p_Message.Payload.Reader, out strScopedQueueName, out interaction, out conference, out conferenceId);

                TraceTopics.ClientLibSession.note("HandleQueueConferenceItemAdded: ScopedQueueName={}, Id={}, ConfInt={}, ConfId={}",
                    strScopedQueueName,
                    interaction,
                    conference,
                    DataConverters.ToUInt(conferenceId));
                // Listeners for the conference's queue are looked up by the scoped queue name read
                // from the message.
                IQueueWatchCallback[] callbacks = m_QueueWatch.GetCallbacks(strScopedQueueName);
                foreach (IQueueWatchCallback callback in callbacks)
                {
                    try
                    {
                        if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_VerboseNote))
                        {
                            TraceTopics.ClientLibSession.verbose("Firing ConferenceItemAdded for {}", callback.GetType());
                        }
                        callback.ConferenceItemAdded(interaction, strScopedQueueName, conference, conferenceId);
                    }
                    catch (Exception exc)
                    {
                        UnexpectedCallbackException("HandleQueueConferenceItemAdded", exc);
                    }
                }
            }
        }

        /// <summary>
        /// Callback method registered with the Session to support
        /// the PushType=QueueConferenceItemUpdated messages.
        /// </summary>
        /// <param name="p_Message">The message sent from the server.</param>
        private void HandleQueueConferenceItemUpdated(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleQueueConferenceItemUpdated"))
            {
                // Populate our vars.
                string strScopedQueueName;
                Interaction interaction = null;
                Interaction conference = null;
                int conferenceId;
                string[] changedValueNames;
                UpdateQueueConferenceItem(p_Message.Payload.Reader,
                    out strScopedQueueName,
                    out interaction,
                    out conference,
                    out conferenceId,
                    out changedValueNames);

                if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_Note))
                {
                    TraceTopics.ClientLibSession.note("HandleQueueConferenceItemUpdated: ScopedQueueName={}, Id={}, ConfInt={}, ConfId={}, ChangedAtributes=({})",
                        strScopedQueueName,
                        interaction,
                        conference,
                        DataConverters.ToUInt(conferenceId),
                        string.Join(",", changedValueNames));
                }

                IQueueWatchCallback[] callbacks = m_QueueWatch.GetCallbacks(strScopedQueueName);
                foreach (IQueueWatchCallback callback in callbacks)
                {
                    try
                    {
                        if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_VerboseNote))
                        {
                            TraceTopics.ClientLibSession.verbose("Firing ConferenceItemModified for {}", callback.GetType());
                        }
                        callback.ConferenceItemModified(interaction, strScopedQueueName, conference, conferenceId, changedValueNames);
                    }
                    catch (Exception exc)
                    {
                        UnexpectedCallbackException("HandleQueueConferenceItemUpdated", exc);
                    }
                }
            }
        }

        /// <summary>
        /// Internalized version of the HandleQueueConferenceItemRemoved method.
        /// </summary>
        /// <param name="p_Message">The message to handle.</param>
        private void HandleQueueConferenceItemRemoved(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleQueueConferenceItemRemoved"))
            {
                //  Populate our vars.
                string strScopedQueueName;
                Interaction interaction = null;
                Interaction conference = null;
                int conferenceId;
                RemoveQueueConferenceItem(p_Message.Payload.Reader,
                    out strScopedQueueName,
                    out interaction,
                    out conference,
                    out conferenceId);

                TraceTopics.ClientLibSession.note("HandleQueueConferenceItemRemoved: ScopedQueueName={}, Id={}, ConfInt={}, ConfId={}",
                    strScopedQueueName,
                    interaction,
                    conference,
                    DataConverters.ToUInt(conferenceId));

                // Listeners are told only when both the interaction and the conference are known.
                // Otherwise the removal is traced and dropped.
                if (interaction != null && conference != null)
                {
                    IQueueWatchCallback[] callbacks = m_QueueWatch.GetCallbacks(strScopedQueueName);
                    foreach (IQueueWatchCallback callback in callbacks)
                    {
                        try
                        {
                            if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_VerboseNote))
                            {
                                TraceTopics.ClientLibSession.verbose("Firing ConferenceItemRemoved for {}", callback.GetType());
                            }
                            callback.ConferenceItemRemoved(interaction, strScopedQueueName, conference, conferenceId);
                        }
                        catch (Exception exc)
                        {
                            UnexpectedCallbackException("HandleQueueConferenceItemRemoved", exc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callback method registered with the Session to support
        /// the PushType=QueueLostRights messages.
        /// </summary>
        /// <param name="p_Message">The message sent from the server.</param>
        private void HandleQueueLostRights(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleQueueLostRights"))
            {
                string strQueueName = p_Message.Payload.Reader.ReadString();
                RemoveQueueRights(strQueueName);
            }
        }

        /// <summary>
        /// Removes queue rights notifications for a specific scoped queue name.
        /// </summary>
        /// <param name="ScopedQueueName">The scoped queue name.</param>
        private void RemoveQueueRights(string ScopedQueueName)
        {
            TraceTopics.ClientLibSession.status("HandleQueueLostRights: ScopedQueueName={}", ScopedQueueName);
            // It is possible that the queue is not in our hashtable.
            // We need to handle it anyway.
            ArrayList callbacks = null;
            // The queue's interactions and its callback list are removed under the callbacks lock,
            // so no new push for this queue can find listeners while they are torn down.
            lock (m_QueueWatch.Callbacks)
            {
                callbacks = m_QueueWatch.Callbacks[ScopedQueueName] as ArrayList;
                if (callbacks != null)
                {
                    // Stop watching these interactions.
                    m_WatchedInteractions.RemoveInteractionsFromQueue(ScopedQueueName);
                    m_QueueWatch.Callbacks.Remove(ScopedQueueName);
                }
                else
                {
                    TraceTopics.ClientLibSession.error("HandleQueueLostRights queue not found: {}", ScopedQueueName);
                }
            }

            // Listeners are called after the lock is released. They receive the list taken out
            // above, so callbacks cannot act on the queue's registrations any more.
            if (callbacks != null)
            {
                // Each entry in the queue's list is cast to QueueMonitorInfo, one per monitor
                // instance of the queue.
                foreach (QueueMonitorInfo monitorInfo in callbacks)
                {
                    // Here an exception from one listener is not caught, so it stops the remaining
                    // listeners and the call to h.
                    monitorInfo.Callback.QueueLostRights(ScopedQueueName);
                }
            }

            // h is called even when the queue was not registered.
            if (h != null)
            {
                h(ScopedQueueName);
            }
        }

        /// <summary>
        /// Internalized version of the HandleDirectoryContactsAdded method.
        /// </summary>
        /// <param name="p_Message">The message to handle.</param>
        private void HandleDirectoryContactsAdded(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleDirectoryContactsAdded"))
            {
                // Populate our vars.
                string strDirectoryName = p_Message.Payload.Reader.ReadString();
                DirectoryContact[] contacts = ReadDirectoryContacts(p_Message.Payload.Reader);

                if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_Note))
                {
                    TraceTopics.ClientLibSession.note("HandleDirectoryContactsAdded: DirectoryName={}, Contacts=({})",
                        strDirectoryName, GetContactsString(contacts));
                }

                // A single try block wraps the whole loop, so the first listener that throws stops
                // delivery to every listener after it.
                try
                {
                    // Contacts are read and traced before any listener runs. A read failure
                    // propagates to the caller, since it lies outside the try block.
                    foreach (IDirectoryCallback callback in m_DirectoryWatch.watchers(strDirectoryName))
                    {
                        callback.ContactsAdded(strDirectoryName, contacts);
                    }
                }
                catch (Exception exc)
                {
                    UnexpectedCallbackException("HandleDirectoryContactsAdded", exc);
                }
            }
        }

        /// <summary>
        /// Internalized version of the HandleDirectoryContactsChanged method.
        /// </summary>
        /// <param name="p_Message">The message to handle.</param>
        private void HandleDirectoryContactsChanged(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleDirectoryContactsChanged"))
            {
                // Populate our vars.
                string strDirectoryName = p_Message.Payload.Reader.ReadString();
                DirectoryContact[] contacts = ReadDirectoryContacts(p_Message.Payload.Reader);

                if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_Note))
                {
                    TraceTopics.ClientLibSession.note("HandleDirectoryContactsChanged: DirectoryName={}, Contacts=({})",
                        strDirectoryName, GetContactsString(contacts));
                }

                try
                {
                    foreach (IDirectoryCallback callback in m_DirectoryWatch.watchers(strDirectoryName))
                    {
                        callback.ContactsChanged(strDirectoryName, contacts);
                    }
                }
                catch (Exception exc)
                {
                    UnexpectedCallbackException("HandleDirectoryContactsUpdated", exc);
                }
            }
        }
        /// <summary>
        /// Internalized version of the HandleDirectoryContactsRemoved method.
        /// </summary>
        /// <param name="p_Message">The message to handle.</param>
        private void HandleDirectoryContactsRemoved(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleDirectoryContactsRemoved"))
            {
                // Populate our vars.
                string strDirectoryName = p_Message.Payload.Reader.ReadString();
                DirectoryContact[] contacts = ReadDirectoryContacts(p_Message.Payload.Reader);

                if (TraceTopics.ClientLibSession.should_trace(I3Trace.TraceLevel_Note))
                {
                    TraceTopics.ClientLibSession.note("HandleDirectoryContactsRemoved: DirectoryName={}, Contacts=({})",
                        strDirectoryName, GetContactsString(contacts));
                }

                try
                {
                    foreach (IDirectoryCallback callback in m_DirectoryWatch.watchers(strDirectoryName))
                    {
                        callback.ContactsRemoved(strDirectoryName, contacts);
                    }
                }
                catch (Exception exc)
                {
                    UnexpectedCallbackException("HandleDirectoryContactsRemoved", exc);
                }
            }
        }

        /// <summary>
        /// Gets the string for the contacts.
        /// </summary>
        /// <param name="p_Contacts">The array of DirectoryContacts.</param>
        /// <returns>The string for the given contacts.</returns>
        private string GetContactsString(DirectoryContact[] p_Contacts)
        {
            using (TraceTopics.ClientLibSession.scope("GetContactsString"))
            {
                // A null element in the array throws at ToString, which escapes to the directory
                // handler, because the trace call lies outside its try block.
                string[] contacts = new string[p_Contacts.Length];
                for (int i = 0; i < p_Contacts.Length; ++i)
                {
                    contacts[i] = p_Contacts[i].ToString();
                }
                return string.Join(",", contacts);
            }
        }
    }
}
