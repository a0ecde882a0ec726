using System;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Config.DataBuffer;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Numeric spinner bound to one Int32 setting. The data buffer keeps the current and original
	/// values apart, so modified checks and reverts compare against what was last loaded or saved,
	/// not against what the spinner shows.
	/// </summary>
	public class I3SettingInt32NumericUpDown : System.Windows.Forms.NumericUpDown, IUserSettingControlCallback 
	{
		public event EventHandler ControlValueChanged;
		public bool TraceSettingValues
		{
      get { return m_dataBuffer.TraceSettingValues; }
      set { m_dataBuffer.SetTraceSettingValues(value); }
		}

    // This method provides the way for an outside agent to hook in and provide validation with
    // a plugin style call back mechanism, if desired.

    public void Int32ValueIsValidHook( Int32ValueIsValid Int32ValueIsValidFunc )
    {
      // Only one validation hook is kept, and a later call replaces the earlier one. Passing null
      // removes it.
      m_int32ValueValidHook = Int32ValueIsValidFunc;
    }

    // This method provides the way for an outside agent to provide the value loaded.  This is useful
    // in cases where for example if 0 means use the system default and there needs to be code that 
    // specifies what the system default is right before the value is set into the control.

    public void Int32ValueLoadedHook( Int32ValueLoaded Int32ValueLoadFunc )
    {
      // Only one load hook is kept. It runs after the loaded value is converted and before that
      // value is stored as both current and original, so whatever it writes becomes the baseline
      // for modified checks.
      m_int32ValueLoadHook = Int32ValueLoadFunc;
    }

    // This method provides the way for an outside agent to hook in the SetInt32ValueAboutToSave method.  It
    // uses a plugin rather then requiring a derived class to be utilized.  This is so that the control can be
    // drag and dropped in the designer.  It also allows multiple hooks to be potentially called if need be
    // down the road.

    public void Int32ValueAboutToSaveHook( Int32ValueAboutToSave Int32ValueAboutToSaveFunc )
    {
      // Only one save hook is kept. It can change the value sent to the data manager, but the
      // buffer still holds the value the user picked.
      m_int32ValueAboutToSaveHook = Int32ValueAboutToSaveFunc;
    }


    /// <summary>
    /// The buffer is created at construction, so the properties that read it can run before any
    /// data manager has been set.
    /// </summary>
    private Int32SettingData m_dataBuffer          = new Int32SettingData();

    // Member Variables
    private System.ComponentModel.Container components = null;

    private IDataManager      m_dataManager        = null;
    private bool              m_bLoading           = false;

    /// <summary>
    /// StringSource is refused by the setter, so this field never holds that type.
    /// </summary>
    private ControlSettingType  m_settingType      = ControlSettingType.DSAttribute;

    // Callback function pointers for plugin style support.
    private Int32ValueLoaded  m_int32ValueLoadHook        = null;
    private Int32ValueAboutToSave m_int32ValueAboutToSaveHook = null;
    private Int32ValueIsValid m_int32ValueValidHook         = null;

    /// <summary>
    /// Constructor
    /// </summary>
    public I3SettingInt32NumericUpDown()
    {
      // Called before UpdateDataManager so the control is set up before the data manager reads
      // DefaultValue, which falls back to Minimum.
      InitializeComponent();

      // Call update data manager not for the default data manager factory.
      UpdateDataManager();
    }

    public void UpdateForState()
    {
      // Do nothing for now.
    }

    public object InitialValueLoadedByControl
    {
      get
      {
        if( m_dataManager != null )
          return m_dataManager.InitialLoadedValue;

        return null;
      }
    }
    

    //
    // When the numeric up down control is changed by the user this function is called.
    // we fire the event telling the balloon tip that  something in the settings control 
    // has changed.
    //
    protected override void OnChanged( object source, System.EventArgs e)
    {
      // m_bLoading is true while LoadInitialValue writes Value. This keeps the loaded value from
      // being stored as a user edit or raising ControlValueChanged.
      if( m_bLoading == false )
      {
        // now we fire the event
        if ( m_dataBuffer.SetCurrentInt32Value( (int)Value ) == true )
          FireEvents();
      }
    }

    // Mono calls OnChanged only when the text box's Modified flag flips, not for each new Value
    // (spinner arrows, typed text once validated), so a new Value is passed on from here too.
    protected override void OnValueChanged( System.EventArgs e )
    {
      base.OnValueChanged( e );
      OnChanged( this, e );
    }

    #region Properties

    /// <summary>
    /// Gets / sets the default value
    /// 
    /// </summary>
    public int DefaultValue
    {
      get
      { 
        // This is the fallback when the buffer has no default yet. For example, with Minimum 5 and
        // no default set, this returns 5.
        int defaultValue = this.MinimumAsInt32;
        m_dataBuffer.GetDefaultInt32Value( ref defaultValue );
        return defaultValue;
      }
      
      set
      {
        m_dataBuffer.SetDefaultInt32Value( value );
        // The data manager is built from the default, so it is rebuilt each time the default
        // changes.
        UpdateDataManager();
      }
    }

    /// <summary>
    /// Gets / Sets the setting name.
    /// 
    /// </summary>
    public string SettingName
    {
      get
      {
        return m_dataBuffer.SettingName;
      }
      set
      {
        m_dataBuffer.SettingName = value;
      }
    }

    //
    // Call this whenever the default data manager needs to be updated.
    //
    private void UpdateDataManager()
    {
      // Don't do this if we are in the designer
      if( this.DesignMode == false )
      {
        // Fix the data manager
        SettingControlStaticHelpers.FixDataManager( this.SettingType, this.DefaultValue, ref m_dataManager );
      }
    }


    /// <summary>
    /// Gets / sets the setting type.  Not all control types support this.
    /// 
    /// Default = ControlSettingType.DSAttribute
    /// </summary>
    public ControlSettingType SettingType
    {
      get
      {
        return m_settingType;
      }

      set
      {
        // Values only supported for this for the time being
        ControlSettingType controlSettingType = value;

        // A numeric value cannot be one part of a shared delimited string, so this control refuses
        // StringSource.
        if( controlSettingType == ControlSettingType.StringSource )
        {
          throw new System.NotSupportedException( "This control type does not support StringSource" );
        }

        // The data manager is rebuilt only when the type actually changes, so setting the same
        // type again does nothing.
        if( value != m_settingType )
        {
          m_settingType = value;
          UpdateDataManager();
        }
      }
    }


    /// <summary>
    /// Returns the minimum value for the control,
    /// as an integer rather than a decimal.
    /// </summary>
    private int MinimumAsInt32
    {
      get
      {
        // The cast drops any fraction, so a Minimum of 1.9 becomes 1 here.
        return (int) this.Minimum;
      }
    }

    /// <summary>
    /// Returns the maximum value for the control,
    /// as an integer rather than a decimal.
    /// </summary>
    private int MaximumAsInt32
    {
      get
      {
        return (int) this.Maximum;
      }
    }

    #endregion Properties


    // Initializes the object (returns whether or not the control is "good" to use).
    // The maximum value is set as the default as somtimes that means no limitation
    // is needed.
    public bool Initialize()
    {
      // This overwrites any default set earlier, for example in the designer, with Maximum. For
      // example, with Maximum 100 the default becomes 100.
      m_dataBuffer.SetDefaultInt32Value( MaximumAsInt32 );

      return true;
    }

    // This function returns true if this control contains data that should
    // be modified.  It optionally returns a modified explanation string 
    // in ModifiedString.
    public bool IsModified( ref string ModifiedString )
    {
      // If the current value is not the same as the original value then we
      // say the control is modified
      if ( m_dataBuffer.ShouldDisplayAsModified( Value ) == true )
      {
        // Save out the modified string if requested
        if ( ModifiedString != null )
          ModifiedString = Localization.LoadString( "NUMERIC_UP_DOWN_CHANGED" );

        return true;
      }

      return false;
    }

    // This method is responsible to load the initial value
    public bool LoadInitialValue()
    {
      // To tell the control not to worry about sending events.
      m_bLoading = true;

      // If no data manager is set, this stays false and the spinner keeps its current Value.
      bool  returnVal = false;

      // Only attempt this if the manager is set
      if ( m_dataManager != null )
      {
        // Function pointer to the data manager calls functions that return object in case
        // you need to derive more clever logic. In the default case we just convert it to a
        // int before setting the control.
        object defaultInt32ValueOBJ  = null;
        // If the load or conversion fails, this default is what gets clamped and shown further
        // down.
        int    defaultInt32Value     = this.DefaultValue;

        // Call the dataManager to tell us what the current value is.
        returnVal = m_dataManager.LoadValue( m_dataBuffer, out defaultInt32ValueOBJ );

        // If it succeeded then we try to convert it
        if ( returnVal == true )
        {
          try
          {
            // Convert.ToInt32 throws on non-numeric text or out-of-range numbers. The failure is
            // logged and the default is used instead.
            defaultInt32Value = Convert.ToInt32( defaultInt32ValueOBJ );
          }
          catch ( Exception e )
          {
            // Trace call that logs the failed conversion together with the raw value and the
            // setting name.
            TraceTopics.UserSettings.exception( e, 
              "Unable to convert value of '{}' to an Int32 in the numeric up down control.  Setting Name='{}'",
              defaultInt32ValueOBJ,
              m_dataBuffer.SettingName );
            returnVal = false;
          }

          // If the conversion succeeded then call the int value loaded hook if it is not null.
          if ( returnVal == true )
          {
            if ( m_int32ValueLoadHook != null )
            {
              m_int32ValueLoadHook( ref defaultInt32Value );
            }
            
            // The buffer is updated before Value, so a value the spinner rejects still stays in
            // the buffer as the original.
            m_dataBuffer.SetCurrentInt32Value( defaultInt32Value );

            // Save the current into the original as we have just loaded.
            m_dataBuffer.SaveCurrentToOriginal();

            try
            {
              // NumericUpDown throws ArgumentOutOfRangeException when the value is outside Minimum
              // and Maximum. In that case the clamped default is shown, but the buffer still holds
              // the out-of-range value.
              this.Value = defaultInt32Value;
            }
            catch( Exception )
            {
              // Hide exception here so we move on to the correct default.
              returnVal = false;
            }
          }
        }

        // If the load has failed then we are going to use the default value, But we still
        // want to check if the default value is in range.
        if ( returnVal == false )
        {
          // The default is clamped into range. For example, with a range of 1 to 10, a default of
          // 0 shows as 1 and a default of 50 shows as 10.
          if ( defaultInt32Value < this.MinimumAsInt32 )
            defaultInt32Value = this.MinimumAsInt32;
          else if ( defaultInt32Value > this.MaximumAsInt32 )
            defaultInt32Value = this.MaximumAsInt32;

          // Set the default value.  This is ok because it is only called on validated or initial load values.
          if( ( defaultInt32Value >= this.Minimum ) &&
             ( defaultInt32Value <= this.Maximum ) )
          {
            // Nothing is written to the buffer here, so only the displayed value changes.
            Value = defaultInt32Value;
          }
        }
      }
      else  // No manager set for the control, nothing to do.
      {
        // Without a data manager there is nothing to load, so the control keeps its current Value
        // and reports failure.
        returnVal = false;
      }

      // We are done loading
      m_bLoading = false;

      return returnVal;
    }

    // This method is responsible to set the data back to the original value.  Original
    // typically means the value loaded with the LoadValue method.
    public bool RevertToOriginal()
    {
      // revert to the original value.
      if ( m_dataBuffer.RevertToOriginal() )
      {
        // set the state of control 
        int revertInt32Value = this.MaximumAsInt32;

        // set the control's value
        m_dataBuffer.GetCurrentInt32Value( ref revertInt32Value );

        // When we are changing the value we don't want to trigger the dirty
        // flag for the OnChanged event.
        try
        {
          this.Value = revertInt32Value;
        }
        catch( ArgumentOutOfRangeException )
        {
          // An original outside the range is shown clamped, as on load, and the buffer keeps it.
          m_bLoading = true;
          this.Value = Math.Max( this.Minimum, Math.Min( this.Maximum, revertInt32Value ) );
          m_bLoading = false;
        }
      }

      // We don't really care what happened we are going to return success out
      // always so that no error messages appear.  It is possible that the control
      // was just created and has not had LoadValue called yet.

      return true;
    }

    // This method is responsible to save the control's data for the given object.
    public bool SaveCurrentValue()
    {
      bool returnVal = false;

      // if we have a data object and a valid data buffer
      if ( m_dataManager != null )
      {
        // If the current is set
        if ( m_dataBuffer.IsCurrentValueSet() == true )
        {
          // get the current value from the control
          int currentInt32Value = MaximumAsInt32;
          // The hook and the data manager both receive this local copy, so changes made by the
          // hook do not reach the buffer.
          returnVal = m_dataBuffer.GetCurrentInt32Value( ref currentInt32Value );;

          // if we got it successfully
          if ( returnVal == true )
          {
            // if the save hook is available then call it
            if ( m_int32ValueAboutToSaveHook != null )
              m_int32ValueAboutToSaveHook( ref currentInt32Value );

            // save the current value into the object.
            returnVal = m_dataManager.SaveCurrentValue( m_dataBuffer, currentInt32Value );

            // Only after a successful save does the saved value become the new original, so later
            // modified checks compare against it.
            if ( returnVal == true )
            {
              // Save the original value so that we know this is the new original state
              m_dataBuffer.SaveCurrentToOriginal();
              
              // Tell anyone that is listening that the status changed
              FireEvents();
            }
          }
        }
      }
      else  // If no dataManager not validation needed.
      {
        returnVal = true;
      }

      // return the return flag
      return returnVal;
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if( components != null )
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
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // I3_settingInt32NumericUpDown
      // 
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout( false );

    }
#endregion

    //
    //  Sets the data manager to be used when updating
    // and saving the settings.
    //
    // Returns true if the dataManager is valid else
    // it returns false.
    //
    public bool SetDataManager( object DataManager )
    {
      // Anything that does not implement IDataManager is rejected, and the manager already set
      // stays in place.
      if ( ( DataManager as IDataManager ) != null )
      {
        this.m_dataManager = (IDataManager)DataManager;
        return true;
      }

      return false;
    }

    // Fire the control changed event.
    protected void FireEvents()
    {
      // ControlValueChanged is never raised while the control is in the designer.
      if ( ( this.DesignMode == false )  && 
           ( ControlValueChanged != null ) )            
        ControlValueChanged( this, EventArgs.Empty );
    }


    public bool ValueIsValid( ref string ErrorReason )
    {
      // Validation checks the buffer's value, not the displayed Value, because the two can differ
      // after a rejected load.
      int  currentValue = 0;

      // get current value
      if ( m_dataBuffer.GetCurrentInt32Value( ref currentValue ) == true )
      {
        // first check with the dataManager if we have one
        if ( ( m_dataManager != null ) && 
             ( m_dataManager.ValidateValue( m_dataBuffer, currentValue, ref ErrorReason ) == false ) )
        {
          // The data manager is checked first. If it fails, its ErrorReason is kept and the range
          // check and hook never run.
          return false;
        }

        // check with the control's min/max settings
        if ( ( currentValue >= this.MinimumAsInt32 ) && ( currentValue <= this.MaximumAsInt32 ) )
        {
          // now check the plugin's return code if there is a plugin available.
          if ( ( m_int32ValueValidHook != null ) && ( m_int32ValueValidHook( currentValue, ref ErrorReason ) == false ) )
          {
            return false;
          }
        }
        else
        {
            // ErrorReason is only filled in when the caller passes a non-null string, which means
            // a message is wanted.
            if (ErrorReason != null)
            {
                // this check is here because if the file is compromised then the minimum value may not be enforceable because
                // the data bound to the control might not be in the selection.
                if ( this.Value != currentValue )
                    ErrorReason = String.Format( Localization.LoadString("ERROR_CURRENT_INT_VALUE_NOT_IN_RANGE"), currentValue, MinimumAsInt32, MaximumAsInt32, this.Value );
                else
                    ErrorReason = String.Format(Localization.LoadString("ERROR_INTEGER_VALUE_NOT_IN_CONTROL_RANGE"), currentValue, this.MinimumAsInt32, this.MaximumAsInt32 );
            }

            return false;
        }
      }
      else // unable to load the value so it is not valid
      {
        if ( ErrorReason != null )
        {
          ErrorReason = Localization.LoadString( "ERROR_UNABLE_TO_LOAD_VALUE_FROM_CALLOUT" );
        }

        return false;
      }

      // it passed the tests so it is valid
      return true;
    }



  }
}
