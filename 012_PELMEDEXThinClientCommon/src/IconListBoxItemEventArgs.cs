/*
 * Carries the item affected by an IconListBox add, move or remove, together with its new and old
 * positions in the list.
 */
using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Summary description for IconListBoxItemEventArgs.
	/// </summary>
	public class IconListBoxItemEventArgs : EventArgs
	{
		#region Fields

		private IconListBoxItem _item;
		/// <summary>
		/// Both indexes stay at -1 when the parameterless constructor is used.
		/// </summary>
		private int _newIndex = -1;
		private int _oldIndex = -1;

		#endregion

		#region Constructors
		/// <summary>
		/// For adds and removes IconListBox passes the same index twice; the two indexes differ
		/// only for moves.
		/// </summary>
		public IconListBoxItemEventArgs(IconListBoxItem item, int newIndex, int oldIndex)
		{
			_item = item;
			_newIndex = newIndex;
			_oldIndex = oldIndex;
		}

		public IconListBoxItemEventArgs() { }
		#endregion

		#region Properties

		public IconListBoxItem Item
		{
			get
			{
				return _item;
			}
			set
			{
				_item = value;
			}
		}

		public int NewIndex
		{
			get
			{
				return _newIndex;
			}
			set
			{
				_newIndex = value;
			}
		}

		public int OldIndex
		{
			get
			{
				return _oldIndex;
			}
			set
			{
				_oldIndex = value;
			}
		}
		#endregion
	} // class IconListBoxItemEventArgs
}
