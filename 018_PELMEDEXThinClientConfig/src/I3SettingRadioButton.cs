using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Summary description for I3_settingRadioButton.
	/// </summary>
	public class I3SettingRadioButton : RadioButton, IUserSettingControlCallback 
	{
    #region IUserSettingControlCallback Methods

		/// <summary>
		/// A radio button that stands for one choice within one part of the shared delimited string
		/// held by an I3SettingStringSource. It does not load or save any setting by itself.
		/// </summary>
		public event EventHandler ControlValueChanged;

		public ControlSettingType SettingType
		{
      get
      {
        return m_settingType;
      }

      set
      {
        // Values only supported for this for the time being
        ControlSettingType settingType = value;

        // Only StringSource is accepted. Any other type throws.
        if( settingType != ControlSettingType.StringSource )
        {
          throw new System.NotSupportedException( "This control only supports the StringSource type" );
        }
      }
		}

		public int SettingIndex
		{
      get
      {
        return m_settingIndex;
      }
      set
      {
        // Any index below -1 is clamped to -1. For example, setting -5 stores -1.
        m_settingIndex = value;

        // Fix the setting type if it is incorrect.
        if ( m_settingIndex < -1 )
          m_settingIndex = -1;
      }
		}

		// This method provides the way for an outside agent to hook in and provide validation with
		// a plugin style call back mechanism, if desired.
    public void SetBooleanValueIsValidHook( BooleanValueIsValid valueIsValidHook )
    {
      _valueIsValidHook = valueIsValidHook;
    }

		// 
		// Sets the data manager to be used when updating
		// and saving the settings.
		//
		// Returns true if the dataManager is valid else
		// it returns false.
		//
		public bool SetDataManager( object DataManager )
		{
			if ( ( DataManager as IDataManager ) != null )
			{
				this.m_dataManager = (IDataManager)DataManager;
				return true;
			}

			return false;
		}

		public bool LoadInitialValue()
		{
			bool successfullyLoaded = false;

			// set the loading variable
			this.m_bIsLoading = true;

			// We only support string souce at the moment.
			if( ( this.m_stringSource != null ) && 
				( this.m_settingType == ControlSettingType.StringSource ) )
			{
				// Get the value
				if( this.m_stringSource.IsCurrentValueSet == true )
				{
					// The check state comes only from the string source's current value, and
					// m_bIsLoading keeps this from being written back.
					UpdateCheck();
					successfullyLoaded = true;
				}
				else
					successfullyLoaded = false;
			}
			else
				successfullyLoaded = false;

			// set back state for loading
			this.m_bIsLoading = false;

			return successfullyLoaded;
		}

		// validate
		public bool ValueIsValid(  ref string errorReason )
		{
			// We only support string souce at the moment.
			if( ( this.m_stringSource == null ) && 
				( this.m_settingType == ControlSettingType.StringSource ) )
			{
				if ( errorReason != null )
					errorReason = Localization.LoadString( "ERROR_NO_STRINGSOURCE_CONTROL_DEFINED" );
				
				return false;
			}

			// run the callback if we can
			if ( ( _valueIsValidHook != null ) && ( _valueIsValidHook( this.Checked, ref errorReason ) == false ) )
			{
				return false;
			}

      return SettingControlStaticHelpers.GenericValueIsValidCheck( m_stringSource, m_settingType, ref errorReason );
		}

    // This function returns true if this control contains data that should
    // be modified.  It optionally returns a modified explanation string 
    // in ModifiedString.
    public bool IsModified( ref string ModifiedString )
    {
      // If we are loading then don't bother checking if we are modified.
			if( this.m_bIsLoading )
				return false;
						
      // Return false if the string source hasn't been set
      if ( this.m_stringSource != null )
      {
        // The button counts as modified only while it is checked and its value differs from the
        // original text at its index. A button that is not checked never reports a change.
        string origVal = "";

        // get the original value, if so do the following.
        if ( ( this.m_stringSource.OrigValueStringAtIndex( this.m_settingIndex, ref origVal ) == true ) &&
             ( this.Checked == true ) )
        {
          // If the current value is not the same as the original value then we
          // say the control is modified
          if ( this.m_stringSourceSettingValue != origVal )
          {
            // Save out the modified string if requested
            if ( ModifiedString != null )
              ModifiedString = Localization.LoadString( "RADIO_BUTTON_VALUE_CHANGED" );

            return true;
          }
          else
            return false;
        }
        else
          return false;
      }
      else
      {
        return false;
      }
    }


		/// <summary>
		/// The string source owns the value and saves it, so this control has nothing to save.
		/// </summary>
		public bool SaveCurrentValue()
		{
			// This control doesn't save anything.
			return true;
		}

		public object InitialValueLoadedByControl
		{
      get
      {
        if ( this.m_dataManager != null )
          return m_dataManager.InitialLoadedValue;

        return null;
      }
		}


		#endregion IUserSettingControlCallback Methods

		#region Properties

		public string StringSourceSettingValue
		{
			get
			{
				return this.m_stringSourceSettingValue;
			}
			set
			{
				this.m_stringSourceSettingValue = value;
			}
		}




		/// <summary>
		/// This value is stored but is not read anywhere in this class.
		/// </summary>
		public bool DefaultValue
		{
			get
			{
				return this.m_bDefaultValue;
			}

			set
			{
				this.m_bDefaultValue = value;
			}
		}

		#endregion Properties


		#region MemberVariables

		// Member Variables
    private string          m_stringSourceSettingValue = "";
    private int             m_settingIndex             = -1;
    private ControlSettingType m_settingType           = ControlSettingType.StringSource;


    private System.ComponentModel.Container components = null;

    private IDataManager      m_dataManager        = null;

		// default value
		private bool  m_bDefaultValue  = false;


		// this is the reference to the stringsource control, needed so that
		// we can know if this radio button is supposed to be enabled.
		private I3SettingStringSource m_stringSource = null;

		/// <summary>
		/// While this is true, Check does not write to the source and IsModified returns false.
		/// </summary>
		private bool m_bIsLoading = false;

		private BooleanValueIsValid  _valueIsValidHook = null;

		#endregion MemberVariables


		public I3SettingRadioButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Hook up the event
			this.CheckedChanged += new EventHandler( this.Check );
		}


    // Initializes the object (returns whether or not the control is "good" to use).
    public bool Initialize()
    {
      // We currently can't error so we just return OK.
      return true;
    }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// I3_settingRadioButton
			// 
			this.ResumeLayout( false );
		}
		#endregion
		// This method hooks into the OnCheckedChanged on so we can fire off the 
		// Control Change event.
		protected override void OnCheckedChanged( EventArgs e )
		{
			// Calling base first raises CheckedChanged, so Check runs before FireEvents below. A
			// user check therefore raises ControlValueChanged twice.
			base.OnCheckedChanged( e );

			// Fire off the events.
			FireEvents();

			return;
		}

		// Helper function to fire all the events types used by this control.
		protected void FireEvents()
		{
			// fire the event if it is not null
			if ( ( this.DesignMode == false ) &&
				( ControlValueChanged != null ) )
				ControlValueChanged( this, EventArgs.Empty );
			return;
		}


		// This method is responsible to set the data back to the original value.  Original
		// typically means the value loaded with the LoadValue method.
		public bool RevertToOriginal()
		{
			// This control doesn't own the value, the string source does, so there is
			// nothing to revert here.
			return false;
		}


		/// <summary>
		/// An extra change event is raised so that listeners can refresh after other controls
		/// update.
		/// </summary>
		public void UpdateForState()
		{
			// Balloon tips don't know about the api that we have for 
			// updating controls who's state is based on changes 
			// made when they  other controls lose focus.
			FireEvents();
		}
		
		//
		// Function sets the string source control.  We need this so that we know how to 
		// set our state correctly. This method also hooks on the control changed event to
		// the guy.
		//
		public I3SettingStringSource SettingStringSourceControl
		{
			get
			{
				return m_stringSource;
			}

			// The handler is removed from the old source before the new one is hooked up, so the
			// button never follows two sources at once.
			set
			{
				// release the old source
				if( m_stringSource != null )
					m_stringSource.ControlValueChanged -= new EventHandler( SourceChanged );
				
				// set the new source
				m_stringSource = value;

				if( m_stringSource != null )
					m_stringSource.ControlValueChanged += new EventHandler( SourceChanged );
			}
		}

		// 
		// This method is called when the stringSource controller's control value is changed.
		// When this happens we need to reevaluate if we need to be checked or not.
		//
		protected void SourceChanged( object obj, EventArgs e )
		{
			// update the state of this control.
			UpdateCheck();
		}


		protected void UpdateCheck()
		{
			// do the updating if we can.
			if( this.m_stringSource != null )
			{
				string checkStr = "";

				if ( ( this.m_stringSource.CurrentValueStringAtIndex( this.m_settingIndex, ref checkStr ) == true ) )
				{
					// The comparison is an exact, case-sensitive string match.
					bool newCheck = ( this.m_stringSourceSettingValue == checkStr );
					
					// Checked is only set when it would actually change. An unneeded set would
					// still run UpdateCheck and write back to the source.
					if( newCheck != this.Checked )
						this.Checked = newCheck;

					// If the index cannot be read, the button falls through and ends up unchecked.
					return;
				}
			}

			// no value available so we are not checked
			this.Checked = false;
		}

		//
		// Function is called when the checked status of this radio button is changed, when this happens
		// we modify the string source control to tell it that we have changed our destination.  This is 
		// the function that calls the update of the setting btw.
		//
		protected void Check( object sender, EventArgs e )
		{
			// ignore loading status updates
			if( this.m_bIsLoading == false )
			{
				// Only a newly checked button writes its value. The button being unchecked in the
				// same group does nothing, so the part at this index always holds the selected
				// button's value.
				if( ( this.m_stringSource != null ) && 
					( this.m_settingType == ControlSettingType.StringSource ) )
				{
					if( this.Checked == true )
					{
						this.m_stringSource.UpdateStringAtIndex( this.m_settingIndex, this.m_stringSourceSettingValue );
					}
				}

				// Tell anyone that is listening that the status changed
				FireEvents();
			}
		}


	} // I3_RadioButton Control Class
}
