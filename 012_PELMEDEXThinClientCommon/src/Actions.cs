/*
 * Two Action types: one whose ID and both titles come from a single string, and one that shows or
 * hides a WinForms control and keeps its Checked flag equal to the control's visibility.
 */
using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
    public class SimpleAction : Action
    {
        public SimpleAction(string Title)
        {
            TitleLong = TitleShort = Title;
            Enabled = true;
        }

        public override string ID
        {
            // The ID is the short title, so two SimpleActions built with the same title have the
            // same ID.
            get { return TitleShort; }
        }
    }

    public class ViewControlAction : Action
    {
        private Control _control;
        private string _id;

        public ViewControlAction(string id, Control control, string titleLong)
        {
            _id = id;
            _control = control;
            TitleLong = titleLong;
            Enabled = true;
            Checked = _control.Visible;
            // With this handler, Checked also follows visibility changes made outside this action.
            _control.VisibleChanged += new EventHandler(Control_VisibleChanged);
        }

        public override string ID
        {
            get { return _id; }
        }

        private void Control_VisibleChanged(object sender, EventArgs e)
        {
            Checked = _control.Visible;
        }

        protected override bool OnActionPerformed()
        {
            // Checked is not set here; it is left to Control_VisibleChanged.
            _control.Visible = !_control.Visible;
            return true;
        }
    }
}
