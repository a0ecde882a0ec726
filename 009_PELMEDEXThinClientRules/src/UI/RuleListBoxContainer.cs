using System;
using System.Drawing.Drawing2D;
//////////////////////////////////////////////////////////////////////////////////////////
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
//////////////////////////////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////////////////////////////
namespace PELMEDEX.ThinClient.Rules.UI
{
	/// <summary>
	///		Container class managing the Rule List Box including the Up, Down and Delete buttons.  Also provides
	///		an edit field for the name of the rule. 
	/// </summary>
	internal class RuleListBoxContainer : UserControl
	{
		private System.Windows.Forms.ImageList buttonPics;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel panelRuleGeneral;
		private System.Windows.Forms.Panel panelRuleParts;
		private System.Windows.Forms.Button Delete;
		private System.Windows.Forms.Button Down;
		private System.Windows.Forms.Button Up;
		private RuleListBox UserRule;
		private System.Windows.Forms.Label labelRuleName;
		private System.Windows.Forms.TextBox ruleName;
		private System.Windows.Forms.CheckBox ruleIsActive;
		public event System.EventHandler UserEditedRulePart;
		
		/// <summary>
		///		Constructor
		/// </summary>
		public RuleListBoxContainer()
		{
			// The designer code already hooks UserRule_SelectedIndexChanged_1, which does nothing.
			// The handler added below is the one that keeps the buttons in step with the
			// selection.
			InitializeComponent();

			// We need to set the direction of the buttons to left to right, 
			// since they contain visual indicators of which direction.
			// RightToLeft property inherited from UserControl
			UserRule.RightToLeft = this.RightToLeft;
			// Make sure we can catch selected index changed events and update the buttons
			UserRule.SelectedIndexChanged += new EventHandler( UserRule_SelectedIndexChanged );

            // Try to load up button images from the embedded resources
            try
            {
                // Icons are appended to whatever images the designer resources already put in
                // buttonPics. Each button takes Count-1 right after its own Add, so its index
                // points at the icon just loaded.
                System.Reflection.Assembly ExecAssem = System.Reflection.Assembly.GetExecutingAssembly();
                if ( ExecAssem != null )
                {
                    // Load the up image
                    this.buttonPics.Images.Add( new System.Drawing.Icon( ExecAssem.GetManifestResourceStream( "PELMEDEX.ThinClient.Rules.res.Up16.ico" ) ) );
                    this.Up.ImageIndex = this.buttonPics.Images.Count-1;

                    // load the down image
                    this.buttonPics.Images.Add( new System.Drawing.Icon( ExecAssem.GetManifestResourceStream( "PELMEDEX.ThinClient.Rules.res.Down16.ico" ) ) );
                    this.Down.ImageIndex = this.buttonPics.Images.Count-1;

                    // load the delete image
                    this.buttonPics.Images.Add( new System.Drawing.Icon( ExecAssem.GetManifestResourceStream( "PELMEDEX.ThinClient.Rules.res.DeleteRule16.ico" ) ) );
                    this.Delete.ImageIndex = this.buttonPics.Images.Count-1;
                }
            }
            catch( Exception e )
            {
                // A missing or unreadable icon is only logged. The constructor carries on, and the
                // buttons show without images.
                TraceTopics.PersonalRules.exception( e, "Exception caught loading images in RuleListBox." );
            }
			
			// Update the enable, disable state of the up, down and delete button
			UpdateButtons();
			// We will catch user events from this rule list box also so we may mark the rule modified
			UserRuleListBox.UserEditedRulePart += new EventHandler(UserRuleListBox_UserEditedRulePart);
			// try to set up the tooltips on the buttons
			try
			{
				// Tooltip text comes from localized resources. Any failure here is logged and
				// leaves the buttons without tooltips.
				toolTip1.SetToolTip( this.Up, Localization.LoadString( "MOVE_RULE_PART_UP" ) );
				toolTip1.SetToolTip( this.Down, Localization.LoadString( "MOVE_RULE_PART_DOWN" ) );  
				toolTip1.SetToolTip( this.Delete, Localization.LoadString( "DELETE_RULE_PART" ) );			  
			}
			catch( Exception e )
			{
				TraceTopics.PersonalRules.exception( e, "Unable to set tooltip text for button(s) in RuleListBox." );
			}

			// Register handler for mouse down to clear the selection if the user is clicking on a blank area
			this.UserRule.MouseDown += new MouseEventHandler( UserRule_MouseDown );
		}
		/// <summary>
		///		Get the name of the rule currently being edited and displayed in this list box
		/// </summary>
		public string RuleNameText
		{
			get
			{
				return this.ruleName.Text;
			}
		}
		private bool m_bShowGeneralRulePanel = true;
		/// <summary>
		///		Whether the name and active controls should be displayed
		/// </summary>
		public bool ShowGeneralRulePanel
		{
			get			{	return m_bShowGeneralRulePanel;	}
			set			
			{
				m_bShowGeneralRulePanel = value;
				panelRuleGeneral.Visible = value;
			}
		}
		/// <summary>
		///		Get/Set the rule used in the UI
		///		CAN RETURN NULL IF Rule == NULL!
		/// </summary>
		public Rule Rule
		{
			get
			{
				return UserRule.Rule;
			}
			set
			{
				UserRule.Rule = value;

				// With no rule there is nothing to rename or activate, so both general controls
				// are disabled and reset below.
				ruleName.Enabled = ( value == null ) ? false : true; 
				ruleIsActive.Enabled = ( value == null ) ? false : true; 

				if( value != null )
				{
					// Assigning Text and Checked fires ruleName_TextChanged and
					// ruleIsActive_CheckedChanged. Those write the same values back to the rule
					// and raise UserEditedRulePart, so loading a rule also signals an edit to
					// listeners.
					ruleName.Text = value.Label;
					ruleIsActive.Checked = value.Active;
				}
				else
				{
					ruleName.Text = "";
					ruleIsActive.Checked = false;
				}
			}
		}
		private bool m_bShowDelete = true;
		/// <summary>
		///		Whether the delete button should be displayed
		/// </summary>
		public bool ShowDelete
		{
			get
			{
				return this.m_bShowDelete;
			}
			set
			{
				this.m_bShowDelete = value;
				this.Delete.Visible = this.m_bShowDelete;
			}
		}
		/// <summary>
		///		Clean up any used resources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleListBoxContainer));
			this.buttonPics = new System.Windows.Forms.ImageList(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panelRuleGeneral = new System.Windows.Forms.Panel();
			this.ruleIsActive = new System.Windows.Forms.CheckBox();
			this.ruleName = new System.Windows.Forms.TextBox();
			this.labelRuleName = new System.Windows.Forms.Label();
			this.panelRuleParts = new System.Windows.Forms.Panel();
			this.Delete = new System.Windows.Forms.Button();
			this.Down = new System.Windows.Forms.Button();
			this.Up = new System.Windows.Forms.Button();
			this.UserRule = new PELMEDEX.ThinClient.Rules.UI.RuleListBox();

			this.panelRuleGeneral.SuspendLayout();
			this.panelRuleParts.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonPics
			// 
			this.buttonPics.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.buttonPics, "buttonPics");
			this.buttonPics.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panelRuleGeneral
			// 
			this.panelRuleGeneral.Controls.Add(this.ruleIsActive);
			this.panelRuleGeneral.Controls.Add(this.ruleName);
			this.panelRuleGeneral.Controls.Add(this.labelRuleName);
			resources.ApplyResources(this.panelRuleGeneral, "panelRuleGeneral");
			this.panelRuleGeneral.Name = "panelRuleGeneral";
			// 
			// ruleIsActive
			// 
			resources.ApplyResources(this.ruleIsActive, "ruleIsActive");
			this.ruleIsActive.Name = "ruleIsActive";
			this.ruleIsActive.CheckedChanged += new System.EventHandler(this.ruleIsActive_CheckedChanged);
			// 
			// ruleName
			// 
			resources.ApplyResources(this.ruleName, "ruleName");
			this.ruleName.Name = "ruleName";
			this.ruleName.TextChanged += new System.EventHandler(this.ruleName_TextChanged);
			// 
			// labelRuleName
			// 
			resources.ApplyResources(this.labelRuleName, "labelRuleName");
			this.labelRuleName.Name = "labelRuleName";
			// 
			// panelRuleParts
			// 
			this.panelRuleParts.Controls.Add(this.Delete);
			this.panelRuleParts.Controls.Add(this.Down);
			this.panelRuleParts.Controls.Add(this.Up);
			this.panelRuleParts.Controls.Add( this.UserRule );
			resources.ApplyResources(this.panelRuleParts, "panelRuleParts");
			this.panelRuleParts.Name = "panelRuleParts";
			// 
			// Delete
			// 
			resources.ApplyResources(this.Delete, "Delete");
			this.Delete.ImageList = this.buttonPics;
			this.Delete.Name = "Delete";
			this.Delete.Click += new System.EventHandler(this.Delete_Click);
			// 
			// Down
			// 
			resources.ApplyResources(this.Down, "Down");
			this.Down.ImageList = this.buttonPics;
			this.Down.Name = "Down";
			this.Down.Click += new System.EventHandler(this.Down_Click);
			// 
			// Up
			// 
			resources.ApplyResources(this.Up, "Up");
			this.Up.ImageList = this.buttonPics;
			this.Up.Name = "Up";
			this.Up.Click += new System.EventHandler(this.Up_Click);
			// 
			// UserRule
			// 
			resources.ApplyResources(this.UserRule, "UserRule");
			this.UserRule.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.UserRule.Name = "UserRule";
			this.UserRule.ParameterValuesAreReadOnly = false;
			this.UserRule.Rule = null;
			this.UserRule.ShowCheckboxes = false;
			this.UserRule.TabStop = false;
			this.UserRule.SelectedIndexChanged += new System.EventHandler(this.UserRule_SelectedIndexChanged_1);
			// 
			// RuleListBoxContainer
			// 
			this.Controls.Add(this.panelRuleParts);
			this.Controls.Add(this.panelRuleGeneral);
			this.Name = "RuleListBoxContainer";
			resources.ApplyResources(this, "$this");
			this.panelRuleGeneral.ResumeLayout(false);
			this.panelRuleGeneral.PerformLayout();
			this.panelRuleParts.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		public RuleListBox UserRuleListBox
		{
			get { return this.UserRule; }
		}
		/// <summary>
		/// Updates the enable/disable state on the up and down buttons
		/// </summary>
		private void UpdateButtons()
		{
			// Nothing can be moved or deleted without both a rule and a selected row.
			if( ( UserRule.Rule == null ) || ( UserRule.SelectedIndex == -1 ) )
			{
				Up.Enabled = false;
				Down.Enabled = false;
				Delete.Enabled = false;
			}
			else
			{	// Do Not let a user delete or move the Event part
				// The Event part is never movable or deletable.
				if( ((ObjectDisplayWrapper)UserRule.Items[UserRule.SelectedIndex]).m_rulePart is Event )
				{
					Up.Enabled = false;
					Down.Enabled = false;
					Delete.Enabled = false;
					return;	// jump out of here
				}
				else
				{	// We can delete it if it is not the event part
					// test for edge conditions for moving up and down
					Delete.Enabled = true;
					ObjectDisplayWrapper ODW = (ObjectDisplayWrapper)UserRule.Items[UserRule.SelectedIndex];
					// Conditions and exceptions are both Condition objects and differ only in
					// Negative. Each kind may move only within its own block of rows, bounded by
					// the first and last index the list box reports for that kind.
					if( ODW.m_rulePart is Condition )
					{
						Condition cond = (Condition)ODW.m_rulePart;
						if( cond.Negative )
						{
							Up.Enabled = ( UserRule.SelectedIndex > UserRule.FirstExceptionIndex );
							Down.Enabled = ( UserRule.SelectedIndex < UserRule.LastExceptionIndex );
						}
						else
						{
							Up.Enabled = ( UserRule.SelectedIndex > UserRule.FirstConditionIndex );
							Down.Enabled = ( UserRule.SelectedIndex < UserRule.LastConditionIndex );
						}
					}
					else 
					{
						Action act = (Action)ODW.m_rulePart;
						Up.Enabled = ( UserRule.SelectedIndex > UserRule.FirstActionindex );
						Down.Enabled = ( UserRule.SelectedIndex < UserRule.LastActionIndex );
					}
				}
			}
		}
		/// <summary>
		/// When the user selected index changes we need to enable or disable buttons
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UserRule_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateButtons();
		}

