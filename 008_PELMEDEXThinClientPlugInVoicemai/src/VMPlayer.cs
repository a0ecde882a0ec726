/*
 * Plays the current voicemail either locally on the PC speakers or through the server to a phone
 * target taken from PlaybackInfo. For local play it asks DownloadManager for a local file. If none
 * exists, it queues a download and sets _playWhenDownloaded, so OnDownloadCompleted calls Play
 * again. A 200 ms timer updates the progress bar and time label and stops playback when it ends.
 * Server callbacks and DownloadManager events may arrive off the UI thread and are marshalled with
 * BeginInvoke. Changing the container, pressing Stop, removing the local file or disposing the
 * control all end in StopPlaying.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using PELMEDEX.Audio;
using PELMEDEX.IceLib.UnifiedMessaging;

namespace PELMEDEX.ThinClient.PlugIn.Voicemail
{
    /// <summary>
    /// The player under the voicemail list: the playback choice (PlaybackInfo) and Play/Stop for the selected voicemail.
    /// On the PC speakers it plays the downloaded recording (downloading it first when there is no local copy); on a
    /// telephone or station the server plays it.
    /// </summary>
    public class VMPlayer : UserControl
    {
        private PlaybackInfo playbackInfo;
        private Button btnPlay;
        private Button btnStop;
        private ProgressBar barPosition;
        private Label lblTime;
        private Label lblStatus;
        private Timer timerPosition;

        private VoicemailAttachmentContainer _container;
        /// <summary>
        /// Non-null only while a local recording is open; StopPlaying disposes and clears it.
        /// </summary>
        private IAudio _audio;
        /// <summary>
        /// True from the moment Play queues a download for _container until that download completes
        /// or the container changes.
        /// </summary>
        private bool _playWhenDownloaded;

        public event EventHandler RefreshList;
        public event EventHandler DeleteItem;

        public VMPlayer()
        {
            InitializeComponent();
            // Re-raised with this control as the sender.
            playbackInfo.RefreshList += delegate(object sender, EventArgs e) { if (RefreshList != null) RefreshList(this, e); };
            playbackInfo.DeleteItem += delegate(object sender, EventArgs e) { if (DeleteItem != null) DeleteItem(this, e); };
            // DownloadManager is a shared instance that keeps these handlers; Dispose removes them
            // again.
            DownloadManager.Instance.DownloadCompleted += OnDownloadCompleted;
            DownloadManager.Instance.RemovingLocalFile += OnRemovingLocalFile;
        }

        public bool DeleteEnabled
        {
            get { return playbackInfo.DeleteEnabled; }
            set { playbackInfo.DeleteEnabled = value; }
        }

        /// <summary>
        /// The voicemail recording to play; a new one stops the one playing.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public VoicemailAttachmentContainer VoicemailAttachmentContainer
        {
            get { return _container; }
            set
            {
                // Setting the same container again keeps playback running. Null always resets the
                // player and disables Play.
                if (value != null && value.Equals(_container))
                    return;
                StopPlaying();
                _container = value;
                _playWhenDownloaded = false;
                btnPlay.Enabled = value != null;
                lblStatus.Text = string.Empty;
            }
        }

        private void InitializeComponent()
        {
            playbackInfo = new PlaybackInfo();
            btnPlay = new Button();
            btnStop = new Button();
            barPosition = new ProgressBar();
            lblTime = new Label();
            lblStatus = new Label();
            timerPosition = new Timer();
            SuspendLayout();
            playbackInfo.Dock = DockStyle.Top;
            playbackInfo.Height = 52;
            btnPlay.Text = Localization.LoadString("PLAYER_PLAY");
            btnPlay.Bounds = new Rectangle(4, 56, 75, 23);
            btnPlay.Enabled = false;
            btnPlay.Click += delegate { Play(); };
            btnStop.Text = Localization.LoadString("PLAYER_STOP");
            btnStop.Bounds = new Rectangle(84, 56, 75, 23);
            btnStop.Enabled = false;
            btnStop.Click += delegate { StopPlaying(); };
            barPosition.Bounds = new Rectangle(166, 60, 240, 16);
            lblTime.Bounds = new Rectangle(412, 60, 90, 16);
            lblStatus.Bounds = new Rectangle(4, 84, 560, 18);
            timerPosition.Interval = 200;
            timerPosition.Tick += delegate { ShowPosition(); };
            Controls.AddRange(new Control[] { btnPlay, btnStop, barPosition, lblTime, lblStatus, playbackInfo });
            Size = new Size(600, 110);
            ResumeLayout(false);
        }

        /// <summary>
        /// Plays the selected voicemail on the chosen device. A recording not yet downloaded is queued and plays once
        /// it is; a second Play on the PC pauses or resumes.
        /// </summary>
        private void Play()
        {
            VoicemailAttachmentContainer container = _container;
            if (container == null)
                return;

            if (playbackInfo.SelectedPlaybackDevice == PlaybackDevice.PCSpeakers)
            {
                if (_audio != null)
                {
                    // An audio object is already open, so the call goes to it instead of creating
                    // a new one.
                    _audio.Play();
                    return;
                }

                string file = DownloadManager.Instance[container];
                // An empty path means there is no local copy yet. Play runs again from
                // OnDownloadCompleted.
                if (file.Length == 0)
                {
                    _playWhenDownloaded = true;
                    DownloadManager.Instance.Enqueue(container);
                    return;
                }

                try
                {
                    _audio = AudioFactory.CreateAudio(this, file);
                }
                catch (Exception err)
                {
                    // Only file and format errors are shown in the status line. Any other
                    // exception propagates.
                    if (!(err is IOException) && !(err is InvalidDataException))
                        throw;
                    TraceTopics.VoicemailPlugin.exception(err, "Cannot play {}", file);
                    lblStatus.Text = err.Message;
                    return;
                }

                _audio.Play();
                btnStop.Enabled = true;
                timerPosition.Start();
                // Errors from marking the message as played come back through OnPlayCompleted.
                container.Message.MarkAsPlayedAsync(OnPlayCompleted, null);
            }
            else
            {
                // The server calls the station or the number; without one there is nothing to call.
                string target = playbackInfo.Target;
                if (target.Length == 0)
                {
                    lblStatus.Text = Localization.LoadString("PLAYER_NO_TARGET");
                    return;
                }

                // Local playback is stopped before the server plays the message to the target.
                StopPlaying();
                lblStatus.Text = string.Format(Localization.LoadString("PLAYER_PLAYED_TO"), target);
                container.Message.PlayToPhoneAsync(container.Attachment, target, OnPlayCompleted, null);
            }
        }

        private void StopPlaying()
        {
            timerPosition.Stop();
            if (_audio != null)
            {
                _audio.Stop();
                IDisposable d = _audio as IDisposable;
                if (d != null)
                    d.Dispose();
                _audio = null;
            }
            btnStop.Enabled = false;
            barPosition.Value = 0;
            lblTime.Text = string.Empty;
        }

        private void ShowPosition()
        {
            IAudio audio = _audio;
            if (audio == null)
                return;
            // Total length in whole seconds, e.g. Duration 480000 and BytesPerSecond 16000 give
            // 30, shown as 0:30.
            int seconds = audio.BytesPerSecond == 0 ? 0 : (int)(audio.Duration / audio.BytesPerSecond);
            // Stopped playback with its position back at 0 is treated as the end of the recording.
            if (!audio.Playing && audio.CurrentPosition == 0)
            {
                // played to the end
                StopPlaying();
                return;
            }
            // Percent played, e.g. position 240000 of 480000 gives 50.
            barPosition.Value = audio.Duration == 0 ? 0 : (int)(audio.CurrentPosition * 100 / audio.Duration);
            lblTime.Text = string.Format("{0}:{1:00} / {2}:{3:00}", audio.CurrentPosition / audio.BytesPerSecond / 60, audio.CurrentPosition / audio.BytesPerSecond % 60, seconds / 60, seconds % 60);
        }

        private void OnPlayCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A successful completion shows nothing.
            if (e.Error == null)
                return;
            TraceTopics.VoicemailPlugin.exception(e.Error, "Playing voicemail failed");
            ShowStatus(e.Error.Message);
        }

        private void ShowStatus(string text)
        {
            // Called from asynchronous completions, so the label is set through BeginInvoke when
            // not on the UI thread.
            if (InvokeRequired)
                BeginInvoke(new Action<string>(ShowStatus), text);
            else
                lblStatus.Text = text;
        }

        private void OnDownloadCompleted(object sender, DownloadEventArgs e)
        {
            // Reacts only to a download this player queued, and only if it is still for the
            // container shown now.
            if (!_playWhenDownloaded || !e.VoicemailAttachmentContainer.Equals(_container))
                return;
            _playWhenDownloaded = false;
            // The flag is already cleared, so a cancelled download does not play later.
            if (e.Cancelled)
                return;
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(Play));
            else
                Play();
        }

        private void OnRemovingLocalFile(object sender, VoicemailAttachmentContainerEventArgs e)
        {
            // Stops only when the file being removed belongs to the container this player has
            // open.
            if (_audio == null || !e.VoicemailAttachmentContainer.Equals(_container))
                return;
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(StopPlaying));
            else
                StopPlaying();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes from the shared DownloadManager so it no longer calls into this
                // disposed control.
                DownloadManager.Instance.DownloadCompleted -= OnDownloadCompleted;
                DownloadManager.Instance.RemovingLocalFile -= OnRemovingLocalFile;
                StopPlaying();
                timerPosition.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
