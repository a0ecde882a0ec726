using System;
using System.Collections;
using System.Diagnostics;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// using PELMEDEX.ThinClient.Core; (nothing of it is used)
// using PELMEDEX.ThinClient.ClientTypes; (nothing of it is used)
using PELMEDEX.IceLib.Connection;
// using PELMEDEX.Interop; (nothing of it is used)
using PELMEDEX.ThinBridge;
using PELMEDEX.ThinBridge.Types;
// using PELMEDEX.Common; (nothing of it is used)

namespace PELMEDEX.ThinClient.ClientLib
{
    /// <summary>
    /// Manages a connection to the interaction server and provides a direct interface
    /// to ThinClient commands.
    /// </summary>
    /// <seealso cref="Connection"/>
    public partial class Session : MarshalByRefObject, ISessionSite, IDisposable, IErrorState, IConnection, IProfile, IUserSettings, IVoicePrompts, IQueue, IInteractions, IDirectories, IGeneralEvents, ILicense, IVoiceMessage, IServerParameters
    {
        /// <summary>
        /// Initializes the values shared by all Session objects.
        /// </summary>
        static Session()
        {
            // A fresh Guid for each process, so this key differs on every run and cannot be stored
            // for use in another run.
            InteractionMonitorKey = Guid.NewGuid().ToString();
            DisconnectRNA = new string[][]
            {
                new string[] { "Eic_DisconnectRingNoAnswer", "Yes" }
            };
            NULL = "null";
            // A callback that ignores every change, shared by all sessions; its only effect is to
            // be a registered subscriber.
            g_CauseAllUserSettingsToBeCached = new DummyUserSettingsCallback();
            _defaultDateTime = new DateTime();
        }

        /// <summary>
        /// Represents a do-nothing user settings callback delegate.
        /// </summary>
        private class DummyUserSettingsCallback : IUserSettingsCallback
        {
            /// <summary>
            /// Called to notify a change in user settings values.
            /// </summary>
            /// <param name="p_Names">An array of changed names.</param>
            /// <param name="p_Values">An array of changed values.</param>
            public void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values)
            {}

            /// <summary>
            /// Called to notify a change in user settings file entirety.
            /// </summary>
            /// <param name="p_FileNameName">The name of the file that was changed.</param>
            public void UserSettingsFileChanged(string p_FileNameName)
            {}
        }

        /// <summary>
        /// Handle a DirectoryAdded message from the SM.
        /// </summary>
        /// <param name="p_Message">The DirectoryAdded message.</param>
        private void HandleDirectoryAdded(PELMEDEX.ThinBridge.Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleDirectoryAdded"))
            {
                try
                {
                    // Schemas must be read before the info, because ReadDirectoryInfo reads the
                    // same payload stream next and needs the schemas.
                    DirectorySchema[] schemasArray = ReadDirectorySchemas(p_Message.Payload.Reader);
                    DirectoryInfo directoryInfo = ReadDirectoryInfo(p_Message.Payload.Reader, schemasArray);
                    TraceTopics.ClientLibSession.note("HandleDirectoryAdded: DirectoryInfo={}", directoryInfo.TraceString());

                    // Deliver callback
                    IDirectoriesCallback[] callbackArray = null;
                    // Callbacks are copied and the cache is updated under the same lock, so every
                    // callback sees a cache that already holds this directory. The callbacks then
                    // run outside the lock, so a callback may add or remove callbacks without
                    // deadlocking.
                    lock (m_AvailableDirectoriesCallbacks)
                    {
                        callbackArray = new IDirectoriesCallback[m_AvailableDirectoriesCallbacks.Count];
                        m_AvailableDirectoriesCallbacks.Values.CopyTo(callbackArray, 0);

                        // The cache is only updated when it exists; a null cache means nobody has
                        // loaded the directory list yet, so there is nothing to keep current.
                        if (m_CachedAvailableDirectories != null)
                        {
                            m_CachedAvailableDirectories[directoryInfo.IdentityName] = directoryInfo;
                        }
                    }
                    foreach (IDirectoriesCallback cb in callbackArray)
                    {
                        // Each callback has its own try, so one throwing subscriber does not stop
                        // delivery to the rest.
                        try
                        {
                            cb.DirectoryAdded(directoryInfo);
                        }
                        catch (Exception CallbackException)
                        {
                            UnexpectedCallbackException("HandleDirectoryAdded", CallbackException);
                        }
                    }
                }
                catch (Exception e)
                {
                    UnexpectedCallbackException("HandleDirectoryAdded", e);
                }
            }
        }

