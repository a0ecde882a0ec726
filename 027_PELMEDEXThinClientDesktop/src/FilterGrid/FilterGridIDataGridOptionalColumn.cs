namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
	/// <summary>
	/// Optional columns are columns that can be turned off for a given view in a datagrid.
	/// The setting of these is usually or always by the user. 
	/// </summary>
	public interface IDataGridOptionalColumn
	{
		/// <summary>
		/// This member indicates whether or not this optional column is currently
		/// visible.
		/// </summary>
		bool Visible{ get; set; }

		/// <summary>
		/// This indicates the mapping that should be used for this column in 
		/// the actual table (rather than the one that appears in the grid).
		/// </summary>
		string RealMappingName{ get; }

		/// <summary>
		/// This event is raised when the visibility of this column changes.
		/// </summary>
		event OnVisiblityChanged VisibilityChanged;
	}

	/// <summary>
	/// Raised with the column as sender; the new state is read from Visible.
	/// </summary>
	public delegate void OnVisiblityChanged(object sender);
}
