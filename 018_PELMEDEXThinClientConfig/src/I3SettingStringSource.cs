using System;
using System.ComponentModel;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Config.DataBuffer;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// A non-visual component that holds one string setting split by StringSeparator. Radio buttons
	/// read and write single parts of it by index.
	/// </summary>
	public class I3SettingStringSource : System.ComponentModel.IComponent, IUserSettingControlCallback 
	{
		public event EventHandler ControlValueChanged;

		// This method provides the way for an outside agent to hook in and provide validation with
		// a plugin style call back mechanism, if desired.
		public void SetStringValueLoadedHook( StringValueLoaded StringValueLoadFunc )
		{
			m_stringValueLoadHook = StringValueLoadFunc;
		}

		// This method provides the way for an outside agent to hook in the SetInt32ValueAboutToSave method.  It
		// uses a plugin rather then requiring a derived class to be utilized.  This is so that the control can be
		// drag and dropped in the designer.  It also allows multiple hooks to be potentially called if need be
		// down the road.
		public void SetStringValueAboutToSaveHook( StringValueAboutToSave StringValueAboutToSaveHookFunc )
		{
			m_SetStringValueAboutToSaveHook = StringValueAboutToSaveHookFunc;
		}


		#region Member Variables

		// Member Variables
		private PELMEDEX.ThinClient.Config.DataBuffer.StringSettingData m_dataBuffer = new StringSettingData();

		private IDataManager      m_dataManager        = null;
    
    // Callback function pointers for plugin style support.
    private StringValueLoaded m_stringValueLoadHook;
    private StringValueAboutToSave m_SetStringValueAboutToSaveHook;

    private ControlSettingType m_settingType         = ControlSettingType.DSAttribute;

    private StringValueIsValid _valueIsValidHook = null;


		#endregion Member Variables


		public I3SettingStringSource()
		{
			InitializeComponent();
      // DefaultValue is read here, so a data manager exists even before any properties are set.
      UpdateDataManager();
		}


		public I3SettingStringSource( System.ComponentModel.IContainer Container )
		{
			// We need to do the default initialization
			this.InitializeComponent();
      this.UpdateDataManager();

			if (Container != null)
			{
				// The component is added to the designer's container so that disposing the form
				// also disposes this component.
				Container.Add( this );
			}
		}

		/// <summary>
		/// Gets the current string value at the specified index, if it is found.
		/// 
		/// If it is not found or the value is not set it returns false.
		/// </summary>
		/// <param name="Index"></param>
		/// <returns></returns>
		public bool CurrentValueStringAtIndex( int Index, ref string PartStr )
		{
      return m_dataBuffer.CurrentValueStringAtIndex( Index, ref PartStr );
		}

		/// <summary>
		/// Changes the specified value in the list, if it can find the specified
		/// index.
		/// 
		/// It will return false if it cannot.
		/// </summary>
		/// <param name="NewValue"></param>
		/// <param name="Index"></param>
		/// <returns></returns>
		public bool UpdateStringAtIndex( int Index, string NewValue )
		{
			// Only the buffer is changed here and no event is raised, so the other radio buttons
			// update only on the next FireEvents.
			if ( m_dataBuffer.UpdateStringAtIndex( Index, NewValue ) == true )
				return true;

			return false;
		}



		/// <summary>
		/// Gets the original string value at the specified index, if it is found.
		/// 
		/// If it is not found or the value is not set it returns false.
		/// </summary>
		/// <param name="Index"></param>
		/// <returns></returns>
    public bool OrigValueStringAtIndex( int Index, ref string PartStr )
    {
      return m_dataBuffer.OrigValueStringAtIndex( Index, ref PartStr );
    }


		public bool TraceSettingValues
		{
      get { return m_dataBuffer.TraceSettingValues; }
      set { m_dataBuffer.SetTraceSettingValues( value ); }
		}

    // Call this whenever the default data manager needs to be updated.
    private void UpdateDataManager()
    {
      // Unlike the spinner, this runs even in the designer, because a component has no DesignMode
      // check here.
      SettingControlStaticHelpers.FixDataManager( SettingType, this.DefaultValue, ref m_dataManager );
    }

		/// <summary>
		/// Gets / sets the default value
		/// 
		/// </summary>
		public string DefaultValue
		{
			get
			{
				// If the buffer has no default, this stays an empty string.
				string defaultString = "";
				m_dataBuffer.GetDefaultStringValue( ref defaultString );
				return defaultString;
			}

			set
			{
				m_dataBuffer.SetDefaultStringValue( value );
        UpdateDataManager();
			}
		}

		public bool IsCurrentValueSet
		{
			get
			{
				return m_dataBuffer.IsCurrentValueSet();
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


    public object InitialValueLoadedByControl
    {
      get
      {
        if ( m_dataManager != null )
          return m_dataManager.InitialLoadedValue;

        return null;
      }
    }

    public void UpdateForState()
    {
      // Nothing to update when updating state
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
        ControlSettingType settingType = value;

        // StringSource means reading from another source, so a source itself cannot be of that
        // type.
        if( settingType == ControlSettingType.StringSource )
        {
          throw new System.NotSupportedException( "This control type does not support StringSource" );
        }

        if( value != m_settingType )
        {
          m_settingType = value;
          UpdateDataManager();
        }
      }
    }


    // Initializes the object (returns whether or not the control is "good" to use).
    public bool Initialize()
    {
      // We currently can't error so we just return OK.
      return true;
    }

		// This method provides the way for an outside agent to hook in and provide validation with
		// a plugin style call back mechanism, if desired.
		public void SetStringValueIsValidHook( StringValueIsValid valueIsValidHook )
		{
			_valueIsValidHook = valueIsValidHook;
		}

    // This function returns true if this control contains data that should
    // be modified.  It optionally returns a modified explanation string 
    // in ModifiedString.
    public bool IsModified( ref string ModifiedString )
    {
      // We need to pass this to the data buffer
      return m_dataBuffer.IsModified;
    
    }
    
		
    // This method is responsible to load the initial value
    public bool LoadInitialValue()
    {
      bool  successfullyLoaded   = false;

      // Only attempt this if the manager is set
      if ( m_dataManager != null )
      {
        // Function pointer to the data manager calls functions that return object in case
        // you need to derive more clever logic. In the default case we just convert it to a
        // string before setting the control.

        object defaultStringOBJ  = null;

        // Call the dataManager to tell us what the current value is.
        successfullyLoaded = m_dataManager.LoadValue( m_dataBuffer, out defaultStringOBJ );

        // If it succeeded then we try to convert it.
        if ( successfullyLoaded == true )
        {
          string defaultStringValue = string.Empty;
          
          try
          {
            defaultStringValue = Convert.ToString( defaultStringOBJ );
          }
          catch ( Exception e )
          {
            TraceTopics.UserSettings.exception( e, 
              "Unable to convert value read in to a string in the combobox control.  Setting Name='{}'",
              m_dataBuffer.SettingName );

            successfullyLoaded = false;
          }          

          // If the conversion succeeded then use the value
          if ( successfullyLoaded == true )
          {
            // We can deal with the data if we need to.
            if ( m_stringValueLoadHook != null )
            {
              m_stringValueLoadHook( ref defaultStringValue );
            }
            
            // The value is stored as current and then as original, so loading by itself never
            // marks the setting as modified.
            m_dataBuffer.SetCurrentStringValue( defaultStringValue );
            // Set this so that it won't be marked as dirty by this load
            this.m_dataBuffer.SaveCurrentToOriginal();
            // Fire off the events
            FireEvents();
          }
        }
      }
      else  // No manager set for the control, nothing to do.
      {
        successfullyLoaded = false;
      }

      return successfullyLoaded;
    }

		public string StringSeparator
		{
			get
			{
				return m_dataBuffer.StringSeparator;
			}

			set
			{
				m_dataBuffer.StringSeparator = value;
			}
		}

		// This method is responsible to set the data back to the original value.  Original
		// typically means the value loaded with the LoadValue method.
		public bool RevertToOriginal()
		{
			// The event is raised after the revert so that linked radio buttons refresh their
			// check state.
			bool reverted = m_dataBuffer.RevertToOriginal();
			if ( reverted == true )
				FireEvents();
			return reverted;
		}

		// This method is responsible to save the control's data for the given object.
		public bool SaveCurrentValue()
		{
			bool returnVal = false;

			// if we have a data object and a valid data buffer
			if( this.m_dataManager != null )
			{
				if( m_dataBuffer.IsCurrentValueSet() == true )
				{
					string value = "";
					
					// The hook works on this local copy, so the buffer keeps the value as it was
					// before the hook ran.
					returnVal = m_dataBuffer.GetCurrentStringValue( ref value );
					
					if( returnVal == true )
					{
						if ( m_SetStringValueAboutToSaveHook != null )
							m_SetStringValueAboutToSaveHook( ref value );

						// save the current value into the object.
						returnVal = m_dataManager.SaveCurrentValue( m_dataBuffer, value );

						// Save the original value so that we know this is the new original state
						if ( returnVal == true )
						{
							m_dataBuffer.SaveCurrentToOriginal();
							// The event is raised after the save so that linked buttons refresh.
							FireEvents();
						}
					}
				}
			}
			else	// If no dataManager not validation needed.
			{
				returnVal = true;
			}

			// return the return flag
			return returnVal;
		}



    #region Component Designer generated code
		private void InitializeComponent()
		{
			// 
			// I3_SettingStringSource
			// 
		}
		#endregion

		//
		//	Sets the data manager to be used when updating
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


		// Fire the control changed event.
		protected void FireEvents()
		{
			// There is no DesignMode check here, unlike the visual controls.
			if ( ControlValueChanged != null )
				ControlValueChanged( this, EventArgs.Empty );
		}


		public bool ValueIsValid( ref string errorReason )
		{
			string currentValue = null;

			// get current value
			if ( m_dataBuffer.GetCurrentStringValue( ref currentValue ) == false )
			{
				if ( errorReason != null )
					errorReason = Localization.LoadString( "ERROR_UNABLE_TO_LOAD_VALUE_FROM_CALLOUT" );

				return false;
			}

			// first check with the data manager if we have one
			if ( ( this.m_dataManager != null ) &&
				( m_dataManager.ValidateValue( m_dataBuffer, currentValue, ref errorReason ) == false ) )
			{
				return false;
			}

			// now check the plugin's return code if there is a plugin available.
			if ( ( _valueIsValidHook != null ) && ( _valueIsValidHook( currentValue, ref errorReason ) == false ) )
			{
				return false;
			}

			return true;
		}

    /// <summary>
    /// Gets the current value.  Returns false if the value is not set.
    /// </summary>
    public bool GetCurrentValue( ref string Val )
    {
		  if ( m_dataBuffer.IsCurrentValueSet() == true )
      {
        if ( m_dataBuffer.GetCurrentStringValue( ref Val ) == true )
          return true;
      }

      return false;
    }

    /// <summary>
    /// Gets the original value, not the current value.
    /// 
    /// Returns false if the value is not set.
    /// </summary>
    public bool GetOriginalValue( ref string OrigVal )
    {
      // This checks whether the current value is set, not the original. It is a guard only before
      // reading the original.
      if ( m_dataBuffer.IsCurrentValueSet() == true )
      {
        return m_dataBuffer.GetOriginalStringValue( ref OrigVal );
      }

      return false;
    }

    /// <summary>
    /// Sets the current value.
    /// 
    /// Returns true of the value was set.
    /// </summary>
    /// <param name="Val"></param>
    /// <returns></returns>
    public bool SetCurrentValue( string Val )
    {
      // No event is raised here, so radio buttons do not refresh until FireEvents runs.
      return m_dataBuffer.SetCurrentStringValue( Val );
    }

    #region Face_Impl - IComponent

    /// <summary>
    /// Initialize our disposed event
    /// </summary>
    public event System.EventHandler Disposed;

    /// <summary>
    /// Gets or sets the ISite associated with the System.ComponentModel.IComponent.
    /// </summary>
    /// <seealso cref="System.ComponentModel.IComponent"/>
    public ISite Site
    {
      get
      {
        return this.m_site;
      }

      set
      {
        this.m_site = value;
      }
    }


    #endregion


    #region Face_Impl - IDisposable

    /// <summary>
    /// Fire our disposed event.
    /// </summary>
    void IDisposable.Dispose()
    {
      // Raise the dispose event
      if (Disposed != null)
      {
        // Only the Disposed event is raised. Nothing here releases the site or removes event
        // subscribers.
        Disposed( this, EventArgs.Empty );
      }
    }


    #endregion

    // Save off our site member.
    private System.ComponentModel.ISite m_site;


  }
}
