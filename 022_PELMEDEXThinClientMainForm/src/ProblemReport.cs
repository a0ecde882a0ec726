using System;
using System.Collections.Generic;
using System.Threading;
using PELMEDEX.ThinClient.Desktop;
using System.IO;
using PELMEDEX.Compression.Zip;

namespace PELMEDEX.ThinClient.MainForm
{
    /// <summary>
    /// Collects files from each topic, zips them into the temp folder and uploads the zip to the
    /// user's personal storage.
    /// </summary>
    public class ProblemReport
    {
        /// <summary>
        /// A single static array shared by every default report, so the same topic instances and
        /// their state are reused across reports.
        /// </summary>
        private static readonly IProblemTopic[] DEFAULT_PROBLEM_REPORT = 
        {
            new DiagnosticTextTopic(),
            new LogFileTopic(),
            new ScreenShotTopic(),
            new EmailTopic()
        };

        private List<IProblemTopic> topics;
        private string description;
        private string summary;
        private string category;

        private List<string> filesToZip;

		#region Events

        /// <summary>
        /// Fires when the problem report is submitted.
        /// </summary>
        public event EventHandler SubmitCompleted;
        
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a problem report with the default topics.
        /// </summary>
        public ProblemReport()
            :this(DEFAULT_PROBLEM_REPORT)
        {

        }

        /// <summary>
        /// Creates a problem report with the topics given.
        /// </summary>
        /// <param name="topics">The topics of the report.</param>
        public ProblemReport(params IProblemTopic[] topics)
        {
            filesToZip = new List<string>();

            this.topics = new List<IProblemTopic>();
            // Topics are copied into a new list, so Add and Remove never change the shared default
            // array.
            this.topics.AddRange(topics);
        }
        #endregion

        #region Properties

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Summary
        {
            get { return summary; }
            set { summary = value; }
        }

        public string Category
        {
            get { return category; }
            set { category = value; }
        }
        #endregion

        #region Topic Methods

        /// <summary>
        /// Add a new topic to the problem topic collection.
        /// </summary>
        /// <param name="topic">The new topic.</param>
        public void AddTopic(IProblemTopic topic)
        {
            topics.Add(topic);
        }

        /// <summary>
        /// Adds a collection of topics to the topic collection.
        /// </summary>
        /// <param name="topics">The collection of new topics.</param>
        public void AddTopics(IEnumerable<IProblemTopic> topics)
        {
            this.topics.AddRange(topics);
        }

        /// <summary>
        /// Removes a topic from the topic collection.
        /// </summary>
        /// <param name="topic">The topic to remove.</param>
        public void RemoveTopic(IProblemTopic topic)
        {
            topics.Remove(topic);
        }

        /// <summary>
        /// Clears the topic collection.
        /// </summary>
        public void ClearTopics()
        {
            topics.Clear();
        }

        /// <summary>
        /// Determines if the topic collection contains the topic given.
        /// </summary>
        /// <param name="topic">The topic to check.</param>
        /// <returns>true if the topic exists, false otherwise</returns>
        public bool Contains(IProblemTopic topic)
        {
            return topics.Contains(topic);
        }

        #endregion

        #region Submitting
        /// <summary>
        /// Call this method to initialize all topics that are in the topics collection.
        /// </summary>
        public void IntializeReport()
        {

            // Meant to run before submitting; for example the screenshot topic captures the form
            // here and saves nothing if this is skipped.
            foreach (IProblemTopic topic in topics)
            {
                if (topic != null)
                {
                    topic.Initialize();
                }
            }
        }

        public void SubmitAsync()
        {
            try
            {
                // Submission runs on a thread pool thread, so SubmitCompleted is raised off the UI
                // thread.
                ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadPoolCallback));
            }
            catch (Exception e)
            {
                TraceTopics.ThinClient.exception(e);
            }
        }

        private void ThreadPoolCallback(object threadContext)
        {
            Submit();
        }

        /// <summary>
        /// Invokes the SubmitCompleted event.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected virtual void OnSubmitCompleted(EventArgs e)
        {
            // Handler null check keeps submitting safe when nobody has subscribed.
            if (SubmitCompleted != null)
            {
                SubmitCompleted(this, e);
            }
        }

        private void Submit()
        {
            // The incident number is the submit time as HHmmss, e.g. 14:03:27 becomes "142327", so
            // two submits in the same second share one number.
            Incident incident = new Incident(DateTime.Now.ToString("HHmmss"), Summary, Category, Description);

            // Cleared each time so files from a previous submit of this report are not zipped
            // again.
            filesToZip.Clear();

            foreach (IProblemTopic topic in topics)
            {
                if (topic != null)
                {
                    string file = topic.ConstructTopic(incident);
                    // Topics that fail or produce no file return null or a missing path;
                    // File.Exists drops those quietly.
                    if (File.Exists(file))
                    {
                        filesToZip.Add(file);
                    }
                }
            }

            string zipFile = ZipFiles(incident.Number);
            // If zipping failed the path is empty; the upload then fails and is traced, and
            // SubmitCompleted still fires.
            UploadFile(zipFile, incident.Number);

            OnSubmitCompleted(EventArgs.Empty);
        }

        private string ZipFiles(string incidentNumber)
        {
            try
            {
                // Named ProblemReport_{user}_{number}.zip, the same name used for the upload.
                string fileName = string.Format("ProblemReport_{0}_{1}.zip", ConnManager.User, incidentNumber);
                string zipPath = Path.Combine(Path.GetTempPath(), fileName);

                // Removes any stale zip of the same name first so old entries are not carried
                // over; a missing file is not an error for File.Delete.
                File.Delete(zipPath);

                ZipFile zip = new ZipFile(zipPath);
                
                foreach (string file in filesToZip)
                {
                    // An empty directory argument stores each file at the archive root.
                    zip.AddFile(file, String.Empty);
                }

                zip.Save();

                return zipPath;
            }
            catch (Exception e)
            {
                TraceTopics.ThinClient.exception(e);
            }
            return String.Empty;
        }

        private void UploadFile(string localFileName, string incidentNumber)
        {
            try
            {
                string fileName = string.Format("ProblemReport_{0}_{1}.zip", ConnManager.User, incidentNumber);


                PELMEDEX.IceLib.Connection.RemoteFileHelper helper = new PELMEDEX.IceLib.Connection.RemoteFileHelper(ConnManager.IceLibSession);
                // Uploads to PersonalStorage under the same file name as the local zip.
                string folderName = Path.Combine("PersonalStorage\\", fileName);

                helper.UploadFile(localFileName, folderName);
            }
            catch (Exception e)
            {
                TraceTopics.ThinClient.exception(e);
            }
        }
        #endregion
    }
}
