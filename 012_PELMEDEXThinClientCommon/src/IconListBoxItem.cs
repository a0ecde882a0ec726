/*
 * Holds the data for one IconListBox entry: display text, an optional icon, a caller-defined data
 * object, tooltip text and a copy-on-move flag. The constructors chain, and each one adds a single
 * value to the one before it. A copy constructor takes all five values from another item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PELMEDEX.ThinClient.Common
{
	/// <summary>
	/// Summary description for IconListBoxItem.
	/// </summary>
	public class IconListBoxItem
	{
		#region Fields
		private Icon _icon = null;
		private bool _copyOnMove = false;
		private object _data = null;
		/// <summary>
		/// Text and tooltip start as empty strings rather than null.
		/// </summary>
		private string _text = String.Empty;
		private string _toolTip = String.Empty;
		#endregion

		/// <summary>
		/// Leaves the text and tooltip empty and the icon and data null.
		/// </summary>
		public IconListBoxItem() { }

		#region Constructors
		public IconListBoxItem(string text)
		{
			_text = text;
		}

		public IconListBoxItem(string text, Icon icon) : this(text)
		{
			_icon = icon;
		}

		public IconListBoxItem(string text, Icon icon, object data) : this(text, icon)
		{
			_data = data;
		}

		public IconListBoxItem(string text, Icon icon, object data, string toolTip) : this(text, icon, data)
		{
			_toolTip = toolTip;
		}

		public IconListBoxItem(string text, Icon icon, object data, string toolTip, bool copyOnMove) : this(text, icon, data, toolTip)
		{
			_copyOnMove = copyOnMove;
		}

		public IconListBoxItem(IconListBoxItem original)
		{
			// A null original leaves every field at its default. The icon and data objects are
			// shared with the original item, not duplicated.
			if (original != null)
			{
				_text = original.Text;
				_icon = original.DisplayIcon;
				_data = original.Data;
				_copyOnMove = original.CopyOnMove;
				_toolTip = original.ToolTip;
			}
		}
		#endregion
		#region Properties

		public Icon DisplayIcon
		{
			get
			{
				return _icon;
			}
			set
			{
				_icon = value;
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		public bool CopyOnMove
		{
			get
			{
				return _copyOnMove;
			}
			set
			{
				_copyOnMove = value;
			}
		}

		public string ToolTip
		{
			get
			{
				return _toolTip;
			}
			set
			{
				_toolTip = value;
			}
		}

		public object Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}
		#endregion
	}
}
