/*
 * Sends this session's directory and speed-dial requests to the server as tagged messages and
 * turns the replies into results. Most operations have three parts. A Begin method checks its
 * arguments and the session, writes a payload and starts BeginSendMessage. An End method finishes
 * the send, passes the reply reader to CheckLastError and only then reads reply fields. A
 * synchronous wrapper calls the two in turn. Send failures are stored with SetLastError, so
 * callers see a null IAsyncResult or false, while bad arguments still throw. Watches live in the
 * shared m_DirectoryWatch registry, which this code changes only after the server accepts a
 * change.
 */
using System;
using System.Resources;
using System.IO;
using PELMEDEX.ThinBridge;
// using PELMEDEX.ThinClient.ClientLib.AudioStreaming; (nothing of it is used)
using PELMEDEX.IceLib.Connection;
using PELMEDEX.IceLib;

namespace PELMEDEX.ThinClient.ClientLib
{
    public partial class Session : System.MarshalByRefObject, ISessionSite, IDisposable, IErrorState,
        IConnection, IProfile, IUserSettings, IVoicePrompts, IQueue, IInteractions, IDirectories, IGeneralEvents, ILicense, IVoiceMessage, IServerParameters
    {

        /// <summary>
        /// Start an Async Directory Fetch
        /// </summary>
        /// <param name="p_Params"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginGetDirectoryRows(GetRowsParameters p_Params, AsyncCallback p_Callback, object p_State)
        {
            // Every argument check here runs before the try block, so a bad GetRowsParameters
            // throws straight to the caller. Only failures raised inside the handler call are
            // caught, recorded with SetLastError and turned into a null return.
            using (TraceTopics.ClientLibSession.scope("BeginGetDirectoryRows"))
            {
                if (p_Params == null)
                {
                    throw new ArgumentNullException("p_Params");
                }

                if (p_Params.DirectoryName == null)
                {
                    throw new ArgumentNullException("p_Params.DirectoryName");
                }

                if (p_Params.DirectoryName.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_Params.DirectoryName");
                }

                // Start and NumRows may both be zero; only negative values are refused, and no
                // upper bound is checked here.
                if (p_Params.Start < 0)
                {
                    throw new ArgumentOutOfRangeException("p_Params.Start", "must be >= 0");
                }

                if (p_Params.NumRows < 0)
                {
                    throw new ArgumentOutOfRangeException("p_Params.NumRows", "must be >= 0");
                }

                // Fields is compared with zero, and zero is refused with the message that no
                // fields were selected, so a fetch must ask for at least one field.
                if (p_Params.Fields == 0)
                {
                    throw new ArgumentOutOfRangeException("p_Params.Fields", "no fields selected");
                }

                // Asking to watch without a Callback is refused here. A fetch with Watch false may
                // leave Callback null.
                if (p_Params.Watch && p_Params.Callback == null)
                {
                    throw new ArgumentNullException("p_Params.Callback");
                }


                // CheckSession runs outside the try, so whatever it raises reaches the caller
                // instead of being stored as the last error.
                _server.CheckSession();

                IAsyncResult result = null;
                try
                {
                    // A new DirectoryHandler is made for every call. It receives the parameters,
                    // the caller's callback and state, the IceLib session and the shared
                    // m_DirectoryWatch registry. It returns the IAsyncResult that
                    // EndGetDirectoryRows later passes to EndSendMessage.
                    DirectoryHandler handler = new DirectoryHandler();

                    result = handler.BeginGetDirectoryRows(p_Params, p_Callback, p_State, m_IceLibSession, m_DirectoryWatch);
                }
                catch (Exception x)
                {
                    // On failure result stays null. The caller must test for null and read the
                    // stored error, and must not pass that null to EndGetDirectoryRows.
                    SetLastError(x);
                }

                return result;
            }
        }

        /// <summary>
        /// Handles the deserialization of the DirectoryContact
        /// Used by both sync and async functions.
        /// </summary>
        /// <param name="p_Reader"></param>
        /// <returns></returns>
        internal static DirectoryContact[] ReadDirectoryContacts(NotifierReader p_Reader)
        {
            using (TraceTopics.ClientLibSession.scope("ReadDirectoryContacts"))
            {
                // The contact count comes straight from the stream and sizes the result array. A
                // count of zero gives an empty array, not null.
                uint count = p_Reader.ReadUInt32();

                DirectoryContact[] contacts = new DirectoryContact[count];

                for (uint i = 0; i < count; i++)
                {
                    // Each contact starts with its key, then its own field count, then that many
                    // id and value pairs. This is the same order WriteDirectoryContacts emits.
                    string key = p_Reader.ReadString();

                    uint fieldCount = p_Reader.ReadUInt32();

                    // Ids and values are kept as parallel arrays, so index f pairs fieldIds[f]
                    // with fields[f]. For example, after the key, the stream 2, 7, "Ann", 9, "555"
                    // gives ids {7, 9} and values {"Ann", "555"}.
                    long[] fieldIds = new long[fieldCount];
                    string[] fields = new string[fieldCount];

                    for (uint f = 0; f < fieldCount; f++)
                    {
                        fieldIds[f] = p_Reader.ReadInt64();
                        fields[f] = p_Reader.ReadString();
                    }

                    // Contacts are stored at the index they were read at, so the array keeps the
                    // stream order.
                    contacts[i] = new DirectoryContact(key, fieldIds, fields);

                }

                return contacts;
            }
        }

        /// <summary>
        /// Used by both sync and async functions.
        /// </summary>
        /// <param name="p_Writer"></param>
        /// <param name="p_Contacts"></param>
        private void WriteDirectoryContacts(NotifierWriter p_Writer, DirectoryContact[] p_Contacts)
        {
            using (TraceTopics.ClientLibSession.scope("WriteDirectoryContacts"))
            {
                // The layout is the contact count, then per contact its key, its field count and
                // each id followed by its value. A contact with key "k1" and fields 3 to "a" and 5
                // to "b" becomes "k1", 2, 3, "a", 5, "b". The only caller here,
                // BeginDirectoryUpdateContacts, rejects a null or empty array first.
                p_Writer.Write(p_Contacts.Length);

                for (int i = 0; i < p_Contacts.Length; i++)
                {
                    DirectoryContact contact = p_Contacts[i];

                    p_Writer.Write(contact.Key);

                    // The count written is the length of FieldIds(), and each value comes from
                    // FieldValue for that same id. So the number of pairs written always matches
                    // the count just before them.
                    long[] fields = contact.FieldIds();
                    p_Writer.Write(fields.Length);

                    foreach (long fieldIdentity in fields)
                    {
                        p_Writer.Write(fieldIdentity);
                        p_Writer.Write(contact.FieldValue(fieldIdentity));
                    }
                }
            }
        }

        /// <summary>
        /// Used by both sync and async functions.
        /// </summary>
        /// <param name="p_Writer"></param>
        /// <param name="p_Links"></param>
        private void WriteDirectoryContactLinks(NotifierWriter p_Writer, DirectoryContactLink[] p_Links)
        {
            using (TraceTopics.ClientLibSession.scope("WriteDirectoryContactLinks"))
            {
                // After the count, each link is written as exactly four items: Key, LinkIdentity,
                // LinkKey, LinkNumber. No per-link length or tag separates them, so changing this
                // order changes the wire format. BeginDirectoryUpdateLinkedContacts rejects null
                // or empty arrays before calling.
                p_Writer.Write(p_Links.Length);

                for (int i = 0; i < p_Links.Length; i++)
                {
                    DirectoryContactLink link = p_Links[i];

                    p_Writer.Write(link.Key);
                    p_Writer.Write(link.LinkIdentity);
                    p_Writer.Write(link.LinkKey);
                    p_Writer.Write(link.LinkNumber);
                }
            }
        }

        /// <summary>
        /// End of Async Directory Fetch.
        /// The App uses this method to find out if the 
        /// Async Directory Fetch was successful 
        /// </summary>
        /// <param name="p_DirectoryResult"></param>
        /// <param name="p_Contacts"></param>
        /// <param name="p_MoreRows"></param>
        /// <param name="p_Result"></param>
        /// <returns></returns>
        public bool EndGetDirectoryRows(out DirectoryResult p_DirectoryResult,
            out DirectoryContact[] p_Contacts, out bool p_MoreRows,
            IAsyncResult p_Result)
        {
            using (TraceTopics.ClientLibSession.scope("EndGetDirectoryRows"))
            {
                // The out values are preset to the failure case: ConnectionError, null contacts
                // and no more rows. Every path that returns false, including a caught exception,
                // leaves these values in place.
                p_DirectoryResult = DirectoryResult.ConnectionError; // Assume Failure
                p_Contacts = null;
                p_MoreRows = false;

                // As in the Begin method, anything CheckSession raises is outside the try and is
                // not turned into false.
                _server.CheckSession();

                bool ok = false;
                try
                {
                    // EndSendMessage returns the reply for the IAsyncResult started by the
                    // handler. The reply's fields are read only when CheckLastError accepts the
                    // reader; otherwise ok stays false and the preset values remain.
                    Message response = m_IceLibSession.EndSendMessage(p_Result);
                    if (CheckLastError(response.Payload.Reader))
                    {
                        NotifierReader reader = response.Payload.Reader;

                        // Reply fields are read in a fixed order. First comes a numeric code cast
                        // to DirectoryResult, then the contacts in ReadDirectoryContacts layout,
                        // then a boolean telling whether more rows remain beyond this batch.
                        p_DirectoryResult = (DirectoryResult)reader.ReadUInt32();
                        p_Contacts = ReadDirectoryContacts(reader);
                        p_MoreRows = response.Payload.Reader.ReadBoolean();

                        // ok becomes true only after all three fields are read. An exception
                        // partway through is caught below and still returns false, though outputs
                        // assigned before the exception keep their new values.
                        ok = true;
                    }
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return ok;
            }
        }

        /// <summary>
        /// Watch for changes in the Directory Synchronously
        /// </summary>
        /// <param name="p_DirectoryNames"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_On"></param>
        /// <returns></returns>
        public bool WatchDirectoryChanges(string[] p_DirectoryNames, IDirectoryCallback p_Callback, bool p_On)
        {
            using (TraceTopics.ClientLibSession.scope(
                "IDirectories.WatchDirectoryChanges dirs:{}, on:{}",
                string.Join(",", p_DirectoryNames), p_On))
            {
                // Null and empty name arrays and a null callback are refused before the session
                // check. The same callback is used as the key for both adding and removing
                // watches.
                if (p_DirectoryNames == null)
                {
                    throw new ArgumentNullException("p_DirectoryNames");
                }

                if (p_DirectoryNames.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_DirectoryNames");
                }

                if (p_Callback == null)
                {
                    throw new ArgumentNullException("p_Callback");
                }

                _server.CheckSession();

                bool result = false;

                // p_On chooses the path. True adds watches for names not yet registered for this
                // callback, and false removes names that are registered. Either path returns true
                // without a server request when no name needs changing.
                if (p_On)
                {
                    result = StartDirectoryWatches(p_DirectoryNames, p_Callback);
                }
                else
                {
                    result = StopDirectoryWatches(p_DirectoryNames, p_Callback);
                }

                return result;
            }
        }

        /// <summary>
        /// Start a watch for changes in the Directory Synchronously
        /// </summary>
        /// <param name="p_DirectoryNames"></param>
        /// <param name="p_Callback"></param>
        /// <returns></returns>
        private bool StartDirectoryWatches(string[] p_DirectoryNames, IDirectoryCallback p_Callback)
        {
            using (TraceTopics.ClientLibSession.scope(
                "IDirectories.StartDirectoryWatches dirs:{}",
                string.Join(",", p_DirectoryNames)))
            {
                if (p_DirectoryNames == null)
                {
                    throw new ArgumentNullException("p_DirectoryName");
                }

                if (p_DirectoryNames.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_DirectoryName");
                }

                if (p_Callback == null)
                {
                    throw new ArgumentNullException("p_Callback");
                }

                _server.CheckSession();

                bool ok = false;

                // Only the names returned by queryNotWatched for this callback are sent. For
                // example, if the caller asks for A and B and only B comes back, just B is sent
                // and later registered.
                string[] directoryNames = m_DirectoryWatch.queryNotWatched(p_DirectoryNames, p_Callback);

                // An empty list means there is nothing to send, so success is reported without
                // contacting the server.
                if (directoryNames.Length > 0)
                {
                    try
                    {

                        // Starting and stopping share the ClientWatchDirectories tag. The leading
                        // boolean, true here, tells them apart and is followed by the array of
                        // names.
                        Message request = m_IceLibSession.CreateMessage(Convert.ToInt64(NotificationTag.ClientWatchDirectories));

                        request.Payload.Writer.Write(true).Write(directoryNames);

                        // BeginSendMessage with no callback followed at once by EndSendMessage
                        // makes this a blocking round trip on the calling thread.
                        IAsyncResult result = m_IceLibSession.BeginSendMessage(request, null, null);
                        Message response = m_IceLibSession.EndSendMessage(result);

                        // Names are added to m_DirectoryWatch only after CheckLastError accepts
                        // the reply. A rejected or failed request therefore leaves the registry as
                        // it was and returns false.
                        if (CheckLastError(response.Payload.Reader))
                        {
                            foreach (string dir in directoryNames)
                            {
                                m_DirectoryWatch.add(dir, p_Callback);
                            }

                            ok = true;
                        }

                    }
                    catch (Exception x)
                    {
                        // Exceptions from building, sending or reading the message are stored
                        // rather than thrown, and ok stays false.
                        SetLastError(x);
                    }
                }
                else
                {
                    ok = true;
                }

                return ok;
            }
        }

        /// <summary>
        /// Stop a watch for changes in the Directory Synchronously
        /// </summary>
        /// <param name="p_DirectoryNames"></param>
        /// <param name="p_Callback"></param>
        /// <returns></returns>
        private bool StopDirectoryWatches(string[] p_DirectoryNames, IDirectoryCallback p_Callback)
        {
            using (TraceTopics.ClientLibSession.scope(
                "IDirectories.StopDirectoryWatches {}",
                string.Join(",", p_DirectoryNames)))
            {
                bool ok = false;

                // Removal is limited to the names queryWatched returns for this callback. Names it
                // leaves out are neither sent to the server nor removed locally.
                string[] directoryNames = m_DirectoryWatch.queryWatched(p_DirectoryNames, p_Callback);

                if (directoryNames.Length > 0)
                {

                    try
                    {

                        Message request = m_IceLibSession.CreateMessage(Convert.ToInt64(NotificationTag.ClientWatchDirectories));

                        // The false flag marks a stop request under the same tag used to start
                        // watches, followed by the names to drop.
                        request.Payload.Writer.Write(false).Write(directoryNames);

                        IAsyncResult iaResult = m_IceLibSession.BeginSendMessage(request, null, null);
                        Message response = m_IceLibSession.EndSendMessage(iaResult);

                        // Names leave m_DirectoryWatch only after the server's reply passes
                        // CheckLastError. A failed stop keeps them registered and returns false.
                        if (CheckLastError(response.Payload.Reader))
                        {
                            foreach (string dir in directoryNames)
                            {
                                m_DirectoryWatch.remove(dir, p_Callback);
                            }

                            ok = true;
                        }

                    }
                    catch (Exception x)
                    {
                        SetLastError(x);
                    }
                }
                else
                {
                    ok = true;
                }

                return ok;
            }
        }

        /// <summary>
        /// Synchronous Version
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_Start"></param>
        /// <param name="p_Keys"></param>
        /// <param name="p_KeysRemoved"></param>
        /// <param name="p_ContactsAdded"></param>
        /// <param name="p_Matches"></param>
        /// <returns></returns>
        public bool DirectoryCompareKeys(string p_DirectoryName, int p_Start, string[] p_Keys, out string[] p_KeysRemoved, out DirectoryContact[] p_ContactsAdded, out int p_Matches)
        {
            using (TraceTopics.ClientLibSession.scope("DirectoryCompareKeys"))
            {
                // The outputs start empty, with null arrays and zero matches, and stay that way
                // when Begin returns null or End fails.
                p_KeysRemoved = null;
                p_ContactsAdded = null;
                p_Matches = 0;

                bool ok = false;
                // A null IAsyncResult means Begin already stored an error, so End is skipped and
                // false is returned. Argument errors from Begin still throw through this method.
                IAsyncResult result = BeginDirectoryCompareKeys(p_DirectoryName, p_Start, p_Keys, null, null);
                if (result != null)
                {
                    ok = EndDirectoryCompareKeys(out p_KeysRemoved, out p_ContactsAdded, out p_Matches, result);
                }

                return ok;
            }
        }

        /// <summary>
        /// Asynchronous Version
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <param name="p_Start"></param>
        /// <param name="p_Keys"></param>
        /// <param name="p_Callback"></param>
        /// <param name="p_State"></param>
        /// <returns></returns>
        public IAsyncResult BeginDirectoryCompareKeys(string p_DirectoryName, int p_Start, string[] p_Keys, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginDirectoryCompareKeys"))
            {
                if (p_DirectoryName == null)
                {
                    throw new ArgumentNullException("p_DirectoryName");
                }

                if (p_DirectoryName.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_DirectoryName");
                }

                if (p_Keys == null)
                {
                    throw new ArgumentNullException("p_Keys");
                }

                if (p_Keys.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_Keys");
                }

                _server.CheckSession();

                IAsyncResult result = null;
                try
                {
                    // The payload is the directory name, the start index and the key array, in
                    // that order. p_Start is sent as given, with no range check here.
                    Message request = m_IceLibSession.CreateMessage(Convert.ToInt64(NotificationTag.ClientDirectoryCompare));

                    request.Payload.Writer.Write(p_DirectoryName).Write(p_Start).Write(p_Keys);

                    // The caller's callback and state go straight to BeginSendMessage, and the
                    // returned IAsyncResult must be passed to EndDirectoryCompareKeys.
                    result = m_IceLibSession.BeginSendMessage(request, p_Callback, p_State);
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return result;
            }
        }

        public bool EndDirectoryCompareKeys(out string[] p_KeysRemoved, out DirectoryContact[] p_ContactsAdded, out int p_Matches, IAsyncResult p_Result)
        {
            using (TraceTopics.ClientLibSession.scope("EndDirectoryCompareKeys"))
            {
                // A null result, such as the one a failed Begin call returns, throws here rather
                // than returning false.
                if (p_Result == null)
                {
                    throw new ArgumentNullException("p_Result");
                }

                p_KeysRemoved = null;
                p_ContactsAdded = null;
                p_Matches = 0;

                bool ok = false;
                try
                {
                    Message response = m_IceLibSession.EndSendMessage(p_Result);
                    if (CheckLastError(response.Payload.Reader))
                    {
                        NotifierReader reader = response.Payload.Reader;

                        // The reply is read in order: removed keys as a string array, added
                        // contacts in ReadDirectoryContacts layout, then the match count as an
                        // int.
                        p_KeysRemoved = reader.ReadStrings();
                        p_ContactsAdded = ReadDirectoryContacts(reader);
                        p_Matches = reader.ReadInt32();

                        ok = true;
                    }
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return ok;
            }
        }

        /// <summary>
        /// Synchronous Version
        /// </summary>
        /// <param name="p_DirectoryName"></param>
        /// <returns></returns>
        public bool DirectoryRefreshContacts(string p_DirectoryName)
        {
            using (TraceTopics.ClientLibSession.scope("DirectoryRefreshContacts"))
            {
                if (p_DirectoryName == null)
                {
                    throw new ArgumentNullException("p_DirectoryName");
                }

                if (p_DirectoryName.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_DirectoryName");
                }

                bool ok = false;
                try
                {
                    // This operation has only a synchronous form. It sends the directory name
                    // under ClientDirectoryRefresh, blocks on the reply and reports only whether
                    // CheckLastError accepted it. Argument errors throw, and send failures are
                    // stored and return false.
                    Message request = m_IceLibSession.CreateMessage(Convert.ToInt64(NotificationTag.ClientDirectoryRefresh));

                    request.Payload.Writer.Write(p_DirectoryName);

                    IAsyncResult iaResult = m_IceLibSession.BeginSendMessage(request, null, null);
                    Message response = m_IceLibSession.EndSendMessage(iaResult);

                    if (CheckLastError(response.Payload.Reader))
                    {
                        ok = true;
                    }
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return ok;
            }
        }

        #region simple speed dials

        public bool DirectoryUpdateContacts(string p_DirectoryName, DirectoryContact[] p_Contacts)
        {
            using (TraceTopics.ClientLibSession.scope("DirectoryUpdateContacts"))
            {
                bool ok = false;

                // Bad arguments throw from the Begin call. A send failure comes back as a null
                // result, which skips End and returns false.
                IAsyncResult result = BeginDirectoryUpdateContacts(p_DirectoryName, p_Contacts, null, null);
                if (result != null)
                {
                    ok = EndDirectoryUpdateContacts(result);
                }

                return ok;
            }
        }

        public IAsyncResult BeginDirectoryUpdateContacts(string p_DirectoryName, DirectoryContact[] p_Contacts, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginDirectoryUpdateContacts"))
            {
                if (p_DirectoryName == null)
                {
                    throw new ArgumentNullException("p_DirectoryName");
                }

                if (p_DirectoryName.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_DirectoryName");
                }

                if (p_Contacts == null)
                {
                    throw new ArgumentNullException("p_Contacts");
                }

                if (p_Contacts.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_Contacts");
                }

                _server.CheckSession();

                IAsyncResult result = null;
                try
                {
                    Message request = m_IceLibSession.CreateMessage(Convert.ToInt64(NotificationTag.ClientDirectoryUpdate));

                    // The payload is the directory name followed by the contacts in the
                    // WriteDirectoryContacts layout.
                    request.Payload.Writer.Write(p_DirectoryName);

                    WriteDirectoryContacts(request.Payload.Writer, p_Contacts);

                    // If WriteDirectoryContacts throws partway, the message is never sent, the
                    // error is stored and null is returned.
                    result = m_IceLibSession.BeginSendMessage(request, p_Callback, p_State);
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return result;
            }
        }

        public bool EndDirectoryUpdateContacts(IAsyncResult p_Result)
        {
            using (TraceTopics.ClientLibSession.scope("EndDirectoryUpdateContacts"))
            {
                if (p_Result == null)
                {
                    throw new ArgumentNullException("p_Result");
                }

                bool ok = false;
                try
                {
                    // Success depends only on CheckLastError accepting the reply; no other reply
                    // field is read.
                    Message response = m_IceLibSession.EndSendMessage(p_Result);
                    if (CheckLastError(response.Payload.Reader))
                    {
                        ok = true;
                    }
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return ok;
            }
        }

        public bool DirectoryUpdateLinkedContacts(string p_DirectoryName, DirectoryContactLink[] p_Links)
        {
            using (TraceTopics.ClientLibSession.scope("DirectoryUpdateLinkedContacts"))
            {
                bool ok = false;

                // This wrapper works like DirectoryUpdateContacts but sends link records instead
                // of contacts. A null result from Begin means the error is already stored.
                IAsyncResult result = BeginDirectoryUpdateLinkedContacts(p_DirectoryName, p_Links, null, null);
                if (result != null)
                {
                    ok = EndDirectoryUpdateLinkedContacts(result);
                }

                return ok;
            }
        }

        public IAsyncResult BeginDirectoryUpdateLinkedContacts(string p_DirectoryName, DirectoryContactLink[] p_Links, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginDirectoryUpdateLinkedContacts"))
            {
                if (p_DirectoryName == null)
                {
                    throw new ArgumentNullException("p_DirectoryName");
                }

                if (p_DirectoryName.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_DirectoryName");
                }

                if (p_Links == null)
                {
                    throw new ArgumentNullException("p_Links");
                }

                if (p_Links.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_Links");
                }

                _server.CheckSession();

                IAsyncResult result = null;
                try
                {
                    // The payload is the directory name followed by the links in the
                    // WriteDirectoryContactLinks layout: a count, then four items per link.
                    Message request = m_IceLibSession.CreateMessage(Convert.ToInt64(NotificationTag.ClientDirectoryUpdateLinked));

                    request.Payload.Writer.Write(p_DirectoryName);

                    WriteDirectoryContactLinks(request.Payload.Writer, p_Links);

                    result = m_IceLibSession.BeginSendMessage(request, p_Callback, p_State);
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return result;
            }
        }

        public bool EndDirectoryUpdateLinkedContacts(IAsyncResult p_Result)
        {
            using (TraceTopics.ClientLibSession.scope("EndDirectoryUpdateLinkedContacts"))
            {
                if (p_Result == null)
                {
                    throw new ArgumentNullException("p_Result");
                }

                bool ok = false;
                try
                {
                    // As with the other update operations, the reply carries nothing beyond the
                    // error check, so true only means CheckLastError accepted it.
                    Message response = m_IceLibSession.EndSendMessage(p_Result);
                    if (CheckLastError(response.Payload.Reader))
                    {
                        ok = true;
                    }
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return ok;
            }
        }

        public bool DirectoryDeleteContacts(string p_DirectoryName, string[] p_Keys)
        {
            using (TraceTopics.ClientLibSession.scope("DirectoryDeleteContacts"))
            {
                bool ok = false;

                // Validation errors from Begin throw through this wrapper, while send failures
                // return false with the error stored.
                IAsyncResult result = BeginDirectoryDeleteContacts(p_DirectoryName, p_Keys, null, null);
                if (result != null)
                {
                    ok = EndDirectoryDeleteContacts(result);
                }

                return ok;
            }
        }

        public IAsyncResult BeginDirectoryDeleteContacts(string p_DirectoryName, string[] p_Keys, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginDirectoryDeleteContacts"))
            {
                if (p_DirectoryName == null)
                {
                    throw new ArgumentNullException("p_DirectoryName");
                }

                if (p_DirectoryName.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_DirectoryName");
                }

                if (p_Keys == null)
                {
                    throw new ArgumentNullException("p_Keys");
                }

                if (p_Keys.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_Keys");
                }

                _server.CheckSession();

                IAsyncResult result = null;
                try
                {
                    Message request = m_IceLibSession.CreateMessage(Convert.ToInt64(NotificationTag.ClientDirectoryDelete));

                    // The payload is the directory name followed by the key array. The array has
                    // already been checked to hold at least one key.
                    request.Payload.Writer.Write(p_DirectoryName).Write(p_Keys);

                    result = m_IceLibSession.BeginSendMessage(request, p_Callback, p_State);
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return result;
            }
        }

        public bool EndDirectoryDeleteContacts(IAsyncResult p_Result)
        {
            using (TraceTopics.ClientLibSession.scope("EndDirectoryDeleteContacts"))
            {
                if (p_Result == null)
                {
                    throw new ArgumentNullException("p_Result");
                }

                bool ok = false;
                try
                {
                    // Whether the delete succeeded is decided only by CheckLastError on the reply.
                    Message response = m_IceLibSession.EndSendMessage(p_Result);
                    if (CheckLastError(response.Payload.Reader))
                    {
                        ok = true;
                    }
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return ok;
            }
        }

        public bool DirectoryCreateSpeedDial(string p_SpeedDialName, int p_AccessMask, out string p_NewSpeedDialIdentity)
        {
            using (TraceTopics.ClientLibSession.scope("DirectoryCreateSpeedDial"))
            {
                // The identity starts as an empty string, and callers see that value whenever
                // creation fails or Begin returns null.
                p_NewSpeedDialIdentity = string.Empty;

                bool ok = false;
                IAsyncResult result = BeginDirectoryCreateSpeedDial(p_SpeedDialName, p_AccessMask, null, null);
                if (result != null)
                {
                    ok = EndDirectoryCreateSpeedDial(out p_NewSpeedDialIdentity, result);
                }

                return ok;
            }
        }

        public IAsyncResult BeginDirectoryCreateSpeedDial(string p_SpeedDialName, int p_AccessMask, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginDirectoryCreateSpeedDial"))
            {
                // Only the speed-dial name is checked. The access mask is not validated here and
                // is sent as given.
                if (p_SpeedDialName == null)
                {
                    throw new ArgumentNullException("p_SpeedDialName");
                }

                if (p_SpeedDialName.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_SpeedDialName");
                }

                _server.CheckSession();

                IAsyncResult result = null;
                try
                {
                    Message request = m_IceLibSession.CreateMessage(Convert.ToInt64(NotificationTag.ClientDirectoryCreateSpeedDial));

					// The name is written before the access mask, and the reply is read in
					// EndDirectoryCreateSpeedDial.
					request.Payload.Writer.Write(p_SpeedDialName);
					request.Payload.Writer.Write(p_AccessMask);

                    result = m_IceLibSession.BeginSendMessage(request, p_Callback, p_State);
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return result;
            }
        }

        public bool EndDirectoryCreateSpeedDial(out string p_NewSpeedDialIdentity, IAsyncResult p_Result)
        {
            using (TraceTopics.ClientLibSession.scope("EndDirectoryCreateSpeedDial"))
            {
                if (p_Result == null)
                {
                    throw new ArgumentNullException("p_Result");
                }

                // The identity is reset before the try, so a rejected reply or a caught exception
                // leaves it empty while false is returned.
                p_NewSpeedDialIdentity = string.Empty;

                bool ok = false;
                try
                {
                    Message response = m_IceLibSession.EndSendMessage(p_Result);
                    if (CheckLastError(response.Payload.Reader))
                    {
                        NotifierReader reader = response.Payload.Reader;

						// The reply's only field is the new speed dial's identity string, read
						// after CheckLastError has accepted the reader.
						p_NewSpeedDialIdentity = reader.ReadString();

                        ok = true;
                    }
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return ok;
            }
        }

        public bool DirectoryRenameSpeedDial(string p_DirectoryName, string p_NewName)
        {
            using (TraceTopics.ClientLibSession.scope("DirectoryRenameSpeedDial"))
            {
                bool ok = false;

                // A null result from Begin means the error is already stored, so End is skipped
                // and false is returned.
                IAsyncResult result = BeginDirectoryRenameSpeedDial(p_DirectoryName, p_NewName, null, null);
                if (result != null)
                {
                    ok = EndDirectoryRenameSpeedDial(result);
                }

                return ok;
            }
        }

        public IAsyncResult BeginDirectoryRenameSpeedDial(string p_DirectoryName, string p_NewName, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginDirectoryRenameSpeedDial"))
            {
                if (p_DirectoryName == null)
                {
                    throw new ArgumentNullException("p_DirectoryName");
                }

                if (p_DirectoryName.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_DirectoryName");
                }

                if (p_NewName == null)
                {
                    throw new ArgumentNullException("p_NewName");
                }

                if (p_NewName.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_NewName");
                }

                _server.CheckSession();

                IAsyncResult result = null;
                try
                {
                    Message request = m_IceLibSession.CreateMessage(Convert.ToInt64(NotificationTag.ClientDirectoryRenameSpeedDial));

                    // The current name is written first and the new name second; both were checked
                    // to be non-null and non-empty.
                    request.Payload.Writer.Write(p_DirectoryName);
                    request.Payload.Writer.Write(p_NewName);

                    result = m_IceLibSession.BeginSendMessage(request, p_Callback, p_State);
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return result;
            }
        }

        public bool EndDirectoryRenameSpeedDial(IAsyncResult p_Result)
        {
            using (TraceTopics.ClientLibSession.scope("EndDirectoryRenameSpeedDial"))
            {
                if (p_Result == null)
                {
                    throw new ArgumentNullException("p_Result");
                }

                bool ok = false;
                try
                {
                    // Success depends only on CheckLastError accepting the reply, since no other
                    // reply field is read.
                    Message response = m_IceLibSession.EndSendMessage(p_Result);
                    if (CheckLastError(response.Payload.Reader))
                    {
                        ok = true;
                    }
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return ok;
            }
        }

        public bool DirectoryDeleteSpeedDial(string p_SpeedDialName)
        {
            using (TraceTopics.ClientLibSession.scope("DirectoryDeleteSpeedDial"))
            {
                bool ok = false;

                // The Begin half throws on a null or empty name. Send failures come back as a null
                // result, which skips the End call.
                IAsyncResult result = BeginDirectoryDeleteSpeedDial(p_SpeedDialName, null, null);
                if (result != null)
                {
                    ok = EndDirectoryDeleteSpeedDial(result);
                }

                return ok;
            }
        }

        public IAsyncResult BeginDirectoryDeleteSpeedDial(string p_SpeedDialName, AsyncCallback p_Callback, object p_State)
        {
            using (TraceTopics.ClientLibSession.scope("BeginDirectoryDeleteSpeedDial"))
            {
                if (p_SpeedDialName == null)
                {
                    throw new ArgumentNullException("p_SpeedDialName");
                }

                if (p_SpeedDialName.Length == 0)
                {
                    throw new ArgumentException("Empty", "p_SpeedDialName");
                }

                _server.CheckSession();

                IAsyncResult result = null;
                try
                {
                    Message request = m_IceLibSession.CreateMessage(Convert.ToInt64(NotificationTag.ClientDirectoryDeleteSpeedDial));

                    // The payload is just the speed-dial name under the
                    // ClientDirectoryDeleteSpeedDial tag, and the caller's callback and state go
                    // straight to BeginSendMessage.
                    request.Payload.Writer.Write(p_SpeedDialName);

                    result = m_IceLibSession.BeginSendMessage(request, p_Callback, p_State);
                }
                catch (Exception x)
                {
                    SetLastError(x);
                }

                return result;
            }
        }

        #endregion
    }
}
