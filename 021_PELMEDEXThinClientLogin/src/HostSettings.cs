/*
 * A user control that edits a host and an optional port as one host:port text box, with 3952 as
 * the port when none is given. Typing re-parses the text into host, port and a validity flag, then
 * raises DataChanged. Setting Host or Port rebuilds the text, which goes through the same parse.
 * An error icon beside the box reports a port that cannot be parsed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Login
{
	/// <summary>
	/// Summary description for HostSettings.
	/// </summary>
	public class HostSettings : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox _text;
		private System.Windows.Forms.Label _label;
		private System.Windows.Forms.ErrorProvider _error;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private bool _bValidSettings;
		/// <summary>
		/// 3952 is the default port. It is never written into the text and comes back whenever the
		/// text holds no port.
		/// </summary>
		private int _iPort		= 3952;
		private string _strHost	= string.Empty;

		public HostSettings()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			_error.SetIconAlignment( _text, ErrorIconAlignment.MiddleLeft );
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Port
		{
			get { return _iPort; }
			// Setting Text triggers TextChanged, which re-parses the entry from the full text
			// built by UpdateDisplay.
			set { _iPort = value; UpdateDisplay(); }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Host
		{
			get { return _strHost; }
			set { _strHost = value; UpdateDisplay(); }
		}

		public bool ValidSettings
		{
			get { return _bValidSettings; }
		}
		#region Private methods

		private void _text_TextChanged(object sender, System.EventArgs e)
		{
			ValidateEntry();
			DataChangedEvent();
		}
		private void DataChangedEvent()
		{
			if(DataChanged != null)
			{
				DataChanged(this, EventArgs.Empty);
			}
		}
		#endregion
		#region Public delegates
		public event EventHandler DataChanged;
		#endregion Public delegates
		#region Validation methods
		/// <summary>
		/// Starts from a valid, empty, default-port state and narrows it. An empty entry and one
		/// starting with a colon are invalid. "srv:" gives host srv with port 3952, "srv:4000"
		/// gives port 4000, and "srv" gives host only. The first colon splits the text, so "a:b:c"
		/// tries to parse "b:c" as the port and is flagged invalid.
		/// </summary>
		private void ValidateEntry()
		{
			_error.SetError( _text, string.Empty );
			_strHost = string.Empty;
			_iPort = 3952;
			_bValidSettings = true;
			int iDelimiterPos = _text.Text.IndexOf(":");


			if( _text.Text.Length == 0 )
			{
				_bValidSettings = false;
				return;
			}
			if( iDelimiterPos == 0 )
			{
				_bValidSettings = false;
				return;
			}

			// If last character is ':', ignore
			if( iDelimiterPos == _text.Text.Length-1)
			{
				_strHost = _text.Text.Substring(0, iDelimiterPos);
				return;
			}
			if( iDelimiterPos > 0 )
			{
				_strHost = _text.Text.Substring(0, iDelimiterPos);

				string strPort = _text.Text.Substring(iDelimiterPos+1);
				try
				{
					_iPort = int.Parse( strPort );

				}
				catch(Exception)
				{
					_bValidSettings = false;
					_error.SetError( _text, Localization.LoadString("INVALID_PORT") );
				}
				return;
			}
			_strHost = _text.Text;
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostSettings));
			this._text = new System.Windows.Forms.TextBox();
			this._label = new System.Windows.Forms.Label();
			this._error = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this._error)).BeginInit();
			this.SuspendLayout();
			// 
			// _text
			// 
			resources.ApplyResources(this._text, "_text");
			this._text.Name = "_text";
			this._text.TextChanged += new System.EventHandler(this._text_TextChanged);
			// 
			// _label
			// 
			resources.ApplyResources(this._label, "_label");
			this._label.Name = "_label";
			// 
			// _error
			// 
			this._error.ContainerControl = this;
			resources.ApplyResources(this._error, "_error");
			// 
			// HostSettings
			// 
			this.Controls.Add(this._text);
			this.Controls.Add(this._label);
			this.Name = "HostSettings";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this._error)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Display methods
		/// <summary>
		/// Leaves the port out when it equals the default: Host srv with Port 4000 shows
		/// "srv:4000", but with 3952 it shows just "srv".
		/// </summary>
		private void UpdateDisplay()
		{
			string strText = _strHost;
			if( _iPort != 3952 )
			{
				strText += ":" + _iPort.ToString();
			}
			_text.Text = strText;
		}
		#endregion
	}
}
