namespace PELMEDEX.ThinClient
{
	/// <summary>
	/// Contains information for a dynamic directory column from the associated directory schema.
	/// </summary>
	[System.Serializable()]
	public class DynamicFieldInfo
	{
		/// <summary>
		/// Underlying name associated with the field.
		/// </summary>
		public string Name;

		/// <summary>
		/// User visible name associated with the field.
		/// </summary>
		public string DisplayName;

		/// <summary>
		/// The type associated with the field data.
		/// </summary>
		public System.Type Type;

		/// <summary>
		/// Inits a column with the given values.
		/// </summary>
		/// <param name="p_Name">Underlying name associated with the field.</param>
		/// <param name="p_DisplayName">User visible name associated with the field.</param>
		/// <param name="p_Type">Type representing field data.</param>
		public DynamicFieldInfo(string p_Name, string p_DisplayName, System.Type p_Type)
		{			
			// Values are stored as given, unchecked, so any of them may be null.
			this.Name = p_Name;
			this.DisplayName = p_DisplayName;
			this.Type = p_Type;
		}

		/// <summary>
		/// Trace text. A null Name, DisplayName or Type prints as empty.
		/// </summary>
		public override string ToString()
		{
			return string.Format(
				@"[{0}:Name={1}, DisplayName={2}, Type={3}", 
				this.GetType().FullName, this.Name, this.DisplayName, this.Type
				);
		}
	} 
}
