/*
 * Exercises the PIM component, its collections and its item types mostly without any visible
 * window. Each test builds its own component or collection, records raised events into lists
 * through lambdas, makes changes, then compares the recorded sequences, so both the order and the
 * count of events are checked. Calendar times are offsets from the fixed Day constant, while the
 * alarm tests use DateTime.Now because due reminders are judged against the current time. The XML
 * tests write to uniquely named temp files and delete each one as soon as it has been loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Zalvevik;
using Zalvevik.PIM;
using Xunit;

namespace PELMEDEX.Tests.ZalvevikPIM
{
    public class ZalvevikPIMTests
    {
        /// <summary>
        /// A date with no time part, so hour offsets give exact starts and ends. The week-number
        /// check expects week 11 for it.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 3, 9);

        [Fact]  // job 1: hold PIM collections and raise their change events
        public void Collections_raise_change_events_tagged_with_the_collection()
        {
            using (var pim = new zalvevikPIM())
            {
                var changes = new List<zalvevikPIM.enumProperty>();
                var added = new List<int>(); var removed = new List<string>();
                // PropertyChanged is raised once per Add or Remove, tagged with the collection
                // touched. That gives the seven names in order, ending with the removal.
                pim.PropertyChanged += p => changes.Add(p);
                pim.AfterAppointmentAdd += (s, e) => added.Add(e.Index);
                pim.AfterAppointmentRemoved += (s, e) => removed.Add(e.Appointment.Text);

                var a = new zalvevikAppointmentItem(Day.AddHours(9), Day.AddHours(10), "standup");
                pim.Appointments.Add(new zalvevikAppointmentItem(Day, Day.AddHours(1), "first"));
                pim.Appointments.Add(a);
                pim.Contacts.Add(new zalvevikContactItem("Bob"));
                pim.Tasks.Add(new zalvevikTaskItem("report"));
                pim.Locations.Add(new zalvevikLocationItem("r1", "Room 1"));
                pim.CustomAreas.Add(new zalvevikCustomArea(Day.AddHours(12), Day.AddHours(13), Color.Gray));
                pim.Appointments.Remove(a);

                // AfterAppointmentAdd reports each new item's index, so the two adds give 0 and 1.
                Assert.Equal(new[] { 0, 1 }, added);
                Assert.Equal(new[] { "standup" }, removed);
                Assert.Equal("Appointments Appointments Contacts Tasks Locations CustomAreas Appointments", string.Join(" ", changes));
            }
        }

        [Fact]  // job 2: appointment items (times, display properties, change notification, clone)
        public void Appointment_keeps_its_times_ordered_and_reports_property_changes()
        {
            using (var pim = new zalvevikPIM())
            {
                // Passing an end before the start must swap the two, so the item runs from hour 10
                // to hour 11.
                var a = new zalvevikAppointmentItem(Day.AddHours(11), Day.AddHours(10), "swapped");
                Assert.Equal(Day.AddHours(10), a.Start);
                Assert.Equal(Day.AddHours(11), a.End);
                pim.Appointments.Add(new zalvevikAppointmentItem(Day, Day.AddHours(1)));
                pim.Appointments.Add(a);
                var seen = new List<string>();
                // The handler is attached only after both adds, so only the two property sets are
                // recorded. They arrive with the item's index in the collection, 1 for the second
                // item added.
                pim.AppointmentChanged += (i, p) => seen.Add(i + ":" + p);
                a.BackColor = Color.Red;
                a.FillType = enumFillType.Gradient;
                // Clone must copy the display properties and the text, and it must raise no change
                // event of its own.
                var copy = (zalvevikAppointmentItem)a.Clone();
                Assert.Equal(new[] { "1:BackColor", "1:FillType" }, seen);
                Assert.Equal(Color.Red, copy.BackColor);
                Assert.Equal("swapped", copy.Text);
            }
        }

        [Fact]  // job 3: alarms and reminders
        public void Timer_fires_a_due_reminder_once_and_clears_it()
        {
            using (var pim = new zalvevikPIM())
            {
                // The reminder falls 15 minutes before a start 10 minutes ahead, so it was due 5
                // minutes ago. The later item's reminder is still about 2 hours 45 minutes away.
                var due = new zalvevikAppointmentItem(DateTime.Now.AddMinutes(10), DateTime.Now.AddMinutes(40), "meeting");
                due.ReminderSet = true; due.ReminderMinutesBeforeStart = 15;
                var later = new zalvevikAppointmentItem(DateTime.Now.AddHours(3), DateTime.Now.AddHours(4), "later");
                later.ReminderSet = true; later.ReminderMinutesBeforeStart = 15;
                pim.Alarms.Add(due); pim.Alarms.Add(later);
                var fired = new List<string>();
                pim.Alarm += (s, e) => fired.Add(e.Appointment.Text);

                pim.OnTimer(null, EventArgs.Empty);
                // A second tick must not fire the same reminder again, because firing cleared
                // ReminderSet.
                pim.OnTimer(null, EventArgs.Empty);

                Assert.Equal(new[] { "meeting" }, fired);
                Assert.False(due.ReminderSet);
                Assert.Equal(1, pim.Alarms.Count);   // AlarmAutoClear removed the fired one
                Assert.Same(later, pim.Alarms[0]);
            }
        }

        [Fact]  // job 3: while a reminder dialog is open, no tick shows the next one over it
        public void Reminder_dialogs_for_two_due_alarms_come_one_after_another()
        {
            using (var pim = new zalvevikPIM())
            using (var closer = new System.Windows.Forms.Timer())
            {
                // ReminderDialog makes OnTimer show m_objRemind. A WinForms Timer ticks only while
                // this thread pumps messages, so closer can act only during a dialog loop inside
                // OnTimer.
                pim.ReminderDialog = true; pim.AlarmInterval = 100;
                foreach (string text in new[] { "first", "second" })
                {
                    var due = new zalvevikAppointmentItem(DateTime.Now.AddMinutes(10), DateTime.Now.AddMinutes(40), text);
                    due.ReminderSet = true; due.ReminderMinutesBeforeStart = 15;
                    pim.Alarms.Add(due);
                }
                var shown = new List<string>();
                closer.Interval = 500;
                // Every 500 ms, a visible reminder's text is recorded and the dialog is closed,
                // letting OnTimer go on to the next due alarm.
                closer.Tick += (s, e) => { if (pim.m_objRemind.Visible) { shown.Add(pim.m_objRemind.Appointment.Text); pim.m_objRemind.Close(); } };
                closer.Start();
                // The finally block stops closer even if OnTimer throws, so it never ticks after
                // the test ends.
                try { pim.OnTimer(null, EventArgs.Empty); }
                finally { closer.Stop(); }

                Assert.Equal(new[] { "first", "second" }, shown);
            }
        }

        [Fact]  // job 4: contacts and tasks
        public void Contacts_and_tasks_forward_item_changes_to_the_component()
        {
            using (var pim = new zalvevikPIM())
            {
                var c = new zalvevikContactItem("Dr"); var t = new zalvevikTaskItem("write report");
                pim.Contacts.Add(c); pim.Tasks.Add(t);
                var seen = new List<string>();
                pim.ContactChanged += (i, p) => seen.Add("contact " + p);
                pim.TaskChanged += (i, p) => seen.Add("task " + p);
                // Item changes reach the component as ContactChanged and TaskChanged with the
                // property name, in the order the changes were made.
                c.LastName = "Jones";
                t.Status = zalvevikTaskItem.enumStatus.InProgress;
                t.PercentComplete = 50;
                Assert.Equal(new[] { "contact LastName", "task Status", "task PercentComplete" }, seen);
                // The contact collection's XML must hold the last name as its own element.
                Assert.Contains("<LastName>Jones</LastName>", pim.Contacts.XMLString());
                Assert.Contains("write report", pim.Tasks.XMLString());
            }
        }

        [Fact]  // job 5: day formats and custom areas
        public void Day_formats_and_custom_areas_report_changes()
        {
            var formats = new zalvevikDayFormatCollection();
            int changed = 0; var props = new List<zalvevikDayFormat.Property>();
            formats.Changed += (s, e) => changed++;
            formats.ItemPropertyChanged += (f, p) => props.Add(p);
            var f1 = new zalvevikDayFormat(Day, Day.AddDays(1));
            formats.Add(f1);
            f1.BackColor = Color.Yellow;
            // Changed may be raised more than once for the add and the change, so only a positive
            // count is required. ItemPropertyChanged, however, must report exactly one BackColor
            // change.
            Assert.True(changed > 0);
            Assert.Equal("BackColor", string.Join(" ", props));

            var areas = new zalvevikCustomAreaCollection();
            var areaProps = new List<zalvevikCustomArea.Property>();
            areas.AreaPropertyChanged += (a, p) => areaProps.Add(p);
            // Start and end are given reversed and must be swapped, so Start is hour 8. The fourth
            // argument marks the area as a dead zone.
            var area = new zalvevikCustomArea(Day.AddHours(17), Day.AddHours(8), Color.Gray, true);
            areas.Add(area);
            area.BackColor = Color.Silver;
            Assert.Equal(Day.AddHours(8), area.Start);
            Assert.True(area.DeadZone);
            Assert.Equal("BackColor", string.Join(" ", areaProps));
        }

        [Fact]  // job 6: XML export and import
        public void Appointments_and_areas_survive_an_XML_round_trip()
        {
            var list = new zalvevikAppointmentCollection();
            var a = new zalvevikAppointmentItem(Day.AddHours(9), Day.AddHours(10), "review");
            a.BackColor = Color.FromArgb(10, 20, 30); a.LocationID = "r1"; a.MaxTime = TimeSpan.FromHours(2);
            list.Add(a);
            string file = Path.Combine(Path.GetTempPath(), "zalvevik-" + Guid.NewGuid().ToString("N") + ".xml");
            // WriteXMLFile must return true, and the file's root must hold one APPOINTMENT element
            // whose children rebuild the item.
            Assert.True(list.WriteXMLFile(file));
            var doc = new XmlDocument(); doc.Load(file); File.Delete(file);
            var back = new zalvevikAppointmentItem(doc.DocumentElement.SelectSingleNode("APPOINTMENT").ChildNodes);
            Assert.Equal(a.Start, back.Start);
            Assert.Equal(a.End, back.End);
            Assert.Equal("review", back.Text);
            // Colours are compared through ToArgb, because Color equality also compares
            // named-colour identity, which a colour read back from XML does not keep.
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), back.BackColor.ToArgb());
            Assert.Equal(TimeSpan.FromHours(2), back.MaxTime);

            var area = new zalvevikCustomArea(Day.AddHours(12), Day.AddHours(13), Color.Gray, true);
            var xml = new XmlDocument(); xml.LoadXml(area.XMLString);
            var read = new zalvevikCustomArea(xml.DocumentElement.ChildNodes);
            Assert.Equal(area.Start, read.Start);
            Assert.Equal(area.End, read.End);
            Assert.Equal(Color.Gray.ToArgb(), read.BackColor.ToArgb());
        }

        [Fact]  // job 6: text with markup characters and accents comes back from the saved file as written
        public void Appointment_text_with_markup_and_accents_survives_the_file()
        {
            var list = new zalvevikAppointmentCollection();
            // The ampersand, the angle brackets and the accented letter must be escaped and
            // encoded, so the file loads and the text comes back unchanged.
            list.Add(new zalvevikAppointmentItem(Day.AddHours(9), Day.AddHours(10), "Tom & Jerry <café>"));
            string file = Path.Combine(Path.GetTempPath(), "zalvevik-" + Guid.NewGuid().ToString("N") + ".xml");
            Assert.True(list.WriteXMLFile(file));
            var doc = new XmlDocument(); doc.Load(file); File.Delete(file);
            Assert.Equal("Tom & Jerry <café>", new zalvevikAppointmentItem(doc.DocumentElement.SelectSingleNode("APPOINTMENT").ChildNodes).Text);
        }

        [Fact]  // job 6: an area's own XML read back through SetXMLValues keeps its values
        public void Custom_area_takes_back_its_own_XML()
        {
            var area = new zalvevikCustomArea(Day.AddHours(12), Day.AddHours(13), Color.Gray, true);
            var xml = new XmlDocument(); xml.LoadXml(area.XMLString);
            var read = new zalvevikCustomArea();
            // A default-constructed area filled by SetXMLValues must end up with the same start,
            // colour and dead-zone flag as the area the XML came from.
            read.SetXMLValues(xml.DocumentElement.ChildNodes);
            Assert.Equal(Day.AddHours(12), read.Start);
            Assert.Equal(Color.Gray.ToArgb(), read.BackColor.ToArgb());
            Assert.True(read.DeadZone);
        }

        [Fact]  // job 2: a calendar entry whose time-zone block comes first starts when its event starts
        public void Appointment_from_calendar_text_takes_the_event_start()
        {
            // The time-zone block has its own DTSTART and comes before the event. The item must
            // take the event's DTSTART and DTEND instead.
            string text = "BEGIN:VCALENDAR\r\nBEGIN:VTIMEZONE\r\nBEGIN:STANDARD\r\nDTSTART:16011104T020000\r\nEND:STANDARD\r\nEND:VTIMEZONE\r\n" +
                "BEGIN:VEVENT\r\nDTSTART:20260309T090000Z\r\nDTEND:20260309T100000Z\r\nDESCRIPTION:review\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";
            var a = new zalvevikAppointmentItem(text);
            // DateTime equality compares ticks only, so the UTC-marked value read from the text
            // equals the unspecified-kind expectation.
            Assert.Equal(Day.AddHours(9), a.Start);
            Assert.Equal(Day.AddHours(10), a.End);
        }

        [Fact]  // job 7: design-time serialisation
        public void Items_serialise_as_constructor_calls_for_the_designer()
        {
            foreach (object item in new object[] { new zalvevikAppointmentItem(), new zalvevikContactItem(), new zalvevikTaskItem(), new zalvevikDayFormat(), new zalvevikCustomArea() })
            {
                TypeConverter conv = TypeDescriptor.GetConverter(item);
                Assert.True(conv.CanConvertTo(typeof(InstanceDescriptor)), item.GetType().Name);
                // Each item type's TypeConverter must produce an InstanceDescriptor. Invoking that
                // descriptor must build a new object of the same type, which is how the designer
                // writes the item as a constructor call.
                var d = (InstanceDescriptor)conv.ConvertTo(item, typeof(InstanceDescriptor));
                Assert.IsType(item.GetType(), d.Invoke());
            }
            using (var pim = new zalvevikPIM())
                Assert.True(TypeDescriptor.GetConverter(pim).GetPropertiesSupported());
        }

        [Fact]  // job 8: icons and date helpers
        public void Built_in_icons_draw_and_date_helpers_compute()
        {
            using (var pim = new zalvevikPIM())
            using (var bmp = new Bitmap(32, 32))
            using (var g = Graphics.FromImage(bmp))
            {
                // Two negative image indices must draw and return true, while index 3 must return
                // false.
                Assert.True(pim.PaintPIMImage(g, new Rectangle(0, 0, 16, 16), -2));
                Assert.True(pim.PaintPIMImage(g, new Rectangle(0, 0, 16, 16), -25));
                Assert.False(pim.PaintPIMImage(g, new Rectangle(0, 0, 16, 16), 3));
            }
            var f = new zalvevikFunctions();
            // Under the four-day-week rule, the year's first day falls in week 1 and its last day
            // in week 53.
            Assert.Equal(1, f.WeekNumber_FourDayWeek(new DateTime(2026, 1, 1)));
            Assert.Equal(11, f.WeekNumber_FourDayWeek(Day));
            Assert.Equal(53, f.WeekNumber_FourDayWeek(new DateTime(2026, 12, 31)));

            var sel = new SelectionsDates();
            sel.OnMouseSelectDate(Day, enumSelectedMode.SINGLE, Keys.None);
            // A single click on Day, then a shift-click 3 days later, selects the span from Day to
            // Day+3. So Day+2 is inside the selection and Day+4 is outside it.
            sel.OnMouseSelectDate(Day.AddDays(3), enumSelectedMode.SPANNED, Keys.Shift);
            Assert.True(sel.IsDateSelected(Day.AddDays(2)));
            Assert.False(sel.IsDateSelected(Day.AddDays(4)));
        }
    }
}
