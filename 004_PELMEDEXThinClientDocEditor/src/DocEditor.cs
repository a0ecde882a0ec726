/*
 * Edits a client settings file in a fixed dialog. A DocSettings is loaded from the given path, or
 * from the default file if that exists, and copied into the connection panel, the option
 * checkboxes and the free-form list. On OK or Save As a fresh DocSettings is rebuilt from those
 * controls and written out. The state shared between methods is the current file name, the last
 * loaded or built settings (null after Cancel), a dirty flag, and a start-up flag that keeps
 * constructor loading from counting as an edit. OK also stores the chosen language in the registry
 * before closing.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using PELMEDEX.Client.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Login;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.DocEditor
{
    public class DocEditor : Form
    {
        /// <summary>
        /// Registry key handed to the language combo's Fill to list installed languages.
        /// </summary>
        const string _languagesRegistryPath = @"SOFTWARE\Interactive Intelligence\InteractionClient\1.0\Languages";
        /// <summary>
        /// Registry key under which OnOk stores the last used language.
        /// </summary>
        const string _registryPath = @"Software\Interactive Intelligence\InteractionClient\1.0";
        private System.Windows.Forms.TabControl _tabcontrol;
        private System.Windows.Forms.TabPage _tabConnection;
        private System.Windows.Forms.GroupBox _gbSave;
        private System.Windows.Forms.SaveFileDialog _savefiledialog;
        private System.Windows.Forms.Button _btOpen;
        private System.Windows.Forms.Button _btSaveAs;
        private System.Windows.Forms.Button _btCancel;
        private System.Windows.Forms.OpenFileDialog _openfiledialog;
        private System.Windows.Forms.TabPage _tabOptions;
        private System.Windows.Forms.GroupBox _gbLanguage;
        private System.Windows.Forms.CheckBox _chkSplashScreen;
        private System.Windows.Forms.TabPage _tabOther;
        private System.Windows.Forms.CheckBox _chkConfirmInstance;
        private System.Windows.Forms.CheckBox _chkActivateExisting;
        private System.Windows.Forms.PictureBox _pbBanner;
        private System.Windows.Forms.PictureBox _pbFileIcon;
        private System.Windows.Forms.ToolTip _tooltips;
        private OtherSettings _othersettings;
        private System.Windows.Forms.Button _btOK;
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label _lbConnectString;
        /// <summary>
        /// When true the OK button shows the connect caption and is enabled only while the
        /// connection panel reports valid settings.
        /// </summary>
        private bool _bConnectMode;
        private PELMEDEX.ThinClient.Login.Connection _connectionpanel;


        #region "Form Load and Constructors"

        /// <summary>
        /// The Options tab is removed here rather than in the constructor, so HideOptions takes
        /// effect only if it is set before the form loads.
        /// </summary>
        protected override void OnLoad( EventArgs e )
         {
             // When running inside a terminal server 'remote' session Windows XP and Windows 2003
             // provide a shared Mutex. So there is no reason to hide those settings.
             if( PELMEDEX.ThinClient.Common.EnvironmentHelpers.IsRemoteWindowsSession )
             {
                 _chkConfirmInstance.Visible		= false;
                 _chkActivateExisting.Visible	= false;
             }

             base.OnLoad (e);

             if( _bHideOptions ) 
             {
                 _tabcontrol.Controls.Remove( _tabOptions );
             }
         }
        private System.Windows.Forms.LinkLabel optionsHelp;
        private PELMEDEX.Client.Common.UI.InstalledLanguagesComboBox _cmbLanguages;
        private System.Windows.Forms.Label _lblLanguage;
        private System.Windows.Forms.PictureBox _picWarning;
        private System.Windows.Forms.Label _lblWarning;

        /// <summary>
        /// Read only in OnLoad; changing it after the form has loaded has no effect.
        /// </summary>
        bool _bHideOptions = false;
		
		public bool HideOptions
		{
			get { return _bHideOptions; }
			set { _bHideOptions = value; }
		}

		/// <summary>
		/// Empty means no file is chosen; SetFilename maps null to empty, so IsFileSet only needs
		/// the length check.
		/// </summary>
		private string		_strFileName 			= String.Empty;
        private string      _strHelpFileName        = string.Empty;
        private string		_strGbSaveDefaultText	= string.Empty;
        /// <summary>
        /// Dirty flag; OnOk writes a file only when this is set, and nothing clears it once set.
        /// </summary>
        private bool		_bSettingsChanged		= false;
		/// <summary>
		/// True for the whole constructor so that control events raised while values are loaded do
		/// not mark the settings dirty.
		/// </summary>
		private bool		_bStartingUp			= true;
		/// <summary>
		/// Replaced by OpenFile, CreateDocSettings and OnCancel (which sets it to null), so
		/// references obtained earlier can go stale.
		/// </summary>
		private DocSettings	_docsettings			= new DocSettings();

		#endregion
		/// <summary>
		/// strFileName must not be null because its Length is read. An empty name falls back to the
		/// default file if it exists. If no file ends up set, the dirty flag is forced on so that
		/// OK writes the defaults to the default file.
		/// </summary>
		public DocEditor( string strFileName, bool bConnectMode )
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_bConnectMode = bConnectMode;
			if ( _bConnectMode )
			{
				// In connect mode the OK caption is taken from the resource-loaded text of
				// _lbConnectString.
				_btOK.Text = _lbConnectString.Text;
			}

			// Keeps the designer caption so SetFilename can restore it when no file is set.
			_strGbSaveDefaultText = _gbSave.Text;
			
			Icon = Misc.ClientAppIcon16;
			if( strFileName.Length > 0 )
			{
				OpenFile( strFileName );
			}
			else if( File.Exists( PELMEDEX.ThinClient.Desktop.DocSettings.DefaultFile ) )
			{
				OpenFile( PELMEDEX.ThinClient.Desktop.DocSettings.DefaultFile );
			}

			// Covers both an empty name and a failed read, because OpenFile clears the file name
			// when reading fails.
			if (!IsFileSet())
			{
				_bSettingsChanged = true;

				//File is not set so set the values to there defaults.
				DocSettings ds = new DocSettings();
				// Only the controls are reset; _docsettings stays the instance from the field
				// initializer.
				ReadDocsettings( ds );
			}
			EnableButtons();
			_bStartingUp = false;

			// Runs after _bStartingUp is cleared, so a SelectedIndexChanged raised while Fill
			// selects the language counts as a change.
			SetupLanguages();
		}

		private void SetupLanguages()
		{
			// A disabled combo after Fill is taken to mean that no language packs were found.
			_cmbLanguages.Fill(_languagesRegistryPath, GetDocSettings().Language);
			if (!_cmbLanguages.Enabled)
			{
				TraceTopics.ThinClient.verbose("No language packs were installed");
				_picWarning.Visible = _lblWarning.Visible = true;
			}
			else
			{
				TraceTopics.ThinClient.verbose("Some language packs were installed");
				_picWarning.Visible = _lblWarning.Visible = false;
			}
		}

		public string FileName
		{
			get { return _strFileName; }
		}

        public string HelpFileName
        {
            get { return _strHelpFileName; }

            set {
                _strHelpFileName = value;
                // Forwarded so the connection panel uses the same help file.
                _connectionpanel.HelpFileName = value;
            }
        }
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocEditor));
			this._tabcontrol = new System.Windows.Forms.TabControl();
			this._tabConnection = new System.Windows.Forms.TabPage();
			this._connectionpanel = new PELMEDEX.ThinClient.Login.Connection();
			this._tabOptions = new System.Windows.Forms.TabPage();
			this.optionsHelp = new System.Windows.Forms.LinkLabel();
			this._chkConfirmInstance = new System.Windows.Forms.CheckBox();
			this._chkActivateExisting = new System.Windows.Forms.CheckBox();
			this._chkSplashScreen = new System.Windows.Forms.CheckBox();
			this._gbLanguage = new System.Windows.Forms.GroupBox();
			this._lblWarning = new System.Windows.Forms.Label();
			this._picWarning = new System.Windows.Forms.PictureBox();
			this._lblLanguage = new System.Windows.Forms.Label();
			this._cmbLanguages = new PELMEDEX.Client.Common.UI.InstalledLanguagesComboBox();
			this._tabOther = new System.Windows.Forms.TabPage();
			this._othersettings = new OtherSettings();
			this._gbSave = new System.Windows.Forms.GroupBox();
			this._pbFileIcon = new System.Windows.Forms.PictureBox();
			this._btOpen = new System.Windows.Forms.Button();
			this._btSaveAs = new System.Windows.Forms.Button();
			this._btCancel = new System.Windows.Forms.Button();
			this._btOK = new System.Windows.Forms.Button();
			this._savefiledialog = new System.Windows.Forms.SaveFileDialog();
			this._openfiledialog = new System.Windows.Forms.OpenFileDialog();
			this._pbBanner = new System.Windows.Forms.PictureBox();
			this._tooltips = new System.Windows.Forms.ToolTip(this.components);
			this._lbConnectString = new System.Windows.Forms.Label();
			this._tabcontrol.SuspendLayout();
			this._tabConnection.SuspendLayout();
			this._tabOptions.SuspendLayout();
			this._gbLanguage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._picWarning)).BeginInit();
			this._tabOther.SuspendLayout();
			this._gbSave.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pbFileIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pbBanner)).BeginInit();
			this.SuspendLayout();
			// 
			// _tabcontrol
			// 
			resources.ApplyResources(this._tabcontrol, "_tabcontrol");
			this._tabcontrol.Controls.Add(this._tabConnection);
			this._tabcontrol.Controls.Add(this._tabOptions);
			this._tabcontrol.Controls.Add(this._tabOther);
			this._tabcontrol.Name = "_tabcontrol";
			this._tabcontrol.SelectedIndex = 0;
			// 
			// _tabConnection
			// 
			this._tabConnection.Controls.Add(this._connectionpanel);
			resources.ApplyResources(this._tabConnection, "_tabConnection");
			this._tabConnection.Name = "_tabConnection";
			// 
			// _connectionpanel
			// 
			resources.ApplyResources(this._connectionpanel, "_connectionpanel");
			this._connectionpanel.HelpFileName = "";
			this._connectionpanel.Name = "_connectionpanel";
			this._connectionpanel.SettingsChanged += new System.EventHandler(this.OnSettingChanged);
			// 
			// _tabOptions
			// 
			this._tabOptions.Controls.Add(this.optionsHelp);
			this._tabOptions.Controls.Add(this._chkConfirmInstance);
			this._tabOptions.Controls.Add(this._chkActivateExisting);
			this._tabOptions.Controls.Add(this._chkSplashScreen);
			this._tabOptions.Controls.Add(this._gbLanguage);
			resources.ApplyResources(this._tabOptions, "_tabOptions");
			this._tabOptions.Name = "_tabOptions";
			// 
			// optionsHelp
			// 
			resources.ApplyResources(this.optionsHelp, "optionsHelp");
			this.optionsHelp.Name = "optionsHelp";
			this.optionsHelp.TabStop = true;
			this.optionsHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.optionsHelp_LinkClicked);
			// 
			// _chkConfirmInstance
			// 
			resources.ApplyResources(this._chkConfirmInstance, "_chkConfirmInstance");
			this._chkConfirmInstance.Name = "_chkConfirmInstance";
			this._chkConfirmInstance.CheckedChanged += new System.EventHandler(this.OnSettingChanged);
			// 
			// _chkActivateExisting
			// 
			resources.ApplyResources(this._chkActivateExisting, "_chkActivateExisting");
			this._chkActivateExisting.Name = "_chkActivateExisting";
			this._chkActivateExisting.CheckedChanged += new System.EventHandler(this.OnActivateExistingCheckedChanged);
			// 
			// _chkSplashScreen
			// 
			this._chkSplashScreen.Checked = true;
			this._chkSplashScreen.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this._chkSplashScreen, "_chkSplashScreen");
			this._chkSplashScreen.Name = "_chkSplashScreen";
			this._chkSplashScreen.CheckedChanged += new System.EventHandler(this.OnSettingChanged);
			// 
			// _gbLanguage
			// 
			resources.ApplyResources(this._gbLanguage, "_gbLanguage");
			this._gbLanguage.Controls.Add(this._lblWarning);
			this._gbLanguage.Controls.Add(this._picWarning);
			this._gbLanguage.Controls.Add(this._lblLanguage);
			this._gbLanguage.Controls.Add(this._cmbLanguages);
			this._gbLanguage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._gbLanguage.Name = "_gbLanguage";
			this._gbLanguage.TabStop = false;
			// 
			// _lblWarning
			// 
			resources.ApplyResources(this._lblWarning, "_lblWarning");
			this._lblWarning.Name = "_lblWarning";
			// 
			// _picWarning
			// 
			resources.ApplyResources(this._picWarning, "_picWarning");
			this._picWarning.Name = "_picWarning";
			this._picWarning.TabStop = false;
			// 
			// _lblLanguage
			// 
			resources.ApplyResources(this._lblLanguage, "_lblLanguage");
			this._lblLanguage.Name = "_lblLanguage";
			// 
			// _cmbLanguages
			// 
			this._cmbLanguages.FormattingEnabled = true;
			resources.ApplyResources(this._cmbLanguages, "_cmbLanguages");
			this._cmbLanguages.Name = "_cmbLanguages";
			this._cmbLanguages.SelectedIndexChanged += new System.EventHandler(this.OnSettingChanged);
			// 
			// _tabOther
			// 
			this._tabOther.Controls.Add(this._othersettings);
			resources.ApplyResources(this._tabOther, "_tabOther");
			this._tabOther.Name = "_tabOther";
			// 
			// _othersettings
			// 
			resources.ApplyResources(this._othersettings, "_othersettings");
			this._othersettings.Name = "_othersettings";
			this._othersettings.SettingsChanged += new System.EventHandler(this.OnSettingChanged);
			// 
			// _gbSave
			// 
			resources.ApplyResources(this._gbSave, "_gbSave");
			this._gbSave.Controls.Add(this._pbFileIcon);
			this._gbSave.Controls.Add(this._btOpen);
			this._gbSave.Controls.Add(this._btSaveAs);
			this._gbSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._gbSave.Name = "_gbSave";
			this._gbSave.TabStop = false;
			// 
			// _pbFileIcon
			// 
			resources.ApplyResources(this._pbFileIcon, "_pbFileIcon");
			this._pbFileIcon.Name = "_pbFileIcon";
			this._pbFileIcon.TabStop = false;
			// 
			// _btOpen
			// 
			resources.ApplyResources(this._btOpen, "_btOpen");
			this._btOpen.Name = "_btOpen";
			this._btOpen.Click += new System.EventHandler(this.OnOpenFile);
			// 
			// _btSaveAs
			// 
			resources.ApplyResources(this._btSaveAs, "_btSaveAs");
			this._btSaveAs.Name = "_btSaveAs";
			this._btSaveAs.Click += new System.EventHandler(this.OnSaveAs);
			// 
			// _btCancel
			// 
			this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._btCancel, "_btCancel");
			this._btCancel.Name = "_btCancel";
			this._btCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// _btOK
			// 
			this._btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this._btOK, "_btOK");
			this._btOK.Name = "_btOK";
			this._btOK.Click += new System.EventHandler(this.OnOk);
			// 
			// _savefiledialog
			// 
			this._savefiledialog.DefaultExt = "i3client";
			resources.ApplyResources(this._savefiledialog, "_savefiledialog");
			// 
			// _openfiledialog
			// 
			resources.ApplyResources(this._openfiledialog, "_openfiledialog");
			// 
			// _pbBanner
			// 
			resources.ApplyResources(this._pbBanner, "_pbBanner");
			this._pbBanner.Name = "_pbBanner";
			this._pbBanner.TabStop = false;
			// 
			// _lbConnectString
			// 
			resources.ApplyResources(this._lbConnectString, "_lbConnectString");
			this._lbConnectString.Name = "_lbConnectString";
			// 
			// DocEditor
			// 
			this.AcceptButton = this._btOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._btCancel;
			this.Controls.Add(this._pbBanner);
			this.Controls.Add(this._btOK);
			this.Controls.Add(this._btCancel);
			this.Controls.Add(this._gbSave);
			this.Controls.Add(this._tabcontrol);
			this.Controls.Add(this._lbConnectString);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DocEditor";
			this._tabcontrol.ResumeLayout(false);
			this._tabConnection.ResumeLayout(false);
			this._tabOptions.ResumeLayout(false);
			this._tabOptions.PerformLayout();
			this._gbLanguage.ResumeLayout(false);
			this._gbLanguage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._picWarning)).EndInit();
			this._tabOther.ResumeLayout(false);
			this._gbSave.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._pbFileIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pbBanner)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region "File Handling Methods"

		private bool IsFileSet()
		{
			return (_strFileName != null) && (_strFileName.Length > 0);
		}

		/// <summary>
		/// For example, "C:\x\a.i3client" sets the group caption to "a.i3client" and the icon
		/// tooltip to the full path.
		/// </summary>
		private void SetFilename( string strFilename )
		{
			if (strFilename == null || strFilename == String.Empty)
			{
				_strFileName = String.Empty;
				_gbSave.Text = _strGbSaveDefaultText;
				_tooltips.SetToolTip(_pbFileIcon, String.Empty);
			}
			else
			{
				_strFileName = strFilename;
				_gbSave.Text = Path.GetFileName(_strFileName);
				_tooltips.SetToolTip(_pbFileIcon, _strFileName);
			}
		}

		/// <summary>
		/// Rebuilds the settings from the controls before asking for a path, so the written file
		/// matches the screen. The dirty flag is not cleared, so a later OK writes again.
		/// </summary>
		private void OnSaveAs( object sender, EventArgs e )
		{
			CreateDocSettings();
			if ( GetFileName() )
			{
				if ( IsFileSet() )
				{
					SaveFile();
				}
			}
		}

		private bool GetFileName()
		{
			_savefiledialog.FileName = _strFileName;
			if ( DialogResult.OK == _savefiledialog.ShowDialog( this ) )
			{
				TraceTopics.ThinClient.note("DocEditor.GetFileName new file {}", _strFileName);
				SetFilename( _savefiledialog.FileName );
				return true;
			}

			TraceTopics.ThinClient.note("DocEditor.GetFileName cancelled dialog");
			return false;
		}

		/// <summary>
		/// A failed open clears the file name, but the controls keep whatever values they held
		/// before.
		/// </summary>
		private void OnOpenFile( object sender, EventArgs e )
		{
			_openfiledialog.FileName = _strFileName; 
			if( DialogResult.OK == _openfiledialog.ShowDialog( this ) )
			{
				OpenFile( _openfiledialog.FileName ); 
			}
		}
		#endregion

		#region "Settings File Handling"

		/// <summary>
		/// Returns null after Cancel, which is how callers can tell the dialog was cancelled.
		/// </summary>
		public DocSettings GetDocSettings()
		{
			return _docsettings;
		}

		/// <summary>
		/// Always builds a new instance, so any value not held by a control starts from what a new
		/// DocSettings holds. SettingsVersion is set afterwards only for the default file.
		/// </summary>
		private DocSettings CreateDocSettings()
		{
			_docsettings = new DocSettings();

			_docsettings.WindowsLoginAuthentication	= _connectionpanel.WindowsAuthentication;
			_docsettings.Username					= _connectionpanel.Username;
			_docsettings.Password					= _connectionpanel.Password;
			_docsettings.SavePassword				= _connectionpanel.SavePassword;
			_docsettings.Host						= _connectionpanel.Host;
			_docsettings.Port						= _connectionpanel.Port;
			_docsettings.Workstation				= _connectionpanel.Workstation;
			_docsettings.PhoneNumber				= _connectionpanel.PhoneNumber;
			_docsettings.Persistent					= _connectionpanel.Persistent;
			_docsettings.SIPSoftphone				= _connectionpanel.SIPSoftphone;
			_docsettings.RemoteStation				= _connectionpanel.RemoteStation;
			_docsettings.Language					= _cmbLanguages.SelectedCulture.ToString();
			_docsettings.ShowSplashScreen			= _chkSplashScreen.Checked;
			_docsettings.ActivateExistingInstance	= _chkActivateExisting.Checked;
			_docsettings.ConfirmMultipleInstances	= _chkConfirmInstance.Checked;

			string[] sa;
			string[] sn;
			// The two arrays are parallel and the same length, with name i paired with value i.
			_othersettings.GetAllSettings( out sn, out sa );
			for( int i = 0; i < sa.Length; ++i )
			{
				_docsettings.SetValue( sn[i], sa[i] );
			}

			return _docsettings;
		}
		
		void UpdateSettingsVersion()
		{
			try
			{
				if( String.Compare( _strFileName, DocSettings.DefaultFile, true ) == 0 )
				{
					TraceTopics.ThinClient.note( "Updating the settings version for the default .i3client file: {}", _strFileName );

					Version defltVersion = new Version( 0,0,0,0 );
					Assembly execAssm = Assembly.GetExecutingAssembly();
					Version execVersion = execAssm.GetName().Version;
					if( execVersion <= defltVersion )
					{
						FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo( execAssm.Location );
						execVersion = new Version(fileInfo.FileMajorPart, fileInfo.FileMinorPart);
					}
					Version v = new Version( execVersion.Major, execVersion.Minor);
					TraceTopics.ThinClient.note( "Updating _docsettings.SettingsVersion to {}", v );
					_docsettings.SettingsVersion = v;
				}
				else
				{
					TraceTopics.ThinClient.verbose( "The docsettings file is not the default, not updating version information" );
				}
			}
			catch( Exception ex )
			{
				TraceTopics.ThinClient.exception( ex,  "Error updating settings version" );
			}
		}

		/// <summary>
		/// Returns WriteFile's result, or false when no file name is set.
		/// </summary>
		private bool SaveFile() 
		{
			bool retValue = false;
			if ( IsFileSet() ) 
			{
                TraceTopics.ThinClient.note("DocEditor.SaveFile saving file {}", _strFileName);
				UpdateSettingsVersion();
				retValue = _docsettings.WriteFile( _strFileName, InvokeRequired );
			}
			else 
			{
                TraceTopics.ThinClient.error("DocEditor.SaveFile error, not file name set");
			}
			return retValue;
		}

		/// <summary>
		/// Reads into a new instance, so a failed read leaves _docsettings untouched.
		/// </summary>
		private bool OpenFile( string strFilename )
		{
			DocSettings ds = new DocSettings();
			if( ds.ReadFile( strFilename, InvokeRequired ) )
			{
				SetFilename( strFilename );

				// Language is not applied to the controls here. The combo is set from it only
				// once, in SetupLanguages, so a file opened later keeps the current combo choice.
				ReadDocsettings( ds );
				_docsettings = ds;

				return true;
			}
			else
			{
				SetFilename( String.Empty );
				return false;
			}
		}

		private void ReadDocsettings( DocSettings ds )
		{
			_connectionpanel.BeginSetValues();

			_connectionpanel.WindowsAuthentication	= ds.WindowsLoginAuthentication;
			_connectionpanel.Username				= ds.Username;
			_connectionpanel.Password				= ds.Password;
			_connectionpanel.SavePassword			= ds.SavePassword;
			_connectionpanel.Host					= ds.Host;
			_connectionpanel.Port					= ds.Port;
			_connectionpanel.Workstation			= ds.Workstation;
			_connectionpanel.PhoneNumber			= ds.PhoneNumber;
			_connectionpanel.Persistent				= ds.Persistent;
			_connectionpanel.RemoteStation			= ds.RemoteStation;
			_connectionpanel.SIPSoftphone			= ds.SIPSoftphone;

			_connectionpanel.EndSetValues();

			_chkSplashScreen.Checked				= ds.ShowSplashScreen;
			_chkActivateExisting.Checked			= ds.ActivateExistingInstance;
			_chkConfirmInstance.Checked				= ds.ConfirmMultipleInstances;

			// Clearing first stops a previous file's extra entries from carrying over. Each
			// AddEntry raises SettingsChanged, which marks the settings dirty once start-up has
			// finished.
			_othersettings.ClearList();
			string[] asSettings = ds.GetUnknownSettings();
			foreach( string s in asSettings )
			{
				_othersettings.AddEntry( s, ds.GetValue( s ) );
			}

		}
		#endregion

		#region "Button Event Handlers"
		/// <summary>
		/// Always rebuilds the settings, but writes only when something changed. If saving to an
		/// existing file fails, the dialog stays open. With no file set, the settings go to the
		/// default file and its folder is created if needed; failures on that path are only logged,
		/// and the dialog still closes.
		/// </summary>
		private void OnOk(object sender, EventArgs e)
		{
			CreateDocSettings();
			if (_bSettingsChanged)
			{

				if ( IsFileSet() )
				{
					if (!SaveFile())
					{
						// Overrides the button's OK result so that the dialog does not close after
						// the failed save.
						this.DialogResult = System.Windows.Forms.DialogResult.None;
						return;
					}
				}
				else
				{
					try
					{
						SetFilename(DocSettings.DefaultFile);
						TraceTopics.ThinClient.note("DocEditor.OnOk saving new file: {}", _strFileName);
						string strDir = Path.GetDirectoryName( _strFileName );
						if(!Directory.Exists( strDir ) ) 
						{
							TraceTopics.ThinClient.always("DocEditor.OnOk creating folder: {}", strDir);
							Directory.CreateDirectory( strDir );
						} 
						SaveFile();
					} 
					catch ( Exception ex ) 
					{
						TraceTopics.ThinClient.exception( ex,  "DocEditor.OnOk" );
					}
				}
			}

			// Reached on every OK that does not stop at the failed save above, whether or not
			// anything changed.
			RegistrySettings.SaveLastUsedLanguage(_registryPath, _docsettings.Language);

			Close();
		}

		private void OnCancel(object sender, EventArgs e)
		{
			// The null result is what GetDocSettings reports to callers after a cancel.
			_docsettings = null;
			Close();
		}

		#endregion

		#region "OtherSettings Event Handlers"

		/// <summary>
		/// Checking activate-existing forces confirm-instance off and locks it; unchecking only
		/// unlocks it and leaves it unchecked.
		/// </summary>
		private void OnActivateExistingCheckedChanged( object sender, EventArgs e )
		{
			// If activate existing is checked, then turn off the asking for multiple instances
			if( _chkActivateExisting.Checked )
			{
				_chkConfirmInstance.Checked	= false;
				_chkConfirmInstance.Enabled	= false;
			}
			else
			{
				_chkConfirmInstance.Enabled	= true;
			}

			SettingChanged();
		}

		private void OnSettingChanged(object sender, EventArgs e)
	   {
		   SettingChanged();
	   }

		/// <summary>
		/// Ignored during construction; afterwards it marks the settings dirty and re-evaluates the
		/// OK button.
		/// </summary>
		private void SettingChanged()
		{
			if ( !_bStartingUp )
			{
				_bSettingsChanged = true;
				EnableButtons();
			}
		}

		private void EnableButtons()
		{
			if ( _bConnectMode )
			{
				// Called after each change, so in connect mode OK tracks the connection panel's
				// validity.
				_btOK.Enabled = _connectionpanel.ValidSettings;
			}
			else
			{
				_btOK.Enabled = true;
			}

		}

        private void optionsHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            InteractionHelp.ShowHelp( this, HelpFileName, InteractionHelp.HelpIds.StartConfigEdOptions );
        }



		#endregion


    }
}
