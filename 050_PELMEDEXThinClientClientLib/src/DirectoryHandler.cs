/*
 * Starts an asynchronous request for a block of directory rows over a session. When the request's
 * callback already holds contacts for the same directory, range and fields, an MD5 digest over a
 * text form of those contacts is sent with the request; otherwise an empty string goes in its
 * place. After sending, a watched request is registered with the DirectoryWatch under the
 * directory name.
 */
using System;
using System.Text;
using System.Data;
using PELMEDEX.ThinBridge;
using PELMEDEX.ThinBridge.Crypto;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.ThinClient.ClientLib
{
    /// <summary>
    /// Handles the ICE lib messages for Directorys
    /// </summary>
    internal class DirectoryHandler
    {
        /// <summary>
        /// The text is the key first, then one "/f:" entry per field in FieldIds order, giving the
        /// field's most significant bit position and its value. It is encoded as UTF-16, so the
        /// digest depends on this exact text, order included.
        /// </summary>
        private byte[] GetContactHashString(DirectoryContact p_Contact)
        {
            StringBuilder s = new StringBuilder();
            s.Append("key:");
            s.Append(p_Contact.Key);
            foreach (long longUserId in p_Contact.FieldIds())
            {
                s.AppendFormat("/f:{0}={1}", PELMEDEX.ThinClient.BitHelper.GetMSB(longUserId), p_Contact.FieldValue(longUserId));
            }

            string contactString = s.ToString();
            return Encoding.Unicode.GetBytes(contactString);
        }
        public IAsyncResult BeginGetDirectoryRows(GetRowsParameters p_Params, AsyncCallback p_Callback, object p_State, IceLib.Connection.Session p_IceLibSession, DirectoryWatch watch)
        {
            using (TraceTopics.ClientLibDirectory.scope("DirectoryHandler::BeginGetDirectoryRows"))
            {
                string hashValue = string.Empty;
                DirectoryContact[] expectedContacts = null;

                // GetContacts is called only when a callback exists, and expectedContacts is used
                // only when it returns true.
                if ((p_Params.Callback != null) && (p_Params.Callback.GetContacts(p_Params.DirectoryName,
                    p_Params.Start, p_Params.NumRows, p_Params.Fields, out expectedContacts)))
                {
                    MD5Hash hash = new MD5Hash();
                    int numContacts = 0;
                    TraceTopics.ClientLibDirectory.note("Calculating Expected Hash");
                    foreach (DirectoryContact contact in expectedContacts)
                    {
                        byte[] contactBytes = GetContactHashString(contact);
                        if (TraceTopics.ClientLibDirectory.should_trace(I3Trace.TraceLevel_VerboseNote))
                        {
                            string s = Encoding.Unicode.GetString(contactBytes);
                            TraceTopics.ClientLibDirectory.verbose("{}:{}", numContacts, s);
                        }
                        // A single digest covers all contacts in sequence, so reordering the
                        // contacts changes the hash.
                        hash.Update(contactBytes, contactBytes.Length);
                        ++numContacts;
                    }
                    byte[] hashBytes = hash.Final();
                    hashValue = BitHelper.ToString(hashBytes);
                    TraceTopics.ClientLibDirectory.note("ExpectedHash={}", hashValue);
                   
                }

                Message m = p_IceLibSession.CreateMessage(Convert.ToInt64(111));

                // The fields are written in this fixed order: a leading false, then the request
                // fields and hash, then two empty strings, then the watch flag.
                m.Payload.Writer.Write(false).Write(p_Params.DirectoryName).Write
                    (p_Params.Start).Write(p_Params.NumRows).Write(p_Params.Fields).Write(hashValue).Write
                    ("").Write("").Write(p_Params.Watch);

                IAsyncResult iar = p_IceLibSession.BeginSendMessage(m, p_Callback, p_State);
                if (p_Params.Watch)
                {
                    // The watch is registered only when the request asks for it, and only after
                    // BeginSendMessage has returned.
                    watch.add(p_Params.DirectoryName,p_Params.Callback);
                   
                }
                return iar;
            }
        }
    }
}
