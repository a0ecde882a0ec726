/*
 * Keeps an ordered list of designable objects and sets each added item's Parent to the list
 * itself. After every Add, Remove or Move it raises ListChanged with the action and the item, so
 * views can rebuild. Validity and warnings come from the items: the list is valid only when every
 * item is valid, and it has a warning when any item has one. IsValidName first applies NameRules.
 * When AreChildrenNamesUnique is set, it also compares names case-insensitively against this
 * list's items or, in TopParent scope, against every descendant of the top parent, found by
 * walking Children recursively. Dispose passes disposal on to each item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>
    /// An ordered list of designable objects owned by a parent object: it sets each item's Parent, raises ListChanged,
    /// checks names for uniqueness and is valid when all its items are.
    /// </summary>
    public class BaseDesignableObjectList : IDesignableObjectList
    {
        /// <summary>
        /// Items are kept in insertion order, and Move, IndexOf and the indexer all work on this
        /// order.
        /// </summary>
        private readonly List<IDesignableObject> _items = new List<IDesignableObject>();
        private IDesignableObject _parent;
        /// <summary>
        /// This is off by default, so IsValidName checks only NameRules until a caller turns
        /// uniqueness on.
        /// </summary>
        private bool _areChildrenNamesUnique;
        /// <summary>
        /// Read only when _areChildrenNamesUnique is true; TopParent widens the duplicate search
        /// from this list to the whole tree under the top parent.
        /// </summary>
        private UniqueNameVerificationScope _nameVerificationScope = UniqueNameVerificationScope.None;

        public event DesignableObjectListChangedEventHandler ListChanged;

        public BaseDesignableObjectList()
        {
        }

        public BaseDesignableObjectList(IDesignableObject parent)
        {
            _parent = parent;
        }

        public IDesignableObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public IRevisionedDesignableObject TopParent
        {
            // Null when the list has no parent; otherwise whatever the parent reports as its own
            // top parent.
            get { return _parent != null ? _parent.TopParent : null; }
        }

        public int Count { get { return _items.Count; } }

        public IDesignableObject this[int index] { get { return _items[index]; } }

        public virtual void Add(IDesignableObject designableObject)
        {
            // Null is rejected before anything changes. Duplicates are not checked, so adding the
            // same object twice stores it twice and raises Added twice.
            if (designableObject == null)
            {
                throw new ArgumentNullException("designableObject");
            }
            _items.Add(designableObject);
            // Parent is set before the event is raised, so handlers already see the item attached
            // to this list.
            designableObject.Parent = this;
            OnListChanged(DesignableObjectListChangedAction.Added, designableObject);
        }

        public virtual bool Remove(IDesignableObject designableObject)
        {
            // Returns false without raising an event when the object is not in the list;
            // List.Remove takes out only the first occurrence.
            if (!_items.Remove(designableObject))
            {
                return false;
            }
            // Parent is cleared only if it still points here, so an item already placed under
            // another parent keeps that parent.
            if (designableObject.Parent == this)
            {
                designableObject.Parent = null;
            }
            OnListChanged(DesignableObjectListChangedAction.Removed, designableObject);
            return true;
        }

        public void RemoveAt(int index)
        {
            // Goes through Remove so the Parent reset and the Removed event happen as well; an
            // out-of-range index throws from the list indexer.
            Remove(_items[index]);
        }

        public void Move(int fromIndex, int toIndex)
        {
            // Equal indexes return early without raising an event.
            if (fromIndex == toIndex)
            {
                return;
            }
            IDesignableObject item = _items[fromIndex];
            // The item is removed before it is inserted, so toIndex counts positions in the
            // shortened list, e.g. with A, B, C, Move(0, 2) gives B, C, A.
            _items.RemoveAt(fromIndex);
            _items.Insert(toIndex, item);
            OnListChanged(DesignableObjectListChangedAction.Moved, item);
        }

        public int IndexOf(IDesignableObject designableObject)
        {
            return _items.IndexOf(designableObject);
        }

        public bool Contains(IDesignableObject designableObject)
        {
            return _items.Contains(designableObject);
        }

        protected void OnListChanged(DesignableObjectListChangedAction action, params IDesignableObject[] changed)
        {
            // The handler is copied to a local, so a subscriber that detaches between the null
            // check and the call cannot cause a null invocation.
            DesignableObjectListChangedEventHandler handler = ListChanged;
            if (handler != null)
            {
                handler(this, new DesignableObjectListChangedEventArgs(action, changed));
            }
        }

        public bool IsValid
        {
            get
            {
                // An empty list is valid.
                foreach (IDesignableObject item in _items)
                {
                    if (!item.IsValid)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool HasWarning
        {
            get
            {
                // An empty list has no warning.
                foreach (IDesignableObject item in _items)
                {
                    if (item.HasWarning)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool AreChildrenNamesUnique
        {
            get { return _areChildrenNamesUnique; }
            set { _areChildrenNamesUnique = value; }
        }

        public UniqueNameVerificationScope NameVerificationScope
        {
            get { return _nameVerificationScope; }
            set { _nameVerificationScope = value; }
        }

        /// <summary>The name rules, and (when names are unique) no other item of the list, or of the flow for the TopParent scope, has the name.</summary>
        public virtual bool IsValidName(string name, out NameValidationError error, out string message)
        {
            // On failure NameRules fills error and message; the duplicate branch below overwrites
            // them with its own values.
            if (!NameRules.Check(name, out error, out message))
            {
                return false;
            }
            if (_areChildrenNamesUnique)
            {
                // By default only this list's own items are compared.
                IEnumerable<IDesignableObject> others = _items;
                // TopParent scope needs both a parent and a top parent; if either is missing, the
                // search falls back to this list.
                if (_nameVerificationScope == UniqueNameVerificationScope.TopParent && _parent != null && _parent.TopParent != null)
                {
                    List<IDesignableObject> all = new List<IDesignableObject>();
                    Collect(_parent.TopParent, all);
                    others = all;
                }
                foreach (IDesignableObject other in others)
                {
                    // Case is ignored, e.g. "Counter1" and "counter1" count as the same name.
                    if (string.Equals(other.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        error = NameValidationError.Duplicate;
                        message = string.Format("An item named '{0}' already exists.", name);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Depth-first and pre-order: each child is added before its own descendants, the root
        /// itself is never added, and a null Children ends that branch.
        /// </summary>
        private static void Collect(IDesignableObject root, List<IDesignableObject> all)
        {
            if (root.Children == null)
            {
                return;
            }
            foreach (IDesignableObject child in root.Children)
            {
                all.Add(child);
                Collect(child, all);
            }
        }

        public IEnumerator<IDesignableObject> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public virtual void Dispose()
        {
            // Iterates over a copy, so an item that removes itself from this list while disposing
            // does not break the loop; items are disposed but not removed here.
            foreach (IDesignableObject item in _items.ToArray())
            {
                item.Dispose();
            }
        }
    }
}