        /// <summary>
        /// Handle a DirectoryChanged message from the SM.
        /// </summary>
        /// <param name="p_Message">The DirectoryChanged message.</param>
        private void HandleDirectoryChanged(PELMEDEX.ThinBridge.Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleDirectoryChanged"))
            {
                try
                {
                    DirectorySchema[] schemasArray = ReadDirectorySchemas(p_Message.Payload.Reader);
                    DirectoryInfo directoryInfo = ReadDirectoryInfo(p_Message.Payload.Reader, schemasArray);
                    TraceTopics.ClientLibSession.note("HandleDirectoryChanged: DirectoryInfo={}", directoryInfo.TraceString());

                    // Deliver callback
                    IDirectoriesCallback[] callbackArray = null;
                    lock (m_AvailableDirectoriesCallbacks)
                    {
                        callbackArray = new IDirectoriesCallback[m_AvailableDirectoriesCallbacks.Count];
                        m_AvailableDirectoriesCallbacks.Values.CopyTo(callbackArray, 0);

                        if (m_CachedAvailableDirectories != null)
                        {
                            m_CachedAvailableDirectories[directoryInfo.IdentityName] = directoryInfo;
                        }
                    }
                    foreach (IDirectoriesCallback cb in callbackArray)
                    {
                        try
                        {
                            cb.DirectoryChanged(directoryInfo);
                        }
                        catch (Exception CallbackException)
                        {
                            UnexpectedCallbackException("HandleDirectoryChanged", CallbackException);
                        }
                    }
                }
                catch (Exception e)
                {
                    UnexpectedCallbackException("HandleDirectoryChanged", e);
                }
            }
        }

        /// <summary>
        /// Handle a DirectoryRemoved message from the SM.
        /// </summary>
        /// <param name="p_Message">The DirectoryRemoved message.</param>
        private void HandleDirectoryRemoved(PELMEDEX.ThinBridge.Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleDirectoryRemoved"))
            {
                try
                {
                    string directoryName = p_Message.Payload.Reader.ReadString();
                    TraceTopics.ClientLibSession.note("HandleDirectoryRemoved: DirectoryName={}", directoryName);

                    // Deliver callback
                    IDirectoriesCallback[] callbackArray = null;
                    lock (m_AvailableDirectoriesCallbacks)
                    {
                        callbackArray = new IDirectoriesCallback[m_AvailableDirectoriesCallbacks.Count];
                        m_AvailableDirectoriesCallbacks.Values.CopyTo(callbackArray, 0);

                        if (m_CachedAvailableDirectories != null)
                        {
                            (m_CachedAvailableDirectories as IDictionary).Remove(directoryName);
                        }
                    }
                    foreach (IDirectoriesCallback cb in callbackArray)
                    {
                        try
                        {
                            cb.DirectoryRemoved(directoryName);
                        }
                        catch (Exception CallbackException)
                        {
                            UnexpectedCallbackException("HandleDirectoryRemoved", CallbackException);
                        }
                    }
                }
                catch (Exception e)
                {
                    UnexpectedCallbackException("HandleDirectoryRemoved", e);
                }
            }
        }

        /// <summary>
        /// Attempt to acquire a set of licenses for this client.
        /// The query may returns the license requested OR any error
        /// that may have been encountered.
        /// </summary>
        public bool RequestLicenses(LicenseRequest[] p_Requests, out bool[] p_Responses)
        {
            // A new handler is made for each call, so separate requests share no state here.
            LicenseRequestHandler requestHandler = new LicenseRequestHandler(this._server);
            return requestHandler.RequestLicenses(p_Requests, out p_Responses);
        }

        /// <summary>
        /// Attach a callback to this session for notification of changes to specific licenses
        /// or use an empty array to indicate all license names.
        /// </summary>
        /// <param name="p_Callback">The callback object to be notified.</param>
        /// <param name="p_On">Whether to register or signal to stop notifications.</param>
        /// <param name="p_LicenseNames">The names to register.</param>
        public bool WatchLicenseChanges(ILicenseCallback p_Callback, bool p_On, string[] p_LicenseNames)
        {
            // The callback argument is not used here, and the method returns true whatever the
            // request does.
            this._server.RequestLicenseWatch(p_On, p_LicenseNames);
            return true;
        }

