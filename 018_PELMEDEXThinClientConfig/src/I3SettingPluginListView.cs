using System;
using System.Windows.Forms;
using System.ComponentModel;

using PELMEDEX.ThinClient.Plugins;

namespace PELMEDEX.ThinClient.Config
{
  /// <summary>
  /// Summary description for I3SettingPluginListView.
  /// </summary>
  public class I3SettingPluginListView : System.Windows.Forms.ListView, IUserSettingControlCallback
  {
    #region IUserSettingControlCallback Methods

    public event EventHandler ControlValueChanged;

    /// <summary>
    /// Unlike the other controls, this flag is a plain field that is not tied to any data buffer.
    /// </summary>
    public bool TraceSettingValues
    {
      get
      {
        return m_bTraceSettingValues;
      }

      set
      {
        m_bTraceSettingValues = value;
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

    // Doesn't make sense for this control, we just ignore it.
    public bool SetValues( string[] CtrlDisplayValues, string[] CtrlUnderlyingValues )
    {
      return false;
    }                     

    #endregion IUserSettingControlCallback Methods

    /// <summary>
    /// The setter below accepts only Callback, so this field never changes.
    /// </summary>
    private ControlSettingType m_settingType      = ControlSettingType.Callback;
    private System.ComponentModel.Container components = null;
    private bool m_bTraceSettingValues = true;
    private PluginDataManager m_dataManager = null;
    private bool              m_bLoading    = false;
    private PluginInfoArray   m_pluginArray = null;

    public I3SettingPluginListView()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Every row gets a checkbox, and the check state is the add-in's enabled flag.
      this.CheckBoxes = true;
      this.View = View.List;
      this.ItemCheck += new ItemCheckEventHandler(I3SettingPluginListView_ItemCheck);
    }

    public void UpdateForState()
    {
    }


    #region Properties

    /// <summary>
    /// Gets / sets the default value
    /// </summary>
    public string DefaultValue
    {
      get
      { 
        return String.Empty;
      }
      
      set
      {
      }
    }

    /// <summary>
    /// Sets / gets the setting name.
    /// </summary>
    public string SettingName
    { 
      get
      {
        return String.Empty;
      }
      set
      {
      }
    }

    /// <summary>
    /// Gets / sets the setting type.  Not all control types support this.
    /// 
    /// This type only supports the callback type
    /// 
    /// Default = ControlSettingType.Callback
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

        if ( controlSettingType != ControlSettingType.Callback )
        {
          throw new System.NotSupportedException( "This control only supports the callback type.");
        }
      }
    }

    #endregion Properties

    // Initializes the object (returns whether or not the control is "good" to use)
    public bool Initialize()
    {
      // This control creates its own PluginDataManager and ignores SetDataManager. The first
      // call reports whether that manager could create the plug-in socket.
      if ( m_dataManager == null )
      {
        m_dataManager = new PluginDataManager();
        
        object stubDefault;
        return m_dataManager.Initialize( null, out stubDefault );
      }

      return ( m_dataManager != null );
    }

    // This function returns true if this control contains data that should
    // be modified.  It optionally returns a modified explanation string 
    // in ModifiedString.
    public bool IsModified( ref string ModifiedString )
    {
      bool  isModified = false;
      if ( m_pluginArray != null )
      {
        isModified = m_pluginArray.IsDirty;
      }

      if ( isModified )
      {
        // ModifiedString is written even when the caller passes null, unlike the other controls.
        ModifiedString = Localization.LoadString("PLUGINS_CHANGED");
      }

      return isModified;
    }


    // This method is responsible to load the initial value
    public bool LoadInitialValue()
    {
      m_bLoading = true;

      // Rows are cleared before the load, so a failed load leaves the list empty rather than
      // showing stale rows.
      this.Clear();

      bool returnVal = false;

      // Only attempt this if the manager is set
      if ( m_dataManager != null )
      {
        // Call the data manager to tell us what the initial value is.
        object initialValue;

        returnVal = m_dataManager.LoadValue( null, out initialValue );

        // If it succeeded then we try to convert it prior to 
        // setting the control.
        if ( returnVal == true )
        {
          try
          {
            m_pluginArray = initialValue as PluginInfoArray;

            if ( m_pluginArray != null )
            {
              // Each row's Tag holds its PluginInfo. The ItemCheck handler and DescribeSelected
              // both cast Tag back to PluginInfo.
              foreach ( PluginInfo plugInInfo in m_pluginArray )
              {
                ListViewItem item = Items.Add( plugInInfo.DisplayStr );

                item.Tag = plugInInfo;   // before Checked: Mono raises ItemCheck at once, and the handler reads the Tag

                item.Checked = plugInInfo.IsEnabledInSettings;
              }
            }
          }
          catch( Exception exp )
          {
             TraceTopics.UserSettings.exception( exp, "Exception caught populating plug-in listview.");
             returnVal = false;
             // If an exception occurs partway through, the rows already added are removed, so the
             // list is never left half filled.
             this.Clear();
          }
        }
      }

      m_bLoading = false;

      return returnVal;
    }

