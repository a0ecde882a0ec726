/*
 * Shows a text drop-down button whose pop-up hosts a checkbox ListView with one row per contact
 * type, letting the user pick which kinds of entries to search. Each row's Tag holds its
 * single-bit ContactTypes flag, and every getter and setter works through those tags. Callers can
 * read or set the checked rows as a combined flag value, or read them as a list of
 * LookupEntryType. InitializeComponent builds the strip and button first, and
 * InitializeSubControls then builds the list and pop-up around that button.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel; using PELMEDEX.ComponentModel;
using System.Resources;
using PELMEDEX.IceLib.People;
using PELMEDEX.ComponentModel;


namespace PELMEDEX.ThinClient.Interactions
{
	using LookupEntryType = PELMEDEX.IceLib.People.LookupEntryType;  // not 039's PELMEDEX.ThinClient.LookupEntryType
	public class ContactTypesDropDownControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListView _lvContactTypes;
		private System.Windows.Forms.Label _labelToolStripCoverup;
		private System.Windows.Forms.ToolStrip _toolstrip;
		private System.Windows.Forms.ToolStripDropDownButton _toolstripdropdownbutton;
		private System.Windows.Forms.ToolStripControlHost _toolstriphostListView;
		private System.Windows.Forms.ToolStripDropDown _toolstripdropdown;

        public ListView ListView
        {
            get
            {
                return _lvContactTypes;
            }
        }

        public ToolStripDropDownButton DropDownButton
        {
            get
            {
                return _toolstripdropdownbutton;
            }
        }

        /// <summary>
		/// The various contact types
		/// </summary>
		[FlagsAttribute()]
		public enum ContactTypes
		{
			/// <summary>
			/// Each value is a separate bit, so several types combine with the | operator. The row
			/// tags and the flag-based methods depend on that.
			/// </summary>
			None					= 0x0000,
			User					= 0x0001,
			Workgroup				= 0x0002,
			StandalonePhone			= 0x0004,
			Station					= 0x0008,
			StationGroup			= 0x0010,
			AttendantProfile		= 0x0020
		}

		/// <summary>
		/// Sizes the array in InitContactTypes and must equal the number of rows it fills. Filling
		/// one more row than this would throw, be caught, and leave the list empty, because
		/// AddRange runs last.
		/// </summary>
		private const int _totalContactTypes = 6;
		public int TotalContactTypes
		{
			get
			{
				return _totalContactTypes;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ContactTypesDropDownControl()
		{
			// Order matters: InitializeSubControls sets properties on the button created here.
			InitializeComponent();
			InitializeSubControls();
		}//Constructor

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}//Dispose

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactTypesDropDownControl));
            this._toolstrip = new ToolStrip();
            this._toolstripdropdownbutton = new System.Windows.Forms.ToolStripDropDownButton();
            this._labelToolStripCoverup = new System.Windows.Forms.Label();
            this._toolstrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolstrip
            // 
            this._toolstrip.BackColor = System.Drawing.SystemColors.Control;
            this._toolstrip.CanOverflow = false;
            resources.ApplyResources(this._toolstrip, "_toolstrip");
            this._toolstrip.GripStyle = ToolStripGripStyle.Hidden;
            this._toolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolstripdropdownbutton});
            this._toolstrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            this._toolstrip.Name = "_toolstrip";
            this._toolstrip.RenderMode = ToolStripRenderMode.System;
            // 
            // _toolstripdropdownbutton
            // 
            this._toolstripdropdownbutton.BackColor = System.Drawing.SystemColors.Control;
            this._toolstripdropdownbutton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._toolstripdropdownbutton.Name = "_toolstripdropdownbutton";
            this._toolstripdropdownbutton.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            resources.ApplyResources(this._toolstripdropdownbutton, "_toolstripdropdownbutton");
            // 
            // _labelToolStripCoverup
            // 
            resources.ApplyResources(this._labelToolStripCoverup, "_labelToolStripCoverup");
            this._labelToolStripCoverup.Name = "_labelToolStripCoverup";
            // 
            // ContactTypesDropDownControl
            // 
            this.Controls.Add(_labelToolStripCoverup);
            this.Controls.Add(_toolstrip);
            this.Name = "ContactTypesDropDownControl";
            resources.ApplyResources(this, "$this");
            this._toolstrip.ResumeLayout(false);
            this._toolstrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void InitializeSubControls()
		{
			try
			{
				//////////////////////////////////////////////////////////////////////
				// ListView of contact types
				_lvContactTypes = new ListView();
				// Pop-up chain: the ListView is wrapped in a host item, the host goes into a
				// ToolStripDropDown, and that drop-down becomes the button's menu.
				_toolstriphostListView = new ToolStripControlHost(_lvContactTypes);
				_toolstripdropdown = new ToolStripDropDown();

				_toolstripdropdownbutton.Font = SystemFonts.DefaultFont;
				// Size comes from resource strings converted to int. A bad value throws, is logged
				// by the catch, and skips the rest of setup, including row creation.
				_lvContactTypes.Width = TypeConverterHelper.Convert<int>(ContactTypesRes
						.DoNotTranslate_LVCONTACTTYPES_WIDTH);
				_lvContactTypes.Height = TypeConverterHelper.Convert<int>(ContactTypesRes
						.DoNotTranslate_LVCONTACTTYPES_HEIGHT);
				_lvContactTypes.View = View.Details;
				_lvContactTypes.FullRowSelect = true;
				_lvContactTypes.MultiSelect = false;
				_lvContactTypes.GridLines = false;
				_lvContactTypes.BorderStyle = System.Windows.Forms.BorderStyle.None;
				// With scrolling off and no header, rows beyond the resource height cannot be
				// scrolled to.
				_lvContactTypes.Scrollable = false;
				_lvContactTypes.CheckBoxes = true;
				_lvContactTypes.HeaderStyle = ColumnHeaderStyle.None;
				_lvContactTypes.Columns.Add("FilterType", -2, HorizontalAlignment.Left);
				_lvContactTypes.Font = SystemFonts.DefaultFont;
				_lvContactTypes.RightToLeftChanged += new EventHandler(ContactTypesRightToLeftChanged);
				_lvContactTypes.VisibleChanged += new EventHandler(ContactTypesVisibleChanged);
				_lvContactTypes.KeyDown += new KeyEventHandler(_lvContactTypes_KeyDown);

				// Add ListView to ToolStrip
				_toolstripdropdown.Items.Add(_toolstriphostListView);
				// AutoClose lets clicks outside dismiss the pop-up; the KeyDown handler adds
				// Return and Tab.
				_toolstripdropdown.AutoClose = true;

				// Set ToolStrip as drop-down to dropdownbutton
				_toolstripdropdownbutton.DropDown = _toolstripdropdown;
				// Initial direction only; ContactTypesRightToLeftChanged later picks BelowLeft or
				// BelowRight.
				_toolstripdropdownbutton.DropDownDirection = ToolStripDropDownDirection.BelowLeft;

				// Set requested tab order
				_toolstripdropdown.TabStop = true;
				_toolstripdropdown.TabIndex = 51;
				_lvContactTypes.TabStop = true;
				_lvContactTypes.TabIndex = 50;

				InitContactTypes();
			}//try
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, @"ContactTypesDropDownControl.InitializeSubControls", new object[0]);
			}//catch
		}//void

		/// <summary>
		/// Resets the list position each time its visibility changes, which happens as the pop-up
		/// opens and closes.
		/// </summary>
		private void ContactTypesVisibleChanged(object sender, EventArgs e)
		{
			// make sure ListView is correctly positioned
			_lvContactTypes.Location = new Point(1, 3);
		}

		private void ContactTypesRightToLeftChanged(object sender, EventArgs e)
		{
			// Triggered by the list's RightToLeftChanged but reads this control's RightToLeft. Yes
			// mirrors the list and opens BelowLeft; any other value opens BelowRight.
			_lvContactTypes.RightToLeftLayout = (this.RightToLeft == RightToLeft.Yes) ? true : false;
			_toolstripdropdownbutton.DropDownDirection = (this.RightToLeft == RightToLeft.Yes) ?
				ToolStripDropDownDirection.BelowLeft : ToolStripDropDownDirection.BelowRight;
		}
		private void _lvContactTypes_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Return and Tab close the pop-up with reason Keyboard, and Handled keeps the
				// ListView from also processing the key. Other keys pass through.
				if((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Tab))
				{
					_toolstripdropdown.Close(ToolStripDropDownCloseReason.Keyboard);
					e.Handled = true;
				}//if
			}//try
			catch(Exception ee)
			{
                TraceTopics.Interactions.exception(ee, @"ContactTypesDropDownControl._lvContactTypes_KeyDown", new object[0]);
			}//catch
		}//void

		/// <summary>
		/// Init contact types
		/// </summary>
		private void InitContactTypes()
		{
			try
			{
				// Row i gets ImageIndex i and one flag. Row order here is the order users see and
				// the order GetCheckedContactTypesList returns.
				ListViewItem[] itemList = new ListViewItem[TotalContactTypes];

				int i = 0;
				itemList[i] = new ListViewItem();
				itemList[i].ImageIndex = i;
				itemList[i].Text = ContactTypesRes.CONTACTTYPES_USERS;
				itemList[i].Tag = ContactTypes.User;

				i++;
				itemList[i] = new ListViewItem();
				itemList[i].ImageIndex = i;
				itemList[i].Text = ContactTypesRes.CONTACTTYPES_WORKGROUPS;
				itemList[i].Tag = ContactTypes.Workgroup;

				i++;
				itemList[i] = new ListViewItem();
				itemList[i].ImageIndex = i;
				//if a litem is updated the order of the imagelist needs to be changed to match the order of this items/imageindices.
				itemList[i].Text = ContactTypesRes.CONTACTTYPES_STANDALONEPHONES;
				itemList[i].Tag = ContactTypes.StandalonePhone;

				i++;
				itemList[i] = new ListViewItem();
				itemList[i].ImageIndex = i;
				itemList[i].Text = ContactTypesRes.CONTACTTYPES_STATIONS;
				itemList[i].Tag = ContactTypes.Station;

				i++;
				itemList[i] = new ListViewItem();
				itemList[i].ImageIndex = i;
				itemList[i].Text = ContactTypesRes.CONTACTTYPES_STATIONGROUPS;
				itemList[i].Tag = ContactTypes.StationGroup;

				i++;
				itemList[i] = new ListViewItem();
				itemList[i].ImageIndex = i;
				itemList[i].Text = ContactTypesRes.CONTACTTYPES_ATTENDANTPROFILES;
				itemList[i].Tag = ContactTypes.AttendantProfile;

				_lvContactTypes.Items.AddRange(itemList);
			}//try
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, @"ContactTypesDropDownControl.InitListViewFilterTypes()", new object[0]);
			}//catch
		}//void

		/// <summary>
		/// Sets the default selected contact types
		/// </summary>
		public void SetDefaultCheckedTypes()
		{
			try
			{
				for (int i = 0; i < _lvContactTypes.Items.Count; i++)
				{
					// The unboxing cast expects every Tag to be a ContactTypes; any other tag
					// throws and is logged, leaving later rows unchanged. The result is User,
					// Workgroup and StandalonePhone checked and the other three cleared.
					switch ((ContactTypes)_lvContactTypes.Items[i].Tag)
					{
							// Users, Workgroups, and Standalone phones are the default search options
						case ContactTypes.User:
						case ContactTypes.Workgroup:
						case ContactTypes.StandalonePhone:
							_lvContactTypes.Items[i].Checked = true;
							break;
						default:
							_lvContactTypes.Items[i].Checked = false;
							break;
					}//switch
				}//for
			}//try
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, @"ContactTypesDropDownControl.SetDefaultCheckedTypes()", new object[0]);
			}//catch
		}//void

		/// <summary>
		/// Sets the specified contact types
		/// </summary>
		public void SetCheckedContactTypes(ContactTypes checkedValues)
		{
			try
			{
				for (int i = 0; i < _lvContactTypes.Items.Count; i++)
				{
					ContactTypes v = (ContactTypes)_lvContactTypes.Items[i].Tag;
					// A row is checked when its bit is in checkedValues. With User|Station (0x09),
					// User gives 0x01&0x09=0x01 and is checked, while Workgroup gives 0x02&0x09=0
					// and is cleared. Passing None clears every row, and rows already unchecked
					// are left untouched.
					if ((v & checkedValues) == v)
					{
						_lvContactTypes.Items[i].Checked = true;
					}//if
					else if (_lvContactTypes.Items[i].Checked)
					{
						_lvContactTypes.Items[i].Checked = false;
					}//else
				}//for
			}//try
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, @"ContactTypesDropDownControl.SetCheckedContactTypes()", new object[0]);
			}//catch
		}//void

		/// <summary>
		/// Gets the checked contact types
		/// </summary>
		public ContactTypes GetCheckedContactTypes()
		{
			// Starts at None, so no checked rows returns None. On an exception, the flags gathered
			// so far are returned.
			ContactTypes contactTypes = ContactTypes.None;
			try
			{
				for (int i = 0; i < _lvContactTypes.Items.Count; i++)
				{
					if (_lvContactTypes.Items[i].Checked)
					{
						contactTypes |= (ContactTypes)_lvContactTypes.Items[i].Tag;
					}//if
				}//for
			}//try
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, @"ContactTypesDropDownControl.GetCheckedContactTypes()", new object[0]);
			}//catch
			return contactTypes;
		}//ContactTypes

		public List<LookupEntryType> GetCheckedContactTypesList()
		{
			// Each checked row maps through ConvertContactType. Nothing checked gives an empty
			// list, and on an exception the entries added so far are returned.
			List<LookupEntryType> types = new List<LookupEntryType>();
			try
			{
				foreach (ListViewItem item in _lvContactTypes.CheckedItems)
					types.Add(ConvertContactType((ContactTypes)item.Tag));
			}//try
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, @"ContactTypesDropDownControl.GetCheckedContactTypesList()", new object[0]);
			}//catch
			return types;
		}//ContactTypesCollection

		/// <summary>
		/// Converts a Contact type to a LookupEntryType
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		private LookupEntryType ConvertContactType(ContactTypes type)
		{
			// Matches only single flags: None, or a combined value such as User|Workgroup, hits no
			// case and returns default(LookupEntryType).
			LookupEntryType lookupEntryType = default(LookupEntryType);
			try
			{
				switch (type)
				{
					case ContactTypes.User:
						lookupEntryType = LookupEntryType.User;
						break;

					case ContactTypes.Workgroup:
						lookupEntryType = LookupEntryType.Workgroup;
						break;

					case ContactTypes.StandalonePhone:
						lookupEntryType = LookupEntryType.StandAlonePhone;
						break;

					case ContactTypes.Station:
						lookupEntryType = LookupEntryType.Station;
						break;

					case ContactTypes.StationGroup:
						lookupEntryType = LookupEntryType.StationGroup;
						break;

					case ContactTypes.AttendantProfile:
						lookupEntryType = LookupEntryType.AttendantProfile;
						break;
				}//switch
			}//try
			catch (Exception e)
			{
				TraceTopics.Interactions.exception(e, @"ContactTypesDropDownControl.ConvertContactType()", new object[0]);
			}//catch
			return lookupEntryType;
		}//LookupEntryType
	}//class
}//ns
