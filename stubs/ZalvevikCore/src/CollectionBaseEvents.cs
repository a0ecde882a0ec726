// Stand-in for the third-party Zalvevik core library: the base of every Zalvevik collection, a CollectionBase that
// raises an event after each insert, removal, clear and replacement.
using System;
using System.Collections;

namespace Zalvevik
{
    public class CollectionBaseEvents : CollectionBase
    {
        /// <summary>After an item was added or inserted: its index and the item.</summary>
        public event CollectionChange Inserted;
        /// <summary>After an item was removed: its former index and the item.</summary>
        public event CollectionChange Removed;
        /// <summary>After the list was cleared.</summary>
        public event CollectionClear Cleared;
        /// <summary>After an item was replaced through the indexer.</summary>
        public event CollectionSet SetComplete;
        /// <summary>After any of the above.</summary>
        public event EventHandler Changed;

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            if (Inserted != null) Inserted(index, value);
            RaiseChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (Removed != null) Removed(index, value);
            RaiseChanged();
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            if (Cleared != null) Cleared();
            RaiseChanged();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            if (SetComplete != null) SetComplete(index, oldValue, newValue);
            RaiseChanged();
        }

        private void RaiseChanged()
        {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }
}
