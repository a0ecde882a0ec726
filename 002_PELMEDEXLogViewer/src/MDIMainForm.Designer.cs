namespace PELMEDEX.LogViewer
{
    using System;
    using System.Net;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.ComponentModel;
    using System.IO;
    using System.IO.Ports;
    using System.Text;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Threading;
    using System.Diagnostics;
    using Microsoft.Win32;

    public partial class MDIMainForm : System.Windows.Forms.Form
    {

        #region " Windows Form Designer generated code "

        private delegate void DroppedFilesHandler(Object sender, string[] files);
        private delegate void ViewerHttpHandler(HttpListenerRequest request, HttpListenerResponse response);
        private  event System.EventHandler m_AskAboutAssocAtStartup;
        private event DroppedFilesHandler m_handleDroppedFiles;
        private const String DEFAULT_STATUS_READY_STRING = "Ready";
        public Configuration m_config;
        private String m_strSavedStatusText;
        private String m_strSavedMessageDetailText = String.Empty;
        private String m_strSavedMessageDetailLabel = "Message Detail";
        private String m_strSavedMessageDetailFilename = String.Empty;
        private UInt32 m_uuuSavedMessageDetailLineNo = 0;
        private bool m_firstOpenDialogUse = true;
        private System.Windows.Forms.ToolStripRenderer m_previousToolStripManager;
        private LogViewerToolStripRenderer m_privateToolStripManager;
        private System.Windows.Forms.Timer m_timerMessageDetailUpdate;
        private source_view sourceViewWindow;
        private SimpleTextSearcher textMessageDetailSimpleSearcher;
        private int m_savedTraceConfigProcId = 0;
        private System.Drawing.Rectangle m_lastRestoredPosition = new Rectangle(-1, -1, -1, -1);
        private LogReaderContext m_logContext;
        private String m_appTraceConfig = "inintraceconfig.exe";
        private String HELPFILE_NAME = "lorbetia.chm";
        private Int32 m_httpListenerPort = -1;
        private HttpListener m_httpListener;
        private System.ComponentModel.IContainer components = null;

        public MDIMainForm(String[] Args)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Figure out toolstrip rendering nonsense
            //
            m_privateToolStripManager = new LogViewerToolStripRenderer();
            m_previousToolStripManager = System.Windows.Forms.ToolStripManager.Renderer;
            System.Windows.Forms.ToolStripManager.Renderer = m_privateToolStripManager;

            //
            // Register ourselves to receive drop messages
            //
            m_handleDroppedFiles += new DroppedFilesHandler(MDIMainForm_HandleDroppedFiles);
            textMessageDetailSimpleSearcher = new SimpleTextSearcher(textMessageDetail);

            //
            // Where's the help file?
            //
            locate_help_file();

            //
            // Load configuration bits here, long before any windows show...
            //
            m_config = Configuration.Load();

            //
            // Set up a default log reader context
            //
            m_logContext = new LogReaderContext();

            try
            {
                if (m_config.mainConfig.Maximized)
                {
                    this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
            }
            catch (Exception e3)
            {}

            //
            // Fooling around with the font of the message detail window goes here...
            //
            try
            {
                ConfigurationMain mainConfig = m_config.mainConfig;
                if ((mainConfig.MessageDetailFontFamilyName != null) &&
                    (mainConfig.MessageDetailFontFamilyName != String.Empty))
                {
                    textMessageDetail.Font = new System.Drawing.Font(mainConfig.MessageDetailFontFamilyName, mainConfig.MessageDetailFontSize);
                }

                textMessageDetail.WordWrap = mainConfig.MessageDetailWordWrap;

            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "The message detail font could not be set; you will see the default font.");
            }


            //
            // Source viewer...
            //
            try
            {
                if (m_config.mainConfig.ShowSourceView)
                {

                    sourceViewWindow = new source_view();
                    sourceViewWindow.Dock = DockStyle.Fill;

                    System.Windows.Forms.SplitContainer splitContainer1 = new System.Windows.Forms.SplitContainer();
                    splitContainer1.Name = "splitContainer1";
                    splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
                    splitContainer1.Size = new System.Drawing.Size(292, 271);
                    splitContainer1.SplitterDistance = 97;
                    splitContainer1.TabIndex = 400;
                    splitContainer1.Dock = DockStyle.Fill;

                    panelBottom.Controls.RemoveByKey(this.textMessageDetail.Name);
                    panelBottom.Controls.RemoveByKey(this.labelMessageDetail.Name);
                    splitContainer1.Panel1.Controls.Add(sourceViewWindow);
                    splitContainer1.Panel2.Controls.Add(this.textMessageDetail);
                    splitContainer1.Panel2.Controls.Add(this.labelMessageDetail);
                    panelBottom.Controls.Add(splitContainer1);
                }

            }
            catch (Exception e4)
            {
                LogWindow.ShowStandardException(e4, "The source view could not be loaded.");
            }

            //
            // Propagate some P4 settings...
            //
            lock (source_view.s_PerforceSettings)
            {
                source_view.s_PerforceSettings.s_Perforce_UsePerforce = m_config.perforceConfig.UsePerforce;
                source_view.s_PerforceSettings.s_Perforce_UsePerforceWeb = m_config.perforceConfig.UsePerforceWeb;

                source_view.s_PerforceSettings.s_Perforce_Default_P4USER = m_config.perforceConfig.default_P4USER;
                source_view.s_PerforceSettings.s_Perforce_Default_P4CLIENT = m_config.perforceConfig.default_P4CLIENT;
                source_view.s_PerforceSettings.s_Perforce_Default_P4PORT = m_config.perforceConfig.default_P4PORT;
                source_view.s_PerforceSettings.s_Perforce_Default_WEB = m_config.perforceConfig.default_WEB;

                source_view.s_PerforceSettings.s_Perforce_Special_P4USER = m_config.perforceConfig.special_P4USER;
                source_view.s_PerforceSettings.s_Perforce_Special_P4CLIENT = m_config.perforceConfig.special_P4CLIENT;
                source_view.s_PerforceSettings.s_Perforce_Special_P4PORT = m_config.perforceConfig.special_P4PORT;
                source_view.s_PerforceSettings.s_Perforce_Special_TIERS = m_config.perforceConfig.special_TIERS;
                source_view.s_PerforceSettings.s_Perforce_Special_WEB = m_config.perforceConfig.special_WEB;
            }

            //
            // Menu bits
            //
            sourceViewToolStripMenuItem.Checked = m_config.mainConfig.ShowSourceView;
            //
            // Set up the update timer...
            //
            m_timerMessageDetailUpdate = new System.Windows.Forms.Timer();
            m_timerMessageDetailUpdate.Enabled = false;
            m_timerMessageDetailUpdate.Interval = 500;
            m_timerMessageDetailUpdate.Tick += new System.EventHandler(this.m_timerMessageDetailUpdate_Tick);
            m_strSavedStatusText = this.toolStripStatusLabel.Text;
            this.toolStripProgressBar.Style = ProgressBarStyle.Blocks;
            this.toolStripProgressBar.Value = this.toolStripProgressBar.Minimum;
            this.toolStripProgressBar.Visible = false;
            //
            // Handler wiring
            //
            this.viewMenu.DropDownOpening += new System.EventHandler(viewMenu_DropDownOpening);
            this.fileMenu.DropDownOpening += new System.EventHandler(fileMenu_DropDownOpening);
            this.closeToolStripMenuItem.Click += new System.EventHandler(closeToolStripMenuItem_Click);
            this.snipperToolStripMenuItem.Click += new System.EventHandler(snipperToolStripMenuItem_Click);

            this.copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem_Click);
            this.editSelectAllToolStripMenuItem.Click += new EventHandler(editSelectAllToolStripMenuItem_Click);
            this.searchForwardToolStripMenuItem.Click += new EventHandler(searchForwardToolStripMenuItem_Click);
            this.searchBackwardToolStripMenuItem.Click += new EventHandler(searchBackwardToolStripMenuItem_Click);
            this.searchForwardAgainToolStripMenuItem.Click += new EventHandler(searchForwardAgainToolStripMenuItem_Click);
            this.searchBackwardAgainToolStripMenuItem.Click += new EventHandler(searchBackwardAgainToolStripMenuItem_Click);

            this.optionsToolStripMenuItem.Click += new EventHandler(optionsToolStripMenuItem_Click);
            this.keyManagementToolStripMenuItem.Click += new EventHandler(keyManagementToolStripMenuItem_Click);

            this.timeZoneToolStripMenuItem.DropDownOpening += new EventHandler(timeZoneToolStripMenuItem_DropDownOpening);
            this.timeZoneMyLocalToolStripMenuItem.Click += new EventHandler(timeZoneMyLocalToolStripMenuItem_Click);
            this.timeZoneLogLocalToolStripMenuItem.Click += new EventHandler(timeZoneLogLocalToolStripMenuItem_Click);
            this.timeZoneUniversalToolStripMenuItem.Click += new EventHandler(timeZoneUniversalToolStripMenuItem_Click);
            this.timeZoneCycleToolStripMenuItem.Click += new EventHandler(timeZoneCycleToolStripMenuItem_Click);

            if (this.textMessageDetail.ContextMenuStrip == null)
            {
                this.textMessageDetail.ContextMenuStrip = new ContextMenuStrip();
            }
            else
            {
                this.textMessageDetail.ContextMenuStrip.Items.Clear();
            }

            this.textMessageDetail.ContextMenuStrip.Items.Add(
                new ToolStripMenuItem(
                    "Choose Fo&nt...",
                    null,
                    new EventHandler(chooseFontMessageDetail_Click)));

            this.textMessageDetail.ContextMenuStrip.Items.Add(
                new ToolStripMenuItem(
                    "Word &Wrap",
                    null,
                    new EventHandler(wordWrapToolStripMenuItem_Click)));

            this.textMessageDetail.ContextMenuStrip.Items.Add(
    new ToolStripMenuItem(
        "Quick &Selection Filter",
        null,
        new EventHandler(messageDetailQuickFilter_Click)));

            this.textMessageDetail.ContextMenuStrip.Items.Add(
                new ToolStripMenuItem(
                    "Show Context Attributes in Message &Detail",
                    null,
                    new EventHandler(messageDetailShowContext_Click)));

            this.textMessageDetail.ContextMenuStrip.Items.Add(
     new ToolStripMenuItem(
         "&Copy Text to Clipboard",
         null,
         new EventHandler(copyToolStripMenuItem_Click)));

            this.textMessageDetail.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(messageDetailContextMenuStrip_Opening);

            this.showSourceViewToolStripButton.Click += new EventHandler(SourceViewToolStripButton_Click);
            this.showSourceViewToolStripButton.Checked = m_config.mainConfig.ShowSourceView;

            //
            // Source for Reopen menu...
            //
            this.reopenToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem("(none)"));
            this.reopenToolStripMenuItem.DropDownOpening += new System.EventHandler(this.reopenToolStripMenuItem_DropDownOpening);

            m_privateToolStripManager.FixMenuColorBug = m_config.mainConfig.HackMenuColorBug;

            // Process the command line
            //
            ProcessCommandLine(Args);


            this.AllowDrop = true;
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MDIMainForm_DragEnter);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MDIMainForm_DragDrop);
            this.HandleCreated += new EventHandler(this.MDIMainForm_HandleCreated);
            this.FormClosed += new FormClosedEventHandler(this.MDIMainForm_FormClosed);
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            this.traceConfigToolStripMenuItem.Click += new EventHandler(this.traceConfigToolStripMenuItem_Click);
            this.toolsMenu.DropDownOpening += new EventHandler(this.toolsMenu_DropDownOpening);

            this.contentsToolStripMenuItem.Click += new EventHandler(this.contentsToolStripMenuItem_Click);
            this.indexToolStripMenuItem.Click += new EventHandler(this.indexToolStripMenuItem_Click);
            this.searchToolStripMenuItem.Click += new EventHandler(this.searchToolStripMenuItem_Click);
            this.helpToolStripButton.Click += new EventHandler(this.contentsToolStripMenuItem_Click);

            this.Resize += new EventHandler(this.MDIMainForm_Resize);
        }



        void MDIMainForm_HandleCreated(object sender, EventArgs e)
        {
            try
            {
                if ((m_config.mainConfig.MainWindowTop != -1) &&
                    (m_config.mainConfig.MainWindowLeft != -1))
                {
                    m_lastRestoredPosition = new System.Drawing.Rectangle(
                        m_config.mainConfig.MainWindowLeft,
                        m_config.mainConfig.MainWindowTop,
                        m_config.mainConfig.MainWindowWidth,
                        m_config.mainConfig.MainWindowHeight);
                    this.Width = m_lastRestoredPosition.Width;
                    this.Height = m_lastRestoredPosition.Height;
                    this.Left = m_lastRestoredPosition.Left;
                    this.Top = m_lastRestoredPosition.Top;
                }
                else
                {
                    m_lastRestoredPosition = new System.Drawing.Rectangle(
                        this.Left,
                        this.Top,
                        this.Width,
                        this.Height);
                }

                if (m_config.mainConfig.Maximized)
                {
                    this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }

                //
                // Source splitter...
                // 
                if (m_config.mainConfig.ShowSourceView)
                {
                    if ((m_config.mainConfig.MainWindowSourceSplitterPos != -1) &&
                        (m_config.mainConfig.MainWindowMessageDetailSplitterPos != -1))
                    {
                        this.splitter1.SplitPosition = m_config.mainConfig.MainWindowSourceSplitterPos;
                        Control[] cc = this.panelBottom.Controls.Find("splitContainer1", false);
                        if (cc.Length == 1)
                        {
                            System.Windows.Forms.SplitContainer s = cc[0] as System.Windows.Forms.SplitContainer;
                            s.SplitterDistance = m_config.mainConfig.MainWindowMessageDetailSplitterPos;
                        }
                    }
                }
                else
                {
                    if (m_config.mainConfig.MainWindowMessageDetailSplitterPos != -1)
                    {
                        this.splitter1.SplitPosition = m_config.mainConfig.MainWindowMessageDetailSplitterPos;
                    }
                }

                //
                // Ask once about setting a default file association, if the OS is
                // so-worthy...
                //
                if ((System.Environment.OSVersion.Platform == PlatformID.Win32NT) &&
                    (!m_config.mainConfig.DontAskAboutFileAssoc))
                {
                    String assoc = Helpers.Win32LookupExtensionAssoc();

                    if ((assoc == null) || (assoc == String.Empty))
                    {
                        this.m_AskAboutAssocAtStartup += OnAskAboutAssocAtStartup;
                        this.BeginInvoke(this.m_AskAboutAssocAtStartup, new object[] { this, new System.EventArgs() });
                    }
                }

                this.SizeChanged += new System.EventHandler(this.MDIMainForm_NewSizeOrPos);
                this.LocationChanged += new System.EventHandler(this.MDIMainForm_NewSizeOrPos);

                if (HttpListener.IsSupported)
                {
                    for (int x = 9000; x < 9020; x++)
                    {
                        try
                        {
                            m_httpListener = new HttpListener();
                            m_httpListener.Prefixes.Clear();
                            m_httpListener.Prefixes.Add(String.Format("http://localhost:{0}/viewer/", x));
                            m_httpListener.Start();
                            m_httpListenerPort = x;
                            break;
                        }
                        catch (Exception eps)
                        {
                            m_httpListener = null;
                        }
                    }

                    if (m_httpListener != null)
                    {
                        m_httpListener.BeginGetContext(new AsyncCallback(on_http_context_available), m_httpListener);
                    }

                }
            }
            catch (Exception e1)
            {}
        }


        void MDIMainForm_FormClosed(object sender, EventArgs e)
        {
            try
            {
                if ((m_httpListener != null) && m_httpListener.IsListening)
                {
                    m_httpListener.Close();
                }
            }
            catch
            {
            }
        }


        void MDIMainForm_Resize(object sender, EventArgs e)
        {
            try
            {
                if ((this.IsHandleCreated) && (this.WindowState != FormWindowState.Minimized))
                {
                    int newHeight;
                    newHeight = this.ClientSize.Height;
                    if (this.statusStrip.Visible)
                    {
                        newHeight -= statusStrip.Height;
                    }

                    if (this.menuStrip.Visible)
                    {
                        newHeight -= menuStrip.Height;
                    }

                    if (this.toolStrip.Visible)
                    {
                        newHeight -= toolStrip.Height;
                    }

                    // Sometimes this moves to zero, so the motion is bounded here...
                    if (newHeight > 20)
                    {
                        if (newHeight - splitter1.SplitPosition < splitter1.MinimumSize.Height + splitter1.MinExtra - 5)
                        {
                            splitter1.SplitPosition = newHeight - (splitter1.MinimumSize.Height + splitter1.MinExtra);
                        }
                    }
                }
            }
            catch (Exception e4)
            {
            }

        }

        void MDIMainForm_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    String[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    this.BeginInvoke(this.m_handleDroppedFiles, new object[] { this, files });
                }
            }
            catch (Exception ecc)
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }


        void MDIMainForm_HandleDroppedFiles(Object sender, string[] files)
        {
            try
            {
                foreach (string filename in files)
                {
                    try
                    {
                        m_config.mainConfig.LastOpenDirectory = Path.GetDirectoryName(filename);
                        flushConfigurationSettings();
                        List<FileWithData> f = new List<FileWithData>();
                        f.Add(FileWithData.from_string(filename));
                        MDIMainForm.resolve_ambiguous_file_names(this, f, null);

                        LogWindow logwnd = new LogWindow(f.ToArray());
                        logwnd.MdiParent = this;
                        if (logwnd.OpenTheLogFileWithFeedback())
                        {
                            logwnd.Show();
                        }
                        else
                        {
                            logwnd.Dispose();
                        }
                    }
                    catch (Exception e2)
                    {
                        LogWindow.ShowStandardException(e2, String.Format("An error occurred while opening file '{0}'.", filename));
                    }
                }
            }
            catch (System.Exception e5)
            {
                LogWindow.ShowStandardException(e5, "An error occurred while opening the dropped file.");
            }

        }

        void MDIMainForm_DragEnter(Object sende, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            catch (Exception e2)
            {}
        }

        void MDIMainForm_NewSizeOrPos(object sender, EventArgs e)
        {
            try
            {
                switch (this.WindowState)
                {
                    case FormWindowState.Normal:
                        {
                            m_lastRestoredPosition = new System.Drawing.Rectangle(
                                this.Left,
                                this.Top,
                                this.Width,
                                this.Height);
                        }
                        break;

                    case FormWindowState.Minimized:
                        {
                        }
                        break;

                    case FormWindowState.Maximized:
                        {
                        }
                        break;
                }
            }
            catch (Exception e2)
            {}
        }



        protected override void DefWndProc(ref Message m)
        {
            if (m.Msg == 1024 + 77)
            {
                m.Result = (IntPtr)m_httpListenerPort;
            }
            else
                base.DefWndProc(ref m);
        }

        void on_http_context_available(IAsyncResult res)
        {
            try
            {
                HttpListener listener = res.AsyncState as HttpListener;
                HttpListenerContext newContext = listener.EndGetContext(res);
                HttpListenerRequest request = newContext.Request;
                HttpListenerResponse response = newContext.Response;

                RegexOptions ro = RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant;
                Regex r1 = new Regex(@"/viewer/([^/]*)", ro);
                Match m = r1.Match(request.Url.AbsolutePath);
                if (!m.Success)
                {
                    string srr = "<HTML><BODY>No function available in URL</BODY></HTML>";
                    byte[] buffer = System.Text.Encoding.UTF8.GetBytes(srr);
                    // Get a response stream and write the response to it.
                    response.ContentType = "text/html";
                    response.ContentLength64 = buffer.Length;
                    System.IO.Stream output = response.OutputStream;
                    output.Write(buffer, 0, buffer.Length);
                    output.Close();
                    return;
                }

                string httpMethod = m.Result("$1");

                if (String.Equals(httpMethod, "jumpto", StringComparison.InvariantCultureIgnoreCase))
                {
                    ViewerHttpHandler vcb = new ViewerHttpHandler(on_http_method_jumpto);
                    this.BeginInvoke(vcb, new object[] { request, response });
                }
                else if (String.Equals(httpMethod, "setfilter", StringComparison.InvariantCultureIgnoreCase))
                {
                    ViewerHttpHandler vcb = new ViewerHttpHandler(on_http_method_setfilter);
                    this.BeginInvoke(vcb, new object[] { request, response });
                }
                else if (String.Equals(httpMethod, "rescanbookmarks", StringComparison.InvariantCultureIgnoreCase))
                {
                    ViewerHttpHandler vcb = new ViewerHttpHandler(on_http_method_rescanbookmarks);
                    this.BeginInvoke(vcb, new object[] { request, response });
                }
                else if (String.Equals(httpMethod, "refreshlog", StringComparison.InvariantCultureIgnoreCase))
                {
                    ViewerHttpHandler vcb = new ViewerHttpHandler(on_http_method_refreshlog);
                    this.BeginInvoke(vcb, new object[] { request, response });
                }
                else
                {
                    string srr = "<HTML><BODY>Unknown function name in URL</BODY></HTML>";
                    byte[] buffer = System.Text.Encoding.UTF8.GetBytes(srr);
                    // Get a response stream and write the response to it.
                    response.ContentType = "text/html";
                    response.ContentLength64 = buffer.Length;
                    System.IO.Stream output = response.OutputStream;
                    output.Write(buffer, 0, buffer.Length);
                    output.Close();
                }

            }
            catch (Exception e1)
            {
            }
            try
            {
                m_httpListener.BeginGetContext(new AsyncCallback(on_http_context_available), m_httpListener);
            }
            catch (Exception e3)
            {
            }
        }

        void on_http_method_rescanbookmarks(HttpListenerRequest request, HttpListenerResponse response)
        {
            string result = "Unknown result";
            if (this.ActiveMdiChild == null)
            {
                result = "Cannot rescan, no active window";
            }
            else if (this.ActiveMdiChild is LogWindow)
            {
                (this.ActiveMdiChild as LogWindow).rescan_bookmarks();
                result = "success";
            }
            else
            {
                result = "Cannot rescan, active window is not a log window type";
            }

            string output = String.Format("<HTML><BODY>{0}</BODY></HTML>", result);
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(output);
            // Get a response stream and write the response to it.
            response.ContentType = "text/html";
            response.ContentLength64 = buffer.Length;
            System.IO.Stream originalOutputStream = response.OutputStream;
            originalOutputStream.Write(buffer, 0, buffer.Length);
            originalOutputStream.Close();
        }

        void on_http_method_refreshlog(HttpListenerRequest request, HttpListenerResponse response)
        {
            string result = "Unknown result";
            if (this.ActiveMdiChild == null)
            {
                result = "Cannot refresh, no active window";
            }
            else if (this.ActiveMdiChild is LogWindow)
            {
                (this.ActiveMdiChild as LogWindow).refresh_log();
                result = "success";
            }
            else
            {
                result = "Cannot rescan, active window is not a log window type";
            }

            string output = String.Format("<HTML><BODY>{0}</BODY></HTML>", result);
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(output);
            // Get a response stream and write the response to it.
            response.ContentType = "text/html";
            response.ContentLength64 = buffer.Length;
            System.IO.Stream originalOutputStream = response.OutputStream;
            originalOutputStream.Write(buffer, 0, buffer.Length);
            originalOutputStream.Close();
        }

        void on_http_method_jumpto(HttpListenerRequest request, HttpListenerResponse response)
        {
            string result = "Unknown result";
            if (this.ActiveMdiChild == null)
            {
                result = "Cannot jump, no active window";
            }
            else if (this.ActiveMdiChild is LogWindow)
            {
                
                String time = request.QueryString.Get("time");
                String date = request.QueryString.Get("date");
                if (String.IsNullOrEmpty(time) && String.IsNullOrEmpty(date))
                {
                    result = "Both 'time' and 'date' cannot be empty in the query parameters of the URL";
                }
                else
                {
                    String utc = request.QueryString.Get("utc");
                    if (utc == null)
                        utc = "0";
                    bool utcInterpretation = 
                        (utc == "1") ||
                        String.Equals(utc, "true", StringComparison.InvariantCultureIgnoreCase) ||
                        String.Equals(utc, "yes", StringComparison.InvariantCultureIgnoreCase);
                    (this.ActiveMdiChild as LogWindow).JumpToTimestamp(date, time, utcInterpretation, true);
                    result = "success";
                }
            }
            else
            {
                result = "Cannot jump, active window is not a log window type";
            }

            string output = String.Format("<HTML><BODY>{0}</BODY></HTML>", result);
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(output);
            // Get a response stream and write the response to it.
            response.ContentType = "text/html";
            response.ContentLength64 = buffer.Length;
            System.IO.Stream originalOutputStream = response.OutputStream;
            originalOutputStream.Write(buffer, 0, buffer.Length);
            originalOutputStream.Close();
        }

        void on_http_method_setfilter(HttpListenerRequest request, HttpListenerResponse response)
        {
            string result = "Unknown result";
            if (this.ActiveMdiChild == null)
            {
                result = "Cannot set a filer, no active window";
            }
            else if (this.ActiveMdiChild is LogWindow)
            {
                StringBuilder sbx = new StringBuilder();
                Stream str = request.InputStream;
                byte[] buf = new byte[1024];
                int bytesRead = str.Read(buf, 0, 1024);
                while (bytesRead > 0)
                {
                    sbx.Append(System.Text.Encoding.UTF8.GetString(buf, 0, bytesRead));
                    bytesRead = str.Read(buf, 0, 1024);
                }

                ILogFilter newFilter = null;
                try
                {
                    newFilter = ILogFilter.create_from_xml(sbx.ToString());
                }
                catch (Exception ef6)
                {
                }

                if (newFilter == null)
                {
                    result = "Parse error handing filter data";
                }
                else
                {
                    (this.ActiveMdiChild as LogWindow).set_current_adhoc_filter(newFilter);
                    result = "success";
                }
            }
            else
            {
                result = "Cannot set a filer, active window is not a log window type";
            }

            string output = String.Format("<HTML><BODY>{0}</BODY></HTML>", result);
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(output);
            // Get a response stream and write the response to it.
            response.ContentType = "text/html";
            response.ContentLength64 = buffer.Length;
            System.IO.Stream originalOutputStream = response.OutputStream;
            originalOutputStream.Write(buffer, 0, buffer.Length);
            originalOutputStream.Close();
        }

        void locate_help_file()
        {
            //
            // First, are we happy just installing the help file at the same path as the application.
            // Or, should we install it somewhere else.
            //
            Assembly me = Assembly.GetExecutingAssembly();
            String myDir = Path.GetDirectoryName(me.Location);
            String myPathExecutableNameOnly = Path.GetFileNameWithoutExtension(me.Location);
            try
            {
                FileVersionInfo file = FileVersionInfo.GetVersionInfo(me.Location);
                String s1 = String.Format("{2}-{0}-{1}.chm", file.FileMajorPart, file.FileMinorPart, myPathExecutableNameOnly);
                if (File.Exists(Path.Combine(myDir, s1)))
                {
                    HELPFILE_NAME = Path.Combine(myDir, s1);
                    return;
                }
            }
            catch (Exception e2)
            {
            }

            // Second try..
            try
            {
                String s2 = String.Format("{0}.chm", myPathExecutableNameOnly);
                if (File.Exists(Path.Combine(myDir, s2)))
                {
                    HELPFILE_NAME = Path.Combine(myDir, s2);
                    return;
                }
            }
            catch (Exception e2)
            {
            }
        }




        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            if (disposing)
            {
                switch (this.WindowState)
                {
                    case FormWindowState.Maximized:
                        m_config.mainConfig.Maximized = true;
                        break;

                    case FormWindowState.Minimized:
                    case FormWindowState.Normal:
                        m_config.mainConfig.Maximized = false;
                        m_config.mainConfig.MainWindowWidth = this.m_lastRestoredPosition.Width;
                        m_config.mainConfig.MainWindowHeight = this.m_lastRestoredPosition.Height;
                        m_config.mainConfig.MainWindowLeft = this.m_lastRestoredPosition.Left;
                        m_config.mainConfig.MainWindowTop = this.m_lastRestoredPosition.Top;
                        break;

                    default:
                        m_config.mainConfig.Maximized = true;
                        break;
                }

                //
                // Source view splitter is separate...
                //
                if (m_config.mainConfig.ShowSourceView)
                {
                    m_config.mainConfig.MainWindowSourceSplitterPos = splitter1.SplitPosition;
                    Control[] cc = this.panelBottom.Controls.Find("splitContainer1", false);
                    if (cc.Length == 1)
                    {
                        System.Windows.Forms.SplitContainer s = cc[0] as System.Windows.Forms.SplitContainer;
                        m_config.mainConfig.MainWindowMessageDetailSplitterPos = s.SplitterDistance;
                    }
                }
                else
                {
                    m_config.mainConfig.MainWindowMessageDetailSplitterPos = this.splitter1.SplitPosition;
                }

                Configuration.Save(m_config);

                System.Windows.Forms.ToolStripManager.Renderer = m_previousToolStripManager;
                m_previousToolStripManager = null;
                m_privateToolStripManager = null;

                m_timerMessageDetailUpdate.Dispose();
                m_timerMessageDetailUpdate = null;
            }
            base.Dispose(disposing);
        }


        void timeZoneCycleToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            switch (m_config.mainConfig.TimeZoneOption)
            {
                default:
                case TimeZoneViewOption.eTimeZoneUTC:
                    timeZoneMyLocalToolStripMenuItem_Click(sender, e);
                    break;

                case TimeZoneViewOption.eTimeZoneMyLocal:
                    timeZoneLogLocalToolStripMenuItem_Click(sender, e);
                    break;

                case TimeZoneViewOption.eTimeZoneLogLocal:
                    timeZoneUniversalToolStripMenuItem_Click(sender, e);
                    break;
            }
        }


        void timeZoneMyLocalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (m_config.mainConfig.TimeZoneOption != TimeZoneViewOption.eTimeZoneMyLocal)
            {
                m_config.mainConfig.TimeZoneOption = TimeZoneViewOption.eTimeZoneMyLocal;

                // Walk all children, telling them about it...
                foreach (Form w in this.MdiChildren)
                {
                    if (w is LogWindow)
                    {
                        (w as LogWindow).NewTimeZoneSetting();
                    }
                    else if (w is histogram_window)
                    {
                        (w as histogram_window).NewTimeZoneSetting();
                    }
                    else if (w is context_attrib_report_window)
                    {
                        (w as context_attrib_report_window).NewTimeZoneSetting();
                    }
                }
            }
        }

        void timeZoneLogLocalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (m_config.mainConfig.TimeZoneOption != TimeZoneViewOption.eTimeZoneLogLocal)
            {
                m_config.mainConfig.TimeZoneOption = TimeZoneViewOption.eTimeZoneLogLocal;

                // Walk all children, telling them about it...
                foreach (Form w in this.MdiChildren)
                {
                    if (w is LogWindow)
                    {
                        (w as LogWindow).NewTimeZoneSetting();
                    }
                    else if (w is histogram_window)
                    {
                        (w as histogram_window).NewTimeZoneSetting();
                    }
                    else if (w is context_attrib_report_window)
                    {
                        (w as context_attrib_report_window).NewTimeZoneSetting();
                    }
                }
            }
        }

        void timeZoneUniversalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (m_config.mainConfig.TimeZoneOption != TimeZoneViewOption.eTimeZoneUTC)
            {
                m_config.mainConfig.TimeZoneOption = TimeZoneViewOption.eTimeZoneUTC;

                // Walk all children, telling them about it...
                foreach (Form w in this.MdiChildren)
                {
                    if (w is LogWindow)
                    {
                        (w as LogWindow).NewTimeZoneSetting();
                    }
                    else if (w is histogram_window)
                    {
                        (w as histogram_window).NewTimeZoneSetting();
                    }
                    else if (w is context_attrib_report_window)
                    {
                        (w as context_attrib_report_window).NewTimeZoneSetting();
                    }
                }
            }
        }

        void timeZoneToolStripMenuItem_DropDownOpening(object sender, System.EventArgs e)
        {
            timeZoneMyLocalToolStripMenuItem.Checked = false;
            timeZoneLogLocalToolStripMenuItem.Checked = false;
            timeZoneUniversalToolStripMenuItem.Checked = false;
            switch (m_config.mainConfig.TimeZoneOption)
            {
                case TimeZoneViewOption.eTimeZoneLogLocal:
                    timeZoneLogLocalToolStripMenuItem.Checked = true;
                    break;

                case TimeZoneViewOption.eTimeZoneMyLocal:
                    timeZoneMyLocalToolStripMenuItem.Checked = true;
                    break;

                case TimeZoneViewOption.eTimeZoneUTC:
                    timeZoneUniversalToolStripMenuItem.Checked = true;
                    break;

                default:
                    break;
            }
        }


        void optionsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {

            OptionsDialog q = new OptionsDialog();
            q.Icon = this.Icon;
            q.LoadConfig(m_config);
            if (q.ShowDialog() == DialogResult.OK)
            {
                Configuration beforeChanges = m_config.clone();
                q.SaveConfig(m_config);
                foreach (Form w in this.MdiChildren)
                {
                    if (w is LogWindow)
                    {
                        (w as LogWindow).newConfigAvailable(beforeChanges, m_config);
                    }
                }

                // Propagate p4 settings...
                lock (source_view.s_PerforceSettings)
                {
                    source_view.s_PerforceSettings.s_Perforce_UsePerforce = m_config.perforceConfig.UsePerforce;
                    source_view.s_PerforceSettings.s_Perforce_UsePerforceWeb = m_config.perforceConfig.UsePerforceWeb;

                    source_view.s_PerforceSettings.s_Perforce_Default_P4USER = m_config.perforceConfig.default_P4USER;
                    source_view.s_PerforceSettings.s_Perforce_Default_P4CLIENT = m_config.perforceConfig.default_P4CLIENT;
                    source_view.s_PerforceSettings.s_Perforce_Default_P4PORT = m_config.perforceConfig.default_P4PORT;
                    source_view.s_PerforceSettings.s_Perforce_Default_WEB = m_config.perforceConfig.default_WEB;

                    source_view.s_PerforceSettings.s_Perforce_Special_P4USER = m_config.perforceConfig.special_P4USER;
                    source_view.s_PerforceSettings.s_Perforce_Special_P4CLIENT = m_config.perforceConfig.special_P4CLIENT;
                    source_view.s_PerforceSettings.s_Perforce_Special_P4PORT = m_config.perforceConfig.special_P4PORT;
                    source_view.s_PerforceSettings.s_Perforce_Special_TIERS = m_config.perforceConfig.special_TIERS;
                    source_view.s_PerforceSettings.s_Perforce_Special_WEB = m_config.perforceConfig.special_WEB;
                }

                // Reload source view in case perforce related settings change...
                if (sourceViewWindow != null)
                {
                    sourceViewWindow.LoadNewFile(String.Empty, 0);
                    sourceViewWindow.LoadNewFile(m_strSavedMessageDetailFilename, m_uuuSavedMessageDetailLineNo);
                }

                //
                // Whittle down shared properties...
                //
                if (m_config.mainConfig.MRUSize > 0)
                {
                    while (m_config.mainConfig.MRUList.Count > m_config.mainConfig.MRUSize)
                    {
                        m_config.mainConfig.MRUList.RemoveAt(m_config.mainConfig.MRUList.Count - 1);
                    }
                }

                if (m_privateToolStripManager.FixMenuColorBug != m_config.mainConfig.HackMenuColorBug)
                {
                    m_privateToolStripManager.FixMenuColorBug = m_config.mainConfig.HackMenuColorBug;
                    this.menuStrip.Invalidate();
                }
            }
        }



        private void keyManagementToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Collect up any known GUIDs first...
                List<CryptoKeyId> knownKeyIds = new List<CryptoKeyId>();
                foreach (Form w in this.MdiChildren)
                {
                    if (w is LogWindow)
                    {
                        LogWindow lw = w as LogWindow;
                        if (lw != null)
                        {
                            lw.discover_crypto_ids(knownKeyIds);
                        }
                    }
                }

                key_management_dialog kmd = new key_management_dialog();
                kmd.EncryptionContext = this.LogContext;
                kmd.KnownKeys = knownKeyIds;
                kmd.Icon = this.Icon;
                kmd.ShowDialog(this);
                if (kmd.NewKeys.Count > 0)
                {
                    //
                    // On cancel, kmd.KnownKeys should not contain anything new...
                    //

                    //
                    // But if we did comit some, they were comitted immediatey into the
                    // Log reader context object...
                    //
                    StringBuilder sb = new StringBuilder();
                    foreach (CryptoKeyId kk1 in kmd.NewKeys)
                    {
                        bool appearsToBeBroken = false;
                        OnNewEncryptionPassphraseEntered(kk1, ref appearsToBeBroken);
                        if (appearsToBeBroken)
                        {
                            sb.Append(kk1.category());
                            sb.Append("/");
                            sb.Append(kk1.instance());
                            sb.Append(Environment.NewLine);
                        }
                    }

                    //
                    // Handle bad keys...
                    //
                    if ((this.ActiveMdiChild != null) && (this.ActiveMdiChild is LogWindow))
                    {
                        LogWindow lw = this.ActiveMdiChild as LogWindow;
                        lw.InternalFocusedItemChanged();
                    }
                    if (sb.Length > 0)
                    {
                        String warning = String.Format("The following keys were entered and appeared to fail decrypting some messages.\n{0}", sb.ToString());
                        MessageBox.Show(this, warning, "Failed Decryption", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "An error occurred while using the key management dialog.");
            }
        }


        void chooseFontMessageDetail_Click(object sender, System.EventArgs e)
        {
            try
            {
                FontDialog font = new FontDialog();
                font.FontMustExist = true;
                font.ShowApply = false;
                font.ShowColor = false;
                font.ShowEffects = false;
                font.ShowHelp = false;
                font.Font = textMessageDetail.Font;
                DialogResult fontResult = font.ShowDialog();
                if (fontResult != System.Windows.Forms.DialogResult.Cancel)
                {
                    textMessageDetail.Font = font.Font;
                    try
                    {
                        ConfigurationMain mainConfig = m_config.mainConfig;
                        mainConfig.MessageDetailFontFamilyName = font.Font.Name;
                        mainConfig.MessageDetailFontSize = font.Font.Size;
                    }
                    catch (System.Exception e2)
                    {
                        LogWindow.ShowStandardException(e2, "The new font was set but could not be save to the permanent configuration.");
                    }
                }
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "An error occurred while changing the display font.");
            }
        }


        void wordWrapToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            textMessageDetail.WordWrap = !textMessageDetail.WordWrap;
            try
            {
                ConfigurationMain mainConfig = m_config.mainConfig;
                mainConfig.MessageDetailWordWrap = textMessageDetail.WordWrap;
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "The word wrap setting was changed in this window but could not be saved to the permanent configuration.");
            }
        }

        void messageDetailQuickFilter_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if ((textMessageDetail.SelectionLength > 0) &&
                    (this.ActiveMdiChild is LogWindow))
                {
                    (this.ActiveMdiChild as LogWindow).AddQuickStringFilter(textMessageDetail.SelectedText);
                }
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "An error occurred while adjusting the filter.");
            }
        }

        internal void messageDetailShowContext_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                Configuration beforeChanges = m_config.clone();
                m_config.logWindowConfig.ShowContextInDetail = !m_config.logWindowConfig.ShowContextInDetail;

                foreach (Form w in this.MdiChildren)
                {
                    if (w is LogWindow)
                    {
                        (w as LogWindow).newConfigAvailable(beforeChanges, m_config);
                    }
                }
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "An error occurred while changing preferences.");
            }
        }

        void messageDetailContextMenuStrip_Opening(System.Object sender, System.EventArgs e)
        {
            foreach (ToolStripMenuItem t1 in this.textMessageDetail.ContextMenuStrip.Items)
            {
                if (t1.Text.IndexOf("wrap", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    t1.Checked = this.textMessageDetail.WordWrap;
                }
                else if (t1.Text.IndexOf("selection", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    t1.Enabled = 
                        (this.textMessageDetail.SelectionLength > 0) && 
                        (this.ActiveMdiChild is LogWindow);
                }
                else if (t1.Text.IndexOf("detail", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    t1.Checked = this.m_config.logWindowConfig.ShowContextInDetail;
                }
            }
        }

        void closeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild != null)
            {
                this.ActiveMdiChild.Close();
            }
        }

        void snipperToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            try
            {
                String p = Helpers.get_snipper_exe();
                if (p == String.Empty)
                {
                    String warning = "Unable to locate the log snipper utility.  The log snipper utility (logsnip-w32r-1-1.exe or similar) must be in the same path as this viewer.";
                    MessageBox.Show(this, warning, "PELMEDEX Log Viewer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                snipper_dialog sd = new snipper_dialog();
                sd.Icon = this.Icon;
                sd.SnipperBinary = p;
                foreach (Form w in this.MdiChildren)
                {
                    if (w is LogWindow)
                    {
                        LogWindow lw = w as LogWindow;
                        foreach (FileWithData f1 in lw.m_strFileNamesWithData)
                        {
                            sd.add_prepopulated_filename(f1);
                        }
                    }
                }

                {
                    DialogResult r = sd.ShowDialog(this);


                    if ((r == DialogResult.Yes) || (r == DialogResult.OK))
                    {

                        String f = sd.SnipperOutput;
                        if (File.Exists(f))
                        {
                            this.flushConfigurationSettings();
                            try
                            {
                                m_config.mainConfig.LastOpenDirectory = Path.GetDirectoryName(f);
                                LogWindow logwnd = new LogWindow(
                                    new FileWithData[] { new FileWithData(f) });

                                logwnd.MdiParent = this;
                                if (logwnd.OpenTheLogFileWithFeedback())
                                {
                                    logwnd.Show();
                                }
                                else
                                {
                                    logwnd.Dispose();
                                }
                            }
                            catch (Exception e2)
                            {
                                LogWindow.ShowStandardException(e2, String.Format("An error occurred while opening file '{0}'.", f));
                            }

                        }
                    }
                }
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "An error occurred while launching the snipper utility.");
            }
        }

        void copyToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            if ((sourceViewWindow!=null) && sourceViewWindow.Visible && sourceViewWindow.ContainsFocus)
            {
                sourceViewWindow.CopyToClipboard();
            }
            else if (textMessageDetail.ContainsFocus)
            {
                textMessageDetail.Copy();
            }
            else if ((this.ActiveMdiChild != null) &&
                     (this.ActiveMdiChild is LogWindow))
            {
                LogWindow lw = this.ActiveMdiChild as LogWindow;
                if (lw != null)
                {
                    lw.copyToolStripMenuItem_Click(sender, e);
                }
            }
            else if ((this.ActiveMdiChild != null) &&
                     (this.ActiveMdiChild is context_attrib_report_window))
            {
                context_attrib_report_window cw = this.ActiveMdiChild as context_attrib_report_window;
                if (cw != null)
                {
                    cw.copyToolStripMenuItem_Click(sender, e);
                }
            }
            else
            {
                textMessageDetail.Copy();
            }
        }

        void editSelectAllToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            if ((sourceViewWindow != null) && sourceViewWindow.Visible && sourceViewWindow.ContainsFocus)
            {
                sourceViewWindow.SelectAll();
            }
            else if (textMessageDetail.ContainsFocus)
            {
                textMessageDetail.SelectAll();
            }
            else if ((this.ActiveMdiChild != null) &&
                     (this.ActiveMdiChild is LogWindow))
            {
                LogWindow lw = this.ActiveMdiChild as LogWindow;
                if (lw != null)
                {
                    lw.editSelectAllToolStripMenuItem_Click(sender, e);
                }
            } 
        }

        void searchForwardToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            if ((sourceViewWindow != null) && sourceViewWindow.Visible && sourceViewWindow.ContainsFocus)
            {
                sourceViewWindow.searchForwardToolStripMenuItem_Click(sender, e);
            }
            else if (textMessageDetail.ContainsFocus)
            {
                this.textMessageDetail_searchForwardToolStripMenuItem_Click(sender, e);
            }
            else if (this.ActiveMdiChild is LogWindow)
            {
                LogWindow lw = this.ActiveMdiChild as LogWindow;
                if (lw != null)
                {
                    lw.searchForwardToolStripMenuItem_Click(sender, e);
                }
            }
            else if (this.ActiveMdiChild is context_attrib_report_window)
            {
                context_attrib_report_window cw = this.ActiveMdiChild as context_attrib_report_window;
                if (cw != null)
                {
                    cw.searchFindValueToolStripMenuItem_Click(sender, e);
                }
            }
            else
            {
                this.textMessageDetail_searchForwardToolStripMenuItem_Click(sender, e);
            }
        }

        void searchBackwardToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            if ((sourceViewWindow != null) && sourceViewWindow.Visible && sourceViewWindow.ContainsFocus)
            {
                sourceViewWindow.searchBackwardToolStripMenuItem_Click(sender, e);
            }
            else if (textMessageDetail.ContainsFocus)
            {
                this.textMessageDetail_searchBackwardToolStripMenuItem_Click(sender, e);
            }
            else if (this.ActiveMdiChild is LogWindow)
            {
                LogWindow lw = this.ActiveMdiChild as LogWindow;
                if (lw != null)
                {
                    lw.searchBackwardToolStripMenuItem_Click(sender, e);
                }
            }
            else if (this.ActiveMdiChild is context_attrib_report_window)
            {
                context_attrib_report_window cw = this.ActiveMdiChild as context_attrib_report_window;
                if (cw != null)
                {
                    cw.searchFindValueBackToolStripMenuItem_Click(sender, e);
                }
            }
            else
            {
                this.textMessageDetail_searchBackwardToolStripMenuItem_Click(sender, e);
            }
        }

        void searchForwardAgainToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            if ((sourceViewWindow != null) && sourceViewWindow.Visible && sourceViewWindow.ContainsFocus)
            {
                sourceViewWindow.searchForwardAgainToolStripMenuItem_Click(sender, e);
            }
            else if (textMessageDetail.ContainsFocus)
            {
                this.textMessageDetail_searchForwardAgainToolStripMenuItem_Click(sender, e);
            }
            else if (this.ActiveMdiChild is LogWindow)
            {
                LogWindow lw = this.ActiveMdiChild as LogWindow;
                if (lw != null)
                {
                    lw.searchForwardAgainToolStripMenuItem_Click(sender, e);
                }
            }
            else if (this.ActiveMdiChild is context_attrib_report_window)
            {
                context_attrib_report_window cw = this.ActiveMdiChild as context_attrib_report_window;
                if (cw != null)
                {
                    cw.searchFindAgainToolStripMenuItem_Click(sender, e);
                }
            }
            else
            {
                this.textMessageDetail_searchForwardAgainToolStripMenuItem_Click(sender, e);
            }
        }

        void searchBackwardAgainToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            if ((sourceViewWindow != null) && sourceViewWindow.Visible && sourceViewWindow.ContainsFocus)
            {
                sourceViewWindow.searchBackwardAgainToolStripMenuItem_Click(sender, e);
            }
            else if (textMessageDetail.ContainsFocus)
            {
                this.textMessageDetail_searchBackwardAgainToolStripMenuItem_Click(sender, e);
            }
            else if (this.ActiveMdiChild is LogWindow)
            {
                LogWindow lw = this.ActiveMdiChild as LogWindow;
                if (lw != null)
                {
                    lw.searchBackwardAgainToolStripMenuItem_Click(sender, e);
                }
            }
            else if (this.ActiveMdiChild is context_attrib_report_window)
            {
                context_attrib_report_window cw = this.ActiveMdiChild as context_attrib_report_window;
                if (cw != null)
                {
                    cw.searchFindAgainBackToolStripMenuItem_Click(sender, e);
                }
            }
            else
            {
                this.textMessageDetail_searchBackwardAgainToolStripMenuItem_Click(sender, e);
            }
        }

        void textMessageDetail_searchForwardToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            textMessageDetail_searchCommonToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
        }

        void textMessageDetail_searchBackwardToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            textMessageDetail_searchCommonToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
        }


        void textMessageDetail_searchForwardAgainToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            textMessageDetail_searchCommonAgainToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Forward);
        }

        void textMessageDetail_searchBackwardAgainToolStripMenuItem_Click(Object sender, System.EventArgs e)
        {
            textMessageDetail_searchCommonAgainToolStripMenuItem_Click(FilteredReader.EScanDirection.eScanDirection_Backward);
        }


        void textMessageDetail_searchCommonToolStripMenuItem_Click(FilteredReader.EScanDirection direction)
        {
            try
            {
                this.textMessageDetailSimpleSearcher.search(direction);
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "Catching exception while searching in the message detail window.");
            }
        }

        void textMessageDetail_searchCommonAgainToolStripMenuItem_Click(FilteredReader.EScanDirection direction)
        {
            try
            {
                this.textMessageDetailSimpleSearcher.search_again(direction);
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "Catching exception while searching in the message detail window.");
            }
        }




        void fileMenu_DropDownOpening(System.Object sender, System.EventArgs e)
        {
            bool activeChild = !(this.ActiveMdiChild == null);
            closeToolStripMenuItem.Enabled = activeChild;
        }

        void viewMenu_DropDownOpening(System.Object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild is LogWindow)
                {
                    LogWindow lw = this.ActiveMdiChild as LogWindow;
                    lw.viewToolStripMenuItem_DropDownOpening(sender, e);
                }
                else if (this.ActiveMdiChild is histogram_window)
                {
                    histogram_window lw = this.ActiveMdiChild as histogram_window;
                    lw.viewToolStripMenuItem_DropDownOpening(sender, e);
                }
                else if (this.ActiveMdiChild is context_attrib_report_window)
                {
                    context_attrib_report_window cw = this.ActiveMdiChild as context_attrib_report_window;
                }
            }
        }


        void contentsToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (!File.Exists(HELPFILE_NAME))
                {
                    throw new Exception("Help file not found.");
                }
                Help.ShowHelp(this, HELPFILE_NAME, HelpNavigator.TableOfContents);
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "An error case caught showing the help file.");
            }
        }

        void indexToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (!File.Exists(HELPFILE_NAME))
                {
                    throw new Exception("Help file not found.");
                }
                Help.ShowHelpIndex(this, HELPFILE_NAME);
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "An error case caught showing the help file.");
            }
        }

        void searchToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (!File.Exists(HELPFILE_NAME))
                {
                    throw new Exception("Help file not found.");
                }
                Help.ShowHelp(this, HELPFILE_NAME, HelpNavigator.Find, String.Empty);
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "An error case caught showing the help file.");
            }
        }

        void openHelpWithExternalViewer_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (!File.Exists(HELPFILE_NAME))
                {
                    throw new Exception("Help file not found.");
                }

                String xchmp = Helpers.get_exe_in_path("xchm");
                if (xchmp == String.Empty)
                {
                    xchmp = Helpers.get_exe_in_path("xchm.exe");
                }

                if (xchmp == String.Empty)
                {
                    String warning = "A suitable .chm help viewer was not found in your $PATH. To view help you can install the 'xCHM' viewer from http://xchm.sourceforge.net/ on your system.";
                    MessageBox.Show(this, warning, "Missing .chm Viewer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Process.Start(xchmp, String.Format("\"{0}\"", HELPFILE_NAME));
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "An error case caught showing the help file.");
            }
        }

        //
        // Common handlers:
        //
        void OpenFile(System.Object sender, System.EventArgs e)
        {
            try
            {
                flushConfigurationSettings();
                List<FileWithData> filenames = new List<FileWithData>();
                bool openMergedAsMerged = true;
                DialogResult okToOpen = PlatformSpecificFileOpen(filenames, out openMergedAsMerged);
                if (okToOpen == DialogResult.OK)
                {
                    m_firstOpenDialogUse = false;
                    // If they indicate merge is off, just blast out the names individually and open new
                    // windows...
                    if (!openMergedAsMerged || (filenames.Count < 2))
                    {
                        foreach (FileWithData filename in filenames)
                        {
                            try
                            {
                                m_config.mainConfig.LastOpenDirectory = Path.GetDirectoryName(filename.filename);
                                LogWindow logwnd = new LogWindow(
                                    new FileWithData[] { filename });

                                logwnd.MdiParent = this;
                                if (logwnd.OpenTheLogFileWithFeedback())
                                {
                                    logwnd.Show();
                                }
                                else
                                {
                                    logwnd.Dispose();
                                }
                            }
                            catch (Exception e2)
                            {
                                LogWindow.ShowStandardException(e2, String.Format("An error occurred while opening file '{0}'.", filename.filename));
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            if (filenames.Count > 0)
                            {
                                m_config.mainConfig.LastOpenDirectory = Path.GetDirectoryName(filenames[0].filename);
                            }

                            LogWindow logwnd = new LogWindow(filenames.ToArray());

                            logwnd.MdiParent = this;
                            if (logwnd.OpenTheLogFileWithFeedback())
                            {
                                logwnd.Show();
                            }
                            else
                            {
                                logwnd.Dispose();
                            }
                        }
                        catch (Exception e2)
                        {
                            LogWindow.ShowStandardException(e2, String.Format("An error occurred while opening file '{0}'.", Helpers.log_file_name_string(filenames)));
                        }
                    }
                }
            }
            catch (System.Exception e22)
            {
                LogWindow.ShowStandardException(e22, "An error occurred while opening a log file.");
            }
        }

        void ExitToolsStripMenuItem_Click(System.Object sender, 
                                         System.EventArgs e)
        {
            this.Close();
            Application.Exit();
        }


        void ToolBarToolStripMenuItem_Click(System.Object sender, 
                                           System.EventArgs e)
        {
            toolStrip.Visible = toolBarToolStripMenuItem.Checked;
        }


        void StatusBarToolStripMenuItem_Click(System.Object sender, 
                                             System.EventArgs e)
        {
            statusStrip.Visible = statusBarToolStripMenuItem.Checked;
        }

        void SourceViewToolStripButton_Click(System.Object sender,
                                              System.EventArgs e)
        {
            sourceViewToolStripMenuItem.Checked = !sourceViewToolStripMenuItem.Checked;
            this.SourceViewToolStripMenuItem_Click(sender, e);
        }

        void SourceViewToolStripMenuItem_Click(System.Object sender,
                                              System.EventArgs e)
        {
            try
            {
                m_config.mainConfig.ShowSourceView = sourceViewToolStripMenuItem.Checked;
                if (showSourceViewToolStripButton.Checked != m_config.mainConfig.ShowSourceView)
                {
                    showSourceViewToolStripButton.Checked = m_config.mainConfig.ShowSourceView;
                }

                if (sourceViewToolStripMenuItem.Checked != m_config.mainConfig.ShowSourceView)
                {
                    sourceViewToolStripMenuItem.Checked = m_config.mainConfig.ShowSourceView;
                }

                if (m_config.mainConfig.ShowSourceView)
                {
                    sourceViewWindow = new source_view();
                    sourceViewWindow.Dock = DockStyle.Fill;

                    System.Windows.Forms.SplitContainer splitContainer1 = new System.Windows.Forms.SplitContainer();
                    splitContainer1.Name = "splitContainer1";
                    splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
                    splitContainer1.Size = new System.Drawing.Size(292, 271);
                    splitContainer1.SplitterDistance = 97;
                    splitContainer1.TabIndex = 400;
                    splitContainer1.Dock = DockStyle.Fill;

                    panelBottom.Controls.RemoveByKey(this.textMessageDetail.Name);
                    panelBottom.Controls.RemoveByKey(this.labelMessageDetail.Name);
                    splitContainer1.Panel1.Controls.Add(sourceViewWindow);
                    splitContainer1.Panel2.Controls.Add(this.textMessageDetail);
                    splitContainer1.Panel2.Controls.Add(this.labelMessageDetail);
                    panelBottom.Controls.Add(splitContainer1);
                }
                else
                {
                    panelBottom.Controls.Clear();
                    panelBottom.Controls.Add(this.textMessageDetail);
                    panelBottom.Controls.Add(this.labelMessageDetail);

                    sourceViewWindow.Dispose();
                    sourceViewWindow = null;
                }
            }
            catch (Exception e1)
            {
            }
        }

        void CascadeToolStripMenuItem_Click(System.Object sender, 
                                           System.EventArgs e)
        {
            this.LayoutMdi(MdiLayout.Cascade);
        }

        void TileVerticleToolStripMenuItem_Click(System.Object sender, 
                                                System.EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileVertical);
        }

        void TileHorizontalToolStripMenuItem_Click(System.Object sender, 
                                                  System.EventArgs e)
        {
            this.LayoutMdi(MdiLayout.TileHorizontal);
        }

        void ArrangeIconsToolStripMenuItem_Click(System.Object sender, 
                                                System.EventArgs e)
        {
            this.LayoutMdi(MdiLayout.ArrangeIcons);
        }

        void CloseAllToolStripMenuItem_Click(System.Object sender, 
                                            System.EventArgs e)
        {
            foreach (Form childForm in this.MdiChildren)
            {
                childForm.Close();
            }
        }


        void CloseOthersToolStripMenuItem_Click(System.Object sender, 
                                               System.EventArgs e)
        {
            foreach (Form childForm in this.MdiChildren)
            {
                if (childForm != this.ActiveMdiChild)
                {
                    childForm.Close();
                }
            }
        }


        void aboutToolStripMenuItem_Click(System.Object sender, 
                                         System.EventArgs e)
        {
            about_dialog.show_about_dialog(this);
        }


        void traceConfigToolStripMenuItem_Click(System.Object sender, 
                                           System.EventArgs e)
        {
            try
            {
                try
                {
                    if ((m_savedTraceConfigProcId != 0) &&
                        (System.Environment.OSVersion.Platform == PlatformID.Win32NT))
                    {
                        Process p1 = Process.GetProcessById(m_savedTraceConfigProcId);
                        if (p1 != null)
                        {
                            ProcessModule pm = p1.MainModule;
                            if ((pm != null) && (-1 != pm.FileName.IndexOf(m_appTraceConfig)))
                            {
                                // Jackpot, the old process is still runnig and it is the right one...
                                Helpers.BestEffortBringWindowToTop(p1.MainWindowHandle);
                                return;
                            }
                        }
                    }
                }
                catch (Exception e4)
                {
                }
                m_savedTraceConfigProcId = 0;
            
                //
                // Create one, saving the PID so that if they come back and click a second
                // time we just raise the window...
                //
                String where = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), m_appTraceConfig);
                Process p = Process.Start(where);
                m_savedTraceConfigProcId = p != null ? p.Id : 0;
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2, "An error occurred while launching the trace config");
            }
        }

        void toolsMenu_DropDownOpening(Object sender, EventArgs e)
        {
            bool enableTrace = true;
            //
            // Only try to launch the trace config if it is present...
            //
            try
            {
                try
                {
                    if ((m_savedTraceConfigProcId != 0) &&
                        (System.Environment.OSVersion.Platform == PlatformID.Win32NT))
                    {
                        Process p1 = Process.GetProcessById(m_savedTraceConfigProcId);
                        if (p1 != null)
                        {
                            ProcessModule pm = p1.MainModule;
                            if ((pm != null) && (-1 != pm.FileName.IndexOf(m_appTraceConfig)))
                            {
                                enableTrace = true;
                                return;
                            }
                        }
                    }
                }
                catch (Exception e4)
                {
                    m_savedTraceConfigProcId = 0;
                }
                String where = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), m_appTraceConfig);
                if (!File.Exists(where))
                {
                    enableTrace = false;
                }
            }
            catch (Exception e2)
            {
            }
            finally
            {
                this.traceConfigToolStripMenuItem.Enabled = enableTrace;
            }
        }

        public Configuration Config
        {
            get { return m_config; }
        }

        public LogReaderContext LogContext
        {
            get { return m_logContext; }
        }

        public int CountOfChildrenByType(Type t)
        {
            //
            // Counts the number of currently open children of a certain type.  Unlike using
            // 'is' to ask the question, this caller must supply the exact dotnet type
            // to count...
            //
            int count = 0;
            Type childType;
            foreach (Form childForm in this.MdiChildren)
            {
                childType = childForm.GetType();
                if ((childType.Equals(t)) || (childType.IsSubclassOf(t)))
                {
                    ++count;
                }
            }

            return count;
        }

        private void m_timerMessageDetailUpdate_Tick(object sender, System.EventArgs e)
        {
            this.labelMessageDetail.Text = m_strSavedMessageDetailLabel;
            this.textMessageDetail.Text = m_strSavedMessageDetailText;
            m_timerMessageDetailUpdate.Stop();

            if (sourceViewWindow != null)
            {
                sourceViewWindow.LoadNewFile(m_strSavedMessageDetailFilename, m_uuuSavedMessageDetailLineNo);
            }
        }

        public void updateMessageDetail(LogWindow sender, LogMessage msg)
        {
            if ((sender != null) && (this.ActiveMdiChild != null) && (sender != this.ActiveMdiChild))
            {
                return;
            }

            if (msg == null)
            {
                m_strSavedMessageDetailLabel = "Message Detail";
                m_strSavedMessageDetailText = String.Empty;
                m_strSavedMessageDetailFilename = String.Empty;
                m_uuuSavedMessageDetailLineNo = 0;
            }
            else
            {
                m_strSavedMessageDetailLabel = String.Format("Message Detail ({0}:{1})", msg.file_name(), msg.line_number());
                m_strSavedMessageDetailFilename = msg.file_name();
                m_uuuSavedMessageDetailLineNo = msg.line_number();
                
                //
                // When we don't get a sender, we do a rough early-bail pass just so we can get
                // something back very quickly before going into the expensive paths below
                // which involve fetching -all- the context attributes and report them...
                //
                if (sender == null)
                {
                    m_strSavedMessageDetailText = msg.expand_format_message();
                }
                else
                {
                    StringBuilder sbuuu = new StringBuilder();
                    sbuuu.Append(sender.RenderLogColumnTextMessage(msg, false).TrimStart(new Char[0]));
                    
                    if (m_config.logWindowConfig.ShowContextInDetail)
                    {
                        try
                        {
                            ActiveAttributesVect_t attribs = msg.active_context_attributes;
                            ActiveAttributeValuesVect_t attribValues = msg.active_context_attribute_values;
                            int countOfIndices = ((attribs != null) && (attribValues != null)) ? Math.Min(attribs.Count, attribValues.Count) : 0;
                            if (countOfIndices > 0)
                            {
                                sbuuu.Append("\r\n");
                            }
                            for (int i = 0; i < countOfIndices; i++)
                            {
                                ContextAttribValRef contextAttribRef = attribs[i];
                                BinLogContextValue contextValue = attribValues[i];
                                BinLogContextAttribute contextAttribute = sender.LookupContextAttributeForId(contextAttribRef.attrib_id());
                                if (contextAttribute != null)
                                {
                                    String asString = i3trace_dotnet_reader_interop.expand_format_message(contextAttribute.display_format(), contextValue.ToString());
                                    sbuuu.Append(String.Format("\r\n[Context Attribute '{0}']: ", contextAttribute.description()));
                                    sbuuu.Append(asString);
                                }
                            }
                        }
                        catch (Exception ee)
                        {
                            sbuuu.Append("Error reading context attributes!  Msg=");
                            sbuuu.Append(ee.Message);
                        }
                    }
                    m_strSavedMessageDetailText = sbuuu.ToString();
                }

                m_strSavedMessageDetailText = Helpers.to_windows_newlines(m_strSavedMessageDetailText);
            }

            this.m_timerMessageDetailUpdate.Start();
        }


        public void updateSeekIndicator(bool bSeekActive)
        {

        }

        public void add_to_mru_list(FileWithData fileNameWithData)
        {
            try
            {
                for (int i = 0; i < m_config.mainConfig.MRUList.Count; i++)
                {
                    String element = (String)m_config.mainConfig.MRUList[i];
                    if (String.Compare(element, fileNameWithData.decorated_filename, true) == 0)
                    {
                        m_config.mainConfig.MRUList.RemoveAt(i);
                        --i;
                    }
                }

                m_config.mainConfig.MRUList.Insert(0, fileNameWithData.decorated_filename);
                if (m_config.mainConfig.MRUSize > 0)
                {
                    while (m_config.mainConfig.MRUList.Count > m_config.mainConfig.MRUSize)
                    {
                        m_config.mainConfig.MRUList.RemoveAt(m_config.mainConfig.MRUList.Count - 1);
                    }
                }
            }
            catch (System.Exception e1)
            {
            }
        }

        void reopenToolStripMenuItem_DropDownOpening(System.Object sender, System.EventArgs e)
        {

            try
            {
                this.reopenToolStripMenuItem.DropDownItems.Clear();
                if (this.m_config.mainConfig.MRUList.Count == 0)
                {
                    this.reopenToolStripMenuItem.DropDownItems.Add("(none)");
                }
                else
                {
                    for (int i = 0; i < this.m_config.mainConfig.MRUList.Count; i++)
                    {
                        FileWithData fn = FileWithData.from_string((String)this.m_config.mainConfig.MRUList[i]);
                        ToolStripMenuItem newItem = new ToolStripMenuItem();
                        newItem.Click += new System.EventHandler(this.reopenThisLog_Click);
                        newItem.Text = String.Format("&{0} {1}",
                                                     (i < 9) ? (i + 1).ToString() : ((Char)('A' + (i - 9))).ToString(),
                                                     fn.filename);
                        //
                        // Ugly HAX:  To store the decode tag we will overload the hated
                        // 'shortcut' display string..  //*chuckle*
                        //
                        newItem.ShortcutKeyDisplayString = fn.filename;
                        newItem.Tag = fn.extraData;
                        newItem.ShowShortcutKeys = false;
                        this.reopenToolStripMenuItem.DropDownItems.Add(newItem);
                    }
                }
            }
            catch (Exception ee)
            {}
        }


        void reopenThisLog_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
                if (
                    (tsmi == null) ||
                    (tsmi.ShortcutKeyDisplayString == null) ||
                    (tsmi.ShortcutKeyDisplayString == String.Empty))
                {
                    throw new ArgumentNullException("The menu item data is null, which is unexpected at this time");
                }

                //
                // Ugly HAX:  To store the decode tag we will overload the hated
                // 'shortcut' display string..  //*chuckle*
                //
                FileWithData fn = new FileWithData(tsmi.ShortcutKeyDisplayString, tsmi.Tag as String);

                //
                // Is the file still there?
                //
                if (File.Exists(fn.filename))
                {
                    m_config.mainConfig.LastOpenDirectory = Path.GetDirectoryName(fn.filename);
                    LogWindow logwnd = new LogWindow(
                        new FileWithData[] { fn });

                    logwnd.MdiParent = this;
                    if (logwnd.OpenTheLogFileWithFeedback())
                    {
                        logwnd.Show();
                    }
                    else
                    {
                        logwnd.Dispose();
                    }
                }
                else
                {
                    String info = String.Format("File '{0}' does not exist. Would you like to remove it from the MRU list?", fn.filename);
                    DialogResult r = MessageBox.Show(this, info, "PELMEDEX Log Viewer", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    if (r == DialogResult.Yes)
                    {
                        try
                        {
                            int i = 0;
                            while (i < this.m_config.mainConfig.MRUList.Count)
                            {
                                if (this.m_config.mainConfig.MRUList[i] == fn.decorated_filename)
                                {
                                    this.m_config.mainConfig.MRUList.RemoveAt(i);
                                }
                                else
                                {
                                    ++i;
                                }
                            }
                        }
                        catch (Exception ee)
                        {}
                    }
                }
            }
            catch (Exception e2)
            {
                LogWindow.ShowStandardException(e2);
            }
        }



        public void SetStatusBarLabel(String strText)
        {
            this.m_strSavedStatusText = strText;
            if (false == this.toolStripProgressBar.Visible)
            {
                this.toolStripStatusLabel.Text = (m_strSavedStatusText == null) || (m_strSavedStatusText == String.Empty) ? DEFAULT_STATUS_READY_STRING : m_strSavedStatusText;
            }
        }

        public void OnNewEncryptionPassphraseEntered(CryptoKeyId keyId, ref bool appearsNotToWork)
        {
            foreach (Form w in this.MdiChildren)
            {
                if (w is LogWindow)
                {

                    LogWindow lw = w as LogWindow;
                    if (lw != null)
                    {
                       lw.OnNewEncryptionPassphraseEntered(keyId, ref appearsNotToWork);
                    }
                }
            }
        }


        void flushConfigurationSettings()
        {
            //
            // Is there really any point in flushing window width and height stuff?  maybe.
            //
            try
            {
                if (this.ActiveMdiChild != null)
                {
                    LogWindow lw = this.ActiveMdiChild as LogWindow;
                    if (lw != null)
                    {
                        lw.writeConfigurationChanges();
                    }
                }
            }
            catch (Exception e2)
            {
            }
        }


        static void EchoUsage()
        {
            StringBuilder s = new StringBuilder();
            s.Append("PELMEDEX Log Viewer usage:");
            s.Append(Environment.NewLine);
            s.Append("lorbetia.exe [options] [files]");
            s.Append(Environment.NewLine);
            s.Append("     -h, --help      This usage message");
            s.Append(Environment.NewLine);
            s.Append("     -m, --merged    Open multiple files in a single merged reader");
            s.Append(Environment.NewLine);
            s.Append("     -v, --version   Show version info and exit");
            s.Append(Environment.NewLine);

            MessageBox.Show(s.ToString(), "PELMEDEX Log Viewer Usage", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        static void EchoVersion()
        {
            StringBuilder s = new StringBuilder();
            s.Append("PELMEDEX Log Viewer version: ");
            FileVersionInfo file = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            s.Append(file.FileVersion);
            s.Append(" [built ");
            s.Append(File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location).ToString());
            s.Append("]");
            s.Append(Environment.NewLine);
            MessageBox.Show(s.ToString(), "PELMEDEX Log Viewer Version", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        static internal Boolean ProcessEarlyCommandLine(String[] Args)
        {
            try
            {
                if ((Args == null) || (Args.Length == 0))
                {
                    return false;
                }

                bool bHandledSomething = false;
                foreach (String segment in Args)
                {
                    if (segment != null)
                    {
                        if (segment.Length > 0)
                        {
                            if ((segment[0] == '/') || (segment[0] == '-'))
                            {
                                //
                                // Options month...
                                //
                                if ((segment.Length > 1) && (segment[0] == '-') && (segment[1] == '-'))
                                {
                                    //
                                    // See if it's a long name option...
                                    //
                                    if (0 != String.Compare(segment.Substring(2), "merged"))
                                    {
                                        if (0 == String.Compare(segment.Substring(2), "version"))
                                        {
                                            EchoVersion();
                                            bHandledSomething = true;
                                            continue;
                                        }

                                        if (0 == String.Compare(segment.Substring(2), "help"))
                                        {
                                            EchoUsage();
                                            bHandledSomething = true;
                                            continue;
                                        }
                                    }

                                }
                                else
                                {
                                    //
                                    // See if it's single char options...
                                    //
                                    // 
                                    String substr = segment.Substring(1);
                                    for (int siasub = 0; siasub < substr.Length; siasub++)
                                    {
                                        char op = substr[siasub];
                                        switch (op)
                                        {
                                            case 'm': // --merged...
                                                // Handled elsewhere...
                                                break;

                                            case 'v':
                                                EchoVersion();
                                                bHandledSomething = true;
                                                break;

                                            case 'h':
                                                EchoUsage();
                                                bHandledSomething = true;
                                                break;

                                            default:
                                                // Might represent a filename, accept it here...
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return bHandledSomething;
            }
            catch (System.Exception e1)
            {
                LogWindow.ShowStandardException(e1, "An error occurred while processing command line parameters.");
            }

            return false;
        }


        void ProcessCommandLine(String[] Args)
        {
            try
            {
                //
                // Note: The Early CommandLine method, above, ought to trap some of
                // the more frequent or silly command line options, which would have
                // otherwise no-ood'ed themseleves on the side of a filename of some
                // description.
                //
                if ((Args == null) || (Args.Length == 0))
                {
                    return;
                }

                List<FileWithData> fileNames = new List<FileWithData>();
                bool mergeFlag = false;
                String jumpToTimeString = String.Empty;

                //
                // Assemble together a listing of files from the command line....
                //
                for (int i = 0; i < Args.Length; i++)
                {
                    String segment = Args[i];
                    if (segment != null)
                    {
                        if (segment.Length > 0)
                        {
                            if ((segment[0] == '/') || (segment[0] == '-'))
                            {
                                //
                                // Options month...
                                //
                                if ((segment.Length > 1) && (segment[0] == '-') && (segment[1] == '-'))
                                {
                                    if (0 == String.Compare(segment.Substring(2), "merged"))
                                    {
                                        mergeFlag = true;
                                    }

                                    if ((0 == String.Compare(segment.Substring(2), "jump", true)) && ((i + 1) < Args.Length))
                                    {
                                        ++i;
                                        jumpToTimeString = Args[i];
                                    }
                                    continue;
                                }
                                else
                                {
                                    //
                                    // See if it's single char options...
                                    //
                                    // 
                                    String substr = segment.Substring(1);
                                    for (int siasub = 0; siasub < substr.Length; siasub++)
                                    {
                                        char op = substr[siasub];
                                        switch (op)
                                        {
                                            case 'm': // --merged...
                                                mergeFlag = true;
                                                break;
                                        }

                                    }
                                    continue;
                                }
                            }
                        }

                        if (segment.Length > 0)
                        {
                            FileWithData ff = FileWithData.from_string(segment);
                            ff.filename = Path.GetFullPath(ff.filename);
                            if (File.Exists(ff.filename))
                            {
                                fileNames.Add(ff);
                            }
                        }
                    }
                }

                resolve_ambiguous_file_names(this, fileNames, null);

                //
                // By default, open each file into its own viewer window...
                //
                if ((fileNames.Count == 1) || (!mergeFlag))
                {
                    foreach (FileWithData filename in fileNames)
                    {
                        try
                        {
                            m_config.mainConfig.LastOpenDirectory = Path.GetDirectoryName(filename.filename);
                        }
                        catch (Exception e33)
                        {
                        }

                        try
                        {
                            LogWindow logwnd = new LogWindow(
                                new FileWithData[] { filename });

                            logwnd.InitialTimestamp = jumpToTimeString;
                            logwnd.MdiParent = this;
                            if (logwnd.OpenTheLogFileWithFeedback())
                            {
                                logwnd.Show();
                            }
                            else
                            {
                                logwnd.Dispose();
                            }
                        }
                        catch (Exception e2)
                        {
                            LogWindow.ShowStandardException(e2, String.Format("An error occurred while opening file '{0}'.", filename.filename));
                        }
                    }
                }
                else
                {
                    if (fileNames.Count > 1)
                    {
                        //
                        // Open a merged log viewer window...
                        //
                        foreach (FileWithData filename in fileNames)
                        {
                            try
                            {
                                m_config.mainConfig.LastOpenDirectory = Path.GetDirectoryName(filename.filename);
                            }
                            catch (Exception e33)
                            {
                            }
                        }
                        try
                        {
                            LogWindow logwnd = new LogWindow(
                                fileNames.ToArray());

                            logwnd.InitialTimestamp = jumpToTimeString;
                            logwnd.MdiParent = this;
                            if (logwnd.OpenTheLogFileWithFeedback())
                            {
                                logwnd.Show();
                            }
                            else
                            {
                                logwnd.Dispose();
                            }
                        }
                        catch (Exception e2)
                        {
                            LogWindow.ShowStandardException(e2, String.Format("An error occurred while opening file '{0}'.", Helpers.log_file_name_string(fileNames)));
                        }
                    }
                }
            }
            catch (System.Exception e1)
            {
                LogWindow.ShowStandardException(e1, "An error occurred while processing command line parameters.");
            }
        }



        void OnAskAboutAssocAtStartup(object sender, System.EventArgs e)
        {
            try
            {
                ask_file_assoc ask_file = new ask_file_assoc();
                DialogResult r = ask_file.ShowDialog(this);
                switch (r)
                {
                    case DialogResult.Ignore:
                        this.m_config.mainConfig.DontAskAboutFileAssoc = true;
                        break;

                    case DialogResult.Yes:
                    case DialogResult.OK:
                        Helpers.Win32SetExtensionAssoc();
                        break;

                    case DialogResult.No:
                        break;
                }
            }
            catch (System.Exception e1)
            {
                LogWindow.ShowStandardException(e1, "An error occurred while setting the file association.");
            }
        }


        DialogResult PlatformSpecificFileOpen(List<FileWithData> fileNamesWithData, out bool openMultipleFilesAsMerged)
        {
            PlatformID os_platform = System.Environment.OSVersion.Platform;
            if (os_platform == PlatformID.Win32NT)
            {
                return PlatformSpecificFileOpenWinXP(fileNamesWithData, out openMultipleFilesAsMerged);
            }
            else
            {
                return PlatformSpecificFileOpenDefault(fileNamesWithData, out openMultipleFilesAsMerged);
            }
        }

        DialogResult PlatformSpecificFileOpenWinXP(List<FileWithData> fileNamesWithData, out bool openMultipleFilesAsMerged)
        {
            String initDir;
            if (m_firstOpenDialogUse)
            {
                initDir = Helpers.massage_last_open_directory(m_config.mainConfig.LastOpenDirectory);

            }
            else
            {
                initDir = m_config.mainConfig.LastOpenDirectory;
            }

            BinLogSourceDefVector_t readerInfo = LogReader.registered_sources();
            String filter = Helpers.make_file_open_filter_pattern_string(readerInfo, true);

            ExtensibleDialogs.OpenFileDialog fileDialog = new ExtensibleDialogs.OpenFileDialog(
                initDir, "ininlog", "", filter, Helpers.todays_log_directory());

            bool ok = fileDialog.Show(this);
            if (ok)
            {
                fileNamesWithData.Clear();
                foreach (String filename in fileDialog.SelectedPaths)
                {
                    fileNamesWithData.Add(new FileWithData(filename.Trim()));
                }

                String selType = null;
                int filterIndex = fileDialog.FilterIndex - 2;
                if ((filterIndex >= 0) && (filterIndex < readerInfo.Count))
                {
                    selType = readerInfo[filterIndex].description();
                }
                MDIMainForm.resolve_ambiguous_file_names(this, fileNamesWithData, selType);

                openMultipleFilesAsMerged = fileDialog.OpenMultipleFilesInMergeReader;
                return System.Windows.Forms.DialogResult.OK;
            }

            openMultipleFilesAsMerged = true;
            return System.Windows.Forms.DialogResult.Cancel;
        }

        DialogResult PlatformSpecificFileOpenDefault(List<FileWithData> fileNamesWithData, out bool openMultipleFilesAsMerged)
        {
            openMultipleFilesAsMerged = true;
            BinLogSourceDefVector_t readerInfo = LogReader.registered_sources();
            String filter = Helpers.make_file_open_filter_pattern_string(readerInfo, false);
            OpenFileDialog fd1 = new OpenFileDialog();
            fd1.InitialDirectory = m_config.mainConfig.LastOpenDirectory;
            fd1.Filter = filter;
            fd1.Multiselect = true;
            if (m_firstOpenDialogUse)
            {
                fd1.InitialDirectory = Helpers.massage_last_open_directory(m_config.mainConfig.LastOpenDirectory);
            }
            DialogResult r = fd1.ShowDialog(this);
            if (r == DialogResult.OK)
            {
                fileNamesWithData.Clear();
                foreach (String filename in fd1.FileNames)
                {
                    fileNamesWithData.Add(new FileWithData(filename.Trim()));
                }

                String selType = null;
                int filterIndex = fd1.FilterIndex - 2;
                if ((filterIndex >= 0) && (filterIndex < readerInfo.Count))
                {
                    selType = readerInfo[filterIndex].description();
                }
                MDIMainForm.resolve_ambiguous_file_names(this, fileNamesWithData, selType);
            }

            return r;
        }

        static internal void resolve_ambiguous_file_names(
            System.Windows.Forms.Form parentForm,
            List<FileWithData> fileNamesWithData,
            String selectedSourceType)
        {
            for (int i = 0; i < fileNamesWithData.Count; i++)
            {
                FileWithData tuu1 = fileNamesWithData[i];
                String exten = Path.GetExtension(tuu1.filename);
                if ((0 == String.Compare(exten, ".evt", true))
                    && (String.IsNullOrEmpty(tuu1.extraData)))
                {
                    String selection = null;
                    //
                    // Even thought dot evt is ambiguous, 70% of people will be
                    // popped up a dialog everytime they open a LOT event file this way,
                    // which is why we cross-correlate with the selected file type
                    // here...
                    //
                    if (!String.IsNullOrEmpty(selectedSourceType))
                    {
                        int iofevents = selectedSourceType.IndexOf("event", StringComparison.InvariantCultureIgnoreCase);
                        if (iofevents > -1)
                        {
                            int iofllog = selectedSourceType.IndexOf("log", iofevents, StringComparison.InvariantCultureIgnoreCase);
                            if (iofllog > -1)
                            {
                                if (selectedSourceType.IndexOf("Application", StringComparison.InvariantCultureIgnoreCase) > -1)
                                {
                                    selection = "Application";
                                }
                                else if (selectedSourceType.IndexOf("System", StringComparison.InvariantCultureIgnoreCase) > -1)
                                {
                                    selection = "System";
                                }
                                else if (selectedSourceType.IndexOf("Security", StringComparison.InvariantCultureIgnoreCase) > -1)
                                {
                                    selection = "Security";
                                }
                            }
                        }
                    }

                    if (String.IsNullOrEmpty(selection))
                    {
                        ambiguous_source_dialog asd1 = new ambiguous_source_dialog();
                        asd1.Icon = parentForm.Icon;
                        asd1.set_selection_list(
                            new String[]{
                                "Application Event Log",
                                "Security Event Log",
                                "System Event Log"
                                }
                        );
                        asd1.selection_index = 0;
                        asd1.ambiguous_file_name = tuu1.filename;
                        if (asd1.ShowDialog(parentForm) == DialogResult.OK)
                        {
                            switch (asd1.selection_index)
                            {
                                case 0: selection = "Application"; break;
                                case 1: selection = "Security"; break;
                                case 2: selection = "System"; break;
                            }
                        }
                    }

                    if (String.IsNullOrEmpty(selection))
                    {
                        // Fallback...
                        selection = "Application";
                    }

                    tuu1.extraData = selection;
                }
            }
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDIMainForm));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reopenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.snipperToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSelectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchPreSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.searchForwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchBackwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchForwardAgainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchBackwardAgainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sourceViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timeZoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timeZoneMyLocalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timeZoneLogLocalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timeZoneUniversalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timeZoneCycleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keyManagementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.traceConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.cascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeOthersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arrangeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.showSourceViewToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelMessageDetail = new System.Windows.Forms.Label();
            this.textMessageDetail = new System.Windows.Forms.TextBox();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            //
            // menuStrip
            //
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.fileMenu,
                this.editMenu,
                this.viewMenu,
                this.toolsMenu,
                this.windowsMenu,
                this.helpMenu});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.MdiWindowListItem = this.windowsMenu;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(968, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "MenuStrip";
            //
            // fileMenu
            //
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.openToolStripMenuItem,
                this.reopenToolStripMenuItem,
                this.closeToolStripMenuItem,
                this.snipperToolStripMenuItem,
                this.toolStripSeparator4,
                this.exitToolStripMenuItem});
            this.fileMenu.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(35, 20);
            this.fileMenu.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.fileMenu.MergeIndex = 1;
            this.fileMenu.Text = "&File";
            //
            // openToolStripMenuItem
            //
            this.openToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripMenuItem.Image")));
            this.openToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenFile);
            this.openToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.openToolStripMenuItem.MergeIndex = 3;
            //
            // reopenToolStripMenuItem
            //
            this.reopenToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripMenuItem.Image")));
            this.reopenToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.reopenToolStripMenuItem.Name = "reopenToolStripMenuItem";
            this.reopenToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.reopenToolStripMenuItem.Text = "&Reopen";
            this.reopenToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.reopenToolStripMenuItem.MergeIndex = 4;
            //
            // closeToolStripMenuItem
            //
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.closeToolStripMenuItem.MergeIndex = 6;
            //
            // snipperToolStripMenuItem
            //
            this.snipperToolStripMenuItem.Name = "snipperToolStripMenuItem";
            this.snipperToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.snipperToolStripMenuItem.Text = "&Snip/Merge Log File(s)...";
            this.snipperToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.snipperToolStripMenuItem.MergeIndex = 7;
            //
            // toolStripSeparator4
            //
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(148, 6);
            this.toolStripSeparator4.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.toolStripSeparator4.MergeIndex = 9;
            //
            // exitToolStripMenuItem
            //
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolsStripMenuItem_Click);
            this.exitToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.exitToolStripMenuItem.MergeIndex = 11;
            //
            // editMenu
            //
            this.editMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.copyToolStripMenuItem,
                this.editSelectAllToolStripMenuItem,
                this.searchPreSeparator,
                this.searchForwardToolStripMenuItem,
                this.searchBackwardToolStripMenuItem,
                this.searchForwardAgainToolStripMenuItem,
                this.searchBackwardAgainToolStripMenuItem});
            this.editMenu.Name = "editMenu";
            this.editMenu.Size = new System.Drawing.Size(41, 20);
            this.editMenu.Text = "&Edit";
            this.editMenu.MergeAction = System.Windows.Forms.MergeAction.Append;
            //
            // copyToolStripMenuItem
            //
            this.copyToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.copyToolStripMenuItem.MergeIndex = 0;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.copyToolStripMenuItem.Text = "&Copy";
            this.copyToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+C";
            this.copyToolStripMenuItem.ShowShortcutKeys = true;
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            //
            // editSelectAllToolStripMenuItem
            //
            this.editSelectAllToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.editSelectAllToolStripMenuItem.MergeIndex = 2;
            this.editSelectAllToolStripMenuItem.Name = "editSelectAllToolStripMenuItem";
            this.editSelectAllToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.editSelectAllToolStripMenuItem.Text = "Select &All";
            this.editSelectAllToolStripMenuItem.ShowShortcutKeys = true;
            this.editSelectAllToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+A";
            this.editSelectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            //
            // searchPreSeparator
            //
            this.searchPreSeparator.Name = "searchPreSeparator";
            this.searchPreSeparator.Size = new System.Drawing.Size(148, 6);
            this.searchPreSeparator.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.searchPreSeparator.MergeIndex = 3;
            //
            // searchForwardToolStripMenuItem
            //
            this.searchForwardToolStripMenuItem.Name = "searchForwardToolStripMenuItem";
            this.searchForwardToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchForwardToolStripMenuItem.Text = "Search &Forward...";
            this.searchForwardToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+F";
            this.searchForwardToolStripMenuItem.ShowShortcutKeys = true;
            this.searchForwardToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.searchForwardToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.searchForwardToolStripMenuItem.MergeIndex = 4;
            //
            // searchBackwardToolStripMenuItem
            //
            this.searchBackwardToolStripMenuItem.Name = "searchBackwardToolStripMenuItem";
            this.searchBackwardToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchBackwardToolStripMenuItem.Text = "Search &Backward...";
            this.searchBackwardToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+F";
            this.searchBackwardToolStripMenuItem.ShowShortcutKeys = true;
            this.searchBackwardToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.F)));
            this.searchBackwardToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.searchBackwardToolStripMenuItem.MergeIndex = 5;
            //
            // searchForwardAgainToolStripMenuItem
            //
            this.searchForwardAgainToolStripMenuItem.Name = "searchForwardAgainToolStripMenuItem";
            this.searchForwardAgainToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchForwardAgainToolStripMenuItem.Text = "Search Forward Again";
            this.searchForwardAgainToolStripMenuItem.ShortcutKeyDisplayString = "F3";
            this.searchForwardAgainToolStripMenuItem.ShowShortcutKeys = true;
            this.searchForwardAgainToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.searchForwardAgainToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.searchForwardAgainToolStripMenuItem.MergeIndex = 6;
            //
            // searchBackwardAgainToolStripMenuItem
            //
            this.searchBackwardAgainToolStripMenuItem.Name = "searchBackwardAgainToolStripMenuItem";
            this.searchBackwardAgainToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchBackwardAgainToolStripMenuItem.Text = "Search Backward Again";
            this.searchBackwardAgainToolStripMenuItem.ShortcutKeyDisplayString = "Shift+F3";
            this.searchBackwardAgainToolStripMenuItem.ShowShortcutKeys = true;
            this.searchBackwardAgainToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3)));
            this.searchBackwardAgainToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.searchBackwardAgainToolStripMenuItem.MergeIndex = 7;
            //
            // viewMenu
            //
            this.viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolBarToolStripMenuItem,
                this.statusBarToolStripMenuItem,
                this.sourceViewToolStripMenuItem,
                this.timeZoneToolStripMenuItem});
            this.viewMenu.Name = "viewMenu";
            this.viewMenu.Size = new System.Drawing.Size(41, 20);
            this.viewMenu.Text = "&View";
            this.viewMenu.MergeAction = System.Windows.Forms.MergeAction.Append;
            //
            // toolBarToolStripMenuItem
            //
            this.toolBarToolStripMenuItem.Checked = true;
            this.toolBarToolStripMenuItem.CheckOnClick = true;
            this.toolBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolBarToolStripMenuItem.Name = "toolBarToolStripMenuItem";
            this.toolBarToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.toolBarToolStripMenuItem.Text = "&Toolbar";
            this.toolBarToolStripMenuItem.Click += new System.EventHandler(this.ToolBarToolStripMenuItem_Click);
            this.toolBarToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.toolBarToolStripMenuItem.MergeIndex = 68;
            //
            // statusBarToolStripMenuItem
            //
            this.statusBarToolStripMenuItem.Checked = true;
            this.statusBarToolStripMenuItem.CheckOnClick = true;
            this.statusBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
            this.statusBarToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.statusBarToolStripMenuItem.Text = "&Status Bar";
            this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.StatusBarToolStripMenuItem_Click);
            this.statusBarToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.statusBarToolStripMenuItem.MergeIndex = 99;
            //
            // sourceViewToolStripMenuItem
            //
            this.sourceViewToolStripMenuItem.Checked = true;
            this.sourceViewToolStripMenuItem.CheckOnClick = true;
            this.sourceViewToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sourceViewToolStripMenuItem.Name = "sourceViewToolStripMenuItem";
            this.sourceViewToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.sourceViewToolStripMenuItem.Text = "Source &View";
            this.sourceViewToolStripMenuItem.Click += new System.EventHandler(this.SourceViewToolStripMenuItem_Click);
            this.sourceViewToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.sourceViewToolStripMenuItem.MergeIndex = 100;
            //
            // timeZoneToolStripMenuItem
            //
            this.timeZoneToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.timeZoneMyLocalToolStripMenuItem,
                this.timeZoneLogLocalToolStripMenuItem,
                this.timeZoneUniversalToolStripMenuItem,
                this.timeZoneCycleToolStripMenuItem});
            this.timeZoneToolStripMenuItem.Name = "timeZoneToolStripMenuItem";
            this.timeZoneToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.timeZoneToolStripMenuItem.Text = "Time &Zone Setting";
            this.timeZoneToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.timeZoneToolStripMenuItem.MergeIndex = 10;
            //
            // timeZoneMyLocalToolStripMenuItem
            //
            this.timeZoneMyLocalToolStripMenuItem.Name = "timeZoneMyLocalToolStripMenuItem";
            this.timeZoneMyLocalToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.timeZoneMyLocalToolStripMenuItem.Text = "My &Local Time Zone";
            this.timeZoneMyLocalToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.timeZoneMyLocalToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+T";
            this.timeZoneMyLocalToolStripMenuItem.ShowShortcutKeys = true;
            this.timeZoneMyLocalToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.None;
            //
            // timeZoneLogLocalToolStripMenuItem
            //
            this.timeZoneLogLocalToolStripMenuItem.Name = "timeZoneLogLocalToolStripMenuItem";
            this.timeZoneLogLocalToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.timeZoneLogLocalToolStripMenuItem.Text = "Log &Creator's Time Zone";
            this.timeZoneLogLocalToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.timeZoneLogLocalToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+T";
            this.timeZoneLogLocalToolStripMenuItem.ShowShortcutKeys = true;
            this.timeZoneLogLocalToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.None;
            //
            // timeZoneUniversalToolStripMenuItem
            //
            this.timeZoneUniversalToolStripMenuItem.Name = "timeZoneUniversalToolStripMenuItem";
            this.timeZoneUniversalToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.timeZoneUniversalToolStripMenuItem.Text = "&Universal Coordinated Time";
            this.timeZoneUniversalToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.timeZoneUniversalToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+T";
            this.timeZoneUniversalToolStripMenuItem.ShowShortcutKeys = true;
            this.timeZoneUniversalToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.None;
            //
            // timeZoneCycleToolStripMenuItem
            //
            this.timeZoneCycleToolStripMenuItem.Name = "timeZoneCycleToolStripMenuItem ";
            this.timeZoneCycleToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.timeZoneCycleToolStripMenuItem.Text = "Cycle Time Zones";
            this.timeZoneCycleToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.timeZoneCycleToolStripMenuItem.Visible = false;
            this.timeZoneCycleToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+T";
            this.timeZoneCycleToolStripMenuItem.ShowShortcutKeys = true;
            this.timeZoneCycleToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.T)));
            //
            // toolsMenu
            //
            this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.optionsToolStripMenuItem,
                this.keyManagementToolStripMenuItem,
                this.traceConfigToolStripMenuItem});
            this.toolsMenu.Name = "toolsMenu";
            this.toolsMenu.Size = new System.Drawing.Size(44, 20);
            this.toolsMenu.Text = "&Tools";
            //
            // optionsToolStripMenuItem
            //
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.optionsToolStripMenuItem.Text = "&Options...";
            //
            // keyManagementToolStripMenuItem
            //
            this.keyManagementToolStripMenuItem.Name = "keyManagementToolStripMenuItem";
            this.keyManagementToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.keyManagementToolStripMenuItem.Text = "&Key Management...";
            //
            // traceConfigToolStripMenuItem
            //
            this.traceConfigToolStripMenuItem.Name = "traceConfigToolStripMenuItem";
            this.traceConfigToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.traceConfigToolStripMenuItem.Text = "Launch Trace&Config";
            //
            // windowsMenu
            //
            this.windowsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.cascadeToolStripMenuItem,
                this.tileVerticalToolStripMenuItem,
                this.tileHorizontalToolStripMenuItem,
                this.closeAllToolStripMenuItem,
                this.closeOthersToolStripMenuItem,
                this.arrangeIconsToolStripMenuItem});
            this.windowsMenu.Name = "windowsMenu";
            this.windowsMenu.Size = new System.Drawing.Size(62, 20);
            this.windowsMenu.Text = "&Windows";
            //
            // cascadeToolStripMenuItem
            //
            this.cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
            this.cascadeToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.cascadeToolStripMenuItem.Text = "&Cascade";
            this.cascadeToolStripMenuItem.Click += new System.EventHandler(this.CascadeToolStripMenuItem_Click);
            //
            // tileVerticalToolStripMenuItem
            //
            this.tileVerticalToolStripMenuItem.Name = "tileVerticalToolStripMenuItem";
            this.tileVerticalToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.tileVerticalToolStripMenuItem.Text = "Tile &Vertical";
            this.tileVerticalToolStripMenuItem.Click += new System.EventHandler(this.TileVerticleToolStripMenuItem_Click);
            //
            // tileHorizontalToolStripMenuItem
            //
            this.tileHorizontalToolStripMenuItem.Name = "tileHorizontalToolStripMenuItem";
            this.tileHorizontalToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.tileHorizontalToolStripMenuItem.Text = "Tile &Horizontal";
            this.tileHorizontalToolStripMenuItem.Click += new System.EventHandler(this.TileHorizontalToolStripMenuItem_Click);
            //
            // closeAllToolStripMenuItem
            //
            this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
            this.closeAllToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.closeAllToolStripMenuItem.Text = "C&lose All";
            this.closeAllToolStripMenuItem.Click += new System.EventHandler(this.CloseAllToolStripMenuItem_Click);
            //
            // closeOthersToolStripMenuItem
            //
            this.closeOthersToolStripMenuItem.Name = "closeOthersToolStripMenuItem";
            this.closeOthersToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.closeOthersToolStripMenuItem.Text = "Close &Others";
            this.closeOthersToolStripMenuItem.Click += new System.EventHandler(this.CloseOthersToolStripMenuItem_Click);
            //
            // arrangeIconsToolStripMenuItem
            //
            this.arrangeIconsToolStripMenuItem.Name = "arrangeIconsToolStripMenuItem";
            this.arrangeIconsToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.arrangeIconsToolStripMenuItem.Text = "&Arrange Icons";
            this.arrangeIconsToolStripMenuItem.Click += new System.EventHandler(this.ArrangeIconsToolStripMenuItem_Click);
            //
            // helpMenu
            //
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.contentsToolStripMenuItem,
                this.indexToolStripMenuItem,
                this.searchToolStripMenuItem,
                this.toolStripSeparator8,
                this.aboutToolStripMenuItem});
            this.helpMenu.Name = "helpMenu";
            this.helpMenu.Size = new System.Drawing.Size(40, 20);
            this.helpMenu.Text = "&Help";
            //
            // contentsToolStripMenuItem
            //
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1)));
            this.contentsToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.contentsToolStripMenuItem.Text = "&Contents";
            //
            // indexToolStripMenuItem
            //
            this.indexToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("indexToolStripMenuItem.Image")));
            this.indexToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            this.indexToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.indexToolStripMenuItem.Text = "&Index";
            //
            // searchToolStripMenuItem
            //
            this.searchToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("searchToolStripMenuItem.Image")));
            this.searchToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            this.searchToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.searchToolStripMenuItem.Text = "&Search";
            //
            // toolStripSeparator8
            //
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(170, 6);
            //
            // aboutToolStripMenuItem
            //
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.aboutToolStripMenuItem.Text = "&About ...";
            //
            // toolStrip
            //
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.openToolStripButton,
                this.toolStripSeparator1,
                this.showSourceViewToolStripButton,
                this.helpToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(968, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "ToolStrip";
            //
            // openToolStripButton
            //
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripButton.Image")));
            this.openToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.openToolStripButton.Text = "Open";
            this.openToolStripButton.Click += new System.EventHandler(this.OpenFile);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            //
            // showSourceViewToolStripButton
            //
            this.showSourceViewToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showSourceViewToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("showSourceViewToolStripButton.Image")));
            this.showSourceViewToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.showSourceViewToolStripButton.Name = "showSourceViewToolStripButton";
            this.showSourceViewToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.showSourceViewToolStripButton.Text = "Show Source View";
            this.showSourceViewToolStripButton.CheckOnClick = true;
            //
            // helpToolStripButton
            //
            this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("helpToolStripButton.Image")));
            this.helpToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.helpToolStripButton.Text = "Help";
            //
            // statusStrip
            //
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripProgressBar,
                this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 488);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(968, 22);
            this.statusStrip.TabIndex = 23;
            this.statusStrip.Text = "StatusStrip";
            //
            // toolStripStatusLabel
            //
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(38, 17);
            this.toolStripStatusLabel.Text = DEFAULT_STATUS_READY_STRING;
            //
            // toolStripProgressBar
            //
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(138, 16);
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.toolStripProgressBar.MarqueeAnimationSpeed = 75;
            //
            // splitter1
            //
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 305);
            this.splitter1.MinSize = 5;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(968, 4);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            //
            // panelBottom
            //
            this.panelBottom.Controls.Add(this.textMessageDetail);
            this.panelBottom.Controls.Add(this.labelMessageDetail);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 308);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(968, 180);
            this.panelBottom.TabIndex = 5;
            //
            // labelMessageDetail
            //
            this.labelMessageDetail.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelMessageDetail.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMessageDetail.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.labelMessageDetail.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelMessageDetail.Location = new System.Drawing.Point(0, 0);
            this.labelMessageDetail.Name = "labelMessageDetail";
            this.labelMessageDetail.Size = new System.Drawing.Size(968, 16);
            this.labelMessageDetail.TabIndex = 0;
            this.labelMessageDetail.Text = "Message Detail";
            //
            // textMessageDetail
            //
            this.textMessageDetail.BackColor = System.Drawing.SystemColors.Window;
            this.textMessageDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textMessageDetail.HideSelection = false;
            this.textMessageDetail.Location = new System.Drawing.Point(0, 16);
            this.textMessageDetail.Multiline = true;
            this.textMessageDetail.Name = "textMessageDetail";
            this.textMessageDetail.ReadOnly = true;
            this.textMessageDetail.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textMessageDetail.WordWrap = true;
            this.textMessageDetail.Size = new System.Drawing.Size(968, 164);
            this.textMessageDetail.TabIndex = 1;
            //
            // MDIMainForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(968, 510);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MDIMainForm";
            this.Text = "PELMEDEX Log Viewer";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip;
        internal System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileHorizontalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reopenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem snipperToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenu;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editSelectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator searchPreSeparator;
        private System.Windows.Forms.ToolStripMenuItem searchForwardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchBackwardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchForwardAgainToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchBackwardAgainToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewMenu;
        private System.Windows.Forms.ToolStripMenuItem toolBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sourceViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem timeZoneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem timeZoneMyLocalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem timeZoneLogLocalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem timeZoneUniversalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem timeZoneCycleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsMenu;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem keyManagementToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem traceConfigToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem windowsMenu;
        private System.Windows.Forms.ToolStripMenuItem cascadeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileVerticalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeOthersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem arrangeIconsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpMenu;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem indexToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripButton showSourceViewToolStripButton;
        private System.Windows.Forms.ToolStripButton helpToolStripButton;
        private System.Windows.Forms.ToolTip ToolTip;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Label labelMessageDetail;
        private System.Windows.Forms.TextBox textMessageDetail;

        #endregion
    }
}
