/*
 * Media transport bar. The constructor lays the buttons, volume slider and speed list out in one
 * top row, docks the close link below it, and forwards each control's click or change to a public
 * event through Raise. Hosts drive the display through the properties (Volume, Mute, Speed,
 * Playing, mode) and react to the events. The control does no playback itself. SetButtonEnabled
 * keeps a set of flags so that each button can be switched on or off on its own.
 */
using System;
using System.Windows.Forms;

namespace PELMEDEX.Windows.Forms.Audio
{
    /// <summary>Play/pause, stop, rewind and fast-forward buttons with volume and speed, and a link to close the phone connection.</summary>
    public class PlayControl : UserControl
    {
        private readonly Button m_Play = new Button { Text = "Play", Width = 56 }, m_Stop = new Button { Text = "Stop", Width = 48 },
            m_Rewind = new Button { Text = "<<", Width = 36 }, m_FastForward = new Button { Text = ">>", Width = 36 };
        private readonly TrackBar m_Volume = new TrackBar { Minimum = 0, Maximum = 100, TickFrequency = 10, Width = 100, AutoSize = false, Height = 28 };
        private readonly ComboBox m_Speed = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
        private readonly LinkLabel m_Close = new LinkLabel { Text = "Close phone connection", AutoSize = true, Visible = false };
        /// <summary>
        /// Flags of the buttons now enabled. SetButtonEnabled adds or clears bits here, then
        /// re-derives every button's Enabled from the whole set.
        /// </summary>
        private PlaybackButton m_Enabled = PlaybackButton.All;
        private PlayControlMode m_Mode;
        private bool m_Playing, m_Mute;

        public event EventHandler Play, Stop, Rewind, FastForward, VolumeChanged, SpeedChanged, CloseConnectionsClicked;

        public PlayControl()
        {
            FlowLayoutPanel row = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32, WrapContents = false };
            row.Controls.AddRange(new Control[] { m_Play, m_Stop, m_Rewind, m_FastForward, m_Volume, m_Speed });
            m_Close.Dock = DockStyle.Bottom;
            Controls.Add(m_Close);
            Controls.Add(row);
            m_Speed.Items.AddRange(new object[] { "Slower", "Normal", "Faster", "Fastest" });
            // The items are listed in SpeedLevel order, so the enum value doubles as the item
            // index here and in Speed.
            m_Speed.SelectedIndex = (int)SpeedLevel.Normal;
            m_Play.Click += (s, e) => Raise(Play);
            m_Stop.Click += (s, e) => Raise(Stop);
            m_Rewind.Click += (s, e) => Raise(Rewind);
            m_FastForward.Click += (s, e) => Raise(FastForward);
            m_Volume.ValueChanged += (s, e) => Raise(VolumeChanged);
            m_Speed.SelectedIndexChanged += (s, e) => Raise(SpeedChanged);
            m_Close.LinkClicked += (s, e) => Raise(CloseConnectionsClicked);
        }

        /// <summary>0 to 100; 0 while muted.</summary>
        public int Volume { get { return m_Mute ? 0 : m_Volume.Value; } set { m_Volume.Value = Math.Max(0, Math.Min(100, value)); } }
        /// <summary>
        /// Muting only disables the slider and makes Volume read 0. The slider keeps its position,
        /// so unmuting restores the previous level.
        /// </summary>
        public bool Mute { get { return m_Mute; } set { m_Mute = value; m_Volume.Enabled = !value; } }
        /// <summary>
        /// Casts between the selected index and SpeedLevel, which relies on the item order set in
        /// the constructor.
        /// </summary>
        public SpeedLevel Speed { get { return (SpeedLevel)m_Speed.SelectedIndex; } set { m_Speed.SelectedIndex = (int)value; } }

        /// <summary>While playing, the play button pauses.</summary>
        public bool Playing { get { return m_Playing; } set { m_Playing = value; m_Play.Text = value ? "Pause" : "Play"; } }
        public bool CloseConnectionLinkVisible { get { return m_Close.Visible; } set { m_Close.Visible = value; } }

        /// <summary>Live mode hides seeking and speed: the sound plays elsewhere.</summary>
        public PlayControlMode PlayControlMode
        {
            get { return m_Mode; }
            // Only Playback mode shows rewind, fast-forward, speed and volume. Switching to Live
            // also clears Playing, so the play button reads Play again.
            set { m_Mode = value; m_Rewind.Visible = m_FastForward.Visible = m_Speed.Visible = m_Volume.Visible = value == PlayControlMode.Playback; if (value == PlayControlMode.Live) Playing = false; }
        }

        public void SetButtonEnabled(PlaybackButton buttons, bool enabled)
        {
            // Example: with Play and Stop enabled, SetButtonEnabled(Stop, false) clears only the
            // Stop bit. Enabling Stop again sets that bit back without touching Play.
            m_Enabled = enabled ? m_Enabled | buttons : m_Enabled & ~buttons;
            m_Play.Enabled = (m_Enabled & PlaybackButton.Play) != 0;
            m_Stop.Enabled = (m_Enabled & PlaybackButton.Stop) != 0;
            m_Rewind.Enabled = (m_Enabled & PlaybackButton.Rewind) != 0;
            m_FastForward.Enabled = (m_Enabled & PlaybackButton.FastForward) != 0;
        }

        /// <summary>
        /// SpeedUp stops at SpeedLevel.Fasterer and SlowDown at SpeedLevel.Slower, so repeated
        /// calls do nothing once a bound is reached.
        /// </summary>
        public void SpeedUp() { if (Speed < SpeedLevel.Fasterer) Speed++; }
        public void SlowDown() { if (Speed > SpeedLevel.Slower) Speed--; }

        /// <summary>
        /// Passes this control as sender; an event with no subscribers is skipped.
        /// </summary>
        private void Raise(EventHandler h) { if (h != null) h(this, EventArgs.Empty); }
    }
}
