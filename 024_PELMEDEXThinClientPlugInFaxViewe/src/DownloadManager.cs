/*
 * Downloads fax attachments to a per-user local folder on one background thread, and remembers
 * which local file holds each message attachment. Callers Enqueue containers. The worker dequeues
 * each one, skips those in the cancel list, saves it through the message's SaveAsFile, records the
 * file name in a map keyed by message and attachment ids, and raises the download events. The map,
 * queue, cancel list and current item are shared between caller threads and the worker, each under
 * its own lock. Queued items are processed only after Startup. The constructor loads the saved
 * map, and SaveState writes it back or, when the map is empty, clears the folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.ThinClient.PlugIn.FaxViewer
{
    //
    // SINGLETON
    //
    public class DownloadManager
    {
        private static string _LocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        private static string _SubDir = Path.Combine(@"Example Vendor", @"FaxViewerPlugin");
        /// <summary>
        /// Folder that holds the mapping file and every downloaded fax. Map values are file names
        /// relative to it.
        /// </summary>
        public static string LocalBasePath = Path.Combine(_LocalAppData, _SubDir);

        /// <summary>
        /// Declared after the path fields, and static initializers run in textual order, so
        /// LocalBasePath is already set when the constructor uses it.
        /// </summary>
        private static readonly DownloadManager _instance = new DownloadManager();
        public static DownloadManager Instance { get { return _instance; } }

        private readonly object _syncRoot = new object();
        /// <summary>
        /// Maps keys from CreateFileMapKey to local file names. LoadState replaces it wholesale,
        /// and access is guarded by its SyncRoot.
        /// </summary>
        private SerializableNameValueCollection _fileMap = new SerializableNameValueCollection();
        /// <summary>
        /// Containers the worker must skip when it dequeues them. An entry stays here until that
        /// container is dequeued.
        /// </summary>
        private readonly ArrayList _cancelList = new ArrayList();
        /// <summary>
        /// Pending containers, guarded by the queue's SyncRoot and drained in order by the worker.
        /// </summary>
        private readonly Queue _downloadQueue = new Queue();

        /// <summary>
        /// Wakes the worker. Enqueue, Startup and Shutdown set it, and each worker pass resets it
        /// at the top.
        /// </summary>
        private readonly ManualResetEvent _mre = new ManualResetEvent(false);
        private Thread _thread;
        private readonly Random _rand;
        /// <summary>
        /// The item the worker is saving right now, guarded by _syncRoot. IsEnqueued and
        /// CancelDownload read it, so the in-flight item counts as queued and can be stopped.
        /// </summary>
        private FaxAttachmentContainer _downloadingContainer = null;

        private const string FILE_MAP_STORAGE_FILE = @"mapping.xml";

        private DownloadManager()
        {
            using (ScopeTrace t = TraceTopics.FaxViewer.scope("DownloadManager.ctor"))
            {
                try
                {
                    // ensure base directory exists
                    try
                    {
                        // A failure here is only logged, so the singleton is still built.
                        // SaveState tries to create the folder again.
                        if (Directory.Exists(LocalBasePath) == false)
                        {
                            Directory.CreateDirectory(LocalBasePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.FaxViewer.exception(ex, "Error creating local store directory, continuing: {}", LocalBasePath);
                    }

                    DateTime dt = DateTime.UtcNow;
                    // The seed is the sum of the time parts, so it ranges from 0 to 1140. For
                    // example, at 12:30:45.500 it is 500+45+30+12 = 587.
                    _rand = new Random(dt.Millisecond + dt.Second + dt.Minute + dt.Hour);

                    // load persisted "local cache name" state
                    LoadState();
                }
                catch (Exception ex)
                {
                    TraceTopics.FaxViewer.exception(ex);
                    // The rethrow happens inside the static field initializer, so it surfaces as a
                    // TypeInitializationException on any use of the class.
                    throw;
                }
            }
        }

        public void Startup()
        {
            try
            {
                // Cleared before the thread starts, so a restart after Shutdown runs the loop
                // again.
                _abortThread = false;
                // There is only one worker thread. A second Startup only signals the existing
                // thread.
                if (_thread == null)
                {
                    _thread = new Thread(new ThreadStart(this.ProcessDownloads));
                    // Copies the configured cultures onto the worker, so code that runs there,
                    // including event handlers, formats with them.
                    _thread.CurrentCulture = ConnManager.DocSettings.Culture;
                    _thread.CurrentUICulture = ConnManager.DocSettings.UICulture;
                    _thread.Start();
                }
                // Wakes the worker so that items queued before Startup get processed.
                _mre.Set();
            }
            catch { }
        }
        public void Shutdown()
        {
            try
            {
                // Setting the flag and then signalling lets the loop leave WaitOne and exit at its
                // next check.
                _abortThread = true;
                _mre.Set();
                if (_thread != null)
                {
                    // Waits up to 100 ms for the thread to end by itself before forcing it to
                    // stop.
                    _thread.Join(100);
                    _thread.Abort();
                }
            }
            finally
            {
                // Cleared in finally, so the next Startup creates a fresh thread even if stopping
                // threw.
                _thread = null;
            }
        }

        private void LoadState()
        {
            using (ScopeTrace t = TraceTopics.FaxViewer.scope("DownloadManager.LoadState"))
            {
                try
                {
                    string filePathName = Path.Combine(LocalBasePath, FILE_MAP_STORAGE_FILE);
                    TraceTopics.FaxViewer.verbose("Reading FileMap from storage file: {}", filePathName);
                    if (File.Exists(filePathName))
                    {                    
                        // The file is read through an XmlReader with DTDs prohibited and no
                        // resolver, so no DTD or external entity in the file is processed.
                        XmlSerializer ser = new SerializableNameValueCollectionSerializer();
                        TextReader tr = new StreamReader(filePathName, System.Text.Encoding.UTF8);
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.DtdProcessing = DtdProcessing.Prohibit;
                        settings.XmlResolver = null;
                        XmlReader xr = XmlReader.Create(tr, settings);
                        SerializableNameValueCollection snvc = ser.Deserialize(xr) as SerializableNameValueCollection;
                        tr.Close();

                        // Only a result of the expected type replaces the map. Otherwise, and on
                        // any exception, the map keeps its previous contents.
                        if (snvc != null)
                        {
                            TraceTopics.FaxViewer.note("Initializing file map with loaded values");
                            _fileMap = snvc;
                        }
                    }
                    else
                    {
                        TraceTopics.FaxViewer.verbose("FileMap storage file does not exist, nothing to load");
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.FaxViewer.exception(ex, "Error reading/loading saved state");
                }
            }
        }

        public void SaveState()
        {
            using (ScopeTrace t = TraceTopics.FaxViewer.scope("DownloadManager.SaveState"))
            {
                try
                {
                    // A non-empty map is written over mapping.xml. An empty map means no fax is
                    // tracked, so every file in the folder is deleted instead, the mapping file
                    // included.
                    if (_fileMap.Count > 0)
                    {
                        // ensure base directory exists
                        if (Directory.Exists(LocalBasePath) == false)
                        {
                            Directory.CreateDirectory(LocalBasePath);
                        }

                        string filePathName = Path.Combine(LocalBasePath, FILE_MAP_STORAGE_FILE);
                        TraceTopics.FaxViewer.verbose("Writing FileMap to storage file: {}", filePathName);
                        XmlSerializer ser = new SerializableNameValueCollectionSerializer();
                        TextWriter tw = new StreamWriter(filePathName, false, System.Text.Encoding.UTF8);
                        // Serialization holds the map lock, so the worker cannot change entries in
                        // the middle of the write.
                        lock (_fileMap.SyncRoot) ser.Serialize(tw, _fileMap);
                        tw.Close();
                    }
                    else
                    {
                        // CreateDirectory returns the folder when it already exists and creates it
                        // otherwise.
                        System.IO.DirectoryInfo di = Directory.CreateDirectory(LocalBasePath);
                        FileInfo[] files = di.GetFiles();
                        foreach (FileInfo file in files)
                        {
                            try
                            {
                                // Each deletion can fail on its own, so one locked file does not
                                // stop the rest.
                                file.Delete();
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.FaxViewer.note("File unable to be deleted ({}), ignoring and moving on: {}",
                                    ex.Message, file.Name);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.FaxViewer.exception(ex, "Error writing/saving state");
                }
            }
        }

        public event DownloadEventHandler DownloadStarted;
        public event DownloadEventHandler DownloadCompleted;
        public event FaxAttachmentContainerEventHandler LocalFileChanged;
        public event FaxAttachmentContainerEventHandler RemovingLocalFile;

        /// <summary>
        /// Each raiser catches handler exceptions and only logs them. A throwing subscriber
        /// therefore cannot end the worker loop that raises Started and Completed.
        /// </summary>
        private void OnDownloadStarted(DownloadEventArgs e)
        {
            using (ScopeTrace t = TraceTopics.FaxViewer.scope("DownloadManager.OnDownloadStarted"))
            {
                try
                {
                    if (DownloadStarted != null)
                    {
                        DownloadStarted(this, e);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.FaxViewer.exception(ex, "Exception thrown by DownloadStarted event handler");
                }
            }
        }

        private void OnDownloadCompleted(DownloadEventArgs e)
        {
            using (ScopeTrace t = TraceTopics.FaxViewer.scope("DownloadManager.OnDownloadCompleted"))
            {
                try
                {
                    if (DownloadCompleted != null)
                    {
                        DownloadCompleted(this, e);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.FaxViewer.exception(ex, "Exception thrown by DownloadCompleted event handler");
                }
            }
        }

        private void OnLocalFileChanged(FaxAttachmentContainerEventArgs e)
        {
            using (ScopeTrace t = TraceTopics.FaxViewer.scope("DownloadManager.OnLocalFileChanged"))
            {
                try
                {
                    if (LocalFileChanged != null)
                    {
                        LocalFileChanged(this, e);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.FaxViewer.exception(ex, "Exception thrown by LocalFileChanged event handler");
                }
            }
        }

        private void OnRemovingLocalFile(FaxAttachmentContainerEventArgs e)
        {
            using (ScopeTrace t = TraceTopics.FaxViewer.scope("DownloadManager.OnRemovingLocalFile"))
            {
                try
                {
                    if (RemovingLocalFile != null)
                    {
                        RemovingLocalFile(this, e);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.FaxViewer.exception(ex, "Exception thrown by RemovingLocalFile event handler");
                }
            }
        }

        /// <summary>
        /// Returns the full path of the container's downloaded file. It returns empty when the
        /// container yields no key, has no entry, or its file no longer exists. A missing file also
        /// drops the entry.
        /// </summary>
        public string this[FaxAttachmentContainer container]
        {
            get
            {
                string fileName = string.Empty;
                string key = CreateFileMapKey(container);
                if (key.Length > 0)
                {
                    string temp = string.Empty;
                    lock (_fileMap.SyncRoot)
                    {
                        temp = _fileMap[key];
                    }
                    if (temp == null) temp = string.Empty;

                    // Worked case: with no entry, temp is empty, so Path.Combine yields
                    // LocalBasePath itself. File.Exists is false for a folder, so the result is
                    // empty and the Remove does nothing.
                    fileName = Path.Combine(LocalBasePath, temp);

                    // sanity check -- if it couldn't be found, indicate blank to force re-download
                    if (!File.Exists(fileName))
                    {
                        fileName = string.Empty;
                        lock (_fileMap.SyncRoot)
                        {
                            _fileMap.Remove(key);
                        }
                    }
                }

                return fileName;
            }
        }

        /// <summary>
        /// Counts both waiting items and the one in flight, matching by
        /// FaxAttachmentContainer.Equals. The queue lock is taken first and _syncRoot second.
        /// </summary>
        public bool IsEnqueued(FaxAttachmentContainer container)
        {
            lock (_downloadQueue.SyncRoot)
            {
                bool foundIt = _downloadQueue.Contains(container);

                if (foundIt == false)
                {
                    // check also the item currently being downloaded
                    lock (_syncRoot)
                    {
                        if (container.Equals(_downloadingContainer))
                        {
                            foundIt = true;
                        }
                    }
                }

                return foundIt;
            }
        }

        public void Enqueue(FaxAttachmentContainer container)
        {
            lock (_downloadQueue.SyncRoot)
            {
                // Calling IsEnqueued while holding the queue lock works because C# locks are
                // reentrant on the same thread. Holding the lock across the check and the add
                // keeps two callers from queueing the same container twice.
                if (IsEnqueued(container) == false)
                {
                    _downloadQueue.Enqueue(container);
                    // Wakes the worker if it is waiting. If it is in the middle of a pass, its
                    // inner loop dequeues this item anyway.
                    _mre.Set();
                }
            }
        }

        /// <summary>
        /// For the item in flight, asks the message to stop its save. For any other container,
        /// records it so the worker skips it and reports DownloadCompleted with Cancelled true.
        /// </summary>
        public void CancelDownload(FaxAttachmentContainer container)
        {
            lock (_syncRoot)
            {
                if (container.Equals(_downloadingContainer))
                {
                    container.Message.CancelSaveAsFile(container.Attachment);

                    // for thread safety, we want the ProcessDownloads() method to finally 
                    // handle processing the OnDownloadCompleted() event, since until then 
                    // we want the list of items to include this container so the IsEnqueued() 
                    // method works as expected.
                    return;
                }
            }

            // A container that is not queued is still added, so it is skipped whenever it is
            // enqueued later.
            lock (_cancelList.SyncRoot)
            {
                if (!_cancelList.Contains(container))
                {
                    _cancelList.Add(container);
                }
            }
        }

        public void RemoveLocalCopy(FaxAttachmentContainer container)
        {
            RemoveLocalCopy(container, true);
        }

        /// <summary>
        /// Drops the map entry and deletes the local file if it is present. By default it raises
        /// LocalFileChanged even when nothing was stored.
        /// </summary>
        public void RemoveLocalCopy(FaxAttachmentContainer container, bool fireEvents)
        {
            using (ScopeTrace t = TraceTopics.FaxViewer.scope("DownloadManager.RemoveLocalCopy"))
            {
                string key = CreateFileMapKey(container);
                string localFile = string.Empty;

                lock (_fileMap.SyncRoot)
                {
                    // The entry is taken out under the lock, and the slower disk delete runs after
                    // the lock is released.
                    if (string.IsNullOrEmpty(_fileMap[key]) == false)
                    {
                        localFile = _fileMap[key];
                        _fileMap.Remove(key);
                    }
                }

                if (localFile.Length > 0)
                {
                    try
                    {
                        // remove the file from disk, if we know it exists
                        if (File.Exists(Path.Combine(LocalBasePath, localFile)))
                        {
                            // RemovingLocalFile is raised before File.Delete, while the file still
                            // exists.
                            OnRemovingLocalFile(new FaxAttachmentContainerEventArgs(container));
                            File.Delete(Path.Combine(LocalBasePath, localFile));
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.FaxViewer.exception(ex, "Error removing local file name for FaxAttachmentContainer: {}", container.ToString());
                    }
                }

                if (fireEvents)
                {
                    OnLocalFileChanged(new FaxAttachmentContainerEventArgs(container));
                }
            }
        }

        /// <summary>
        /// The worker reads this flag without a lock. Shutdown sets it and then signals _mre.
        /// </summary>
        private bool _abortThread = false;
        private void ProcessDownloads()
        {
            using (ScopeTrace sc = TraceTopics.FaxViewer.scope("DownloadManager.ProcessDownloads"))
            {
                while (_abortThread == false)
                {
                    // Reset comes before draining the queue. An Enqueue after this point sets the
                    // event again, so WaitOne returns at once instead of missing the item.
                    _mre.Reset();

                    FaxAttachmentContainer fac = null;
                    lock (_downloadQueue.SyncRoot)
                    {
                        if (_downloadQueue.Count > 0)
                        {
                            fac = _downloadQueue.Dequeue() as FaxAttachmentContainer;
                        }
                    }

                    // Drains the queue one item at a time. The lock is taken only around each
                    // Dequeue, so callers can enqueue meanwhile.
                    while (fac != null)
                    {
                        bool skipThisOne = false;
                        lock (_cancelList.SyncRoot)
                        {
                            if (_cancelList.Contains(fac))
                            {
                                _cancelList.Remove(fac);
                                skipThisOne = true;
                                TraceTopics.FaxViewer.verbose("Skipping fax download (cancelled){}{}", Environment.NewLine, fac.ToString());
                            }
                        }

                        if (!skipThisOne)
                        {
                            // unique identifier via time + random int
                            string ext = NewLocalFileName(Path.GetExtension(fac.Attachment.Name));
                            // ext holds the whole generated file name, and that name becomes the
                            // map value on success.
                            string fileToDownload = Path.Combine(LocalBasePath, ext);

                            TraceTopics.FaxViewer.verbose("Downloading fax to local file: {}{}{}", fileToDownload, Environment.NewLine, fac.ToString());
                            lock (_syncRoot)
                            {
                                // Set before DownloadStarted, so IsEnqueued and CancelDownload see
                                // this item while it is being saved.
                                _downloadingContainer = fac;
                            }
                            OnDownloadStarted(new DownloadEventArgs(fac));

                            bool success = false;
                            try
                            {
                                // A false result and an exception both lead to the unsuccessful
                                // branch below.
                                success = fac.Message.SaveAsFile(fac.Attachment, fileToDownload, true);
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.FaxViewer.exception(ex, "Error downloading Fax{}{}", Environment.NewLine, fac.ToString());
                            }
                            if (success)
                            {
                                string key = CreateFileMapKey(fac);
                                lock (_fileMap.SyncRoot)
                                {
                                    // The map stores the name relative to LocalBasePath, and the
                                    // indexer combines it back into a full path.
                                    _fileMap[key] = ext;
                                }
                                OnDownloadCompleted(new DownloadEventArgs(fac, false));
                            }
                            else
                            {
                                // wasn't completed, must have been cancelled...remove the file if it exists...
                                if (File.Exists(fileToDownload))
                                {
                                    try
                                    {
                                        // Handlers hear about the partial file before it is
                                        // deleted.
                                        OnRemovingLocalFile(new FaxAttachmentContainerEventArgs(fac));
                                        File.Delete(fileToDownload);
                                    }
                                    catch (Exception ex)
                                    {
                                        TraceTopics.FaxViewer.exception(ex, "Unable to remove unsuccessfully downloaded Fax{}{}",
                                            Environment.NewLine, fac.ToString());
                                    }
                                }

                                // ensure that the unsuccessful pathname isn't in the map
                                string key = CreateFileMapKey(fac);
                                lock (_fileMap.SyncRoot)
                                {
                                    // Removing the key keeps the indexer from pointing at a file
                                    // left by an earlier download of the same attachment.
                                    _fileMap.Remove(key);
                                }
                                // Failed saves and cancelled saves both report Cancelled true.
                                OnDownloadCompleted(new DownloadEventArgs(fac, true));
                            }

                            lock (_syncRoot)
                            {
                                // Cleared only after DownloadCompleted, so the item counts as
                                // enqueued until its handlers have run.
                                _downloadingContainer = null;
                            }
                        }
                        else
                        {
                            // Skipped items also report completion with Cancelled true, and they
                            // never raise DownloadStarted.
                            OnDownloadCompleted(new DownloadEventArgs(fac, true));
                        }

                        // prepare for next iteration
                        fac = null;
                        lock (_downloadQueue.SyncRoot)
                        {
                            if (_downloadQueue.Count > 0)
                            {
                                fac = _downloadQueue.Dequeue() as FaxAttachmentContainer;
                            }
                        }
                    }

                    // Blocks until Enqueue, Startup or Shutdown sets the event. The outer loop
                    // then checks the abort flag.
                    _mre.WaitOne();
                }
            }
        }

        /// <summary>
        /// Builds a name from FAX_, the UTC time as yyyyMMdd_HHmmss_, a number from 0 to 9998
        /// without zero padding, and the given extension. For example, number 42 with ".tif" ends
        /// in "_42.tif". Only the worker thread calls it, and it is the only user of _rand.
        /// </summary>
        private string NewLocalFileName(string ext)
        {
            StringBuilder fileName = new StringBuilder("FAX_");
            DateTime dt = DateTime.UtcNow;
            fileName.Append(dt.ToString("yyyyMMdd_HHmmss_"));
            int randInt = _rand.Next(9999);
            fileName.Append(randInt.ToString());
            fileName.Append(ext);
            return fileName.ToString();
        }

        /// <summary>
        /// The key is "MessageId|AttachmentId", so message M1 with attachment A2 gives "M1|A2". The
        /// key is empty when the container, its message or its attachment is null, and the indexer
        /// treats that as not downloaded.
        /// </summary>
        private static string CreateFileMapKey(FaxAttachmentContainer container)
        {
            if (container != null && container.Message != null && container.Attachment != null)
            {
                return String.Format("{0}|{1}", container.Message.Id, container.Attachment.Id);
            }

            return String.Empty;
        }
    }
}
