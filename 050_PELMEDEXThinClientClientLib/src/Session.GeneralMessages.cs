/*
 * Builds request messages for the server and handles the server's notifications for one client
 * session. Request methods create a numbered message on the IceLib session, write its payload and
 * wait for the reply. They report failure through a bool return and SetLastError, and throw only
 * when an argument is invalid. Incoming messages go through IceLib_MessageReceived, which picks a
 * handler by EventID; each handler parses the payload and raises the matching event.
 * HandleGeneralMessage, HandleGeneralMessageDeleted and RetrieveGeneralMessages share the memo
 * cache _memoQueue and take its SyncRoot lock before touching it.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
// using Interaction.RCClient; (stray: no such namespace)

using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.UnifiedMessaging;
using PELMEDEX.ThinBridge;
using Message = PELMEDEX.ThinBridge.Message;
using PELMEDEX.ThinClient.ClientLib;
// using Microsoft.Samples.Security; (nothing of it is used)
using PELMEDEX.IceLib;
using IceLibCore = PELMEDEX.IceLib.Configuration;
#pragma warning disable 1690
namespace PELMEDEX.ThinClient.ClientLib
{
    /// <summary>
    /// Session state object.
    /// </summary>
	public partial class Session : System.MarshalByRefObject, ISessionSite, IDisposable, IErrorState, 
            IConnection, IProfile, IUserSettings, IVoicePrompts, IQueue, IInteractions,
            IDirectories, IGeneralEvents, ILicense, IVoiceMessage, IServerParameters
    {
        /// <summary>
        /// Completes a send that is already pending on the IceLib session and returns true only
        /// when CheckLastError accepts the reply payload. Any exception thrown while ending the
        /// send or reading the reply, including one from EndSendMessage, is passed to SetLastError
        /// and the method returns false, so callers must check the return value.
        /// </summary>
        public bool EndDirectoryDeleteSpeedDial(IAsyncResult p_Result)
        {
            using (TraceTopics.ClientLibSession.scope("EndDirectoryDeleteSpeedDial"))
            {
                bool success = false;
                // The null check sits outside the try block, so the caller gets an
                // ArgumentNullException instead of a false return with a recorded error.
                if (p_Result == null)
                {
                    throw new ArgumentNullException("p_Result");
                }
                try
                {
                    Message message = this.m_IceLibSession.EndSendMessage(p_Result);
                    // Success depends only on what CheckLastError reads from the reply; the reply
                    // carries no other data here.
                    if (this.CheckLastError(message.Payload.Reader))
                    {
                        success = true;
                    }
                }
                catch (Exception ex)
                {
                    this.SetLastError(ex);
                }
                return success;
            }
        }

        /// <summary>
        /// Sends a create request and returns the new directory's Id through newTrackerDirectoryId.
        /// The payload is laid out as the name, then a settings count followed by that many
        /// key/value string pairs, then an attribute count followed by its pairs. Entries whose key
        /// is null or empty are left out both when counting and when writing.
        /// </summary>
        public bool CreateTrackerFilteredDirectory(string trackerDirectoryName, Dictionary<string, string> settings, Dictionary<string, string> attributes, out string newTrackerDirectoryId)
        {
            using (TraceTopics.ClientLibSession.scope("CreateTrackerFilteredDirectory"))
            {
                // All argument checks run before the try block, so invalid arguments throw to the
                // caller and are not passed to SetLastError.
                if (trackerDirectoryName == null)
                {
                    throw new ArgumentNullException("trackerDirectoryName");
                }
                if (trackerDirectoryName.Length == 0)
                {
                    throw new ArgumentException("Must be non-empty.", "trackerDirectoryName");
                }
                if (settings == null)
                {
                    throw new ArgumentNullException("settings");
                }
                if (attributes == null)
                {
                    throw new ArgumentNullException("attributes");
                }

                bool success = false;
                // The out value is set to empty before any work, so a false return always leaves
                // an empty Id rather than an unassigned one.
                newTrackerDirectoryId = string.Empty;
                try
                {
                    Message message = (Message)this.m_IceLibSession.CreateMessage(Convert.ToInt64(450L));
                    TraceTopics.ClientLibSession.status("Building create filtered directory request.");
                    TraceTopics.ClientLibSession.status("Adding Filtered Directory Name to request: {}", new object[]
        {
          trackerDirectoryName
        });
                    message.Payload.Writer.Write(trackerDirectoryName);

                    // The count is written before the pairs, so it must match the number of pairs
                    // written exactly. Counting and writing use the same key filter. For example,
                    // settings {"a":"1", "":"x"} give a count of 1 followed by only "a","1".
                    int count = 0;
                    foreach (KeyValuePair<string, string> pair in settings)
                    {
                        if ((pair.Key != null) && (pair.Key.Length > 0))
                        {
                            ++count;
                        }
                    }
                    TraceTopics.ClientLibSession.status("Adding spec count to request: {}", new object[]
        {
          count
        });
                    message.Payload.Writer.Write(count);
                    if (count > 0)
                    {
                        // This is the second pass over the same dictionary, so it must not change
                        // between the counting pass and this one, or the count and the written
                        // pairs would disagree.
                        foreach (KeyValuePair<string, string> pair in settings)
                        {
                            if ((pair.Key != null) && (pair.Key.Length > 0))
                            {
                                TraceTopics.ClientLibSession.note("Adding setting {} to request: {}", new object[]
            {
              pair.Key,
              pair.Value
            });
                                message.Payload.Writer.Write(pair.Key);
                                message.Payload.Writer.Write(pair.Value);
                            }
                        }
                    }

                    // count is reused for attributes; resetting it to zero keeps the settings
                    // total out of the attribute count.
                    count = 0;
                    foreach (KeyValuePair<string, string> pair in attributes)
                    {
                        if ((pair.Key != null) && (pair.Key.Length > 0))
                        {
                            ++count;
                        }
                    }
                    TraceTopics.ClientLibSession.status("Adding attribute count to request: {}", new object[]
        {
          count
        });
                    message.Payload.Writer.Write(count);
                    if (count > 0)
                    {
                        foreach (KeyValuePair<string, string> pair in attributes)
                        {
                            if ((pair.Key != null) && (pair.Key.Length > 0))
                            {
                                TraceTopics.ClientLibSession.note("Adding attribute {} to request: {}", new object[]
            {
              pair.Key,
              pair.Value
            });
                                message.Payload.Writer.Write(pair.Key);
                                message.Payload.Writer.Write(pair.Value);
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.ClientLibSession.status("No attributes are included in this filter.");
                    }

                    // The send is synchronous. The reply starts with an Int32 error code, and the
                    // new directory Id string follows only when that code is 0.
                    Message messageReply = this.m_IceLibSession.SendMessage(message);
                    int errorCode = messageReply.Payload.Reader.ReadInt32();
                    if (errorCode == 0)
                    {
                        newTrackerDirectoryId = messageReply.Payload.Reader.ReadString();
                        TraceTopics.ClientLibSession.status("Successfully created new filtered directory {}, with Id {}", new object[]
          {
            trackerDirectoryName,
            newTrackerDirectoryId
          });
                        success = true;
                    }
                    else
                    {
                        // A non-zero code is only traced and returned as false. SetLastError is
                        // not called, so the last-error state does not show this failure.
                        TraceTopics.ClientLibSession.error("The request for SessionManager to create a new filtered directory did not succeed.  The error code was: {}", new object[]
          {
            errorCode
          });
                        success = false;
                    }

                }
                catch (Exception ex)
                {
                    this.SetLastError(ex);
                }
                return success;
            }
        }

        /// <summary>
        /// Sends the directory Id and reads an Int32 code from the reply; 0 means success. A
        /// non-zero code returns false and is only traced, while exceptions go to SetLastError.
        /// Null or empty Ids throw before any message is created.
        /// </summary>
        public bool DeleteTrackerFilteredDirectory(string trackerDirectoryId)
        {
            using (TraceTopics.ClientLibSession.scope("DeleteTrackerFilteredDirectory"))
            {
                if (trackerDirectoryId == null)
                {
                    throw new ArgumentNullException("trackerDirectoryId");
                }
                if (trackerDirectoryId.Length == 0)
                {
                    throw new ArgumentException("ID cannot be \"\" or null", "trackerDirectoryId");
                }
                bool success = false;
                try
                {
                    Message message = (Message)this.m_IceLibSession.CreateMessage(Convert.ToInt64(451));
                    message.Payload.Writer.Write(trackerDirectoryId);
                    Message messageReply = this.m_IceLibSession.SendMessage(message);
                    int errorCode = messageReply.Payload.Reader.ReadInt32();
                    if (errorCode == 0)
                    {
                        TraceTopics.ClientLibSession.status("Successfully deleted filtered directory with Id {}", new object[]
          {
            trackerDirectoryId
          });
                        success = true;
                    }
                    else
                    {
                        TraceTopics.ClientLibSession.error("The request for SessionManager to delete filtered directory with Id {} did not succeed.  Error code was {}", new object[]
          {
            trackerDirectoryId,
            errorCode
          });
                        success = false;
                    }

                }
                catch (Exception ex)
                {
                    this.SetLastError(ex);
                }
                return success;
            }
        }

        #region General Message

        /// <summary>
        /// Each of these event accessors adds or removes a handler by combining delegates under a
        /// lock on this session object. Handlers registered here are called by HandleGeneralMessage
        /// when a memo that is not yet expired arrives.
        /// </summary>
        public event ClientMemoEvent NewClientMemo
        {
            add
            {
                lock (this)
                    m = (ClientMemoEvent)System.Delegate.Combine(m, value);
            }
            remove
            {
                lock (this)
                    m = (ClientMemoEvent)System.Delegate.Remove(m, value);
            }
        }

        /// <summary>
        /// Handlers registered here are called by HandleGeneralMessageDeleted with the deleted
        /// memo's name.
        /// </summary>
        public event ClientMemoDeletedEvent ClientMemoDeleted
        {
            add
            {
                lock (this)
                    n = (ClientMemoDeletedEvent)System.Delegate.Combine(n, value);
            }
            remove
            {
                lock (this)
                    n = (ClientMemoDeletedEvent)System.Delegate.Remove(n, value);
            }
        }

        /// <summary>
        /// Handlers registered here are called by MessageLightNotify with the on/off flag.
        /// </summary>
        public event VoicemailWaitingChangedEvent VoicemailWaitingChanged
        {
            add
            {
                lock (this)
                    o = (VoicemailWaitingChangedEvent)System.Delegate.Combine(o, value);
            }
            remove
            {
                lock (this)
                    o = (VoicemailWaitingChangedEvent)System.Delegate.Remove(o, value);
            }
        }

        /// <summary>
        /// Handlers registered here are called by HandleCallHistoryEvent, and only when at least
        /// one is attached is the call history payload parsed.
        /// </summary>
        public event CallHistoryItemAddedEvent CallHistoryItemAdded
        {
            add
            {
                lock (this)
                    p = (CallHistoryItemAddedEvent)System.Delegate.Combine(p, value);
            }
            remove
            {
                lock (this)
                    p = (CallHistoryItemAddedEvent)System.Delegate.Remove(p, value);
            }
        }

        // Start watching for new Voicemails?
        public bool WatchVoicemailWaitingEvents(bool p_On)
        {
            // With p_On false, no request is sent and false is returned. Otherwise the flag is
            // sent, and true means CheckLastError accepted the reply; exceptions are recorded
            // through SetLastError.
            if (!p_On)
            {
                return false;
            }

            bool returnCode = false;

            try
            {
                Message requestObject = (Message)m_IceLibSession.CreateMessage(Convert.ToInt64(210));
                requestObject.Payload.Writer.Write(p_On);

                // EndSendMessage is called right after BeginSendMessage with no callback, so the
                // call blocks until the reply arrives, just like a synchronous send.
                IAsyncResult asyncResult = m_IceLibSession.BeginSendMessage(requestObject, null, null);
                Message replyObject = m_IceLibSession.EndSendMessage(asyncResult);

                if (CheckLastError(replyObject.Payload.Reader))
                {
                    returnCode = true;
                }
            }
            catch (Exception e)
            {
                SetLastError(e);
            }
            return returnCode;
        }

        /// <summary>
        /// Follows the same pattern as WatchVoicemailWaitingEvents with a different message number:
        /// false with no request when p_On is false, otherwise a blocking send whose reply
        /// CheckLastError judges.
        /// </summary>
        public bool WatchCallHistoryEvents(bool p_On)
        {
            if (!p_On)
            {
                return false;
            }

            bool returnCode = false;

            try
            {
                Message requestObject = (Message)m_IceLibSession.CreateMessage(Convert.ToInt64(52));
                requestObject.Payload.Writer.Write(p_On);

                IAsyncResult asyncResult = m_IceLibSession.BeginSendMessage(requestObject, null, null);
                Message replyObject = m_IceLibSession.EndSendMessage(asyncResult);

                if (CheckLastError(replyObject.Payload.Reader))
                {
                    returnCode = true;
                }
            }
            catch (Exception e)
            {
                SetLastError(e);
            }
            return returnCode;
        }

        /// <summary>
        /// Decodes a Base64 string into bytes and builds an Icon from them. It returns null when
        /// the string decodes to no bytes, and also when decoding or icon construction throws,
        /// because every exception is swallowed here. For example, an empty string decodes to a
        /// zero-length array and gives null, and so does a string that is not valid Base64.
        /// </summary>
        private Icon ReadCompressedIcon(string p_IconData)
        {
            using (TraceTopics.ClientLibSession.scope("ReadCompressedIcon"))
            {
                try
                {
                    byte[] rawData = Convert.FromBase64String(p_IconData);
                    if (rawData.Length > 0)
                    {
                        // The icon reads from a MemoryStream over the decoded bytes, so no file or
                        // external resource is involved.
                        return new Icon(new MemoryStream(rawData));
                    }
                }
                catch (Exception)
                {
                    // Failed to convert the icon, so use the default icon.
                }
                return null;
            }
        }

        // Here are the various notifications from the back end that we intercept and save
        // in this object.
        private void HandleGeneralMessage(Message p_Message)
        {
            // Parses a memo notification, keeps it in _memoQueue unless it has no name or has
            // already expired, prunes the cache, and then raises NewClientMemo. Notifications are
            // dropped without parsing while the connection state of _server's IceLib session is
            // anything other than Up.
            using (TraceTopics.ClientLibSession.scope("HandleGeneralMessage"))
            {
                if (_server.m_IceLibSession.ConnectionState != PELMEDEX.IceLib.Connection.ConnectionState.Up)
                {
                    // Not logged in, ignore.
                    return;
                }

                ClientMemoStruct mem = new ClientMemoStruct();
                // These two reads sit outside the try block, so a payload too short for them
                // throws out of this handler to IceLib_MessageReceived, which does not catch it.
                mem.MessageText = p_Message.Payload.Reader.ReadString();
                mem.DisplayTime = p_Message.Payload.Reader.ReadInt32();

                try
                {
                    // The fields must be read in exactly this order, because each read advances
                    // through the payload.
                    mem.Formatting = p_Message.Payload.Reader.ReadInt32();
                    mem.MessageName = p_Message.Payload.Reader.ReadString();
                    mem.MessageFormatted = p_Message.Payload.Reader.ReadString();
                    mem.URL = p_Message.Payload.Reader.ReadString();
                    mem.PopupType = p_Message.Payload.Reader.ReadBoolean();
                    mem.Icon = ReadCompressedIcon(p_Message.Payload.Reader.ReadString());
                    mem.CreateTime = StreamDateTime.Read(p_Message.Payload.Reader);
                    // CreateTime is shifted by ClockSkew before it is compared with the local
                    // DateTime.Now below, so the memo's age is measured on the local clock.
                    mem.CreateTime += this.ClockSkew;
                    // Check to see if extended information is available.
                    try
                    {
                        // Sound and Expiration are optional trailing fields. If the payload ends
                        // before them, the exception is swallowed and both keep whatever values
                        // they had after construction.
                        mem.Sound = p_Message.Payload.Reader.ReadString();
                        mem.Expiration = p_Message.Payload.Reader.ReadInt32();
                    }
                    catch (Exception)
                    {
                        // Ignore if not available.
                    }

                    // The memo's age in seconds is tested against Expiration, where 0 or less
                    // means it never expires. For example, a memo created 90 seconds ago with
                    // Expiration 60 is already expired and is only traced, so it is neither cached
                    // nor broadcast.
                    TimeSpan now = DateTime.Now - mem.CreateTime;

                    // A memo without a name is never cached or broadcast, because the cache is
                    // keyed by MessageName. As a result, every memo this method enqueues has a
                    // non-empty name.
                    if (mem.MessageName == null || mem.MessageName.Length == 0)
                    {
                        TraceTopics.ClientLibSession.error("HandleGeneralMessage consuming no name memo msg:{}", new object[] { mem.MessageText });
                    }
                    else if (mem.Expiration > 0 && now.TotalSeconds > mem.Expiration)
                    {
                        TraceTopics.ClientLibSession.note("HandleGeneralMessage consuming already expired memo: {}", new object[] { mem.ToString() });
                    }
                    else
                    {
                        TraceTopics.ClientLibSession.note("HandleGeneralMessage: {}", new object[] { mem.ToString() });
                        // The queue is filtered in place by dequeuing each entry once and
                        // enqueuing again only the ones to keep, which preserves their relative
                        // order. The lock stops RetrieveGeneralMessages and deletions from seeing
                        // the queue half rotated.
                        lock (_memoQueue.SyncRoot)
                        {
                            bool duplicate = false;
                            // n is taken before the loop, so the entries re-enqueued during this
                            // pass are not visited a second time.
                            for (int i = 0, n = _memoQueue.Count; i < n; i++)
                            {
                                ClientMemoStruct savedMemo = _memoQueue.Dequeue() as ClientMemoStruct;
                                now = DateTime.Now - savedMemo.CreateTime;

                                // An entry with the same name is dropped, and the new memo
                                // replaces it at the end of the queue. In the same pass, expired
                                // entries with other names are pruned as well.
                                if (savedMemo.MessageName.CompareTo(mem.MessageName) == 0)
                                {
                                    TraceTopics.ClientLibSession.note("HandleGeneralMessage updating memo:{} in ClientLib cache", new object[] { mem.MessageName });
                                    TraceTopics.ClientLibSession.verbose("HandleGeneralMessage {}old message:{} {}new message:{}", new object[] { Environment.NewLine, savedMemo.MessageText, Environment.NewLine, mem.MessageText });
                                    duplicate = true;
                                }
                                else if (savedMemo.Expiration > 0 && now.TotalSeconds > savedMemo.Expiration)
                                {
                                    TraceTopics.ClientLibSession.note("HandleGeneralMessage removing expired memo:{} from ClientLib cache", new object[] { savedMemo.MessageName });
                                }
                                else
                                {
                                    _memoQueue.Enqueue(savedMemo);
                                }
                            }
                            if (!duplicate)
                            {
                                TraceTopics.ClientLibSession.note("HandleGeneralMessage adding memo:{} to ClientLib cache", new object[] { mem.MessageName });
                                TraceTopics.ClientLibSession.verbose("HandleGeneralMessage adding memotext:{}", new object[] { mem.MessageText });
                            }
                            // The new memo is always enqueued; duplicate only decides which trace
                            // lines are written. For example, if the queue is [A,B,C] and a new B
                            // arrives, A and C are kept in order, the old B is dropped, and the
                            // result is [A,C,B].
                            _memoQueue.Enqueue(mem);
                        }
                        // Subscribers are called after the lock is released, so a handler can call
                        // RetrieveGeneralMessages without blocking. An exception from a handler is
                        // logged and does not undo the caching.
                        try
                        {
                            // Broadcast.
                            if (m != null)
                                m(mem);
                        }
                        catch (Exception e)
                        {
                            TraceTopics.ClientLibSession.exception(e, "HandleGeneralMessage exception invoking event");
                        }
                    }

                }
                catch (Exception e)
                {
                    TraceTopics.ClientLibSession.exception(e, "HandleGeneralMessage exception");
                }
            }
        }

        /// <summary>
        /// Reads one boolean from the payload and passes it to MessageLightNotify. A read failure
        /// or an exception from a subscriber is logged through UnexpectedCallbackException rather
        /// than thrown to the dispatcher.
        /// </summary>
        private void HandleMessageLightEvent(Message p_Message)
        {
            try
            {
                bool CanPlay = p_Message.Payload.Reader.ReadBoolean();

                MessageLightNotify(CanPlay);
            }
            catch (Exception e)
            {
                UnexpectedCallbackException("HandleMessageLightEvent", e);
            }
        }

        /// <summary>
        /// Raises VoicemailWaitingChanged directly with the given flag. There is no try block, so
        /// exceptions from subscribers reach whoever called this method; they are logged only when
        /// the call comes from HandleMessageLightEvent.
        /// </summary>
        public void MessageLightNotify(bool bOn)
        {
            if (o != null)
                o(bOn);
        }

        /// <summary>
        /// Parses a call history record and passes it to CallHistoryItemAdded subscribers. The
        /// payload order is the call Id, a pair count followed by that many key/value strings, the
        /// begin time, the end time, and the UInt32 flags.
        /// </summary>
        private void HandleCallHistoryEvent(Message p_Message)
        {
            try
            {
                // With no subscriber attached, the payload is not read at all, so the record is
                // skipped entirely.
                if (p != null)
                {
                    CallHistoryInfo info = new CallHistoryInfo();
                    info.CallId = p_Message.Payload.Reader.ReadInt32();
                    int count = p_Message.Payload.Reader.ReadInt32();
                    // count comes straight from the payload; a negative value skips the loop, and
                    // a value larger than the pairs actually present fails on a read that is
                    // caught below.
                    for (int i = 0; i < count; i++)
                    {
                        string key = p_Message.Payload.Reader.ReadString();
                        string value = p_Message.Payload.Reader.ReadString();
                        info.Attributes.Add(key, value);
                    }

                    info.BeginTime = StreamDateTime.Read(p_Message.Payload.Reader);
                    info.EndTime = StreamDateTime.Read(p_Message.Payload.Reader);
                    info.Flags = (CallHistoryInfo.CallHistItemFlags)p_Message.Payload.Reader.ReadUInt32();

                    p(info);
                }
            }
            catch (Exception e)
            {
                UnexpectedCallbackException("HandleCallHistoryEvent", e);
            }
        }

        /// <summary>
        /// Deliver queued messages to the caller.
        /// </summary>
        /// <param name="MessageProcessor">Event to be called for each retrieved item.</param>
        public void RetrieveGeneralMessages(ClientMemoEvent MessageProcessor)
        {
            // The processor is called for each cached memo in queue order while the queue lock is
            // held, so memo arrivals and deletions on other threads wait until it returns. Expired
            // memos are not filtered here; they are pruned only when another memo arrives or is
            // deleted.
            using (TraceTopics.ClientLibSession.scope("RetrieveGeneralMessages"))
            {
                lock (_memoQueue.SyncRoot)
                {
                    System.Collections.IEnumerator enumerator = _memoQueue.GetEnumerator();

                    while (enumerator.MoveNext())
                    {
                        ClientMemoStruct clientMemo = enumerator.Current as ClientMemoStruct;
                        MessageProcessor(clientMemo);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the memo with the given name from _memoQueue, prunes expired entries in the same
        /// pass, and raises ClientMemoDeleted. As in HandleGeneralMessage, the message is ignored
        /// unless the IceLib session's connection is Up.
        /// </summary>
        private void HandleGeneralMessageDeleted(Message p_Message)
        {
            using (TraceTopics.ClientLibSession.scope("HandleGeneralMessageDeleted"))
            {
                if (_server.m_IceLibSession.ConnectionState != PELMEDEX.IceLib.Connection.ConnectionState.Up)
                {
                    // Not logged in, ignore.
                    return;
                }

                // This read is not inside a try block, so a malformed payload throws out to
                // IceLib_MessageReceived.
                string memoName = p_Message.Payload.Reader.ReadString();
                if (memoName == null || memoName.Length == 0)
                {
                    TraceTopics.ClientLibSession.error("HandleGeneralMessageDeleted consuming no name memo msg");
                }
                else
                {
                    TraceTopics.ClientLibSession.note("HandleGeneralMessageDeleted: {}", new object[] { memoName });
                    lock (_memoQueue.SyncRoot)
                    {
                        // This uses the same single-pass rotation as HandleGeneralMessage, with n
                        // fixed beforehand, so matching and expired entries are dropped and the
                        // rest keep their order.
                        for (int i = 0, n = _memoQueue.Count; i < n; i++)
                        {
                            ClientMemoStruct savedMemo = _memoQueue.Dequeue() as ClientMemoStruct;
                            if (savedMemo.MessageName.CompareTo(memoName) == 0)
                            {
                                TraceTopics.ClientLibSession.note("HandleGeneralMessageDeleted removing memo:{} from ClientLib cache", new object[] { memoName });
                            }
                            else
                            {
                                TimeSpan now = DateTime.Now - savedMemo.CreateTime;
                                if (savedMemo.Expiration > 0 && now.TotalSeconds > savedMemo.Expiration)
                                {
                                    TraceTopics.ClientLibSession.note("HandleGeneralMessageDeleted removing expired memo:{} from ClientLib cache", new object[] { savedMemo.MessageName });
                                }
                                else
                                {
                                    _memoQueue.Enqueue(savedMemo);
                                }
                            }
                        }
                    }
                    // The deletion is broadcast even when no cached memo had the name, and it
                    // happens after the lock is released.
                    try
                    {
                        // Broadcast.
                        if (n != null)
                            n(memoName);
                    }
                    catch (Exception e)
                    {
                        TraceTopics.ClientLibSession.exception(e, "HandleGeneralMessageDeleted event exception");
                    }
                }
            }
        }

        // Create/Delete screenpop watch.
        public event ScreenPopReceivedEvent ScreenPopReceived
        {
            // Adds or removes a screen pop handler under a lock on this session object.
            // HandleScreenPopEvent calls these handlers only when at least one is attached.
            add
            {
                lock (this)
                    q = (ScreenPopReceivedEvent)System.Delegate.Combine(q, value);
            }
            remove
            {
                lock (this)
                    q = (ScreenPopReceivedEvent)System.Delegate.Remove(q, value);
            }
        }

        /// <summary>
        /// Unlike the voicemail and call history watches, this one sends the request for both true
        /// and false and uses a synchronous send. It returns true when CheckLastError accepts the
        /// reply and records exceptions through SetLastError.
        /// </summary>
        public bool WatchScreenPopEvents(bool p_On)
        {
            bool returnCode = false;

            try
            {
                Message requestObject = (Message)m_IceLibSession.CreateMessage(Convert.ToInt64(53));
                requestObject.Payload.Writer.Write(p_On);

                Message replyObject = m_IceLibSession.SendMessage(requestObject);

                if (CheckLastError(replyObject.Payload.Reader))
                {
                    returnCode = true;
                }
            }
            catch (Exception e)
            {
                SetLastError(e);
            }
            return returnCode;
        }

        /// <summary>
        /// Parses a screen pop notification and passes its fields to ScreenPopReceived subscribers.
        /// The payload is read in this order: interaction Id, location, URI, comment, screen pop
        /// name, and a string array of participants.
        /// </summary>
        private void HandleScreenPopEvent(Message p_Message)
        {
            try
            {
                // With no subscriber attached, the payload is left unread.
                if (q != null)
                {
                    // The Id is sent as a UInt32 and widened to long, so it can never be negative.
                    long interactionId = (long)p_Message.Payload.Reader.ReadUInt32();
                    string location = p_Message.Payload.Reader.ReadString();
                    string URI = p_Message.Payload.Reader.ReadString();
                    string comment = p_Message.Payload.Reader.ReadString();
                    string screenpopname = p_Message.Payload.Reader.ReadString();

                    string[] participants = p_Message.Payload.Reader.ReadStrings();

                    q(interactionId, location, URI, comment, screenpopname, participants);
                }
            }
            catch (Exception e)
            {
                UnexpectedCallbackException("HandleScreenPopEvent", e);
            }
        }

        /// <summary>
        /// This function routes messages from IceLib to the appropriate receive handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IceLib_MessageReceived(object sender, PELMEDEX.IceLib.Internal.MessageReceivedEventArgs e)
        {
            // Called for every message IceLib receives. Only messages with ObjectType 169 are
            // dispatched, by EventID, to one handler each; any other object type or EventID is
            // ignored. Handlers run on the thread that raises this event, and exceptions a handler
            // does not catch itself leave through here, because this method has no catch.
            using (TraceTopics.ClientLibSession.scope("IceLib_MessageReceived"))
            {
                Message message = (Message)e.Message;
                TraceTopics.ClientLibSession.note_at_level(I3Trace.TraceLevel_Note + 5, "IceLib_MessageReceived: [{},{},{},{}]", new object[] { message.ObjectType, message.ObjectID, message.EventID, message.CorrelationID });
                // The payload is reset after tracing and before dispatch, ahead of every handler's
                // reads.
                message.Payload.Reset();

                if (message.ObjectType == 169)
                {
                    // The case labels mix hexadecimal and decimal forms (for example 45 and 0x2e),
                    // so check both forms when adding an EventID to avoid a duplicate case.
                    switch (message.EventID)
                    {
                        case 0x3:
                            this.HandleSessionForceLogout(message);
                            break;

                        case 0x4:
                            this.HandleNewICServer(message);
                            break;

                        case 0x5:
                            this.HandleGeneralMessage(message);
                            break;

                        case 0x7:
                            this.HandleGeneralMessageDeleted(message);
                            break;

                        case 0x8:
                            this.HandleCommunicationFailure(message);
                            break;

                        case 0x33:
                            this.HandleAutoAnswerEvent(message);
                            break;

                        case 0x1fb:
                            this.HandleOCSToICStatusMapChanged(message);
                            break;

                        case 0x2a:
                            this.HandleQueueItemAdded(message);
                            break;

                        case 0x28:
                            this.HandleQueueAttributesChanged(message);
                            break;

                        case 0x29:
                            this.HandleQueueItemRemoved(message);
                            break;

                        case 0x2e:
                            this.HandleQueueConferenceItemAdded(message);
                            break;

                        case 0x2c:
                            this.HandleQueueConferenceItemUpdated(message);
                            break;

                        case 45:
                            this.HandleQueueConferenceItemRemoved(message);
                            break;

                        case 0x2b:
                            this.HandleQueueLostRights(message);
                            break;
                        case 70:
                            this.HandleUserSettingsChanged(message);
                            break;

                        case 0xaa:
                            this.HandleUserFileUpdated(message);
                            break;
                        
                        case 0x6f:
                            this.HandleDirectoryContactsAdded(message);
                            break;

                        case 0x71:
                            this.HandleDirectoryContactsChanged(message);
                            break;

                        case 0x70:
                            this.HandleDirectoryContactsRemoved(message);
                            break;

                        case 0x72:
                            this.HandleDirectoryAdded(message);
                            break;

                        case 0x73:
                            this.HandleDirectoryChanged(message);
                            break;

                        case 0x74:
                            this.HandleDirectoryRemoved(message);
                            break;

                        case 210:
                            this.HandleMessageLightEvent(message);
                            break;

                        case 0x34:
                            this.HandleCallHistoryEvent(message);
                            break;

                        case 0x35:
                            this.HandleScreenPopEvent(message);
                            break;

                        case 0xd3:
                            this.HandleVoiceMessageList(message);
                            break;

                        case 0xd4:
                            this.HandleVoiceMessagePlayResult(message);
                            break;

                        case 290:
                            this.HandleWorkgroupStats(message);
                            break;

                        case 310:
                            this.HandleAgentActivatedEvent(message);
                            break;

                        case 0x1fa:
                            this.HandleICToOCSStatusMapChanged(message);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// This function logs message information during an unexpected exception of a 
        /// message handler routine.
        /// </summary>
        /// <param name="p_Ex">An exception object.</param>
        private static void UnexpectedCallbackException(string p_Callback, Exception p_Ex)
        {
            TraceTopics.ClientLibSession.exception(p_Ex, "Unexpected Exception during {}", new object[] { p_Callback });
        }

        /// <summary>
        /// This function populates the IC to OCS Status Map when a ICToOCSStatusMapChanged message
        /// is received.
        /// </summary>
        private void PopulateICToOcsStatusMap(Message p_Message)
        {
            // Reads a UInt32 count and then that many entries, each a status string followed by an
            // OcsStatus that OcsStatus.ReadFromMessage reads from the same reader, and adds them
            // to m_ICToOCSStatusMap. Entries are added to whatever the map already holds, since
            // nothing here clears it first.
            using (TraceTopics.ClientLibSession.scope("PopulateICToOcsStatusMap"))
            {
                uint count = p_Message.Payload.Reader.ReadUInt32();

                for (uint i = 0; i < count; ++i)
                {
                    string status = p_Message.Payload.Reader.ReadString();
                    // ReadFromMessage must consume exactly one OcsStatus from the reader, because
                    // the next iteration starts reading the next status string at the reader's
                    // current position.
                    OcsStatus ocs = OcsStatus.ReadFromMessage(p_Message.Payload.Reader);

                    TraceTopics.ClientLibSession.verbose("Adding the name value pair ({}, {}) to the IC to OCS Status Map.", new object[] { status, ocs.Key });
                    m_ICToOCSStatusMap.Add(status, ocs);
                }
            }
        }
        #endregion
    }
}
#pragma warning restore 1690
