/*
 * Writes one incident's summary, category and description to a fixed file in the temp folder as
 * Unicode text. It then adds the process's memory figures, a CPU sample and the interaction
 * watcher's output, and returns the file's path. ConstructTopic copies the incident's fields into
 * instance fields before calling the write helpers, because those helpers read the fields rather
 * than taking parameters. Any exception is traced and gives null instead of a path.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Threading;

namespace PELMEDEX.ThinClient.MainForm
{
    class DiagnosticTextTopic : IProblemTopic
    {
        private const string PROBLEM_REPORTER_CATEGORY_LINE = "Category:";
        private const string PROBLEM_REPORTER_CPU_USAGE_LINE = "CPU Usage %: {0}";
        private const string PROBLEM_REPORTER_DESCRIPTION_LINE = "Description:";
        private const string PROBLEM_REPORTER_MEMORY_STATS_LINE = "Current Memory Usage:";
        private const string PROBLEM_REPORTER_MEMORY_USAGE_LINE = "Memory Usage: {0} bytes";
        private const string PROBLEM_REPORTER_SUMMARY_LINE = "Summary:";
        private const string PROBLEM_REPORTER_VIRTUAL_MEMORY_USAGE_LINE = "Virtual Memory Usage: {0} bytes";

        /// <summary>
        /// Milliseconds between the two CPU counter samples, so building the topic blocks for at
        /// least one second.
        /// </summary>
        private const int PERFORMANCE_THREAD_SLEEP_TIME = 1000;

        private InteractionWatcher interactionWatcher;
        
        private string summary;
        private string category;
        private string description;

        #region Constructors

        public DiagnosticTextTopic()
        {
            interactionWatcher = new InteractionWatcher();
        }

        #endregion


        public void Initialize()
        {
        }

        public string ConstructTopic(Incident incident)
        {
            // These must be set before the Write helpers run, since each helper reads a field, not
            // the incident.
            summary = incident.Summary;
            category = incident.Category;
            description = incident.Description;

            FileStream fileStream = null;
            StreamWriter streamWriter = null;

            try
            {
                // The name is fixed and FileMode.Create truncates, so each call overwrites the
                // previous report file.
                string file = Path.Combine(Path.GetTempPath(), @"ProblemTextFile.txt");
                fileStream = new FileStream(file, FileMode.Create, FileAccess.Write);
                streamWriter = new StreamWriter(fileStream, Encoding.Unicode);

                WriteProblemSubject(streamWriter);
                WriteProblemCategory(streamWriter);
                WriteProblemDescription(streamWriter);
                WriteMemoryStatistics(streamWriter);

                interactionWatcher.WriteToFile(streamWriter);

                // The finally block still runs before the path is returned, closing the writer so
                // its buffered text reaches the file.
                return file;
            }
            catch (Exception e)
            {
                TraceTopics.ThinClient.exception(e);
            }
            finally
            {
                // The writer is closed first so its buffer is flushed into the stream; the
                // stream's own Close also covers a failure after the stream opened but before the
                // writer existed.
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }

                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            // Reached only after a traced exception; the caller then gets no file for this topic.
            return null;
        }

        private void WriteProblemSubject(TextWriter textWriter)
        {
            WriteProperty(textWriter, PROBLEM_REPORTER_SUMMARY_LINE, summary);
        }

        private void WriteProblemCategory(TextWriter textWriter)
        {
            WriteProperty(textWriter, PROBLEM_REPORTER_CATEGORY_LINE, category);
        }

        private void WriteProblemDescription(TextWriter textWriter)
        {
            WriteProperty(textWriter, PROBLEM_REPORTER_DESCRIPTION_LINE, description);
        }

        private void WriteProperty(TextWriter textWriter, string porpertyName, string propertyValue)
        {
            if (textWriter == null)
            {
                throw new ArgumentNullException("textWriter");
            }

            // A null or empty value drops its label too, so an incident without a summary has no
            // "Summary:" heading; each written property starts with a blank line.
            if (!String.IsNullOrEmpty(propertyValue))
            {
                textWriter.WriteLine();
                textWriter.WriteLine(porpertyName);
                textWriter.WriteLine(propertyValue);
            }
        }


        private void WriteMemoryStatistics(TextWriter textWriter)
        {
            Process currentProcess = Process.GetCurrentProcess();
            long workingSet = currentProcess.WorkingSet64;
            long virtualMemorySize = currentProcess.VirtualMemorySize64;

            textWriter.WriteLine();
            textWriter.WriteLine(PROBLEM_REPORTER_MEMORY_STATS_LINE);
            // Working set and virtual size are 64-bit byte counts, giving a line such as "Memory
            // Usage: 52428800 bytes".
            textWriter.WriteLine(String.Format(PROBLEM_REPORTER_MEMORY_USAGE_LINE, workingSet));
            textWriter.WriteLine(String.Format(PROBLEM_REPORTER_VIRTUAL_MEMORY_USAGE_LINE, virtualMemorySize));

            using (PerformanceCounter performanceCounter = new PerformanceCounter("Process", "% Processor Time", currentProcess.ProcessName))
            {
                // The first NextValue on a new counter has no earlier sample to compare with, so
                // it is discarded; after the sleep, the second read gives the usage over that
                // one-second window.
                performanceCounter.NextValue();
                Thread.Sleep(PERFORMANCE_THREAD_SLEEP_TIME);
                textWriter.WriteLine(String.Format(PROBLEM_REPORTER_CPU_USAGE_LINE, performanceCounter.NextValue()));
            }
        }
    }
}
