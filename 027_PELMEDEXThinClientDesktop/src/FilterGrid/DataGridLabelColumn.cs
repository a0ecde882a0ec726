/*
 * A read-only text column whose width and visibility are stored in LocalSettings under
 * "<storage>\\<mapping>\\". Visibility is held in MappingName itself. Hiding the column blanks
 * MappingName and keeps the name in _strInternalMappingName, and showing it puts the name back.
 * RealMappingName exposes the kept name, so ColumnReorder can still place hidden columns.
 * Subclasses reuse ShowGreyText, GreyTextBrush, PaintText and the VisibilityChanged event.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
    /// <summary>
    /// This is a resizeable, saveable Label Column for the Filter Grid
    /// </summary>
	public class DataGridLabelColumn : DataGridTextBoxColumn, IDataGridOptionalColumn
	{
		private string _strStorageLocation;
		private bool _bDrawGreyText = false;
		private bool _bAllowFiltering = true;
		private Brush _greytextbrush;
		private string _strInternalMappingName = null;

		public bool AllowFiltering
		{
			get
			{
				return _bAllowFiltering;
			}

			set
			{
				_bAllowFiltering = value;
			}
		}

		public bool ShowGreyText
		{
			get
			{
				return _bDrawGreyText;
			}

			set
			{
				_bDrawGreyText = value;
			}
		}

		protected Brush GreyTextBrush
		{
			get
			{
				return _greytextbrush;
			}
		}

		#region Overrides for readonly editing
		/// <summary>
		/// When readOnly is true these overrides skip base.Edit, so no editor is opened.
		/// </summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText)
		{
			if(!readOnly)
				base.Edit (source, rowNum, bounds, readOnly, instantText);
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			if(!readOnly)
				base.Edit (source, rowNum, bounds, readOnly, instantText, cellIsVisible);
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly)
		{
			if(!readOnly)
				base.Edit (source, rowNum, bounds, readOnly);
		}
		#endregion

		#region Construction
		/// <summary>
		/// MappingNameChanged is hooked before MappingName is assigned, so the real name is
		/// captured. _bInCtor stays true until Width and Visible are loaded, so the handlers do not
		/// write back values just read. Location "Q" with mapping "Subject" reads
		/// "Q\\Subject\\Width", defaulting to 100.
		/// </summary>
		public DataGridLabelColumn(string p_strStorageLocation, string p_strMappingName, string p_strHeaderName, bool p_bDefaultVisible)
		{
			this.MappingNameChanged +=new EventHandler(DataGridLabelColumn_MappingNameChanged);
			this.WidthChanged+=new EventHandler(DataGridLabelColumn_WidthChanged);
			this.HeaderText = p_strHeaderName;
			this.MappingName = p_strMappingName;
			this.NullText = string.Empty;

			// Load the column information
			_strStorageLocation = string.Format("{0}\\{1}\\", p_strStorageLocation, p_strMappingName);
			this.Width = LocalSettings.GetValue(_strStorageLocation + "Width", 100);
			Visible = LocalSettings.GetValue(_strStorageLocation+"Visible", p_bDefaultVisible);
			_bInCtor = false;

			_greytextbrush = new SolidBrush(SystemColors.GrayText);
		}

		private bool _bInCtor = true; // used in visible

		/// <summary>
		/// Visible is true exactly when MappingName is not empty.
		/// </summary>
		public virtual bool Visible
		{
			get
			{
				return this.MappingName.Length > 0;
			}
			set
			{
				if(value == true)
				{
					this.MappingName = _strInternalMappingName;
					if(!_bInCtor)
						LocalSettings.SetValue(_strStorageLocation+"Visible", true);
				}
				else
				{
					// The guard stops a second hide from overwriting the kept name with an empty
					// string.
					if(this.MappingName.Length > 0)
						_strInternalMappingName = this.MappingName;
					this.MappingName = string.Empty;
					if(!_bInCtor)
						LocalSettings.SetValue(_strStorageLocation+"Visible", false);
				}

				// Raised on every set, even when the value did not change.
				if(null != bo)
					bo(this);
			}
		}

		private OnVisiblityChanged bo = null;
		/// <summary>
		/// The Synchronized attribute makes add and remove lock on the instance, so concurrent
		/// subscriptions do not lose handlers.
		/// </summary>
		public event OnVisiblityChanged VisibilityChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				bo += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				bo -= value;
			}
		}

		private void DataGridLabelColumn_MappingNameChanged(object sender, EventArgs e)
		{
			if(this.MappingName.Length > 0)
			{
				_strInternalMappingName = this.MappingName;
			}
		}

		/// <summary>
		/// Falls back to MappingName only until a non-empty name has been captured.
		/// </summary>
		public string RealMappingName
		{
			get
			{
				if(_strInternalMappingName == null)
					return MappingName;
				return _strInternalMappingName;
			}
		}

		#endregion

		private void DataGridLabelColumn_WidthChanged(object sender, EventArgs e)
		{
			if(!_bInCtor)
				LocalSettings.SetValue(_strStorageLocation + "Width", Width);
		}

		private bool _bTraceError = true;
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			try
			{
				if(ShowGreyText)
				{
					foreBrush = GreyTextBrush;
				}

				base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);

				// A successful paint re-arms logging, so in this class a failure after a good
				// paint is logged again.
				_bTraceError = true;
			}
			catch(Exception e)
			{
				// We only want to do this once because if it is wrapped in a loop, OMG we crash and
				// get a massive amount of log data that is senseless
				if(_bTraceError)
				{
					_bTraceError = false;
					TraceTopics.Desktop.exception(e, "DataGridLabelColumn.Paint row:{} column:{}", rowNum, RealMappingName);
				}
				try
				{
					g.FillRectangle(backBrush, bounds);
				}
				catch{}
			}

		}
	}
}
