// Written for the tree's copy of the vendor's Zalvevik.PIM (the vendor's file is absent): the locations of a PIM;
// forwards each location's property changes through ItemPropertyChanged.
namespace Zalvevik.PIM
{
    /// <summary>
    /// Subscribes to PropertyChanged on each location it holds and unsubscribes when the location
    /// leaves, so ItemPropertyChanged alone reports changes from every member.
    /// </summary>
    public class zalvevikLocationCollection : CollectionBaseEvents
    {
        public event zalvevikLocationItem.PropChangeHandler ItemPropertyChanged = null;

        public zalvevikLocationItem this[int nIndex]
        {
            get { return (zalvevikLocationItem)List[nIndex]; }
            set { List[nIndex] = value; }
        }

        public int Add(zalvevikLocationItem item)
        {
            return List.Add(item);
        }

        public void Remove(zalvevikLocationItem item)
        {
            List.Remove(item);
        }

        public bool Contains(zalvevikLocationItem item)
        {
            return List.Contains(item);
        }

        public int IndexOf(zalvevikLocationItem item)
        {
            return List.IndexOf(item);
        }

        protected virtual void OnItemPropertyChanged(zalvevikLocationItem item, zalvevikLocationItem.Property prop)
        {
            // Nothing is raised while no listener is attached; being virtual, this lets a subclass
            // act on a change before or instead of forwarding it.
            if (ItemPropertyChanged != null) ItemPropertyChanged(item, prop);
        }

        /// <summary>
        /// Each insertion adds one subscription, so a location added twice has its changes
        /// forwarded twice.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            ((zalvevikLocationItem)value).PropertyChanged += new zalvevikLocationItem.PropChangeHandler(OnItemPropertyChanged);
            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// Detaching works with a new delegate because delegate equality compares target and
        /// method, matching the one attached on insert.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            ((zalvevikLocationItem)value).PropertyChanged -= new zalvevikLocationItem.PropChangeHandler(OnItemPropertyChanged);
            base.OnRemoveComplete(index, value);
        }

        /// <summary>
        /// Detaches all locations before the base clears List, since the items are unreachable
        /// afterwards and would otherwise keep forwarding to this collection.
        /// </summary>
        protected override void OnClear()
        {
            foreach (zalvevikLocationItem item in List)
                item.PropertyChanged -= new zalvevikLocationItem.PropChangeHandler(OnItemPropertyChanged);
            base.OnClear();
        }

        /// <summary>
        /// Swaps the subscription from the old location to the new one, so a replaced location
        /// stops reporting here.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            ((zalvevikLocationItem)oldValue).PropertyChanged -= new zalvevikLocationItem.PropChangeHandler(OnItemPropertyChanged);
            ((zalvevikLocationItem)newValue).PropertyChanged += new zalvevikLocationItem.PropChangeHandler(OnItemPropertyChanged);
            base.OnSetComplete(index, oldValue, newValue);
        }
    }
}
