/*
 * Extends the WinForms TreeView to show response documents with their nested nodes and items, plus
 * a separate Interactions branch that holds message, URL and file items. Public add, update and
 * remove calls build tree nodes whose Tag holds the model object. CreateNode sets icons, tooltips
 * and the expanded or collapsed state stored in ResponseManagementSettings, and the expand and
 * collapse overrides write that state back. Drag and drop validates the target, then moves or
 * copies both the model objects and the tree nodes and raises UserDocumentChanged. The AllowEdit
 * flag gates label editing, F2, dragging tree nodes and dropping, and InitializeNodes must run
 * before the interaction methods because they use the nodes it creates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Common.Win32;
using PELMEDEX.ThinClient.ResponseManagement.Properties;
using PELMEDEX.IceLib.People.ResponseManagement;

namespace PELMEDEX.ThinClient.ResponseManagement
{
	/// <summary>
	/// TreeView to support response managements trees.
	/// </summary>
	public class ResponseTreeView : TreeView
	{
        /// <summary>
        /// Fixed branch nodes built by InitializeNodes. They stay null until it runs outside design
        /// mode. The three fields below are children of this one, and ShowHideInteractionsNode
        /// attaches this node to the root or detaches it.
        /// </summary>
        private TreeNode _interactionsTreeNode;
        private TreeNode _interactionUrlsTreeNode;
        private TreeNode _interactionFilesTreeNode;
        private TreeNode _interactionMessagesTreeNode;

        /// <summary>
        /// Gates F2 and label editing, dragging tree nodes, and every drop. Starts true. Change it
        /// through AllowEdit so that AllowEditChanged fires.
        /// </summary>
        private bool _allowEdit = true;
        /// <summary>
        /// Height, in client pixels, of the bands along the top and bottom edges where DragScroll
        /// sends a scroll message while a drag hovers.
        /// </summary>
        private int scrollRegion = 20;

        /// <summary>
        /// Backing delegates for the three custom events. The event accessors are synchronized on
        /// the instance while handlers are combined or removed.
        /// </summary>
        private EventHandler _allowEditChanged;
        private EventHandler _selectedResponseItemChanged;
        private EventHandler _userDocumentChanged;
        
        /// <summary>
        /// Default TreeView construtor
        /// </summary>
        public ResponseTreeView()
        {
            // Setting the sorter makes each later Sort() call order siblings through
            // ResponseTreeViewNodeComparer. Sort() runs after moves, copies and re-showing the
            // interactions branch.
            TreeViewNodeSorter = new ResponseTreeViewNodeComparer();
        }

        #region Callbacks

        /// <summary>
        /// Initializes the nodes
        /// </summary>
        public void InitializeNodes()
        {
            // In the designer the root is left untouched, so the interaction fields stay null
            // there.
            if (DesignMode == false)
            {
                // Clearing the root also drops any loaded documents. The Interactions node is
                // built here but not added to the root, so it stays hidden until
                // ShowHideInteractionsNode(true).
                Nodes.Clear();

                // The string tags serve as the keys under which expansion state is saved by the
                // expand and collapse overrides and read back by CreateNode.
                _interactionsTreeNode = CreateNode(Strings.INTERACTIONS, "__Interactions__");
                _interactionMessagesTreeNode = CreateNode(Strings.INTERACTION_MESSAGES, "__Interaction Messages__");
                _interactionsTreeNode.Nodes.Add(_interactionMessagesTreeNode);
                _interactionUrlsTreeNode = CreateNode(Strings.INTERACTION_URLS, "__Interaction URLs__");
                _interactionsTreeNode.Nodes.Add(_interactionUrlsTreeNode);
                _interactionFilesTreeNode = CreateNode(Strings.INTERACTION_FILES, "__Interaction Files__");
                _interactionsTreeNode.Nodes.Add(_interactionFilesTreeNode);
            }
        }

        /// <summary>
        /// Show or hide the interactions node
        /// </summary>
        /// <param name="show">true to show, false to hide</param>
        public void ShowHideInteractionsNode(bool show)
        {
            // Both branches check membership first, so repeated calls with the same value do
            // nothing. Re-adding sorts so the branch lands where the comparer places it.
            if (show && Nodes.Contains(_interactionsTreeNode) == false)
            {
                Nodes.Add(_interactionsTreeNode);
                Sort();
            }
            else if (show == false && Nodes.Contains(_interactionsTreeNode))
            {
                Nodes.Remove(_interactionsTreeNode);
            }
        }

        /// <summary>
        /// Fires when the allowedit flag changes
        /// </summary>
        public event EventHandler AllowEditChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _allowEditChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _allowEditChanged -= value; }
        }

        /// <summary>
        /// The allowed edit flag
        /// </summary>
        public bool AllowEdit
        {
            get { return _allowEdit; }
            set
            {
                // Only an actual change raises AllowEditChanged; assigning the current value is
                // silent.
                if (_allowEdit != value)
                {
                    _allowEdit = value;
                    OnAllowEditChanged();
                }
            }
        }

        private void OnAllowEditChanged()
        {
            using (TraceTopics.ResponseManagement.scope("ResponseTreeView.OnAllowEditChanged"))
            {
                try
                {
                    // The delegate is copied to a local before the null check, so the call uses
                    // one consistent handler list even if handlers change meanwhile.
                    EventHandler allowEditHandler = _allowEditChanged;
                    if (allowEditHandler != null)
                    {
                        allowEditHandler(this, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    // A throwing subscriber is logged and swallowed, so the AllowEdit setter
                    // itself does not throw because of a handler.
                    TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseTreeView.OnAllowEditChanged, supressing");
                }
            }
        }

        /// <summary>
        /// Find and show the given response item
        /// </summary>
        /// <param name="item">the item to find and show</param>
        public void FindAndShowResponseItem(ResponseItem item)
        {
            using (TraceTopics.ResponseManagement.scope("ResponseTreeView.FindAndShowResponseItem"))
            {
                try
                {
                    if (item == null)
                    {
                        TraceTopics.ResponseManagement.status("FindAndShowResponseItem called with null ResponseItem. Returning.");
                        return;
                    }

                    TraceTopics.ResponseManagement.note("Finding node for response item with ID: {}", item.Id);
                    // Searches depth-first from the root, matching by reference or Equals. Items
                    // under a hidden Interactions branch are not found, because that branch is
                    // then absent from Nodes.
                    TreeNode node = FindTreeNode(item);
                    if (node != null)
                    {
                        TraceTopics.ResponseManagement.verbose("Found tree node for given response item, ensuring visible and selecting");
                        // EnsureVisible expands ancestors and scrolls as needed. Selecting then
                        // goes through OnAfterSelect, which raises SelectedResponseItemChanged.
                        node.EnsureVisible();

                        SelectedNode = node;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseTreeView.FindAndShowResponseItem");
                }
            }
        }
        

        #endregion

        #region Overrides

        /// <summary>
        /// On after collapse override
        /// </summary>
        /// <param name="e">the event args</param>
        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            // Only events whose Action is Collapse are recorded. The key is the item hash, the
            // node hash or the string tag, the same keys CreateNode reads when rebuilding nodes.
            if (e.Action == TreeViewAction.Collapse)
            {
                if (e.Node.Tag is ResponseItem)
                {
                    ResponseManagementSettings.SetCollapsed(((ResponseItem)e.Node.Tag).ComputeItemHash());
                }
                else if (e.Node.Tag is ResponseNode)
                {
                    ResponseManagementSettings.SetCollapsed(((ResponseNode)e.Node.Tag).ComputeNodeHash());
                }
                else if (e.Node.Tag is string)
                {
                    ResponseManagementSettings.SetCollapsed((string)e.Node.Tag);
                }
            }
            
            base.OnAfterCollapse(e);
        }

        /// <summary>
        /// On after expand override
        /// </summary>
        /// <param name="e">the event args</param>
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            // Mirrors OnAfterCollapse: only Action Expand is recorded, under the same three kinds
            // of key.
            if (e.Action == TreeViewAction.Expand)
            {
                if (e.Node.Tag is ResponseItem)
                {
                    ResponseManagementSettings.SetExpanded(((ResponseItem)e.Node.Tag).ComputeItemHash());
                }
                else if (e.Node.Tag is ResponseNode)
                {
                    ResponseManagementSettings.SetExpanded(((ResponseNode)e.Node.Tag).ComputeNodeHash());                    
                }
                else if (e.Node.Tag is string)
                {
                    ResponseManagementSettings.SetExpanded((string)e.Node.Tag);
                }
            }
            
            base.OnAfterExpand(e);
        }

		/// <summary>
		/// OnKeyDown override
		/// </summary>
		/// <param name="e">the key event args</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
            // With editing off this returns before base.OnKeyDown, so no key reaches the base
            // handling or KeyDown subscribers, not just F2.
            if (_allowEdit == false)
            {
                return;
            }
            
            // BeginEdit still passes through OnBeforeLabelEdit, which cancels the edit for nodes
            // that are not editable.
            if ((e.KeyData == Keys.F2) && (SelectedNode != null))
			{
				SelectedNode.BeginEdit();
			}

			base.OnKeyDown(e);
		}
	
		/// <summary>
		/// Overridden to verify if a node is editable
		/// </summary>
		/// <param name="e">the node label edit event args</param>
		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			// Only nodes tagged EditableResponseItem or EditableResponseNode can be renamed.
			// Documents, the fixed branches and read-only items are refused.
			if ((_allowEdit == false) || (IsNodeEditable(e.Node) == false))
			{			
				e.CancelEdit = true;
			}
					
			base.OnBeforeLabelEdit(e);
		}
	
		/// <summary>
		/// On after select override
		/// </summary>
		/// <param name="e">the event args</param>
		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			// Fires on every selection change, including those made by right-clicks and by
			// OnDragOver while hovering.
			OnSelectedResponseItemChanged(EventArgs.Empty);

			base.OnAfterSelect(e);
		}

		/// <summary>
		/// Called when Mouse key is down
		/// </summary>
		/// <param name="e">the event args</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				//
				// We want to cancel the current edit and the current selection is even called
				// before the context menu show is called. This should change the focus to the
				// main form, but it does not. Don't bother stopping the selection change because
				// you will still get it before the context menu show event.
				//
				TreeNode oldNode = SelectedNode;
				if (oldNode != null)
				{
					if (oldNode.IsEditing == true)
					{
						// Passing false to EndEdit keeps the typed label rather than discarding
						// it.
						oldNode.EndEdit(false);
					}
				}
					
				// GetNodeAt returns null over empty space, which clears the selection.
				TreeNode node = GetNodeAt(e.Location);
				SelectedNode = node;			
			}
							
			base.OnMouseDown(e);
		}
		#endregion Overrides
  
		#region Drag and Drop
		/// <summary>
		/// OnItemDrag
		/// </summary>
		/// <param name="e">the event args</param>
		override protected void OnItemDrag(ItemDragEventArgs e)
		{
		    using(TraceTopics.ResponseManagement.scope("ResponseTreeView.OnItemDrag"))
			{
				// The dragged TreeNode arrives in e.Item; anything else skips straight to the base
				// call.
				TreeNode node = e.Item as TreeNode;
	                
				if (node != null)
	            {
	                DataObject data = null;
	                
                    if (node.Tag is ResponseItem)
                    {
                        // A ResponseItem drag carries its Value either as a file drop list, when
                        // it names an existing file, or as plain data. It also carries the item
                        // itself, so other controls can receive it even with editing off.
                        var item = node.Tag as ResponseItem;                        
                        // If the item is a file that exists, we'll also throw a drag in there...
						if (item.ResponseItemType == ResponseItemType.File && File.Exists(item.Value))
                        {
                            var tempStringCollection = new StringCollection();
                            tempStringCollection.Add(item.Value);
                            
						    data = new DataObject();
						    data.SetFileDropList(tempStringCollection);
						}
						else
						{
						    data = new DataObject();
							data.SetData(((ResponseItem)node.Tag).Value);
						}

                        // The ResponseItem format is set on both paths, so a receiver can always
                        // get the model object.
                        data.SetData(typeof(ResponseItem), node.Tag);
                    }

	                if (_allowEdit == true)
	                {
	                	// The TreeNode format, which drops inside this view require, is added only
	                	// with editing on, and only for editable nodes or for any ResponseItem. So
	                	// a read-only item can still be dragged for copying, while a non-item node
	                	// that is not editable carries no data and starts no drag.
	                	if ((IsNodeEditable(node) == true) || (node.Tag is ResponseItem))
	                	{
                            TraceTopics.ResponseManagement.verbose("Dragging node");
	                        if (data == null)
                            {
                                data = new DataObject();
                            }
	                		
	                		// Stored under the TreeNode type, the format name that
	                		// VerifyValidDropTarget checks for.
	                		data.SetData(e.Item);	                		
	                	}
	                	else
	                	{
                            TraceTopics.ResponseManagement.verbose("Node not editable or not being copied, not dragging tree-node");
	                	}
	                }
	 					
                    if (data != null)
                    {
                        // DoDragDrop blocks until the drop completes or is cancelled. All lets the
                        // target choose between copy and move.
                        DoDragDrop(data, DragDropEffects.All);
                    }
	            }
					
				base.OnItemDrag(e);
			}
		}	
		
		/// <summary>
		/// OnDragOver
		/// </summary>
		/// <param name="drgevent">the drag event args</param>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if (_allowEdit == true)
			{
				// OnDragEnter and OnDragDrop use the same target rules and copy-before-move order,
				// so the effect shown matches what the drop will do.
				TreeNode node = VerifyValidDropTarget(drgevent);
					
				if (node != null)
				{
					if (CanCopy(drgevent))
					{
						drgevent.Effect = DragDropEffects.Copy;
						// Selecting the hovered target gives visual feedback, and it also raises
						// SelectedResponseItemChanged on each hover.
						node.TreeView.SelectedNode = node;
					}
					else if (CanMove(drgevent))
					{
						drgevent.Effect = DragDropEffects.Move;
						node.TreeView.SelectedNode = node;
					}
					else
					{
						drgevent.Effect = DragDropEffects.None;
					}
				}
				else
				{
					drgevent.Effect = DragDropEffects.None;
				}

				// The event's X and Y are screen coordinates; DragScroll converts them to client
				// coordinates.
				DragScroll(new Point(drgevent.X, drgevent.Y));
			}
			else
			{
				drgevent.Effect = DragDropEffects.None;
			}
										
			base.OnDragOver(drgevent);
		}
		
		private void DragScroll(System.Drawing.Point point) 
		{
            // Example: with scrollRegion 20 and Height 300, a client Y above 280 sends the message
            // with wParam 1, and a Y below 20 sends it with wParam 0. Between the bands nothing is
            // sent, and each DragOver sends at most one message.
            Point formP = this.PointToClient(point);
				
			if ((formP.Y + scrollRegion) > this.Height) 
			{				
				PInvoke.SendMessage(this.Handle, 0x115, 1, 0);
			}
			else if (formP.Y < scrollRegion) 
			{				
				PInvoke.SendMessage(this.Handle, 0x115, 0, 0);
			}
		}

		private bool CanCopy(DragEventArgs e)
		{
			// Reads the dragged TreeNode from the drag data. Every caller reaches this only after
			// VerifyValidDropTarget has found the TreeNode format present.
			TreeNode newNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
			bool returnValue = false;

			// Copy needs bit 8 of KeyState set, the source to allow Copy, and a ResponseItem tag
			// of any kind, read-only included. CanMove needs the same bit clear, so for one event
			// at most one of the two returns true.
			if (((e.KeyState & 8) == 8) && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy) && (newNode.Tag != null) && (newNode.Tag is ResponseItem))
			{
				returnValue = true;
			}

			return returnValue;
		}

		private bool CanMove(DragEventArgs e)
		{
			TreeNode newNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
			bool returnValue = false;

			if (((e.KeyState & 8) != 8) && ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move) && (newNode.Tag != null))
			{
				// Move accepts only editable items and editable nodes, so a read-only item can be
				// copied but never moved.
				if ((newNode.Tag is EditableResponseItem) || (newNode.Tag is EditableResponseNode))
				{
					returnValue = true;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// OnDragEnter
		/// </summary>
		/// <param name="drgevent">the drag event args</param>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			using(TraceTopics.ResponseManagement.scope("ResponseTreeView.OnDragEnter"))
			{
				if (_allowEdit == true)
				{
					// Same decision as OnDragOver, but without selecting the target or scrolling.
					if (VerifyValidDropTarget(drgevent) != null)
					{
						if (CanCopy(drgevent))
						{
							drgevent.Effect = DragDropEffects.Copy;
						}
						else if (CanMove(drgevent))
						{
							drgevent.Effect = DragDropEffects.Move;
						}
						else
						{
							drgevent.Effect = DragDropEffects.None;
						}
					}
					else
					{
						drgevent.Effect = DragDropEffects.None;
					}
				}
											  	
				base.OnDragEnter(drgevent);
			}
		}

		/// <summary>
		/// OnDragDrop
		/// </summary>
		/// <param name="drgevent">the drag event args</param>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			using(TraceTopics.ResponseManagement.scope("ResponseTreeView.OnDragDrop"))
			{
				try
				{
					// The target and the operation are recomputed from the drop's own position and
					// KeyState rather than reused from the last DragOver.
					TreeNode targetNode = VerifyValidDropTarget(drgevent);
					if (targetNode != null)
					{
						if (CanCopy(drgevent) || CanMove(drgevent))
						{
							TreeNode newNode = (TreeNode)drgevent.Data.GetData(typeof(TreeNode));
							// Both operations read the dragged node's parent, so a root-level node
							// such as a document is never copied or moved.
							TreeNode oldNode = newNode.Parent;
						
							if (oldNode != null)
							{
								// Copy is tested before move, matching the precedence used while
								// hovering.
								if (CanCopy(drgevent))
								{
									CopyNode(newNode, targetNode);
								}
								else if (CanMove(drgevent))
								{
									MoveNode(newNode, targetNode);
								}
								else
								{
                                    TraceTopics.ResponseManagement.warning("Node not able to be copied or moved, no action taken (unexpected at this point)");									
								}
							}
							else
							{
                                TraceTopics.ResponseManagement.warning("New node has no parent, unable to remove it from it's current location");
							}
						}
						else
						{
                            TraceTopics.ResponseManagement.verbose("DragDropEffects.Move not allowed");
						}
					}
					else
					{
                        TraceTopics.ResponseManagement.verbose("Target node is null, no action taken");
					}
					
					// base.OnDragDrop, and with it the DragDrop subscribers, runs only when
					// nothing above threw.
					base.OnDragDrop(drgevent);
				}
				catch (Exception ex)
				{
                    TraceTopics.ResponseManagement.exception(ex, "Error received in ResponseTreeView.OnDragDrop");
				}
				
			}
		}

		private TreeNode VerifyValidDropTarget(DragEventArgs e)
		{
			using (TraceTopics.ResponseManagement.scope("ResponseTreeView.VerifyValidDropNode"))
			{
				TreeNode newNode = null;
				TreeNode returnValue = null;

				// With autoConvert false, the exact TreeNode format must be present. OnItemDrag
				// adds it only with editing on, so drops that carry only files or text are
				// refused.
				if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false) == true)
				{
                    TraceTopics.ResponseManagement.verbose("TreeNode data present");
					Point p = PointToClient(new Point(e.X, e.Y));
					TreeNode targetNode = GetNodeAt(p);

                    TraceTopics.ResponseManagement.verbose("Found target node: {}", targetNode != null ? targetNode.ToString() : "null");

					// Dropping onto an item means dropping into the container that holds it, so
					// the target becomes the item's parent.
					if ((targetNode != null) && (targetNode.Tag != null) && (targetNode.Tag is ResponseItem))
					{
                        TraceTopics.ResponseManagement.verbose("Target node is ResponseItem, using it's parent node instead.");
						targetNode = targetNode.Parent;
					}

					if ((targetNode != null) && (targetNode.Tag != null))
					{
						// Only editable nodes and the editable document accept drops. Other
						// documents and the fixed branches, whose tags are strings, do not.
						if ((targetNode.Tag is EditableResponseNode) || (targetNode.Tag is EditableResponseDocument))
						{
							newNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
                            TraceTopics.ResponseManagement.verbose("Found new node: {}", newNode != null ? newNode.ToString() : "null");

							// Rejects the dragged node itself and any of its descendants, since
							// IsAncestorOf starts from the target. It also rejects a move into the
							// current parent. A copy into the same parent is allowed and gets a
							// renamed duplicate from GetUniqueName.
							if ((IsAncestorOf(newNode, targetNode) == false) && ((targetNode != newNode.Parent) || (CanCopy(e) == true)))
							{
                                TraceTopics.ResponseManagement.verbose("target node and new node are not the same, and target node is not the parent of the new node");
								returnValue = targetNode;
							}
							else
							{
                                TraceTopics.ResponseManagement.verbose("Target node is not valid (it's the same, or the parent), not dropping");
							}
						}
						else
						{
                            TraceTopics.ResponseManagement.verbose("Unable to drop on target node");
						}
					}
					else
					{
                        TraceTopics.ResponseManagement.verbose("Unable to drop on target node");
					}
				}
				else
				{
                    TraceTopics.ResponseManagement.verbose("TreeNode data not present");
				}
				
				return returnValue;
			}
		}
		
		private void MoveNode(TreeNode newNode, TreeNode targetNode)
		{
			using(TraceTopics.ResponseManagement.scope("ResponseTreeView.MoveNode"))
			{			
				//
				// Changes the current node in the UserDoc and treeview based on the nodes being moved
				//
                TraceTopics.ResponseManagement.verbose("Moving node and firing UserDocumentChanged event");
				// Model first, then view: the object is detached from the old parent's model and
				// added to the target's, and then the same TreeNode, with its Tag and subtree, is
				// relocated in the tree.
				TreeNode oldParent = newNode.Parent;

				//
				// Removing the old node from the old parent, if it exists. It may not since we are working
				// on an old UserDoc structure, while removing parents (bad state).
				//
				if (oldParent.Tag is EditableResponseNode)
				{
					EditableResponseNode parentNode = oldParent.Tag as EditableResponseNode;
					if (newNode.Tag is EditableResponseItem)
					{
						(parentNode).RemoveResponseItem((newNode.Tag as EditableResponseItem));
					}
					else if (newNode.Tag is EditableResponseNode)
					{
						(parentNode).RemoveResponseNode((newNode.Tag as EditableResponseNode));
					}
				}
				else if (oldParent.Tag is EditableResponseDocument)
				{
					EditableResponseDocument parentDoc = oldParent.Tag as EditableResponseDocument;
					if (newNode.Tag is EditableResponseItem)
					{
						parentDoc.RemoveResponseItem((newNode.Tag as EditableResponseItem));
					}
					else if (newNode.Tag is EditableResponseNode)
					{
						parentDoc.RemoveResponseNode((newNode.Tag as EditableResponseNode));
					}
				}

				//
				// Adding the node to the target
				//
				if (targetNode.Tag is EditableResponseNode)
				{
					EditableResponseNode targetParent = targetNode.Tag as EditableResponseNode;
					if (newNode.Tag is EditableResponseItem)
					{
						targetParent.AddResponseItem(newNode.Tag as EditableResponseItem);
					}
					else if (newNode.Tag is EditableResponseNode)
					{
						targetParent.AddResponseNode(newNode.Tag as EditableResponseNode);
					}
				}
				else if (targetNode.Tag is EditableResponseDocument)
				{
					EditableResponseDocument targetParent = targetNode.Tag as EditableResponseDocument;
					if (newNode.Tag is EditableResponseItem)
					{
						targetParent.AddResponseItem(newNode.Tag as EditableResponseItem);
					}
					else if (newNode.Tag is EditableResponseNode)
					{
						targetParent.AddResponseNode(newNode.Tag as EditableResponseNode);
					}
				}

				//
				// Remove the move node and add it to the tree view
				//
				newNode.Remove();
				// The node must leave its old collection before it is added here, because a
				// TreeNode can belong to only one parent. Its children move with it.
				targetNode.Nodes.Add(newNode);

				// Expanding shows the dropped node. Sort then reorders siblings, and
				// UserDocumentChanged tells listeners that the model changed.
				targetNode.Expand();
				Sort();
		
				OnUserDocumentChanged(EventArgs.Empty);
			}
		}

		private void CopyNode(TreeNode newNode, TreeNode targetNode)
		{
			using (TraceTopics.ResponseManagement.scope("ResponseTreeView.CopyNode"))
			{
				TraceTopics.ResponseManagement.verbose("Copying node and firing UserDocumentChanged event");
				TreeNode oldParent = newNode.Parent;
				TreeNode copyNode = null;
			
				//
				// Changes the current node in the UserDoc and treeview based on the nodes being moved
				//
				if (targetNode.Tag is EditableResponseNode)
				{
					EditableResponseNode targetParent = targetNode.Tag as EditableResponseNode;
					// Only ResponseItem tags are copied. For any other tag the cast yields null
					// and nothing is added, though Sort and UserDocumentChanged still run below.
					EditableResponseItem item = CreateNewResponseItem(targetParent.ResponseItems, newNode.Tag as ResponseItem);
					if (item != null)
					{
						// The copy is a new EditableResponseItem with its own tree node. The
						// original stays in place, and the copy is editable even when the source
						// was read-only.
						copyNode = CreateNode(item.Name, item, item.ResponseItemType);
						targetParent.AddResponseItem(item);
					}
				}
				else if (targetNode.Tag is EditableResponseDocument)
				{
					EditableResponseDocument targetParent = targetNode.Tag as EditableResponseDocument;
					EditableResponseItem item = CreateNewResponseItem(targetParent.ResponseItems, newNode.Tag as ResponseItem);
					if (item != null)
					{
						copyNode = CreateNode(item.Name, item, item.ResponseItemType);
						targetParent.AddResponseItem(item);
					}
				}

				//
				// Remove the move node and add it to the tree view
				//
				if (copyNode != null)
				{
					targetNode.Nodes.Add(copyNode);
					targetNode.Expand();				
				}

				Sort();
				OnUserDocumentChanged(EventArgs.Empty);
			}
		}

		private EditableResponseItem CreateNewResponseItem(ReadOnlyCollection<ResponseItem> items, ResponseItem itemToCopy)
		{
			if (itemToCopy == null)
			{
				return null;
			}

			// Only names of existing items of the same type are collected, so a message and a URL
			// may share a name.
			List<string> names = new List<string>();
			foreach (ResponseItem item in items)
			{
				if (item.ResponseItemType == itemToCopy.ResponseItemType)
				{
					names.Add(item.Name);
				}
			}

			string name = GetUniqueName(names, itemToCopy.Name);
			return new EditableResponseItem(itemToCopy.ResponseItemType, name, itemToCopy.Value);
		}

		/// <summary>
		/// Tries matchName, then matchName plus " (2)", " (3)" and so on, comparing each candidate
		/// case-insensitively against every name. Example: names {"Note", "note (2)"} with
		/// matchName "Note": "Note" and "Note (2)" both clash, so "Note (3)" is returned. A null or
		/// empty list returns matchName unchanged.
		/// </summary>
		private string GetUniqueName(List<string> names, string matchName)
		{
			bool valid = false;
			int count = 2;
			string newName = matchName;

			if ((names == null) || (names.Count == 0))
			{
				valid = true;
			}

			while (valid == false)
			{
				valid = true;
				foreach (string name in names)
				{
					if (String.Compare(newName, name, true) == 0)
					{
						valid = false;
						break;
					}
				}

				if (valid == false)
				{
					newName = matchName + " (" + count + ")";
					count += 1;
				}
			}

			return newName;
		}
		#endregion Drag and Drop

		#region Properties
		/// <summary>
		/// Is the selected node editable
		/// </summary>
		public bool IsSelectedNodeEditable
		{
			// A null selection gives false, because IsNodeEditable checks for null.
			get { return IsNodeEditable(SelectedNode); }
		}

		/// <summary>
		/// Can the user add children to the selected node
		/// </summary>
		public bool CanAddChildrenToSelectedNode
		{
			// True only for an editable node or the editable document, the same containers that
			// VerifyValidDropTarget accepts as drop targets.
			get { return ((SelectedNode != null) && (SelectedNode.Tag != null) && ((SelectedNode.Tag is EditableResponseNode) || (SelectedNode.Tag is EditableResponseDocument))); }
		}
		
		/// <summary>
		/// The current response item
		/// </summary>
		public object SelectedResponseItem
		{
			get
			{	
				object returnValue = null;
				
				if ((SelectedNode != null) && (SelectedNode.Tag != null))
				{
					// Only ResponseItem or ResponseNode tags are returned. Other tags, such as the
					// strings on the fixed branches, give null.
					if ((SelectedNode.Tag is ResponseItem) || (SelectedNode.Tag is ResponseNode))
					{
						returnValue = SelectedNode.Tag;
					}
				}
				
				return returnValue;
			}
		}
		
		/// <summary>
		/// fires when the selected items changes
		/// </summary>
		public event EventHandler SelectedResponseItemChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _selectedResponseItemChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _selectedResponseItemChanged -= value; }
		}
		
		/// <summary>
		/// Fires the selected items changed delegate
		/// </summary>
		/// <param name="e">the event args</param>
		protected void OnSelectedResponseItemChanged(EventArgs e)
		{
			using (TraceTopics.ResponseManagement.scope("ResponseTreeView.OnSelectedResponseItemChanged"))
			{
				try
				{
					// Handler exceptions are logged and suppressed, so a failing subscriber does
					// not break selection handling.
					if (_selectedResponseItemChanged != null)
					{
						_selectedResponseItemChanged(this, e);
					}
				}
				catch (Exception ex)
				{
                    TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseTreeView.OnSelectedResponseItemChanged");
				}
			}
		}
				
		/// <summary>
		/// Fires when the user document changes
		/// </summary>
		public event EventHandler UserDocumentChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _userDocumentChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _userDocumentChanged -= value; }
		}
		
		/// <summary>
		/// Fires the user document changed delegate
		/// </summary>
		/// <param name="e">the event args</param>
		protected void OnUserDocumentChanged(EventArgs e)
		{
			using (TraceTopics.ResponseManagement.scope("ResponseTreeView.OnUserDocumentChanged"))
			{
				try
				{
					// Handler exceptions are logged and suppressed, so MoveNode and CopyNode
					// finish normally even if a listener throws.
					if (_userDocumentChanged != null)
					{
						_userDocumentChanged(this, e);
					}
				}
				catch (Exception ex)
				{
                    TraceTopics.ResponseManagement.exception(ex, "Exception caught in ResponseTreeView.OnUserDocumentChanged");
				}
			}
		}
		#endregion Properties

		#region Node Helpers
		private bool IsNodeEditable(TreeNode node)
		{
			// Editable means the tag is an EditableResponseItem or EditableResponseNode.
			// Documents, including the editable one, cannot be renamed or dragged as tree nodes.
			return ((node != null) && (node.Tag != null) && ((node.Tag is EditableResponseItem) || (node.Tag is EditableResponseNode)));
		}
		
		private bool CanMoveNode(TreeNode node)
		{
			return IsNodeEditable(node);
		}
		
		private bool CanAcceptNodes(TreeNode node)
		{
			return ((node != null) && (node.Tag != null) && (node.Tag is EditableResponseNode));
		}

		private bool IsAncestorOf(TreeNode ancestor, TreeNode node)
		{
			// Walks up from node through its parents, so node itself counts: IsAncestorOf(x, x) is
			// true.
			for (TreeNode current = node; current != null; current = current.Parent)
			{
				if (current == ancestor)
				{
					return true;
				}
			}
			return false;
		}
        
        /// <summary>
        /// Adds or updates the given user document, if added it's inserted above the interactions node
        /// </summary>
        /// <param name="userDoc">The user doc to add or update</param>
        public void AddOrUpdateUserDocument(ResponseDocument userDoc)
		{
            // User and server documents share one path, and UpdateResponseDocument tells them
            // apart by type.
            UpdateResponseDocument(userDoc);
		}

        /// <summary>
        /// Removes the user document from the tree view
        /// </summary>
        /// <param name="userDoc">The user doc</param>
		public void RemoveUserDocument(ResponseDocument userDoc)
        {
            DeleteResponseDocument(userDoc);
        }
        
        /// <summary>
        /// Adds or updates the given server document, if it's added the document is inserted above the interactions node
        /// </summary>
        /// <param name="serverDoc">The server doc</param>
		public void AddOrUpdateServerDocument(ResponseDocument serverDoc)
		{
            UpdateResponseDocument(serverDoc);
		}
		
        /// <summary>
        /// Removes the server document from the tree view
        /// </summary>
        /// <param name="serverDoc">The server doc</param>
		public void RemoveServerDocument(ResponseDocument serverDoc)
        {
            DeleteResponseDocument(serverDoc);
        }

		/// <summary>
		/// Adds or updates an interaction URL
		/// </summary>
		/// <param name="item">the item to add or update</param>
        public void AddOrUpdateInteractionUrl(ResponseItem item)
		{
            AddOrUpdateInteractionItem(_interactionUrlsTreeNode, item);
		}
		
		/// <summary>
		/// Removes an interaction URL
		/// </summary>
		/// <param name="item">the item to remove</param>
        public void RemoveInteractionUrl(ResponseItem item)
        {
            RemoveInteractionItem(_interactionUrlsTreeNode, item);
        }
        
        /// <summary>
        /// Clears the interaction URL's
        /// </summary>
        public void ClearInteractionUrls()
        {
            // Uses the branch field directly, so InitializeNodes must have run first; the same
            // holds for the other two Clear methods.
            _interactionUrlsTreeNode.Nodes.Clear(); 
        }

		/// <summary>
		/// Adds or updates an interaction message
		/// </summary>
		/// <param name="item">the item to add or update</param>
        public void AddOrUpdateInteractionMessage(ResponseItem item)
		{
            AddOrUpdateInteractionItem(_interactionMessagesTreeNode, item);
		}
		
		/// <summary>
		/// Removes an interaction message
		/// </summary>
		/// <param name="item">the item to remove</param>
        public void RemoveInteractionMessage(ResponseItem item)
        {
            RemoveInteractionItem(_interactionMessagesTreeNode, item);
        }
        
        /// <summary>
        /// Clears the interaction messages
        /// </summary>
        public void ClearInteractionMessages()
        {
            _interactionMessagesTreeNode.Nodes.Clear();
        }

		/// <summary>
		/// Adds or updates an interaction file
		/// </summary>
		/// <param name="item">the item</param>
		public void AddOrUpdateInteractionFile(ResponseItem item)
		{
            AddOrUpdateInteractionItem(_interactionFilesTreeNode, item);
		}
		
		/// <summary>
		/// Removes an interaction file
		/// </summary>
		/// <param name="item">the item</param>
		public void RemoveInteractionFile(ResponseItem item)
        {
            RemoveInteractionItem(_interactionFilesTreeNode, item);
        }

	    /// <summary>
	    /// Clears the interaction files
	    /// </summary>
	    public void ClearInteractionFiles()
	    {
	        _interactionFilesTreeNode.Nodes.Clear();
	    }

	    private void AddOrUpdateInteractionItem(TreeNode parent, ResponseItem item)
		{
			// A null parent, as before InitializeNodes, or a null item is ignored.
			if ((parent != null) && (item != null))
			{
				// Only this branch is searched. A node already present is refreshed in place
				// rather than duplicated.
				TreeNode node = FindTreeNode(item, parent.Nodes);
				if (node != null)
				{
					UpdateTreeNode(node);
				}
				else
				{
					AddTreeNode(parent, item);
				}
			}
		}
		
		private void RemoveInteractionItem(TreeNode parent, ResponseItem item)
        {
			if ((parent != null) && (item != null))
			{
				TreeNode node = FindTreeNode(item, parent.Nodes);
				if (node != null)
				{
					parent.Nodes.Remove(node);
				}
			}
		}

        /// <summary>
        /// Updates the response item.
        /// </summary>
        /// <param name="item">The item to update.</param>
        public void UpdateResponseItem(ResponseItem item)
        {
            if (item == null)
            {
                return;
            }

            // Refreshes only the first matching node found depth-first from the root.
            TreeNode node = FindTreeNode(item);
            if (node != null)
            {
                UpdateTreeNode(node);
            }
        }

	    private delegate void UpdateResponseDocumentDel(ResponseDocument doc);

        private void UpdateResponseDocument(ResponseDocument doc)
        {
            using(TraceTopics.ResponseManagement.scope("ResponseTreeView.UpdateResponseDocument"))
            {
                if (doc == null)
                {
                    TraceTopics.ResponseManagement.note("Null document passed, no action taken");
                    return;
                }
                
                // Calls from other threads are queued to the UI thread with BeginInvoke and return
                // at once, before the tree changes.
                if (InvokeRequired == true)
                {
                    TraceTopics.ResponseManagement.verbose("InvokeRequired, invoking");
                    var updateResponseDocumentDel = new UpdateResponseDocumentDel(UpdateResponseDocument);
                    BeginInvoke(updateResponseDocumentDel, new object[] { doc });
                }
                else
                {
                    // A document whose name matches an existing root node, ignoring case, has that
                    // node removed and rebuilt at the same index, so an update keeps its position.
                    // A new editable document goes first; other new documents are placed by the
                    // cases below.
                    int index = -1;
                    TreeNode node = FindResponseDocumentTreeNode(doc);
                    if (node != null)
                    {
                        TraceTopics.ResponseManagement.verbose("Document exists, removing. Saving index: {}", node.Index);
                        index = node.Index;
                        Nodes.Remove(node);
                    }
                    else if (doc is EditableResponseDocument)
                    {
                        TraceTopics.ResponseManagement.verbose("Document not found, but document is EditableResponseDocument, inserting at top of root nodes");
                        index = 0;
                    }
                    else if (Nodes.Contains(_interactionsTreeNode))
                    {
                        TraceTopics.ResponseManagement.verbose("ResponseDocument not found, inserting above \"Interactions\" node");
                        index = _interactionsTreeNode.Index - 1;
                    }
                    else
                    {
                        TraceTopics.ResponseManagement.verbose("\"Interactions\" node not found, inserting at the end of current node list");
                        index = Nodes.Count - 1;
                    }

                    // The whole subtree is rebuilt from the document, so every node re-reads its
                    // saved expansion state and pinned icon.
                    TreeNode newNode = LoadResponseDocument(doc);
                    TraceTopics.ResponseManagement.note("Inserting ResponseDocument at index: {}", index);
                    Nodes.Insert(index, newNode);
                }
            }
        }

        private delegate void DeleteResponseDocumentDel(ResponseDocument doc);

        private void DeleteResponseDocument(ResponseDocument doc)
        {
            using(TraceTopics.ResponseManagement.scope("ResponseTreeView.DeleteResponseDocument"))
            {
                if (doc == null)
                {
                    TraceTopics.ResponseManagement.note("Null document passed, no action taken");
                    return;
                }
                
                if (InvokeRequired == true)
                {
                    TraceTopics.ResponseManagement.verbose("InvokeRequired, invoking");
                    var deleteResponseDocumentDel = new DeleteResponseDocumentDel(DeleteResponseDocument);
                    // Same thread marshalling as UpdateResponseDocument: the delete happens later
                    // on the UI thread.
                    BeginInvoke(deleteResponseDocumentDel, new object[] { doc });
                }
                else
                {
                    TreeNode node = FindResponseDocumentTreeNode(doc);
                    if (node != null)
                    {
                        TraceTopics.ResponseManagement.verbose("Removing tree node for document: {}", doc.Name);
                        Nodes.Remove(node);
                        // After the node is removed, the document's hash is stored as collapsed.
                        ResponseManagementSettings.SetCollapsed(doc.ComputeNodeHash());
                    }
                    else
                    {
                        TraceTopics.ResponseManagement.verbose("No tree node found for the document, nothing to remove: {}", doc.Name);
                    }
                }
            }
        }
        
        private TreeNode LoadResponseDocument(ResponseDocument doc)
        {
            TreeNode newDoc = null;
            // The editable document always shows the fixed MY_RESPONSES label instead of its name.
            if (doc is EditableResponseDocument)
            {
                newDoc = CreateNode(Strings.MY_RESPONSES, doc);
            }
            else
            {
                newDoc = CreateNode(doc.Name, doc);
            }

            // Child nodes are added before items, each through the recursive AddTreeNode
            // overloads.
            foreach (ResponseNode responseNode in doc.ResponseNodes)
            {
                AddTreeNode(newDoc, responseNode);
            }

            foreach (ResponseItem responseItem in doc.ResponseItems)
            {
                AddTreeNode(newDoc, responseItem);
            }

            return newDoc;
        }

        /// <summary>
        /// Updates the tree node
        /// </summary>
        /// <param name="node">The node to update</param>
        public void UpdateTreeNode(TreeNode node)
        {
            if (node != null)
            {
                if (node.Tag is ResponseItem)
                {
                    var responseItem = (ResponseItem) node.Tag;
                    
                    node.Text = responseItem.Name;
                    // The tooltip is Value, cut to its first 100 characters plus "..." when
                    // longer. A 250-character value, for example, shows 100 characters and the
                    // ellipsis.
                    node.ToolTipText = responseItem.Value.Length > 100 ? responseItem.Value.Substring(0, 100) + "..." : responseItem.Value;
					// A pinned item uses its image key with "Pinned" appended, so "Link" becomes
					// "LinkPinned". The EndsWith checks stop a second suffix on repeated updates,
					// and unpinning strips the suffix only when both keys carry it.
					if (ResponseManagementSettings.IsPinned(responseItem))
					{
						if (node.ImageKey.EndsWith("Pinned") == false)
						{
							node.ImageKey = node.ImageKey + "Pinned";
						}
						if (node.SelectedImageKey.EndsWith("Pinned") == false)
						{
							node.SelectedImageKey = node.SelectedImageKey + "Pinned";
						}
					}
					else if (node.ImageKey.EndsWith("Pinned") == true && node.SelectedImageKey.EndsWith("Pinned") == true)
					{
						node.ImageKey = node.ImageKey.Replace("Pinned", string.Empty);
						node.SelectedImageKey = node.SelectedImageKey.Replace("Pinned", string.Empty);
					}
                }
                else if (node.Tag is ResponseDocument)
                {
                    if (node.Tag is EditableResponseDocument)
                    {
                        node.Text = Strings.MY_RESPONSES;
                    }
                    else
                    {
                        // Non-editable documents show their own name. Both kinds take their
                        // tooltip from Description.
                        node.Text = ((ResponseDocument)node.Tag).Name;
                    }

                    node.ToolTipText = ((ResponseDocument)node.Tag).Description;
                }
                else if (node.Tag is ResponseNode)
                {
                    node.Text = ((ResponseNode)node.Tag).Name;
                }
            }
        }

		/// <summary>
		/// Add a response node tree node
		/// </summary>
		/// <param name="parent">the parent tree node</param>
		/// <param name="responseNode">the response node</param>
		/// <returns>the new tree node</returns>
        public TreeNode AddTreeNode(TreeNode parent, ResponseNode responseNode)
        {
            // Builds the subtree before attaching it to parent: child nodes recursively first,
            // then items.
            TreeNode newNode = CreateNode(responseNode.Name, responseNode);

            foreach (ResponseNode childNode in responseNode.ResponseNodes)
            {
                AddTreeNode(newNode, childNode);
            }

            foreach (ResponseItem item in responseNode.ResponseItems)
            {
                AddTreeNode(newNode, item);
            }

            parent.Nodes.Add(newNode);
            return newNode;
        }

        /// <summary>
        /// Add a response item tree node
        /// </summary>
        /// <param name="parent">the parent tree node</param>
        /// <param name="responseItem">the response item</param>
        /// <returns>the new tree node</returns>
        public TreeNode AddTreeNode(TreeNode parent, ResponseItem responseItem)
        {
            TreeNode newNode = CreateNode(responseItem.Name, responseItem, responseItem.ResponseItemType);
            parent.Nodes.Add(newNode);
            return newNode;
        }

		private TreeNode CreateNode(string Name, object Tag)
		{
            // Nodes that are not items use the Root type, which gives them the closed-folder icon.
            return CreateNode(Name, Tag, ResponseItemType.Root);
		}

		private TreeNode CreateNode(string Name, object Tag, ResponseItemType type)
		{
			TreeNode node = new TreeNode(Name);
			node.Tag = Tag;
			
			// Item types without a case here leave the image keys unset.
			switch (type)
			{
				case ResponseItemType.File:
					node.ImageKey = "Document";
					node.SelectedImageKey = "Document";
					break;
				case ResponseItemType.Message:
					node.ImageKey = "Text";
					node.SelectedImageKey = "Text";
					break;
				case ResponseItemType.Url:
					node.ImageKey = "Link";
					node.SelectedImageKey = "Link";
					break;
                case ResponseItemType.Root:
					node.ImageKey = "Folder Closed";
					node.SelectedImageKey = "Folder Closed";
					break;
			}
			
            // Restores the saved expansion state using the same key the expand and collapse
            // overrides write. At this point the node is not yet in any tree.
            if (Tag is ResponseItem)
            {
                if (ResponseManagementSettings.IsExpanded(((ResponseItem) Tag).ComputeItemHash()))
                {
                    node.Expand();
                }
                else
                {
                    node.Collapse(true);
                }
            }
		    else if (Tag is ResponseNode)
		    {
                if (ResponseManagementSettings.IsExpanded(((ResponseNode)Tag).ComputeNodeHash()))
                {
                    node.Expand();
                }
                else
                {
                    node.Collapse(true);
                }
		    }
		    else if (Tag is string)
            {
                if (ResponseManagementSettings.IsExpanded((string)Tag))
                {
                    node.Expand();
                }
                else
                {
                    node.Collapse(true);
                }
            }

            // UpdateTreeNode runs last, so the text, the tooltip and the pinned suffix are applied
            // on top of the icon chosen above.
            UpdateTreeNode(node);
			return node;
		}

		private TreeNode FindResponseDocumentTreeNode(ResponseDocument doc)
		{
			TreeNode returnValue = null;

			if (doc != null)
			{
				// Only root-level nodes are checked, and they match by document name ignoring
				// case, not by object identity.
				foreach (TreeNode node in Nodes)
				{
					if (node.Tag is ResponseDocument)
					{
						if (String.Compare(doc.Name, ((ResponseDocument) node.Tag).Name, true) == 0)
						{
							returnValue = node;
							break;
						}
					}
				}
			}

			return returnValue;
		}

		private TreeNode FindTreeNode(object item)
		{
			return FindTreeNode(item, Nodes);
		}

		private TreeNode FindTreeNode(object item, TreeNodeCollection nodes)
		{
            foreach (TreeNode node in nodes)
            {
                // A node matches by reference or by its tag's Equals, checked before its children
                // are searched, so the first match in depth-first order wins.
                if ((node.Tag == item) || ((node.Tag != null) && (node.Tag.Equals(item) == true)))
                {
                	return node;
                }

                if (node.Nodes.Count > 0)
                {
                	TreeNode returnValue = FindTreeNode(item, node.Nodes);
                	if (returnValue != null)
                	{
                		return returnValue;
                	}
                }
            }

            return null;
        }
		#endregion Node Helpers
	}
}
