/*
 * Implements the filter configuration dialog: two tree views hold filters (one for named filters,
 * one for ad-hoc filters), and the user builds them from menus, moves nodes by drag and drop, and
 * copies or pastes them as XML through the clipboard. The constructor copies the owning
 * LogWindow's time range, time zone settings, trace topics and context attribute definitions, and
 * wires every menu, key, mouse and drag handler to both trees. Each menu item carries its TreeView
 * in Tag, so one shared handler knows which tree to act on. On OK, both trees are validated, the
 * user may be asked to save changed named filters, and the window geometry is written back to the
 * local config.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;


namespace PELMEDEX.LogViewer
{
	//----------------------------------------------------------------
	//	filter config dialog box
	//----------------------------------------------------------------

	public partial class FilterConfigDlg : Form
	{
		//----------
		//	fields
		//----------

		bool m_bEatKeys;

		/// <summary>
		/// Raised with BeginInvoke after a paste selects a new node, so the right pane is updated
		/// only after the current event has finished.
		/// </summary>
		private event SelectRightPaneHandler m_SelectRightPane;
		private event SelectRightPaneHandler m_PaneJustCreated;

		int m_iLocalZoneOffset;
		int m_iCreatorZoneOffset;

		/// <summary>
		/// Placeholder range; the constructor overwrites both ends with the owner's
		/// TimestampMinimum and TimestampMaximum.
		/// </summary>
		AbsoluteTime m_timestampBeginUTC = new AbsoluteTime(1180029586284005100uL);
		AbsoluteTime m_timestampEndUTC = new AbsoluteTime(1180029600548534500uL);
		TimeZoneViewOption m_timeZoneOption = TimeZoneViewOption.eTimeZoneUTC;

		/// <summary>
		/// Private copy of the owner's topic list, made with Clone so that changes to the returned
		/// array do not affect this dialog.
		/// </summary>
		string[] m_TraceTopics;
		BinLogContextAttribute[] m_ContextAttributes;

		/// <summary>
		/// Holds the clone made by the localConfig setter; buttonOK_Click writes the last window
		/// position, size and splitter position into it.
		/// </summary>
		ConfigurationFilterConfig m_localConfig;

		private LogWindow m_owner;
		private IContainer components;
		private SplitContainer splitContainer1;
		private Button buttonOK;
		private ComponentResourceManager resources;
		private Button buttonCancel;
		private SplitContainer splitContainerTree;
		private Button treePanel1MinButton;
		private Button treePanel1MaxButton;
		private Panel treePanel1LabelPanel;
		private Label treePanel1Label;
		private Label treePanel1LinkLabel;
		private TreeView filterTreeNamed;
		private Button treePanel2MinButton;
		private Button treePanel2MaxButton;
		private Label treePanel2Label;
		private TreeView filterTreeAdHoc;
		private MenuStrip menuStrip;
		private ToolStripMenuItem fileMenu;
		private ToolStripMenuItem fileSaveFiltersToolStripMenuItem;
		private ToolStripMenuItem fileImportFiltersToolStripMenuItem;
		private ToolStripMenuItem fileExportFiltersToolStripMenuItem;
		private ToolStripSeparator filePreExitSeparator;
		private ToolStripMenuItem fileExitToolStripMenuItem;
		private ToolStripMenuItem filterMenu;
		private ToolStripMenuItem filterCreateNamed;
		private ToolStripMenuItem filterCreateAdhoc;
		/// <summary>
		/// Baseline XML of the named filters, with root operations disabled, as last saved;
		/// ask_about_unsaved_named_filter_changes compares against it to decide whether to prompt.
		/// It starts empty.
		/// </summary>
		private string m_namedFiltersBase = String.Empty;
		/// <summary>
		/// Toggled by the link label above the named tree; it starts as AND.
		/// </summary>
		private bool m_combineNamedFiltersWithAND = true;

		//------------------
		//	public methods
		//------------------

		public FilterConfigDlg(LogWindow Owner)
		{
			InitializeComponent();

			m_owner = Owner;

			m_timestampBeginUTC = Owner.TimestampMinimum;
			m_timestampEndUTC = Owner.TimestampMaximum;
			m_timeZoneOption = Owner.TimeZoneOption;
			m_iCreatorZoneOffset = Owner.LogTimeZoneOffset;
			m_iLocalZoneOffset = Owner.MyTimeZoneOffset;
			// Clone gives a new array, so the dialog keeps its own list of topics.
			m_TraceTopics = (string[])Owner.GetTraceTopics().Clone();

			// The attribute definitions are copied one by one into a new array of the same length,
			// so adding to or removing from the owner's list later does not change this dialog's
			// array.
			m_ContextAttributes = new BinLogContextAttribute[Owner.m_logContextAttributeDefs.Count];
			for (int i = 0; i < m_ContextAttributes.Length; i++)
			{
				BinLogContextAttribute attrib = Owner.m_logContextAttributeDefs[i];
				m_ContextAttributes[i] = attrib;
			}

			splitContainer1.Panel2.BorderStyle = BorderStyle.Fixed3D;
			splitContainer1.BorderStyle = BorderStyle.Fixed3D;

			filterTreeNamed.AfterSelect += new TreeViewEventHandler(filterTree_AfterSelect);
			filterTreeAdHoc.AfterSelect += new TreeViewEventHandler(filterTree_AfterSelect);

			filterTreeNamed.GotFocus += new System.EventHandler(filterTree_GotFocus);
			filterTreeAdHoc.GotFocus += new System.EventHandler(filterTree_GotFocus);

			this.filterTreeNamed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

			//	populate context menu items for both trees

			TreeView[] treeViews = new TreeView[] { this.filterTreeNamed, this.filterTreeAdHoc };
			// Paired by index with treeViews: the named tree feeds filterCreateNamed and the
			// ad-hoc tree feeds filterCreateAdhoc.
			ToolStripMenuItem[] createMenus = new ToolStripMenuItem[] { this.filterCreateNamed, this.filterCreateAdhoc };

			for (int treeIndex = 0; treeIndex < 2; ++treeIndex)
			{
				TreeView curTreeView = treeViews[treeIndex];
				ToolStripMenuItem curCreateMenu = createMenus[treeIndex];

				// A context menu that already exists is cleared first, so the items added below
				// are not duplicated.
				if (curTreeView.ContextMenuStrip == null)
				{
					curTreeView.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
				}
				else
				{
					curTreeView.ContextMenuStrip.Items.Clear();
				}

				// Each filter kind is added twice, once to the tree's context menu and once to the
				// matching Filter menu, and both items share the same handler and the same tree
				// Tag.
				create_context_and_main_menu("&String Match", this.addFilter_StringMatch, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("Thread &ID", this.addFilter_ThreadID, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("Message T&ype", this.addFilter_UserMessageType, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("&Function Name", this.addFilter_FunctionName, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("&Topic Name", this.addFilter_TopicName, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("T&opic/Level", this.addFilter_TopicLevel, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("&Call Level", this.addFilter_CallLevel, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("Trace &Level", this.addFilter_TraceLevel, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("this &Pointer", this.addFilter_ThisPointer, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("Tr&ust Level", this.addFilter_TrustLevel, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("Ti&mestamp Range", this.addFilter_TimestampRange, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("Context &Attribute", this.addFilter_ContextAttribute, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("Fil&ename/Line", this.addFilter_FilenameAndLine, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("&Within Scope", this.addFilter_WithinScope, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("Li&nes of Context", this.addFilter_SurroundingContext, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("Boo&kmarks", this.addFilter_Bookmarks, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("In E&xception Unwind", this.addFilter_InException, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("AN&D Operation", this.addFilter_OpAND, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("O&R Operation", this.addFilter_OpOR, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);

				curTreeView.ContextMenuStrip.Items.Add(new System.Windows.Forms.ToolStripSeparator());
				curCreateMenu.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());

				create_context_and_main_menu("Root Level AND", this.addFilter_RootOpAND, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);
				create_context_and_main_menu("Root Level OR", this.addFilter_RootOpOR, curTreeView, curTreeView.ContextMenuStrip.Items, curCreateMenu.DropDownItems);

				// Swap, delete, copy and paste appear only in the context menu, not in the main
				// Filter menu.
				curTreeView.ContextMenuStrip.Items.Add("Swap AND/OR Filter", null, new EventHandler(swapFilter_OpANDOR)).Tag = curTreeView;
				curTreeView.ContextMenuStrip.Items.Add(new System.Windows.Forms.ToolStripSeparator());

				curTreeView.ContextMenuStrip.Items.Add("Delete Filter", null, new EventHandler(this.buttonDeleteFilter_Click)).Tag = curTreeView;
				curTreeView.ContextMenuStrip.Items.Add("Delete All Filters", null, new EventHandler(this.buttonDeleteAllFilters_Click)).Tag = curTreeView;

				curTreeView.ContextMenuStrip.Items.Add("Copy Filter to Clip&board", null, new EventHandler(copyFilterToClipboard_Click)).Tag = curTreeView;

				curTreeView.ContextMenuStrip.Items.Add("Paste Filter from Clipboard", null, new EventHandler(pasteFilterFromClipboard_Click)).Tag = curTreeView;
			}

			// The images are loaded from resources only while the cached value is null, and later
			// dialogs reuse them.
			if (null == s_filterExcludeImage)
			{
				s_filterExcludeImage = (Image)resources.GetObject("filterExclude.Image");
			}
			if (null == s_filterIncludeImage)
			{
				s_filterIncludeImage = (Image)resources.GetObject("filterInclude.Image");
			}

			// A single ImageList is shared by both trees, so the indexes in IMAGE_INCLUDE_FILTER
			// and IMAGE_EXCLUDE_FILTER are valid in either tree. Cyan pixels become transparent.
			filterTreeNamed.ImageList = new ImageList();
			IMAGE_INCLUDE_FILTER = filterTreeNamed.ImageList.Images.Add(s_filterIncludeImage, System.Drawing.Color.Cyan);
			IMAGE_EXCLUDE_FILTER = filterTreeNamed.ImageList.Images.Add(s_filterExcludeImage, System.Drawing.Color.Cyan);

			filterTreeAdHoc.ImageList = filterTreeNamed.ImageList;

			this.HandleCreated += new EventHandler(this.FilterConfigDlg_HandleCreated);
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			m_SelectRightPane += new SelectRightPaneHandler(this.OnSelectRightPane);
			m_PaneJustCreated += new SelectRightPaneHandler(this.OnPaneJustCreated);

			//	Drag and drop

			filterTreeNamed.AllowDrop = true;
			filterTreeNamed.ItemDrag += new ItemDragEventHandler(this.filterTree_ItemDrag);
			filterTreeNamed.DragEnter += new DragEventHandler(this.filterTree_DragEnter);
			filterTreeNamed.DragDrop += new DragEventHandler(this.filterTree_DragDrop);
			filterTreeNamed.KeyUp += new KeyEventHandler(this.filterTree_KeyUp);
			filterTreeNamed.KeyDown += new KeyEventHandler(this.filterTree_KeyDown);
			filterTreeNamed.KeyPress += new KeyPressEventHandler(this.filterTree_KeyPress);

			filterTreeAdHoc.AllowDrop = true;
			filterTreeAdHoc.ItemDrag += new ItemDragEventHandler(this.filterTree_ItemDrag);
			filterTreeAdHoc.DragEnter += new DragEventHandler(this.filterTree_DragEnter);
			filterTreeAdHoc.DragDrop += new DragEventHandler(this.filterTree_DragDrop);
			filterTreeAdHoc.KeyUp += new KeyEventHandler(this.filterTree_KeyUp);
			filterTreeAdHoc.KeyDown += new KeyEventHandler(this.filterTree_KeyDown);
			filterTreeAdHoc.KeyPress += new KeyPressEventHandler(this.filterTree_KeyPress);

			//	Node checkboxes

			filterTreeNamed.NodeMouseClick += new TreeNodeMouseClickEventHandler(filterTree_NodeMouseClick);
			filterTreeAdHoc.NodeMouseClick += new TreeNodeMouseClickEventHandler(filterTree_NodeMouseClick);

			// The checkbox state images also live in one shared list, and the checked and
			// unchecked indexes are kept in static fields.
			filterTreeNamed.StateImageList = new ImageList();
			FilterConfigDlg.STATE_IMAGE_CHECKED = filterTreeNamed.StateImageList.Images.Add((Image)resources.GetObject("filter_checked.Image"), System.Drawing.Color.Cyan);
			FilterConfigDlg.STATE_IMAGE_UNCHECKED = filterTreeNamed.StateImageList.Images.Add((Image)resources.GetObject("filter_unchecked.Image"), System.Drawing.Color.Cyan);
			filterTreeAdHoc.StateImageList = filterTreeNamed.StateImageList;

			// If the strikeout font cannot be created, the error is swallowed and s_strikeoutFont
			// stays null, so GetStrikeoutFont can return null.
			try
			{
				if (null == s_strikeoutFont)
				{
					s_strikeoutFont = new Font(this.Font, FontStyle.Strikeout);
				}
			}
			catch (Exception)
			{
				// ignore any failure in creating the font
			}

			treePanel1MaxButton.Click += new EventHandler(treePanel1MaxButton_Click);
			treePanel1MinButton.Click += new EventHandler(treePanel1MinButton_Click);

			treePanel2MaxButton.Click += new EventHandler(treePanel2MaxButton_Click);
			treePanel2MinButton.Click += new EventHandler(treePanel2MinButton_Click);

			treePanel1LinkLabel.Click += new EventHandler(treePanel1LinkLabel_Click);

			fileImportFiltersToolStripMenuItem.Click += new EventHandler(buttonImportFilters_Click);
			fileExportFiltersToolStripMenuItem.Click += new EventHandler(buttonExportFilters_Click);

			fileSaveFiltersToolStripMenuItem.Click += new EventHandler(buttonSaveFilters_Click);
		}

		/// populate the given treeView-specific context menu set
		private void create_context_and_main_menu(string name, EventHandler handler, TreeView treeView, ToolStripItemCollection contextItems, ToolStripItemCollection menuItems)
		{
			// Tag holds the target tree, so the handler recovers it from sender.Tag and not from
			// the focused control.
			contextItems.Add(name, null, handler).Tag = treeView;
			menuItems.Add(name, null, handler).Tag = treeView;
		}

		/// static helper function: given the source operation, produce a new filter
		/// that inverts the behavior
		internal static ILogFilter invert_filter(ILogFilter source)
		{
			// A null source gives null, so callers can pass an optional filter through.
			if (null == source)
				return null;

			// The NOT wrapper copies the source's enabled flag, so the inverted filter is enabled
			// exactly when the original was.
			LogFilterOperatorNot f = new LogFilterOperatorNot(source);
			f.set_enabled(source.is_enabled());

			return f;
		}

		///
		public ConfigurationFilterConfig localConfig
		{
			get
			{
				return m_localConfig;
			}

			set
			{
				// Stores value.clone() rather than the caller's object, so edits made in the
				// dialog reach the caller only through this getter.
				m_localConfig = value.clone();
			}
		}

		/// <summary>
		/// Returns the cached strikeout font, or null if creating it failed in the constructor.
		/// </summary>
		internal static Font GetStrikeoutFont()
		{
			return s_strikeoutFont;
		}

		#region Event handlers
		private void cancel_Click(object sender, EventArgs e)
		{
			// Sends the click through the Cancel button, so every cancel takes the same path.
			this.buttonCancel.PerformClick();
		}

		private void treePanel1MinButton_Click(object sender, EventArgs e)
		{
			// A distance of 0 gives all the space to the second tree, which minimizes the first.
			splitContainerTree.SplitterDistance = 0;
		}

		private void treePanel1MaxButton_Click(object sender, EventArgs e)
		{
			// The large distance moves the splitter toward the far edge so that the first tree
			// takes the space; treePanel2MinButton_Click uses the same value.
			splitContainerTree.SplitterDistance = 8000;
		}

		private void treePanel2MinButton_Click(object sender, EventArgs e)
		{
			splitContainerTree.SplitterDistance = 8000;
		}

		private void treePanel2MaxButton_Click(object sender, EventArgs e)
		{
			// The mirror of treePanel1MinButton_Click: maximizing the second tree sets the
			// splitter distance to 0.
			splitContainerTree.SplitterDistance = 0;
		}

		private void treePanel1LinkLabel_Click(object sender, EventArgs e)
		{
			m_combineNamedFiltersWithAND = !m_combineNamedFiltersWithAND;
			// For example, with the default true, one click sets false and shows "[Combine w/
			// OR]".
			this.treePanel1LinkLabel.Text = String.Format("[Combine w/ {0}]", (m_combineNamedFiltersWithAND) ? ("AND") : ("OR"));
		}

		private void filterTree_ItemDrag(object sender, ItemDragEventArgs e)
		{
			try
			{
				// Only tree nodes are dragged; any other item is ignored without a message.
				if (e.Item is TreeNode)
				{
					(sender as TreeView).DoDragDrop(e.Item, DragDropEffects.Move);
				}
			}
			catch (Exception ex)
			{
				LogWindow.ShowStandardException(ex, "Exception caught while dragging tree item.");
			}
		}

		private void filterTree_DragEnter(object sender, DragEventArgs e)
		{
			try
			{
				// When an object is passed straight to DoDragDrop, its format names are type
				// names, so each one is resolved to a Type to test whether it is a filter tree
				// node.
				string[] formats = e.Data.GetFormats();

				foreach (string dataFormat in formats)
				{
					// attempt to resolve the type from the stringified representation of type data
					Type t = Type.GetType(dataFormat);

					// The first format whose type implements IDisplayTreeNode allows a Move; if
					// none does, Effect keeps its value and the drop is refused.
					if ((null != t) && (typeof(IDisplayTreeNode).IsAssignableFrom(t)))
					{
						e.Effect = DragDropEffects.Move;
						return;
					}
				}
			}
			catch (Exception)
			{
				// don't show messages here or we get tons from just moving the pointer around
			}
		}

		private void filterTree_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// Stays empty if no format resolves to an IDisplayTreeNode type, and then nothing
				// is dropped.
				string format = String.Empty;

				string[] formats = e.Data.GetFormats();

				foreach (string dataFormat in formats)
				{
					// attempt to resolve the type from the stringified representation of type data
					Type t = Type.GetType(dataFormat);

					if ((null != t) && (typeof(IDisplayTreeNode).IsAssignableFrom(t)))
					{
						format = dataFormat;
						break;
					}
				}

				if (format != String.Empty && e.Data.GetDataPresent(format))
				{
					IDisplayTreeNode node = e.Data.GetData(format) as IDisplayTreeNode;
					if (null != node)
					{
						// Only nodes that come from one of this dialog's two trees are accepted.
						if ((node.TreeView == this.filterTreeAdHoc) || (node.TreeView == this.filterTreeNamed))
						{
							Console.WriteLine(String.Format("Drop at {0},{1} on {2}", e.X, e.Y, (sender as TreeView).Name));

							Point p = (sender as TreeView).PointToClient(new Point(e.X, e.Y));
							// A null result means the drop landed on empty space in the tree,
							// which is handled after the checks on the node under the cursor.
							TreeNode targetParentNode = (sender as TreeView).HitTest(p).Node;	//	TreeNode under cursor

							// Dropping a node on itself changes nothing.
							if (targetParentNode == node)
							{
								//	Ignore
								return;
							}

							if (null != targetParentNode)
							{
								// A move within the same tree that is_decendant flags is refused
								// with a beep and leaves the tree unchanged.
								if ((node.TreeView == targetParentNode.TreeView) && is_decendant(targetParentNode, node))
								{
									//	Ignore move into descendants from parents
									SystemSounds.Beep.Play();
								}
								else if (IsOperatorType(targetParentNode))
								{
									//	Drag onto the desired node
									node.Remove();
									// An AND, OR or other operator target takes the node as its
									// last child, and the target is expanded so the node stays
									// visible.
									targetParentNode.Nodes.Add(node);
									targetParentNode.Expand();
								}
								else if (targetParentNode.Parent != null && IsOperatorType(targetParentNode.Parent))
								{
									//	Drag onto a target node who's parent is a target (and not a named parent)
									node.Remove();
									// On a plain filter whose parent is an operator, the node
									// becomes that filter's sibling, added last under the parent.
									targetParentNode.Parent.Nodes.Add(node);
									targetParentNode.Parent.Expand();
								}
								else
								{
									// Bogus target
									SystemSounds.Beep.Play();
								}
							}
							else if (!(node is TreeNodeOpAND) && !(node is TreeNodeOpOR))
							{
								//	A plain filter dropped at the root level gets wrapped in a new AND operation
								LogFilterOperatorAnd wrapper = new LogFilterOperatorAnd();
								// A plain filter cannot sit at the root by itself, so a new AND
								// node labelled "(Dropped Filter)" is added at the root, and the
								// filter is moved under it.
								wrapper.label = "(Dropped Filter)";

								TreeNodeOpAND rebuiltNode = new TreeNodeOpAND();
								rebuiltNode.LoadFilterCriteria(wrapper);

								(sender as TreeView).Nodes.Add(rebuiltNode);

								targetParentNode = rebuiltNode;

								node.Remove();
								targetParentNode.Nodes.Add(node);
								targetParentNode.Expand();
							}
							else
							{
								//	Root operations move to the root level of the target tree as they are
								node.Remove();
								(sender as TreeView).Nodes.Add(node);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogWindow.ShowStandardException(ex, "Exception caught while dropping a tree item.");
			}
		}

		/// <summary>
		/// Handling only sets the flag here; the copy or paste itself runs on KeyUp.
		/// </summary>
		private void filterTree_KeyDown(object sender, KeyEventArgs e)
		{
			if ((e.Control) && (e.KeyCode == Keys.C))
			{
				m_bEatKeys = true;
				e.Handled = true;
				return;
			}

			if ((e.Control) && (e.KeyCode == Keys.V))
			{
				m_bEatKeys = true;
				e.Handled = true;
				return;
			}
		}

		private void filterTree_KeyUp(object sender, KeyEventArgs e)
		{
			// m_bEatKeys lets the action run even if Ctrl was released before C or V.
			if ((e.Control || m_bEatKeys) && (e.KeyCode == Keys.C))
			{
				m_bEatKeys = false;

				// A throwaway menu item whose Tag is the tree lets the key path reuse the menu
				// click handler, which reads the tree from sender.Tag.
				ToolStripMenuItem t = new ToolStripMenuItem();
				t.Tag = sender;

				copyFilterToClipboard_Click(t, new EventArgs());
				e.Handled = true;
				return;
			}

			if ((e.Control || m_bEatKeys) && (e.KeyCode == Keys.V))
			{
				m_bEatKeys = false;

				ToolStripMenuItem t = new ToolStripMenuItem();
				t.Tag = sender;

				pasteFilterFromClipboard_Click(t, new EventArgs());
				e.Handled = true;
				return;
			}

			if (e.KeyCode == Keys.Delete)
			{
				ToolStripMenuItem t = new ToolStripMenuItem();
				t.Tag = sender;

				// Shift+Delete deletes all filters in the tree; plain Delete removes only the
				// selected filter.
				if (e.Shift)
				{
					buttonDeleteAllFilters_Click(t, new EventArgs());
				}
				else
				{
					buttonDeleteFilter_Click(t, new EventArgs());
				}
				return;
			}
		}

		private void filterTree_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (m_bEatKeys)
			{
				e.Handled = true;
				return;
			}
		}

		private void copyFilterToClipboard_Click(object sender, EventArgs e)
		{
			try
			{
				// The tree comes from the menu item's Tag, which the constructor and
				// filterTree_KeyUp both set.
				TreeView treeView = (sender as ToolStripMenuItem).Tag as TreeView;

				// With no node selected, or when the node builds no filter, an empty text is still
				// placed on the clipboard.
				string xml = String.Empty;

				if (treeView.SelectedNode != null)
				{
					IDisplayTreeNode selInterface = treeView.SelectedNode as IDisplayTreeNode;

					ILogFilter filter = selInterface.BuildFilterCriteria();

					if (null != filter)
					{
						// The filter's XML is converted to Windows newlines before it goes on the
						// clipboard.
						xml = Helpers.to_windows_newlines(filter.to_xml());
					}
				}

				DataObject ddata = new DataObject();

				// A root-level selection adds a second clipboard format, which
				// clipboard_has_root_level_hint checks later.
				if ((null != treeView.SelectedNode) && (null == treeView.SelectedNode.Parent))
				{
					// hack: tag the clipboard if this is a root-level retrieval operation so that paste
					// operations know whether to allow root level operations to occur
					ddata.SetData(FilterConfigDlg.CLIPBOARD_FORMAT_VIEWER_HINT, false, FilterConfigDlg.CLIPBOARD_FORMAT_VIEWER_HINT_ROOT_LEVEL);
				}

				ddata.SetData(DataFormats.Text, true, xml);

				// Passing true keeps the data on the clipboard after the application exits.
				Clipboard.SetDataObject(ddata, true);
			}
			catch (Exception ex)
			{
				LogWindow.ShowStandardException(ex, "An error occurred while copying to the clipboard.");
			}
		}

		private void pasteFilterFromClipboard_Click(object sender, EventArgs e)
		{
			try
			{
				TreeView treeView = (sender as ToolStripMenuItem).Tag as TreeView;

				if (Clipboard.ContainsData(DataFormats.Text))
				{
					String xml = Clipboard.GetData(DataFormats.Text) as String;
					// A null result means the text is not a filter, and the user is told so; a
					// parse exception is reported by the catch below.
					ILogFilter filter = ILogFilter.create_from_xml(xml);

					if (null == filter)
					{
						MessageBox.Show(this, "The data on the clipboard does not appear to be a valid filter object.", "PELMEDEX Log Viewer", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					TreeNode contextNode = treeView.SelectedNode;

					// make sure this isn't an attempt to create a root level filter level if that is also not allowed
					if ((null != contextNode) && (true == clipboard_has_root_level_hint()))
					{
						contextNode = null;
					}

					if (null != contextNode)
					{
						// selected target context node, try to act on it
						if (IsOperatorType(contextNode))
						{
							// drop into target node
							CreateNodeObject(filter, contextNode.Nodes);
							contextNode.Expand();
							// The new node is the last child, so selecting it makes the right pane
							// show what was just pasted.
							treeView.SelectedNode = contextNode.Nodes[contextNode.Nodes.Count - 1];

							if (m_SelectRightPane != null)
							{
								BeginInvoke(m_SelectRightPane, new object[] { this });
							}
						}
						else if (null != contextNode.Parent && IsOperatorType(contextNode.Parent))
						{
							// drag onto a target node who's parent is a target
							CreateNodeObject(filter, contextNode.Parent.Nodes);
							contextNode.Parent.Expand();
							treeView.SelectedNode = contextNode.Parent.Nodes[contextNode.Parent.Nodes.Count - 1];

							if (m_SelectRightPane != null)
							{
								BeginInvoke(m_SelectRightPane, new object[] { this });
							}
						}
						else
						{
							MessageBox.Show(this, "You must select an appropriate location to paste the new filter, such as an 'AND' or 'OR' node.", "PELMEDEX Log Viewer", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					else
					{
						// no context node (or root level paste promoted), see if target filter is  a viable AND or OR, NOT filter
						TreeNodeCollection contextNodes = treeView.Nodes;

						// Only a container filter can go straight to the root. A NOT passes only
						// when it wraps a container; a NOT with no inner filter ends the paste
						// silently.
						if (!(filter is ILogFilterContainer))
						{
							bool needsWrapper = true;

							if (filter is LogFilterOperatorNot)
							{
								ILogFilter subFilter = (filter as LogFilterOperatorNot).sub_operation;

								if (null == subFilter)
								{
									return;
								}

								needsWrapper = !(subFilter is ILogFilterContainer);
							}

							if (needsWrapper)
							{
								// synthesize a wrapper operation here
								LogFilterOperatorAnd andOperation = new LogFilterOperatorAnd();

								// For example, pasting a single string match at the root gives a
								// new AND node labelled "(Pasted Filter)" that holds it.
								andOperation.label = "(Pasted Filter)";

								TreeNodeOpAND otherNode = new TreeNodeOpAND();
								otherNode.LoadFilterCriteria(andOperation);

								treeView.Nodes.Add(otherNode);

								contextNodes = otherNode.Nodes;
							}
						}

						CreateNodeObject(filter, contextNodes);
						// CreateNodeObject appends, so the last node in the collection is the one
						// just pasted.
						treeView.SelectedNode = contextNodes[contextNodes.Count - 1];

						if (m_SelectRightPane != null)
						{
							BeginInvoke(m_SelectRightPane, new object[] { this });
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogWindow.ShowStandardException(ex, "The data on the clipboard does not appear to be a valid filter object.");
			}
		}

		bool clipboard_has_root_level_hint()
		{
			try
			{
				// Any clipboard error is swallowed, and the hint is then treated as absent.
				if (Clipboard.ContainsData(FilterConfigDlg.CLIPBOARD_FORMAT_VIEWER_HINT))
				{
					String hint = Clipboard.GetData(FilterConfigDlg.CLIPBOARD_FORMAT_VIEWER_HINT) as String;

					if (false == String.IsNullOrEmpty(hint))
					{
						// Returns true when the hint text contains the root-level marker, and
						// false for a missing or empty hint.
						return hint.IndexOf(FilterConfigDlg.CLIPBOARD_FORMAT_VIEWER_HINT_ROOT_LEVEL) > -1;
					}
				}
			}
			catch (Exception)
			{
				// don't care
			}

			return false;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			try
			{
				// A failure in validation or in the save prompt falls through to the outer catch,
				// which shows the message and leaves the dialog open because DialogResult and
				// Close are skipped.
				PerformNodeValidate(filterTreeNamed.Nodes);
				PerformNodeValidate(filterTreeAdHoc.Nodes);

				if (m_localConfig.AskAboutUnsavedNamedFilterChanges)
				{
					ask_about_unsaved_named_filter_changes();
				}

				try
				{
					// save local-instance dialog data
					if (null != m_localConfig)
					{
						// Errors while storing the geometry are ignored, so they never block
						// closing with OK.
						m_localConfig.LastLeft = Left;
						m_localConfig.LastTop = Top;
						m_localConfig.LastWidth = Width;
						m_localConfig.LastHeight = Height;

						m_localConfig.LastSplitterPos = this.splitContainer1.SplitterDistance;
					}
				}
				catch (Exception)
				{
				}

				this.DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Filter Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		void ask_about_unsaved_named_filter_changes()
		{
			try
			{
				if (null == m_owner)
				{
					return;
				}

				ILogFilter filterRoot = null;
				ILogFilter invRoot = null;

				// compare 
				build_filter_spec(out filterRoot, out invRoot);

				// named filters always stick it into root level nodes, so
				// remove 'enabled' state before calculating this so that we don't
				// mistakenly prompt unnecessarily
				disable_root_operations(filterRoot);

				// A null spec becomes an empty string, which matches the initial empty baseline,
				// so a dialog with no named filters never prompts.
				string filterRootXmlSpec = (null == filterRoot) ? (String.Empty) : (filterRoot.to_xml());

				if (filterRootXmlSpec == m_namedFiltersBase)
				{
					// no changes
					return;
				}

				DialogResult result = MessageBox.Show(this, "Your named filters have unsaved changes. Would you like to save them now?", "PELMEDEX Log Viewer", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				if (result == DialogResult.No)
				{
					return;
				}

				// disable_root_operations has already changed filterRoot, so the saved filters
				// have their root containers disabled, which matches the baseline stored next.
				m_owner.write_saved_filters(filterRoot);

				// Updating the baseline prevents a second prompt for the same changes.
				m_namedFiltersBase = filterRootXmlSpec;
			}
			catch (Exception ex)
			{
				LogWindow.ShowStandardException(ex, "An error was trapped while saving your named filters.");
			}
		}

		#region Disable root operations

		// disable operations (changes without the popup triggers)
		void disable_root_operations(ILogFilter rootFilter)
		{
			// A null root, or one that is not a container, is left unchanged.
			if ((null == rootFilter) || !(rootFilter is ILogFilterContainer))
			{
				return;
			}

			var allRootFilters = new List<ILogFilter>();

			(rootFilter as ILogFilterContainer).get_sub_operations(allRootFilters);

			foreach (ILogFilter subFilter in allRootFilters)
			{
				// Containers among the root's sub-operations are disabled. A NOT is disabled
				// together with its inner filter only when that inner filter is a container, and
				// plain leaf filters keep their state.
				if (subFilter is ILogFilterContainer)
				{
					(subFilter as ILogFilterContainer).set_enabled(false);
				}
				else if (subFilter is LogFilterOperatorNot)
				{
					ILogFilter innerNot = (subFilter as LogFilterOperatorNot).sub_operation;

					if (innerNot is ILogFilterContainer)
					{
						(innerNot as ILogFilterContainer).set_enabled(false);
						(subFilter as LogFilterOperatorNot).set_enabled(false);
					}
				}
			}
		}
		#endregion

		#endregion
	}
}
