/*
 * Gives every designable object its identity, its place in the tree, its child lists and its
 * validation state. An object sits in a parent list whose Parent is the owning object, so
 * TopParent climbs the tree one list at a time. Subclasses register one list per kind of child
 * with AddObjectListContainer, which also makes this object the list's parent if it has none and
 * starts watching the list. Adding, removing or changing a child, or a change to a child's
 * IsValid, HasWarning or Name, reruns Validate. Validate raises IsValid or HasWarning only when
 * they flip, so a change spreads upward through watching ancestors. InitializeDesignTime and
 * Dispose walk every held list depth first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>
    /// The base of every designable object: id and name, parent list and children, the lists it holds per kind of
    /// child, validation (its own checks in InternalValidate, redone when a watched child list changes) and property
    /// change notification.
    /// </summary>
    public abstract class BaseDesignableObject : IDesignableObject, IProvideDesignableObjectListContainers
    {
        /// <summary>
        /// Set at construction by NewId, so an object created with the Reference id type starts
        /// with an empty id.
        /// </summary>
        private string _id;
        /// <summary>
        /// Never null: both the constructor and the Name setter turn null into an empty string.
        /// </summary>
        private string _name = string.Empty;
        private IDesignableObjectList _parent;
        private IDesignableObjectList _children;
        /// <summary>
        /// Filled on the first read of Definition, unless a subclass sets it first.
        /// </summary>
        private IDesignableObjectDefinition _definition;
        private DesignableObjectMode _mode = DesignableObjectMode.Build;
        private bool _isDisposed;
        private bool _isValid = true;
        private bool _hasWarning;
        /// <summary>
        /// True only while InternalValidate runs. It stops re-entry when events raised during
        /// validation would call Validate again.
        /// </summary>
        private bool _validating;
        /// <summary>
        /// Maps each child kind's definition to the list that holds that kind; the lookup relies on
        /// the definitions' own equality.
        /// </summary>
        private readonly Dictionary<IDesignableObjectDefinition, IDesignableObjectList> _containers = new Dictionary<IDesignableObjectDefinition, IDesignableObjectList>();
        /// <summary>
        /// The same containers, each once, in registration order, used by ObjectListContainers and
        /// by the reverse lookup.
        /// </summary>
        private readonly List<IDesignableObjectListContainer> _containerList = new List<IDesignableObjectListContainer>();
        /// <summary>
        /// The lists this object has subscribed to for revalidation, so stopping and Dispose unhook
        /// exactly those.
        /// </summary>
        private readonly List<IDesignableObjectList> _watchedLists = new List<IDesignableObjectList>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected BaseDesignableObject(DesignableObjectIdType idType)
        {
            _id = NewId(idType);
        }

        protected BaseDesignableObject(DesignableObjectIdType idType, string name)
            : this(idType)
        {
            _name = name ?? string.Empty;
        }

        /// <summary>A new id of the given kind.</summary>
        public static string NewId(DesignableObjectIdType idType)
        {
            // FlowItem and STATE ids get a prefix followed by a 32-hex-digit GUID without dashes,
            // for example "FI-" plus 32 digits. Reference gets an empty string, and every other
            // kind gets the dashed GUID form.
            switch (idType)
            {
                case DesignableObjectIdType.FlowItem:
                    return "FI-" + Guid.NewGuid().ToString("N");
                case DesignableObjectIdType.STATE:
                    return "ST-" + Guid.NewGuid().ToString("N");
                case DesignableObjectIdType.Reference:
                    return string.Empty;
                default:
                    return Guid.NewGuid().ToString();
            }
        }

        public virtual string Id
        {
            get { return _id; }
            set
            {
                // Changing the id raises notification without revalidating, unlike a change to
                // Name.
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        public virtual string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value ?? string.Empty;
                    // Renaming revalidates this object before notifying, and parents watching its
                    // list then revalidate too, because Name is one of the properties they react
                    // to.
                    OnPropertyChanged("Name", true);
                }
            }
        }

        public IDesignableObjectList Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public IDesignableObjectList Children
        {
            get { return _children; }
            protected set { _children = value; }
        }

        /// <summary>
        /// The definition of this object's kind: the public static DESIGNABLE_OBJECT_DEFINITION of its class if it has
        /// one, else its own copy of the definition registered for its class (so that a kind defined by the user, such as
        /// a custom data type, can carry its own name).
        /// </summary>
        public virtual IDesignableObjectDefinition Definition
        {
            get
            {
                // The lookup result is kept once found; a null result is looked up again on the
                // next read.
                if (_definition == null)
                {
                    _definition = FindDefinition(GetType());
                }
                return _definition;
            }
            protected set { _definition = value; }
        }

        private static IDesignableObjectDefinition FindDefinition(Type type)
        {
            // Walks from the object's class up through its base classes. At each level, a declared
            // DESIGNABLE_OBJECT_DEFINITION wins over a registered definition, and the nearest
            // level that has either one decides.
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField("DESIGNABLE_OBJECT_DEFINITION", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (field != null && field.GetValue(null) is IDesignableObjectDefinition)
                {
                    return (IDesignableObjectDefinition)field.GetValue(null);
                }
                DesignableObjectDefinition registered = DesignableObjectDefinition.FindBySourceType(t);
                if (registered != null)
                {
                    return registered.CloneDefinition();
                }
            }
            return null;
        }

        /// <summary>The flow item this object belongs to: the first revisioned object up the parent chain.</summary>
        public virtual IRevisionedDesignableObject TopParent
        {
            get
            {
                // A revisioned object is its own top, even when it has a parent.
                if (this is IRevisionedDesignableObject)
                {
                    return (IRevisionedDesignableObject)this;
                }
                // The chain runs from this object to its parent list, then to that list's Parent
                // object, and recurses from there; a missing link anywhere gives null.
                IDesignableObject owner = _parent != null ? _parent.Parent : null;
                return owner != null ? owner.TopParent : null;
            }
        }

        public DesignableObjectMode Mode
        {
            get { return _mode; }
            set
            {
                if (_mode != value)
                {
                    _mode = value;
                    OnPropertyChanged("Mode");
                }
            }
        }

        public bool IsDisposed { get { return _isDisposed; } }

        #region Lists per kind of child

        /// <summary>Registers the list that holds children of the container's kind and validates again when it changes.</summary>
        protected void AddObjectListContainer(DesignableObjectListContainer container, IDesignableObjectList list)
        {
            // A container without a definition is not registered, but its list is still given a
            // parent and watched.
            if (container.Definition != null)
            {
                // A later list for the same definition replaces the earlier one in the lookup,
                // while the container is listed only once.
                _containers[container.Definition] = list;
                if (!_containerList.Contains(container))
                {
                    _containerList.Add(container);
                }
            }
            // An existing parent is kept, so a list that already belongs to another owner still
            // points there.
            if (list != null && list.Parent == null)
            {
                list.Parent = this;
            }
            StartWatchingChildrenListForValidation(list);
        }

        public IDesignableObjectList GetObjectListForContainer(IDesignableObjectDefinition childDefinition)
        {
            IDesignableObjectList list;
            // A null definition, or one that was never registered, gives null.
            if (childDefinition != null && _containers.TryGetValue(childDefinition, out list))
            {
                return list;
            }
            return null;
        }

        /// <summary>The kinds of child this object holds lists for, in the order they were registered.</summary>
        public IList<IDesignableObjectListContainer> ObjectListContainers
        {
            get { return _containerList.AsReadOnly(); }
        }

        /// <summary>The list this object holds for the kind of the given object.</summary>
        public IDesignableObjectList GetObjectListForContainer(IDesignableObject designableObject)
        {
            return designableObject != null ? GetObjectListForContainer(designableObject.Definition) : null;
        }

        /// <summary>The container (kind of child) of one of this object's lists, or null.</summary>
        public IDesignableObjectListContainer GetContainerForObjectList(IDesignableObjectList list)
        {
            // Searches in registration order and compares lists by reference; the first container
            // whose definition maps to this list wins.
            foreach (IDesignableObjectListContainer container in _containerList)
            {
                if (_containers[container.Definition] == list)
                {
                    return container;
                }
            }
            return null;
        }

        /// <summary>Every list this object holds: its children and its registered lists, each once.</summary>
        protected IEnumerable<IDesignableObjectList> AllLists
        {
            get
            {
                // Children come first, then the registered lists, skipping any list already added,
                // so a children list that is also registered as a container is visited only once.
                List<IDesignableObjectList> lists = new List<IDesignableObjectList>();
                if (_children != null)
                {
                    lists.Add(_children);
                }
                foreach (IDesignableObjectList list in _containers.Values)
                {
                    if (list != null && !lists.Contains(list))
                    {
                        lists.Add(list);
                    }
                }
                return lists;
            }
        }

        #endregion

        #region Validation

        private ValidationException _validationException;
        private ValidationException _validationWarningException;

        public ValidationException ValidationException { get { return _validationException; } }
        public ValidationException ValidationWarningException { get { return _validationWarningException; } }

        public bool IsValid { get { return _isValid; } }
        public bool HasWarning { get { return _hasWarning; } }

        /// <summary>Runs this object's checks and updates IsValid and HasWarning (raising their change).</summary>
        public IValidationResults Validate()
        {
            ValidationResults results = new ValidationResults();
            // A nested call during validation returns empty results and leaves the stored state
            // unchanged.
            if (_validating)
            {
                return results;
            }
            _validating = true;
            try
            {
                // The finally clears the flag even when a check throws, so validation is not
                // blocked from then on; in that case the exception also skips the state update
                // below.
                InternalValidate(results);
            }
            finally
            {
                _validating = false;
            }
            // Both exceptions are replaced on every completed run with whatever the new results
            // hold.
            _validationException = results.ValidationErrorException;
            _validationWarningException = results.ValidationWarningException;
            bool isValid = results.Errors.Count == 0;
            bool hasWarning = results.Warnings.Count > 0;
            // Notifies only on a flip: for example, an object that was valid and is still valid
            // raises nothing, which stops the revalidation from spreading further up.
            if (isValid != _isValid)
            {
                _isValid = isValid;
                OnPropertyChanged("IsValid");
            }
            if (hasWarning != _hasWarning)
            {
                _hasWarning = hasWarning;
                OnPropertyChanged("HasWarning");
            }
            return results;
        }

        /// <summary>The object's own checks.</summary>
        protected abstract void InternalValidate(IValidationResults validationResults);

        /// <summary>Validates this object again whenever the list or one of its items changes.</summary>
        protected void StartWatchingChildrenListForValidation(IDesignableObjectList list)
        {
            // Each list is watched only once. Items already in it are subscribed now, and items
            // added later are subscribed through WatchedListChanged.
            if (list != null && !_watchedLists.Contains(list))
            {
                _watchedLists.Add(list);
                list.ListChanged += WatchedListChanged;
                foreach (IDesignableObject item in list)
                {
                    item.PropertyChanged += WatchedItemChanged;
                }
            }
        }

        protected void StopWatchingChildrenListForValidation(IDesignableObjectList list)
        {
            // Remove returns false for a list that is not watched, so stopping twice does nothing.
            if (list != null && _watchedLists.Remove(list))
            {
                list.ListChanged -= WatchedListChanged;
                foreach (IDesignableObject item in list)
                {
                    item.PropertyChanged -= WatchedItemChanged;
                }
            }
        }

        private void WatchedListChanged(IDesignableObjectList changedList, DesignableObjectListChangedEventArgs args)
        {
            // Unsubscribing before subscribing means an item reported again still gets only one
            // handler, and removed items stay unsubscribed.
            foreach (IDesignableObject item in args.ChangedObjects)
            {
                item.PropertyChanged -= WatchedItemChanged;
                if (args.Action != DesignableObjectListChangedAction.Removed)
                {
                    item.PropertyChanged += WatchedItemChanged;
                }
            }
            // Every list change revalidates, whatever its action.
            Validate();
        }

        private void WatchedItemChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these three properties trigger a parent's revalidation; other property changes
            // on a child are ignored.
            if (e.PropertyName == "IsValid" || e.PropertyName == "HasWarning" || e.PropertyName == "Name")
            {
                Validate();
            }
        }

        #endregion

        #region Property change

        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName, false);
        }

        /// <summary>Raises PropertyChanged; with <paramref name="revalidate"/>, validates first.</summary>
        protected void OnPropertyChanged(string propertyName, bool revalidate)
        {
            // Revalidation is skipped once the object is disposed, but the event still fires.
            if (revalidate && !_isDisposed)
            {
                Validate();
            }
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>Prepares the object and everything it holds for the designer, then validates it.</summary>
        public virtual void InitializeDesignTime()
        {
            // Children are prepared before this object validates, so its checks see their prepared
            // state.
            foreach (IDesignableObjectList list in AllLists)
            {
                foreach (IDesignableObject child in list)
                {
                    child.InitializeDesignTime();
                }
            }
            Validate();
        }

        public virtual void Dispose()
        {
            // Repeated calls do nothing.
            if (_isDisposed)
            {
                return;
            }
            // Set first, so OnPropertyChanged no longer revalidates during teardown.
            _isDisposed = true;
            // Iterates over a copy, because stopping removes entries from _watchedLists.
            foreach (IDesignableObjectList list in new List<IDesignableObjectList>(_watchedLists))
            {
                StopWatchingChildrenListForValidation(list);
            }
            foreach (IDesignableObjectList list in AllLists)
            {
                // Each list is copied before it is walked, so the loop is not affected if
                // disposing a child changes the list.
                foreach (IDesignableObject child in new List<IDesignableObject>(list))
                {
                    child.Dispose();
                }
            }
        }

        public override string ToString()
        {
            // Shows the name; an empty name gives an empty string.
            return Name;
        }
    }
}