		/// <summary>
		///		Click of the Up button causes us to raise the index of the object selected in UserRule
		///		in the rule -- OR -- in the listing.  And causes UserRule forcing redisplay.
		/// </summary>
		private void Up_Click(object sender, System.EventArgs e)
		{
			if( UserRule.SelectedIndex == -1 )
				return;
			if( UserRule.Rule == null )
				return;
            // The old index is kept because UpdateUI rebuilds the rows, and the selection is
            // restored from it afterwards.
            int OldIndex = UserRule.SelectedIndex;
			ObjectDisplayWrapper ODW = (ObjectDisplayWrapper)UserRule.Items[UserRule.SelectedIndex];
			Rule rule = UserRule.Rule;
			if( ODW.m_rulePart is Condition )
			{
				Condition cond = (Condition)ODW.m_rulePart;
				// The condition is found in the rule as the very object shown in the selected
				// row, so two parts with the same name and kind stay distinct.
				int i=0;
				for( ; i < rule.ConditionList.Count; i++ )
				{
					if( object.ReferenceEquals( rule.Conditions[i], cond ) )
						break;
				}
				// we need the spot before the new index
				int IndexToInsertNewPositionBefore = i-1;
			
				// Now one more check, if we are dealing with condition or exception we want to
				// skip over if we can't put next to a condition or exception
				for( ; IndexToInsertNewPositionBefore >= 0; IndexToInsertNewPositionBefore-- )
				{
					if( rule.Conditions[IndexToInsertNewPositionBefore].Negative == cond.Negative )
						break;
				}
				// remove us from our old position
				rule.ConditionList.RemoveAt( i );
				// add us in our new position
				rule.ConditionList.Insert( IndexToInsertNewPositionBefore, cond );
			}
			// Actions keep their own list, so they move one slot with no kind check.
			if( ODW.m_rulePart is Action )
			{
				Action action = (Action)ODW.m_rulePart;
				int i=0;
				for( ; i < rule.ActionList.Count; i++ )
				{
					if( object.ReferenceEquals( rule.Actions[i], action ) )
						break;
				}
				// remove old position
				rule.ActionList.RemoveAt( i );
				// add in new position
				rule.ActionList.Insert( i-1, action );
			}
			UserRule.UpdateUI();
            // The selection follows the moved row one step up. At row 0 there is no row above, so
            // the selection is left alone.
            if ( ( OldIndex - 1 ) >= 0 )
            {
                UserRule.SelectedIndex = OldIndex - 1;
            }
		}
		/// <summary>
		///		Click of the Down button causes us to lower the index of the object selected in UserRule
		///		in the rule -- OR -- in the listing.  And causes UserRule forcing redisplay.
		/// </summary>
		private void Down_Click(object sender, System.EventArgs e)
		{
			if( UserRule.SelectedIndex == -1 )
				return;
			if( UserRule.Rule == null )
				return;
			
			int OldIndex = UserRule.SelectedIndex;
			ObjectDisplayWrapper ODW = (ObjectDisplayWrapper)UserRule.Items[UserRule.SelectedIndex];
			Rule rule = UserRule.Rule;
			if( ODW.m_rulePart is Condition )
			{
				Condition cond = (Condition)ODW.m_rulePart;
				int i=0;
				for( ; i < rule.ConditionList.Count; i++ )
				{
					if( object.ReferenceEquals( rule.Conditions[i], cond ) )
						break;
				}
				// we need the spot before the new index
				int IndexToInsertNewPositionBefore = i+1;
			
				// Now one more check, if we are dealing with condition or exception we want to
				// skip over if we can't put next to a condition or exception
				for( ; IndexToInsertNewPositionBefore < rule.ConditionList.Count; IndexToInsertNewPositionBefore++ )
				{
					if( rule.Conditions[IndexToInsertNewPositionBefore].Negative == cond.Negative )
						break;
				}
				// remove us from our old position
				rule.ConditionList.RemoveAt( i );
				// add us in our new position
				rule.ConditionList.Insert( IndexToInsertNewPositionBefore, cond );
			}
			if( ODW.m_rulePart is Action )
			{
				Action action = (Action)ODW.m_rulePart;
				int i=0;
				for( ; i < rule.ActionList.Count; i++ )
				{
					if( object.ReferenceEquals( rule.Actions[i], action ) )
						break;
				}
				// remove old position
				rule.ActionList.RemoveAt( i );
				// add in new position
				rule.ActionList.Insert( i+1, action );
			}
			// reset the selection during the next update
			UserRule.UpdateUI();
			// The selection follows the moved row one step down.
			UserRule.SelectedIndex = OldIndex + 1;
		}
		/// <summary>
		///		Click of the delete button causes us to remove the selected object from the rule.
		///		And causes UserRule to redisplay
		/// </summary>
		private void Delete_Click(object sender, System.EventArgs e)
		{
			if( UserRule.SelectedIndex == -1 )
				return;

			// Kept so the selection can be put back near the deleted row once UpdateUI rebuilds
			// the list.
			int oldIndex = UserRule.SelectedIndex;

			if( UserRule.SelectedItem is Event )
				return;	// don't allow delete on Event
			Rule rule = UserRule.Rule;
			ObjectDisplayWrapper ODW = (ObjectDisplayWrapper)UserRule.Items[UserRule.SelectedIndex];
			// get explicit confirmation from the user
			if( ODW.m_rulePart is Condition )
			{
				Condition cond = (Condition)ODW.m_rulePart;
				// allow to delete the condition
				if( cond.Negative )
				{
					// Every delete needs an explicit Yes. Any other answer returns before the rule
					// is touched. Exceptions and conditions use different prompt texts.
					if( PELMEDEX.Windows.Forms.LocalizedMessageBox.Show( this, string.Format( 
						Localization.LoadString( "REMOVE_EXCEPTION_FROM_RULE" ), cond.ToString() ), Localization.LoadString( "DELETE_TITLE" ), MessageBoxButtons.YesNo ) != DialogResult.Yes )
						return;
				}
				else
				{
					if( PELMEDEX.Windows.Forms.LocalizedMessageBox.Show( this, string.Format
						( Localization.LoadString( "REMOVE_CONDITION_FROM_RULE" ), cond.ToString() ), Localization.LoadString( "DELETE_TITLE" ), MessageBoxButtons.YesNo ) != DialogResult.Yes )
						return;
				}
				// The condition removed is the very object shown in the selected row.
				for( int i=0; i < rule.Conditions.Length; i++ )
				{
					if( object.ReferenceEquals( rule.Conditions[i], cond ) )
					{
						rule.ConditionList.RemoveAt( i );
						break;
					}
				}
			}
			if( ODW.m_rulePart is Action )
			{
				Action action = (Action)ODW.m_rulePart;
				if( PELMEDEX.Windows.Forms.LocalizedMessageBox.Show( this, string.Format
					( Localization.LoadString( "REMOVE_ACTION_FROM_RULE" ), action.ToString() ), Localization.LoadString( "DELETE_TITLE" ), MessageBoxButtons.YesNo ) != DialogResult.Yes )
					return;
				for( int i=0; i < rule.Actions.Length; i++ )
				{
					if( object.ReferenceEquals( rule.Actions[i], action ) )
					{
						rule.ActionList.RemoveAt( i );
						break;
					}
				}
			}
			UserRule.UpdateUI();
			// The row that slid into the deleted slot becomes selected. If the last row was
			// deleted, the selection moves to the new last row.
			if( oldIndex < UserRule.Items.Count )
				UserRule.SelectedIndex = oldIndex;
			else if( ( oldIndex - 1 ) >= 0 )
				UserRule.SelectedIndex = oldIndex - 1;
			// Listeners get a null sender and null args. The event only says that the rule
			// changed, not which part.
			if( UserEditedRulePart!= null )
				UserEditedRulePart( null, null );
		}