        /// <summary>
        /// Gets or sets an event handler for a new voicemail message.
        /// </summary>
        public event VoicemailEvent NewVoicemail
        {
            // Synchronized accessors lock on this instance, so subscribing serializes with any
            // other code that locks the Session object.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                r = (VoicemailEvent)Delegate.Combine(r, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                r = (VoicemailEvent)Delegate.Remove(r, value);
            }
        }

        /// <summary>
        /// Gets or sets an event handler for a change in voicemail status.
        /// </summary>
        public event VoicemailEvent VoicemailUpdated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                s = (VoicemailEvent)Delegate.Combine(s, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                s = (VoicemailEvent)Delegate.Remove(s, value);
            }
        }

        /// <summary>
        /// Gets or sets an event handler to notify when a voicemail is deleted.
        /// </summary>
        public event VoicemailDeletedEvent VoicemailDeleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                t = (VoicemailDeletedEvent)Delegate.Combine(t, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                t = (VoicemailDeletedEvent)Delegate.Remove(t, value);
            }
        }

        /// <summary>
        /// Gets or sets an event handler to notify when we receive a play voicemail result.
        /// </summary>
        public event MessagePlayResultEvent MessagePlayResult
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                u = (MessagePlayResultEvent)Delegate.Combine(u, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                u = (MessagePlayResultEvent)Delegate.Remove(u, value);
            }
        }

        /// <summary>
        /// Iterates over the voicemail messages currently held by this session.
        /// </summary>
        /// <param name="MessageProcessor">The delegate to call for each voicemail message.</param>
        public void RetrieveVoiceMessages(VoicemailEvent MessageProcessor)
        {
            using (TraceTopics.ClientLibSession.scope("RetrieveVoiceMessages"))
            {
                // The caller's delegate runs once per message while the lock is held, so it must
                // not block on anything that HandleVoiceMessageList's thread needs.
                lock (_receivedVoicemails.SyncRoot)
                {
                    IEnumerator msgs = _receivedVoicemails.Values.GetEnumerator();
                    while (msgs.MoveNext())
                    {
                        // A non-VoicemailMessage value would give msg as null and pass null to the
                        // delegate, but HandleVoiceMessageList only stores VoicemailMessage
                        // values.
                        VoicemailMessage msg = msgs.Current as VoicemailMessage;
                        MessageProcessor(msg);            // Execute the user's delegate for this message.
                    }
                }
            }
        }

        /// <summary>
        /// Sends the RefreshMessageList message to the SM.
        /// </summary>
        /// <param name="p_MaxMessageCount">The maximum number of messages the SM should take from the server.</param>
        /// <returns>Indicates whether the operation was successful.</returns>
        /// <remarks>
        /// <para>
        /// The refreshed list arrives asynchronously; watch the voicemail events to learn
        /// about new, updated and deleted messages.
        /// </para>
        /// </remarks>
        public bool RefreshMessageList(int p_MaxMessageCount)
        {
            using (TraceTopics.ClientLibSession.scope("RefreshMessageList"))
            {
                bool res = false;

                try
                {
                    // Create the new message and send it off.
                    PELMEDEX.ThinBridge.Message refreshMessageList = m_IceLibSession.CreateMessage(Convert.ToInt64(MessageId.RefreshMessageList));

                    // Write our payload.
                    refreshMessageList.Payload.Writer.Write(p_MaxMessageCount);

                    // Get the async stuff rolling.
                    IAsyncResult asyncResult = m_IceLibSession.BeginSendMessage(refreshMessageList, null, null);

                    // Get the last error on this session. In this case there is no interesting info in the response payload.
                    PELMEDEX.ThinBridge.Message reply = m_IceLibSession.EndSendMessage(asyncResult);
                    // True only when the reply carries no error. Any failure, including a thrown
                    // exception, goes to SetLastError and returns false.
                    if (this.CheckLastError(reply.Payload.Reader))
                        res = true;
                }
                catch (Exception e)
                {
                    // Fail on an exception.
                    this.SetLastError(e);
                }

                return res;
            }
        }

        /// <summary>
        /// Sends the VoiceMessagePlay message to the SM and marks the message as read.
        /// </summary>
        /// <param name="p_MessageId">Indicates which message to be played.</param>
        /// <param name="p_AttachmentId">Indicates which attachment to be played.</param>
        /// <returns>Indicates whether the operation was successful.</returns>
        public bool VoiceMessagePlay(string p_MessageId, string p_AttachmentId)
        {
            return VoiceMessagePlay(p_MessageId, p_AttachmentId, true);
        }

        /// <summary>
        /// Sends the VoiceMessagePlay message to the SM.
        /// </summary>
        /// <param name="p_MessageId">Indicates which message to be played.</param>
        /// <param name="p_AttachmentId">Indicates which attachment to be played.</param>
        /// <param name="MarkAsRead">Indicates if this message should be marked as read after playing finishes.</param>
        /// <returns>Indicates whether the operation was successful.</returns>
        public bool VoiceMessagePlay(string p_MessageId, string p_AttachmentId, bool MarkAsRead)
        {
            using (TraceTopics.ClientLibSession.scope("VoiceMessagePlay message:{} attachment:{} MarkAsRead:{}", p_MessageId, p_AttachmentId, MarkAsRead))
            {
                if (p_MessageId == null) throw new ArgumentNullException("p_MessageId");
                if (p_AttachmentId == null) throw new ArgumentNullException("p_AttachmentId");
                if (p_MessageId.Length == 0) throw new ArgumentException("Empty", "p_MessageId");
                if (p_AttachmentId.Length == 0) throw new ArgumentException("Empty", "p_AttachmentId");

                bool res = false;

                try
                {
                    // Create the new message and send it off.
                    PELMEDEX.ThinBridge.Message playVoiceMessage = m_IceLibSession.CreateMessage(Convert.ToInt64(MessageId.VoiceMessagePlay));

                    // Write our payload.
                    playVoiceMessage.Payload.Writer.Write(p_MessageId).Write(p_AttachmentId).Write(MarkAsRead);

                    // Get the async stuff rolling.
                    IAsyncResult asyncResult = m_IceLibSession.BeginSendMessage(playVoiceMessage, null, null);

                    // Get the last error on this session. In this case there is no interesting info in the response payload.
                    PELMEDEX.ThinBridge.Message reply = m_IceLibSession.EndSendMessage(asyncResult);
                    if (this.CheckLastError(reply.Payload.Reader))
                        res = true;
                }
                catch (Exception e)
                {
                    // Fail on an exception.
                    this.SetLastError(e);
                }

                return res;
            }
        }

        /// <summary>
        /// Stops playback of a Voice Message.
        /// </summary>
        /// <returns>Indicates whether the operation was successful.</returns>
        public bool VoiceMessageStop()
        {
            using (TraceTopics.ClientLibSession.scope("VoiceMessageStop"))
            {
                bool res = false;

                try
                {
                    // Create the new message and send it off.
                    PELMEDEX.ThinBridge.Message stopVoiceMessage = m_IceLibSession.CreateMessage(Convert.ToInt64(MessageId.VoiceMessageStop));

                    // Get the async stuff rolling.
                    IAsyncResult asyncResult = m_IceLibSession.BeginSendMessage(stopVoiceMessage, null, null);

                    // Get the last error on this session. In this case there is no interesting info in the response payload.
                    PELMEDEX.ThinBridge.Message reply = m_IceLibSession.EndSendMessage(asyncResult);
                    if (this.CheckLastError(reply.Payload.Reader))
                        res = true;
                }
                catch (Exception e)
                {
                    // Fail on an exception.
                    this.SetLastError(e);
                }

                return res;
            }
        }

        /// <summary>
        /// Sends the VoiceMessageDelete message to the SM with the ID that should be deleted
        /// </summary>
        /// <param name= "p_MessageId">Indicates which message to be deleted</param>
        /// <returns>Indicates whether the operation was successful.</returns>
        public bool VoiceMessageDelete(string p_MessageId)
        {
            using (TraceTopics.ClientLibSession.scope("VoiceMessageDelete message:{}", p_MessageId))
            {
                // Only null is rejected here. An empty Id is sent to the server unchanged, unlike
                // VoiceMessagePlay, which also rejects empty strings.
                if (p_MessageId == null) throw new ArgumentNullException("p_MessageId");
                bool res = false;

                try
                {
                    // Create the new message and send it off.
                    PELMEDEX.ThinBridge.Message playVoiceMessage = m_IceLibSession.CreateMessage(Convert.ToInt64(MessageId.VoiceMessageDelete));

                    // Write our payload.
                    playVoiceMessage.Payload.Writer.Write(p_MessageId);

                    // Get the async stuff rolling.
                    IAsyncResult asyncResult = m_IceLibSession.BeginSendMessage(playVoiceMessage, null, null);

                    // Get the last error on this session. In this case there is no interesting info in the response payload.
                    PELMEDEX.ThinBridge.Message reply = m_IceLibSession.EndSendMessage(asyncResult);
                    if (this.CheckLastError(reply.Payload.Reader))
                        res = true;
                }
                catch (Exception e)
                {
                    // Fail on an exception.
                    this.SetLastError(e);
                }
                // The delete event is raised only after the server confirms success, and directly
                // on the caller's thread. A later VoiceMessageList missing this Id will not raise
                // it again, unless the Id was still stored locally at that point.
                if (res == true)
                {
                    lock (_receivedVoicemails.SyncRoot)
                    {
                        _receivedVoicemails.Remove(p_MessageId);
                    }
                    if (t != null)
                    {
                        t(p_MessageId);
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Handle a VoiceMessageList message from the SM.
        /// </summary>
        /// <param name="p_Message">The VoiceMessageList message.</param>
        void HandleVoiceMessageList(PELMEDEX.ThinBridge.Message p_Message)
        {
            try
            {
                string xml = p_Message.Payload.Reader.ReadString();
                StringReader reader = new StringReader(xml);
                XmlSerializer ser = new VoicemailReportSerializer();
                ser.UnknownNode += new XmlNodeEventHandler(VoicemailXML_UnknownNode);
                ser.UnknownAttribute += new XmlAttributeEventHandler(VoicemailXML_UnknownAttribute);
                VoicemailReport message = (VoicemailReport) ser.Deserialize(reader);

                // Deserialization happens before the lock, so bad XML throws into the outer catch
                // and leaves the stored messages untouched.
                lock (_receivedVoicemails.SyncRoot)
                {
                    // Process the new messages and determine which ones are new.
                    foreach (VoicemailMessage msg in message.AllMessages)
                    {
                        // Hashtable returns null for a missing key instead of throwing, so null
                        // here means the Id has not been seen. A duplicate Id within one report is
                        // added once and then counted as an update.
                        if (_receivedVoicemails[msg.Id] == null)
                        {
                            _receivedVoicemails.Add(msg.Id, msg);
                            if (r != null)
                            {
                                // The new-message, update and delete handlers run while the
                                // _receivedVoicemails lock is held, so a handler that waits on
                                // another thread that needs this lock will deadlock.
                                r(msg);
                            }
                        }
                        else // Replace the exist message with this updated one.
                        {
                            _receivedVoicemails[msg.Id] = msg;
                            if (s != null)
                            {
                                s(msg);
                            }
                        }
                    }
                    // Check for any items that need to be deleted
                    object[] keys = new Object[_receivedVoicemails.Keys.Count];
                    _receivedVoicemails.Keys.CopyTo(keys, 0);
                    // Snapshot the keys before removing: removing from the Hashtable while
                    // enumerating its Keys would invalidate the enumerator. Each key is checked
                    // against the whole new list, so the cost is keys times messages.
                    for (int i = 0; i <= keys.GetUpperBound(0); i++)
                    {
                        string key = keys[i] as string;
                        bool fFound = false;
                        foreach (VoicemailMessage msg in message.AllMessages)
                        {
                            if (msg.Id == key) { fFound = true; break; }
                        }
                        // A stored message missing from the latest list counts as deleted on the
                        // server, so the list is treated as the complete current set and a partial
                        // list would drop messages.
                        if (!fFound)
                        {
                            _receivedVoicemails.Remove(key);
                            if (t != null)
                            {
                                t(key);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only traced, never passed to SetLastError, because this runs on a
                // server message and has no caller to report to.
                TraceTopics.ClientLibSession.exception(e, "HandleVoiceMessageList exception");
            }
        }

        /// <summary>
        /// This function is called when an error occurs while encountering an unknown node while reading
        /// the Voicemail XML.  That XML data also means to contain the message's attachment's too.
        /// </summary>
        protected static void VoicemailXML_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            TraceTopics.ClientLibSession.error("Session.VoicemailXML_UnknownNode Name={}, Text={}", e.Name, e.Text);
        }

        ///<summary>
        /// This function is called when an error occurs while encountering an unknown attribute while
        /// reading the Voicemail XML.  That XML data also means to contain the message's attachment's too.
        /// </summary>
        protected static void VoicemailXML_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            TraceTopics.ClientLibSession.error("Session.VoicemailXML_UnknownAttribute Name={}, Value={}", e.Attr.Name, e.Attr.Value);
        }

        /// <summary>
        /// Handle a VoiceMessagePlayByMessageIDResult message from the SM.
        /// </summary>
        /// <param name="p_Message">The VoiceMessagePlayResult message.</param>
        void HandleVoiceMessagePlayResult(PELMEDEX.ThinBridge.Message p_Message)
        {
            try
            {
                // Checking u once and invoking it later can race with a remove on another thread,
                // because the accessors lock this object and this read does not.
                if (u != null)
                {
                    VoiceMessageResult result = new VoiceMessageResult();
                    result.ResultCode = p_Message.Payload.Reader.ReadInt32();
                    result.ResultText = p_Message.Payload.Reader.ReadString();
                    // The two IDs are read in their own try so that a shorter reply still raises
                    // the result event with the code and text. Either ID may then be left unset.
                    try
                    {
                        result.MessageID = p_Message.Payload.Reader.ReadString();
                        result.AttachmentID = p_Message.Payload.Reader.ReadString();
                    }
                    catch (Exception)
                    {
                        TraceTopics.ClientLibSession.warning("Session.HandleVoiceMessagePlayResult unable to read Message or Attachment ID, possible connection to old SM. MessageID={}, AttachmentID={}", result.MessageID, result.AttachmentID);
                    }
                    // The result event is raised only when a handler is attached. With no handler
                    // the payload is never read.
                    u(result);
                }
            }
            catch (Exception e)
            {
                TraceTopics.ClientLibSession.exception(e, "HandleVoiceMessagePlayResult exception");
            }
        }

        #region User Settings Support

        /// <summary>
        /// Splits a queue-watch change into a server request and a local state change, so the local
        /// QueueWatch is updated without holding a lock across the server call.
        /// </summary>
        class AddQueueWatch : CallbackAdder
        {
            string ScopedQueueName;
            QueueMonitorInfo qmiNew;
            bool notBeingWatched;
            QueueWatch m_QueueWatch;
            string[] AttributeNames;

            public AddQueueWatch(QueueWatch watch, string queuename, QueueMonitorInfo info, bool notWatched, string[] names)
            {
                ScopedQueueName = queuename;
                qmiNew = info;
                notBeingWatched = notWatched;
                m_QueueWatch = watch;
                AttributeNames = names;
            }

            public override void Perform()
            {
                m_QueueWatch.Add(ScopedQueueName, qmiNew);
            }

            /// <summary>
            /// A queue that is not yet watched needs a start-watch request; one already watched
            /// only has its columns changed to AttributeNames.
            /// </summary>
            public override bool SendRequest(SessionConnection server)
            {
                if (notBeingWatched)
                    return server.RequestQueueStartWatch(ScopedQueueName, AttributeNames);
                else
                    return server.RequestQueueChangeCols(ScopedQueueName, AttributeNames);
            }

            /// <summary>
            /// Undoes Perform to match the request that was sent: a new watch drops the whole
            /// watcher, while an existing watch removes only this monitor info.
            /// </summary>
            public override void Revert()
            {
                if (notBeingWatched)
                    m_QueueWatch.RemoveOnlyWatcher(ScopedQueueName);
                else
                    m_QueueWatch.Remove(ScopedQueueName, qmiNew);
            }
        }

        #endregion

        /// <summary>
        /// A class used to track intermediate wait states when waiting
        /// for a WorkgroupStatEvents request to complete.
        /// </summary>
        class WorkgroupStatsWatchWaitState : IntermediateWaitState
        {
            /// <summary>
            /// Represents a delegate used as an event handler that receives
            /// workgroup statistics updates.
            /// </summary>
            public WorkgroupStatsEventDelegate Method;

            /// <summary>
            /// Represents the workgroup we're interested in gathering
            /// statistics for.
            /// </summary>
            public string Workgroup;

            /// <summary>
            /// Calling constructor.
            /// </summary>
            public WorkgroupStatsWatchWaitState(AsyncCallback callback, object state, string workgroup, WorkgroupStatsEventDelegate method)
                : base(callback, state)
            {
                Method = method;
                Workgroup = workgroup;
            }
        }

        /// <summary>
        /// A class used to track a group of individuals who are interested in
        /// receiving Workgroup Statistics updates from the server.
        /// </summary>
        class GroupStatWatcher
        {
            /// <summary>
            /// The workgroup we're tracking.
            /// </summary>
            string _strWorkgroup;

            /// <summary>
            /// The event that all subscribers get changes with.
            /// </summary>
            event WorkgroupStatsEventDelegate WorkgroupStatsEvent;

            /// <summary>
            /// The last stats object received so that new coming watchers can
            /// be updated with the current stat value.  Otherwise they have to wait forever
            /// for these stats.
            /// </summary>
            WorkgroupStats _currentStats;
            /// <summary>
            /// Constructs a new group stat watching object tracking
            /// wg updates.
            /// </summary>
            /// <param name="workgroup"></param>
            /// <param name="method"></param>
            public GroupStatWatcher(string workgroup, WorkgroupStatsEventDelegate method)
            {
                _strWorkgroup = workgroup;
                this.WorkgroupStatsEvent += method;
            }

            /// <summary>
            /// Adds a method to this workgroup's stat event.
            /// </summary>
            /// <param name="method"></param>
            public void AddEvent(WorkgroupStatsEventDelegate method)
            {
                this.WorkgroupStatsEvent += method;
                // A late subscriber gets the last stats at once, on the caller's thread, instead
                // of waiting for the next server update.
                if(_currentStats != null)
                {
                    using(TraceTopics.ClientLibSession.scope("GroupStatWatcher.AddEvent invoking signle event {}", _strWorkgroup))
                        method(_strWorkgroup, new WorkgroupStatsEventArgs(_currentStats));
                }
            }

            /// <summary>
            /// Removes a method from this workgroup's stat event.
            /// </summary>
            /// <param name="method"></param>
            /// <returns></returns>
            public int RemoveEvent(WorkgroupStatsEventDelegate method)
            {
                this.WorkgroupStatsEvent -= method;
                // Returns how many subscribers are left; zero tells the owner the workgroup has no
                // watchers left.
                if(this.WorkgroupStatsEvent == null)
                    return 0;
                return this.WorkgroupStatsEvent.GetInvocationList().Length;
            }

            /// <summary>
            /// Overrides ToString to return the name of the object being
            /// watched.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return _strWorkgroup;
            }

            /// <summary>
            /// Overrides GetHashCode to return the same value
            /// as the workgroup whose stats we're watching.
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                // Hashes with the case-sensitive string hash, while Equals on a string compares
                // case-insensitively, so "Sales" and "sales" count as equal but may hash
                // differently in a Hashtable.
                return _strWorkgroup.GetHashCode();
            }

            /// <summary>
            /// Overrides the default Equals method.
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                if(obj is string)
                {
                    return string.Compare(_strWorkgroup, (string) obj, true) == 0;
                }
                // Comparing with another watcher falls back to reference equality, not a match on
                // workgroup name.
                return base.Equals(obj);
            }

            /// <summary>
            /// Sets the current stats value.
            /// </summary>
            public WorkgroupStats CurrentStats
            {
                set
                {
                    // The value is stored even with no subscribers, so the next AddEvent can
                    // replay it.
                    _currentStats = value;
                    if (this.WorkgroupStatsEvent != null)
                    {
                        using (TraceTopics.ClientLibSession.scope("GroupStatWatcher.CurrentStats invoking event {}", _strWorkgroup))
                            this.WorkgroupStatsEvent(_strWorkgroup, new WorkgroupStatsEventArgs(_currentStats));
                    }
                    else
                    {
                        TraceTopics.ClientLibSession.warning("GroupStatWatcher.CurrentStats no event subscribers for {}", _strWorkgroup);
                    }

                }
            }
        }

        /// <summary>
        /// A class used to track agent activation settings for an agent
        /// </summary>
        class AgentActivationWatcher
        {
            /// <summary>
            /// The guid of the agent we're track settings for.
            /// </summary>
            string _strId;

            /// <summary>
            /// The event that all subscribers get changes with.
            /// </summary>
            event AgentActivationEventDelegate AgentActivationEvents;

            /// <summary>
            /// The current settings we track, keyed by workgroup.
            /// </summary>
            Hashtable _currentSettings = new Hashtable();

            /// <summary>
            /// Constructs a new agent activation watching object tracking
            /// agentId updates.
            /// </summary>
            /// <param name="id"></param>
            /// <param name="method"></param>
            public AgentActivationWatcher(string id, AgentActivationEventDelegate method)
            {
                _strId = id;
                this.AgentActivationEvents += method;
            }

            /// <summary>
            /// Adds a method to this agent's  activation event.
            /// </summary>
            /// <param name="method"></param>
            public void AddEvent(AgentActivationEventDelegate method)
            {
                this.AgentActivationEvents += method;
                // Replays only when at least one workgroup setting has arrived; an empty table
                // sends nothing.
                if (_currentSettings != null && _currentSettings.Count > 0)
                {
                    using (TraceTopics.ClientLibSession.scope("AgentGroupStatWatcher.AddEvent invoking single event {}", _strId))
                        method(_strId, new AgentActivationEventArgs(_currentSettings.Values));
                }
            }

            /// <summary>
            /// Removes a method from this agent's activation event.
            /// </summary>
            /// <param name="method"></param>
            /// <returns></returns>
            public int RemoveEvent(AgentActivationEventDelegate method)
            {
                this.AgentActivationEvents -= method;
                if (this.AgentActivationEvents == null)
                    return 0;
                return this.AgentActivationEvents.GetInvocationList().Length;
            }

            /// <summary>
            /// Overrides ToString to return the name of the object being
            /// watched.
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                return _strId;
            }

            /// <summary>
            /// Overrides GetHashCode to return the same value
            /// as the agent whose settings we're watching.
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                return _strId.GetHashCode();
            }

            /// <summary>
            /// Overrides the default Equals method.
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                if (obj is string)
                {
                    return string.Compare(_strId, (string)obj, true) == 0;
                }
                return base.Equals(obj);
            }

            /// <summary>
            /// Adds a setting to the list of CurrentSettings, and then fires the event
            /// with the list in the AgentActivationEventArgs
            /// </summary>
            /// <param name="setting"></param>
            public void AddAgentActivationSetting(AgentActivationSetting setting)
            {
                lock (_currentSettings.SyncRoot)
                {
                    // Keyed by workgroup, so a newer setting for the same workgroup replaces the
                    // older one rather than adding a duplicate.
                    _currentSettings[setting.Workgroup] = setting;
                }
                if (this.AgentActivationEvents != null)
                {
                    // This passes the watcher itself as the sender, while AddEvent passes the
                    // agent id string. The live Values collection is handed out after the lock is
                    // released, so it can change while subscribers read it.
                    this.AgentActivationEvents(this, new AgentActivationEventArgs(_currentSettings.Values));
                }
            }
        }

