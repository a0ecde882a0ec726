/*
 * Adds filter-tree nodes and their editor panels to the filter configuration dialog: topic names,
 * topic levels, call levels, 'this' pointers, lines of context, and an AND operator. Each node's
 * BuildFilterCriteria reads its edit form and produces an ILogFilter, wrapping it with
 * invert_filter when the invert box is checked. LoadFilterCriteria goes the other way, pushing an
 * existing filter back into the form and the node's icons. The edit forms keep the tree node's
 * label current by calling SetNodeText whenever their contents change. Some of those calls are
 * deferred with BeginInvoke so they run after the ListView has finished its own update.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Collections;
using System.Resources;


namespace PELMEDEX.LogViewer {
	public partial class FilterConfigDlg : System.Windows.Forms.Form {
		private partial class TreeNodeTopicName : IDisplayTreeNode {
			public partial class EditForm : IDisplayEditBase {
				/// <summary>
				/// Menu items are addressed by position, so they must stay in the order Insert,
				/// Edit, Delete. Insert is always available. Edit and Delete are greyed out unless
				/// exactly one topic is selected, so with no selection or several they are
				/// disabled.
				/// </summary>
				private void selectedTopics_ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
					ContextMenuStrip menu = sender as ContextMenuStrip;

					// [0] = Insert
					menu.Items[0].Enabled = true;

					// [1] = Edit
					menu.Items[1].Enabled = listSelectedTopics.SelectedItems.Count == 1;

					// [2] = Delete
					menu.Items[2].Enabled = listSelectedTopics.SelectedItems.Count == 1;
				}

				/// <summary>
				/// Keyboard shortcuts mirror the context menu. Delete goes straight to
				/// buttonDelTopic_Click with buttonDel as the sender and does not first check the
				/// selection count the way selectedTopics_Delete does.
				/// </summary>
				private void listSelectedTopics_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
					if (e.KeyCode == Keys.Insert) {
						selectedTopics_Insert(sender, e);
					} else if (e.KeyCode == Keys.Delete) {
						buttonDelTopic_Click(buttonDel, new EventArgs());
					} else if (e.KeyCode == Keys.Space) {
						selectedTopics_Edit(sender, e);
					}
				}

				/// <summary>
				/// The selection is cleared first so the new blank row is the only one being worked
				/// on. Whatever the user types in the in-place editor becomes the topic text.
				/// </summary>
				private void selectedTopics_Insert(object sender, System.EventArgs e) {
					// Create an empty item in the list and go into edit mode on it...
					listSelectedTopics.SelectedItems.Clear();
					ListViewItem newItem = listSelectedTopics.Items.Add("");
					newItem.BeginEdit();
				}

				private void selectedTopics_Edit(object sender, System.EventArgs e) {
					if (listSelectedTopics.SelectedItems.Count == 1) {
						listSelectedTopics.SelectedItems[0].BeginEdit();
					}
				}

				private void selectedTopics_Delete(object sender, System.EventArgs e) {
					if (listSelectedTopics.SelectedItems.Count == 1) {
						buttonDelTopic_Click(buttonDel, new EventArgs());
					}
				}

				/// <summary>
				/// Builds the label from the row count and quotes each topic. Example: rows a and b
				/// give Topics: "a", "b", with the separator left after the last name. No rows
				/// gives just Topic.
				/// </summary>
				internal void SetNodeText() {
					StringBuilder topicListStr = new StringBuilder();

					topicListStr.Append("Topic");

					switch (listSelectedTopics.Items.Count) {
						case 0: break;
						case 1: topicListStr.Append(": "); break;
						default: topicListStr.Append("s: "); break;
					}

					foreach (ListViewItem item in listSelectedTopics.Items) {
						topicListStr.Append("\"");
						topicListStr.Append(item.Text);
						topicListStr.Append("\", ");
					}

					m_treeNode.Text = topicListStr.ToString();
				}
			}
		}

		/// <summary>
		/// Node for per-topic level filtering. Its trace topic names seed one row each in the edit
		/// form's list.
		/// </summary>
		private class TreeNodeTopicLevel : IDisplayTreeNode {
			/// <summary>
			/// Read by the EditForm constructor through m_treeNode, so it must be assigned before
			/// that form is created.
			/// </summary>
			internal string[] m_TraceTopics;

			public TreeNodeTopicLevel(string[] TraceTopics) {
				m_TraceTopics = TraceTopics;

				Text = "Topic Level";

				// Created after m_TraceTopics is set, because the EditForm constructor enumerates
				// that array to fill its rows.
				m_editForm = new TreeNodeTopicLevel.EditForm(this);
			}

			/// <summary>
			/// Row layout is Level in the item text (subitem 0), Topic in subitem 1, and Active in
			/// subitem 2. Only Active rows are sent, and each level is clamped to 0..100 before the
			/// byte cast. Example: "150" becomes 100 and "-5" becomes 0. A row whose level text is
			/// not an integer, such as "abc" or a value beyond Int32, throws inside the try and is
			/// skipped.
			/// </summary>
			public override ILogFilter BuildFilterCriteria() {
				ILogFilter filter = null;
				TreeNodeTopicLevel.EditForm editForm = m_editForm as TreeNodeTopicLevel.EditForm;
				if (editForm != null) {
					LogFilterOnTopicLevel filterRef = new LogFilterOnTopicLevel();
					filterRef.set_enabled(editForm.m_EnableThisFilter.Checked);

					TopicAndLevelVector_t topicLevels = new TopicAndLevelVector_t();
					foreach (ListViewItem item in editForm.listSelectedTopics.Items) {
						try {
							int level = Convert.ToInt32(item.Text);
							if (item.SubItems[2].Text == "Yes") {
								topicLevels.Add(new TopicAndLevel(
									item.SubItems[1].Text,
									(byte)Math.Min(Math.Max(0,level), 100)));
							}
						} catch (Exception) {}
					}

					filterRef.set_topic_levels(topicLevels);

					filter = filterRef;
					// Inversion wraps the finished filter, so an inverted node matches what the
					// plain topic-level filter rejects.
					if ((filter != null) && editForm.m_InvertThisFilter.Checked) {
						filter = FilterConfigDlg.invert_filter(filter);
					}
				} 

				return filter;
			}

			/// <summary>
			/// Returns quietly when given null or a filter of another type. The icon follows
			/// m_InvertThisFilter as it currently stands, because this method does not read an
			/// invert state from the filter.
			/// </summary>
			public override void LoadFilterCriteria(ILogFilter filterCriteria) {
				if (filterCriteria == null) {
					return;
				}

				LogFilterOnTopicLevel filterRef = filterCriteria as LogFilterOnTopicLevel;
				if (filterRef == null) {
					return;
				}

				EditForm editForm = m_editForm as TreeNodeTopicLevel.EditForm;
				if (editForm == null) {
					return;
				}

				editForm.m_EnableThisFilter.Checked = filterRef.is_enabled();
				if (!editForm.m_EnableThisFilter.Checked) {
					this.NodeFont = FilterConfigDlg.GetStrikeoutFont();
				}

				StateImageIndex = editForm.m_EnableThisFilter.Checked ? FilterConfigDlg.STATE_IMAGE_CHECKED : FilterConfigDlg.STATE_IMAGE_UNCHECKED;

				ImageIndex = editForm.m_InvertThisFilter.Checked ? FilterConfigDlg.IMAGE_EXCLUDE_FILTER : FilterConfigDlg.IMAGE_INCLUDE_FILTER;
				SelectedImageIndex = ImageIndex;

				// Clear all the active fields...
				foreach (ListViewItem item in editForm.listSelectedTopics.Items) {
					// SubItems[0] is the item's own Text, so this resets the Level column.
					item.SubItems[0].Text = "0";	// Level
					item.SubItems[2].Text = "No";	// Active
				}

				// Check all the topic/topic-level pairs...
				TopicAndLevelVector_t topicLevels = new TopicAndLevelVector_t();
				filterRef.get_topic_levels(topicLevels);
				// Matching on topic name is exact and case-sensitive. The first matching row takes
				// the level and is marked active.
				foreach(TopicAndLevel tal in topicLevels) {
					bool found = false;

					foreach (ListViewItem item in editForm.listSelectedTopics.Items) {
						if (item.SubItems[1].Text == tal.topicName) {
							byte topicLevel = (byte) Math.Min(Math.Max(tal.topicLevel, 0), 100);
							item.Text = topicLevel.ToString();
							item.SubItems[2].Text = "Yes";
							found = true;
							break;
						}
					}
					// A topic that is in the filter but not among the known trace topics is
					// appended as a new active row, so its level is kept rather than dropped.
					if (!found) {
						byte topicLevel = (byte) Math.Min(Math.Max(tal.topicLevel, 0), 100);
						ListViewItem newItem = editForm.listSelectedTopics.Items.Add(topicLevel.ToString());
						newItem.SubItems.Add(tal.topicName);
						newItem.SubItems.Add("Yes").Name = "Active";	// Active field is at subitems[2]
					}
				}

				// Make sure the node text is correct.
				editForm.SetNodeText();
			}

			/// <summary>
			/// Always accepts, since levels are range-checked during label edit and clamped again
			/// when the filter is built.
			/// </summary>
			public override bool validate(ref string strCustomMessage) {
				return true;
			}

			/// <summary>
			/// Orders rows case-insensitively by the Topic column (SubItems[1]), not by the level
			/// held in the item text. Both arguments are assumed to be ListViewItems.
			/// </summary>
			private class MySorter : System.Collections.IComparer {
			    int System.Collections.IComparer.Compare(Object x, Object y) {
					String aName = (x as ListViewItem).SubItems[1].Text;
					String bName = (y as ListViewItem).SubItems[1].Text;

				    return String.Compare(aName, bName, true);
			    }
			}

			public class EditForm : IDisplayEditBase {
				internal System.Windows.Forms.ListView listSelectedTopics;
				internal System.Windows.Forms.Label labelSelectedTopics;
				internal System.Windows.Forms.Button buttonChangeAll;

				private System.Windows.Forms.ImageList checkingImageList;
				/// <summary>
				/// These start as placeholders and are replaced with the indices returned when the
				/// constructor adds images to checkingImageList.
				/// </summary>
				private int STATE_IMAGE_CHECKED = 1;
				private int STATE_IMAGE_UNCHECKED = -1;

				public EditForm(IDisplayTreeNode treeNode)
					: base(treeNode) {
					// Layout is suspended while child controls are created and positioned, then
					// resumed once they are all added.
					this.SuspendLayout();

					m_EditFormLabel.Text = "Topic Level Settings";

					labelSelectedTopics = new Label();
					labelSelectedTopics.Name = "labelSelectedTopics";
					labelSelectedTopics.Left = m_EnableThisFilter.Left;
					labelSelectedTopics.Top = m_InvertThisFilter.Bottom + 6;
					labelSelectedTopics.Width = 170;
					labelSelectedTopics.Height = 17;
					labelSelectedTopics.Visible = true;
					labelSelectedTopics.Text = "&Topic Levels:";
					labelSelectedTopics.Anchor = AnchorStyles.Left | AnchorStyles.Top;
					labelSelectedTopics.TabIndex = 10;

					buttonChangeAll = new Button();
					buttonChangeAll.Name = "buttonChangeAll";
					buttonChangeAll.Width = 140;
					buttonChangeAll.Top = labelSelectedTopics.Top - 6;
					buttonChangeAll.Left = labelSelectedTopics.Right + 15;
					buttonChangeAll.Height = 25;
					buttonChangeAll.Visible = true;
					buttonChangeAll.Text = "Change &All Topics to:";
					buttonChangeAll.Anchor = AnchorStyles.Left | AnchorStyles.Top;
					buttonChangeAll.TabStop = true;
					buttonChangeAll.TabIndex = 11;
					buttonChangeAll.Click += new System.EventHandler(buttonChangeAll_Click);

					listSelectedTopics = new ListView();
					listSelectedTopics.Name = "listSelectedTopics";
					listSelectedTopics.View = System.Windows.Forms.View.Details;
					listSelectedTopics.Left = labelSelectedTopics.Left;
					listSelectedTopics.Top = labelSelectedTopics.Bottom + 3;
					// Fills the remaining client area with a 6-pixel margin; the four-way anchor
					// then keeps it sized with the form.
					listSelectedTopics.Height = this.ClientSize.Height - 6 - listSelectedTopics.Top;
					listSelectedTopics.Width = this.ClientSize.Width - listSelectedTopics.Left - 6;
					listSelectedTopics.Visible = true;
					// Ascending sort uses MySorter, so rows stay alphabetical by topic even when
					// new ones are added in LoadFilterCriteria.
					listSelectedTopics.Sorting = SortOrder.Ascending;
					listSelectedTopics.ListViewItemSorter = new TreeNodeTopicLevel.MySorter();
					listSelectedTopics.TabStop = true;
					listSelectedTopics.TabIndex = 12;
					listSelectedTopics.MultiSelect = true;
					listSelectedTopics.HideSelection = false;
					listSelectedTopics.FullRowSelect = true;
					listSelectedTopics.HeaderStyle = ColumnHeaderStyle.Nonclickable;
					listSelectedTopics.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
					// Level must be column 0 because label editing only edits the item text.
					// DisplayIndex then shows Active first, Level second and Topic third.
					listSelectedTopics.Columns.Add("Level", 70);
					listSelectedTopics.Columns.Add("Topic", 350);
					listSelectedTopics.Columns.Add("Active", 43);
					listSelectedTopics.Columns[0].DisplayIndex = 1;
					listSelectedTopics.Columns[2].DisplayIndex = 0;
					listSelectedTopics.LabelEdit = true;
					// Owner drawing lets the Active column show a check image instead of the words
					// Yes and No.
					listSelectedTopics.OwnerDraw = true;
					listSelectedTopics.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.list_DrawSubItem);
					listSelectedTopics.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.list_DrawListViewColumnHeader);
					listSelectedTopics.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.list_DrawItem);
					listSelectedTopics.MouseClick += new System.Windows.Forms.MouseEventHandler(this.list_MouseClick);

					this.Controls.Add(labelSelectedTopics);
					this.Controls.Add(listSelectedTopics);
					this.Controls.Add(buttonChangeAll);

					this.ResumeLayout(false);
					this.PerformLayout();

					ResourceManager rm = new ResourceManager(typeof(FilterConfigDlg));
					checkingImageList = new ImageList();
					// The checked image is added first, so it sits at index 0 and the unchecked
					// one at index 1. list_DrawSubItem relies on that order. Cyan pixels are
					// treated as transparent.
					STATE_IMAGE_CHECKED = checkingImageList.Images.Add(
						(Image)rm.GetObject("filter_checked.Image"),
						Color.Cyan);
					STATE_IMAGE_UNCHECKED = checkingImageList.Images.Add(
						(Image)rm.GetObject("filter_unchecked.Image"),
						Color.Cyan);

					// The node label is set once the form has a handle, after construction is
					// finished.
					HandleCreated += new EventHandler(EditForm_HandleCreated);

					// Each known topic starts at level 0 and inactive. The Active subitem is named
					// so list_MouseClick can recognise it through a hit test.
					foreach (string topic in (m_treeNode as TreeNodeTopicLevel).m_TraceTopics) {
						ListViewItem newItem = listSelectedTopics.Items.Add("0");
						newItem.SubItems.Add(topic);
						newItem.SubItems.Add("No").Name = "Active";	// Active field is at subitems[2]
					}

					listSelectedTopics.AfterLabelEdit += new LabelEditEventHandler(this.list_AfterLabelEdit);
				}

				public override void setFocusToDefaultControl() {
					listSelectedTopics.Focus();
				}

				private void EditForm_HandleCreated(object sender, EventArgs e) {
					SetNodeText();
				}

				private void list_DrawListViewColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e) {
					e.DrawDefault = true;
				}

				/// <summary>
				/// Only the background is painted here, and only for rows in a non-default state
				/// such as selected. Cell contents are drawn in list_DrawSubItem.
				/// </summary>
				private void list_DrawItem(object sender, DrawListViewItemEventArgs e) {
					if (e.State != 0) {
						e.DrawBackground();
					}
				}

				/// <summary>
				/// A left click on an Active cell flips Yes and No; clicks on any other cell do
				/// nothing here. The label refresh is queued to run after the click handler
				/// returns.
				/// </summary>
				private void list_MouseClick(object sender, MouseEventArgs e) {
					if (e.Button == MouseButtons.Left) {
						ListViewHitTestInfo hitTestInfo = listSelectedTopics.HitTest(e.Location);

						if((hitTestInfo.Item != null) &&
						   (hitTestInfo.SubItem != null) && 
						   (hitTestInfo.SubItem.Name == "Active")) {
							hitTestInfo.SubItem.Text = (hitTestInfo.SubItem.Text == "No") ? "Yes" : "No";
							this.BeginInvoke(new MethodInvoker(this.SetNodeText));
						}
					}
				}

				private void list_DrawSubItem(object sender, DrawListViewSubItemEventArgs e) {
					// Columns other than Active, or an Active column squeezed below 20 pixels,
					// fall back to default text drawing.
					if ((e.ColumnIndex != 2) || (e.Bounds.Width < 20)) {
						e.DrawDefault = true;
						return;
					}

					e.DrawBackground();

					int active = (e.SubItem.Text == "Yes") ? 0 : 1;
					// Centres the image horizontally. Example with the default 16-pixel ImageList
					// width: bounds 0..43 give 21 - 8 = 13.
					int leftOffset = (e.Bounds.Left + e.Bounds.Right)/2 - checkingImageList.ImageSize.Width/2;
					e.Graphics.DrawImage(checkingImageList.Images[active], new Point(leftOffset, e.Bounds.Top + 2));
				}

				/// <summary>
				/// A null Label means the edit ended with no new text. Only integers from 0 to 100
				/// are accepted; "150", "-1" or "abc" cancel the edit, and the row keeps its old
				/// level.
				/// </summary>
				private void list_AfterLabelEdit(object sender, LabelEditEventArgs e) {
					try {
						if (e.Label == null) {
							return;
						}

						int level = 0;
						try {
							level = Convert.ToInt32(e.Label);
							if ((level < 0) || (level > 100)) {
								e.CancelEdit = true;
							}
						} catch (Exception) {
							e.CancelEdit = true;
						}

						if (!e.CancelEdit) {
							// Deferred because the item's Text still holds the old value while
							// AfterLabelEdit runs. SetNodeText has to wait until the new level is
							// committed.
							BeginInvoke(new MethodInvoker(SetNodeText));
						}
					} catch (Exception) {
					}
				}

				/// <summary>
				/// Builds a new pop-up menu on each click. Every entry carries its numeric level in
				/// Tag for changeAllTo_Click to apply.
				/// </summary>
				private void buttonChangeAll_Click(object sender, System.EventArgs e) {
					try {
						ToolStripItem ti = null;
						ContextMenuStrip menu = new ContextMenuStrip();

						ti = menu.Items.Add("&7) All", null, new System.EventHandler(this.changeAllTo_Click));
						ti.Tag = 100;	// All topics are >=100
						ti = menu.Items.Add("&6) Verbose Notes", null, new System.EventHandler(this.changeAllTo_Click));
						ti.Tag = 99;	// Verbose notes are >=99
						ti = menu.Items.Add("&5) Notes", null, new System.EventHandler(this.changeAllTo_Click));
						ti.Tag = 80;	// Notes are >=80
						ti = menu.Items.Add("&4) Status", null, new System.EventHandler(this.changeAllTo_Click));
						ti.Tag = 60;	// Status messages are >=60
						ti = menu.Items.Add("&3) Warning", null, new System.EventHandler(this.changeAllTo_Click));
						ti.Tag = 40;	// Warnings are >=40
						ti = menu.Items.Add("&2) Error", null, new System.EventHandler(this.changeAllTo_Click));
						ti.Tag = 20;	// Errors are >=20
						ti = menu.Items.Add("&1) Critical Error", null, new System.EventHandler(this.changeAllTo_Click));
						ti.Tag = 10;	// Critical errors are >=10
						ti = menu.Items.Add("&0) None", null, new System.EventHandler(this.changeAllTo_Click));
						ti.Tag = 0;		// Ok, no one should ever actually use zero, but hey...

						System.Drawing.Rectangle bounds = new Rectangle(
							buttonChangeAll.Left,
							buttonChangeAll.Top,
							buttonChangeAll.Width,
							buttonChangeAll.Height);

						// The button's Left and Top are in its parent's client coordinates, so the
						// menu opens just below the button's bottom-left corner.
						menu.Show(this.buttonChangeAll.Parent, new Point(bounds.Left, bounds.Bottom));
					} catch(Exception) {
					}
				}

				/// <summary>
				/// The Tag's level becomes every row's level text, whether or not the row is
				/// active. Active flags are left unchanged.
				/// </summary>
				private void changeAllTo_Click(object sender, System.EventArgs e) {
					try {
						ToolStripItem item = sender as ToolStripItem;
						byte level = Convert.ToByte(item.Tag);
						foreach (ListViewItem i in listSelectedTopics.Items) {
							i.Text = level.ToString();
						}
					} catch (Exception) {
					}
				}

				// 7) All
				// 6) Verbose Notes
				// 5) Notes
				// 4) Status
				// 3) Warning
				// 2) Error
				// 1) Critical Error
				// 0) None

				internal void SetNodeText() {
					// The first pass counts active rows whose level parses as an integer, to
					// choose between no suffix, ": " and "s: ". Example: A at 80 active, B at 20
					// inactive and C at "x" active give Topic Level: A[80], because C throws and
					// is skipped.
					StringBuilder topicLevelStr = new StringBuilder();
					topicLevelStr.Append("Topic Level");

					int numEntriesActiveAndWithValues = 0;
					foreach (ListViewItem item in listSelectedTopics.Items) {
						try {
							if (item.SubItems[2].Text == "Yes") {
								Convert.ToInt32(item.Text);
								++numEntriesActiveAndWithValues;

								// Counting stops at two, since only none, one or several changes
								// the wording.
								if (numEntriesActiveAndWithValues > 1) {
									break;
								}
							}
						} catch (Exception) {}
					}

					switch (numEntriesActiveAndWithValues) {
						case 0: break;
						case 1: topicLevelStr.Append(": "); break;
						default: topicLevelStr.Append("s: "); break;
					}

					foreach (ListViewItem item in listSelectedTopics.Items) {
						try {
							if (item.SubItems[2].Text == "Yes") {
								Convert.ToInt32(item.Text);

								topicLevelStr.Append(item.SubItems[1].Text);
								topicLevelStr.Append("[");
								topicLevelStr.Append(item.Text);
								topicLevelStr.Append("], ");
							}
						} catch (Exception) {}
					}

					m_treeNode.Text = topicLevelStr.ToString();
				}
			}

		}	// End TreeNodeTopicLevel (sub-class...)

		/// <summary>
		/// Semicolon-list node whose items are unsigned decimal call levels. The constructor
		/// relabels the edit form that the base class creates.
		/// </summary>
		private class TreeNodeCallLevel : TreeNodeSemicolonSeparatedListBase {
			public TreeNodeCallLevel() {
				Text = "Call Level";

				EditForm ef = m_editForm as EditForm;
				if (ef != null) {
					ef.labelItems.Text = "Semi-colon separated list of function call levels to match:";
					ef.m_EditFormLabel.Text = "Call Level Settings";
				}
			}

			/// <summary>
			/// Convert.ToUInt32 throws on non-numeric, negative or oversized text. There is no
			/// catch here, so the exception goes to the caller.
			/// </summary>
			public override ILogFilter GetFilterObjectOnTheseItems(List<string> Items) {
				UInt32Vector_t callLevels = new UInt32Vector_t();
				foreach (string str in Items) {
					uint callLevel = Convert.ToUInt32(str);
					callLevels.Add(callLevel);
				}
				return new LogFilterOnCallLevel(callLevels);
			}

			/// <summary>
			/// Returns null for null or a filter of another type; otherwise returns each call level
			/// as a decimal string.
			/// </summary>
			public override string[] LoadItemsFromThisFilterObject(ILogFilter filterCriteria) {
				if (filterCriteria == null) {
					return null;
				}

				LogFilterOnCallLevel filterRef = filterCriteria as LogFilterOnCallLevel;
				if (filterRef == null) {
					return null;
				}

				UInt32Vector_t callLevels = new UInt32Vector_t();
				filterRef.get_call_levels(callLevels);
				string[] items = new string[callLevels.Count];
				for (int i = 0; i < callLevels.Count; ++i) {
					items[i] = callLevels[i].ToString();
				}

				return items;
			}

			public override void set_enabled(ILogFilter filterCriteria, bool enabled) {
				if (filterCriteria == null) {
					return;
				}

				LogFilterOnCallLevel filterRef = filterCriteria as LogFilterOnCallLevel;
				if (filterRef == null) {
					return;
				}

				filterRef.set_enabled(enabled);
			}

			/// <summary>
			/// With no filter, or one of another type, the node reports itself as enabled.
			/// </summary>
			public override bool is_enabled(ILogFilter filterCriteria) {
				if (filterCriteria == null) {
					return true;
				}

				LogFilterOnCallLevel filterRef = filterCriteria as LogFilterOnCallLevel;
				if (filterRef == null) {
					return true;
				}

				return filterRef.is_enabled();
			}
		}	// End TreeNodeCallLevel (sub-class...)

		/// <summary>
		/// Semicolon-list node whose items are 'this' pointer values written in hexadecimal.
		/// </summary>
		private class TreeNodeThisPointer : TreeNodeSemicolonSeparatedListBase {
			public TreeNodeThisPointer() {
				Text = "this Pointer";

				EditForm ef = m_editForm as EditForm;
				if (ef != null) {
					ef.labelItems.Text = "Semi-colon separated list of 'this' pointers to match:";
					ef.m_EditFormLabel.Text = "'this' Pointer Settings";
				}
			}

			public override ILogFilter GetFilterObjectOnTheseItems(List<string> Items) {
				UInt64Vector_t thisPointers = new UInt64Vector_t();
				foreach (string str in Items) {
					// Base-16 parsing accepts an optional 0x prefix. Example: "0x1A" becomes 26.
					ulong thisPointer = Convert.ToUInt64(str, 16);
					thisPointers.Add(thisPointer);
				}
				return new LogFilterOnThisPointer(thisPointers);
			}

		public override string[] LoadItemsFromThisFilterObject(ILogFilter filterCriteria) {
				if (filterCriteria == null) {
					return null;
				}

				LogFilterOnThisPointer filterRef = filterCriteria as LogFilterOnThisPointer;

				if (filterRef == null) {
					return null;
				}

				UInt64Vector_t thisPointers = new UInt64Vector_t();
				filterRef.get_this_pointers(thisPointers);
				string[] items = new string[thisPointers.Count];
				for (int i = 0; i < thisPointers.Count; ++i) {
					// Writes lowercase hex with a 0x prefix, so 26 becomes "0x1a".
					// GetFilterObjectOnTheseItems parses that form back unchanged.
					items[i] = string.Format("0x{0}", thisPointers[i].ToString("x"));
				}

				return items;
			}

			public override void set_enabled(ILogFilter filterCriteria, bool enabled) {
				if (filterCriteria == null) {
					return;
				}

				LogFilterOnThisPointer filterRef = filterCriteria as LogFilterOnThisPointer;
				if (filterRef == null) {
					return;
				}

				filterRef.set_enabled(enabled);
			}

			/// <summary>
			/// As with the call-level node, null or a mismatched filter type counts as enabled.
			/// </summary>
			public override bool is_enabled(ILogFilter filterCriteria) {
				if (filterCriteria == null) {
					return true;
				}

				LogFilterOnThisPointer filterRef = filterCriteria as LogFilterOnThisPointer;
				if (filterRef == null) {
					return true;
				}

				return filterRef.is_enabled();
			}
		}	// End TreeNodeThisPointer (sub-class...)

		/// <summary>
		/// Node that adds leading and trailing lines around matches. It takes its inner filter from
		/// its first child node.
		/// </summary>
		private class TreeNodeSurroundingContext : IDisplayTreeNode {
			public TreeNodeSurroundingContext() {
				Text = "Lines of Context";

				m_editForm = new TreeNodeSurroundingContext.EditForm(this);
			}

			/// <summary>
			/// Only Nodes[0] becomes sub_operation; any further children are not read. Inversion
			/// wraps the whole context filter, including that inner operation.
			/// </summary>
			public override ILogFilter BuildFilterCriteria() {
				ILogFilter filter = null;
				EditForm editForm = m_editForm as TreeNodeSurroundingContext.EditForm;
				if (editForm != null) {
					LogFilterOnSurroundingContext filterRef = new LogFilterOnSurroundingContext();
					filterRef.set_enabled(editForm.m_EnableThisFilter.Checked);

					filterRef.set_leading_context(editForm.leadingLines);
					filterRef.set_trailing_context(editForm.trailingLines);

					// Lines of Context must be the top-level filter, so don't bother with
					// the AND node...
					if (Nodes.Count > 0) {
						IDisplayTreeNode idtn = Nodes[0] as IDisplayTreeNode;
						if (idtn != null) {
							ILogFilter subOp = idtn.BuildFilterCriteria();
							if (subOp != null) {
								filterRef.sub_operation = subOp;
							}
						}
					}

					filter = filterRef;
					if ((filter != null) && editForm.m_InvertThisFilter.Checked) {
						filter = FilterConfigDlg.invert_filter(filter);
					}
				}

				return filter;
			}

			/// <summary>
			/// Loads the enable state and the two line counts but does not rebuild child nodes.
			/// Setting the counts fires TextChanged, which refreshes the node label.
			/// </summary>
			public override void LoadFilterCriteria(ILogFilter filterCriteria) {
				if (filterCriteria == null) {
					return;
				}

				LogFilterOnSurroundingContext filterRef = filterCriteria as LogFilterOnSurroundingContext;
				if (filterRef == null) {
					return;
				}

				EditForm editForm = m_editForm as EditForm;
				if (editForm == null) {
					return;
				}

				editForm.m_EnableThisFilter.Checked = filterRef.is_enabled();
				if (!editForm.m_EnableThisFilter.Checked) {
					this.NodeFont = FilterConfigDlg.GetStrikeoutFont();
				}

				StateImageIndex = editForm.m_EnableThisFilter.Checked ? FilterConfigDlg.STATE_IMAGE_CHECKED : FilterConfigDlg.STATE_IMAGE_UNCHECKED;

				ImageIndex = editForm.m_InvertThisFilter.Checked ? FilterConfigDlg.IMAGE_EXCLUDE_FILTER : FilterConfigDlg.IMAGE_INCLUDE_FILTER;
				SelectedImageIndex = ImageIndex;

				editForm.leadingLines = filterRef.get_leading_context();
				editForm.trailingLines = filterRef.get_trailing_context();
			}

			/// <summary>
			/// Both boxes must parse as UInt32. Empty or non-numeric text raises FormatException,
			/// while a negative or too-large value falls to the general catch; both give the same
			/// message.
			/// </summary>
			public override bool validate(ref string strCustomMessage) {
				bool validated = true;

				try {
					EditForm editForm = m_editForm as TreeNodeSurroundingContext.EditForm;

					// Test for valid data...
					Convert.ToUInt32(editForm.textLeadingLines.Text);
					Convert.ToUInt32(editForm.textTrailingLines.Text);
				} catch (System.FormatException) {
					validated = false;
					strCustomMessage = "The context lines must be a non-negative number";
				} catch (Exception) {
					validated = false;
					strCustomMessage = "The context lines must be a non-negative number";
				}

				return validated;
			}

			/// <summary>
			/// Two label and text box pairs, both starting at "0".
			/// </summary>
			public class EditForm : IDisplayEditBase {
				internal System.Windows.Forms.Label labelLeadingLines;
				internal System.Windows.Forms.Label labelTrailingLines;
				internal System.Windows.Forms.TextBox textLeadingLines;
				internal System.Windows.Forms.TextBox textTrailingLines;

				public EditForm(IDisplayTreeNode treeNode)
					: base(treeNode) {
					m_EditFormLabel.Text = "Lines of Context Settings";

					labelLeadingLines = new Label();
					labelLeadingLines.Name = "labelLeadingLines";
					labelLeadingLines.Left = m_EnableThisFilter.Left;
					labelLeadingLines.Top = m_InvertThisFilter.Bottom + 10;
					labelLeadingLines.Width = 170;
					labelLeadingLines.Height = 17;
					labelLeadingLines.Visible = true;
					labelLeadingLines.Text = "&Leading Lines of Context:";
					labelLeadingLines.Anchor = AnchorStyles.Left | AnchorStyles.Top;
					// Tab indices alternate label then box (10, 11, 12, 13), so each label's
					// mnemonic moves focus to the box after it.
					labelLeadingLines.TabIndex = 10;

					labelTrailingLines = new Label();
					labelTrailingLines.Name = "labelTrailingLines";
					labelTrailingLines.Left = m_EnableThisFilter.Left;
					labelTrailingLines.Top = labelLeadingLines.Bottom + 4;
					labelTrailingLines.Width = 170;
					labelTrailingLines.Height = 17;
					labelTrailingLines.Visible = true;
					labelTrailingLines.Text = "&Trailing Lines of Context:";
					labelTrailingLines.Anchor = AnchorStyles.Left | AnchorStyles.Top;
					labelTrailingLines.TabIndex = 12;

					textLeadingLines = new TextBox();
					textLeadingLines.Name = "textLeadingLines";
					textLeadingLines.Left = labelLeadingLines.Right + 3;
					textLeadingLines.Top = labelLeadingLines.Top;
					textLeadingLines.Width = 80;
					textLeadingLines.Height = 17;
					textLeadingLines.Visible = true;
					textLeadingLines.Text = "0";
					textLeadingLines.Multiline = false;
					textLeadingLines.Anchor = AnchorStyles.Left | AnchorStyles.Top;
					textLeadingLines.TabStop = true;
					textLeadingLines.TabIndex = 11;
					textLeadingLines.TextChanged += new System.EventHandler(this.textLeadingLines_TextChanged);

					textTrailingLines = new TextBox();
					textTrailingLines.Name = "textTrailingLines";
					textTrailingLines.Left = labelTrailingLines.Right + 3;
					textTrailingLines.Top = labelTrailingLines.Top;
					textTrailingLines.Width = 80;
					textTrailingLines.Height = 17;
					textTrailingLines.Visible = true;
					textTrailingLines.Text = "0";
					textTrailingLines.Multiline = false;
					textTrailingLines.Anchor = AnchorStyles.Left | AnchorStyles.Top;
					textTrailingLines.TabStop = true;
					textTrailingLines.TabIndex = 13;
					textTrailingLines.TextChanged += new System.EventHandler(this.textTrailingLines_TextChanged);

					Controls.Add(labelLeadingLines);
					Controls.Add(labelTrailingLines);
					Controls.Add(textLeadingLines);
					Controls.Add(textTrailingLines);

				}

				public override void setFocusToDefaultControl() {
					textLeadingLines.Focus();
				}

				/// <summary>
				/// Any text that is not a valid UInt32 reads as 0, so BuildFilterCriteria never
				/// fails on bad input. validate reports it separately. The setter writes decimal
				/// text, which fires TextChanged.
				/// </summary>
				public uint leadingLines {
					get {
						try {
							return Convert.ToUInt32(textLeadingLines.Text);
						} catch (Exception) {}
						return 0;
					}
					set {
						textLeadingLines.Text = value.ToString();
					}
				}

				public uint trailingLines {
					get {
						try {
							return Convert.ToUInt32(textTrailingLines.Text);
						} catch (Exception) {}
						return 0;
					}
					set {
						textTrailingLines.Text = value.ToString();
					}
				}

				private void textTrailingLines_TextChanged(object sender, System.EventArgs e) {
					SetNodeText();
				}

				private void textLeadingLines_TextChanged(object sender, System.EventArgs e) {
					SetNodeText();
				}

				/// <summary>
				/// Example: 2 and 0 give Lines of Context: 2 leading. 2 and 3 give Lines of
				/// Context: 2 leading, 3 trailing. Both zero or invalid give Lines of Context.
				/// </summary>
				private void SetNodeText() {
					StringBuilder linesOfContext = new StringBuilder();
					linesOfContext.Append("Lines of Context");

					uint leadingLines = this.leadingLines;
					uint trailingLines = this.trailingLines;

					if ((leadingLines > 0) || (trailingLines > 0)) {
						linesOfContext.Append(": ");

						if (leadingLines > 0) {
							linesOfContext.Append(leadingLines);
							linesOfContext.Append(" leading");
							if (trailingLines > 0) {
								linesOfContext.Append(", ");
							}
						}
						if (trailingLines > 0) {
							linesOfContext.Append(trailingLines);
							linesOfContext.Append(" trailing");
						}
					}

					m_treeNode.Text = linesOfContext.ToString();
				}
			}
		}	// End TreeNodeSurroundingContext sub-class...

		private partial class TreeNodeOpAND : IDisplayTreeNode {
			/// <summary>
			/// Labels the node AND and gives it its own edit form.
			/// </summary>
			public TreeNodeOpAND() {
				Text = "AND";

				m_editForm = new TreeNodeOpAND.EditForm(this);
			}
		}	// End TreeNodeOpAND sub-class...
	}
}
