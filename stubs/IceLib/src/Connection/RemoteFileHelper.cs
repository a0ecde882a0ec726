// Stand-in for the vendor client SDK (PELMEDEX.IceLib): moves files between the client and the stand-in server's file store,
// the folder ServerFiles beside the server's data file (a remote name is a path relative to it).
using System;
using System.Collections.Generic;
using System.IO;
using PELMEDEX.IceLib.Server;

namespace PELMEDEX.IceLib.Connection
{
    public class RemoteFileHelper
    {
        private const int ChunkSize = 16384;
        private readonly Session m_Session;
        private readonly HashSet<string> m_Cancelled = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public RemoteFileHelper(Session session) { m_Session = session; }

        public event EventHandler<TransferProgressChangedEventArgs> UploadProgressChanged;

        /// <summary>Where the stand-in server keeps a file.</summary>
        public static string ServerPath(string remoteFileName)
        {
            return Path.Combine(Path.Combine(Path.GetDirectoryName(StandInServer.Instance.DataFile), "ServerFiles"), remoteFileName.Replace('\\', '/'));
        }

        /// <summary>A new unique name in the folder of the file type.</summary>
        public static string NewRemoteFileName(ServerFileType type)
        {
            return type + "/" + Guid.NewGuid().ToString("N") + ".wav";
        }

        /// <returns>false when the upload was cancelled with <see cref="CancelUpload"/>.</returns>
        public bool UploadFile(string localFileName, string remoteFileName, bool overwrite)
        {
            m_Session.CheckSession();
            string target = ServerPath(remoteFileName);
            if (!overwrite && File.Exists(target)) throw new IceLibException("The server file '" + remoteFileName + "' exists.");
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            lock (m_Cancelled) m_Cancelled.Remove(remoteFileName);
            using (FileStream from = File.OpenRead(localFileName))
            using (FileStream to = File.Create(target))
            {
                byte[] buffer = new byte[ChunkSize];
                for (int n; (n = from.Read(buffer, 0, buffer.Length)) > 0; )
                {
                    lock (m_Cancelled)
                        if (m_Cancelled.Remove(remoteFileName)) { to.Close(); File.Delete(target); return false; }
                    to.Write(buffer, 0, n);
                    EventHandler<TransferProgressChangedEventArgs> h = UploadProgressChanged;
                    if (h != null) h(this, new TransferProgressChangedEventArgs(from.Position, from.Length, remoteFileName));
                }
            }
            return true;
        }

        /// <summary>Uploads, replacing a server file of that name.</summary>
        public bool UploadFile(string localFileName, string remoteFileName) { return UploadFile(localFileName, remoteFileName, true); }

        /// <summary>Stops an upload to that name that is running now.</summary>
        public void CancelUpload(string remoteFileName)
        {
            lock (m_Cancelled) m_Cancelled.Add(remoteFileName);
        }
    }
}