#if false // repeat of Session.AgentActivationAndInteractions's AgentActivationWatchWaitState, which is built
        /// <summary>
        /// A class used to track intermediate wait states when waiting
        /// for an agent activation watch request to complete.
        /// </summary>
        class AgentActivationWatchWaitState : IntermediateWaitState
        {
            /// <summary>
            /// Represents a delegate used as an event handler that receives
            /// agent activation updates.
            /// </summary>
            public AgentActivationEventDelegate Method;

            /// <summary>
            /// Represents the agent we're interested in.
            /// </summary>
            public string Agent;

            /// <summary>
            /// Represents whether to turn our watch on or off.
            /// </summary>
            public bool On;

            /// <summary>
            /// Calling constructor.
            /// </summary>
            public AgentActivationWatchWaitState(AsyncCallback callback, object state, string agent, bool on, AgentActivationEventDelegate method)
                : base(callback, state)
            {
                Agent = agent;
                Method = method;
                On = on;
            }
        }

#endif
        /// <summary>
        /// A class used to track intermediate wait states when waiting
        /// for a InitiateAction request to complete.
        /// </summary>
        class InitiateActionWaitState : IntermediateWaitState
        {
            /// <summary>
            /// An interaction object whose action we're initiating.
            /// </summary>
            public Interaction Interaction;

            /// <summary>
            /// The action we're initiating.
            /// </summary>
            public int Action;

            /// <summary>
            /// Calling constructor.
            /// </summary>
            public InitiateActionWaitState(AsyncCallback callback, object state, Interaction interaction, int action)
                : base(callback, state)
            {
                this.Interaction = interaction;
                this.Action = action;
            }
        }
    }
}
