using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
	/// <summary>
	/// This class defines a DialPad button.
	/// At this time, it's not actually rendered too
	/// much, but just holds data for the button.
	/// The actual button rendering is done by an
	/// implementation of ButtonRenderer.
	/// </summary>
	public class DialButton : IDialButton
	{
		#region Public Properties
		/// <summary>
		/// Gets/Sets the lable for the button
		/// </summary>
		public string Label
		{
			// Compared directly with the text from MatchKey to tie a key to this button, so it
			// must hold the plain digit, "*" or "#".
			get
			{
				return _Label;
			}
			set
			{
				_Label = value;
			}
		}

		/// <summary>
		/// Returns the ButtonType for this instance of DialButton
		/// </summary>
		public DialPadButton ButtonType
		{
			get
			{
				return _ButtonType;
			}
			set
			{
				_ButtonType = value;
			}
		}

		/// <summary>
		/// Returns the bounds of this dial button, including
		/// top, left, width and height
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				return _Bounds;
			}
			set
			{
				_Bounds = value;
			}
		}

		/// <summary>
		/// Gets/Sets wether this button is selected
		/// or deselected
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return _IsSelected;
			}
			set
			{
				_IsSelected = value;
			}
		}

		/// <summary>
		/// Gets/Sets wether this button is hot tracked
		/// by the mouse.  That is, the mouse is currently
		/// rolled over this button.
		/// </summary>
		public bool IsHotTracked
		{
			get
			{
				return _IsHotTracked;
			}
			set
			{
				_IsHotTracked = value;
			}
		}

		/// <summary>
		/// Gets/Sets wether this button is picked, that is,
		/// the mouse knows that it was pressed down inside
		/// it, but the user has not yet released the mouse button
		/// </summary>
		public bool IsPushed
		{
			get
			{
				return _IsPushed;
			}
			set
			{
				_IsPushed = value;
			}
		}

		/// <summary>
		/// Returns wether or not this button is 
		/// disabled.  If the button is disabled,
		/// it cannot be pushed, selected, or hot tracked
		/// </summary>
		public bool IsDisabled
		{
			get
			{
				return _IsDisabled;
			}
			set
			{
				_IsDisabled = value;
			}
		}

		/// <summary>
		/// Gets/Sets the letters tied to this button,
		/// which is only rendered in certain button types,
		/// namely the Gel type.
		/// </summary>
		public string Letters
		{
			get
			{
				return _Letters;
			}
			set
			{
				_Letters = value;
			}
		}
		#endregion

		#region Private Members
		private Rectangle _Bounds;
		private bool _IsSelected;
		private bool _IsHotTracked;
		private bool _IsPushed;
		private bool _IsDisabled;
		private string _Label;
		private DialPadButton _ButtonType;
		private string _Letters;
		#endregion

		#region Constructor
		public DialButton(Rectangle bounds, string label, DialPadButton buttonType)
		{
			_Bounds = bounds;
			_IsPushed = false;
			_IsHotTracked = false;
			_IsSelected = false;
			_IsDisabled = false;
			_Label = label;
			_ButtonType = buttonType;
			_Letters = string.Empty;
		}

		/// <summary>
		/// Unlike the shorter constructor this one leaves IsDisabled false by default rather than
		/// setting it; DialPad resets it on every paint anyway.
		/// </summary>
		public DialButton(Rectangle bounds, string label, DialPadButton buttonType, string letters)
		{
			_Bounds = bounds;
			_IsPushed = false;
			_IsHotTracked = false;
			_IsSelected = false;
			_Label = label;
			_ButtonType = buttonType;
			// Rendered below the label; null or empty draws nothing.
			_Letters = letters;
		}
		#endregion


	}
}
