/*
 * Stores one EventSubscription as a .sub file in a per-event folder under the user's local
 * application data, and deletes that file when the object is disposed or finalized. The
 * constructor opens the file with CreateNew and writes the whole record in a single call. It then
 * keeps the handle open, with read sharing, for the object's lifetime. The static helpers define
 * the layout shared with SubscriptionMonitor: a base folder, one folder per event GUID, and file
 * names made from the subscription GUID plus an @session suffix in sessions above zero. A matching
 * filter and a parser go with that naming.
 */
using System;
using System.IO;

namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Creates, Monitors, and Deletes Subscription Files
    /// </summary>
    public class EventSubscriber : IDisposable
    {
        // monitor
        private static		string			s_WinSta			= WTSHelper.GetWindowStationName();
        /// <summary>
        /// Read once at type load. It is -1 when the query fails, and both 0 and -1 select the
        /// unsuffixed file names below.
        /// </summary>
        private static		int				s_WTSSessionID		= WTSHelper.GetSessionID();
        private static		string			s_FileExt			= "sub";
        /// <summary>
        /// Held open while the subscription is active; the shared read access lets monitors load
        /// the file in the meantime.
        /// </summary>
        private FileStream	m_FileSub		= null;
        private string		m_SubscriptionFile	= null;

        
        #region Constructor / Destructor
        /// <summary>
        /// Create a file to contain the subscription information.
        /// </summary>
        /// <param name="p_Sub"></param>
        public EventSubscriber(EventSubscription p_Sub)
        {
            using (ScopeTrace t_Scope = TraceTopics.RemotingEvents.scope("EventSubscriber..ctor"))
            {
                if (m_SubscriptionFile != null)
                {
                    throw new InvalidOperationException("Subscription already activated");
                }
                if (p_Sub == null || p_Sub.IsEmpty)
                {
                    throw new ArgumentException("Empty EventSubscription");
                }

                TraceTopics.RemotingEvents.status("EventSubscriber..ctor: WTSSessionID={}, WTSWindowStationName={}, [Subscription: Name={}, ID={}, EventID={}]", s_WTSSessionID, s_WinSta, p_Sub.SubscriptionName, p_Sub.SubscriptionID, p_Sub.EventID);

                // store the subscription information
                string	s_SubPath			= GetSubscriptionPath(p_Sub.EventID);
                string	s_SubFilename		= GetSubscriptionFileName(p_Sub.SubscriptionID);
                m_SubscriptionFile	= Path.Combine(s_SubPath, s_SubFilename);
                // CreateNew throws IOException if a file of this name already exists, so the same
                // subscription cannot be activated twice at once.
                m_FileSub = new FileStream(m_SubscriptionFile, FileMode.CreateNew, FileAccess.Write, FileShare.Read);

                // serialize the subscription information to an in-memory stream and transfer it in one request;
                // passing the StreamWriter results in a message for each time StreamWriter.Write or WriteLine is called
                using(MemoryStream t_SubRecord = new MemoryStream())
                using(StreamWriter t_Writer = new StreamWriter(t_SubRecord))
                {
                    p_Sub.Store(t_Writer);
                    t_Writer.Flush();

                    // GetBuffer returns the whole backing array, which can be longer than the data
                    // written, so only Length bytes are copied to the file.
                    byte[]	s_MemBuff = t_SubRecord.GetBuffer();
                    m_FileSub.Write(s_MemBuff, 0, (int)t_SubRecord.Length);
                    m_FileSub.Flush();
                }
            }
        }
        ~EventSubscriber()
        {
            Dispose(false);
        }

        #endregion
        
        #region IDispose Related Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The stream is closed only on explicit disposal, because during finalization it may
        /// already have been finalized. The file deletion runs on both paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_FileSub != null)
                {
                    m_FileSub.Close();
                }
            }
            if (m_SubscriptionFile != null)
            {
                try
                {
                    File.Delete(m_SubscriptionFile);
                }
                catch (IOException)
                {
                    // the stream may still hold the file open during finalization
                    if (disposing)
                    {
                        throw;
                    }
                }
                // Reached after a successful delete or a swallowed finalizer failure. A rethrown
                // IOException leaves the path set, so a later Dispose tries the delete again.
                m_SubscriptionFile = null;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Subscribers and monitors both call this, so the shared folder exists whichever side runs
        /// first.
        /// </summary>
        public static string	GetBasePath()
        {
            string	s_UserPath	= Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string	s_Dir		= Path.Combine("Sample Vendor", "RemotingEvents");
            string	s_BasePath	= Path.Combine(s_UserPath, s_Dir);
            if (Directory.Exists(s_BasePath) == false)
            {
                TraceTopics.RemotingEvents.status("BasePath doesn't exist.  Creating {}", s_BasePath);
                Directory.CreateDirectory(s_BasePath);
            }
            return s_BasePath;
        }
        public static string	GetSubscriptionPath(Guid EventID)
        {
            string	s_BasePath		= GetBasePath();
            string	s_EventPath		= Path.Combine(s_BasePath, EventID.ToString());
            if (Directory.Exists(s_EventPath) == false)
            {
                TraceTopics.RemotingEvents.status("SubscriptionPath doesn't exist.  Creating {}", s_EventPath);
                Directory.CreateDirectory(s_EventPath);
            }
            return s_EventPath;
        }
        /// <summary>
        /// Allow subscriptions from multiple WinStations
        /// </summary>
        /// <param name="SubscriptionID"></param>
        /// <returns></returns>
        public static string	GetSubscriptionFileName(Guid SubscriptionID)
        {
            if(s_WTSSessionID > 0)
            {
                return string.Format("{0}@{1}.{2}", SubscriptionID, s_WTSSessionID, s_FileExt);
            }

            return string.Format("{0}.{1}", SubscriptionID, s_FileExt);
        }
        public static string	GetSubscriptionFilter()
        {
            if (s_WTSSessionID > 0)
            {
                return string.Format("*@{0}.{1}", s_WTSSessionID, s_FileExt);
            }

            return string.Format("*.{0}", s_FileExt);
        }
        public static void		ParseFileName(string FileName, out Guid EventID, out Guid SubscriptionID)
        {
            string	s_EventDir = Path.GetDirectoryName(FileName);
            EventID = new Guid(Path.GetFileName(s_EventDir));
            string	s_SubID = Path.GetFileNameWithoutExtension(FileName);
            SubscriptionID = new Guid(s_SubID.Split('\\', '@')[0]);
        }

        #endregion

    }
}
