using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
	/// <summary>
	/// Dialog to allow specifying log record filtering criteria in a more complex way than a flat list with the usual implied
	///   "AND" operator.
	/// </summary>
	public partial class FilterConfigDlg : Form
	{
#region Event Handlers
#region Panel#1
		/// <summary>
		/// Handle the filter window becoming fully created
		///
		/// We need to do this here the first time the dialog is launched, so
		///  the initial width/height/top/left threading order has been properly
		///  pre-established for our parent window
		/// </summary>
		private void FilterConfigDlg_HandleCreated(object sender, EventArgs e)
		{
			// Any exception here skips the remaining steps and leaves the form at its default
			// placement.
			try
			{
				if (m_localConfig != null)
				{
					// -1 marks a value that was never stored; each pair is applied only when both
					// halves are stored.
					if ((m_localConfig.LastLeft != -1) && (m_localConfig.LastTop != -1))
					{
						this.Left = m_localConfig.LastLeft;
						this.Top = m_localConfig.LastTop;
					}

					if ((m_localConfig.LastWidth != -1) && (m_localConfig.LastHeight != -1))
					{
						this.Width = m_localConfig.LastWidth;
						this.Height = m_localConfig.LastHeight;
					}

					if (m_localConfig.LastSplitterPos != -1)
					{
						this.splitContainer1.SplitterDistance = m_localConfig.LastSplitterPos;
					}
				}
			}
			catch (Exception)
			{
			}
		}
#endregion
#region Filter Treeview(s)
		/// <summary>
		/// Event fires when a tree node is selected so we can change the 'edit filter' side
		/// </summary>
		private void filterTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// The pane is cleared first so it never shows more than one edit form; a node that is
			// not an IDisplayTreeNode leaves it empty.
			splitContainer1.Panel2.Controls.Clear();
			if (e.Node != null) {
				IDisplayTreeNode editFilter = e.Node as IDisplayTreeNode;
				if (editFilter == null) {
					return;
				}
				splitContainer1.Panel2.Controls.Add(editFilter.m_editForm);
				splitContainer1.Panel2.Focus();
			}
		}

		/// <summary>
		/// Event fires when focus on the tree panel goes true
		///   +  we set the edit filter control to show a pane related to the
		///      currently selected tree node, if one exists
		/// </summary>
		private void filterTree_GotFocus(object sender, EventArgs e)
		{
			TreeView tree_panel = sender as TreeView;
			if (!(sender is TreeView)) {
				return;
			}
			TreeNode selected_tree_node = tree_panel.SelectedNode;
			// With no selection the pane is left as it is, unlike AfterSelect, which always clears
			// it.
			if (selected_tree_node == null) {
				return;
			}

			splitContainer1.Panel2.Controls.Clear();
			IDisplayTreeNode draw_me = selected_tree_node as IDisplayTreeNode;
			if (draw_me != null) {
				splitContainer1.Panel2.Controls.Add(draw_me.m_editForm);
			}
		}

		/// <summary>
		/// Event called on any node's "Check" box getting de/activated
		/// </summary>
		/// <param name="sender">The TreeView object which sent this event</param>
		/// <param name="e">Arguments to all of this</param>
		private void filterTree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			try
			{
				if ((e.Node == null) || !(e.Node is IDisplayTreeNode)) {
					// There really is no way to work around this particular
					// issue, so just bail if the cast isn't successful
					return;
				}

				IDisplayTreeNode display_node = (e.Node as IDisplayTreeNode);
				bool checkState = (display_node.StateImageIndex == STATE_IMAGE_CHECKED);

				// Try to avoid getting double-recursion oddness and only take
				//   further actions as required
				if (display_node.m_editForm.m_EnableThisFilter.Checked ==
					checkState)
				{
					// This node's checked state hasn't changed; we're done
					return;
				} else {
					display_node.m_editForm.m_EnableThisFilter.Checked = checkState;
					// The edit form's click handler is run by hand so a change from the tree takes
					// the same path as a click in the pane.
					display_node.m_editForm.m_EnableThisFilter_Click(
						display_node.m_editForm.m_EnableThisFilter,
						new EventArgs());
				}
			}
			catch (Exception)
			{
				// Just bail and return in an unmodified state
			}
		}

		private void filterTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			TreeView Panel = sender as TreeView;

            if (e != null && e.Button == MouseButtons.Left)
            {
                TreeViewHitTestInfo HitInfo = Panel.HitTest(e.Location);
                if (HitInfo.Location == TreeViewHitTestLocations.StateImage && HitInfo.Node != null)
                {
                    // A left click on the state image flips it between checked and unchecked and
                    // then runs the same path as a check change.
                    HitInfo.Node.StateImageIndex = (HitInfo.Node.StateImageIndex == STATE_IMAGE_CHECKED) ? STATE_IMAGE_UNCHECKED : STATE_IMAGE_CHECKED;
                    filterTree_AfterCheck(Panel, new TreeViewEventArgs(HitInfo.Node, TreeViewAction.ByMouse));
               }
            }

			// A right click selects the clicked node first, so the context menu handlers, which
			// act on SelectedNode, use the node under the mouse.
			if ( e != null && e.Node != Panel.SelectedNode && e.Button == MouseButtons.Right )
			{
				Panel.SelectedNode = e.Node;
			}
		}
