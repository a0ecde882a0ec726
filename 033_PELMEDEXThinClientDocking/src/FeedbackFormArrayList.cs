using System;
using System.Windows.Forms;
using System.Collections;

namespace PELMEDEX.ThinClient.Docking {
	/// <summary>
	/// The FeedbackForm needs an ArrayList to contain a list of FeedbackForms and
	/// this is the special array list that makes sure we don't put anything
	/// other than a FeedbackForm in our list.
	/// </summary>
	public class FeedbackFormArrayList : ArrayList {
		/// <summary>
		/// When adding an object, make sure it is of type FeedbackForm and then call
		/// the base Add method.
		/// </summary>
		/// <param name="value">Object to add</param>
		/// <returns>The index at which the new element has been inserted.</returns>
		public override int Add(object value) {
			// Make sure we haven't been given a null object
			if (value == null) {
				// Null is rejected so Item never returns null for an entry added through Add.
				throw new ArgumentNullException("value", "Items in a FeedbackFormArrayList cannot be null");
			}

			// Make sure we are actually being handed a FeedbackForm instance
			if (! (value is FeedbackForm)) {
				throw new ArgumentException("Items in a FeedbackFormArrayList must be of type FeedbackForm");
			}

			// Returns the index of the new entry, as ArrayList.Add does.
			return base.Add(value);
		}

		/// <summary>
		/// Returns the item at the specific index as an instance of FeedbackForm
		/// </summary>
		/// <param name="index">Zero-based index to retrieve</param>
		/// <returns>The FeedbackForm for the given zero-based index</returns>
		public FeedbackForm Item(int index) {
			// A bad index throws ArgumentOutOfRangeException from the indexer.
			return (this[index] as FeedbackForm);
		}
	}
}
