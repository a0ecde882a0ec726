using System;
using System.Collections;

namespace PELMEDEX.ThinClient.Common {
	/// <summary>
	/// Typed list of Action with ItemAdded and ItemRemoved notifications. Only Action instances are
	/// accepted; duplicates are allowed.
	/// </summary>
	public class ActionCollection : CollectionBase {
		#region Static

		///<summary>An empty action collection</summary>
		public static ActionCollection Empty = new ActionCollection();

		#endregion

		public Action this[int index] {
			get { return (Action) List[index]; }
			// Replacing through the indexer raises neither ItemAdded nor ItemRemoved.
			set { List[index] = value; }
		}

		#region Fields...

		private ActionCollectionChangedDelegate _itemAdded;
		private ActionCollectionChangedDelegate _itemRemoved;

		#endregion

		#region Properties...

		public event ActionCollectionChangedDelegate ItemAdded {
			add { _itemAdded += value; }
			remove { _itemAdded -= value; }
		}

		public event ActionCollectionChangedDelegate ItemRemoved {
			add { _itemRemoved += value; }
			remove { _itemRemoved -= value; }
		}

		#endregion

		#region Methods...

		///<summary>Adds an action to the collection</summary>
		public void Add(params Action[] values) {
			// A null array is ignored. A null element passes into List.Add, where OnValidate
			// rejects it with ArgumentException, so earlier elements stay added and notified.
			if (values != null) {
				foreach (Action a in values) {
					List.Add(a);
					InvokeItemAdded(a);
				}
			}
		}

		///<summary>Adds an action to the collection</summary>
		public void Add(ActionCollection values) {
			if (values != null) {
				// Passing the same collection as the target would modify it during enumeration and
				// throw.
				foreach (Action a in values) {
					List.Add(a);
					InvokeItemAdded(a);
				}
			}
		}

		///<summary>Determines the index of the specified action</summary>
		public int IndexOf(Action value) {
			return (List.IndexOf(value));
		}

		///<summary>Inserts an action into the collection</summary>
		public void Insert(int index, Action value) {
			List.Insert(index, value);
			InvokeItemAdded(value);
		}

		///<summary>Removes an action from the collection</summary>
		public void Remove(Action value) {
			// ItemRemoved fires even when the action was not in the list, because List.Remove is
			// silent on a miss.
			List.Remove(value);
			InvokeItemRemoved(value);
		}

		///<summary>Removes an action from the collection</summary>
		public void Remove(ActionCollection values)
		{
			// A null argument throws here. Passing this collection itself throws when removal
			// modifies it mid-enumeration.
			foreach (Action value in values)
			{
				List.Remove(value);
				InvokeItemRemoved(value);
			}
		}

		///<summary>Determines if an action is in the collection</summary>
		public bool Contains(Action value) {
			return (List.Contains(value));
		}

		///<summary>
		///Returns an arrayList of string representing the ids of the actions 
		///in this collection
		///</summary>
		public ArrayList GetActionIds() {
			ArrayList ids = new ArrayList();

			// Assumes each ID is non-null only as far as callers need; a null ID is added as a
			// null entry.
			foreach (Action action in List) {
				ids.Add(action.ID);
			}

			return ids;
		}

		#region Protected Methods...

		protected override void OnValidate(Object value) {
			if (!(value is Action)) {
				throw new ArgumentException("value must be of type Action.", "value");
			}
		}

		/// <summary>
		/// Fires ItemRemoved for each item before CollectionBase empties the list, so handlers
		/// still see the items in place.
		/// </summary>
		protected override void OnClear() {
			foreach (Action action in List) {
				InvokeItemRemoved(action);
			}
		}

		#endregion

		#region Funcs for firing events

		private void InvokeItemAdded(Action action) {
			if (_itemAdded != null) {
				_itemAdded(this, new ActionCollectionChangedEventArgs(action));
			}
		}

		private void InvokeItemRemoved(Action action) {
			if (_itemRemoved != null) {
				_itemRemoved(this, new ActionCollectionChangedEventArgs(action));
			}
		}

		#endregion

		#endregion
	}
}