#endregion
#region Treeview Setup
		private void OnSelectRightPane( object sender )
		{
			Control cntrolPanel = splitContainer1.Panel2;
			if ( cntrolPanel.Controls.Count > 0 )
			{
				IDisplayEditBase disTarget = cntrolPanel.Controls[0] as IDisplayEditBase;
				if ( disTarget != null )
					disTarget.setFocusToDefaultControl();
			}
		}

		/// 
		/// This will be called only when a new UI element is created, after
		///   the RightPaneSelect call above
		/// 
		private void OnPaneJustCreated( object sender )
		{
			Control cntrolPanel = splitContainer1.Panel2;
			if ( cntrolPanel.Controls.Count > 0 )
			{
				object focusSink = cntrolPanel.Controls[0];
				if ( focusSink != null )
				{
					Type focusType = focusSink.GetType();
					// Any pane with a public parameterless instance method named post_user_create
					// gets it called; panes without one are left as is. Invoke passes no
					// arguments.
					MethodInfo focusInfo = focusType.GetMethod( "post_user_create",
															    BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod );
					if ( focusInfo != null )
					{
						focusInfo.Invoke( focusSink, null );
					}
				}
			}
		}
			
#endregion
#region File Menu
		private void buttonSaveFilters_Click( object sender, EventArgs e )
		{
			try
			{
				if (m_owner == null) {
					throw new Exception("Internal error, parent window is not the right type");
				}
				ILogFilter namedFilterObject = null;
				ILogFilter adhocFilterObject = null;
				build_filter_spec(out namedFilterObject, out adhocFilterObject);
				disable_root_operations(namedFilterObject);
				m_owner.write_saved_filters(namedFilterObject);
				MessageBox.Show(this, "Your filters have been successfully saved.", "PELMEDEX Log Viewer", MessageBoxButtons.OK,
				                MessageBoxIcon.Information);
				// The saved baseline is updated only after the write succeeded, so a failed save
				// keeps the previous one.
				m_namedFiltersBase = namedFilterObject.to_xml();
			}
			catch (Exception ex)
			{
				LogWindow.ShowStandardException(ex, "An error occurred while saving your filters.");
			}
		}

		private void buttonExportFilters_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog expFiltersDlg = new SaveFileDialog();
				expFiltersDlg.AddExtension = true;
				expFiltersDlg.CheckPathExists = true;
				expFiltersDlg.DefaultExt = ".xml";
				expFiltersDlg.Filter = "PELMEDEX Filter Files (*.xml)|*.xml|All Files (*.*)|*.*";
				expFiltersDlg.SupportMultiDottedExtensions = true;
				expFiltersDlg.Title = "Export Named Filters";

				DialogResult res = expFiltersDlg.ShowDialog(this);
				if (res != DialogResult.OK) {
					return;
				}
				// else
				string filename=expFiltersDlg.FileName;

				ILogFilter namedFilterObject = null;
				ILogFilter adhocFilterObject = null;
				build_filter_spec(out namedFilterObject, out adhocFilterObject);
				disable_root_operations(namedFilterObject);
				// Export writes to the chosen file but leaves m_namedFiltersBase alone, so it does
				// not count as a save.
				m_owner.write_saved_filters(namedFilterObject, filename);
				MessageBox.Show(this, "Your filters have been successfully exported.", "PELMEDEX Log Viewer",
								MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				LogWindow.ShowStandardException(ex, "An error was caught while exporting filters.");
			}
		}

		private void buttonImportFilters_Click(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog impFiltersDlg = new OpenFileDialog();
				impFiltersDlg.Filter = "PELMEDEX Filter Files (*.xml)|*.xml|All Files (*.*)|*.*";
				impFiltersDlg.Multiselect = true;
				DialogResult res = impFiltersDlg.ShowDialog(this);
				if (res == DialogResult.OK)
				{
					// Nodes below iPrevCount existed before the import and nodes from it upward
					// were just imported; the duplicate checks below compare only across that
					// boundary.
					int iPrevCount = filterTreeNamed.Nodes.Count;
					ILogFilter criteria = null;
					foreach (string filename in impFiltersDlg.FileNames)
					{
						criteria = LogWindow.import_saved_filters(filename);
						// Each file's root container is not added itself; its sub-operations are
						// appended as new root nodes.
						CreateNodeObjectRootLevel(criteria, filterTreeNamed.Nodes);
					}

					// check for duplicate names
					bool foundDupName = false;
					// Only AND/OR root groups carry labels. Other root nodes, and groups with an
					// empty label, are never treated as duplicates.
					for (int x=iPrevCount; x<filterTreeNamed.Nodes.Count; x++)
					{
						string newLabel = null;
						if (filterTreeNamed.Nodes[x] is TreeNodeOpAND)
						{
							newLabel = (filterTreeNamed.Nodes[x] as TreeNodeOpAND).get_label();
						}
						else if (filterTreeNamed.Nodes[x] is TreeNodeOpOR)
						{
							newLabel = (filterTreeNamed.Nodes[x] as TreeNodeOpOR).get_label();
						}

						if (!String.IsNullOrEmpty(newLabel))
						{
							for (int y=0; y<iPrevCount; y++)
							{
								string label = null;
								if (filterTreeNamed.Nodes[y] is TreeNodeOpAND)
								{
									label = (filterTreeNamed.Nodes[y] as TreeNodeOpAND).get_label();
								}
								else if (filterTreeNamed.Nodes[y] is TreeNodeOpOR)
								{
									label = (filterTreeNamed.Nodes[y] as TreeNodeOpOR).get_label();
								}
								if (!String.IsNullOrEmpty(label) && newLabel == label)
								{
									foundDupName = true;
									break;
								}
							}
							if (foundDupName) break;
						}
					}
					// With no clashing names all imported groups stay appended. If the user
					// answers No below, both copies are kept.
					if (!foundDupName) return;

					// found dup name(s), confirm user
					DialogResult dlgRes = MessageBox.Show(this, "Some imported filter(s) have the same name as existing "+
						"filter(s).  Would you like the imported filter(s) to replace the existing one(s)?",
						"Filter Import", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (dlgRes == DialogResult.Yes)
					{
						// replace original dupes with new rows
						for (int x=iPrevCount; x<filterTreeNamed.Nodes.Count; x++)
						{
							string newLabel = null;
							if (filterTreeNamed.Nodes[x] is TreeNodeOpAND)
							{
								newLabel = (filterTreeNamed.Nodes[x] as TreeNodeOpAND).get_label();
							}
							else if (filterTreeNamed.Nodes[x] is TreeNodeOpOR)
							{
								newLabel = (filterTreeNamed.Nodes[x] as TreeNodeOpOR).get_label();
							}

							if (!String.IsNullOrEmpty(newLabel))
							{
								for (int y=0; y<iPrevCount; y++)
								{
									string label = null;
									if (filterTreeNamed.Nodes[y] is TreeNodeOpAND)
									{
										label = (filterTreeNamed.Nodes[y] as TreeNodeOpAND).get_label();
									}
									else if (filterTreeNamed.Nodes[y] is TreeNodeOpOR)
									{
										label = (filterTreeNamed.Nodes[y] as TreeNodeOpOR).get_label();
									}
									if (!String.IsNullOrEmpty(label) && newLabel == label)
									{
										// Only the first existing group with the same label is
										// removed for each imported group; the imported one keeps
										// its place.
										filterTreeNamed.Nodes.RemoveAt(y);
										// Removing existing node y shifts every imported node down
										// by one, so x and iPrevCount both step back to stay
										// aligned. Example: 3 existing and 2 imported at 3 and 4;
										// if index 3 matches y=1, removing y=1 moves it to 2, x
										// becomes 2, and the loop's ++ lands on the next imported
										// node at 3.
										--x;
										--iPrevCount;
										break;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogWindow.ShowStandardException(ex, "An error was caught while importing filters.");
			}
		}
#endregion
#region Add Filter Submenu
		private void addFilter_StringMatch(object sender, EventArgs e)
		{
			add_filter_common(sender, new TreeNodeStringMatch());
		}

		private void addFilter_ThreadID(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeThreadID());
		}

		private void addFilter_TimestampRange(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeTimestampRange(m_timeZoneOption, m_iCreatorZoneOffset, m_iLocalZoneOffset,
			                                                     m_timestampBeginUTC, m_timestampEndUTC));
		}

		private void addFilter_ContextAttribute(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeContextAttribute(m_ContextAttributes));
		}

		private void addFilter_FilenameAndLine(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeFilenameAndLine());
		}

		private void addFilter_WithinScope(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeWithinScope());
		}

		private void addFilter_SurroundingContext(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeSurroundingContext());
		}

		private void addFilter_UserMessageType(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeUserMessageType());
		}

		private void addFilter_InException(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeInException());
		}

		private void addFilter_Bookmarks(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeBookmarks());
		}

		private void addFilter_FunctionName(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeFunctionName());
		}

		private void addFilter_TopicName(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeTopicName(m_TraceTopics));
		}

		private void addFilter_TopicLevel(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeTopicLevel(m_TraceTopics));
		}

		private void addFilter_CallLevel(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeCallLevel());
		}

		private void addFilter_TraceLevel(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeTraceLevel());
		}

		private void addFilter_TrustLevel(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeTrustLevel());
		}

		private void addFilter_ThisPointer(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeThisPointer());
		}

		private void addFilter_OpAND(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeOpAND());
		}

		private void addFilter_OpOR(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeOpOR());
		}

		/// <summary>
		/// Add a new unnamed "AND" filter at the root level of the currently active
		///   tree
		/// </summary>
		private void addFilter_RootOpAND(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeOpAND(), true);
		}

		/// <summary>
		/// Add a new unnamed "OR" filter at the root level of the currently active
		///   tree
		/// </summary>
		private void addFilter_RootOpOR(object sender, EventArgs e) {
			add_filter_common(sender, new TreeNodeOpOR(), true);
		}

		/// <summary>
		/// Common function to add a filter to the current treeview
		/// </summary>
		private void add_filter_common(object sender, TreeNode newNode) {
			add_filter_common(sender, newNode, false);
		}

		private void add_filter_common(object sender, TreeNode newNode, bool forceRootLevel) {
			// The menu item's Tag must hold the target TreeView; without it nothing is added.
			TreeView filterTreeActive = (sender as ToolStripMenuItem).Tag as TreeView;
			if (newNode == null || filterTreeActive == null) {
				return;
			}

			// New filters always start enabled.
			newNode.StateImageIndex = STATE_IMAGE_CHECKED;
			TreeNode selectedNode = forceRootLevel ? null : filterTreeActive.SelectedNode;

			// create a default row if we don't have a selected row and we
			//    aren't our own node parent
			if (selectedNode == null &&
			    !(newNode is TreeNodeOpAND) && !(newNode is TreeNodeOpOR))
			{
				TreeNodeOpAND defaultNHolder = new TreeNodeOpAND();
				defaultNHolder.set_label("(Unnamed)");
				defaultNHolder.StateImageIndex = STATE_IMAGE_CHECKED;
				filterTreeActive.Nodes.Add(defaultNHolder);
				selectedNode = defaultNHolder;
			}

			if (selectedNode == null) {
				// NOTE: this can only happen at the root node; a surrounding
				//       context node must have a parent
				filterTreeActive.Nodes.Add(newNode);
				filterTreeActive.SelectedNode = newNode;
				// BeginInvoke queues these calls so they run after this handler has returned and
				// the new node is selected.
				if ( m_SelectRightPane != null )
					this.BeginInvoke( m_SelectRightPane, new object[1] { this } );
				if ( m_PaneJustCreated != null )
					this.BeginInvoke( m_PaneJustCreated, new object[1] { this } );
			} else if (IsOperatorType(selectedNode)) {
				selectedNode.Nodes.Add(newNode);
				selectedNode.Expand();
				filterTreeActive.SelectedNode = newNode;
				if ( m_SelectRightPane != null )
					this.BeginInvoke( m_SelectRightPane, new object[1] { this } );
				if ( m_PaneJustCreated != null )
					this.BeginInvoke( m_PaneJustCreated, new object[1] { this } );
			} else if (IsOperatorType(selectedNode.Parent)) {
				selectedNode.Parent.Nodes.Add(newNode);
				selectedNode.Parent.Expand();
				filterTreeActive.SelectedNode = newNode;
				if ( m_SelectRightPane != null )
					this.BeginInvoke( m_SelectRightPane, new object[1] { this } );
				if ( m_PaneJustCreated != null )
					this.BeginInvoke( m_PaneJustCreated, new object[1] { this } );
			} else {
				// The selected node has no operator parent to hold the new node, so nothing is
				// added.
				System.Media.SystemSounds.Beep.Play();
			}
		}