		/// <summary>
		///		For each user edit of the rule part currently being displayed make sure that we set the UI buttons
		///		right and mark the rule as dirty
		/// </summary>
		private void UserRuleListBox_UserEditedRulePart(object sender, EventArgs e)
		{
			// Edits made inside the list box are passed up with their original sender and args, so
			// the owner can mark the rule modified.
			if( UserEditedRulePart != null )
				UserEditedRulePart( sender, e );
		}

		/// <summary>
		/// The rule label is updated on every keystroke. The event is raised even when no rule is
		/// loaded.
		/// </summary>
		private void ruleName_TextChanged(object sender, System.EventArgs e)
		{
			// Update the rule's name
			if( UserRule.Rule != null )
				UserRule.Rule.Label = ruleName.Text;
			// Update the parent so it knows we got dirty
			if( UserEditedRulePart != null )
				UserEditedRulePart( null, null );
		}

		private void ruleIsActive_CheckedChanged(object sender, System.EventArgs e)
		{
			// Update the active state of the rule
			if( UserRule.Rule != null )
				UserRule.Rule.Active = ruleIsActive.Checked;
			// update the parent so it knows we got dirty
			if( UserEditedRulePart != null )
				UserEditedRulePart( null, null );
		}

		/// <summary>
		///		Select the rule name text box and put the focus on it 
		/// </summary>
		public void SetFocusToRuleName()
		{
			// When no rule is loaded the name box is disabled, so focus is left where it is.
			if( this.ruleName.Enabled == true )
			{
				this.ruleName.Focus();
				this.ruleName.SelectAll();
			}
			return;
		}

		private void UserRule_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
		
		}

		private void UserRule_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// ListBox.IndexFromPoint returns -1 when the point is on no item. Clearing the
			// selection raises SelectedIndexChanged, which disables all three buttons.
			int IndexNearestToClick = this.UserRule.IndexFromPoint( e.X, e.Y );
			if( (IndexNearestToClick == -1) || (IndexNearestToClick >= this.UserRule.Items.Count ) )
			{
				// we're not on anything so blow away the currently selected index
				this.UserRule.SelectedIndex = -1;
			}
		}
		
	}
}