    // This method is responsible to set the data back to the original value.  Original
    // typically means the value loaded with the LoadValue method.
    public bool RevertToOriginal()
    {
      // There is nothing to revert, because checking a row already writes UserWantsToEnable onto
      // the shared PluginInfo objects.
      return false;
    }

    //
    // This method figures out which plug-ins need to be initialized after the user has
    // clicked OK.  This means it needs to look at the selectable plug-ins array
    // and determine the difference between what it is in settings and 
    // what is in the list view.
    //
    private PluginConfigurations PluginsNeedingInitialization( PluginInfoArray arr )
    {
      PluginConfigurations pluginNamesToInit = new PluginConfigurations();

      foreach ( PluginInfo plugInInfo in arr )
      {
        // We need to load anything that is checked that is not already in settings.
        if ( plugInInfo.UserWantsToEnable && ( !plugInInfo.IsEnabledInSettings ) )
        {
          plugInInfo.AddToConfigs( pluginNamesToInit );
        }
      }

      return pluginNamesToInit;
    }

    //
    // This method figures out which plug-ins need to be shutdown after the user clicks OK.
    // This means it needs to look at the selectable plug-ins array
    // and determine the difference between what it is what it in settings and 
    // what is in the list view.
    //
    private PluginConfigurations PluginsNeedingShutdown( PluginInfoArray arr )
    {
      PluginConfigurations pluginNamesToShutdown = new PluginConfigurations();

      foreach ( PluginInfo plugInInfo in arr )
      {
        // We want to shut down what is in setting already but no longer checked
        if ( (!plugInInfo.UserWantsToEnable ) && ( plugInInfo.IsEnabledInSettings ) )
        {
          plugInInfo.AddToConfigs( pluginNamesToShutdown );
        }
      }

      return pluginNamesToShutdown;
    }

    //
    // This method figures out the description to show to the user.
    //
    public string DescribeSelected()
    {
      int numSelected = SelectedIndices.Count;

      if ( numSelected == 0 )
      {
        return Localization.LoadString("NO_PLUGIN_SELECTED");
      }

      // Only the first selected row is described, even when several rows are selected.
      int selectedIndex = SelectedIndices[0];

      PluginInfo plugInInfo = Items[ selectedIndex ].Tag as PluginInfo;

      string strToReturn = plugInInfo.Description;

      if ( ( strToReturn == null ) || ( strToReturn.Length == 0 ) )
      {
        strToReturn = Localization.LoadString( "NO_DESCRIPTION_AVAILABLE" );
      }

      return strToReturn;
    }


    // This method is responsible to save the control's data for the given object.
    public bool SaveCurrentValue()
    {
      // The order of steps matters. Both lists are computed before saving, because saving updates
      // IsEnabledInSettings and would make the lists empty. Main-window items are removed before
      // their add-ins are shut down, and new add-ins start only after the save.
      using ( TraceTopics.UserSettings.scope( "I3SettingPluginListView::SaveCurrentValue" ) )
      {
        // if we have a data object and a valid data buffer
        if ( m_dataManager != null )
        {
          // First Figure out which plugins we will need to init after 
          // we save this list.
          PluginConfigurations pluginsNeedingInit = PluginsNeedingInitialization( m_pluginArray );

          // Second Figure out which plugins we need to remove from our list
          PluginConfigurations pluginsNeedingShutdown = PluginsNeedingShutdown( m_pluginArray );

          // 3 ) Remove any of these plug-ins from the main window.
          SettingsMain.MainWindow.RemoveItemsForPlugIns( pluginsNeedingShutdown );

          // 4 ) Then we shut down the plugins that need shutdown
          TraceTopics.UserSettings.scope("I3SettingPluginListView: Shutting down plugins: count={}", pluginsNeedingShutdown.Count);
          this.m_dataManager.PluginSocket.Plugin.ShutdownPlugins( pluginsNeedingShutdown );

          // 5 ) Save off the current value
          this.m_dataManager.SaveCurrentValue( null, m_pluginArray );
          
          // 6 ) Then we Initialize the new plugins
          TraceTopics.UserSettings.scope("I3SettingPluginListView: Initializing plugins: count={}", pluginsNeedingInit.Count);
          this.m_dataManager.PluginSocket.Plugin.InitializePlugins( pluginsNeedingInit );

          // Tell anyone that is listening that the status changed
          FireEvents();
        }

        // Returns true whether or not a data manager was set or the save succeeded.
        return true;
      }
    }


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

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // I3_settingPluginListView
      // 
      this.ResumeLayout( false );

    }
