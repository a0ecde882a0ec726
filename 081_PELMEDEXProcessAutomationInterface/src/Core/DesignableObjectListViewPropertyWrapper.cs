using System.Collections.Generic;
using System.ComponentModel;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>Shows a designable-object list as one property: a snapshot of its items, changed whenever the list changes.</summary>
    public class DesignableObjectListViewPropertyWrapper : INotifyPropertyChanged
    {
        private readonly IDesignableObjectList _list;

        public event PropertyChangedEventHandler PropertyChanged;

        public DesignableObjectListViewPropertyWrapper(IDesignableObjectList list)
        {
            _list = list;
            _list.ListChanged += ListChanged;
        }

        /// <summary>The items now, or null when the list is empty.</summary>
        public List<IDesignableObject> ListViewSnapshot
        {
            get { return _list.Count > 0 ? new List<IDesignableObject>(_list) : null; }
        }

        private void ListChanged(IDesignableObjectList changedList, DesignableObjectListChangedEventArgs args)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("ListViewSnapshot"));
            }
        }
    }
}
