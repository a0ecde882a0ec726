using System;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using System.IO;
using PELMEDEX.Voicemail;

namespace PELMEDEX.Voicemail.Player
{
	/// <summary>
	/// Contains static methods and properties related to the Interaction Voicemail Application
	/// </summary>
	public class VoicemailApplication
	{
		/// <summary>
		/// The mutex check runs once per process; a failed check leaves it pending so the next call
		/// retries.
		/// </summary>
		private static bool _mustCheckForFirstInstance = true;
		private static bool _isFirstInstance = false;
        /// <summary>
        /// The pop file is the channel from a second launch to the running instance: each argument
        /// sits on its own line.
        /// </summary>
        public static string PopFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Interactive Intelligence\\Interaction Voicemail");
        public static string PopFile = Path.Combine(PopFilePath, "Voicemail.pop");
		static Mutex m_Mutex;
		static FileStream m_Lock;

		/// <summary>
		/// Runs a new application.
		/// </summary>
		public static void Run()
		{
            if (IsFirstInstance())
            {
                // Stale arguments from an earlier session are dropped before this instance starts
                // watching.
                ClearPopFile();
                // setup the ApplicationExit handler
                Application.ApplicationExit += new EventHandler(OnExit);

                // then run the application
                Application.Run();
            }
            else
            {
                PopRunningApplication();
            }
		}

		/// <summary>
		/// Runs a new application with the given context, or hands the command line to the running instance.
		/// </summary>
		/// <param name="context">A context</param>
		public static void Run(ApplicationContext context)
		{
            if (IsFirstInstance())
            {
                ClearPopFile();
                // setup the ApplicationExit handler
                Application.ApplicationExit += new EventHandler(OnExit);
                Application.Run(context);
            }
            else
            {
                PopRunningApplication();
            }
		}

		/// <summary>
		/// Runs a new application with the given main form.
		/// </summary>
		/// <param name="mainForm">The form to use as the main form.</param>
		public static void Run(Form mainForm)
		{
            // A second instance exits silently here; unlike the other overloads, it does not hand
            // over its command line.
            if (IsFirstInstance())
            {
                ClearPopFile();
                // setup the ApplicationExit handler
                Application.ApplicationExit += new EventHandler(OnExit);

                // then run the application
                Application.Run(mainForm);
            }
		}

		/// <summary>
		/// Determines whether this is the first instance of this application.
		/// </summary>
		public static bool IsFirstInstance()
		{
			if (_mustCheckForFirstInstance)
			{
				using (ScopeTrace trace = TraceTopics.VoicemailPlayer.scope())
				{
					try
					{
						// create a new mutex that will be discovered by another instance of this application
						m_Mutex = new Mutex(false, "Interactive Voicemail VoicemailApplication Mutex");
						TraceTopics.VoicemailPlayer.always("calling m_Mutex.WaitOne...");
						// A zero timeout makes this a non-blocking try. The mutex is kept for the
						// process lifetime and released in OnExit.
						_isFirstInstance = m_Mutex.WaitOne(TimeSpan.Zero, false);
						// Under Mono a named mutex is local to the process; a lock on a file beside the pop file holds across processes.
						if (_isFirstInstance && Type.GetType("Mono.Runtime") != null)
							try { Directory.CreateDirectory(PopFilePath); m_Lock = new FileStream(Path.Combine(PopFilePath, "Voicemail.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite); m_Lock.Lock(0, 1); }
							catch (IOException) { _isFirstInstance = false; }
						_mustCheckForFirstInstance = false;

                        TraceTopics.VoicemailPlayer.always("IsFirstInstance = {}",_isFirstInstance.ToString());
					}
					catch (AbandonedMutexException)
					{
						_isFirstInstance = true;
						_mustCheckForFirstInstance = false;
					}
					catch (Exception ex)
					{
						TraceTopics.VoicemailPlayer.exception(ex, "Exception thrown in IsFirstInstance()");
						_isFirstInstance = false;
						_mustCheckForFirstInstance = true;
					}
				}
			}
			return _isFirstInstance;
		}

		private static void OnExit(object sender, EventArgs args)
		{
			using (ScopeTrace trace = TraceTopics.VoicemailPlayer.scope())
			{
				try
				{
					// release and close the mutex so that another instance can be run
					TraceTopics.VoicemailPlayer.note("calling m_Mutex.ReleaseMutex()...");
					// ReleaseMutex must run on the thread that acquired it, which is the thread
					// that called Run.
					m_Mutex.ReleaseMutex();
					TraceTopics.VoicemailPlayer.note("calling m_Mutex.Close()...");
					m_Mutex.Close();
				}
				catch (Exception ex)
				{
                    TraceTopics.VoicemailPlayer.exception(ex, "Exception thrown in OnExit()");
				}
			}
		}

        public static void PopRunningApplication()
        {
            using (ScopeTrace trace = TraceTopics.VoicemailPlayer.scope())
            {
                try
                {
                    if (!Directory.Exists(PopFilePath))
                    {
                        TraceTopics.VoicemailPlayer.note("creating directory PopFilePath- {}", PopFilePath);
                        Directory.CreateDirectory(PopFilePath);
                    }

                    StringBuilder argBuilder = new StringBuilder();

                    //Get the command line arguments
                    string[] cmdLineArgs = Environment.GetCommandLineArgs();
                    if (cmdLineArgs.Length > 1)
                    {
                        // Index 0 is the executable path and is skipped.
                        for (int i = 1; i < cmdLineArgs.Length; i++)
                        {
                            argBuilder.AppendFormat("{0}{1}", cmdLineArgs[i], Environment.NewLine);
                        }
                    }

                    //The Pop File only needs to exist with the current contents of the command line arguments

                    if (File.Exists(PopFile))
                    {
                        TraceTopics.VoicemailPlayer.always("deleting PopFile- {}", PopFile);
                        // Any unread arguments from an earlier second launch are replaced, not
                        // appended.
                        File.Delete(PopFile);
                    }
                    StreamWriter sw = File.CreateText(PopFile);
                    TraceTopics.VoicemailPlayer.always("called File.CreateText for Popfile- {}", PopFile);
                    sw.Write(argBuilder.ToString());
                    TraceTopics.VoicemailPlayer.note("wrote sb ({}) to file", argBuilder.ToString());
                    // The trailing blank line ends the content; with no arguments the file holds
                    // only this newline.
                    sw.Write(Environment.NewLine);
                    sw.Close();
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex, "Exception thrownin PopRunningApplication()");
                }
            }
        }

        public static void ClearPopFile()
        {
            using (ScopeTrace trace = TraceTopics.VoicemailPlayer.scope())
            {
                try
                {
                    TraceTopics.VoicemailPlayer.note("PopFilePath = {}", PopFilePath);

                    if (!Directory.Exists(PopFilePath))
                    {
                        TraceTopics.VoicemailPlayer.note("PopFilePath did not exist, creating path");
                        Directory.CreateDirectory(PopFilePath);
                    }
                    else
                    {
                        TraceTopics.VoicemailPlayer.note("PopFilePath existed, creating PopFile={}", PopFile);
                        // File.Delete does not throw when the file is absent.
                        File.Delete(PopFile);
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.VoicemailPlayer.exception(ex, "Exception thrown in ClearPopFile()");
                }
            }
        }
        
    }
}
