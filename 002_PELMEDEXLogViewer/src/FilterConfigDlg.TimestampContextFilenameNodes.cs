/*
 * Holds the edit-form logic and the filter conversion for three kinds of filter tree nodes:
 * timestamp range, context attribute and filename/line. Each node builds its own EditForm in its
 * constructor. While the user edits the form's controls, every change handler calls the form's
 * SetNodeText, which rewrites the tree node's label from what the controls now hold.
 * BuildFilterCriteria reads the controls into an ILogFilter and wraps it with invert_filter when
 * the invert box is checked. LoadFilterCriteria runs the other way: it fills the controls from an
 * existing filter and then refreshes the label.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

using PELMEDEX.LogViewer;

namespace PELMEDEX.LogViewer
{
	public partial class FilterConfigDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Implement a time range tree node.
		/// </summary>
		private partial class TreeNodeTimestampRange : IDisplayTreeNode
		{
			//
			// The edit form...
			///
			public partial class EditForm : IDisplayEditBase
			{
				/// <summary>
				/// The stop day box is usable only when the stop time is restricted and absolute
				/// mode is on, because relative ranges have no day part.
				/// </summary>
				private void dontRestrictStopTime_Click(object sender, System.EventArgs e)
				{
					// Unchecking the box turns the stop time field back on. The node label is
					// rebuilt so it shows the restriction at once.
					textStopTime.Enabled = !this.dontRestrictStopTime.Checked;
					textStopDay.Enabled = !this.dontRestrictStopTime.Checked && radioAbsolute.Checked;
					this.SetNodeText();
				}

				/// <summary>
				/// Each text change rebuilds the label, so the tree node follows every keystroke in
				/// any of the four time/day boxes.
				/// </summary>
				private void textStartTime_TextChanged(object sender, System.EventArgs e)
				{
					this.SetNodeText();
				}

				private void textStopTime_TextChanged(object sender, System.EventArgs e)
				{
					this.SetNodeText();
				}

				private void textStopDay_TextChanged(object sender, System.EventArgs e)
				{
					this.SetNodeText();
				}

				private void textStartDay_TextChanged(object sender, System.EventArgs e)
				{
					this.SetNodeText();
				}

				/// <summary>
				/// Recomputes all four enable states from the current radio state rather than
				/// toggling them, so the result is right however the radios were reached. Day boxes
				/// stay disabled in relative mode.
				/// </summary>
				private void radioRelative_Click(object sender, System.EventArgs e)
				{
					textStartTime.Enabled = !this.dontRestrictStartTime.Checked;
					textStartDay.Enabled = !this.dontRestrictStartTime.Checked && radioAbsolute.Checked;
					textStopTime.Enabled = !this.dontRestrictStopTime.Checked;
					textStopDay.Enabled = !this.dontRestrictStopTime.Checked && radioAbsolute.Checked;
					this.SetNodeText();
				}

				/// <summary>
				/// Same recomputation as the relative handler. Both exist so that either radio
				/// click leaves the controls matching the mode.
				/// </summary>
				private void radioAbsolute_Click(object sender, System.EventArgs e)
				{
					textStartTime.Enabled = !this.dontRestrictStartTime.Checked;
					textStartDay.Enabled = !this.dontRestrictStartTime.Checked && radioAbsolute.Checked;
					textStopTime.Enabled = !this.dontRestrictStopTime.Checked;
					textStopDay.Enabled = !this.dontRestrictStopTime.Checked && radioAbsolute.Checked;
					this.SetNodeText();
				}

				/// <summary>
				/// Builds the label from the two "don't restrict" boxes and the mode radio. If both
				/// boxes are checked, the label is plain "Timestamp Range". Example: absolute mode
				/// with the start restricted to day D, time T and the stop unrestricted gives
				/// "Timestamp Range: [D T to end]". Relative mode with the start unrestricted and
				/// stop time X gives "Timestamp Range: [00:00:00 to X]". Day and time text passes
				/// through the Helpers massage calls before it is shown.
				/// </summary>
				internal void SetNodeText()
				{
					StringBuilder nodeText = new StringBuilder();
					nodeText.Append("Timestamp Range");
					if (!this.dontRestrictStopTime.Checked || !this.dontRestrictStartTime.Checked)
					{
						// All four values are computed up front, even though only the restricted
						// ends and the absolute-mode days are appended.
						string sday = Helpers.massage_day_string(this.textStartDay.Text);
						string stime = Helpers.massage_time_string(this.textStartTime.Text);
						string eday = Helpers.massage_day_string(this.textStopDay.Text);
						string etime = Helpers.massage_time_string(this.textStopTime.Text);
						nodeText.Append(": ");
						if (!this.dontRestrictStartTime.Checked)
						{
							nodeText.Append("[");
							if (radioAbsolute.Checked)
							{
								nodeText.Append(sday);
								nodeText.Append(" ");
							}
							nodeText.Append(stime);
							nodeText.Append(" to ");
						}
						else
						{
							// An open start is written as "start" in absolute mode and as midnight
							// in relative mode.
							if (radioAbsolute.Checked)
								nodeText.Append("[start to ");
							else
								nodeText.Append("[00:00:00 to ");
						}
						if (!this.dontRestrictStopTime.Checked)
						{
							if (radioAbsolute.Checked)
							{
								nodeText.Append(eday);
								nodeText.Append(" ");
							}
							nodeText.Append(etime);
							nodeText.Append("]");
						}
						else
						{
							// An open stop is written as "end" in absolute mode and as the last
							// second of the day in relative mode, matching the open-start wording.
							if (radioAbsolute.Checked)
								nodeText.Append("end]");
							else
								nodeText.Append("23:59:59]");
						}
					}
					// Writes straight into the tree node owned by the form, so the label changes
					// without any call from the node.
					m_treeNode.Text = nodeText.ToString();
				}
			} // end EditForm
		} // end tree node: Timestamp Range

		
		/// <summary>
		/// Implement a context attribute tree node.
		/// </summary>
		private class TreeNodeContextAttribute : IDisplayTreeNode
		{
			/// <summary>
			/// Attribute descriptors passed in by the creator. They are forwarded to the EditForm,
			/// which lists one combo entry per element.
			/// </summary>
			BinLogContextAttribute[] m_ContextAttributes;
			
			/// <summary>
			/// The "Context Attribute" text set here is a starting value. If the attribute array is
			/// not empty, the form's constructor selects entry 0, and the selection handler
			/// rewrites the label through SetNodeText.
			/// </summary>
			public TreeNodeContextAttribute(BinLogContextAttribute[] contextAttributes)
			{
				this.m_ContextAttributes = contextAttributes;
				this.Text = "Context Attribute";
				this.m_editForm = new EditForm(this, this.m_ContextAttributes);
			}


			/// <summary>
			/// Returns null only when the edit form is not an EditForm. Otherwise it always builds
			/// one of two filters, picked by the selected attribute's type.
			/// </summary>
			public override ILogFilter BuildFilterCriteria()
			{
				ILogFilter filter = null;
				
				EditForm editForm = this.m_editForm as EditForm;
				if (editForm != null)
				{
					// String and UUID attributes keep their values as text. With nothing selected,
					// contextAttributeType reports String, so this branch is taken with an empty
					// attribute name.
					if (editForm.contextAttributeType == EContextAttributeType.eCAT_String ||
						editForm.contextAttributeType == EContextAttributeType.eCAT_UUID)
					{
						LogFilterOnStringContextAttribute filterOnStrings = new LogFilterOnStringContextAttribute(
							editForm.contextAttributeName, editForm.contextValuesString);
						filterOnStrings.set_enabled(editForm.m_EnableThisFilter.Checked);
						filter = filterOnStrings;
					}
					else
					{
						// Every other type is matched numerically. Convert.ToUInt64 throws
						// FormatException on text such as "abc" and OverflowException on "-1", so
						// a bad list entry makes this method throw instead of returning a filter.
						UInt64Vector_t namesAsInts = new UInt64Vector_t();
						foreach(string s in editForm.contextValuesString)
						{
							namesAsInts.Add(Convert.ToUInt64(s));
						}

						LogFilterOnValueContextAttribute filterOnIntegers = new LogFilterOnValueContextAttribute(
							editForm.contextAttributeName, namesAsInts);
						filterOnIntegers.set_enabled(editForm.m_EnableThisFilter.Checked);
						filter = filterOnIntegers;
					}
					if (filter == null)
						return null;

					// Inversion is applied last, around the filter that already carries the
					// enabled flag.
					if (editForm.m_InvertThisFilter.Checked)
						filter = FilterConfigDlg.invert_filter(filter);
				}

				return filter;
			}

			/// <summary>
			/// Leaves the node untouched unless the filter is a string or value context-attribute
			/// filter. Values are appended to the existing list without clearing it, so it expects
			/// a freshly built node.
			/// </summary>
			public override void LoadFilterCriteria(ILogFilter filterCriteria)
			{
				if (filterCriteria == null)
					return;
				LogFilterOnStringContextAttribute filterStrings = filterCriteria as LogFilterOnStringContextAttribute;
				LogFilterOnValueContextAttribute filterIntegers = filterCriteria as LogFilterOnValueContextAttribute;
				if (filterStrings == null && filterIntegers == null)
					return;

				EditForm editForm = this.m_editForm as EditForm;
				if (editForm == null)
					return;
				// The icon is taken from the invert checkbox as it stands when this runs; this
				// method never sets that checkbox.
				this.ImageIndex = editForm.m_InvertThisFilter.Checked ? IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;
				this.SelectedImageIndex = this.ImageIndex;

				string attName = String.Empty;
				if (filterStrings != null)
				{
					StringVector_t strings = new StringVector_t();
					filterStrings.get_attribute_values(strings);
					// Values from the string filter go into the list exactly as stored.
					foreach (string s in strings)
					{
						editForm.listSearchStrings.Items.Add(s);
					}
					attName = filterStrings.get_attribute_name();
					editForm.m_EnableThisFilter.Checked = filterStrings.is_enabled();
				}
				else if (filterIntegers != null)
				{
					UInt64Vector_t integers = new UInt64Vector_t();
					filterIntegers.get_attribute_values(integers);
					// Numeric values are turned into decimal text, so contextValuesString and
					// BuildFilterCriteria can parse them back with Convert.ToUInt64.
					foreach (ulong ul in integers)
					{
						editForm.listSearchStrings.Items.Add(ul.ToString());
					}
					attName = filterIntegers.get_attribute_name();
					editForm.m_EnableThisFilter.Checked = filterIntegers.is_enabled();
				}
				// A disabled filter is drawn struck out, and the state image mirrors the enable
				// checkbox.
				if (!editForm.m_EnableThisFilter.Checked)
					this.NodeFont = FilterConfigDlg.GetStrikeoutFont();
				this.StateImageIndex = editForm.m_EnableThisFilter.Checked ? FilterConfigDlg.STATE_IMAGE_CHECKED : FilterConfigDlg.STATE_IMAGE_UNCHECKED;

				// Looks for the stored attribute by Name, not by the description the combo
				// displays. Setting SelectedIndex fires the selection handler, which updates the
				// search label and the node text.
				bool foundComboMatch = false;
				for (int i = 0; i < editForm.comboContextAttribute.Items.Count; i++)
				{
					EditForm.ContextComboItem item = editForm.comboContextAttribute.Items[i] as EditForm.ContextComboItem;
					if (item != null)
					{
						if (item.Name == attName)
						{
							foundComboMatch = true;
							editForm.comboContextAttribute.SelectedIndex = i;
							break;
						}
					}
				}
				if (!foundComboMatch)
				{
					// add a new item which is the attribute name.  we don't know what type it is, 
					// but it won't really break anything.  it will still work, it just will be 
					// listed in a strange place in the tree
					EContextAttributeType type = filterStrings != null ? EContextAttributeType.eCAT_String : EContextAttributeType.eCAT_UInt64;
					int index = editForm.comboContextAttribute.Items.Add(new EditForm.ContextComboItem(attName, type));
					editForm.comboContextAttribute.SelectedIndex = index;
				}

				// Called explicitly because the selection may not have changed, for example when
				// index 0 was already selected, so the handler would not have refreshed the label.
				editForm.SetNodeText();
			}
			
			public override bool validate(ref string strCustomMessage) 
			{
				return true;
			}


			///
			/// The edit form...
			///
			public class EditForm : IDisplayEditBase
			{
				/// <summary>
				/// The same array the node holds. It is read only in the constructor, to fill the
				/// combo.
				/// </summary>
				private BinLogContextAttribute[] m_ContextAttributes;
				
				#region Windows_Form_Designer_Definitions

				internal System.Windows.Forms.Label labelAttributeName;
				internal System.Windows.Forms.ComboBox comboContextAttribute;
				internal AcceptingTextBox textSearchString;
				internal System.Windows.Forms.Label labelSearchString;
				internal System.Windows.Forms.Button buttonAddSearchString;
				internal System.Windows.Forms.Button buttonDelSearchString;
				internal System.Windows.Forms.ListBox listSearchStrings;

				#endregion  // Windows_Form_Designer_Definitions

				/// <summary>
				/// Builds the controls by hand. Positions are chained from the base form's
				/// enable/invert checkboxes, and each control's Top comes from the Bottom of the
				/// one above it. The delete button and list are placed from ClientSize: with the
				/// 709 width, the delete button's Left is 709 - 6 - 60 = 643, and it is anchored
				/// right.
				/// </summary>
				public EditForm(IDisplayTreeNode treeNode, BinLogContextAttribute[] contextAttributes) : base(treeNode)
				{
					this.m_ContextAttributes = contextAttributes;
					
					this.SuspendLayout();

					this.ClientSize = new Size(709, 340);
					this.m_EditFormLabel.Text = "Context Attribute Settings";

					this.labelAttributeName = new System.Windows.Forms.Label();
					this.labelAttributeName.Name = "labelAttributeName";
					this.labelAttributeName.Left = this.m_EnableThisFilter.Left;
					this.labelAttributeName.Top = this.m_InvertThisFilter.Bottom + 10;
					this.labelAttributeName.Width = 170;
					this.labelAttributeName.Height = 17;
                    this.labelAttributeName.Visible = true;
					this.labelAttributeName.Text = "Context A&ttribute:";
					this.labelAttributeName.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					this.labelAttributeName.TabIndex = 10;

					this.comboContextAttribute = new System.Windows.Forms.ComboBox();
					this.comboContextAttribute.Name = "comboContextAttribute";
					this.comboContextAttribute.Left = this.m_EnableThisFilter.Left;
					this.comboContextAttribute.Top = this.labelAttributeName.Bottom;
					this.comboContextAttribute.Width = 170;
					this.comboContextAttribute.DropDownHeight = 150;
					this.comboContextAttribute.Visible = true;
					this.comboContextAttribute.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					this.comboContextAttribute.Sorted = false;
					// DropDownList stops free typing, so every selection is a ContextComboItem
					// from this form or from LoadFilterCriteria.
					this.comboContextAttribute.DropDownStyle = ComboBoxStyle.DropDownList;
					this.comboContextAttribute.SelectedIndexChanged += new System.EventHandler(this.comboContextAttribute_SelectedIndexChanged);
					this.comboContextAttribute.TabIndex = 11;

					this.labelSearchString = new System.Windows.Forms.Label();
					this.labelSearchString.Name = "labelSearchString";
					this.labelSearchString.Left = this.m_EnableThisFilter.Left;
					this.labelSearchString.Top = this.comboContextAttribute.Bottom + 10;
					this.labelSearchString.Width = 170;
					this.labelSearchString.Height = 17;
                    this.labelSearchString.Visible = true;
					this.labelSearchString.Text = "&Search Item:";
					this.labelSearchString.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					this.labelSearchString.TabIndex = 12;
					
					this.textSearchString = new AcceptingTextBox();
					// Enter in the search box is routed to the same code as the Add button.
					this.textSearchString.EnterPressed += new AcceptingTextBox.OnEnterPressedHandler(textSearchString_EnterPressed);
					this.textSearchString.Name = "textSearchString";
					this.textSearchString.Left = this.m_EnableThisFilter.Left;
					this.textSearchString.Top = this.labelSearchString.Bottom;
					this.textSearchString.Width = this.labelSearchString.Width;
					this.textSearchString.Height = 17;
                    this.textSearchString.Visible = true;
					this.textSearchString.Text = string.Empty;
					this.textSearchString.Multiline = false;
					this.textSearchString.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					this.textSearchString.TabStop = true;
					this.textSearchString.TabIndex = 13;

					this.buttonAddSearchString = new System.Windows.Forms.Button();
					this.buttonAddSearchString.Name = "buttonAddSearchString";
					this.buttonAddSearchString.Width = 60;
					this.buttonAddSearchString.Top = this.textSearchString.Bottom + 3;
					this.buttonAddSearchString.Left = this.textSearchString.Right - this.buttonAddSearchString.Width;
					this.buttonAddSearchString.Height = 25;
					this.buttonAddSearchString.Visible = true;
					this.buttonAddSearchString.Text = "&Add";
					this.buttonAddSearchString.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					this.buttonAddSearchString.TabStop = true;
					this.buttonAddSearchString.TabIndex = 14;
					this.buttonAddSearchString.Click += new EventHandler(this.buttonAddSearchString_Click);

					this.buttonDelSearchString = new System.Windows.Forms.Button();
					this.buttonDelSearchString.Name = "buttonDelSearchString";
					this.buttonDelSearchString.Width = 60;
					this.buttonDelSearchString.Top = this.m_EnableThisFilter.Top + 15;
					this.buttonDelSearchString.Left = this.ClientSize.Width - 6 - this.buttonDelSearchString.Width;
					this.buttonDelSearchString.Height = 25;
					this.buttonDelSearchString.Visible = true;
					this.buttonDelSearchString.Text = "&Delete";
					this.buttonDelSearchString.Anchor = AnchorStyles.Top | AnchorStyles.Right;
					this.buttonDelSearchString.TabStop = true;
					this.buttonDelSearchString.TabIndex = 15;
					this.buttonDelSearchString.Click += new EventHandler(this.buttonDelSearchString_Click);

					this.listSearchStrings = new System.Windows.Forms.ListBox();
					this.listSearchStrings.Name = "listSearchStrings";
					this.listSearchStrings.Top = this.buttonDelSearchString.Bottom + 6;
					this.listSearchStrings.Left = this.textSearchString.Right + 15;
					// The list fills the space down to 6 pixels above the client bottom and right
					// edges. It is anchored on all four sides so it grows when the form is
					// resized.
					this.listSearchStrings.Height = this.ClientSize.Height - 6 - this.listSearchStrings.Top;
					this.listSearchStrings.Width = this.ClientSize.Width - 6 - this.listSearchStrings.Left;
                    this.listSearchStrings.Visible = true;
					this.listSearchStrings.Sorted = false;
					this.listSearchStrings.TabStop = true;
					this.listSearchStrings.TabIndex = 16;
					this.listSearchStrings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
					this.listSearchStrings.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listSearchStrings_MouseClick);

					this.Controls.Add(this.labelAttributeName);
					this.Controls.Add(this.labelSearchString);
					this.Controls.Add(this.textSearchString);
					this.Controls.Add(this.buttonAddSearchString);
					this.Controls.Add(this.buttonDelSearchString);
					this.Controls.Add(this.listSearchStrings);
					this.Controls.Add(this.comboContextAttribute);

					this.ResumeLayout(false);
					this.PerformLayout();

					// The combo is filled after layout. Selecting index 0 fires the selection
					// handler, which calls SetNodeText, so the node's label is written during
					// construction whenever at least one attribute exists.
					foreach(BinLogContextAttribute ba in this.m_ContextAttributes)
					{
						this.comboContextAttribute.Items.Add(new ContextComboItem(ba));
					}
					if (this.comboContextAttribute.Items.Count > 0)
						this.comboContextAttribute.SelectedIndex = 0;
				}

				public override void setFocusToDefaultControl()
				{
					this.comboContextAttribute.Focus();
				}

				/// <summary>
				/// Rebuilds the search label to show the expected value type. For a UInt64
				/// attribute it reads "&amp;Search Item: (UInt64 type)". Any value outside the
				/// listed enum cases shows "Unknown".
				/// </summary>
				private void comboContextAttribute_SelectedIndexChanged(object sender, System.EventArgs e)
				{
					if (this.comboContextAttribute.SelectedItem != null)
					{
						string label = "&Search Item: (";
						switch ((this.comboContextAttribute.SelectedItem as ContextComboItem).Type)
						{
							case EContextAttributeType.eCAT_Int32:		label += "Int32"; break;
							case EContextAttributeType.eCAT_UInt32:		label += "UInt32"; break;
							case EContextAttributeType.eCAT_Int64:		label += "Int64"; break;
							case EContextAttributeType.eCAT_UInt64:		label += "UInt64"; break;
							case EContextAttributeType.eCAT_Pointer:	label += "Pointer"; break;
							case EContextAttributeType.eCAT_String:		label += "String"; break;
							case EContextAttributeType.eCAT_UUID:		label += "UUID"; break;
							default:									label += "Unknown"; break;
						}
						label += " type)";
						this.labelSearchString.Text = label;
					}
					this.SetNodeText();
				}

				/// <summary>
				/// After removal the same index stays selected, which is now the next item; if the
				/// last item was removed, the new last item is selected. Example: with 3 items,
				/// deleting index 2 leaves a count of 2, so index 1 is selected. Nothing happens
				/// when no item is selected.
				/// </summary>
				private void buttonDelSearchString_Click(object sender, EventArgs e)
				{
					int nIndex = this.listSearchStrings.SelectedIndex;
					if (nIndex != -1)
					{
						this.listSearchStrings.Items.RemoveAt(nIndex);
						if (this.listSearchStrings.Items.Count > nIndex)
							this.listSearchStrings.SelectedIndex = nIndex;
						else if (this.listSearchStrings.Items.Count > 0)
							this.listSearchStrings.SelectedIndex = this.listSearchStrings.Items.Count - 1;
						this.SetNodeText();
					}
				}

				/// <summary>
				/// Empty text is ignored. Duplicate values are not checked, so the same value can
				/// be added more than once. The text box is not cleared after adding.
				/// </summary>
				private void buttonAddSearchString_Click(object sender, EventArgs e)
				{
					if (this.textSearchString.Text != String.Empty)
					{
						this.listSearchStrings.Items.Add(this.textSearchString.Text);
						this.SetNodeText();
					}
				}

				/// <summary>
				/// A left click on an item copies its text into the search box for editing or
				/// re-adding. IndexFromPoint gives -1 for clicks below the last item. Any exception
				/// in the handler is swallowed.
				/// </summary>
				private void listSearchStrings_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
				{
					try
					{
						if (e.Button == System.Windows.Forms.MouseButtons.Left)
						{
							int nIndex = this.listSearchStrings.IndexFromPoint(e.Location);
							if (nIndex > -1)
							{
								string s = listSearchStrings.Items[nIndex].ToString();
								textSearchString.Text = s;
							}
						}
					}
					catch (Exception) {}
				}

				private void textSearchString_EnterPressed(object sender, EventArgs e)
				{
					this.buttonAddSearchString_Click(sender, e);
				}


				/// <summary>
				/// Lists the attribute description and every value. Example: description "P" with
				/// values "1" and "2" gives "Context Attribute: P=1, 2, " with the separator also
				/// after the last value. With an empty list, only "Context Attribute" is shown,
				/// whatever attribute is selected.
				/// </summary>
				internal void SetNodeText()
				{
					StringBuilder nodeText = new StringBuilder();
					nodeText.Append("Context Attribute");
					if (this.listSearchStrings.Items.Count > 0)
					{
						nodeText.Append(": ");
						if (this.comboContextAttribute.SelectedIndex > -1)
						{
							nodeText.Append(this.comboContextAttribute.SelectedItem.ToString());
							nodeText.Append("=");
						}
						foreach(string s in this.listSearchStrings.Items)
						{
							nodeText.Append(s);
							nodeText.Append(", ");
						}
					}
					m_treeNode.Text = nodeText.ToString();
				}


				/// <summary>
				/// Falls back to String when nothing is selected, which sends BuildFilterCriteria
				/// down the string-filter branch.
				/// </summary>
				public EContextAttributeType contextAttributeType
				{
					get
					{
						if (this.comboContextAttribute.SelectedItem != null)
							return (this.comboContextAttribute.SelectedItem as ContextComboItem).Type;
						else
							return EContextAttributeType.eCAT_String;
					}
				}

				public String contextAttributeName
				{
					get
					{
						if (this.comboContextAttribute.SelectedItem != null)
							return (this.comboContextAttribute.SelectedItem as ContextComboItem).Name;
						else
							return String.Empty;
					}
				}

				#region Marshal string list

				/// <summary>
				/// Builds a new vector from the list's item text on every read, so callers get a
				/// snapshot that later list edits do not change.
				/// </summary>
				public StringVector_t contextValuesString
				{
					get
					{
						StringVector_t iv = new StringVector_t();
						for(int i = 0; i < this.listSearchStrings.Items.Count; i++)
						{
							iv.Add(this.listSearchStrings.Items[i].ToString());
						}
						return (iv);
					}
				}

				#endregion  // Marshal string list


				/// <summary>
				/// Special text box we can use for typing in search strings.  Pressing return
				/// when this has focus will generate the special EnterPressed event.
				/// </summary>
				public class AcceptingTextBox : TextBox
				{
					/// <summary>
					/// Custom event storage, so add and remove can lock the text box while changing
					/// the delegate.
					/// </summary>
					public delegate void OnEnterPressedHandler(object sender, EventArgs e);
					private OnEnterPressedHandler m_pEnterPressedEventHandler;

					public AcceptingTextBox() : base()
					{
						// AcceptsReturn together with IsInputKey keeps Return inside this box
						// instead of letting the form treat it as a dialog key.
						this.AcceptsReturn = true;
					}

					public event OnEnterPressedHandler EnterPressed
					{
						add
						{
							Monitor.Enter(this);
							this.m_pEnterPressedEventHandler += value;
							Monitor.Exit(this);
						}
						remove
						{
							Monitor.Enter(this);
							this.m_pEnterPressedEventHandler -= value;
							Monitor.Exit(this);
						}
					}

					/// <summary>
					/// Marking Return as an input key makes it reach OnKeyDown rather than being
					/// taken by the form's key preprocessing.
					/// </summary>
					protected override bool	IsInputKey(Keys keyData)
					{
						if (keyData == Keys.Return)
							return true;
						else
							return base.IsInputKey(keyData);
					}

					/// <summary>
					/// KeyData includes modifiers, so only a bare Return raises EnterPressed;
					/// Shift+Return and the like go to the base handler. SuppressKeyPress stops the
					/// key from also reaching the box as a typed character.
					/// </summary>
					protected override void OnKeyDown(KeyEventArgs e)
					{
						if (e.KeyData == Keys.Return)
						{
							e.SuppressKeyPress = true;
							if(this.m_pEnterPressedEventHandler != null)
								this.m_pEnterPressedEventHandler(this, new EventArgs());
						}
						else
						{
							base.OnKeyDown (e);
						}
					}
				}

				/// <summary>
				/// Combo entry that separates what is shown (the description, through ToString)
				/// from what is matched and sent to the filter (Name and Type).
				/// </summary>
				internal class ContextComboItem
				{
					private string m_description = String.Empty;
					private string m_name = String.Empty;
					private EContextAttributeType m_type = EContextAttributeType.eCAT_String;

					public ContextComboItem(BinLogContextAttribute contextAttrib)
					{
						this.m_description = contextAttrib.description();
						this.m_name = contextAttrib.name();
						this.m_type = contextAttrib.type();
					}

					/// <summary>
					/// Used when a loaded filter names an attribute not in the combo. The name
					/// doubles as the displayed description.
					/// </summary>
					public ContextComboItem(string name, EContextAttributeType type)
					{
						this.m_description = name;
						this.m_name = name;
						this.m_type = type;
					}			

					public override string ToString()
					{
						return this.m_description;
					}

					public EContextAttributeType Type
					{
						get
						{
							return this.m_type;
						}
					}

					public string Name
					{
						get
						{
							return this.m_name;
						}
					}

				}  // end ContextComboItem definition

			}  // end class EditForm
		}  // end class TreeNodeContextAttribute



		/// <summary>
		/// Implement an interface for selecting file/line numbers to filter on.
		/// </summary>
		private partial class TreeNodeFilenameAndLine : IDisplayTreeNode
		{
			
			/// <summary>
			/// The edit form is created at once, so BuildFilterCriteria and LoadFilterCriteria
			/// always find it.
			/// </summary>
			public TreeNodeFilenameAndLine()
			{
				this.Text = "Filename/Line";
				this.m_editForm = new EditForm(this);
			}

			/// <summary>
			/// Returns null when the list is empty, so a node with no entries produces no filter at
			/// all. Each displayed entry becomes one FileNameAndLine, kept in list order.
			/// </summary>
			public override ILogFilter BuildFilterCriteria()
			{
				ILogFilter filter = null;
				
				EditForm editForm = this.m_editForm as EditForm;
				if (editForm != null)
				{
					if (editForm.listFileNames.Items.Count > 0)
					{
						FileNameAndLineVector_t fnals = new FileNameAndLineVector_t();
						foreach(EditForm.FilenameAndLineDisplay fnal in editForm.listFileNames.Items)
						{
							fnals.Add(new FileNameAndLine(fnal.fileName, fnal.lineNumber));
						}
						LogFilterOnFileAndLine filterFnl = new LogFilterOnFileAndLine(fnals);
						if (filterFnl == null)
							return null;
						filterFnl.set_enabled(editForm.m_EnableThisFilter.Checked);
						filter = filterFnl;
						// As with context attributes, the enabled flag is set before the filter
						// may be wrapped by invert_filter.
						if (editForm.m_InvertThisFilter.Checked)
							filter = FilterConfigDlg.invert_filter(filter);
					}
				}
				return filter;
			}

			/// <summary>
			/// Does nothing unless given a LogFilterOnFileAndLine. The enable state, strikeout font
			/// and state image are restored from the filter; the include/exclude icon follows the
			/// form's current invert checkbox.
			/// </summary>
			public override void LoadFilterCriteria(ILogFilter filterCriteria)
			{
				if (filterCriteria == null)
					return;
				LogFilterOnFileAndLine filter = filterCriteria as LogFilterOnFileAndLine;
				if (filter == null)
					return;

				EditForm editForm = this.m_editForm as EditForm;
				if (editForm == null)
					return;
				editForm.m_EnableThisFilter.Checked = filter.is_enabled();
				if (!editForm.m_EnableThisFilter.Checked)
					this.NodeFont = FilterConfigDlg.GetStrikeoutFont();
				this.StateImageIndex = editForm.m_EnableThisFilter.Checked ? FilterConfigDlg.STATE_IMAGE_CHECKED : FilterConfigDlg.STATE_IMAGE_UNCHECKED;

				this.ImageIndex = editForm.m_InvertThisFilter.Checked ? FilterConfigDlg.IMAGE_EXCLUDE_FILTER : FilterConfigDlg.IMAGE_INCLUDE_FILTER;
				this.SelectedImageIndex = this.ImageIndex;

				FileNameAndLineVector_t fileNameLines = new FileNameAndLineVector_t();
				filter.get_file_and_lines(fileNameLines);
				// Entries are appended to whatever the list already holds, and the first one is
				// then selected.
				foreach(FileNameAndLine fnal in fileNameLines)
				{
					editForm.listFileNames.Items.Add(new EditForm.FilenameAndLineDisplay(fnal.fileName, fnal.lineNumber));
				}
				if (editForm.listFileNames.Items.Count > 0)
					editForm.listFileNames.SelectedIndex = 0;

				// Refreshes the label after the list has been filled.
				editForm.SetNodeText();
			}
			
			public override bool validate(ref string strCustomMessage) 
			{
				return true;
			}


			///
			/// The edit form...
			///
			public partial class EditForm : IDisplayEditBase
			{
				#region Windows_Form_Designer_Definitions

				internal System.Windows.Forms.Label labelFileName;
				internal System.Windows.Forms.TextBox textFileName;
				internal System.Windows.Forms.Label labelLineNumber;
				internal System.Windows.Forms.TextBox textLineNumber;
				internal System.Windows.Forms.Button buttonAdd;
				internal System.Windows.Forms.Button buttonDel;
				internal System.Windows.Forms.ListBox listFileNames;

				#endregion  // Windows_Form_Designer_Definitions


				/// <summary>
				/// Lays out the file name and line number inputs down the left column. The delete
				/// button sits at the top right, level with the enable checkbox. The list fills the
				/// rest: its width runs from 15 pixels right of the file box to the delete button's
				/// right edge (709 - 6 = 703), and its height stops 9 pixels above the client
				/// bottom.
				/// </summary>
				public EditForm(IDisplayTreeNode treeNode) : base(treeNode)
				{
					this.SuspendLayout();
					
					this.ClientSize = new Size(709, 340);
					this.m_EditFormLabel.Text = "Filename/Line Settings";

					this.labelFileName = new System.Windows.Forms.Label();
					this.labelFileName.Name = "labelFileName";
					this.labelFileName.Left = this.m_EnableThisFilter.Left;
					this.labelFileName.Top = this.m_InvertThisFilter.Bottom + 10;
					this.labelFileName.Width = 175;
					this.labelFileName.Height = 17;
                    this.labelFileName.Visible = true;
					this.labelFileName.Text = "&File Name:";
					this.labelFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					this.labelFileName.TabIndex = 10;

					this.textFileName = new System.Windows.Forms.TextBox();
					this.textFileName.Name = "textFileName";
					this.textFileName.Left = this.m_EnableThisFilter.Left;
					this.textFileName.Top = this.labelFileName.Bottom + 3;
					this.textFileName.Width = this.labelFileName.Width;
					this.textFileName.Height = 17;
                    this.textFileName.Visible = true;
					this.textFileName.Text = string.Empty;
					this.textFileName.Multiline = false;
					this.textFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					this.textFileName.TabStop = true;
					this.textFileName.TabIndex = 11;
					
					this.labelLineNumber = new System.Windows.Forms.Label();
					this.labelLineNumber.Name = "labelLineNumber";
					this.labelLineNumber.Left = this.labelFileName.Left;
					this.labelLineNumber.Top = this.textFileName.Bottom + 10;
					this.labelLineNumber.Width = 175;
					this.labelLineNumber.Height = 17;
                    this.labelLineNumber.Visible = true;
					// The label says a line number of zero matches any line in the named file.
					this.labelLineNumber.Text = "&Line Number:(zero means any line)";
					this.labelLineNumber.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					this.labelLineNumber.TabIndex = 12;
					
					this.textLineNumber = new System.Windows.Forms.TextBox();
					this.textLineNumber.Name = "textLineNumber";
					this.textLineNumber.Left = this.labelLineNumber.Left;
					this.textLineNumber.Top = this.labelLineNumber.Bottom + 3;
					this.textLineNumber.Width = this.labelFileName.Width;
					this.textLineNumber.Height = 17;
                    this.textLineNumber.Visible = true;
					this.textLineNumber.Text = string.Empty;
					this.textLineNumber.Multiline = false;
					this.textLineNumber.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					this.textLineNumber.TabStop = true;
					this.textLineNumber.TabIndex = 13;

					this.buttonAdd = new System.Windows.Forms.Button();
					this.buttonAdd.Name = "buttonAdd";
					this.buttonAdd.Width = 60;
					this.buttonAdd.Top = this.textLineNumber.Bottom + 6;
					this.buttonAdd.Left = this.textLineNumber.Right - this.buttonAdd.Width;
					this.buttonAdd.Height = 25;
					this.buttonAdd.Visible = true;
					this.buttonAdd.Text = "&Add";
					this.buttonAdd.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					this.buttonAdd.TabStop = true;
					this.buttonAdd.TabIndex = 14;
					// The Add and Delete handlers and the list click handler are wired here.
					this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);

					this.buttonDel = new System.Windows.Forms.Button();
					this.buttonDel.Name = "buttonDel";
					this.buttonDel.Width = 60;
					this.buttonDel.Top = this.m_EnableThisFilter.Top;
					this.buttonDel.Left = this.ClientSize.Width - 6 - this.buttonDel.Width;
					this.buttonDel.Height = 25;
					this.buttonDel.Visible = true;
					this.buttonDel.Text = "&Delete";
					this.buttonDel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
					this.buttonDel.TabStop = true;
					this.buttonDel.TabIndex = 15;
					this.buttonDel.Click += new EventHandler(this.buttonDel_Click);

					this.listFileNames = new System.Windows.Forms.ListBox();
					this.listFileNames.Name = "listFileNames";
					this.listFileNames.Top = this.buttonDel.Bottom + 6;
					this.listFileNames.Left = this.textFileName.Right + 15;
					this.listFileNames.Height = this.ClientSize.Height - 6 - this.listFileNames.Top - 3;
					this.listFileNames.Width = this.buttonDel.Right - this.listFileNames.Left;
                    this.listFileNames.Visible = true;
					this.listFileNames.Sorted = false;
					this.listFileNames.TabStop = true;
					this.listFileNames.TabIndex = 16;
					this.listFileNames.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
					this.listFileNames.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listFileNames_MouseClick);
					
					this.Controls.Add(this.labelFileName);
					this.Controls.Add(this.textFileName);
					this.Controls.Add(this.labelLineNumber);
					this.Controls.Add(this.textLineNumber);
					this.Controls.Add(this.buttonAdd);
					this.Controls.Add(this.buttonDel);
					this.Controls.Add(this.listFileNames);

					this.ResumeLayout(false);
					this.PerformLayout();
				}
				
				public override void setFocusToDefaultControl()
				{
					this.textFileName.Focus();
				}

				/// <summary>
				/// Same selection rule as the context attribute form: keep the index if an item
				/// still sits there, otherwise pick the new last item. Does nothing when no entry
				/// is selected.
				/// </summary>
				private void buttonDel_Click(object sender, System.EventArgs e)
				{
					int nItemNumber = this.listFileNames.SelectedIndex;
					if (nItemNumber != -1)
					{
						this.listFileNames.Items.RemoveAt(nItemNumber);
						if (nItemNumber < this.listFileNames.Items.Count)
							this.listFileNames.SelectedIndex = nItemNumber;
						else if (this.listFileNames.Items.Count > 0)
							this.listFileNames.SelectedIndex = this.listFileNames.Items.Count - 1;
						this.SetNodeText();
					}
				}
			}  // end class EditForm
		}  // end class TreeNodeFilenameAndLine

	}
}
