/*
 * Copies the current trace log to a temp file named ProblemReport_<user>_<number>.ininlog and
 * returns its path, or null after tracing any failure.
 */
using System;
using System.IO;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.MainForm
{
    class LogFileTopic : IProblemTopic
    {
        public void Initialize()
        {
            // Initialize runs before ConstructTopic, so whatever this traces is already in the log
            // when it is copied.
            ConnManager.Session.TraceSystemInfo();
        }

        public string ConstructTopic(Incident incident)
        {
            try
            {
                string fileName = string.Format("ProblemReport_{0}_{1}.ininlog", ConnManager.User, incident.Number);
                string tempFile = Path.Combine(Path.GetTempPath(), fileName);
                
                // With overwrite on, a repeat report for the same user and number replaces the
                // earlier copy.
                File.Copy(ixvazo_interop.get_current_sink_filename(), tempFile, true);
                
                return tempFile;
            }
            catch (Exception e)
            {
                TraceTopics.ThinClient.exception(e);
            }

            return null;
        }
    }
}