#endregion
		#region Edit Filter Submenu
		/// <summary>
		/// Switch an existing filter's OR/AND operator as specified by the user
		/// </summary>
		/// <param name="sender">TreeView object currently in focus</param>
		/// <param name="e">Arguments to TreeNode.Select"Op"</param>
		private void swapFilter_OpANDOR(object sender, EventArgs e) {
			try {
				TreeView filterTreeActive = (sender as ToolStripMenuItem).Tag as TreeView;
			if (filterTreeActive == null || filterTreeActive.SelectedNode == null) {
				return;
			}
			IDisplayTreeNode curNode = filterTreeActive.SelectedNode as IDisplayTreeNode;
			if (curNode == null) {
				return;
			}
			IDisplayTreeNode swapWith = null;
			if (curNode is TreeNodeOpAND) {
				TreeNodeOpOR newNode = new TreeNodeOpOR();
				newNode.set_label((curNode as TreeNodeOpAND).get_label());
				newNode.m_editForm.m_InvertThisFilter.Checked = curNode.m_editForm.m_InvertThisFilter.Checked;
				newNode.ImageIndex = curNode.ImageIndex;
				newNode.SelectedImageIndex = curNode.SelectedImageIndex;
				swapWith = newNode;
				swapWith.StateImageIndex = curNode.StateImageIndex;
			} else if (curNode is TreeNodeOpOR) {
				TreeNodeOpAND newNode = new TreeNodeOpAND();
				newNode.set_label((curNode as TreeNodeOpOR).get_label());
				newNode.m_editForm.m_InvertThisFilter.Checked = curNode.m_editForm.m_InvertThisFilter.Checked;
				newNode.ImageIndex = curNode.ImageIndex;
				newNode.SelectedImageIndex = curNode.SelectedImageIndex;
				swapWith = newNode;
				swapWith.StateImageIndex = curNode.StateImageIndex;
			} else {
				// (not an OP node, Bail!)
				return;
			}

			// move old subtreeroot and surnode over to new node
			if (curNode.Parent == null) {
				int currentIndex = curNode.Index;
				// Inserting at the current index puts the replacement just before curNode and
				// pushes curNode down by one, so the replacement takes its position.
				filterTreeActive.Nodes.Insert(currentIndex, swapWith);
			} else {
				int currentIndex = curNode.Index;
				curNode.Parent.Nodes.Insert(currentIndex, swapWith);
			}

			// move the child nodes
			IDisplayTreeNode[] childNodes = new IDisplayTreeNode[curNode.Nodes.Count];
			for (int x = 0; x < curNode.Nodes.Count; x++) {
				childNodes[x] = curNode.Nodes[x] as IDisplayTreeNode;
			}

			foreach (IDisplayTreeNode child in childNodes) {
				curNode.Nodes.Remove(child);
				swapWith.Nodes.Add(child);
			}

			childNodes = null;

			// expand old contents
			if (curNode.IsExpanded) {
				swapWith.Expand();
			}

			// remove swappee
			if (curNode.Parent == null) {
				filterTreeActive.Nodes.Remove(curNode);
			} else {
				curNode.Parent.Nodes.Remove(curNode);
			}
			}
			catch (Exception ex)
			{
				LogWindow.ShowStandardException(ex, "An error occured while adjusting the filters.");
			}
			
		}

		/// <summary>
		/// Utility function to determine whether a Node is an operator node or not
		/// </summary>
		/// <param name="Node">Node to test for</param>
		private bool IsOperatorType(TreeNode Node) {
			return ((Node != null) &&
				((Node is TreeNodeOpAND) || (Node is TreeNodeOpOR)
				 || ((Node as TreeNodeSurroundingContext) != null)));
		}
		#endregion
		
