// Written for the tree's copy of the vendor's Zalvevik.PIM (the vendor's file is absent): the dialog that an alarm
// shows; the user dismisses the reminder or snoozes it (the appointment's lead time shrinks by the snooze time).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvevik.PIM
{
    public class zalvevikReminderDialog : Form
    {
        public enum enumReminderState { None, Dismiss, Snooze }

        private zalvevikAppointmentItem m_objAppointment;
        private enumReminderState m_enumState = enumReminderState.None;
        private readonly Label m_lblSubject = new Label();
        private readonly Label m_lblStart = new Label();
        private readonly ComboBox m_cboSnooze = new ComboBox();

        public zalvevikReminderDialog()
        {
            Text = "Reminder";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 130);
            m_lblSubject.SetBounds(12, 10, 296, 20);
            m_lblSubject.Font = new Font(Font, FontStyle.Bold);
            m_lblStart.SetBounds(12, 34, 296, 20);
            m_cboSnooze.SetBounds(12, 64, 140, 21);
            m_cboSnooze.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (int n in new int[] { 5, 10, 15, 30, 60 })
                m_cboSnooze.Items.Add(n + " minutes");
            m_cboSnooze.SelectedIndex = 0;
            Button btnSnooze = new Button();
            btnSnooze.Text = "Snooze";
            btnSnooze.SetBounds(160, 63, 70, 23);
            btnSnooze.Click += delegate { Snooze(new int[] { 5, 10, 15, 30, 60 }[m_cboSnooze.SelectedIndex]); Close(); };
            Button btnDismiss = new Button();
            btnDismiss.Text = "Dismiss";
            btnDismiss.SetBounds(238, 63, 70, 23);
            btnDismiss.Click += delegate { m_enumState = enumReminderState.Dismiss; Close(); };
            Controls.AddRange(new Control[] { m_lblSubject, m_lblStart, m_cboSnooze, btnSnooze, btnDismiss });
            CancelButton = btnDismiss;
        }

        public zalvevikReminderDialog(zalvevikAppointmentItem objAppointment) : this()
        {
            Appointment = objAppointment;
        }

        /// <summary>The appointment shown; a snooze changes its ReminderMinutesBeforeStart.</summary>
        public zalvevikAppointmentItem Appointment
        {
            get { return m_objAppointment; }
            set
            {
                m_objAppointment = value;
                string strSubject = value == null ? string.Empty : (value.Subject.Length > 0 ? value.Subject : value.Text);
                m_lblSubject.Text = strSubject;
                m_lblStart.Text = value == null ? string.Empty : "Start: " + value.Start.ToString("g");
            }
        }

        /// <summary>What the user chose the last time the dialog was shown.</summary>
        public enumReminderState ReminderState
        {
            get { return m_enumState; }
        }

        /// <summary>Forgets the last answer before the dialog is shown again.</summary>
        public void ClearState()
        {
            m_enumState = enumReminderState.None;
        }

        /// <summary>Reminds again nMinutes from now: the lead time before Start becomes the time left minus nMinutes.</summary>
        public void Snooze(int nMinutes)
        {
            m_enumState = enumReminderState.Snooze;
            if (m_objAppointment != null)
                m_objAppointment.ReminderMinutesBeforeStart = (int)Math.Floor((m_objAppointment.Start - DateTime.Now).TotalMinutes) - nMinutes;
        }
    }
}
