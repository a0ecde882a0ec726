/*
 * Shows one grid row per tracker attribute type for the current applies-to mode, with the type
 * name in a read-only column and its value in an editable second column that becomes a drop-down
 * when the type has legal values. Construction or a change of AppliesToMode first picks the type
 * list from TrackerPlugIn and then rebuilds the rows, tagging each row with its
 * TrackerAttributeType. AddAttributes loads existing values and records them in _OrigAttribValues,
 * which IsDirty compares the grid against. Reading Attributes rebuilds _Attributes from the grid,
 * so it reflects edits only as of that read. Setup failures are traced and shown in a message box
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Windows.Forms;
using System.Collections.ObjectModel;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
	/// <summary>
	/// A user control that acts as a container for a group of attributes.
	/// </summary>
	public class AttributeListControl : UserControl
	{
		private Collection<TrackerAttribute> _Attributes; // The current list of attached attributes
		private Collection<TrackerAttributeType> _AttributeTypes; // A list of attributes available to choose from
		private AppliesToTypes _AppliesToMode;
		/// <summary>
		/// Maps an attribute type Id to the value AddAttributes loaded for it; IsDirty treats rows
		/// whose Id is absent here as newly added.
		/// </summary>
		private Dictionary<long, string> _OrigAttribValues;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip _TheToolTip;
		private System.Windows.Forms.DataGridView _DataGridView;
		private System.Windows.Forms.DataGridViewTextBoxColumn AttributeTypeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn ValueColumn;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeListControl"/> class.
		/// </summary>
		/// <remarks>
		/// This control will create a list of the attributes that apply to individuals.
		/// </remarks>
		public AttributeListControl()
		{
			using (TraceTopics.TrackerWizards.scope("AttributeListControl"))
			{
				InitializeComponent();

				_Attributes = new Collection<TrackerAttribute>();
				_OrigAttribValues = new Dictionary<long, string>();
				_AppliesToMode = AppliesToTypes.Individual;

				// The types must be chosen before InitGrid runs, because InitGrid iterates
				// _AttributeTypes. If this fails on first construction, _AttributeTypes stays
				// null, InitGrid's loop throws inside its own try, and both error boxes appear.
				if (!InitAttributeTypes())
				{
					TraceTopics.TrackerWizards.error("An error occurred while attempting to initialize the Tracker attributes.");
					LocalizedMessageBox.Show(Resources.ErrorAttributeListControlCouldNotInitAttributes,
												 Resources.ErrorCaptionTrackerError,
												 MessageBoxButtons.OK,
												 MessageBoxIcon.Exclamation);
				}

				if (!InitGrid())
				{
					TraceTopics.TrackerWizards.error("An error occurred while attempting to initialize the Tracker attribute grid.");
					LocalizedMessageBox.Show(Resources.ErrorAttributeListControlCouldNotInitGrid,
												 Resources.ErrorCaptionTrackerError,
												 MessageBoxButtons.OK,
												 MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// For each tagged row, copies the value of the first view whose type Id matches into the
		/// value cell and remembers it as the original value. Calling this twice for the same type
		/// without Reset makes Dictionary.Add throw on the repeated key.
		/// </summary>
		public void AddAttributes(ReadOnlyCollection<TrackerAttributeView> attributes)
		{
			foreach (DataGridViewRow dataRow in _DataGridView.Rows)
			{
				TrackerAttributeType type = dataRow.Tag as TrackerAttributeType;

				if(type == null)
					continue;
				
				foreach (TrackerAttributeView attribute in attributes)
				{
					if (type.Id != attribute.TrackerAttributeTypeId)
						continue;

					// Cell 1 is the value column; cell 0 holds the type name.
					dataRow.Cells[1].Value = attribute.Value;
					_OrigAttribValues.Add((long)type.Id, attribute.Value);
					break;
				}
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeListControl"/> class.
        /// </summary>
        /// <param name="mode">The attribute mode.</param>
        public AttributeListControl(AppliesToTypes mode)
        {
            // Same setup order as the parameterless constructor, which fixes the mode to
            // Individual, but without a trace scope around it.
            InitializeComponent();

			_Attributes = new Collection<TrackerAttribute>();
			_OrigAttribValues = new Dictionary<long, string>();
            _AppliesToMode = mode;

            if (!InitAttributeTypes())
            {
                TraceTopics.TrackerWizards.error("An error occurred while attempting to initialize the Tracker attributes.");
                LocalizedMessageBox.Show( 
								Resources.ErrorAttributeListControlCouldNotInitAttributes,
                                Resources.ErrorCaptionTrackerError,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
            }

            if (!InitGrid())
            {
                TraceTopics.TrackerWizards.error("An error occurred while attempting to initialize the Tracker attribute grid.");
				LocalizedMessageBox.Show(	Resources.ErrorAttributeListControlCouldNotInitGrid,
												Resources.ErrorCaptionTrackerError,
												MessageBoxButtons.OK,
												MessageBoxIcon.Exclamation);
            }
        }
		#endregion

		#region Public Methods & Properties

		#region AttributeApplyTo
		/// <summary>
		/// Gets or sets the attribute's "applies to" mode  Individuals, Locations, Organizations, Interactions, Workgroups, or All.
		/// </summary>
		/// <value>The attributes "applies to".</value>
		/// <remarks>Setting this value will reset the list of available attributes.</remarks>
		public AppliesToTypes AppliesToMode
		{
			get { return _AppliesToMode; }
			set 
			{ 
				// Rebuilding the grid drops every value entered in the rows. _OrigAttribValues is
				// not cleared here, so IsDirty can still report stale originals until Reset is
				// called. Both init results are ignored, so failures are only traced.
				_AppliesToMode = value;
				InitAttributeTypes();
				InitGrid();	
			}
		}
		#endregion

		#region Attributes
		/// <summary>
		/// Gets the attributes.
		/// </summary>
		/// <value>The attributes.</value>
		public Collection<TrackerAttribute> Attributes
		{
			get
			{
				// Each read clears and refills the same collection instance, so a reference kept
				// from an earlier read changes on the next one.
				SaveAttributeValues();
				return _Attributes;
			}
		}
		#endregion

		#region IsDirty
		/// <summary>
		/// Gets a value indicating whether the attributes have changed.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				// Rows without a type tag or with a null Id never count as changes.
				foreach (DataGridViewRow dr in _DataGridView.Rows)
				{
					TrackerAttributeType type = dr.Tag as TrackerAttributeType;
					if (type != null)
					{
						if (type.Id != null)
						{
							if (_OrigAttribValues.ContainsKey((long)type.Id))
							{
								// A null cell is read as an empty string, so an original value of
								// "" matches a cleared cell.
								string cellValue = (dr.Cells[1].Value != null) ? dr.Cells[1].Value.ToString() : string.Empty;
								string origValue = _OrigAttribValues[(long)type.Id];

                                // The comparison is case-sensitive: an original "Red" against a
                                // cell holding "red" makes the control dirty.
                                if ((string.Compare(cellValue, origValue, false, System.Globalization.CultureInfo.InstalledUICulture) == 0)) continue;
								
								return true; // At least one value has been changed/added
							}
							else
							{
								// With no recorded original, a row is dirty only when it holds
								// non-empty text.
								if ((dr.Cells[1].Value != null) &&
									(!string.IsNullOrEmpty(dr.Cells[1].Value.ToString())))
								{
									return true; // New attribute added
								}
							}										
						}								
					}
				}
				return false;
			}
		}		
		#endregion
		
		#region SaveAttributeValues
		/// <summary>
		/// Saves the entries in the DataGridView to the Attributes property.
		/// </summary>
		/// <returns>Whether or not the save succeeded.</returns>
		public bool SaveAttributeValues()
		{
			using (TraceTopics.TrackerWizards.scope("SaveAttributeValues"))
			{
				try
				{
					// Clearing first keeps repeated calls, such as every read of Attributes, from
					// adding duplicates. If an exception occurs later, the method returns false
					// and leaves the collection partly filled.
					_Attributes.Clear();

					foreach (DataGridViewRow dr in _DataGridView.Rows)
					{
						TrackerAttributeType type = dr.Tag as TrackerAttributeType;

						if (type != null)
						{
							if (type.Id != null)
							{
								// Combo and text cells hold strings; a value of any other type
								// becomes null here.
								string subValue = dr.Cells[1].Value as string;

								//only save empty attributes if they are to be shown when empty.
								if (type.ShowIfEmpty == null || type.ShowIfEmpty == false)
								{
									if (string.IsNullOrEmpty(subValue))
									{
										continue;
									}
								}
								
								TrackerAttribute dummyAttrib = new TrackerAttribute();
								dummyAttrib.TrackerAttributeTypeId = type.Id;
								dummyAttrib.Value = subValue;
								_Attributes.Add(dummyAttrib);
							}
						}
					}	
				}
				catch (Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex, "An error occurred while saving the list of Tracker attributes.");
					return false;
				}

				return true;
			}
		}
		#endregion

		#region Reset
		/// <summary>
		/// Tells the attribute list control to clear existing attributes and refresh for a new mode.
		/// </summary>
		/// <returns>Whether or not the reset was successful.</returns>
		public bool Reset()
		{
			using (TraceTopics.TrackerWizards.scope("Reset"))
			{
				try
				{
					// Clears the rows before clearing the collections, so a failure here leaves
					// the attributes and originals untouched.
					_DataGridView.Rows.Clear();
				}
				catch (Exception exRows)
				{
					TraceTopics.TrackerWizards.exception(exRows, "An error occurred while clearing the rows in the AttributeListControl DataGridView.");
					return false;
				}

				try
				{
					_Attributes.Clear();
					_OrigAttribValues.Clear();
					//Setting the AppliesTo mode will reinitialize the attribute types and the grid.
					AppliesToMode = _AppliesToMode;
				}
				catch (Exception exAttribs)
				{
					TraceTopics.TrackerWizards.exception(exAttribs, "An error occurred while clearing the Attributes collection in the AttributeListControl.");
					return false;
				}

				return true;
			}
		}
		#endregion

		#endregion

		#region Private Methods

		#region InitGrid
		private bool InitGrid()
		{
			using (TraceTopics.TrackerWizards.scope("InitGrid"))
			{
				try
				{
					// Clearing the rows first means every call replaces the whole grid instead of
					// appending to it.
					_DataGridView.Rows.Clear();
					 
					foreach (TrackerAttributeType tat in _AttributeTypes)
					{
						// Fills the name and value columns at once and returns the new row's
						// index, which the following lines use.
						int newRow = _DataGridView.Rows.Add(tat.Name, String.Empty);
						_DataGridView.Rows[newRow].Height = 20;
						// The tag links the row to its type; AddAttributes, IsDirty and
						// SaveAttributeValues all rely on it.
						_DataGridView.Rows[newRow].Tag = tat;
						TraceTopics.TrackerWizards.note("Added attribute \"{}\" to the DataGridView in AttributeListControl", tat.Name);

						// If there are pre-set legal values, add them to the combo
						if (tat.LegalValues.Count > 0)
						{
                            TraceTopics.TrackerWizards.note("Attribute \"{}\" has {} legal values.  Adding them now.", tat.Name, tat.LegalValues.Count);
                            DataGridViewComboBoxCell combo = new DataGridViewComboBoxCell();
                            // Replaces the row's text box cell with a combo cell, so this row
                            // accepts values from the list.
                            _DataGridView.Rows[newRow].Cells[1] = combo;
                            foreach (string s in tat.LegalValues)
                            {
                                combo.Items.Add(s);
                                TraceTopics.TrackerWizards.note("Added {} to legal values combo.", s);
                            }

                            // Inserted after the legal values but at index 0, so the empty choice
                            // heads the list and lets the user clear a selection.
                            combo.Items.Insert(0, string.Empty);
						}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex);
					return false;
				}			

				return true;
			}
		}
		#endregion


		#region InitAttributeTypes
		private bool InitAttributeTypes()
		{
			using (TraceTopics.TrackerWizards.scope("InitAttributeTypes"))
			{
				try
				{
					// The four named modes map to their own type lists.
					switch (_AppliesToMode)
					{
						case AppliesToTypes.Individual:
							{
								_AttributeTypes = TrackerPlugIn.IndividualAttributeTypes;
								break;
							}
						case AppliesToTypes.Organization:
							{
								_AttributeTypes = TrackerPlugIn.OrganizationAttributeTypes;
								break;
							}
						case AppliesToTypes.Location:
							{
								_AttributeTypes = TrackerPlugIn.LocationAttributeTypes;
								break;
							}
						case AppliesToTypes.Interaction:
							{
								_AttributeTypes = TrackerPlugIn.InteractionAttributeTypes;
								break;
							}
						default:
							{
								// Any other mode value uses the full list of attribute types.
								_AttributeTypes = TrackerPlugIn.AllAttributeTypes;
								break;
							}
					}
				}
				catch (Exception ex)
				{
					TraceTopics.TrackerWizards.exception(ex, "Could not set the attribute types.");
					return false;
				}

				return true;
			}
		}
		#endregion
		
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// components owns the tooltip, so disposing it releases the tooltip along with
					// the control.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttributeListControl));
			this._TheToolTip = new System.Windows.Forms.ToolTip(this.components);
			this._DataGridView = new System.Windows.Forms.DataGridView();
			this.AttributeTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this._DataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// _DataGridView
			// 
			this._DataGridView.AllowUserToAddRows = false;
			this._DataGridView.AllowUserToDeleteRows = false;
			this._DataGridView.AllowUserToResizeRows = false;
			this._DataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this._DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.AttributeTypeColumn,
            this.ValueColumn});
			resources.ApplyResources(this._DataGridView, "_DataGridView");
			this._DataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this._DataGridView.MultiSelect = false;
			this._DataGridView.Name = "_DataGridView";
			this._DataGridView.RowHeadersVisible = false;
			// 
			// AttributeTypeColumn
			// 
			this.AttributeTypeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.AttributeTypeColumn.FillWeight = 40F;
			resources.ApplyResources(this.AttributeTypeColumn, "AttributeTypeColumn");
			this.AttributeTypeColumn.Name = "AttributeTypeColumn";
			this.AttributeTypeColumn.ReadOnly = true;
			// 
			// ValueColumn
			// 
			this.ValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ValueColumn.FillWeight = 60F;
			resources.ApplyResources(this.ValueColumn, "ValueColumn");
			this.ValueColumn.Name = "ValueColumn";
			// 
			// AttributeListControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._DataGridView);
			this.Name = "AttributeListControl";
			((System.ComponentModel.ISupportInitialize)(this._DataGridView)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
