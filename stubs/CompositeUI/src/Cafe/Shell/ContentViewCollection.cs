// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// the views (document tabs) of a content group.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Shell
{
    public class ContentViewCollection : IContentViewCollection
    {
        private readonly List<ContentView> _views = new List<ContentView>();
        private readonly ContentGroup _group;
        private ContentView _active;

        public ContentViewCollection(ContentGroup group)
        {
            _group = group;
            _group.ViewTabs.SelectedIndexChanged += (s, e) => OnSelected();
        }

        public IContentView AddNew(string id, string title, string description, Icon icon, object tag, Control view)
        {
            return ShellThread.Run(() =>
            {
                ContentView contentView = new ContentView(this, id, title, description, icon, tag, view);
                _views.Add(contentView);
                return (IContentView)contentView;
            });
        }

        public IContentView ViewOf(TabPage page)
        {
            return _views.Find(v => v.Page == page);
        }

        internal void Show(ContentView view)
        {
            TabLayout.Add(_group.ViewTabs, view.Page);
            _group.ViewTabs.SelectedTab = view.Page;
            OnSelected();
        }

        internal void Close(ContentView view)
        {
            _views.Remove(view);
            if (_active == view)
            {
                _active = null;
                view.RaiseDeactivated();
            }
            _group.ViewTabs.TabPages.Remove(view.Page);
            view.RaiseClosed();
            OnSelected();
        }

        /// <summary>The tab now selected is told it is active; the one before, that it is not.</summary>
        private void OnSelected()
        {
            ContentView selected = _views.Find(v => v.Page == _group.ViewTabs.SelectedTab);
            if (selected == _active)
            {
                return;
            }
            ContentView previous = _active;
            _active = selected;
            if (previous != null)
            {
                previous.RaiseDeactivated();
            }
            if (selected != null)
            {
                selected.RaiseActivated();
            }
        }

        public IEnumerator<IContentView> GetEnumerator()
        {
            return _views.ConvertAll(v => (IContentView)v).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
