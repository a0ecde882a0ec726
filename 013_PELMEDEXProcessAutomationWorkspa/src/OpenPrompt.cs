/*
 * A modal dialog that lets the user pick one or more flow items of the given definition's category
 * to add to the workspace. On load it fills a three-column list from the flow cache and feeds the
 * same display names to the search box's autocomplete. Selecting rows writes their names into the
 * search box; typing rebuilds the selection from the names it contains. Open (button, double-click
 * or the first menu item) checks the selection against the workspace, fills NewWorkspaceMembers
 * and closes with OK; the second menu item first asks for a revision. The dialog closes itself
 * when the session connection goes down.
 */
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Interface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using System.Globalization;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	public partial class OpenPrompt : Form
	{
		#region DLL Imports

		///<summary>The HDITEM structure contains information about an item in a header control. This structure replaces the HD_ITEM structure.</summary>
		///<see cref="http://msdn.microsoft.com/library/default.asp?url=/library/en-us/shellcc/platform/commctls/header/structures/hd_item.asp"/>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct HDITEM
		{
			/// <summary>
			/// Fields follow the native header item layout in order; only mask, fmt and iImage are
			/// set here, and mask tells the header control which members to read.
			/// </summary>
			public int mask;
			public int cxy;
			public string pszText;
			public IntPtr hbm;
			public int cchTextMax;
			public int fmt;
			public IntPtr lParam;
			public int iImage;
			public int iOrder;
			internal uint type;
			internal IntPtr pvFilter;
		};

		// This version of SendMessage enables you to send structures.
		/// <summary>
		/// This version of SendMessage enables you to send structures.
		/// </summary>
		/// <param name="Handle">Window Handle</param>
		/// <param name="Msg">Windows Message</param>
		/// <param name="wParam">Usually there is no need to set this parameter to non zero value.</param>
		/// <param name="lParam">Pointer to  a structure</param>
		/// <returns></returns>
		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr Handle, int msg, int wParam, ref HDITEM lParam);

		/// <summary>
		/// This version of SendMessage is used for sending simple messages.
		/// </summary>
		/// <param name="hWnd">Window Handle</param>
		/// <param name="Msg">Message</param>
		/// <param name="wParam">Usually there is no need to set this parameter to non zero value.</param>
		/// <param name="lParam">Usually there is no need to set this parameter to non zero value.</param>
		/// <returns></returns>
		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

		#endregion

		#region Constants

		// Values for the mask member in the HEADER Item structure.
		/// <summary>
		/// The fmt member is valid.
		/// </summary>
		public const int HDI_FORMAT = 0x0004;

		/// <summary>
		/// An image appears in the header item.
		/// </summary>
		public const int HDI_IMAGE = 32;

		/// <summary>
		/// The item's contents are left-aligned. 
		/// </summary>
		public const int HDF_LEFT = 0;

		/// <summary>
		/// The item's contents are right-aligned. 
		/// </summary>
		public const int HDF_RIGHT = 1;

		/// <summary>
		/// The item header text and bitmap are centered within the header item. 
		/// </summary>
		public const int HDF_CENTER = 2;

		/// <summary>
		/// Version 4.70. The header control displays an image from its image list.
		/// </summary>
		public const int HDF_IMAGE = 0x0800;

		/// <summary>
		/// Version 4.70. Display a bitmap which is at the right edge of the header item. 
		/// </summary>
		public const int HDF_BITMAP_ON_RIGHT = 0x1000;

		/// <summary>
		/// Header control displays the header item text. 
		/// </summary>
		public const int HDF_STRING = 0x4000;

		/// <summary>
		/// Retrieves the handle of the header control used by the List View control.
		/// </summary>
		public const int LVM_GETHEADER = (LVM_FIRST + 31);

		/// <summary>
		/// Sets the attributes of an item in a header control.
		/// </summary>
		public const int HDM_SETITEM = (HDM_FIRST + 12);

		///<summary>The LVM_FIRST message is the first message in the range of list-view control messages.</summary>
		///<remarks>This message is used by the message crackers for macros such as ListView_GetItem.</remarks> 
		///<see cref="http://msdn.microsoft.com/workshop/components/controls/begin_listview_messages.asp"/>
		public const int LVM_FIRST = 0x1000;

		///<summary>The first message in the range of header control messages.</summary>
		///<see cref="http://msdn.microsoft.com/library/default.asp?url=/library/en-us/shellcc/platform/commctls/header/messages/hdm_first.asp"/>
		public const int HDM_FIRST = 0x1200;

		#endregion

		#region Fields

		/// <summary>
		/// Rebuilt both by list selection and by typed text; index 0 is the entry the
		/// previous-revision path replaces.
		/// </summary>
		private List<IWorkspaceMember> _SelectedObjects = new List<IWorkspaceMember>();
		/// <summary>
		/// Filled only by CheckAgainstExistingMembers; holds what the caller should add once the
		/// dialog returns OK.
		/// </summary>
		private Collection<IWorkspaceMember> _NewWorkspaceMembers = new Collection<IWorkspaceMember>();
		private IRevisionedDesignableObjectDefinition _Definition = null;
		/// <summary>
		/// Stays null until OnLoad runs, which is why the typed-text search checks it.
		/// </summary>
		private ReadOnlyCollection<FlowItem> _flowItems = null;
		private IProcessAutomationService _ProcessAutomationService = null;
		private IFlowCache _FlowCache = null;

		/// <summary>
		/// Item order matters: index 0 adds, index 1 adds a previous revision, and selection
		/// handling enables index 1 by position.
		/// </summary>
		private ContextMenuStrip openButton_menu = new ContextMenuStrip();
		/// <summary>
		/// Nonzero while typed text is clearing a selection that no longer matches; it holds how
		/// many rows are still selected, so the SelectedIndexChanged events raised by the clearing
		/// neither rewrite the search box nor disable Open.
		/// </summary>
		private int _textChangedDeselect = 0;

		/// <summary>
		/// The values double as indices into the list's small image list, where the ascending arrow
		/// is added first and the descending arrow second.
		/// </summary>
		protected enum ArrowType
		{
			Ascending,
			Descending
		}

		#endregion

		#region Properties

		/// <summary>
		/// Wraps the live list instead of copying it, so later selection changes show through an
		/// instance already handed out.
		/// </summary>
		public ReadOnlyCollection<IWorkspaceMember> SelectedObjects
		{
			get
			{
				return new ReadOnlyCollection<IWorkspaceMember>(_SelectedObjects);
			}
		}

		public ReadOnlyCollection<IWorkspaceMember> NewWorkspaceMembers
		{
			get
			{
				return new ReadOnlyCollection<IWorkspaceMember>(_NewWorkspaceMembers);
			}
		}

		#endregion

		/// <summary>
		/// Throws ArgumentException for a null definition; the process automation service is
		/// fetched on demand, while the flow cache is fetched without it.
		/// </summary>
		public OpenPrompt(IRevisionedDesignableObjectDefinition definition)
		{
			InitializeComponent();

			if (definition == null)
			{
				throw new ArgumentException("definition is null!");
			}
			else
			{
				_Definition = definition;
			}

			// Get Services and Cache
			_ProcessAutomationService = PELMEDEX.Cafe.Interface.Services.ServicesManager.Get(typeof(IProcessAutomationService), /*demand*/true) as IProcessAutomationService;
			_FlowCache = PELMEDEX.Cafe.Interface.Services.ServicesManager.Get(typeof(IFlowCache)) as IFlowCache;

			// Subscribe to connection state changes
			_ProcessAutomationService.Session.ConnectionStateChanged += new EventHandler<IceLib.Connection.ConnectionStateChangedEventArgs>(ConnectionStateChanged);

			buttonOpen.Enabled = false;
			this.Text = string.Format(Properties.Resources.Open_Title, this._Definition.DisplayTypeName);
			labelName.Text = string.Format(Properties.Resources.Open_Name, this._Definition.DisplayTypeName);

			// The label's width depends on the type name, so the search box starts 10 pixels right
			// of the label and shrinks by the same shift to keep its right edge in place; e.g.
			// Left 80 and label right 100 give Left 110 and a width 30 smaller.
			int diff = searchBox.Left;
			searchBox.Left = labelName.Right + 10;
			searchBox.Width -= searchBox.Left - diff;
		}

		/// <summary>
		/// Only the Down state closes the dialog; every other state is ignored.
		/// </summary>
		private void ConnectionStateChanged(object sender, IceLib.Connection.ConnectionStateChangedEventArgs e)
		{
			if (e.State == IceLib.Connection.ConnectionState.Down)
			{
				Close();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Both items share handlers with the button and the list, so all open paths run the
			// same checks.
			openButton_menu.Items.Add(Properties.Resources.Menu_Add, null, OnOpenClick);
			openButton_menu.Items.Add(Properties.Resources.Menu_Add_Previous_Revision, null, OnOpenRevisionClick);
			buttonOpen.ContextMenuStrip = openButton_menu;
			buttonOpen.Click += OnOpenClick;

			listView.DoubleClick += OnOpenClick;
			listView.SelectedIndexChanged += new EventHandler(ListView_SelectionChanged);
			listView.ColumnClick += new ColumnClickEventHandler(OnColumnClick);

			// Arrow images exist only for header sort marks; ShowHeaderIcon selects them by index.
			listView.SmallImageList = new ImageList();
			listView.SmallImageList.Images.Add(GetArrowBitmap(ArrowType.Ascending));
			listView.SmallImageList.Images.Add(GetArrowBitmap(ArrowType.Descending));

			// Column Headers
			ColumnHeader nameColumn = new ColumnHeader();
			nameColumn.Text = Properties.Resources.Open_Column_Name;
			nameColumn.Width = 250;

			ColumnHeader revisionColumn = new ColumnHeader();
			revisionColumn.Text = Properties.Resources.Open_Column_Head_Revision;
			revisionColumn.Width = 100;

			ColumnHeader statusColumn = new ColumnHeader();
			statusColumn.Text = Properties.Resources.Open_Column_Status;
			// The status column takes the remaining width less a scroll bar and 5 pixels; a
			// 600-pixel list with a 17-pixel scroll bar gives 600 - 22 - 350 = 228.
			statusColumn.Width = listView.Width - (SystemInformation.VerticalScrollBarWidth + 5) - (nameColumn.Width + revisionColumn.Width);

			// Add Columns
			listView.Columns.Add(nameColumn);
			listView.Columns.Add(revisionColumn);
			listView.Columns.Add(statusColumn);

			listView.UseWaitCursor = true;
			// The default comparer sorts by name ascending, matching the arrow shown on column 0
			// at the end of OnLoad.
			listView.ListViewItemSorter = new ListViewItemComparer();

			AutoCompleteStringCollection acsc = new AutoCompleteStringCollection();

			this._flowItems = _FlowCache.GetPublicallyVisibleFlowItemsByCategory(_Definition.Category);

			listView.SuspendLayout();

			ListViewItem li;
			string revision;
			string state;
			foreach (FlowItem flowItem in _flowItems)
			{
				li = listView.Items.Add(flowItem.DisplayName);
				li.Text = flowItem.DisplayName;
				li.Tag = flowItem;

				// The published version is the default; a non-empty checked-in version overrides
				// the revision and marks the item unpublished, and a locked user replaces the
				// state text whatever the versions are.
				revision = flowItem.PublishedVersion;
				state = Properties.Resources.Flow_State_Published;

				if (flowItem.CheckedInVersion != string.Empty)
				{
					revision = flowItem.CheckedInVersion;
					state = Properties.Resources.Flow_State_Unpublished;
				}

				if (flowItem.LockedUser != string.Empty)
				{
					state = string.Format(Properties.Resources.Flow_State_Unpublished_Locked, flowItem.LockedUser);
				}

				// The revision is parsed with the invariant culture and formatted with no
				// decimals, so "3.0" shows as "3"; the comparer later parses this text back as a
				// number for column 1.
				li.SubItems.Add(new ListViewItem.ListViewSubItem(li, string.Format("{0:0}", decimal.Parse(revision, NumberFormatInfo.InvariantInfo))));
				li.SubItems.Add(new ListViewItem.ListViewSubItem(li, state));

				acsc.Add(flowItem.DisplayName);
			}

			searchBox.TextChanged += new EventHandler(this.SearchBoxTextChanged);
			searchBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			searchBox.AutoCompleteCustomSource = acsc;
			searchBox.AutoCompleteSource = AutoCompleteSource.CustomSource;

			listView.ResumeLayout();
			listView.UseWaitCursor = false;

			// Marks column 0 ascending to match the comparer set above.
			ShowHeaderIcon(0, SortOrder.Ascending);
		}

		/// <summary>
		/// Writing to searchBox.Text fires SearchBoxTextChanged, which reparses the names just
		/// written; they match the rows still selected, so that pass leaves the selection in place.
		/// </summary>
		private void ListView_SelectionChanged(object sender, EventArgs args)
		{
			if (listView.SelectedItems.Count > 0 && _textChangedDeselect == 0)
			{
				buttonOpen.Enabled = true;

				_SelectedObjects.Clear();
				foreach (ListViewItem item in listView.SelectedItems)
				{
					_SelectedObjects.Add(new WorkspaceMember(item.Tag as FlowItem));
				}

				// Previous revision is offered only for a single item, since OnOpenRevisionClick
				// replaces just index 0; several names are quoted and space-separated, e.g. "A"
				// "B".
				if (_SelectedObjects.Count > 1)
				{
					openButton_menu.Items[1].Enabled = false;

					List<string> selectedStringValues = new List<string>();
					foreach (IWorkspaceMember wm in _SelectedObjects)
					{
						selectedStringValues.Add(wm.Name);
					}

					searchBox.Text = "\"" + string.Join("\" \"", selectedStringValues.ToArray()) + "\"";
				}
				else
				{
					openButton_menu.Items[1].Enabled = true;
					searchBox.Text = _SelectedObjects[0].Name;
				}
			}
			else
			{
				// During a typed-text deselect, the counter tracks the rows still selected and
				// reaches zero once clearing ends, restoring normal handling; Open is left as the
				// text handler set it.
				if (_textChangedDeselect != 0)
				{
					_textChangedDeselect = listView.SelectedItems.Count;
				}
				else
				{
					buttonOpen.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Each click flips one shared order, so clicking a new column sorts it opposite to the
		/// previous column's order.
		/// </summary>
		private void OnColumnClick(object o, ColumnClickEventArgs e)
		{
			// Toggle the sort order.
			if (listView.Sorting == SortOrder.Ascending)
			{
				listView.Sorting = SortOrder.Descending;
			}
			else
			{
				listView.Sorting = SortOrder.Ascending;
			}

			listView.ListViewItemSorter = new ListViewItemComparer(e.Column, listView.Sorting);

			ShowHeaderIcon(e.Column, listView.Sorting);
		}

		/// <summary>
		/// Replaces the single selected item with the same category and id at the chosen revision,
		/// and puts the original back if the check fails or queues nothing.
		/// </summary>
		private void OnOpenRevisionClick(object sender, EventArgs e)
		{
			if (_SelectedObjects.Count > 0)
			{
				OpenRevisionPrompt orp = new OpenRevisionPrompt(this);

				if (orp.ShowDialog() == DialogResult.OK)
				{
					IWorkspaceMember oldVer = _SelectedObjects[0];
					_SelectedObjects[0] = new WorkspaceMember(_SelectedObjects[0].Category, _SelectedObjects[0].Id, orp.Revision);
					if (CheckAgainstExistingMembers() && _NewWorkspaceMembers.Count > 0)
					{
						DialogResult = DialogResult.OK;
						Close();
					}
					else
					{
						// Restore selected object;
						_SelectedObjects[0] = oldVer;
					}
				}
			}
			else
			{
				// Reached when the typed text matched no flow item; the typed text goes into the
				// message.
				_ProcessAutomationService.ShowMessage(this, string.Format(Properties.Resources.Open_Error_Process_Does_Not_Exist, this.searchBox.Text), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Walks the selection from last to first, so the queued members come out in reverse order.
		/// A member absent from the workspace is queued. One already present at the same version
		/// stops the check with false when the warning returns OK. A present member at another
		/// version stops the check if it is checked out; otherwise the user is asked, and Yes
		/// queues it while No skips it. True can still leave the queue empty, so callers also test
		/// its count.
		/// </summary>
		private bool CheckAgainstExistingMembers()
		{
			_NewWorkspaceMembers.Clear();
			for (int i = _SelectedObjects.Count - 1; i >= 0; i--)
			{
				IWorkspaceMember newMember = _ProcessAutomationService.Workspace.GetWorkspaceMemberById(_SelectedObjects[i].Id);

				if (newMember != null)
				{
					// Selected version equals version in workspace
					if (newMember.Version == _SelectedObjects[i].Version)
					{
						if (_ProcessAutomationService.ShowMessage(this, string.Format(Properties.Resources.Open_Warning_Member_Exists, newMember.Name, newMember.Version), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
						{
							return false;
						}
					}
					else
					{
						if (newMember.IsCheckedOut)
						{
							_ProcessAutomationService.ShowMessage(this, string.Format(Properties.Resources.Open_Warning_Member_Checked_Out, newMember.Name), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							return false;
						}
						else if (_ProcessAutomationService.ShowMessage(null, string.Format(Properties.Resources.Open_Warning_Replace_Member_Exists, new object[] { newMember.Name, newMember.Version, newMember.Version, _SelectedObjects[i].Version }), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
						{
							_NewWorkspaceMembers.Add(_SelectedObjects[i]);
						}
					}
				}
				else
				{
					_NewWorkspaceMembers.Add(_SelectedObjects[i]);
				}
			}

			// Didn't return false
			return true;
		}

		/// <summary>
		/// Shared by the button, list double-click and the first menu item; nothing happens when
		/// every selected item was skipped.
		/// </summary>
		private void OnOpenClick(object sender, EventArgs e)
		{
			if (_SelectedObjects.Count > 0)
			{
				if (CheckAgainstExistingMembers() && _NewWorkspaceMembers.Count > 0)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			else
			{
				_ProcessAutomationService.ShowMessage(this, string.Format(Properties.Resources.Open_Error_Process_Does_Not_Exist, this.searchBox.Text), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Open is enabled for any non-empty text, matched or not; OnOpenClick then reports an
		/// unknown process.
		/// </summary>
		private void SearchBoxTextChanged(object sender, EventArgs args)
		{
			this.AttemptToSelectProcessByTypedText();
			if (searchBox.Text.Length == 0)
			{
				buttonOpen.Enabled = false;
			}
			else
			{
				buttonOpen.Enabled = true;
			}
		}

		/// <summary>
		/// Typing never selects list rows: it only rebuilds _SelectedObjects from names and clears
		/// the list selection when it no longer agrees with the text.
		/// </summary>
		private void AttemptToSelectProcessByTypedText()
		{
			this._SelectedObjects.Clear();
			if (searchBox.Text.Length > 0 && _flowItems != null)
			{
				bool foundMatch = false;
				// Splits only on a space between a closing and an opening quote, so "A" "B"
				// becomes "A" and "B" with quotes, while an unquoted single name stays whole.
				string[] strAry = Regex.Split(searchBox.Text, "(?<=\") (?=\")");
				if (strAry.Length > 0)
				{
					for (int x = 0; x < strAry.Length; x++)
					{
						// Quotes are stripped only from tokens longer than two characters, so a
						// lone quote or an empty pair stays as typed and matches no display name.
						if (strAry[x].Length > 2)
						{
							if (strAry[x][0] == '"')
							{
								strAry[x] = strAry[x].Remove(0, 1);
							}
							if (strAry[x][strAry[x].Length - 1] == '"')
							{
								strAry[x] = strAry[x].Remove(strAry[x].Length - 1, 1);
							}
						}
					}

					foreach (string str in strAry)
					{
						if (!string.IsNullOrEmpty(str))
						{
							foundMatch = true;
							bool inDisplay = false;
							foreach (FlowItem flowItem in _flowItems)
							{
								// The match ignores case, and every flow item with that display
								// name is added, so duplicate names add several members.
								if (string.Compare(flowItem.DisplayName, str, true) == 0)
								{
									_SelectedObjects.Add(new WorkspaceMember(flowItem));
									foreach (ListViewItem item in listView.SelectedItems)
									{
										FlowItem f = item.Tag as FlowItem;
										if (f != null && f.Id == flowItem.Id)
										{
											inDisplay = true;
											break;
										}
									}
								}
							}
							// foundMatch ends up reflecting only the last non-empty token: true if
							// its item is among the selected rows.
							if (!inDisplay)
							{
								foundMatch = false;
							}
						}
					}
				}
				if (!foundMatch && listView.SelectedItems.Count > 0)
				{
					_textChangedDeselect = listView.SelectedItems.Count;
					listView.SuspendLayout();
					listView.SelectedItems.Clear();
					listView.ResumeLayout(false);
				}
			}
		}

		/// <summary>
		/// Column indices outside the list's columns are ignored; with SortOrder.None the image
		/// flag stays unset and no arrow is requested.
		/// </summary>
		protected void ShowHeaderIcon(int iColumnIndex, SortOrder sortOrder)
		{
			if ((iColumnIndex < 0) || (iColumnIndex >= listView.Columns.Count))
			{
				return;
			}

			ColumnHeader dotNetHeaderColumn = listView.Columns[iColumnIndex];
			HDITEM hdItem = new HDITEM();
			hdItem.mask = HDI_FORMAT | HDI_IMAGE;
			hdItem.fmt = HDF_BITMAP_ON_RIGHT | HDF_STRING;

			switch (dotNetHeaderColumn.TextAlign)
			{
				case HorizontalAlignment.Left:
					hdItem.fmt |= HDF_LEFT;
					break;
				case HorizontalAlignment.Center:
					hdItem.fmt |= HDF_CENTER;
					break;
				case HorizontalAlignment.Right:
					hdItem.fmt |= HDF_RIGHT;
					break;
			}

			if (sortOrder == SortOrder.Ascending)
			{
				hdItem.fmt |= HDF_IMAGE;
				hdItem.iImage = (int)ArrowType.Ascending;
			}
			else if (sortOrder == SortOrder.Descending)
			{
				hdItem.fmt |= HDF_IMAGE;
				hdItem.iImage = (int)ArrowType.Descending;
			}

			// The header is a separate native control, so its handle is fetched from the list view
			// first and the item format is then sent to it.
			IntPtr hWndHeader = (IntPtr)SendMessage(listView.Handle, LVM_GETHEADER, 0, 0);
			SendMessage(hWndHeader, HDM_SETITEM, iColumnIndex, ref hdItem);
		}

		/// <summary>
		/// Draws a 16x16 triangle in ControlDark on a transparent background: ascending has its
		/// apex up at (7,3) over a base at y 8, descending its apex down at (7,8) under a base at y
		/// 4; the fourth point closes the outline.
		/// </summary>
		protected Bitmap GetArrowBitmap(ArrowType type)
		{
			Bitmap arrowAscending = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(arrowAscending))
			{
				g.FillRectangle(Brushes.Transparent, 0, 0, 16, 16);
				Point[] points = new Point[4];
				if (type == ArrowType.Ascending)
				{
					points[0] = new Point(7, 3);
					points[1] = new Point(12, 8);
					points[2] = new Point(2, 8);
					points[3] = new Point(7, 3);
				}
				else if (type == ArrowType.Descending)
				{
					points[0] = new Point(7, 8);
					points[1] = new Point(3, 4);
					points[2] = new Point(11, 4);
					points[3] = new Point(7, 8);
				}
				g.FillPolygon(SystemBrushes.ControlDark, points);
			}
			return arrowAscending;
		}

		/// <summary>
		/// Unsubscribing stops the session from holding this form or calling Close on it after it
		/// has closed.
		/// </summary>
		void OpenPrompt_FormClosing(object sender, FormClosingEventArgs e)
		{
			_ProcessAutomationService.Session.ConnectionStateChanged -= ConnectionStateChanged;
		}
	}
	#region List View Comparer

	class ListViewItemComparer : System.Collections.IComparer
	{
		private int col;
		private System.Windows.Forms.SortOrder order;

		public ListViewItemComparer()
		{
			col = 0;
			order = SortOrder.Ascending;
		}

		public ListViewItemComparer(int column, System.Windows.Forms.SortOrder order)
		{
			col = column;
			this.order = order;
		}

		public int Compare(object x, object y)
		{
			// Only the two sets of columns above exist, so every column takes one of the two
			// branches.
			int returnVal = -1;
			if (col == 0 || col == 2)
			{
				returnVal = String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
			}
			else
			{
				returnVal = Convert.ToDouble(((ListViewItem)x).SubItems[col].Text) > Convert.ToDouble(((ListViewItem)y).SubItems[col].Text) ? 1 : Convert.ToDouble(((ListViewItem)x).SubItems[col].Text) < Convert.ToDouble(((ListViewItem)y).SubItems[col].Text) ? -1 : 0;
			}

			if (order == SortOrder.Descending)
			{
				returnVal *= -1;
			}

			return returnVal;
		}
	}

	#endregion
}