#endregion


    public bool SetDataManager( object DataManager )
    {
      // we don't need data managers since have callbacks
      // for all the data retrieval in the control (which
      // makes sense for the way the control loads it's data.
      return false;
    }

    // Fire the control changed event.

    // Helper function to fire all the events types used by this control.
    protected void FireEvents()
    {
      // Unlike the spinner, this control also skips the event while loading.
      if ( ( DesignMode == false )  && ( false == m_bLoading ) && ( ControlValueChanged != null ) )            
      {
        ControlValueChanged( this, EventArgs.Empty );
      }
    }


    public bool ValueIsValid( ref string ErrorReason )
    {
      // Always valid.
      return true;
    }

    //
    // When the index is checked and we need to update the m_pluginArray
    // with that information.
    //
    private void I3SettingPluginListView_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
    {      
      if ( ( e.Index >= 0 ) && ( e.Index < Items.Count ) )
      {
        ListViewItem item = Items[e.Index];
        PluginInfo plugInInfo = (PluginInfo)item.Tag;

        // A required add-in cannot be unchecked, because its new value is forced back to Checked.
        if ( plugInInfo.Required )
        {
          e.NewValue = CheckState.Checked;
        }

        // The user's choice is recorded on the shared PluginInfo right away. Settings are written
        // only in SaveCurrentValue.
        plugInInfo.UserWantsToEnable = ( e.NewValue == CheckState.Checked );

        FireEvents();
      }
    }

  }



  //
  //  This is our data manager, which supplies the user selectable plug-ins
  //  and saves their activation states.
  //
  internal class PluginDataManager : IDataManager
  {

    // Initialize
    public bool Initialize(  ISettingInfo SettingInfo, out object DefaultValue )
    {
      DefaultValue = null;

      // A new socket helper is created on every call, which replaces any earlier one.
      m_psh = new PluginSocketHelper();

      // try to create the plug-in socket from here.
      if ( ( m_psh != null ) && ( m_psh.CreateFromSettings() != false ) )
      {
        return true;
      }

      return false;
    }

    // Load the value
    public bool LoadValue(  ISettingInfo SettingInfo, out object CurrentValue )
    {
      CurrentValue = null;

      // get the user selectable plug-ins.
      PluginInfoArray pluginInfoArray;

      if ( ( m_psh != null ) && (  m_psh.GetSelectablePluginList( out pluginInfoArray ) != false )  )
      {
        CurrentValue = pluginInfoArray;
        // The array that was loaded is kept so it can be returned as InitialLoadedValue.
        m_origValue = CurrentValue;
        return true;
      }

      return false;
    }

    //
    // Verifies the value through some means.
    //
    public bool ValidateValue(  ISettingInfo SettingInfo, object CurrentValue, ref string ErrorString )
    {
      // Always valid... well as long as it is the right type
      return ( CurrentValue is PluginInfoArray );
    }

    //
    // Saves the plug-in activation states.
    //
    public bool SaveCurrentValue(  ISettingInfo SettingInfo, object CurrentValue )
    {
      // cast to the specified type.
      PluginInfoArray psa = CurrentValue as PluginInfoArray;
      
      // Save it if we have to.
      if ( psa != null )
      {
        psa.UpdatePluginActivationStates();
        // After a successful save, the saved array becomes the initial value.
        m_origValue = CurrentValue;
        return true;
      }

      return false;
    }

    public Object InitialLoadedValue
    {
      get
      {
        return m_origValue;
      }
    }

    public PluginSocketHelper PluginSocket
    {
      get
      {
        return m_psh;
      }
    }

    private PluginSocketHelper  m_psh    = null;

    private Object              m_origValue = null;

  }

}
