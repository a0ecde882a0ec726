/*
 * Shows one rule as an owner-drawn list, one row per rule part, and lets the user edit parameter
 * values by clicking their hyperlinked text. UpdateUI rebuilds the rows in a fixed order: event,
 * positive conditions, actions, then negative conditions. HandleItemDrawAndMeasure lays each row
 * out by merging a shared localized template wrapper with the row's own display parts, and both
 * painting and width measurement go through it. Mouse handlers hit-test hyperlinks to track hover
 * state and redraw rows. A click resolves an editor for the parameter's definition by reflection,
 * edits a clone, writes it back on OK and raises UserEditedRulePart.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Rules.UI.Interfaces;

namespace PELMEDEX.ThinClient.Rules.UI
{
	internal class RuleListBox : System.Windows.Forms.ListBox
	{
		/// <summary>
		/// Designer container. Dispose releases it only when it is non-null.
		/// </summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// Stored by ShowCheckboxes. No code here reads it for drawing or hit testing.
		/// </summary>
		private bool m_bShowCheckboxes;
		/// <summary>
		/// When true, RuleListBox_MouseDown ignores every click, so no editor opens. Hover
		/// highlighting in RuleListBox_MouseMove still runs.
		/// </summary>
		private bool m_bParameterValuesAreReadOnly;
		/// <summary>
		/// Rule currently shown. Set only through the Rule property so that the rows are rebuilt.
		/// MouseMove does nothing while it is null.
		/// </summary>
		private Rule m_rule;
		/// <summary>
		/// Underlined copy of the control font, used for hyperlink values in unselected rows. The
		/// selected-row variant below is also bold. Both are built from the font the control has
		/// during construction.
		/// </summary>
		private Font m_hyperlinkFont;
		private Font m_highlightHyperlinkFont;
		/// <summary>
		/// Built from BackColor at construction time only. The pen outlines unselected hyperlinks
		/// in that colour, overwriting a hover outline drawn earlier in the same place.
		/// </summary>
		private SolidBrush m_backBrush;
		private Pen m_backPen;
		/// <summary>
		/// Parameter index of the hyperlink under the mouse. It is filled by ref from
		/// IsPointInHyperlink in both mouse handlers and compared against each part's parameter
		/// index while drawing. -1 means none.
		/// </summary>
		private int m_hyperlinkPartIndex = -1;
		/// <summary>
		/// Row index that holds the hovered hyperlink, or -1. Only that row draws the focus
		/// rectangle, and MouseMove redraws the old and new rows when it changes.
		/// </summary>
		private int m_hyperlinkListIndex = -1;

		/// <summary>
		/// Switches to variable-height owner drawing with shared draw and measure handlers. It then
		/// loads the seven localized row templates into the static fields. Those fields are shared
		/// by every instance and reloaded each time one is constructed.
		/// </summary>
		public RuleListBox()
		{
			InitializeComponent();

			DrawItem += new DrawItemEventHandler(DrawListBoxItem);
			DrawMode = DrawMode.OwnerDrawVariable;

			MeasureItem += new MeasureItemEventHandler(RuleListBox_MeasureItem);

			// Both hyperlink fonts keep the base style and add underline; the selected variant
			// also adds bold. They must be made after InitializeComponent has applied the resource
			// font.
			m_hyperlinkFont = new Font(this.Font.FontFamily, this.Font.Size, 
				this.Font.Style | FontStyle.Underline);
			m_highlightHyperlinkFont = new Font(this.Font.FontFamily, this.Font.Size, 
				this.Font.Style | FontStyle.Underline | FontStyle.Bold);
			// A failure here is only traced. Any template not reached keeps its previous value,
			// which is the initial empty string for the first instance.
			try
			{
				EventDisplayFormatStr = PELMEDEX.ThinClient.Rules.Localization.LoadString("EVENT_LIST_STR");
				FirstConditionDisplayFormatStr = Localization.LoadString( "CONDITION_START_LABEL" );
				AfterConditionDisplayFormatStr = Localization.LoadString( "CONDITION_NEXT_LABEL" );
				FirstActionDisplayFormatStr = Localization.LoadString( "ACTION_FIRST_LABEL" );
				AfterActionDisplayFormatStr = Localization.LoadString( "ACTION_NEXT_LABEL" );
				FirstExceptionDisplayFormatStr = Localization.LoadString( "EXCEPTION_FIRST_LABEL" );
				AfterExceptionDisplayFormatStr = Localization.LoadString( "EXCEPTION_NEXT_LABEL" ); 
 
				// Each wrapper parses its template string into display parts.
				// HandleItemDrawAndMeasure later walks those parts, drawing literal text as is and
				// substituting the row's own parts at hyperlink placeholders.
				EventDisplayFormatWrapper.InitializeForRulePartString(EventDisplayFormatStr); 
				FirstConditionDisplayFormatWrapper.InitializeForRulePartString(FirstConditionDisplayFormatStr);
				AfterConditionDisplayFormatWrapper.InitializeForRulePartString(AfterConditionDisplayFormatStr);
				FirstActionDisplayFormatWrapper.InitializeForRulePartString(FirstActionDisplayFormatStr);
				AfterActionDisplayFormatWrapper.InitializeForRulePartString(AfterActionDisplayFormatStr);
				FirstExceptionDisplayFormatWrapper.InitializeForRulePartString(FirstExceptionDisplayFormatStr);
				AfterExceptionDisplayFormatWrapper.InitializeForRulePartString(AfterExceptionDisplayFormatStr);
			}
			catch (Exception ex)
			{
				TraceTopics.PersonalRules.exception(ex, "Exception encountered loading strings from resources.");
			}

			// Hover and click handling are attached only outside design mode.
			if (!DesignMode)
			{
				MouseEnter += new EventHandler(RuleListBox_MouseEnter);
				MouseLeave += new EventHandler(RuleListBox_MouseLeave);
				MouseMove += new MouseEventHandler(RuleListBox_MouseMove);
				MouseDown += new MouseEventHandler(RuleListBox_MouseDown);
			}

			m_backBrush = new SolidBrush(BackColor);
			m_backPen = new Pen(m_backBrush, 1);

			// Painting is done only in WM_PAINT, which together with the owner-draw mode keeps row
			// drawing under DrawListBoxItem.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}

		#region Properties

		/// <summary>
		/// Localized row templates. An event row uses one; conditions, actions and exceptions each
		/// have a first-row and a following-row template.
		/// </summary>
		public static string EventDisplayFormatStr = "";
		public static string FirstConditionDisplayFormatStr = "";
		public static string AfterConditionDisplayFormatStr = "";
		public static string FirstActionDisplayFormatStr = "";
		public static string AfterActionDisplayFormatStr = "";
		public static string FirstExceptionDisplayFormatStr = "";
		public static string AfterExceptionDisplayFormatStr = "";

		/// <summary>
		/// Parsed forms of the strings above, shared by all instances. Only their display parts are
		/// used, as layout templates.
		/// </summary>
		public static ObjectDisplayWrapper EventDisplayFormatWrapper = new ObjectDisplayWrapper();
		public static ObjectDisplayWrapper FirstConditionDisplayFormatWrapper = new ObjectDisplayWrapper();
		public static ObjectDisplayWrapper AfterConditionDisplayFormatWrapper = new ObjectDisplayWrapper();
		public static ObjectDisplayWrapper FirstActionDisplayFormatWrapper = new ObjectDisplayWrapper();
		public static ObjectDisplayWrapper AfterActionDisplayFormatWrapper = new ObjectDisplayWrapper();
		public static ObjectDisplayWrapper FirstExceptionDisplayFormatWrapper = new ObjectDisplayWrapper();
		public static ObjectDisplayWrapper AfterExceptionDisplayFormatWrapper = new ObjectDisplayWrapper();

		/// <summary>
		/// Plain flag with no side effects; changing it does not trigger a redraw.
		/// </summary>
		public bool ShowCheckboxes
		{
			get
			{
				return m_bShowCheckboxes;
			}
			set
			{
				m_bShowCheckboxes = value;
			}
		}

		/// <summary>
		/// Read on each mouse-down, so a change takes effect on the next click without any refresh.
		/// </summary>
		public bool ParameterValuesAreReadOnly
		{
			get
			{
				return m_bParameterValuesAreReadOnly;
			}
			set
			{
				m_bParameterValuesAreReadOnly = value;
			}
		}
		/// <summary>
		/// Setting the rule rebuilds every row and refreshes the control immediately. Assigning
		/// null clears the rows and zeroes the horizontal extent.
		/// </summary>
		public Rule Rule
		{
			get
			{
				return m_rule;
			}
			set
			{
				m_rule = value;

				// UpdateUI resets the extent only when a rule is present, so the null case is
				// handled here.
				if (value == null)
				{
					HorizontalExtent = 0;
				}

				UpdateUI();

				Refresh();
			}
		}

		/// <summary>
		/// Linear scan from the top for the first condition row whose Negative flag matches. It
		/// returns -1 when none exists, including when the list is empty.
		/// </summary>
		int FirstConditionInternal(bool FindNegative)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				if ((Items[i] as ObjectDisplayWrapper).m_rulePart is Condition 
					&& ((Condition)(Items[i] as ObjectDisplayWrapper).m_rulePart).Negative == FindNegative)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Same match as FirstConditionInternal but scanning from the bottom. Returns -1 when
		/// nothing matches.
		/// </summary>
		int LastConditionInternal(bool FindNegative )
		{
			for (int i = Items.Count - 1; i >= 0; i--)
			{
				if ((Items[i] as ObjectDisplayWrapper).m_rulePart is Condition
					&& ((Condition)(Items[i] as ObjectDisplayWrapper).m_rulePart).Negative == FindNegative )
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Exceptions are negative conditions, so with UpdateUI's order this is the first row after
		/// the actions.
		/// </summary>
		public int FirstExceptionIndex
		{
			get
			{
				return FirstConditionInternal(true);
			}
		}
		public int FirstConditionIndex
		{
			get
			{
				return FirstConditionInternal(false);
			}
		}

		/// <summary>
		/// Index of the last negative-condition row, or -1 when there is none.
		/// </summary>
		public int LastExceptionIndex
		{
			get
			{
				return LastConditionInternal(true);
			}
		}
		public int LastConditionIndex
		{
			get
			{
				return LastConditionInternal(false);
			}
		}
		/// <summary>
		/// First row holding an Action, or -1. HandleItemDrawAndMeasure compares against it to pick
		/// the first-action template.
		/// </summary>
		public int FirstActionindex
		{
			get
			{
				for (int i = 0; i < Items.Count; i++)
				{
					if ((Items[i] as ObjectDisplayWrapper).m_rulePart is Action)
						return i;
				}
				return -1;
			}
		}
		public int LastActionIndex
		{
			get
			{
				for (int i = Items.Count - 1; i >= 0; i--)
				{
					if ((Items[i] as ObjectDisplayWrapper).m_rulePart is Action)
						return i;
				}
				return -1;
			}
		}
		int EventIndex
		{
			get
			{
				if (Items.Count > 0 
					&& Items[0] is Event)
					return 0;
				return -1;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Matches by Name plus Negative rather than by reference, so a copy of a condition selects
		/// its row. The first match wins, and no match leaves the selection unchanged.
		/// </summary>
		public void SelectCondition(Condition ConditionToShow)
		{
			if (ConditionToShow == null)
				return;

			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i] is ObjectDisplayWrapper)
				{
					ObjectDisplayWrapper wrapper = (ObjectDisplayWrapper)Items[i];
					if (wrapper.m_rulePart is Condition)
					{
						Condition cond = (Condition)wrapper.m_rulePart;
						if (cond.Name == ConditionToShow.Name && cond.Negative == ConditionToShow.Negative)
						{
							SelectedIndex = i;
							return;
						}
					}
				}
			}
		}
		/// <summary>
		/// Matches on Name only. With two actions of the same name, the earlier row is selected.
		/// </summary>
		public void SelectAction(Action ActionToShow)
		{
			if (ActionToShow == null)
				return;

			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i] is ObjectDisplayWrapper)
				{
					ObjectDisplayWrapper wrapper = (ObjectDisplayWrapper)Items[i];
					if (wrapper.m_rulePart is Action)
					{
						Action action = (Action)wrapper.m_rulePart;
						if (action.Name == ActionToShow.Name)
						{
							SelectedIndex = i;
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds one row per condition whose Negative flag equals LoadNegative, keeping the rule's
		/// list order. Every entry of ConditionList is cast to Condition. The wrapper is added to
		/// Items before it is initialized.
		/// </summary>
		void AddConditionObjectDisplayWrappers(bool LoadNegative )
		{
			if (m_rule.ConditionList.Count > 0)
			{
				ObjectDisplayWrapper odWrapper = null;
				for (int i = 0; i < m_rule.ConditionList.Count; i++)
				{
					if (((Condition)m_rule.ConditionList[i]).Negative == LoadNegative)
					{
						odWrapper = new ObjectDisplayWrapper();
						Items.Add(odWrapper);
						odWrapper.InitializeForCondition((Condition)m_rule.ConditionList[i]);
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds every row from the current rule and resets the horizontal scrollbar. It is
		/// called after any edit, so the selection is lost and has to be restored by the caller.
		/// </summary>
		public void UpdateUI()
		{
			if (!DesignMode)
			{
				Items.Clear();

				ObjectDisplayWrapper odWrapper = null;

				if (Rule != null)
				{
					if (Rule.Event != null)
					{
						odWrapper = new ObjectDisplayWrapper();
						Items.Add(odWrapper);
						odWrapper.InitializeForEvent(Rule.Event);
					}

					// Positive conditions go after the event and exceptions after the actions. The
					// first/last index properties and the first-row template choice depend on this
					// order.
					AddConditionObjectDisplayWrappers(false);

					if (Rule.ActionList.Count > 0)
					{
						for (int i = 0; i < Rule.ActionList.Count; i++)
						{
							odWrapper = new ObjectDisplayWrapper();
							Items.Add(odWrapper);
							odWrapper.InitializeForAction((Action)Rule.ActionList[i]);
						}
					}

					AddConditionObjectDisplayWrappers(true);

					// Measures every row off screen. Example: with a widest row of 520 pixels in a
					// 400-pixel control, the scrollbar is shown with an extent of 520.
					int MaxWidth = MaxItemWidth;
					if (MaxWidth > Width)
					{
						HorizontalScrollbar = true;
						HorizontalExtent = MaxWidth;
					}
					else
					{
						HorizontalScrollbar = false;
						HorizontalExtent = 0;
					}
				}
			}
		}
		#endregion

		#region Overrides
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed designer components are released here. The fonts, brush and pen fields
			// are not disposed in this method.
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Controle Event Handlers

		/// <summary>
		/// Repaints one row immediately, outside the paint cycle, through a fresh Graphics.
		/// Out-of-range indexes are ignored. Only the Selected state is carried over, so the hover
		/// outline logic sees focus-free rows.
		/// </summary>
		void DrawItemAtIndex(int Idx)
		{
			if (Idx >= 0 && Idx < Items.Count)
			{
				DrawItemEventArgs args = new DrawItemEventArgs( 
					CreateGraphics(), 
					Font, 
					GetItemRectangle(Idx), 
					Idx, 
					(Idx == SelectedIndex) ? DrawItemState.Selected : DrawItemState.None,
					ForeColor,
					BackColor);

				DrawListBoxItem(null,args);
			}
		}
		/// <summary>
		/// Paint handler for both real WM_DRAWITEM events and DrawItemAtIndex, which passes a null
		/// sender. It clears the row background first, then lays out the text.
		/// </summary>
		void DrawListBoxItem( object sender, DrawItemEventArgs e)
		{
			if (DesignMode) 
				return;

			e.DrawBackground();

			int height = 0;
			int width = 0;
			HandleItemDrawAndMeasure(e.Index,
				e.Graphics,
				e.Bounds, 
				ref height, 
				ref width, 
				true, 
				(e.State & DrawItemState.Selected) == DrawItemState.Selected);

		}

		/// <summary>
		/// Measures text more tightly than MeasureString by taking the bounds of one character
		/// range covering the whole string, inside a 1000-by-1000 layout box. Callers only use it
		/// for non-empty text.
		/// </summary>
		int MeasureDisplayStringWidth(Graphics graphics, string text, Font font)
		{
			StringFormat format = new StringFormat();
			RectangleF rect = new RectangleF(0, 0, 1000, 1000);
			CharacterRange[] ranges = {new CharacterRange(0, text.Length)}; 
			Region[] regions = new Region[1];
			format.SetMeasurableCharacterRanges(ranges);
			regions = graphics.MeasureCharacterRanges(text, font, rect, format);
			rect = regions[0].GetBounds(graphics);
			// The right edge plus one is truncated. Example: a region ending at 57.3 gives
			// (int)58.3 = 58 pixels.
			return (int)(rect.Right + 1.0f);
		}

		/// <summary>
		/// Applies the resource values for the control, including the font that the constructor
		/// copies into the hyperlink fonts.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleListBox));
			this.SuspendLayout();
			// 
			// RuleListBox
			// 
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Resets the cursor on enter and leave so a hand cursor from a hyperlink never persists
		/// outside the control.
		/// </summary>
		private void RuleListBox_MouseEnter(object sender, EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}
		private void RuleListBox_MouseLeave(object sender, EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Hover tracking. On a hyperlink it shows the hand cursor and, if the hovered row changed,
		/// redraws the old and new rows to move the focus outline. Off a hyperlink it clears the
		/// tracked row and redraws it.
		/// </summary>
		private void RuleListBox_MouseMove( object sender, MouseEventArgs e )
		{ 
			if (m_rule != null)
			{
				// Uses the current screen position converted to client coordinates rather than the
				// event's location.
				Point pt = PointToClient(Control.MousePosition); 
				int nIndex = IndexFromPoint(pt);
		
				if ( nIndex != -1 
					&& nIndex < Items.Count )
				{
					ObjectDisplayWrapper odWrapper = (ObjectDisplayWrapper)Items[nIndex];
					if (odWrapper != null)
					{
						StringPart stringPart = null;
						// On a hit, stringPart and m_hyperlinkPartIndex are filled by ref, and the
						// row's redraw then outlines the part with that parameter index.
						if (odWrapper.IsPointInHyperlink(pt, ref stringPart, ref m_hyperlinkPartIndex))
						{
							this.Cursor = System.Windows.Forms.Cursors.Hand;
							if (m_hyperlinkListIndex != nIndex)
							{
								int nOldHyperIdx = m_hyperlinkListIndex;
								m_hyperlinkListIndex = nIndex;
								if (nOldHyperIdx != -1)
								{
									DrawItemAtIndex(nOldHyperIdx);
								}
								DrawItemAtIndex(nIndex);
							}
							return;
						}
					}
				}
				// The pointer is not over any hyperlink, so the previously outlined row is redrawn
				// once without its outline.
				if (m_hyperlinkListIndex != -1)
				{
					int nOldHyperIdx = m_hyperlinkListIndex;
					m_hyperlinkListIndex = -1;
					DrawItemAtIndex(nOldHyperIdx);
				}
			}
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Click-to-edit flow: hit-test a hyperlink and build an editor from the parameter's
		/// definition. The editor works on a clone of the parameter, and on OK the clone replaces
		/// the original at the same index. The rows are rebuilt, the clicked row is reselected, and
		/// UserEditedRulePart fires. Any failure ends in one message box built from errorStr.
		/// </summary>
		private void RuleListBox_MouseDown( object sender, MouseEventArgs e )
		{
			if (!m_bParameterValuesAreReadOnly)
			{
				Point pt = PointToClient(Control.MousePosition); 
				int nIndex = IndexFromPoint(pt);

				if ( nIndex != -1 
					&& nIndex < Items.Count )
				{
					ObjectDisplayWrapper odWrapper = (ObjectDisplayWrapper)Items[nIndex];
					if (odWrapper != null)
					{
						StringPart stringPart = null;
						// Without a hyperlink hit, clicks do nothing here beyond the list box's
						// own selection handling.
						if (odWrapper.IsPointInHyperlink(pt, ref stringPart, ref m_hyperlinkPartIndex))
						{
							IRulePartEditControl editor = null;
							string errorStr = "";
							EditPart partToEdit = EditPart.EditCondition;
							Parameter parm = null;
							if (odWrapper.m_rulePart is Condition)
							{
								editor = GetEditorForConditionParameter(
									(Condition)odWrapper.m_rulePart,
									stringPart.m_parameterIndex, 
									ref errorStr);
								// Editing a clone means a cancelled dialog leaves the rule
								// untouched.
								parm = (Parameter)((Condition)odWrapper.m_rulePart).AllParameters[stringPart.m_parameterIndex].Clone();
							}
							else if ( odWrapper.m_rulePart is Action)
							{
								partToEdit = EditPart.EditAction;
								parm = 	(Parameter)((Action)odWrapper.m_rulePart).AllParameters[stringPart.m_parameterIndex].Clone();
								editor = GetEditorForActionParameter(
									(Action)odWrapper.m_rulePart, 
									stringPart.m_parameterIndex, 
									ref errorStr);
							}
							else
							{
								errorStr = PELMEDEX.ThinClient.Rules.Localization.LoadString("DONT_KNOW_HOW_TO_EDIT_THAT_TYPE_OF_VALUE");
							}

							if (editor != null)
							{
								// Initialize gets the rule, part kind, parameter index and clone.
								// On failure the reason is wrapped in the could-not-initialize
								// message and editor is set to null so the error box below reports
								// it.
								if (!editor.Initialize(Rule, 
									partToEdit,
									stringPart.m_parameterIndex, 
									parm,
									ref errorStr))
								{
									editor = null;
									string failStr = PELMEDEX.ThinClient.Rules.Localization.LoadString("EDIT_CONTROL_COULD_NOT_BE_INITIALIZED");

									// An initializer that failed without giving a reason gets the
									// localized no-reason text instead.
									if (errorStr == null
										|| errorStr.Length == 0)
									{
										errorStr = PELMEDEX.ThinClient.Rules.Localization.LoadString("REASON_NO_REASON");
									}

									errorStr = string.Format(failStr, errorStr);
								}
								else
								{
									// Every editor is disposed by casting it to Form, so any class
									// that resolves to an editor must derive from Form.
									if (editor.Show(this) == DialogResult.OK)
									{
										// Insert at the index, then remove the old value now
										// shifted to index+1, which replaces the parameter in
										// place. Example: for index 1 in [a, b, c], inserting b'
										// gives [a, b', b, c], and removing index 2 leaves [a, b',
										// c].
										if (odWrapper.m_rulePart is Condition)
										{
											((Condition)odWrapper.m_rulePart).ParameterList.Insert(stringPart.m_parameterIndex, parm);
											((Condition)odWrapper.m_rulePart).ParameterList.RemoveAt(stringPart.m_parameterIndex+1);
										}
										else if (odWrapper.m_rulePart is Action)
										{
											((Action)odWrapper.m_rulePart).ParameterList.Insert(stringPart.m_parameterIndex, parm);
											((Action)odWrapper.m_rulePart).ParameterList.RemoveAt(stringPart.m_parameterIndex+1);
										}
										// Reselects the clicked row only if the rebuilt list still
										// has that many rows.
										UpdateUI();
										if (nIndex >= 0 && nIndex < Items.Count)
											SelectedIndex = nIndex;
										// The edited rule part is passed as sender with null event
										// args.
										if (UserEditedRulePart != null)
											UserEditedRulePart(odWrapper.m_rulePart, null);
									}
									((Form)editor).Dispose();
								}
							}

							// Reached when no editor could be created or Initialize failed. An
							// empty reason becomes the generic creation-failure text.
							if (editor == null)
							{
								if (errorStr.Length == 0)
								{
									errorStr = PELMEDEX.ThinClient.Rules.Localization.LoadString("FAILURE_CREATING_EDIT_CONTROL");
								}

								string unknownEditorString = PELMEDEX.ThinClient.Rules.Localization.LoadString("NO_EDITOR_GENERIC");
								// The message gets six values: the reason, the rule label, the
								// part kind, the parameter index, and the parameter's label and
								// datatype, or "?" when no clone was made. partToEdit stays
								// EditCondition for rows that are neither conditions nor actions.
								unknownEditorString = string.Format(unknownEditorString,
									errorStr,
									Rule.Label,
									partToEdit,
									stringPart.m_parameterIndex, 
									(parm != null) ? (object)parm.Def.Label : "?",
									(parm != null) ? (object)parm.Def.Datatype : "?");
 
								LocalizedMessageBox.Show(this,
									unknownEditorString,
									PELMEDEX.ThinClient.Rules.Localization.LoadString("CLIENT_RULES_TITLE"));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null and leaves ErrorString unchanged when the index is outside the condition
		/// definition's parameter list. The caller then reports the generic creation failure.
		/// </summary>
		IRulePartEditControl GetEditorForConditionParameter(Condition editCond, int ParmIndex, ref string ErrorString)
		{
			IRulePartEditControl editControl = null;
			
			if ( ParmIndex >= 0 && ParmIndex < editCond.Def.ParameterDefList.Count )
			{
				editControl = GetEditorForParameterDef(editCond.Def.ParameterDefs[ParmIndex],
					ref ErrorString);
			}
			return editControl;
		}
		IRulePartEditControl GetEditorForActionParameter(Action editAct, int ParmIndex, ref string ErrorString)
		{
			IRulePartEditControl editControl = null;
			
			if ( ParmIndex >= 0 && ParmIndex < editAct.Def.ParameterDefList.Count )
			{
				editControl = GetEditorForParameterDef(editAct.Def.ParameterDefs[ParmIndex],
					ref ErrorString);
			}
			
			return editControl;
		}
		
		/// <summary>
		/// Returns the value of the first option whose name matches exactly (case-sensitive), or
		/// null if none matches or there are no options.
		/// </summary>
		string GetEditorOption(ParameterDef parmDef,  string OptionName)
		{
			string OptionVal = null;

			if (parmDef != null && OptionName != null && parmDef.Editor.EditorOptions != null)
			{
				foreach (EditorOption option in parmDef.Editor.EditorOptions)
				{
					if (option.Name != null && option.Name == OptionName)
					{
						OptionVal = option.Value;
						break;
					}
				}
			}
			return OptionVal;
		}
		
		/// <summary>
		/// Resolves and configures an editor from the parameter's Editor assembly and class. With
		/// no assembly, legacy class names map to GenericEditor modes or GenericChoiceList and are
		/// looked up in this assembly under its UI namespace, with title, label and data-source
		/// options read from the definition. Every failure sets ErrorString and returns null.
		/// </summary>
		IRulePartEditControl GetEditorForParameterDef(ParameterDef parmDef, ref string ErrorString)
		{
			string asm = "";
			string cls = "";
			IRulePartEditControl editControl = null;
 
			GenericEditor.EditorMode GenericEditorMode = GenericEditor.EditorMode.StraightStrings;

			if (parmDef.Editor != null)
			{
				asm = parmDef.Editor.Assembly;
				cls = parmDef.Editor.Class;
			}

			if (asm == null) asm = "";

			string Title = null;
			string ValueLabel = null;
			string ValuesLabel = null;

			string DataSource = null;
			string DataSourceFallback = null;
			string ListColumnHeader = null;
			string DataType = null;

			// Only class names without an assembly are remapped. Unknown names are kept, and names
			// are compared in lower case, so "TimeEditor" and "timeeditor" both select
			// GenericEditor in Time mode.
			if (asm.Length == 0
				&& cls.Length > 0)
			{
				#region Map from old editor style to new ones in this assembly
				switch(cls.ToLower())
				{
					case "phonenumbereditor" :
						cls = "GenericEditor";
						GenericEditorMode = GenericEditor.EditorMode.PhoneNumber;
						break;
					case "userstatuseditor" :
						cls = "GenericEditor";
						GenericEditorMode = GenericEditor.EditorMode.UserStatus;
						break;
					case "stringeditor" :
						cls = "GenericEditor";
						GenericEditorMode = GenericEditor.EditorMode.StraightStrings;
						break;
					case "phonenumberclassificationeditor": 
						cls = "GenericChoiceList";
						break;
					case "timeeditor" :
						cls = "GenericEditor";
						GenericEditorMode = GenericEditor.EditorMode.Time;
						break;
					case "dateeditor" :
						cls = "GenericEditor";
						GenericEditorMode = GenericEditor.EditorMode.Date;
						break;
					case "attributeeditor" :
						cls = "GenericEditor";
						GenericEditorMode = GenericEditor.EditorMode.StraightStrings;
						break;
					case "picklocalwavfile" :
						cls = "GenericEditor";
						GenericEditorMode = GenericEditor.EditorMode.LocalAudioFile;
						break;
					case "devicetypeeditor" :
						cls = "GenericEditor";
						GenericEditorMode = GenericEditor.EditorMode.DeviceType;
						break;
					case "emaileditor" :
						cls = "GenericEditor";
						GenericEditorMode = GenericEditor.EditorMode.StraightStrings;
						break;
				}
				#endregion
			}
			
			// Only local classes are prefixed with the namespace; a class from a named assembly
			// must already be fully qualified. Example: "GenericChoiceList" becomes
			// "PELMEDEX.ThinClient.Rules.UI.GenericChoiceList".
			if (asm.Length == 0 && cls.Length > 0)
			{
				if (cls == "GenericEditor" || cls == "GenericChoiceList")
				{
					Title = GetEditorOption(parmDef, "Title");
					ValueLabel = GetEditorOption(parmDef, "ValueLabel");
					ValuesLabel = GetEditorOption(parmDef, "ValuesLabel");
				}

				if (cls == "GenericChoiceList")
				{
					DataType = GetEditorOption(parmDef, "DataType");
					DataSource = GetEditorOption(parmDef, "DataSource");
					DataSourceFallback = GetEditorOption(parmDef, "DataSourceFallback");
					ListColumnHeader = GetEditorOption(parmDef, "ColumnHeader");
				}

				cls = "PELMEDEX.ThinClient.Rules.UI."+cls;
			}

			if (cls.Length > 0)
			{
				Assembly assembly;
				// An empty assembly name means this assembly. Otherwise the load is attempted, and
				// a failure is traced and reported below as unable to load the assembly.
				if (asm.Length == 0)
				{
					assembly = Assembly.GetExecutingAssembly();
				}
				else
				{
					try
					{
						assembly = Assembly.Load(asm);
					}
					catch (Exception exLoad)
					{
						TraceTopics.PersonalRules.exception(exLoad, "Unable to load editor assembly.");
						assembly = null;
					}
				}
				
				if (assembly != null)
				{
					object objectToCreate = null;
					try
					{
						// CreateInstance returns null when the type is not found, so a missing
						// class lands in the not-creatable branch below.
						objectToCreate = assembly.CreateInstance(cls);
					}
					catch (Exception ex)
					{
						TraceTopics.PersonalRules.exception(ex, "Unable to create editor control of '{}'", cls);
						ErrorString = PELMEDEX.ThinClient.Rules.Localization.LoadString("EXCEPTION_CAUGHT_CREATING_EDITOR");
						ErrorString = string.Format(ErrorString, ((ex.Message != null) ? ex.Message : "?" ));
					}

					GenericEditor genEditForm = null;
					// A created plug-in is not an editor by itself; it is hosted inside a new
					// GenericEditor in PlugIn mode, which then stands in for it.
					if (objectToCreate is IGenericEditorPlugIn)
					{
						try
						{
							genEditForm = new GenericEditor();
							GenericEditorMode = GenericEditor.EditorMode.PlugIn;
							if (genEditForm != null)
							{
								genEditForm.PlugIn = (IGenericEditorPlugIn)objectToCreate;
								objectToCreate = genEditForm;
							}
							else
								objectToCreate = null;
						}
						catch (Exception ex2)
						{
							TraceTopics.PersonalRules.exception(ex2, "Unable to create generic editor control.  This goes on the non-cool list becuase now we're going to zing the edit.");
							ErrorString = PELMEDEX.ThinClient.Rules.Localization.LoadString("EXCEPTION_CAUGHT_CREATING_GENERIC_EDITOR");
							ErrorString = string.Format(ErrorString, ((ex2.Message != null) ? ex2.Message : "?" ));
							objectToCreate = null;
						}
					}
					// The created object must implement IRulePartEditControl, otherwise the error
					// names the assembly and class.
					if (objectToCreate != null)
					{
						if (objectToCreate is IRulePartEditControl)
						{
							editControl = (IRulePartEditControl)objectToCreate;
							if (objectToCreate is GenericChoiceList)
							{
								((GenericChoiceList)objectToCreate).EditorTitle = Title;
								((GenericChoiceList)objectToCreate).EditorDataType = DataType;
								((GenericChoiceList)objectToCreate).EditorDataSource = DataSource;
								((GenericChoiceList)objectToCreate).EditorDataSourceFallback = DataSourceFallback;
								((GenericChoiceList)objectToCreate).EditorChoicListColumnHeader = ListColumnHeader;
								((GenericChoiceList)objectToCreate).EditorSingleValueLabel = ValueLabel;
							}
							if (objectToCreate is GenericEditor)
							{
								((GenericEditor)objectToCreate).Mode = GenericEditorMode;
								// Title and labels are copied only for built-in modes; a plug-in
								// host gets just its mode.
								if (GenericEditorMode != GenericEditor.EditorMode.PlugIn)
								{
									((GenericEditor)objectToCreate).StraightStringTitle = Title;
									((GenericEditor)objectToCreate).StraightStringValueLabel = ValueLabel;
									((GenericEditor)objectToCreate).StraightStringValuesLabel = ValuesLabel;
								}
							}
						}
						else
						{
							ErrorString = PELMEDEX.ThinClient.Rules.Localization.LoadString("CONTROL_DOES_NOT_IMPLEMENT_IRulePartEditControl");
							ErrorString = string.Format(ErrorString, asm, cls);
						}
					}
					else
					{
						ErrorString = PELMEDEX.ThinClient.Rules.Localization.LoadString("CONTROL_NOT_CREATABLE");
						ErrorString = string.Format(ErrorString, asm, cls);
					}
				}
				else
				{
					ErrorString = PELMEDEX.ThinClient.Rules.Localization.LoadString("UNABLE_TO_LOAD_ASSEMBLY");
					ErrorString = string.Format(ErrorString, asm);
				}
			}
			else
				ErrorString = PELMEDEX.ThinClient.Rules.Localization.LoadString("NO_EDIT_CONTROL_CLASS_SPECIFIED");
			
			return editControl;
		}

		/// <summary>
		/// Shared layout routine for painting and measuring one row. It picks a template by part
		/// kind and position (first condition, action or exception versus later ones), then walks
		/// the template's parts left to right, or right to left under RightToLeft. Literal parts
		/// draw in the control font. A hyperlink placeholder draws each of the row's own display
		/// parts instead, recording their rectangles on the parts. Text is drawn even when DrawIt
		/// is false; DrawIt only controls the empty fallback draws. Exceptions are traced and
		/// swallowed.
		/// </summary>
		void HandleItemDrawAndMeasure(int Index,
			Graphics g,
			Rectangle rect , 
			ref int DrawHeight, 
			ref int DrawWidth, 
			bool DrawIt, 
			bool IsSelected)
		{
			try
			{
				if (Index >= 0 
					&& Index < Items.Count)
				{
					// DrawWidth starts at zero and is set only after the row's own parts are laid
					// out, so a row without a hyperlink placeholder reports width 0. DrawHeight is
					// never changed.
					DrawWidth = 0;

					if (Items[Index] != null)
					{
						ObjectDisplayWrapper odWrapper = (ObjectDisplayWrapper)Items[Index];
						if (odWrapper != null)
						{
							// Rows of any other kind get no template and draw nothing beyond the
							// background.
							ObjectDisplayWrapper odwToDraw = null;
							if (odWrapper.m_rulePart is Event)
							{
								odwToDraw = EventDisplayFormatWrapper;
							}
							else if (odWrapper.m_rulePart is Condition)
							{
								Condition cond = odWrapper.m_rulePart as Condition;
								if (!cond.Negative)
								{
									// A positive condition uses the first-condition template only
									// on the topmost positive-condition row; exceptions work the
									// same way with FirstExceptionIndex.
									if (Index == FirstConditionIndex)
									{
										odwToDraw = FirstConditionDisplayFormatWrapper;
									}
									else
									{
										odwToDraw = AfterConditionDisplayFormatWrapper;
									}
								}
								else if (cond.Negative)
								{
									if (Index == FirstExceptionIndex)
									{
										odwToDraw = FirstExceptionDisplayFormatWrapper;
									}
									else
									{
										odwToDraw = AfterExceptionDisplayFormatWrapper;
									}
								}
							}
							else if (odWrapper.m_rulePart is Action)
							{
								if (Index == FirstActionindex)
								{
									odwToDraw = FirstActionDisplayFormatWrapper;
								}
								else
								{
									odwToDraw = AfterActionDisplayFormatWrapper;
								}
							}

							SizeF measurement;
							// Layout starts at the left edge, or at the right edge for
							// right-to-left, and the x position moves by each measured width. With
							// the empty rectangle used for measuring, this starts at 0.
							Point drawPoint = new Point(
								(RightToLeft == RightToLeft.Yes) ? rect.Right : rect.Left, 
								rect.Top);
							if (odwToDraw != null
								&& odwToDraw.m_displayParts != null)
							{
								string DisplayValue = null;
								StringPart hyperlinkPart = null;
								for (int i = 0; i < odwToDraw.m_displayParts.Count; i++)
								{
									StringPart stringPart = odwToDraw.m_displayParts[i] as StringPart;
									// A hyperlink-flagged template part is a placeholder: the
									// row's own display parts are drawn here in place of its text.
									if (stringPart.m_bIsHyperlinkString)
									{
										if (odWrapper.m_displayParts != null)
										{
											Font hFont = null;
											
											if (IsSelected)
												hFont = m_highlightHyperlinkFont;
											else
												hFont = m_hyperlinkFont;

											// Each own part is drawn in turn. The hyperlink font
											// applies only to parts whose returned hyperlinkPart
											// is flagged as a hyperlink.
											for (int j = 0; j < odWrapper.m_displayParts.Count; j++)
											{
												if (odWrapper.GetDisplayPartDisplayString(j, ref DisplayValue, ref hyperlinkPart))
												{
													if (hyperlinkPart.m_bIsHyperlinkString)
													{
														// The MeasureString width is replaced by the tighter
														// range measurement for non-empty text; an empty
														// string keeps MeasureString's result.
														measurement = g.MeasureString(DisplayValue, hFont);
														if (DisplayValue.Length > 0)
														{
															measurement.Width = MeasureDisplayStringWidth(g, DisplayValue,
																hFont);
														}

														using (StringFormat format = new StringFormat())
														{
															if (RightToLeft == RightToLeft.Yes)
															{
																format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
															}

															if (IsSelected)
															{
																g.DrawString(DisplayValue, hFont,
																	SystemBrushes.HighlightText,
																	drawPoint, format);
															}
															else
															{
																g.DrawString(DisplayValue, hFont,
																	Brushes.Blue,
																	drawPoint, format);

																Rectangle textRect;
																if ( RightToLeft == RightToLeft.Yes ) 
																{
																	textRect = new Rectangle(drawPoint.X-(int)measurement.Width,
																		drawPoint.Y, (int)measurement.Width,
																		(int)measurement.Height);
																}
																else
																{
																	textRect = new Rectangle(drawPoint.X,
																		drawPoint.Y, (int)measurement.Width,
																		(int)measurement.Height);
																}

																// Only the hovered part in the hovered row of an
																// unselected row gets the dotted focus outline;
																// other hyperlinks are outlined in the background
																// colour.
																if (m_hyperlinkPartIndex == hyperlinkPart.m_parameterIndex
																	&& Index == m_hyperlinkListIndex
																	&& !IsSelected)
																{
																	ControlPaint.DrawFocusRectangle(g, textRect, ForeColor, BackColor);
																}
																else if (m_backPen != null)
																{
																	g.DrawRectangle(m_backPen, textRect);
																}
															}
														}
													}
													else
													{
														measurement = g.MeasureString(DisplayValue, Font);
														if (DisplayValue.Length > 0)
														{
															measurement.Width = MeasureDisplayStringWidth(g, DisplayValue,
																Font);
														}

														using (StringFormat format = new StringFormat())
														{
															if (RightToLeft == RightToLeft.Yes)
															{
																format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
															}

															if (IsSelected)
															{
																g.DrawString(DisplayValue, Font,
																	SystemBrushes.HighlightText,
																	drawPoint, format);
															}
															else
															{
																g.DrawString(DisplayValue, Font,
																	Brushes.Black,
																	drawPoint, format);
															}
														}
													}
													{
														// Stores where this part was drawn on the part
														// itself, then advances the x position. Example:
														// left to right from x=40 with a 58-pixel part, the
														// rectangle starts at 40 and the next part starts at
														// 98.
														Point pt = drawPoint;
														if (RightToLeft == RightToLeft.Yes)
														{
															pt = new Point(drawPoint.X-(int)measurement.Width, drawPoint.Y);
														}
														hyperlinkPart.m_dispRect.Location = pt;
														hyperlinkPart.m_dispRect.Size = 
															new Size((int)measurement.Width, (int)measurement.Height);

														if ( RightToLeft == RightToLeft.Yes ) 
														{
															drawPoint.X = drawPoint.X - (int)measurement.Width;
														}
														else
															drawPoint.X = drawPoint.X + (int)measurement.Width;
													}
												}
											}
											// Right to left, the width is the distance already
											// moved from the right edge. Example: starting at 300
											// and ending at 180 gives 120.
											if ( RightToLeft == RightToLeft.Yes ) 
											{
												DrawWidth = rect.Right-drawPoint.X;
											}
											else
											{
												DrawWidth = drawPoint.X;
											}
										}
									}
									else
									{
										// Literal template text: measured, drawn and advanced the
										// same way, but it does not update DrawWidth.
										DisplayValue = stringPart.m_stringPart;

										measurement = g.MeasureString(DisplayValue, Font);
										if (DisplayValue.Length > 0)
										{
											measurement.Width = MeasureDisplayStringWidth(g, DisplayValue,
												Font);
										}

										using (StringFormat format = new StringFormat())
										{
											if (RightToLeft == RightToLeft.Yes)
											{
												format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
											}

											if (IsSelected)
											{
												g.DrawString(DisplayValue, Font,
													SystemBrushes.HighlightText,
													drawPoint, format);
											}
											else
											{
												g.DrawString(DisplayValue, Font,
													Brushes.Black,
													drawPoint, format);
											}
										}

										// Right to left the layout moves leftward, so the width is
										// subtracted.
										if (RightToLeft == RightToLeft.Yes)
										{
											drawPoint.X = drawPoint.X - (int)measurement.Width;
										}
										else
											drawPoint.X = drawPoint.X + (int)measurement.Width;
									}
								}
							}
						}
					}
					else if (DrawIt)
					{
						// For a null item or an out-of-range index, an empty string is drawn only
						// when painting.
						string str = "";
						g.DrawString(str, Font, Brushes.Black, rect);
					}
				}
				else if (DrawIt)
				{
					string str = "";
					g.DrawString(str, Font, Brushes.Black, rect);
				}
			}
			catch (Exception ex)
			{
				PELMEDEX.ThinClient.Rules.TraceTopics.PersonalRules.exception(ex,
					"Exception caught in HandleItemDrawAndMeasure");
			}
		}
		/// <summary>
		/// Measuring passes an empty rectangle, so the width comes back as the row's laid-out
		/// extent from x=0. The height stays the default ItemHeight, because
		/// HandleItemDrawAndMeasure never changes it.
		/// </summary>
		private void RuleListBox_MeasureItem( object sender, MeasureItemEventArgs e )
		{
			int height = e.ItemHeight;
			int width = e.ItemWidth;
			HandleItemDrawAndMeasure(e.Index,
				e.Graphics, 
				new Rectangle(), 
				ref height,
				ref width,
				false, 
				false );
			e.ItemHeight = height;
			e.ItemWidth = width;
		}

		#endregion

		public event EventHandler UserEditedRulePart;

		/// <summary>
		/// Lays out every row on a 1-by-1 bitmap and returns the largest width, or 0 for an empty
		/// list. UpdateUI compares it with Width to decide on the horizontal scrollbar.
		/// </summary>
		public int MaxItemWidth
		{
			get
			{
				int fct = 0;
				int height = 0;
				int TestWidth = 0;

				Graphics g = Graphics.FromImage(new Bitmap(1, 1));	// measuring also draws its text: off screen, not over the first row

				try
				{
					Rectangle rectDummy = new Rectangle();
					for (int i = 0; i < Items.Count; i++)
					{
						HandleItemDrawAndMeasure(i,
							g,
							rectDummy, 
							ref height,
							ref TestWidth,
							false, 
							false );

						// Keeps the running maximum. Example: row widths 210, 520 and 330 give
						// 520.
						if (TestWidth > fct)
							fct = TestWidth;
					}
				}
				catch (Exception ex)
				{
					PELMEDEX.ThinClient.Rules.TraceTopics.PersonalRules.exception(ex,
						"Exception encountered in MaxItemWidth");
				}
				finally
				{
					g.Dispose();
				}

				return fct;
			}
		}
	}
}
