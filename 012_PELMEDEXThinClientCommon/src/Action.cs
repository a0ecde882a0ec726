using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Common {
	/// <summary>
	/// Base for a command shown in menus and toolbars. Each observable setter raises its Changed
	/// event only when the new value differs, so setting the same value twice notifies once.
	/// Disposing an action also disposes its icon and every sub-action.
	/// </summary>
	public abstract class Action : Disposable {
		#region Fields...

		//The sub-actions coming from the derived class
		private readonly ActionCollection _subActions = new ActionCollection();

		//Boolean stating if the derived class can check this action
		private bool _bCanCheck;

		//Boolean stating if this action has been "checked"
		private bool _bChecked;

		//Boolean stating if the derived class enables this action
		private bool _bEnabled;

		//Icon to display for this action
		private Icon _displayIcon;

		//Image to for this action
		private Image _image24;

		//Boolean stating if the derived class shows this action
		private bool _bVisible = true;

		//String containing the title long
		private string _strTitleLong;

		//String containing the title short
		private string _strTitleShort;

		//String containing the tooltip
		private string _strToolTip;

		//Boolean stating if the user interface should hide the action when its disabled
		private bool _bHideIfDisabled;

		//The keyboard shortcut for this action
		private Keys _shortcut;

		//Get or Set whether or not to show the shortcut in the menu
		private bool _bShowShortcut = true;

		#endregion

		#region Properties...

		///<summary>The ID is a unique string for all actions in an actioncollection</summary>
		///<remarks>There should be an observable result for a change in the ID</remarks>
		public abstract string ID { get; }

		///<summary>The collection of sub actions for this action</summary>
		public ActionCollection SubActions { get { return _subActions; } }

		///<summary>Determines whether or not an action can be checked</summary>
		public bool CanCheck {
			// CanCheck raises no change event, so UI bound to it reads the value only when it is
			// built.
			get { return _bCanCheck; }
			set { _bCanCheck = value; }
		}

		///<summary>The state of whether an action has been "checked" or not</summary>
		public bool Checked {
			get { return _bChecked; }
			set {
				// Guarding on inequality keeps handlers from firing on no-op assignments and stops
				// a handler that writes the same value back from recursing.
				if (_bChecked != value) {
					_bChecked = value;
					if (CheckedChanged != null) {
						CheckedChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		///<summary>Boolean determining whether or not the action or that action's ui is disabled</summary>
		public bool Enabled {
			get { return _bEnabled; }
			set {
				if (_bEnabled != value) {
					_bEnabled = value;
					if (EnabledChanged != null) {
						EnabledChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		///<summary>Icon for the action that is shown in its user interface</summary>
		///<remarks>This icon is 16x16 32 bit</remarks>
		public Icon DisplayIcon {
			get { return _displayIcon; }
			set {
				// Icons compare by reference, so assigning a different Icon object with the same
				// picture still raises DisplayIconChanged.
				if (_displayIcon != value) {
					_displayIcon = value;
					if (DisplayIconChanged != null) {
						DisplayIconChanged(this, EventArgs.Empty);
					}
				}
			}
		}
		
		///<summary>Image for the action 24x24</summary>
		public Image Image24
		{
		    get { return _image24; }
		    set
		    {
                // Image24 is compared by reference like DisplayIcon, but Dispose never disposes
                // it; the caller keeps ownership of the image.
                if (_image24 != value)
                {
                    _image24 = value;
                    if (Image24Changed != null)
                    {
                        Image24Changed(this, EventArgs.Empty);
                    }
                }
		    }
		}

		///<summary>Boolean determening if the action is visible or not</summary>
		public bool Visible {
			get { return _bVisible; }
			set {
				if (_bVisible != value) {
					_bVisible = value;
					if (VisibleChanged != null) {
						VisibleChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Whether or not to show the keyboard shortcut in the menuitem
		/// </summary>
		public bool ShowShortcut
		{
			// ShowShortcut raises no change event; changes after the UI is built are not pushed to
			// listeners.
			get { return _bShowShortcut; }
			set { _bShowShortcut = value; }
		}

		///<summary>The longer title for the action</summary>
		public string TitleLong {
			get { return _strTitleLong; }
			set {
				// Strings compare by value here, so an equal string in a new instance raises no
				// event. Null and empty count as different values.
				if (_strTitleLong != value) {
					_strTitleLong = value;
					if (TitleLongChanged != null) {
						TitleLongChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		///<summary>The shorter title for the action</summary>
		public string TitleShort {
			get { return _strTitleShort; }
			set {
				if (_strTitleShort != value) {
					_strTitleShort = value;
					if (TitleShortChanged != null) {
						TitleShortChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		///<summary>The tooltip for this action aka the mouse over text</summary>
		public string ToolTip {
			get { return _strToolTip; }
			set {
				if (_strToolTip != value) {
					_strToolTip = value;
					if (ToolTipChanged != null) {
						ToolTipChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		///<summary>Determines whether or not to hide the action when it is disabled</summary>
		protected internal virtual bool HideIfDisabled {
			get { return _bHideIfDisabled; }
			set {
				if (_bHideIfDisabled != value) {
					_bHideIfDisabled = value;
					if (HideIfDisabledChanged != null) {
						HideIfDisabledChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		///<summary>The keyboard short cut</summary>
		public Keys ShortCut {
			get { return _shortcut; }
			set {
				if (_shortcut != value) {
					_shortcut = value;
					if (ShortCutChanged != null) {
						ShortCutChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		///<summary>
		///Boolean stating whether or not an action can be performed
		///An easy test for this is: action.Visible and action.Enabled
		///</summary>
		public virtual bool CanPerform {
			// Actions start disabled (_bEnabled defaults to false), so a new action cannot be
			// performed until Enabled is set true.
			get { return Visible && Enabled; }
		}

		#endregion

		#region Methods...

		///<summary>Execute the action and fires the ActionPerformed event</summary>
        ///<returns>Returns true if the action has performed.</returns>
		public bool PerformAction() {
			// OnActionPerformed runs only when CanPerform holds, and ActionPerformed fires only if
			// it returns true, so a derived class can veto the notification by returning false.
			if (CanPerform && OnActionPerformed()) {
				if (ActionPerformed != null) {
					ActionPerformed(this, EventArgs.Empty);
				}
                return true;
			}
            return false;
		}

		/// <summary>
		/// Override to do the work; return false to report that nothing was performed and suppress
		/// ActionPerformed.
		/// </summary>
		protected virtual bool OnActionPerformed() {
			return true;
		}

		///<summary>Allows for neater stringing</summary>
		public override string ToString() {
			// A derived ID that returns null makes ToString return null.
			return ID;
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (_displayIcon != null) {
					_displayIcon.Dispose();
				}

				// Sub-actions are disposed but left in the collection, so no ItemRemoved events
				// fire.
				foreach (Action subAction in _subActions) {
					subAction.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Events...

		//Checked - Event to notify of a change
		public event EventHandler CheckedChanged;

		//Enabled - Event to notify of a change
		public event EventHandler EnabledChanged;

		//DisplayIcon - Event to notify of a change
		public event EventHandler DisplayIconChanged;

        //Image24 - Event to notify of a change
        public event EventHandler Image24Changed;

		//Visible - Event to notify of a change
		public event EventHandler VisibleChanged;

		//TitleLong - Event to notify of a change
		public event EventHandler TitleLongChanged;

		//TitleShort - Event to notify of a change
		public event EventHandler TitleShortChanged;

		//ToolTip - Event to notify of a change
		public event EventHandler ToolTipChanged;

		//HideIfDisabled - Event to notify of a change
		public event EventHandler HideIfDisabledChanged;

		//ShortCut - Event to notify of a change
		public event EventHandler ShortCutChanged;

		//ActionPerformed - Event when an action is finished
		public event EventHandler ActionPerformed;

		#endregion
	}
}
