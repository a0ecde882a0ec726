// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// a view of a content group: a document tab holding a module's control.
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class ContentView : IContentView
    {
        private readonly ContentViewCollection _owner;
        private string _description;

        public ContentView(ContentViewCollection owner, string id, string title, string description, Icon icon, object tag, Control view)
        {
            _owner = owner;
            Id = id;
            Icon = icon;
            Tag = tag;
            View = view;
            Page = new TabPage(title) { Name = id };
            view.Dock = DockStyle.Fill;
            Page.Controls.Add(view);
            Description = description;
        }

        public string Id { get; private set; }
        public Icon Icon { get; private set; }
        public object Tag { get; private set; }
        public Control View { get; private set; }
        public TabPage Page { get; private set; }

        public string Title
        {
            get { return Page.Text; }
            set { Page.Text = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; Page.ToolTipText = value; }
        }

        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event EventHandler Closed;

        public void Show()
        {
            ShellThread.Run(delegate { _owner.Show(this); });
        }

        public void Close()
        {
            ShellThread.Run(delegate { _owner.Close(this); });
        }

        internal void RaiseActivated() { Raise(Activated); }
        internal void RaiseDeactivated() { Raise(Deactivated); }
        internal void RaiseClosed() { Raise(Closed); }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