#region Delete All Filters Submenu
		private void buttonDeleteAllFilters_Click( object sender, EventArgs e )
		{
            TreeView filterTreeActive = (sender as ToolStripMenuItem).Tag as TreeView;
			if ( filterTreeActive.Nodes.Count == 0 )
				return;
			if (( DialogResult.Yes == MessageBox.Show( "Delete all filters?",
													   "Delete Filters",
													   MessageBoxButtons.YesNo )))
			{
				filterTreeActive.Nodes.Clear();
				// The pane is cleared because its edit form belonged to a node that was just
				// removed.
				splitContainer1.Panel2.Controls.Clear();
			}
		}
#endregion
#region Delete Filter Submenu
		private void buttonDeleteFilter_Click( object sender, EventArgs e )
		{
			TreeView filterTreeActive = (sender as ToolStripMenuItem).Tag as TreeView;
			if ( filterTreeActive.SelectedNode == null )
			{
				return;
			}

			string confirmMessage = string.Format( "Delete element '{0}' and all of its children?", filterTreeActive.SelectedNode.Text );
			if (( DialogResult.Yes == MessageBox.Show ( confirmMessage,
														"Delete Filter",
														MessageBoxButtons.YesNo ) ) )
			{
				// Remove takes the node's whole subtree with it.
				filterTreeActive.SelectedNode.Remove();
				// The pane is cleared only when the tree has become empty.
				if ( filterTreeActive.Nodes.Count == 0 )
				{
					splitContainer1.Panel2.Controls.Clear();
				}
			}
		}
#endregion
#endregion

#region Public Methods and Properties
		/// <summary>
		/// Builds filter creteria into a format usable to the user as a configuration
		///   item.
		/// </summary>
		/// <param name="namedFilterXML">
		///   XML string containing configuration info about the
		///   	named filterobject to load and turn into a UI
		/// </param>
		/// <param name="adhocFilterXML">
		///   also that, but for the adhoc-filter object
		/// </param>
		public void LoadFilterSpec(string namedFilterXML, string adhocFilterXML)
		{
			try {
				// Both trees are cleared even when an XML string is empty, so an empty string
				// gives an empty tree.
				filterTreeNamed.Nodes.Clear();
				filterTreeAdHoc.Nodes.Clear();

				// With empty named XML the combine mode, the link label and m_namedFiltersBase
				// keep their previous values.
				if (!String.IsNullOrEmpty(namedFilterXML))
				{
					ILogFilter namedFilterCriteria = ILogFilter.create_from_xml(namedFilterXML);
					CreateNodeObjectRootLevel(namedFilterCriteria, filterTreeNamed.Nodes);
					// A stored OR root means the named filters combine with OR; any other root
					// type means AND.
					if (namedFilterCriteria is LogFilterOperatorOr)
					{
						m_combineNamedFiltersWithAND = false;
					}
					else
					{
						m_combineNamedFiltersWithAND = true;
					}
					treePanel1LinkLabel.Text = String.Format("[Combine w/ {0}]", m_combineNamedFiltersWithAND ? "AND" : "OR");
					disable_root_operations(namedFilterCriteria);
					m_namedFiltersBase = namedFilterCriteria.to_xml();
				}

				if (!String.IsNullOrEmpty(adhocFilterXML)) {
					ILogFilter adhocFilterCriteria = ILogFilter.create_from_xml(adhocFilterXML);
					CreateNodeObjectRootLevel(adhocFilterCriteria, filterTreeAdHoc.Nodes);
					//AdHoc is default with no name, so expand it
					foreach (IDisplayTreeNode node in filterTreeAdHoc.Nodes)
					{
						// Only root groups labelled "(Default)" are expanded.
						if (node is TreeNodeOpAND && (node as TreeNodeOpAND).get_label() == "(Default)")
						{
							node.Expand();
						}
						else if (node is TreeNodeOpOR && (node as TreeNodeOpOR).get_label() == "(Default)")
						{
							node.Expand();
						}
					}
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Build a set of criteria to be applied by LogWindow when filtering.
		/// </summary>
		/// <param name="namedFilterObject">
		///   [out] parameter to hold the filter built from the named filter tree
		/// </param>
		/// <param name="adhocFilterObject">
		///   [out] as above, for the ad hoc filter tree
		/// </param>
		public void build_filter_spec(out ILogFilter namedFilterObject, out ILogFilter adhocFilterObject) {
			namedFilterObject = null;
			adhocFilterObject = null;
			
			ILogFilterContainer root = null;
			// The root operator of the named tree follows m_combineNamedFiltersWithAND; the ad hoc
			// root is always AND.
			if (!m_combineNamedFiltersWithAND)
			{
				root = new LogFilterOperatorOr();
			}
			else
			{
				root = new LogFilterOperatorAnd();
			}
			// An empty tree still yields a root operator, just without sub_operations assigned.
			if (filterTreeNamed.Nodes.Count > 0) {
				List<ILogFilter> nodeFilters = new List<ILogFilter>();
				foreach (TreeNode Node in filterTreeNamed.Nodes) {
					// Every root node must be an IDisplayTreeNode; any other node throws here.
					nodeFilters.Add((Node as IDisplayTreeNode).BuildFilterCriteria());
				}
				root.set_sub_operations(nodeFilters);
			}
			if (!m_combineNamedFiltersWithAND)
			{
				namedFilterObject = root as LogFilterOperatorOr;
			}
			else
			{
				namedFilterObject = root as LogFilterOperatorAnd;
			}

			root = new LogFilterOperatorAnd();
			if (filterTreeAdHoc.Nodes.Count > 0) {
				List<ILogFilter> nodeFilters = new List<ILogFilter>();
				foreach (TreeNode Node in filterTreeAdHoc.Nodes) {
					nodeFilters.Add((Node as IDisplayTreeNode).BuildFilterCriteria());
				}
				root.set_sub_operations(nodeFilters);
			}
			adhocFilterObject = root as LogFilterOperatorAnd;
		}
#endregion

#region UI Display Code
		/// <summary>
		/// This function creates objects given a pre-made container which has
		///  existing serializable criteria objects in its payload.  It's
		///  up to the UI-elements to decide how to add themselves
		/// </summary>
		/// <param name="filterCriteria">
		///   The filtering criteria (to be drawn on treeview)
		/// </param>
		/// <param name="Nodes">
		///   The tree node collection to which the created nodes are added
		/// </param>
		/// 
		private void CreateNodeObjectRootLevel(ILogFilter filterCriteria,
											   TreeNodeCollection Nodes) {
														  
			if ( filterCriteria == null )
				return;

			// Only a container's children are drawn; a null or non-container filter adds nothing.
			if ( ! (filterCriteria is ILogFilterContainer) )
			{
				// Should actually never get here
				return;
			}

			IList<ILogFilter> subOperations = new List<ILogFilter>();
			(filterCriteria as ILogFilterContainer).get_sub_operations(subOperations);
			foreach (ILogFilter subOp in subOperations)
			{
				CreateNodeObject(subOp, Nodes);
			}
		}
#endregion
	}
}
